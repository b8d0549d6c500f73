/*
 * Checks purchases, platform SDK calls and debug keys, mostly by reading two recorders.
 * AndroidBridge.Calls lists the Java calls made through the bridge, and CBExternal.Requests lists
 * the ad cache and show requests. Purchases are read from Purchased_ preference keys, and the R
 * key clears them. The last test builds small objects by hand to check the loading label, fades, a
 * blinking barrier and a start spot.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ServiceTests
{
	/// <summary>
	/// Finds the first logged event with this name and checks it went to the analytics agent with a
	/// Java HashMap argument. It returns that map's entries for comparison.
	/// </summary>
	static Dictionary<string, string> Logged(string name)
	{
		AndroidBridge.Call call = AndroidBridge.Calls.Find(c => c.Method == "logEvent" && (string)c.Args[0] == name);
		Assert.Equal("com.flurry.android.FlurryAgent", call.ClassName);
		Assert.Equal("java.util.HashMap", ((AndroidJavaObject)call.Args[1]).ClassName);
		return ((AndroidJavaObject)call.Args[1]).Entries;
	}

	[Fact]
	public void NothingIsBoughtUntilAPurchaseIsStoredAndKeyRWipesIt()
	{
		World.Title();
		ProductManager products = ProductManager.Instance;
		// With fresh preferences, no product of any kind counts as purchased.
		foreach (ProductManager.eProducts p in System.Enum.GetValues(typeof(ProductManager.eProducts))) Assert.False(products.IsPurchased(p));
		PlayerPrefs.SetInt("Purchased_CHARACTERS", 1);
		Assert.True(products.IsPurchased(ProductManager.eProducts.CHARACTERS));
		Assert.False(products.IsPurchased(ProductManager.eProducts.FULL));
		World.Key(KeyCode.R);
		Assert.False(products.IsPurchased(ProductManager.eProducts.CHARACTERS));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void SdkCallsReachTheBridgeAndAdsAreAskedAtEachStage()
	{
		World.Title();
		AndroidJavaObject activity = AndroidBridge.CurrentActivity;
		// Opening the title starts the SDKs with the current activity and caches the main menu ad.
		Assert.Equal(new object[] { activity }, AndroidBridge.Calls.Find(c => c.ClassName == "com.apptentive.android.sdk.Apptentive" && c.Method == "onStart").Args);
		Assert.Equal(new object[] { activity, "YOUR_FLURRY_API_KEY" }, AndroidBridge.Calls.Find(c => c.ClassName == "com.flurry.android.FlurryAgent" && c.Method == "init").Args);
		Assert.Equal(new object[] { activity, "YOUR_FLURRY_API_KEY" }, AndroidBridge.Calls.Find(c => c.ClassName == "com.flurry.android.FlurryAgent" && c.Method == "onStartSession").Args);
		Assert.Contains("cache:MainMenu", ChartboostSDK.CBExternal.Requests);

		GameObject go = Host.Make("Analytics");
		// Unity does not run Awake or OnEnable on an inactive object. Deactivating first lets both
		// fields be set before the component starts and passes them on.
		go.SetActive(false);
		ComScore score = Host.Add<ComScore>("Analytics");
		score.customerC2 = "c2";
		score.publisherSecret = "secret";
		go.SetActive(true);
		Assert.Equal(new object[] { "c2" }, AndroidBridge.Calls.Find(c => c.ClassName == "com.comscore.analytics.comScore" && c.Method == "setCustomerC2").Args);
		Assert.Equal(new object[] { "secret" }, AndroidBridge.Calls.Find(c => c.Method == "setPublisherSecret").Args);
		go.SendMessage("OnApplicationPause", true);
		// Pausing makes leaving the foreground the latest bridge call, and resuming makes it
		// entering the foreground.
		Assert.Equal("onExitForeground", AndroidBridge.Calls[AndroidBridge.Calls.Count - 1].Method);
		go.SendMessage("OnApplicationPause", false);
		Assert.Equal("onEnterForeground", AndroidBridge.Calls[AndroidBridge.Calls.Count - 1].Method);

		World.Run("Jack", ThemeManager.eTheme.THEME_CITY);
		// A run logs the chosen truck and theme, each as a one-entry map.
		Assert.Equal(new Dictionary<string, string> { { "Character", "Jack" } }, Logged("Character"));
		Assert.Equal(new Dictionary<string, string> { { "Theme", "THEME_CITY" } }, Logged("Theme"));
		GameManager.Instance.GameOver();
		World.Get<Button>("HUD/GameOver/Quit").onClick.Invoke();
		// Ads are shown at level start, game over and quit, in that order and no others.
		Assert.Equal(new[] { "show:LevelStart", "show:GameOver", "show:Quit" }, ChartboostSDK.CBExternal.Requests.FindAll(r => r.StartsWith("show:")));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void DebugKeysChangeThemeCameraLevelEffectsAndTime()
	{
		World.Title();
		Host.Make("Test").transform.position = new Vector3(5, 6, 7);
		World.Key(KeyCode.C);
		World.Seconds(3);
		// After C and 3 s, the camera sits exactly on the Test object.
		Assert.True(Camera.main.transform.position == new Vector3(5, 6, 7));
		World.Key(KeyCode.D);

		// Number keys 0 to 4 select the themes in the listed order.
		KeyCode[] keys = { KeyCode.Alpha0, KeyCode.Alpha1, KeyCode.Alpha2, KeyCode.Alpha3, KeyCode.Alpha4 };
		ThemeManager.eTheme[] themes = { ThemeManager.eTheme.THEME_NONE, ThemeManager.eTheme.THEME_CITY, ThemeManager.eTheme.THEME_SCRAPYARD,
			ThemeManager.eTheme.THEME_CITY_NIGHT, ThemeManager.eTheme.THEME_SCRAPYARD_NIGHT };
		for (int i = 0; i < keys.Length; i++)
		{
			World.Key(keys[i]);
			Assert.Equal(themes[i], ThemeManager.Instance.m_Theme);
		}

		PlayerPrefs.SetString("Player", "Jack");
		World.Key(KeyCode.L);
		// L loads gameplay with the stored truck, Jack.
		Assert.True(Engine.StepUntil(() => Application.loadedLevelName == "Gameplay" && GameManager.Instance.GetPlayer() != null, 500));
		GameObject fx = GameManager.Instance.GetPlayer().transform.Find("FX").gameObject;
		Assert.False(fx.activeSelf);
		// B turns on the player's effects object, and S then sets time to 0.3.
		World.Key(KeyCode.B);
		Assert.True(fx.activeSelf);
		World.Key(KeyCode.S);
		Assert.Equal(0.3f, Time.timeScale);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void LoadingDotsBounceFadesCallBackOnceLightsBlinkAndStartSpotSpawns()
	{
		Host.Start();
		LevelLoader.Instance.KeepLoadingScreen();
		Engine.Step();
		UILabel label = World.Get<UILabel>("LoadScreen(Clone)/Label");
		List<string> shown = new List<string>();
		// Records each new label text, skipping empty text and repeats, until eight are seen or
		// 300 steps pass.
		for (int i = 0; i < 300 && shown.Count < 8; i++)
		{
			if (label.text != "" && (shown.Count == 0 || shown[shown.Count - 1] != label.text)) shown.Add(label.text);
			Engine.Step();
		}
		// Subtracting the "Loading " prefix leaves the dot count, which rises to four and falls
		// back.
		Assert.Equal(new[] { 1, 2, 3, 4, 3, 2, 1, 2 }, shown.ConvertAll(t => t.Length - "Loading ".Length));
		Assert.StartsWith("Loading ....", shown[3]);

		UI2DSprite sprite = Host.Add<UI2DSprite>("Fader");
		sprite.color = new Color(1, 1, 1, 0);
		FadeUI fade = Host.Add<FadeUI>("Fader");
		int full = 0, clear = 0;
		fade.StartFade(true, () => full++);
		World.Seconds(1);
		Assert.Equal(1f, sprite.color.a);
		fade.StartFade(false, () => clear++);
		World.Seconds(1);
		// A fade out is about half done after 1 s and finished by 3 s, when it deactivates its
		// object.
		Assert.InRange(sprite.color.a, 0.4f, 0.6f);
		World.Seconds(2);
		Assert.Equal(0f, sprite.color.a);
		Assert.False(fade.gameObject.activeSelf);
		fade.gameObject.SetActive(true);
		fade.StartFade(true, () => full++);
		World.Seconds(1);
		// Each callback ran once per fade: two fades in and one fade out.
		Assert.Equal((2, 1), (full, clear));
		// A fade started from another fade's callback still runs and calls back.
		fade.StartFade(true, () => fade.StartFade(false, () => clear++));
		World.Seconds(3);
		Assert.Equal(2, clear);

		Host.Make("Barrier", typeof(MeshRenderer));
		GameObject light = Host.Make("Barrier/Light");
		light.SetActive(false);
		Host.Add<BarrierBlink>("Barrier").LightMesh = light;
		Engine.Step();
		Assert.True(light.activeSelf);
		// The first frame lights the barrier and shifts its texture, and by 1.1 s both are back.
		Assert.True(Host.Make("Barrier").GetComponent<MeshRenderer>().material.mainTextureOffset == new Vector2(-0.235f, 0));
		World.Seconds(1.1f);
		Assert.False(light.activeSelf);
		Assert.True(Host.Make("Barrier").GetComponent<MeshRenderer>().material.mainTextureOffset == Vector2.zero);

		Host.Add<Rigidbody>("Truck").isKinematic = true;
		StartSpot spot = Host.Add<StartSpot>("Spot");
		// On its first step, the start spot spawns a copy of the driver's object at the spot's own
		// position and rotation.
		spot.driver = Host.Add<IDriver>("Truck");
		spot.transform.position = new Vector3(3, 4, 5);
		spot.transform.rotation = Quaternion.Euler(0, 90, 0);
		Engine.Step();
		GameObject copy = World.Find("Truck(Clone)");
		Assert.NotNull(copy.GetComponent<IDriver>());
		Assert.True(copy.transform.position == spot.transform.position);
		Assert.True(copy.transform.rotation == spot.transform.rotation);
		Assert.Empty(Engine.Errors);
	}
}
