/*
 * Forwards collisions on the button body to the linked BigRedButton, when one is set.
 */
using UnityEngine;

public class Button : MonoBehaviour {
	public	BigRedButton bigRedButton;
	
	void OnCollisionEnter(Collision other) {
		if (bigRedButton != null) {
			bigRedButton.ButtonCollision(other);
		}
	}
}
