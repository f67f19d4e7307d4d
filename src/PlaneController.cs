/*
 * Every 20 to 30 seconds, moves the plane to a random path point, then flies it forward at speed
 * units per second. It stays still during the first delay.
 */
using UnityEngine;
using System.Collections;

public class PlaneController : MonoBehaviour {

	public Transform[] pathArray;
	public float speed;
	void OnEnable ()
	{
		StartCoroutine ("SelectPoint", GetRandomTime());
	}

	IEnumerator SelectPoint (float delay)
	{
		StopCoroutine ("UpdateAction");

		yield return new WaitForSeconds(delay);

		int chosenPoint = Random.Range(0, pathArray.Length);
		transform.position = pathArray[chosenPoint].position;
		transform.rotation = pathArray[chosenPoint].rotation;
		// Starting the next SelectPoint before UpdateAction lets its StopCoroutine end the
		// previous mover first, so only one UpdateAction runs at a time.
		StartCoroutine("SelectPoint", GetRandomTime());
		StartCoroutine("UpdateAction");
	}

	float GetRandomTime ()
	{
		float time = Random.Range(20f, 30f);

		return time; 
	}

	IEnumerator UpdateAction ()
	{

		while(true)
		{
			yield return null;
			transform.Translate(Vector3.forward * speed * Time.deltaTime);
		}
	}
}
