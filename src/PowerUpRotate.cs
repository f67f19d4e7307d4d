/*
 * On enable, starts two endless iTween loops: the powerup spins back and forth by 180 degrees and
 * its parent bobs down one unit.
 */
using UnityEngine;

public class PowerUpRotate : MonoBehaviour
{
	void OnEnable()
	{
		iTween.RotateBy (gameObject, iTween.Hash("y" ,  180.0f, "looptype", "pingPong", "speed", 20.0f, "islocal", true));
		iTween.MoveBy(gameObject.transform.parent.gameObject, iTween.Hash("y", -1f, "looptype" , "pingpong", "easeType" , "linear" , "time" ,1f , "islocal" , true));
	}
}
