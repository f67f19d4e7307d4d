/*
 * Shows the end-of-level results panel when it becomes enabled. It reads score, coins and shot
 * counts from PlayerManager, adds the earned coins to the player dictionary held by Singleton, and
 * saves that dictionary as JSON through DatabaseManager. In mode 1 it also raises the stored high
 * score for the current scene. The button handlers play the buttons' reverse animation, wait 0.6
 * seconds of real time, then reload the scene, load a checkpoint, go to MainMenu or advance a
 * level. Most branches depend on MainMenuUIManager.testFromWhichScreen being 1 or 2 and on the
 * loaded scene name; Facebook share and login first fetch a web page to test connectivity.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using MiniJSON;

public class PlayerWinUIManager :  MonoBehaviour {
	
	public  Text accuracyText;				// player accuracy
	public  Text coinsText;					// collected coins
	public  Text scoreText;					// Score Text
	public  Text yourBestText;				// your best score text
	
	private float accuracy;
	private float accuracyValue;
	/// <summary>
	/// Hits and shots are held as floats so the division at the accuracy step is not integer
	/// division, where 7 / 9 would give 0.
	/// </summary>
	private float numOfRightHits;
	private float totalNumOfShots;
	private int playerCurrentCoinCount;
	private Singleton gameManager = Singleton.GetInstance ();    // Getting the singleton  instance
	
	
	public GameObject highScoreDetails;                  // Container for high score
	public GameObject [] buttons;						// player buttons
	public GameObject scorePanel;						// Container for score
	public GameObject retryButtonAnimate;				// Retry button
	public GameObject nextButtonAnimate;                 // Next button
	public GameObject homeButtonAnimate;				// Home button
	public GameObject transparentBG;					// transparent Background
	public GameObject FsharePopUp;						// facebook not Connected pop up
	public GameObject nextPopup;                         // pup for next level detail
	public GameObject message;							// Message to the player for availing next level
	public GameObject titleText;						// Title Text
	public GameObject titleWinText;                      // win text for del thief
	public GameObject gamerText;						// gamer text to be displayed if the player wants to play az level
	public GameObject connectionPopUp;					// No internet pop up
	public GameObject loginPopUp;						// Login the player to facebook
	
	// Use this for initialization
	void OnEnable () { 
		// The best-score box is shown only when the scene's from-flag matches its scene name; it
		// displays the larger of the stored and current score, e.g. stored "120" with score 95
		// shows 120, and score 150 shows 150. The stored value must parse as an integer or
		// int.Parse throws.
		if(MainMenuUIManager.Instance.fromLALevel == 1 && Application.loadedLevelName == "LAGamePlay") {
			highScoreDetails.SetActive(true);
			string highScore = (string)Singleton.Instance.playerDetailsDict["LAHighScore"];
			if(int.Parse(highScore) > PlayerManager.Instance.score) {
				yourBestText.text = highScore;
			}
			else {
				yourBestText.text = PlayerManager.Instance.score.ToString();
			}
		}
		else if(MainMenuUIManager.Instance.fromGCLevel == 2 && Application.loadedLevelName == "GCGamePlay") {
			highScoreDetails.SetActive(true);
			string highScore = (string)Singleton.Instance.playerDetailsDict["GCHighScore"];
			if(int.Parse(highScore) > PlayerManager.Instance.score) {
				yourBestText.text = highScore;
			}
			else {
				yourBestText.text = PlayerManager.Instance.score.ToString();
			}
		}
		else if(MainMenuUIManager.Instance.fromAZLevel == 3 && Application.loadedLevelName == "AZGamePlay") {
			highScoreDetails.SetActive(true);
			yourBestText.text = (string)Singleton.Instance.playerDetailsDict["AZHighScore"];
			string highScore = (string)Singleton.Instance.playerDetailsDict["AZHighScore"];
			if(int.Parse(highScore) > PlayerManager.Instance.score) {
				yourBestText.text = highScore;
			}
			else {
				yourBestText.text = PlayerManager.Instance.score.ToString();
			}
		}
		
		else {
			highScoreDetails.SetActive(false);
		}
		
		// Coins are stored as a string in the dictionary, so they are parsed here and written back
		// with ToString below.
		playerCurrentCoinCount = int.Parse((string)Singleton.Instance.playerDetailsDict["Coins"]);
		
		scoreText.text = PlayerManager.Instance.score.ToString();
		coinsText.text = PlayerManager.Instance.coinCount.ToString();
		numOfRightHits = PlayerManager.Instance.noOfRightHits;
		totalNumOfShots = PlayerManager.Instance.totalNoOfShots; 
		// Zero hits with zero shots would otherwise give 0/0, which is NaN.
		if(numOfRightHits == 0 && totalNumOfShots == 0 ) {
			accuracyText.text = "0%";
		}
		else {
			accuracy = (numOfRightHits / totalNumOfShots) * 100;
			// Rounds to two decimals: 7 hits of 9 shots gives 77.777…, times 100 is 7777.7,
			// rounded to 7778, divided by 100 gives "77.78%".
			accuracyValue = Mathf.Round(accuracy * 100.0f) / 100.0f;
			accuracyText.text =accuracyValue.ToString() + "%";
		}
		
		
		// Both modes add the level's coins; mode 2 also marks the win and saves game details. For
		// any other value the coin count is written back unchanged.
		if(MainMenuUIManager.Instance.testFromWhichScreen == 1) {
			playerCurrentCoinCount = playerCurrentCoinCount + PlayerManager.Instance.coinCount;
		}
		else if(MainMenuUIManager.Instance.testFromWhichScreen == 2) {
			playerCurrentCoinCount = playerCurrentCoinCount + PlayerManager.Instance.coinCount;
			PlayerManager.Instance.isWin = true;
			PlayerManager.Instance.SaveGameDetails();
		}
		
		// This save happens before UpdatingScoreInDict, which serializes the same dictionary
		// again, so a high-score save also carries the new coin total.
		gameManager.playerDetailsDict["Coins"] = playerCurrentCoinCount.ToString();
		string playerDetails  = Json.Serialize (gameManager.playerDetailsDict);
		DatabaseManager.Instance.SaveData (DatabaseManager.Instance.playerDetailsKey, playerDetails);
		
		GameplayUIManager.Instance.gameObject.SetActive (false);
		EnableButtons();
		
		if(MainMenuUIManager.Instance.testFromWhichScreen == 1) {
			nextButtonAnimate.SetActive(true);
		}
		if(MainMenuUIManager.Instance.testFromWhichScreen == 1 && Application.loadedLevelName=="AZGamePlay") {	
			gamerText.SetActive(false);
		}
		
		// In mode 2 on the AZ scene, once the thief number passes thiefLimit the win title
		// replaces the normal title and Next is hidden.
		if(PlayerManager.thiefNumberfromPlist > PlayerManager.Instance.thiefLimit && MainMenuUIManager.Instance.testFromWhichScreen == 2 &&  Application.loadedLevelName == "AZGamePlay") {
			titleText.SetActive(false);
			titleWinText.SetActive(true);
			nextButtonAnimate.SetActive(false);
		}
		
		if(MainMenuUIManager.Instance.testFromWhichScreen == 1) {
			switch(Application.loadedLevelName) {
				case "LAGamePlay" : {
					UpdatingScoreInDict("LAHighScore");
					break;
				}
				case "GCGamePlay" : {
					UpdatingScoreInDict("GCHighScore");
					break;
				}	
				case "AZGamePlay" : {
					UpdatingScoreInDict("AZHighScore");
					break;
				}	
			}
			
		}
		
		// In mode 2, when lastThief is 1, the gameplay UI's Next buttons and normal Home button
		// are hidden and only the tour Home button is shown.
		if(MainMenuUIManager.Instance.testFromWhichScreen == 2 && GameplayUIManager.Instance.lastThief == 1) {
			
			GameplayUIManager.Instance.nextButton.SetActive(false);
			GameplayUIManager.Instance.nextButtonForTour.SetActive(false);
			GameplayUIManager.Instance.homeButton.SetActive(false);
			GameplayUIManager.Instance.homeButtonForTour.SetActive(true);
			
		}
	}
	
	/// Updating highscore in dictionary
	private void  UpdatingScoreInDict(string highscore) {
		string highscoreString = (string)Singleton.Instance.playerDetailsDict[highscore];
			if(PlayerManager.Instance.score > int.Parse(highscoreString)) {
			highscoreString = PlayerManager.Instance.score.ToString ();
			Singleton.Instance.playerDetailsDict[highscore] = highscoreString;
			string playerDetails  = Json.Serialize (Singleton.Instance.playerDetailsDict);
			DatabaseManager.Instance.SaveData (DatabaseManager.Instance.playerDetailsKey, playerDetails);
			PlayerPrefs.Save();
			// Replaces the shared dictionary with a fresh parse of the JSON that was just saved.
			Singleton.Instance.playerDetailsDict = Json.Deserialize(playerDetails) as IDictionary;	
		}
	}
	
	
	// Enabling buttons
	public void EnableButtons() {
		
		// When the tournament is complete only the Home button is turned on. Otherwise every entry
		// named "RetryButton" is hidden and all other buttons are shown.
		if(GameplayUIManager.Instance.isTournamentComplete == true) {
			homeButtonAnimate.SetActive(true);
		}
		else {
			for(int i = 0 ;  i < buttons.Length ; i++) {
				if(buttons[i].gameObject.name == "RetryButton") {
					buttons[i].SetActive(false);
				}
				else {
					buttons[i].SetActive(true);
				}
			}
		}
		
	}
	
	
	// Retry game button
	public void RetryGame() {
		StartCoroutine ("DoAnimationsForButtonsInReverse");
	}
	
	
	/// <summary>
	/// Sets the restart flag before the reverse animation, then reloads the current scene in mode 1
	/// or loads the checkpoint in mode 2.
	/// </summary>
	IEnumerator DoAnimationsForButtonsInReverse() {
		Singleton.Instance.isRestartButtonClicked = true;
		retryButtonAnimate.transform.GetComponent<Animator>().Play("Anim_Win_Screen_Buttons_Rev");
		nextButtonAnimate.transform.GetComponent<Animator>().Play("Anim_Win_Screen_Buttons_Rev");
		homeButtonAnimate.transform.GetComponent<Animator>().Play("Anim_Win_Screen_Buttons_Rev");
		
		// Uses real time instead of scaled time, so the wait still ends while Time.timeScale is
		// zero; the scale is reset to 1 before loading.
		float pauseEndTime = Time.realtimeSinceStartup + 0.6f;
		while (Time.realtimeSinceStartup < pauseEndTime) { yield return 0; }
		
		if(MainMenuUIManager.Instance.testFromWhichScreen == 1) {
			// Load current level
			PlayerManager.Instance.Pause (false);
			Time.timeScale = 1.0f;
			string nameOfLevel = Application.loadedLevelName;
			Application.LoadLevel (nameOfLevel);
		}
		
		else if(MainMenuUIManager.Instance.testFromWhichScreen == 2) {
			LoadCheckpoint();
		}
		
	}
	/// <summary>
	/// Loads the checkpoint
	/// calls menu UI manager and calls function 
	/// </summary>
	public void LoadCheckpoint() {
		MainMenuUIManager.Instance.LoadCheckPointClicked();
	}
	/// <summary>
	/// Facebook share button
	/// </summary>
	/// 
	public void FacebookShare() {
		transparentBG.SetActive(true);
		StartCoroutine(ConnectionCheckNShare());
	}
	/// <summary>
	/// Checking net connections and sharing 
	/// </summary>
	/// <returns>The net checker.</returns>
	IEnumerator ConnectionCheckNShare() {
		WWW googleURLCheck = new WWW("http://www.google.com");
		yield return googleURLCheck;
		
		if(googleURLCheck.error ==null){
			if(FB.IsLoggedIn) {	
				int score = PlayerManager.Instance.score;
				string message = "I scored "+score +" in Ronnie Cop. Can you surpass this ?"; 
				FB.Feed( "", "https://www.facebook.com/ronniecop", "Checkout my triumph in Ronnie Cop", message, "", "","","", "", "" , null, null);
				transparentBG.SetActive(false);
			}
			else {
				// The transparent background stays active behind this popup until
				// FsharePopupOKButton hides both.
				FsharePopUp.SetActive(true);
			}
		}
		else {
			FsharePopUp.SetActive(true);
		}
	}
	
	
	/// <summary>
	/// facebook popup ok button for share when the user not logged in 
	/// </summary>
	public void FsharePopupOKButton() {
		transparentBG.SetActive(false);
		FsharePopUp.SetActive(false);
	}
	
	
	/// <summary>
	/// Facebook login pop up yes 
	/// </summary>
	public void FacebookLoginYesPopUp() {
		// The background is hidden at once, while the coroutine waits for the connectivity probe
		// before calling LoginAndLogout or showing the no-connection popup.
		StartCoroutine("NetCheckAndLogin");
		transparentBG.SetActive(false);
	}
	/// <summary>
	/// Facebook login popup no 
	/// </summary>
	public void FacebookLoginNoPopUp() {
		loginPopUp.SetActive(false);
	}
	/// <summary>
	/// Internet connection popup
	/// </summary>
	public void InterNetConnectionOkButton() {
		connectionPopUp.SetActive(false);
	}
	/// <summary>
	/// 
	/// Checking internet connection and logging user
	/// </summary>
	/// <returns>The net check and login.</returns>
	IEnumerator NetCheckAndLogin() {
		
		WWW googleURLCheck = new WWW("http://www.google.com");
		Debug.Log(googleURLCheck.text);
		yield return googleURLCheck;
		if(googleURLCheck.error ==null){
			OnlineManager.Instance.LoginAndLogout();
		}
		else {
			connectionPopUp.SetActive(true);
		}
	}
	
	
	/// <summary>
	///  Menu screen loading 
	/// </summary>
	public void MainMenuScreen() {
		StartCoroutine ("AnimateMainMenuScreen");
	}
	IEnumerator AnimateMainMenuScreen() {
		
		retryButtonAnimate.transform.GetComponent<Animator>().Play("Anim_Win_Screen_Buttons_Rev");
		nextButtonAnimate.transform.GetComponent<Animator>().Play("Anim_Win_Screen_Buttons_Rev");
		homeButtonAnimate.transform.GetComponent<Animator>().Play("Anim_Win_Screen_Buttons_Rev");
		

		// Same tour-button swap as at the end of OnEnable, with the tour Home button also playing
		// the reverse animation.
		if(MainMenuUIManager.Instance.testFromWhichScreen == 2 && GameplayUIManager.Instance.lastThief == 1) {
			GameplayUIManager.Instance.homeButton.SetActive(false);
			GameplayUIManager.Instance.homeButtonForTour.SetActive(true);
			GameplayUIManager.Instance.homeButtonForTour.transform.GetComponent<Animator>().Play("Anim_Win_Screen_Buttons_Rev");
			GameplayUIManager.Instance.nextButton.SetActive(false);
			GameplayUIManager.Instance.nextButtonForTour.SetActive(false);
		}
		
	
		
		float pauseEndTime = Time.realtimeSinceStartup + 0.6f;
		while (Time.realtimeSinceStartup < pauseEndTime) { yield return 0; }
		
		PlayerManager.Instance.Pause (false);
		Time.timeScale = 1.0f;
		Application.LoadLevel("MainMenu");
		
	}
	/// <summary>
	/// To load next level
	/// </summary>
	public void NextLevel() {
		// Mode 2 animates and advances directly. Otherwise the next-level popup and gamer text are
		// shown instead of the score panel; gamerText may have been hidden for the AZ scene in
		// OnEnable.
		if(MainMenuUIManager.Instance.testFromWhichScreen == 2) {
			StartCoroutine( "AnimateNextLevel");
		}
		else {
			
			nextPopup.SetActive(true);
			gamerText.SetActive(true);
			scorePanel.SetActive(false);
			nextButtonAnimate.SetActive(false);
			
		}
	}
	// Next level screen animations
	IEnumerator AnimateNextLevel() {

		retryButtonAnimate.transform.GetComponent<Animator>().Play("Anim_Win_Screen_Buttons_Rev");
		nextButtonAnimate.transform.GetComponent<Animator>().Play("Anim_Win_Screen_Buttons_Rev");
		homeButtonAnimate.transform.GetComponent<Animator>().Play("Anim_Win_Screen_Buttons_Rev");
		
		if(MainMenuUIManager.Instance.testFromWhichScreen == 2) {
			GameplayUIManager.Instance.nextButton.SetActive(false);
			GameplayUIManager.Instance.nextButtonForTour.SetActive(true);
			GameplayUIManager.Instance.nextButtonForTour.transform.GetComponent<Animator>().Play("Anim_Win_Screen_Buttons_Rev");
		}
		
		float pauseEndTime = Time.realtimeSinceStartup + 0.6f;
		while (Time.realtimeSinceStartup < pauseEndTime) { yield return 0; }
		
		string sceneName = Application.loadedLevelName;
		// Finishing LA sets the GC unlock flag and finishing GC sets the AZ flag, both as bools.
		// Any other scene only saves and resets the time scale.
		if(sceneName == "LAGamePlay") {
			MainMenuUIManager.Instance.LoadCheckPointClicked();
			Singleton.Instance.playerDetailsDict["isGCunlocked"] = true;
		}
		else if(sceneName == "GCGamePlay") {
			MainMenuUIManager.Instance.LoadCheckPointClicked();
			Singleton.Instance.playerDetailsDict["isAZunlocked"] = true;
		}
		
		// The unlock flag exists only in memory until this save writes the dictionary under
		// playerDetailsKey.
		string playerDetails  = Json.Serialize (Singleton.Instance.playerDetailsDict);
		DatabaseManager.Instance.SaveData (DatabaseManager.Instance.playerDetailsKey, playerDetails);
		Time.timeScale = 1.0f;
		
	}
}
