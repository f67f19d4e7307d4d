/*
 * Tests the thief's per-frame behaviour in the GC level. It idles until the runner comes near,
 * then adjusts its speed to hold a gap, changes lane or dodges for obstacles ahead, and drops
 * pooled coins while running. Load sets how far ahead the thief spawns. Obstacle builds barricades
 * the thief's checks can see, and CoinsDropped counts pooled coins that switch on between frames.
 * Stepping at fixed frame lengths keeps the distance and frame-count checks repeatable.
 */
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>The thief's loop: start on sight, distance keeping, dodging, coin drops.</summary>
public class ThiefTests : World
{
	/// <summary>
	/// Step length for Host.Run and RunUntil, at 30 frames per second.
	/// </summary>
	const float Frame = 1f / 30f;

	static Level Load (float thiefAhead = 46f)
	{
		// thiefAhead moves the block's thief point along z before the level starts. The default of
		// 46 sits inside the gap the thief holds.
		return LevelScene.Load ("GCGamePlay", 1.2f, 1, l => l.block.thiefPoint.localPosition = new Vector3 (0, 0, thiefAhead));
	}

	/// <summary>An obstacle whose one collider (tagged Obstacles) fills the lane at `at`.</summary>
	static ObstacleMainClass Obstacle (Vector3 at, params ObstacleManager.DodgeType[] dodge)
	{
		// The ObstacleMainClass sits on the parent, while the tagged collider is a child 2 by 3 by
		// 2 with its centre 1.5 up. The parent gets distanceToDodge 10 and one collider entry
		// carrying the given dodge types.
		return MainMenuScene.Add<ObstacleMainClass> ("Barricade", go => {
			go.transform.position = at;
			GameObject body = new GameObject ("BarricadeCollider");
			body.tag = "Obstacles";
			body.transform.SetParent (go.transform, false);
			BoxCollider box = body.AddComponent<BoxCollider> ();
			box.center = new Vector3 (0, 1.5f, 0);
			box.size = new Vector3 (2, 3, 2);
			ObstacleMainClass ob = go.GetComponent<ObstacleMainClass> ();
			ob.distanceToDodge = 10;
			ob.obstacleCollidersType.Add (new ObstacleCollidersType { obstacleColliders = box, obstacleDodgeType = dodge });
		});
	}

	/// <summary>Coins the pool hands out during `frames` frames.</summary>
	static int CoinsDropped (Level l, int frames)
	{
		int dropped = 0;
		// Records which pooled coins are on before stepping, so only off-to-on changes count as
		// drops. A coin that is turned off and reused in a later frame is counted again.
		bool[] was = l.coins.coinPrefabList.ConvertAll (c => c.gameObject.activeSelf).ToArray ();
		for (int f = 0; f < frames; f++) {
			Host.Step ();
			for (int i = 0; i < was.Length; i++) {
				bool active = l.coins.coinPrefabList [i].gameObject.activeSelf;
				if (active && !was [i])
					dropped++;
				was [i] = active;
			}
		}
		return dropped;
	}

	[Fact]
	public void TheThiefWaitsForTheRunnerThenRunsAndChangesLaneForAnObstacle ()
	{
		// At 90 ahead the thief starts idle, and it only begins running once the runner closes to
		// roughly 50; the test accepts a gap of 47 to 53.
		Level l = Load (90f);
		ThiefController t = l.thief;
		Assert.Equal (150f, t.health);   // thief 6, the first of GC
		Assert.Equal (7, t.attackPower);
		Assert.Equal (42f, l.powerUps.powerPercent);
		Assert.Equal ("1 / 10", l.ui.thiefLeftText.text);
		Assert.False (t.shouldStartRun);
		Assert.True (t.animator.GetBool ("Idel"));
		Assert.Equal (90f, t.transform.position.z, 1);

		Assert.True (Host.RunUntil (() => t.shouldStartRun, 2f, Frame));
		Assert.InRange (t.transform.position.z - l.runner.transform.position.z, 47f, 53f);
		Assert.False (t.animator.GetBool ("Idel"));
		Assert.Equal (CharacterMainClass.CharacterState.Running, t.currentState);

		// A barricade with no dodge type, 20 ahead, forces a lane change. The expected x follows
		// laneToCheck, with 1 meaning the lane at -LaneWidth; a value of 2 is not expected.
		Obstacle (t.transform.position + new Vector3 (0, 0, 20), ObstacleManager.DodgeType.kNone);
		Host.Run (0.7f, Frame);
		Assert.Equal (t.laneToCheck == 1 ? -LevelScene.LaneWidth : LevelScene.LaneWidth, t.transform.position.x, 3);
		Assert.NotEqual (2, t.laneToCheck);
		Assert.Empty (Host.Errors);
	}

	[Fact]
	public void TheThiefSpeedsUpUnderFortyFiveHoldsToFortySevenSlowsToSixtyAndStopsBeyond ()
	{
		Level l = Load ();
		ThiefController t = l.thief;
		Assert.True (t.shouldStartRun);
		// Each probe resets the speed to 20, puts the thief the given gap ahead and runs one
		// frame. A gap of 40 is expected to give 20.1, 46 the manager's speed, 53 gives 19.9, and
		// 65 stops the thief.
		System.Func<float, float> speedAt = ahead => {
			t.speedMove = 20f;
			t.transform.position = l.runner.transform.position + Vector3.forward * ahead;
			Host.Step ();
			return t.speedMove;
		};
		Assert.Equal (20.1f, speedAt (40f), 3);
		Assert.Equal (l.manager.speed, speedAt (46f));
		Assert.Equal (19.9f, speedAt (53f), 3);
		Assert.Equal (0f, speedAt (65f));
		Assert.Empty (Host.Errors);
	}

	[Fact]
	public void TheThiefDropsACoinEveryFiftyFramesUpToItsShareAndTheNextThiefDropsItsOwn ()
	{
		Level l = Load ();
		ThiefController t = l.thief;
		// CoinsPerSecond 2: one coin every 100 / 2 frames
		Assert.Equal (2, CoinsDropped (l, 100));
		// as if it had run long enough to drop all 16 of its CoinsWhile running
		typeof(ThiefController).GetField ("coinCounter", BindingFlags.NonPublic | BindingFlags.Instance).SetValue (t, 16);
		Assert.Equal (0, CoinsDropped (l, 51));

		// A killing hit hides the thief. Moving the block under the runner and turning it back on
		// respawns the same controller as thief 7, with 160 health and a fresh coin share.
		t.UpdateHealth (1000);
		Assert.False (t.gameObject.activeSelf);
		// the next track piece places thief 7 ahead of the runner
		l.block.gameObject.SetActive (false);
		l.block.transform.position = l.runner.transform.position;
		l.block.gameObject.SetActive (true);
		Assert.True (Host.RunUntil (() => t.shouldStartRun, 2f, Frame));
		Assert.Equal (160f, t.health);
		Assert.Equal (2, CoinsDropped (l, 100));
		Assert.Empty (Host.Errors);
	}

	[Fact]
	public void AnObstacleInItsLaneWithBothOtherLanesBlockedIsDodgedOnce ()
	{
		Level l = Load ();
		ThiefController t = l.thief;
		Vector3 ahead = t.transform.position + new Vector3 (0, 0, 25);
		// All three lanes are blocked, and only the middle barricade can be jumped or slid, so the
		// thief must dodge in place. Triggers are compared from their earlier count to show that
		// exactly one new trigger fired.
		Obstacle (ahead, ObstacleManager.DodgeType.kJump, ObstacleManager.DodgeType.kSlide);
		Obstacle (ahead - Vector3.right * LevelScene.LaneWidth, ObstacleManager.DodgeType.kNone);
		Obstacle (ahead + Vector3.right * LevelScene.LaneWidth, ObstacleManager.DodgeType.kNone);
		int before = t.animator.triggers.Count;
		Host.Run (1f, 1f / 60);
		string dodge = Assert.Single (t.animator.triggers.GetRange (before, t.animator.triggers.Count - before));
		Assert.Contains (dodge, new[] { "JumpV1", "JumpV2", "SlideV1" });
		Assert.Equal (0f, t.transform.position.x, 3);
		Assert.Empty (Host.Errors);
	}

	[Fact]
	public void FromTheMiddleLaneTheThiefTakesTheFreeLaneWhenTheOtherTwoAreBlocked ()
	{
		Level l = Load ();
		ThiefController t = l.thief;
		Vector3 ahead = t.transform.position + new Vector3 (0, 0, 25);
		Obstacle (ahead, ObstacleManager.DodgeType.kNone);
		// the world's seed makes the blocked right lane the first side lane checked
		Obstacle (ahead + Vector3.right * LevelScene.LaneWidth, ObstacleManager.DodgeType.kNone);
		// With the middle and right lanes blocked, only the left lane at -LaneWidth is free.
		Host.Run (1f, Frame);
		Assert.Equal (-LevelScene.LaneWidth, t.transform.position.x, 3);
		Assert.Empty (Host.Errors);
	}
}
