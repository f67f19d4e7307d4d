/*
 * Manhole obstacle whose lid may pop open as the player approaches. Each activation snaps the lid
 * closed at local y 180 with its collider off. In Update, a 60-unit ray along rayPoint's backward
 * axis first hits "MoveCar" and triggers one roll. In 30 of 50 cases the lid springs to 90
 * degrees, its collider is enabled and a random manhole sound plays.
 */
using UnityEngine;

public class SewageControl : ObstacleMainClass {

	public GameObject lid;
	public float speed;
	private bool shouldAnimate;

	public AudioClip[] manHoleSounds;

	void OnEnable()
	{
		shouldAnimate = false;
		iTween.RotateTo(lid, iTween.Hash("x", 0f
		                                 , "y", 180f
		                                 , "z", 0f
		                                 , "time", 0.2f
		                                 , "easeType", "linear"
		                                 ,"loopType","none"
		                                 ,"islocal",true));
		lid.collider.enabled = false;
	}

	void Update()
	{
		RaycastHit hit;
		if (Physics.Raycast(rayPoint.position, -rayPoint.forward, out hit, 60))
		{
			if ((hit.transform.name.Equals("MoveCar")) && (!shouldAnimate))
			{
				int randomNumber = Random.Range(0,50);
				shouldAnimate = true;
				if (randomNumber < 30)
				{
					iTween.RotateTo(lid, iTween.Hash("x", 90,
		                                           "speed", speed,
		                                           "easeType", "spring",
		                                           "islocal",true));
					
					lid.collider.enabled = true;

					audio.PlayOneShot(manHoleSounds[Random.Range(0,manHoleSounds.Length)]);
				}
			}
		}
	}
}
