/*
 * Launches one crossing vehicle each time the placer is enabled. It picks a side and a stopping
 * point at random, activates a pooled road-crossing vehicle at that side's spawn point, and moves
 * it to the stop with iTween. StopVehicle sets the vehicle's stop flag once the move time has
 * passed. DisablePlacer deactivates both the vehicle and the placer after five seconds.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class RoadCrossingObstacle : MonoBehaviour {

	public Transform leftSpawnPoint;
	public Transform rightSpawnPoint;
	public Transform[] stoppingPoints;

	Vector3 toMovePoint;

	/// <summary>
	/// Shared by the iTween move and StopVehicle, so the stop flag is set just as the move ends.
	/// </summary>
	private float movementDuration = 2;

	void OnEnable()
	{
		int randomNumber = Random.Range(0,100);
		Transform spawnPoint =null;
		Transform stoppingPoint = null;
		int randomStoppingPoint = Random.Range(0,100);

		// Rolls run from 0 to 99. Values 51-99 spawn on the right and 0-50 on the left. The second
		// roll chooses the stop: below 50 (50%), 50-79 (30%) or 80-99 (20%). For example, a roll
		// of 72 on the right selects stoppingPoints[1] with a 3-second move.
		if (randomNumber > 50)
		{
			//Spawnpoint R
			spawnPoint = rightSpawnPoint;

			if (randomStoppingPoint<50)
			{
				//first one
				stoppingPoint = stoppingPoints[0];
				movementDuration = 2;
			}
			else if (randomStoppingPoint <80)
			{
				//second one
				stoppingPoint = stoppingPoints[1];
				movementDuration = 3;
			}
			else if (randomStoppingPoint <100)
			{
				//third one
				stoppingPoint = stoppingPoints[2];
				movementDuration = 2;
			}
		}
		else 
		{
			//spawnpoint L
			spawnPoint = leftSpawnPoint;
			
			if (randomStoppingPoint<50)
			{
				//fifth one
				stoppingPoint = stoppingPoints[4];
				movementDuration = 5;
			}
			else if (randomStoppingPoint <80)
			{
				//fourth one
				stoppingPoint = stoppingPoints[3];
				movementDuration = 2;
			}
			else if (randomStoppingPoint <100)
			{
				//third one
				stoppingPoint = stoppingPoints[2];
				movementDuration = 2;
			}
		}

		GameObject go = ObstacleManager.Instance.GetRandomObstacle(ObstacleManager.ObstacleTypes.kRoadCrossing);
		
		go.transform.position = spawnPoint.position;
		
		go.transform.rotation = spawnPoint.rotation;

		go.SetActive(true);

		iTween.MoveTo(go.gameObject, stoppingPoint.position, movementDuration);

		// Started by name with the vehicle as its argument.
		StartCoroutine("StopVehicle", go);

		StartCoroutine("DisablePlacer", go);
	}

	IEnumerator StopVehicle(GameObject vehicle)
	{
		yield return new WaitForSeconds(movementDuration);
		vehicle.GetComponent<VehicleMovement>().shouldStopVehicle = true;
	}

	IEnumerator DisablePlacer(GameObject vehicle)
	{
		// The fixed 5 seconds outlasts every move duration except the 5-second one.
		yield return new WaitForSeconds(5);
		vehicle.SetActive(false);
		this.gameObject.SetActive(false);
	}
}
