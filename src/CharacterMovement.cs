/*
 * Each frame drives one of two named characters: with canwalk set it plays a walk clip and moves
 * forward 1.5 units per second locally, otherwise it plays an idle clip.
 */
using UnityEngine;

public class CharacterMovement : MonoBehaviour {

	public bool canwalk = false;
	public bool canSit = false;
	void Update () {
		if (gameObject.name == "City@Person@V01")
		{
			if (canwalk)
			{
				animation.Play("Walk@V01");
				transform.Translate(Vector3.forward * 1.5f * Time.deltaTime, Space.Self);
			}
			else
			{
				animation.Play("Idle@V01");
			}
			
			
		} 
		if (gameObject.name == "Girl_Character")
		{
			// For the girl, canSit skips the standing clip when she is not walking, so whatever
			// clip is playing carries on.
			if (canwalk)
			{
				animation.Play("fWalk@V01");
				transform.Translate(Vector3.forward * 1.5f * Time.deltaTime, Space.Self);
			}
			else if (!canSit)
			{
				animation.Play("Standing@Ideal@V01");
			}
			
		}
	}
}
