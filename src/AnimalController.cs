/*
 * Plays the Attack clip whenever a collider named RonnieRun hits this object; Awake stores the
 * latest instance in Instance.
 */
using UnityEngine;

public class AnimalController : MonoBehaviour {

	public static AnimalController Instance;
	public bool animalDied = false;

	void Awake () {
		Instance = this;
	}

	void Update (){
	
	}

	void OnCollisionEnter (Collision collision){
		if (collision.collider.name == "RonnieRun"){
			animation.Play ("Attack");

		}
	}
}
