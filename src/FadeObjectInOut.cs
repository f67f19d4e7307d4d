/*
 * Fades every Renderer on this object and its children in or out by changing the alpha of each
 * material's _Color over time. FadeIn and FadeOut stop any running fade and start FadeSequence
 * again. They pass the fade time as a positive value to fade in or a negative value to fade out.
 * The original colours are cached on the first fade, and each renderer's alpha is capped at its
 * cached value from then on.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class FadeObjectInOut : MonoBehaviour {

    public float fadeTime = 0.5f;
    public float fadeDelay;

	public bool fadeInOnStart;
	public bool fadeOutOnStart;
	
	/// <summary>
	/// Set only by the start-up fade-in, so that first fade starts from alpha 0 instead of the
	/// current highest alpha. It is cleared once used.
	/// </summary>
	bool logInitialFadeSequence;
	
	Color[] colors;

	IEnumerator Start()
	{
        yield return new WaitForSeconds(fadeDelay);
		if (fadeInOnStart)
        {
			logInitialFadeSequence = true;
			FadeIn();
		}
		if (fadeOutOnStart) {
			
			// If both flags are set, this call stops the fade-in that was just started, so only
			// the fade-out runs.
			FadeOut(fadeTime);
		}
	}

	float MaxAlpha ()
	{
		float alphaValue = 0;
		
		Renderer[] rendererObjects = GetComponentsInChildren<Renderer>();
		
		foreach (Renderer item in rendererObjects) {
			alphaValue = Mathf.Max(alphaValue,item.material.color.a);
		}
		return alphaValue;
	}
	
	
	IEnumerator FadeSequence ( float fadingOutTime  )
	{
		
		bool fadingOut = fadingOutTime < 0;
		// The sign of the argument sets the direction and its size sets the speed. With 0.5 the
		// alpha rises 2 per second; with -0.5 it falls 2 per second. A full fade from 1 therefore
		// takes about half a second.
		float fadingOutSpeed = 1/fadingOutTime;
		
		Renderer[] rendererObjects = GetComponentsInChildren<Renderer>();
		
		if (colors == null) {
			colors = new Color[ rendererObjects.Length ];
			for (int i=0; i<rendererObjects.Length; i++) {
				colors[i] = rendererObjects[i].material.color;
			}
		}
		
		for (int i=0; i<rendererObjects.Length; i++) {
			rendererObjects[i].enabled = true;
		}
		
		float alphaValue = MaxAlpha();
		if (logInitialFadeSequence && fadingOut == false) {
			alphaValue = 0;
			logInitialFadeSequence = false;
		}
		while ((alphaValue >= 0 && fadingOut) || (alphaValue <= 1 && fadingOut == false) ) {

			alphaValue += Time.deltaTime * fadingOutSpeed;
			
			for (int i=0; i<rendererObjects.Length; i++) {
				Color newColor = (colors!=null) ? colors[i] : rendererObjects[i].material.color;
				// Alpha never goes above the cached original, so a material that started at 0.6
				// stays at 0.6 while alphaValue climbs to 1.
				newColor.a = Mathf.Min ( newColor.a, alphaValue );
				newColor.a = Mathf.Clamp ( newColor.a, 0, 1 );
				rendererObjects[i].material.SetColor("_Color",newColor);
			}
			
			yield return null;
			
		}
		
		if (fadingOut) {
			for (int i=0; i<rendererObjects.Length; i++) {
				rendererObjects[i].enabled = false;
			}
		}
		
	}

	public void FadeIn ()
	{
		FadeIn ( fadeTime );
	}

	public void FadeOut ()
	{
		FadeOut ( fadeTime );
	}

	void FadeIn ( float newFadeTime )
	{
		StopAllCoroutines();
		StartCoroutine("FadeSequence",newFadeTime);
	}

	void FadeOut ( float newFadeTime )
	{
		StopAllCoroutines();
		StartCoroutine("FadeSequence",-newFadeTime);
	}

	void Update () 
	{
		if (Input.GetKeyDown(KeyCode.A)) {
			FadeIn();
		}
		if (Input.GetKeyDown(KeyCode.S)) {
			FadeOut();
		}

	}
}
