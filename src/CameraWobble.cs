/*
 * Sways the camera around its z axis while idle and plays short camera moves on the W, A, S and D
 * keys. Start records the starting local rotation and position. Each key handler stops the running
 * iTweens and queues a pair of tweens that move the camera and then return it, the second starting
 * after a delay. The handler then snaps the transform back to the recorded pose.
 */
using UnityEngine;

public class CameraWobble : MonoBehaviour {

	/// <summary>
	/// Amount and speed of the idle pingPong sway.
	/// </summary>
	public float shakeAmount;
	public float speed;

	/// <summary>
	/// Amount and speed of the side-jump tilts.
	/// </summary>
	public float _shakeAmount;
	public float _speed;


	/// <summary>
	/// Pose captured in Start, which the key handlers restore.
	/// </summary>
	Quaternion _rotation;
	Vector3 _pos;
	bool wobbling;

	// Use this for initialization
	void Start () {
		wobbling =true;
		_rotation = transform.localRotation;
		_pos = transform.localPosition;
	
	}
	
	// Update is called once per frame
	void Update () {
		if (wobbling) {
			// The pingPong RotateBy is asked for every frame while wobbling is true; iTween drops
			// the request while the same tween runs, and the side, slide and jump handlers stop it.
			iTween.RotateBy(gameObject, iTween.Hash("z", (shakeAmount), "easetype", "easeInOutSine", "looptype", "pingPong", "speed", speed));
		}

		if (Input.GetKeyDown(KeyCode.D)) {
			SideJumpright();
			// Runs after the new tweens are queued, so the tilt starts from the starting rotation.
			transform.localRotation = _rotation;
		}else if (Input.GetKeyDown(KeyCode.A)) {
			SideJumpleft();
			transform.localRotation = _rotation;
		}else if (Input.GetKeyDown(KeyCode.S)) {
			slidingCam();
		}else if (Input.GetKeyDown(KeyCode.W)) {
			jumpCam();
		}
	}

	void SideJumpright(){
		wobbling = false;
		iTween.Stop ();
		// Turns by minus _shakeAmount, then back by plus _shakeAmount after 0.1 s, for a net z
		// change of zero.
		iTween.RotateBy(gameObject, iTween.Hash("z", (_shakeAmount*-1), "easetype", "easeInExpo", "speed", _speed));
		iTween.RotateBy(gameObject, iTween.Hash("z", (_shakeAmount), "easetype", "easeInExpo", "delay", 0.1f, "speed", _speed));
		wobbling =true;
	}

	void SideJumpleft(){
		wobbling = false;
		iTween.Stop ();
		// Mirrors SideJumpright: plus first, then minus after the 0.1 s delay.
		iTween.RotateBy(gameObject, iTween.Hash("z", (_shakeAmount), "easetype", "easeInExpo", "speed", _speed));
		iTween.RotateBy(gameObject, iTween.Hash("z", (_shakeAmount*-1), "easetype", "easeInExpo", "delay", 0.1f, "speed", _speed));
		wobbling =true;

	}

	void slidingCam(){
		wobbling = false;
		iTween.Stop ();
		// Drops 3 units, then rises 3 after 1.2 s, for a net change of zero.
		iTween.MoveBy(gameObject, iTween.Hash("y", -3f, "easetype", "easeInSine", "looptype", "none", "time", 1f, "speed", 10f));
		iTween.MoveBy(gameObject, iTween.Hash("y", 3f, "easetype", "easeOutSine", "looptype", "none", "delay", 1.2f, "speed", 10f));
		transform.localPosition = _pos;
		wobbling = true;
	}
	void jumpCam(){
		wobbling = false;
		iTween.Stop ();
		// Rises 1 unit, then falls 1 after 1 s.
		iTween.MoveBy(gameObject, iTween.Hash("y", 1f, "easetype", "easeInSine", "looptype", "none", "time", 1f, "speed", 10f));
		iTween.MoveBy(gameObject, iTween.Hash("y", -1f, "easetype", "easeOutSine", "looptype", "none", "delay", 1f, "speed", 10f));
		transform.localPosition = _pos;
		wobbling = true;
	}

}
