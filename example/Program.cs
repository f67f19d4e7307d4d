using System;
using System.IO;
using System.Net;
using System.Net.Http;
using UnityEngine;

/// <summary>
/// The start: plays the engine's part. Loads the MainMenu scene on a fresh folder of player prefs,
/// steps frames, opens the store and buys one upgrade. The game's server address comes from the
/// first argument or GAME_SERVER_URL; without one the game runs offline.
/// </summary>
public static class Program
{
	public static void Main (string[] args)
	{
		string serverUrl = args.Length > 0 ? args [0] : Environment.GetEnvironmentVariable ("GAME_SERVER_URL");
		// The game's connection check asks a public site; the proxy setting sends it to the
		// server stand-in, or to a closed local port when there is none.
		Uri server = string.IsNullOrEmpty (serverUrl) ? new Uri ("http://127.0.0.1:9/") : new Uri (serverUrl);
		HttpClient.DefaultProxy = new WebProxy (server.GetLeftPart (UriPartial.Authority));
		if (!string.IsNullOrEmpty (serverUrl))
			Singleton.GetInstance ().serverBaseURL = serverUrl;

		Host.PersistentDataPath = Directory.CreateTempSubdirectory ("runner-prefs").FullName;
		Host.RegisterScene ("MainMenu", () => MainMenuScene.Build ());
		Host.LoadScene ("MainMenu");
		Host.Run (2f);

		Singleton game = Singleton.GetInstance ();
		MainMenuUIManager menu = MainMenuUIManager.Instance;
		Console.WriteLine ("Scene: " + Application.loadedLevelName);
		Console.WriteLine ("Online: " + menu.isInternet + (menu.showNoInternetMessage.activeSelf ? " (no-internet message shown)" : ""));
		Console.WriteLine ("Tournament " + game.serverTournamentID + ", ends " + game.tournamentEndTime.ToString ("u") + ", timer: " + menu.tournamentText.text);

		menu.StoreButtonClicked ();
		Host.Run (0.5f);
		StoreUIManager store = StoreUIManager.Instance;
		Console.WriteLine ("Store open: " + store.gameObject.activeSelf + ", coins shown: " + store.playerCoinsText.text);
		Console.WriteLine ("Health upgrade: level " + store.healthLevel + ", next costs " + store.healthBuyText.text);

		store.BuyButtonPressed (1);
		Host.Step ();
		Console.WriteLine ("Bought health upgrade: coins " + game.playerDetailsDict ["Coins"] + ", level " + ((System.Collections.IDictionary)game.playerDetailsDict ["Upgrades"]) ["Health"]
			+ ", saved: " + PlayerPrefs.GetString ("PlayerGameDetails").Contains ("\"Health\":\"" + store.healthLevel + "\""));
		foreach (Exception error in Host.Errors)
			Console.WriteLine ("Error: " + error.Message);
	}
}
