/*
 * Holds a list of GameObjects set in the inspector, with no logic.
 */
using UnityEngine;
using System.Collections.Generic;

public class GeoRef : MonoBehaviour {

	public List<GameObject> geo;
}
