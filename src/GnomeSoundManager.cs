using UnityEngine;
using System;

/// <summary>
/// Schedules gnome outbursts: at least 20 seconds apart plus a random 0 to 20 second delay.
/// </summary>
public class GnomeSoundManager : MonoBehaviour {

	private float timeSinceLastoutBurst = 0f;
	private float minimumTimeBetweenOutBursts = 20f;
	private float timeDelayForNextOutBurst = 10f;

	private bool needToSetNextDelay = true;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		timeSinceLastoutBurst += Time.deltaTime;
		if (timeSinceLastoutBurst > minimumTimeBetweenOutBursts) {
			if (needToSetNextDelay) {
				// The delay is drawn once per cycle; later frames count it down.
				timeDelayForNextOutBurst = UnityEngine.Random.Range(0f, 20f);	// random sound time between 0 seconds and 20 seconds
				needToSetNextDelay = false;
			}
			else {
				timeDelayForNextOutBurst -= Time.deltaTime;
			}
			
			// PlayOutBurst resets the 20 second wait and requests a new random delay.
			if (timeDelayForNextOutBurst <= 0) {
				PlayOutBurst();
			}
		}
	}
	
	void PlayOutBurst () {
		timeSinceLastoutBurst = 0f;
		needToSetNextDelay = true;
	}
}
