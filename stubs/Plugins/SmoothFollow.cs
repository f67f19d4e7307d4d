// Stand-in for the standard-assets SmoothFollow camera script: keeps the camera behind and above its target, looking at it, and answers the camera messages.
using UnityEngine;

/// <summary>
/// LateUpdate places the camera `distance` behind the target (along the target's heading) and
/// `height` above it, turning and rising toward that spot with the damping rates (0 = at once),
/// and looks at the target. Messages: FPSView (close first-person values), ThirdPerson (the
/// values it started with), DisableSF (stop following), EnableSmoothFollow (follow again).
/// </summary>
public class SmoothFollow : MonoBehaviour
{
	public Transform target;
	public float distance = 10f;
	public float height = 5f;
	public float heightDamping = 2f;
	public float rotationDamping = 3f;
	public float fpsDistance = 0.3f;
	public float fpsHeight = 1.7f;
	public bool isFollowing = true;

	float thirdPersonDistance, thirdPersonHeight;

	void Awake()
	{
		thirdPersonDistance = distance;
		thirdPersonHeight = height;
	}

	void FPSView() { distance = fpsDistance; height = fpsHeight; }
	void ThirdPerson() { distance = thirdPersonDistance; height = thirdPersonHeight; }
	void DisableSF() { isFollowing = false; }
	void EnableSmoothFollow() { isFollowing = true; }

	void LateUpdate()
	{
		if (!isFollowing || target == null) return;
		float angle = Damp(transform.eulerAngles.y, target.eulerAngles.y, rotationDamping, true);
		float y = Damp(transform.position.y, target.position.y + height, heightDamping, false);
		Vector3 position = target.position - Quaternion.Euler(0f, angle, 0f) * Vector3.forward * distance;
		position.y = y;
		transform.position = position;
		Vector3 look = target.position - position;
		if (look.sqrMagnitude > 1e-8f) transform.rotation = Quaternion.LookRotation(look);
	}

	static float Damp(float current, float wanted, float damping, bool isAngle)
	{
		if (damping <= 0f) return wanted;
		float t = Mathf.Clamp01(damping * Time.deltaTime);
		float difference = wanted - current;
		if (isAngle)
		{
			difference %= 360f;
			if (difference > 180f) difference -= 360f;
			if (difference < -180f) difference += 360f;
		}
		return current + difference * t;
	}
}
