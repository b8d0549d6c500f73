// The start: plays the engine's part for the stand-in in stubs/. It builds the scenes and prefabs the engine would load
// from asset files (blank art, only what the scripts look up or read), runs the frames and plays one session as a player.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Host
{
	/// <summary>
	/// Maps slash paths to the objects made so far. BuildScene starts a new map for each scene, and
	/// LoadAsset swaps in a fresh one while it builds a prefab, so a prefab's "Jack" or "Popup"
	/// never resolves to a scene object of the same path.
	/// </summary>
	static Dictionary<string, GameObject> s_made = new Dictionary<string, GameObject>();

	// Makes (or finds) the object at path, its parents included, and adds the components it lacks.
	public static GameObject Make(string path, params Type[] types)
	{
		// For Make("A/B/C") on an empty map, slash is 3 and the object is named "C". The call then
		// recurses on "A/B" and "A", and "A" gets no parent because slash is -1. Each level is
		// stored, so later calls reuse it.
		if (!s_made.TryGetValue(path, out GameObject go))
		{
			int slash = path.LastIndexOf('/');
			go = new GameObject(path.Substring(slash + 1));
			if (slash > 0) go.transform.parent = Make(path.Substring(0, slash)).transform;
			s_made[path] = go;
		}
		// Only missing types are added, so repeated calls with the same path can each contribute
		// components without making duplicates.
		foreach (Type t in types) if (go.GetComponent(t) == null) go.AddComponent(t);
		return go;
	}
	/// <summary>
	/// Returns the first component of type T on the object at path, adding one first if the object
	/// has none.
	/// </summary>
	public static T Add<T>(string path) where T : Component { return (T)Make(path, typeof(T)).GetComponent(typeof(T)); }

	public static void Start()
	{
		Engine.Reset();
		// A fixed seed makes UnityEngine.Random draw the same sequence on every run.
		UnityEngine.Random.InitState(7);
		Screen.width = 1280;
		Screen.height = 720;
		// Both hooks are assigned before the first LoadScene call.
		Engine.SceneBuilder = BuildScene;
		Engine.AssetLoader = LoadAsset;
		Engine.LoadScene("FirstLoad");
	}

	static void BuildScene(string name)
	{
		// A fresh map means paths from the previous scene no longer resolve. A name other than the
		// four below builds nothing.
		s_made = new Dictionary<string, GameObject>();
		if (name == "FirstLoad") Make("FirstLoad", typeof(FirstLoad));
		if (name == "MainMenu") BuildMainMenu();
		if (name == "GlobalUI") BuildGlobalUI();
		if (name == "Gameplay") BuildGameplay();
	}

	/// <summary>
	/// Gives the object an Animator whose Hide trigger plays a 0.3 s Hide clip carrying message.
	/// The select screens pass OnFadeOut as that message.
	/// </summary>
	static Animator HideAnim(string path, string message)
	{
		Animator anim = Add<Animator>(path);
		anim.AddTrigger("Hide", "Hide");
		anim.AddClip("Hide", 0.3f, "", message);
		return anim;
	}

	static void MakeCamera(params Type[] types)
	{
		// The camera is made and tagged before the extra components are added, so Camera.main can
		// find it.
		Make("Main Camera", typeof(UnityEngine.Camera)).tag = "MainCamera";
		Make("Main Camera", types);
		Make("EventSystem", typeof(EventSystem));
	}

	/// <summary>
	/// This order is the character index shared by TruckStats, the select toggles and their
	/// waypoints. Only the first entry gets no lock child.
	/// </summary>
	static readonly string[] Characters = { "Jack", "Max", "Dan", "BigRig" };
	// The health, power and speed pips CharacterSelect shows for each truck, in Characters' order.
	static readonly int[][] TruckStats = { new[] { 3, 3, 3 }, new[] { 2, 2, 4 }, new[] { 4, 3, 2 }, new[] { 4, 4, 1 } };
	/// <summary>
	/// Only City is made without a lock child, and it is the toggle that starts on.
	/// </summary>
	static readonly string[] Levels = { "City", "Construction", "Scrapyard", "Suburb" };
	/// <summary>
	/// Each path is made under WorldGeo/CharacterSelectGeo with a MeshRenderer, and Make creates
	/// the intermediate objects. Jack has no entries here.
	/// </summary>
	static readonly string[] CharacterGeo = {
		"Max/Max/cab1", "Max/Max/hood", "Max/Max/baxle", "Max/Max/faxle", "Max/Max/joints/r_bn_bwheel01/rb_tire",
		"Max/Max/joints/r_bn_fwheel01/rf_tire", "Max/Max/joints/l_bn_bwheel01/lb_tire", "Max/Max/joints/l_bn_fwheel01/lf_tire",
		"Max/Max/tongue", "Max/Max/r_geo_bshockShape/polySurface419", "Max/Max/r_geo_bshockShape/polySurface420",
		"Max/Max/left_shocks_fix:l_geo_bshock", "Max/Max/left_shocks_fix:l_geo_fshock", "Max/Max/r_geo_fshock",
		"Dan/Dan/dan_body", "Dan/Dan/joints/bn_bl_axle01/rf_tire", "Dan/Dan/joints/bn_br_axle01/lf_tire",
		"Dan/Dan/joints/bn_fl_axle01/rb_tire", "Dan/Dan/joints/bn_fr_axle01/lb_tire", "BigRig/BigRig/body",
		"BigRig/BigRig/joints/l_bn_wheel01/l_bn_wheel01b/fl_wheel", "BigRig/BigRig/joints/r_bn_wheel01/bn_fr_wheel01b/fr_wheel",
		"BigRig/BigRig/joints/r_bn_wheel02/bl_wheel03", "BigRig/BigRig/joints/r_bn_wheel03/br_wheel02" };

	static void BuildMainMenu()
	{
		Make("Bootstrap", typeof(Bootstrap));
		MakeCamera(typeof(WaypointInterp), typeof(Animator), typeof(AudioSource));
		MainMenu menu = Add<MainMenu>("MainMenu");
		Add<Button>("MainMenu/TitleScreen/PlayButton").onClick.AddListener(() => menu.SetActiveScreen(MainMenu.eMenuScreens.CHARACTERS));

		string cs = "MainMenu/CharacterSelect";
		CharacterSelect select = Add<CharacterSelect>(cs);
		HideAnim(cs, "OnFadeOut");
		Add<Animator>(cs + "/Stats");
		select.SwipeArea = Add<SwipeAndClick>(cs + "/SwipeArea");
		select.CharacterIcons = Add<ToggleGroup>(cs + "/HeroCharacters");
		select.NameLabel = Add<Text>(cs + "/Stats/Name");
		select.HealthStats = Stats(cs + "/Stats/Health");
		select.PowerStats = Stats(cs + "/Stats/Power");
		select.SpeedStats = Stats(cs + "/Stats/Speed");
		// The loop index is copied into index so each listener keeps its own value; capturing i
		// directly would give 4 to every listener. Waypoints sit at x = i * 10, so BigRig's is at
		// (30, 2, -6).
		for (int i = 0; i < Characters.Length; i++)
		{
			int index = i;
			Toggle t = Add<Toggle>(cs + "/HeroCharacters/Toggle" + Characters[i]);
			t.group = select.CharacterIcons;
			t.isOn = i == 0;
			// The listener acts only on a change to on, because the toggle switched off by the
			// group also raises onValueChanged.
			t.onValueChanged.AddListener(on => { if (on) select.CharacterTogglePressed(index); });
			if (i > 0) Make(cs + "/HeroCharacters/Toggle" + Characters[i] + "/Background/lock");
			Make("WorldGeo/CharacterSelectGeo/" + Characters[i], typeof(Rigidbody));
			Make("WorldGeo/CharacterSelectGeo/" + Characters[i] + "/Waypoint").transform.position = new Vector3(i * 10, 2, -6);
		}
		foreach (string geo in CharacterGeo) Make("WorldGeo/CharacterSelectGeo/" + geo, typeof(MeshRenderer));
		Add<Button>(cs + "/SelectButton").onClick.AddListener(select.SelectButtonPressed);

		string ls = "MainMenu/LevelSelect";
		LevelSelect level = Add<LevelSelect>(ls);
		HideAnim(ls, "OnFadeOut");
		level.Group = Add<ToggleGroup>(ls + "/Buttons");
		foreach (string name in Levels)
		{
			Toggle t = Add<Toggle>(ls + "/Buttons/" + name);
			t.group = level.Group;
			t.isOn = name == "City";
			t.onValueChanged.AddListener(level.OnLevelSelected);
			if (name != "City") Make(ls + "/Buttons/" + name + "/Background/lock");
			GameObject waypoint = Make("WorldGeo/LevelSelectGeo/" + name + "/Waypoint");
			// The position is read from Waypoints.Count before the Add below, giving z = 0, 50,
			// 100 and 150 for City, Construction, Scrapyard and Suburb.
			waypoint.transform.position = new Vector3(0, 20, level.Waypoints.Count * 50);
			level.Waypoints.Add(waypoint);
			// Every level except City gets a GeoRef listing its Buildings object.
			if (name != "City") Add<GeoRef>("WorldGeo/LevelSelectGeo/" + name).geo = new List<GameObject> { Make("WorldGeo/LevelSelectGeo/" + name + "/Buildings", typeof(MeshRenderer)) };
		}
		level.Daytime = Add<Toggle>(ls + "/DayNight");
		Make(ls + "/DayNight/Icon", typeof(DayTimeToggle), typeof(Animator));
		level.SkyboxAnim = Add<Animator>("WorldGeo/Sky");
		level.SwipeArea = Add<SwipeAndClick>(ls + "/SwipeArea");
		Add<Button>(ls + "/SelectButton").onClick.AddListener(level.OnSelect);
	}

	/// <summary>
	/// Returns four toggles named "1" to "4" under path, in that order.
	/// </summary>
	static List<Toggle> Stats(string path)
	{
		List<Toggle> stats = new List<Toggle>();
		for (int i = 1; i <= 4; i++) stats.Add(Add<Toggle>(path + "/" + i));
		return stats;
	}

	static void BuildGlobalUI()
	{
		Make("GlobalUI", typeof(GlobalUIPrefab));
		// These four panels get only a plain MenuScreen. The next three get their own screen types
		// and a Text child.
		foreach (string panel in new[] { "PausePanel", "SettingsPanel", "StorePanel", "BusyPanel" }) Make("GlobalUI/" + panel, typeof(MenuScreen));
		Make("GlobalUI/ConfirmPanel", typeof(ConfirmScreen), typeof(Animator));
		Make("GlobalUI/InfoPanel", typeof(InfoScreen));
		Make("GlobalUI/BabyGate", typeof(BabyGate));
		foreach (string panel in new[] { "ConfirmPanel", "InfoPanel", "BabyGate" }) Make("GlobalUI/" + panel + "/Text", typeof(Text));
	}

	static void BuildGameplay()
	{
		MakeCamera(typeof(CameraTrack), typeof(AudioSource));
		HUDPrefab hud = Add<HUDPrefab>("HUD");
		Add<Animator>("HUD");
		// UI/Points is one of the paths MakeAsset builds.
		hud.m_points = (GameObject)Resources.Load("UI/Points");
		Add<Image>("HUD/ScoreBoard");
		// The score text starts at "0".
		Add<Text>("HUD/ScoreBoard/ScoreValue").text = "0";
		foreach (string text in new[] { "ScoreText", "DistanceValue", "DistanceText", "GameOver/ScoreValue", "GameOver/DistanceValue" }) Make("HUD/" + text, typeof(Text));
		Add<Button>("HUD/PauseButton").onClick.AddListener(hud.PauseButtonPressed);
		Make("HUD/HealthBar", typeof(HealthBar));
		// Four health pips, each with an image, an Animator and a disabled image. Only Background1
		// stays active.
		for (int i = 1; i <= 4; i++)
		{
			Make("HUD/HealthBar/Health" + i, typeof(Image), typeof(Animator));
			Make("HUD/HealthBar/Health" + i + "_disabled", typeof(Image));
			if (i > 1) Make("HUD/HealthBar/Background" + i).SetActive(false);
		}
		Make("HUD/Mud", typeof(Animator));
		Make("HUD/Mud/Left", typeof(Image));
		Make("HUD/Mud/Right", typeof(Image));
		// Fill exists before PowerMeter is added, because PowerMeter's Awake looks up the child
		// "Fill" only once; without it, ShowFill never scales anything.
		Make("HUD/PowerMeter/Fill");
		Make("HUD/PowerMeter", typeof(PowerMeter));
		Make("HUD/OdometerImage", typeof(RawImage));
		hud.m_odometer = Add<Odometer>("HUD/Odometer");
		hud.m_odometer.m_columns = new List<GameObject>();
		// The odometer gets four columns, Column0 to Column3, in order.
		for (int i = 0; i < 4; i++) hud.m_odometer.m_columns.Add(Make("HUD/Odometer/Column" + i));
		GameOverScreen over = Add<GameOverScreen>("HUD/GameOver");
		Add<Button>("HUD/GameOver/Replay").onClick.AddListener(over.OnReplayPressed);
		Add<Button>("HUD/GameOver/Quit").onClick.AddListener(over.OnQuitPressed);
		Make("Craner", typeof(Craner));
		// GameBootstrap and Bootstrap are added last, once the HUD and camera they may look up
		// already exist.
		Make("GameBootstrap", typeof(GameBootstrap), typeof(Bootstrap));
	}

	static UnityEngine.Object LoadAsset(string path)
	{
		// The scene map is set aside and restored in finally, even if MakeAsset throws. The
		// asset's name is the last path segment, so "Characters/Jack" builds "Jack".
		Dictionary<string, GameObject> outer = s_made;
		s_made = new Dictionary<string, GameObject>();
		try { return MakeAsset(path, path.Substring(path.LastIndexOf('/') + 1)); }
		finally { s_made = outer; }
	}

	static UnityEngine.Object MakeAsset(string path, string name)
	{
		if (path == "UI/LoadScreen")
		{
			Animator anim = Add<Animator>(name);
			// Loading In lasts 0.2 s and is followed by Loading Loop. The Hide trigger leads to a
			// 0.3 s Loading Out that carries OnFadeOut.
			anim.AddClip("Loading In", 0.2f, "Loading Loop", null);
			anim.AddTrigger("Hide", "Loading Out");
			anim.AddClip("Loading Out", 0.3f, "", "OnFadeOut");
			anim.Play("Loading In");
			// LoadScreen is added after the Animator has started Loading In. The root object is
			// returned.
			Make(name, typeof(LoadScreen));
			Make(name + "/Label", typeof(UILabel), typeof(AnimateText));
			return s_made[name];
		}
		if (path == "UI/Points")
		{
			Animator anim = Add<Animator>(name + "/Popup");
			// The 1 s Popup clip carries OnAnimationDone. The root "Points" is returned with Popup
			// as its child.
			anim.AddClip("Popup", 1, "", "OnAnimationDone");
			anim.Play("Popup");
			Make(name + "/Popup", typeof(HUDPoints));
			Make(name + "/Popup/Text", typeof(Text));
			return s_made[name];
		}
		// The clip has 22050 samples on one channel at 44100 Hz, so it lasts half a second.
		if (path.StartsWith("Audio/")) return AudioClip.Create(name, 22050, 1, 44100, false);
		if (path.StartsWith("Characters/")) return Truck(name);
		// A track asset whose name contains "Skybox" is a bare object; every other track gets a
		// built section.
		if (path.StartsWith("Tracks/")) return name.Contains("Skybox") ? new GameObject(name) : Track(name);
		if (path.StartsWith("Obstacles/") || path.StartsWith("Pickups/")) return Placeable(path, name);
		// Any path not matched above yields null.
		return null;
	}

	static GameObject Truck(string name)
	{
		// ISteering and IDriveTrain are added as components in their own right. DriverHuman is
		// wired to them below.
		GameObject go = Make(name, typeof(Rigidbody), typeof(BoxCollider), typeof(DriverHuman), typeof(ISteering), typeof(IDriveTrain), typeof(PlayerCharacter), typeof(CameraTarget), typeof(FXList));
		BoxCollider box = go.GetComponent<BoxCollider>();
		box.center = new Vector3(0, 1, 0);
		box.size = new Vector3(2, 2, 4);
		IDriveTrain train = go.GetComponent<IDriveTrain>();
		train.frontWheelColliders = new[] { Add<WheelCollider>(name + "/Wheels/FL"), Add<WheelCollider>(name + "/Wheels/FR") };
		train.rearWheelColliders = new[] { Add<WheelCollider>(name + "/Wheels/RL"), Add<WheelCollider>(name + "/Wheels/RR") };
		// The name must be in Characters for this lookup.
		int[] stats = TruckStats[Array.IndexOf(Characters, name)];
		// maxSpeed = 16 + 3 × the speed pips: Jack 25, Max 28, Dan 22, BigRig 19.
		train.maxSpeed = 16 + 3 * stats[2];
		train.bonusSpeedAllowance = 15;
		// Over key times 0 to 1, torque falls from 1 to 0 while braking rises from 0 to 1.
		train.torqueCurve = new AnimationCurve(new Keyframe(0, 1), new Keyframe(1, 0));
		train.brakingCurve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1));
		DriverHuman driver = go.GetComponent<DriverHuman>();
		driver.steering = go.GetComponent<ISteering>();
		driver.driveTrain = train;
		go.GetComponent<PlayerCharacter>().maxHealth = stats[0];
		// powerGradient = 4 + 2 × the power pips, giving Jack 10, Max 8, Dan 10 and BigRig 12.
		go.GetComponent<PlayerCharacter>().powerGradient = 4 + 2 * stats[1];
		go.GetComponent<CameraTarget>().offset = new Vector3(0, 3, 8);
		go.GetComponent<CameraTarget>().lookOffset = new Vector3(0, 1, 0);
		// The FX child is listed in FXList and then made inactive.
		go.GetComponent<FXList>().m_Fx = new List<GameObject> { Make(name + "/FX") };
		s_made[name + "/FX"].SetActive(false);
		Make(name + "/geo", typeof(Animator));
		return go;
	}

	// A flat straight section along +z: 4 faces across, 10 along, red at the sides and green in the middle, with the connector at the end.
	static GameObject Track(string name)
	{
		GameObject go = Make(name, typeof(Track));
		Mesh mesh = new Mesh();
		List<Vector3> vertices = new List<Vector3>();
		List<Color> colors = new List<Color>();
		List<int> triangles = new List<int>();
		for (int row = 0; row < 10; row++)
			for (int col = 0; col < 4; col++)
			{
				int v = vertices.Count;
				// Each face is 4 wide and 6 long, so the section spans x from -8 to 8 and z from 0
				// to 60. There are 40 faces, 160 vertices and 240 indices in all.
				float x = -8 + col * 4, z = row * 6;
				vertices.AddRange(new[] { new Vector3(x, 0, z), new Vector3(x + 4, 0, z), new Vector3(x, 0, z + 6), new Vector3(x + 4, 0, z + 6) });
				// Columns 0 and 3 are the red sides; columns 1 and 2 are the green middle.
				Color c = col == 0 || col == 3 ? new Color(1, 0, 0) : new Color(0, 1, 0);
				colors.AddRange(new[] { c, c, c, c });
				// Ordering (x, z), (x, z+6), (x+4, z) runs clockwise seen from above, so under
				// Unity's clockwise front faces each triangle faces +y.
				triangles.AddRange(new[] { v, v + 2, v + 1, v + 1, v + 2, v + 3 });
			}
		mesh.vertices = vertices.ToArray();
		mesh.colors = colors.ToArray();
		mesh.triangles = triangles.ToArray();
		Make(name + "/geo", typeof(MeshFilter), typeof(MeshRenderer)).GetComponent<MeshFilter>().sharedMesh = mesh;
		BoxCollider connector = Add<BoxCollider>(name + "/geo/connector");
		// The connector trigger sits at z = 60, the far end of the mesh. At 20 wide it spans the
		// whole 16-wide road.
		Make(name + "/geo/connector", typeof(TrackConnector)).transform.localPosition = new Vector3(0, 0, 60);
		connector.isTrigger = true;
		connector.size = new Vector3(20, 10, 2);
		// BuildFaceData is called last, once the mesh and the connector are in place.
		go.GetComponent<Track>().BuildFaceData();
		return go;
	}

	// Obstacles by kind: buildings and the dropped obstacle hurt, the rest score and give power, the pickup heals;
	// the oil slick and mud puddle are slippery zones; tricks carry the truck on an animated root.
	static GameObject Placeable(string path, string name)
	{
		BoxCollider box = Add<BoxCollider>(name);
		box.isTrigger = true;
		box.center = new Vector3(0, 1, 0);
		// Every placeable is a trigger centred 1 up. Buildings get a 4 × 6 × 4 box and everything
		// else a 2 × 2 × 2 box.
		box.size = name.StartsWith("Building") ? new Vector3(4, 6, 4) : new Vector3(2, 2, 2);
		if (name == "Oilslick" || name == "MudPuddle")
		{
			SlipperyZone zone = Add<SlipperyZone>(name);
			zone.ShowMud = name == "MudPuddle";
			zone.MudColor = new Color(0.4f, 0.25f, 0.1f);
		}
		else if (path.StartsWith("Obstacles/Tricks/"))
		{
			TrickObject trick = Add<TrickObject>(name);
			trick.Root = Make(name + "/Root", typeof(Animator));
			// The clip takes its name from trick.AnimName, runs 1 s and is followed by Idle.
			trick.Root.GetComponent<Animator>().AddClip(trick.AnimName, 1, "Idle", null);
			// In the trick's frame: TrackManager turns it to face back up the track, so -z carries the truck on down.
			trick.exitVelocity = new Vector3(0, 0, -20);
		}
		else
		{
			Obstacle obstacle = Add<Obstacle>(name);
			// Buildings deal 1 damage, and so does DroppedObstacle, which also gets a kinematic
			// Rigidbody. Pickups/Health heals 1. Every other obstacle scores 10 points and 1
			// power.
			bool hurts = name.StartsWith("Building") || name == "DroppedObstacle";
			bool pickup = path == "Pickups/Health";
			obstacle.points = hurts || pickup ? 0 : 10;
			obstacle.power = hurts || pickup ? 0 : 1;
			obstacle.damage = hurts ? 1 : 0;
			obstacle.health = pickup ? 1 : 0;
			if (name == "DroppedObstacle") Add<Rigidbody>(name).isKinematic = true;
		}
		return s_made[name];
	}

	/// <summary>
	/// GameObject.Find returns only active objects, so this tells whether the object at path is
	/// both present and active.
	/// </summary>
	static bool Active(string path) { GameObject go = GameObject.Find(path); return go != null; }
	static void Press(string path) { Console.WriteLine("Host: press " + path); GameObject.Find(path).GetComponent<Button>().onClick.Invoke(); }
	static void SetToggle(string path, bool on) { Console.WriteLine("Host: toggle " + path + " " + (on ? "on" : "off")); GameObject.Find(path).GetComponent<Toggle>().isOn = on; }
	static bool StoreOpen() { return Active("GlobalUI/StorePanel"); }

	/// <summary>
	/// Arguments are optional and taken in order: character, level, then day or night. Exit code 2
	/// means bad arguments, 1 means no game over, no return to the menu or engine errors, and 0
	/// otherwise, including the store opening for a locked choice.
	/// </summary>
	public static int Main(string[] args)
	{
		string character = args.Length > 0 ? args[0] : "Jack";
		string levelName = args.Length > 1 ? args[1] : "City";
		// Day is on unless the third argument is "night".
		bool day = args.Length < 3 || args[2] != "night";
		if (Array.IndexOf(Characters, character) < 0 || Array.IndexOf(Levels, levelName) < 0 || (args.Length > 2 && args[2] != "day" && args[2] != "night"))
		{
			Console.WriteLine("usage: dotnet run --project host -- [Jack|Max|Dan|BigRig] [City|Construction|Scrapyard|Suburb] [day|night]");
			return 2;
		}
		Start();
		// Waits up to 500 frames for the title screen with no load screen clone left. A timeout is
		// not checked here.
		Engine.StepUntil(() => Active("MainMenu/TitleScreen") && !Active("LoadScreen(Clone)"), 500);
		Press("MainMenu/TitleScreen/PlayButton");
		Engine.Step(30);
		SetToggle("MainMenu/CharacterSelect/HeroCharacters/Toggle" + character, true);
		Engine.Step(30);
		Press("MainMenu/CharacterSelect/SelectButton");
		Engine.Step(60);
		// Any selection other than the unlocked first entry leads to the store panel, and the run
		// ends here.
		if (StoreOpen()) { Console.WriteLine("Host: " + character + " is locked: the store is open"); return 0; }
		SetToggle("MainMenu/LevelSelect/Buttons/" + levelName, true);
		SetToggle("MainMenu/LevelSelect/DayNight", day);
		Engine.Step(30);
		Press("MainMenu/LevelSelect/SelectButton");
		Engine.Step(30);
		if (StoreOpen()) { Console.WriteLine("Host: " + levelName + " is locked: the store is open"); return 0; }
		// Play starts only once the player exists and its IDriver is enabled.
		Engine.StepUntil(() => GameManager.Instance.GetPlayer() != null && GameManager.Instance.GetPlayer().GetComponent<IDriver>().enabled, 1000);
		Console.WriteLine("Host: touch and hold");
		// A single touch held at the screen centre, (640, 360).
		Input.touches = new[] { new Touch { position = new Vector2(Screen.width / 2, Screen.height / 2) } };
		// The budget is 180 s in frames, truncated; at a FrameTime of 0.02 it would be 9000
		// frames.
		bool over = Engine.StepUntil(() => Active("HUD/GameOver"), (int)(180 / Engine.FrameTime));
		// The touch is released before anything else, whether or not the game ended.
		Input.touches = new Touch[0];
		if (!over) { Console.WriteLine("Host: no game over after 180 s"); return 1; }
		Engine.Step(30);
		Console.WriteLine("Host: game over: score " + GameObject.Find("HUD/GameOver/ScoreValue").GetComponent<Text>().text
			+ ", distance " + GameObject.Find("HUD/GameOver/DistanceValue").GetComponent<Text>().text + ", best distance " + PlayerPrefs.GetFloat("BestDistance"));
		Press("HUD/GameOver/Quit");
		// Success needs MainMenu loaded with its title screen up and no load screen clone left.
		bool back = Engine.StepUntil(() => Application.loadedLevelName == "MainMenu" && Active("MainMenu/TitleScreen") && !Active("LoadScreen(Clone)"), 500);
		Console.WriteLine(back ? "Host: back at the title screen" : "Host: the main menu did not come back");
		// Success also requires that the engine recorded no errors.
		return back && Engine.Errors.Count == 0 ? 0 : 1;
	}
}
