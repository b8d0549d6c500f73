/*
 * An invisible trigger marker. Its mesh is hidden at start, and any collider with a DriverAI that
 * enters it calls NavComplete.
 */
using UnityEngine;

public class navPoint : MonoBehaviour {

	public int order = 0;

	// Use this for initialization
	void Start () {
		GetComponent<MeshRenderer>().enabled = false;
	}

	void OnTriggerEnter(Collider coll)
	{
		DriverAI ai = coll.gameObject.GetComponent<DriverAI>();
		if(ai != null)
		{
			ai.NavComplete();
		}
	}
}
