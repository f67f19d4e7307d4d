/*
 * Runs the bank scene sequence. Enabling it sets shadow distance and the player's walk trigger,
 * and plays the camera and parent animations at double speed after a restart. Playing the door
 * animation fires the reaction, explosion and sound and starts the thief's path. Stopping it waits
 * 2.6 seconds, then moves the player out and starts the run.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class BankAnimationController : MonoBehaviour {
	public Animator DoorAnimator;
	public GameObject DoorExplosion;
	public hoMove bankThiefMove;
	public Animator ronnieParentAnim;
	/// <summary>
	/// Assigned in Awake, so it refers to the most recently awakened instance.
	/// </summary>
	public static BankAnimationController Instance;
	public Animator cameraAnimation;

	void Awake () {
		Instance = this;
	}

	public void OnEnable() {
		QualitySettings.shadowDistance = 50f;
		PlayerManager.Instance.playerControllerObjRef.animator.SetTrigger ("Walk");
		if (Singleton.Instance.isRestartButtonClicked) {
			cameraAnimation.speed = 2f;
			ronnieParentAnim.speed = 2f;
		} else {
			cameraAnimation.speed = 1f;
			ronnieParentAnim.speed = 1f;
		}
	}

	/// <summary>
	/// Undoes the doubled speed that OnEnable sets after a restart.
	/// </summary>
	public void MakeAnimationSpeedLess(){
		cameraAnimation.speed = 1f;
		ronnieParentAnim.speed = 1f;
	}

	public void OnDoorAnimationPlay() {
		PlayerManager.Instance.playerControllerObjRef.animator.SetTrigger ("Reaction");
		DoorExplosion.SetActive (true);
		SoundManeger.Instance.bulletSoundManager.PlaySound ("laBlastSound");
		DoorAnimator.enabled = true;
		QualitySettings.shadowDistance = 15f;
		if(bankThiefMove != null) {
			bankThiefMove.AssigneBankThiefPath ();
		}
	}
	public void GunEnable() {
		PlayerManager.Instance.playerControllerObjRef.PlayerMeshGun.gameObject.SetActive (true);
	}

	public void OnDoorAnimationStop(){
		DoorAnimator.enabled = false;
		// Started by name, so StopCoroutine with the same string can cancel it.
		StartCoroutine ("StartRun");
	}

	IEnumerator StartRun(){
		yield return new WaitForSeconds (2.6f);
		PlayerManager.Instance.playerControllerObjRef.GetComponent<hoMove> ().MoveOutOfBank ();
		PlayerManager.Instance.playerControllerObjRef.OnStartRun ();
	}

	public void StopCameraAnimation() {
		cameraAnimation.enabled = false;
	}
}
