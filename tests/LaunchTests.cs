/*
 * Checks first-launch defaults from empty prefs, that saved coins survive a restart, and that
 * TextPlacer shows text for the system language. The restart test saves coins, resets the host,
 * clears Singleton.Instance and loads again, so the value must come back from PlayerPrefs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LaunchTests : World
{
	static Singleton Game { get { return Singleton.GetInstance (); } }

	[Fact]
	public void FreshPrefsFillTheDataAndSavedCoinsSurviveARestart ()
	{
		LoadMainMenu ();
		Assert.Equal ("500", Game.playerDetailsDict ["Coins"]);
		Assert.Equal ("null", Game.savedGameDetail ["CurrentLevel"]);
		Assert.NotNull (Game.localizationMainDict ["French"]);
		Assert.NotNull (Game.powerupDetailsDict);
		Assert.NotNull (Game.thiefDetailsDict);
		Assert.Contains ("\"Coins\"", PlayerPrefs.GetString ("PlayerGameDetails"));
		Assert.Contains ("\"TournamentID\"", PlayerPrefs.GetString ("SavedGameDetails"));
		Assert.Equal (0, Game.serverTournamentID);
		Assert.False (Game.isDataSaved);
		Assert.True (Game.tournamentEndTime > System.DateTime.Now);
		Assert.Empty (Host.Errors);

		Game.playerDetailsDict ["Coins"] = "1234";
		// Writes the serialized dictionary under the player key that the next launch reads from
		// prefs.
		DatabaseManager.Instance.SaveData (DatabaseManager.Instance.playerDetailsKey, MiniJSON.Json.Serialize (Game.playerDetailsDict));

		Host.Reset ();
		// Clearing the instance forces a new singleton, so the coins can only come from the saved
		// prefs.
		Singleton.Instance = null;
		LoadMainMenu ();
		Assert.Equal ("1234", Game.playerDetailsDict ["Coins"]);
		Assert.Empty (Host.Errors);
	}

	[Fact]
	public void TextPlacerShowsTheSystemLanguage ()
	{
		LoadMainMenu ();
		((IDictionary)Game.localizationMainDict ["French"]) ["TWO"] = new Dictionary<string, object> { { "Name", "A\\nB" }, { "Size", "30" } };
		Host.Language = SystemLanguage.French;
		Text fr = Label ("PLAY"), two = Label ("TWO");
		// Text is applied on the first frame after the label is added, not at once.
		Host.Step ();
		Assert.Equal ("JOUER", fr.text);
		Assert.Equal (40, fr.resizeTextMaxSize);
		Assert.Equal ("A" + System.Environment.NewLine + "B", two.text);
		Assert.Equal (30, two.resizeTextMaxSize);
		Host.Language = SystemLanguage.German;
		Text de = Label ("PLAY");
		Host.Language = SystemLanguage.English;
		Text en = Label ("STORE");
		Host.Step ();
		// German and English show the key text unchanged.
		Assert.Equal ("PLAY", de.text);
		Assert.Equal ("STORE", en.text);
		Host.Language = SystemLanguage.ChineseSimplified;
		Text zh = Label ("PLAY");
		Host.Step ();
		Assert.Equal ("开始", zh.text);
		Assert.Empty (Host.Errors);
	}

	static Text Label (string key)
	{
		return MainMenuScene.Add<TextPlacer> ("Label", go => {
			TextPlacer p = go.GetComponent<TextPlacer> ();
			p.textValue = key;
			// Zeroing the max size first proves that the placer sets 40 or 30 itself.
			p.textholder.resizeTextMaxSize = 0;
		}).textholder;
	}
}
