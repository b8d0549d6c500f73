/*
 * Unity component holding four public integer indices, set in the Inspector.
 */
using UnityEngine;

public class DebugObj : MonoBehaviour {
	public int index1;
	public int index2;
	public int index3;
	public int index4;
}
