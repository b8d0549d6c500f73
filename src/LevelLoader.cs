using UnityEngine;
using System.Collections;

/// <summary>
/// Loads levels behind the loading screen. The screen fades in, the level loads once it is fully
/// visible, and LevelLoaded dismisses it unless KeepLoadingScreen was called for this load.
/// </summary>
public class LevelLoader : NUSingletonMonoBehaviour<LevelLoader>
{
	const string LOADSCREEN_PATH = "UI/LoadScreen";

	/// <summary>
	/// The loading screen while it is up; cleared as soon as it is dismissed.
	/// </summary>
	LoadScreen m_loadScreen = null;
	bool m_bKeepLoadingScreen = false;

	public void LoadLevel(string level)
	{
		LoadLevel(level, null);
	}

	/// <summary>
	/// Loads level, then additive on top of it when it is not null.
	/// </summary>
	public void LoadLevel(string level, string additive)
	{
		// Each load dismisses the screen again unless told otherwise.
		m_bKeepLoadingScreen = false;

		if (m_loadScreen == null)
		{
			Object template = Resources.Load(LOADSCREEN_PATH);
			if (template != null)
			{
				GameObject go = (GameObject)Instantiate(template);
				DontDestroyOnLoad(go);
				m_loadScreen = go.GetComponent<LoadScreen>();
			}
			else
			{
				Debug.LogWarning("LevelLoader: no loading screen at " + LOADSCREEN_PATH);
			}
		}

		// A newer load replaces one still waiting for the screen.
		StopAllCoroutines();
		StartCoroutine(ProcessLoadLevel(level, additive));
	}

	IEnumerator ProcessLoadLevel(string level, string additive)
	{
		while (m_loadScreen != null && m_loadScreen.GetVisibility() < 1.0f)
		{
			yield return null;
		}

		Application.LoadLevel(level);
		if (additive != null)
		{
			Application.LoadLevelAdditive(additive);
		}
	}

	/// <summary>
	/// Called by Bootstrap once a level is up.
	/// </summary>
	public void LevelLoaded()
	{
		if (!m_bKeepLoadingScreen)
		{
			DismissLoadingScreen();
		}
	}

	/// <summary>
	/// Keeps the screen up past LevelLoaded; the caller dismisses it itself.
	/// </summary>
	public void KeepLoadingScreen()
	{
		m_bKeepLoadingScreen = true;
	}

	/// <summary>
	/// Fades the loading screen out; does nothing when none is up.
	/// </summary>
	public void DismissLoadingScreen()
	{
		if (m_loadScreen != null)
		{
			m_loadScreen.DestroyAndFadeOut();
			m_loadScreen = null;
		}
	}
}
