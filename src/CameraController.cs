/*
 * Gives other code one shared entry point to camera effects. Slide, death, shake, fall and landing
 * are shown by setting pivot animator triggers or toggling particle objects, and view changes are
 * passed by method name through SendMessage to the camera object.
 */
using UnityEngine;

public class CameraController : MonoBehaviour {
	public Animator pivotAnimator;
	public Animator camAnimator;
	/// <summary>
	/// Assigned in Start, not Awake, so callers that use it during their own Awake may find it
	/// unset.
	/// </summary>
	public static CameraController Instance;
	public GameObject SlideParticle;
	public GameObject JumpParticle;
	public SmoothFollow smoothFollow;
	public GameObject CameraObject;
	// Use this for initialization
	void Start () {
		Instance = this;
	}

	public void StartCameraSlide(){
		pivotAnimator.SetTrigger("SlideAnimaiton");
		SlideParticle.SetActive (true);
	}

	public void LeftMove(){
	}
	public void RightMove(){
	}
	public void RightAngle(){
	}

	public void LeftAngle(){
	}
	public void LandOnGround(){
		JumpParticle.SetActive (true);
	}

	public void StopCameraSlide(){
		// Ending the slide also puts the player back into the Running state.
		PlayerManager.Instance.playerControllerObjRef.currentState = CharacterMainClass.CharacterState.Running;
		SlideParticle.SetActive (false);
		pivotAnimator.SetTrigger("IdelAnimation");
	}

	public void PlayerDead () {
		SlideParticle.SetActive (false);
		pivotAnimator.SetTrigger ("DeadCam");
	}

	public void ShakeCamera () {
		pivotAnimator.SetTrigger ("ShakeController");
	}

	public void FrontDieAnmation () {
		pivotAnimator.SetTrigger ("FrontDieAnimation");
	}

	public void FallDownCameraAnim(){
		pivotAnimator.SetTrigger ("FallDown");
		// SendMessage calls a method with this name on CameraObject's components and by default
		// logs an error if none has it.
		CameraObject.SendMessage ("FPSView");
	}
		
	public void Idle(){
		CameraObject.SendMessage ("ThirdPerson");
	}
	public void StopSmoothFollow(){
		CameraObject.SendMessage ("DisableSF");
	}
	public void EnableSmoothFollow(){
		CameraObject.SendMessage ("EnableSmoothFollow");
	}
}
