/*
 * Makes a bridge react once the player reaches it. OnEnable resets the animator to "Idel", hides
 * the fall colliders and starts a per-frame downward raycast. When the ray hits a collider named
 * "StartFalling", SelectAnime may trigger one of three fall animations, enable the matching
 * blocking collider, shake the camera and play a sound. After five seconds the animator is sent
 * back to "Idel".
 */
using UnityEngine;
using System.Collections;

public class BridgeFalling : MonoBehaviour {

	public Transform rayPoint;
	public Animator bridgeAnim;
	public GameObject[] fallColliders;
	RaycastHit hit;
	Ray ray;
	public LayerMask layerMask;

	public AudioClip bridgeFallingSound;

	void OnEnable () 
	{
		bridgeAnim.SetTrigger ("Idel");
		foreach (GameObject collider in fallColliders)
		{
			collider.SetActive (false);
		}
		StartCoroutine ("StartAnime");
	} 

	IEnumerator StartAnime () 
	{
		// The ray is cast before the first yield, so a hit is already checked on the frame the
		// bridge is enabled. The loop ends after the first hit.
		while (true) 
		{
			ray = new Ray (rayPoint.position, -rayPoint.up);
			if (Physics.Raycast (ray, out hit, 15f, layerMask)) 
			{
				if (hit.collider.name == "StartFalling") 
				{
					SelectAnime ();
					break;
				}
			}
			yield return 0;
		}
	}

	void SoundAndShakeCamera()
	{
		CameraController.Instance.ShakeCamera();
		if(bridgeFallingSound != null)
		{
			audio.PlayOneShot(bridgeFallingSound);
		}
	}

	void SelectAnime () 
	{
		// An object with this exact name never falls and only re-triggers its idle state.
		if (this.name == "Bridge@FxAnimated") 
		{
			bridgeAnim.SetTrigger ("Idel");
		}
		else 
		{
			// Draws 0 to 5. Only 1, 2 and 3 cause a fall, so each fall happens with a 1-in-6
			// chance, and 0, 4 and 5 leave the bridge standing.
			int random = Random.Range (0, 6);
			if (random == 1) {
				bridgeAnim.SetTrigger ("FallLeft");
				// The collider indices do not follow the trigger order. A left fall uses index 1,
				// a right fall index 0, and a middle fall index 2, so fallColliders needs at least
				// three entries.
				fallColliders [1].SetActive (true);
				SoundAndShakeCamera();
			} else if (random == 2) {
				bridgeAnim.SetTrigger ("FallRight");
				fallColliders [0].SetActive (true);
				SoundAndShakeCamera();
			} else if (random == 3) {
				bridgeAnim.SetTrigger ("FallMiddle");
				fallColliders [2].SetActive (true);
				SoundAndShakeCamera();
			}
			// Runs whether or not a fall was chosen.
			StartCoroutine(playIdle());
		}
	}

	IEnumerator playIdle()
	{
		yield return new WaitForSeconds(5);
		bridgeAnim.SetTrigger ("Idel");
	}
}
