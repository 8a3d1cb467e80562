using UnityEngine;

/**
 * The attraction script of the sun: each physics step it pulls every other active rigidbody
 * toward this object, by this object's mass over the squared distance.
 */
[System.Serializable]
public class Magnetic : MonoBehaviour {
	// Scales mass over squared distance into an acceleration.
	const float Gravity = 0.0001f;

	public virtual void FixedUpdate() {
		foreach (Rigidbody body in FindObjectsOfType(typeof(Rigidbody))) {
			Vector3 toThis = transform.position - body.transform.position;
			float squaredDistance = toThis.magnitude * toThis.magnitude;
			if (body.gameObject == gameObject || squaredDistance == 0)
				continue;
			body.velocity = body.velocity + toThis.normalized * (Gravity * rigidbody.mass / squaredDistance * Time.deltaTime);
		}
	}
}
