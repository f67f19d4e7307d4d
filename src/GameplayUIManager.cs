/*
 * Drives the gameplay HUD: health bars, coin counter, power-shot bar, thief counter, hit
 * indicators, and the pause, settings and end screens. The static Instance, set in Awake, lets
 * other classes reach it. Waiting starts on each enable and fills the HUD from the saved-game and
 * upgrade dictionaries after half a second. Update then moves the health bars toward the targets
 * in _playerHealthBar and _thiefHealthBar, and counts the coin display toward PlayerManager's coin
 * count. The fire button fires whichever weapon activeButton last selected, and falls back to the
 * Magnum after each special shot.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class GameplayUIManager : MonoBehaviour
{
    public static GameplayUIManager Instance;
    /// <summary>
    /// kMagnum is the enum's zero value, so currentType starts as Magnum until activeButton picks
    /// another type.
    /// </summary>
    enum ShootTypes { kMagnum, kBazooka, kPowerShot, kFireBall, kNone };
    public Slider powerBar;
    public Image playerHealthBar;
    public Image thiefHealthBar;
    float playerHealthBarMaxLevel;
    public Image timer;
    public GameObject settingsUI;
    public GameObject pauseUI;
    public GameObject playerWinScreen;
    public GameObject playerLoseScreen;
    public GameObject saveCheckpointPopUp;
    public Image reloadBar;
    public bool startCount;
    public Text scoreText;
    public Text coinsText;
    public Text bulletsText;
    public Text thiefLeftText;
    public string powers;
    public GameObject[] CountdownNos;
     public GameObject thiefLeftImage;

    [HideInInspector]
    public int _coinCount;

    [HideInInspector]
    public int _coinCountRCSS;

    [HideInInspector]
    public int coins;

    [HideInInspector]
    public float _playerHealthBar;
    [HideInInspector]
    public float _thiefHealthBar;

    public bool isReloadSoundShouldPlay;
    public bool isReloadActionCalled;
    private ShootTypes currentType;
    public bool isRCSSMode;
    public bool isPauseClicked;
    public GameObject powerShotImage;
    public GameObject playerHealthBarLowImage;
    Singleton gameManager = Singleton.GetInstance();
    public GameObject reviveNPlayButton;
    public GameObject reviveNPlayButtonDisable;
    public GameObject nextButton;
    public GameObject nextButtonForTour;
    public GameObject homeButton;
    public GameObject homeButtonForTour;
    public bool isTournamentComplete;
    public GameObject reloadingText;
    public GameObject fireText;
    public int lastThief;
    public GameObject playerGetHitImage;
    public UnityEngine.UI.Button PauseButton;
    public UnityEngine.UI.Button FireButton;
    public GameObject thiefHealthLowIndication;
    void Awake()
    {
        Instance = this;
        playerGetHitImage.SetActive(false);
    }
    
    /// <summary>
    /// this function will be called when the scene is loaded
    /// </summary>
    void OnEnable()
    {
        playerGetHitImage.SetActive(false);
        StartCoroutine(Waiting());
    }


    private IEnumerator Waiting()
    {
        playerGetHitImage.SetActive(false);
        yield return new WaitForSeconds(0.5f);
        // Only the values 2 and 1 change the thief counter. For 2 it shows the saved thief number
        // out of 30. For 1 it resets the number to 1 and shows it out of 5, 10 or 15, depending on
        // the scene name.
        if (MainMenuUIManager.Instance.testFromWhichScreen == 2)
        {
            thiefLeftText.text = (string)gameManager.savedGameDetail["ThiefNumberfromPlist"] + " / " + "30";
        }
        else if(MainMenuUIManager.Instance.testFromWhichScreen == 1)
        {
            PlayerManager.Instance.currentThiefNumber = 1;
            if(Application.loadedLevelName == "LAGamePlay")
            {
                Instance.thiefLeftText.text = PlayerManager.Instance.currentThiefNumber.ToString() + " / " + "5";
            }
            else if(Application.loadedLevelName == "GCGamePlay")
            {
                Instance.thiefLeftText.text = PlayerManager.Instance.currentThiefNumber.ToString() + " / " + "10";
            }
            else if(Application.loadedLevelName == "AZGamePlay")
            {
                Instance.thiefLeftText.text = PlayerManager.Instance.currentThiefNumber.ToString() + " / " + "15";
            }
           
        }

        // Looks up the player's saved PowerShot level and uses that level's ShotsRequired as the
        // bar's maximum. For example, level "3" reads the Level3 entry, and a ShotsRequired of "5"
        // gives a bar that holds 5. int.Parse and float.Parse throw an exception on text that is
        // not a number.
        IDictionary powerUpgradeDetails = (IDictionary)gameManager.playerDetailsDict["Upgrades"];
        int powerShotLevel = int.Parse((string)powerUpgradeDetails["PowerShot"]);

        IDictionary UpgradeDetails = (IDictionary)gameManager.powerupDetailsDict["PowerShot"];
        IDictionary LevelDetails = (IDictionary)UpgradeDetails["Level" + powerShotLevel];
        powerBar.maxValue = float.Parse(((string)LevelDetails["ShotsRequired"]));




        playerWinScreen.SetActive(false);
        playerLoseScreen.SetActive(false);
        // The bars start full and their targets are set equal to them, so Update has nothing to
        // animate until a target is lowered.
        playerHealthBar.fillAmount = 1;
        thiefHealthBar.fillAmount = 1;
        _thiefHealthBar = thiefHealthBar.fillAmount;
        _playerHealthBar = playerHealthBar.fillAmount;
        coins = 0;
        // The flag is cleared after use, so one request runs the countdown only once.
        if (MainMenuUIManager.Instance.ShouldCountDown)
        {
            StartCountDown();
            MainMenuUIManager.Instance.ShouldCountDown = false;
        }
     
        powerShotImage.SetActive(false);
        playerHealthBarLowImage.SetActive(false);
         
     
    }

    /// <summary>
    /// Adds an Inspector context-menu entry that plays the HUD icon animation.
    /// </summary>
    [ContextMenu ("Do Something")]
	void DoSomething () 
    {
        DoAnimationForGamePlayScreen();
	}

    public void DoAnimationForGamePlayScreen()
    {
        transform.GetComponent<Animator>().enabled = true;
        transform.GetComponent<Animator>().Play("Anim_Gameplay_Screen_Icons");
        // Besides playing the clip, this switches the player to the Running state.
        PlayerManager.Instance.playerControllerObjRef.currentState = CharacterMainClass.CharacterState.Running;
    }

    /// <summary>
    /// Animates the health bars down to their target levels and counts the coins up
    /// </summary>
    public void Update()
    {
        // The bar only moves down, 0.01 per frame: going from 1.0 to a target of 0.75 takes 25
        // frames. If the target is above the bar, one step down already lands at or below it, so
        // the clamp snaps the bar straight up to the target.
        if (thiefHealthBar.fillAmount != _thiefHealthBar)
        {
            thiefHealthBar.fillAmount -= 0.01f;
            if (thiefHealthBar.fillAmount <= _thiefHealthBar)
            {
                thiefHealthBar.fillAmount = _thiefHealthBar;
            }
        }

        if (playerHealthBar.fillAmount != _playerHealthBar)
        {
            playerHealthBar.fillAmount -= 0.01f;
            if (playerHealthBar.fillAmount <= _playerHealthBar)
            {
                playerHealthBar.fillAmount = _playerHealthBar;
            }
        }
            // The displayed count climbs by one per frame toward PlayerManager.coinCount, so 0 to
            // 20 takes 20 frames. If the real count falls below the display, the display drops to
            // it at once.
            _coinCount = PlayerManager.Instance.coinCount;
            if (coins < _coinCount)
            {
                coins++;
            }
            else
            {
                coins = _coinCount;
            }
            coinsText.text = coins.ToString();

        
    }

    /// <summary>
    /// This function will do all the things required during start of the game
    /// </summary>
    public void StartCountDown()
    {
        // Acts only while timeScale is 0; at any other time scale the call does nothing.
        if (Time.timeScale == 0)
        {
            CountdownNos[0].SetActive(true);
            AudioListener.pause = false;
            // If the thief is active, its running iTween is stopped and it is put back under track
            // and obstacle control.
            if (PlayerManager.Instance.thief.activeInHierarchy)
            {
                iTween.Stop(PlayerManager.Instance.thief.gameObject);
                PlayerManager.Instance.currentThiefObjRef.shouldCheckForObstacle = true;
                PlayerManager.Instance.playerControllerObjRef.KeepThiefOnTrack();
            }
            }

    }

    /// <summary>
    /// This function is called when the fire button is clicked 
    /// </summary>
    public void FireButtonClick()
    {
        // A dead player's taps are ignored entirely, including the reload feedback.
        if (PlayerManager.Instance.isDead)
        {
            return;

        }

        switch (currentType)
        {
            // Each special shot is used once: after firing, the weapon goes back to Magnum. The
            // power shot also hides its ready image.
            case ShootTypes.kPowerShot:
            PlayerManager.Instance.playerControllerObjRef.PowerShotButton();
            currentType = ShootTypes.kMagnum;
            SoundManeger.Instance.bulletSoundManager.PlaySound("powerShotSound");
            PowerShotAnimationStop();
            break;

            case ShootTypes.kBazooka:
            PlayerManager.Instance.playerControllerObjRef.BazookaShot();
            currentType = ShootTypes.kMagnum;
            SoundManeger.Instance.bulletSoundManager.PlaySound("bazookaShotSound");
            break;

            case ShootTypes.kFireBall:
            PlayerManager.Instance.playerControllerObjRef.FireBallShot();
            currentType = ShootTypes.kMagnum;
            SoundManeger.Instance.bulletSoundManager.PlaySound("fireBallShotSound");
            break;

            // FireMagnum is called whatever the reload state. The fire sound plays only when no
            // reload is pending. During a reload, the text and reload sound play once, until
            // isReloadActionCalled is reset.
            case ShootTypes.kMagnum:
            PlayerManager.Instance.playerControllerObjRef.FireMagnum();
            if (!isReloadSoundShouldPlay)
            {
                SoundManeger.Instance.bulletSoundManager.PlaySound("fireMagnumSound");
            }
            else if (!isReloadActionCalled)
            {
                reloadingText.SetActive(true);
                SoundManeger.Instance.bulletSoundManager.PlaySound("reloadSound");
                isReloadActionCalled = true;
            }
            break;
        }
    }

    /// <summary>
    /// This function is called when the pause button is cliked, it will pause the game
    /// </summary>
    public void PauseButtonClicked()
    {
        // Pausing is refused only while timeScale is strictly between 0 and 1, for example 0.5. At
        // 0 or 1 it goes ahead.
        if (!(Time.timeScale > 0 && Time.timeScale< 1))
        {
            // The countdown after the pause turns the button back on.
            PauseButton.interactable = false;
            isPauseClicked = true;
           TouchController.Instance.isInputsDisabled = true;
           StartCoroutine(checkThiefForPause());
        }
    }

    IEnumerator checkThiefForPause()
    {
        // WaitForSeconds(0) still moves the check to the next frame.
        yield return new WaitForSeconds(0);
        // With no thief active, the game pauses here and isPauseClicked is cleared. Otherwise only
        // shouldPauseGame is set on the game manager, and isPauseClicked stays true.
        if (!PlayerManager.Instance.thief.activeInHierarchy)
        {
            Time.timeScale = 0;
            PlayerManager.Instance.Pause(true); pauseUI.SetActive(true);
            settingsUI.SetActive(false);
            SoundManeger.Instance.PauseMusic();
            isPauseClicked = false;
        }
        else
        {
            gameManager.shouldPauseGame = true;
        }
    }

    /// <summary>
    /// This function will be called when the setting button in the pause menu is clicked
    /// </summary>
    public void SettingsButtonClicked()
    {
        pauseUI.SetActive(false);
        settingsUI.SetActive(true);
    }

    /// <summary>
    /// This function will be called when the quit button on the setting menu is clicked
    /// </summary>
    public void QuitButtonClicked()
    {
        pauseUI.SetActive(false);
        settingsUI.SetActive(false);
    }

    /// <summary>
    /// This function will be called when the close button on the setting menu is clicked
    /// </summary>
    public void CloseSettings()
    {
        settingsUI.SetActive(false);
    }

    /// <summary>
    /// This function will be called when the hoe button is clicked and will go back to main menu 
    /// </summary>
    public void HomeButton()
    {
        

        PlayerManager.Instance.coinCount = 0;
        PlayerManager.Instance.playerControllerObjRef.LoadHome();
    }

    /// <summary>
    /// This function will reaise the PowerShot
    /// </summary>
    public void PowerShot(float powerShotValue, bool shouldZero)
    {

        // shouldZero empties the bar; otherwise the value is added. The Slider clamps its value to
        // maxValue, so the equality check below holds once the bar is full. With maxValue 5 and
        // adds of 1, the fifth add triggers the ready state, and later adds while full trigger it
        // again.
        if (shouldZero)
        {
            powerBar.value = 0;
        }
        else
        {

            powerBar.value += powerShotValue;
        }


        if (powerBar.value == powerBar.maxValue)
        {
            powerShotImage.SetActive(true);
            activeButton(false, false, false, true);
            SoundManeger.Instance.bulletSoundManager.PlaySound("powerShootBarFullSound");
        }
    }

    /// <summary>
    /// Will disable the Power shot trigger image
    /// </summary>
    public void PowerShotAnimationStop()
    {
        powerShotImage.SetActive(false);
    }

    /// <summary>
    /// This function will active the Selected weapon trigger
    /// </summary>
    /// <param name="_activeBazooka"></param>
    /// <param name="_activeFireBall"></param>
    /// <param name="_activeMagnum"></param>
    /// <param name="_powerShot"></param>
    public void activeButton(bool _activeBazooka, bool _activeFireBall, bool _activeMagnum, bool _powerShot)
    {
        // The flags are checked in the order bazooka, fireball, magnum, power shot, and the first
        // true one wins. If all are false, currentType stays as it was.
        if (_activeBazooka)
        {
            currentType = ShootTypes.kBazooka;
        }
        else if (_activeFireBall)
        {
            currentType = ShootTypes.kFireBall;
        }
        else if (_activeMagnum)
        {
            currentType = ShootTypes.kMagnum;
        }
        else if (_powerShot)
        {
            currentType = ShootTypes.kPowerShot;
        }

    }

    /// <summary>
    /// This function to enable the Thief Loss text on the screen
    /// </summary>
   public void ThiefLoseImageEnable()
    {
        thiefLeftImage.SetActive(true);
        reviveNPlayButton.SetActive(false);
        reviveNPlayButtonDisable.SetActive(false);
    }


    public void ThiefBulletHitIndication()
    {
        thiefHealthLowIndication.SetActive(true);
        // Each hit starts its own two-second timer, so an earlier hit's timer can hide the
        // indicator less than two seconds after a later hit.
        StartCoroutine(ThiefImageIndicationDisbale());
    }

    IEnumerator ThiefImageIndicationDisbale()
    {
        yield return new WaitForSeconds(2f);
        thiefHealthLowIndication.SetActive(false);
    }

    public void PlayerBulletHitIndication()
    {
       

        // In LAGamePlay the hit image is not shown, but the two-second hide timer still starts.
        if (Application.loadedLevelName == "LAGamePlay")
        {
            
        }
        else
        {
            playerGetHitImage.SetActive(true);
        }
        StartCoroutine(PlayerGetHitImage());
    }

    IEnumerator PlayerGetHitImage()
    {
        yield return new WaitForSeconds(2f);
        playerGetHitImage.SetActive(false);
    }
}
