using UnityEngine;
using System.Collections;

/// <summary>
/// Persistent music player and hub for the sound managers. The AudioSource on this object (audio)
/// plays the selected background track; selectMusicAudioSource previews tracks while the music
/// selection popup is open. The player's track choice is the "SelectedMusic" entry ("bg1".."bg5").
/// </summary>
public class SoundManeger : MonoBehaviour
{
	public AudioSource selectMusicAudioSource;
	public BulletSoundManager bulletSoundManager;
	public PlayerSoundManager playerSoundManager;
	public ThiefSoundManager thiefSoundManager;

	public AudioClip bg1;
	public AudioClip bg2;
	public AudioClip bg3;
	public AudioClip bg4;
	public AudioClip bg5;

	public static SoundManeger Instance;

	private Singleton gameManager = Singleton.GetInstance();
	private AudioClip selectedClip;

	void Awake ()
	{
		// Kept across scenes like DatabaseManager; a copy from a reloaded scene removes itself.
		if (Instance == null) {
			Instance = this;
		} else if (Instance != this) {
			Destroy (gameObject);
			return;
		}
		DontDestroyOnLoad (gameObject);

		// The saved music setting: the exact string "true" mutes both music sources.
		if (PlayerPrefs.GetString ("isMusicSetToMute") == "true") {
			audio.mute = true;
			selectMusicAudioSource.mute = true;
		}
	}

	void Start ()
	{
		if (Instance != this) {
			return;
		}
		audio.loop = true;
		PlayBackgroundMusic ();
	}

	/// <summary>
	/// Picks the clip named by the player's "SelectedMusic" ("bg1".."bg5") and puts it on both
	/// sources. The main source keeps playing if it already has that clip.
	/// </summary>
	public void SelectMusic ()
	{
		selectedClip = bg1;
		if (gameManager.playerDetailsDict != null && gameManager.playerDetailsDict.Contains ("SelectedMusic")) {
			switch (string.Format ("{0}", gameManager.playerDetailsDict ["SelectedMusic"])) {
			case "bg2":
				selectedClip = bg2;
				break;
			case "bg3":
				selectedClip = bg3;
				break;
			case "bg4":
				selectedClip = bg4;
				break;
			case "bg5":
				selectedClip = bg5;
				break;
			}
		}
		selectMusicAudioSource.clip = selectedClip;
		if (audio.clip != selectedClip) {
			audio.Stop ();
			audio.clip = selectedClip;
		}
	}

	/// <summary>
	/// Plays (or resumes after PauseMusic) the selected track on the main source.
	/// </summary>
	public void PlayBackgroundMusic ()
	{
		SelectMusic ();
		if (!audio.isPlaying) {
			audio.loop = true;
			audio.Play ();
		}
	}

	public void PauseMusic ()
	{
		audio.Pause ();
	}

	/// <summary>
	/// Stops the main music and any preview.
	/// </summary>
	public void StopMusic ()
	{
		audio.Stop ();
		selectMusicAudioSource.Stop ();
	}

	/// <summary>
	/// Leaving a screen or the music popup: the preview stops and the main source is back on,
	/// playing the selected track.
	/// </summary>
	public void BackButtonPressed ()
	{
		selectMusicAudioSource.Stop ();
		audio.enabled = true;
		PlayBackgroundMusic ();
	}

	/// <summary>
	/// Previews the selected track from the start on the select-music source.
	/// </summary>
	public void PlayMusicthroughSelectMusicAudioSource ()
	{
		if (selectedClip == null) {
			SelectMusic ();
		}
		selectMusicAudioSource.clip = selectedClip;
		selectMusicAudioSource.loop = true;
		selectMusicAudioSource.Stop ();
		selectMusicAudioSource.Play ();
	}

	public void PauseSelectAudioSourceMusic ()
	{
		selectMusicAudioSource.Pause ();
	}
}
