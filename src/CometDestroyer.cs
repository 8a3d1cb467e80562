/*
 * Destroys whatever enters this trigger and counts it once in MouseOrbit.CommetRemoved by
 * deactivating it immediately.
 */
using UnityEngine;

[System.Serializable]
public class CometDestroyer : MonoBehaviour {
	public virtual void OnTriggerEnter( Collider collision  ) {
		
		Destroy(collision.gameObject);
		if(collision.gameObject.active){
			MouseOrbit.CommetRemoved ++;
			collision.gameObject.active = false;
		}
		
		
	}

	public new virtual void Main() {
	}
}
