/*
 * Exercises the in-level pause screen. Pausing stops time, music, input and the pause button, and
 * resuming runs a countdown before play continues. The checkpoint, settings, info, main-menu and
 * restart paths each leave the screen. In tournament mode a saved checkpoint writes
 * SavedGameDetails and posts an intermediate score, and a restart rebuilds the level from that
 * save. OpenSettings is the shared setup for the settings and info tests.
 */
using System.Collections;
using Facebook.Unity;
using UnityEngine;
using Xunit;

public class PauseTests : World
{
	[Fact]
	public void PauseWithNoThiefStopsTimeResumeCountsDownAndACheckpointRestoresTheRun ()
	{
		GameServer server = StartServer ();
		FB.LogInWithReadPermissions ();
		Level level = LevelRun.Load ("LAGamePlay", 2);
		PauseUIManager pause = level.pause;
		AudioSource music = SoundManeger.Instance.audio;
		LevelRun.KillThief (level);
		Host.Step ();

		level.ui.PauseButtonClicked ();
		Host.Step ();
		Assert.Equal (0f, Time.timeScale);
		Assert.True (pause.gameObject.activeSelf);
		Assert.False (music.isPlaying);
		Assert.False (level.ui.PauseButton.interactable);
		Assert.True (level.touch.isInputsDisabled);

		// thief 1 is down: the checkpoint costs its 120 coins
		Assert.True (pause.saveCheckPointButton.activeSelf);
		int score = level.manager.score;
		pause.SaveCheckpointButtonClicked ();
		Assert.Equal ("120 COINS WILL BE DEDUCTED !! ", pause.saveCheckpointsCoinsText.text);
		pause.SaveCheckpointYesButtonClicked ();
		Assert.False (pause.saveCheckPointButton.activeSelf);
		Assert.False (level.lose.showSavePointButton);
		// 380 is the starting 500 less the checkpoint's 120.
		Assert.Equal ("380", LevelRun.Stored ("PlayerGameDetails") ["Coins"]);
		IDictionary saved = LevelRun.Stored ("SavedGameDetails");
		Assert.Equal ("LAGamePlay", saved ["CurrentLevel"]);
		Assert.Equal ("2", saved ["ThiefNumberfromPlist"]);
		Assert.Equal (score.ToString (), saved ["Score"]);
		Assert.True (Host.RunUntil (() => server.IntermediateScoreOf (FB.TestUserId) != null, 1f, 0.1f));
		Assert.Equal (score, server.IntermediateScoreOf (FB.TestUserId));

		// The first countdown image shows at once and the second by 0.7 s, with time still
		// stopped. Time and input return by 2 s, and by 2.5 s the pause screen has closed and the
		// music has restarted.
		pause.ResumeButtonClicked ();
		Assert.True (level.countdown [0].gameObject.activeSelf);
		Host.Run (0.7f, 0.1f);
		Assert.True (level.countdown [1].gameObject.activeSelf);
		Assert.Equal (0f, Time.timeScale);
		Host.Run (1.3f, 0.1f);
		Assert.Equal (1f, Time.timeScale);
		Assert.False (level.touch.isInputsDisabled);
		Assert.True (level.ui.PauseButton.interactable);
		Host.Run (0.5f, 0.1f);
		Assert.False (pause.gameObject.activeSelf);
		Assert.True (music.isPlaying);
		Assert.Equal ("380", LevelRun.Stored ("PlayerGameDetails") ["Coins"]);

		// Restart in the tournament goes back to the checkpoint
		level.ui.PauseButtonClicked ();
		Host.Step ();
		pause.RestartButtonClicked ();
		// Restart reloads the scene; a change in LevelRun.Current shows a new level was built, and
		// its score and thief numbers must come from the checkpoint.
		Assert.True (Host.RunUntil (() => LevelRun.Current != level, 1f, 0.1f));
		Assert.Equal ("LAGamePlay", Application.loadedLevelName);
		Assert.Equal (score, LevelRun.Current.manager.score);
		Assert.Equal (2, PlayerManager.thiefNumberfromPlist);
		Assert.Equal (2, LevelRun.Current.manager.currentThiefNumber);
		Assert.Equal (1f, Time.timeScale);
		Assert.Empty (Host.Errors);
		FB.LogOut ();
	}

	[Fact]
	public void WithAThiefRunningTheThiefPausesAndSettingsAndHomeLeaveThePauseScreen ()
	{
		Level level = LevelRun.Load ("GCGamePlay", 1);
		Assert.True (level.thief.gameObject.activeInHierarchy);
		level.ui.PauseButtonClicked ();
		Host.Run (0.1f);
		Assert.True (level.pause.gameObject.activeSelf);
		Assert.Equal (0f, Time.timeScale);
		// While a thief is still running, no checkpoint is offered.
		Assert.False (level.pause.saveCheckPointButton.activeSelf);

		level.pause.SettingsButtonClicked ();
		Assert.True (level.settings.activeSelf);
		Assert.False (level.pause.gameObject.activeSelf);
		level.settings.GetComponent<SettingsUIControllerGamePlay> ().BackButtonClicked ();
		Host.Run (0.6f, 0.1f);
		Assert.True (level.pause.gameObject.activeSelf);
		Assert.False (level.settings.activeSelf);

		level.pause.MainMenuButtonClicked ();
		Host.Step ();
		Assert.Equal ("MainMenu", Application.loadedLevelName);
		Assert.Equal (1f, Time.timeScale);
		Assert.Empty (Host.Errors);
	}

	[Fact]
	public void APauseRefusedInThePowerShotsSlowMotionLeavesThePauseButtonOn ()
	{
		// The pause press lands during the power shot's slow motion; 3 s later time runs normally
		// and the pause button is still usable, so the refused pause left nothing disabled.
		Level level = LevelRun.Load ("GCGamePlay", 1);
		level.runner.PowerShotButton ();
		level.ui.PauseButtonClicked ();
		Host.Run (3f, 0.1f);
		Assert.Equal (1f, Time.timeScale);
		Assert.True (level.ui.PauseButton.interactable);
		Assert.Empty (Host.Errors);
	}

	/// <summary>A level paused, its settings screen opened from the pause screen.</summary>
	internal static Level OpenSettings ()
	{
		Level level = LevelScene.Load ("GCGamePlay");
		level.ui.PauseButtonClicked ();
		Host.Step ();
		level.pause.SettingsButtonClicked ();
		return level;
	}

	[Fact]
	public void OnAFreshInstallTheFirstMusicPressInALevelMutes ()
	{
		Level level = OpenSettings ();
		SettingsUIControllerGamePlay settings = level.settings.GetComponent<SettingsUIControllerGamePlay> ();
		settings.MusicButtonClicked ();
		Assert.Equal ("true", PlayerPrefs.GetString ("isMusicSetToMute"));
		Assert.True (SoundManeger.Instance.audio.mute);
		Assert.False (settings.musicOnImage.activeSelf);
	}

	[Fact]
	public void InALevelInfoBackClosesTheInfoScreenAndBringsThePauseScreenBack ()
	{
		Level level = OpenSettings ();
		// The info screen's mainMenu is the level's settings object; backing out closes info and,
		// after 0.6 s, the pause screen is showing.
		InfoController info = MainMenuScene.Add<InfoController> ("InfoScreen", go => go.GetComponent<InfoController> ().mainMenu = level.settings);
		Assert.False (level.settings.activeSelf);
		info.BackButtonClicked ();
		Host.Run (0.6f, 0.1f);
		Assert.False (info.gameObject.activeSelf);
		Assert.True (level.pause.gameObject.activeSelf);
		Assert.Empty (Host.Errors);
	}
}
