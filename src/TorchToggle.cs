/*
 * Turns this object's light off at start, then flips it on or off each time the toggleTorch button
 * is released.
 */
using UnityEngine;

[System.Serializable]
public class TorchToggle : MonoBehaviour {
	public virtual void Start() {
		gameObject.light.enabled = false;
	}
	
	public virtual void Update() {
		if (Input.GetButtonUp("toggleTorch")) gameObject.light.enabled = !gameObject.light.enabled;
	}
	
	public new virtual void Main() {
	}
}
