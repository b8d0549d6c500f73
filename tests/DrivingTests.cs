/*
 * Runs three end-to-end checks: the player's truck driving, the AI driving to nav points, and the
 * camera modes. Each test builds or starts a scene, advances it with World.Seconds or Engine.Step,
 * and then asserts on positions, directions, speeds or wheel torques. Every test ends by requiring
 * that Engine.Errors is empty.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class DrivingTests
{
	[Fact]
	public void ATouchDrivesAndSteersUnderTheSpeedCapAndCountsDistance()
	{
		GameObject truck = World.Run();
		Rigidbody body = truck.GetComponent<Rigidbody>();
		Vector3 start = truck.transform.position += new Vector3(-100, 0, 0); // clear of the obstacles
		// With no touch, every wheel must brake and have zero motor torque. The stub's Simulate
		// then adds no drive, so the position must match exactly.
		World.Seconds(1);
		Assert.Equal(start, truck.transform.position);
		Assert.All(truck.GetComponentsInChildren<WheelCollider>(), w => Assert.True(w.brakeTorque > 0 && w.motorTorque == 0));

		World.Hold(640);
		World.Seconds(3);
		float dz = truck.transform.position.z - start.z, top = body.velocity.magnitude;
		// GetDistanceTravelled is multiplied by 10 and must fall 1 to 5 units short of the z
		// actually gained.
		Assert.InRange(truck.GetComponent<IDriver>().GetDistanceTravelled() * 10, dz - 5, dz - 1); // not under speed 10
		// Holding at 1150 must turn the forward vector toward +x by more than 0.1. Holding at 130
		// afterwards must swing it back by at least 0.2.
		World.Hold(1150);
		World.Seconds(1);
		float right = truck.transform.forward.x;
		Assert.True(right > 0.1f);
		World.Hold(130);
		World.Seconds(1);
		Assert.True(truck.transform.forward.x < right - 0.2f);

		GameManager.Instance.SetBonusMode(true);
		World.Seconds(3);
		float bonusTop = body.velocity.magnitude;
		// Normal top speed must lie in 10 to 25. Bonus mode must raise it by at least 2 but keep
		// it at or below 40.
		Assert.InRange(top, 10, 25);
		Assert.InRange(bonusTop, top + 2, 40);
		Assert.Empty(Engine.Errors);
	}

	/// <summary>
	/// Builds a navigation point with order `order`: a trigger box 4 units wide at (x, 0, z), which
	/// the AI's box collider can overlap.
	/// </summary>
	static navPoint Nav(string name, int order, float x, float z)
	{
		navPoint nav = Host.Add<navPoint>(name);
		Host.Add<MeshRenderer>(name);
		Host.Add<BoxCollider>(name).isTrigger = true;
		nav.GetComponent<BoxCollider>().size = new Vector3(4, 4, 4);
		nav.order = order;
		nav.transform.position = new Vector3(x, 0, z);
		return nav;
	}

	/// <summary>
	/// Assembles an AI truck with four wheel colliders, a 25 speed cap, torque falling linearly
	/// from 1 to 0 and braking rising from 0 to 1. It then steps until three nav points are
	/// recorded or 1500 steps pass. Seeding Random first lets the choice among same-order points
	/// vary by seed.
	/// </summary>
	static List<string> Drive(int seed, navPoint[] navs)
	{
		UnityEngine.Random.InitState(seed);
		IDriveTrain train = Host.Add<IDriveTrain>("AI");
		Host.Make("AI", typeof(Rigidbody), typeof(ISteering));
		train.frontWheelColliders = new[] { Host.Add<WheelCollider>("AI/FL"), Host.Add<WheelCollider>("AI/FR") };
		train.rearWheelColliders = new[] { Host.Add<WheelCollider>("AI/RL"), Host.Add<WheelCollider>("AI/RR") };
		train.maxSpeed = 25;
		train.torqueCurve = new AnimationCurve(new Keyframe(0, 1), new Keyframe(1, 0));
		train.brakingCurve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1));
		BoxCollider box = Host.Add<BoxCollider>("AI");
		box.size = new Vector3(2, 2, 4);
		DriverAI ai = Host.Add<DriverAI>("AI");
		ai.steering = ai.GetComponent<ISteering>();
		ai.driveTrain = train;
		List<string> reached = new List<string>();
		for (int i = 0; i < 1500 && reached.Count < 3; i++)
		{
			Engine.Step();
			foreach (navPoint nav in navs)
				if (box.bounds.Intersects(nav.GetComponent<BoxCollider>().bounds) && (reached.Count == 0 || reached[reached.Count - 1] != nav.name)) reached.Add(nav.name);
		}
		return reached;
	}

	[Fact]
	public void TheAIDrivesToNavPointsInOrderChoosingAmongEqualOnes()
	{
		HashSet<string> picks = new HashSet<string>();
		for (int seed = 1; seed <= 4; seed++)
		{
			World.Title();
			navPoint[] navs = { Nav("Nav1", 1, 30, 30), Nav("Nav2a", 2, 60, 0), Nav("Nav2b", 2, 0, 60), Nav("Nav0", 0, -60, -60) };
			List<string> reached = Drive(seed, navs);
			Assert.Equal(3, reached.Count);
			Assert.Equal("Nav1", reached[0]);
			Assert.StartsWith("Nav2", reached[1]);
			Assert.Equal("Nav0", reached[2]);
			picks.Add(reached[1]);
			Assert.Empty(Engine.Errors);
		}
		// Across seeds 1 to 4, both order-2 points must each be picked at least once, so the
		// choice between them is not fixed.
		Assert.Equal(2, picks.Count);
	}

	/// <summary>
	/// Drops the height so directions and angles are compared in the ground plane only.
	/// </summary>
	static Vector3 Flat(Vector3 v) { return new Vector3(v.x, 0, v.z); }

	[Fact]
	public void TheCameraFollowsSlipsSpinsAndHoldsAndBillboardsFaceIt()
	{
		GameObject truck = World.Run();
		Transform cam = Camera.main.transform;
		CameraTrack track = cam.GetComponent<CameraTrack>();
		Transform quad = Host.Add<BillboardQuad>("Billboard").transform;
		quad.position = new Vector3(10, 5, 30);
		Engine.Step();
		// After one step, the camera must sit exactly at offset (0, 3, -8) from the truck and look
		// at the point one unit above it. The billboard must face the camera horizontally.
		Assert.True((cam.position - truck.transform.position - new Vector3(0, 3, -8)).magnitude < 0.01f);
		Assert.True(Vector3.Dot(cam.forward, (truck.transform.position + Vector3.up - cam.position).normalized) > 0.999f);
		Assert.True(Vector3.Dot(quad.forward, Flat(cam.position - quad.position).normalized) > 0.999f);

		truck.transform.rotation = Quaternion.Euler(0, 90, 0);
		track.SetCameraMode(CameraTrack.eCameraMode.SLIP);
		World.Seconds(1);
		// In SLIP mode, the camera keeps the world offset (0, 3, -8) even after the truck turns 90
		// degrees.
		Assert.True((cam.position - truck.transform.position - new Vector3(0, 3, -8)).magnitude < 0.01f);
		track.SetCameraMode(CameraTrack.eCameraMode.FOLLOW);
		World.Seconds(3);
		// FOLLOW then brings the camera behind the truck's new heading within three seconds.
		Assert.True(Vector3.Dot(Flat(cam.position - truck.transform.position).normalized, -truck.transform.forward) > 0.95f);

		track.SetCameraMode(CameraTrack.eCameraMode.SPIN);
		Vector3 before = Flat(cam.position - truck.transform.position);
		World.Seconds(1);
		// One second of SPIN must rotate the horizontal offset by 45 to 55 degrees.
		Assert.InRange(Vector3.Angle(before, Flat(cam.position - truck.transform.position)), 45, 55);
		// While overridden, the camera must not move at all. One step after releasing it, the
		// camera must move again.
		track.Override(true);
		Vector3 held = cam.position;
		World.Seconds(1);
		Assert.Equal(held, cam.position);
		track.Override(false);
		Engine.Step();
		Assert.NotEqual(held, cam.position);
		Assert.Empty(Engine.Errors);
	}
}
