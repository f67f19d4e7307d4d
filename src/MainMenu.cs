/*
 * Button handlers that load a gameplay scene at once. RestoreGame loads the saved CurrentLevel and
 * sets shouldRestoreGame.
 */
using UnityEngine;

public class MainMenu : MonoBehaviour {
	private Singleton gameManager = Singleton.GetInstance();
	public void LA () {
		Application.LoadLevel ("LAGamePlay");
	}

	public void GC () {
		Application.LoadLevel ("GCGamePlay");
	}

	public void Amazon () {
		Application.LoadLevel ("AZGamePlay");
	}

	public void RestoreGame(){
		string levelName = (string)gameManager.savedGameDetail["CurrentLevel"];
		Application.LoadLevel (levelName);
		gameManager.shouldRestoreGame = true;
		}
}
