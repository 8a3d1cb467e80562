/*
 * Sets this camera's viewport once a second from DepthPerception, which the view button in
 * MouseOrbit flips. In stereo the left eye camera takes the left half, and otherwise the full
 * screen. Any other camera takes the right half in stereo, or a zero-size rect otherwise.
 */
using UnityEngine;

public class StereoController : MonoBehaviour
{
	public float updateInterval;
	public float timeLeft;    // Left Time for current interval
	public bool DepthPerception = false;

	public string cameraName = string.Empty; // used to see what eye I'm rendering to

	// Use this for initialization
	void Start()
	{
		// 1000 times 0.001 gives a one-second poll.
		updateInterval = 1000;
		timeLeft = updateInterval*0.001f;
		DepthPerception = false;
	}

	void Update()
	{
		timeLeft -= Time.deltaTime;
		if( timeLeft <= 0 ) 
		{ 
			timeLeft = updateInterval*0.001f;   
			cameraName = transform.name;
			
			if (cameraName == "Main Camera Left") 		
			{
				if (DepthPerception == true) {
					camera.rect = new Rect(0,0,0.5f,1);
				} else {
					
					camera.rect = new Rect(0,0,1,1);
				}
				
			}else{
				
				if (DepthPerception == true) {
					camera.rect = new Rect(0.5f,0,0.5f,1);
				} else { 
					
					camera.rect = new Rect(0,0,0,0);
				}
			}
		}
		
		
	}
}
