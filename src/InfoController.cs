/*
 * Runs the info screen. Enabling it hides the main menu and resets the scrolled content. The back
 * button plays reverse animations, waits, then returns to the menu the screen came from. In the
 * MainMenu scene it replays the home-screen reverse animations; in any other scene it reopens the
 * gameplay pause menu.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

public class InfoController : MonoBehaviour
{

    public GameObject mainMenu;
    public GameObject titleGlowImage;
    public GameObject titleAniamte;
    public GameObject backButton;
    public GameObject infoContent;

    public void OnEnable()
    {
        mainMenu.SetActive(false);
        titleGlowImage.SetActive(true);
      infoContent.transform.localPosition = new Vector3(0, 0, 0);
    }

    public void BackButtonClicked()
    {
        StartCoroutine("InfoScreenReverseAnimate");
    }

    IEnumerator InfoScreenReverseAnimate()
    {
        titleAniamte.transform.GetComponent<Animator>().Play("Anim_Settings_Screen_Title_Rev");
        backButton.transform.GetComponent<Animator>().Play("Anim_Back_Button_Rev");

        // The wait is measured with realtimeSinceStartup, so the half-second still passes when
        // timeScale is 0, as it is while the game is paused.
        float pauseEndTime = Time.realtimeSinceStartup + 0.5f;
        while (Time.realtimeSinceStartup < pauseEndTime)
        {
            yield return 0;
        }

        mainMenu.SetActive(true);
        infoContent.transform.localPosition = new Vector3(0, 0, 0);
        // Deactivating this object stops its coroutines only at their next yield, and none
        // follows, so the lines below still run.
        gameObject.SetActive(false);

        if (Application.loadedLevelName == "MainMenu")
        {
            MainMenuUIManager.Instance.settings.SetActive(false);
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



}
