/*
 * Drives a car camera in each late update. It lazily finds the car's camera targets by name, then
 * either orbits a cinematic target under mouse control or follows one of three fixed views chosen
 * by camno. The car type comes from a GUIController2 component on ConnectionGUI, and the target
 * paths are built from it. The orbit angles persist between frames.
 */
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
[AddComponentMenu("Camera-Control/Mouse Orbit")]
public class raltelinMouseOrbit : MonoBehaviour {
		public Transform targetCinamatic;
		public Transform targetInCar;
		public Transform targetOutCar;
		public Transform targetfrontCar;
		public string CarType = "";
		public float distance = 10.0f;
		public float xSpeed = 250.0f;
		public float ySpeed = 120.0f;
		public int yMinLimit = -20;
		public int yMaxLimit = 80;
		public GameObject Obj1 ;
		public RaycastHit hit  ;
		public float AvoidObject ;
	    public int layerMask ;
	
		/// <summary>
		/// Orbit yaw and pitch in degrees, kept across frames and seeded from the camera's starting
		/// rotation.
		/// </summary>
		private float x = 0.0f;
		private float y = 0.0f;
		
		private Vector3[] SavePos;
		private Quaternion[] SaveRot;
		public int camno ;
		
	
		public virtual void Start() {
		    Vector3 angles = transform.eulerAngles;
		    x = angles.y;
		    y = angles.x;
	    	if(rigidbody)
		      rigidbody.freezeRotation = true;
			  
			SavePos = new Vector3[3];
		    SaveRot = new Quaternion[3];
			
			camno = 0;
			
		}
	 
	public virtual void LateUpdate() {

			if(Obj1 == null)
				Obj1 = GameObject.Find("/ConnectionGUI");
			// The type is read only while CarType is empty, so once a non-empty type is found it
			// is kept.
			if(Obj1 != null && CarType == "")
				CarType = ((string)UnityRuntimeServices.GetProperty(Obj1.GetComponent("GUIController2"), "CarType"));
	
			// Each missing target is searched again every frame under the root object named
			// CarType followed by "(Clone)".
			if(targetOutCar == null)
				targetOutCar = transform.Find("/" + CarType + "(Clone)/" + "CamerTargetOutCar"); 
			
			if(targetInCar == null)
				targetInCar = transform.Find("/" + CarType + "(Clone)/" + "CamerTargetInCar");
	
			if(targetCinamatic == null)
				targetCinamatic = transform.Find("/" + CarType + "(Clone)/" + "CamerTargetCinimatic");
	
			if(targetfrontCar == null)
				targetfrontCar = transform.Find("/" + CarType + "(Clone)/" + "CamerTargetfrontCar");
	
			// The select button cycles the fixed view through 0, 1 and 2, then back to 0.
			if (Input.GetButtonDown("btCamSelect"))
				if(camno+1 <= 2)
				  camno++;
				else 
				  camno = 0;
	
	
		   if (targetCinamatic &&  Input.GetButton("CinamaCamera") ) {
			       // Mouse motion is scaled by speed × 0.02; with xSpeed 250, a Mouse X value of 1
			       // turns yaw by 5 degrees.
			       x += Input.GetAxis("Mouse X") * xSpeed * 0.02f;
			       y -= Input.GetAxis("Mouse Y") * ySpeed * 0.02f;
		
		     	 y = ClampAngle(y, yMinLimit, yMaxLimit);
		
			          Quaternion rotation = Quaternion.Euler(y, x, 0);
			         
		         	  transform.rotation = rotation;
			          Vector3 position = rotation * new Vector3(0.0f, 0.0f, -distance) + targetCinamatic.position;
			         
			         transform.position = position;
					 
					  if (Physics.Linecast(targetCinamatic.position, transform.position, out hit)){
					         AvoidObject=hit.distance;
					   	     // If something blocks the line to the target, the camera moves to 1.3
					   	     // units short of the hit, but not past the target; a hit at 5 puts it 3.7 from the target.
					   	     position = rotation * new Vector3(0.0f, 0.0f, -Mathf.Max(AvoidObject-1.3f, 0)) + targetCinamatic.position;
					         transform.position = position;
					   	 }
	 
		    }
		    else {
				// In the outside view, position is copied from the target while rotation eases
				// toward it by Time.deltaTime × 10, about a sixth of the gap per frame at 60 fps.
				if (camno == 0 && targetOutCar != null){
					SavePos[0] = targetOutCar.position; 
					SaveRot[0] = targetOutCar.rotation; 
		            transform.localPosition = SavePos[0];
					transform.localRotation = Quaternion.Lerp(transform.localRotation, SaveRot[0], Time.deltaTime * 10);
				}
				
				if (camno == 1 && targetInCar != null) {
					SavePos[1] = targetInCar.position; 
					SaveRot[1] = targetInCar.rotation; 
					transform.localPosition = SavePos[1];
					// The interior view eases faster, at 15 × deltaTime, which is a quarter of the
					// gap per frame at 60 fps.
					transform.localRotation = Quaternion.Lerp(transform.localRotation, SaveRot[1], Time.deltaTime * 15);
				}
				
				if (camno == 2 && targetfrontCar != null) {
					SavePos[2] = targetfrontCar.position;
					SaveRot[2] = targetfrontCar.rotation;
					transform.localPosition = SavePos[2];
					transform.localRotation = SaveRot[2];
				}
				
              
	   		}
	}
	
	/// <summary>
	/// Wraps an angle by one turn when it is beyond ±360, then clamps it. With limits of -20 and
	/// 80, 400 becomes 40 and -370 becomes -10.
	/// </summary>
	public static float ClampAngle (float angle, float min, float max) {
	   	if (angle < -360)
		    	angle += 360;
	    	if (angle > 360)
		    	angle -= 360;
	    	return Mathf.Clamp (angle, min, max);
	}
	
	public new virtual void Main() {
	}
}
