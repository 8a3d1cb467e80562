using UnityEngine;

[System.Serializable]
public class TorchToggle : MonoBehaviour {
	public virtual void Start() {
		((Light)gameObject.light).enabled = false;
	}
	
	public virtual void Update() {
		if (Input.GetButtonUp("toggleTorch")) ((Light)gameObject.light).enabled = !((Light)gameObject.light).enabled;
	}
	
	public new virtual void Main() {
	}
}
