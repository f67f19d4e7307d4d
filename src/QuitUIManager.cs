/*
 * Three public button handlers with empty bodies; invoking them does nothing.
 */
using UnityEngine;


public class QuitUIManager :  MonoBehaviour {
	
	public void SaveCheckpointButtonClicked () {
	}
	
	public void YesButtonClicked () {
	}
	
	public void CloseButtonClicked () {
	}
	
}
