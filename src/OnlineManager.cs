using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using System.Collections.Generic;
using Facebook.Unity;
using MiniJSON;

/// <summary>
/// Persistent singleton that signs the player in with Facebook and talks to the game's server
/// (Singleton.serverBaseURL): log-in, the current tournament, final and intermediate scores, and
/// the leaderboard. Every request carries the application key; the score and leaderboard requests
/// also carry the user id and access token the log-in answered.
/// </summary>
public class OnlineManager : MonoBehaviour
{
	public static OnlineManager Instance;

	// Handed over by Resolution for the current scene.
	public GameObject myRankCanvas;
	public GameObject leaderBoardCanvas;
	public GameObject leaderBoardTransBG;
	public GameObject tournamentTransBG;

	/// <summary>Row template, one copy per leaderboard entry; holds a LeadboardPrefabController.</summary>
	public GameObject leaderBoardPrefab;

	[HideInInspector]
	public bool isMyRankThere;

	private bool isTimerRunning;

	Singleton gameManager { get { return Singleton.GetInstance (); } }

	void Awake ()
	{
		// A second copy from a reloaded scene destroys itself, like DatabaseManager.
		if (Instance == null) {
			Instance = this;
		} else if (Instance != this) {
			Destroy (gameObject);
			return;
		}
		DontDestroyOnLoad (this);
	}

	/// <summary>
	/// Notices when the main menu's countdown stopped (menu or text hidden), so the next tournament
	/// answer starts it again.
	/// </summary>
	void Update ()
	{
		MainMenuUIManager menu = MainMenuUIManager.Instance;
		if (isTimerRunning && (menu == null || !menu.gameObject.activeInHierarchy || menu.tournamentText == null || !menu.tournamentText.IsActive ())) {
			isTimerRunning = false;
		}
	}

	/// <summary>
	/// Signed in: signs out of Facebook and the server. Signed out: Facebook log-in, then the
	/// player's Facebook id and name, then the server log-in.
	/// </summary>
	public void LoginAndLogout ()
	{
		if (FB.IsLoggedIn) {
			StartCoroutine (Logout ());
		} else {
			StartCoroutine (Login ());
		}
	}

	IEnumerator Logout ()
	{
		string url = gameManager.serverBaseURL + "action=logout";
		WWWForm form = UserForm ();
		FB.LogOut ();
		bool wasLoggedIn = gameManager.isLogin;
		gameManager.isLogin = false;
		gameManager.serverUserID = 0;
		gameManager.serverAccessToken = null;
		gameManager.playerFBID = null;
		gameManager.playerFBName = null;
		if (wasLoggedIn) {
			WWW www = new WWW (url, form);
			yield return www;
			Answer (www);
		}
	}

	IEnumerator Login ()
	{
		if (!FB.IsInitialized) {
			bool initDone = false;
			FB.Init (() => initDone = true);
			while (!initDone) {
				yield return null;
			}
		}

		ILoginResult loginResult = null;
		FB.LogInWithReadPermissions (new List<string> () { "public_profile", "email", "user_friends" }, result => loginResult = result);
		while (loginResult == null) {
			yield return null;
		}

		if (loginResult.Cancelled || !string.IsNullOrEmpty (loginResult.Error) || !FB.IsLoggedIn) {
			Debug.Log ("Facebook login failed: " + loginResult.Error);
			HideTransBG (tournamentTransBG);
			yield break;
		}

		// On success the tournament popup goes on to the loading screen, so the overlay stays.
		yield return StartCoroutine (ServerLogin ());
		if (!gameManager.isLogin) {
			HideTransBG (tournamentTransBG);
		}
	}

	/// <summary>
	/// Reads the player's Facebook id and name, then logs in to the server with them and the
	/// device token; the server answers the user id and access token.
	/// </summary>
	IEnumerator ServerLogin ()
	{
		IGraphResult me = null;
		FB.API ("/me?fields=id,name", HttpMethod.GET, result => me = result);
		while (me == null) {
			yield return null;
		}
		if (!string.IsNullOrEmpty (me.Error) || me.ResultDictionary == null) {
			Debug.Log ("Facebook /me failed: " + me.Error);
			yield break;
		}
		gameManager.playerFBID = string.Format ("{0}", me.ResultDictionary ["id"]);
		gameManager.playerFBName = string.Format ("{0}", me.ResultDictionary ["name"]);

		WWWForm form = new WWWForm ();
		form.AddField ("app_key", gameManager.serverApplicationKey);
		form.AddField ("fb_id", gameManager.playerFBID);
		form.AddField ("name", gameManager.playerFBName);
		form.AddField ("device_token", gameManager.deviceToken ?? "");
		WWW www = new WWW (gameManager.serverBaseURL + "action=login", form);
		yield return www;

		IDictionary answer = Answer (www);
		if (answer != null) {
			gameManager.serverUserID = Convert.ToInt32 (answer ["user_id"]);
			gameManager.serverAccessToken = string.Format ("{0}", answer ["access_token"]);
			gameManager.isLogin = true;
		}
	}

	/// <summary>Logs in to the server first when Facebook is signed in but the server is not.</summary>
	IEnumerator EnsureServerLogin ()
	{
		if (!gameManager.isLogin && FB.IsLoggedIn) {
			yield return StartCoroutine (ServerLogin ());
		}
	}

	/// <summary>
	/// Asks for the current tournament: its id and the seconds left (end time = now + seconds).
	/// </summary>
	public void GetTournamentID ()
	{
		StartCoroutine (GetTournament ());
	}

	IEnumerator GetTournament ()
	{
		WWW www = new WWW (gameManager.serverBaseURL + "action=get_tournament&app_key=" + Uri.EscapeDataString (gameManager.serverApplicationKey));
		yield return www;

		IDictionary answer = Answer (www);
		if (answer == null) {
			yield break;
		}
		gameManager.serverTournamentID = Convert.ToInt32 (answer ["tournament_id"]);
		gameManager.tournamentRemainingSecond = Convert.ToDouble (answer ["remaining_seconds"]);
		gameManager.tournamentEndTime = DateTime.Now.AddSeconds (gameManager.tournamentRemainingSecond);

		// The main menu shows the best score of the tournament and counts its time down.
		MainMenuUIManager menu = MainMenuUIManager.Instance;
		if (menu != null && Application.loadedLevelName == "MainMenu") {
			int topScore = Convert.ToInt32 (answer ["top_score"]);
			if (topScore > 0 && menu.tournamentScoreText != null) {
				menu.tournamentScoreText.text = topScore.ToString ();
			}
			// After the last tournament ran out the countdown stopped on the over message; a new
			// one has the menu read its end time again (OnEnable) and show the score and timer.
			if (gameManager.tournamentRemainingSecond > 0 && menu.tournamentOverMessage.activeSelf) {
				isTimerRunning = false;
				menu.enabled = false;
				menu.enabled = true;
				menu.tournamentOverMessage.SetActive (false);
				menu.ScoreAndTimer.SetActive (true);
			}
			if (!isTimerRunning && menu.gameObject.activeInHierarchy && menu.tournamentText != null && menu.tournamentText.IsActive ()) {
				isTimerRunning = true;
				menu.StartCoroutine (menu.UpdateTimer ());
			}
		}
	}

	/// <summary>
	/// Sends the saved tournament score (the saved game's Score for its TournamentID). On success
	/// the saved game is marked IsSavedData and stored.
	/// </summary>
	public void SaveScoreToGameServer ()
	{
		StartCoroutine (SaveScore ());
	}

	IEnumerator SaveScore ()
	{
		yield return StartCoroutine (EnsureServerLogin ());
		if (!gameManager.isLogin) {
			yield break;
		}
		WWWForm form = UserForm ();
		form.AddField ("tournament_id", string.Format ("{0}", gameManager.savedGameDetail ["TournamentID"]));
		form.AddField ("score", string.Format ("{0}", gameManager.savedGameDetail ["Score"]));
		WWW www = new WWW (gameManager.serverBaseURL + "action=save_score", form);
		yield return www;

		if (Answer (www) != null) {
			gameManager.savedGameDetail ["IsSavedData"] = true;
			gameManager.isDataSaved = true;
			DatabaseManager.Instance.SaveData (DatabaseManager.Instance.savedDetailsKey, Json.Serialize (gameManager.savedGameDetail));
		}
	}

	/// <summary>Sends the current run's score (a checkpoint) for the current tournament.</summary>
	public void SaveIntermediateScoreToServer ()
	{
		int score = PlayerManager.Instance != null ? PlayerManager.Instance.score : Convert.ToInt32 (gameManager.savedGameDetail ["Score"]);
		StartCoroutine (SaveIntermediateScore (score));
	}

	IEnumerator SaveIntermediateScore (int score)
	{
		yield return StartCoroutine (EnsureServerLogin ());
		if (!gameManager.isLogin) {
			yield break;
		}
		WWWForm form = UserForm ();
		form.AddField ("tournament_id", gameManager.serverTournamentID);
		form.AddField ("score", score);
		WWW www = new WWW (gameManager.serverBaseURL + "action=save_intermediate_score", form);
		yield return www;
		Answer (www);
	}

	/// <summary>
	/// Fills the leaderboard with one row per entry of the current tournament and the my-rank
	/// popup with the player's own row, then hides the waiting overlay.
	/// </summary>
	public void GetLeaderBoard ()
	{
		StartCoroutine (LoadLeaderBoard ());
	}

	IEnumerator LoadLeaderBoard ()
	{
		yield return StartCoroutine (EnsureServerLogin ());
		isMyRankThere = false;
		IDictionary answer = null;
		if (gameManager.isLogin) {
			WWW www = new WWW (gameManager.serverBaseURL + "action=leaderboard&app_key=" + Uri.EscapeDataString (gameManager.serverApplicationKey)
				+ "&user_id=" + gameManager.serverUserID + "&access_token=" + Uri.EscapeDataString (gameManager.serverAccessToken)
				+ "&tournament_id=" + gameManager.serverTournamentID);
			yield return www;
			answer = Answer (www);
		}

		Transform content = LeaderBoardContent ();
		if (answer != null && content != null) {
			// Rows of an earlier answer go first, so a second call does not show them twice.
			foreach (Transform oldRow in content) {
				Destroy (oldRow.gameObject);
			}
			IList rows = answer ["leaderboard"] as IList;
			if (rows != null && leaderBoardPrefab != null) {
				foreach (object row in rows) {
					GameObject rowObject = (GameObject)Instantiate (leaderBoardPrefab);
					rowObject.transform.parent = content;
					rowObject.transform.localScale = Vector3.one;
					rowObject.SetActive (true);
					FillRow (rowObject.GetComponent<LeadboardPrefabController> (), row as IDictionary);
				}
			}
		}

		IDictionary myRank = answer != null ? answer ["my_rank"] as IDictionary : null;
		isMyRankThere = myRank != null;
		LeadboardPrefabController myRow = myRankCanvas != null ? myRankCanvas.GetComponentInChildren<LeadboardPrefabController> (true) : null;
		if (myRow != null) {
			myRow.gameObject.SetActive (isMyRankThere);
			FillRow (myRow, myRank);
		}
		HideTransBG (leaderBoardTransBG);
	}

	void FillRow (LeadboardPrefabController row, IDictionary entry)
	{
		if (row == null || entry == null) {
			return;
		}
		row.rankNumber = Convert.ToInt32 (entry ["rank"]);
		if (row.rankText != null)
			row.rankText.text = row.rankNumber.ToString ();
		if (row.nameText != null)
			row.nameText.text = string.Format ("{0}", entry ["name"]);
		if (row.scoreText != null)
			row.scoreText.text = string.Format ("{0}", entry ["score"]);
	}

	/// <summary>
	/// The rows go where LeaderBoardUIManager clears them: its leaderboardContent, found under the
	/// leaderboard canvas. Without one, the canvas itself holds them.
	/// </summary>
	Transform LeaderBoardContent ()
	{
		if (leaderBoardCanvas == null) {
			return null;
		}
		LeaderBoardUIManager screen = leaderBoardCanvas.GetComponentInChildren<LeaderBoardUIManager> (true);
		if (screen != null && screen.leaderboardContent != null) {
			return screen.leaderboardContent.transform;
		}
		return leaderBoardCanvas.transform;
	}

	static void HideTransBG (GameObject transBG)
	{
		if (transBG != null) {
			transBG.SetActive (false);
		}
	}

	/// <summary>A form with the application key and the server log-in.</summary>
	WWWForm UserForm ()
	{
		WWWForm form = new WWWForm ();
		form.AddField ("app_key", gameManager.serverApplicationKey);
		form.AddField ("user_id", gameManager.serverUserID);
		form.AddField ("access_token", gameManager.serverAccessToken ?? "");
		return form;
	}

	/// <summary>The server's JSON answer when it reports success; null (and a log line) otherwise.</summary>
	static IDictionary Answer (WWW www)
	{
		if (www.error != null) {
			Debug.Log ("Server request failed: " + www.error + " " + www.text);
			return null;
		}
		IDictionary answer = Json.Deserialize (www.text) as IDictionary;
		if (answer == null || string.Format ("{0}", answer ["status"]) != "success") {
			Debug.Log ("Server answered: " + www.text);
			return null;
		}
		return answer;
	}
}
