/*
 * Shows a progress bar while a gameplay scene loads asynchronously. Start chooses the scene from
 * MainMenuUIManager.fromWhichScreen. 1 takes the level selection's value. 2 restores the saved
 * CurrentLevel and sets shouldRestoreGame. 3 retries LAGamePlay. Any other value starts no load.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;

public class LoadingUIManager : MonoBehaviour {
	public Slider loadingBar;
	private string loadScene;
	AsyncOperation async;
	private int sceneNo;
	public GameObject mainMenuScreen;
	public GameObject levelSelectionScreen;
	private Singleton gameManager = Singleton.GetInstance();

	void OnEnable(){
		mainMenuScreen.SetActive(false);
		levelSelectionScreen.SetActive(false);
		MainMenuUIManager.Instance.tournamentPopUp.SetActive(false);
	}
	void Start(){
		loadingBar.value = 0;


		if (MainMenuUIManager.Instance.fromWhichScreen == 1) { // for Level Selection Screen

			if (LevelSelectionUIManager.Instance.value > 0) {
				sceneNo = LevelSelectionUIManager.Instance.value;
			}
			if (sceneNo == 1) {
				loadScene = "LAGamePlay";
			}
			
			if (sceneNo == 2) {
				loadScene = "GCGamePlay";
			}
			
			if (sceneNo == 3) {
				loadScene = "AZGamePlay";
			}
			StartCoroutine (ProgressBar ());
	
		} else if(MainMenuUIManager.Instance.fromWhichScreen == 2){ // for Restore Game.....

			loadScene = (string)gameManager.savedGameDetail["CurrentLevel"];
			gameManager.shouldRestoreGame = true;
			StartCoroutine (ProgressBar ());

		}else if (MainMenuUIManager.Instance.fromWhichScreen == 3){ // for Retry Level......
			loadScene = "LAGamePlay";
			StartCoroutine(ProgressBar());
		}
	
	}

	IEnumerator ProgressBar(){
		// Restores normal time scale before loading. The bar then copies AsyncOperation.progress,
		// a 0 to 1 fraction, each frame until isDone.
		Time.timeScale = 1;
		async = Application.LoadLevelAsync (loadScene);
		while (!async.isDone) {
			loadingBar.value = async.progress;
			yield return null;
		}
	}

	public void FaceBookShare(){
	}
}
