/*
 * Waits for the player or a "GenratePath" collider to pass below the object, then activates one
 * randomly chosen path at its matching spawn transform. Awake publishes the component as the
 * static Instance. Start and OnEnable clear activateSpawn and start the polling coroutine. A path
 * is placed once per activation, because activateSpawn stays true until the next enable.
 */
using UnityEngine;
using System.Collections;

public class BlockManager : MonoBehaviour {

	public GameObject[] Paths;
	public Transform[] spawn;
	private bool activateSpawn;
	private int indax;
	RaycastHit hit;
	Ray ray;

	public bool enemy_died;

	public static BlockManager Instance;

	public LayerMask layerMask;

	void Awake () 
	{
		Instance = this;
	}

	// Use this for initialization
	void Start () 
	{
		activateSpawn = false;
		StartCoroutine("UpdatePath");
	}

	void OnEnable () 
	{
		activateSpawn = false;
		StartCoroutine("UpdatePath");
	}

	IEnumerator UpdatePath () 
	{
		while (true)
		{
			// Polls once per frame. The ray points straight down along -transform.up and is
			// limited to 15 units and layerMask.
			yield return 0;
			if(!activateSpawn)
			{
				ray = new Ray(transform.position, -transform.up);
				if (Physics.Raycast (ray, out hit,15, layerMask))
				{
					if(hit.collider.tag == "Player" || hit.collider.name == "GenratePath")
					{
						activateSpawn = true;
						PathPlacement();
					}
				}
			}
		}
	}

	void PathPlacement ()
	{
		// The int upper bound is exclusive and the lower bound is 1. With four paths, only indices
		// 1 to 3 can be picked, and index 0 never is.
		indax = Random.Range(1, Paths.Length);
		Placement (indax);
	}

	void Placement (int _indax) 
	{
		// The path is deactivated before it is moved and reactivated after, so its components run
		// OnDisable and OnEnable again at the new spot.
		Paths[_indax].SetActive (false); 
		Paths[_indax].transform.position = spawn[_indax].position;
		Paths[_indax].transform.rotation = spawn[_indax].rotation;
		Paths[_indax].SetActive (true);
	}
}
