/*
 * Spins a rigidbody about its local z by adding constant torque each physics step while activated,
 * with angular speed capped by maxSpeed in Start. RemoteActivate and RemoteDeactivate are the
 * names BigRedButton invokes; activating can unfreeze z rotation, and deactivating stops all
 * motion.
 */
using UnityEngine;

public class HammerMill : MonoBehaviour {
	public bool activateOnStart = false;
	
	bool activated;
	
	public bool removeConstraintOnActivate = false;
	public float anglesPerSecond = 10f;
	public float acceleration = 48f;
	public float maxSpeed = 10f;
	public float torqueForce = 100000000;

	// Use this for initialization
	void Start () {

		transform.rigidbody.SetMaxAngularVelocity(maxSpeed);
		if (activateOnStart == true) {
			RemoteActivate();
		}
	}
	
	void FixedUpdate() {
		if (activated == false) {
			return;
		}
		
		// With defaults the torque per step is 1e8 * 48 * 0.035 = 1.68e8.
		transform.rigidbody.AddRelativeTorque(0,0,torqueForce * acceleration * 0.035f);
	}
	
	public void RemoteActivate() {
		transform.rigidbody.angularVelocity = Vector3.zero;
		if (removeConstraintOnActivate == true) {
				transform.rigidbody.constraints = transform.rigidbody.constraints & ~RigidbodyConstraints.FreezeRotationZ;
		}
		activated = true; 
	}
	
	public void RemoteDeactivate() {
		activated = false;
		
		transform.rigidbody.angularVelocity = Vector3.zero;
		transform.rigidbody.velocity = Vector3.zero;
	}
}
