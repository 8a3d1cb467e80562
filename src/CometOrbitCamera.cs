/*
 * Drives a camera that orbits target while target itself tracks the swarm of objects tagged
 * "Herbivour". Update moves target toward the mean of their positions, with one added to each
 * summed axis, and on the camera named "Main Camera Left" toggles GuiActive with space and updates
 * CommetCount. LateUpdate then places the camera from middle-mouse orbit angles, distance and a
 * sideways offset of two units. Both movements use Mathf.Lerp with a factor that grows with
 * Time.time and is clamped to 1, so each ends up snapping straight to its goal.
 */
using UnityEngine;
using System;

[AddComponentMenu("Camera-Control/Mouse Orbit")]
public class CometOrbitCamera : MonoBehaviour {
	
	public Transform target;
	public Transform objSun;

	public float distance = 10.0f;
	public int distance1;
	
	private object startTime;
	
	public string textTime;
	
	/// <summary>
	/// Holds the sum, not the mean, of the tagged positions; the division by cloneInc happens where
	/// the value is used.
	/// </summary>
	public Vector3 averageTargetPos= new Vector3(0.0f, 0.0f, 0.0f);
	/// <summary>
	/// Number of tagged objects found this frame; reset at the start of every Update.
	/// </summary>
	public int cloneInc;

	
	/// <summary>
	/// Start sets this to 40, giving timeLeft 0.04 seconds.
	/// </summary>
	public float updateInterval; // for GUI
	public float timeLeft; // what to do for minute resolution
	public float xSpeed = 250.0f;
	public float ySpeed = 120.0f;
	public int CurrentIndex;
	
	public int s_distance;
	
	public int yMinLimit = -20;
	public int yMaxLimit = 80;
	
	private float x = 0.0f;
	private float y = 0.0f;
	

	// this is for the bloomAndFlares script.
	public GameObject currentDetonator;                             // [Optional, for swapping out detonators via script]
    private int _currentExpIdx = 6;   //5-4                             // [Optional, for storing currently used detonator index]
 	private bool buttonClicked;
    public GameObject[] detonatorPrefabs; 
	
    public float explosionLife =10;                                    // [Required, for adjusting prefab life for current particle settings]
    public float timeScale = 1.0f;                                  // [Required, for adjusting prefab particle throw speed for time scale]
    public float detailLevel = 1.0f;                                // [Required, for adjusting prefab details/quality by perforamnce factor]
    private object _guiRect;
	
	public int maxMass;
	public string view = "3D view";
	public bool ourView = false;
	
	public GameObject Obj1;
	public GameObject Obj2;
	
	public float TrailTimeC=30;
	public Rigidbody projectile;
	public float minForce;
	public float maxForce;
	public float minMass;
	public float maxMass1;
	public Rigidbody clone;
	public int noInstantiate;
	public int CommetCount;
	/// <summary>
	/// The counter below is static, so every instance shares it, and each instance's Start resets
	/// it to zero.
	/// </summary>
	[NonSerialized]//editor scripts dont run on serialized
	public static int CommetRemoved; // changed from Private  17-Apr-2015
	
	public int hour;
	 public int minutes;
	 public int seconds;
	 public int fraction;
	 public Component Magnetic;

	public int guiTime;
	
	
	public bool GuiActive = true;
	
	
	
	
	/// <summary>
	/// Magnetic is looked up by type name only when target is assigned; otherwise it stays null.
	/// </summary>
	void Awake(){	
		if (target)
			Magnetic = target.gameObject.GetComponent("Magnetic");
		startTime =Time.time; // may need to correct this for Hours Vs Seconds start.
		
		// Caps rendering at 40 frames per second for the whole application, not just this camera.
		Application.targetFrameRate = 40;
	}
	
	// Use this for initialization
	void Start () {
		
		updateInterval =40; // for GUI
		timeLeft = updateInterval*0.001f; // for GUI
	
	
	
	
		Vector3 angles = transform.eulerAngles;
        x = angles.y;
        y = angles.x;
		// Make the rigid body not change rotation
		if (rigidbody)
  		rigidbody.freezeRotation = true;
		
		CommetCount = 0;
		CommetRemoved = 0;
		
	}//end of start
		
	// Update is called once per frame
	void  LateUpdate () {
	
		if(target) {
			
			// Orbit angles change only while the middle mouse button is held; a Mouse X of 1 turns
			// 5 degrees with xSpeed 250.
			if(Input.GetMouseButton(2)) {			
				x += Input.GetAxis("Mouse X") * xSpeed * 0.02f;
  				y -= Input.GetAxis("Mouse Y") * ySpeed * 0.02f;
        
   				y = ClampAngle(y, yMinLimit, yMaxLimit);
			}
			
			// Unlike MouseOrbit1, btZoom is added unscaled; with no input the two half-unit steps
			// cancel while distance lies between 10 and 500.
			if(distance >= 10) {
				distance += Input.GetAxis("btZoom") ; // return to joytst[1]- collision
				distance-= 0.5f;
		}
			if(distance <= 500)	// collison
				distance +=.5f;
			Quaternion rotation = Quaternion.Euler(y, x, 0);
			
			
			
		
			Vector3 position;
			// The left camera is offset two units along the orbit's local x and the other two
			// units the opposite way, giving the pair a four-unit separation.
			if(this.transform.name == "Main Camera Left") {
				 position = (rotation * new Vector3(2.0f, 0.0f, -distance) + target.position);
			}
			else {
				 position = (rotation * new Vector3(-2.0f, 0.0f, -distance) + target.position);				
			}
				
					//Get the starting position of the object.
					Vector3 pos = target.transform.position;
		
		
					 float _xpos = 0;
					// Get a smooth move from the current position to the position based on input from the axis
					// Normaly this will be a more subtle change from where we currently are
					_xpos =  Mathf.Lerp(pos.x,position.x, Time.time * 0.01F);
					// Using the _xpos variable update the transform's position on the xaxis
					Vector3 cameraPos = this.transform.position;
					cameraPos.x = _xpos;
					this.transform.position = cameraPos; // this value will vary between: 57-130 as I move the mouse left to right.

					 float _ypos = 0;
					// Get a smooth move from the current rotation to the rotation based on input from the axis
					// Normaly this will be a more subtle change from where we currently are
					_ypos = Mathf.Lerp(pos.y, position.y, Time.time * 0.01F);
					// Using the _ypos variable update the transform's position on the yaxis
					cameraPos = this.transform.position;
					cameraPos.y = _ypos; // this value will vary between: 3 (shows top of origin ball) - 17 bottom origin (cannot see it.)
					this.transform.position = cameraPos;
					
					 float _zpos = 0;
					// Get a smooth move from the current position to the position based on input from the axis
					// Normaly this will be a more subtle change from where we currently are
					_zpos = Mathf.Lerp(pos.z, position.z, Time.time * 0.01F);
					// Using the _zpos variable update the transform's position on the zaxis
					cameraPos = this.transform.position;
					cameraPos.z = _zpos; // this value will vary between: 3 (shows top of origin ball) - 17 bottom origin (cannot see it.) -95 to -142
					this.transform.position = cameraPos;

		
		
		}
					
	}//end void of late update
	
		//---------------------
	// You wont need this method but its useful if you want to restrict certain axis.
	
	
	
	public static float ClampAngle (float angle,float  min,float  max) {
	
		// Same wrap-then-clamp as in MouseOrbit1: 370 becomes 10 and stays 10 within -20..80.
		if (angle < -360)
			angle += 360;
		if (angle > 360)
			angle -= 360;
		return Mathf.Clamp (angle, min, max);
	}
	

	
	
	// Update is called once per frame
	void Update () {
		
		
		cloneInc = 0;
		averageTargetPos = new Vector3(0.0f, 0.0f, 0.0f);
		GameObject[] clones;
		clones = GameObject.FindGameObjectsWithTag("Herbivour");
		foreach (GameObject clone in clones) {
			averageTargetPos = averageTargetPos + clone.transform.position;
			cloneInc++;
		}
		Vector3 pos1;

		// Requires target to be assigned; this method does not check it.
		pos1 = target.transform.position;
		
		float _xpos = 0;
					// Get a smooth move from the current position to the position based on input from the axis
					// Normaly this will be a more subtle change from where we currently are
					_xpos =  Mathf.Lerp(pos1.x, cloneInc > 0 ? (averageTargetPos.x + 1)/cloneInc : pos1.x, Time.time * 2F);
					// Using the _xpos variable update the transform's position on the xaxis
					Vector3 targetPos = target.transform.position;
					targetPos.x = _xpos;
					target.transform.position = targetPos;
					
		float _ypos = 0;
					// Get a smooth move from the current rotation to the rotation based on input from the axis
					// Normaly this will be a more subtle change from where we currently are
					
					_ypos = Mathf.Lerp(pos1.y, cloneInc > 0 ? (averageTargetPos.y + 1)/cloneInc : pos1.y, Time.time* 2F);
					
					// Using the _ypos variable update the transform's position on the yaxis
					targetPos = target.transform.position;
					targetPos.y = _ypos; 
					target.transform.position = targetPos;
					
					float _zpos = 0;
					// Get a smooth move from the current position to the position based on input from the axis
					// Normaly this will be a more subtle change from where we currently are
					_zpos = Mathf.Lerp(pos1.z, cloneInc > 0 ? (averageTargetPos.z+1)/cloneInc : pos1.z, Time.time* 2F);
					// Using the _zpos variable update the transform's position on the zaxis
					targetPos = target.transform.position;
					targetPos.z = _zpos; 
					target.transform.position = targetPos;
				
		/* for GUI */
		if(this.transform.name == "Main Camera Left") {
			
			// GetKeyDown fires once per press, so holding space flips GuiActive only once.
			if(Input.GetKeyDown("space")) {
					GuiActive = !GuiActive;
				}
			
			
			// Tagged objects found this frame minus the shared removal tally.
			CommetCount = cloneInc - CommetRemoved;
		}
		
		
	}// end void Update
	
	
	
	void  Main () {}
}
