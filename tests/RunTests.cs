/*
 * Checks running in GCGamePlay: the starting HUD values, lane changes by swipe or arrow key and
 * their limits at the outer lanes, and the stepped speed-up with its cap. It also checks a
 * tournament load that restores score, thief numbers and speed from the saved game.
 */
using UnityEngine;
using Xunit;

public class RunTests : World
{
	/// <summary>
	/// A 300-pixel horizontal drag to the right.
	/// </summary>
	static void SwipeRight () { Host.Swipe (new Vector2 (400, 300), new Vector2 (700, 300)); }

	[Fact]
	public void ARightSwipeMovesTheRunnerOneLaneWhileTheScoreRises ()
	{
		Level level = LevelScene.Load ("GCGamePlay", 1f);
		PlayerControllerMove runner = level.runner;
		Assert.Equal ("6", level.ui.bulletsText.text);
		Assert.Equal ("1 / 10", level.ui.thiefLeftText.text);
		Assert.Equal (10f, level.ui.powerBar.maxValue);
		Assert.Equal (100f, runner.health);
		int score = level.manager.score;
		float z = runner.transform.position.z;

		SwipeRight ();
		// Input is off while the lane change runs and back on by 0.45 s.
		Host.Run (0.15f);
		Assert.True (level.touch.isInputsDisabled);
		Host.Run (0.3f);

		Assert.Equal (LevelScene.LaneWidth, runner.transform.position.x, 3);
		Assert.False (level.touch.isInputsDisabled);
		Assert.True (runner.transform.position.z > z + 10f);
		Assert.True (level.manager.score > score);
		Assert.Equal (level.manager.score.ToString (), level.ui.scoreText.text);
		Assert.Empty (Host.Errors);
	}

	[Fact]
	public void LaneMovesStopAtTheOuterLanes ()
	{
		Level level = LevelScene.Load ("GCGamePlay", 1f);
		for (int i = 0; i < 3; i++) {
			Host.PressKey (KeyCode.RightArrow);
			Host.Run (0.4f);
			// the turn clip's end hands the runner back to running
			level.runner.SendMessage ("JumpLeftOrRightEventCall");
			Host.Step ();
		}
		// Three right moves from the middle stop one lane right, and three left moves then stop
		// one lane left.
		Assert.Equal (LevelScene.LaneWidth, level.runner.transform.position.x, 3);
		for (int i = 0; i < 3; i++) {
			Host.PressKey (KeyCode.LeftArrow);
			Host.Run (0.4f);
			level.runner.SendMessage ("JumpLeftOrRightEventCall");
			Host.Step ();
		}
		Assert.Equal (-LevelScene.LaneWidth, level.runner.transform.position.x, 3);
		Assert.False (level.touch.isInputsDisabled);
		Assert.Empty (Host.Errors);
	}

	[Fact]
	public void SpeedRisesByTwoEveryFiveSecondsUpToForty ()
	{
		// The level is loaded 2.9 s in with a starter speed of 36, so a step falls within the next
		// 0.2 s. Speed goes from 36 to 38, reaches 40 five seconds later, and stays there.
		Level level = LevelScene.Load ("GCGamePlay", 2.9f, 1, l => l.manager.starterSpeed = 36);
		Assert.Equal (36f, level.manager.speed);
		Host.Run (0.2f);
		Assert.Equal (38f, level.manager.speed);
		Assert.Equal (38f, level.runner.speedMove);
		Host.Run (5f, 0.1f);
		Assert.Equal (40f, level.manager.speed);
		Host.Run (10f, 0.1f);
		Assert.Equal (40f, level.manager.speed);
		Assert.Equal (40f, level.runner.speedMove);
		Assert.Empty (Host.Errors);
	}

	[Fact]
	public void ARestoredGameTakesScoreThiefNumbersAndSpeedFromTheSave ()
	{
		LoadMainMenu ();
		Singleton game = Singleton.GetInstance ();
		game.savedGameDetail ["Score"] = "120";
		game.savedGameDetail ["ThiefNumberfromPlist"] = "8";
		game.savedGameDetail ["CurrentThiefNumber"] = "3";
		game.savedGameDetail ["GameSpeed"] = "55";
		game.shouldRestoreGame = true;

		Level level = LevelScene.Load ("GCGamePlay", 0.6f, 2);

		// The score keeps rising from the saved 120, and the restore flag is cleared once used.
		Assert.True (level.manager.score > 120);
		Assert.Equal (8, PlayerManager.thiefNumberfromPlist);
		Assert.Equal (3, level.manager.currentThiefNumber);
		Assert.Equal ("8 / 30", level.ui.thiefLeftText.text);
		Assert.Equal (55f, level.manager.speed);
		Assert.Equal (55f, level.runner.speedMove);
		Assert.False (game.shouldRestoreGame);
		Assert.Empty (Host.Errors);
	}
}
