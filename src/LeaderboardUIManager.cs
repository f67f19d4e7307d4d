using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

/// <summary>
/// Leaderboard screen. Opening it checks the connection and the Facebook login, then asks
/// OnlineManager for the scores.
/// </summary>
public class LeaderBoardUIManager : MonoBehaviour
{
    public GameObject mainMenu;
    public GameObject leaderboardContent;
    public GameObject titleGlowImage;
    public GameObject myRankPopUp;
    public GameObject loginPopUp;
    public GameObject netCheckPopUp;
    public GameObject backButtonAnimate;
    public GameObject myRankButtonAnimate;
    public GameObject titleAnimate;
    public GameObject leaderBoardMessage;
    private int attempts;

    /// <summary>
    /// This function will be called when Leaderboard screen is active
    /// </summary>
    private void OnEnable()
    {
        // Started by name, so the coroutine can be stopped by name as well.
        StartCoroutine("NetCheckAndLogin");
        GameObject leaderBoardTransBG = OnlineManager.Instance.leaderBoardTransBG;
        leaderBoardTransBG.SetActive(true);
        mainMenu.SetActive(false);
        MainMenuUIManager.Instance.tournamentPopUp.SetActive(false);
        titleGlowImage.SetActive(true);
        myRankPopUp.SetActive(false);
        leaderBoardMessage.SetActive(false);
    }

    /// <summary>
    /// This function will be called when the back buttton is clicked and it will reverse the Animation of the Btn
    /// </summary>
    public void BackButtonClicked()
    {
        // Destroys the rows so a later visit does not show them twice; the destruction takes
        // effect at the end of the frame.
        foreach (Transform content in leaderboardContent.transform)
        {
			Destroy(content.gameObject);
        }
        MainMenuUIManager.Instance.tournamentPopUp.SetActive(false);
        StartCoroutine("LeaderBoardScreenReverseAnimate");

    }

    /// <summary>
    /// This function will do all the animation at a perticular duration
    /// </summary>
    IEnumerator LeaderBoardScreenReverseAnimate()
    {
        backButtonAnimate.transform.GetComponent<Animator>().Play("Anim_Back_Button_Rev");
        myRankButtonAnimate.transform.GetComponent<Animator>().Play("Anim_Leaderboard_MyRankButton_Rev");
        titleAnimate.transform.GetComponent<Animator>().Play("Anim_Leaderboard_Title_Rev");
        // A real-time wait of 0.6 s lets the reverse animations play before the main menu comes
        // back.
        float pauseEndTime = Time.realtimeSinceStartup + 0.6f;
        while (Time.realtimeSinceStartup < pauseEndTime)
        {
            yield return 0;
        }

        mainMenu.SetActive(true);
        MainMenuUIManager.Instance.leaderboardScreen.SetActive(false);
        // Puts the scroll content back at its starting offset, ready for the next visit.
        leaderboardContent.transform.localPosition = new Vector3(0, 500.3f, 0);
        MainMenuUIManager.Instance.playButtons.transform.GetComponent<Animator>().Play("Anim_HomeScreen_Buttons_rev");
        MainMenuUIManager.Instance.arrowButtons.transform.GetComponent<Animator>().Play("Anim_HomeScreen_Arrow_Buttons_Rev");
        MainMenuUIManager.Instance.characterRonnie_Cop.transform.GetComponent<Animator>().Play("Anim_HomeScreen_CharacterImage_Rev");
        MainMenuUIManager.Instance.lNTButtons.transform.GetComponent<Animator>().Play("Anim_L&S_Buttons_Rev");
        MainMenuUIManager.Instance.fbSharePanelAnim.transform.GetComponent<Animator>().Play("Anim_fbSharePanel_Rev");
    }

    /// <summary>
    /// This function will be called when the My rank button is clicked
    /// </summary>
    public void MyRank()
    {
        myRankPopUp.SetActive(true);

        // A message is shown when OnlineManager has no rank for the player.
        if (!OnlineManager.Instance.isMyRankThere)
        {
            leaderBoardMessage.SetActive(true);
        }

    }

    /// <summary>
    /// This Funciton will be called when the ok button in MyRank popup
    /// </summary>
    public void MyRankPopUpOkClick()
    {
        myRankPopUp.SetActive(false);
		leaderBoardMessage.SetActive(false);
    }

    /// <summary>
    /// This function will Check The Net and Login
    /// </summary>
    IEnumerator NetCheckAndLogin()
    {
        // Used as a reachability check: any request error shows the network popup.
        WWW googleURLCheck = new WWW("http://www.google.com");
        yield return googleURLCheck;
        if (googleURLCheck.error == null)
        {
            if (!FB.IsLoggedIn)
            {
                loginPopUp.SetActive(true);
            }
            else
            {
                StartCoroutine("WaitToLogin");
            }
        }
        else
        {
            netCheckPopUp.SetActive(true);
        }
    }


    /// <summary>
    /// This function will be called when the network popup ok btn is clicked
    /// </summary>
    public void netCheckPopUpOkClicked()
    {
        netCheckPopUp.SetActive(false);
        BackButtonClicked();
    }


    /// <summary>
    /// This function will be called when the Login popup Yes button is clicked
    /// </summary>
    public void LoginPopUpYesClicked()
    {
        OnlineManager.Instance.LoginAndLogout();
        // The login result arrives later, so WaitToLogin polls for it, counting from 0 again.
        attempts = 0;
        StartCoroutine("WaitToLogin");
        loginPopUp.SetActive(false);
    }

    /// <summary>
    /// This function will be called when the Login popup No button is clicked
    /// </summary>
    public void LoginPopUpNoClicked()
    {
        loginPopUp.SetActive(false);
        BackButtonClicked();
    }


    /// <summary>
    /// Polls the login state, up to 10 times for each accepted login prompt.
    /// </summary>
    IEnumerator WaitToLogin()
    {
        yield return new WaitForSeconds(0.5f);
        attempts ++;
        if (FB.IsLoggedIn)
        {
            OnlineManager.Instance.GetLeaderBoard();
        }
        else if (attempts < 10)
        {
                // Together with the wait at the top, each retry is about 1 s apart.
                yield return new WaitForSeconds(0.5f);
                StartCoroutine("WaitToLogin");
        }
        else if(attempts >= 10)
        {
            BackButtonClicked();
        }
    }
}
