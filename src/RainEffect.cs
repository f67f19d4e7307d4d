/*
 * Eases the fog each frame toward either rainy or clear targets and switches on a rain object
 * after a random delay. StartRain(true) restarts the delay coroutine, which then activates
 * rainPrefab and sets startRain; StartRain(false) cancels it and clears both at once. Update lerps
 * the fog values with factor Time.deltaTime, so each frame closes that fraction of the remaining
 * gap, about 1.7 percent at 60 frames per second.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class RainEffect : MonoBehaviour
{
	public GameObject rainPrefab;
	public static RainEffect Instance;
	public bool startRain = false;

	// Use this for initialization
	void Start ()
	{
		Instance = this;
	}

	public void StartRainEffect( )
	{
		RenderSettings.fogDensity = Mathf.Lerp(RenderSettings.fogDensity, 1 , Time.deltaTime);
		RenderSettings.fogStartDistance = Mathf.Lerp(RenderSettings.fogStartDistance, 6 , Time.deltaTime);
		RenderSettings.fogEndDistance = Mathf.Lerp(RenderSettings.fogEndDistance, 130 , Time.deltaTime);
	}

	public void NormalEffect( )
	{
		RenderSettings.fogDensity = Mathf.Lerp(RenderSettings.fogDensity, 0.02f , Time.deltaTime);
		RenderSettings.fogStartDistance = Mathf.Lerp(RenderSettings.fogStartDistance, 120 , Time.deltaTime);
		RenderSettings.fogEndDistance = Mathf.Lerp(RenderSettings.fogEndDistance, 240 , Time.deltaTime);
	}

	public void StartRain(bool _startRain)
	{
		// A request replaces any pending one, and a stop cancels it.
		StopCoroutine("StartRainInSomeSec");
		if(_startRain)
		{
			StartCoroutine("StartRainInSomeSec");
		}
		else
		{
			rainPrefab.SetActive(false);
			startRain = false;
		}
	}

	IEnumerator StartRainInSomeSec()
	{
		// Range(0, 4) yields 0 to 3, so each delay of 1, 2, 4 or 5 seconds has a one-in-four
		// chance, and type 0 falls to the else branch.
		int type = UnityEngine.Random.Range(0, 4);
		float _time = 2f;
		if(type == 1)
		{
			_time = 2f;
		}
		else if(type == 2)
		{
			_time = 5f;
		}
		else if(type == 3)
		{
			_time = 4f;
		}
		else
		{
			_time = 1;			
		}

		yield return new WaitForSeconds(_time);
		rainPrefab.SetActive(true);
		startRain = true;
	}

	// Update is called once per frame
	void Update () 
    {	
		if(startRain)
		{
			StartRainEffect();
		}
		else
		{
			NormalEffect();
		}
        
	}
}
