/*
 * Drives the settings screen. On enable it hides the main menu and restores the music and sound
 * button visuals from the PlayerPrefs string flags "true"/"false". It also shows or hides the
 * restore button from the shared player dictionary and fills in the login label after a short
 * delay. Button handlers flip those flags and mute audio, and they open or close the terms panel
 * and the music selection popup. The chosen track key is written into the Singleton dictionary,
 * serialized with MiniJSON and saved through DatabaseManager. Closing returns either to the main
 * menu or to the gameplay pause UI, depending on the loaded scene's name.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class SettingsUIManager : MonoBehaviour
{
    public GameObject mainMenu;
    public GameObject TNCContent;
    public Vector3 prePos;
    public GameObject TNCPanel;
    public GameObject SettingsPanel;
    public GameObject TNCContents;
    public GameObject musicOnImage;
    public GameObject musicOffImage;
    public GameObject sfxOnImage;
    public GameObject sfxOffImage;
    public GameObject arrowImage;
    public GameObject connectionPopUp;
    public GameObject musicButtondDisable;
    public GameObject backButton;
    public GameObject restoreButton;
    public GameObject musicSelectionPopUp;
    public Text musicOneText;
    public Text musicTwoText;
    public Text musicThreeText;
    public Text musicFourText;
    public Text musicFiveText;
    public Text loginText;
    public GameObject titleGlowImage;
    public GameObject buttonsAnimate;
    public GameObject titleAniamte;
    public Toggle musicToggle1;
    public Toggle musicToggle2;
    public Toggle musicToggle3;
    public Toggle musicToggle4;
    public Toggle musicToggle5;
    public GameObject transBg;

    /// <summary>
    /// Shared player data: a field initializer, so the singleton is fetched when this component is
    /// constructed, before Awake. Its playerDetailsDict supplies InAppRestored, SelectedMusic and
    /// the Music2–Music5 purchase flags.
    /// </summary>
    private Singleton gameManager = Singleton.GetInstance();
    /// <summary>
    /// Highlight colour for the selected track's label; each byte value is divided by 255 to fit
    /// Unity's 0–1 channel range.
    /// </summary>
    Color creamColor = new Color(235f / 255f, 197f / 255f, 130f / 255f);
    void Awake()
    {
        // Awake runs before the first OnEnable, so this captures the content position as laid out
        // in the scene, before OnEnable moves it to the origin.
        prePos = TNCContent.transform.localPosition;
    }
    public void OnEnable()
    {
        // Started first but finishes 0.3 seconds later, so the login label is filled in after the
        // rest of this setup.
        StartCoroutine(CheckLoginText());
        mainMenu.SetActive(false);
        titleGlowImage.SetActive(true);
        musicSelectionPopUp.SetActive(false);
        arrowImage.SetActive(false);
        // Scrolls the terms content back to its top each time the screen opens.
        TNCContent.transform.localPosition = new Vector3(0, 0, 0);
        MainMenuUIManager.Instance.tournamentPopUp.SetActive(false);
        // When the key has never been written, the images keep whatever state the scene gave them.
        if (PlayerPrefs.HasKey("isMusicSetToMute"))
        {
            if (PlayerPrefs.GetString("isMusicSetToMute") == "true")
            {
                musicOnImage.SetActive(false);
                musicOffImage.SetActive(true);
                // Shown only while music is muted; it overlays the music selection button.
                musicButtondDisable.SetActive(true);
            }
            else
            {
                musicOnImage.SetActive(true);
                musicOffImage.SetActive(false);
                musicButtondDisable.SetActive(false);
            }
        }
        // Same pattern for sound effects, except that "true" here means enabled rather than muted.
        if (PlayerPrefs.HasKey("isSoundEnabled"))
        {
            if (PlayerPrefs.GetString("isSoundEnabled") == "true")
            {
                sfxOnImage.SetActive(true);
                sfxOffImage.SetActive(false);
            }
            else
            {
                sfxOnImage.SetActive(false);
                sfxOffImage.SetActive(true);
            }
        }
        ShowingRestoreButton();
        // Plays the back or transition sound as the screen appears.
        SoundManeger.Instance.BackButtonPressed();
    }

    /// <summary>
    /// show or hide the restore button
    /// </summary>
    void ShowingRestoreButton()
    {
        // The value is formatted to text and then parsed, so it must read "true" or "false" in any
        // letter case, with surrounding whitespace allowed. Anything else, including a null value
        // that formats to an empty string, makes bool.Parse throw a FormatException.
        bool isRestored = bool.Parse(string.Format("{0}", gameManager.playerDetailsDict["InAppRestored"]));
        if (isRestored == true)
        {
            restoreButton.SetActive(false);
        }
        else
        {
            restoreButton.SetActive(true);
        }
    }

    void InitializeButtons()
    {
        // Mirrors the stored key onto the toggles. The mapping is bg1→toggle 1, bg2→2, bg5→3,
        // bg3→4 and bg4→5, matching the keys ChangeMusicType writes. An unrecognised key falls
        // through the switch and leaves every toggle unchanged.
        string selctedMusic = string.Format("{0}", gameManager.playerDetailsDict["SelectedMusic"]);
        switch (selctedMusic)
        {
            case "bg1":

                // The matching toggle is set only if it is currently off, and every other toggle
                // is forced off.
                if (musicToggle1.isOn == false)
                {
                    Debug.Log("musicToggle1");
                    musicToggle1.isOn = true;

                }
                musicToggle2.isOn = false;
                musicToggle3.isOn = false;
                musicToggle4.isOn = false;
                musicToggle5.isOn = false;

                break;

            case "bg2":
                musicToggle1.isOn = false;
                if (musicToggle2.isOn == false)
                {
                    Debug.Log("musicToggle2");
                    musicToggle2.isOn = true;
                }

                musicToggle3.isOn = false;
                musicToggle4.isOn = false;
                musicToggle5.isOn = false;
                break;

            case "bg5":
                Debug.Log("musicToggle3.isOn " + musicToggle3.isOn);
                musicToggle1.isOn = false;
                musicToggle2.isOn = false;
                if (musicToggle3.isOn == false)
                {
                    Debug.Log("musicToggle3.isOn change it to true");
                    musicToggle3.isOn = true;

                }
                musicToggle4.isOn = false;
                musicToggle5.isOn = false;
                break;

            case "bg3":
                musicToggle1.isOn = false;
                musicToggle2.isOn = false;
                musicToggle3.isOn = false;
                if (musicToggle4.isOn == false)
                {
                    Debug.Log("musicToggle4");
                    musicToggle4.isOn = true;
                }
                musicToggle5.isOn = false;
                break;

            case "bg4":
                musicToggle1.isOn = false;
                musicToggle2.isOn = false;
                musicToggle3.isOn = false;
                musicToggle4.isOn = false;
                if (musicToggle5.isOn == false)
                {
                    Debug.Log("musicToggle5");
                    musicToggle5.isOn = true;
                }
                break;

        }
    }

    /// <summary>
    /// checking weather the user is logined or not.
    /// </summary>
    /// <returns></returns>
    IEnumerator CheckLoginText()
    {
        // WaitForSeconds counts scaled game time. FB.IsLoggedIn is read once when the wait ends,
        // and the label is not refreshed again while the screen stays open.
        yield return new WaitForSeconds(0.3f);
        if (FB.IsLoggedIn)
        {
            loginText.text = "Logout";
        }
        else
        {
            loginText.text = "Login";
        }
    }



    /// <summary>
    /// Swithing music On/Off 
    /// </summary>
    public void MusicButtonClicked()
    {
        // With no stored key, the flag is first seeded as "false" (not muted). The check below
        // then sees "false" and takes the else branch. Trace: missing key → "false" → else →
        // "true" and muted, so the first click ever mutes the music.
        if (!PlayerPrefs.HasKey("isMusicSetToMute"))
        {
            musicButtondDisable.SetActive(false);
            musicOnImage.SetActive(true);
            musicOffImage.SetActive(false);
            PlayerPrefs.SetString("isMusicSetToMute", "false");
        }

        if (PlayerPrefs.GetString("isMusicSetToMute") == "true")
        {
            PlayerPrefs.SetString("isMusicSetToMute", "false");
            musicButtondDisable.SetActive(false);
            musicOnImage.SetActive(true);
            musicOffImage.SetActive(false);
            // Muting reaches both the main music source and the preview source used by the
            // selection popup. The null check lets the prefs and images still update when no
            // SoundManeger exists.
            if (SoundManeger.Instance != null)
            {
                SoundManeger.Instance.audio.mute = false;
                SoundManeger.Instance.selectMusicAudioSource.mute = false;
            }

        }
        else
        {
            PlayerPrefs.SetString("isMusicSetToMute", "true");
            musicButtondDisable.SetActive(true);
            musicOnImage.SetActive(false);
            musicOffImage.SetActive(true);
            if (SoundManeger.Instance != null)
            {
                SoundManeger.Instance.audio.mute = true;
                SoundManeger.Instance.selectMusicAudioSource.mute = true;
            }
        }
    }

    /// <summary>
    /// showing Terms-N-Conditions Panel
    /// </summary>
    public void TermsNConditionsOpen()
    {
        // The back and restore buttons are hidden while the terms panel is up.
        // TermsNConditionsClose brings them back.
        backButton.SetActive(false);
        restoreButton.SetActive(false);
        TNCPanel.SetActive(true);
        TNCContents.SetActive(true);
        arrowImage.SetActive(true);
        SettingsPanel.SetActive(false);
    }

    /// <summary>
    /// closing Terms-N-Conditions Panel
    /// </summary>
    public void TermsNConditionsClose()
    {
        // Resets the scroll position so the next opening starts at the top.
        TNCContent.transform.localPosition = new Vector3(0, 0, 0);
        TNCPanel.SetActive(false);
        TNCContents.SetActive(false);
        arrowImage.SetActive(false);
        SettingsPanel.SetActive(true);
        backButton.SetActive(true);
        // The restore button is not simply re-enabled but re-evaluated from InAppRestored, so it
        // stays hidden once a restore has been recorded.
        ShowingRestoreButton();
    }




    /// <summary>
    /// Swithing Volume On/Off 
    /// </summary>
    public void VolumeButtonClicked()
    {
        // Mirrors the music logic with the opposite meaning. A missing key is seeded "true", the
        // then-branch flips it to "false", and the volume drops to 0. So the first click ever
        // turns sound off.
        if (!PlayerPrefs.HasKey("isSoundEnabled"))
        {
            PlayerPrefs.SetString("isSoundEnabled", "true");
            sfxOnImage.SetActive(true);
            sfxOffImage.SetActive(false);
        }
        if (PlayerPrefs.GetString("isSoundEnabled") == "true")
        {
            PlayerPrefs.SetString("isSoundEnabled", "false");
            // AudioListener.volume is global and silences every source in the scene, while the
            // music button mutes only the two SoundManeger sources.
            AudioListener.volume = 0.0f;
            sfxOnImage.SetActive(false);
            sfxOffImage.SetActive(true);
        }
        else
        {
            PlayerPrefs.SetString("isSoundEnabled", "true");
            AudioListener.volume = 1;
            sfxOnImage.SetActive(true);
            sfxOffImage.SetActive(false);
        }
    }

    /// <summary>
    /// closing the setting and showing the mainMenu.
    /// </summary>
    public void CloseButtonClicked()
    {
        // The scene name decides which manager owns the settings UI. Any scene not named
        // "MainMenu" is treated as gameplay and returns to the pause UI.
        if (Application.loadedLevelName == "MainMenu")
        {
            MainMenuUIManager.Instance.settings.SetActive(false);
            mainMenu.SetActive(true);
        }
        else
        {
            GameplayUIManager.Instance.settingsUI.SetActive(false);
            GameplayUIManager.Instance.pauseUI.SetActive(true);
        }
    }







    /// <summary>
    /// button clicked to go back to the MainMenu screen.
    /// </summary>
    public void BackButtonClicked()
    {
        MainMenuUIManager.Instance.tournamentPopUp.SetActive(false);
        SoundManeger.Instance.BackButtonPressed();
        // The coroutine is started by its name as a string.
        StartCoroutine("SettingsScreenReverseAnimate");
    }

    /// <summary>
    ///  playing the animation for Settings Screen reverse
    /// </summary>
    IEnumerator SettingsScreenReverseAnimate()
    {
        // All four reverse animations start in the same frame, and the wait below gives them half
        // a second to play before the panels switch.
        titleAniamte.transform.GetComponent<Animator>().Play("Anim_Settings_Screen_Title_Rev");
        buttonsAnimate.transform.GetComponent<Animator>().Play("Anim_Settings_Screen_Content_Rev");
        backButton.transform.GetComponent<Animator>().Play("Anim_Back_Button_Rev");
        restoreButton.transform.GetComponent<Animator>().Play("Anim_Restore_Btn_Rev");
        // Time.realtimeSinceStartup ignores Time.timeScale, so this half-second wait still ends
        // when game time is frozen. yield return 0 resumes on the next frame.
        float pauseEndTime = Time.realtimeSinceStartup + .5f;
        while (Time.realtimeSinceStartup < pauseEndTime)
        {
            yield return 0;
        }
        // Activated in both branches, before the scene check.
        mainMenu.SetActive(true);
        if (Application.loadedLevelName == "MainMenu")
        {
            MainMenuUIManager.Instance.settings.SetActive(false);
            // Plays the home screen's reverse clips so its elements animate back in as settings
            // closes.
            MainMenuUIManager.Instance.playButtons.transform.GetComponent<Animator>().Play("Anim_HomeScreen_Buttons_rev");
            MainMenuUIManager.Instance.arrowButtons.transform.GetComponent<Animator>().Play("Anim_HomeScreen_Arrow_Buttons_Rev");
            MainMenuUIManager.Instance.characterRonnie_Cop.transform.GetComponent<Animator>().Play("Anim_HomeScreen_CharacterImage_Rev");
            MainMenuUIManager.Instance.lNTButtons.transform.GetComponent<Animator>().Play("Anim_L&S_Buttons_Rev");
            MainMenuUIManager.Instance.fbSharePanelAnim.transform.GetComponent<Animator>().Play("Anim_fbSharePanel_Rev");
        }
        else
        {
            GameplayUIManager.Instance.settingsUI.SetActive(false);
            GameplayUIManager.Instance.pauseUI.SetActive(true);
        }
    }






    /// <summary>
    /// Loging in and out from the facebook account.
    /// </summary>
    public void LoginNLogout()
    {
        // The translucent background stays up during the connectivity check. It is cleared in
        // connectionPoPupOkClicked when the failure popup is dismissed.
        transBg.SetActive(true);
        StartCoroutine(NetCheckAndLogin());
    }

    /// <summary>
    /// check for netConnection and if connected logs in else throwing out a popup.
    /// </summary>
    /// <returns></returns>
    IEnumerator NetCheckAndLogin()
    {
        // A plain web request is used as a connectivity probe: a null error after it completes
        // counts as being online. Only then is OnlineManager asked to toggle the Facebook session.
        WWW googleURLCheck = new WWW("http://www.google.com");
        yield return googleURLCheck;
        if (googleURLCheck.error == null)
        {
            OnlineManager.Instance.LoginAndLogout();
        }
        else
        {
            connectionPopUp.SetActive(true);
        }
    }

    /// <summary>
    /// closing the connectionLost popUp
    /// </summary>
    public void connectionPoPupOkClicked()
    {
        transBg.SetActive(false);
        connectionPopUp.SetActive(false);
    }

    /// <summary>
    /// reset Data
    /// </summary>
    public void RestData()
    {
        // Wipes every PlayerPrefs key, including the music and sound flags read in OnEnable.
        PlayerPrefs.DeleteAll();
        StartCoroutine(WaitForReload());
    }
    IEnumerator WaitForReload()
    {
        // The MainMenu scene reloads after one second so that it starts again from the cleared
        // prefs; the kept DatabaseManager goes first, so the scene's copy loads them.
        yield return new WaitForSeconds(1f);
        Destroy(DatabaseManager.Instance.gameObject);
        Application.LoadLevel("MainMenu");
    }


    /// <summary>
    /// While clickin on Select Music button (displaying) music slection popUp.
    /// </summary>
    public void MusicSelectionPopUpEnable()
    {
        backButton.SetActive(false);
        restoreButton.SetActive(false);
        // CheckMusicPurchased runs before InitializeButtons, so locked tracks are already
        // non-interactable when the stored selection is applied to the toggles.
        musicSelectionPopUp.SetActive(true);
        CheckMusicPurchased();
        InitializeButtons();
        SoundManeger.Instance.PauseMusic();
        // The main music source is disabled and this object's own AudioSource is enabled while the
        // popup is open. The chosen track then previews through the select music source.
        SoundManeger.Instance.audio.enabled = (false);
        audio.enabled = (true);
        SoundManeger.Instance.PlayMusicthroughSelectMusicAudioSource();
    }

    /// <summary>
    /// While the back psh is pressed in music selection panel.
    /// </summary>
    public void MusicSelectionPopUpDisable()
    {
        backButton.SetActive(true);
        ShowingRestoreButton();
        musicSelectionPopUp.SetActive(false);
        // Reverses MusicSelectionPopUpEnable: this object's source is stopped and disabled, and
        // the SoundManeger main source is enabled again.
        audio.Stop();
        SoundManeger.Instance.BackButtonPressed();
        SoundManeger.Instance.audio.enabled = (true);
        audio.enabled = (false);
    }

    /// <summary>
    /// Checking weather the User purchased the music account if he didnt then it disables the button otherwise enables it
    /// </summary>
    public void CheckMusicPurchased()
    {
        // Only the exact string "false" locks a track; any other value, including "False", leaves
        // it interactable. Music2 is formatted to text, so any value type works, while the direct
        // casts below throw InvalidCastException if the stored value is not a string. Track 1 is
        // never locked here.
        string mus2 = string.Format("{0}", gameManager.playerDetailsDict["Music2"]);
        if (mus2 == "false")
        {
            musicToggle2.interactable = false;
        }
        else
        {
            musicToggle2.interactable = true;
        }

        // Reads through Singleton.Instance, whereas Music2 uses the gameManager field.
        string mus3 = (string)Singleton.Instance.playerDetailsDict["Music3"];
        if (mus3 == "false")
        {
            musicToggle3.interactable = false;
        }
        else
        {
            musicToggle3.interactable = true;
        }

        string mus4 = (string)Singleton.Instance.playerDetailsDict["Music4"];
        if (mus4 == "false")
        {
            musicToggle4.interactable = false;
        }
        else
        {
            musicToggle4.interactable = true;
        }

        string mus5 = (string)Singleton.Instance.playerDetailsDict["Music5"];
        if (mus5 == "false")
        {
            musicToggle5.interactable = false;
        }
        else
        {
            musicToggle5.interactable = true;
        }
    }

    /// <summary>
    /// Called with a 1–5 index from the toggles. Each branch acts only when its toggle is on, so a
    /// call while that toggle is off does nothing, and an index outside 1–5 also does nothing. The
    /// index does not map to the same key number: for example, index 3 writes "bg5", and index 4
    /// writes "bg3".
    /// </summary>
    public void ChangeMusicType(int index)
    {
        if (index == 1 && musicToggle1.isOn == true)
        {
            musicOneText.color = creamColor;
            musicTwoText.color = Color.white;
            musicThreeText.color = Color.white;
            musicFourText.color = Color.white;
            musicFiveText.color = Color.white;
            // The whole player dictionary is re-serialized and saved under playerDetailsKey, so
            // every other field is written back too.
            gameManager.playerDetailsDict["SelectedMusic"] = "bg1";
            var jsonData = MiniJSON.Json.Serialize(gameManager.playerDetailsDict);
            DatabaseManager.Instance.SaveData(DatabaseManager.Instance.playerDetailsKey, jsonData);
            //music selction
            SoundManeger.Instance.PauseSelectAudioSourceMusic();
            SoundManeger.Instance.SelectMusic();
            SoundManeger.Instance.PlayMusicthroughSelectMusicAudioSource();
        }

        if (index == 2 && musicToggle2.isOn == true)
        {
            musicOneText.color = Color.white;
            musicTwoText.color = creamColor;
            musicThreeText.color = Color.white;
            musicFourText.color = Color.white;
            musicFiveText.color = Color.white;
            gameManager.playerDetailsDict["SelectedMusic"] = "bg2";
            var jsonData = MiniJSON.Json.Serialize(gameManager.playerDetailsDict);
            DatabaseManager.Instance.SaveData(DatabaseManager.Instance.playerDetailsKey, jsonData);
            //music selction
            SoundManeger.Instance.PauseSelectAudioSourceMusic();
            SoundManeger.Instance.SelectMusic();
            SoundManeger.Instance.PlayMusicthroughSelectMusicAudioSource();
        }

        if (index == 3 && musicToggle3.isOn == true)
        {
            musicOneText.color = Color.white;
            musicTwoText.color = Color.white;
            musicThreeText.color = creamColor;
            musicFourText.color = Color.white;
            musicFiveText.color = Color.white;
            // Toggle 3 maps to "bg5", the same pairing InitializeButtons reads back.
            gameManager.playerDetailsDict["SelectedMusic"] = "bg5";
            var jsonData = MiniJSON.Json.Serialize(gameManager.playerDetailsDict);
            DatabaseManager.Instance.SaveData(DatabaseManager.Instance.playerDetailsKey, jsonData);
            //music selction
            SoundManeger.Instance.PauseSelectAudioSourceMusic();
            SoundManeger.Instance.SelectMusic();
            SoundManeger.Instance.PlayMusicthroughSelectMusicAudioSource();
        }

        if (index == 4 && musicToggle4.isOn == true)
        {
            musicOneText.color = Color.white;
            musicTwoText.color = Color.white;
            musicThreeText.color = Color.white;
            musicFourText.color = creamColor;
            musicFiveText.color = Color.white;
            // Toggle 4 maps to "bg3".
            gameManager.playerDetailsDict["SelectedMusic"] = "bg3";
            var jsonData = MiniJSON.Json.Serialize(gameManager.playerDetailsDict);
            DatabaseManager.Instance.SaveData(DatabaseManager.Instance.playerDetailsKey, jsonData);
            //music selction
            SoundManeger.Instance.PauseSelectAudioSourceMusic();
            SoundManeger.Instance.SelectMusic();
            SoundManeger.Instance.PlayMusicthroughSelectMusicAudioSource();
        }

        if (index == 5 && musicToggle5.isOn == true)
        {
            musicOneText.color = Color.white;
            musicTwoText.color = Color.white;
            musicThreeText.color = Color.white;
            musicFourText.color = Color.white;
            musicFiveText.color = creamColor;
            // Toggle 5 maps to "bg4".
            gameManager.playerDetailsDict["SelectedMusic"] = "bg4";
            var jsonData = MiniJSON.Json.Serialize(gameManager.playerDetailsDict);
            DatabaseManager.Instance.SaveData(DatabaseManager.Instance.playerDetailsKey, jsonData);
            //music selction
            SoundManeger.Instance.PauseSelectAudioSourceMusic();
            SoundManeger.Instance.SelectMusic();
            SoundManeger.Instance.PlayMusicthroughSelectMusicAudioSource();
        }
    }
}
