/*
 * Loops a 0.5-second iTween rotation to z -90, ignoring the time scale.
 */
using UnityEngine;

public class LoadingIndicationITween : MonoBehaviour
{
	void Start ()
	{
		iTween.RotateTo (
			gameObject,
			iTween.Hash ("z", -90, "looptype", "loop", "easetype", "linear", "ignoretimescale", true, "time", 0.5f
			)
		);
	}
}
