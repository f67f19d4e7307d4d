/*
 * Fires once per activation, when its 100-unit forward ray first hits "MoveCar". It rolls 0-99,
 * and if the roll is at or below roadCrossObstaclePercentage it moves the last entry of
 * obstaclePlacerArray to roadCrossingSpawnPoint and activates it. OnDisable clears the flag for
 * the next use.
 */
using UnityEngine;

public class RoadCrossingRayPoint : MonoBehaviour {

	public Transform roadCrossingSpawnPoint;

	private bool isPlayerFound;

	void Update()
	{
		RaycastHit hit;
		if (Physics.Raycast(transform.position, transform.forward, out hit, 100))
		{
			if ((hit.transform.name.Equals("MoveCar")) && (!isPlayerFound))
			{
				isPlayerFound = true;
				int randomNumber = Random.Range(0,100);

				if (randomNumber <= ObstacleManager.Instance.roadCrossObstaclePercentage)
				{
					GameObject go = ObstacleManager.Instance.obstaclePlacerArray[ObstacleManager.Instance.obstaclePlacerArray.Count-1];

					go.transform.position = roadCrossingSpawnPoint.position;

					go.transform.rotation = roadCrossingSpawnPoint.rotation;

					go.SetActive(true);
				}
			}
		}
	}
	
	void OnDisable()
	{
		isPlayerFound = false;
	}
}
