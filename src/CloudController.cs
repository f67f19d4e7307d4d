/*
 * Moves a cloud from its local position at enable toward pointB, snaps it back, and repeats
 * forever.
 */
using UnityEngine;
using System.Collections;

public class CloudController : MonoBehaviour {

	public int minSpeed;
	public int maxSpeed;
	private float speed;
	public Vector3 pointB;

	void OnEnable ()
	{
		// The int overload excludes maxSpeed. speed is the seconds taken per pass, not a velocity:
		// 10 means one pass every ten seconds.
		speed = Random.Range (minSpeed, maxSpeed);
		StartCoroutine("Start");
	}
	
	IEnumerator Start ()
	{
		Vector3 pointA = transform.localPosition;
		
		while (true) {
			yield return StartCoroutine (MoveObject (transform, pointA, pointB, speed));
		}
	}
	
	IEnumerator MoveObject (Transform thisTransform, Vector3 startPos, Vector3 endPos, float time) {
		float i= 0.0f;
		float rate = 1.0f/time;
		while (i < 1.0f) {
			i += Time.deltaTime * rate;
			transform.localPosition = Vector3.Lerp(startPos, endPos, i);
			yield return null;
		}
	}
}
