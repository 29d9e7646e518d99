/*
 * Counts time from the first Update and asks GameManager to destroy the object once timeUntilDeath
 * is reached, just once.
 */
using UnityEngine;

public class DelayedDeath : MonoBehaviour {
	public float timeUntilDeath = 2.0f;
	
	float timeAlive;
	
	bool triggeredDeath;
	
	// Update is called once per frame
	void Update () {
		if (triggeredDeath == true) {
			return;
		}
		timeAlive += Time.deltaTime;
		if (timeAlive >= timeUntilDeath) {
			triggeredDeath = true;
			GameManager.Instance.DestroyObject(this.gameObject,true);
		}
	}
}
