using UnityEngine;
using System.Collections;

/// <summary>
/// Turns touches and the arrow keys into gestures and raises On_Gesture. A move of at
/// least minSwipeDistance pixels is a swipe along its dominant axis; a short touch is a SingleTap,
/// and a second tap within doubleTapInterval is a DubbleTap. Nothing is raised while
/// isInputsDisabled is set.
/// </summary>
public class TouchController : MonoBehaviour
{
	public enum GestureType
	{
		UpSwipe,
		DownSwipe,
		LeftSwipe,
		RightSwipe,
		DubbleTap,
		SingleTap
	}

	public delegate void GestureHandler (GestureType type);
	public static event GestureHandler On_Gesture;

	public static TouchController Instance;

	public bool isInputsDisabled;
	public float minSwipeDistance = 50f;
	public float maxTapDuration = 0.3f;
	public float doubleTapInterval = 0.3f;

	bool isTracking;
	bool hasSwiped;
	Vector2 startPosition;
	float startTime;
	float lastTapTime = -1f;

	void Awake ()
	{
		Instance = this;
	}

	void Update ()
	{
		// A gesture in progress is dropped when input is turned off, so it cannot finish later.
		if (isInputsDisabled) {
			isTracking = false;
			return;
		}

		if (Input.GetKeyDown (KeyCode.UpArrow)) {
			RaiseGesture (GestureType.UpSwipe);
		}
		if (Input.GetKeyDown (KeyCode.DownArrow)) {
			RaiseGesture (GestureType.DownSwipe);
		}
		if (Input.GetKeyDown (KeyCode.LeftArrow)) {
			RaiseGesture (GestureType.LeftSwipe);
		}
		if (Input.GetKeyDown (KeyCode.RightArrow)) {
			RaiseGesture (GestureType.RightSwipe);
		}

		if (Input.touchCount > 0) {
			// Only the first finger counts.
			Touch touch = Input.GetTouch (0);
			switch (touch.phase) {
			case TouchPhase.Began:
				BeginGesture (touch.position);
				break;
			case TouchPhase.Moved:
				// The swipe is raised as soon as the finger has gone far enough, once per touch.
				if (isTracking && !hasSwiped) {
					hasSwiped = CheckSwipe (touch.position);
				}
				break;
			case TouchPhase.Ended:
				EndGesture (touch.position);
				break;
			case TouchPhase.Canceled:
				isTracking = false;
				break;
			}
		}
	}

	void BeginGesture (Vector2 position)
	{
		isTracking = true;
		hasSwiped = false;
		startPosition = position;
		startTime = Time.realtimeSinceStartup;
	}

	void EndGesture (Vector2 position)
	{
		if (!isTracking) {
			return;
		}
		isTracking = false;
		if (hasSwiped || CheckSwipe (position)) {
			return;
		}
		// Timed on the real clock, so slow motion does not turn taps into long presses.
		float now = Time.realtimeSinceStartup;
		if (now - startTime > maxTapDuration) {
			return;
		}
		if (lastTapTime >= 0f && now - lastTapTime <= doubleTapInterval) {
			lastTapTime = -1f;
			RaiseGesture (GestureType.DubbleTap);
		} else {
			lastTapTime = now;
			RaiseGesture (GestureType.SingleTap);
		}
	}

	/// <summary>
	/// Raises the swipe for the move from startPosition, if it is long enough; returns whether it
	/// did. Screen y grows upwards, so a positive y move is an UpSwipe.
	/// </summary>
	bool CheckSwipe (Vector2 position)
	{
		Vector2 delta = position - startPosition;
		if (delta.magnitude < minSwipeDistance) {
			return false;
		}
		if (Mathf.Abs (delta.x) > Mathf.Abs (delta.y)) {
			RaiseGesture (delta.x > 0 ? GestureType.RightSwipe : GestureType.LeftSwipe);
		} else {
			RaiseGesture (delta.y > 0 ? GestureType.UpSwipe : GestureType.DownSwipe);
		}
		return true;
	}

	void RaiseGesture (GestureType type)
	{
		// A listener may turn input off while handling an earlier gesture of the same frame.
		if (isInputsDisabled) {
			return;
		}
		if (On_Gesture != null) {
			On_Gesture (type);
		}
	}
}
