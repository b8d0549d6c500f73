/*
 * Walks the main menu's character and level select screens through their buttons, toggles, the
 * Escape key and simulated swipes. It checks names, stat pips, camera waypoints, lock icons, saved
 * preferences and the store panel. Each input helper steps 50 frames after acting, so screen
 * changes settle before the next assertion. Purchases are faked by writing Purchased_ preference
 * keys, and the menus are expected to read them again when a screen is entered.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class MenuTests
{
	/// <summary>
	/// Path prefixes for the character select screen, the level select screen and the 3D truck
	/// stands behind them.
	/// </summary>
	const string CS = "MainMenu/CharacterSelect/", LS = "MainMenu/LevelSelect/", Geo = "WorldGeo/CharacterSelectGeo/";

	static void Press(string path) { World.Get<Button>(path).onClick.Invoke(); Engine.Step(50); }
	static void Tap(string path) { World.Get<Toggle>(path).isOn = true; Engine.Step(50); }
	static void Escape() { World.Key(KeyCode.Escape); Engine.Step(50); }
	// dx < 0: the finger moves left.
	static void Swipe(string screen, float dx)
	{
		// The drag runs horizontally from (600, 300), so only dx differs between swipes.
		SwipeAndClick area = World.Get<SwipeAndClick>(screen + "SwipeArea");
		area.OnBeginDrag(new PointerEventData(null) { position = new Vector2(600, 300) });
		area.OnEndDrag(new PointerEventData(null) { position = new Vector2(600 + dx, 300) });
		Engine.Step(50);
	}
	static string Name() { return World.Get<Text>(CS + "Stats/Name").text; }
	/// <summary>
	/// Returns three four-digit groups for Health, Power and Speed, one digit per toggle. For
	/// example, "1100 1100 1111" means 2, 2 and 4 pips.
	/// </summary>
	static string Pips() { return string.Join(" ", new[] { "Health", "Power", "Speed" }.Select(s => string.Concat(Enumerable.Range(1, 4).Select(i => World.Get<Toggle>(CS + "Stats/" + s + "/" + i).isOn ? 1 : 0)))); }
	/// <summary>
	/// Red channel of a truck's material: a locked truck is dimmed to 0.2 and an unlocked one shows
	/// 1.
	/// </summary>
	static float Tint(string geo) { return World.Get<Renderer>(Geo + geo).material.color.r; }
	/// <summary>
	/// Passes when the main camera is within 0.01 of the named waypoint.
	/// </summary>
	static void CameraAt(string waypoint) { Assert.True((Camera.main.transform.position - World.Find(waypoint).transform.position).magnitude < 0.01f); }
	/// <summary>
	/// Reaches level select with the default truck by going through the title and character
	/// screens.
	/// </summary>
	static void ToLevels() { World.Title(); Press("MainMenu/TitleScreen/PlayButton"); Press(CS + "SelectButton"); }

	[Fact]
	public void CharacterSelectShowsTrucksLocksThemAndSavesThePick()
	{
		World.Title();
		Press("MainMenu/TitleScreen/PlayButton");
		Tap(CS + "HeroCharacters/ToggleMax");
		Assert.Equal("Max", Name());
		Assert.Equal("1100 1100 1111", Pips());
		CameraAt(Geo + "Max/Waypoint");
		Assert.Equal(0.2f, Tint("Max/Max/cab1"), 3);
		Assert.True(World.Active(CS + "HeroCharacters/ToggleMax/Background/lock"));
		Assert.False(World.Active(CS + "HeroCharacters/ToggleJack/Background/lock"));
		// A locked truck opens the store and does not save the pick.
		Press(CS + "SelectButton");
		Assert.True(World.Active("GlobalUI/StorePanel"));
		Assert.False(PlayerPrefs.HasKey("Player"));

		Swipe(CS, -200);
		Assert.Equal("Dan", Name());
		Assert.Equal("1111 1110 1100", Pips());
		CameraAt(Geo + "Dan/Waypoint");

		// The full purchase is read only when the screen is entered again, so the test goes back
		// with Escape and presses Play.
		PlayerPrefs.SetInt("Purchased_FULL", 1);
		Escape();
		Assert.True(World.Active("MainMenu/TitleScreen"));
		Assert.False(World.Active("MainMenu/CharacterSelect"));
		Press("MainMenu/TitleScreen/PlayButton");
		Assert.Equal(1f, Tint("Dan/Dan/dan_body"));
		Assert.False(World.Active(CS + "HeroCharacters/ToggleDan/Background/lock"));
		SwipeAndClick area = World.Get<SwipeAndClick>(CS + "SwipeArea");
		// Two clicks on the swipe area select the shown truck, save it under "Player" and move on
		// to level select.
		area.OnClick(null);
		area.OnClick(null);
		Engine.Step(50);
		Assert.Equal("Dan", PlayerPrefs.GetString("Player"));
		Assert.True(World.Active("MainMenu/LevelSelect"));
		Assert.False(World.Active("MainMenu/CharacterSelect"));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void LevelSelectPlaysTheSkyLocksLevelsAndStartsTheTheme()
	{
		ToLevels();
		// With no level on, reopening the screen goes to City's waypoint.
		World.Get<Toggle>(LS + "Buttons/City").isOn = false;
		Escape();
		Assert.True(World.Active("MainMenu/CharacterSelect"));
		Assert.False(World.Active("MainMenu/LevelSelect"));
		Press(CS + "SelectButton");
		World.Seconds(1);
		CameraAt("WorldGeo/LevelSelectGeo/City/Waypoint");
		Tap(LS + "Buttons/City");

		Toggle day = World.Get<Toggle>(LS + "DayNight");
		Animator sky = World.Get<Animator>("WorldGeo/Sky");
		// Flipping first makes the change to false fire, because a Unity Toggle ignores a set to
		// the value it already holds.
		day.isOn = !day.isOn;
		day.isOn = false;
		Assert.True(sky.GetCurrentAnimatorStateInfo(0).IsName("Sky Day to Night"));
		day.isOn = true;
		Assert.True(sky.GetCurrentAnimatorStateInfo(0).IsName("Sky Night to Day"));

		Swipe(LS, -200);
		CameraAt("WorldGeo/LevelSelectGeo/Construction/Waypoint");
		Assert.True(World.Active(LS + "Buttons/Construction/Background/lock"));
		Assert.False(World.Active(LS + "Buttons/City/Background/lock"));
		// As with trucks, a locked level opens the store and stores no theme.
		Press(LS + "SelectButton");
		Assert.True(World.Active("GlobalUI/StorePanel"));
		Assert.False(PlayerPrefs.HasKey("Theme"));

		Tap(LS + "Buttons/City");
		CameraAt("WorldGeo/LevelSelectGeo/City/Waypoint");
		Press(LS + "SelectButton");
		Assert.Equal((int)ThemeManager.eTheme.THEME_CITY, PlayerPrefs.GetInt("Theme", -1));
		Assert.True(Engine.StepUntil(() => Application.loadedLevelName == "Gameplay", 200));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void SwipesWrapPastTheEndsAndShortOrUpwardDragsDoNothing()
	{
		ToLevels();
		// Swiping right from City wraps to Suburb at the far end, and swiping left comes back.
		Swipe(LS, 200);
		Assert.True(World.Get<Toggle>(LS + "Buttons/Suburb").isOn);
		Swipe(LS, -200);
		Assert.True(World.Get<Toggle>(LS + "Buttons/City").isOn);
		Escape();
		Swipe(CS, 200);
		Assert.Equal("BigRig", Name());
		Swipe(CS, -200);
		Assert.Equal("Jack", Name());
		// A 5-pixel drag, and a drag that moves mostly upward (100 left, 200 up), change nothing.
		Swipe(CS, -5);
		SwipeAndClick area = World.Get<SwipeAndClick>(CS + "SwipeArea");
		area.OnBeginDrag(new PointerEventData(null) { position = new Vector2(600, 300) });
		area.OnEndDrag(new PointerEventData(null) { position = new Vector2(500, 500) });
		Assert.Equal("Jack", Name());
	}

	[Fact]
	public void EachPurchaseUnlocksOnlyItsOwnScreenAndIsReadOnReturn()
	{
		World.Title();
		PlayerPrefs.SetInt("Purchased_CHARACTERS", 1);
		Press("MainMenu/TitleScreen/PlayButton");
		Tap(CS + "HeroCharacters/ToggleBigRig");
		Assert.Equal(1f, Tint("BigRig/BigRig/body"));
		Press(CS + "SelectButton");
		Assert.Equal("BigRig", PlayerPrefs.GetString("Player"));
		// The truck purchase alone leaves Scrapyard locked, so selecting it opens the store.
		Tap(LS + "Buttons/Scrapyard");
		Press(LS + "SelectButton");
		Assert.True(World.Active("GlobalUI/StorePanel"));

		PlayerPrefs.SetInt("Purchased_LEVELS", 1);
		Escape();
		Press(CS + "SelectButton");
		// Only after returning does the level purchase take effect and remove Scrapyard's lock.
		Assert.False(World.Active(LS + "Buttons/Scrapyard/Background/lock"));
		World.Get<Toggle>(LS + "DayNight").isOn = false;
		Press(LS + "SelectButton");
		// With the day toggle off, the saved theme is Scrapyard's night variant.
		Assert.Equal((int)ThemeManager.eTheme.THEME_SCRAPYARD_NIGHT, PlayerPrefs.GetInt("Theme", -1));
	}
}
