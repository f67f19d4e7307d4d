/*
 * Places one big obstacle each time the object is enabled and hides them all again when it is
 * disabled. OnEnable draws a random spawn point and a random obstacle, retrying until it finds an
 * inactive obstacle at a spawn whose use count is zero. It then moves and rotates that obstacle
 * onto the spawn and stops. OnDisable deactivates every obstacle and zeroes the per-spawn counts,
 * so the next enable starts fresh.
 */
using UnityEngine;
using System.Collections.Generic;

public class BigObstaclePlacing : MonoBehaviour
{
	public List<Transform> spawns;
	public List<GameObject> bigObstacles;
	private int randomSpawn;
	/// <summary>
	/// Holds a use count for each spawn index, so it has room for three spawns. OnDisable zeroes
	/// it.
	/// </summary>
	private int[] spawnPoint = new int[3];

	void OnEnable ()
	{
		for(int a = 0; a < spawns.Count; a++)
		{
			randomSpawn = Random.Range(0, spawns.Count);
			int randomObject = Random.Range(0, bigObstacles.Count);
			if(spawnPoint[randomSpawn] != 0)
			{
				// Undoes the loop's increment so a rejected draw does not count as an iteration.
				// The loop keeps drawing until one placement succeeds.
				a--;
			}
			else
			{
				if(!bigObstacles[randomObject].activeSelf)
				{
					bigObstacles[randomObject].transform.position = spawns[randomSpawn].position;
					bigObstacles[randomObject].transform.localRotation = spawns[randomSpawn].localRotation;
					bigObstacles[randomObject].SetActive(true);
					spawnPoint[randomSpawn]++;
					// Exactly one obstacle is placed per enable.
					break;
				}
				else
				{
					a--;
				}
			}
		}
	}

	void OnDisable ()
	{
		foreach(GameObject bigObstacle in bigObstacles)
		{
			bigObstacle.SetActive(false);
		}
		System.Array.Clear(spawnPoint, 0, spawnPoint.Length);
	}
}
