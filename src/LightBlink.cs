/*
 * Animates the attached light each frame: on "BankLight" its intensity ramps up and then drops to
 * zero, and elsewhere the light toggles on and off.
 */
using UnityEngine;

public class LightBlink : MonoBehaviour {

	public double blinkTimer;
	public bool onoffMesh; 
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if(gameObject.name=="BankLight"){
			light.intensity = Mathf.Lerp(light.intensity , 3f,Time.deltaTime*1f);
			if(light.intensity>2f)
				light.intensity = 0f;
		}
		else{
			Blink();
		}
	}
	void Blink()
	{
		if (Time.time > blinkTimer) {
			// Toggles no more often than every 0.07 seconds.
			blinkTimer = Time.time + 0.07f;
			
			onoffMesh = !onoffMesh;
			light.enabled = onoffMesh;
		}
	}
}
