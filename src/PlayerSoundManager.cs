/*
 * Plays player action sounds picked by a name string as one-shots on the object's AudioSource, and
 * on Awake applies the saved sound setting to the global listener volume. Unknown names and
 * unassigned clips are ignored.
 */
using UnityEngine;
using System;

public class PlayerSoundManager : MonoBehaviour
{
	public  AudioClip slidingSound;
	public  AudioClip jumpSound;
	public  AudioClip takingDamageSound;
	public  AudioClip obstacleHittingSound;
	public  AudioClip  defeatedSound;
	public  AudioClip  shoutSound;
	public  AudioClip  fallingSound;
	public AudioClip switchLaneSound;
	public AudioClip powerUpCrateBreakingSound;
	public AudioClip[] coinCollectionSound;


	/// <summary>
	/// When the key is saved, any value other than "true" mutes all audio in the scene, since
	/// AudioListener.volume is global; with no key the volume is left unchanged.
	/// </summary>
	void Awake ()
	{
		if (PlayerPrefs.HasKey ("isSoundEnabled")) {
			if (PlayerPrefs.GetString ("isSoundEnabled") == "true") {
				AudioListener.volume = 1;
			} else {
				AudioListener.volume = 0;
			}
		}
	}

	public void PlaySound (string sound)
	{
		// Unity's overloaded equality treats a destroyed component as null, so calls that arrive
		// after destruction return here.
		if (this == null) {
			return;
		}
		
		switch (sound) {
		case "shoutSound":
			if (shoutSound != null) {
				audio.PlayOneShot (shoutSound);
			}
			break;
		case "slidingSound":
			if (slidingSound != null) {
				audio.PlayOneShot (slidingSound);
			}
			break;
		case "takingDamageSound":
			if (takingDamageSound != null) {
				audio.PlayOneShot (takingDamageSound);
			}
			break;
		case "jumpSound":
			// Stop runs even when no jump clip is set, cutting off one-shots still playing from
			// this source before the jump sound starts.
			audio.Stop ();
			if (jumpSound != null) {
				audio.PlayOneShot (jumpSound);
			}
			break;
		case "obstacleHittingSound":
			if (obstacleHittingSound != null) {
				audio.PlayOneShot (obstacleHittingSound);
			}
			break;
		case "defeatedSound":
			if (defeatedSound != null) {
				audio.PlayOneShot (defeatedSound);
			}
			break;
		case "fallingSound":
			if (fallingSound != null) {
				audio.PlayOneShot (fallingSound);
			}
			break;
		case "switchLaneSound":
			if (switchLaneSound != null) {
				audio.PlayOneShot (switchLaneSound);
			}
			break;
		case "powerUpCrateBreakingSound":
			if (powerUpCrateBreakingSound != null) {
				audio.PlayOneShot (powerUpCrateBreakingSound);
			}
			break;
		case "coinCollectionSound":
			// Random.Range with ints excludes the maximum, so three clips give an index of 0, 1 or
			// 2.
			if (coinCollectionSound != null && coinCollectionSound.Length > 0) {
				audio.PlayOneShot (coinCollectionSound [UnityEngine.Random.Range (0, coinCollectionSound.Length)]);
			}
			break;
		}
	}
}
