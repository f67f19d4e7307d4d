/*
 * From each enable, casts a ray every frame up to 15 units along rayPoint's down direction on
 * layerMask. Once the nearest hit is named StartFalling, it hides the three ropes and stops
 * checking.
 */
using UnityEngine;
using System.Collections;

public class HideRope : MonoBehaviour {

	public Transform rayPoint;
	RaycastHit hit;
	Ray ray;
	public LayerMask layerMask;
	public GameObject rope1;
	public GameObject rope2;
	public GameObject rope3;

	void OnEnable ()
	{
		StartCoroutine("StartAnime");
	}

	IEnumerator StartAnime ()
	{
		while(true)
		{

			ray= new Ray(rayPoint.position, -rayPoint.up);
			
			if (Physics.Raycast(ray, out hit, 15, layerMask))
			{
				if (hit.collider.name == "StartFalling")
				{
					rope1.SetActive(false);
					rope2.SetActive(false);
					rope3.SetActive(false);
					break;
				}
				
				
			}
			
			yield return 0;
		}
	}
}
