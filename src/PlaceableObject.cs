using UnityEngine;

/// <summary>
/// Base of anything TrackManager places on the track. alignToNormal tilts it to the track face.
/// </summary>
public class PlaceableObject : MonoBehaviour
{
	public bool alignToNormal = false;
}
