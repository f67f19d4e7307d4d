// Stand-in for the hoMove path-walker script: moves its character along a path's waypoints and hands back to CharacterMainClass.ResetCurve at the end.
using UnityEngine;

/// <summary>
/// A path is a container transform whose children, in order, are the waypoints. The walker goes
/// from where the character stands to each waypoint in turn at the character's speedMove (or
/// `speed` when there is no CharacterMainClass on this object), facing the way it goes, and takes
/// over the position each frame while it walks. At the last waypoint it calls
/// ResetCurve(lastWaypoint, endLane) on the character (two arguments, so not by SendMessage).
/// Unset containers are looked up by name: PathContainerLeft, PathContainerRight,
/// BankPathContainer, BankThiefPathContainer.
/// </summary>
public class hoMove : MonoBehaviour
{
	public Transform pathContainerLeft;
	public Transform pathContainerRight;
	public Transform bankPathContainer;
	public Transform bankThiefPathContainer;
	public float speed = 55f;
	public int endLane = 0;

	// the path being walked (null when idle) and the index of the next waypoint
	public Transform currentPath;
	public int currentPoint;

	Vector3 pathPosition;

	public bool isMoving { get { return currentPath != null; } }

	public void AssigenPathContainerLeft() { StartPath(pathContainerLeft, "PathContainerLeft"); }
	public void AssigenPathContainerRight() { StartPath(pathContainerRight, "PathContainerRight"); }
	public void MoveOutOfBank() { StartPath(bankPathContainer, "BankPathContainer"); }
	public void AssigneBankThiefPath() { StartPath(bankThiefPathContainer, "BankThiefPathContainer"); }

	void StartPath(Transform container, string name)
	{
		if (container == null)
		{
			GameObject found = GameObject.Find(name);
			if (found != null) container = found.transform;
		}
		if (container == null || container.childCount == 0)
		{
			Debug.LogWarning("hoMove: no path " + name);
			return;
		}
		currentPath = container;
		currentPoint = 0;
		pathPosition = transform.position;
	}

	float Speed
	{
		get
		{
			CharacterMainClass character = GetComponent<CharacterMainClass>();
			return character != null ? character.speedMove : speed;
		}
	}

	void Update()
	{
		if (currentPath == null) return;
		Vector3 before = pathPosition;
		float step = Speed * Time.deltaTime;
		while (step > 0f && currentPoint < currentPath.childCount)
		{
			Vector3 waypoint = currentPath.GetChild(currentPoint).position;
			Vector3 toWaypoint = waypoint - pathPosition;
			float distance = toWaypoint.magnitude;
			if (distance > step)
			{
				pathPosition += toWaypoint * (step / distance);
				step = 0f;
			}
			else
			{
				pathPosition = waypoint;
				step -= distance;
				currentPoint++;
			}
		}
		transform.position = pathPosition;
		Vector3 heading = pathPosition - before;
		heading.y = 0f;
		if (heading.sqrMagnitude > 1e-8f) transform.rotation = Quaternion.LookRotation(heading);
		if (currentPoint >= currentPath.childCount) Arrive();
	}

	void Arrive()
	{
		Transform last = currentPath.GetChild(currentPath.childCount - 1);
		currentPath = null;
		CharacterMainClass character = GetComponent<CharacterMainClass>();
		if (character != null) character.ResetCurve(last, endLane);
	}
}
