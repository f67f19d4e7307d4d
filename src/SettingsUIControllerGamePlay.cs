/*
 * Runs the in-game settings screen. When enabled, it shows on/off images for the music and sound
 * flags stored as "true"/"false" strings in PlayerPrefs and plays the intro animations. Button
 * handlers flip those flags and apply them to the audio. The music popup reads purchase flags and
 * the selected track from the shared playerDetailsDict. A track change writes back into that
 * dictionary, saves all of it as JSON through DatabaseManager and plays the track on
 * SoundManeger's select-music source, which stays enabled only while the popup is open.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;


public class SettingsUIControllerGamePlay : MonoBehaviour {
	

	/// <summary>
	/// Shared player data. InitializeButtons, CheckMusicPurchased and ChangeMusicType read or write
	/// its playerDetailsDict, and CheckMusicPurchased also reaches it through Singleton.Instance.
	/// </summary>
	Singleton gameManager = Singleton.GetInstance();

	public GameObject    musicOnImage;
	public GameObject    musicOffImage;
	public GameObject    sfxOnImage;
	public GameObject    sfxOffImage;
	public GameObject    musicButtondDisable;
	public GameObject    backButton;
	public GameObject    backToSettingsButton;

	public GameObject 	 musicSelectionPopUp;
  public Text musicOneText;
  public Text musicTwoText;
  public Text musicThreeText;
  public Text musicFourText;
  public Text musicFiveText;
	/// <summary>
	/// 235/255, 197/255 and 130/255 give about (0.922, 0.773, 0.510). ChangeMusicType uses this
	/// colour for the selected track's label and sets the other four labels to white.
	/// </summary>
	private Color creamColor = new Color(235/255f, 197/255f, 130/255f);

	public GameObject	title;
	public GameObject	buttons;
	public GameObject	background;
	public GameObject	backButtonAnimate;

  public Toggle musicToggle1;
  public Toggle musicToggle2;
  public Toggle musicToggle3;
  public Toggle musicToggle4;
  public Toggle musicToggle5;
  

	/// <summary>
	/// Runs each time the settings object becomes active. The popup is hidden first so that every
	/// visit opens on the main settings view. If a flag key is missing, its images keep whatever
	/// state the scene left them in.
	/// </summary>
	public void OnEnable () {
		
		musicSelectionPopUp.SetActive (false);

		if ( PlayerPrefs.HasKey("isMusicSetToMute") )
		{
			// Any stored value other than exactly "true" shows music as on.
			if ( PlayerPrefs.GetString("isMusicSetToMute") == "true" )
			{
				musicOnImage.SetActive (false);
				musicOffImage.SetActive (true);
				musicButtondDisable.SetActive (true);
			}
			else
			{
				musicOnImage.SetActive (true);
				musicOffImage.SetActive (false);
				musicButtondDisable.SetActive (false);
			}
		}

		if ( PlayerPrefs.HasKey("isSoundEnabled") )
			{
				// Any stored value other than exactly "true" shows sound as off.
				if ( PlayerPrefs.GetString("isSoundEnabled") == "true" )
					{
						sfxOnImage.SetActive (true);
						sfxOffImage.SetActive (false);
					}
				else
					{
						sfxOnImage.SetActive (false);
						sfxOffImage.SetActive (true);
					}
			}

		// The animator is enabled before Play, because a disabled Animator would not advance the
		// clip.
		title.transform.GetComponent<Animator> ().enabled = true;
		title.transform.GetComponent<Animator> ().Play ("Anim_Gameplay_Settings_Title");

		buttons.transform.GetComponent<Animator> ().enabled = true;
		buttons.transform.GetComponent<Animator> ().Play ("Anim_Gameplay_Settings_Screen_Buttons");
		
		background.transform.GetComponent<Animator> ().enabled = true;
		background.transform.GetComponent<Animator> ().Play ("Anim_GamePause_BG");

		SoundManeger.Instance.BackButtonPressed ();

	}
  /// <summary>
  /// Marks the toggle that matches the stored track key. The toggle-to-key mapping is not in order:
  /// toggle 3 is "bg5", toggle 4 is "bg3" and toggle 5 is "bg4", matching ChangeMusicType. If the
  /// key matches none of the five, every toggle keeps its current state.
  /// </summary>
  private void InitializeButtons()
  {

    // string.Format turns a non-string stored value into text before the comparisons below.
    string currentMusic = string.Format("{0}", gameManager.playerDetailsDict["SelectedMusic"]);

    if (currentMusic == "bg1")
    {
      musicToggle1.isOn = true;
      musicToggle2.isOn = false;
      musicToggle3.isOn = false;
      musicToggle4.isOn = false;
      musicToggle5.isOn = false;
    }
    else if (currentMusic == "bg2")
    {
      musicToggle1.isOn = false;
      musicToggle2.isOn = true;
      musicToggle3.isOn = false;
      musicToggle4.isOn = false;
      musicToggle5.isOn = false;
    }
	else if (currentMusic == "bg5")
	{
		musicToggle1.isOn = false;
		musicToggle2.isOn = false;
		musicToggle3.isOn = true;
		musicToggle4.isOn = false;
		musicToggle5.isOn = false;
	}
    else if (currentMusic == "bg3")
    {
      musicToggle1.isOn = false;
      musicToggle2.isOn = false;
      musicToggle3.isOn = false;
      musicToggle4.isOn = true;
      musicToggle5.isOn = false;
    }
    else if (currentMusic == "bg4")
    {
      musicToggle1.isOn = false;
      musicToggle2.isOn = false;
      musicToggle3.isOn = false;
      musicToggle4.isOn = false;
      musicToggle5.isOn = true;
    }


  }
	public void MusicButtonClicked () {

		// A missing key is written as "false" (music on), so the check below mutes on the first
		// press, as in the menu.
		if ( !PlayerPrefs.HasKey("isMusicSetToMute") )
			{
				musicOnImage.SetActive (false);
				musicOffImage.SetActive (true);
				musicButtondDisable.SetActive (true);
				PlayerPrefs.SetString("isMusicSetToMute", "false");
			}

		// Trace for a missing key: the block above writes "false", so this test fails and the else
		// branch writes "true" and mutes. Both the main source and the select-music source are
		// muted, so popup previews follow the setting too. Without a SoundManeger, only
		// PlayerPrefs and the images change.
		if ( PlayerPrefs.GetString("isMusicSetToMute") == "true" )
			{
				PlayerPrefs.SetString("isMusicSetToMute", "false");
				musicOnImage.SetActive (true);
				musicOffImage.SetActive (false);
				musicButtondDisable.SetActive (false);
				if ( SoundManeger.Instance != null )
					{
						SoundManeger.Instance.audio.mute = false;
                        SoundManeger.Instance.selectMusicAudioSource.mute = false;
					}
			}
		else
			{
				PlayerPrefs.SetString("isMusicSetToMute", "true");
				musicOnImage.SetActive (false);
				musicOffImage.SetActive (true);
				musicButtondDisable.SetActive (true);
				if ( SoundManeger.Instance != null )
					{
						SoundManeger.Instance.audio.mute = true;
                        SoundManeger.Instance.selectMusicAudioSource.mute = true;
					}
			}
	}


	/// <summary>
	/// A missing key is first written as "true" and then flipped straight to "false" below, so the
	/// first press turns sound off. AudioListener.volume is global, so this silences every source,
	/// music included, unlike the mute flags in MusicButtonClicked.
	/// </summary>
	public void VolumeButtonClicked () {
		
		if ( !PlayerPrefs.HasKey("isSoundEnabled") )
				{
					PlayerPrefs.SetString("isSoundEnabled", "true");
					sfxOnImage.SetActive (true);
					sfxOffImage.SetActive (false);
				}

		
		if ( PlayerPrefs.GetString("isSoundEnabled") == "true" )
				{
					PlayerPrefs.SetString("isSoundEnabled", "false");
					AudioListener.volume = 0;
					sfxOnImage.SetActive (false);
					sfxOffImage.SetActive (true);
				}
		else
				{
					PlayerPrefs.SetString("isSoundEnabled", "true");
					AudioListener.volume = 1;
					sfxOnImage.SetActive (true);
					sfxOffImage.SetActive (false);
				}
	}

	/// <summary>
	/// Starts the reverse clips for the title, buttons, background and back button, then lets the
	/// coroutine switch screens once they have had time to play. Starting the coroutine by its name
	/// lets StopCoroutine("ButtonsReverseAnimate") cancel it.
	/// </summary>
	public void BackButtonClicked () {


		SoundManeger.Instance.BackButtonPressed ();

		title.transform.GetComponent<Animator> ().Play ("Anim_Gameplay_Settings_Title_Rev");

		buttons.transform.GetComponent<Animator> ().Play ("Anim_Gameplay_Settings_Screen_Buttons_Rev");
		
		background.transform.GetComponent<Animator> ().Play ("Anim_GamePause_BG_Rev");
		
		backButtonAnimate.transform.GetComponent<Animator> ().Play ("Anim_Settings_Screen_Back_Button_Rev");
		
		StartCoroutine ("ButtonsReverseAnimate");
	}


	IEnumerator ButtonsReverseAnimate () {
		
		// Waits 0.5 s in real time, which keeps advancing when Time.timeScale is 0, unlike scaled
		// waits.
		float pauseEndTime = Time.realtimeSinceStartup + 0.5f;
		while (Time.realtimeSinceStartup < pauseEndTime) 
			{
			
				yield return 0;

			}
	
		// The pause UI is activated before the settings UI is hidden, after the reverse clips have
		// had their half second.
		GameplayUIManager.Instance.pauseUI.SetActive (true);
		GameplayUIManager.Instance.settingsUI.SetActive (false);

	}

	/// <summary>
	/// DeleteAll clears every PlayerPrefs key, including the music and sound flags read by
	/// OnEnable. After one real second the coroutine tears down and reloads the menu.
	/// </summary>
	public void RestData () {

		PlayerPrefs.DeleteAll ();
        StartCoroutine(WaitForReload());

	}

    IEnumerator WaitForReload()
    {
        // Real time: the pause holds Time.timeScale at 0.
        float reloadTime = Time.realtimeSinceStartup + 1f;
        while (Time.realtimeSinceStartup < reloadTime)
            yield return 0;
        Destroy(DatabaseManager.Instance.gameObject);
        // Time.timeScale carries across scene loads, so it is reset to 1 here, before MainMenu
        // loads.
        Time.timeScale = 1;
        Application.LoadLevel("MainMenu");
    }
	/// <summary>
	/// Purchase flags are applied before InitializeButtons, so locked toggles are already
	/// non-interactable when the selection is shown. The main audio source is disabled and the
	/// select-music source enabled, so track previews play only on the latter.
	/// </summary>
	public void MusicSelectionPopUpEnable () {
		
		backButton.SetActive (false);
		
		backToSettingsButton.SetActive (true);
		
		musicSelectionPopUp.SetActive (true);

      CheckMusicPurchased();
      InitializeButtons();
	  SoundManeger.Instance.audio.enabled = false;
	  SoundManeger.Instance.selectMusicAudioSource.enabled = true;
	}




	/// <summary>
	/// Undoes MusicSelectionPopUpEnable: it restores the back button, hides the popup and swaps the
	/// enabled audio source back.
	/// </summary>
	public void MusicSelectionPopUpDisable () {
		
		backButton.SetActive (true);
		
		backToSettingsButton.SetActive (false);
		
		musicSelectionPopUp.SetActive (false);

		SoundManeger.Instance.BackButtonPressed ();

      SoundManeger.Instance.audio.enabled = true;
	  SoundManeger.Instance.selectMusicAudioSource.enabled = false;
	}


	/// <summary>
	/// Only an exact "false" locks a track, and any other value leaves its toggle interactable.
	/// Toggle 1 is never locked. Music2 is read through string.Format, while Music3 to Music5 are
	/// cast straight to string, so those three entries must hold strings or the cast throws.
	/// </summary>
	public void CheckMusicPurchased () {

	string musicTwoStatus = string.Format("{0}",gameManager.playerDetailsDict["Music2"]);
if ( musicTwoStatus == "false" )
  musicToggle2.interactable = false;
        else
            musicToggle2.interactable = true;

string musicThreeStatus = (string)Singleton.Instance.playerDetailsDict["Music3"];
if ( musicThreeStatus == "false" )
  musicToggle3.interactable = false;
else
    musicToggle3.interactable = true;

string musicFourStatus = (string)Singleton.Instance.playerDetailsDict["Music4"];
if ( musicFourStatus == "false" )
  musicToggle4.interactable = false;
        else
            musicToggle4.interactable = true;

string musicFiveStatus = (string)Singleton.Instance.playerDetailsDict["Music5"];
if ( musicFiveStatus == "false" )
  musicToggle5.interactable = false;
    else
        musicToggle5.interactable = true;
}

  /// <summary>
  /// Acts only when the toggle for the given index is on, so a call from a toggle switching off
  /// does nothing, and so does an index outside 1–5. Each branch stops the current music,
  /// highlights one label, stores the track key, saves, then selects and plays the new track.
  /// Example: index 4 stores "bg3", not "bg4".
  /// </summary>
  public void ChangeMusicType(int index)
  {

    if (index == 1 && musicToggle1.isOn)
    {
      SoundManeger.Instance.StopMusic();
      musicOneText.color = creamColor;
      musicTwoText.color = Color.white;
		musicThreeText.color = Color.white;
      musicFourText.color = Color.white;
      musicFiveText.color = Color.white;
      gameManager.playerDetailsDict["SelectedMusic"] = "bg1";

      // The whole dictionary is serialized, so every player detail is rewritten under
      // playerDetailsKey, not just the selection.
      string data = MiniJSON.Json.Serialize(gameManager.playerDetailsDict);
      DatabaseManager.Instance.SaveData(DatabaseManager.Instance.playerDetailsKey, data);

      SoundManeger.Instance.SelectMusic();
      SoundManeger.Instance.PlayMusicthroughSelectMusicAudioSource();
    }

    if (index == 2 && musicToggle2.isOn)
    {
      SoundManeger.Instance.StopMusic();
      musicOneText.color = Color.white;
      musicTwoText.color = creamColor;
	  musicThreeText.color = Color.white;
	  musicFourText.color = Color.white;
      musicFiveText.color = Color.white;
      gameManager.playerDetailsDict["SelectedMusic"] = "bg2";

      string data = MiniJSON.Json.Serialize(gameManager.playerDetailsDict);
      DatabaseManager.Instance.SaveData(DatabaseManager.Instance.playerDetailsKey, data);

      SoundManeger.Instance.SelectMusic();
      SoundManeger.Instance.PlayMusicthroughSelectMusicAudioSource();
    }

	if (index == 3 && musicToggle3.isOn)
	{
		SoundManeger.Instance.StopMusic();
		musicOneText.color = Color.white;
		musicTwoText.color = Color.white;
		musicThreeText.color = creamColor;
		musicFourText.color = Color.white;
		musicFiveText.color = Color.white;
		// Toggle 3 maps to "bg5", matching InitializeButtons.
		gameManager.playerDetailsDict["SelectedMusic"] = "bg5";

		string data = MiniJSON.Json.Serialize(gameManager.playerDetailsDict);
		DatabaseManager.Instance.SaveData(DatabaseManager.Instance.playerDetailsKey, data);

		SoundManeger.Instance.SelectMusic();
		SoundManeger.Instance.PlayMusicthroughSelectMusicAudioSource();
	}


    if (index == 4 && musicToggle4.isOn)
    {
      SoundManeger.Instance.StopMusic();
      musicOneText.color = Color.white;
      musicTwoText.color = Color.white;
      musicThreeText.color = Color.white;
      musicFourText.color = creamColor;
      musicFiveText.color = Color.white;
      gameManager.playerDetailsDict["SelectedMusic"] = "bg3";

      string data = MiniJSON.Json.Serialize(gameManager.playerDetailsDict);
      DatabaseManager.Instance.SaveData(DatabaseManager.Instance.playerDetailsKey, data);

      SoundManeger.Instance.SelectMusic();
      SoundManeger.Instance.PlayMusicthroughSelectMusicAudioSource();
    }

    if (index == 5 && musicToggle5.isOn)
    {
      SoundManeger.Instance.StopMusic();
      musicOneText.color = Color.white;
      musicTwoText.color = Color.white;
      musicThreeText.color = Color.white;
      musicFourText.color = Color.white;
      musicFiveText.color = creamColor;
      gameManager.playerDetailsDict["SelectedMusic"] = "bg4";

      string data = MiniJSON.Json.Serialize(gameManager.playerDetailsDict);
      DatabaseManager.Instance.SaveData(DatabaseManager.Instance.playerDetailsKey, data);

      SoundManeger.Instance.SelectMusic();
      SoundManeger.Instance.PlayMusicthroughSelectMusicAudioSource();
    }
  }
 }
