using UnityEngine;

public class PlaceMidPoint : MonoBehaviour {

	public int midPointNum;  //Player midPoint to be used for magnet coins and bonus collection.

	/// <summary>
	/// Runs on every enable, so reactivating this object sets the player's midpoint again.
	/// </summary>
	void OnEnable()
	{
		PlayerManager.Instance.ChangeMidPoint(midPointNum);
	}
}
