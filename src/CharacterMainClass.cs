/*
 * Drives a runner character, either the player or a thief, through a per-frame coroutine started
 * half a second after enabling (thief) or after OnStartRun. Each frame it moves the character
 * forward under gravity with the CharacterController, raycasts ahead for curve markers that hand
 * movement to the hoMove path script, and fires an Animator trigger whenever currentState differs
 * from the state last handled. Lane changes tween the character sideways between three lanes, and
 * several actions settle back into Running or into an active power-up. Health hits are turned into
 * fractions of a maximum and pushed to the UI bars, and the PlayerManager, TouchController and
 * CameraController singletons share lane, input and camera state.
 */
using UnityEngine;
using System.Collections;

public class CharacterMainClass : MonoBehaviour
{
    /// <summary>
    /// States are set from outside; each differing value is handled once by ChangeAnimation, and
    /// some cases then switch straight back to Running.
    /// </summary>
    public enum CharacterState
    {
        Idle,
        Running,
        Sliding,
        Jumping,
        Shoot,
        FireMode,
        JumpRight,
        JumpLeft,
        FrontDie,
        BazookaMode,
        FirShootMode,
        BazookaShootMode,
        None,
        BackDie,
        Drown,
        FallDown,
        GetHit,
        FastRun,
        Swing,
        Ram,
    }

    public enum CharacterType
    {
        Player = 1,
        Thief = 2,
    }

    public CharacterState currentState;

    /// <summary>
    /// Last state ChangeAnimation handled; comparing it with currentState each frame makes every
    /// change trigger at most one animation.
    /// </summary>
    CharacterState prevState;

    public CharacterController characterController;

    /// <summary>
    /// While true, sideways turns play no turn animation or camera move; crouching and the FastRun
    /// power-up set it.
    /// </summary>
    protected bool shouldRestrictSideMovement;
    public CharacterType characterType;

    [HideInInspector]
    public float health;

    [HideInInspector]
    public float ronMaxHealth;

    [HideInInspector]
    public float thiefMaxHealth;

    public float playerDamageValue;
    public float thiefDamageValue;

    public float gravity;
    public float jumpValue;

    Vector2 currentPos;

    public Animator animator;

    public Transform childRayCastObject;
    /// <summary>
    /// Power-up still in effect; the settling code below checks it to return to the power-up
    /// instead of Running.
    /// </summary>
    protected CharacterState powerUpState = CharacterState.None;

    /// <summary>
    /// Lane index between -1 (left) and 1 (right), 0 being the middle; it also picks which rope to
    /// catch.
    /// </summary>
    protected int playerMoveCount;

    public float speedMove = 5f;

    /// <summary>
    /// The default is replaced in Awake by the controller's real height, which Stand restores after
    /// a crouch or jump halves it.
    /// </summary>
    float standingHeight = 2f;
    Vector3 tempParentPos;

    [HideInInspector]
    public bool isMoveRight;

    [HideInInspector]
    public bool isMoveLeft;

    /// <summary>
    /// Latches once a curve marker is hit so the same marker is not handled again until ResetCurve
    /// clears it.
    /// </summary>
    bool rayGotHit;

    /// <summary>
    /// Kept between frames so the vertical speed from a jump keeps adding up gravity while
    /// airborne; it is rebuilt only on the ground.
    /// </summary>
    Vector3 moveDir = Vector3.zero;

    public hoMove hoMoveScript;

    public bool thiefRunAway;

    protected bool isInPowerUpActiveMode;

    protected bool isFire;
    protected bool isBazooka;

    protected bool isFastRun;

    public bool swingMode;

    public bool isMoveLeftRight;
    protected bool isSwingging;

    [HideInInspector]
    public bool isThiefMovinOnCurve;
    public GameObject LeftRope;
    public GameObject MiddelRope;
    public GameObject RightRope;
    GameObject StopRope;

    public Renderer getHitRenderer;
    public Texture getHitTexture;
    public Shader getHitShader;
    public Shader preShaderOfThief;
    Texture preTexture;

    /// <summary>
    /// For a thief, keeps the shader and texture of the shared material before any hit effect can
    /// change them, then starts its update loop after 0.5 s.
    /// </summary>
    public virtual void OnEnable()
    {
        if (characterType == CharacterType.Thief)
        {
            preShaderOfThief = getHitRenderer.sharedMaterial.shader;
            preTexture = getHitRenderer.sharedMaterial.mainTexture;
        }

        powerUpState = CharacterState.None;
        if (characterType == CharacterType.Player)
        {
        }
        else
        {
            StartCoroutine(WaitAndUpdate(0.5f));
        }
    }

    public virtual void Start()
    {
        powerUpState = CharacterState.None;
    }

    /// <summary>
    /// Starts the same update loop used by thieves and sets the forward speed to 55.
    /// </summary>
    public virtual void OnStartRun()
    {
        StartCoroutine(WaitAndUpdate(0.5f));
        PlayerManager.Instance.playerControllerObjRef.footStepStartSound = true;
        speedMove = 55f;
    }

    void Awake()
    {
        standingHeight = characterController.height;
    }

    /// <summary>
    /// Delays the start of the per-frame loop by the given seconds.
    /// </summary>
    IEnumerator WaitAndUpdate(float delay)
    {
        yield return new WaitForSeconds(delay);
        StartCoroutine(UpdateAction());
    }

    /// <summary>
    /// Runs every frame (yield return 0) for the rest of the object's life; while the player is
    /// dead, nothing moves and state changes wait until later.
    /// </summary>
    IEnumerator UpdateAction()
    {
        while (true)
        {
            if (!PlayerManager.Instance.isDead)
            {
                if (thiefRunAway)
                {
                    MoveParent();
                    MoveForward();
                }

                if (currentState != prevState)
                {
                    ChangeAnimation();
                }
            }
            yield return 0;
        }
    }

    void RandomAnimationPlay(string animationName)
    {
        animator.SetTrigger(animationName);
    }
    void ChangeAnimation()
    {
        // Recorded first so that a case setting currentState back to Running produces one more
        // change, handled next frame by the empty Running case.
        prevState = currentState;
        int animationValue;

        // Gives 0, 1 or 2; for a jump, 1 and 0 play JumpV1 and 2 plays JumpV2, so JumpV1 comes up
        // two times out of three.
        animationValue = Random.Range(0, 3);
        switch (currentState)
        {
            case CharacterState.Idle:
                if (characterType == CharacterType.Player)
                {
                    animator.SetTrigger("Idle");
                }
                // Idle only plays its trigger for the player, and both types go on running next
                // frame.
                currentState = CharacterState.Running;
                break;
            case CharacterState.Running:
                break;
            case CharacterState.Jumping:
                if (characterType == CharacterType.Thief)
                {
                    if (animationValue == 1)
                        RandomAnimationPlay("JumpV1");
                    else if (animationValue == 2)
                        RandomAnimationPlay("JumpV2");
                    else
                        RandomAnimationPlay("JumpV1");
                }
                else
                {
                    if (animationValue == 1)
                        RandomAnimationPlay("JumpV1");
                    else if (animationValue == 2)
                        RandomAnimationPlay("JumpV2");
                    else
                        RandomAnimationPlay("JumpV1");
                    SoundManeger.Instance.playerSoundManager.PlaySound("jumpSound");
                }
                break;
            case CharacterState.Sliding:
                if (characterType == CharacterType.Thief)
                {
                    animator.SetTrigger("SlideV1");
                }
                else
                {
                    if (animationValue == 1)
                        RandomAnimationPlay("SlideV1");
                    else if (animationValue == 2)
                        RandomAnimationPlay("SlideV2");
                    else
                        animator.SetTrigger("SlideV1");
                    SoundManeger.Instance.playerSoundManager.PlaySound("slidingSound");
                }
                break;
            case CharacterState.JumpLeft:
                if (characterType == CharacterType.Player)
                {
                    // Sideways moves are allowed only off curves; CheckRay clears isMoveLeftRight
                    // and ResetCurve sets it again.
                    if (isMoveLeftRight)
                    {
                        LeftMove();
                        // The lane still changes while airborne or sliding, but the turn animation
                        // and camera shift only play on the ground when side movement is not
                        // restricted.
                        if (characterController.isGrounded && !shouldRestrictSideMovement)
                        {
                            animator.SetTrigger("LeftTurnV1");
                            CameraController.Instance.LeftMove();
                        }
                    }
                }
                break;
            case CharacterState.JumpRight:
                if (characterType == CharacterType.Player)
                {
                    if (isMoveLeftRight)
                    {
                        RightMove();
                        if (characterController.isGrounded && !shouldRestrictSideMovement)
                        {
                            animator.SetTrigger("RightTurnV1");
                            CameraController.Instance.RightMove();
                        }
                    }
                }
                break;
            case CharacterState.Shoot:
                if (characterType == CharacterType.Player)
                {
                    // While sliding the state stays Shoot, so the slide continues; standing shots
                    // go back to Running.
                    if (shouldRestrictSideMovement)
                    {
                        animator.SetTrigger("SlideShootWithGun");
                    }
                    else
                    {
                        animator.SetTrigger("ShootWithGun");
                        currentState = CharacterState.Running;
                    }
                }
                else if (characterType == CharacterType.Thief)
                {
                    animator.SetTrigger("Shoot");
                }
                break;
            case CharacterState.FireMode:
                animator.SetTrigger("IsInFireMode");
                break;
            case CharacterState.BazookaMode:
                animator.SetTrigger("IsInBazookaMode");
                break;
            case CharacterState.FirShootMode:
                animator.SetTrigger("ShootWithFireMode");
                currentState = CharacterState.Running;
                break;
            case CharacterState.BazookaShootMode:
                animator.SetTrigger("ShootWithBazooka");
                break;
            case CharacterState.FrontDie:
                if (animationValue == 1)
                    animator.SetTrigger("FrontDieV3");
                else if (animationValue == 2)
                    animator.SetTrigger("FrontDieV3");
                else
                    animator.SetTrigger("FrontDieV3");
                break;
            case CharacterState.BackDie:
                if (characterType == CharacterType.Player)
                {
                    animator.SetTrigger("DieV2");
                }
                break;
            case CharacterState.FallDown://When player fall in pit
                animator.SetTrigger("FallDown");
                break;
            case CharacterState.Drown:
                animator.SetTrigger("Drown");
                break;
            case CharacterState.GetHit:
                animator.SetTrigger("GetHit");
                // After a hit the character returns to its power-up: fire and bazooka set their
                // flags, FastRun also restricts side movement, and anything else goes back to
                // Running.
                if (powerUpState != CharacterState.None)
                {
                    if (powerUpState == CharacterState.FireMode)
                        isFire = true;
                    else if (powerUpState == CharacterState.BazookaMode)
                        isBazooka = true;
                    else if (powerUpState == CharacterState.FastRun)
                    {
                        shouldRestrictSideMovement = true;
                        isFastRun = true;
                    }
                    else
                        currentState = CharacterState.Running;
                }
                else
                    currentState = CharacterState.Running;
                break;
            case CharacterState.FastRun:
                animator.SetTrigger("FastRun");
                break;
            case CharacterState.Swing:
                // Input stays off until ResetRope turns it back on; swingMode is cleared so the
                // swing starts only once.
                TouchController.Instance.isInputsDisabled = true;
                animator.SetTrigger("Swing");
                swingMode = false;
                isSwingging = true;
                break;
        }
    }

    void MoveParent()
    {
        // The ray origin follows the character in x and z but stays at height 0.
        childRayCastObject.position = new Vector3(transform.position.x, 0, transform.position.z);
    }

    public void MakeRun()
    {
        if (currentState != CharacterState.Running)
        {
            currentState = CharacterState.Running;
        }
    }


    public void CheckRay()
    {

        // Casts 10 units ahead from the ray origin and reacts only to colliders named RayLeftMain
        // or RayRightMain.
        RaycastHit hit;
        Ray ray = new Ray(childRayCastObject.position, childRayCastObject.forward);
        
        if (Physics.Raycast(ray, out hit, 10f))
        {
            if (hit.collider.name == "RayLeftMain" && !rayGotHit)
            {
                isThiefMovinOnCurve = true;
                isMoveLeftRight = false;
                if (characterType == CharacterType.Thief)
                {
                    // Left curve: a thief records lane 1; the player turning left while the same
                    // thief took the right curve (lane 2) loses the run.
                    PlayerManager.Instance.thiefLane = 1;
                }
                else if (characterType == CharacterType.Player && PlayerManager.Instance.thiefLane == 2
                    && PlayerManager.Instance.previousThiefNumber == PlayerManager.Instance.currentThiefNumber)
                {
                    RestarGame();
                }

                if (characterType == CharacterType.Player)
                {
                    CameraController.Instance.LeftAngle();
                    // Rain may start only in the AZGamePlay scene.
                    if (Application.loadedLevelName == "AZGamePlay")
                    {
                        StartRainEffect();
                    }
                }

                isMoveRight = false;
                isMoveLeft = true;
                rayGotHit = true;
            }
            if (hit.collider.name == "RayRightMain" && !rayGotHit)
            {
                isThiefMovinOnCurve = true;
                isMoveLeftRight = false;
                if (characterType == CharacterType.Thief)
                {
                    // Right curve mirrors the left one with thief lane 2 against 1.
                    PlayerManager.Instance.thiefLane = 2;
                }
                else if (characterType == CharacterType.Player && PlayerManager.Instance.thiefLane == 1
                    && PlayerManager.Instance.previousThiefNumber == PlayerManager.Instance.currentThiefNumber)
                {
                    RestarGame();
                }

                if (characterType == CharacterType.Player)
                {
                    CameraController.Instance.RightAngle();
                    if (Application.loadedLevelName == "AZGamePlay")
                    {
                        StartRainEffect();
                    }
                }

                isMoveLeft = false;
                isMoveRight = true;
                rayGotHit = true;
            }
        }

    }

    /// <summary>
    /// Called at the end of a curve with the transform to snap to; it rebuilds forward motion,
    /// clears the curve latch, gives the player input and lane index back, and sets both speeds to
    /// 55.
    /// </summary>
    public void ResetCurve(Transform trans, int _playerMoveCount)
    {
        transform.rotation = trans.rotation;
        transform.position = trans.position;
        CameraController.Instance.Idle();
        moveDir = transform.TransformDirection(Vector3.forward);
        moveDir *= speedMove;
        rayGotHit = false;
        isMoveRight = false;
        isMoveLeft = false;
        if (characterType == CharacterType.Player)
        {
            TouchController.Instance.isInputsDisabled = false;
            playerMoveCount = _playerMoveCount;
        }
        isMoveLeftRight = true;
        isThiefMovinOnCurve = false;

        PlayerManager.Instance.speed = 55f;
        PlayerManager.Instance.playerControllerObjRef.speedMove = 55f;
    }

    /// <summary>
    /// When a curve flag is set, it is cleared and the path script takes over, so the handover
    /// happens once per marker; otherwise the character moves straight.
    /// </summary>
    protected void MoveForward()
    {
        CheckRay();
        if (isMoveLeft)
        {
            isMoveLeft = false;

            hoMoveScript.AssigenPathContainerLeft();
        }
        else if (isMoveRight)
        {
            isMoveRight = false;

            hoMoveScript.AssigenPathContainerRight();
        }
        else
        {
            MoveForwardStraight();
        }

    }

    /// <summary>
    /// On the ground, the direction is rebuilt from the facing at speedMove, which drops any
    /// vertical speed; a Jumping state then sets the upward speed.
    /// </summary>
    void MoveForwardStraight()
    {
        if (characterController.isGrounded)
        {
            moveDir = transform.TransformDirection(Vector3.forward);
            moveDir *= speedMove;
            if (currentState == CharacterState.Jumping)
            {
                Jump();
            }
        }
        // Gravity builds up every frame, so with 9.8 the vertical speed falls by 9.8 per second,
        // and the move is scaled by frame time.
        moveDir.y -= gravity * Time.deltaTime;
        characterController.Move(moveDir * Time.deltaTime);
    }

    void QuickGround()
    {
        // Pushes the character down hard; with jumpValue 10 the vertical speed drops by 300 at
        // once.
        moveDir.y -= jumpValue * 30;
    }

    void Jump()
    {
        // Lighter gravity for the jump arc; Crouch and BackToRunMode set it to 500 so the
        // character lands almost at once.
        gravity = 9.8f;
        moveDir.y = jumpValue;

    }

    protected void Crouch()
    {
        shouldRestrictSideMovement = true;
        gravity = 500f;
        // Halves the controller height, for example 2 to 1, and centers it at 0.5 so its bottom
        // stays at the feet.
        characterController.height -= characterController.height / 2;
        characterController.center = new Vector3(0f, 0.5f, 0f);
    }

    /// <summary>
    /// Undoes Crouch and StartJump by restoring the center and the height saved in Awake, then
    /// settles into the power-up or Running.
    /// </summary>
    protected void Stand()
    {
        shouldRestrictSideMovement = false;
        characterController.center = new Vector3(0f, 1f, 0f);
        characterController.height = standingHeight;
        if (powerUpState != CharacterState.None)
        {
            if (powerUpState == CharacterState.FireMode)
                isFire = true;
            else if (powerUpState == CharacterState.BazookaMode)
                isBazooka = true;
            else if (powerUpState == CharacterState.FastRun)
            {
                shouldRestrictSideMovement = true;
                isFastRun = true;
            }
            else
                currentState = CharacterState.Running;
        }
        else
            currentState = CharacterState.Running;
    }

    void StartJump()
    {
        characterController.height -= characterController.height / 2;
        characterController.center = new Vector3(0f, 0.5f, 0f);
        gravity = 9.8f;
    }

    void BackToRunMode()
    {
        Stand();
        // Heavy gravity pins the character back to the ground once it is standing again.
        gravity = 500f;
        if (powerUpState != CharacterState.None)
        {
            if (powerUpState == CharacterState.FireMode)
                isFire = true;
            else if (powerUpState == CharacterState.BazookaMode)
                isBazooka = true;
            else if (powerUpState == CharacterState.FastRun)
            {
                shouldRestrictSideMovement = true;
                isFastRun = true;
            }
            else
                currentState = CharacterState.Running;
        }
        else
            currentState = CharacterState.Running;
    }

    public void CatchTheRope()
    {
        // Grabs the rope matching the current lane (-1 left, 0 middle, 1 right) and remembers it
        // so LeaveTheRope can reset that same rope.
        if (playerMoveCount == -1)
        {
            LeftRope.GetComponent<SwingController>().SwingStarted();
            StopRope = LeftRope;
        }
        else if (playerMoveCount == 0)
        {
            MiddelRope.GetComponent<SwingController>().SwingStarted();
            StopRope = MiddelRope;
        }
        else if (playerMoveCount == 1)
        {
            RightRope.GetComponent<SwingController>().SwingStarted();
            StopRope = RightRope;
        }
    }

    public void LeaveTheRope()
    {
        // Returns the held rope to rest, then re-enables input one second later.
        StopRope.GetComponent<SwingController>().RestPosition();
        StartCoroutine("ResetRope");
    }

    IEnumerator ResetRope()
    {
        yield return new WaitForSeconds(1f);
        TouchController.Instance.isInputsDisabled = false;
        isSwingging = false;
    }

    void RightMove()
    {
        // Moves only from lane -1 or 0; at 1 nothing happens. The 3.8-unit shift over 0.25 s calls
        // StartKeyInput when done, which turns the player's input back on.
        if (playerMoveCount <= 1)
        {
            if (playerMoveCount < 1)
            {
                playerMoveCount++;
                if (characterType == CharacterType.Player)
                {
                    TouchController.Instance.isInputsDisabled = true;
                }
                iTween.MoveBy(gameObject, iTween.Hash("x", 3.8f, "time", 0.25f, "oncomplete", "StartKeyInput", "oncompletetarget", gameObject));
                SoundManeger.Instance.playerSoundManager.PlaySound("switchLaneSound");
            }
        }
    }

    void LeftMove()
    {
        // Mirror of RightMove: moves only from lane 0 or 1, shifting -3.8 units.
        if (playerMoveCount >= -1)
        {
            if (playerMoveCount > -1)
            {
                playerMoveCount--;
                if (characterType == CharacterType.Player)
                {
                    TouchController.Instance.isInputsDisabled = true;
                }
                iTween.MoveBy(gameObject, iTween.Hash("x", -3.8f, "time", 0.25f, "oncomplete", "StartKeyInput", "oncompletetarget", gameObject));
                SoundManeger.Instance.playerSoundManager.PlaySound("switchLaneSound");
            }
        }
    }

    /// <summary>
    /// Settles after a sideways jump; unlike Stand, FastRun is not kept here and falls through to
    /// Running.
    /// </summary>
    public void JumpLeftOrRightEventCall()
    {
        if (powerUpState != CharacterState.None)
        {
            if (powerUpState == CharacterState.FireMode)
                isFire = true;
            else if (powerUpState == CharacterState.BazookaMode)
                isBazooka = true;
            else
                currentState = CharacterState.Running;
        }
        else
            currentState = CharacterState.Running;
    }

    /// <summary>
    /// Called by name when a lane tween finishes; the player's input stays off while the game is
    /// paused.
    /// </summary>
    public void StartKeyInput()
    {
        if (characterType == CharacterType.Player)
        {
            if (!Singleton.Instance.shouldPauseGame)
            {
                TouchController.Instance.isInputsDisabled = false;
            }
        }
    }

    /// <summary>
    /// Same settling as JumpLeftOrRightEventCall, with FastRun also going back to Running.
    /// </summary>
    public void ResetState()
    {
        if (powerUpState != CharacterState.None)
        {
            if (powerUpState == CharacterState.FireMode)
                isFire = true;
            else if (powerUpState == CharacterState.BazookaMode)
                isBazooka = true;
            else
                currentState = CharacterState.Running;
        }
        else
            currentState = CharacterState.Running;
    }


    /// <summary>
    /// Turns a hit into a fraction of the bar, damage divided by max health, rounded to 3 places:
    /// 10 damage against 300 health gives 0.0333, which becomes 0.033. Zero damage gives 0. Raw
    /// health on the manager's current object drops by the full damage.
    /// </summary>
    public virtual void UpdateHealth(float damageValue)
    {
        if (characterType == CharacterType.Thief)
        {
            thiefDamageValue = (1 / (thiefMaxHealth / damageValue));
            thiefDamageValue = (float)System.Math.Round(thiefDamageValue, 3);

            // The new fill is the bar's current fill minus the fraction, so the bars rather than
            // the health fields set what is shown.
            float thiefHealth = GameplayUIManager.Instance.thiefHealthBar.fillAmount;
            thiefHealth -= thiefDamageValue;
            GameplayUIManager.Instance._thiefHealthBar = thiefHealth;
            GetHitEffect();
            PlayerManager.Instance.currentThiefObjRef.health -= damageValue;
        }
        else
        {
            playerDamageValue = (1 / (ronMaxHealth / damageValue));
            playerDamageValue = (float)System.Math.Round(playerDamageValue, 3);

            float playerHealth = GameplayUIManager.Instance.playerHealthBar.fillAmount;
            playerHealth -= playerDamageValue;
            GameplayUIManager.Instance._playerHealthBar = playerHealth;
            PlayerManager.Instance.playerControllerObjRef.health -= damageValue;
            GameplayUIManager.Instance.PlayerBulletHitIndication();
        }
    }

    /// <summary>
    /// Sets the player to ragdoll and shows the lose screen with the thief lose image.
    /// </summary>
    private void RestarGame()
    {
        PlayerManager.Instance.playerControllerObjRef.isRagDoll = true;
        GameplayUIManager.Instance.playerLoseScreen.SetActive(true);
        GameplayUIManager.Instance.ThiefLoseImageEnable();
    }

    void StartRainEffect()
    {
        // Gives 0, 1 or 2, so true is passed to StartRain one time in three and false otherwise.
        int x = Random.Range(0, 3);
        if (x == 1)
            RainEffect.Instance.StartRain(true);
        else if (x == 2)
            RainEffect.Instance.StartRain(false);
        else
            RainEffect.Instance.StartRain(false);
    }

    public void GetHitEffect()
    {
        if (currentState == CharacterState.Idle)
        {
            return;
        }
    }
}
