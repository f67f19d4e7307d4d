/*
 * Waits a random time after enabling and then turns on the Animator, so that copies do not animate
 * in step. Random.Range(0,4) returns 0 to 3, which map to waits of 2, 1.5, 0.5 and 1 seconds.
 */
using UnityEngine;
using System.Collections;

public class ThiefVerationAnimation : MonoBehaviour {

	// Use this for initialization
	
	void OnEnable()
	{
		int _random = Random.Range(0,4);
		float _waitTime = 1.0f;
		if(_random == 1)
		{		
			_waitTime = 1.5f;
		}
		else if(_random == 2)
		{
			_waitTime = 0.5f;
		}
		else if(_random == 3)
		{
			_waitTime = 1.0f;
		}
		else
		{
			_waitTime = 2.0f;
		}
		StartCo(_waitTime);
	}
	void StartCo(float _waittime)
	{
		StartCoroutine(AnimationVeration(_waittime));
	}
	IEnumerator AnimationVeration(float  _waitTime)
	{
		yield return new WaitForSeconds (_waitTime);
		
		this.GetComponent<Animator> ().enabled = true;
		
	}

}
