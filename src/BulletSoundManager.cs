/*
 * Plays weapon and power-up sounds picked by a name string, mostly as one-shots on the object's
 * own AudioSource, while invincibility music loops on a separate child AudioSource so gunfire does
 * not cut it off. Unknown names do nothing, and clips left unassigned are skipped.
 */
using UnityEngine;

public class BulletSoundManager : MonoBehaviour
{
	public  AudioClip  powerShootBarFullSound;
	public  AudioClip  powerShotSound;
	public  AudioClip  bazookaShotSound;
	public  AudioClip  fireBallShotSound;
	public  AudioClip  fireMagnumSound;
	public  AudioClip  invincibleMusic;
	public  AudioClip  laBlastSound;
	public AudioSource childAudioSource;
	public AudioClip reloadSound;

	void Awake ()
	{

	}

	public void PlaySound (string sound)
	{
		switch (sound) {
		case "powerShootBarFullSound":
			// Stopping first cuts off any earlier one-shot from this source, so rapid shots do not
			// pile up.
			if (audio.isPlaying) {
				audio.Stop ();
			}
			if (powerShootBarFullSound != null) {
				audio.PlayOneShot (powerShootBarFullSound);
			}
			break;
		case "powerShotSound":
			if (audio.isPlaying) {
				audio.Stop ();
			}
			if (powerShotSound != null) {
				audio.PlayOneShot (powerShotSound);
			}
			break;
		case "bazookaShotSound":
			if (audio.isPlaying) {
				audio.Stop ();
			}
			if (bazookaShotSound != null) {
				audio.PlayOneShot (bazookaShotSound);
			}
			break;
		case "fireBallShotSound":
			if (audio.isPlaying) {
				audio.Stop ();
			}
			if (fireBallShotSound != null) {
				audio.PlayOneShot (fireBallShotSound);
			}
			break;
		case "fireMagnumSound":
			if (audio.isPlaying) {
				audio.Stop ();
			}
			if (fireMagnumSound != null) {
				audio.PlayOneShot (fireMagnumSound);
			}
			break;
		// Runs on the child source with looping on, so it plays until StopSound is called;
		// stopping the main source does not affect it.
		case "invincibleMusic":
			if (invincibleMusic != null) {
				childAudioSource.audio.clip = invincibleMusic;
				childAudioSource.audio.loop = true;
				childAudioSource.audio.Play ();
			}
			break;
		// Unlike the weapon shots, this one-shot is layered over whatever is already playing.
		case "laBlastSound":
			if (laBlastSound != null) {
				audio.PlayOneShot (laBlastSound);
			}
			break;	


		// Set as the source's clip rather than played as a one-shot, so a later Stop on this
		// source cuts it off.
		case "reloadSound":
			if (audio.isPlaying) {
				audio.Stop ();
			}
			if (reloadSound != null) {
				audio.clip = reloadSound;
				audio.Play ();
			}
			break;	
		}
	}

	public void StopSound ()
	{
		childAudioSource.audio.Stop ();
	}
}
