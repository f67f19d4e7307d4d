/*
 * Tracks the running game's state (speed, score, coins, distance, life, pause) and publishes
 * itself through the static Instance set in Awake. OnEnable picks the thief range for the loaded
 * scene, overlays any saved game, and skins the character. Start then resets the runtime values.
 * It also begins a repeating speed-up, which fires GameSpeedEvent until speed reaches 40, and a
 * per-frame coroutine that adds speed-based points to the score. SaveGameDetails writes the player
 * dictionary and the saved-run dictionary to storage, moving to the next scene first on a win.
 */
using UnityEngine;
using System.Collections;

public class PlayerManager : MonoBehaviour
{
    public GameObject thief;
    public int totalNoOfShots = 0;
    public int noOfRightHits = 0;
    public float starterSpeed = 5;
    public float starterLife = 1f;
    public float speed = 5;
    [HideInInspector]
    public float distance = 0f;
    [HideInInspector]
    public float life = 3f;
    [HideInInspector]
    public bool isPlaying = false;
    [HideInInspector]
    public bool pause;
    [HideInInspector]
    public bool isDead;
    [HideInInspector]
    public int score = 0;
    [HideInInspector]
    public int coinCount = 0;
    [HideInInspector]
    public int thiefLane = 0;
    [HideInInspector]
    public int currentThiefNumber = 1;
    [HideInInspector]
    public int previousThiefNumber = 1;
    public PlayerControllerMove playerControllerObjRef;
    public ThiefController currentThiefObjRef;
    public delegate void GameSpeedDelegate ();
    public static event GameSpeedDelegate GameSpeedEvent;

    public static int thiefNumberfromPlist;
    public static PlayerManager Instance = null;
    public bool PowerShotIsEnable = false;
    public Material playerMaterial;
    public Mesh[] playerMeshs;
    public Texture2D[] playerTextures;
    public Texture2D[] playerTexturesNormal;
    int playerNum = 0;
    public Texture2D playerCurrenctTexture;
    public SkinnedMeshRenderer playerSkin;
    int playerNumber;
    public bool isRCSSPowerUp = false;
    [HideInInspector]
    public bool isWin = false;

    /// <summary>
    /// Held once per component so every method below reads and writes the same shared player and
    /// saved-game dictionaries.
    /// </summary>
    Singleton gameManager = Singleton.GetInstance();
    [HideInInspector]
    public int thiefLimit = 5;

    public Transform midPointALane1;
    public Transform midPointALane2;
    public Transform midPointALane3;

    public Transform midPointBLane1;
    public Transform midPointBLane2;
    public Transform midPointBLane3;

    public Transform midPointCLane1;
    public Transform midPointCLane2;
    public Transform midPointCLane3;

    public GameObject fireExplosion;

    public Shader bumpDefuse;
    public Shader defuse;

    /// <summary>
    /// Instance is overwritten on each Awake, so the most recently awakened PlayerManager is the
    /// one the other classes reach.
    /// </summary>
    void Awake()
    {
        Application.targetFrameRate = 60;
        Instance = this;
    }

    /// <summary>
    /// Copies one of three lane mid-point sets onto the player controller: block 1 uses the A set,
    /// 2 the B set, and 3 the C set. Any other value leaves the controller's current mid-points
    /// unchanged.
    /// </summary>
    public void ChangeMidPoint(int block)
    {
        if(block == 1)
        {
            playerControllerObjRef.midPointLane1 = midPointALane1;
            playerControllerObjRef.midPointLane2 = midPointALane2;
            playerControllerObjRef.midPointLane3 = midPointALane3;
        }
        else if(block == 2)
        {
            playerControllerObjRef.midPointLane1 = midPointBLane1;
            playerControllerObjRef.midPointLane2 = midPointBLane2;
            playerControllerObjRef.midPointLane3 = midPointBLane3;
        }
        else if(block == 3)
        {
            playerControllerObjRef.midPointLane1 = midPointCLane1;
            playerControllerObjRef.midPointLane2 = midPointCLane2;
            playerControllerObjRef.midPointLane3 = midPointCLane3;
        }
    }

    void OnEnable ()
    {
        // Each scene starts its thieves at a different number and has its own limit: 1 and 5, 6
        // and 15, or 16 and 30. Another scene keeps the previous static value and the field
        // default of 5.
        if(Application.loadedLevelName == "LAGamePlay")
        {
            thiefNumberfromPlist = 1;
            thiefLimit = 5;
        }
        else if(Application.loadedLevelName == "GCGamePlay")
        {
            thiefNumberfromPlist = 6;
            thiefLimit = 15;
        }
        else if(Application.loadedLevelName == "AZGamePlay") 
        {
            thiefNumberfromPlist = 16;
            thiefLimit = 30;
        }

        // A pending restore overrides the scene defaults and is cleared so it is applied once.
        if(gameManager.shouldRestoreGame)
        {
            score = int.Parse(gameManager.savedGameDetail["Score"].ToString());
            thiefNumberfromPlist = int.Parse(gameManager.savedGameDetail["ThiefNumberfromPlist"].ToString());
            currentThiefNumber = int.Parse(gameManager.savedGameDetail["CurrentThiefNumber"].ToString());
            // Both fields take the saved speed, because Start later resets speed from
            // starterSpeed. Setting only speed would lose the restored value.
            speed = starterSpeed = int.Parse(gameManager.savedGameDetail["GameSpeed"].ToString());
            gameManager.shouldRestoreGame = false;
        }
        SelectedPleayer();
    }


void Start ()
    {
        speed = starterSpeed;
        distance = 0f; 
        life = starterLife;
        pause = false;
        AudioListener.pause = false;

        // The first call comes after 3 seconds and repeats every 5. From the default 5 the speed
        // steps 5, 7, …, 39, 41. That is 18 increments, and the call after reaching 41 cancels the
        // repetition.
        InvokeRepeating("MakeSpeedFast",3,5);

        StartCoroutine(UpdateAction());
    }

    public void MakeSpeedFast()
    {
        if (speed < 40)
        {
            speed = speed + 2;
            // The animation speeds up along with the movement speed, which keeps steps in time
            // with the faster run.
            playerControllerObjRef.animator.speed += 0.02f;

            GameSpeedEvent();

        }
        else
        {
            CancelInvoke("MakeSpeedFast");
        }
    }

    /// <summary>
    /// Runs for the life of the component and calls UpdateScore(0) once per frame. The passive
    /// score therefore grows only from the speed term.
    /// </summary>
    IEnumerator UpdateAction ()
    {
        while (true)
        {
            UpdateScore(0);
            yield return 0;
        }
    }
	
	/// <summary>
	/// Adds value plus the integer part of speedMove times 0.04. At speedMove 50 that is 2 points
	/// per call, while below 25 the term truncates to 0. Nothing is added when the game is nearly
	/// frozen (timeScale at or below 0.2) or while the player is in the Ram state. The score label
	/// is refreshed either way.
	/// </summary>
	public void UpdateScore (int value)
    {
        if (playerControllerObjRef)
        {
            if (Time.timeScale > 0.2f && playerControllerObjRef.currentState != PlayerControllerMove.CharacterState.Ram)
            {
                score = score + value;
                score = score + ((int)(playerControllerObjRef.speedMove * 0.04f));
            }
            GameplayUIManager.Instance.scoreText.text = score.ToString();
        }
    }
    public void UpdateCoin(int value)
    {
        // With this power-up active, each pickup is counted twice, so a value of 3 adds 6.
        if(isRCSSPowerUp == true)
        {
            value = value*2;
            coinCount = coinCount + value;
        }
        else
        {
            coinCount = coinCount + value;
          
        }
    }
    /// <summary>
    /// amountCount is a per-second rate; multiplying it by the smoothed frame time turns it into
    /// this frame's distance.
    /// </summary>
    public void CountDistance (float amountCount)
    {
        distance = distance + (amountCount * Time.smoothDeltaTime);
    }
    public void Pause (bool isPause)
    {
        pause = isPause;
        AudioListener.pause = isPause;
    }
    public void Resume ()
    {
        pause = false;
        AudioListener.pause = false;
    }
    public void Reset ()
    {
        speed = starterSpeed;
        distance = 0f; 
        life = starterLife;
        pause = false;
        AudioListener.pause = false;
    }

    /// <summary>
    /// Persists the player details first, then the run details. The player details mark the
    /// tournament as resumable with the current score.
    /// </summary>
    public void SaveGameDetails()
    {
        gameManager.shouldRestoreGame = false;

        if(TournamentPopUpUIManager.isTournamentStarted)
        {
            gameManager.playerDetailsDict["TournamentStarted"] = false;
        }

        gameManager.playerDetailsDict["CanContinueTournament"] = true;
        gameManager.playerDetailsDict["YourTournamentScore"] = score.ToString();

        string encodedPlayerDetail = MiniJSON.Json.Serialize(gameManager.playerDetailsDict);
        DatabaseManager.Instance.SaveData(DatabaseManager.Instance.playerDetailsKey,encodedPlayerDetail);

        string level = Application.loadedLevelName;

        // A win advances the saved scene one step and restarts the thief count. The AZ scene, and
        // any other, saves itself again.
        if(isWin)
        {
            if(level == "LAGamePlay")
            {
                level = "GCGamePlay";
                currentThiefNumber = 1;
            }
            else if(level == "GCGamePlay")
            {
                level = "AZGamePlay";
                currentThiefNumber = 1;
            }
            else
            {
                level = Application.loadedLevelName;
            }
        }

        gameManager.savedGameDetail["CurrentLevel"]                   = level;
        gameManager.savedGameDetail["CurrentThiefNumber"]             = currentThiefNumber.ToString();
        gameManager.savedGameDetail["DynamicObstaclePercentage"]      = ObstacleManager.Instance.dynamicObstaclePercentage.ToString();
        gameManager.savedGameDetail["GameSpeed"]                      = speed.ToString();
        gameManager.savedGameDetail["PlayerNumber"]                   = "1";
        gameManager.savedGameDetail["RoadCrossingObstaclePercentage"] = ObstacleManager.Instance.roadCrossObstaclePercentage.ToString();
        gameManager.savedGameDetail["Score"]                          = score.ToString();
        gameManager.savedGameDetail["StaticObstaclePercentage"]       = ObstacleManager.Instance.staticObstaclePercentage.ToString();
        gameManager.savedGameDetail["ThiefNumberfromPlist"]           = thiefNumberfromPlist.ToString();
        gameManager.savedGameDetail["TournamentID"]                   = gameManager.serverTournamentID.ToString();

        string encodedSavedDetail = MiniJSON.Json.Serialize(gameManager.savedGameDetail);
        DatabaseManager.Instance.SaveData(DatabaseManager.Instance.savedDetailsKey,encodedSavedDetail);
        // Reloads the saved details right after writing them; isWin is then cleared so a later
        // save does not advance the scene again.
        Debug.Log("saved Details " + MiniJSON.Json.Serialize(gameManager.savedGameDetail));
        DatabaseManager.Instance.LoadSavedGameDetail();
        isWin = false;
    }

    /// <summary>
    /// Indexes the mesh, texture and normal-map arrays with the selected character number. All
    /// three arrays must have an entry at that index.
    /// </summary>
    void SelectedPleayer()
    {
        playerNum = gameManager.selectedCharacterNum;
        playerMaterial.shader = bumpDefuse;
        playerSkin.sharedMesh = playerMeshs[playerNum];
        playerMaterial.mainTexture = playerTextures[playerNum];
        playerMaterial.SetTexture("_BumpMap",playerTexturesNormal[playerNum]);
        playerCurrenctTexture = playerTextures[playerNum];
    }
}
