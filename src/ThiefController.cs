/*
 * Drives an AI thief over three lanes (1 left to 3 right, starting at 2). It idles until a
 * backward ray hits the object named MoveCar, then runs. The per-frame UpdateAction coroutine
 * probes lanes ahead, chooses a lane or a jump or slide, drops coins, fires when the shoot timer
 * allows and holds a set distance from the player through speedMove. availableLanesList and
 * obstacleDetailsDict hold only the current frame's probe results and are cleared at the end of
 * each frame. Stats come from Singleton's thiefDetailsDict, and death advances the thief counters
 * and can end the level with the win screen.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ThiefController : CharacterMainClass
{
	#region PUBLIC_VARIBALES

	//integers

	public static int thiefTypeNumber; // this is for changing the model from the plist value
	/// <summary>
	/// Index 0 probes the current lane, and indices 1 to 4 probe the other lanes depending on the
	/// current one (see GetRayPointForLane), so at least five entries are needed.
	/// </summary>
	public Transform[] obstacleDetectionRaycastTransform;
	public Transform gunPoint;
	public Transform thiefRayPoint;
	public Transform thiefGroundCheckPoint;
	public GameObject firePartical, bulletHitPartical;
	/// <summary>
	/// attackFrequency is the lower bound, in seconds, of the random delay between shots;
	/// powerupPercentage is passed on to PowerUpManager.
	/// </summary>
	public int thiefID, attackPower, attackFrequency, powerupPercentage;
	public LayerMask layerMask, groundlayerMask;
	//Bools
	public bool shouldCheckForObstacle = true, shouldStartRun, isThiefDead;
	//Vectors
	public Vector3 lastPosition;


	#endregion

	#region PRIVATE_VARIABLES
	//floats
	float obstacleDetectionDistance = 30.0f, baseSpeed, healthValue, distanceWithPlayer;
	//intergers
	[HideInInspector]
	public int laneToCheck;
	/// <summary>
	/// timeCounter counts UpdateAction frames; CoinsDropTime is the number of frames between
	/// running coin drops.
	/// </summary>
	int currentLaneNumber = 2, timeCounter, CoinsWhileRunning, CoinsWhenDead, CoinsDropTime, coinCounter;
	[HideInInspector]
	int counter;
	//Bools
	bool isDelayOverForShoot, disableApprienceEffect = true;
	//classes
	ObstacleMainClass currentObstacleToDodge;
	//lists and arrays
	List<GameObject> detectedObstaclesList = new List<GameObject>();
	/// <summary>
	/// Lanes judged passable in this frame: either free, or blocked only by something that can be
	/// jumped or slid under.
	/// </summary>
	List<int> availableLanesList = new List<int>();
	/// <summary>
	/// Lane to the first dodgeable obstacle found on it in this frame.
	/// </summary>
	Dictionary<int, ObstacleMainClass> obstacleDetailsDict = new Dictionary<int, ObstacleMainClass>();
	//vectors
	Vector3 startingPosition;


	#endregion
	public GameObject thiefApperianceEffect;

	#region PRIVATE_METHODS

	//Mono behaviours
	public override void OnEnable ()
	{
		// The object is reused, so every run flag is reset here.
		base.OnEnable();
		firePartical.SetActive(false);
		startingPosition = this.transform.position;
		
		thiefApperianceEffect.SetActive(true);
		disableApprienceEffect = true;
		
		//resetting the values to default
		shouldCheckForObstacle = true;
		isThiefDead = false;
		shouldStartRun = false;
		coinCounter = 0;
		isDelayOverForShoot = false;
		currentLaneNumber = 2;
		laneToCheck = currentLaneNumber;
		// Paired with the removal in OnDisable, so repeated enabling never adds a second handler.
		PlayerManager.GameSpeedEvent += UpdateThiefSpeed;
		
		StartCoroutine(ManualStart(0.1f));
	}
	public override void OnStartRun ()
	{
		base.OnStartRun ();
	}
	void OnDisable()
	{
		iTween.Stop(this.gameObject);
		PlayerManager.GameSpeedEvent -= UpdateThiefSpeed;
	}
	//coroutines
	IEnumerator ManualStart (float delay)
	{
		yield return new WaitForSeconds (delay);
		// Must run before the coroutines below, because UpdateAction divides by CoinsDropTime and
		// reads attackFrequency.
		GetCurrentThiefValues ();
		// Screen 1 shows the thief count out of 5, 10 or 15 depending on the scene; any other
		// screen shows it out of 30.
		if (MainMenuUIManager.Instance.testFromWhichScreen == 1) {
			if (Application.loadedLevelName == "LAGamePlay") {
				GameplayUIManager.Instance.thiefLeftText.text = PlayerManager.Instance.currentThiefNumber.ToString () + " / 5";
			} else if (Application.loadedLevelName == "GCGamePlay") {
				GameplayUIManager.Instance.thiefLeftText.text = PlayerManager.Instance.currentThiefNumber.ToString () + " / 10";
			} else if (Application.loadedLevelName == "AZGamePlay") {
				GameplayUIManager.Instance.thiefLeftText.text = PlayerManager.Instance.currentThiefNumber.ToString () + " / 15";
			}
		} else {
			GameplayUIManager.Instance.thiefLeftText.text = PlayerManager.thiefNumberfromPlist.ToString () + " / 30";
		}
		PowerUpManager.Instance.powerPercent = powerupPercentage;
		animator.SetBool ("Idel", true);
		currentState = CharacterState.Idle;
		StartCoroutine ("UpdateAction");
		// Started by name so that StopCoroutine("ShootPlayer") elsewhere can cancel the pending
		// shot.
		StartCoroutine ("ShootPlayer", GetRandomDelayForShoot ());
		StartCoroutine ("CheckForPosition");
		
	}
	IEnumerator CheckForPosition ()
	{
		yield return new WaitForSeconds (0.5f);
		// If the thief has moved within the first half second, it is snapped back to its spawn
		// point and lane 2.
		if (startingPosition != transform.position) {
			transform.position = startingPosition;
			currentLaneNumber = 2;
			laneToCheck = currentLaneNumber;
		}
	}
	IEnumerator DisableParticals ()
	{
		yield return new WaitForSeconds (0.5f);
		firePartical.SetActive (false);
		yield return new WaitForSeconds (0.5f);
		bulletHitPartical.SetActive (false);
	}
		IEnumerator UpdateAction ()
		{
		
		// Runs once per frame until UpdateHealth stops it on death.
		while (true) {
			if(disableApprienceEffect && shouldStartRun){
				disableApprienceEffect = false;
				thiefApperianceEffect.SetActive(false);
			}
			CheckForGround ();
			// The player search runs only before the run starts, or while the player is dead or
			// the game is paused.
			if (PlayerManager.Instance.isDead == true || PlayerManager.Instance.pause == true || shouldStartRun == false) {
					CheckForPlayer ();
			}
			// The other lanes are probed and a lane chosen only when a newly seen obstacle blocks
			// the current lane and no lane change is in progress.
			if (shouldCheckForObstacle == true && shouldStartRun == true && DetectObstacleOnLane(currentLaneNumber)) 
			{ 
				DetectObstacleOnOtherTwoLanes (); 
				ChooseLaneToProceed ();
			}
			// ShootPlayer sets isDelayOverForShoot when its delay ran out at a moment when
			// shooting was not allowed; the shot is taken here as soon as it is allowed.
			if (shouldStartRun == true && isDelayOverForShoot == true && CanThiefShoot () == true && disableApprienceEffect == false) {
					InitiateShoot ();
					isDelayOverForShoot = false;
					StartCoroutine ("ShootPlayer", GetRandomDelayForShoot ());
				}
				timeCounter++;
				// Example: CoinsPerSecond 5 gives CoinsDropTime 20, so one coin drops every 20
				// frames, up to CoinsWhileRunning coins; nothing drops while timeScale is 0.2 or
				// lower.
				if (timeCounter % CoinsDropTime == 0 && coinCounter < CoinsWhileRunning && shouldStartRun == true && Time.timeScale > 0.2f) {
					CoinManager.Instance.PlaceCoin (CoinManager.CoinType.Coin, 1);
					coinCounter++;
				}
				DodgeObstacle ();
				if (Time.timeScale != 0) {
					AdjustThiefSpeed ();
				}
				obstacleDetailsDict.Clear ();
				availableLanesList.Clear ();
				// A pending pause request is handled only in the listed states; in any other state
				// (such as a lane jump) it stays set and is retried next frame. Once handled,
				// input is blocked, the pause or lose UI is shown, audio pauses and time freezes.
				if (Singleton.Instance.shouldPauseGame == true) {
					if (currentState == CharacterState.Running || currentState == CharacterState.Idle || currentState == CharacterState.Jumping || currentState == CharacterState.Sliding || currentState == CharacterState.Shoot) {
						TouchController.Instance.isInputsDisabled = true;
						if (GameplayUIManager.Instance.isPauseClicked) {
							GameplayUIManager.Instance.pauseUI.SetActive (true);
						} else {
							GameplayUIManager.Instance.playerLoseScreen.SetActive (true);
						}
						AudioListener.pause = true;
						
						Singleton.Instance.shouldPauseGame = false;
						lastPosition = this.transform.position;
						shouldCheckForObstacle = false;
						GameplayUIManager.Instance.isPauseClicked = false;
						Time.timeScale = 0f;
						
					}

				}
				yield return 0;
			}
		}
		
		//Check for Obstacle
		bool DetectObstacleOnLane (int laneNumber)
		{
			Transform rayPoint = GetRayPointForLane (laneNumber);
			float rayDistance = 0.0f;
			if (laneNumber == currentLaneNumber) {
				rayDistance = obstacleDetectionDistance;
			} else {
				rayDistance = obstacleDetectionDistance * 2;
			}
			Debug.DrawRay (rayPoint.position, rayPoint.forward * rayDistance, Color.red, 1);
			RaycastHit hitInfo;
			if (Physics.Raycast (rayPoint.position, rayPoint.forward, out hitInfo, rayDistance)) {
				if (!currentObstacleToDodge) {
					if (hitInfo.collider.gameObject.CompareTag ("Obstacles") || hitInfo.collider.gameObject.CompareTag ("AZ_Animals")) {
						if (!detectedObstaclesList.Contains (hitInfo.collider.gameObject)) {
							// The collider's parent must carry ObstacleMainClass. The collider is
							// matched by name to its entry, and if that entry's first dodge type
							// is not kNone, the lane counts as passable and the obstacle takes
							// that dodge type list.
							ObstacleMainClass _obstacleType = hitInfo.collider.gameObject.transform.parent.GetComponent<ObstacleMainClass> ();
							if (_obstacleType) {
								//update the dodge form the info from the colliders
								for (int i = 0; i < _obstacleType.obstacleCollidersType.Count; i++) {
									if (hitInfo.collider.gameObject.name == _obstacleType.obstacleCollidersType [i].obstacleColliders.name) {
										ObstacleManager.DodgeType[] _dodgeType = _obstacleType.obstacleCollidersType [i].obstacleDodgeType;
										detectedObstaclesList.Add (hitInfo.collider.gameObject);
										if (_dodgeType [0] != ObstacleManager.DodgeType.kNone) {
											_obstacleType.obstacleDodgeType = _dodgeType;
											availableLanesList.Add (laneNumber);
											if (!obstacleDetailsDict.ContainsKey (laneNumber)) {
												obstacleDetailsDict.Add (laneNumber, _obstacleType);
											}
										}
									}
								}
							}
							// Returns true for any new tagged hit, even when no entry matched and
							// no lane was recorded.
							return true;
						}
					}
				}
			}
			return false;
		}
	
		//Check for last two lanes
		void DetectObstacleOnOtherTwoLanes ()
		{
			
			// From lane 1 this checks 2 then 3, and from lane 3 it checks 2 then 1. From lane 2 it
			// picks 1 or 3 at random, then checks the other. laneToCheck is reused as the lane
			// under test.
			laneToCheck = GetLaneNumberToSearch (currentLaneNumber, currentLaneNumber);
			bool _detected = DetectObstacleOnLane (laneToCheck);
			if (!_detected) {
				availableLanesList.Add (laneToCheck);
			}
			laneToCheck = GetLaneNumberToSearch (currentLaneNumber, laneToCheck);
			_detected = DetectObstacleOnLane (laneToCheck);
			// For lanes 1 to 3 a free second lane is always added: from an edge lane it is two
			// steps away, and lane 2 takes the second branch.
			int distance = Mathf.Abs (currentLaneNumber - laneToCheck);
			if (!_detected) {
				// From lane 2 the second lane checked is one step away, so the second branch adds it.
				if (distance > 1 && currentLaneNumber != 2) {
					
					availableLanesList.Add (laneToCheck);
				} else if (currentLaneNumber == 2) {
					
					availableLanesList.Add (laneToCheck);
				}
			}
		}

		/// <summary>
		/// If only the current lane is passable, the thief stays and dodges there. If the current
		/// lane and the next are both passable, it moves to the next lane when that obstacle is
		/// farther; for example 12 units ahead on the current lane against 25 on the next. If only
		/// the next lane is passable, it moves there. If only the far lane is passable, it jumps
		/// there, two lanes at once when it is two steps away. If none is passable, nothing
		/// changes. From lane 2 the next lane is drawn at random again here.
		/// </summary>
		void ChooseLaneToProceed ()
		{
			bool _currentLaneToCheck = isValuePresentInArray (currentLaneNumber);
			int _nextLaneToCheck = GetLaneNumberToSearch (currentLaneNumber, currentLaneNumber);
			bool _nextCheck = isValuePresentInArray (_nextLaneToCheck);
			int _finalLaneToCheck = GetLaneNumberToSearch (currentLaneNumber, _nextLaneToCheck);
			bool _finalCheck = isValuePresentInArray (_finalLaneToCheck);
			if (_currentLaneToCheck && !_nextCheck) {
				if (obstacleDetailsDict.ContainsKey (currentLaneNumber)) {
					currentObstacleToDodge = obstacleDetailsDict [currentLaneNumber];
				}
			} else if (_currentLaneToCheck && _nextCheck) {
				float _distanceFromcurrentObstacle = GetDistanceWithCurrentObstacle (currentLaneNumber);
				float _distanceFromnextObstacle = GetDistanceWithCurrentObstacle (_nextLaneToCheck);
				if (_distanceFromnextObstacle > _distanceFromcurrentObstacle) {
					JumpToLane (_nextLaneToCheck);
					if (obstacleDetailsDict.ContainsKey (_nextLaneToCheck)) {
						currentObstacleToDodge = obstacleDetailsDict [_nextLaneToCheck];
					}
				} else {
					if (obstacleDetailsDict.ContainsKey (currentLaneNumber)) {
						currentObstacleToDodge = obstacleDetailsDict [currentLaneNumber];
					}
				}

			} else if (!_currentLaneToCheck && _nextCheck) {
				if (obstacleDetailsDict.ContainsKey (_nextLaneToCheck)) {
					currentObstacleToDodge = obstacleDetailsDict [_nextLaneToCheck];
				}
				JumpToLane (_nextLaneToCheck);
			} else if (_finalCheck) {
				if (obstacleDetailsDict.ContainsKey (_finalLaneToCheck)) {
					currentObstacleToDodge = obstacleDetailsDict [_finalLaneToCheck];
				}
				if (Mathf.Abs (currentLaneNumber - _finalLaneToCheck) > 1) {
					DoubleJump (_finalLaneToCheck);
				} else {
					JumpToLane (_finalLaneToCheck);
				}
			} else {
				
			}
		}
		
		/// <summary>
		/// The dodge fires within distanceToDodge plus (starterSpeed minus speed) of the obstacle.
		/// Example: distanceToDodge 8, starterSpeed 20 and speed 25 give 8 + (20 - 25) = 3 units,
		/// so a faster player makes the thief dodge later.
		/// </summary>
		void DodgeObstacle ()
		{
			if(currentObstacleToDodge){
				float distFromObstacle = GetDistanceWithCurrentObstacle (currentLaneNumber);
				if (distFromObstacle <= currentObstacleToDodge.distanceToDodge + (PlayerManager.Instance.starterSpeed - PlayerManager.Instance.speed)) {
					int randomNumber=Random.Range(0, currentObstacleToDodge.obstacleDodgeType.Length);
					DodgeObstacle (currentObstacleToDodge.obstacleDodgeType [randomNumber]);
					StartCoroutine (RemoveObstacleFromArray (1.0f));
					currentObstacleToDodge = null;
					StopCoroutine ("ShootPlayer");
					StartCoroutine ("ShootPlayer", GetRandomDelayForShoot ());
				}
			}
		}
		/// <summary>
		/// Only kSlide and kJump change the state; any other dodge type is ignored.
		/// </summary>
		void DodgeObstacle (ObstacleManager.DodgeType dodgeType)
		{
			switch (dodgeType) {
			case ObstacleManager.DodgeType.kSlide:
				currentState = CharacterState.Sliding;
				break;
			case ObstacleManager.DodgeType.kJump:
				currentState = CharacterState.Jumping;
				break;
			}
		}
		
		/// <summary>
		/// A higher lane number is to the right, and each lane step is 3.8 units on x. The move
		/// ignores timeScale. Obstacle probing stays off for 0.75 seconds, and the shot timer
		/// restarts.
		/// </summary>
		void JumpToLane (int laneNumber)
		{
			shouldCheckForObstacle = false;
			if (currentLaneNumber < laneNumber) {
				animator.SetTrigger ("RightTurnV1");
				currentState = CharacterState.JumpRight;
				iTween.MoveBy (this.gameObject, iTween.Hash ("x", 3.8f, "time", 0.5f,"ignoretimescale", true));
				
			} else if (currentLaneNumber > laneNumber) {
				animator.SetTrigger ("LeftTurnV1");
				currentState = CharacterState.JumpLeft;
				iTween.MoveBy (this.gameObject, iTween.Hash ("x", -3.8f, "time", 0.5f,"ignoretimescale", true));
				
			}
			currentLaneNumber = laneNumber;
			laneToCheck = currentLaneNumber;
			StartCoroutine (RemoveObstacleFromArray (1.0f));
			StartCoroutine ("EnableObstacleDetection", 0.75f);
			StopCoroutine ("ShootPlayer");
			StartCoroutine ("ShootPlayer", GetRandomDelayForShoot ());
		}
		
		/// <summary>
		/// Moves two lanes (7.6 units), only to lane 1 or 3. Unlike JumpToLane it sets no jump
		/// state and the move follows timeScale.
		/// </summary>
		void DoubleJump (int laneNumber)
		{
			shouldCheckForObstacle = false;
			if (laneNumber == 1) {
				animator.SetTrigger ("LeftTurnV1");
				iTween.MoveBy (this.gameObject, iTween.Hash ("x", -7.6f, "time", 0.5f));
				
			} else if (laneNumber == 3) {
				animator.SetTrigger ("RightTurnV1");
				iTween.MoveBy (this.gameObject, iTween.Hash ("x", 7.6f, "time", 0.5f));
				
			}
			currentLaneNumber = laneNumber;
			laneToCheck = currentLaneNumber;
			StartCoroutine (RemoveObstacleFromArray (0.1f));
			StartCoroutine ("EnableObstacleDetection", 0.75f);
			StopCoroutine ("ShootPlayer");
			StartCoroutine ("ShootPlayer", GetRandomDelayForShoot ());
		}
		
		IEnumerator DoSecondJump (int laneNumber)
		{
			yield return new WaitForSeconds (0.2f);
			if (laneNumber == 1) {
				animator.SetTrigger ("LeftTurnV1");
				iTween.MoveTo (this.gameObject, iTween.Hash ("x", -3.8f, "time", 0.5f));
				
			} else if (laneNumber == 3) {
				animator.SetTrigger ("RightTurnV1");
				iTween.MoveTo (this.gameObject, iTween.Hash ("x", 3.8f, "time", 0.5f));
				
			}
			StartCoroutine ("EnableObstacleDetection", 0.75f);
		}
		
		/// <summary>
		/// Called on PlayerManager.GameSpeedEvent. Once running, the thief takes the player's new
		/// speed as its base and its animation speeds up by 0.05 for each event.
		/// </summary>
		void UpdateThiefSpeed ()
		{
			if (shouldStartRun == true) {
				baseSpeed = PlayerManager.Instance.speed;
				animator.speed += 0.05f;
			}
		}
		
		/// <summary>
		/// Keeps the thief 45 to 47 units from the player. Closer than 45, speedMove grows by 0.1
		/// each frame. From 47 to 60 it shrinks by 0.1. Inside the band it resets to baseSpeed, and
		/// at 60 or more it drops to 0. At exactly 47 no branch matches and the speed is kept.
		/// </summary>
		void AdjustThiefSpeed ()
		{
			float distance = Vector3.Distance (PlayerManager.Instance.playerControllerObjRef.gameObject.transform.position, this.transform.position);
			if (distance < 45.0f) {
				speedMove += 0.1f;
			} else if (distance > 47.0f && distance < 60.0f) {
				speedMove -= 0.1f;
			} else if (distance >= 45.0f && distance < 47.0f) {
				speedMove = baseSpeed;
			} else if (distance >= 60.0f) {
				speedMove = 0.0f;
			}
		}
		//Update health
		public override void UpdateHealth (float value)
		{
			base.UpdateHealth (value);
			SoundManeger.Instance.thiefSoundManager.PlaySound ("takingDamageSound");
			// isThiefDead, set in waitToDie, makes sure later hits on a dead thief do not count
			// the kill twice. A hit that does not kill drops one normal coin.
			if (health <= 0 && isThiefDead == false) {
				StopCoroutine ("UpdateAction");
				speedMove = 0;
				PlayerManager.Instance.currentThiefNumber++;
				PlayerManager.thiefNumberfromPlist ++;
				animator.SetTrigger ("Die");
				GameplayUIManager.Instance.pauseUI.GetComponent<PauseUIManager> ().showSaveCheckPointButton = true;
				GameplayUIManager.Instance.playerLoseScreen.GetComponent<PlayerLoseUIManager> ().showSavePointButton = true;
				CoinManager.Instance.PlaceCoin (CoinManager.CoinType.BigCoin, CoinsWhenDead);
				waitToDie ();
			} else {
				CoinManager.Instance.PlaceCoin (CoinManager.CoinType.Coin, 1);
			} 
		}
		
		public void waitToDie ()
		{
			GameplayUIManager.Instance._thiefHealthBar = 0;
			isThiefDead = true;
			shouldStartRun = false;
			baseSpeed = 0.0f;
			speedMove = 0.0f;
			currentState = CharacterState.BackDie;
			SoundManeger.Instance.thiefSoundManager.PlaySound ("deathSound");
			
			// The level is won once thiefNumberfromPlist passes thiefLimit. In tournament mode
			// (screen 2) on AZGamePlay it also saves the game and the score, marks the tournament
			// as unable to continue, clears the saved checkpoint flag (both written as JSON via
			// DatabaseManager) and sets lastThief to 1.
			if (PlayerManager.thiefNumberfromPlist > PlayerManager.Instance.thiefLimit) {
				if (MainMenuUIManager.Instance.testFromWhichScreen == 2 && Application.loadedLevelName == "AZGamePlay") {
					PlayerManager.Instance.SaveGameDetails ();

					GameplayUIManager.Instance.playerWinScreen.GetComponent<PlayerWinUIManager> ().transparentBG.SetActive (true);
					StartCoroutine (NetCheckAndSave ());
					Singleton.Instance.playerDetailsDict ["CanContinueTournament"] = false; 
					string encodedPlayerDetail = MiniJSON.Json.Serialize (Singleton.Instance.playerDetailsDict);
					DatabaseManager.Instance.SaveData (DatabaseManager.Instance.playerDetailsKey, encodedPlayerDetail);

					Singleton.Instance.savedGameDetail ["IsSavedData"] = false;
					string encodedSavedDetail = MiniJSON.Json.Serialize (Singleton.Instance.savedGameDetail);
					DatabaseManager.Instance.SaveData (DatabaseManager.Instance.savedDetailsKey, encodedSavedDetail);
					GameplayUIManager.Instance.lastThief = 1;
					if (MainMenuUIManager.Instance.testFromWhichScreen == 2) {

						GameplayUIManager.Instance.homeButton.SetActive (false);
						GameplayUIManager.Instance.homeButtonForTour.SetActive (true);
					}
				}
				Time.timeScale = 0.0f;
				GameplayUIManager.Instance.playerWinScreen.SetActive (true);
				// The tournament next button replaces the normal one only when lastThief is not 1.
				if (MainMenuUIManager.Instance.testFromWhichScreen == 2 && GameplayUIManager.Instance.lastThief != 1) {
					GameplayUIManager.Instance.nextButton.SetActive (false);
					GameplayUIManager.Instance.nextButtonForTour.SetActive (true);
				}

			}
			// The thief object stays active only when the counter equals 31.
			if (PlayerManager.thiefNumberfromPlist != 31) {
				PlayerManager.Instance.thief.SetActive (false);
			}
		}

		/// <summary>
		/// On success the score is sent to the game server and the failure count resets. Each
		/// failure restarts this coroutine straight away. On the fifth failure a message shows for
		/// one real-time second (time is frozen, so a timed wait would not finish), then time
		/// resumes and the main menu loads.
		/// </summary>
		IEnumerator NetCheckAndSave ()
		{

			WWW googleURLCheck = new WWW ("http://www.google.com");
			print ("GOOGLE thief controller >>>>>");
			yield return googleURLCheck;
			Debug.Log (googleURLCheck.text);
			if (googleURLCheck.error == null) {
				
				OnlineManager.Instance.SaveScoreToGameServer ();
				counter = 0;
			} else if (counter < 5) {
				counter++;
				if (counter >= 5) {
					GameplayUIManager.Instance.playerWinScreen.GetComponent<PlayerWinUIManager> ().message.SetActive (true);
					float pauseEndTime = Time.realtimeSinceStartup + 1f;
					while (Time.realtimeSinceStartup < pauseEndTime) { yield return 0; }
					Time.timeScale = 1;
					Application.LoadLevel ("MainMenu");
				}
				StartCoroutine ("NetCheckAndSave");
			}
		}
	
		/// <summary>
		/// Never shoots in LAGamePlay. Elsewhere it shoots only while Running with no new obstacle
		/// ahead. The probe here also records a newly seen obstacle in detectedObstaclesList.
		/// </summary>
		bool CanThiefShoot ()
		{
			if (Application.loadedLevelName == "LAGamePlay") {

			} else if (DetectObstacleOnLane (currentLaneNumber) == false && currentState == CharacterState.Running) {
				return true;

			}

			return false;
		}
		void InitiateShoot ()
		{
			currentState = CharacterState.Shoot;
			SoundManeger.Instance.thiefSoundManager.PlaySound ("shootSound");
		}
		
		/// <summary>
		/// If the shot is not allowed when the delay ends, the flag is left for UpdateAction to act
		/// on and no new delay is scheduled; after a shot, the next delay starts.
		/// </summary>
		IEnumerator ShootPlayer (float delay)
		{
			yield return new WaitForSeconds (delay);
			if (CanThiefShoot() == true) {
				InitiateShoot ();
			} else 	{
				isDelayOverForShoot = true;
			}
			if (isDelayOverForShoot == false) {
				StartCoroutine ("ShootPlayer", GetRandomDelayForShoot ());
			}

		}
		
		/// <summary>
		/// Takes a Magnum bullet from BulletManager, places it at gunPoint and turns it 180 degrees
		/// about y so it flies back toward the player, then returns the thief to Running.
		/// </summary>
		void ShootAtRonnie ()
		{
			isDelayOverForShoot = false;

			GameObject bullet = BulletManager.Instance.GetBullet (BulletManager.BulletType.Magnum);
			if (bullet) {
				Quaternion rotateToRight = Quaternion.identity;
				rotateToRight.eulerAngles = new Vector3 (transform.localEulerAngles.x, transform.localEulerAngles.y + 180, transform.localEulerAngles.z);
				bullet.transform.position = gunPoint.position;
				bullet.transform.rotation = rotateToRight;
				bullet.SetActive (true);
			}
			currentState = CharacterState.Running;
		}
		
		void CheckForGround ()
		{
			 RaycastHit hit;  
			// A 10 unit downward ray that hits a collider named GroundCheck deactivates the thief.
			if (Physics.Raycast(thiefGroundCheckPoint.position, -thiefGroundCheckPoint.up,out hit, 10)) { 
				Debug.DrawRay(thiefGroundCheckPoint.position, -thiefGroundCheckPoint.up * 10); 
				if (hit.collider.name == "GroundCheck") {
					this.transform.gameObject.SetActive (false);
				}
			}
		}
		
		void CheckForPlayer ()
		{
			RaycastHit hit;  
			// Looks 50 units backward through layerMask. The drawn debug ray is only 40 long.
			if (Physics.Raycast(thiefRayPoint.position, -thiefRayPoint.forward,out hit, 50f,layerMask)) { 
				Debug.DrawRay(thiefRayPoint.position, -thiefRayPoint.forward * 40); 
				if (hit.collider.name == "MoveCar") {
					shouldStartRun = true;
					animator.SetBool ("Idel", false);
					currentState = CharacterState.Running;
					baseSpeed = PlayerManager.Instance.speed;
					speedMove = baseSpeed;
				}  
			} 
		}

		
		void GetCurrentThiefValues ()
		{
			// Values are strings keyed by the thief number, and int.Parse throws on a missing or
			// non-numeric value.
			IDictionary thiefDetails = (IDictionary)Singleton.GetInstance ().thiefDetailsDict ["" + PlayerManager.thiefNumberfromPlist];
			thiefTypeNumber = int.Parse ((string)thiefDetails ["ThiefTypeNumber"]);
			powerupPercentage = int.Parse ((string)thiefDetails ["PowerupPercentage"]);
			attackFrequency = int.Parse ((string)thiefDetails ["AttackFrequency"]);
			attackPower = int.Parse ((string)thiefDetails ["AttackPower"]);
			health = int.Parse ((string)thiefDetails ["Health"]);
			CoinsWhileRunning = int.Parse ((string)thiefDetails ["CoinsWhile running"]);
			CoinsWhenDead = int.Parse ((string)thiefDetails ["CoinsWhen Dead"]);
			// Integer division gives the frames between coin drops; for example CoinsPerSecond 3
			// gives 33. A value of 0 throws, and a value over 100 gives 0.
			CoinsDropTime = 100 / int.Parse ((string)thiefDetails ["CoinsPerSecond"]);
			GameplayUIManager.Instance.thiefHealthBar.fillAmount = 1.0f;
			thiefMaxHealth = health;
			GameplayUIManager.Instance._thiefHealthBar = 1;
		}
		
		/// <summary>
		/// Index 0 is used for the current lane. From lane 1, lanes 2 and 3 use indices 1 and 2.
		/// From lane 2, lane 3 uses 1 and lane 1 uses 3. From lane 3, lanes 2 and 1 use 3 and 4.
		/// Any other combination falls back to index 0.
		/// </summary>
		Transform GetRayPointForLane (int laneNumber)
		{
			if (currentLaneNumber == laneNumber) {
				return obstacleDetectionRaycastTransform [0];
			}
			Transform rayPoint = obstacleDetectionRaycastTransform [0];
			switch (currentLaneNumber) {
			case 1:
				if (laneNumber == 2) {
					rayPoint = obstacleDetectionRaycastTransform [1];
				} else if (laneNumber == 3) {
					rayPoint = obstacleDetectionRaycastTransform [2];
				}
				break;
			case 2:
				if (laneNumber == 3) {
					rayPoint = obstacleDetectionRaycastTransform [1];
				} else if (laneNumber == 1) {
					rayPoint = obstacleDetectionRaycastTransform [3];
				}
				break;
			case 3:
				if (laneNumber == 1) {
					rayPoint = obstacleDetectionRaycastTransform [4];
				} else if (laneNumber == 2) {
					rayPoint = obstacleDetectionRaycastTransform [3];
				}
				break;
			}
			return rayPoint;
		}

		/// <summary>
		/// Hits any collider with no tag filter. 1000 means nothing within 30 units, so an empty
		/// lane counts as the farthest one.
		/// </summary>
		float GetDistanceWithCurrentObstacle (int laneNumber)
		{
			Transform rayPoint = GetRayPointForLane (laneNumber);
			RaycastHit hitInfo;
			if (Physics.Raycast (rayPoint.position, rayPoint.forward, out hitInfo, obstacleDetectionDistance)) {
				return hitInfo.distance;
			}
			return 1000.0f;
		}
		
		/// <summary>
		/// Calling with (lane, lane) gives the first neighbour to try, and calling with (lane,
		/// thatNeighbour) gives the remaining lane. For lane 2 the first choice is 1 or 3 at 50
		/// percent each. A lane outside 1 to 3 returns 0.
		/// </summary>
		int GetLaneNumberToSearch (int playerLane, int currentSearchLane)
		{
			int laneToSerch = 0;
			switch (playerLane) {
			case 1:
				if (playerLane == currentSearchLane) {
					laneToSerch = 2;
				} else {
					laneToSerch = 3;
				}
				break;
			case 2:
				int randomNumber = 0;
				if (currentSearchLane == 2) {
					randomNumber = Random.Range (0, 100);
					if (randomNumber < 50) {
						laneToSerch = 1;
					} else {
						laneToSerch = 3;
					}
				} else if (currentSearchLane == 1) {
					laneToSerch = 3;
				} else if (currentSearchLane == 3) {
					laneToSerch = 1;
				}
				
				break;
			case 3:
				if (playerLane == currentSearchLane) {
					laneToSerch = 2;
				} else {
					laneToSerch = 1;
				}
				break;
			}

			return laneToSerch;
		}
		
		/// <summary>
		/// Clearing the list lets obstacles that were already seen be detected again.
		/// </summary>
		IEnumerator RemoveObstacleFromArray (float delay)
		{
			yield return new WaitForSeconds (delay);

			detectedObstaclesList.Clear ();
		}
		
		IEnumerator EnableObstacleDetection (float delay)
		{
			yield return new WaitForSeconds (delay);
		
			laneToCheck = currentLaneNumber;
			shouldCheckForObstacle = true;
		}
		bool isValuePresentInArray (int valueToCompare)
		{
			for (int i = 0; i < availableLanesList.Count; i++) {
				int lane = availableLanesList [i];
				if (lane == valueToCompare) {
					return true;
				}
			}
			return false;
		}
		
		float GetRandomDelayForShoot ()
		{

		// Both bounds are ints, so the integer overload is used and the maximum is excluded. For
		// example, attackFrequency 4 gives a delay of 4, 5 or 6 seconds.
		float delay = Random.Range (attackFrequency, attackFrequency + 3);
		return delay;
	}
	[ContextMenu ("Do Something")]
	void DoSomething ()
	{
		
	}
	#endregion
}
