/*
 * Places street NPCs 0.6 seconds after each enable. Under a parent named Los_Angeles_B_Mdl or
 * Los_Angeles_A_Mdl, female NPCs are activated on the matching seat list and flagged canSit. Then
 * the walkers in ObjList take a randomly chosen spawn list by index. All of them are activated and
 * get canwalk from their facing, which CharacterMovement reads every frame.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class CharacterScript : MonoBehaviour {

	public List<GameObject> ObjList = new List<GameObject>();
	public  List<GameObject> femaleObjList = new List<GameObject>();
	public  List<Transform> NPCspawns1 = new List<Transform>();
	public  List<Transform> NPCspawns2 = new List<Transform>();
	public  List<Transform> NPCsittingA = new List<Transform>();
	public  List<Transform> NPCsittingB = new List<Transform>();

	void OnEnable() {
		StartCoroutine("WaitForSomeTimeForPlaceMent");
	}
	
	IEnumerator WaitForSomeTimeForPlaceMent ()
	{
		yield return new WaitForSeconds(0.6f);
		MoveCharacters ();
	}

	void MoveCharacters () {
		
		// transform.parent must exist, and any other parent name places no seated NPCs.
		if (transform.parent.gameObject.name == "Los_Angeles_B_Mdl")
		{

			// femaleObjList is indexed by seat, so it needs at least as many entries as the seat
			// list.
			for (int i = 0; i<NPCsittingB.Count; i++)
			{
				femaleObjList[i].SetActive(true);
				femaleObjList[i].transform.position = NPCsittingB[i].position;
				femaleObjList[i].transform.rotation = NPCsittingB[i].rotation;
				femaleObjList[i].GetComponent<CharacterMovement>().canSit = true;
			}
			
		}
		else if (transform.parent.gameObject.name == "Los_Angeles_A_Mdl")
		{
		
			for (int i = 0; i<NPCsittingA.Count; i++)
			{
				femaleObjList[i].SetActive(true);
				femaleObjList[i].transform.position = NPCsittingA[i].position;
				femaleObjList[i].transform.rotation = NPCsittingA[i].rotation;
				femaleObjList[i].GetComponent<CharacterMovement>().canSit = true;
			}
			
		}


		// The int overload excludes 3, so x is 0, 1 or 2. Only 1 picks NPCspawns2, while 0 and 2
		// both pick NPCspawns1, two times in three.
		int x = Random.Range (0, 3);
		if (x == 1)
		{

			for (int i = 0; i<NPCspawns2.Count; i++)
			{
				ObjList[i].transform.position = NPCspawns2[i].position;
				ObjList[i].transform.rotation = NPCspawns2[i].rotation;
			}
			
		}

		else if (x == 2 )
		{

			for (int i = 0; i<NPCspawns1.Count; i++)
			{
				ObjList[i].transform.position = NPCspawns1[i].position;
				ObjList[i].transform.rotation = NPCspawns1[i].rotation;
			}
		}

		else
		{

			for (int i = 0; i<NPCspawns1.Count; i++)
			{
				ObjList[i].transform.position = NPCspawns1[i].position;
				ObjList[i].transform.rotation = NPCspawns1[i].rotation;
			}
		}

		// Every ObjList entry is activated, including any beyond the chosen spawn count, and those
		// keep their previous transform.
		foreach (GameObject totalobj in ObjList)
		{

			totalobj.SetActive(true);

			// Only NPCs facing straight along the street walk: a turn of 180 degrees about y has the
			// quaternion component y at 1 or -1, no turn has it at 0.
			if (totalobj.transform.localRotation.y == 1 || totalobj.transform.localRotation.y == -1 || totalobj.transform.localRotation.y == 0){
				totalobj.GetComponent<CharacterMovement>().canwalk = true;
			}
			else
			{
				totalobj.GetComponent<CharacterMovement>().canwalk = false;
			}	
		}
	}
}
