/*
 * When a Player-tagged collider enters this trigger, the parent object is pushed 3000 units ahead
 * along world z.
 */
using UnityEngine;

public class MoveLoseAgeles : MonoBehaviour {

	public Transform Swpan1;
	public GameObject LA;

	public GameObject[] EnvironmentPaths;
	public GameObject[] EnvironmentPathSpwans;
	
	void OnTriggerEnter (Collider other) {
		if (other.gameObject.tag == "Player")
		{
			Vector3 p = this.transform.parent.position;
			p.z += 3000;
			this.transform.parent.position = p;
		}
		
	}
}
