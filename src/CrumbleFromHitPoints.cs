/*
 * Drives the debris spawned when a Hitpoints object is destroyed. Hitpoints calls SetVelocities,
 * which scatters the child pieces with the parent's motion plus a random kick and spin, then
 * detaches them. Update then fades every piece out and removes them. Start records one statistic,
 * picked by the first material flag that is set.
 */
using UnityEngine;

public class CrumbleFromHitPoints : MonoBehaviour {
	float timeElapsed;
	
	float alpha = 1.0f;
	
	GameObject[] segments;
	
	int numberOfSegments;
	
	bool destroyed;

	// for reporting
	public bool isGlass = false;
	public bool isWood = false;
	public bool isConcrete = false;
	public bool isGnome = false;
	public bool destroyAfterFadeOut = true;
	// for reporting

	// Use this for initialization
	void Start () {
		if (isGlass) {
			Constants.IncStat(Constants.STATSGlassShattered);
		} else if (isWood) {
			Constants.IncStat(Constants.STATSWoodShattered);
		} else if (isConcrete) {
			Constants.IncStat(Constants.STATSConcreteShattered);
		} else if (isGnome) {
			Constants.IncStat(Constants.STATSGnomesKilled);
		}
	}
	
	/// <summary>
	/// Each piece gets the parent velocity plus random x and y kicks each up to 500, and a spin
	/// about z of 3 to 7 whose sign flips when Random.Range(0,2) returns 0.
	/// </summary>
	public void SetVelocities(Vector3 velocity, Vector3 angularVelocity) {
		numberOfSegments = gameObject.transform.childCount;
		segments = new GameObject[numberOfSegments];
		for (int i=0;i< numberOfSegments; ++i) {
			Transform t = gameObject.transform.GetChild(i);
			if (t != this.transform) {
				segments[i] = t.gameObject;
				Vector3 add = velocity;
				add.x = Random.Range(0,1f);
				add.y = Random.Range(0,1f);
				add.z = 0f;
				t.gameObject.rigidbody.velocity = velocity + (add*500);
				
				Vector3 angular = angularVelocity;
				angular.z = Random.Range(3,7f);
				if (Random.Range(0,2) == 0) {
					angular.z *= -1;
				}
				t.gameObject.rigidbody.angularVelocity = angular;
				gameObject.transform.parent = null;
			}
		}
		// Pieces are stored before detaching so Update can still reach them outside the hierarchy.
		transform.DetachChildren();
	}
	
	// Update is called once per frame
	void Update () {
		if (destroyed) {
			return;
		}
		
		timeElapsed += Time.deltaTime;
		// Pieces stay opaque for 1.5 seconds, then alpha drops one unit per second, so they vanish
		// about 2.5 seconds in.
		if (timeElapsed > 1.5f) {
			alpha -= Time.deltaTime;
			
			bool destroyAll = false;
			if (alpha <= 0.0f) {
				alpha = 0.0f;
				destroyAll = true;
			}
			
			// Without SetVelocities, numberOfSegments is 0 and this loop does nothing; destroyed
			// entries are nulled and skipped afterwards.
			for (int i=numberOfSegments-1;i >= 0; --i) {
				GameObject go = segments[i];
				if (go) {
					if (destroyAll) {
						Object.DestroyObject(go);
						segments[i] = null;
					} else {
						PackedSprite ps = go.GetComponent<PackedSprite>();
						Color c = Color.white;
						c.a = alpha;
						ps.SetColor(c);
					}
				}
			}
			
			if (destroyAll == true) {
				destroyed = true;

				// destroyed makes this the last pass, and the parent itself goes only when
				// destroyAfterFadeOut is set.
				if (destroyAfterFadeOut) {
					GameManager.Instance.DestroyObject(this.gameObject,true);
				}
			}
		}
	}
}
