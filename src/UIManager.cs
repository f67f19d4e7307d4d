/*
 * Holds the power-shot meter and the four weapon buttons, reached through the static Instance.
 * Instance is set in Start, so it stays null until this component's Start has run.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIManager : MonoBehaviour {

	public static UIManager Instance;

	public Scrollbar powerShotScrollbar;

	public GameObject powerShotButton;
	public GameObject fireBazookaButton;
	public GameObject fireBallButton;
	public GameObject fireMagnumButton;
	
	void Start ()
	{
		Instance = this;
	}

	public void PowerShot (float powerShotValue, bool shouldZero)
	{
		if (shouldZero)
		{
			powerShotScrollbar.size = 0;
		}
		else
		{
			// Scrollbar.size is clamped to 0 to 1, so repeated additions stop at 1.
			powerShotScrollbar.size += powerShotValue;
		}

		// For example, 0.85 plus 0.1 gives 0.95, which shows only the power-shot button and hides
		// the three weapon buttons. Nothing here hides it again.
		if (powerShotScrollbar.size > 0.9f)
		{
			activeButton(false, false, false, true);
		}
	}

	public void activeButton(bool _activeBazooka, bool _activeFireBall, bool _activeMagnum, bool _powerShot)
	{
		powerShotButton.SetActive(_powerShot);
		fireBazookaButton.SetActive(_activeBazooka);
		fireBallButton.SetActive(_activeFireBall);
		fireMagnumButton.SetActive(_activeMagnum);
	}
}
