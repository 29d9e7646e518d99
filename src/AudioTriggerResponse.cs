/*
 * Plays a gnome's proximity phrase when an object tagged Bomb enters this trigger and a miss
 * phrase when it leaves; other colliders are ignored.
 */
using UnityEngine;

public class AudioTriggerResponse : MonoBehaviour
{
     void OnTriggerEnter(Collider other) 
	 {
		 if(other.gameObject.tag != "Bomb")
		 {
			 return;
		 }
		
		 // GnomeSoundController treats this object's parent as the gnome.
		 GnomeSoundController.Instance.PlayProximityPhrase(gameObject);
	 }
	
	 void OnTriggerExit(Collider other) 
	 {
		 if(other.gameObject.tag != "Bomb")
		 {
			 return;
		 }
		
		 GnomeSoundController.Instance.PlayProximityExitPhrase(gameObject);
	 }
	 
}
