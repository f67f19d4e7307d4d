/*
 * Tests what happens when the last thief of a level is killed. Each fact loads a gameplay scene
 * through LevelRun, sets the thief and kills it, then checks the win panel, the stored prefs
 * dictionaries, the server score and any scene change. Host advances the engine clock, so anything
 * asynchronous is polled for with RunUntil. Every fact ends by asserting that Host logged no
 * errors.
 */
using System.Collections;
using Facebook.Unity;
using UnityEngine;
using Xunit;

/// <summary>
/// Inheriting World gives each fact a fresh prefs folder and Singleton, offline networking and a
/// signed-out user, so facts cannot leak state into each other.
/// </summary>
public class WinTests : World
{
	/// <summary>The thief on the track is the given one from the thief table, then it is shot down.</summary>
	static void KillThief (Level level, int thiefNumber)
	{
		// This static has to be set before the kill, because the win logic reads it: setting 5 on
		// LA is saved as next thief "6".
		PlayerManager.thiefNumberfromPlist = thiefNumber;
		LevelRun.KillThief (level);
	}

	[Fact]
	public void TheLastLAThiefInTheTournamentWinsAndNextUnlocksAndLoadsGC ()
	{
		Level level = LevelRun.Load ("LAGamePlay", 2);
		PlayerWinUIManager win = level.win;
		win.retryButtonAnimate.name = "RetryButton";
		win.buttons = new[] { win.retryButtonAnimate, win.nextButtonAnimate, win.homeButtonAnimate };
		// The panel shows the 30 coins earned in this level, while the stored total in
		// PlayerGameDetails is checked as "530".
		level.manager.coinCount = 30;
		KillThief (level, 5);
		// The score is read after the kill so that later asserts compare against the value the win
		// produced.
		int score = level.manager.score;

		Assert.True (win.gameObject.activeSelf);
		// A win pauses the game with a time scale of 0, and loading the next level restores it to
		// 1.
		Assert.Equal (0f, Time.timeScale);
		Assert.Equal (score.ToString (), win.scoreText.text);
		Assert.Equal ("30", win.coinsText.text);
		Assert.Equal ("0%", win.accuracyText.text);
		Assert.Equal ("530", LevelRun.Stored ("PlayerGameDetails") ["Coins"]);
		Assert.False (win.retryButtonAnimate.activeSelf);
		Assert.True (win.nextButtonAnimate.activeSelf);
		IDictionary saved = LevelRun.Stored ("SavedGameDetails");
		Assert.Equal ("GCGamePlay", saved ["CurrentLevel"]);
		Assert.Equal ("1", saved ["CurrentThiefNumber"]);
		Assert.Equal ("6", saved ["ThiefNumberfromPlist"]);

		win.NextLevel ();
		// A scene load is not instant, so the test polls until the loaded level name changes.
		Assert.True (Host.RunUntil (() => Application.loadedLevelName == "GCGamePlay", 1f, 0.1f));
		Assert.Equal (true, LevelRun.Stored ("PlayerGameDetails") ["isGCunlocked"]);
		Assert.Equal (1f, Time.timeScale);
		Assert.Equal (score, LevelRun.Current.manager.score);
		Assert.Equal (6, PlayerManager.thiefNumberfromPlist);
		Assert.Equal (15, LevelRun.Current.manager.thiefLimit);
		Assert.Empty (Host.Errors);
	}

	[Fact]
	public void TheLastAZThiefSendsTheFinalScoreToTheServer ()
	{
		// The server starts before the level loads, so the upload goes to its BaseUrl.
		GameServer server = StartServer ();
		FB.LogInWithReadPermissions ();
		Level level = LevelRun.Load ("AZGamePlay", 2);
		KillThief (level, 30);
		int score = level.manager.score;

		Assert.True (level.win.gameObject.activeSelf);
		Assert.True (level.win.titleWinText.activeSelf);
		Assert.False (level.win.nextButtonAnimate.activeSelf);
		Assert.True (level.ui.homeButtonForTour.activeSelf);
		Assert.False (level.ui.homeButton.activeSelf);
		// The upload is asynchronous, so the test waits for IsSavedData. Using true.Equals avoids
		// a cast when the key holds null or a non-bool.
		Assert.True (Host.RunUntil (() => true.Equals (LevelRun.Stored ("SavedGameDetails") ["IsSavedData"]), 2f, 0.1f));
		Assert.Equal (score, server.ScoreOf (FB.TestUserId));
		IDictionary saved = LevelRun.Stored ("SavedGameDetails");
		Assert.Equal ("AZGamePlay", saved ["CurrentLevel"]);
		Assert.Equal ("31", saved ["ThiefNumberfromPlist"]);
		Assert.Empty (Host.Errors);
		FB.LogOut ();
	}

	[Fact]
	public void OfflineTheFinalScoreIsTriedFiveTimesThenTheMessageAndTheMainMenu ()
	{
		// With no sign-in, and requests sent to a closed port, the upload fails and the offline
		// path runs.
		FB.LogOut ();
		Level level = LevelRun.Load ("AZGamePlay", 2);
		KillThief (level, 30);
		GameObject message = level.win.message;
		Host.Run (0.5f, 0.1f);
		Assert.True (message.activeSelf);
		Assert.True (Host.RunUntil (() => Application.loadedLevelName == "MainMenu", 2f, 0.1f));
		Assert.Equal (1f, Time.timeScale);
		Assert.Equal (false, LevelRun.Stored ("SavedGameDetails") ["IsSavedData"]);
		Assert.Empty (Host.Errors);
	}

	[Fact]
	public void ALevelWinRaisesAndShowsTheBestAndNextShowsTheNextLevelPopUp ()
	{
		Level level = LevelRun.Load ("AZGamePlay", 1);
		MainMenuUIManager.Instance.fromAZLevel = 3;
		KillThief (level, 30);
		string score = level.manager.score.ToString ();

		Assert.True (level.win.highScoreDetails.activeSelf);
		Assert.Equal (score, level.win.yourBestText.text);
		Assert.Equal (score, LevelRun.Stored ("PlayerGameDetails") ["AZHighScore"]);
		level.win.NextLevel ();
		Assert.True (level.win.nextPopup.activeSelf);
		Assert.False (level.win.scorePanel.activeSelf);
		Assert.Empty (Host.Errors);
	}

	[Fact]
	public void AnAZWinAfterTheLevelSelectionOpenedOnLAShowsAZsBest ()
	{
		LoadMainMenu ();
		// A best score higher than any single run keeps the stored value on the panel.
		Singleton.Instance.playerDetailsDict ["AZHighScore"] = "1000000";
		MainMenuScene.Add<LevelSelectionUIManager> ("LevelSelection").ChangeModeType (3);
		Level level = LevelRun.Load ("AZGamePlay", 1);
		KillThief (level, 30);
		Assert.Equal ("1000000", level.win.yourBestText.text);
		Assert.Empty (Host.Errors);
	}
}
