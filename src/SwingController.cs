using UnityEngine;
using System.Collections;

/// <summary>
/// A rope the runner catches in swing mode. SwingStarted swings it forward about its local x axis
/// with the runner; RestPosition, when the runner lets go, swings it back to the rotation it had
/// when the scene started.
/// </summary>
public class SwingController : MonoBehaviour
{
	public float swingAngle = 60f;
	public float swingTime = 1f;
	public float returnTime = 1.5f;

	Vector3 restEulerAngles;

	void Awake ()
	{
		restEulerAngles = transform.localEulerAngles;
	}

	public void SwingStarted ()
	{
		iTween.Stop (gameObject);
		iTween.RotateTo (gameObject, iTween.Hash ("x", restEulerAngles.x + swingAngle, "time", swingTime, "easetype", "easeInOutSine", "islocal", true));
	}

	public void RestPosition ()
	{
		iTween.Stop (gameObject);
		iTween.RotateTo (gameObject, iTween.Hash ("x", restEulerAngles.x, "time", returnTime, "easetype", "easeOutSine", "islocal", true));
	}
}
