using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using static Program;
using static TestScene;

public class BlinkbeastTests {

	readonly Camera camera;

	// A room with the floor's top at 0, the ceiling at 3, walls 20 m out and the camera 1 m up in the middle.
	public BlinkbeastTests() {
		Engine.Reset();
		Room(20f, 3f);
		camera = new GameObject("Camera").AddComponent<Camera>();
		camera.transform.position = new Vector3(0f, 1f, 0f);
	}

	Blinkbeast Creature(float z) {
		Blinkbeast beast = Box("Blinkbeast", new Vector3(0f, 1f, z), new Vector3(1f, 2f, 1f)).AddComponent<Blinkbeast>();
		beast.gameObject.layer = 2;
		beast.PlayerCamera = camera;
		beast.tickMin = beast.tickMax = 1000f;
		beast.banishChance = beast.startChargeChance = beast.startFollowChance = 0f;
		beast.chargeMinWait = beast.chargeMaxWait = beast.followMinWait = beast.followMaxWait = 0.25f;
		return beast;
	}

	// Runs the frames and gives each new position that the creature blinked to.
	static List<Vector3> Blinks(Blinkbeast beast, int frames, float deltaTime) {
		List<Vector3> blinks = new List<Vector3>();
		Vector3 last = beast.transform.position;
		for(int i = 0; i < frames; i++) {
			Engine.RunFrame(deltaTime);
			if(Vector3.Distance(last, beast.transform.position) > 0.001f) { blinks.Add(last = beast.transform.position); }
		}
		return blinks;
	}

	[Fact]
	public void WanderBlinksOntoTheFloorOrUnderTheCeilingWithinTheBandAndShortOfTheNearestWall() {
		// Nearer walls, 2 m to each side, created after the far ones.
		Box("Wall", new Vector3(2.5f, 1.5f, 0f), new Vector3(1f, 3f, 50f));
		Box("Wall", new Vector3(-2.5f, 1.5f, 0f), new Vector3(1f, 3f, 50f));
		Blinkbeast beast = Creature(1f);
		beast.tickMin = beast.tickMax = 0.1f;
		beast.maxDistanceFromPlayer = 8f;

		List<Vector3> floor = Blinks(beast, 20, 0.15f);
		beast.CeilingWalk = true;
		List<Vector3> ceiling = Blinks(beast, 20, 0.15f);
		Assert.Equal(40, floor.Count + ceiling.Count);
		Assert.All(floor, blink => Assert.Equal(1f, blink.y, 3));
		Assert.All(ceiling, blink => Assert.Equal(2f, blink.y, 3));
		foreach(Vector3 blink in floor.Concat(ceiling)) {
			// Within the band, and 1 m further on in its direction is still short of the near walls.
			float distance = Vector3.Distance(new Vector3(blink.x, 1f, blink.z), camera.transform.position);
			Assert.InRange(distance, 0.999f, 8.001f);
			Assert.True(distance + 1f < 2.001f * distance / Mathf.Abs(blink.x));
		}
	}

	[Fact]
	public void BanishedEachTickSendsItHomeUntilRestored() {
		Blinkbeast beast = Creature(3f);
		beast.tickMin = beast.tickMax = 0.1f;
		beast.banishChance = 1f;
		beast.restoreChance = 0f;

		Assert.Single(Blinks(beast, 1, 0.15f));
		Assert.True(beast.Banished);
		Run(1, 0.15f);
		Near(new Vector3(0f, 1f, 3f), beast.transform.position);
		beast.restoreChance = 1f;
		beast.banishChance = 0f;
		Run(1, 0.15f);
		Near(new Vector3(0f, 1f, 3f), beast.transform.position);
		Assert.False(beast.Banished);
		Assert.Single(Blinks(beast, 1, 0.15f));
	}

	[Fact]
	public void ChargeHalvesTheDistanceDownTo1MetreThenLandsBehindThePlayer() {
		Blinkbeast beast = Creature(16f);
		beast.chargeMinSteps = beast.chargeMaxSteps = 6;
		beast.Charge = true;

		Assert.Equal(new[] { 8f, 4f, 2f, 1f, -1f }, Blinks(beast, 30, 0.1f).Select(blink => System.MathF.Round(blink.z, 3)));
	}

	[Fact]
	public void ABlinkTowardAWallNearerThanTheTargetLessTheMarginIsRefused() {
		Box("Glass", new Vector3(0f, 1.5f, 5f), new Vector3(50f, 3f, 0.2f));
		Blinkbeast beast = Creature(16f);
		beast.chargeEndBehind = false;
		beast.Charge = true;

		Assert.Empty(Blinks(beast, 30, 0.1f));
	}

	// From 2 m it blinks out past its own collider.
	[Theory]
	[InlineData(16f)]
	[InlineData(2f)]
	public void FollowBringsItBackIntoTheBandAfterTheWait(float z) {
		Blinkbeast beast = Creature(z);
		beast.gameObject.layer = 0;
		beast.Follow = true;

		Assert.Empty(Blinks(beast, 2, 0.1f));
		Run(1, 0.1f);
		Assert.InRange(Vector3.Distance(beast.transform.position, camera.transform.position), 4f, 10f);
	}

	[Fact]
	public void RewindGoesBackAlongTheRecordAndRemovesTheEntry() {
		Blinkbeast beast = Creature(16f);
		beast.chargeMinSteps = beast.chargeMaxSteps = 4;
		beast.chargeEndBehind = false;
		beast.Charge = true;
		Run(20, 0.1f);

		// The record is 8, 4, 2, 1 m out; each rewind takes its entry out of it.
		Assert.True(beast.BlinkRewind(1));
		Assert.Equal(2f, beast.transform.position.z, 3);
		Assert.False(beast.BlinkRewind(-1));
		Assert.False(beast.BlinkRewind(3));
		Assert.True(beast.BlinkRewind(2));
		Assert.Equal(8f, beast.transform.position.z, 3);
		// Left with 4 and 1: the freak-out's 1-step rewind goes to 4, then the record is too short.
		beast.Rewind = true;
		Run(100, 0.1f);
		Assert.Equal(4f, beast.transform.position.z, 3);
	}

	[Fact]
	public void TheFreakOutStopsAfterItsTwentyRewinds() {
		Blinkbeast beast = Creature(3f);
		beast.tickMin = beast.tickMax = 0.1f;
		beast.Banished = true;
		beast.restoreChance = 0f;
		Run(100, 0.15f);
		beast.tickMin = beast.tickMax = 1000f;
		beast.Rewind = true;
		Run(200, 0.15f);

		// 20 rewinds of 1 or 2 steps leave 60 or more of the 100 entries.
		Assert.True(beast.BlinkRewind(59));
	}
}
