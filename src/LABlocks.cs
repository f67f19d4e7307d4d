/*
 * Fills a path block with content each time it is enabled. It moves the shared power-ups object
 * onto its spawn point and, after half a second, may move PlayerManager's thief here. It also
 * places obstacle placers taken from ObstacleManager's pool, one every half second. Level 1 also
 * places the NPC group and can use any placer. Levels 2 and 3 restrict placers to an index range
 * chosen from the block's object name.
 */
using UnityEngine;
using System.Collections;

public class LABlocks : MonoBehaviour {
	public Transform[] ObstacleSpawnPoints;
	public Transform NPCspawnpPoints;
	public GameObject NPCspawns;

	public Transform PowerSpawnPoint;
	public GameObject powerUps;

	public Transform thiefPoint;
	
	public GameObject bridge_AzB;
	public GameObject bridge_AzC;

	string pathName;
	/// <summary>
	/// Inclusive lower and exclusive upper index bounds into the placer pool. Only levels 2 and 3
	/// set and use them.
	/// </summary>
	int lowerLimit = 0;
	int upperLimit = 0;
	public int level;

	void OnEnable () 
	{	
		StartCoroutine ("EnableNextThief");

		powerUps.transform.position = PowerSpawnPoint.position;
		powerUps.transform.rotation = PowerSpawnPoint.rotation;
		powerUps.SetActive(true);

		if(level == 1)
		{
			NPCspawns.transform.position = NPCspawnpPoints.position;
			NPCspawns.transform.rotation = NPCspawnpPoints.rotation;
			NPCspawns.SetActive(true);

			StartCoroutine("EnableObstacles");
		}
		else if(level == 2)
		{
			pathName = this.gameObject.name;
			selectPlacerForCanyn();
			StartCoroutine("EnableObstaclesOnCanyn");
		}
		else if(level == 3)
		{
			pathName = this.gameObject.name;
			selectPlacerForAmazon();
			StartCoroutine("EnableObstaclesOnCanyn");
		}
	} 
	
	IEnumerator EnableNextThief () 
	{
		yield return new WaitForSeconds(0.5f);

		// A changed thief number moves the thief here even if it is already active. For the same
		// thief, it is moved only when inactive. The current number is then recorded so the next
		// block compares against it.
		if(PlayerManager.Instance.previousThiefNumber != PlayerManager.Instance.currentThiefNumber)
		{
			PlayerManager.Instance.thief.transform.position = thiefPoint.position;
			PlayerManager.Instance.thief.transform.rotation = thiefPoint.rotation;
			PlayerManager.Instance.thief.SetActive (true);
		}
		else
		{
			if(!PlayerManager.Instance.thief.activeInHierarchy)
			{
				PlayerManager.Instance.thief.transform.position = thiefPoint.position;
				PlayerManager.Instance.thief.transform.rotation = thiefPoint.rotation;
				PlayerManager.Instance.thief.SetActive (true);
			}
		}
		PlayerManager.Instance.previousThiefNumber = PlayerManager.Instance.currentThiefNumber;
	}

	IEnumerator EnableObstacles()
	{
		for(int i = 0; i < ObstacleSpawnPoints.Length; i++)
		{
			yield return new WaitForSeconds (0.5f);
			Transform spawnPoint = ObstacleSpawnPoints[i];				
			// The int upper bound is exclusive, so with 6 placers indices 0-5 are picked.
			int randomPlacer = UnityEngine.Random.Range (0, ObstacleManager.Instance.obstaclePlacerArray.Count);
			GameObject obstaclePlacer = ObstacleManager.Instance.obstaclePlacerArray [randomPlacer];
			obstaclePlacer.transform.position = spawnPoint.position;
			// Uses the block's rotation, not the spawn point's. Picking a placer that is already
			// in use moves it away from its earlier point.
			obstaclePlacer.transform.rotation = this.transform.rotation;
			obstaclePlacer.SetActive (true);
		}
	}

	IEnumerator EnableObstaclesOnCanyn()
	{
		for(int i = 0; i < ObstacleSpawnPoints.Length; i++)
		{
			// The skip comes before the yield, so skipped points cost no half-second wait.
			if(i == 1 && bridge_AzB != null)
			{
				continue;
			}
			else if(i == 2 && bridge_AzC != null)
			{	
				continue;
			}

			yield return new WaitForSeconds (0.5f);
			Transform spawnPoint = ObstacleSpawnPoints[i];				
			// For example, a "MainPiece" gives Range(0, 3) and picks placer 0, 1 or 2. A
			// canal-bridge piece picks 3, 4 or 5.
			int randomPlacer = UnityEngine.Random.Range (lowerLimit, upperLimit);
			GameObject obstaclePlacer = ObstacleManager.Instance.obstaclePlacerArray [randomPlacer];
			obstaclePlacer.transform.position = spawnPoint.position;
			obstaclePlacer.transform.rotation = this.transform.rotation;
			obstaclePlacer.SetActive (true);
		}
	}
	
	void selectPlacerForCanyn()
	{
		// Only the canal-bridge names get placers 3 to 5. "MainPiece" and every other name share 0
		// to 2.
		if(pathName == "MainPiece")
		{
			lowerLimit = 0;
			upperLimit = 3;
		}
		else if(pathName == "CanalBridgePiece" || pathName == "BridgeCanalPiece")
		{
			lowerLimit = 3;
			upperLimit = 6;
		}
		else
		{
			lowerLimit = 0;
			upperLimit = 3;
		}
	}

	void selectPlacerForAmazon()
	{
		// "Amazon_B_Mdl" and unknown names pick placer 0 or 1, while "Amazon_A_Mdl" picks 2 to 5.
		if(pathName == "Amazon_B_Mdl")
		{
			lowerLimit = 0;
			upperLimit = 2;
		}
		else if(pathName == "Amazon_A_Mdl")
		{
			lowerLimit = 2;
			upperLimit = 6;
		}
		else
		{
			lowerLimit = 0;
			upperLimit = 2;
		}
	}
}
