using UnityEngine;

//for replay.  except not really necessary
//this just puts a standin for whatever's supposed to be there


public class StartSpot : MonoBehaviour {

	public IDriver driver;
	GameObject m_driver;
	// Use this for initialization
	void Start () 
	{
		if( driver != null )
		{
			// This spawns a copy of the driver's object posed like this spot, and nothing without
			// a driver.
			m_driver = (GameObject)Instantiate ( driver.gameObject );
			m_driver.transform.position = transform.position;
			m_driver.transform.rotation = transform.rotation;
		}
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
