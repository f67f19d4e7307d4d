using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using MiniJSON;


/* This scrips contains contents of the pop up showing when used tries to save
 * the checkpointsduring the game play mode
 */ 
public class SavePointUIManager :  MonoBehaviour {
	
	private int playerCurrentCoinCount;
	private Singleton gameManager = Singleton.GetInstance ();  //instance for Singleton
	private int saveCheckpointsCoins;	// coins value for saving checkpoints
	public  Text saveCheckpointsCoinsText; // Text containig coins value for saving checkpints
	public GameObject glowImage; // glowing image around save checfkpoints button
	public GameObject background;  // background image
	public GameObject popUpContents;  // save checkpoints popup


	// Use this for initialization
	void OnEnable () {
		UpdateCoinsInUI();
		// The checkpoint price comes from the current thief's entry; the key is the thief number
		// as a string.
		IDictionary thiefDetails = (IDictionary)gameManager.thiefDetailsDict[PlayerManager.thiefNumberfromPlist.ToString()];
		saveCheckpointsCoins = int.Parse ((string)thiefDetails["CheckpointCost"]);
		
		glowImage.SetActive(true);
		background.transform.GetComponent<Animator>().enabled =true;
		background.transform.GetComponent<Animator>().Play("Anim_GamePause_BG");
		popUpContents.transform.GetComponent<Animator>().enabled =true;
		popUpContents.transform.GetComponent<Animator>().Play("Anim_PopUp_SaveCheckpoint");
		
	}
	
	/// <summary>
	///  Yes button function whenused clicked on save checkpoint button
	///  
	/// </summary>
	public void SaveCheckpointYesButtonClicked() {
		// Coins are deducted after saving game details; nothing here checks the balance covers the
		// cost, so it can go negative.
		PlayerManager.Instance.SaveGameDetails();
		UpdateCoinsInDict();
		
		background.transform.GetComponent<Animator>().Play("Anim_GamePause_BG_Rev");
		popUpContents.transform.GetComponent<Animator>().Play("Anim_PopUp_SaveCheckpoint_Rev");
		StartCoroutine("AnimateSaveCheckPointPopRev");
	}
	/// <summary>
	///  NO button function when used clicked on save checkpoint button
	/// 
	/// </summary>
	public void SaveCheckpointNoButtonClicked() {	
		
		background.transform.GetComponent<Animator>().Play("Anim_GamePause_BG_Rev");
		popUpContents.transform.GetComponent<Animator>().Play("Anim_PopUp_SaveCheckpoint_Rev");
		StartCoroutine("AnimateSaveCheckPointPopRev");
	}
	
	IEnumerator AnimateSaveCheckPointPopRev() {
		// Half a second of real time lets the reverse animations finish even when the game is
		// paused.
		float pauseEndTime = Time.realtimeSinceStartup + 0.5f;
		while (Time.realtimeSinceStartup < pauseEndTime) { yield return 0; }
		GameplayUIManager.Instance.saveCheckpointPopUp.SetActive (false);
		background.transform.GetComponent<Animator>().enabled =false;
		popUpContents.transform.GetComponent<Animator>().enabled =false;
	}
	/// <summary>
	/// Update coins in the dictionary
	/// </summary>
	public void UpdateCoinsInDict() {
		
		// Uses the count cached from the dictionary by UpdateCoinsInUI in OnEnable.
		playerCurrentCoinCount = playerCurrentCoinCount - saveCheckpointsCoins ;
		Singleton.Instance.playerDetailsDict["Coins"] = playerCurrentCoinCount.ToString();
		string playerDetails  = Json.Serialize (Singleton.Instance.playerDetailsDict);
		DatabaseManager.Instance.SaveData (DatabaseManager.Instance.playerDetailsKey, playerDetails);
		
		UpdateCoinsInUI ();
	}
	
	public void UpdateCoinsInUI() {
		playerCurrentCoinCount = int.Parse ((string)Singleton.Instance.playerDetailsDict["Coins"]);

	}
}
