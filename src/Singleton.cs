using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class Singleton
{
	public IDictionary localizationMainDict;
	public IDictionary currentDeviceLanguageDict;
	public IDictionary playerDetailsDict;
	public IDictionary powerupDetailsDict;
	public IDictionary savedGameDetail;
	public IDictionary thiefDetailsDict;
	public IDictionary upgradeNcoinsDetailsDict;
	public bool isDataSaved;
	public bool shouldRestoreGame;
	public bool shouldPauseGame;
	public bool isLogin;
	public int selectedCharacterNum;
	public DateTime tournamentEndTime;
	public int serverUserID;
	public string serverAccessToken;
	public int serverTournamentID;
	public string playerFBID;
	public string playerFBName;
	public string email_id;
	public string deviceToken;
	public bool isShareScore;
	public int shareScore;
	public bool isRestartButtonClicked;
	/// <summary>
	/// Starts at 60 seconds for a new instance.
	/// </summary>
	public double tournamentRemainingSecond = 60;
	public string serverBaseURL = "http://api.runner-backend.example/game/rest.php?";
	public string serverApplicationKey = "12345";
    
	public Singleton ()
	{
	}

	//Ensure that there is only one instance of this class
	public static Singleton Instance = null;
	/// <summary>
	/// Creates the shared instance on first call and returns that same object afterwards. Instance
	/// is public, so setting it to null makes the next call build a fresh object with every field
	/// back at its default.
	/// </summary>
	public static Singleton GetInstance ()
	{
		//If there is no instance of this class, create a new one
		if (Instance == null) {
			Instance = new Singleton ();
		}

		//return instance of this class
		return Instance;
	}
}
