/*
 * Each time it is enabled, slides this object up 100 units over 0.4 seconds, then restores its
 * recorded position and deactivates it for the next use.
 */
using UnityEngine;

public class FeedbackEffects : MonoBehaviour {

    private Vector3 pos = Vector3.zero;
	void OnEnable () {
        pos = gameObject.transform.position;
        iTween.MoveBy(this.gameObject, iTween.Hash("y", 100f, "time", 0.4f, "easetype", "linear", "oncomplete", "WaitAndDisable", "oncompletetarget", this.gameObject));
    }

    private void WaitAndDisable()
    {
        this.gameObject.transform.position = pos;
        this.gameObject.SetActive(false);
    }

   
}
