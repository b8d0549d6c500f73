/*
 * Exercises the global overlay panels: pause, settings, store, busy, info, confirm and the
 * two-finger swipe gate. Panels report a yes or no answer through the screenData result delegate.
 * The Data helper turns each answer into an append to a list, so the list holds the answers in
 * order. Gate tests read the gate's prompt to learn the required direction, then feed begin and
 * end drag events per finger, through Swipe or directly.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class PanelTests
{
	static string Text(string panel) { return World.Get<Text>("GlobalUI/" + panel + "/Text").text; }

	/// <summary>
	/// Each answer the panel gives is appended to results, so one opening that gets answered adds
	/// one entry.
	/// </summary>
	static MenuScreen.screenData Data(List<bool> results) { return new MenuScreen.screenData { resultDelegate = r => results.Add(r) }; }

	/// <summary>
	/// Builds a pointer event at a screen point for a finger id, with finger 0 by default.
	/// </summary>
	static PointerEventData At(Vector2 p, int finger = 0) { return new PointerEventData(EventSystem.current) { position = p, pointerId = finger }; }

	// Fingers start 20 px apart, each moves by its own delta, and the last down is the first up.
	static void Swipe(params Vector2[] moves)
	{
		BabyGate gate = World.Get<BabyGate>("GlobalUI/BabyGate");
		for (int i = 0; i < moves.Length; i++) gate.OnBeginDrag(At(new Vector2(500 + 20 * i, 300), i));
		for (int i = moves.Length - 1; i >= 0; i--) gate.OnEndDrag(At(new Vector2(500 + 20 * i, 300) + moves[i], i));
	}

	// The move the gate's text asks for.
	static Vector2 Asked()
	{
		string text = Text("BabyGate");
		// Text without LEFT, RIGHT or UP is taken to ask for a downward swipe. Every asked move is
		// 200 pixels long.
		return text.Contains("LEFT") ? new Vector2(-200, 0) : text.Contains("RIGHT") ? new Vector2(200, 0) : text.Contains("UP") ? new Vector2(0, 200) : new Vector2(0, -200);
	}

	[Fact]
	public void PauseButtonOrEscapeStopsTimeAndMutesLoops()
	{
		GameObject player = World.Run();
		SoundManager.Instance.StartLoop("Audio/Vehicle/sfxEngine");
		AudioSource[] sources = SoundManager.Instance.GetComponents<AudioSource>();
		// Takes the last AudioSource on the sound manager to be the loop just started.
		AudioSource loop = sources[sources.Length - 1];
		World.Hold(640);
		World.Get<Button>("HUD/PauseButton").onClick.Invoke();
		Vector3 at = player.transform.position;
		World.Seconds(1);
		Assert.True(World.Active("GlobalUI/PausePanel"));
		Assert.Equal(0, Time.timeScale);
		Assert.Equal(0, loop.volume);
		// The exact match shows the truck did not move at all while time was stopped.
		Assert.True(at == player.transform.position);

		GlobalUI.Instance.ShowPause(false);
		World.Seconds(1);
		Assert.False(World.Active("GlobalUI/PausePanel"));
		Assert.Equal(1, Time.timeScale);
		Assert.Equal(1, loop.volume);
		// Resuming restores the loop's volume and lets the truck move more than 1 unit in a
		// second.
		Assert.True(Vector3.Distance(at, player.transform.position) > 1);

		World.Key(KeyCode.Escape);
		Assert.True(World.Active("GlobalUI/PausePanel"));
		Assert.Equal(0, Time.timeScale);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void GlobalPanelsOpenAndClose()
	{
		World.Title();
		GlobalUI ui = GlobalUI.Instance;
		foreach (string panel in new[] { "SettingsPanel", "StorePanel", "BusyPanel" })
		{
			System.Action<bool> show = panel == "SettingsPanel" ? ui.ShowSettings : panel == "StorePanel" ? ui.ShowStore : ui.ShowBusy;
			show(true);
			Assert.True(World.Active("GlobalUI/" + panel));
			show(false);
			Assert.False(World.Active("GlobalUI/" + panel));
		}

		World.Get<GlobalUIPrefab>("GlobalUI").SetPanelActive(GlobalUIPrefab.eGlobalScreens.INFO, true, new MenuScreen.screenData { text = "Hello" });
		Assert.Equal("Hello", Text("InfoPanel"));
		World.Get<InfoScreen>("GlobalUI/InfoPanel").Close();
		Assert.False(World.Active("GlobalUI/InfoPanel"));

		List<bool> results = new List<bool>();
		ui.ShowConfirm("Quit?", Data(results));
		Assert.Equal("Quit?", Text("ConfirmPanel"));
		World.Get<ConfirmScreen>("GlobalUI/ConfirmPanel").YesButtonPressed();
		Assert.False(World.Active("GlobalUI/ConfirmPanel"));
		ui.ShowConfirm("Sure?", Data(results));
		World.Get<ConfirmScreen>("GlobalUI/ConfirmPanel").NoButtonPressed();
		Assert.False(World.Active("GlobalUI/ConfirmPanel"));

		// Passing the gate answers true through the same list, giving true, false, true after the
		// yes and the no above.
		ui.ShowBabyGate("", Data(results));
		Assert.True(World.Active("GlobalUI/BabyGate"));
		Vector2 asked = Asked();
		Swipe(asked, asked);
		Assert.False(World.Active("GlobalUI/BabyGate"));
		Assert.Equal(new[] { true, false, true }, results);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void GlobalUIPrefabOpensAPanelOnlyOnce()
	{
		World.Title();
		List<bool> first = new List<bool>(), second = new List<bool>();
		GlobalUI.Instance.ShowConfirm("First", Data(first));
		// A second confirm while one is open is dropped: its text is not shown and its delegate
		// never fires.
		GlobalUI.Instance.ShowConfirm("Second", Data(second));
		Assert.Equal("First", Text("ConfirmPanel"));
		World.Get<ConfirmScreen>("GlobalUI/ConfirmPanel").YesButtonPressed();
		Assert.Equal(new[] { true }, first);
		Assert.Empty(second);

		// Hiding frees the panel, so the next request is shown.
		GlobalUI.Instance.HideConfirm();
		Assert.False(World.Active("GlobalUI/ConfirmPanel"));
		GlobalUI.Instance.ShowConfirm("Third", Data(second));
		Assert.Equal("Third", Text("ConfirmPanel"));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void BabyGatePassesOnlyATwoFingerSwipeTheAskedWay()
	{
		World.Title();
		List<bool> results = new List<bool>();
		System.Func<Vector2> open = () => { GlobalUI.Instance.ShowBabyGate("", Data(results)); return Asked(); };
		HashSet<string> passed = new HashSet<string>(), refused = new HashSet<string>();
		// Even tries pass. Odd tries shrink the swipe to 5 pixels and are refused. results[i]
		// lines up only because each opening adds exactly one answer.
		for (int i = 0; i < 40; i++)
		{
			Vector2 asked = open();
			(i % 2 == 0 ? passed : refused).Add(Text("BabyGate"));
			if (i % 2 == 1) asked = asked.normalized * 5;
			Swipe(asked, asked);
			Assert.Equal(i % 2 == 0, results[i]);
		}
		// Twenty tries on each side showed exactly four distinct prompts.
		Assert.Equal(4, passed.Count);
		Assert.Equal(4, refused.Count);

		// Fingers 300 px apart across the swipe, and the first down is the first up.
		Vector2 way = open(), start = new Vector2(500, 300), apart = new Vector2(way.y, way.x) * 1.5f;
		BabyGate gate = World.Get<BabyGate>("GlobalUI/BabyGate");
		gate.OnBeginDrag(At(start, 0));
		gate.OnBeginDrag(At(start + apart, 1));
		gate.OnEndDrag(At(start + way, 0));
		gate.OnEndDrag(At(start + apart + way, 1));
		Assert.True(results[40]);

		results.Clear();
		way = open();
		// Each of these is refused: the opposite way, one finger only, and a second finger that
		// moves across the asked way.
		Swipe(-way, -way);
		way = open();
		Swipe(way);
		way = open();
		Swipe(way, new Vector2(way.y, way.x));
		open();
		gate.OnBeginDrag(At(new Vector2(500, 300)));
		// A click during a drag leaves the gate open. The drag then ends without moving and is
		// refused.
		gate.OnClick(At(new Vector2(500, 300)));
		Assert.True(World.Active("GlobalUI/BabyGate"));
		gate.OnEndDrag(At(new Vector2(500, 300)));
		open();
		// A plain click closes the gate with a refusal, the fifth false.
		gate.OnClick(At(new Vector2(500, 300)));
		Assert.False(World.Active("GlobalUI/BabyGate"));
		Assert.Equal(new[] { false, false, false, false, false }, results);
		Assert.Empty(Engine.Errors);
	}
}
