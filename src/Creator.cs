/*
 * Every frame, clones projectile at this object's position and rotation, scales the copy uniformly
 * to size, sets its mass and counts copies in NumberOfParticles.
 */
using UnityEngine;


/**
 * This will create single object copies over time?
 */
public class Creator : MonoBehaviour
{
	public float size;
	public float mass;

	public GameObject projectile;

	public int NumberOfParticles;
	
	/**
	 * Note: Instantiate creates a copy.
	 */
	public virtual void Update()
	{
		// Timing could be important.         
		GameObject instance = (GameObject)Instantiate(projectile,transform.position, transform.rotation);
		instance.gameObject.transform.localScale = new Vector3(size, size, size);
		// Both bounds are equal, so every copy gets exactly mass.
		instance.rigidbody.mass = UnityEngine.Random.Range(mass, mass);
		
		NumberOfParticles = NumberOfParticles + 1;
		

	}
}
