using System;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Starts the game through the host's scenes and assets and steps it to the places the tests begin from.
public static class World
{
	public static GameObject Find(string path) { return GameObject.Find(path); }
	public static T Get<T>(string path) { return GameObject.Find(path).GetComponent<T>(); }
	public static bool Active(string path) { return GameObject.Find(path) != null; }

	// The title screen of a fresh game, with the loading screen gone.
	public static void Title()
	{
		Host.Start();
		Assert.True(Engine.StepUntil(() => Active("MainMenu/TitleScreen") && !Active("LoadScreen(Clone)"), 500));
	}

	// A run with the given character and theme, from its start until the vehicle is enabled after the countdown;
	// atTitle runs before the run loads its assets.
	public static GameObject Run(string character = "Jack", ThemeManager.eTheme theme = ThemeManager.eTheme.THEME_CITY, Action atTitle = null)
	{
		Title();
		atTitle?.Invoke();
		// What the menus let through once a purchase is stored.
		if (character != "Jack") PlayerPrefs.SetInt("Purchased_CHARACTERS", 1);
		if (theme != ThemeManager.eTheme.THEME_CITY) PlayerPrefs.SetInt("Purchased_LEVELS", 1);
		PlayerPrefs.SetString("Player", character);
		PlayerPrefs.SetInt("Theme", (int)theme);
		LevelLoader.Instance.LoadLevel("Gameplay");
		Assert.True(Engine.StepUntil(() => GameManager.Instance.GetPlayer() != null && GameManager.Instance.GetPlayer().GetComponent<IDriver>().enabled, 1000));
		return GameManager.Instance.GetPlayer();
	}

	public static void Hold(float x) { Input.touches = new[] { new Touch { position = new Vector2(x, Screen.height / 2) } }; }
	public static void Release() { Input.touches = new Touch[0]; }
	public static void Key(KeyCode key) { Input.SetKey(key, true); Engine.Step(); Input.SetKey(key, false); Engine.Step(); }
	public static float Seconds(float s) { Engine.Step((int)(s / Engine.FrameTime)); return s; }
	// The SoundManager channel now playing the named clip, or null.
	public static AudioSource Sound(string clip)
	{
		foreach (AudioSource s in SoundManager.Instance.GetComponents<AudioSource>()) if (s.isPlaying && s.clip != null && s.clip.name == clip) return s;
		return null;
	}
}
