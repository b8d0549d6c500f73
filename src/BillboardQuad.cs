using UnityEngine;

public class BillboardQuad : MonoBehaviour 
{
	private Camera m_Cam;
	
	/// <summary>
	/// Start this instance.
	/// </summary>
	void Start () 
	{
		m_Cam = Camera.main;
	}
	
	/// <summary>
	/// Update this instance.
	/// </summary>
	void Update () 
	{
		Vector3 target = m_Cam.transform.position;
		// Holding the target at this object's height turns the quad about the vertical axis only,
		// never tilting it.
		target.y = transform.position.y;
        
		transform.LookAt(target, Vector3.up);
	}
}
