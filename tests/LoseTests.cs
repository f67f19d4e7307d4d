/*
 * Tests the game-over path of a level: a death collision, the delayed lose screen and its texts,
 * revive and checkpoint purchases, Facebook sharing and the return to the menu. LevelRun loads a
 * level from the main menu and registers builders for the three gameplay scenes, so any later load
 * updates Current. Hit fakes the runner's controller touching a tagged collider, and Stored parses
 * a PlayerPrefs JSON record. The coin figures start from a stored balance of 500.
 */
using System.Collections;
using Facebook.Unity;
using UnityEngine;
using Xunit;

/// <summary>Level runs for the end-screen tests: the level as LevelScene builds it, loaded from the main menu.</summary>
static class LevelRun
{
	/// <summary>The level the last (re)load built.</summary>
	public static Level Current;

	/// <summary>Loads the level from the main menu in the given mode; later loads of a level go to Current.</summary>
	public static Level Load (string level, int fromScreen)
	{
		Current = LevelScene.Load (level, 1f, fromScreen);
		// Each builder stores the rebuilt level in Current, so a test that holds the old Level can
		// detect a reload by comparing it with Current.
		foreach (string name in new[] { "LAGamePlay", "GCGamePlay", "AZGamePlay" })
			Host.RegisterScene (name, () => Current = LevelScene.Build (name));
		return Current;
	}

	/// <summary>The engine's report of the runner's controller running into a collider with this tag.</summary>
	public static void Hit (Level level, string tag)
	{
		GameObject obstacle = new GameObject (tag);
		obstacle.tag = tag;
		BoxCollider box = obstacle.AddComponent<BoxCollider> ();
		level.runner.SendMessage ("OnControllerColliderHit", new ControllerColliderHit (level.runner.characterController, box, level.runner.transform.position, Vector3.back, Vector3.forward));
	}

	public static void KillThief (Level level) { level.thief.UpdateHealth (100000); }

	/// <summary>
	/// The cast assumes the record's top level is a JSON object.
	/// </summary>
	public static IDictionary Stored (string key) { return (IDictionary)MiniJSON.Json.Deserialize (PlayerPrefs.GetString (key)); }
}

public class LoseTests : World
{
	[Fact]
	public void ABackHitOpensTheLoseScreenASecondLaterAndReviveTakesItsCost ()
	{
		Level level = LevelRun.Load ("LAGamePlay", 1);
		PlayerLoseUIManager lose = level.lose;
		level.manager.coinCount = 40;
		LevelRun.Hit (level, "BackDieObstacles");
		int score = level.manager.score;
		Assert.True (score > 0);
		Assert.True (level.manager.isDead);
		Assert.True (level.touch.isInputsDisabled);
		// With 0.1 s steps the screen is still hidden at 0.9 s and shown by 1.1 s, so it opens
		// about a second after the hit.
		Host.Run (0.9f, 0.1f);
		Assert.False (lose.gameObject.activeSelf);

		Host.Run (0.2f, 0.1f);
		Assert.True (lose.gameObject.activeSelf);
		Assert.Equal (0f, Time.timeScale);
		Assert.Equal (score, level.manager.score);
		Assert.Equal (score.ToString (), lose.scoreText.text);
		Assert.Equal ("40", lose.coinsText.text);
		Assert.Equal ("0%", lose.accuracyText.text);
		// 540 is the stored 500 plus the run's 40 coins, banked as the screen opens.
		Assert.Equal ("540", lose.playerCoinsText.text);
		Assert.Equal ("540", LevelRun.Stored ("PlayerGameDetails") ["Coins"]);
		Assert.Equal (score.ToString (), LevelRun.Stored ("PlayerGameDetails") ["LAHighScore"]);
		Assert.Equal (score.ToString (), lose.yourBestText.text);

		// revive: thief 1 costs 60, taken from the stored coins and the run's 40 (down to 0)
		lose.ReviveAndPlay ();
		Assert.Equal ("REVIVE COST 60 COINS ", lose.reviewNPlayCoinsText.text);
		lose.ReviveAndPlayYes ();
		Assert.False (lose.gameObject.activeSelf);
		Assert.Equal ("480", LevelRun.Stored ("PlayerGameDetails") ["Coins"]);
		Assert.Equal (0, level.manager.coinCount);
		// Time resumes within 2.5 s of the revive; 0.2 s later the runner is alive and running but
		// invisible, and 4 s after that the invisibility has ended.
		Host.Run (2.5f, 0.1f);
		Assert.Equal (1f, Time.timeScale);
		Host.Run (0.2f, 0.1f);
		Assert.False (level.manager.isDead);
		Assert.False (level.touch.isInputsDisabled);
		Assert.Equal (PlayerControllerMove.CharacterState.Running, level.runner.currentState);
		Assert.True (level.runner.speedMove > 0);
		Assert.True (level.runner.isInvisibleMode);
		Host.Run (4f, 0.1f);
		Assert.False (level.runner.isInvisibleMode);

		// dying again with too few coins for the revive: the coins-low popup
		Singleton.Instance.playerDetailsDict ["Coins"] = "10";
		LevelRun.Hit (level, "FrontDieObstacles");
		Host.Run (1.1f, 0.1f);
		Assert.True (lose.gameObject.activeSelf);
		lose.ReviveAndPlay ();
		Assert.True (lose.coinsLowPopUp.activeSelf);
		Assert.False (lose.reviewNPlayPopUp.activeSelf);
		Assert.Empty (Host.Errors);
	}

	[Fact]
	public void InTheTournamentTheLoseScreenOffersTheCheckpointOnceAThiefIsDownAndSharesTheScore ()
	{
		// This uses mode 2 with a test game server and Facebook signed out, so the first share
		// takes the not-connected path.
		GameServer server = StartServer ();
		FB.LogOut ();
		Level level = LevelRun.Load ("LAGamePlay", 2);
		PlayerLoseUIManager lose = level.lose;
		// A thief must be down before the death for the checkpoint button and the enabled revive
		// button to appear.
		LevelRun.KillThief (level);
		Host.Step ();
		LevelRun.Hit (level, "FrontDieObstacles");
		Host.Run (1.1f, 0.1f);
		Assert.True (lose.gameObject.activeSelf);
		Assert.Equal (0f, Time.timeScale);
		Assert.False (lose.highScoreDetails.activeSelf);
		Assert.True (lose.saveCheckPointButton.activeSelf);
		Assert.True (lose.rNVButtonEnable.activeSelf);
		Assert.False (lose.rNVButtonDisable.activeSelf);
		int score = level.manager.score;
		int coins = 500 + level.manager.coinCount;
		Assert.Equal (coins.ToString (), LevelRun.Stored ("PlayerGameDetails") ["Coins"]);

		// share: signed out → the not-connected popup; signed in → the feed
		lose.FacebookShare ();
		Host.Step ();
		Assert.True (lose.FsharePopUp.activeSelf);
		lose.FsharePopupOKButton ();
		FB.LogInWithReadPermissions ();
		lose.FacebookShare ();
		Host.Step ();
		Assert.Contains ("I scored " + score + " ", FB.Feeds [FB.Feeds.Count - 1].LinkCaption);
		Assert.False (lose.transBG.activeSelf);

		// the checkpoint costs thief 1's 120 coins, taken once
		lose.SaveCheckpointButtonClicked ();
		Assert.Equal ("120 \nCoins will be deducted !! ", lose.saveCheckPointCoinsText.text);
		lose.SaveCheckpointYesButtonClicked ();
		Assert.False (lose.saveCheckPointButton.activeSelf);
		Assert.False (level.pause.showSaveCheckPointButton);
		Assert.Equal ((coins - 120).ToString (), LevelRun.Stored ("PlayerGameDetails") ["Coins"]);
		Assert.Equal ((coins - 120).ToString (), lose.playerCoinsText.text);
		Assert.Equal ("2", LevelRun.Stored ("SavedGameDetails") ["ThiefNumberfromPlist"]);
		// The intermediate score reaches the server later, so the test polls for up to a second.
		Assert.True (Host.RunUntil (() => server.IntermediateScoreOf (FB.TestUserId) != null, 1f, 0.1f));
		Assert.Equal (score, server.IntermediateScoreOf (FB.TestUserId));

		lose.MainMenuScreen ();
		Host.Step ();
		Assert.Equal ("MainMenu", Application.loadedLevelName);
		// Going to the menu must undo the stopped time and paused audio of the lose screen.
		Assert.Equal (1f, Time.timeScale);
		Assert.False (AudioListener.pause);
		Assert.Empty (Host.Errors);
		FB.LogOut ();
	}

	[Fact]
	public void AfterAReviveTheNextLoseScreenBanksOnlyTheCoinsCollectedSinceIt ()
	{
		// The first screen banks 500 + 100 = 600, and the 60-coin revive leaves 540 and clears the
		// run's count. The second screen must then leave 540 rather than bank the 100 again.
		Level level = LevelRun.Load ("LAGamePlay", 1);
		level.manager.coinCount = 100;
		LevelRun.Hit (level, "BackDieObstacles");
		Host.Run (1.1f, 0.1f);
		level.lose.ReviveAndPlayYes ();
		Host.Run (7f, 0.1f);
		LevelRun.Hit (level, "FrontDieObstacles");
		Host.Run (1.1f, 0.1f);
		Assert.True (level.lose.gameObject.activeSelf);
		Assert.Equal ("540", LevelRun.Stored ("PlayerGameDetails") ["Coins"]);
		Assert.Empty (Host.Errors);
	}
}
