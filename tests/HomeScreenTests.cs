/*
 * Builds the MainMenu scene with level selection and loading screens wired to the home screen,
 * then checks the home buttons and the load of a chosen level. A second test runs against a
 * started server with a stored unsent score, then checks the tournament timer, the
 * end-of-tournament message and the no-internet message once the server stops.
 */
using Facebook.Unity;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class HomeScreenTests : World
{
	/// <summary>The MainMenu scene with the level selection and loading screens wired to the home screen; each level a marker.</summary>
	static MainMenuUIManager LoadHome ()
	{
		foreach (string level in new[] { "LAGamePlay", "GCGamePlay", "AZGamePlay" }) {
			string name = level;
			// Each level scene only creates a marker object, so a finished load can be detected by
			// finding it.
			Host.RegisterScene (name, () => new GameObject (name + "Marker"));
		}
		Host.RegisterScene ("MainMenu", () => {
			MainMenuUIManager m = MainMenuScene.Build ();
			// The trailing false adds the level selection screen inactive, as the home screen
			// starts without it.
			LevelSelectionUIManager sel = MainMenuScene.Add<LevelSelectionUIManager> ("LevelSelection", go => go.GetComponent<LevelSelectionUIManager> ().mainMenu = m.gameObject, false);
			LoadingUIManager load = MainMenuScene.Add<LoadingUIManager> ("LoadingScreen", go => {
				LoadingUIManager l = go.GetComponent<LoadingUIManager> ();
				l.mainMenuScreen = m.gameObject;
				l.levelSelectionScreen = sel.gameObject;
			}, false);
			// The home screen and level selection share one loading screen object.
			sel.loadingScreen = m.loadingScreen = load.gameObject;
			m.levelSelection = sel.gameObject;
		});
		Host.LoadScene ("MainMenu");
		Host.Run (0.5f);
		return MainMenuUIManager.Instance;
	}

	[Fact]
	public void HomeButtonsOpenTheirScreensAndTheLoadingScreenLoadsTheChosenLevel ()
	{
		MainMenuUIManager menu = LoadHome ();
		menu.PlayButtonClicked ();
		Host.Run (0.3f);
		Assert.True (menu.tournamentPopUp.activeSelf);
		menu.InfoButtonClicked ();
		menu.SettingsButtonClicked ();
		menu.StoreScreenPopUp ();
		Assert.True (menu.infoScreen.activeSelf && menu.settings.activeSelf && menu.storeScreenPopUp.activeSelf);

		menu.levelSelection.SetActive (true);
		// Mode type 2 is the choice that leads to GCGamePlay, as asserted below.
		LevelSelectionUIManager.Instance.ChangeModeType (2);
		LevelSelectionUIManager.Instance.PlayButtonClicked ();
		Assert.True (Host.RunUntil (() => menu.loadingScreen.activeSelf, 1f));
		Assert.False (menu.gameObject.activeSelf);
		Slider bar = menu.loadingScreen.GetComponent<LoadingUIManager> ().loadingBar;
		// After two frames at 60 per second the bar reads 0.9, and the next Step switches scenes.
		Host.Run (2f / 60f);
		Assert.Equal (0.9f, bar.value, 3);
		Host.Step ();
		Assert.Equal ("GCGamePlay", Application.loadedLevelName);
		Assert.NotNull (GameObject.Find ("GCGamePlayMarker"));
		Assert.Empty (Host.Errors);
	}

	[Fact]
	public void OnlineTheTimerRunsAndAnUnsavedScoreIsResentOfflineTheNoInternetMessageShows ()
	{
		FB.LogOut ();
		StartServer ();
		// A score of 321 with IsSavedData false is resent on load, which sets the flag to true.
		PlayerPrefs.SetString ("SavedGameDetails", "{\"CurrentLevel\":\"null\",\"Score\":\"321\",\"TournamentID\":\"1\",\"IsSavedData\":false}");
		FB.LogInWithReadPermissions ();
		try {
			MainMenuUIManager menu = LoadHome ();
			Assert.True (menu.ScoreAndTimer.activeSelf);
			Assert.False (menu.showNoInternetMessage.activeSelf);
			// A freshly started seven-day tournament shows a timer that begins "6Day,23:59:".
			Assert.StartsWith ("6Day,23:59:", menu.tournamentText.text);
			Host.Run (1f);
			Assert.Equal (321, server.ScoreOf (FB.TestUserId));
			Assert.Contains ("\"IsSavedData\":true", PlayerPrefs.GetString ("SavedGameDetails"));
			Assert.Equal ("321", menu.tournamentScoreText.text);

			server.StartNewTournament (0);
			Host.Run (12f, 0.25f);
			Assert.False (menu.ScoreAndTimer.activeSelf);
			Assert.True (menu.tournamentOverMessage.activeSelf);
			Assert.Equal (" TOURNAMENT\nIS OVER ", menu.tournamentOverMsg.text);

			// With the server stopped, the no-internet message appears within 10 s.
			server.Stop ();
			Host.Run (10f, 0.25f);
			Assert.True (menu.showNoInternetMessage.activeSelf);
			Assert.Empty (Host.Errors);
		} finally {
			FB.LogOut ();
		}
	}
}
