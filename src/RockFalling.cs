/*
 * Each frame, casts a ray up to 15 units down from startRay until it hits a collider named
 * "StartFalling". It then plays a legacy animation chosen by the object's name, shakes the camera
 * and stops polling. Re-enabling the object starts the polling again.
 */
using UnityEngine;
using System.Collections;

public class RockFalling : MonoBehaviour {
	public Transform startRay;
		RaycastHit hit;
		Ray ray;
	public LayerMask layerMask;

	void OnEnable () 
	{
		StartCoroutine ("StartAnime");
	} 

	IEnumerator StartAnime () 
	{
		while (true) 
		{
			ray = new Ray (startRay.position, -startRay.up);
			if (Physics.Raycast (ray, out hit, 15f, layerMask)) 
			{
				if (hit.collider.name == "StartFalling") 
				{

					if (this.name == "Rock") 
					{
						// Draws 0 to 5. Values 1 to 5 play V01 to V05, and 0 falls to the else
						// branch and plays V06, so a "Rock" always animates.
						int type = Random.Range (0, 6);

						if (type == 1) 
						{
							animation.Play ("Rock@V01");
							CameraController.Instance.ShakeCamera();
						} 
						else if (type == 2) 
						{
							animation.Play ("Rock@V02");
							CameraController.Instance.ShakeCamera();
						} 
						else if (type == 3) 
						{
							animation.Play ("Rock@V03");
							CameraController.Instance.ShakeCamera();
						} 
						else if (type == 4) 
						{
							animation.Play ("Rock@V04");
							CameraController.Instance.ShakeCamera();
						} 
						else if (type == 5) 
						{
							animation.Play ("Rock@V05");
							CameraController.Instance.ShakeCamera();
						} 
						else 
						{
							animation.Play ("Rock@V06");
							CameraController.Instance.ShakeCamera();
						}
					} 
					else if (this.name == "Cave_collapse") 
					{
						animation.Play ("collapse");
						CameraController.Instance.ShakeCamera();
					}
					break;
				}
			}
			yield return 0;
		}
	}
	
}
