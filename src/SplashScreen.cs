/*
 * Shows control instructions and a five-second countdown, then loads the SolarSystemSim scene.
 * OnGUI derives the countdown from the time since Awake and starts a WaitAndLoad coroutine on each
 * GUI pass. The earliest coroutine loads the scene about five seconds in.
 */
using UnityEngine;
using System.Collections;

public class SplashScreen : MonoBehaviour {
	
	
	private bool toggleBool = false;
	Rect _guiRect;
	public int guiTime;
	public int Timeleft;
	public int seconds;
	public int startTime;
	public GUISkin GUISKIN;
	void OnGUI()
	{
		GUI.skin = GUISKIN;
		guiTime = (int)(Time.time-startTime);
		seconds  = (guiTime)%60;
		
		// For example, 3.7 s after Awake gives guiTime 3 and Timeleft 2; the countdown stops at 0.
		Timeleft = 5 - seconds;
		if (Timeleft <0)
			Timeleft=0;
		
		
		_guiRect = new Rect (7, 7,400,200);
		GUILayout.BeginArea(_guiRect);
		GUILayout.BeginVertical();
		GUILayout.Label("Instructions:\nRight click and hold  ­- To Spawn Particles \nLeft Click any thing- To get more infomatoin \nClick and hold the scroll button ­-  to rotate around object \nTap L - Toggle Spot Light");
		
		GUILayout.EndVertical(); 
		GUILayout.EndArea();
		
		_guiRect = new Rect (Screen.width-200, Screen.height-Screen.height+7,330,200);
		GUILayout.BeginArea(_guiRect);
		GUILayout.BeginVertical();
		GUILayout.Label("        Starts in... " + Timeleft);
		
		GUILayout.EndVertical(); 
		GUILayout.EndArea();
		
		StartCoroutine(WaitAndLoad());
	}
	
	public IEnumerator WaitAndLoad()
	{
		yield return new WaitForSeconds(5);

		Application.LoadLevel("SolarSystemSim");
		
	}
	void Awake() 
	{
		
		startTime = (int)Time.time;
		Application.targetFrameRate = 40;
	}
}
