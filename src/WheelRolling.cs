/*
 * Spins this object about axis in local space each frame; the length of axis scales rotationSpeed.
 */
using UnityEngine;

public class WheelRolling : MonoBehaviour {

	public float rotationSpeed;
	public Vector3 axis;

	void Update () {
		transform.Rotate(axis * rotationSpeed * Time.deltaTime, Space.Self);
	
	}
}
