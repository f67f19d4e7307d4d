using UnityEngine;

public class CalculateAngle : MonoBehaviour {

	public static  float GetAngle(Vector3 from, Vector3 to)
	{
		Vector3 helper = Vector3.zero;
		helper.x = to.x;
		helper.y = from.y;
		float rise = to.y - helper.y;
		float run = helper.x - from.x;
		// With to equal to from in x this divides by zero; Atan of an infinite value gives ±90
		// degrees.
		float slope = rise / run;
		
		// Atan returns −90 to 90 degrees, so points up-left and down-right give the same angle,
		// e.g. (0,0)→(1,1) is 45 and (0,0)→(−1,−1) is also 45.
		return RadToDegree (Mathf.Atan(slope));
	}

	public static float RadToDegree (float radians)
	{
		return radians * 180 / Mathf.PI;
	}
}
