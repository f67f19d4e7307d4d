using UnityEngine;

public class CalculateAngle : MonoBehaviour {

	public static  float GetAngle(Vector3 form, Vector3 to)
	{
		Vector3 helper = Vector3.zero;
		helper.x = to.x;
		helper.y = form.y;
		float di = to.y - helper.y;
		float ot = helper.x - form.x;
		// With to equal to form in x this divides by zero; Atan of an infinite value gives ±90
		// degrees.
		float angle = di / ot;
		
		// Atan returns −90 to 90 degrees, so points up-left and down-right give the same angle,
		// e.g. (0,0)→(1,1) is 45 and (0,0)→(−1,−1) is also 45.
		return RadToDegree (Mathf.Atan(angle));
	}

	public static float RadToDegree (float radius)
	{
		return radius * 180 / Mathf.PI;
	}
}
