/*
 * Runs the level-failed screen. When it is enabled, it freezes game time and adds the run's coins
 * to the shared player details, then saves them. It also fills in the score, coins and accuracy,
 * records a new high score when testFromWhichScreen is 1, and plays the screen's entry animations.
 * The public handlers then retry, go to the main menu, share, or offer paid revive and
 * save-checkpoint actions. Both paid actions check the coin total worked out in OnEnable and show
 * a low-coins popup when it falls short. Otherwise they deduct the cost from the stored total and
 * save it through UpdateCoinsInDict.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class PlayerLoseUIManager : MonoBehaviour
{
	/// <summary>
	/// Shared store whose thiefDetailsDict and playerDetailsDict hold string values that this class
	/// converts with int.Parse. Other methods read playerDetailsDict through Singleton.Instance
	/// instead.
	/// </summary>
	Singleton gameManager = Singleton.GetInstance();
	public Text accuracyText;
	public Text coinsText;
	public Text scoreText;
	public Text yourBestText;
	public Text reviewNPlayCoinsText;
	public Text saveCheckPointCoinsText;


	public Text playerCoinsText;
	private int highscoreOfLA;
	private int highscoreOfGC;
	/// <summary>
	/// Revive price, parsed in OnEnable from the ReviveCost entry of the current thief.
	/// </summary>
	private int reviveNPlayCoins;
	/// <summary>
	/// Checkpoint price, parsed in OnEnable from the CheckpointCost entry of the thief numbered one
	/// below the current one. OnEnable leaves it untouched when the current thief is number 1.
	/// </summary>
	private int saveCheckPointCoins;
	/// <summary>
	/// Hit percentage before rounding; accuracyValue holds the same figure rounded to two decimals.
	/// </summary>
	private float accuracy;
	private float accuracyValue;
	/// <summary>
	/// Kept as floats so the hit ratio divides without integer truncation, e.g. 3/4 gives 0.75
	/// rather than 0.
	/// </summary>
	private float numOfRightHits;
	private float totalNumOfShots;

	//R n P pop up elements
	public GameObject saveCheckpointPopUp;
	public GameObject saveCheckPointButton;
	public GameObject reviewNPlayPopUp;
	public GameObject coinsLowPopUp;
	public GameObject highScoreDetails;
	/// <summary>
	/// Read only when testFromWhichScreen is 2, to pick which revive and checkpoint buttons animate
	/// in. It is cleared once a checkpoint is bought.
	/// </summary>
	public bool showSavePointButton;

	/// <summary>
	/// Coin total shown on this screen. After OnEnable it is the stored coins plus the run's coins,
	/// and each purchase re-reads the stored value before deducting from it.
	/// </summary>
	int playerCurrentCoinCount;	 

	public GameObject rNVButtonDisable;
	public GameObject rNVButtonEnable ;

	public GameObject panel;
	public GameObject retryButton;
	public GameObject homeButton;
	public GameObject background;
	public GameObject transBG;
	public GameObject FsharePopUp;

	public GameObject reviewNPlayPopUpBg;
	public GameObject reviewNPlayPopUpContent;

	public GameObject saveCheckpointPopUpBg;
	public GameObject saveCheckpointPopUpContent;

	public GameObject coinsLowPopUpBg;
	public GameObject coinsLowPopUpContent;

	public GameObject thiefLeftImage;

	public GameObject connectionPopUp;
	public GameObject loginPopUp; 

	void OnEnable()
	{
		// Freezes scaled time so gameplay stops behind the screen. The coroutines below therefore
		// time their delays with realtimeSinceStartup, and the retry and main-menu paths set the
		// scale back to 1 before loading a scene.
		Time.timeScale = 0;
		// thiefDetailsDict is keyed by the thief number as a string, e.g. thief 3 uses the key
		// "3".
		var currentThief = (IDictionary)gameManager.thiefDetailsDict[PlayerManager.thiefNumberfromPlist.ToString()];		

		reviveNPlayCoins = int.Parse((string)currentThief["ReviveCost"]);
		playerCurrentCoinCount = int.Parse((string)Singleton.Instance.playerDetailsDict["Coins"]);
		thiefLeftImage.SetActive(false);
		if(PlayerManager.thiefNumberfromPlist != 1)
		{
			var previousThief = (IDictionary)gameManager.thiefDetailsDict[(PlayerManager.thiefNumberfromPlist - 1).ToString()];
			saveCheckPointCoins = int.Parse((string)previousThief["CheckpointCost"]);
		}

		// With testFromWhichScreen 1, the checkpoint button stays hidden and only the disabled
		// revive button shows. With 2, showSavePointButton chooses between the two active buttons
		// and the disabled revive button, and the Animators of the hidden ones are turned off.
		if(MainMenuUIManager.Instance.testFromWhichScreen == 1)
		{
			// Adds the run's coins to the stored total, which is written back further down, so the
			// run's coins are banked every time this screen is enabled.
			playerCurrentCoinCount += PlayerManager.Instance.coinCount;
			saveCheckPointButton.SetActive(false);

			rNVButtonEnable.SetActive(false);
			rNVButtonDisable.SetActive(true); 
		}

		else if(MainMenuUIManager.Instance.testFromWhichScreen == 2)
		{
			playerCurrentCoinCount += PlayerManager.Instance.coinCount;

			if(showSavePointButton == true)
			{
				saveCheckPointButton.transform.GetComponent<Animator>().Play("Anim_Level_Failed_RevNPlay_Buttons");
				saveCheckPointButton.SetActive(true);		

				rNVButtonEnable.transform.GetComponent<Animator>().Play("Anim_Level_Failed_RevNPlay_Buttons");
				rNVButtonEnable.SetActive(true);
				rNVButtonDisable.SetActive(false);
				rNVButtonDisable.transform.GetComponent<Animator>().enabled = false;	
			}
			else
			{
				saveCheckPointButton.SetActive(false);
				saveCheckPointButton.transform.GetComponent<Animator>().enabled = false;
				
				rNVButtonEnable.SetActive(false);
				rNVButtonDisable.transform.GetComponent<Animator>().Play("Anim_Level_Failed_RevNPlay_Buttons");
				rNVButtonDisable.SetActive(true);
				rNVButtonEnable.transform.GetComponent<Animator>().enabled = false;					
			}				
		}					
		scoreText.text = PlayerManager.Instance.score.ToString();
		coinsText.text = PlayerManager.Instance.coinCount.ToString();
		numOfRightHits = PlayerManager.Instance.noOfRightHits;
		totalNumOfShots = PlayerManager.Instance.totalNoOfShots;

		// Covers a run with no hits and no shots. Otherwise, 7 hits from 9 shots give 77.777...,
		// which times 100 rounds to 7778 and divided by 100 shows "77.78%".
		if(numOfRightHits == 0 && totalNumOfShots == 0)
		{
			accuracyText.text = "0%";
		}
		else
		{
			accuracy = (numOfRightHits/totalNumOfShots)*100;
			accuracyValue = ((Mathf.Round(accuracy * 100f))/100f);
			accuracyText.text = accuracyValue.ToString() + "%";
		}
		// Stored as a string, like every value this class reads back from the dictionary.
		gameManager.playerDetailsDict ["Coins"] = playerCurrentCoinCount.ToString();				
		string json = MiniJSON.Json.Serialize(gameManager.playerDetailsDict);
		DatabaseManager.Instance.SaveData (DatabaseManager.Instance.playerDetailsKey, json);

		playerCoinsText.text = playerCurrentCoinCount.ToString();

		// High scores are recorded only with testFromWhichScreen 1 and only for the three scene
		// names listed; any other scene leaves them unchanged.
		if(MainMenuUIManager.Instance.testFromWhichScreen == 1)
		{
			switch (Application.loadedLevelName) 
			{
				case "LAGamePlay":
				{
					UpdatingScoreInDict("LAHighScore");
					break;
				}
				case "GCGamePlay":
				{
					UpdatingScoreInDict("GCHighScore");	
					break;
				}
				case "AZGamePlay":
				{
					UpdatingScoreInDict("AZHighScore");	
					break;
				}
			}		
		}	

		reviewNPlayPopUp.SetActive (false);		

		// Each Animator is enabled before Play because the popup and button paths switch some of
		// them off.
		background.transform.GetComponent<Animator> ().enabled = true;
		background.transform.GetComponent<Animator> ().Play ("Anim_GamePause_BG");

		panel.transform.GetComponent<Animator>().enabled = true;
		panel.transform.GetComponent<Animator>().Play("Anim_Win_Screen_Panel");
		retryButton.transform.GetComponent<Animator>().enabled = true;
		retryButton.transform.GetComponent<Animator>().Play("Anim_Level_Failed_Buttons");
		homeButton.transform.GetComponent<Animator>().enabled = true;
		homeButton.transform.GetComponent<Animator>().Play("Anim_Level_Failed_Buttons");

		// Runs after UpdatingScoreInDict, so the stored best it reads already includes this run's
		// score.
		ScoreUpdate();
	}

	/// <summary>
	/// With testFromWhichScreen 1, it fills the best-score label for the current scene with the
	/// larger of the stored best and the current score, showing the current score on a tie. For
	/// example, stored "120" and score 150 shows 150. With 2, the best-score panel is hidden.
	/// </summary>
	void ScoreUpdate()
	{
		if (MainMenuUIManager.Instance.testFromWhichScreen == 1) 
		{
			if (Application.loadedLevelName.Equals ("LAGamePlay")) 
			{
				highScoreDetails.SetActive (true);
				string laHighScore = (string)Singleton.Instance.playerDetailsDict ["LAHighScore"];

				if (int.Parse (laHighScore) > PlayerManager.Instance.score) 
				{
					yourBestText.text = laHighScore;
				}

				else 
				{
					yourBestText.text = PlayerManager.Instance.score.ToString ();
				}
			}		

			else if (Application.loadedLevelName.Equals ("GCGamePlay")) 
			{
				highScoreDetails.SetActive (true);
				string gcHighScore = (string)Singleton.Instance.playerDetailsDict ["GCHighScore"];

				if (int.Parse (gcHighScore) > PlayerManager.Instance.score) 
				{
					yourBestText.text = gcHighScore;
				}

				else 
				{
					yourBestText.text = PlayerManager.Instance.score.ToString ();
				}
			}	

			else if (Application.loadedLevelName.Equals ("AZGamePlay")) 
			{
				highScoreDetails.SetActive (true);
				string azHighScore = (string)Singleton.Instance.playerDetailsDict ["AZHighScore"];

				if (int.Parse (azHighScore) > PlayerManager.Instance.score) 
				{
					yourBestText.text = azHighScore;
				}

				else 
				{
					yourBestText.text = PlayerManager.Instance.score.ToString ();
				}
			}
		}

		else if(MainMenuUIManager.Instance.testFromWhichScreen == 2)
		{
			highScoreDetails.SetActive(false);
		}
	}

	/// <summary>
	/// Replaces the stored best under the given key only when the score is strictly higher, so
	/// stored "150" with score 150 stays as it is. After saving, PlayerPrefs.Save flushes
	/// preference writes to disk, and the shared dictionary is replaced by a fresh parse of the
	/// saved JSON.
	/// </summary>
	void UpdatingScoreInDict(string highscore)
	{
		string highscoreString = (string)Singleton.Instance.playerDetailsDict [highscore];

		if (PlayerManager.Instance.score > int.Parse (highscoreString)) 
		{
			highscoreString = PlayerManager.Instance.score.ToString ();
			Singleton.Instance.playerDetailsDict[highscore] = highscoreString;
			string json = MiniJSON.Json.Serialize(Singleton.Instance.playerDetailsDict);						
			DatabaseManager.Instance.SaveData (DatabaseManager.Instance.playerDetailsKey, json);	
			PlayerPrefs.Save();						

			Singleton.Instance.playerDetailsDict = MiniJSON.Json.Deserialize(json) as IDictionary;	
		}
	}

	/// <summary>
	/// Zeroes the run's coins because OnEnable already added them to the stored total. It then
	/// plays every reverse animation and hands off to a coroutine that waits for them to finish.
	/// </summary>
	public void RetryGame()
	{
		Singleton.Instance.isRestartButtonClicked = true;
		PlayerManager.Instance.coinCount = 0;
		panel.transform.GetComponent<Animator>().Play("Anim_Win_Screen_Panel_Rev");
		retryButton.transform.GetComponent<Animator>().Play("Anim_Level_Failed_Buttons_Rev");
		homeButton.transform.GetComponent<Animator>().Play("Anim_Level_Failed_Buttons_Rev");

		saveCheckPointButton.transform.GetComponent<Animator>().Play("Anim_Level_Failed_RevNPlay_Buttons_Rev");	
		rNVButtonEnable.transform.GetComponent<Animator>().Play("Anim_Level_Failed_RevNPlay_Buttons_Rev");
		rNVButtonDisable.transform.GetComponent<Animator>().Play("Anim_Level_Failed_RevNPlay_Buttons_Rev");

		background.transform.GetComponent<Animator>().Play("Anim_GamePause_BG_Rev");

		StartCoroutine ("AnimateRetryButtonReverse");		
	}

	private IEnumerator AnimateRetryButtonReverse()
	{
		// One second of real time lets the reverse animations finish; WaitForSeconds would not
		// advance while scaled time is 0.
		float pauseEndTime = Time.realtimeSinceStartup + 1f;
		
		while (Time.realtimeSinceStartup < pauseEndTime)
		{
			yield return 0;
		}

		MainMenuUIManager.Instance.ShouldCountDown = true;

		// With 1, the current scene is reloaded after time and the player are unpaused; with 2,
		// the checkpoint is loaded through MainMenuUIManager instead.
		if(MainMenuUIManager.Instance.testFromWhichScreen == 1)
		{
			Time.timeScale = 1;
			PlayerManager.Instance.Pause(false);
			string scenename = Application.loadedLevelName;
			Application.LoadLevel(scenename);
		}

		else if(MainMenuUIManager.Instance.testFromWhichScreen == 2)
		{
			LoadCheckpoint();
		}
	}

	public void LoadCheckpoint()
	{
		MainMenuUIManager.Instance.LoadCheckPointClicked();
	}

	public void FacebookShare()
	{
		transBG.SetActive(true);
		StartCoroutine(ConnectionCheckNShare());
	}

	/// <summary>
	/// Treats a completed request with no error as a working connection. When logged in to
	/// Facebook, it posts a feed entry with the score and lifts the transBG overlay. In every other
	/// case it shows FsharePopUp, and transBG stays on until FsharePopupOKButton hides both.
	/// </summary>
	IEnumerator ConnectionCheckNShare()
	{
		WWW googleURLCheck = new WWW ("http://www.google.com");
		yield return googleURLCheck;
		if (googleURLCheck.error == null) 
		{
			if (FB.IsLoggedIn) 
			{
				int Score = PlayerManager.Instance.score;
				string sharePopText  = "I scored " + Score + " in " + "Ronnie Cop. Can you surpass this ?";

				FB.Feed(
					linkCaption: sharePopText,
					linkName: "Checkout my triumph in Ronnie Cop",
					link: "https://fanpage.example/game");
				transBG.SetActive(false);
			}

			else 
			{
				FsharePopUp.SetActive(true);
			}
		} 

		else 
		{
			FsharePopUp.SetActive (true);
		}
	}

	public void FsharePopupOKButton()
	{
		transBG.SetActive(false);
		FsharePopUp.SetActive(false);
	}

	public void FacebookLoginYesPopUp()
	{
		loginPopUp.SetActive(false);
		StartCoroutine ("NetCheckAndLogin");		
	}

	public void FacebookLoginNoPopUp()
	{
		loginPopUp.SetActive (false);
	}

	public void InterNetConnectionOkButton()
	{
		connectionPopUp.SetActive(false);
	}

	/// <summary>
	/// Uses the same connection test as the share path. On success OnlineManager handles the login;
	/// otherwise the connection popup shows until InterNetConnectionOkButton hides it.
	/// </summary>
	IEnumerator NetCheckAndLogin()
	{
		WWW googleURLCheck = new WWW ("http://www.google.com");
		yield return googleURLCheck;
		if (googleURLCheck.error == null) 
		{
			OnlineManager.Instance.LoginAndLogout ();
		} 

		else	
		{
			connectionPopUp.SetActive(true);
		}
	}






	/// <summary>
	/// Compares the total from OnEnable, which is stored coins plus this run's coins, to the
	/// checkpoint price. For example, 30 coins against a price of 50 opens the low-coins popup;
	/// otherwise the confirmation opens with the price in its text.
	/// </summary>
	public void SaveCheckpointButtonClicked()
	{
		if(playerCurrentCoinCount < saveCheckPointCoins)
		{
			coinsLowPopUp.SetActive(true);

			coinsLowPopUpBg.transform.GetComponent<Animator>().enabled = true;
			coinsLowPopUpBg.transform.GetComponent<Animator>().Play("Anim_GamePause_BG");

			coinsLowPopUpContent.transform.GetComponent<Animator>().enabled = true;
			coinsLowPopUpContent.transform.GetComponent<Animator>().Play("Anim_LevelFailed_CoinsLow_PopUp");
		}

		else
		{
			saveCheckpointPopUp.SetActive(true);

			saveCheckpointPopUpBg.transform.GetComponent<Animator>().enabled = true;
			saveCheckpointPopUpBg.transform.GetComponent<Animator>().Play("Anim_GamePause_BG");

			saveCheckpointPopUpContent.transform.GetComponent<Animator>().enabled = true;
			saveCheckpointPopUpContent.transform.GetComponent<Animator>().Play("Anim_LevelFailed_SaveCheckpoint_PopUp");

			saveCheckPointCoinsText.text = saveCheckPointCoins.ToString() + " \nCoins will be deducted !! ";
		}		
	}

	/// <summary>
	/// Re-reads the stored total before deducting the price. The button is hidden both here and on
	/// the pause screen through its flag, and UpdateCoinsInDict runs last to save the new total and
	/// refresh the label.
	/// </summary>
	public void SaveCheckpointYesButtonClicked()
	{
		OnlineManager.Instance.SaveIntermediateScoreToServer();
		playerCurrentCoinCount =  int.Parse((string)gameManager.playerDetailsDict ["Coins"]);
		playerCurrentCoinCount -= saveCheckPointCoins;
		PlayerManager.Instance.SaveGameDetails();
		StartCoroutine("AnimateSaveCheckpointPopUpRev");

		showSavePointButton = false; 
		saveCheckPointButton.SetActive(false);
		GameplayUIManager.Instance.pauseUI.GetComponent<PauseUIManager>().showSaveCheckPointButton = false;
		UpdateCoinsInDict();
	}

	public void SaveCheckpointNoButtonClicked()
	{
		StartCoroutine("AnimateSaveCheckpointPopUpRev");
	}

	/// <summary>
	/// Waits half a second of real time, then hides the popup and turns its Animators off;
	/// SaveCheckpointButtonClicked enables them again the next time.
	/// </summary>
	IEnumerator AnimateSaveCheckpointPopUpRev()
	{
		float pauseEndTime = Time.realtimeSinceStartup + 0.5f;
		
		while (Time.realtimeSinceStartup < pauseEndTime)
		{
			yield return 0;
		}

		saveCheckpointPopUp.SetActive(false);
		saveCheckpointPopUpBg.transform.GetComponent<Animator>().enabled = false;
		saveCheckpointPopUpContent.transform.GetComponent<Animator>().enabled = false;
	}

	/// <summary>
	/// Reloads both the field and the label from the stored value so they match whatever was saved
	/// last.
	/// </summary>
	public void UpdateCoinsInUI()
	{		
		playerCurrentCoinCount = int.Parse((string)Singleton.Instance.playerDetailsDict ["Coins"]);
		playerCoinsText.text = playerCurrentCoinCount.ToString();
	}

	public void ReviveAndPlayYes()
	{
		// The cost comes off the stored total, which already holds the run's coins, so coinCount
		// starts again at 0 and the next screen banks only the coins collected after the revive.
		playerCurrentCoinCount =  int.Parse((string)gameManager.playerDetailsDict ["Coins"]);
		playerCurrentCoinCount -= reviveNPlayCoins;
		PlayerManager.Instance.coinCount = 0;

		UpdateCoinsInDict();

		GameplayUIManager.Instance.StartCountDown();
		PlayerManager.Instance.playerControllerObjRef.ReviveAndPlay();
		// Run by the gameplay UI, since this screen is turned off below.
		GameplayUIManager.Instance.StartCoroutine(AnimateReviveAndPlayPopUpRev());
		reviewNPlayPopUp.SetActive(false);
		this.gameObject.SetActive(false);
	}

	public void ReviveAndPlayNo()
	{
		StartCoroutine("AnimateReviveAndPlayPopUpRev");
	}

	IEnumerator ResumeAudioListener()
	{
		yield return new WaitForSeconds(3);
		AudioListener.pause = false;
	}

	/// <summary>
	/// Plays the reverse animations, waits half a second of real time, then hides the popup and
	/// disables its Animators.
	/// </summary>
	IEnumerator AnimateReviveAndPlayPopUpRev()
	{
		reviewNPlayPopUpBg.transform.GetComponent<Animator>().Play("Anim_GamePause_BG_Rev");
		reviewNPlayPopUpContent.transform.GetComponent<Animator>().Play("Anim_LevelFailed_Conf_PopUp_Rev");

		float pauseEndTime = Time.realtimeSinceStartup + 0.5f;
		
		while (Time.realtimeSinceStartup < pauseEndTime)
		{
			yield return 0;
		}

		reviewNPlayPopUp.SetActive(false);
		reviewNPlayPopUpBg.transform.GetComponent<Animator>().enabled = false;
		reviewNPlayPopUpContent.transform.GetComponent<Animator>().enabled = false;
	}

	/// <summary>
	/// Same check as SaveCheckpointButtonClicked, but against the revive price. For example, 40
	/// stored coins plus 25 from the run gives 65, which covers a price of 50, so the confirmation
	/// opens.
	/// </summary>
	public void ReviveAndPlay()
	{
		if(playerCurrentCoinCount < reviveNPlayCoins)
		{
			coinsLowPopUp.SetActive(true);

			coinsLowPopUpBg.transform.GetComponent<Animator>().enabled = true;
			coinsLowPopUpBg.transform.GetComponent<Animator>().Play("Anim_GamePause_BG");

			coinsLowPopUpContent.transform.GetComponent<Animator>().enabled = true;
			coinsLowPopUpContent.transform.GetComponent<Animator>().Play("Anim_LevelFailed_CoinsLow_PopUp");
		}

		else
		{
			reviewNPlayPopUp.SetActive(true);
			reviewNPlayCoinsText.text = "REVIVE COST " + reviveNPlayCoins.ToString() + " COINS ";
		}
	}

	/// <summary>
	/// Writes playerCurrentCoinCount into the shared dictionary, serializes the whole dictionary to
	/// JSON for DatabaseManager, then reloads the label from the dictionary.
	/// </summary>
	public void UpdateCoinsInDict()
	{
		
		Singleton.Instance.playerDetailsDict ["Coins"] = playerCurrentCoinCount.ToString();			
		string json = MiniJSON.Json.Serialize(Singleton.Instance.playerDetailsDict);
		DatabaseManager.Instance.SaveData (DatabaseManager.Instance.playerDetailsKey, json);
		UpdateCoinsInUI();
	}

	public void CoinsLowPopUpClose()
	{
		StartCoroutine("AnimateCoinsLowPopUpRev");
	}

	IEnumerator AnimateCoinsLowPopUpRev()
	{
		coinsLowPopUpBg.transform.GetComponent<Animator>().Play("Anim_GamePause_BG_Rev");
		coinsLowPopUpContent.transform.GetComponent<Animator>().Play("Anim_LevelFailed_CoinsLow_PopUp_Rev");

		float pauseEndTime = Time.realtimeSinceStartup + 0.5f;
		
		while (Time.realtimeSinceStartup < pauseEndTime)
		{
			yield return 0;
		}
		coinsLowPopUp.SetActive(false);
		coinsLowPopUpBg.transform.GetComponent<Animator>().enabled = false;
		coinsLowPopUpContent.transform.GetComponent<Animator>().enabled = false;
	}

	/// <summary>
	/// Unpauses the player and restores the time scale before loading, since Time.timeScale carries
	/// across scene loads and OnEnable left it at 0.
	/// </summary>
	public void MainMenuScreen()
	{
		PlayerManager.Instance.Pause(false);
		Time.timeScale = 1;
		Application.LoadLevel("MainMenu");
	}
}
