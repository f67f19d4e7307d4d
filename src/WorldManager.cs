/*
 * Activates every object in Paths when this component wakes.
 */
using UnityEngine;

public class WorldManager : MonoBehaviour {

	public GameObject[] Paths;
	public static WorldManager Instance;
	

	void Awake () {
		foreach(GameObject Obj in Paths)
		{
			Obj.SetActive(true);
		}
	}
}
