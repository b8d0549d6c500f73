/*
 * Goto disables the Animator and records the start position and facing. Update then eases toward
 * the waypoint and clears it on arrival. The step is delta times (0.1 + 2*(1-m_time))/m_timeMax,
 * so with m_timeMax=1 it starts at 2.1 per second and slows down, clamping at 1.
 */
using UnityEngine;

public class WaypointInterp : MonoBehaviour {

	GameObject	currentWaypoint;
	Vector3 	origPos;
	Vector3 	origRot;
	
	float		m_time = 0;
	float 		m_timeMax = 1;
	// Update is called once per frame
	void Update ()
	{
		if (currentWaypoint != null)
		{
			float f = Time.deltaTime * (1 / m_timeMax * 0.1f + (1 - m_time) / m_timeMax * 2);
			m_time += f; 
			if (m_time>1) {
				m_time = 1;
			}
			gameObject.transform.position = Vector3.Lerp (origPos, currentWaypoint.transform.position, m_time);
			gameObject.transform.forward = Vector3.Slerp (origRot, currentWaypoint.transform.forward, m_time);

			if (m_time>=1) {
				currentWaypoint = null;
			}
		}
	}
	
	public void Goto(GameObject waypoint, float time) {
		GetComponent<Animator> ().enabled = false;
		origPos = gameObject.transform.position;
		origRot = gameObject.transform.forward;
		m_timeMax = time;
		m_time = 0;
		currentWaypoint = waypoint;
	}
}
