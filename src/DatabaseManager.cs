/*
 * Loads game data into the shared Singleton. The first instance survives scene loads and can wipe
 * PlayerPrefs. When the player and saved-game JSON are absent from PlayerPrefs, it seeds them from
 * Resources. It then parses those two along with the localisation, powerup and thief JSON into
 * dictionaries. Player and saved data persist between runs, while the other three are reread from
 * Resources every time.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DatabaseManager : MonoBehaviour
{

	public string playerDetailsKey = "PlayerGameDetails";
	public string savedDetailsKey = "SavedGameDetails";

	public bool shouldClearSavedData;
	
	private Singleton gameManager = Singleton.GetInstance();

	public bool isGCUnlock;
	public bool isAZUnlock;

	public bool unLockLevelForTesting;

	public static DatabaseManager Instance;
	
	void Awake ()
	{
		if (Instance == null) {
			Instance = this;
		} else if (Instance != this) {
			Destroy (gameObject); //Destroying Game Object
			return;
		}
		//Sets this to not be destroyed when reloading scene
		DontDestroyOnLoad (this);

		if (shouldClearSavedData) {
			// This deletes every PlayerPrefs key, not just the two above, so both defaults are
			// seeded again below.
			PlayerPrefs.DeleteAll ();
		}

		InitializeSaveAndLoadManager ();
		// savedGameDetail must hold TournamentID and IsSavedData. Each value is formatted as text
		// before parsing, so "5" or "true" works whatever type the parser produced, but missing or
		// non-integer values throw.
		gameManager.serverTournamentID = int.Parse(string.Format("{0}", gameManager.savedGameDetail["TournamentID"]));
		// The end time is now plus whatever tournamentRemainingSecond the Singleton already holds;
		// for example, 3600 gives one hour from now.
		gameManager.tournamentEndTime = System.DateTime.Now.AddSeconds(gameManager.tournamentRemainingSecond);
		gameManager.isDataSaved = bool.Parse(string.Format("{0}", gameManager.savedGameDetail["IsSavedData"]));
	}



	void InitializeSaveAndLoadManager ()
	{
		LoadLocalizationDetails();

		//Setting playerDetails at start. 
		string jsonData = PlayerPrefs.GetString (playerDetailsKey);
		
		if (string.IsNullOrEmpty (jsonData))
			CreateDefaultPlayerDetails ();
		
		LoadPlayerDetails ();
		
		jsonData = PlayerPrefs.GetString (savedDetailsKey);
		
		if (string.IsNullOrEmpty (jsonData))
			CreateDefaultSavedGameDetail ();

		LoadSavedGameDetail ();

		CreatePowerupDetails();
		CreateThiefDetails();
	}

	void LoadLocalizationDetails ()
	{
		string jsonData = string.Empty;
		// Resources.Load returns null for a missing asset, and reading .text then throws; the same
		// holds for each load below.
		TextAsset jsontxt = (TextAsset)Resources.Load ("GameDetails/Localisation", typeof(TextAsset));
		jsonData = jsontxt.text;
		gameManager.localizationMainDict = MiniJSON.Json.Deserialize (jsonData) as IDictionary;
	}

	void CreateDefaultPlayerDetails ()
	{
		string jsonData = string.Empty;
		TextAsset jsontxt = (TextAsset)Resources.Load ("GameDetails/PlayerDetails", typeof(TextAsset));
		jsonData = jsontxt.text;
		PlayerPrefs.SetString (playerDetailsKey, jsonData);
	}

	void LoadPlayerDetails ()
	{
		string jsonData = string.Empty;
		jsonData = PlayerPrefs.GetString (playerDetailsKey);
		gameManager.playerDetailsDict = MiniJSON.Json.Deserialize (jsonData) as IDictionary;
	}

	void CreateDefaultSavedGameDetail ()
	{
		string jsonData = string.Empty;
		TextAsset jsontxt = (TextAsset)Resources.Load ("GameDetails/DefaultSaveGameDetails", typeof(TextAsset));
		jsonData = jsontxt.text;
		PlayerPrefs.SetString (savedDetailsKey, jsonData);
	}

	public void LoadSavedGameDetail ()
	{
		string jsonData = PlayerPrefs.GetString (savedDetailsKey);
		IDictionary savedGameDetailDict = MiniJSON.Json.Deserialize (jsonData) as IDictionary;
		gameManager.savedGameDetail = savedGameDetailDict;
	}

	public void ResetSavedGameDetailToDefault()
	{
		PlayerPrefs.DeleteKey (savedDetailsKey);

		CreateDefaultSavedGameDetail();

		LoadSavedGameDetail();
	}

	void CreatePowerupDetails ()
	{
		string jsonData = string.Empty;
		TextAsset jsontxt = (TextAsset)Resources.Load ("GameDetails/PowerupDetails", typeof(TextAsset));
		jsonData = jsontxt.text;
		gameManager.powerupDetailsDict = MiniJSON.Json.Deserialize (jsonData) as IDictionary;
	}

	void CreateThiefDetails ()
	{
		string jsonData = string.Empty;
		TextAsset jsontxt = (TextAsset)Resources.Load ("GameDetails/ThiefDetails", typeof(TextAsset));
		jsonData = jsontxt.text;
		gameManager.thiefDetailsDict = MiniJSON.Json.Deserialize (jsonData) as IDictionary;
	}

	// Save the key value in Playerprefs.
	public void SaveData (string keyToStore, string stringToStore)
	{

		// Writing under savedDetailsKey here does not refresh savedGameDetail; LoadSavedGameDetail
		// rereads it.
		PlayerPrefs.SetString (keyToStore, stringToStore);
	}
}
