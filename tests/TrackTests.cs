/*
 * Tests track generation. It covers sections spawned while driving, face data and uv2 built from a
 * hand-made mesh, the weighted list used to pick obstacles, the growing weights of unwanted
 * obstacles, placement when a colour's faces run out, and per-theme settings. NoOverlaps checks
 * each section's placed objects pairwise, and BadObstacles reads TrackManager's private weighted
 * list by reflection so the tests can compare weights as text. The tests start either from
 * Host.Start or from a run stepped in through World.Run.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class TrackTests
{
	/// <summary>
	/// Compares each pair once (j below i) using the colliders' axis-aligned bounds, and names both
	/// objects on failure.
	/// </summary>
	static void NoOverlaps(Track track)
	{
		PlaceableObject[] obs = track.transform.Find("geo").GetComponentsInChildren<PlaceableObject>();
		for (int i = 0; i < obs.Length; i++)
			for (int j = 0; j < i; j++) Assert.False(obs[i].collider.bounds.Intersects(obs[j].collider.bounds), obs[i].name + " overlaps " + obs[j].name);
	}

	[Fact]
	public void DrivingSpawnsSectionsThatEaseInFilledWithObstacles()
	{
		World.Run("Dan");
		GameManager.Instance.DamagePlayer(1);
		World.Hold(640);
		int spawned = 0;
		Track last = null;
		// Each frame must show 3 or 4 live sections. Each new last section must start within 1
		// unit of a point 30 below its predecessor's connector, so it eases up into place. The
		// loop stops after four new sections or 2000 steps.
		Assert.True(Engine.StepUntil(() =>
		{
			Track[] live = Object.FindObjectsOfType<Track>();
			Assert.InRange(live.Length, 3, 4);
			if (live[^1] != last && last != null)
			{
				spawned++;
				Assert.InRange(Vector3.Distance(live[^1].transform.position, live[^2].GetConnectorPos() - new Vector3(0, 30, 0)), 0, 1);
			}
			last = live[^1];
			return spawned == 4;
		}, 2000));
		// The 3 starting sections plus 4 spawned make 7, and each section should by now sit
		// exactly on the previous section's connector.
		World.Seconds(2);
		Track[] tracks = Object.FindObjectsOfType<Track>();
		Assert.Equal(7, TrackManager.Instance.m_trackCount);
		for (int i = 1; i < 4; i++) Assert.True(tracks[i].transform.position == tracks[i - 1].GetConnectorPos());
		int red = 0, green = 0;
		foreach (Track t in tracks)
		{
			NoOverlaps(t);
			foreach (PlaceableObject o in t.transform.Find("geo").GetComponentsInChildren<PlaceableObject>())
			{
				Vector3 at = o.transform.localPosition;
				// Obstacles lie at y 0 with z between 0 and 60. Buildings sit at |x| 5–7 and
				// pylons or barriers at |x| 1–3, with at least four of each overall.
				Assert.True(at.y == 0 && at.z > 0 && at.z < 60);
				if (o.name.StartsWith("Building")) { red++; Assert.InRange(Mathf.Abs(at.x), 5, 7); }
				if (o.name.StartsWith("Pylon") || o.name.StartsWith("Barrier")) { green++; Assert.InRange(Mathf.Abs(at.x), 1, 3); }
			}
		}
		Assert.True(red >= 4 && green >= 4);
		Assert.True(World.Active("Health(Clone)"));
		Assert.Empty(Engine.Errors);
	}

	/// <summary>
	/// Matches a face centred at (x, 0, z) with a normal straight up.
	/// </summary>
	static bool Face(Track.faceData f, float x, float z) { return f.center == new Vector3(x, 0, z) && f.normal == Vector3.up; }

	[Fact]
	public void TrackFaceDataComesFromVertexColoursAndUv2FromBounds()
	{
		Host.Start();
		Mesh mesh = new Mesh();
		mesh.vertices = new[] { new Vector3(0, 0, 0), new Vector3(3, 0, 0), new Vector3(0, 0, 3), new Vector3(3, 0, 3), new Vector3(6, 0, 0) };
		mesh.colors = new[] { Color.green, Color.green, Color.red, Color.blue, new Color(1, 0.5f, 0) };
		// A red face wound downward, two green faces, then faces led by a blue and a blended vertex
		mesh.triangles = new[] { 2, 0, 1, 1, 0, 2, 1, 3, 2, 3, 1, 2, 4, 1, 3 };
		Host.Make("Piece/geo", typeof(MeshFilter)).GetComponent<MeshFilter>().sharedMesh = mesh;
		Host.Make("Piece/geo/connector", typeof(TrackConnector));
		Track track = Host.Add<Track>("Piece");
		track.BuildFaceData();
		// A second build is expected to replace the faces rather than add to them, leaving counts
		// of 1 and 2.
		track.BuildFaceData();
		List<Track.faceData> red = track.GetFaces(ThemeManager.eColor.RED), green = track.GetFaces(ThemeManager.eColor.GREEN);
		Assert.True(red.Count == 1 && Face(red[0], 1, 1));
		Assert.True(green.Count == 2 && Face(green[0], 1, 1) && Face(green[1], 2, 2));
		Assert.Null(track.GetFaces(ThemeManager.eColor.NONE));
		// uv2 maps x and z over the mesh bounds, which are 0–6 by 0–3. For example, (3,0,0)
		// becomes (0.5,0) and (6,0,0) becomes (1,0).
		Vector2[] uv2 = { new Vector2(0, 0), new Vector2(0.5f, 0), new Vector2(0, 1), new Vector2(0.5f, 1), new Vector2(1, 0) };
		Assert.Equal(uv2, mesh.uv2);
		mesh.uv2 = new Vector2[0];
		Host.Add<UVSave>("Piece/geo").Save();
		Assert.Equal(uv2, mesh.uv2);
		Assert.Empty(Engine.Errors);
		// Bare lacks geo and Loose lacks a connector, and each logs one FAILED line in that order.
		Host.Add<Track>("Bare").BuildFaceData();
		Host.Make("Loose/geo", typeof(MeshFilter));
		Host.Add<Track>("Loose").BuildFaceData();
		Assert.Equal(new[] { "FAILED: Missing 'geo'", "FAILED: TrackConnector missing! Should be child node of geo called 'connector'" }, Engine.Errors);
	}

	static int Picks(WeightedList list, Object o)
	{
		int n = 0;
		for (int i = 0; i < 4000; i++) if (list.GetRandomObject() == o) n++;
		return n;
	}

	[Fact]
	public void WeightedListPicksInProportionToItsAdjustedWeights()
	{
		// A fixed seed keeps the counts repeatable.
		UnityEngine.Random.InitState(3);
		Object a = new Material(), b = new Material();
		WeightedList list = new WeightedList();
		list.Add(a, 1);
		list.Add(b, 3);
		// Weights 1 and 3 give a about a quarter of the draws, near 1000 of 4000.
		Assert.InRange(Picks(list, a), 900, 1100);
		// AdjustWeight replaces the weight: 3 against 3 gives about 2000, while adding to it would
		// give 4 against 3, about 2286, outside the range.
		list.AdjustWeight(0, 3);
		Assert.InRange(Picks(list, a), 1900, 2100);
		// An index past the end changes nothing, and GetWeight reports -1 for it.
		list.AdjustWeight(2, 100);
		Assert.Equal(-1, list.GetWeight(2));
		list.AdjustWeight(1, 0);
		Assert.Equal(4000, Picks(list, a));
		list.Clear();
		list.Add(a, 1);
		list.Add(b, 1);
		Assert.InRange(Picks(list, a), 1900, 2100);
	}

	static string BadObstacles()
	{
		const BindingFlags Private = BindingFlags.NonPublic | BindingFlags.Instance;
		object list = typeof(TrackManager).GetField("m_badObstacles", Private).GetValue(TrackManager.Instance);
		// Weights print with up to two decimals, so 1.1 stays 1.1 and 1 prints as 1.
		return string.Join(" ", ((List<WeightedList.weightStruct>)typeof(WeightedList).GetField("m_list", Private).GetValue(list)).Select(s => s.obj.name + ":" + s.weight.ToString("0.##")));
	}

	[Fact]
	public void TrackManagerRampsUpBadObstaclesAndPlacesNoOverlapsInACrowdedTheme()
	{
		World.Run("Dan", ThemeManager.eTheme.THEME_CONSTRUCTION);
		TrackManager tm = TrackManager.Instance;
		Assert.Equal("Oilslick:1 MudPuddle:1 Danger Sign:1", BadObstacles());
		while (tm.m_trackCount < 20)
		{
			// MudPuddle has risen to 1.1 by the ninth section, and SeekerBall must not appear in
			// any section placed before the count reaches 10.
			if (tm.m_trackCount == 9) Assert.Equal("Oilslick:1 MudPuddle:1.1 Danger Sign:1", BadObstacles());
			tm.SpawnTrack();
			Assert.True(Engine.StepUntil(() => tm.m_bSpawnComplete, 300));
			Track track = Object.FindObjectsOfType<Track>().Last();
			NoOverlaps(track);
			if (tm.m_trackCount < 10) Assert.Null(track.transform.Find("geo/SeekerBall(Clone)"));
		}
		Assert.Equal("Oilslick:1 MudPuddle:1.4 Danger Sign:1.5 SeekerBall:0.3", BadObstacles());
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void BadObstaclesStopWhenTheirColourRunsOutAndOneSectionGivesNoConnector()
	{
		// Every piece has one red face at each end of its left edge (the first triangle of quads 0 and 36) and no green ones.
		World.Run(atTitle: () =>
		{
			System.Func<string, Object> load = Engine.AssetLoader;
			// Wraps the previous loader so that every loaded Track asset is recoloured and rebuilt
			// before the run uses it.
			Engine.AssetLoader = path =>
			{
				Object asset = load(path);
				Track track = asset is GameObject go ? go.GetComponent<Track>() : null;
				if (track == null) return asset;
				Mesh mesh = track.transform.Find("geo").GetComponent<MeshFilter>().sharedMesh;
				mesh.colors = Enumerable.Range(0, mesh.vertices.Length).Select(i => i == 0 || i == 144 ? Color.red : Color.blue).ToArray();
				track.BuildFaceData();
				return asset;
			};
		});
		TrackManager tm = TrackManager.Instance;
		tm.m_trackCount = 29;
		tm.SpawnTrack();
		Assert.True(Engine.StepUntil(() => tm.m_bSpawnComplete, 300));
		// With only two red faces and no green ones, exactly two obstacles are placed.
		Assert.Equal(2, Object.FindObjectsOfType<Track>().Last().transform.Find("geo").GetComponentsInChildren<PlaceableObject>().Length);
		Assert.Empty(Engine.Errors);

		tm.Reset();
		tm.SpawnTrack();
		// After Reset, the spawned section's connector reads as Vector3.zero.
		Assert.True(tm.GetConnectorPos() == Vector3.zero);
	}

	[Fact]
	public void ThemeManagerGivesEachThemeItsObstacleCountStartPieceAndNight()
	{
		Host.Start();
		// Index t selects the expected obstacle count. Each pair of themes shares a start piece
		// through t / 2, and odd themes are night.
		int[] counts = { 10, 10, 20, 20, 10, 10, 10, 10, 25, 25, 10 };
		string[] starts = { "Start", "Scrap Start", "Pipe Peak Start", "Suburb Start", "Construction Start", "Start" };
		for (int t = 0; t <= 10; t++)
		{
			ThemeManager.Instance.SetTheme((ThemeManager.eTheme)t);
			Assert.Equal(counts[t], ThemeManager.Instance.GetObstacleCount());
			// The first track is the theme's start piece, and the second must be a different
			// piece.
			Assert.Equal(starts[t / 2], ThemeManager.Instance.GetTrack(1).name);
			Assert.NotEqual(starts[t / 2], ThemeManager.Instance.GetTrack(2).name);
			Assert.Equal(t % 2 == 1, ThemeManager.Instance.m_bNightTime);
		}
	}
}
