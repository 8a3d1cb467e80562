/*
 * Empty component; Update and Main do nothing each frame.
 */
using UnityEngine;

[System.Serializable]
public class Fligh : MonoBehaviour {
	public virtual void Update() {
	}
	
	public virtual new void Main() {
	}
}
