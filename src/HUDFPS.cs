using UnityEngine;

public class HUDFPS : MonoBehaviour
{
	
	public float updateInterval = 0.5F;
	private float accum = 0;   // FPS accumulated over the interval
	private int frames = 0; // Frames drawn over the interval
	private float timeleft; // Left time for current interval

	public GUIText easyText;
	
	void Start()
	{
		
		timeleft = updateInterval;
		
	}
	
	void Update()
	{
		timeleft -= Time.deltaTime;
		// Sums instantaneous FPS scaled by timeScale, e.g. 60 at 1x adds 60 each frame.
		accum += Time.timeScale/Time.deltaTime;
		++frames;
		
		// Interval ended - update GUI text and start new interval
		if( timeleft <= 0.0 )
		{
			// Averages per-frame FPS over the interval, e.g. 30 frames summing 1800 gives 60.00
			// FPS.
			float fps = accum/frames;
			string format = System.String.Format("{0:F2} FPS",fps);
			easyText.text = format;
						
			timeleft = updateInterval;
			accum = 0.0F;
			frames = 0;
		}
	}
}
