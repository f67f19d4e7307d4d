/*
 * Drives the tournament pop-up. OnEnable compares the server's tournament ID with the saved one. A
 * new ID marks the tournament started, saves the player details as JSON and shows only the Start
 * button. The same ID shows Continue and Restart instead, with Continue enabled only when allowed.
 * Starting checks the connection, then either asks for a Facebook login or polls for one; the
 * loading screen appears once logged in. Continue, restart and close each set MainMenuUIManager's
 * screen values or play its reverse animations.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using MiniJSON;

public class TournamentPopUpUIManager : MonoBehaviour {
	
	// GUI Elements
	public GameObject closePopUp;
	public GameObject levelSelection;

	[HideInInspector] public int fromContinueTournament;
	[HideInInspector] public int fromRestartTournament;

	public Text numOfThifesRemaining;

	public string thiefsCount;

	public GameObject connectionPopUp;
	public GameObject loginPopUp;

	public GameObject startTournamentButton;
	public GameObject continueButton;
	public GameObject restartTournamentButton;
	public GameObject thiefsText;

	private int attempt;
	/// <summary>
	/// Static, so it is shared by every instance and keeps its value between openings of the
	/// pop-up.
	/// </summary>
	public static bool isTournamentStarted = false;
	private bool showContinue;
	private Singleton gameManager = Singleton.GetInstance();

	void OnEnable () 
	{
		Singleton.Instance.isRestartButtonClicked = false;
		// Formatting through string.Format lets the saved ID be stored as either a string or a
		// number before int.Parse reads it.
		int saveID = int.Parse(string.Format("{0}", gameManager.savedGameDetail["TournamentID"]));
		showContinue = (bool)gameManager.playerDetailsDict["CanContinueTournament"];

		if(gameManager.serverTournamentID != saveID)
		{
			gameManager.playerDetailsDict["TournamentStarted"] = true;
			gameManager.playerDetailsDict["CanContinueTournament"] = true;
			
			// The updated flags are written back at once, so a later opening sees
			// CanContinueTournament as true.
			string json = Json.Serialize( gameManager.playerDetailsDict);
			DatabaseManager.Instance.SaveData(DatabaseManager.Instance.playerDetailsKey,json);
			isTournamentStarted = true;
		}
		else
		{
			// Same tournament: continuing is disabled when it is not allowed or the saved thief
			// number is above 30, and enabled again otherwise.
			if(!showContinue || (int.Parse((string)gameManager.savedGameDetail["ThiefNumberfromPlist"])>30))
			{
				restartTournamentButton.GetComponent<Button>().interactable = true;
				continueButton.GetComponent<Button>().interactable = false;
			}
			else
			{
				continueButton.GetComponent<Button>().interactable = true;
			}
			
		}
		
		MainMenuUIManager.Instance.addCoinButton.SetActive(false);

		
		if(isTournamentStarted)
		{
			continueButton.SetActive(false);
			restartTournamentButton.SetActive(false);
			thiefsText.SetActive(false);
			startTournamentButton.SetActive(true);
		}
		else
		{
			continueButton.SetActive(true);
			restartTournamentButton.SetActive(true);
			thiefsText.SetActive(true);
			startTournamentButton.SetActive(false);
		}
		
		levelSelection.SetActive(false);
		MainMenuUIManager.Instance.tournamentBackButton.transform.GetComponent<Animator>().Play("Anim_Tournament_BackButton");
		MainMenuUIManager.Instance.tournamentPanel.transform.GetComponent<Animator>().Play("Anim_TournamentPanel");
		StartCoroutine("getData");
	}

	IEnumerator getData() 
	{
		yield return new WaitForSeconds(0.01f);

		if (PlayerPrefs.HasKey(DatabaseManager.Instance.savedDetailsKey))
		{
			// Shows one less than the saved thief number. A saved 5 reads "4/30".
			numOfThifesRemaining.text = ((int.Parse((string)gameManager.savedGameDetail["ThiefNumberfromPlist"])-1) + "/30");
		}
	}

	public void StartTournament()
	{
		OnlineManager.Instance.tournamentTransBG.SetActive(true);
		StartCoroutine(NetCheckAndLogin());
		// The saved game details are reset before the connection check completes. fromWhichScreen
		// 3 marks a fresh start; ContinueTournament uses 2.
		DatabaseManager.Instance.ResetSavedGameDetailToDefault();
		MainMenuUIManager.Instance.fromWhichScreen = 3;
		MainMenuUIManager.Instance.testFromWhichScreen = 2;
	}

	IEnumerator NetCheckAndLogin()
	{
		// Any response without an error counts as online. The page content is not used.
		WWW googleURLCheck = new WWW("http://www.google.com");
        yield return googleURLCheck;

		if (googleURLCheck.error == null)
		{
			if (!FB.IsLoggedIn)
			{
				loginPopUp.SetActive(true);
			}
			else
			{
				// Already logged in: starts polling without resetting attempt, so the count from
				// an earlier login carries over.
				StartCoroutine("WaitToGetLogin");
			}
		}
		else
		{
			connectionPopUp.SetActive(true);
		}
	}

	public void connectionPopUpOkClicked()
	{
		connectionPopUp.SetActive(false);
		// Also hides the transition background and stops any login polling.
		LoadingBGCancelClicked();
	}

	public void LoginPopUpYesClicked()
	{
		OnlineManager.Instance.LoginAndLogout();
		// Started by name so that LoadingBGCancelClicked can stop it by the same name; each login
		// polls up to 10 times.
		attempt = 0;
		StartCoroutine("WaitToGetLogin");
		loginPopUp.SetActive(false);
	}

	public void LoginPopUpNoClicked()
	{
		loginPopUp.SetActive(false);
		LoadingBGCancelClicked();
	}

	/// <summary>
	/// Each round waits 0.5 s, and another 0.5 s before restarting itself, so checks are about 1 s
	/// apart. attempt is a field, so the count carries across rounds and polling stops at 10; a
	/// new login starts it at 0.
	/// </summary>
	IEnumerator WaitToGetLogin()
	{	
		yield return new WaitForSeconds(0.5f);
		attempt++;
		if (FB.IsLoggedIn)
		{
			// Success ends the polling, because no new round is started on this branch.
			MainMenuUIManager.Instance.loadingScreen.SetActive(true);
		}
		else
		{
			if(attempt < 10)
			{
				yield return new WaitForSeconds(0.5f);
				StartCoroutine("WaitToGetLogin");
			}
		}
	}

	public void ContinueTournament()
	{
		MainMenuUIManager.Instance.loadingScreen.SetActive(true);
		MainMenuUIManager.Instance.fromWhichScreen = 2;
		MainMenuUIManager.Instance.testFromWhichScreen = 2;
		// Marks the saved game to be restored, unlike the start and restart paths, which reset it.
		gameManager.shouldRestoreGame = true;
	}

	public void TournamentRestart()
	{ 
		// Only opens the confirmation pop-up. TournamentResetButton does the actual reset.
		closePopUp.SetActive(true);
	}

	public void TournamentResetButton()
	{  
		print("reset on restart tournament ..........");
		DatabaseManager.Instance.ResetSavedGameDetailToDefault();
		closePopUp.SetActive(false);
		MainMenuUIManager.Instance.loadingScreen.SetActive(true);
		MainMenuUIManager.Instance.fromWhichScreen = 3;
		MainMenuUIManager.Instance.testFromWhichScreen = 2;
	}
	
	public void TournamentResetCancelButton()
	{
		closePopUp.SetActive(false);
	}

	public void LevelSelectionClicked()
	{
		if(!DatabaseManager.Instance.unLockLevelForTesting)
		{
            // The unlock flags are copied from the player details unless the testing unlock is
            // set, which leaves the current flags untouched.
            DatabaseManager.Instance.isGCUnlock = (bool)gameManager.playerDetailsDict["isGCunlocked"];
            DatabaseManager.Instance.isAZUnlock = (bool)gameManager.playerDetailsDict["isAZunlocked"];
		}
		levelSelection.SetActive(true);
		MainMenuUIManager.Instance.testFromWhichScreen = 1;
	}

	public void LoadingBGCancelClicked()
	{
		OnlineManager.Instance.tournamentTransBG.SetActive(false);
		// A string-based StopCoroutine only stops coroutines started by name, which is why
		// WaitToGetLogin is always started that way.
		StopCoroutine("WaitToGetLogin");
	}

	public void CloseButtonClicked()
	{
		MainMenuUIManager.Instance.addCoinButton.SetActive(true);
		MainMenuUIManager.Instance.tournamentBackButton.transform.GetComponent<Animator>().Play("Anim_Tournament_BackButton_Rev");
		MainMenuUIManager.Instance.tournamentPanel.transform.GetComponent<Animator>().Play("Anim_TournamentPanel_Rev");
		MainMenuUIManager.Instance.StartCoroutine("AnimateTournamentComponentsDelay");

		// Each animator is enabled before Play, because a disabled Animator does not advance the
		// clip.
		MainMenuUIManager.Instance.playButtons.transform.GetComponent<Animator>().enabled = true;
		MainMenuUIManager.Instance.playButtons.transform.GetComponent<Animator>().Play("Anim_HomeScreen_Buttons_rev");

		MainMenuUIManager.Instance.arrowButtons.transform.GetComponent<Animator>().enabled = true;
		MainMenuUIManager.Instance.arrowButtons.transform.GetComponent<Animator>().Play("Anim_HomeScreen_Arrow_Buttons_Rev");

		MainMenuUIManager.Instance.characterRonnie_Cop.transform.GetComponent<Animator>().enabled = true; 
		MainMenuUIManager.Instance.characterRonnie_Cop.transform.GetComponent<Animator>().Play("Anim_HomeScreen_CharacterImage_Rev");

		MainMenuUIManager.Instance.lNTButtons.transform.GetComponent<Animator>().enabled = true;
		MainMenuUIManager.Instance.lNTButtons.transform.GetComponent<Animator>().Play("Anim_L&S_Buttons_Rev");
		MainMenuUIManager.Instance.lNTButtons.transform.GetComponent<Animator>().enabled = true;

		MainMenuUIManager.Instance.fbSharePanelAnim.transform.GetComponent<Animator>().enabled = true;
		MainMenuUIManager.Instance.fbSharePanelAnim.transform.GetComponent<Animator>().Play("Anim_fbSharePanel_Rev");
	}
}
