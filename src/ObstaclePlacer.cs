/*
 * Fills one road block with pooled obstacles each time it is enabled. OnEnable casts rays straight
 * down from rayPoints to learn which block lies beneath. It then picks distinct static and dynamic
 * spawn points in proportion to ObstacleManager's percentages. PlaceObstacles pulls free instances
 * from the manager, moves them onto those points and activates them. The placer deactivates itself
 * at the end, so reactivating it repeats the whole pass.
 */
using UnityEngine;
using System.Collections.Generic;

public class ObstaclePlacer : MonoBehaviour {


	public List<Transform> staticObstaclePointsList;
	private List<Transform> chosenStaticList = new List<Transform>();

	public List<Transform> dynamicObstaclePointsList;
	private List<Transform> chosenDynamicList = new List<Transform>();

	public Transform[] rayPoints;
	
	private string blockName;

	private RaycastHit hit;
	
	private Ray ray;

	private int numberOfStaticPointsToChoose;
	private int numberOfDynamicPointsToChoose;

	void OnEnable ()
	{
		// Both lists are fields that persist between activations, so they are emptied before this
		// pass picks new points.
		chosenStaticList.Clear();
		chosenDynamicList.Clear();

		if (rayPoints != null)
		{
			foreach(Transform rayPoint in rayPoints)
			{
				// Casts 15 units along the point's local down axis.
				ray = new Ray (rayPoint.position, -rayPoint.up);
				if (Physics.Raycast (ray, out hit, 15))
				{
					if (hit.collider.name == "Base")
					{
						// blockName is not reset, so if no ray hits a collider named "Base" the
						// name from the previous activation is kept.
						blockName = hit.collider.gameObject.transform.parent.name;
						if (blockName == "Amazon_A_Mdl")
						{
							break;
						}
					}
				}
			}
		}

		// The cast truncates the result. For example, 12 points at 100 gives 12, and 12 points at
		// 20 gives 2.4, which becomes 2.
		numberOfStaticPointsToChoose = (int) ((staticObstaclePointsList.Count/100.0f)*(ObstacleManager.Instance.staticObstaclePercentage));
		for (int i=0; i<numberOfStaticPointsToChoose; i++)
		{
			int randomNumber = Random.Range(0, staticObstaclePointsList.Count);
			
			Transform point = staticObstaclePointsList[randomNumber];
			if (!chosenStaticList.Contains(point))
			{
				chosenStaticList.Add(point);
			}
			else
			{
				// A duplicate draw is retried, so the list ends with exactly that many distinct
				// points.
				i--;
			}
		}

		if (dynamicObstaclePointsList.Count > 0)
		{
			// For example, 7 points at 20 gives 1.4, which becomes 1 dynamic point.
			numberOfDynamicPointsToChoose = (int) ((dynamicObstaclePointsList.Count/100.0f)*(ObstacleManager.Instance.dynamicObstaclePercentage));
			
			for (int i = 0; i < numberOfDynamicPointsToChoose; i++)
			{
				if(dynamicObstaclePointsList.Count != 0)
				{
					int randomNumber = Random.Range(0, dynamicObstaclePointsList.Count);
					
					Transform point = dynamicObstaclePointsList[randomNumber];
					if (!chosenDynamicList.Contains(point))
					{
						chosenDynamicList.Add(point);
					}
					else
					{
						i--;
					}
				}
			}
		}

		PlaceObstacles();
	}

	private void PlaceObstacles()
	{
		// Amazon blocks take their static obstacles from the rock pool; every other block uses the
		// general static pool.
		if (blockName == "Amazon_A_Mdl")
		{
			// Each object keeps the point's x and z tilt but takes the placer's own local yaw
			// turned by 180 degrees.
			foreach(Transform obstaclePoint in chosenStaticList)
			{
				GameObject go = ObstacleManager.Instance.GetRandomRocks(ObstacleManager.ObstacleTypes.kStatic);
				// Null means the pool is used up, and this point stays empty.
				if (go)
				{
					// set position
					go.transform.position = obstaclePoint.position;
					// set rotation
					go.transform.rotation = Quaternion.Euler(obstaclePoint.eulerAngles.x, transform.localEulerAngles.y + 180, obstaclePoint.eulerAngles.z);
					// show object
					go.SetActive(true);
				}
			}
		}
		else
		{
			foreach(Transform obstaclePoint in chosenStaticList)
			{
				GameObject go = ObstacleManager.Instance.GetRandomObstacle(ObstacleManager.ObstacleTypes.kStatic);
				if (go)
				{
					// set position
					go.transform.position = obstaclePoint.position;
					// set rotation
					go.transform.rotation = Quaternion.Euler(obstaclePoint.eulerAngles.x, transform.localEulerAngles.y + 180, obstaclePoint.eulerAngles.z);
					// show object
					go.SetActive(true);
				}
			}
		}

		if (chosenDynamicList.Count > 0)
		{		
			foreach(Transform obstaclePoint in chosenDynamicList)
			{
				GameObject go = ObstacleManager.Instance.GetRandomObstacle(ObstacleManager.ObstacleTypes.kDynamic);
				if (go)
				{
					// set position
					go.transform.position = obstaclePoint.position;
					// set rotation
					go.transform.rotation = Quaternion.Euler(obstaclePoint.eulerAngles.x, transform.localEulerAngles.y + 180, obstaclePoint.eulerAngles.z);
					// show object
					go.SetActive(true);
				}
			}
		}

		// Placed obstacles stay active after the placer hides itself.
		this.gameObject.SetActive(false);
	}
}
