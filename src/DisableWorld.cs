/*
 * Every frame, casts a ray up to 50 units along transform.up, filtered by layerMask. If the hit
 * collider is tagged or named "DisableParent", it deactivates that collider's parent object. The
 * collider therefore needs a parent transform.
 */
using UnityEngine;
using System.Collections;

public class DisableWorld : MonoBehaviour {
	public LayerMask layerMask;
	// Use this for initialization
	void Start () 
	{
		StartCoroutine ("UpdatePath");
	}

	IEnumerator UpdatePath () 
	{
		while (true)
		{
			yield return 0;
			Ray ray = new Ray(transform.position,transform.up);
			// Draws the ray in the Scene view only, at the same 50-unit length as the cast.
			Debug.DrawRay(transform.position, transform.up*50);
			RaycastHit hit;
			if (Physics.Raycast (ray, out hit, 50, layerMask))
			{
				if(hit.collider.tag == "DisableParent" || hit.collider.name == "DisableParent")
				{
					hit.collider.transform.parent.gameObject.SetActive(false);
				}
			}
		}
	}
	

}
