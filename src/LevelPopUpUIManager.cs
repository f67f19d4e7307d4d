using UnityEngine;

/// <summary>
/// This class basically just contais the level pop up button functions which comes during the start of the level
/// </summary>
public class LevelPopUpUIManager : MonoBehaviour {

   /// <summary>
   /// This applies for next estage condition , but for the time being its not used
   /// </summary>
    public void ContinueCheckpointButtonClicked()
    {

    }

    /// <summary>
    /// Restart button handler; does nothing
    /// </summary>
    public void RestartButtonClicked()
    {
      
    }

    /// <summary>
    /// This closes the level popup after the start of the laevl
    /// </summary>
    public void CloseButtonClicked()
    {
        // Hides only this popup.
        gameObject.SetActive(false);

    }
}
