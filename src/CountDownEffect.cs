/*
 * Each countdown number grows fourfold in 0.6 seconds of unscaled time, then hands off. It enables
 * the next number, or after the last one, it resumes time and restores the pause button and touch
 * input.
 */
using UnityEngine;
using UnityEngine.UI;

public class CountDownEffect : MonoBehaviour
{
    Vector3 initialScale;
    public int nextNo;
    public Button pauseButton;

    void OnEnable()
    {
        initialScale = gameObject.transform.localScale;

        iTween.ScaleBy(gameObject, iTween.Hash("x", 4f, "y", 4f, "easetype", "linear", "ignoretimescale", true, "time", 0.6f, "oncomplete", "DisableObj"));
    }

    void DisableObj()
    {
        if (nextNo < 4)
        {
            GameplayUIManager.Instance.CountdownNos[nextNo].SetActive(true);
        }
        else if (nextNo >= 4)
        {
            Time.timeScale = 1;
            pauseButton.interactable = true;
            TouchController.Instance.isInputsDisabled = false;
        }

        // Resetting the scale lets the same object grow from its original size when it is enabled
        // again.
        gameObject.transform.localScale = initialScale;
        gameObject.SetActive(false);
    }
}
