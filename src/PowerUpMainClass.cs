/*
 * Keeps a spawned powerup active for at most 200 seconds, and each late frame casts a 10-unit ray
 * forward from rayPoint, deactivating the powerup early when the ray hits an object named MoveCar.
 */
using UnityEngine;
using System.Collections;

public class PowerUpMainClass : MonoBehaviour 
{
	public Transform rayPoint;
	public LayerMask layerMask;

	void OnEnable()
	{
		StopCoroutine("Disable");
		StartCoroutine("Disable");
	}

	void OnDisable()
	{
		StopCoroutine("Disable");
	}

	void LateUpdate()
	{
		RaycastHit hit;
		if(rayPoint && Physics.Raycast(rayPoint.position,rayPoint.forward, out hit, 10, layerMask))
		{
			if(hit.transform.name.Equals("MoveCar"))
			{
				StopCoroutine("Disable");
				gameObject.SetActive(false);
			}
		}
	}
	IEnumerator Disable()
	{
		yield return new WaitForSeconds(200);
		gameObject.SetActive(false);
	}
	
	
}
