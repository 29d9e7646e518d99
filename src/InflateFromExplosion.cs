/*
 * Once HitPointsReachedZero is called, grows x and y scale and the rigidbody mass by expandSpeed
 * times the frame time on each unpaused frame. Each value is clamped to its target, and growth
 * stops when all three are reached. A non-positive expandSpeed snaps to the targets at once.
 */
using UnityEngine;

public class InflateFromExplosion : MonoBehaviour {
	private bool expanding;
	public float scaleToX = 1f;
	public float scaleToY = 1f;
	public float mass = 50f;
	public float expandSpeed = 10f;
	 
	void Update() {
		if (GameManager.Instance.Paused) {
			return;
		}
		
		if (expanding == false) {
			return;
		}
		
		float count = 0;
		
		
		Vector3 scale = transform.localScale;		
		float growth = expandSpeed * Time.deltaTime;
		scale.x += growth;
		if (scale.x >= scaleToX) {
			++count;
			scale.x = scaleToX;
		}
		scale.y += growth;
		if (scale.y >= scaleToY) {
			++count;
			scale.y = scaleToY;
		}
		
		// Mass grows by the same amount as the scale each frame.
		rigidbody.mass += growth; 
		if (rigidbody.mass >= mass) {
			++count;
			rigidbody.mass = mass;
		}
		
		transform.localScale = scale;
		// A count of 3 means all three targets have been reached.
		if (count >= 3) {
			expanding = false;
		}
	}
	
	public void HitPointsReachedZero() {
		Vector3 scale = transform.localScale;
		if (expandSpeed <= 0f) {
			scale.x = scaleToX;
			scale.y = scaleToY;
			rigidbody.mass = mass;
		} else {
			expanding = true;
		}
		transform.localScale = scale;
	}
}
