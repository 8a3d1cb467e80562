/*
 * Destroys and counts anything entering this trigger except an object named exactly "Plane", which
 * is left untouched.
 */
using UnityEngine;

[System.Serializable]
public class CometDestroyerExceptPlane : MonoBehaviour {
		public virtual void OnTriggerEnter( Collider collision  ) {
			
			if(collision.gameObject.name != "Plane"){
			Destroy(collision.gameObject);
			if(collision.gameObject.active){
				MouseOrbit.CommetRemoved ++;
				collision.gameObject.active = false;
			}
			}
			
		}
	
	public new virtual void Main() {
	}
}
