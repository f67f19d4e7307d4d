/*
 * Scatters monkeys and light rays over random spawn points. Each enable hides all monkey points,
 * monkeys and light-ray points. One second later, and on level 3 only, it places monkeys when the
 * same object's RandomWorld.isPathEnable is true, and places light rays either way. An active
 * point counts as taken, so the reset in OnEnable frees every point for the next placement.
 */
using UnityEngine;
using System.Collections;

public class AzEnvironments : MonoBehaviour
{
	public Transform[] monkeyPoints;
	public GameObject[] monkeys;

	public Transform[] lightRayPoints;
	public GameObject[] lightRays;

	public int level;

	[HideInInspector]
	public bool shouldEnableMonkey;
	void OnEnable ()
	{
		if  (monkeyPoints!=null)
		{
			foreach (Transform monkeyPoint in monkeyPoints) {
				monkeyPoint.gameObject.SetActive (false);
			}
		
			foreach (GameObject monkey in monkeys) {
				monkey.gameObject.SetActive (false); 
			}
		}

		if  (lightRayPoints!=null)
		{
			foreach (Transform lightRayPoint in lightRayPoints) {
				lightRayPoint.gameObject.SetActive (false);
			}


		}

		StartCoroutine ("EnvPlacement");
	}

	IEnumerator EnvPlacement ()
	{
		yield return new WaitForSeconds (1.0f);

		shouldEnableMonkey = gameObject.GetComponent<RandomWorld> ().isPathEnable;

		if (level == 3) {
			if (shouldEnableMonkey) {
				if (monkeys != null) {
					placeMonkeys ();
				}
			}
			if (lightRays != null) {
				placeLight ();
			}
		}

	}

	/// <summary>
	/// Retries with i-- until a free point is found, so monkeyPoints must have at least as many
	/// entries as monkeys or the loop never ends.
	/// </summary>
	void placeMonkeys ()
	{
		for (int i = 0; i<monkeys.Length; i++) {
			int x = Random.Range (0, monkeyPoints.Length);
			if (!monkeyPoints [x].gameObject.activeSelf) {
				// Turning the monkey off first means the SetActive(true) below runs OnEnable again
				// on its components, after the rename and the move.
				monkeys [i].SetActive (false); //this is a must
				monkeys [i].name = "Monkey";
				// A point named OnTree gives the name MonkeyOnTree, which MonkeyMovement checks on
				// its parent to pick tree clips.
				if (monkeyPoints [x].name == "OnTree") {
					monkeys [i].name = "MonkeyOnTree";
				}
				monkeyPoints [x].gameObject.SetActive (true);
				monkeys [i].transform.position = monkeyPoints [x].transform.position;
				monkeys [i].transform.rotation = monkeyPoints [x].transform.rotation;
				monkeys [i].SetActive (true);
			}else{
				i --;
			}
		}
	}

	void placeLight ()
	{
		for (int i = 0; i<lightRays.Length; i++) {
			int x = Random.Range (0, lightRayPoints.Length);
			if (!lightRayPoints [x].gameObject.activeSelf) {
				lightRayPoints [x].gameObject.SetActive (true);
				lightRays [i].transform.position = lightRayPoints [x].transform.position;
				lightRays [i].transform.rotation = lightRayPoints [x].transform.rotation;
				lightRays [i].SetActive (true);
			}else{
				// This is the same retry as for monkeys, so lightRayPoints needs at least as many
				// entries as lightRays or this loop never ends.
				i --;
			}
		}
	}
}
