/*
 * Plays the gameplay scene: level load and countdown, a mud spin, a bumper pushing the truck back,
 * and a trick that carries the truck and moves the camera. It also covers the crane drop and
 * falling off the track into game over, replay and quit. Most tests start with World.Run and hold
 * input with World.Hold(640), then watch state change step by step. The CameraTrack mode and
 * whether the player's driver is enabled are the signals read most often. Each test ends by
 * asserting that the engine logged no errors.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class RunTests
{
	static CameraTrack Cam { get { return Camera.main.GetComponent<CameraTrack>(); } }
	static bool HudOpen() { return World.Get<Animator>("HUD").GetCurrentAnimatorStateInfo(0).IsName("HudOpen"); }
	static Vector3 CamOffset(GameObject p) { return Camera.main.transform.position - p.transform.position; }

	[Fact]
	public void RunSpawnsTrackAndPlayerThenCountsDownBeforeDriving()
	{
		World.Title();
		PlayerPrefs.SetInt("Purchased_CHARACTERS", 1);
		PlayerPrefs.SetString("Player", "Dan");
		LevelLoader.Instance.LoadLevel("Gameplay");
		Assert.True(Engine.StepUntil(() => World.Active("Dan(Clone)"), 500));
		GameObject p = World.Find("Dan(Clone)");
		Assert.True(World.Active("CitySkyboxDay(Clone)"));
		Track[] tracks = Object.FindObjectsOfType<Track>();
		// The level starts with three track sections, the Start piece first.
		Assert.Equal(3, tracks.Length);
		Assert.Equal("Start(Clone)", tracks[0].name);
		Assert.Same(p.GetComponent<CameraTarget>(), Cam.target);
		Assert.True(World.Active("LoadScreen(Clone)"));
		Assert.True(Engine.StepUntil(() => !World.Active("LoadScreen(Clone)"), 100));
		Assert.False(HudOpen());
		Assert.True(Engine.StepUntil(HudOpen, 100));
		int beeping = 0;
		// Until the go sound plays, the driver must stay off on every step, and each step with a
		// beep sound alive is counted.
		Assert.True(Engine.StepUntil(() =>
		{
			if (World.Sound("sfxGo") != null) return true;
			Assert.False(p.GetComponent<IDriver>().enabled);
			if (World.Sound("sfxCountDownBeep") != null) beeping++;
			return false;
		}, 200));
		// Seventy-five steps for 1.5 s of beeping is about 50 steps a second, and the range allows
		// one step either way.
		Assert.InRange(beeping, 74, 76); // three 0.5 s beeps back to back
		Assert.True(p.GetComponent<IDriver>().enabled);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void MudSpinsTheTruckTwiceAndABumperBouncesItBack()
	{
		GameObject p = World.Run("Dan");
		Object.Instantiate(Resources.Load("Obstacles/General/MudPuddle"), p.transform.position + new Vector3(0, 0, 5), Quaternion.identity);
		World.Hold(640);
		// Mud switches the camera to SLIP mode and tints the HUD mud overlay brown.
		Assert.True(Engine.StepUntil(() => Cam.CameraMode == CameraTrack.eCameraMode.SLIP, 100));
		Assert.True(World.Get<Image>("HUD/Mud/Left").color == new Color(0.4f, 0.25f, 0.1f));
		Transform geo = p.transform.Find("geo");
		Quaternion last = Quaternion.identity;
		float turned = 0;
		// Adds up the angle between successive geo rotations until the camera is back in FOLLOW.
		// 715 to 725 degrees is two full spins, provided each step turns less than 180 degrees,
		// since Quaternion.Angle never reports more.
		Assert.True(Engine.StepUntil(() =>
		{
			turned += Quaternion.Angle(last, geo.localRotation);
			last = geo.localRotation;
			return Cam.CameraMode == CameraTrack.eCameraMode.FOLLOW;
		}, 200));
		Assert.InRange(turned, 715, 725);
		// The spin ends with the geo exactly at its rest rotation.
		Assert.True(geo.localRotation == Quaternion.identity);

		// A trigger box 20 wide, turned 180 degrees to face the truck. Driving into it must push
		// the truck backwards at more than 10 units a second.
		GameObject bumper = Host.Make("Bumper", typeof(BoxCollider), typeof(ForceField));
		bumper.GetComponent<BoxCollider>().isTrigger = true;
		bumper.GetComponent<BoxCollider>().size = new Vector3(20, 4, 1);
		bumper.transform.position = p.transform.position + new Vector3(0, 0, 5);
		bumper.transform.rotation = Quaternion.Euler(0, 180, 0);
		Assert.True(Engine.StepUntil(() => p.GetComponent<Rigidbody>().velocity.z < -10, 100));
		// Leaving the field clears the global in-field flag within 20 steps.
		Assert.True(Engine.StepUntil(() => !Globals.g_bInForceField, 20));
		Object.Destroy(bumper);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void TricksCarryTheTruckAndSwingTheCameraAndTheCranerDropsFromSection6()
	{
		GameObject p = World.Run("Dan");
		Transform trick = ((GameObject)Object.Instantiate(Resources.Load("Obstacles/Tricks/Bridge/Bridge"), p.transform.position + new Vector3(0, 0, 8), Quaternion.identity)).transform;
		trick.LookAt(trick.position - TrackManager.Instance.GetRotationForPos(trick.position)); // facing back up the track, as TrackManager places it
		Transform root = trick.Find("Root");
		World.Hold(640);
		// The trick takes over the truck by parenting it to its Root.
		Assert.True(Engine.StepUntil(() => p.transform.parent == root, 100));
		// The marker swings the camera to a point 6 units straight behind the truck.
		Host.Add<TrickMarker>("Marker").SetCamera();
		World.Seconds(0.5f);
		Assert.True(p.transform.position == root.position && p.GetComponent<Rigidbody>().isKinematic);
		Assert.InRange((CamOffset(p) - new Vector3(0, 0, -6)).magnitude, 0, 0.01f);
		// On release, physics and the collider come back, and the truck leaves forward at 18 to 20
		// units a second.
		Assert.True(Engine.StepUntil(() => p.transform.parent == null, 100));
		Assert.False(p.GetComponent<Rigidbody>().isKinematic);
		Assert.True(p.GetComponent<BoxCollider>().enabled);
		Assert.InRange(p.GetComponent<Rigidbody>().velocity.z, 18, 20);
		World.Seconds(1.5f);
		// 1.5 s later the camera is back at its follow offset, 3 up and 8 behind.
		Assert.InRange((CamOffset(p) - new Vector3(0, 3, -8)).magnitude, 0, 0.01f);

		// Allows up to 1500 steps for the crane to drop; by then six sections have spawned.
		Assert.True(Engine.StepUntil(() => World.Active("DroppedObstacle(Clone)"), 1500));
		Assert.Equal(6, TrackManager.Instance.m_trackCount);
		GameObject dropped = World.Find("DroppedObstacle(Clone)");
		Engine.Step();
		Vector3 above = dropped.transform.position - p.transform.position;
		// The dropped object starts inactive as a child of the crane, more than 5 above the player
		// and within 8 horizontally.
		Assert.True(dropped.transform.parent.name == "Craner" && !dropped.GetComponent<Obstacle>().m_bActive);
		Assert.True(above.y > 5 && new Vector2(above.x, above.z).magnitude < 8);
		// On landing, a track section takes the object over, and it becomes an active,
		// non-kinematic obstacle.
		Assert.True(Engine.StepUntil(() => dropped.transform.parent.GetComponent<Track>() != null, 300));
		Assert.True(dropped.GetComponent<Obstacle>().m_bActive && !dropped.GetComponent<Rigidbody>().isKinematic);
		Assert.Empty(Engine.Errors);
	}

	static void Fall(GameObject p)
	{
		// 260 units below the track is far enough that one step ends the run.
		p.transform.position -= new Vector3(0, 260, 0);
		Engine.Step();
		Assert.False(p.GetComponent<IDriver>().enabled);
		Assert.Equal(CameraTrack.eCameraMode.SPIN, Cam.CameraMode);
	}

	[Fact]
	public void FallingEndsTheRunKeepingTheBestDistanceThenReplayAndQuit()
	{
		GameObject p = World.Run("Dan");
		World.Hold(640);
		World.Seconds(3);
		GameManager.Instance.AddScore(20, Vector3.zero);
		Fall(p);
		// The first run's distance becomes the stored best.
		float best = PlayerPrefs.GetFloat("BestDistance");
		Assert.Equal(p.GetComponent<IDriver>().GetDistanceTravelled(), best);
		Assert.InRange(best, 1, 5);
		Assert.Equal("20", World.Get<Text>("HUD/GameOver/ScoreValue").text);
		Assert.Equal(best.ToString("0.##"), World.Get<Text>("HUD/GameOver/DistanceValue").text);
		Assert.False(World.Active("HUD/ScoreBoard"));
		Vector3 offset = CamOffset(p);
		World.Seconds(1);
		// The game over camera orbits, turning its offset by 40 to 55 degrees in a second.
		Assert.InRange(Vector3.Angle(offset, CamOffset(p)), 40, 55);

		World.Get<Button>("HUD/GameOver/Replay").onClick.Invoke();
		// Replay builds a new player object, so the wait is for a different player that is
		// driving.
		Assert.True(Engine.StepUntil(() => GameManager.Instance.GetPlayer() != p && GameManager.Instance.GetPlayer().GetComponent<IDriver>().enabled, 1000));
		p = GameManager.Instance.GetPlayer();
		GameManager.Instance.SetBonusMode(true);
		Fall(p);
		// The replayed run falls at once, so it is shorter and the stored best stays the same.
		Assert.Equal(best, PlayerPrefs.GetFloat("BestDistance"));
		// In bonus mode the speed sound keeps playing through game over until Quit stops it.
		Assert.NotNull(World.Sound("sfxSpeedSound"));
		int sections = TrackManager.Instance.m_trackCount;
		World.Get<Button>("HUD/GameOver/Quit").onClick.Invoke();
		TrackManager.Instance.SpawnTrack();
		// After Quit, spawning track adds no section.
		Assert.Equal(sections, TrackManager.Instance.m_trackCount);
		Assert.Null(World.Sound("sfxSpeedSound"));
		Assert.True(Engine.StepUntil(() => World.Active("MainMenu/TitleScreen") && !World.Active("LoadScreen(Clone)"), 500));
		Assert.Empty(Engine.Errors);
	}
}
