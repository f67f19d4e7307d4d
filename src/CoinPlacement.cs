using UnityEngine;

public class CoinPlacement : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// Calls CoinPlaceMent by name every 5 seconds, first after 5 seconds; renaming the method
		// stops the calls silently.
		InvokeRepeating("CoinPlaceMent",5f,5f);
	}
	
	public void CoinPlaceMent () {
		
	}
}
