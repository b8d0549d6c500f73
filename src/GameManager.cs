/*
 * Runs one play session as a singleton. GameStart resets the run counters and launches a coroutine
 * that builds the track, spawns the chosen character, plays a countdown and then enables the
 * vehicle. Each frame Update reads the distance travelled, shows a message every 100 m and ends
 * the game when the player falls more than 250 units below the track height. Obstacle hits go
 * through AddScore and DamagePlayer, which share the streak counter. Bonus mode triples the score
 * and blocks damage, and slip zones are passed to the driver while the camera mode is switched.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GameManager : NUSingletonMonoBehaviour <GameManager>
{
	int m_currentScore = 0;
	float m_currentDistance = 0;
	int m_scoreMultiplier = 1;

	GameObject m_player = null;
	CameraTrack m_camera = null;
	bool m_bBonusMode = false;
	bool m_bSlipZone = false;

	bool m_bGameOver = false;
	/// <summary>
	/// Time of the last scoring hit; it is 0 until the first one, and AddScore counts that as a
	/// quick follow-up.
	/// </summary>
	float m_fLastDingTime = 0;
	float m_fDingPitch = 1;
	public bool m_bDoingTrick = false;

	int m_obstaclesHit = 0;
	int m_obstacleStreak = 0;

	/// <summary>
	/// Thresholds for the next milestone messages; each rises by its step (100 m, 50 hits, 10
	/// streak) once reached, and GameStart resets them.
	/// </summary>
	float m_nextReportDist = 100;
	int m_nextReportObstacles = 50;
	int m_nextReportStreak = 10;

	/// <summary>
	/// Countdown in seconds for the periodic velocity step in Update: first due after 0.4 s, then
	/// every 0.1 s.
	/// </summary>
	float delay = 0.4f;

	/// <summary>
	/// Starts the plugins and caches interstitials for four locations before any is shown.
	/// </summary>
	public override void Awake ()
	{
		//Intialize our plugins
		Apptentive.Initialize("YOUR_APPTENTIVE_API_KEY");
				
		ChartboostSDK.CBExternal.init();

		//Cache the locations you will use most - place these anywhere but make sure to do it only once (unless disabling auto-cache)
		ChartboostSDK.CBExternal.cacheInterstitial(ChartboostSDK.CBLocation.MainMenu);
		ChartboostSDK.CBExternal.cacheInterstitial(ChartboostSDK.CBLocation.LevelStart);
		ChartboostSDK.CBExternal.cacheInterstitial(ChartboostSDK.CBLocation.LevelComplete);		
		ChartboostSDK.CBExternal.cacheInterstitial(ChartboostSDK.CBLocation.Quit);
		
		NUSingleton<Flurry>.Instance.Init("YOUR_FLURRY_API_KEY");
		NUSingleton<Flurry>.Instance.Initialize("YOUR_FLURRY_API_KEY");
		
		
		Iddiction.Xplode.Initialize("YOUR_XPLODE_APP_KEY", XplodeErrorCallback);
	}
	
	public void XplodeErrorCallback(string error)
	{
		//This function is a callback for the Xplode SDK
		//Place any code you want to run if the Xplode SDK experiences and error here
		if (error != null)
			Debug.Log(error);
	}

	// Use this for initialization
	public void Start () 
	{
	}
	
	/// <summary>
	/// Resets all per-run state and reapplies the music mute; the loading screen stays up until
	/// ProcessGameStart dismisses it.
	/// </summary>
	public void GameStart()
	{
		//super-size this here
		m_bGameOver = false;
		m_obstaclesHit = 0;
		m_currentScore = 0;
		m_bSlipZone = false;
		m_bBonusMode = false;
		m_scoreMultiplier = 1;
		m_bDoingTrick = false;
		m_currentDistance = 0;
		//reset special reports
		m_nextReportObstacles = 50;
		m_obstacleStreak = 0;
		m_nextReportStreak = 10;
		m_nextReportDist = 100;
		
		//update mute flags
		Globals.MuteMusic(Globals.g_muteMusic);
		
		NUSingletonMonoBehaviour<LevelLoader>.Instance.KeepLoadingScreen();
		
		// Started by name; StopAllCoroutines in LevelCleanup halts it if the level ends during
		// setup.
		StartCoroutine("ProcessGameStart");
	}
	
	IEnumerator ProcessGameStart()
	{
		// The chosen character and theme come from the PlayerPrefs keys "Player" and "Theme"; the
		// character name picks a prefab under the Characters resource folder.
		string PlayerPrefab = "Characters/"+PlayerPrefs.GetString("Player");
		
		NUSingleton<Flurry>.Instance.LogEventWithValue("Character", PlayerPrefs.GetString("Player"));
		
		NUSingletonMonoBehaviour<ThemeManager>.Instance.SetTheme((ThemeManager.eTheme)PlayerPrefs.GetInt("Theme"));
		string themeName = ((ThemeManager.eTheme)PlayerPrefs.GetInt("Theme")).ToString();
		NUSingleton<Flurry>.Instance.LogEventWithValue("Theme", themeName);
		
		// Track pieces spawn one call at a time; the first two calls wait for m_bSpawnComplete
		// before the next one, and the third does not wait.
		NUSingletonMonoBehaviour<TrackManager>.Instance.Reset();
		NUSingletonMonoBehaviour<TrackManager>.Instance.SpawnTrack();
		while (!NUSingletonMonoBehaviour<TrackManager>.Instance.m_bSpawnComplete)
		{	//yield until track loaded
			yield return new WaitForEndOfFrame();
		}
		
		NUSingletonMonoBehaviour<TrackManager>.Instance.SpawnTrack();
		while (!NUSingletonMonoBehaviour<TrackManager>.Instance.m_bSpawnComplete)
		{	//yield until track loaded
			yield return new WaitForEndOfFrame();
		}
		
		NUSingletonMonoBehaviour<TrackManager>.Instance.SpawnTrack();
		
		//move player to track starting point for theme/character
		
		Object playerTemplate = Resources.Load (PlayerPrefab);
		m_player = (GameObject)Instantiate (playerTemplate);
		
		//spawn player on track start
		m_player.transform.position = NUSingletonMonoBehaviour<TrackManager>.Instance.GetStartPos();
		
		//turn vehicle off before the race
		m_player.GetComponent<IDriver>().SetVehicleEnabled(false);
		
		// The main camera follows the new player through its CameraTarget.
		m_camera = Camera.main.GetComponent<CameraTrack>();
		m_camera.SetTarget(m_player.GetComponent<CameraTarget>());		
		
		m_bRestart = true;
		
		NUSingletonMonoBehaviour<LevelLoader>.Instance.DismissLoadingScreen();
		
		// A short pause after the loading screen, before the level-start ad and the HUD.
		yield return new WaitForSeconds(0.5f);

		ChartboostSDK.CBExternal.showInterstitial(ChartboostSDK.CBLocation.LevelStart);

		NUSingletonMonoBehaviour<HUD>.Instance.HudOpen();
		
		yield return new WaitForSeconds(0.1f);

		//countdown Beeps
		NUSingletonMonoBehaviour<SoundManager>.Instance.Play("Audio/UI/sfxCountDownBeep");
		// Beeps fire 0.1, 0.6 and 1.1 s after the HUD opens; Go, with the vehicle enabled, comes
		// at 1.6 s.
		yield return new WaitForSeconds(0.5f);
		NUSingletonMonoBehaviour<SoundManager>.Instance.Play("Audio/UI/sfxCountDownBeep");
		yield return new WaitForSeconds(0.5f);
		NUSingletonMonoBehaviour<SoundManager>.Instance.Play("Audio/UI/sfxCountDownBeep");
		yield return new WaitForSeconds(0.5f);
		
		//GO!
		NUSingletonMonoBehaviour<SoundManager>.Instance.Play("Audio/UI/sfxGo");

		if (m_player != null)
		{
			m_player.GetComponent<IDriver>().SetVehicleEnabled(true);
		}
	}
	
	/// <summary>
	/// Needs the m_player and m_camera that ProcessGameStart sets; m_bGameOver then keeps Update
	/// from calling it again.
	/// </summary>
	public void GameOver()
	{
		//turn vehincle off on game over
		m_player.GetComponent<IDriver>().SetVehicleEnabled(false);
		m_camera.SetCameraMode(CameraTrack.eCameraMode.SPIN);
		FindObjectOfType<Craner>().Stop();
		
		//turn off car sounds
		AudioSource[] cameraSounds = m_camera.gameObject.GetComponentsInChildren<AudioSource>();
		foreach (AudioSource source in cameraSounds)
		{
			source.enabled = !source.enabled;
		}
		
		//process game over on HUD
		float bestDist = PlayerPrefs.GetFloat("BestDistance");
		// Only a strictly greater distance is saved as the best and flagged as a record; GetFloat
		// returns 0 when no best is stored.
		if (m_currentDistance > bestDist)
		{
			PlayerPrefs.SetFloat("BestDistance", m_currentDistance);
			NUSingletonMonoBehaviour<HUD>.Instance.SetGameOver(m_currentScore, m_currentDistance, true);
		}
		else
		{
			NUSingletonMonoBehaviour<HUD>.Instance.SetGameOver(m_currentScore, m_currentDistance, false);
		}
		ClearPower();
		
		m_bGameOver = true;
		NUSingletonMonoBehaviour<SoundManager>.Instance.Play("Audio/UI/MatchFail");
		ChartboostSDK.CBExternal.showInterstitial(ChartboostSDK.CBLocation.GameOver);
	}

	// Handle input for the vehicle here
	public void Update()
	{
		// Nothing runs before the player spawns or after GameOver.
		if (m_player != null && !m_bGameOver)
		{
			delay -= Time.deltaTime;
			if (delay < 0.0f)
			{
				delay = 0.1f;
				m_player.GetComponent<Rigidbody>().velocity.Normalize();
			}
			//update distance
			m_currentDistance = m_player.GetComponent<IDriver>().GetDistanceTravelled();

			//distance report
			if (m_currentDistance > m_nextReportDist)
			{
				// Shows one message per 100 m mark: a jump to 250 m shows "100m!" and then "200m!"
				// on the next frame, since each frame raises the threshold only once.
				NUSingletonMonoBehaviour<HUD>.Instance.ShowMessage(((int)m_nextReportDist) + "m!", 
					new Vector3(0.5f * Screen.width, 0.5f * Screen.height, 0), new Color(1, 0.5f, 0, 1));
				m_nextReportDist += 100;
			}
			NUSingletonMonoBehaviour<HUD>.Instance.SetDistance(m_currentDistance);
			// Falling more than 250 units below the current track height ends the game.
			if (NUSingletonMonoBehaviour<TrackManager>.Instance.CurrentTrackHeight() - m_player.transform.position.y > 250)
			{
				NUSingletonMonoBehaviour<GameManager>.Instance.GameOver();
			}
		}

	}

	/// <summary>
	/// Also halts ProcessGameStart if it is still running, then shows the quit interstitial.
	/// </summary>
	public void LevelCleanup()
	{
		NUSingletonMonoBehaviour<SoundManager>.Instance.StopAllLooping();
		FindObjectOfType<Craner>().Stop();
		NUSingletonMonoBehaviour<TrackManager>.Instance.LevelCleanup();
		StopAllCoroutines();
		ChartboostSDK.CBExternal.showInterstitial(ChartboostSDK.CBLocation.Quit);
	}

	/// <summary>
	/// Called for each obstacle hit; every call counts toward the total-hit and streak milestones
	/// whatever the value.
	/// </summary>
	public void AddScore(int value, Vector3 pos)
	{

		m_obstaclesHit++;
		m_obstacleStreak++;
		if (m_obstaclesHit >= m_nextReportObstacles)
		{
			NUSingletonMonoBehaviour<HUD>.Instance.ShowMessage(m_nextReportObstacles + " smashes!",
			new Vector3(0.5f * Screen.width, 0.5f * Screen.height, 0), new Color(1, 0, 0, 1));
			m_nextReportObstacles += 50;
		}

		if (m_obstacleStreak >= m_nextReportStreak)
		{
			NUSingletonMonoBehaviour<HUD>.Instance.ShowMessage(m_nextReportStreak + " streak!",
			new Vector3(0.5f * Screen.width, 0.5f * Screen.height, 0), new Color(0, 0, 1, 1));
			m_nextReportStreak += 10;
		}

		//tally score and ding for closely-spaced collisions
		if (Time.time - m_fLastDingTime < 1.0f || m_fLastDingTime == 0)
		{
			m_fDingPitch = Mathf.Min(1.5f, m_fDingPitch + 0.05f);
		}
		else
		{
			m_fDingPitch = 1;
		}
		m_fLastDingTime = Time.time;

		// With bonus mode on the multiplier is 3, so a value of 10 adds 30.
		m_currentScore += value * m_scoreMultiplier;

		NUSingletonMonoBehaviour<HUD>.Instance.SetScore(m_currentScore, pos);
	}

	public void AddPower(int power)
	{
		NUSingletonMonoBehaviour<HUD>.Instance.AddPower(power);
	}

	public void ClearPower()
	{
		 NUSingletonMonoBehaviour<HUD>.Instance.ClearPower();
	}

	public void AddHealth(int health)
	{
		if (m_player != null)
		{
			m_player.GetComponent<PlayerCharacter>().AddHealth(health);
		}
	}

	public bool NeedHealth()
	{
		if (m_player != null)
		{
			return m_player.GetComponent<PlayerCharacter>().NeedHealth();
		}
		else
		{
			return false;
		}
	}

	/// <summary>
	/// Outside bonus mode a hit also breaks the streak, resets its next milestone to 10 and empties
	/// the power meter.
	/// </summary>
	public void DamagePlayer(int damage)
	{
		if (!m_bBonusMode)
		{	//no damage during bonus mode
			m_obstacleStreak = 0;
			m_nextReportStreak = 10;
			m_player.GetComponent<PlayerCharacter>().DoDamage(damage);
			ClearPower();
		}
	}

	bool m_bRestart = false;

	/// <summary>
	/// Needs a spawned player with an FXList. Turning bonus off plays the power-down sound at once,
	/// but stops the two loops 0.2 s later through BonusSoundOff.
	/// </summary>
	public void SetBonusMode(bool on)
	{
		m_bBonusMode = on;
		if (on)
		{
			NUSingletonMonoBehaviour<SoundManager>.Instance.StartLoop("Audio/Vehicle/sfxSpeedSound");
			NUSingletonMonoBehaviour<SoundManager>.Instance.StartLoop("Audio/Vehicle/sfxPowerNoise");
		}
		else
		{			
			Invoke("BonusSoundOff", 0.2f);
			
			
			NUSingletonMonoBehaviour<SoundManager>.Instance.Play("Audio/Vehicle/sfxSpeedPowerdown");
		}
		//turn on ground particles
		m_player.GetComponent<FXList>().Enable(on);
		SetMultiplier(on);
	}

	public void BonusSoundOff()
	{
		NUSingletonMonoBehaviour<SoundManager>.Instance.StopLoop("Audio/Vehicle/sfxSpeedSound");	
		NUSingletonMonoBehaviour<SoundManager>.Instance.StopLoop("Audio/Vehicle/sfxPowerNoise");	
	}

	public GameObject GetPlayer()
	{
		return m_player;
	}

	public bool GetBonusMode()
	{
		return m_bBonusMode;
	}

	/// <summary>
	/// AddScore applies this multiplier to every hit.
	/// </summary>
	public void SetMultiplier(bool on)
	{
		if (on)
		{
			m_scoreMultiplier = 3;
		}
		else
		{
			m_scoreMultiplier = 1;
		}
	}

	/// <summary>
	/// Slip is ignored in bonus mode or when the player's health is below 1, whichever vehicle
	/// enters; only the player's vehicle switches the camera to SLIP.
	/// </summary>
	public void EnterSlipZone(GameObject vehicle)
	{
		//check for bonus mode
		if (!m_bBonusMode && m_player.GetComponent<PlayerCharacter>().health >= 1)
		{
			if (m_camera != null && vehicle == m_player)
			{
				//spin player's camera
				m_camera.SetCameraMode(CameraTrack.eCameraMode.SLIP);
			}
			
			vehicle.GetComponent<IDriver>().EnterSlipZone();
		}
	}
	
	/// <summary>
	/// Reads the flag the driver keeps; DriverHuman polls it on every physics step.
	/// </summary>
	public bool InSlipZone(GameObject vehicle)
	{
		return vehicle.GetComponent<IDriver>().m_bInSlipZone;
	}
	
	/// <summary>
	/// DriverHuman calls this after two spins; only the player's vehicle restores the FOLLOW
	/// camera.
	/// </summary>
	public void ExitSlipZone(GameObject vehicle)
	{
		vehicle.GetComponent<IDriver>().ExitSlipZone();
		
		if (m_camera != null && vehicle == m_player)
		{
			//restore camera mode
			m_camera.SetCameraMode(CameraTrack.eCameraMode.FOLLOW);
		}
	}
}
