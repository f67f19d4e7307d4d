/*
 * Checks the home screen's character carousel: browsing, buying a locked character, the store
 * detour for coins, restoring the saved choice at start, and the one-time social rewards. Load
 * builds the MainMenu scene with a carousel of five player objects and five badge sprites, and
 * keeps them in fields so tests can check positions and sprites. The Player, Character and Saved
 * helpers read the live player dictionary and the saved PlayerPrefs JSON. Each test loads the
 * scene, presses buttons, then compares UI text, dictionary strings and saved JSON, and ends by
 * requiring an empty Host.Errors.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class CharacterSelectionTests : World
{
	/// <summary>
	/// Set by the scene builder inside Load, so they are null until Load has run.
	/// </summary>
	CharacterSelection selection;
	RonnieController carousel;
	/// <summary>
	/// Index 0 to 4 stands for Character1 to Character5, which is why a saved mesh number of "2"
	/// lines up with players[2] and badges[2].
	/// </summary>
	readonly GameObject[] players = new GameObject[5];
	readonly Sprite[] badges = new Sprite[5];

	/// <summary>
	/// A live view of the game's dictionary whose values are strings (Coins reads "500" on a fresh
	/// start), so writes here change the data the carousel reads.
	/// </summary>
	static IDictionary Player { get { return Singleton.GetInstance ().playerDetailsDict; } }
	static IDictionary Character (int n) { return (IDictionary)((IDictionary)Player ["Characters"]) ["Character" + n]; }
	static string Saved { get { return PlayerPrefs.GetString ("PlayerGameDetails"); } }

	/// <summary>The home screen's character carousel as a child of the home screen; `saved` edits the
	/// loaded player data before the carousel wakes, as a saved game would hold it.</summary>
	MainMenuUIManager Load (System.Action saved = null)
	{
		// The builder runs during Host.LoadScene, and `saved` runs after the menu is built but
		// before CharacterSelection is added, so its edits are in place before the carousel's
		// startup reads them.
		Host.RegisterScene ("MainMenu", () => {
			MainMenuUIManager menu = MainMenuScene.Build ();
			if (saved != null)
				saved ();
			selection = MainMenuScene.Add<CharacterSelection> ("CharacterSelection", go => {
				go.transform.parent = menu.transform;
				CharacterSelection c = go.GetComponent<CharacterSelection> ();
				// Hidden at build so a refused purchase can be detected by the popup turning
				// active.
				c.buyButtonPopUp.SetActive (false);
				carousel = Wiring.Fill (go.AddComponent<RonnieController> ());
				carousel.PlayerBatch.AddComponent<Image> ();
				carousel.spawnPointLeft.position = new Vector3 (-10, 0, 0);
				carousel.spawnPointRight.position = new Vector3 (10, 0, 0);
				carousel.playerList = new System.Collections.Generic.List<GameObject> ();
				for (int i = 0; i < 5; i++) {
					players [i] = new GameObject ("Player" + (i + 1));
					// Each player starts at the right spawn point (x 10); only the selected one is
					// moved to the origin, which the saved-character test checks.
					players [i].transform.position = new Vector3 (10, 0, 0);
					new GameObject ("Model").AddComponent<Animator> ().transform.parent = players [i].transform;
					carousel.playerList.Add (players [i]);
					badges [i] = new Sprite ();
				}
				carousel.characterImages = badges;
				carousel.firstCharacter = players [0];
			});
		});
		Host.LoadScene ("MainMenu");
		// Half a second lets the carousel's startup finish before the test presses anything.
		Host.Run (0.5f);
		return MainMenuUIManager.Instance;
	}

	[Fact]
	public void NextToALockedCharacterThenBuyingUnlocksAndSelectsItOnlyWithEnoughCoins ()
	{
		MainMenuUIManager menu = Load ();
		carousel.PreviousButtonClicked ();   // wraps round to Character5
		Assert.Equal ("5", selection.playerName.text);
		carousel.NextButtonClicked ();       // back to Character1
		carousel.NextButtonClicked ();
		Assert.Equal ("2", selection.playerName.text);
		Assert.True (selection.lockImage.activeSelf);
		// Character2 is locked at cost 1000, so Play stays disabled until it is bought.
		Assert.Equal ("1000", selection.playerCost.text);
		Assert.False (selection.playButton.interactable);

		selection.BuyCharacterSelection ();  // 500 coins, cost 1000
		Assert.True (selection.buyButtonPopUp.activeSelf);
		// With 500 coins against a cost of 1000 the purchase is refused: the balance and the lock
		// stay unchanged and only the popup shows.
		Assert.Equal ("500", Player ["Coins"]);
		Assert.Equal ("True", Character (2) ["IsLocked"]);
		selection.ClosePopUp ();

		// the store link opens the coins tab; coins bought there show when the home screen is back
		selection.LinkToStore ();
		StoreUIManager store = StoreUIManager.Instance;
		Assert.True (store.coinsContent.activeSelf && store.coinsTabImage.activeSelf && !store.upgradeContent.activeSelf);
		// 500 held plus 1000 bought gives the 1500 shown once the home screen is back.
		store.PurchaseCoin (1000);
		store.BackButtonClicked ();
		// 0.7 s covers the transition back from the store before the menu is checked.
		Host.Run (0.7f);
		Assert.True (menu.gameObject.activeSelf);
		Assert.Equal ("1500", selection.coins.text);

		// 1500 minus the cost of 1000 leaves 500, and CharacterSelectedMesh "1" is the zero-based
		// index of Character2, matching selectedCharacterNum 1.
		selection.BuyCharacterSelection ();
		Assert.Equal ("False", Character (2) ["IsLocked"]);
		Assert.Equal ("1", Player ["CharacterSelectedMesh"]);
		Assert.Equal (1, Singleton.GetInstance ().selectedCharacterNum);
		Assert.True (selection.playButton.interactable);
		Assert.False (selection.lockImage.activeSelf);
		Assert.Equal ("500", selection.coins.text);
		Assert.Contains ("\"Coins\":\"500\"", Saved);
		Assert.Contains ("\"CharacterSelectedMesh\":\"1\"", Saved);
		// The match is on the exact serialized text, so the key order Name, Cost, IsLocked
		// matters.
		Assert.Contains ("\"Character2\":{\"Name\":\"2\",\"Cost\":\"1000\",\"IsLocked\":\"False\"}", Saved);
		Assert.Empty (Host.Errors);
	}

	[Fact]
	public void TheSavedCharacterIsSelectedAndShownAtStart ()
	{
		Load (() => {
			Character (2) ["IsLocked"] = "False";   // bought earlier, then Character3 chosen
			Character (3) ["IsLocked"] = "False";
			// "2" is zero-based, so Character3 is expected: name "3", badges[2] on the batch image
			// and players[2] moved to the origin.
			Player ["CharacterSelectedMesh"] = "2";
		});
		Host.Run (0.2f);

		Assert.Equal (2, Singleton.GetInstance ().selectedCharacterNum);
		Assert.Equal ("2", Player ["CharacterSelectedMesh"]);
		Assert.Equal ("3", selection.playerName.text);
		Assert.True (selection.playButton.interactable);
		Assert.Same (badges [2], carousel.PlayerBatch.GetComponent<Image> ().sprite);
		Assert.Equal (Vector3.zero, players [2].transform.position);
		Assert.Empty (Host.Errors);
	}

	[Fact]
	public void FacebookAndTwitterOpenTheirPagesAndGiveHundredCoinsOnceEach ()
	{
		Load ();
		// Each button is pressed twice: every press opens the page, but coins are credited only
		// once per service, 500 + 100 + 100 = 700, with the saved flags set to "true".
		selection.fbShareButton ();
		selection.fbShareButton ();
		selection.twitterButton ();
		selection.twitterButton ();

		Assert.Equal (new[] { "https://www.facebook.com/ronniecop", "https://www.facebook.com/ronniecop", "https://twitter.com/RonnieCopGame", "https://twitter.com/RonnieCopGame" }, Host.OpenedUrls);
		Assert.Equal ("700", selection.coins.text);
		Assert.Contains ("\"Coins\":\"700\"", Saved);
		Assert.Contains ("\"FbLikeCoins\":\"true\"", Saved);
		Assert.Contains ("\"TwitterFollowCoins\":\"true\"", Saved);
		Assert.Empty (Host.Errors);
	}
}
