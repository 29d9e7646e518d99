/*
 * Logs a warning naming both objects on each collision enter, stay and exit. Stay repeats every
 * physics step while contact lasts.
 */
using UnityEngine;

public class CollisionInfo : MonoBehaviour {

	void OnCollisionEnter(Collision other) {
		Debug.LogWarning("Collision enter: " + gameObject.name + " with " + other.gameObject.name);
	}
	
	void OnCollisionExit(Collision other) {
		Debug.LogWarning("Collision exit: " + gameObject.name + " with " + other.gameObject.name);
	}
	
	void OnCollisionStay(Collision other) {
		Debug.LogWarning("Collision stay: " + gameObject.name + " with " + other.gameObject.name);
	}
}
