/*
 * Drives a pooled vehicle or animal obstacle toward the player in stages. OnEnable resets the
 * state flags, picks a random truck body, clears tagged obstacles ahead and starts UpdateVehicle.
 * That per-frame loop raises flags from rays cast along rayPoint's backward axis: a 270-unit hit
 * starts a slow creep, and a rayDetection hit starts full movement and the Disable timer. For
 * animals, a hit within attackDistance also plays the attack animation. The public isAnimalDead
 * clears the movement flags and plays the death animation and sound.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class VehicleMovement : ObstacleMainClass {

	public Transform obstacleDetectionRayPoint;
	public Transform[] tyres;
	public float maxMovementSpeed;
	public float wheelRotationSpeed;
	public float slowMovementSpeed;
	public float obstacleDetectionDistance;

	public bool shouldStopVehicle;
	public bool animalDied;

	private bool shouldStartMovement;
	private bool shouldStartSlowMovement;

	private float movementSpeed;

	public GameObject[] truckBody;

	public Animation animalAnimation;
	public Transform attackRay;
	public float attackDistance;
	public AudioClip animalDeathSound;
	public AudioClip[] runningSounds;
	public BoxCollider ChildCollider;
	public float waitingTimeForSoundToPlay;
	public float rayDetection;

	void OnEnable()
	{
		if (ChildCollider)
		{
			collider.enabled = true;
			ChildCollider.enabled = true;
		}
		animalDied = false;
		shouldStartMovement = false;
		shouldStartSlowMovement = false;
		shouldStopVehicle = false;
		StartCoroutine("UpdateVehicle");
		// Full movement starts at half of maxMovementSpeed. For example, a maximum of 20 starts at
		// 10.
		movementSpeed = maxMovementSpeed - (maxMovementSpeed/2);

		if (obstacleType == ObstacleManager.Obstacle.kTruck)
		{
			// Hides the first two bodies, then shows one picked from the whole array, so the array
			// needs at least two entries.
			truckBody[0].SetActive(false);
			truckBody[1].SetActive(false);
			int randomNumber = Random.Range(0,truckBody.Length);
			truckBody[randomNumber].SetActive(true);
		}

		CheckForStaticObstacleInRange();
	}

	private void CheckForStaticObstacleInRange()
	{
		RaycastHit hit;
		if (Physics.Raycast(obstacleDetectionRayPoint.position, obstacleDetectionRayPoint.forward, out hit, obstacleDetectionDistance))
		{
			if (hit.transform.CompareTag("Obstacles"))
			{
				hit.transform.gameObject.SetActive(false);

				// The hit object is now inactive and drops out of physics queries, so the repeated
				// cast reaches the next tagged obstacle behind it. This continues until the ray
				// finds none.
				CheckForStaticObstacleInRange();
			}
		}
	}

	IEnumerator UpdateVehicle() 
	{
		while (true) 
		{
			// Visible only in the editor's Scene view.
			Debug.DrawRay(rayPoint.position, -rayPoint.forward*(270));

			RaycastHit longDistanceHit;
			// Distant detection (270 units) starts a slow creep and, for animals, the run
			// animation, once per activation and never for a dead animal.
			if (Physics.Raycast(rayPoint.position, -rayPoint.forward, out longDistanceHit, 270, layerMask)) 
			{
				if (!(shouldStartSlowMovement) && !animalDied)
				{
					if(longDistanceHit.transform.name.Equals("MoveCar"))
					{
						if(gameObject.tag == "AZ_Animals" && !animalDied)
							animalAnimation.Play("Run");
						
						shouldStartSlowMovement = true;
					}
				}
			}

			RaycastHit hit;
			if (Physics.Raycast(rayPoint.position, -rayPoint.forward, out hit, rayDetection, layerMask)) 
			{
				if (!(shouldStartMovement) && !animalDied)
				{
					if(hit.transform.name.Equals("MoveCar"))
					{
						shouldStartMovement = true;

						// The shouldStartMovement guard means Disable starts only once per
						// activation.
						StartCoroutine("Disable");				
					}
				}
			}

			RaycastHit attackHit;
			if(gameObject.tag == "AZ_Animals")
			{
				if (Physics.Raycast(attackRay.position, attackRay.forward, out attackHit, attackDistance, layerMask)) 
				{
					if(attackHit.transform.name.Equals("MoveCar"))
					{
						if(!animalDied)
							animalAnimation.Play("Attack");
					}
				}
			}

			// Wheels spin every frame unless the vehicle is stopped, even before any movement has
			// started.
			RotateWheels();

			if (shouldStartMovement)
			{
				MoveVehicle();
			}

			// The slow creep runs only before full movement starts and while shouldStopVehicle is
			// unset.
			if (!(shouldStopVehicle))
			{
				if (!(shouldStartMovement))
				{
					if (shouldStartSlowMovement)
					{
						transform.Translate(Vector3.forward * slowMovementSpeed * Time.deltaTime, Space.Self);
					}
				}
			}
			
			// Resumes on the next frame, so the loop runs once per frame until the object is
			// deactivated.
			yield return 0;
		}
	}
	public void isAnimalDead()
	{
		ChildCollider.enabled =false;
		animalDied = true;
		shouldStartSlowMovement = false;
		shouldStartMovement = false;
		// Zeroing the speed and both movement flags halts all translation in UpdateVehicle.
		movementSpeed = 0;
		StartCoroutine("waitForAnimalDie");
		audio.Stop();
		if(animalDeathSound != null)
		audio.PlayOneShot(animalDeathSound);
	}
	IEnumerator waitForAnimalDie()
	{
		animalAnimation.Play("Die");
		yield return new WaitForSeconds(3);
	}

	private void RotateWheels()
	{
		if (!(shouldStopVehicle))
		{
			for (int i=0; i<tyres.Length; i++)
			{			
				tyres[i].Rotate(Vector3.right, wheelRotationSpeed * Time.deltaTime);
			}
		}
	}

	private void MoveVehicle()
	{
		if (shouldStartMovement)
		{
			if (movementSpeed < maxMovementSpeed)
			{
				// Speed grows by 0.3 each frame and may overshoot the maximum. With a maximum of
				// 20, it reaches 19.9 after 33 frames and then 20.2.
				movementSpeed += (0.3f);
			}				
			
			transform.Translate(Vector3.forward * movementSpeed * Time.deltaTime, Space.Self);
		}
	}

	IEnumerator Disable()
	{
		// The whole run lasts 4 seconds from the start of full movement. For example, a
		// waitingTimeForSoundToPlay of 1.5 plays the sound at 1.5 seconds and hides the object at
		// 4.
		yield return new WaitForSeconds(waitingTimeForSoundToPlay);
		int selectedClip = Random.Range(0,runningSounds.Length);
		// With an empty array, Random.Range(0, 0) returns 0, and the length check stops
		// runningSounds[0] from being read.
		if (runningSounds.Length>0 && runningSounds[selectedClip] != null)
		{
			audio.PlayOneShot(runningSounds[selectedClip]);
		}

		yield return new WaitForSeconds(4-waitingTimeForSoundToPlay);
		audio.Pause();
		this.gameObject.SetActive(false);
	}


}
