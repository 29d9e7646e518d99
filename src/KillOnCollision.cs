/*
 * Asks GameManager to destroy whatever collides with or enters this object, passing
 * removeFromScene.
 */
using UnityEngine;

public class KillOnCollision : MonoBehaviour {
	
	public bool removeFromScene = true;
	
	void OnCollisionEnter(Collision other) {
		GameManager.Instance.DestroyObject(other.gameObject,removeFromScene);	
	}
	
	void OnTriggerEnter(Collider other) {
		GameManager.Instance.DestroyObject(other.gameObject,removeFromScene);	
	}
}
