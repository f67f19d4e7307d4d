using UnityEngine;

/// <summary>
/// Sounds of the thief, played on this object's AudioSource by name like PlayerSoundManager.
/// </summary>
public class ThiefSoundManager : MonoBehaviour
{
	public AudioClip takingDamageSound;
	public AudioClip deathSound;
	public AudioClip shootSound;

	public void PlaySound (string sound)
	{
		// Calls that arrive after this component was destroyed are ignored.
		if (this == null) {
			return;
		}

		// Names that match no case play nothing.
		switch (sound) {
		case "takingDamageSound":
			if (takingDamageSound != null) {
				audio.PlayOneShot (takingDamageSound);
			}
			break;
		case "deathSound":
			// The death cuts off whatever this source was playing.
			audio.Stop ();
			if (deathSound != null) {
				audio.PlayOneShot (deathSound);
			}
			break;
		case "shootSound":
			if (shootSound != null) {
				audio.PlayOneShot (shootSound);
			}
			break;
		}
	}
}
