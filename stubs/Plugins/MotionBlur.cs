// Stand-in for the standard-assets MotionBlur image effect: a renderer stand-in that blits each frame through its material.
using UnityEngine;

public class MotionBlur : ImageEffectBase
{
	/// How much of the previous frames stays (0 to 0.92).
	public float blurAmount = 0.8f;

	void OnRenderImage(RenderTexture source, RenderTexture destination)
	{
		material.SetFloat("_AccumOrig", 1.0f - Mathf.Clamp(blurAmount, 0.0f, 0.92f));
		Graphics.Blit(source, destination, material);
	}
}
