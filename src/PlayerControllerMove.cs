/*
 * Runs the player in an endless runner. Swipes from TouchController set movement states, and
 * trigger hits with named crates start timed power-ups. ReducePowerUpTimer runs every frame from
 * OnEnable: it drains the power-up bar, ends the recorded power-up when the bar is empty, refills
 * the magnum clip, blinks the mesh while invisible and raycasts for enemies. Deadly collisions go
 * through MakePlayerDead, which clears every power-up with Rest, stops input and speed, and saves
 * what ReviveAndPlay and StartRunning later restore. Upgrade levels in the game manager's
 * dictionaries set health, clip size, reload time and power-up durations.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PlayerControllerMove : CharacterMainClass
{
	/// <summary>
	/// True while the power-up bar is not draining. Each pickup sets it false after calling Rest.
	/// The expiry branch, DisableInvisibleMode, DisableMagnetMode and the two fire methods set it
	/// back to true.
	/// </summary>
	private bool stopTimer = true;

	public Shader UnlitTranspers;

	private Shader preShader;

	public Shader gunShader;

	public SkinnedMeshRenderer thiefRenderer;

	public Renderer thiefGun;

	public GameObject thiefPartical;

	public GameObject ronHitPractical;

	public Transform GunPoint;

	public Transform BazookaPoint;

	public Transform FirePoint;

	public Image powerUpTimer;

	/// <summary>
	/// Seconds the active power-up lasts, read from upgrade data. The drain step divides by it, so
	/// a value of 0 empties the bar in one frame, because fillAmount is clamped to 0.
	/// </summary>
	private float currentDuration;

	/// <summary>
	/// Which power-up the expiry switch in ReducePowerUpTimer must end. None means expiry only
	/// hides the grab effects.
	/// </summary>
	private PowerUpType _powerUpCurrentState;

	/// <summary>
	/// Holds the playerDetailsDict and powerupDetailsDict tables that the health and power-up
	/// lookups read.
	/// </summary>
	private Singleton gameManager = Singleton.GetInstance();

	public AudioClip[] footStepSound;

	/// <summary>
	/// footStep recomputes this before every wait, so the value set in the inspector is never used
	/// as a delay.
	/// </summary>
	public float footStepLength = 0.4f;

	/// <summary>
	/// Rounds left in the magnum clip. FireMagnum lowers it, and the reload step resets it to the
	/// AmmoBox ClipCapacity.
	/// </summary>
	public int ammoCount;

	public bool onSkipped;

	public bool footStepStartSound;

	/// <summary>
	/// True while a reload is filling. FireMagnum sets it when the clip empties, and the reload
	/// step clears it when the bar reaches 1.
	/// </summary>
	public bool isBulletFire;

	/// <summary>
	/// Reload time in seconds from the ReloadTime upgrade. The reload bar gains 1/duration per
	/// second.
	/// </summary>
	public float currentDurationBulletFire;

	public Image bulletFireValue;

	/// <summary>
	/// False from the moment the clip empties until the reload bar fills. FireMagnum will not shoot
	/// while it is false.
	/// </summary>
	private bool canBulletFire = true;

	public LayerMask layerMask;

	public Transform animalRayPoint;

	public Transform pivot;

	public Transform pivotParent;

	public GameObject scratchEffect;

	public GameObject collectPowerUpParticle;

	public Transform CameraMoveObject;

	private GameObject collidedObject;

	public GameObject waterSplashEffect;

	/// <summary>
	/// Speed saved by MakePlayerDead so that StartRunning can restore it after a revive.
	/// </summary>
	private float preLastSpeed;

	/// <summary>
	/// Height captured in OnEnable. MakePlayerDead pulls the player back to it unless the death is
	/// a ragdoll.
	/// </summary>
	private float yPos;

	public Transform playerLeftSpwn;

	public Transform playerRightSpwn;

	[HideInInspector]
	public bool isRagDoll;

	/// <summary>
	/// Set for deaths that are neither front nor back. ReviveAndPlay then puts the player back at
	/// playerPrePostion.
	/// </summary>
	private bool isFallingDown;

	private Vector3 playerPrePostion = Vector3.zero;

	/// <summary>
	/// Thief speed held while the player revives, written back by StartRunning.
	/// </summary>
	private float thiefSpeed;

	public GameObject reviveAndPlayParticle;

	[HideInInspector]
	public Transform midPointLane1;

	[HideInInspector]
	public Transform midPointLane2;

	[HideInInspector]
	public Transform midPointLane3;

	public GameObject fireBallLeftHand;

	public GameObject fireBallRightHand;

	public GameObject powerUpCollectedParticle;

	public GameObject bazookaGrabEffect;

	public GameObject invisibleGrabEffect;

	public GameObject magnateGrabEffect;

	public GameObject coinParticle;

	public GameObject magentCollecter;

	public Renderer PlayerMesh;

	public Renderer PlayerMeshGun;

	public Renderer PlayerBazookaMesh;

	[HideInInspector]
	private Texture PlayerMainTexture;

	public Texture PlayerGunMainTexture;

	public Texture PlayerInvisibleModeTexture;

	/// <summary>
	/// Time.time after which PlayerBlink may toggle the meshes again.
	/// </summary>
	public double blinkTimer;

	public bool onoffMesh;

	[HideInInspector]
	public bool isInvisibleMode;

	public GameObject gunSplash;

	/// <summary>
	/// Animator speed captured in OnEnable. FastRun(false) restores it, which also undoes the steps
	/// that UpdatePlayerSpeed added.
	/// </summary>
	public float animatorSpeed;

	/// <summary>
	/// The expiry switch in ReducePowerUpTimer has cases for Magnet, InvisibleMode, FireBallMode,
	/// Bazooka, Mangnum, RCSS and None. Any other value reaching it only stops the timer and resets
	/// the buttons.
	/// </summary>
	public enum PowerUpType
	{
		Magnet = 0,
		InvisibleMode = 1,
		FireBallMode = 2,
		Bazooka = 3,
		TuuboMode = 4,
		Mangnum = 5,
		RCSS = 6,
		FastRun = 7,
		None = 8
	}

	/// <summary>
	/// In the LAGamePlay scene the player starts without lane movement and the thief does not run
	/// away. The onSkipped branch and the last branch do the same steps, so every other scene
	/// starts the run whatever onSkipped holds.
	/// </summary>
	public void Awake()
	{
		if (Application.loadedLevelName == "LAGamePlay")
		{
			thiefRunAway = false;
			isMoveLeftRight = false;
			RonnieHealth();
		}
		else if (onSkipped)
		{
			QualitySettings.shadowDistance = 20f;
			isMoveLeftRight = true;
			StartCoroutine("CallGameUI");
			thiefRunAway = true;
			OnStartRun();
		}
		else
		{
			QualitySettings.shadowDistance = 20f;
			isMoveLeftRight = true;
			StartCoroutine("CallGameUI");
			thiefRunAway = true;
			OnStartRun();
		}
	}

	/// <summary>
	/// Waits half a second, then plays the gameplay screen animation, triggers the run animation
	/// and resets health.
	/// </summary>
	private IEnumerator CallGameUI()
	{
		yield return new WaitForSeconds(0.5f);
		GameplayUIManager.Instance.DoAnimationForGamePlayScreen();
		animator.SetTrigger("RunV1");
		RonnieHealth();
	}

	/// <summary>
	/// sharedMaterial changes the material asset for every renderer that uses it. Resetting the
	/// gun's shader and texture here undoes an invisible look left on the asset. The gesture and
	/// speed handlers added here are removed in OnDisable.
	/// </summary>
	public override void OnEnable()
	{
		base.OnEnable();
		PlayerMeshGun.sharedMaterial.shader = gunShader;
		PlayerMeshGun.sharedMaterial.mainTexture = PlayerGunMainTexture;
		animatorSpeed = animator.speed;
		animator.SetTrigger("Idle");
		PlayerMainTexture = PlayerManager.Instance.playerCurrenctTexture;
		// Both values come back as integers from FetchPowerUpValues, so the reload time is a whole
		// number of seconds.
		ammoCount = FetchPowerUpValues("AmmoBox", "ClipCapacity");
		currentDurationBulletFire = FetchPowerUpValues("ReloadTime", "Duration");
		TouchController.On_Gesture += GestureController;
		PlayerManager.GameSpeedEvent += UpdatePlayerSpeed;
		speedMove = PlayerManager.Instance.speed;
		_powerUpCurrentState = PowerUpType.None;
		// Starts the per-frame loop that drives power-up timing, reload, blinking and the enemy
		// raycast.
		StartCoroutine(ReducePowerUpTimer());
		yPos = transform.position.y;
	}

	public override void Start()
	{
		base.Start();
		// Captures the body shader before any invisibility swaps it, so that DisableInvisibleMode
		// and BackToNormal can put it back.
		preShader = PlayerMesh.sharedMaterial.shader;
		GameplayUIManager.Instance.bulletsText.text = ammoCount.ToString();
		// RonnieHealth and UpdateHealth read and write health through this reference, so they act
		// on this component only after this line has run.
		PlayerManager.Instance.playerControllerObjRef = this;
		StartCoroutine("footStep");
	}

	public override void OnStartRun()
	{
		base.OnStartRun();
		thiefRunAway = true;
	}

	/// <summary>
	/// Plays one random footstep clip, then waits 12/speed seconds. At speed 30 that is 0.4 s.
	/// While the required states are not met it checks again every frame.
	/// </summary>
	private IEnumerator footStep()
	{
		while (true)
		{
			if (footStepStartSound && (currentState == CharacterState.Running || currentState == CharacterState.BazookaMode || currentState == CharacterState.FireMode) && currentState != CharacterState.Jumping && currentState != CharacterState.Sliding && !PlayerManager.Instance.isDead && currentState != CharacterState.JumpLeft && currentState != CharacterState.JumpRight)
			{
				// The int overload of Random.Range excludes its upper bound, so every clip can be
				// picked. The array needs at least one clip, because Range(0, 0) returns index 0.
				audio.PlayOneShot(footStepSound[UnityEngine.Random.Range(0, footStepSound.Length)]);
				footStepLength = 12f / PlayerManager.Instance.speed;
				yield return new WaitForSeconds(footStepLength);
			}
			else
			{
				yield return null;
			}
		}
	}

	/// <summary>
	/// Reads the Health upgrade level as a string, parses it and looks up that level's value. The
	/// result becomes both current and maximum health, and the bar is shown full.
	/// </summary>
	public void RonnieHealth()
	{
		IDictionary data = (IDictionary)gameManager.playerDetailsDict["Upgrades"];
		int levelNumber = int.Parse((string)data["Health"]);
		float healthValue = GetHealthValue("Health", levelNumber);
		PlayerManager.Instance.playerControllerObjRef.health = healthValue;
		ronMaxHealth = healthValue;
		GameplayUIManager.Instance._playerHealthBar = 1f;
	}

	/// <summary>
	/// Builds the level key from the number, so level 3 reads
	/// powerupDetailsDict[powerupName]["Level3"]["Value"]. That value is parsed as a float.
	/// </summary>
	public float GetHealthValue(string powerupName, int levelNumber)
	{
		IDictionary powerupDetails = (IDictionary)gameManager.powerupDetailsDict[powerupName];
		IDictionary levelDetails = (IDictionary)powerupDetails["Level" + levelNumber];
		return float.Parse((string)levelDetails["Value"]);
	}

	/// <summary>
	/// Runs forever, one pass per frame, because both branches at the end yield 0. Its steps run in
	/// order: enter weapon mode, advance the reload, drain the power-up bar and handle expiry,
	/// blink, then raycast for enemies.
	/// </summary>
	private IEnumerator ReducePowerUpTimer()
	{
		while (true)
		{
			// isFire is set by WaitForIsFire and isBazooka by BazookaPowerUpInstaiate. The mode is
			// entered only on the ground or in a run, lane-change or slide state. The flag is then
			// cleared, so later states are not overwritten every frame.
			if (isFire && (characterController.isGrounded || currentState == CharacterState.Running || currentState == CharacterState.JumpRight || currentState == CharacterState.JumpLeft || currentState == CharacterState.Sliding))
			{
				currentState = CharacterState.FireMode;
				powerUpState = currentState;
				isFire = false;
			}
			if (isBazooka && (characterController.isGrounded || currentState == CharacterState.Running || currentState == CharacterState.JumpRight || currentState == CharacterState.JumpLeft || currentState == CharacterState.Sliding))
			{
				currentState = CharacterState.BazookaMode;
				powerUpState = currentState;
				isBazooka = false;
			}
			// With a 2-second reload at 60 fps, each frame adds 1/120, and the bar is full after
			// about 2 s.
			if (isBulletFire && ammoCount == 0)
			{
				bulletFireValue.fillAmount += 1f / currentDurationBulletFire * Time.deltaTime;
				GameplayUIManager.Instance.reloadBar.fillAmount = bulletFireValue.fillAmount;
			}
			// Refills the clip only after FireMagnum has cleared canBulletFire, and empties the bar,
			// so the next empty clip waits for a whole reload again.
			if (bulletFireValue.fillAmount >= 1f && !canBulletFire)
			{
				GameplayUIManager.Instance.reloadingText.SetActive(false);
				GameplayUIManager.Instance.fireText.SetActive(true);
				ammoCount = FetchPowerUpValues("AmmoBox", "ClipCapacity");
				GameplayUIManager.Instance.reloadBar.fillAmount = 0f;
				bulletFireValue.fillAmount = 0f;
				GameplayUIManager.Instance.bulletsText.text = ammoCount.ToString();
				canBulletFire = true;
				isBulletFire = false;
			}
			// With currentDuration 10, the bar loses 0.1 per second and reaches 0 after 10 s. The
			// HUD timer mirrors it.
			if (!stopTimer)
			{
				powerUpTimer.fillAmount -= 1f / currentDuration * Time.deltaTime;
				GameplayUIManager.Instance.timer.fillAmount = powerUpTimer.fillAmount;
			}
			// Setting stopTimer first makes this expiry run once per power-up, even though
			// fillAmount stays at 0.
			if (powerUpTimer.fillAmount <= 0f && !stopTimer)
			{
				stopTimer = true;
				GameplayUIManager.Instance.activeButton(false, false, true, false);
				switch (_powerUpCurrentState)
				{
				case PowerUpType.Bazooka:
					animator.SetTrigger("RunV1");
					_powerUpCurrentState = PowerUpType.None;
					PowerUpFireBallAndBazookaComman();
					break;
				case PowerUpType.FireBallMode:
					_powerUpCurrentState = PowerUpType.None;
					animator.SetTrigger("RunV1");
					PowerUpFireBallAndBazookaComman();
					fireBallRightHand.SetActive(false);
					fireBallLeftHand.SetActive(false);
					break;
				case PowerUpType.InvisibleMode:
					DisableInvisibleMode();
					_powerUpCurrentState = PowerUpType.None;
					break;
				case PowerUpType.Magnet:
					DisableMagnetMode();
					_powerUpCurrentState = PowerUpType.None;
					break;
				case PowerUpType.Mangnum:
					_powerUpCurrentState = PowerUpType.None;
					break;
				case PowerUpType.RCSS:
					_powerUpCurrentState = PowerUpType.None;
					PlayerManager.Instance.isRCSSPowerUp = false;
					break;
				case PowerUpType.None:
					// Reached only when no power-up is recorded. In that case expiry just hides
					// the grab effects.
					invisibleGrabEffect.SetActive(false);
					magnateGrabEffect.SetActive(false);
					bazookaGrabEffect.SetActive(false);
					break;
				}
			}
			if (isInvisibleMode)
			{
				// Runs every frame, but PlayerBlink limits how often the meshes toggle.
				PlayerBlink(PlayerMesh, PlayerMeshGun, PlayerBazookaMesh);
			}
			RaycastHit hitInfo;
			// Casts 5 units ahead of animalRayPoint on layerMask. Only colliders tagged
			// AmazonEnemys count. animalRayPoint may be unset, and then the check is skipped.
			if (animalRayPoint != null && Physics.Raycast(animalRayPoint.position, animalRayPoint.forward, out hitInfo, 5f, layerMask) && hitInfo.collider.gameObject.tag == "AmazonEnemys")
			{
				if (isInvisibleMode)
				{
					// While invisible, the player stops colliding with that enemy instead of
					// dying.
					Physics.IgnoreCollision(hitInfo.collider, collider);
				}
				else if (!PlayerManager.Instance.isDead)
				{
					animator.SetTrigger("DieV2");
					currentState = CharacterState.BackDie;
					scratchEffect.SetActive(true);
					MakePlayerDead(false, true);
				}
				yield return 0;
			}
			else
			{
				yield return 0;
			}
		}
	}

	/// <summary>
	/// Starts the bazooka power-up the same way the crate pickup does, but with gravity 500 instead
	/// of 100 and with the collect particle instead of the grab effect.
	/// </summary>
	public void ZzBazookaInst()
	{
		Rest();
		bazookaGrabEffect.SetActive(false);
		collectPowerUpParticle.SetActive(true);
		_powerUpCurrentState = PowerUpType.Bazooka;
		gravity = 500f;
		currentDuration = FetchPowerUpValues("RocketLauncher", "Duration");
		BazookaPowerUpInstaiate();
		powerUpTimer.fillAmount = 1f;
		stopTimer = false;
		GameplayUIManager.Instance.activeButton(true, false, false, false);
	}

	/// <summary>
	/// Starts fire-ball mode like the crate pickup does, with gravity 500. It sets the fire button
	/// here as well as in WaitForIsFire.
	/// </summary>
	public void ZzFireBallInst()
	{
		Rest();
		powerUpCollectedParticle.SetActive(true);
		collectPowerUpParticle.SetActive(true);
		fireBallRightHand.SetActive(true);
		fireBallLeftHand.SetActive(true);
		_powerUpCurrentState = PowerUpType.FireBallMode;
		gravity = 500f;
		currentDuration = FetchPowerUpValues("FireMode", "Duration");
		FireBallPowerUpInstaiate();
		powerUpTimer.fillAmount = 1f;
		stopTimer = false;
		GameplayUIManager.Instance.activeButton(false, true, false, false);
	}

	/// <summary>
	/// Keyboard shortcuts. R loads MainMenu, N and M fire the fire-ball and bazooka shots, and 1 to
	/// 4 start bazooka, fire ball, invisibility and magnet.
	/// </summary>
	private void ZZPowerUpActive()
	{
		if (Input.GetKeyDown(KeyCode.R))
		{
			Application.LoadLevel("MainMenu");
		}
		if (Input.GetKeyDown(KeyCode.N))
		{
			FireBallShot();
		}
		if (Input.GetKeyDown(KeyCode.M))
		{
			BazookaShot();
		}
		if (Input.GetKeyDown(KeyCode.Alpha1))
		{
			Rest();
			bazookaGrabEffect.SetActive(true);
			_powerUpCurrentState = PowerUpType.Bazooka;
			gravity = 500f;
			currentDuration = FetchPowerUpValues("RocketLauncher", "Duration");
			BazookaPowerUpInstaiate();
			powerUpTimer.fillAmount = 1f;
			stopTimer = false;
			GameplayUIManager.Instance.activeButton(true, false, false, false);
		}
		if (Input.GetKeyDown(KeyCode.Alpha2))
		{
			Rest();
			powerUpCollectedParticle.SetActive(true);
			collectPowerUpParticle.SetActive(true);
			fireBallRightHand.SetActive(true);
			fireBallLeftHand.SetActive(true);
			_powerUpCurrentState = PowerUpType.FireBallMode;
			gravity = 500f;
			currentDuration = FetchPowerUpValues("FireMode", "Duration");
			FireBallPowerUpInstaiate();
			powerUpTimer.fillAmount = 1f;
			stopTimer = false;
			GameplayUIManager.Instance.activeButton(false, true, false, false);
		}
		if (Input.GetKeyDown(KeyCode.Alpha3))
		{
			Rest();
			invisibleGrabEffect.SetActive(true);
			_powerUpCurrentState = PowerUpType.InvisibleMode;
			powerUpTimer.fillAmount = 1f;
			stopTimer = false;
			InvisibleModeInstaiate();
		}
		if (Input.GetKeyDown(KeyCode.Alpha4))
		{
			Rest();
			magentCollecter.SetActive(true);
			magnateGrabEffect.SetActive(true);
			_powerUpCurrentState = PowerUpType.Magnet;
			powerUpTimer.fillAmount = 1f;
			stopTimer = false;
		}
	}

	/// <summary>
	/// Ends fire-ball or bazooka mode. The state returns to Running, the HUD timer is emptied, and
	/// DesabileGuns swaps the meshes back half a second later.
	/// </summary>
	private void PowerUpFireBallAndBazookaComman()
	{
		isFire = false;
		isBazooka = false;
		GameplayUIManager.Instance.timer.fillAmount = 0f;
		powerUpCollectedParticle.SetActive(false);
		bazookaGrabEffect.SetActive(false);
		currentState = CharacterState.Running;
		powerUpState = currentState;
		_powerUpCurrentState = PowerUpType.None;
		Invoke("DesabileGuns", 0.5f);
		isInPowerUpActiveMode = false;
	}

	/// <summary>
	/// Removes the handlers added in OnEnable, so a disabled player no longer reacts to gestures or
	/// speed changes.
	/// </summary>
	private void OnDisable()
	{
		TouchController.On_Gesture -= GestureController;
		PlayerManager.GameSpeedEvent -= UpdatePlayerSpeed;
	}

	/// <summary>
	/// Clears every power-up flag, effect, invisibility and magnet. DisableInvisibleMode and
	/// DisableMagnetMode set stopTimer to true and the bar to 0. Each pickup must therefore set
	/// fillAmount and stopTimer after calling Rest.
	/// </summary>
	private void Rest()
	{
		GameplayUIManager.Instance.activeButton(false, false, true, false);
		isBazooka = false;
		isFire = false;
		powerUpState = CharacterState.None;
		currentState = CharacterState.Running;
		isInPowerUpActiveMode = false;
		_powerUpCurrentState = PowerUpType.None;
		powerUpCollectedParticle.SetActive(false);
		invisibleGrabEffect.SetActive(false);
		magnateGrabEffect.SetActive(false);
		bazookaGrabEffect.SetActive(false);
		DisableInvisibleMode();
		// The revive's invisibility ends here, so its delayed end cannot stop the next timer.
		CancelInvoke("DisableInvisibleMode");
		DisableMagnetMode();
		fireBallRightHand.SetActive(false);
		fireBallLeftHand.SetActive(false);
	}

	/// <summary>
	/// An up swipe acts only on the ground and not mid-jump, and it gives Swing when swingMode is
	/// on. A down swipe always slides. Left and right are set only if they are not the current
	/// state. Taps do nothing.
	/// </summary>
	private void GestureController(TouchController.GestureType type)
	{
		switch (type)
		{
		case TouchController.GestureType.UpSwipe:
			if (swingMode && currentState != CharacterState.Jumping && characterController.isGrounded)
			{
				currentState = CharacterState.Swing;
			}
			else if (currentState != CharacterState.Jumping && characterController.isGrounded)
			{
				currentState = CharacterState.Jumping;
			}
			break;
		case TouchController.GestureType.DownSwipe:
			currentState = CharacterState.Sliding;
			break;
		case TouchController.GestureType.LeftSwipe:
			if (currentState != CharacterState.JumpLeft)
			{
				currentState = CharacterState.JumpLeft;
			}
			break;
		case TouchController.GestureType.RightSwipe:
			if (currentState != CharacterState.JumpRight)
			{
				currentState = CharacterState.JumpRight;
			}
			break;
		case TouchController.GestureType.DubbleTap:
			break;
		case TouchController.GestureType.SingleTap:
			break;
		}
	}

	/// <summary>
	/// Hides the thief's body and gun and shows its particle at once. After one second, if the
	/// thief object is inactive, time stops and the lose screen opens. Otherwise it only sets
	/// shouldPauseGame.
	/// </summary>
	private IEnumerator WaitForPlayerDie()
	{
		thiefRenderer.enabled = false;
		thiefGun.enabled = false;
		thiefPartical.SetActive(true);
		gameObject.layer = 18;
		yield return new WaitForSeconds(1f);
		gameObject.layer = 18;
		if (!PlayerManager.Instance.thief.activeInHierarchy)
		{
			Time.timeScale = 0f;
			GameplayUIManager.Instance.playerLoseScreen.SetActive(true);
		}
		else
		{
			gameManager.shouldPauseGame = true;
		}
	}

	/// <summary>
	/// Called for each collider the CharacterController touches while moving. The isDead checks
	/// keep one death from starting another.
	/// </summary>
	private void OnControllerColliderHit(ControllerColliderHit hit)
	{
		if (hit.collider.gameObject.tag == "FrontDieObstacles" && !PlayerManager.Instance.isDead)
		{
			if (isInvisibleMode)
			{
				// While invisible, the player passes through this obstacle from now on. The return
				// also skips the remaining tag checks for this hit.
				Physics.IgnoreCollision(hit.collider, collider);
				return;
			}
			// The obstacle's collider is turned off and the object is kept, so that ReviveAndPlay
			// can find it again.
			hit.gameObject.collider.enabled = false;
			collidedObject = hit.gameObject;
			gravity = 500f;
			MakePlayerDead(true, false);
			ronHitPractical.SetActive(true);
		}
		if (hit.collider.gameObject.tag == "BackDieObstacles" && !PlayerManager.Instance.isDead)
		{
			if (isInvisibleMode)
			{
				Physics.IgnoreCollision(hit.collider, collider);
				return;
			}
			hit.gameObject.collider.enabled = false;
			collidedObject = hit.gameObject;
			gravity = 500f;
			MakePlayerDead(false, true);
			ronHitPractical.SetActive(true);
		}
		// Ragdoll obstacles kill the player even in invisible mode. ReviveAndPlay then respawns
		// the player at a side spawn point.
		if (hit.collider.gameObject.tag == "DoRagDoll" && !PlayerManager.Instance.isDead)
		{
			isRagDoll = true;
			ronHitPractical.SetActive(true);
			MakePlayerDead(false, true);
			gravity = 500f;
		}
		// Pits are ignored while invisible or swinging, and water is ignored while invisible. Both
		// lead to the non-front, non-back death, which records the position for the revive.
		if (hit.collider.gameObject.tag == "FallDown" && !PlayerManager.Instance.isDead && !isInvisibleMode && !isSwingging)
		{
			MakePlayerDead(false, false);
			currentState = CharacterState.FallDown;
			CameraController.Instance.FallDownCameraAnim();
		}
		if (hit.collider.gameObject.tag == "Drown" && !PlayerManager.Instance.isDead && !isInvisibleMode)
		{
			waterSplashEffect.SetActive(true);
			MakePlayerDead(false, false);
			currentState = CharacterState.Drown;
		}
	}

	/// <summary>
	/// Stops the run. Input is disabled, PlayerManager is marked dead and not playing, power-ups
	/// are cleared through Rest, and the current speed is saved. frontDie wins when both flags are
	/// true. When neither is set, the player counts as falling.
	/// </summary>
	public void MakePlayerDead(bool frontDie, bool backDie)
	{
		QualitySettings.shadowDistance = 40f;
		if (!isRagDoll)
		{
			Vector3 position = transform.position;
			// Lerp clamps its t to 0..1, and Time.time is the time since start. At 0.5 s the
			// height moves halfway to yPos, and from 1 s on it is exactly yPos.
			position.y = Mathf.Lerp(position.y, yPos, Time.time);
			transform.position = position;
		}
		PlayerManager.Instance.currentThiefObjRef.shouldCheckForObstacle = false;
		PlayerManager.Instance.isDead = true;
		PlayerManager.Instance.isPlaying = false;
		TouchController.Instance.isInputsDisabled = true;
		GameplayUIManager.Instance.activeButton(false, false, true, false);
		GameplayUIManager.Instance.PowerShotAnimationStop();
		isFire = false;
		isBazooka = false;
		Rest();
		shouldRestrictSideMovement = false;
		PlayerBazookaMesh.enabled = false;
		// Layer 18 is also the layer invisibility uses. DisableInvisibleMode sets layer 8 again.
		gameObject.layer = 18;
		preLastSpeed = speedMove;
		speedMove = 0f;
		if (frontDie)
		{
			SoundManeger.Instance.playerSoundManager.PlaySound("defeatedSound");
			CameraController.Instance.FrontDieAnmation();
			currentState = CharacterState.FrontDie;
		}
		else if (backDie)
		{
			SoundManeger.Instance.playerSoundManager.PlaySound("defeatedSound");
			CameraController.Instance.PlayerDead();
			currentState = CharacterState.BackDie;
		}
		else
		{
			isFallingDown = true;
			playerPrePostion = transform.position;
			SoundManeger.Instance.playerSoundManager.PlaySound("fallingSound");
		}
		PlayerMeshGun.sharedMaterial.shader = gunShader;
		powerUpCollectedParticle.SetActive(false);
		StartCoroutine("WaitForPlayerDie");
	}

	/// <summary>
	/// Brings the player back after a death. It disables the obstacle that was hit, hides the
	/// meshes, resets health and places the player. StartRunning then resumes the run 0.1 s later
	/// with a 4-second invisibility.
	/// </summary>
	public void ReviveAndPlay()
	{
		QualitySettings.shadowDistance = 20f;
		if (collidedObject != null)
		{
			collidedObject.collider.enabled = false;
		}
		reviveAndPlayParticle.SetActive(true);
		GameplayUIManager.Instance.PauseButton.interactable = false;
		Stand();
		isSwingging = false;
		swingMode = false;
		// The meshes stay hidden until blinking or DisableInvisibleMode shows them again.
		PlayerMesh.enabled = false;
		PlayerMeshGun.enabled = false;
		animator.SetTrigger("Idle");
		animator.SetTrigger("RunV1");
		GameplayUIManager.Instance.playerHealthBarLowImage.SetActive(false);
		RonnieHealth();
		if (Application.loadedLevelName == "GCGamePlay")
		{
			CameraController.Instance.EnableSmoothFollow();
		}
		thiefRenderer.enabled = true;
		thiefGun.enabled = true;
		thiefPartical.SetActive(false);
		// Ragdoll deaths respawn the player on the side away from the thief's lane. Lane 1 uses
		// the right spawn, lane 2 the left, and any other lane picks one at random.
		if (isRagDoll)
		{
			if (PlayerManager.Instance.thiefLane == 1)
			{
				transform.position = playerRightSpwn.position;
				playerMoveCount = 1;
			}
			else if (PlayerManager.Instance.thiefLane == 2)
			{
				transform.position = playerLeftSpwn.position;
				playerMoveCount = -1;
			}
			else
			{
				// Random.Range(0, 2) returns 0 or 1, so each side has an even chance.
				if (UnityEngine.Random.Range(0, 2) == 1)
				{
					playerMoveCount = -1;
					transform.position = playerLeftSpwn.position;
				}
				else
				{
					transform.position = playerRightSpwn.position;
					playerMoveCount = 1;
				}
			}
		}
		else if (isFallingDown)
		{
			CameraController.Instance.Idle();
			isFallingDown = false;
			transform.position = playerPrePostion;
		}
		// When the thief has not changed, it is frozen in place. Its speed is saved so that
		// StartRunning can give it back.
		if (PlayerManager.Instance.currentThiefNumber == PlayerManager.Instance.previousThiefNumber)
		{
			thiefSpeed = PlayerManager.Instance.currentThiefObjRef.speedMove;
			PlayerManager.Instance.currentThiefObjRef.speedMove = 0f;
			PlayerManager.Instance.currentThiefObjRef.shouldStartRun = false;
		}
		PlayerManager.Instance.currentThiefObjRef.animator.SetBool("Idel", false);
		currentState = CharacterState.Idle;
		CameraController.Instance.StopCameraSlide();
		StartCoroutine(StartRunning());
		// Ragdoll revives are already placed at a spawn point, so only other deaths are snapped to
		// the lane centres.
		if (!isRagDoll)
		{
			KeepThiefOnTrack();
		}
		isRagDoll = false;
	}

	/// <summary>
	/// After 0.1 s the weapon modes end and thief and player speeds are restored. isInvisibleMode
	/// is set without swapping shaders, so the player blinks until DisableInvisibleMode runs 4 s
	/// later.
	/// </summary>
	private IEnumerator StartRunning()
	{
		yield return new WaitForSeconds(0.1f);
		PowerUpFireBallAndBazookaComman();
		PlayerManager.Instance.currentThiefObjRef.speedMove = thiefSpeed;
		isInvisibleMode = true;
		Invoke("DisableInvisibleMode", 4f);
		PlayerManager.Instance.isDead = false;
		PlayerManager.Instance.isPlaying = true;
		TouchController.Instance.isInputsDisabled = false;
		speedMove = preLastSpeed;
		currentState = CharacterState.Running;
		// Puts the pivot back under the player and aligns it with the player's position and
		// rotation.
		pivot.parent = transform;
		pivot.transform.position = transform.position;
		pivot.transform.rotation = transform.rotation;
	}

	/// <summary>
	/// Works only while the thief is on a straight segment. When it faces along ±X the lanes differ
	/// in Z, and when it faces along ±Z they differ in X. Unity's Vector3 equality allows only a
	/// tiny tolerance, so a thief at another angle is left unmoved.
	/// </summary>
	public void KeepThiefOnTrack()
	{
		if (!PlayerManager.Instance.currentThiefObjRef.isThiefMovinOnCurve)
		{
			Transform thiefTransform = PlayerManager.Instance.currentThiefObjRef.transform;
			Vector3 thiefPosition = thiefTransform.position;
			Vector3 playerPosition = transform.position;
			if (thiefTransform.forward == Vector3.right)
			{
				PlaceThief(thiefPosition, true);
				PlacePlayer(playerPosition, true);
			}
			if (thiefTransform.forward == Vector3.left)
			{
				PlaceThief(thiefPosition, true);
				PlacePlayer(playerPosition, true);
			}
			if (thiefTransform.forward == Vector3.forward)
			{
				PlaceThief(thiefPosition, false);
				PlacePlayer(playerPosition, false);
			}
			if (thiefTransform.forward == Vector3.back)
			{
				PlaceThief(thiefPosition, false);
				PlacePlayer(playerPosition, false);
			}
		}
	}

	/// <summary>
	/// laneToCheck 1, 2 or 3 selects that lane's midpoint. Any other value leaves the coordinate as
	/// it was, but the position is still written to the thief object.
	/// </summary>
	private void PlaceThief(Vector3 position, bool isZ)
	{
		if (isZ)
		{
			if (PlayerManager.Instance.currentThiefObjRef.laneToCheck == 1)
			{
				PlayerManager.Instance.currentThiefObjRef.laneToCheck = 1;
				position.z = midPointLane1.position.z;
			}
			else if (PlayerManager.Instance.currentThiefObjRef.laneToCheck == 2)
			{
				PlayerManager.Instance.currentThiefObjRef.laneToCheck = 2;
				position.z = midPointLane2.position.z;
			}
			else if (PlayerManager.Instance.currentThiefObjRef.laneToCheck == 3)
			{
				PlayerManager.Instance.currentThiefObjRef.laneToCheck = 3;
				position.z = midPointLane3.position.z;
			}
		}
		else if (PlayerManager.Instance.currentThiefObjRef.laneToCheck == 1)
		{
			PlayerManager.Instance.currentThiefObjRef.laneToCheck = 1;
			position.x = midPointLane1.position.x;
		}
		else if (PlayerManager.Instance.currentThiefObjRef.laneToCheck == 2)
		{
			PlayerManager.Instance.currentThiefObjRef.laneToCheck = 2;
			position.x = midPointLane2.position.x;
		}
		else if (PlayerManager.Instance.currentThiefObjRef.laneToCheck == 3)
		{
			PlayerManager.Instance.currentThiefObjRef.laneToCheck = 3;
			position.x = midPointLane3.position.x;
		}
		PlayerManager.Instance.thief.transform.position = position;
	}

	/// <summary>
	/// playerMoveCount -1, 0 and 1 map to lanes 1, 2 and 3. For example, with count 1 while facing
	/// forward, x becomes midPointLane3.x.
	/// </summary>
	private void PlacePlayer(Vector3 position, bool isZ)
	{
		if (isZ)
		{
			if (playerMoveCount == -1)
			{
				playerMoveCount = -1;
				position.z = midPointLane1.position.z;
			}
			else if (playerMoveCount == 0)
			{
				playerMoveCount = 0;
				position.z = midPointLane2.position.z;
			}
			else if (playerMoveCount == 1)
			{
				playerMoveCount = 1;
				position.z = midPointLane3.position.z;
			}
		}
		else if (playerMoveCount == -1)
		{
			playerMoveCount = -1;
			position.x = midPointLane1.position.x;
		}
		else if (playerMoveCount == 0)
		{
			playerMoveCount = 0;
			position.x = midPointLane2.position.x;
		}
		else if (playerMoveCount == 1)
		{
			playerMoveCount = 1;
			position.x = midPointLane3.position.x;
		}
		transform.position = position;
	}

	/// <summary>
	/// Crates are recognised by their instance name, which Unity gives as the prefab name plus
	/// "(Clone)". Each pickup clears the old power-up, records the new one, reads its duration,
	/// fills the bar, starts the drain and hides the crate.
	/// </summary>
	private void OnTriggerEnter(Collider target)
	{
		if (target.collider.gameObject.name == "Bazooka(Clone)")
		{
			Rest();
			bazookaGrabEffect.SetActive(true);
			_powerUpCurrentState = PowerUpType.Bazooka;
			currentDuration = FetchPowerUpValues("RocketLauncher", "Duration");
			gravity = 100f;
			target.gameObject.SetActive(false);
			BazookaPowerUpInstaiate();
			powerUpTimer.fillAmount = 1f;
			stopTimer = false;
			GameplayUIManager.Instance.activeButton(true, false, false, false);
			SoundManeger.Instance.playerSoundManager.PlaySound("powerUpCrateBreakingSound");
		}
		// The fire button for this mode is set by WaitForIsFire, which FireBallPowerUpInstaiate
		// starts.
		if (target.collider.gameObject.name == "FireBall(Clone)")
		{
			Rest();
			powerUpCollectedParticle.SetActive(true);
			collectPowerUpParticle.SetActive(true);
			fireBallRightHand.SetActive(true);
			fireBallLeftHand.SetActive(true);
			_powerUpCurrentState = PowerUpType.FireBallMode;
			currentDuration = FetchPowerUpValues("FireMode", "Duration");
			gravity = 100f;
			target.gameObject.SetActive(false);
			FireBallPowerUpInstaiate();
			powerUpTimer.fillAmount = 1f;
			stopTimer = false;
			SoundManeger.Instance.playerSoundManager.PlaySound("powerUpCrateBreakingSound");
		}
		if (target.collider.gameObject.name == "Invisible(Clone)")
		{
			Rest();
			invisibleGrabEffect.SetActive(true);
			_powerUpCurrentState = PowerUpType.InvisibleMode;
			currentDuration = FetchPowerUpValues("InvisibleMode", "Duration");
			powerUpTimer.fillAmount = 1f;
			stopTimer = false;
			InvisibleModeInstaiate();
			target.gameObject.SetActive(false);
			SoundManeger.Instance.playerSoundManager.PlaySound("powerUpCrateBreakingSound");
			// This music is stopped in DisableInvisibleMode.
			SoundManeger.Instance.bulletSoundManager.PlaySound("invincibleMusic");
		}
		if (target.collider.gameObject.name == "RCSS(Clone)")
		{
			Rest();
			_powerUpCurrentState = PowerUpType.RCSS;
			currentDuration = FetchPowerUpValues("CoinDoubler", "Duration");
			powerUpTimer.fillAmount = 1f;
			stopTimer = false;
			PlayerManager.Instance.isRCSSPowerUp = true;
			collectPowerUpParticle.SetActive(true);
			target.gameObject.SetActive(false);
			SoundManeger.Instance.playerSoundManager.PlaySound("powerUpCrateBreakingSound");
		}
		if (target.collider.gameObject.name == "Magnet(Clone)")
		{
			Rest();
			magentCollecter.SetActive(true);
			magnateGrabEffect.SetActive(true);
			_powerUpCurrentState = PowerUpType.Magnet;
			currentDuration = FetchPowerUpValues("MagneticMode", "Duration");
			powerUpTimer.fillAmount = 1f;
			stopTimer = false;
			target.gameObject.SetActive(false);
			SoundManeger.Instance.playerSoundManager.PlaySound("powerUpCrateBreakingSound");
		}
	}

	/// <summary>
	/// Looks up the player's level for powerName. For example, AmmoBox at "2" reads
	/// powerupDetailsDict["AmmoBox"]["Level2"][keyString]. A level or value that is not an integer
	/// makes int.Parse throw.
	/// </summary>
	public int FetchPowerUpValues(string powerName, string keyString)
	{
		IDictionary upgrades = (IDictionary)gameManager.playerDetailsDict["Upgrades"];
		int levelNumber = int.Parse((string)upgrades[powerName]);
		return GetClipValue(powerName, levelNumber, keyString);
	}

	public int GetClipValue(string powerupName, int levelNumber, string key)
	{
		IDictionary powerupDetails = (IDictionary)gameManager.powerupDetailsDict[powerupName];
		IDictionary levelDetails = (IDictionary)powerupDetails["Level" + levelNumber];
		return int.Parse((string)levelDetails[key]);
	}

	/// <summary>
	/// Also runs as the delayed end of the revive invisibility. It puts back layer 8, the original
	/// shaders and textures on the shared materials, and visible meshes, since blinking may have
	/// left them off. It also stops whatever timer is running.
	/// </summary>
	public void DisableInvisibleMode()
	{
		stopTimer = true;
		invisibleGrabEffect.SetActive(false);
		powerUpTimer.fillAmount = 0f;
		gameObject.layer = 8;
		isInvisibleMode = false;
		PlayerMeshGun.sharedMaterial.shader = gunShader;
		PlayerMesh.sharedMaterial.shader = preShader;
		PlayerMesh.sharedMaterial.mainTexture = PlayerMainTexture;
		PlayerMeshGun.sharedMaterial.mainTexture = PlayerGunMainTexture;
		PlayerMesh.enabled = true;
		PlayerMeshGun.enabled = true;
		SoundManeger.Instance.bulletSoundManager.StopSound();
	}

	/// <summary>
	/// Clears power-ups through Rest, then restores the body and gun materials and shows both
	/// meshes.
	/// </summary>
	public void BackToNormal()
	{
		Rest();
		PlayerMeshGun.sharedMaterial.shader = gunShader;
		PlayerMesh.sharedMaterial.shader = preShader;
		PlayerMesh.sharedMaterial.mainTexture = PlayerMainTexture;
		PlayerMeshGun.sharedMaterial.mainTexture = PlayerGunMainTexture;
		PlayerMesh.enabled = true;
		PlayerMeshGun.enabled = true;
	}

	/// <summary>
	/// Swaps both shared materials to the transparent shader and texture and moves the player to
	/// layer 18. The drain loop then starts blinking because isInvisibleMode is true.
	/// </summary>
	public void InvisibleModeInstaiate()
	{
		PlayerMesh.sharedMaterial.shader = UnlitTranspers;
		PlayerMeshGun.sharedMaterial.shader = UnlitTranspers;
		gameObject.layer = 18;
		isInvisibleMode = true;
		PlayerMesh.sharedMaterial.mainTexture = PlayerInvisibleModeTexture;
		PlayerMeshGun.sharedMaterial.mainTexture = PlayerInvisibleModeTexture;
	}

	/// <summary>
	/// Toggles at most once every 0.02 s. Called once per frame at 60 fps, it flips the meshes
	/// every second frame. The bazooka mesh changes only while it is showing, so blinking never
	/// turns on a bazooka that was hidden.
	/// </summary>
	private void PlayerBlink(Renderer _playerMesh, Renderer _gunMesh, Renderer _bazookaMesh)
	{
		if (Time.time > blinkTimer)
		{
			blinkTimer = Time.time + 0.02f;
			onoffMesh = !onoffMesh;
			_playerMesh.enabled = onoffMesh;
			_gunMesh.enabled = onoffMesh;
			if (_bazookaMesh.enabled)
			{
				_bazookaMesh.enabled = onoffMesh;
			}
		}
	}

	private void DisableMagnetMode()
	{
		stopTimer = true;
		powerUpTimer.fillAmount = 0f;
		magentCollecter.SetActive(false);
		magnateGrabEffect.SetActive(false);
	}

	/// <summary>
	/// Spawns a pooled fire ball 5 units ahead of FirePoint, facing the player's way. If the pool
	/// returns null, no ball appears, but the mode and timer still end.
	/// </summary>
	public void FireModeActivated()
	{
		isFire = false;
		_powerUpCurrentState = PowerUpType.None;
		powerUpState = CharacterState.None;
		GameObject bullet = BulletManager.Instance.GetBullet(BulletManager.BulletType.FireBall);
		if (bullet != null)
		{
			Vector3 position = FirePoint.position;
			position += transform.forward * 5f;
			bullet.transform.position = position;
			bullet.transform.rotation = transform.rotation;
			bullet.SetActive(true);
		}
		stopTimer = true;
		powerUpTimer.fillAmount = 0f;
		GameplayUIManager.Instance.activeButton(false, false, true, false);
	}

	/// <summary>
	/// Same as the fire-ball shot, using the bazooka pool and BazookaPoint.
	/// </summary>
	public void BazookaFireMode()
	{
		isBazooka = false;
		_powerUpCurrentState = PowerUpType.None;
		GameObject bullet = BulletManager.Instance.GetBullet(BulletManager.BulletType.Bazooka);
		if (bullet != null)
		{
			Vector3 position = BazookaPoint.position;
			position += transform.forward * 5f;
			bullet.transform.position = position;
			bullet.transform.rotation = transform.rotation;
			bullet.SetActive(true);
		}
		stopTimer = true;
		powerUpTimer.fillAmount = 0f;
		GameplayUIManager.Instance.activeButton(false, false, true, false);
	}

	/// <summary>
	/// Places a pooled magnum bullet 5 units ahead of GunPoint. It is lowered by 1 unit unless side
	/// movement is restricted. Ammo is counted in FireMagnum, not here.
	/// </summary>
	public void MagnumFireMode()
	{
		GameObject bullet = BulletManager.Instance.GetBullet(BulletManager.BulletType.Magnum);
		if (bullet != null)
		{
			Vector3 position = GunPoint.position;
			position += transform.forward * 5f;
			if (!shouldRestrictSideMovement)
			{
				position -= transform.up * 1f;
			}
			bullet.transform.position = position;
			bullet.transform.rotation = transform.rotation;
			bullet.SetActive(true);
		}
	}

	/// <summary>
	/// Called 0.5 s after a shot or expiry. It shows the normal gun, hides the bazooka, returns to
	/// Running and resets the buttons.
	/// </summary>
	public void DesabileGuns()
	{
		_powerUpCurrentState = PowerUpType.None;
		powerUpCollectedParticle.SetActive(false);
		bazookaGrabEffect.SetActive(false);
		PlayerMeshGun.enabled = true;
		PlayerBazookaMesh.enabled = false;
		currentState = CharacterState.Running;
		fireBallRightHand.SetActive(false);
		fireBallLeftHand.SetActive(false);
		GameplayUIManager.Instance.activeButton(false, false, true, false);
	}

	/// <summary>
	/// Allowed in bazooka mode or while running, changing lanes or sliding. When side movement is
	/// restricted, the fire button is disabled and the shot is delayed 0.6 s to
	/// BazookaShootWaitState, which enables the button again.
	/// </summary>
	public void BazookaShot()
	{
		if (powerUpState == CharacterState.BazookaMode || currentState == CharacterState.Running || currentState == CharacterState.JumpLeft || currentState == CharacterState.JumpRight || currentState == CharacterState.Sliding)
		{
			if (shouldRestrictSideMovement)
			{
				GameplayUIManager.Instance.FireButton.interactable = false;
				Invoke("BazookaShootWaitState", 0.6f);
				return;
			}
			isBazooka = false;
			currentState = CharacterState.BazookaShootMode;
			powerUpState = CharacterState.None;
			Invoke("DesabileGuns", 0.5f);
			isInPowerUpActiveMode = false;
		}
		else
		{
			Debug.Log("You cannot use");
		}
	}

	public void BazookaShootWaitState()
	{
		isBazooka = false;
		currentState = CharacterState.BazookaShootMode;
		powerUpState = CharacterState.None;
		Invoke("DesabileGuns", 0.5f);
		isInPowerUpActiveMode = false;
		GameplayUIManager.Instance.FireButton.interactable = true;
	}

	/// <summary>
	/// Same gating and delay as BazookaShot, but checks currentState for FireMode and sets
	/// FirShootMode.
	/// </summary>
	public void FireBallShot()
	{
		if (currentState == CharacterState.FireMode || currentState == CharacterState.Running || currentState == CharacterState.JumpLeft || currentState == CharacterState.JumpRight || currentState == CharacterState.Sliding)
		{
			if (shouldRestrictSideMovement)
			{
				GameplayUIManager.Instance.FireButton.interactable = false;
				Invoke("FireBallShootWaitState", 0.6f);
				return;
			}
			currentState = CharacterState.FirShootMode;
			powerUpState = CharacterState.None;
			Invoke("DesabileGuns", 0.5f);
			isInPowerUpActiveMode = false;
		}
		else
		{
			Debug.Log("You cannot use");
		}
	}

	public void FireBallShootWaitState()
	{
		currentState = CharacterState.FirShootMode;
		powerUpState = CharacterState.None;
		Invoke("DesabileGuns", 0.5f);
		isInPowerUpActiveMode = false;
		GameplayUIManager.Instance.FireButton.interactable = true;
	}

	/// <summary>
	/// With a clip of 6, the sixth shot brings ammoCount to 0. The second check then starts the
	/// reload and blocks firing. A shot on an empty clip only flags the reload sound. The count
	/// cannot go below 0, because it is decremented only when it is not 0.
	/// </summary>
	public void FireMagnum()
	{
		if (canBulletFire && ammoCount != 0)
		{
			GameplayUIManager.Instance.isReloadSoundShouldPlay = false;
			ammoCount--;
			GameplayUIManager.Instance.bulletsText.text = ammoCount.ToString();
			currentState = CharacterState.Shoot;
			gunSplash.SetActive(true);
			GameplayUIManager.Instance.isReloadActionCalled = false;
		}
		else if (ammoCount == 0)
		{
			GameplayUIManager.Instance.isReloadSoundShouldPlay = true;
		}
		if (ammoCount == 0 && canBulletFire)
		{
			isBulletFire = true;
			canBulletFire = false;
			GameplayUIManager.Instance.reloadBar.fillAmount = 0f;
		}
	}

	/// <summary>
	/// Swaps the gun for the bazooka mesh. isBazooka lets the drain loop enter BazookaMode once the
	/// player is grounded or running.
	/// </summary>
	public void BazookaPowerUpInstaiate()
	{
		isInPowerUpActiveMode = true;
		PlayerMeshGun.enabled = false;
		PlayerBazookaMesh.enabled = true;
		isBazooka = true;
	}

	public void FireBallPowerUpInstaiate()
	{
		StartCoroutine(WaitForIsFire());
	}

	/// <summary>
	/// The zero-second wait moves these steps to a later frame instead of the current call. Both
	/// gun meshes are hidden while the hands hold fire balls.
	/// </summary>
	private IEnumerator WaitForIsFire()
	{
		yield return new WaitForSeconds(0f);
		isFire = true;
		GameplayUIManager.Instance.activeButton(false, true, false, false);
		isInPowerUpActiveMode = true;
		PlayerMeshGun.enabled = false;
		PlayerBazookaMesh.enabled = false;
	}

	public void PowerShotButton()
	{
		// Invoke uses scaled time, so at 0.25 the half-second reset takes about 2 real seconds.
		Time.timeScale = 0.25f;
		Camera.main.GetComponent<MotionBlur>().enabled = true;
		PlayerManager.Instance.PowerShotIsEnable = true;
		currentState = CharacterState.Shoot;
		gunSplash.SetActive(true);
		GameplayUIManager.Instance.activeButton(false, false, true, false);
		GameplayUIManager.Instance.powerBar.value = 0f;
		Invoke("TimeScaleReset", 0.5f);
	}

	public void TimeScaleReset()
	{
		Time.timeScale = 1f;
		Camera.main.GetComponent<MotionBlur>().enabled = false;
	}

	/// <summary>
	/// Each speed event adds 0.05 to the animator speed, so 1 becomes 1.05 and then 1.1.
	/// FastRun(false) returns it to the speed captured at enable.
	/// </summary>
	private void UpdatePlayerSpeed()
	{
		speedMove = PlayerManager.Instance.speed;
		animator.speed += 0.05f;
	}

	public void LoadHome()
	{
		print("Loading home");
		Application.LoadLevel("MainMenu");
	}

	public void HelthBarValueCheck()
	{
		// fillAmount is clamped to 0..1, so an emptied bar reads exactly 0 here.
		if (GameplayUIManager.Instance.playerHealthBar.fillAmount == 0f)
		{
			MakePlayerDead(false, true);
		}
	}

	/// <summary>
	/// true sets the animator to a fixed 1.2. false restores the enable-time speed and the running
	/// animation and state.
	/// </summary>
	public void FastRun(bool _isFastRun)
	{
		if (_isFastRun)
		{
			animator.speed = 1.2f;
			return;
		}
		animator.speed = animatorSpeed;
		animator.SetTrigger("RunV1");
		currentState = CharacterState.Running;
	}

	/// <summary>
	/// A hit reaction plays only while running on the ground and not swinging. After the base class
	/// applies the change, health at or below 0 empties the bar, plays the death animation and
	/// kills the player from behind.
	/// </summary>
	public override void UpdateHealth(float value)
	{
		if (currentState == CharacterState.Running && characterController.isGrounded && !isSwingging)
		{
			currentState = CharacterState.GetHit;
		}
		base.UpdateHealth(value);
		if (PlayerManager.Instance.playerControllerObjRef.health <= 0f)
		{
			GameplayUIManager.Instance.playerHealthBar.fillAmount = 0f;
			animator.SetTrigger("DieV2");
			MakePlayerDead(false, true);
		}
	}
}
