/*
 * Drives a camera that orbits a selected body, spawns physics particles where the player points,
 * and draws the simulation's control panel. LateUpdate places the camera around target using the
 * accumulated x and y angles and the distance. Update picks targets through selectTarget, calls
 * SpawnObject for dust or comets, and recounts live particles. OnGUI runs only on the camera named
 * "Main Camera Left" and shares fields with the spawner and the sun, so slider changes take effect
 * on the next spawn or frame. Start must run before OnGUI, because it records the sun's starting
 * mass and scale that the sliders multiply.
 */
using UnityEngine;

[AddComponentMenu("Camera-Control/Mouse Orbit")]
public class MouseOrbit : MonoBehaviour {
	
	public Transform target;
	public float distance = 10.0f;
	
	public Transform objSun;
	
	public float xSpeed = 250.0f;
	public float ySpeed = 120.0f;

	public int yMinLimit = -20;
	public int yMaxLimit = 80;
	
	Vector3 randomDirectionNew;
	int randomDirection;
	
	/// <summary>
	/// Orbit yaw (x) and pitch (y) in degrees. Start seeds them from the camera's starting
	/// rotation, and middle-button drags change them.
	/// </summary>
	float x = 0.0f;
	float y = 0.0f;
	
	public GameObject currentDetonator;

	private int _currentExpIdx = 6;
	private bool buttonClicked = false;
	private GameObject[] detonatorPrefabs; // array of explotion types.
	public float timeScale = 1.0f;
	/// <summary>
	/// Upper bound on live particles: SpawnObject refuses to spawn once CommetCount reaches it.
	/// </summary>
	public int maxParticles;
	private float startTime;
	private string textTime;
	private int hour;
	private int minutes;
	private int seconds;
	private int fraction;
	private int guiTime;
	Rect _guiRect;
	public string view = "3D view";
	public bool ourView = false;
    public GameObject Obj1;
	public GameObject Obj2;
    public Transform CommetParent;
	
	/// <summary>
	/// Spawn throttle. SpawnObject counts timeLeft down by frame time and refills it from
	/// updateInterval after each spawn that passes the check.
	/// </summary>
	public float updateInterval;
	public float timeLeft;
	public float TrailTimeC = 30;
	
	int i=0;
    int s_distance;

    public Rigidbody Projectile;
	public Rigidbody Dust;
	public Rigidbody Commet;
	public Rigidbody Planet;
	public Rigidbody Sun;
	public Transform Root;
	
	public float minForce ;
	public float maxForce;
	public float minMass ;
	public float maxMass ;
	
	public Rigidbody clone;
	public int cloneInc = 0;
	public int CommetCount = 0;
	/// <summary>
	/// Static so that code outside this class can count destroyed particles. Start resets it to
	/// zero when a scene loads.
	/// </summary>
	public static int CommetRemoved = 0;
	//actual planet mass units    
    public int PlanetMass;
	
	public Material SkyboxMat;
	//Force
	public float tmaxForce = 1.1f;
	public float halostart;
	public float tminForce = 0.9f;
	public float tSunMass = 1;
	public float BEGINSunMass = 1;
	public float tSunSize = 1;
	public Vector3 BEGINSunSize;
	
	public Component Magnetic;
	//The Maagnetic Scipt for the Sun
	
	public GUISkin GUISKIN;
	public Ray ray ;
	// Use this for initialization
	void Awake() 
	{
		// Reference point for the life time clock shown in OnGUI.
		startTime = Time.time;
		Application.targetFrameRate = 40;
	}

	/// <summary>
	/// Callback named in the page script run by Main. It expects text of the form "id|name|token",
	/// so "42|guest|abc" gives userId 42. Fewer than three fields, or a non-numeric id, make it
	/// throw.
	/// </summary>
	public void OnKongregateAPILoaded(object userInfoString)
	{
		isKongregate = true;
		string[] resultArray = ((string)userInfoString).Split("|"[0]);
		this.userId = int.Parse(resultArray[0]);
		this.username = resultArray[1];
		this.gameAuthToken = resultArray[2];
	}	
	
	void Start () 
	{
		updateInterval = 40;
		// 40 * 0.001 gives a first spawn delay of 0.04 s of summed frame time.
		timeLeft = updateInterval*0.001f;
		PlanetMass = 100000;
		Vector3 angles = transform.eulerAngles;
		x = angles.y;
		y = angles.x;
		
		if (rigidbody)
			rigidbody.freezeRotation = true;
		CommetCount =0;
		CommetRemoved =0;
		SkyboxMat = RenderSettings.skybox;
		
		// Starting sun mass and scale. The sun sliders multiply these, so repeated changes never
		// compound.
		BEGINSunMass = objSun.gameObject.rigidbody.mass;
		BEGINSunSize = objSun.transform.localScale;
		
		halostart = RenderSettings.haloStrength;
		
		// GetFloat returns 0 for a missing key, and the time scale slider never goes below 0.1, so
		// a nonzero value means settings were saved for this level.
		if (PlayerPrefs.GetFloat(Application.loadedLevelName + "Time.timeScale") != 0 )
		{
			tmaxForce = PlayerPrefs.GetFloat(Application.loadedLevelName + "tmaxForce");
			tminForce = PlayerPrefs.GetFloat(Application.loadedLevelName + "tminForce");
			maxMass = PlayerPrefs.GetFloat(Application.loadedLevelName + "maxMass");
			minMass = PlayerPrefs.GetFloat(Application.loadedLevelName + "minMass");
			audio.volume =PlayerPrefs.GetFloat(Application.loadedLevelName + "audio.volume");
			tSunMass = PlayerPrefs.GetFloat(Application.loadedLevelName + "tSunMass");
			Time.timeScale = PlayerPrefs.GetFloat(Application.loadedLevelName + "Time.timeScale");
			
			tSunSize = PlayerPrefs.GetFloat(Application.loadedLevelName + "tSunSize");
			
			// The physics step follows the loaded time scale, so 0.5 gives 0.045 s.
			Time.fixedDeltaTime= 0.09f*Time.timeScale;
			objSun.rigidbody.mass = tSunMass * BEGINSunMass;
			objSun.transform.localScale = tSunSize *BEGINSunSize;
			//Force
			minForce =  tminForce * 10000000000;
			maxForce =  tmaxForce*10000000000;
			
			
		}
		
	}
	
	public bool isKongregate = false;
	public int userId = 0;
	public string username = "Guest";
	public string gameAuthToken = string.Empty;
	bool GuiActive = true;
	private bool toggleBool = false;

	void OnGUI()
	{
		
		GUI.skin = GUISKIN;
		// Both eye cameras carry this script, and only the left one draws the panel, so it appears
		// once. Space in Update flips GuiActive.
		if (transform.name == "Main Camera Left" && GuiActive == true)
		{
			_guiRect = new Rect (Screen.width-300, Screen.height-Screen.height+7,300,120);
			GUILayout.BeginArea(_guiRect);
			GUILayout.BeginVertical();
			
			// The clock advances only while a target exists. For example, 3725 s shows as
			// 01:02:05.
			if(target != null)
				guiTime = Mathf.RoundToInt(Time.time - startTime);
			hour = (guiTime / 3600) % 21600;
			minutes = (guiTime / 60) % 60;
			seconds = (guiTime) % 60;
			fraction = (guiTime * 100) % 100;
			
			// Magnetic is fetched from the current target on a pass where it is missing, and no
			// readout is drawn until then. Once found it is kept, even after the target changes.
			if(Magnetic != null)
			{
				if (target.name == "Sun") {
					GUILayout.Label("Type : "+"Sun"+ "\nMass(Gt) : "+target.rigidbody.mass +
					                "\nSpawned Particles: "+ cloneInc+
					                "\nDestroyed Particles: "+ CommetRemoved + 
					                "\nRemaining Particles: "+ CommetCount +"/"+ maxParticles +
					                "\nSolar System's life time: "+  string.Format("{0:00}:{1:00}:{2:00}", hour, minutes, seconds) + "");
				} else {
					// Velocity magnitude is shown times 100 as km/s, and mass times 1e-10 as
					// teragrams, so mass 150000 shows 1.5E-05.
					GUILayout.Label("Type: "+"Particle"+ "Name: "+ target.name + "\nSpeed : " + 100*target.rigidbody.velocity.magnitude + " km/s" +
					                "\nParticle Mass(teragram) : " +target.rigidbody.mass*0.0000000001f +
					                "\nSpawned Particles: "+ cloneInc +
					                "\nDestroyed Particles: "+ CommetRemoved +
					                "\nRemaining Particles: "+ CommetCount +"/"+ maxParticles +
					                "\nSolar System's life time: "+  string.Format("{0:00}:{1:00}:{2:00}", hour, minutes, seconds) + "");
				}
				
			}else{
				Magnetic = target.gameObject.GetComponent("Magnetic");
			}
			
			GUILayout.EndVertical(); 
			GUILayout.EndArea();
			
			
			//Draw the Help Menu
			_guiRect = new Rect (Screen.width-330, Screen.height-125,330,200);
			GUILayout.BeginArea(_guiRect);
			GUILayout.BeginVertical();
			GUILayout.Label("Right click and hold  ­- To Spawn Particles \nLeft Click any thing- To get more infomatoin \nClick and hold the scroll button ­-  to rotate around object \nTap L - Toggle Spot Light");
			
			GUILayout.EndVertical(); 
			GUILayout.EndArea();
			
			_guiRect = new Rect (7, 7,250,200);
			GUILayout.BeginArea(_guiRect);
			GUILayout.BeginVertical();
			GUILayout.Label("ValtaLin presents... SolaSim (07/10/2012)\nProgenises(Sound track) was produced by the ValtaLin Sound Studio.");
			
			GUILayout.EndVertical(); 
			GUILayout.EndArea();
			
			
			_guiRect = new Rect (7, Screen.height-525,330,525);
			GUILayout.BeginArea(_guiRect);
			GUILayout.BeginVertical();
			
			GUILayout.Label("Time Scale: " +Time.timeScale );
			// The slider limits the time scale to 0.1-2. fixedDeltaTime is rescaled only in Start.
			Time.timeScale = GUILayout.HorizontalSlider(Time.timeScale, 0.1f, 2.0f);
			
			GUILayout.Label("Music Volume: " + audio.volume );
			audio.volume = GUILayout.HorizontalSlider( audio.volume, 0,1);
			
			// scale is 200adu = 1 white hole at scale value 1
			GUILayout.Label("Sun weight: " + tSunMass);
			tSunMass = GUILayout.HorizontalSlider(tSunMass, 0.1f, 2.0f);
			// Applied on every GUI pass, relative to the starting mass captured in Start.
			objSun.rigidbody.mass = tSunMass * BEGINSunMass;
			
			GUILayout.Label("Sun size: " + tSunSize);
			tSunSize = GUILayout.HorizontalSlider(tSunSize, 0.1f, 2.0f);
			objSun.transform.localScale = tSunSize *BEGINSunSize;
			
			
			GUILayout.Label("Max particle spawn weight: "+maxMass );
			maxMass = GUILayout.HorizontalSlider(maxMass, 0.001f, 1);
			
			
			GUILayout.Label("Min particle  spawn weight: "+minMass );
			minMass = GUILayout.HorizontalSlider(minMass, 0.001f, 1);
			
			GUILayout.Label("Max particle spawn force: "+tmaxForce );
			tmaxForce = GUILayout.HorizontalSlider(tmaxForce, 0.5f, 2);
			
			GUILayout.Label("Min particle spawn force: "+tminForce );
			tminForce = GUILayout.HorizontalSlider(tminForce, 0.5f, 2);
			
			// Recomputed on every pass, so the next spawn uses the current slider values.
			minForce =  tminForce * 10000000000;
			maxForce =  tmaxForce*10000000000;
			if( GUILayout.Button ("Save these Settings for " + Application.loadedLevelName) )
			{
				
				// Keys are prefixed with the level name, so each scene keeps its own settings.
				// Start reads the same keys back.
				PlayerPrefs.SetFloat(Application.loadedLevelName + "tmaxForce", tmaxForce);
				PlayerPrefs.SetFloat(Application.loadedLevelName + "tminForce", tminForce);
				PlayerPrefs.SetFloat(Application.loadedLevelName + "maxMass", maxMass);
				PlayerPrefs.SetFloat(Application.loadedLevelName + "minMass", minMass);
				PlayerPrefs.SetFloat(Application.loadedLevelName + "audio.volume", audio.volume );
				PlayerPrefs.SetFloat(Application.loadedLevelName + "tSunMass", tSunMass);
				PlayerPrefs.SetFloat(Application.loadedLevelName + "Time.timeScale", Time.timeScale );
				PlayerPrefs.SetFloat(Application.loadedLevelName + "tSunSize", tSunSize);
				
			}
			
			
			
			//swaps view fromSBS 3d to normal
			if( GUILayout.Button (view) )
			{
				// Both eye cameras are looked up at the scene root by name and cached.
				// StereoController picks up the flipped flag on its next one-second tick.
				if (Obj1 == null)
					Obj1 = GameObject.Find("/Main Camera Left"); // finds an object by its name
				
				if(Obj1 != null)
				{   
					StereoController leftController = Obj1.GetComponent("StereoController") as StereoController;
					leftController.DepthPerception = !leftController.DepthPerception;  // false == off, true== on
				}
				
				if (Obj2 == null)
					Obj2 =  GameObject.Find("/Main Camera Right"); // finds an object by its name
				
				if(Obj2 != null)
				{
					StereoController rightController = Obj2.GetComponent("StereoController") as StereoController;
					rightController.DepthPerception = !rightController.DepthPerception; // false == off, true== on
					// The button label flips only when the right camera exists.
					ourView = !ourView;  // false == off, true== on
				}
				
			}
			
			if (ourView == true)
			{
				view = "View in 3D";
			}else{
				view = "Normal view";
			}
			
			// Switches between the two scenes; which button is shown depends on the scene that is
			// loaded.
			if (Application.loadedLevelName == "SolarSystemSim")
			{
				
				if (GUILayout.Button("Galaxy Mode - Beta"))
					Application.LoadLevel("Galaxy");
				
				
			}else {
				if (GUILayout.Button("Solar System Mode - V1.1"))
					Application.LoadLevel("SolarSystemSim");
			}
			
			if (GUILayout.Button("Toggle Backround"))
			{
				print("bUTTON pRESSED");
				// SkyboxMat was captured in Start, so toggling back restores the scene's original
				// skybox.
				if ( RenderSettings.skybox == null)
				{
					RenderSettings.skybox = SkyboxMat;
					print("tO sKYBOX");
				}else{
					RenderSettings.skybox = null;
					print("tO nULL");
				}
			}
			
			
			if( GUILayout.Button ("Toggle Halo") )
			{
				
				// Any strength other than the starting one counts as off, so the next press
				// restores halostart.
				if ( RenderSettings.haloStrength == halostart)
				{
					RenderSettings.haloStrength = 0;
				}else{
					RenderSettings.haloStrength = halostart;
				}
			}
			
			GUILayout.EndVertical(); 
			GUILayout.EndArea();
			
		}
		
		
		
		// With the panel hidden, only the reminder of the Space toggle is drawn.
		if (transform.name == "Main Camera Left" && GuiActive == false)
		{
			
			_guiRect = new Rect (Screen.width*0.35f, Screen.height-40,330,200);
			GUILayout.BeginArea(_guiRect);
			GUILayout.BeginVertical();
			GUILayout.Label("        SpaceBar - Toggle GUI \n(Recommended off to save FPS)");
			
			GUILayout.EndVertical(); 
			GUILayout.EndArea();
			
		}
		
		
		
	}
	
	
	void LateUpdate ()
	{
		if (target)
		{
			//checks if the user hold the middle mouse button
			if (Input.GetMouseButton(2))
			{
				// Each axis unit turns yaw by 250*0.02 = 5 degrees and pitch by 120*0.02 = 2.4
				// degrees.
				x += Input.GetAxis("Mouse X") * xSpeed * 0.02f;
				y -= Input.GetAxis("Mouse Y") * ySpeed * 0.02f;
				
				y = ClampAngle(y, yMinLimit, yMaxLimit);
				
			}
			
			
			// Between 10 and 500 the -0.5 and +0.5 cancel, leaving only the zoom axis at 4 units
			// per axis unit. Below 10 only +0.5 applies and above 500 only -0.5 applies, which
			// pulls distance back into range; for example, 8 grows by 0.5 per frame.
			if (distance >= 10 ){
				distance += Input.GetAxis("btZoom") * 200 * 0.02f;
				distance -= 0.5f;
			}
			if (distance <= 500 ){
				distance += 0.5f;
			}
			
			
			
			Quaternion rotation = Quaternion.Euler(y, x, 0);
			
			Vector3 position;
			//to get the 3d effect right
			if (transform.name == "Main Camera Left")
			{
				// Each eye sits 2 units to its side of the orbit line, so the eyes are 4 units
				// apart, at distance behind the target.
				position = rotation * new Vector3(2.0f, 0.0f, -distance) + target.position;
			} else {
				position = rotation * new Vector3(-2.0f, 0.0f, -distance) + target.position;
			}
			
			transform.rotation = rotation;
			transform.position = position;
		}
	}
	
	
	
	/// <summary>
	/// Unwraps by at most one turn, then clamps. With the default limits, pitch stays within -20 to
	/// 80.
	/// </summary>
	public static float ClampAngle(float angle, float min, float max)
	{
		if (angle <-360)
			angle += 360;
		if (angle > 360)
			angle -= 360;
		return Mathf.Clamp (angle, min, max);
	}
	
	void Update ()
	{
		// Holding the left button reselects on every frame.
		if(Input.GetMouseButton(0))
		{
			selectTarget();
		}
		
		if (transform.name == "Main Camera Left")
		{
			
			if(Input.GetKeyDown("space"))
			{
				GuiActive = !GuiActive;
			}
			
			// The right button alone streams dust while held, subject to the throttle and cap in
			// SpawnObject.
			if(Input.GetMouseButton(1) && !Input.GetMouseButton(0))
			{
				Projectile = Dust;
				SpawnObject();
				
			}
			
			// A comet spawns only when both buttons are released in the same frame.
			if(Input.GetMouseButtonUp(0) && Input.GetMouseButtonUp(1))
			{
				Projectile = Commet;
				SpawnObject();
			}
			
			if (CommetCount < 0)
			{
				Projectile = Dust;
				SpawnObject();
			}
			
			// The live count is spawned minus destroyed, recomputed after this frame's spawns.
			CommetCount = cloneInc - CommetRemoved;
			// Resets back to the sun when the player selcts empty space
			if (target == null)
			{
				target =objSun;
			}
		}
	}
	
	//Just in case an object needs to be called from another script
	public void selectTarget()
	{
		int layerMask = 1 << 9;
		
		// This would cast rays only against colliders in layer 9.
		// But instead we want to collide against everything except layer 9. The ~ operator does this, it inverts a bitmask.
		layerMask = ~layerMask;
		// Uses the main camera, not this one. A miss, or a hit on "Plane", leaves target
		// unchanged.
		ray = Camera.main.ScreenPointToRay(Input.mousePosition);
		RaycastHit hit = new RaycastHit();
		if( Physics.Raycast (ray,out hit, 2000.0f , layerMask) ){
			
			if(hit.transform.gameObject.name != "Plane"){
				
				target = hit.transform;
			}
		}
	}
	
	//spawns the objects 
	//Commet -Is more rare but more powerful
	//Dust- is common but less powerful; 
	
	public void SpawnObject()
	{
		// timeLeft counts down only while spawning is requested. After a spawn it refills to
		// 40*0.00001 = 0.0004 s, which in practice allows about one spawn per frame.
		timeLeft -= Time.deltaTime;
		if (timeLeft <= 0 && CommetCount < maxParticles) 
		{
			ray = camera.ScreenPointToRay (Input.mousePosition);		
			timeLeft = updateInterval * 0.00001f ;
			RaycastHit hit = new RaycastHit();
			if( Physics.Raycast(ray, out hit, 5000) )	
			{
				
				Vector3 contact = hit.point;	
				//Choose Random Size
				float randomScaleSize = Random.Range( 0.25f , 0.1f );
				
				// The spawn point is jittered around the hit with integer offsets. LookAt then
				// replaces the initial rotation and points the body's forward axis at the sun.
				clone = (Rigidbody)Instantiate(Projectile, new Vector3(contact.x + Random.Range(-5 ,5) ,
				                                       contact.y +  Random.Range(-1,1) ,contact.z + Random.Range(-5,5)), Quaternion.Euler(transform.eulerAngles.x*0 ,
				                                                                                                                          transform.eulerAngles.y ,
				                                                                                                                          transform.eulerAngles.z*0) );
				clone.gameObject.transform.localScale = new Vector3 (randomScaleSize,randomScaleSize ,randomScaleSize );
				//ChooseMass
				clone.rigidbody.mass = Random.Range( PlanetMass, PlanetMass*2);
				clone.transform.LookAt(objSun);
				//Choose Force Direction
				
				//Force of attraction towards the sun is increased by the decrease from the centre of mass weight force
				s_distance = (int)(Mathf.Max(Vector3.Distance( objSun.transform.position, clone.transform.position), 1)+ 0.001f);
				// Local left is perpendicular to the sun direction, giving a sideways push that
				// shrinks with distance and grows with mass. For example, force 1e10, distance 250
				// and mass 150000 give 1e10/25*0.00225 = 9e5.
				clone.AddRelativeForce(Vector3.left * Random.Range(minForce,maxForce) / (s_distance * 0.1f ) * (clone.rigidbody.mass * 0.000000015f));
				
				cloneInc++;
				// The spawn counter doubles as a unique name, and bodies are grouped under Root.
				clone.name = "" + cloneInc;
				clone.gameObject.transform.parent = Root;				
				
			}
		}
	}

	void Main()
	{
		// Runs script in the hosting web page. If the page's support object exists, the script
		// starts its API and asks it to call OnKongregateAPILoaded on the object named
		// MyUnityObject.
		Application.ExternalEval("if(typeof(kongregateUnitySupport) != 'undefined'){" + " kongregateUnitySupport.initAPI('MyUnityObject', 'OnKongregateAPILoaded');" + "};");
	}
}
