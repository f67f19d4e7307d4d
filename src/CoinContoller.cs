/*
 * Spins a coin pickup, awards it when a short backward raycast hits the player, and flies it
 * toward a magnet collider once one touches it. OnEnable starts the per-frame MoveCoinTowards loop
 * and a 5 second timer that hides an uncollected coin. OnDisable clears the magnet state so a
 * re-enabled coin starts plain.
 */
using UnityEngine;
using System.Collections;

public class CoinContoller : MonoBehaviour {
	public int coinValue;
	bool isMagent;
	Transform target;
	Vector3 toTarget;

	Vector3 direction;
	public GameObject childGameObject;
	Ray ray;
	RaycastHit hit;
	public LayerMask layerMask;
	float distanceHide = 2.0f;


	void OnEnable()
	{
		iTween.RotateBy(childGameObject,iTween.Hash("y", 1.5f,"easetype","linear","looptype","loop","time",5f,"islocal",true));
		StartCoroutine(MoveCoinTowards());
		if(this.gameObject.activeSelf)
		{
			StartCoroutine("DisableCoin");
		}
	}

	IEnumerator DisableCoin()
	{
		yield return new WaitForSeconds(5.0f);
		isMagent = false;
		this.gameObject.SetActive(false);
	}

	IEnumerator MoveCoinTowards()
	{
		while (true) {

			Vector3 fwd = transform.TransformDirection (Vector3.forward) * 5; 
			// The ray points opposite the coin's forward, 5 units long, and only tests colliders
			// in layerMask.
			if (Physics.Raycast (transform.position, -fwd ,out hit , 5, layerMask)) {
				if(hit.collider.CompareTag ("Player") || hit.collider.name == "RonnieRun"|| hit.collider.name == "CoinCollecter" )
				{
					CoinCollected();
				}

			}
			if (target != null) {
				toTarget = target.transform.position - this.transform.position;
				// The coin moves 70 units per second toward the magnet and is collected once it is
				// within distanceHide (2 units).
				if (isMagent) {
					direction = toTarget;
					direction.Normalize ();
					this.transform.position += direction * Time.deltaTime * 70;
				}
				if (isMagent && toTarget.magnitude < distanceHide) {
					CoinCollected();
					SoundManeger.Instance.playerSoundManager.PlaySound("coinCollectionSound");
				}
				if (toTarget.magnitude < distanceHide) {
					this.gameObject.SetActive (false);
				}
			}
			yield return 0;
		}
	}

	void OnDisable()
	{
		isMagent = false;
		target = null;
	}




	/// <summary>
	/// Credits coinValue, plays the particle and sound, then deactivates the coin, which also stops
	/// its coroutines.
	/// </summary>
	void CoinCollected()
	{
		PlayerManager.Instance.playerControllerObjRef.coinParticle.SetActive (true);
		PlayerManager.Instance.UpdateCoin (coinValue);
		SoundManeger.Instance.playerSoundManager.PlaySound("coinCollectionSound");
		this.gameObject.SetActive(false);
	}


	void OnTriggerEnter(Collider hit)
	{

		if (hit.gameObject.name == "MagnetCollecter") {
			target = hit.transform;
			isMagent = true;
		}
	}

}
