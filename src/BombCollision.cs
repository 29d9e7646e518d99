/*
 * Makes a rigidbody bomb explode after it has collided, once it nearly comes to rest, once Explode
 * is called, or once its forced timer runs out. The explosion pushes each rigidbody within
 * forceRadius whose tag isn't excluded. It also deducts distance-scaled damage from any Hitpoints
 * on those bodies and spawns an explosion prefab that GameManager is asked to look at.
 */
using UnityEngine;

public class BombCollision : MonoBehaviour {
	public float currentVelocity = 0;
	public float currentAngularVelocity = 0;
	
	public float destroyRadius = 250;
	public float forceRadius = 300;
	public float power = 1000.0f;
	
	public float explodeVelocity = 5f;
	public float angularExplodeVelocity = 5f;
	
	public bool hasExploded = false;
	
	public float timeToForceExplode = 30.0f;
	public System.Collections.Generic.List<string> excludedFromForceTags;

	private bool hadACollision = false;
	private bool needToExplode = false;
	
	void FixedUpdate () {
		if (GameManager.Instance.Paused) {
			return;
		}
		
		// Nothing counts down until OnCollisionEnter or Detonate sets this, so a bomb in flight
		// waits.
		if (hadACollision == false) {
			return;
		}
		
		timeToForceExplode -= Time.fixedDeltaTime;
		if (timeToForceExplode <= 0 || needToExplode == true) {
			InternalExplode();
		} else if (hasExploded == false) {
			float speed = gameObject.rigidbody.velocity.magnitude;
			currentVelocity = speed;
			float angularSpeed = gameObject.rigidbody.angularVelocity.magnitude;
			currentAngularVelocity = angularSpeed;
			
			// Both speeds must be under their thresholds; with defaults, linear and angular speed
			// must each be below 5.
			if (speed < explodeVelocity && angularSpeed < angularExplodeVelocity) {
				InternalExplode();
			}
		}
		
		
	}
	
	public void Explode() {
		needToExplode = true;
	}
	
	public void Detonate() {
		hadACollision = true;
		Explode();
	}
	
	void InternalExplode() {
		hasExploded = true;
		needToExplode = false;
		
		Vector3 explodePos = transform.position;
		Collider[] cols = Physics.OverlapSphere(explodePos, forceRadius);
		foreach (Collider col in cols) {
			Vector3 closestPoint = col.ClosestPointOnBounds(explodePos);
			if (col.rigidbody) {
				bool excluded = false;
				if (excludedFromForceTags.Count > 0) {
					foreach (string excludedTag in excludedFromForceTags) {
						if (col.gameObject.tag == excludedTag) {
							excluded = true;
						}
					}
				}
				
				if (excluded == false) {
					// The upward modifier scales with the radius: 300 gives 0.3.
					col.rigidbody.AddExplosionForce(power,explodePos,forceRadius,forceRadius/1000f);
				}

				Hitpoints hitpoints = col.gameObject.GetComponent<Hitpoints>();
				if (hitpoints) {
					// Adding 1 means every Hitpoints body in forceRadius loses at least one point,
					// even beyond destroyRadius.
					float force = 1.0f + caclulateExplosionForce(closestPoint, power, explodePos, destroyRadius);
					hitpoints.deductPoints(this.gameObject,force);
				}
			}
		}
		
		Vector3 explosionPos = transform.position;
		explosionPos.z = -310;			
		GameObject go = (GameObject)Instantiate(Resources.Load("explosion/BombExplosion"),explosionPos,Quaternion.identity);
		
		GameManager.Instance.AddObjectToLookAt(go);
	}
	
	public float caclulateExplosionForce(Vector3 closestPoint, float explosionForce, Vector3 explosionRadiusCenter, float explosionRadius) {
		float force = 0.0f;
		
		// Flattening to the bomb's z means depth doesn't reduce damage. The falloff is linear:
		// with power 1000, radius 250 and distance 125, force is 0.5*(1-0.5)*1000 = 250, at the
		// centre 500, and beyond the radius 0.
		closestPoint.z = explosionRadiusCenter.z;
		if (Vector3.Distance(closestPoint, explosionRadiusCenter) <= explosionRadius) {
			Vector3 diff = closestPoint - explosionRadiusCenter;
			force = 0.5f * ((1.0f - diff.magnitude / explosionRadius) * explosionForce);
		}		
		return force;
	}

	void OnCollisionEnter(Collision other) {
		hadACollision = true;
	}
}
