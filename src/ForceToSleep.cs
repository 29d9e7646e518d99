/*
 * Sleeps the rigidbody when squared linear and angular speeds are both below 0.01, meaning speeds
 * under 0.1.
 */
using UnityEngine;

public class ForceToSleep : MonoBehaviour {
	void ForceToSleepIfMovingSlowly() {
		
		Rigidbody body = rigidbody;
		if (body == null) {
			return;
        }

		float sleepSpeed = 0.01f;
		if( body.velocity.sqrMagnitude < sleepSpeed ) {
			if( body.angularVelocity.sqrMagnitude < sleepSpeed ) {
				rigidbody.Sleep();
			}
		}
	}	
}
