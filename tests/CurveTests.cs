/*
 * Lays curve markers and waypoint paths into a built gameplay scene and checks how the runner and
 * the thief react. Marker places a trigger box where the forward ray meets it, and LevelScene.Path
 * adds the container of waypoints to follow. The tests advance time with Host.Run and RunUntil,
 * then check heading, position, lane, speed and input locking. A third test plays the bank intro's
 * animation events by name and checks that the run then starts.
 */
using System.Reflection;
using UnityEngine;
using Xunit;

public class CurveTests : World
{
	/// <summary>A curve marker as a track piece holds it: a trigger the forward ray meets.</summary>
	static void Marker (string name, Vector3 at)
	{
		BoxCollider box = new GameObject (name).AddComponent<BoxCollider> ();
		box.isTrigger = true;
		// 3 wide, 4 high and 1 deep, centred on `at`, so a runner in the middle lane passes
		// through it.
		box.size = new Vector3 (3, 4, 1);
		box.transform.position = at;
	}

	static int Lane (CharacterMainClass c)
	{
		// Reads the private lane counter by reflection; if the field is renamed, GetField returns
		// null and the call throws.
		return (int)typeof(CharacterMainClass).GetField ("playerMoveCount", BindingFlags.Instance | BindingFlags.NonPublic).GetValue (c);
	}

	[Fact]
	public void TheRunnerFollowsACurveAndResetCurveHandsBackThenCatchesAndLeavesARope ()
	{
		Level level = LevelScene.Load ("GCGamePlay", 1f);
		PlayerControllerMove runner = level.runner;
		float z = runner.transform.position.z;
		// The marker is 8 units ahead and the path starts 12 ahead, so the ray reaches the marker
		// before the first waypoint.
		Marker ("RayLeftMain", new Vector3 (0, 0, z + 8));
		Transform end = LevelScene.Path ("PathContainerLeft", new Vector3 (0, 0, z + 12), new Vector3 (-4, 0, z + 16), new Vector3 (-12, 0, z + 18)).GetChild (2);
		// The last waypoint faces -90 degrees of yaw, which is the heading the runner must end
		// with.
		end.rotation = Quaternion.Euler (0, -90, 0);

		Host.Run (0.3f);
		Assert.True (level.runnerPath.isMoving);
		// Lane moves are switched off while the path is being followed.
		Assert.False (runner.isMoveLeftRight);
		Host.RunUntil (() => !level.runnerPath.isMoving, 2f);

		// DeltaAngle turns a stored yaw of 270 into -90, which is compared to 2 decimal places.
		Assert.Equal (-90f, Mathf.DeltaAngle (0, runner.transform.eulerAngles.y), 2);
		Assert.Equal (z + 18, runner.transform.position.z, 1);
		// After the last waypoint at x -12 the runner keeps running along its new heading toward
		// -x.
		Assert.True (runner.transform.position.x < -12f);
		Assert.Equal (0, Lane (runner));
		// Leaving the curve sets the speed to 55, not the scene's starting 30.
		Assert.Equal (55f, level.manager.speed);
		Assert.Equal (55f, runner.speedMove);
		Assert.True (runner.isMoveLeftRight);
		Assert.False (level.touch.isInputsDisabled);

		// With swingMode set, the up key enters the Swing state and locks input until the rope
		// sequence ends.
		runner.swingMode = true;
		Host.PressKey (KeyCode.UpArrow);
		Host.Run (0.1f);
		Assert.Equal (CharacterMainClass.CharacterState.Swing, runner.currentState);
		Assert.True (level.touch.isInputsDisabled);
		runner.SendMessage ("CatchTheRope");
		Host.Run (0.5f);
		Assert.True (level.ropes [1].transform.localEulerAngles.x > 10f);
		runner.SendMessage ("LeaveTheRope");
		// Input stays locked 0.9 s after leaving the rope and is released within the next second,
		// by which time the middle rope has swung back to 0.
		Host.Run (0.9f);
		Assert.True (level.touch.isInputsDisabled);
		Host.Run (1f);
		Assert.False (level.touch.isInputsDisabled);
		Assert.Equal (0f, Mathf.DeltaAngle (0, level.ropes [1].transform.localEulerAngles.x), 1);
		Assert.Empty (Host.Errors);
	}

	[Fact]
	public void TheThiefTakingTheOtherBranchEndsTheRun ()
	{
		Level level = LevelScene.Load ("GCGamePlay", 1f);
		float z = level.runner.transform.position.z, thiefZ = level.thief.transform.position.z;
		// The thief's marker sends it onto the left path, while the runner's marker, 12 units
		// ahead of the runner, sends it right, so the two take different branches.
		Marker ("RayLeftMain", new Vector3 (0, 0, thiefZ + 5));
		Marker ("RayRightMain", new Vector3 (0, 0, z + 12));
		LevelScene.Path ("PathContainerLeft", new Vector3 (0, 0, thiefZ + 10), new Vector3 (-10, 0, thiefZ + 20));
		LevelScene.Path ("PathContainerRight", new Vector3 (0, 0, z + 16), new Vector3 (10, 0, z + 26));

		Host.Run (0.6f);

		Assert.Equal (1, level.manager.thiefLane);
		Assert.True (level.lose.gameObject.activeSelf);
		Assert.True (level.ui.thiefLeftImage.activeSelf);
		Assert.True (level.runner.isRagDoll);
		Assert.Empty (Host.Errors);
	}

	[Fact]
	public void AfterTheBankIntroTheRunnerLeavesTheBankAndRuns ()
	{
		Level level = LevelScene.Load ("LAGamePlay", 0.5f);
		PlayerControllerMove runner = level.runner;
		BulletSoundManager blast = SoundManeger.Instance.bulletSoundManager;
		Assert.Equal ("Walk", runner.animator.lastTrigger);

		// The bank's animation events are sent by name in the order the animation would fire them.
		level.bank.SendMessage ("OnDoorAnimationPlay");
		Assert.Same (blast.laBlastSound, blast.audio.lastPlayed);
		Assert.True (level.bankThief.isMoving);
		level.bank.SendMessage ("GunEnable");
		level.bank.SendMessage ("OnDoorAnimationStop");
		Host.Run (2.5f);
		// After 2.5 s the runner has been placed at the origin, and it starts running only after
		// that.
		Assert.Equal (Vector3.zero, runner.transform.position);
		Host.Run (1f);

		// past the bank path's end (z 10) at the run's speed, with lane moves open
		Assert.True (runner.transform.position.z > 30f);
		Assert.Equal (55f, runner.speedMove);
		Assert.True (runner.isMoveLeftRight);
		Assert.False (level.touch.isInputsDisabled);
		Assert.Empty (Host.Errors);
	}
}
