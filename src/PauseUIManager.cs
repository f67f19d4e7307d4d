/*
 * Controls the in-game pause screen. OnEnable caches the coin balance and the checkpoint cost,
 * then shows or hides the save-checkpoint button from testFromWhichScreen: 1 hides it, 2 follows
 * showSaveCheckPointButton. Resume, restart and pop-up close each play reverse clips, wait, then
 * act. Restart and the pop-up closes measure the wait in real time. Saving a checkpoint compares
 * coins with the cost, then saves locally and to the server. It hides the save option here and on
 * the lose screen and deducts the cost from the stored balance.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;

public class PauseUIManager : MonoBehaviour {

	public GameObject saveCheckpointPopUp,saveCheckPointButton, LoadCheckPointButton, restartButton;

	/// <summary>
	/// Integer copy of the Coins entry, compared with saveCheckpointsCoins before saving.
	/// </summary>
	private int playerCurrentCoinCount;
	/// <summary>
	/// Starts at 0 and is only set in OnEnable when thiefNumberfromPlist is not 1.
	/// </summary>
	private int saveCheckpointsCoins;
	
	public GameObject coinsLowPopUp;

	public Text saveCheckpointsCoinsText;

	public bool showSaveCheckPointButton;

	//Animation Sections

	public GameObject title, buttons, background, saveCheckpointPopUpBackground, saveCheckpointPopUpContents, coinsLowPopUpBackground, coinsLowPopUpContents;

	private Singleton gameManager = Singleton.GetInstance();

	void OnEnable(){
		UpdateCoinsInUI ();
		if (PlayerManager.thiefNumberfromPlist != 1) {
			// The cost is read from the preceding thief's entry. Example: with
			// thiefNumberfromPlist 3, key "2" is looked up and its CheckpointCost string parsed.
			IDictionary previousThief =  gameManager.thiefDetailsDict[(PlayerManager.thiefNumberfromPlist - 1).ToString()] as IDictionary;
			saveCheckpointsCoins = int.Parse((string)previousThief["CheckpointCost"]);
		}
		if(MainMenuUIManager.Instance.testFromWhichScreen == 1){
			saveCheckPointButton.SetActive(false);
		}
		if(MainMenuUIManager.Instance.testFromWhichScreen == 2){
			if(showSaveCheckPointButton){
				saveCheckPointButton.SetActive(true);
			}else{
				saveCheckPointButton.SetActive(false);
			}
		}
		title.transform.GetComponent<Animator> ().enabled = true;
		title.transform.GetComponent<Animator> ().Play ("Anim_Game_Pause_Screen");
		buttons.transform.GetComponent<Animator> ().enabled = true;
		buttons.transform.GetComponent<Animator> ().Play ("Anim_GamePause_Buttons");
		background.transform.GetComponent<Animator> ().enabled = true;
		background.transform.GetComponent<Animator> ().Play ("Anim_GamePause_BG");
	}

	IEnumerator DoAnimateForPauseScreenButtons(){
		title.transform.GetComponent<Animator> ().Play ("Anim_Game_Pause_Screen_Rev");
		buttons.transform.GetComponent<Animator> ().Play ("Anim_GamePause_Buttons_Rev");
		background.transform.GetComponent<Animator> ().Play ("Anim_GamePause_BG_Rev");
		// The gameplay countdown starts before the 0.41-second wait, but the player is unpaused
		// only after it.
		GameplayUIManager.Instance.StartCountDown ();
		yield return new WaitForSeconds (0.41f);
		title.transform.GetComponent<Animator> ().enabled = false;
		buttons.transform.GetComponent<Animator> ().enabled = false;
		background.transform.GetComponent<Animator> ().enabled = false;

		PlayerManager.Instance.Pause (false);
		GameplayUIManager.Instance.pauseUI.SetActive (false);
		SoundManeger.Instance.PlayBackgroundMusic ();
		// Volume goes back to 1 only when the isSoundEnabled preference is the text "true";
		// otherwise it is left as it was.
		if(PlayerPrefs.GetString("isSoundEnabled") == "true"){
			AudioListener.volume = 1;
			}
		GameplayUIManager.Instance.gameObject.SetActive (true);
		AudioListener.pause = false;
	}

	public void ResumeButtonClicked(){
		StartCoroutine ("DoAnimateForPauseScreenButtons");
	}
	
	public void RestartButtonClicked(){
		StartCoroutine ("DoAnimateForPauseScreenRestartButtons");
	}

	IEnumerator DoAnimateForPauseScreenRestartButtons(){
		Singleton.Instance.isRestartButtonClicked = true;
		title.transform.GetComponent<Animator> ().Play ("Anim_Game_Pause_Screen_Rev");
		buttons.transform.GetComponent<Animator> ().Play ("Anim_GamePause_Buttons_Rev");
		background.transform.GetComponent<Animator> ().Play ("Anim_GamePause_BG_Rev");

		float pauseEndTime = Time.realtimeSinceStartup + 0.6f;
		while (Time.realtimeSinceStartup < pauseEndTime)
		{
			yield return 0;
		}

		// With 1, the current scene reloads from scratch. With 2, LoadCheckPointClicked loads the
		// saved level and sets shouldRestoreGame.
		if (MainMenuUIManager.Instance.testFromWhichScreen == 1) {
			Time.timeScale = 1;
			PlayerManager.Instance.Pause (false);

			string levelName = Application.loadedLevelName;
			Application.LoadLevel (levelName);
			
			if(PlayerPrefs.GetString("isSoundEnabled") == "true"){
				AudioListener.volume = 1;
			}
		}

		if (MainMenuUIManager.Instance.testFromWhichScreen == 2) {
			MainMenuUIManager.Instance.LoadCheckPointClicked();	
		}
	}


	public void LoadCheckpoint(){
		MainMenuUIManager.Instance.LoadCheckPointClicked ();
	}
	
	public void SettingsButtonClicked(){
		GameplayUIManager.Instance.SettingsButtonClicked ();
			}

	public void SaveCheckpointButtonClicked(){
		// Example: 120 coins against a cost of 150 shows the low-coins pop-up. With 150 or more,
		// the confirmation opens, showing the cost.
		if (playerCurrentCoinCount < saveCheckpointsCoins) {
			coinsLowPopUp.SetActive(true);
			//Animate
			coinsLowPopUpBackground.transform.GetComponent<Animator>().enabled = true;
			coinsLowPopUpBackground.transform.GetComponent<Animator>().Play("Anim_GamePause_BG");
			coinsLowPopUpContents.transform.GetComponent<Animator>().enabled = true;
			coinsLowPopUpContents.transform.GetComponent<Animator>().Play("Anim_PopUp_For_All");
		} else {
		
			saveCheckpointPopUp.SetActive (true);
			//Animate
			saveCheckpointPopUpBackground.transform.GetComponent<Animator>().enabled = true;
			saveCheckpointPopUpBackground.transform.GetComponent<Animator>().Play("Anim_GamePause_BG");
			saveCheckpointPopUpContents.transform.GetComponent<Animator>().enabled = true;
			saveCheckpointPopUpContents.transform.GetComponent<Animator>().Play("Anim_PopUp_PauseScreen_SaveCheckpoint");
			saveCheckpointsCoinsText.text = saveCheckpointsCoins.ToString () + " COINS WILL BE DEDUCTED !! ";
		}
	}

	public void CoinsLowPopUpClose(){
		StartCoroutine ("AnimateCoinsLowPopUpRev");
		}

	/// <summary>
	/// Waits 0.5 real-time seconds so the reverse clips finish while the game is paused. The
	/// Animators are then disabled and are re-enabled when the pop-up opens again.
	/// </summary>
	IEnumerator AnimateCoinsLowPopUpRev(){
		coinsLowPopUpBackground.transform.GetComponent<Animator>().Play("Anim_GamePause_BG_Rev");
		coinsLowPopUpContents.transform.GetComponent<Animator>().Play("Anim_PopUp_For_All_Rev");
		float pauseEndTime = Time.realtimeSinceStartup + 0.5f;
		while (Time.realtimeSinceStartup < pauseEndTime)
		{
			yield return 0;
		}
		coinsLowPopUp.SetActive (false);
		coinsLowPopUpBackground.transform.GetComponent<Animator> ().enabled = false;
		coinsLowPopUpContents.transform.GetComponent<Animator> ().enabled = false;
	}

	/// <summary>
	/// Saves game details and the intermediate score first. UpdateCoinsInDict then persists the
	/// reduced balance. The save option is hidden here and on the lose screen, so it is not offered
	/// again.
	/// </summary>
	public void SaveCheckpointYesButtonClicked(){
		PlayerManager.Instance.SaveGameDetails ();
		OnlineManager.Instance.SaveIntermediateScoreToServer ();
		StartCoroutine ("AnimateSaveCheckpointPopUpRev");
		showSaveCheckPointButton = false;
		GameplayUIManager.Instance.playerLoseScreen.GetComponent<PlayerLoseUIManager> ().showSavePointButton = false;
		saveCheckPointButton.SetActive(false);
		UpdateCoinsInDict ();
		
	}
	
	public void SaveCheckpointNoButtonClicked(){
		StartCoroutine ("AnimateSaveCheckpointPopUpRev");
	}

	/// <summary>
	/// Plays no reverse clips, unlike the low-coins close. It only waits 0.5 real-time seconds
	/// before hiding the pop-up.
	/// </summary>
	IEnumerator AnimateSaveCheckpointPopUpRev(){
		float pauseEndTime = Time.realtimeSinceStartup + 0.5f;
		while (Time.realtimeSinceStartup < pauseEndTime)
		{
			yield return 0;
		}
		saveCheckpointPopUp.SetActive (false);
		saveCheckpointPopUpBackground.transform.GetComponent<Animator>().enabled = false;
		saveCheckpointPopUpContents.transform.GetComponent<Animator>().enabled = false;
	}
	
	public void MainMenuButtonClicked(){
		// Timescale and the global audio pause carry across scene loads, so both are cleared
		// before the main menu loads.
		PlayerManager.Instance.Pause (false);
		Time.timeScale = 1;
		AudioListener.pause = false;
		Application.LoadLevel ("MainMenu");
	}

	public void UpdateCoinsInUI(){
		playerCurrentCoinCount = int.Parse ((string)Singleton.Instance.playerDetailsDict["Coins"]);
	}
	/// <summary>
	/// Subtracts from the value cached in OnEnable, not a fresh read. Example: 300 coins and a cost
	/// of 150 stores "150". The whole dictionary is serialised to JSON, saved under
	/// playerDetailsKey, and the cache re-read.
	/// </summary>
	public void UpdateCoinsInDict(){
		
		playerCurrentCoinCount -= saveCheckpointsCoins;
		Singleton.Instance.playerDetailsDict["Coins"] = playerCurrentCoinCount.ToString ();
		
		string jsonString = MiniJSON.Json.Serialize(Singleton.Instance.playerDetailsDict);
		DatabaseManager.Instance.SaveData(DatabaseManager.Instance.playerDetailsKey, jsonString);
		UpdateCoinsInUI ();
	}
	
}
