/*
 * Tests the endless track on small scenes built in code. The cases are the obstacle pools and a
 * placer that turns a share of them on at its points, and a vehicle that clears obstacles ahead
 * and moves according to how far the MoveCar object is behind it. They also cover a block that
 * moves a later path piece to its spawn when its ray meets a GenratePath collider, and an animal
 * that attacks only when the runner collides with it. Objects are created inactive, wired and then
 * activated, so their start-up code sees the finished wiring.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>The endless track and its obstacles, on small hand-built pieces.</summary>
public class TrackTests : World
{
	/// <summary>An inactive scene object at a point; the caller wires it and turns it on.</summary>
	static GameObject Obj (string name, Vector3 at, Transform parent = null)
	{
		GameObject go = new GameObject (name);
		// The object is turned off before parenting and positioning, so components the caller adds
		// don't start until the caller enables it.
		go.SetActive (false);
		if (parent != null)
			go.transform.parent = parent;
		go.transform.position = at;
		return go;
	}

	/// <summary>An active object with a box collider, as a mesh collider in the scene.</summary>
	static GameObject Solid (string name, Vector3 at, Vector3 size)
	{
		GameObject go = Obj (name, at);
		go.AddComponent<BoxCollider> ().size = size;
		go.SetActive (true);
		return go;
	}

	static GameObject Prefab (string name)
	{
		GameObject p = Host.NewPrefab (name);
		// Each pool prefab carries a box collider and an ObstacleMainClass.
		p.AddComponent<BoxCollider> ();
		p.AddComponent<ObstacleMainClass> ();
		return p;
	}

	/// <summary>The level's ObstacleManager with one prefab per kind; its serialized lists start empty.</summary>
	static ObstacleManager Obstacles ()
	{
		GameObject go = Obj ("ObstacleManager", Vector3.zero);
		// Wiring.Fill fills the component's fields. The prefab lists are then replaced with known
		// ones and the pools emptied before the object is enabled, and the counts checked right
		// after enabling show the pools being built then.
		ObstacleManager m = Wiring.Fill (go.AddComponent<ObstacleManager> ());
		m.staticObstacles = new List<GameObject> { Prefab ("Barricade"), Prefab ("ManHole") };
		m.dynamicObstacles = new List<GameObject> { Prefab ("Bus") };
		m.roadCrossingObstacles = new List<GameObject> { Prefab ("Hummer") };
		m.rocks_AZ = new List<GameObject> { Prefab ("Rock") };
		m.obstaclePlacerArray = new List<GameObject> ();
		m.chosenRocksList = new List<GameObject> ();
		m.staticObstacleList = new List<GameObject> ();
		m.dynamicObstacleList = new List<GameObject> ();
		m.roadCrossingObstacleList = new List<GameObject> ();
		go.SetActive (true);
		return m;
	}

	[Fact]
	public void RestoredPlacerAtHalfActivatesFivePooledObstaclesAtItsPointsAndHidesItself ()
	{
		// The restore reads the default save, with StaticObstaclePercentage changed from 100 to
		// 50, through the DatabaseManager added next.
		string saved = ((TextAsset)Resources.Load ("GameDetails/DefaultSaveGameDetails", typeof(TextAsset))).text;
		PlayerPrefs.SetString ("SavedGameDetails", saved.Replace ("\"StaticObstaclePercentage\": \"100\"", "\"StaticObstaclePercentage\": \"50\""));
		MainMenuScene.Add<DatabaseManager> ("DatabaseManager");
		Singleton.GetInstance ().shouldRestoreGame = true;
		ObstacleManager manager = Obstacles ();
		Assert.Equal (50f, manager.staticObstaclePercentage);
		Assert.Equal (new[] { 50, 25, 4, 0 }, new[] { manager.staticObstacleList.Count, manager.dynamicObstacleList.Count, manager.roadCrossingObstacleList.Count, manager.chosenRocksList.Count });

		GameObject placer = Obj ("StaticPlacer", new Vector3 (0, 0, 100));
		List<Transform> points = new List<Transform> ();
		for (int i = 0; i < 10; i++)
			points.Add (Obj ("Point" + i, new Vector3 (i % 3 * 3.6f, 0, 100 + 10 * i), placer.transform).transform);
		points.ForEach (p => p.gameObject.SetActive (true));
		ObstaclePlacer obstaclePlacer = placer.AddComponent<ObstaclePlacer> ();
		obstaclePlacer.staticObstaclePointsList = points;
		obstaclePlacer.dynamicObstaclePointsList = new List<Transform> ();
		placer.SetActive (true);

		// At 50 percent, half of the ten points, 5, get a pooled static obstacle placed exactly on
		// them, and the placer then hides itself.
		List<GameObject> shown = manager.staticObstacleList.FindAll (o => o.activeSelf);
		Assert.Equal (5, shown.Count);
		Assert.Equal (5, points.FindAll (p => shown.Exists (o => o.transform.position == p.position)).Count);
		Assert.False (placer.activeSelf);
		Assert.DoesNotContain (manager.dynamicObstacleList, o => o.activeSelf);
		Assert.Empty (Host.Errors);
	}

	[Fact]
	public void VehicleHidesObstaclesAheadCreepsAtLongRangeDrivesInRangeAndGoesAfterFourSeconds ()
	{
		GameObject car = Solid ("MoveCar", new Vector3 (0, 0, -400), new Vector3 (2, 2, 4));
		GameObject barricade = Solid ("Barricade", new Vector3 (0, 0, 320), Vector3.one);
		barricade.tag = "Obstacles";
		// The bus is built inactive so its fields are set before it starts. At start it must hide
		// the tagged barricade 20 ahead, which is within its obstacle detection distance of 50.
		GameObject bus = Obj ("Bus(Clone)", new Vector3 (0, 0, 300));
		bus.AddComponent<BoxCollider> ().size = new Vector3 (2, 2, 6);
		bus.AddComponent<AudioSource> ();
		VehicleMovement vehicle = Wiring.Fill (bus.AddComponent<VehicleMovement> ());
		vehicle.ChildCollider = null;
		vehicle.rayPoint.parent = vehicle.obstacleDetectionRayPoint.parent = bus.transform;
		vehicle.rayPoint.localPosition = vehicle.obstacleDetectionRayPoint.localPosition = Vector3.zero;
		Transform wheel = new GameObject ("Wheel").transform;
		vehicle.tyres = new[] { wheel };
		vehicle.runningSounds = new AudioClip[0];
		// Mask 1 selects Unity's Default layer, where the MoveCar collider is.
		vehicle.layerMask = 1;
		vehicle.maxMovementSpeed = 80;
		vehicle.slowMovementSpeed = 5;
		vehicle.wheelRotationSpeed = 90;
		vehicle.rayDetection = 100;
		vehicle.obstacleDetectionDistance = 50;
		bus.SetActive (true);
		Assert.False (barricade.activeSelf);

		// With the MoveCar 700 behind, the bus stays at 300, but its wheel still turns.
		Host.Run (0.5f);
		Assert.Equal (300f, bus.transform.position.z);
		Assert.NotEqual (Quaternion.identity, wheel.rotation);

		// At 200 behind, the bus is expected to creep about 5 in one second, matching
		// slowMovementSpeed.
		car.transform.position = new Vector3 (0, 0, 100);
		Host.Run (1f);
		float crept = bus.transform.position.z - 300;
		Assert.InRange (crept, 4f, 6f);

		// At 50 behind, the test accepts 40 to 60 of travel in one second.
		car.transform.position = bus.transform.position - new Vector3 (0, 0, 50);
		Host.Run (1f);
		Assert.InRange (bus.transform.position.z - 300 - crept, 40f, 60f);

		// shot dead with the car still close behind: it stays where it fell
		vehicle.ChildCollider = Solid ("Body", new Vector3 (0, 50, 0), Vector3.one).GetComponent<BoxCollider> ();
		car.transform.position = bus.transform.position - new Vector3 (0, 0, 50);
		vehicle.isAnimalDead ();
		float fell = bus.transform.position.z;
		Host.Run (0.5f);
		Assert.Equal (fell, bus.transform.position.z);
		Assert.True (bus.activeSelf);
		Host.Run (3.1f);
		Assert.False (bus.activeSelf);
		Assert.Empty (Host.Errors);
	}

	[Fact]
	public void BlockPlacesOneOfItsLaterPathPiecesAtItsSpawnWhenItsRayMeetsGenratePath ()
	{
		// MainPiece is Paths[0] and must stay put, while the canal piece is the later path that
		// moves.
		GameObject first = Obj ("MainPiece", Vector3.zero);
		first.SetActive (true);
		GameObject piece = Obj ("CanalBridgePiece", Vector3.zero);
		RandomWorld world = piece.AddComponent<RandomWorld> ();
		GameObject[] meshes = { Obj ("PathA", Vector3.zero, piece.transform), Obj ("PathB", Vector3.zero, piece.transform), Obj ("PathC", Vector3.zero, piece.transform) };
		world.pathAMesh = meshes [0];
		world.pathBMesh = meshes [1];
		world.pathCMesh = meshes [2];
		piece.SetActive (true);
		// The three path meshes are turned off after the piece starts, so finding exactly one
		// active afterwards shows that the move chose one.
		foreach (GameObject mesh in meshes)
			mesh.SetActive (false);

		// The block sits 10 above the origin, over where the GenratePath collider will be. Before
		// that collider exists, 0.2 s moves nothing.
		GameObject block = Obj ("Block", new Vector3 (0, 10, 0));
		BlockManager manager = block.AddComponent<BlockManager> ();
		manager.Paths = new[] { first, piece };
		manager.spawn = new[] { Obj ("Spawn0", new Vector3 (0, 0, 500)).transform, Obj ("Spawn1", new Vector3 (0, 0, 1000)).transform };
		manager.layerMask = 1;
		block.SetActive (true);
		Host.Run (0.2f);
		Assert.Equal (Vector3.zero, piece.transform.position);

		Solid ("GenratePath", new Vector3 (0, 0, 0), new Vector3 (10, 1, 10));
		// Two steps let the ray's hit register and move the piece to Spawn1 at z 1000.
		Host.Step ();
		Host.Step ();
		Assert.Equal (new Vector3 (0, 0, 1000), piece.transform.position);
		Assert.Equal (Vector3.zero, first.transform.position);
		Assert.Single (meshes, m => m.activeSelf);

		// Once moved back, the piece stays put even though the collider remains, so a single hit
		// produces a single move.
		piece.transform.position = Vector3.zero;
		Host.Run (0.2f);
		Assert.Equal (Vector3.zero, piece.transform.position);
		Assert.Empty (Host.Errors);
	}

	[Fact]
	public void AnAnimalAttacksWhenTheRunnerCollidesWithItOnly ()
	{
		GameObject animal = Obj ("Jaguar", Vector3.zero);
		Animation animation = animal.AddComponent<Animation> ();
		animal.AddComponent<AnimalController> ();
		animal.SetActive (true);
		// A collision with a barricade plays nothing, while the collision with the RonnieRun
		// object plays Attack.
		animal.SendMessage ("OnCollisionEnter", new Collision (Solid ("Barricade", Vector3.zero, Vector3.one).GetComponent<Collider> ()));
		Assert.Null (animation.lastPlayed);
		GameObject runner = Obj ("RonnieRun", Vector3.zero);
		runner.AddComponent<CharacterController> ();
		runner.SetActive (true);
		animal.SendMessage ("OnCollisionEnter", new Collision (runner.GetComponent<Collider> ()));
		Assert.Equal ("Attack", animation.lastPlayed);
		Assert.Empty (Host.Errors);
	}
}
