/*
 * Each frame casts a 5 unit ray forward from a right point and from a left point through
 * layerMaskForward, and asks the player controller to keep the thief on track for each ray that
 * hits, so the call can happen twice in one frame.
 */
using UnityEngine;

public class ThiefRay : MonoBehaviour {

	public Transform rightRayObject;
	public Transform leftRayObject;
	public LayerMask layerMaskForward;


	RaycastHit hit;
	// Update is called once per frame
	void Update () {
		Ray rayRight = new Ray (rightRayObject.position, rightRayObject.forward);
		if (Physics.Raycast(rayRight,out hit, 5f ,layerMaskForward)) {  
			PlayerManager.Instance.playerControllerObjRef.KeepThiefOnTrack();
		}
		Ray rayLeft = new Ray (leftRayObject.position, leftRayObject.forward);
		if (Physics.Raycast(rayLeft,out hit, 5f,layerMaskForward)) {  
			PlayerManager.Instance.playerControllerObjRef.KeepThiefOnTrack();
		}
	}
}
