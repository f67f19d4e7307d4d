/*
 * Picks a random clip on each enable according to the parent's name, and renames this object
 * Monkey on disable.
 */
using UnityEngine;

public class MonkeyMovement : MonoBehaviour {

	void OnEnable ()
	{
		if (gameObject.transform.parent.name == "MonkeyOnTree")
		{
			// x is 0 to 4, and both 0 and 4 play Action@V4, so that clip is twice as likely as V1
			// to V3.
			int x = Random.Range (0, 5);
			if (x == 1)
			{
				animation.Play("Action@V1");
			}
			else if (x == 2)
			{
				animation.Play("Action@V2");
			}
			else if (x == 3)
			{
				animation.Play("Action@V3");
			}
			else if (x == 4)
			{
				animation.Play("Action@V4");
			}
			else 
			{
				animation.Play("Action@V4");
			}
		
		}
		else
		{
			int x = Random.Range (0, 3);
			if (x == 1)
			{
				animation.Play("Jump@V1");
			}
			else if (x == 2)
			{
				animation.Play("Action@V5");
			}
			else 
			{
				animation.Play("Action@V5");
			}
		}
	}

	void OnDisable ()
	{
		gameObject.name = "Monkey";
	}
}
