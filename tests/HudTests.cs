/*
 * Drives a running game and a few hand-built HUD objects, then reads the HUD back through scene
 * paths to check the score board, the point and message popups, the health bar, the power meter,
 * the distance label and the odometer. The static helpers turn paths into counts or strings.
 * Popups are found as named children of the score value object. A health pip counts as lit only
 * when its image is enabled and its animator is in the HealthIn state. Most tests start a run as
 * Dan, and the power and health numbers below follow from his stats.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class HudTests
{
	static readonly Vector3 At = new Vector3(100, 100, 0);
	static Text Score { get { return World.Get<Text>("HUD/ScoreBoard/ScoreValue"); } }
	/// <summary>
	/// Each popup is a child of the score value object, named for its kind ("points" or "message").
	/// Its text comes from the first Text below it, so a kind with no children yields an empty
	/// sequence.
	/// </summary>
	static IEnumerable<string> Popups(string name) { return Enumerable.Range(0, Score.transform.childCount).Select(i => Score.transform.GetChild(i)).Where(t => t.name == name).Select(t => t.GetComponentInChildren<Text>().text); }
	static bool Pip(string bar, int i) { return World.Get<Image>(bar + "/Health" + i).enabled && World.Get<Animator>(bar + "/Health" + i).GetCurrentAnimatorStateInfo(0).IsName("HealthIn"); }
	static int Lit(string bar) { return Enumerable.Range(1, 4).Count(i => Pip(bar, i)); }
	/// <summary>
	/// Counts the greyed slot images that are shown, which is how many health slots the bar offers,
	/// whether or not they are lit.
	/// </summary>
	static int Slots(string bar) { return Enumerable.Range(1, 4).Count(i => World.Get<Image>(bar + "/Health" + i + "_disabled").enabled); }

	/// <summary>
	/// Places a pylon 5 units ahead of the player and steps until the score text changes, failing
	/// after 200 steps. It only proves that something scored, so callers check the amount.
	/// </summary>
	static void Smash(GameObject player)
	{
		string before = Score.text;
		Object.Instantiate(Resources.Load("Obstacles/General/Pylon"), player.transform.position + new Vector3(0, 0, 5), Quaternion.identity);
		Assert.True(Engine.StepUntil(() => Score.text != before, 200));
	}

	[Fact]
	public void SmashesScoreWithPopupsAndMilestonesShowMessages()
	{
		GameObject p = World.Run("Dan");
		World.Hold(640);
		Smash(p);
		// A plain smash is worth 10 and shows a matching points popup.
		Assert.Equal("10", Score.text);
		Assert.Contains("10", Popups("points"));
		GameManager.Instance.SetBonusMode(true);
		Smash(p);
		// Bonus mode triples a smash: 10 before, plus 30, gives 40.
		Assert.Equal("40", Score.text);
		Assert.Contains("30", Popups("points"));
		// A health pickup scores nothing: no popup, and it is no smash, so 47 more stop short of 50.
		Obstacle pickup = ((GameObject)Object.Instantiate(Resources.Load("Pickups/Health"), p.transform.position + new Vector3(0, 0, 5), Quaternion.identity)).GetComponent<Obstacle>();
		Assert.True(Engine.StepUntil(() => !pickup.m_bActive, 200));
		Assert.DoesNotContain("0", Popups("points"));
		// The two smashes plus these 47 calls make 49 counted smashes.
		for (int i = 0; i < 47; i++) GameManager.Instance.AddScore(0, At);
		HashSet<string> shown = new HashSet<string>();
		Engine.StepUntil(() => { shown.UnionWith(Popups("message")); return false; }, 150);
		Assert.DoesNotContain("50 smashes!", shown);
		// This call is the 50th.
		GameManager.Instance.AddScore(0, At);
		IDriver driver = p.GetComponent<IDriver>();
		// Messages are gathered into a set every step because popups do not stay. The loop ends
		// once the distance message shows, or after 4000 steps.
		Assert.True(Engine.StepUntil(() => { shown.UnionWith(Popups("message")); return shown.Contains("100m!"); }, 4000));
		Assert.Subset(shown, new HashSet<string> { "10 streak!", "20 streak!", "30 streak!", "40 streak!", "50 smashes!", "50 streak!" });
		Assert.InRange(driver.GetDistanceTravelled(), 100, 101);
		// The label uses the "0.#m" format, so 100.0 reads "100m" and 100.4 reads "100.4m".
		Assert.Equal(driver.GetDistanceTravelled().ToString("0.#m"), World.Get<Text>("HUD/DistanceValue").text);
		// The hundreds wheel turned one digit (36 degrees) on the way to 100.
		Assert.InRange(Quaternion.Angle(Quaternion.identity, World.Find("HUD/Odometer/Column2").transform.rotation), 35, 36.01f);
	}

	[Fact]
	public void DamageAndPickupsMoveHealthOnTheBarUntilItRunsOut()
	{
		GameObject p = World.Run("Dan");
		GameManager g = GameManager.Instance;
		Assert.True(World.Active("HUD/HealthBar/Background4"));
		Assert.Equal(4, Slots("HUD/HealthBar"));
		Assert.Equal(4, Lit("HUD/HealthBar"));
		g.AddPower(3);
		// Dan's three power pips give 0.1 of the meter per point, so 3 points fill 0.3.
		Assert.Equal(0.3f, World.Find("HUD/PowerMeter/Fill").transform.localScale.x, 4);
		for (int i = 0; i < 9; i++) g.AddScore(0, At);
		g.DamagePlayer(1);
		// The damage cuts the streak, so this tenth call raises no "10 streak!" message; the
		// damage also empties the power meter.
		g.AddScore(0, At);
		World.Seconds(1);
		Assert.Equal(3, Lit("HUD/HealthBar"));
		Assert.Equal(0, World.Find("HUD/PowerMeter/Fill").transform.localScale.x);
		Assert.Empty(Popups("message"));
		// Health is capped at four, so adding 5 only relights the one lost pip.
		g.AddHealth(5);
		Assert.Equal(4, Lit("HUD/HealthBar"));
		g.DamagePlayer(4);
		Assert.True(World.Active("HUD/GameOver"));
		Assert.False(p.GetComponent<IDriver>().enabled);
	}

	[Fact]
	public void AFullPowerMeterRunsBonusModeUntilItDrains()
	{
		GameObject p = World.Run("Dan");
		GameManager g = GameManager.Instance;
		g.AddPower(5);
		// Five of Dan's points fill the meter halfway: the coin plays at pitch 0.95 and bonus mode
		// stays off. The second five fill it, bringing pitch 1 and bonus mode.
		Assert.Equal(0.95f, World.Sound("sfxCoin").pitch, 3);
		Assert.False(g.GetBonusMode());
		Engine.Step(30);
		g.AddPower(5);
		Assert.Equal(1f, World.Sound("sfxCoin").pitch, 3);
		Assert.True(g.GetBonusMode());
		Assert.True(World.Active("Dan(Clone)/FX"));
		Assert.NotNull(World.Sound("sfxSpeedSound"));
		Assert.NotNull(World.Sound("sfxPowerNoise"));
		// Damage is ignored in bonus mode, so Dan keeps all four points.
		g.DamagePlayer(1);
		Assert.Equal(4, p.GetComponent<PlayerCharacter>().health);
		Object.FindObjectOfType<Craner>().StartDrop();
		// After 4.5 s bonus mode is still on and the dropped obstacle is not active. One more
		// second ends bonus mode along with its effects and sounds.
		World.Seconds(4.5f);
		Assert.True(g.GetBonusMode());
		Assert.False(World.Active("DroppedObstacle(Clone)"));
		World.Seconds(1);
		Assert.False(g.GetBonusMode());
		Assert.False(World.Active("Dan(Clone)/FX"));
		Assert.Null(World.Sound("sfxSpeedSound"));
		Assert.Null(World.Sound("sfxPowerNoise"));
		Assert.Empty(Engine.Errors);
		// The truck's Power pips set the meter's fill per point: BigRig (4) fills faster than Dan (3), Max (2) slower.
		foreach (string truck in new[] { "Max", "BigRig" })
		{
			World.Run(truck);
			GameManager.Instance.AddPower(1);
			float fill = World.Find("HUD/PowerMeter/Fill").transform.localScale.x;
			Assert.True(truck == "Max" ? fill < 0.1f : fill > 0.1f);
		}
	}

	[Fact]
	public void HealthBarShowsSlotsOnlyForMaxTwoToFourAndOnePipPerPoint()
	{
		Host.Start();
		// Only a maximum from 2 to 4 shows slots and the matching background; 0 and 5 show none.
		// Background1 is never made.
		foreach (int max in new[] { 0, 2, 3, 4, 5 })
		{
			string bar = "Bar" + max;
			for (int i = 1; i <= 4; i++)
			{
				Host.Make(bar + "/Health" + i, typeof(Image), typeof(Animator));
				Host.Make(bar + "/Health" + i + "_disabled", typeof(Image));
				if (i > 1) Host.Make(bar + "/Background" + i).SetActive(false);
			}
			Host.Add<HealthBar>(bar).SetMaxHealth(max);
			int shown = max >= 2 && max <= 4 ? max : 0;
			Assert.Equal(shown, Slots(bar));
			for (int i = 2; i <= 4; i++) Assert.Equal(i == shown, World.Active(bar + "/Background" + i));
			Assert.Equal(0, Lit(bar));
		}
		// Health above four lights every pip, and zero or negative health lights none. The order
		// checks both lowering and raising.
		foreach (int health in new[] { 3, 5, 1, 0, 4, -1 })
		{
			World.Get<HealthBar>("Bar4").SetHealth(health);
			for (int i = 1; i <= 4; i++) Assert.Equal(i <= health, Pip("Bar4", i));
		}
	}

	[Fact]
	public void OdometerTurnsEachWheelOnlyPastItsFlipPoint()
	{
		Host.Start();
		Odometer odo = Host.Add<Odometer>("Odo");
		// Wheels are indexed from the units wheel. Each row is compared as a rotation of minus the
		// listed angle about x, within half a degree.
		odo.m_columns = Enumerable.Range(0, 4).Select(i => Host.Make("Odo/C" + i)).ToList();
		// distance, then the angles of the units, tens, hundreds and thousands wheels; one below its flip point keeps its angle
		foreach (float[] t in new[] { new[] { 7.75f, 270, 0, 0, 0 }, new[] { 1999, 270, 342, 356.4f, 70.2f } })
		{
			odo.distance = t[0];
			Engine.Step();
			for (int i = 0; i < 4; i++) Assert.InRange(Quaternion.Angle(Quaternion.Euler(-t[i + 1], 0, 0), odo.m_columns[i].transform.rotation), 0, 0.5f);
		}
	}
}
