/*
 * Drives the main menu's settings screen through its music, track-selection and data-reset
 * buttons, both from the menu and from a paused level. The checks cover the saved prefs, the sound
 * manager's audio sources and the scene that gets reloaded. Each test builds its scene through
 * World helpers and advances the host clock with Host.Run so that coroutines and screen switches
 * finish before asserting. Every test ends by requiring that no errors were logged.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SettingsTests : World
{
	/// <summary>The menu's settings screen as the scene holds it (with its own AudioSource), opened from the home screen.</summary>
	static SettingsUIManager OpenSettings (MainMenuUIManager menu)
	{
		// The screen is added with false as the last argument, and the callback gives it an
		// AudioSource and a link back to this menu, all before the click that opens it.
		SettingsUIManager settings = MainMenuScene.Add<SettingsUIManager> ("Settings", go => {
			go.AddComponent<AudioSource> ();
			go.GetComponent<SettingsUIManager> ().mainMenu = menu.gameObject;
		}, false);
		// The menu needs the screen's object before SettingsButtonClicked runs, because that click
		// switches from the menu to this object.
		menu.settings = settings.gameObject;
		menu.SettingsButtonClicked ();
		// Half a second lets the switch finish, after which the test expects the menu hidden and
		// the screen showing.
		Host.Run (0.5f);
		return settings;
	}

	[Fact]
	public void MusicOffIsSavedAndMutesAndTrackThreeSavesBg5AndPlaysIt ()
	{
		MainMenuUIManager menu = LoadMainMenu ();
		SoundManeger sound = SoundManeger.Instance;
		sound.bg1 = new AudioClip ("bg1");
		sound.bg5 = new AudioClip ("bg5");
		// Track 3 is marked as owned, so its toggle is expected to be interactable while track
		// 2's, not owned, is not.
		Singleton.GetInstance ().playerDetailsDict ["Music3"] = "true";
		SettingsUIManager settings = OpenSettings (menu);
		Assert.False (menu.gameObject.activeSelf);
		Assert.Equal ("Login", settings.loginText.text);

		settings.MusicButtonClicked ();
		Assert.Equal ("true", PlayerPrefs.GetString ("isMusicSetToMute"));
		Assert.True (sound.audio.mute);
		Assert.True (sound.selectMusicAudioSource.mute);
		Assert.True (settings.musicOffImage.activeSelf);

		settings.MusicSelectionPopUpEnable ();
		Assert.True (settings.musicToggle1.isOn);
		Assert.True (settings.musicToggle3.interactable);
		Assert.False (settings.musicToggle2.interactable);
		// Toggle 1 goes off before ChangeMusicType(1) and toggle 3 goes on before
		// ChangeMusicType(3), in the order the toggles' own events would fire. Track 3 is expected
		// to save and preview the bg5 clip.
		settings.musicToggle1.isOn = false;
		settings.ChangeMusicType (1);
		settings.musicToggle3.isOn = true;
		settings.ChangeMusicType (3);
		Assert.Contains ("\"SelectedMusic\":\"bg5\"", PlayerPrefs.GetString ("PlayerGameDetails"));
		Assert.Same (sound.bg5, sound.selectMusicAudioSource.clip);
		Assert.True (sound.selectMusicAudioSource.isPlaying);

		// Closing the popup stops the preview and puts bg5 on the main source, which the test
		// expects enabled and playing even though music was muted earlier.
		settings.MusicSelectionPopUpDisable ();
		Assert.False (sound.selectMusicAudioSource.isPlaying);
		Assert.True (sound.audio.enabled);
		Assert.Same (sound.bg5, sound.audio.clip);
		Assert.True (sound.audio.isPlaying);
		Assert.Empty (Host.Errors);
	}

	[Fact]
	public void ResetDataReloadsTheMenuFromTheClearedPrefs ()
	{
		MainMenuUIManager menu = LoadMainMenu ();
		// The coins are changed in memory only. After RestData and 1.1 s, the menu is a new
		// instance and the coins read 500 both in memory and in storage, which shows the old 900
		// was dropped.
		Singleton.GetInstance ().playerDetailsDict ["Coins"] = "900";
		OpenSettings (menu).RestData ();
		Host.Run (1.1f);
		Assert.NotSame (menu, MainMenuUIManager.Instance);
		Assert.Equal ("500", Singleton.GetInstance ().playerDetailsDict ["Coins"]);
		Assert.Equal ("500", LevelRun.Stored ("PlayerGameDetails") ["Coins"]);
		Assert.Empty (Host.Errors);
	}

	[Fact]
	public void InAPausedLevelResetDataReloadsTheMenuWithTimeRunning ()
	{
		// The settings are opened from the pause screen of a level, so the reset must also bring
		// Time.timeScale back to 1 while loading MainMenu.
		Level level = PauseTests.OpenSettings ();
		Singleton.GetInstance ().playerDetailsDict ["Coins"] = "777";
		level.settings.GetComponent<SettingsUIControllerGamePlay> ().RestData ();
		Host.Run (1.1f);
		Assert.Equal ("MainMenu", Application.loadedLevelName);
		Assert.Equal (1f, Time.timeScale);
		Assert.Equal ("500", Singleton.GetInstance ().playerDetailsDict ["Coins"]);
		Assert.Empty (Host.Errors);
	}
}
