/*
 * Walks the main menu into level selection and out to a level. The MainMenu scene builder creates
 * the menu, seeds the LA and GC high scores and the GC unlock flag, and wires the tournament
 * popup, level-selection screen, image carousel and loading screen to one another. The test then
 * goes from play to the tournament popup to level selection, steps the carousel backward, backs
 * out, reopens, steps forward and plays GC. Along the way it checks the descriptions, high-score
 * texts, locks, the play button and the delayed loading screen. The captured locals are set only
 * when LoadScene runs that builder.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LevelSelectionTests : World
{
	[Fact]
	public void NextToUnlockedGCThenPlayLoadsGCGamePlayWhileLockedAZKeepsPlayDisabled ()
	{
		// These stay null until the MainMenu builder below runs, and the lambdas assign them so
		// the test body can reach what the scene built.
		LevelSelectionUIManager screen = null;
		LevelSelectionImageController images = null;
		TournamentPopUpUIManager tournament = null;
		GameObject loading = null;
		GameObject[] levels = new GameObject[3];
		Host.RegisterScene ("GCGamePlay", () => { });
		Host.RegisterScene ("MainMenu", () => {
			MainMenuUIManager menu = MainMenuScene.Build ();
			IDictionary player = Singleton.GetInstance ().playerDetailsDict;
			player ["LAHighScore"] = "1200";
			player ["GCHighScore"] = "3400";
			player ["isGCunlocked"] = true;
			tournament = MainMenuScene.Add<TournamentPopUpUIManager> ("TournamentPopUp", go => {
				TournamentPopUpUIManager t = go.GetComponent<TournamentPopUpUIManager> ();
				t.restartTournamentButton.AddComponent<Button> ();
				t.continueButton.AddComponent<Button> ();
			}, false);
			screen = MainMenuScene.Add<LevelSelectionUIManager> ("LevelSelection", go => {
				go.GetComponent<LevelSelectionUIManager> ().losAneglesDescription.SetActive (false);
				images = Wiring.Fill (go.AddComponent<LevelSelectionImageController> ());
				images.spawnPointLeft.position = new Vector3 (-10, 0, 0);
				images.spawnPointRight.position = new Vector3 (10, 0, 0);
				images.levelList = new List<GameObject> ();
				// The entries go LA, GC, AZ, and each gets a Lock child: LA starts at the origin
				// and the other two at x = 10, the right spawn point.
				for (int i = 0; i < 3; i++) {
					levels [i] = new GameObject (new[] { "LA", "GC", "AZ" } [i]);
					levels [i].transform.position = new Vector3 (i == 0 ? 0 : 10, 0, 0);
					new GameObject ("Lock").transform.parent = levels [i].transform;
					images.levelList.Add (levels [i]);
				}
				// LA's lock is hidden here, while the GC and AZ locks go to the controller; after
				// opening, GC's lock must be hidden (isGCunlocked is true) and AZ's must be shown.
				levels [0].transform.GetChild (0).gameObject.SetActive (false);
				images.gcLockImage = levels [1].transform.GetChild (0).gameObject;
				images.azLockImage = levels [2].transform.GetChild (0).gameObject;
			}, false);
			loading = MainMenuScene.Add<LoadingUIManager> ("LoadingScreen", go => {
				go.GetComponent<LoadingUIManager> ().mainMenuScreen = menu.gameObject;
				go.GetComponent<LoadingUIManager> ().levelSelectionScreen = screen.gameObject;
			}, false).gameObject;
			tournament.levelSelection = screen.gameObject;
			screen.mainMenu = menu.gameObject;
			screen.tournamentPopUp = menu.tournamentPopUp = tournament.gameObject;
			screen.loadingScreen = menu.loadingScreen = loading;
			menu.levelSelection = screen.gameObject;
		});
		Host.LoadScene ("MainMenu");
		Host.Run (0.5f);
		MainMenuUIManager.Instance.PlayButtonClicked ();
		Host.Run (0.3f);
		Assert.True (tournament.gameObject.activeSelf);

		tournament.LevelSelectionClicked ();
		Host.Step ();
		Assert.False (tournament.gameObject.activeSelf);
		Assert.True (screen.losAneglesDescription.activeSelf);
		Assert.Equal ("1200", screen.laHighscoreText.text);
		Assert.False (images.gcLockImage.activeSelf);
		Assert.True (images.azLockImage.activeSelf);

		images.PreviousButtonClicked ();     // wraps round to the locked AZ
		Assert.True (screen.amazonDescription.activeSelf);
		Assert.False (images.playButton.interactable);

		// Back returns to the tournament popup; opening again starts on LA
		screen.BackButtonClicked ();
		Assert.True (tournament.gameObject.activeSelf && !screen.gameObject.activeSelf);
		tournament.LevelSelectionClicked ();
		Host.Step ();
		Assert.True (screen.losAneglesDescription.activeSelf && images.playButton.interactable);
		images.NextButtonClicked ();         // GC, unlocked
		Host.Run (0.6f);
		// After 0.6 s the slide has finished and GC sits where LA started.
		Assert.Equal (Vector3.zero, levels [1].transform.position);
		Assert.True (screen.grandCanyonDescription.activeSelf && !screen.losAneglesDescription.activeSelf);
		Assert.Equal ("3400", screen.gcHighscoreText.text);
		Assert.True (images.playButton.interactable);

		screen.PlayButtonClicked ();
		// The loading screen appears between 0.35 and 0.45 s after play, not at once.
		Host.Run (0.35f);
		Assert.False (loading.activeSelf);
		Host.Run (0.1f);
		Assert.True (loading.activeSelf);
		Assert.Equal (1, MainMenuUIManager.Instance.fromWhichScreen);
		Assert.True (Host.RunUntil (() => Application.loadedLevelName == "GCGamePlay", 1f));
		Assert.Empty (Host.Errors);
	}
}
