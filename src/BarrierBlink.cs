using UnityEngine;

public class BarrierBlink : MonoBehaviour 
{
	// vars 
	public float 		BlinkRate 		=1.0f;
	public Vector2 		Offset 			= new Vector2( -0.235f, 0.0f );
	public GameObject	LightMesh;
	public bool			LightMeshActive;
	
	float m_counter;
	
	/// <summary>
	/// Start this instance.
	/// </summary>
	void Start () 
	{
	}
	
	/// <summary>
	/// this is for blink style lights
	/// </summary>
	void Update () 
	{
		// Every BlinkRate seconds the light mesh toggles and the texture offset flips between zero
		// and Offset.
		if (m_counter <= 0 )
		{
			m_counter     = BlinkRate;
			Vector2 mo = renderer.material.mainTextureOffset;
			LightMeshActive = !LightMeshActive;
			LightMesh.SetActive(LightMeshActive);
			
			// Any starting offset other than Offset moves to Offset on the first tick.
			renderer.material.mainTextureOffset = (mo == Offset) ? (Vector2.zero) : (Offset);
		}
		
		m_counter -= Time.deltaTime;
	}
}
