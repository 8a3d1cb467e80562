/*
 * Saves a PNG screenshot each time the countdown runs out, named from the date, the 12-hour clock
 * time and a running shot number; the first shot comes after 1% of updateInterval.
 */
using UnityEngine;

[System.Serializable]
public class ScreenshotCapture : MonoBehaviour {
	public int ShotCount;
	public string actualTime = "";
	public string date = "";
	public string PicName = "";
	
	public float updateInterval;
	 
	public float timeLeft;

	public virtual void Start() {
		timeLeft = (updateInterval * 0.01f);
	}

	public virtual void Update() {
		timeLeft -= Time.deltaTime;

		if (timeLeft <= 0)
		{
		    timeLeft = updateInterval;
			ShotCount++;
		    actualTime = System.DateTime.Now.ToString("hhmmss");
		    date= System.DateTime.Now.ToString("MMddyyyy");
			PicName = date + actualTime + "_" + ShotCount;
			Application.CaptureScreenshot(PicName + ".png");
			
		}
		// A capture frame rate of 30 advances game time by 1/30 s per frame, so the countdown
		// measures frames rather than real time.
		Time.captureFramerate = 30;
	}
	
	public virtual void Main() {
	}
}
