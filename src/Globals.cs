using UnityEngine;

/// <summary>
/// Shared layer ids, mute flags and pause time scale.
/// </summary>
public class Globals : MonoBehaviour
{
	public const int LAYER_UI = 7;
	public const int LAYER_TRACK = 8;
	
	public static bool g_muteMusic;
	public static bool g_muteSFX;
	
	public static bool g_bInForceField = false;
	
	static float g_gameTimeScale = 1.0f;
	static float g_pauseTimeScale = 1.0f;
	
	//UI calls pause when user leaves a screen to ensure pausing only occurs when the user is closest to the gameplay	
	public static void Pause(bool on)
	{
		if (on)
		{
			g_pauseTimeScale = 0;
			NUSingletonMonoBehaviour<SoundManager>.Instance.MuteLooping(true);
		}
		else
		{
			g_pauseTimeScale = 1;
			NUSingletonMonoBehaviour<SoundManager>.Instance.MuteLooping(false);
		}
		Time.timeScale = g_gameTimeScale * g_pauseTimeScale;
	}
	
	/// <summary>
	/// Sets the volume of every audio source on any camera to 0 or 1 and records the flag.
	/// </summary>
	public static void MuteMusic(bool mute)
	{
		//get all cameras in scene and change volume
		Camera[] cams = FindObjectsOfType<Camera>();
		foreach(Camera c in cams)
		{
			AudioSource[] audioClips = c.gameObject.GetComponents<AudioSource>();
			foreach (AudioSource audioClip in audioClips)
			{
				if (mute)
				{
					audioClip.volume = 0.0f;
				}
				else
				{
					audioClip.volume = 1.0f;
				}
			}
		}
		g_muteMusic = mute;
	}
}
