using UnityEngine;

/// <summary>
/// Bumper that bounces a driver back from a wall and keeps pushing it inside while overlapping.
/// </summary>
public class ForceField : MonoBehaviour 
{
	GameObject m_driver;
	Vector3 point;
	float m_force = 1000.0f;
	
	void OnTriggerEnter(Collider coll)
	{
		//driver collider
		IDriver driver = coll.gameObject.GetComponent<IDriver>();
		if (driver != null)
		{	//store closest point for this driver
			// Contact point is stored once per entry and reused by OnTriggerStay to build the wall
			// plane.
			point = this.collider.ClosestPointOnBounds(coll.transform.position);
			
			Globals.g_bInForceField = true;
			onTriggerCounter++;
			m_driver = coll.gameObject;
			
			NUSingletonMonoBehaviour<SoundManager>.Instance.Play("Audio/Obstacles/sfxBoing");
			
			// Spin direction depends on which side of the bumper the driver is moving toward.
			if (Vector3.Dot(m_driver.GetComponent<Rigidbody>().velocity, transform.right) > 0)
			{
				m_driver.GetComponent<Rigidbody>().AddTorque(Vector3.up * -m_force, ForceMode.Impulse);		
			}
			else
			{
				m_driver.GetComponent<Rigidbody>().AddTorque(Vector3.up * m_force, ForceMode.Impulse);		
			}
			//give a nudge fowrward on bounce
			Vector3 bounce = Vector3.Reflect(m_driver.GetComponent<Rigidbody>().velocity, transform.forward);
			bounce += transform.forward * 10;
			// Bounce may push down but never up, so the vehicle is not launched off the track.
			bounce.y = Mathf.Min(0, bounce.y);
			m_driver.GetComponent<Rigidbody>().velocity = bounce;
		}
	}
	
	void OnTriggerExit(Collider coll)
	{
		//driver collider
		IDriver driver = coll.gameObject.GetComponent<IDriver>();
		if (driver != null)
		{
			// The flag is shared by all bumpers, so leaving any one clears it.
			Globals.g_bInForceField = false;
		}
	}
	
	static int onTriggerCounter = 0;
	void OnTriggerStay(Collider coll)
	{	
		//driver collider
		IDriver driver = coll.gameObject.GetComponent<IDriver>();
		if (driver != null)
		{
			//check if the driver is outside one of the walls now
			//if so, drag driver collider with a m_force back inside of the wall
			Plane p = new Plane(transform.forward, point);
			float dist = Mathf.Abs (p.GetDistanceToPoint(coll.gameObject.transform.position));
			
			// Push scales with how far the driver is past the wall plane, so it eases off as the
			// driver returns.
			dist = dist * Time.deltaTime * 10;
			coll.gameObject.GetComponent<Rigidbody>().MovePosition(coll.gameObject.transform.position + transform.forward * dist);
		}
	}
}
