/*
 * Hides its own GameObject waitTime seconds after each enable, using a coroutine started in
 * OnEnable.
 */
using UnityEngine;
using System.Collections;

public class DesableJumpParticle : MonoBehaviour {

	public float waitTime=0;

	void OnEnable()
	{
		StartCoroutine(Desable());
	}

	IEnumerator Desable()
	{
		yield return new WaitForSeconds(waitTime);
		this.gameObject.SetActive(false);
	}
}
