/*
 * Base behaviour for obstacles. Each activation starts a 100-second timer that deactivates the
 * object. Every LateUpdate, a 10-unit ray along rayPoint's forward axis, filtered by layerMask,
 * deactivates it early once the ray hits an object named "MoveCar". Subclasses reuse rayPoint,
 * layerMask and obstacleType.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class ObstacleCollidersType
{
	public ObstacleManager.DodgeType[] obstacleDodgeType;
	public BoxCollider obstacleColliders;
}

public class ObstacleMainClass : MonoBehaviour {
	
	public ObstacleManager.Obstacle obstacleType;
	public ObstacleManager.DodgeType[] obstacleDodgeType;
	public List<ObstacleCollidersType> obstacleCollidersType = new List<ObstacleCollidersType>();
	public Transform rayPoint;
	public float distanceToDodge;
	public LayerMask layerMask;

	void OnEnable()
	{
		StartCoroutine("Disable");
	}

	void OnDesable()
	{
		StopCoroutine("Disable");
	}

	void LateUpdate()
	{
		RaycastHit hit;
		if (rayPoint)
		{
			if (Physics.Raycast(rayPoint.position, rayPoint.forward, out hit, 10, layerMask))
			{
				if (hit.transform.name.Equals("MoveCar"))
				{
					StopCoroutine("Disable");

					gameObject.SetActive(false);
				}
			}
		}
	}

	IEnumerator Disable()
	{
		yield return new WaitForSeconds(100);
		gameObject.SetActive(false);
	}
}
