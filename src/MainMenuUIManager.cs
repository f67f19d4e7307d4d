/*
 * Runs the home screen and holds the static Instance and cross-screen flags that the other UI
 * managers read. On wake it checks internet access at once and every 10 seconds while active. Each
 * check shows either the tournament score and timer or a no-internet message, and retries a
 * pending score upload. OnEnable plays reverse home-screen animations, hides sub-screens, and
 * computes the remaining tournament time that UpdateTimer and InternetTest branch on.
 * LoadCheckPointClicked is the shared reload path, also used by the pause screen.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using Facebook.Unity;
using System;
using System.Collections.Generic;

public class MainMenuUIManager : MonoBehaviour {

	public static MainMenuUIManager Instance;

	public GameObject storeScreenPopUp, tournamentPopUp;

	public GameObject levelSelection,settings,leaderboardScreen,loadingScreen,storeScreen,infoScreen;

	public Text tournamentText;
	public GameObject ScoreAndTimer, showNoInternetMessage,tournamentOverMessage;
	private DateTime startDate;
	private DateTime diffTime;
	public Text tournamentScoreText, yourScoreText;
	private string countDown = string.Empty;
	private Singleton gameManager = Singleton.GetInstance();
	public Text tournamentOverMsg;
	private TimeSpan remainingTimeSpan;
	private TimeSpan timeSpan;
	private double totalTournamentTime;

	[HideInInspector]
	public int fromWhichScreen;
	[HideInInspector]
	public int testFromWhichScreen;
	[HideInInspector]
	public int fromLALevel;
	[HideInInspector]
	public int fromGCLevel;
	[HideInInspector]
	public int fromAZLevel;
	[HideInInspector]
	public int coinsSection;
	[HideInInspector]
	public bool ShouldCountDown;

	public GameObject playButtons, arrowButtons,characterRonnie_Cop, characterBuyButtons, lNTButtons, fbSharePanelAnim, tournamentBackButton,tournamentPanel,aviodTouchImage,addCoinButton;
	public bool isInternet;



	void Awake(){
		Instance = this;
		StartCoroutine("CheckInternetConnection");
		// First tick after 1 second, then every 10. CheckInterNet skips the check when the object
		// is inactive, but the repeating invoke itself keeps running.
		InvokeRepeating("CheckInterNet", 1f, 10f);
	}

	void CheckInterNet(){
		if(gameObject.activeSelf){
			StartCoroutine("CheckInternetConnection");
		}
	}

	void OnEnable(){
		addCoinButton.SetActive(true);
		fbSharePanelAnim.SetActive (true);
		playButtons.transform.GetComponent<Animator> ().Play ("Anim_HomeScreen_Buttons_rev");
		arrowButtons.transform.GetComponent<Animator> ().Play ("Anim_HomeScreen_Arrow_Buttons_Rev");
		characterRonnie_Cop.transform.GetComponent<Animator> ().Play ("Anim_HomeScreen_CharacterImage_Rev");
		lNTButtons.transform.GetComponent<Animator> ().Play ("Anim_L&S_Buttons_Rev");
		fbSharePanelAnim.transform.GetComponent<Animator> ().Play ("Anim_fbSharePanel_Rev");

		TournamentPopUpUIManager.isTournamentStarted = (bool)gameManager.playerDetailsDict ["TournamentStarted"];
		// Parses the stored score string. A score of zero leaves yourScoreText as it was.
		if (int.Parse ((string)gameManager.playerDetailsDict ["YourTournamentScore"]) != 0) {
			yourScoreText.text = (string)gameManager.playerDetailsDict ["YourTournamentScore"];
		}
		levelSelection.SetActive(false);
		settings.SetActive(false);
		leaderboardScreen.SetActive(false);
		loadingScreen.SetActive(false);
		storeScreen.SetActive(false);
		// Zero or negative once tournamentEndTime has passed.
		remainingTimeSpan = gameManager.tournamentEndTime -(System.DateTime.Now);


		OnlineManager.Instance.GetTournamentID ();

	}

	IEnumerator AnimateTournamentComponentsDelay(){
		yield return new WaitForSeconds (0.41f);

		tournamentPopUp.SetActive (false);

	}


	void Start () {
		gameManager.currentDeviceLanguageDict = gameManager.localizationMainDict["English"] as IDictionary;
		}
		
		
	/// <summary>
	/// WaitForSeconds(0) yields one frame, so while the text is active in the MainMenu scene this
	/// restarts itself each frame. The sign test uses the value from before the refresh. Example: 1
	/// day, 2 h, 3 min and 4 s left formats as 1Day,02:03:04.
	/// </summary>
	public IEnumerator UpdateTimer(){
		yield return new WaitForSeconds (0);
		if (remainingTimeSpan.TotalSeconds > 0) {
			remainingTimeSpan = gameManager.tournamentEndTime - (System.DateTime.Now);
			if (Application.loadedLevelName == "MainMenu") {

				if (tournamentText.IsActive () && tournamentText != null) {
					StartCoroutine (UpdateTimer ());
				}
				countDown = string.Format ("{0}Day,{1:00}:{2:00}:{3:00}", remainingTimeSpan.Days, remainingTimeSpan.Hours, remainingTimeSpan.Minutes, remainingTimeSpan.Seconds);
				tournamentText.text = countDown;
			}
		} else {
			ScoreAndTimer.SetActive (false);
			tournamentOverMessage.SetActive (true);
			tournamentOverMsg.text = " TOURNAMENT\nIS OVER ";
		}
	}

	public IEnumerator CheckInternetConnection(){
		// Online means a request to a fixed web address completed without an error.
		WWW googleURLCheck = new WWW("http://www.google.com");
		yield return googleURLCheck;
		if (googleURLCheck.error == null) {
			ScoreAndTimer.SetActive(true);
			showNoInternetMessage.SetActive(false);
			OnlineManager.Instance.GetTournamentID ();
			isInternet = true;
			InternetTest();
			// Try to resave the data in the server in case the network was not available during game over...
			int oldTournamentID = int.Parse(string.Format("{0}",gameManager.savedGameDetail["TournamentID"]));
			bool wasDataSaved = bool.Parse(string.Format("{0}",gameManager.savedGameDetail["IsSavedData"]));

			// Re-uploads only when the saved score belongs to the tournament the server currently
			// reports, is not marked as saved, and the player is logged in to Facebook.
			if(gameManager.serverTournamentID == oldTournamentID && !wasDataSaved && FB.IsLoggedIn){
				print("trying to UPLOAD DATA>>>>>>>>>>>>");
				OnlineManager.Instance.SaveScoreToGameServer();
			}
		} else {
			isInternet = false;
			InternetTest();
			ScoreAndTimer.SetActive(false);
		}
		yield return null;
	}
	/// <summary>
	/// Online with time left shows the score and timer. Online with time expired shows the over
	/// message. Offline shows only the no-internet message; the caller hides the timer.
	/// </summary>
	void InternetTest(){

		if (isInternet) {
			if (remainingTimeSpan.TotalSeconds > 0) {
				ScoreAndTimer.SetActive (true);
				tournamentOverMessage.SetActive (false);
			} else {
				tournamentOverMessage.SetActive (true);
				ScoreAndTimer.SetActive (false);
				tournamentOverMsg.text = " TOURNAMENT\nIS OVER ";
			}
		} else if (!isInternet) {
			showNoInternetMessage.SetActive(true);;
		}
	}
	void TimeTest(){
		float t = (60*60*24);
		t -= Time.deltaTime;
		int hours = Mathf.FloorToInt(t/3600);
		t %=  3600;
		int minutes = Mathf.FloorToInt(t/60);
		t %=  60;
		int seconds = Mathf.FloorToInt(t/1);
		t %= 1.0f;
	}

	/// <summary>
	/// Plays the forward exit clips and blocks touches with aviodTouchImage. After 0.2 seconds it
	/// shows the tournament pop-up and unblocks touches.
	/// </summary>
	public void PlayButtonClicked(){
		playButtons.transform.GetComponent<Animator> ().Play ("Anim_HomeScreen_Buttons");
		arrowButtons.transform.GetComponent<Animator> ().Play ("Anim_HomeScreen_Arrow_Buttons");
		characterRonnie_Cop.transform.GetComponent<Animator> ().Play ("Anim_HomeScreen_CharacterImage");
		lNTButtons.transform.GetComponent<Animator> ().Play ("Anim_L&S_Buttons");
		fbSharePanelAnim.transform.GetComponent<Animator> ().Play ("Anim_fbSharePanel");
		aviodTouchImage.SetActive (true);
		StartCoroutine ("DoAnimateForTournamentScreen");

	
	}

	IEnumerator DoAnimateForTournamentScreen(){
		yield return new WaitForSeconds(0.2f);
		tournamentPopUp.SetActive (true);
		aviodTouchImage.SetActive (false);
	}

	public void StoreButtonClicked(){
		storeScreen.SetActive(true);
		// Opens the store on the upgrade tab, not the coins tab.
		StoreUIManager.Instance.upgradeContent.SetActive(true);
		StoreUIManager.Instance.coinsContent.SetActive(false);
	}
	public void InfoButtonClicked(){

		infoScreen.SetActive (true);
	}

	
	public void LeaderBoardsButtonClicked(){
		leaderboardScreen.SetActive (true);
	}
	
	public void SettingsButtonClicked(){
		settings.SetActive (true);
	}

	public void StoreScreenPopUp(){
		storeScreenPopUp.SetActive(true);
	}

	public void LoadCheckPointClicked(){
		print ("<<<<<<<< LOADING CHECKPOINT >>>>>>>>");
		string levelName;
		// A saved level equal to the literal text "null" falls back to LAGamePlay.
		if ((string)gameManager.savedGameDetail["CurrentLevel"] == "null") {
			levelName = "LAGamePlay";
		} else {
			levelName = (string)gameManager.savedGameDetail["CurrentLevel"];
		}
		
		// Resets time scale because the pause screen also calls this. Application.LoadLevel
		// completes on the next frame, so setting shouldRestoreGame after the call still happens
		// before the new scene runs.
		Time.timeScale = 1;
		Application.LoadLevel (levelName);
		gameManager.shouldRestoreGame = true;
	}
	
}
