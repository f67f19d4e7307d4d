/*
 * Re-enables its collider as a solid, non-trigger collider on every activation.
 */
using UnityEngine;

public class ObstacleTriggerFalse : MonoBehaviour {

	void OnEnable()
	{
		collider.enabled = true;
		collider.isTrigger = false;
	}
}
