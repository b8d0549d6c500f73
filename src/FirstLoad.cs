using UnityEngine;

/// <summary>
/// Entry scene that loads the main menu with the global UI.
/// </summary>
public class FirstLoad : MonoBehaviour 
{
	// Use this for initialization
	void Awake () 
	{
		NUSingletonMonoBehaviour<LevelLoader>.Instance.LoadLevel ("MainMenu", "GlobalUI");
	}
}
