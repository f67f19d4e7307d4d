/*
 * Checks the store's purchases from the main menu: upgrade levels, music tracks and an image pack.
 * Each purchase takes coins from the player's details in Singleton and saves them as JSON under
 * PlayerGameDetails. A purchase the player can't afford must leave the coins, the upgrades and the
 * saved string unchanged. Reopening the store must refresh the buttons from the stored state. The
 * image-pack case also needs the test server, because the bought file is downloaded into the prefs
 * folder.
 */
using System.Collections;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class StoreTests : World
{
	/// <summary>
	/// Upgrade levels are kept as strings in a nested dictionary inside the player's details.
	/// </summary>
	static IDictionary Upgrades { get { return (IDictionary)Singleton.GetInstance ().playerDetailsDict ["Upgrades"]; } }

	[Fact]
	public void LaunchDataThenBuyingAnUpgradeTakesItsCostAndSavesTheLevel ()
	{
		MainMenuUIManager menu = LoadMainMenu ();
		menu.StoreButtonClicked ();
		// One step lets the store screen come up, so that StoreUIManager.Instance is set.
		Host.Step ();
		StoreUIManager store = StoreUIManager.Instance;
		Assert.Equal ("500", store.playerCoinsText.text);

		// Item 1 is the health upgrade. From the default 500 coins it costs 200, which leaves 300
		// and sets the level to 1.
		store.BuyButtonPressed (1);

		Assert.Equal ("300", Singleton.GetInstance ().playerDetailsDict ["Coins"]);
		Assert.Equal ("1", Upgrades ["Health"]);
		string saved = PlayerPrefs.GetString ("PlayerGameDetails");
		Assert.Contains ("\"Coins\":\"300\"", saved);
		Assert.Contains ("\"Health\":\"1\"", saved);
		Assert.Empty (Host.Errors);
	}

	static StoreUIManager OpenStore (MainMenuUIManager menu)
	{
		menu.StoreButtonClicked ();
		Host.Step ();
		return StoreUIManager.Instance;
	}

	[Fact]
	public void MaxedUpgradeAndOwnedTrackShowDisabledAndTooFewCoinsChangeNothing ()
	{
		MainMenuUIManager menu = LoadMainMenu ();
		IDictionary player = Singleton.GetInstance ().playerDetailsDict;
		player ["Coins"] = "600";
		// Health at level 5 is the top level, so the store shows it as fully upgraded and disables
		// its button.
		Upgrades ["Health"] = "5";
		StoreUIManager store = OpenStore (menu);
		Assert.Equal (" FULLY UPGRADED ", store.healthValueText.text);
		Assert.False (store.healthButton.GetComponent<Button> ().interactable);
		Assert.Equal ("200", store.ammoBuyText.text);
		Assert.True (store.clip1BuyButton.interactable);

		store.BuyButtonPressed (11);         // track 2 costs Music2Cost (500)
		// 600 - 500 leaves 100, and buying a track also makes it the selected music.
		Assert.Equal ("100", player ["Coins"]);
		Assert.Equal ("true", player ["Music2"]);
		Assert.Equal ("bg2", player ["SelectedMusic"]);
		string saved = PlayerPrefs.GetString ("PlayerGameDetails");
		Assert.Contains ("\"Coins\":\"100\"", saved);
		Assert.Contains ("\"Music2\":\"true\"", saved);
		Assert.Contains ("\"SelectedMusic\":\"bg2\"", saved);

		store.BuyButtonPressed (2);          // the clip upgrade costs 200
		// The low-coins popup shows and the success popup doesn't. The saved string is then
		// compared whole, which proves nothing was written.
		Assert.True (store.coinsLowPopUp.activeSelf && !store.sucessPopupClose.activeSelf);
		Assert.Equal ("0", Upgrades ["AmmoBox"]);
		Assert.Equal ("100", store.playerCoinsText.text);
		Assert.Equal (saved, PlayerPrefs.GetString ("PlayerGameDetails"));

		store.BackButtonClicked ();
		Host.Run (0.7f);
		Assert.True (menu.gameObject.activeSelf && !store.gameObject.activeSelf);
		// Turning the button back on checks that OpenStore itself disables the clip upgrade, since
		// 100 coins is short of its 200 cost. It also checks that reopening hides the earlier
		// low-coins popup.
		store.clip1BuyButton.interactable = true;   // as a fresh scene would have it
		OpenStore (menu);
		Assert.False (store.clip1BuyButton.interactable);
		Assert.False (store.coinsLowPopUp.activeSelf);
		Assert.Empty (Host.Errors);
	}

	[Fact]
	public void BuyingAnImagePackTakesItsCostAndDownloadsItFromTheServer ()
	{
		StartServer ();
		StoreUIManager store = OpenStore (LoadMainMenu ());
		string file = Path.Combine (prefsFolder, "ImagePack1.png");

		// Item 15 costs all of the default 500 coins, leaving 0.
		store.BuyButtonPressed (15);

		Assert.True (store.sucessPopupClose.activeSelf && !store.coinsLowPopUp.activeSelf);
		Assert.Equal ("0", Singleton.GetInstance ().playerDetailsDict ["Coins"]);
		Assert.Contains ("\"Coins\":\"0\"", PlayerPrefs.GetString ("PlayerGameDetails"));
		// The download runs asynchronously, so the host keeps running for up to 2 s until the file
		// appears.
		Assert.True (Host.RunUntil (() => File.Exists (file), 2f));
		byte[] png = File.ReadAllBytes (file);
		// Only the first four bytes are compared with the expected header, which is enough to
		// reject an empty or error response.
		Assert.Equal (new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G' }, png [0..4]);
		Assert.Empty (Host.Errors);
	}
}
