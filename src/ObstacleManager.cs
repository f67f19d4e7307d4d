/*
 * Pre-builds pools of obstacle instances when the scene loads and hands out inactive ones on
 * request. Awake can restore the three spawn percentages from the saved game, publishes itself as
 * the static Instance, and then fills each pool with random prefab copies. All copies are parented
 * under obstacleHolder and left inactive. Placers call GetRandomObstacle or GetRandomRocks. An
 * instance counts as free while it is inactive, so activating it reserves it and deactivating it
 * returns it to the pool.
 */
using UnityEngine;
using System.Collections.Generic;

public class ObstacleManager : MonoBehaviour {

	public enum Obstacle
	{
		kBarricade = 1,
		kBarricadeThin,
		kManHole,
		kBus,
		kTruck,
		kTram,
		kHummer,
		kFordGT
	}

	public enum DodgeType
	{
		kJump = 1,
		kSlide,
		kNone
	}

	public enum ObstacleTypes
	{
		kStatic = 1,
		kDynamic,
		kRoadCrossing
	}

	public List<GameObject> staticObstacles;
	public List<GameObject> dynamicObstacles;
	public List<GameObject> roadCrossingObstacles;
	public List<GameObject> rocks_AZ;

	public List<GameObject> obstaclePlacerArray;

	[HideInInspector]
	public List<GameObject> chosenRocksList;

	[HideInInspector]
	public List<GameObject> staticObstacleList;

	[HideInInspector]
	public List<GameObject> dynamicObstacleList;
	public List<GameObject> roadCrossingObstacleList;

	public Transform obstacleHolder;

	public static ObstacleManager Instance;

	/// <summary>
	/// Fetched in a field initializer, so it is already set when Awake reads shouldRestoreGame.
	/// </summary>
	private Singleton gameManager = Singleton.GetInstance();

	/// <summary>
	/// Percent values read by ObstaclePlacer, where they are scaled by the point count, and by
	/// RoadCrossingRayPoint, where they are compared against a 0-99 roll.
	/// </summary>
	public float staticObstaclePercentage = 100;
	public float dynamicObstaclePercentage = 20;
	public float roadCrossObstaclePercentage = 30;

	private int numberOfStaticObstacles = 50;
	private int numberOfDynamicObstacles = 25;
	private int numberOfRoadCrossingObstacles = 4;

	public bool isObstacleVisible;

	public bool isAmazonLevel;

	void Awake() 
	{
		if (gameManager.shouldRestoreGame)
		{
			// Saved values are stored as strings and converted with float.Parse, which throws on
			// text that is not a number.
			staticObstaclePercentage = (float.Parse((string) gameManager.savedGameDetail["StaticObstaclePercentage"]));
			dynamicObstaclePercentage = (float.Parse((string) gameManager.savedGameDetail["DynamicObstaclePercentage"]));
			roadCrossObstaclePercentage = (float.Parse((string) gameManager.savedGameDetail["RoadCrossingObstaclePercentage"]));
		}
		Instance = this;

		if (isAmazonLevel)
		{
			//Static Rocks
			GenerateObstacles(rocks_AZ, chosenRocksList, numberOfStaticObstacles/2);
		}
		//Static
		GenerateObstacles(staticObstacles, staticObstacleList, numberOfStaticObstacles);
		//Dynamic
		GenerateObstacles(dynamicObstacles, dynamicObstacleList, numberOfDynamicObstacles);

		GenerateObstacles(roadCrossingObstacles, roadCrossingObstacleList, numberOfRoadCrossingObstacles);
	}

	private void GenerateObstacles(List<GameObject> fromList, List<GameObject> toAddList, int totalNumber)
	{
		int totalObtacles = fromList.Count;
		// Makes exactly totalNumber copies, and the same prefab may be picked more than once. An
		// empty fromList makes fromList[0] throw, because Random.Range(0, 0) returns 0.
		for (int i=1; i<=totalNumber; i++)
		{
			int randomNumber = Random.Range(0, totalObtacles);
			GameObject go = (GameObject) Instantiate(fromList[randomNumber]);
			toAddList.Add(go);
			go.transform.parent = obstacleHolder;
			// Built inactive so that the new copy counts as free for the lookup methods below.
			go.SetActive(false);
		}
	}

	public GameObject GetRandomRocks(ObstacleTypes _obstacleType)
	{
		//Static
		if (_obstacleType == ObstacleTypes.kStatic)
		{
			foreach(GameObject go in chosenRocksList)
			{
				if (!go.activeInHierarchy)
				{
					return go;
				}
			}
		}
		// Null when every rock is active or when the type is not kStatic.
		return null;
	}

	public GameObject GetRandomObstacle(ObstacleTypes _obstacleType)
	{
		//Static
		if (_obstacleType == ObstacleTypes.kStatic)
		{
			foreach(GameObject go in staticObstacleList)
			{
				if (!go.activeInHierarchy)
				{
					return go;
				}
			}
		}
		//Dynamic
		else if (_obstacleType == ObstacleTypes.kDynamic)
		{
			foreach(GameObject go in dynamicObstacleList)
			{
				if (!go.activeInHierarchy)
				{
					return go;
				}
			}
		}

		else if (_obstacleType == ObstacleTypes.kRoadCrossing)
		{
			foreach(GameObject g in roadCrossingObstacleList)
			{
				if (!g.activeInHierarchy)
				{
					return g;
				}
			}
		}
		
		// Null when the requested pool has no inactive instance, so callers must check the result
		// before using it.
		return null;
	}


}
