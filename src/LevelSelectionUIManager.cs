/*
 * Drives the level selection screen. ChangeModeType records one of three levels in value and
 * selectedLevelName. It shows that level's description and high score and flags the level on
 * MainMenuUIManager. OnEnable preselects level 1, so a choice exists before any press. Play runs
 * reverse animations, then marks the origin as screen 1 and shows the loading screen, which reads
 * value to pick the scene.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class LevelSelectionUIManager : MonoBehaviour {

	public GameObject losAneglesDescription, grandCanyonDescription, amazonDescription, mainMenu, tournamentPopUp, loadingScreen;
	public GameObject titleGlowImage;
	public Text laHighscoreText, gcHighscoreText, azHighscoreText;
	public GameObject titleAnimate, laPanelAnimate, gcPanelAnimate, azPanelAnimate, arrowsAnimate, backButtonAnimate, playButtonAnimate;
	[HideInInspector]
	public bool isGameSaved;
	[HideInInspector]
	public string selectedLevelName;
	/// <summary>
	/// Set in Awake. LoadingUIManager reads value through it.
	/// </summary>
	public static LevelSelectionUIManager Instance;
	/// <summary>
	/// Holds 1, 2 or 3. Any other index passed to ChangeModeType matches no branch and leaves it
	/// unchanged.
	/// </summary>
	public int value = 1;
	void Awake(){
		Instance = this;
	}
	void OnEnable(){
		mainMenu.SetActive(false);
		tournamentPopUp.SetActive(false);
		ChangeModeType(1);
		titleGlowImage.SetActive(true);
	}
	public void ChangeModeType(int index){

		if (index == 1) {

			selectedLevelName = "LAGamePlay";

			losAneglesDescription.SetActive (true);
			grandCanyonDescription.SetActive (false);
			amazonDescription.SetActive(false);
			// Casts the stored entry to string, so an entry of any other type throws
			// InvalidCastException.
			laHighscoreText.text = (string)Singleton.Instance.playerDetailsDict ["LAHighScore"];
			value = index;
		
			// Each branch sets only its own field, so flags from earlier selections stay set on
			// the other two levels.
			MainMenuUIManager.Instance.fromLALevel = 1;
		}

		if (index == 2) {

			selectedLevelName = "GCGamePlay";
			losAneglesDescription.SetActive (false);
			grandCanyonDescription.SetActive (true);
			amazonDescription.SetActive(false);
			gcHighscoreText.text = (string)Singleton.Instance.playerDetailsDict ["GCHighScore"];
			value = index;

			MainMenuUIManager.Instance.fromGCLevel = 2;
		}

		if (index == 3) {
			selectedLevelName = "AZGamePlay";
			losAneglesDescription.SetActive (false);
			grandCanyonDescription.SetActive (false);
			amazonDescription.SetActive(true);
			azHighscoreText.text = (string)Singleton.Instance.playerDetailsDict ["AZHighScore"];
			value = index;

			MainMenuUIManager.Instance.fromAZLevel = 3;
		}


	}
	public void PlayButtonClicked(){
		StartCoroutine ("AnimateLevelSelectionScreenRev");
		}
	IEnumerator AnimateLevelSelectionScreenRev(){
		titleAnimate.transform.GetComponent<Animator> ().Play ("Anim_Level_Selection_Title_Rev");
		laPanelAnimate.transform.GetComponent<Animator> ().Play ("Anim_Level_Selection_Desc_Rev");
		gcPanelAnimate.transform.GetComponent<Animator> ().Play ("Anim_Level_Selection_Desc_Rev");
		azPanelAnimate.transform.GetComponent<Animator> ().Play ("Anim_Level_Selection_Desc_Rev");
		laPanelAnimate.transform.GetComponent<Animator> ().Play ("Anim_Level_Selection_Desc_Rev");
		arrowsAnimate.transform.GetComponent<Animator>().Play("Anim_Level_Selection_ArrowNImage_Rev");
		backButtonAnimate.transform.GetComponent<Animator> ().Play ("Anim_Back_Button_Rev");
		playButtonAnimate.transform.GetComponent<Animator> ().Play ("Anim_Play_Button_Rev");
	
		// Polls Time.realtimeSinceStartup rather than using WaitForSeconds, so the 0.41-second
		// delay still passes if Time.timeScale is zero.
		float pauseEndTime = Time.realtimeSinceStartup + 0.41f;
		while (Time.realtimeSinceStartup < pauseEndTime)
		{
			yield return 0;
		}
		// With 1, LoadingUIManager.Start takes the scene from value. PauseUIManager uses
		// testFromWhichScreen 1 to restart by reloading the scene.
		MainMenuUIManager.Instance.fromWhichScreen = 1;
		MainMenuUIManager.Instance.testFromWhichScreen = 1;
		loadingScreen.SetActive(true);
	}

	public void BackButtonClicked(){
		// These Animators are switched off before mainMenu is reactivated. Only the tournament
		// back button and panel are re-enabled and played below.
		MainMenuUIManager.Instance.playButtons.transform.GetComponent<Animator> ().enabled = false;
		MainMenuUIManager.Instance.arrowButtons.transform.GetComponent<Animator> ().enabled = false;
		MainMenuUIManager.Instance.characterRonnie_Cop.transform.GetComponent<Animator> ().enabled = false;
		MainMenuUIManager.Instance.lNTButtons.transform.GetComponent<Animator> ().enabled = false;
		MainMenuUIManager.Instance.fbSharePanelAnim.transform.GetComponent<Animator> ().enabled = false;

		mainMenu.SetActive(true);
		tournamentPopUp.SetActive(true);
		MainMenuUIManager.Instance.tournamentBackButton.transform.GetComponent<Animator>().enabled = true;
		MainMenuUIManager.Instance.tournamentBackButton.transform.GetComponent<Animator>().Play("Anim_Tournament_BackButton");

		MainMenuUIManager.Instance.tournamentPanel.transform.GetComponent<Animator>().enabled = true;
		MainMenuUIManager.Instance.tournamentPanel.transform.GetComponent<Animator>().Play ("Anim_TournamentPanel");
	}
}
