/*
 * Pressing space shows or hides this object's renderer by flipping its enabled flag.
 */
using UnityEngine;

[System.Serializable]
public class RendererToggle : MonoBehaviour {
	public virtual void Update() {
		if (Input.GetKeyDown("space")) renderer.enabled = !renderer.enabled;
	}
	
	public virtual new void Main() {
	}
}
