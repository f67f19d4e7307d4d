/*
 * Each time this component is enabled, a coroutine refills the image, then shrinks its fill every
 * frame.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class BehindButtonTimer : MonoBehaviour
{

    public Image powerUpTimer;
    public float currentDuration;
    public float decreaseFillamount;
    void OnEnable()
    {
        powerUpTimer.fillAmount = 1;

        StartCoroutine(ReducePowerUpTimer());
    }

    IEnumerator ReducePowerUpTimer()
    {
        while (true)
        {
            // The fill drops by a fixed amount each frame, not by elapsed time. For example, 0.5
            // divided by 5 removes 0.1 per frame.
            powerUpTimer.fillAmount -= decreaseFillamount / currentDuration;
            yield return 0;
        }

    }
}
