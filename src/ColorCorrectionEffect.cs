/*
 * Each rendered frame, passes textureRamp to the material as "_RampTex" and blits the camera image
 * through that material.
 */
using UnityEngine;

[ExecuteInEditMode]
[AddComponentMenu("Image Effects/Color Adjustments/Color Correction (Ramp)")]
public class ColorCorrectionEffect : ImageEffectBase
{
	private void OnRenderImage(RenderTexture source, RenderTexture destination)
	{
		this.material.SetTexture("_RampTex", this.textureRamp);
		Graphics.Blit(source, destination, this.material);
	}

	public Texture textureRamp;
}
