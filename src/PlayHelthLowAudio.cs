using UnityEngine;

public class PlayHelthLowAudio : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	/// <summary>
	/// The sound plays each time this object is enabled.
	/// </summary>
	void OnEnable () {
	
		audio.Play ();
	}
}
