/*
 * Shows the average frame rate in the GUIText on the same object, refreshed every updateInterval
 * seconds. Without a GUIText the component disables itself in Start.
 */
using UnityEngine;
using System;

[AddComponentMenu("Black Fox/Utils/Frames Per Second")]

[Serializable]
public class FramesPerSecond : MonoBehaviour {
	public float updateInterval;
	
	float accum;
	int frames;
	float timeleft;
	
	public FramesPerSecond() {
		updateInterval = 0.5f;
	}

	public virtual void Start() {     
		if( !guiText ) {
			print("FramesPerSecond needs a GUIText component!");
			enabled = false;
			return;
		}
			
		timeleft = updateInterval;
	}

	public virtual void Update() {
		timeleft -= Time.deltaTime;
			
		// Sums per-frame rates so their mean can be shown. For example, 30 frames of 0.0167 s at
		// timeScale 1 display about 60.00 FPS.
		accum += Time.timeScale/Time.deltaTime;
		++frames;
		
		if( timeleft <= 0.0 )
		{
			guiText.text = string.Format("{0:F2} FPS", accum/frames);
				
			timeleft = updateInterval;
			accum = 0.0f;
			frames = 0;
		}
	}
}
