/*
 * Builds the main menu scene with its tournament, loading, leaderboard and info screens wired up.
 * Tests the tournament popup against the test game server: signing in through the login popup,
 * noticing a late login, choosing start or continue from the tournament id and thief count, and
 * restarting the countdown when a new tournament follows one that ended. MenuScreens registers
 * scene builders with Host, so every load of MainMenu rebuilds this wiring. The tests press
 * buttons and advance the host clock so server requests and timers can complete.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The MainMenu scene of the example plus the screens that the tournament and leaderboard buttons open, wired
/// as the editor would: tournament popup, loading screen, leaderboard (with its my-rank popup and the
/// row prefab), info screen, and Resolution handing its canvases to OnlineManager.
/// </summary>
public static class MenuScreens
{
	/// <summary>Loads this MainMenu (LAGamePlay, which the loading screen opens, is an empty scene here).</summary>
	public static MainMenuUIManager Load ()
	{
		// Both scenes are registered as builders, so a later load of MainMenu, or of LAGamePlay
		// from the loading screen, is built afresh through Host.
		Host.RegisterScene ("MainMenu", () => Build ());
		Host.RegisterScene ("LAGamePlay", () => { });
		Host.LoadScene ("MainMenu");
		Host.Run (0.5f);
		return MainMenuUIManager.Instance;
	}

	public static MainMenuUIManager Build ()
	{
		MainMenuUIManager menu = MainMenuScene.Build ();
		GameObject home = menu.gameObject;
		// Each screen is added with false and linked into the menu's fields before the menu first
		// uses it. The popup's continue and restart objects get Button components so their
		// interactable state can be checked. Every optional part of the popup starts hidden.
		menu.tournamentPopUp = MainMenuScene.Add<TournamentPopUpUIManager> ("TournamentPopUp", go => {
			TournamentPopUpUIManager t = go.GetComponent<TournamentPopUpUIManager> ();
			t.continueButton.AddComponent<Button> ();
			t.restartTournamentButton.AddComponent<Button> ();
			MainMenuScene.Hide (t.startTournamentButton, t.continueButton, t.restartTournamentButton, t.thiefsText, t.loginPopUp, t.connectionPopUp);
		}, false).gameObject;
		menu.loadingScreen = MainMenuScene.Add<LoadingUIManager> ("LoadingScreen", go => go.GetComponent<LoadingUIManager> ().mainMenuScreen = home, false).gameObject;
		LeaderBoardUIManager board = MainMenuScene.Add<LeaderBoardUIManager> ("LeaderboardScreen", go => {
			LeaderBoardUIManager l = go.GetComponent<LeaderBoardUIManager> ();
			l.mainMenu = home;
			// The my-rank popup gets its own row under it, built the same way as the prefab rows.
			GameObject mine = new GameObject ("MyRankRow");
			mine.transform.parent = l.myRankPopUp.transform;
			Row (mine);
		}, false);
		menu.leaderboardScreen = board.gameObject;
		menu.infoScreen = MainMenuScene.Add<InfoController> ("InfoScreen", go => go.GetComponent<InfoController> ().mainMenu = home, false).gameObject;
		// The shared row prefab is handed to OnlineManager as its leaderboard row prefab.
		OnlineManager.Instance.leaderBoardPrefab = Row (Host.NewPrefab ("LeaderboardRow"));
		// Resolution is given the leaderboard object and its my-rank popup as its two canvases,
		// and its background starts off.
		MainMenuScene.Add<Resolution> ("Resolution", go => {
			Resolution r = go.GetComponent<Resolution> ();
			r.leaderBoardCanvas = board.gameObject;
			r.myRankCanvas = board.myRankPopUp;
			r.leaderBoardTransBG.SetActive (false);
		});
		return menu;
	}

	/// <summary>A leaderboard row: a LeadboardPrefabController whose texts are its children.</summary>
	static GameObject Row (GameObject go)
	{
		// Each text is a child object of the row, with one Text component each.
		LeadboardPrefabController row = go.AddComponent<LeadboardPrefabController> ();
		row.rankText = Child (go, "Rank");
		row.nameText = Child (go, "Name");
		row.scoreText = Child (go, "Score");
		return go;
	}

	static Text Child (GameObject parent, string name)
	{
		GameObject go = new GameObject (name);
		go.transform.parent = parent.transform;
		return go.AddComponent<Text> ();
	}
}

public class TournamentTests : World
{
	Singleton Game { get { return Singleton.GetInstance (); } }

	static TournamentPopUpUIManager OpenPopUp (MainMenuUIManager menu)
	{
		// Play opens the tournament popup, and 0.3 s lets it appear before its buttons are read.
		menu.PlayButtonClicked ();
		Host.Run (0.3f);
		return menu.tournamentPopUp.GetComponent<TournamentPopUpUIManager> ();
	}

	[Fact]
	public void StartSignsInThroughTheLoginPopUpAndOpensTheLoadingScreen ()
	{
		StartServer ();
		// Logging out first makes Start go through the login popup.
		FB.LogOut ();
		MainMenuUIManager menu = MenuScreens.Load ();
		Assert.Equal (1, Game.serverTournamentID);
		TournamentPopUpUIManager popUp = OpenPopUp (menu);
		Assert.True (popUp.startTournamentButton.activeSelf);
		Assert.False (popUp.continueButton.activeSelf);

		popUp.StartTournament ();
		Host.Step ();
		Assert.True (popUp.loginPopUp.activeSelf);
		Assert.False (popUp.connectionPopUp.activeSelf);
		popUp.LoginPopUpYesClicked ();
		Assert.True (Host.RunUntil (() => menu.loadingScreen.activeSelf, 2f));

		Assert.True (FB.IsLoggedIn);
		Assert.Equal (FB.TestUserId, Game.playerFBID);
		Assert.Equal (FB.TestUserName, Game.playerFBName);
		Assert.Equal (1, Game.serverUserID);
		Assert.False (string.IsNullOrEmpty (Game.serverAccessToken));
		Assert.Equal (3, menu.fromWhichScreen);
		Assert.False (menu.tournamentPopUp.activeSelf);
		Assert.True (Host.RunUntil (() => Application.loadedLevelName == "LAGamePlay", 1f));
		Assert.Empty (Host.Errors);
	}

	[Fact]
	public void ALoginAfterAnEarlierOneRanOutOfPollsIsStillNoticed ()
	{
		StartServer ();
		FB.LogOut ();
		MainMenuUIManager menu = MenuScreens.Load ();
		TournamentPopUpUIManager popUp = OpenPopUp (menu);
		// With login refused, the first Yes click gets no login within 11 s. After a second click,
		// a late successful sign-in must still open the loading screen.
		FB.LoginAllowed = false;
		popUp.StartTournament ();
		Host.Step ();
		popUp.LoginPopUpYesClicked ();
		Host.Run (11f);
		popUp.LoginPopUpYesClicked ();
		Host.Run (1f);
		FB.LoginAllowed = true;
		FB.LogInWithReadPermissions ();   // the sign-in dialog finishes late
		Assert.True (Host.RunUntil (() => menu.loadingScreen.activeSelf, 2f));
		Assert.Empty (Host.Errors);
	}

	[Fact]
	public void AnotherTournamentIdStartsANewTournamentTheSameOneOffersContinue ()
	{
		GameServer gs = StartServer ();
		MainMenuUIManager menu = MenuScreens.Load ();
		// tournamentEndTime comes from the server, so the time left is within a minute of the
		// tournament's length.
		Assert.InRange ((Game.tournamentEndTime - System.DateTime.Now).TotalSeconds, gs.TournamentSeconds - 60, gs.TournamentSeconds);
		// The saved tournament id 1 matches the server's id, and thief 5 has been reached, so the
		// popup offers continue. For thief 5 the test expects "4/30".
		Game.savedGameDetail ["TournamentID"] = "1";
		Game.savedGameDetail ["ThiefNumberfromPlist"] = "5";
		Game.playerDetailsDict ["CanContinueTournament"] = true;
		TournamentPopUpUIManager popUp = OpenPopUp (menu);
		Assert.True (popUp.continueButton.activeSelf && popUp.restartTournamentButton.activeSelf && popUp.thiefsText.activeSelf);
		Assert.False (popUp.startTournamentButton.activeSelf);
		Assert.True (popUp.continueButton.GetComponent<Button> ().interactable);
		Assert.Equal ("4/30", popUp.numOfThifesRemaining.text);

		popUp.CloseButtonClicked ();
		Host.Run (0.5f);
		Assert.False (menu.tournamentPopUp.activeSelf);
		// Thief 31 is beyond the 30 shown, so continue is disabled and only restart is allowed.
		Game.savedGameDetail ["ThiefNumberfromPlist"] = "31";
		OpenPopUp (menu);
		Assert.False (popUp.continueButton.GetComponent<Button> ().interactable);
		Assert.True (popUp.restartTournamentButton.GetComponent<Button> ().interactable);
		popUp.CloseButtonClicked ();
		Host.Run (0.5f);
		Game.savedGameDetail ["ThiefNumberfromPlist"] = "5";
		OpenPopUp (menu);
		Assert.True (popUp.continueButton.GetComponent<Button> ().interactable);
		popUp.CloseButtonClicked ();
		Host.Run (0.5f);

		// The server moves to id 2, which makes the saved id 1 stale after the refresh. The popup
		// then offers start and saves TournamentStarted as true.
		gs.StartNewTournament ();
		OnlineManager.Instance.GetTournamentID ();
		Host.Step ();
		Assert.Equal (2, Game.serverTournamentID);
		OpenPopUp (menu);
		Assert.True (popUp.startTournamentButton.activeSelf);
		Assert.False (popUp.continueButton.activeSelf);
		Assert.Contains ("\"TournamentStarted\":true", PlayerPrefs.GetString ("PlayerGameDetails"));
		Assert.Empty (Host.Errors);
	}

	[Fact]
	public void ANewTournamentAfterTheLastRanOutStartsTheCountdownAgain ()
	{
		GameServer gs = StartServer ();
		MainMenuUIManager menu = MenuScreens.Load ();
		// A zero-length tournament is over at once, and 12 s in 0.25 s steps gives the menu time
		// to show the over message.
		gs.StartNewTournament (0);
		Host.Run (12f, 0.25f);
		Assert.True (menu.tournamentOverMessage.activeSelf);

		// A one-hour tournament after that must bring the timer back. About 10 s later the text is
		// expected to start with 0Day,00:59:.
		gs.StartNewTournament (3600);
		Host.Run (10f, 0.25f);
		Assert.True (menu.ScoreAndTimer.activeSelf);
		Assert.False (menu.tournamentOverMessage.activeSelf);
		Assert.StartsWith ("0Day,00:59:", menu.tournamentText.text);
		Assert.Empty (Host.Errors);
	}
}
