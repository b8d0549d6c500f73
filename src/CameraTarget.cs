/*
 * Unity component holding two public Vector3 offsets, set in the Inspector.
 */
using UnityEngine;

public class CameraTarget : MonoBehaviour {

	public Vector3 offset;
	public Vector3 lookOffset;
}
