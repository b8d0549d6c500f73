/*
 * Runs developer shortcuts each frame from key releases: reloading Gameplay, switching themes,
 * resetting purchases, drawing the player's reversed velocity, enabling the player's effects,
 * moving the camera to a waypoint and slowing time.
 */
using UnityEngine;

public class DebugManager : NUSingletonMonoBehaviour<DebugManager> 
{
	void Update()
	{
			
		// GetKeyUp is true only on the frame the key is released, so each press acts once.
		if (Input.GetKeyUp (KeyCode.L)) {
			NUSingletonMonoBehaviour<LevelLoader>.Instance.LoadLevel("Gameplay");
		}
		
		if (Input.GetKeyUp (KeyCode.Alpha0)) {
			NUSingletonMonoBehaviour<ThemeManager>.Instance.SetTheme(ThemeManager.eTheme.THEME_NONE);
		}
		
		if (Input.GetKeyUp (KeyCode.Alpha1)) {
			NUSingletonMonoBehaviour<ThemeManager>.Instance.SetTheme(ThemeManager.eTheme.THEME_CITY);
			Debug.Log ("Theme set to CITY");
		}
		
		if (Input.GetKeyUp (KeyCode.Alpha3)) {
			NUSingletonMonoBehaviour<ThemeManager>.Instance.SetTheme(ThemeManager.eTheme.THEME_CITY_NIGHT);
			Debug.Log ("Theme set to CITY NIGHT");
		}
		
			
		// The number keys are not in theme order: 1 is city, 2 scrapyard, 3 city night and 4
		// scrapyard night.
		if (Input.GetKeyUp (KeyCode.Alpha2)) {
			NUSingletonMonoBehaviour<ThemeManager>.Instance.SetTheme(ThemeManager.eTheme.THEME_SCRAPYARD);
			Debug.Log ("Theme set to SCRAPYARD");
		}
		
		if (Input.GetKeyUp (KeyCode.Alpha4)) {
			NUSingletonMonoBehaviour<ThemeManager>.Instance.SetTheme(ThemeManager.eTheme.THEME_SCRAPYARD_NIGHT);
			Debug.Log ("Theme set to SCRAPYARD NIGHT");
		}

		if (Input.GetKeyUp (KeyCode.R)) {
			NUSingletonMonoBehaviour<ProductManager>.Instance.ResetPurchases();
			Debug.Log("Purchases Reset");			
		}	
		
		if (Input.GetKeyUp (KeyCode.D)) {
			// Draws a pink ray from the object named Jack, opposite its rigidbody velocity, that
			// stays in the Scene view for 10 seconds.
			Debug.DrawRay( GameObject.Find("Jack").transform.position, -GameObject.Find("Jack").GetComponent<Rigidbody>().velocity, new Color(1.0f , 0.5f, 1.0f), 10.0f);
		}
		
		if (Input.GetKeyUp (KeyCode.B)) {
			NUSingletonMonoBehaviour<GameManager>.Instance.GetPlayer().GetComponent<FXList>().Enable(true);
		}
		
		if (Input.GetKeyUp (KeyCode.C)) {
			Camera.main.GetComponent<WaypointInterp>().Goto( GameObject.Find("Test"), 1.0f);
		}
		
		if (Input.GetKeyUp (KeyCode.S)) {
			// Sets the whole game to run at 30% speed.
			Time.timeScale = 0.3f;
		}
	}

}
