using System;
using System.Collections;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>What a gameplay scene holds, as Build made it.</summary>
public class Level
{
	public string name;
	public PlayerManager manager;
	public PlayerControllerMove runner;
	public hoMove runnerPath;
	public BoxCollider moveCar;          // the runner's "MoveCar" trigger the thief, obstacles and pickups look for
	public ThiefController thief;
	public GameplayUIManager ui;
	public PauseUIManager pause;
	public PlayerLoseUIManager lose;
	public PlayerWinUIManager win;
	public GameObject settings;
	public CountDownEffect[] countdown;
	public TouchController touch;
	public CameraController cameraController;
	public Camera camera;
	public SmoothFollow follow;
	public BulletManager bullets;
	public CoinManager coins;
	public PowerUpManager powerUps;
	public ObstacleManager obstacles;
	public FeedbackManager feedback;
	public LABlocks block;               // the first track piece: places the thief and sets the lane midpoints
	public Transform[] lanes;            // lane midpoints (A set): x = -3.8, 0, 3.8
	public SwingController[] ropes;      // left, middle, right
	public BoxCollider ground;
	public BankAnimationController bank; // LAGamePlay only
	public hoMove bankThief;             // LAGamePlay only
	public RainEffect rain;              // AZGamePlay only
}

/// <summary>
/// A gameplay scene (LAGamePlay / GCGamePlay / AZGamePlay) as the Unity scene would hold it: the
/// kept managers, the run's managers, the runner and the thief, the HUD with its screens (inactive),
/// the camera, the pools with their prefabs and the first track piece. The runner stands at the
/// origin facing +z in the middle lane; the thief waits 46 units ahead until the track piece
/// places it. Objects are made inactive, wired, then turned on in an order that works.
/// </summary>
public static class LevelScene
{
	public const int PlayerLayer = 8;    // the runner (PlayerControllerMove puts it back on 8)
	public const int MoveCarLayer = 9;   // the runner's MoveCar trigger
	public const float LaneWidth = 3.8f;

	/// <summary>Loads the level as the loading screen does (through the main menu when none was
	/// loaded, testFromWhichScreen set to fromScreen, time scale 1) and steps `seconds`. setUp, if
	/// given, runs on the built level before its first frame (scene values a test changes).</summary>
	public static Level Load (string level, float seconds = 1f, int fromScreen = 1, Action<Level> setUp = null)
	{
		if (MainMenuUIManager.Instance == null) {
			Host.RegisterScene ("MainMenu", () => MainMenuScene.Build ());
			Host.LoadScene ("MainMenu");
		}
		MainMenuUIManager.Instance.testFromWhichScreen = fromScreen;
		Time.timeScale = 1;
		Level built = null;
		Host.RegisterScene (level, () => {
			built = Build (level);
			if (setUp != null)
				setUp (built);
		});
		Host.LoadScene (level);
		Host.Run (seconds);
		return built;
	}

	public static Level Build (string level)
	{
		Level l = new Level { name = level };
		if (DatabaseManager.Instance == null)
			MainMenuScene.Add<DatabaseManager> ("DatabaseManager");
		if (OnlineManager.Instance == null)
			MainMenuScene.Add<OnlineManager> ("OnlineManager");
		if (SoundManeger.Instance == null)
			MainMenuScene.AddSoundManeger ();

		l.ground = New ("Ground").AddComponent<BoxCollider> ();
		l.ground.center = new Vector3 (0, -0.5f, 0);
		l.ground.size = new Vector3 (20000, 1, 20000);
		l.ground.gameObject.SetActive (true);

		// runner and thief first made (inactive), so the managers can be wired to them
		GameObject runnerGo = New ("RonnieRun");
		runnerGo.tag = "Player";
		runnerGo.layer = PlayerLayer;
		l.runner = Character<PlayerControllerMove> (runnerGo, CharacterMainClass.CharacterType.Player);
		l.runnerPath = runnerGo.GetComponent<hoMove> ();
		l.moveCar = Child (runnerGo, "MoveCar", new Vector3 (0, 0, 0)).gameObject.AddComponent<BoxCollider> ();
		l.moveCar.isTrigger = true;
		l.moveCar.center = new Vector3 (0, 1, 0);
		l.moveCar.size = new Vector3 (3, 2, 3);
		l.moveCar.gameObject.layer = MoveCarLayer;
		runnerGo.AddComponent<AudioSource> ();
		PlayerControllerMove r = l.runner;
		r.footStepSound = new[] { new AudioClip ("footStep1") };
		r.PlayerMesh = Mesh (runnerGo, "PlayerMesh");
		r.PlayerMeshGun = Mesh (runnerGo, "PlayerMeshGun");
		r.PlayerBazookaMesh = Mesh (runnerGo, "PlayerBazookaMesh");
		r.GunPoint = Child (runnerGo, "GunPoint", new Vector3 (0.3f, 1.5f, 0.5f));
		r.BazookaPoint = Child (runnerGo, "BazookaPoint", new Vector3 (0.3f, 1.5f, 0.5f));
		r.FirePoint = Child (runnerGo, "FirePoint", new Vector3 (0, 1.5f, 0.5f));
		r.animalRayPoint = Child (runnerGo, "AnimalRayPoint", new Vector3 (0, 1, 1.6f));
		r.pivot = Child (runnerGo, "Pivot", Vector3.zero);
		r.CameraMoveObject = Child (runnerGo, "CameraMoveObject", Vector3.zero);
		r.playerLeftSpwn = Child (runnerGo, "PlayerLeftSpawn", new Vector3 (-LaneWidth, 0, 0));
		r.playerRightSpwn = Child (runnerGo, "PlayerRightSpawn", new Vector3 (LaneWidth, 0, 0));
		l.ropes = new SwingController[3];
		string[] ropeNames = { "LeftRope", "MiddelRope", "RightRope" };
		for (int i = 0; i < 3; i++)
			l.ropes [i] = MainMenuScene.Add<SwingController> (ropeNames [i], go => go.transform.position = new Vector3 ((i - 1) * LaneWidth, 8, 0));
		r.LeftRope = l.ropes [0].gameObject;
		r.MiddelRope = l.ropes [1].gameObject;
		r.RightRope = l.ropes [2].gameObject;
		Wiring.Fill (r);

		GameObject thiefGo = New ("Thief");
		l.thief = Character<ThiefController> (thiefGo, CharacterMainClass.CharacterType.Thief);
		ThiefController t = l.thief;
		t.thiefRunAway = true;
		t.getHitRenderer = Mesh (thiefGo, "ThiefMesh");
		t.gunPoint = Child (thiefGo, "GunPoint", new Vector3 (0, 1.5f, -0.6f));
		t.thiefRayPoint = Child (thiefGo, "ThiefRayPoint", new Vector3 (0, 1, 0));
		t.thiefGroundCheckPoint = Child (thiefGo, "GroundCheckPoint", new Vector3 (0, 1, 0));
		// the obstacle rays: this lane, one and two lanes right, one and two lanes left
		float[] rayX = { 0, LaneWidth, 2 * LaneWidth, -LaneWidth, -2 * LaneWidth };
		t.obstacleDetectionRaycastTransform = new Transform[5];
		for (int i = 0; i < 5; i++)
			t.obstacleDetectionRaycastTransform [i] = Child (thiefGo, "ObstacleRay" + i, new Vector3 (rayX [i], 1, 1.6f));
		t.layerMask = 1 << MoveCarLayer;
		t.groundlayerMask = 1;
		Wiring.Fill (t);

		// the camera
		GameObject camGo = New ("Main Camera");
		camGo.tag = "MainCamera";
		l.camera = camGo.AddComponent<Camera> ();
		l.follow = camGo.AddComponent<SmoothFollow> ();
		l.follow.target = runnerGo.transform;
		Wiring.Fill (camGo.AddComponent<MotionBlur> ());
		camGo.AddComponent<AudioListener> ();
		camGo.SetActive (true);
		l.cameraController = MainMenuScene.Add<CameraController> ("CameraPivot", go => {
			CameraController c = go.GetComponent<CameraController> ();
			c.CameraObject = camGo;
			c.smoothFollow = l.follow;
		});
		l.touch = MainMenuScene.Add<TouchController> ("TouchController");

		// the HUD and its screens
		l.pause = Screen<PauseUIManager> ("PauseScreen");
		l.lose = Screen<PlayerLoseUIManager> ("PlayerLoseScreen");
		l.win = Screen<PlayerWinUIManager> ("PlayerWinScreen");
		l.settings = Screen<SettingsUIControllerGamePlay> ("SettingsScreen").gameObject;
		GameObject savePoint = Screen<SavePointUIManager> ("SaveCheckpointPopUp").gameObject;
		l.ui = Add<GameplayUIManager> ("GameplayScreen", go => {
			go.AddComponent<Animator> ();
			GameplayUIManager ui = go.GetComponent<GameplayUIManager> ();
			ui.pauseUI = l.pause.gameObject;
			ui.playerLoseScreen = l.lose.gameObject;
			ui.playerWinScreen = l.win.gameObject;
			ui.settingsUI = l.settings;
			ui.saveCheckpointPopUp = savePoint;
			// the countdown digits 1, 2, 3; the last one resumes the run
			l.countdown = new CountDownEffect[3];
			ui.CountdownNos = new GameObject[3];
			for (int i = 0; i < 3; i++) {
				int next = i < 2 ? i + 1 : 4;
				l.countdown [i] = Add<CountDownEffect> ("CountDown" + (i + 1), d => {
					d.GetComponent<CountDownEffect> ().nextNo = next;
					d.GetComponent<CountDownEffect> ().pauseButton = ui.PauseButton;
				}, false);
				ui.CountdownNos [i] = l.countdown [i].gameObject;
			}
		});
		// the screens' popups, overlays and the buttons they show, hidden as the scene file saves them
		MainMenuScene.Hide (l.lose.saveCheckpointPopUp, l.lose.reviewNPlayPopUp, l.lose.coinsLowPopUp, l.lose.FsharePopUp, l.lose.connectionPopUp, l.lose.loginPopUp, l.lose.saveCheckPointButton, l.lose.rNVButtonEnable);
		MainMenuScene.Hide (l.win.highScoreDetails, l.win.nextButtonAnimate, l.win.nextPopup, l.win.message, l.win.titleWinText, l.win.FsharePopUp, l.win.connectionPopUp, l.win.loginPopUp);
		MainMenuScene.Hide (l.pause.saveCheckpointPopUp, l.pause.coinsLowPopUp, l.pause.saveCheckPointButton);
		MainMenuScene.Hide (l.ui.thiefLeftImage, l.ui.thiefHealthLowIndication, l.ui.homeButtonForTour);

		// the pools
		l.bullets = Add<BulletManager> ("BulletManager", go => {
			BulletManager b = go.GetComponent<BulletManager> ();
			b.magnumPrefab = BulletPrefab ("MagnumBullet");
			b.fireBallPrefab = BulletPrefab ("FireBallBullet");
			b.bazookaPrefab = BulletPrefab ("BazookaBullet");
		});
		l.coins = Add<CoinManager> ("CoinManager", go => {
			CoinManager c = go.GetComponent<CoinManager> ();
			c.coinPrefab = CoinPrefab ("Coin");
			c.bigCoinPrefab = CoinPrefab ("BigCoin");
		});
		l.powerUps = Add<PowerUpManager> ("PowerUpManager", go => {
			PowerUpManager p = go.GetComponent<PowerUpManager> ();
			p.ammoPrefab = PickupPrefab ("Ammo");
			p.fireBallPrefab = PickupPrefab ("FireBall");
			p.bazookaPrefab = PickupPrefab ("Bazooka");
			p.magnetPrefab = PickupPrefab ("Magnet");
			p.invisiblePrefab = PickupPrefab ("Invisible");
			p.healthPrefab = PickupPrefab ("Health");
		});
		l.obstacles = Add<ObstacleManager> ("ObstacleManager", go => {
			ObstacleManager o = go.GetComponent<ObstacleManager> ();
			o.isAmazonLevel = level == "AZGamePlay";
			o.staticObstacles.Add (Host.NewPrefab ("Barricade"));
			o.dynamicObstacles.Add (Host.NewPrefab ("Bus"));
			o.roadCrossingObstacles.Add (Host.NewPrefab ("Tram"));
			o.rocks_AZ.Add (Host.NewPrefab ("Rock"));
			for (int i = 0; i < 6; i++)
				o.obstaclePlacerArray.Add (New ("ObstaclePlacer" + i));
		});
		l.feedback = Add<FeedbackManager> ("FeedbackManager", go => {
			FeedbackManager f = go.GetComponent<FeedbackManager> ();
			for (int i = 0; i < 3; i++) {
				f.damageTextList.Add (New ("DamageText" + i).AddComponent<Text> ());
				f.coinTextList.Add (New ("CoinText" + i).AddComponent<Text> ());
				f.effectTextList.Add (New ("EffectText" + i).AddComponent<Text> ());
			}
			MainMenuScene.Hide (f.powerShotEffect);
		});

		// the run's manager, wired to the runner and the thief
		l.lanes = new Transform[3];
		for (int i = 0; i < 3; i++) {
			l.lanes [i] = New ("MidPointLane" + (i + 1), true).transform;
			l.lanes [i].position = new Vector3 ((i - 1) * LaneWidth, 0, 0);
		}
		l.manager = Add<PlayerManager> ("PlayerManager", go => {
			PlayerManager m = go.GetComponent<PlayerManager> ();
			// the scene's starting speed: scored (25 and up) and below the speed-up cap of 40
			m.starterSpeed = m.speed = 30;
			m.thief = thiefGo;
			m.currentThiefObjRef = t;
			m.playerControllerObjRef = r;
			m.playerSkin = (SkinnedMeshRenderer)r.PlayerMesh;
			m.playerMaterial = r.PlayerMesh.sharedMaterial;
			m.playerMeshs = new Mesh[5];
			m.playerTextures = new Texture2D[5];
			m.playerTexturesNormal = new Texture2D[5];
			for (int i = 0; i < 5; i++) {
				m.playerMeshs [i] = new Mesh { name = "Player" + i };
				m.playerTextures [i] = new Texture2D { name = "Player" + i };
				m.playerTexturesNormal [i] = new Texture2D { name = "PlayerNormal" + i };
			}
			m.midPointALane1 = m.midPointBLane1 = m.midPointCLane1 = l.lanes [0];
			m.midPointALane2 = m.midPointBLane2 = m.midPointCLane2 = l.lanes [1];
			m.midPointALane3 = m.midPointBLane3 = m.midPointCLane3 = l.lanes [2];
		});
		runnerGo.SetActive (true);

		// the first track piece
		int levelNumber = level == "LAGamePlay" ? 1 : level == "GCGamePlay" ? 2 : 3;
		l.block = Add<LABlocks> (levelNumber == 2 ? "MainPiece" : levelNumber == 3 ? "Amazon_A_Mdl" : "LABlock", go => {
			LABlocks b = go.GetComponent<LABlocks> ();
			b.level = levelNumber;
			b.thiefPoint = Child (go, "ThiefPoint", new Vector3 (0, 0, 46));
			b.ObstacleSpawnPoints = new Transform[0];
			b.bridge_AzB = b.bridge_AzC = null;
			Child (go, "MidPoint", Vector3.zero).gameObject.AddComponent<PlaceMidPoint> ().midPointNum = 1;
		});

		if (levelNumber == 1) {
			GameObject bankThiefGo = New ("BankThief");
			l.bankThief = bankThiefGo.AddComponent<hoMove> ();
			l.bankThief.bankThiefPathContainer = Path ("BankThiefPathContainer", new Vector3 (0, 0, 10), new Vector3 (0, 0, 30));
			bankThiefGo.SetActive (true);
			l.runnerPath.bankPathContainer = Path ("BankPathContainer", new Vector3 (0, 0, 5), new Vector3 (0, 0, 10));
			l.bank = Add<BankAnimationController> ("Bank", go => go.GetComponent<BankAnimationController> ().bankThiefMove = l.bankThief);
		}
		if (levelNumber == 3)
			l.rain = Add<RainEffect> ("RainEffect");
		return l;
	}

	/// <summary>A path container whose children are the waypoints, in order.</summary>
	public static Transform Path (string name, params Vector3[] points)
	{
		GameObject go = New (name, true);
		for (int i = 0; i < points.Length; i++) {
			Transform p = New ("Waypoint" + i, true).transform;
			p.SetParent (go.transform);
			p.position = points [i];
		}
		return go.transform;
	}

	static T Character<T> (GameObject go, CharacterMainClass.CharacterType type) where T : CharacterMainClass
	{
		CharacterController cc = go.AddComponent<CharacterController> ();
		cc.center = new Vector3 (0, 1, 0);
		T c = go.AddComponent<T> ();
		c.characterType = type;
		c.characterController = cc;
		c.animator = go.AddComponent<Animator> ();
		c.hoMoveScript = go.AddComponent<hoMove> ();
		c.childRayCastObject = Child (go, "RayCastObject", Vector3.zero);
		c.gravity = 500f;
		c.jumpValue = 10f;
		return c;
	}

	/// <summary>A scene object with its fields filled as the scene file would hand them in.</summary>
	static T Add<T> (string name, Action<GameObject> setUp = null, bool active = true) where T : Component
	{
		return MainMenuScene.Add<T> (name, go => {
			Wiring.Fill (go.GetComponent<T> ());
			if (setUp != null)
				setUp (go);
		}, active);
	}

	static T Screen<T> (string name) where T : Component { return Add<T> (name, null, false); }

	static GameObject New (string name, bool active = false)
	{
		GameObject go = new GameObject (name);
		go.SetActive (active);
		return go;
	}

	static Transform Child (GameObject parent, string name, Vector3 localPosition)
	{
		Transform c = new GameObject (name).transform;
		c.SetParent (parent.transform, false);
		c.localPosition = localPosition;
		return c;
	}

	static SkinnedMeshRenderer Mesh (GameObject parent, string name)
	{
		SkinnedMeshRenderer mesh = Child (parent, name, Vector3.zero).gameObject.AddComponent<SkinnedMeshRenderer> ();
		mesh.sharedMaterial = new Material (Shader.Find ("Diffuse")) { name = name };
		return mesh;
	}

	static Bullet BulletPrefab (string name)
	{
		GameObject go = Host.NewPrefab (name);
		go.AddComponent<SphereCollider> ().isTrigger = true;
		go.GetComponent<SphereCollider> ().radius = 0.2f;
		return go.AddComponent<Bullet> ();
	}

	static CoinContoller CoinPrefab (string name)
	{
		GameObject go = Host.NewPrefab (name);
		go.AddComponent<BoxCollider> ().isTrigger = true;
		CoinContoller coin = go.AddComponent<CoinContoller> ();
		coin.childGameObject = new GameObject (name + "Mesh");
		coin.childGameObject.transform.SetParent (go.transform, false);
		coin.layerMask = 1 << PlayerLayer;
		return coin;
	}

	static GameObject PickupPrefab (string name)
	{
		GameObject go = Host.NewPrefab (name);
		go.AddComponent<BoxCollider> ().isTrigger = true;
		PowerUpMainClass p = go.AddComponent<PowerUpMainClass> ();
		p.rayPoint = new GameObject ("RayPoint").transform;
		p.rayPoint.SetParent (go.transform, false);
		p.layerMask = 1 << MoveCarLayer;
		return go;
	}
}
