/*
 * Orbits this camera around target using Horizontal and Vertical axis input and a btZoom distance
 * axis, placing it every LateUpdate. On the camera named "Main Camera Left", at most once every
 * four frames, ChangeAlpha hides renderers hit by a forward ray within distance and records them
 * in historyHits1. ReturnAlpha then shows again, and removes from the history, those the ray no
 * longer hits; it only restores what ChangeAlpha recorded. Other cameras sit four units along the
 * orbit's negative local x.
 */
using UnityEngine;
using UnityScript.Lang; // required for Array.

/** 
 * This class creates a mouseorbit around target. 
 */

[AddComponentMenu("Camera-Control/Mouse Orbit")]
public class MouseOrbit1 : MonoBehaviour
{
	public Transform target;

	public float distance = 65.0f;
	public float xSpeed = 250.0f;
	public float ySpeed = 120.0f;
	
	public int yMinLimit = -20;
	public int yMaxLimit = 80;

	public string TextureName = string.Empty;

	public RaycastHit[] hits; // used to identify objects under cursor
	/// <summary>
	/// Holds boxed RaycastHit values whose renderers ChangeAlpha disabled; entries are matched by
	/// transform name, so two objects with the same name count as one.
	/// </summary>
	public Array historyHits1 = new Array(); // used to cache objects under cursor. // 65

	public Material[] TxMatt;
	public Material[] OrigMat;
	public Transform clone;
	public float lastFrameCount;
	public float Zoom;
	public float updateInterval;

	public float  timeLeft;
	

public string cameraObjectName = string.Empty;



	private float x = 0.0f;
	private float y = 0.0f;

	public Vector3 cPosition;
	public Quaternion rotation;

	public virtual void Start()
	{		
		Vector3 angles = transform.eulerAngles;
		x = angles.y;
		y = angles.x;
		
		historyHits1.Clear ();
		lastFrameCount = 0;
		Zoom = 0;
		// Overrides any distance set in the inspector, so every orbit starts 65 units from target.
		distance = 65;
	
		// Make the rigid body not change rotation
		if (rigidbody)
		  rigidbody.freezeRotation = true;
		
		
		
		GameObject txTarget = null;
		txTarget = GameObject.Find ("/txObject");
		if (txTarget)
			TxMatt = txTarget.renderer.materials;

		
		  // With an interval of zero, timeLeft resets to zero each time, so LateUpdate's body runs
		  // every frame.
		  updateInterval = 0; // GUI
		  timeLeft = updateInterval * 0.001f; // GUI
	

	}
	
	
	public virtual void ChangeAlpha()
	{
	 hits = Physics.RaycastAll(transform.position, transform.forward, distance); 
		for(int j = 0 ; j < hits.Length ; j++) {
			RaycastHit hit = hits[j];
			RaycastHit hit1 = new RaycastHit();
			if (hit.collider.renderer) {
				bool recorded = true;
				bool found = false;
				int i = 0;
				while(found == false && recorded != false) {
					if(i >= historyHits1.length) {
 						recorded = false;
 						continue; }
					hit1 = (RaycastHit)historyHits1[i];
					if(hit1.transform.name == hit.transform.name) 
						found = true;
        			
					 i++;
				}
				if(found == false && hit.collider.renderer) {
 					historyHits1.Add(hit);
					hit.collider.renderer.enabled = false;
			  }
		   }
		}
	}//ChangeAlpha

	public virtual void ReturnAlpha()
	{
		RaycastHit hit;
		RaycastHit hit1;
		
		bool stillHit = false;
		RaycastHit[] hitscenter = null;

 		// cast ray to find current hits
	 	hitscenter = Physics.RaycastAll(transform.position, transform.forward, distance);
	
		for (int j = 0 ; j < historyHits1.length ; j++) {// Find the ones to reset
			hit1 = (RaycastHit)historyHits1[j];
			for(int i = 0; i < hitscenter.Length; i++) {
					hit = hitscenter[i];
					stillHit = false; 
					if(hit1.transform.name == hit.transform.name) {
						stillHit = true;
						break;
				}
			}
			// stillHit is reset to false before each comparison and set true only on a name
			// match, so an entry is restored when no current hit shares its name.
			if(!stillHit) {
				if	(hit1.collider.renderer) {	
        				hit1.collider.renderer.enabled = true;
						// Stepping j back keeps the entry that shifts into slot j from being
						// skipped.
						historyHits1.RemoveAt(j);
        				j--;  //adjust index
				  } //if
			}
		}//for

	
	}// end of ReturnAlpha
	public virtual void LateUpdate()
	{

		
	// start updateGUI for internal distance
	timeLeft -= Time.deltaTime;
	
	if( timeLeft <= 0.0 ) {
		
		timeLeft = updateInterval*0.001f;		
		if (target) {
			if(Time.frameCount >= lastFrameCount + 4) {	
			cameraObjectName = transform.name;			
				if(cameraObjectName == "Main Camera Left") {					
					ChangeAlpha();
							ReturnAlpha();
				}
					lastFrameCount = Time.frameCount;
				}
		
			// Each unit of axis input turns the view by speed times 0.02 degrees, 5 degrees per
			// frame with the default xSpeed of 250.
			x += Input.GetAxis("Horizontal") * xSpeed * 0.02f;
			y -= Input.GetAxis("Vertical") * ySpeed * 0.02f;
			
			y = ClampAngle(y, yMinLimit, yMaxLimit);
		
			Quaternion rotation = Quaternion.Euler(y, x, 0);
		
			cameraObjectName = transform.name;
			Vector3 position;	
			
			if(cameraObjectName== "Main Camera Left") {
				 position = (rotation * new Vector3(0.0f, 0.0f, -distance) + target.position);
			}
			else {
				 position = (rotation * new Vector3(-4.0f, 0.0f, -distance) + target.position);				
			}
			
			
			transform.rotation = rotation;
			transform.position = position;
			
			
			
				// The zoom axis adds 4000 per unit and 0.5 is taken off; at or below 500 the 0.5
				// is put back, so with no input a distance of 65 stays 65.
				if(distance >= 10) {
					distance += Input.GetAxis("btZoom") * 200000 *.02f; // return to joytst[1]- collision
					distance-= 0.5f;
				}
				if(distance <= 500)	// collison
					distance +=.5f;
			
			}// if (target)
			}// if time
		}// LateUpdate
	
	

	
	/// <summary>
	/// Wraps once by 360 and then clamps, e.g. -400 becomes -40 and is clamped to -20 with the
	/// default limits.
	/// </summary>
	public static float  ClampAngle(float angle, float min, float max)
	{
		
		if (angle < -360)
			angle += 360;
		if (angle > 360)
			angle -= 360;
		return Mathf.Clamp(angle, min, max);
	}

	/** 
	 * assigns target via a transform.
	 */
		public virtual void SetTarget(Transform t) {
		target = t;
	}
	

}
