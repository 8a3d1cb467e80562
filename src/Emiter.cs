/*
 * Spawns copies of a projectile body from one of three emitters, told apart by object name. Each
 * emitter has its own hold button, press button and spawn cap. A countdown in Update lets spawning
 * happen at most once per tick. Each copy gets a random mass and a forward speed, and
 * noInstantiate counts the copies this emitter has made.
 */
using UnityEngine;

[System.Serializable]
public class Emiter : MonoBehaviour {
    public Rigidbody projectile;
    public float minForce;  
    public float maxForce;
    public float minMass;
    public float maxMass;
 
    public Rigidbody clone;
	public int noInstantiate;

	public float updateInterval;
 
	public float timeLeft;

	public virtual void Start() {
		// The first tick comes after 40 × 0.01 = 0.4 s and later ticks after 40 × 0.001 = 0.04 s,
		// so any Inspector value of updateInterval is overwritten here.
		updateInterval = 40F;
		timeLeft = (updateInterval * 0.01f);

	}
 
    public virtual void Update() {
		
		timeLeft -= Time.deltaTime;
		if (timeLeft <= 0) {
			timeLeft = (updateInterval * 0.001f);
			
			//FAR FROM SUN
			if (transform.name == "Creator Far") {
			// Spawning stops once noInstantiate exceeds 160; the medium and near emitters use 140
			// and 120.
			if (noInstantiate <= 160) {
				// Holding this button streams one copy per tick of at least 0.04 s, while the
				// second button adds one copy per press but is read only on tick frames.
				if (Input.GetButton("3")) {
        			noInstantiate++;
					clone = (Rigidbody)Instantiate(projectile, transform.position - new Vector3(0,1,0), transform.rotation);
        			clone.rigidbody.mass = Random.Range(minMass, maxMass);
					// Speed is a random force in [minForce, maxForce] times 5 along the emitter's
					// forward axis, so a range of 2 to 4 gives 10 to 20 units per second.
					clone.velocity = transform.TransformDirection(Vector3.forward * (Random.Range(minForce,maxForce) * 5));
    			}
				if (Input.GetButtonDown("8")) {
					clone = (Rigidbody)Instantiate(projectile, transform.position - new Vector3(0,1,0), transform.rotation);
        			clone.rigidbody.mass = Random.Range(minMass, maxMass);
					clone.velocity = transform.TransformDirection(Vector3.forward *  (Random.Range(minForce,maxForce) * 5));
					noInstantiate++;
				}
			}
			}
			
			// MIDDLE FROM SUN
			if (transform.name == "Creator Medium") {
			if(noInstantiate <= 140) {
				if (Input.GetButton("2")) {
        			noInstantiate++;
        			clone = (Rigidbody)Instantiate(projectile, transform.position - new Vector3(0,1,0), transform.rotation);
        			clone.rigidbody.mass = Random.Range(minMass, maxMass);
					clone.velocity = transform.TransformDirection(Vector3.forward * (Random.Range(minForce,maxForce) * 5));
    			}
				if (Input.GetButtonDown("9")) {
					clone = (Rigidbody)Instantiate(projectile, transform.position - new Vector3(0,1,0), transform.rotation);
        			clone.rigidbody.mass = Random.Range(minMass, maxMass);
					clone.velocity = transform.TransformDirection(Vector3.forward * (Random.Range(minForce,maxForce) * 5));
					noInstantiate++;
				}
			}
			}
			
			//NEAR THE SUN
			if (transform.name == "Creator Near") {
			if(noInstantiate <= 120) {
				if (Input.GetButton("1")) {
        			noInstantiate++;
					clone = (Rigidbody)Instantiate(projectile, transform.position - new Vector3(0,1,0), transform.rotation);
        			clone.rigidbody.mass = Random.Range(minMass, maxMass);
					clone.velocity = transform.TransformDirection(Vector3.forward * (Random.Range(minForce,maxForce) * 5));
    			}
				if (Input.GetButtonDown("0")) {
					clone = (Rigidbody)Instantiate(projectile, transform.position - new Vector3(0,1,0), transform.rotation);
        			clone.rigidbody.mass = Random.Range(minMass, maxMass);
					clone.velocity = transform.TransformDirection(Vector3.forward * (Random.Range(minForce,maxForce) * 5));
					noInstantiate++;
				}
			}
			}
		}
    }
	
	/// <summary>
	/// Sets the upper bound for later random masses; copies already spawned keep theirs.
	/// </summary>
	public virtual void MaxMass(int Value) {
		this.maxMass = Value;
	}
}
