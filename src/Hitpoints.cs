/*
 * Tracks damage on a breakable object. Collisions deduct their relative speed, and deductPoints
 * lets other code such as BombCollision deduct force, each path filtered by its own tag lists.
 * While points stay above zero, crossing the two crack thresholds plays crack animations and a
 * material sound. At zero or below, TriggerAction runs once: it invokes a named method, spawns a
 * debris prefab moving with this body, and asks GameManager to destroy the object.
 */
using UnityEngine;

public class Hitpoints : MonoBehaviour {

	public System.Collections.Generic.List<string> excludedFromCollisionTags;
	public System.Collections.Generic.List<string> includedFromCollisionTags;
	public System.Collections.Generic.List<string> excludedFromForceTags;
	public System.Collections.Generic.List<string> includedFromForceTags;
	
	public MonoBehaviour triggerScriptWithMethodToInvoke;
	public string triggerMethodToInvoke;
	
	public bool informGameManagerOnTrigger = true;
	public bool playCrackAnimation = true;
	
	public float firstCrackThreshold = 0.6f;
	public float secondCrackThreshold = 0.3f;
	
	public float hitPoints = 0;
	float initialHitPoints;
	float firstCrackHitPoints;
	float secondCrackHitPoints;
	
	public bool deductPointsFromCollision = true;
	public bool onlyAllowDeductPointsFromCollision = false;
	
	bool triggered;
	
	public string onDestructionPrefabToLoad;
	public float onDestructionPrefabZPos = -311;
	
	public bool isGlass = false;
	public bool isWood = false;
	public bool isConcrete = false;
	
	private PackedSprite packedSprite = null;
	
	// Use this for initialization
	void Awake () {
		initialHitPoints = hitPoints;
		
		// Thresholds are fractions of the starting points, clamped to [0,1]; with 100 points and
		// defaults, cracks come at 60 and 30. Starting at 0 points disables cracks, so the first
		// accepted hit triggers even at zero speed.
		if (firstCrackThreshold < 0f)  {
			firstCrackThreshold = 0.0f;
		} else if (firstCrackThreshold > 1f) {
			firstCrackThreshold = 1f;
		}
		
		if (secondCrackThreshold < 0f)  {
			secondCrackThreshold = 0.0f;
		} else if (secondCrackThreshold > 1f) {
			secondCrackThreshold = 1f;
		}		
		
		firstCrackHitPoints = firstCrackThreshold * initialHitPoints;
		secondCrackHitPoints = secondCrackThreshold * initialHitPoints;
		
		packedSprite = this.gameObject.GetComponent<PackedSprite>();
	}
	
	void OnCollisionEnter(Collision collision) {
		if (triggered) {
			return;
		}
		
		if (!deductPointsFromCollision) {
			return;
		}
		
		deductInternalPoints(collision.gameObject, collision.relativeVelocity.magnitude, false);
	}
	
	bool CanDeductPointsFromForce(GameObject go) {
		
		// A non-empty include list decides alone and the exclude list is ignored; with both empty,
		// every tag is accepted.
		if (includedFromForceTags.Count > 0) {
			foreach(string tag in includedFromForceTags) {
				if (go.tag == tag) {
					return true;
				}
			}
			return false;
		} else {
			foreach(string tag in excludedFromForceTags) {
				if (go.tag == tag) {
					return false;
				}
			}
			return true;
		}
	}
	
	bool CanDeductPointsFromCollision(GameObject go) {
		
		if (includedFromCollisionTags.Count > 0) {
			foreach(string tag in includedFromCollisionTags) {
				if (go.tag == tag) {
					return true;
				}
			}
			return false;
		} else {
			foreach(string tag in excludedFromCollisionTags) {
				if (go.tag == tag) {
					return false;
				}
			}
			return true;
		}
	}
	
	bool deductInternalPoints(GameObject sourceObject, float points, bool externalRequest) {
		if (triggered) {
			return false;
		}
		
		if (externalRequest) {
			if (!CanDeductPointsFromForce(sourceObject)) {
				return false;
			}
		} else if (!CanDeductPointsFromCollision(sourceObject)) {
				return false;
		}
		
		hitPoints = hitPoints - points;
		if (hitPoints > 0) {
			if (playCrackAnimation) {
				// The deeper crack is checked first and clears both marks, so one hit from 100 to
				// 25 plays only animation 2, never 1 afterwards; each mark fires at most once.
				if (secondCrackHitPoints > 0 && secondCrackHitPoints >= hitPoints) {
					secondCrackHitPoints = 0;
					firstCrackHitPoints = 0;
					
					if(packedSprite) {
						// Crack frames play only if the sprite has enough animations for that
						// index.
						if (packedSprite.animations.Length >= 3) {
							packedSprite.PlayAnim(2);
							if (isConcrete) {
								SoundManager.instance.Play( "concrete crack",this.gameObject);
							} else if (isWood) {
								SoundManager.instance.Play( "Wood crack",this.gameObject);
							} else if (isGlass) {
								SoundManager.instance.Play( "Glass crack",this.gameObject);
							}														
						}
					}
				}
				if (firstCrackHitPoints > 0 && firstCrackHitPoints >= hitPoints) {
					firstCrackHitPoints = 0;
					
					if(packedSprite) {
						if (packedSprite.animations.Length >= 2) {
							packedSprite.PlayAnim(1);
							if (isConcrete) {
								SoundManager.instance.Play( "concrete crack",this.gameObject);
							} else if (isWood) {
								SoundManager.instance.Play( "Wood crack",this.gameObject);
							} else if (isGlass) {
								SoundManager.instance.Play( "Glass crack",this.gameObject);
							}							
						}
					}
				}
			}
			return false;
		}
		
		// Exactly 0 points counts as destroyed, and true tells the caller so.
		TriggerAction();
		return true;
	}
	
	public bool deductPoints(GameObject sourceObject, float points) {
		// Objects limited to collision damage refuse outside force entirely.
		if (onlyAllowDeductPointsFromCollision) {
			return false;
		}
		return deductInternalPoints(sourceObject, points, true);
	}
		
	public void TriggerAction() {
		if (triggered == true) {
			return;
		}
	
		if (triggerScriptWithMethodToInvoke != null && triggerMethodToInvoke != null) {
			triggerScriptWithMethodToInvoke.Invoke(triggerMethodToInvoke,0);
		}
		
		if (onDestructionPrefabToLoad != null && onDestructionPrefabToLoad.Length > 0) {
			
			Vector3 pos = rigidbody.position;
			pos.z = onDestructionPrefabZPos;
			
			GameObject go = (GameObject)Instantiate(Resources.Load(onDestructionPrefabToLoad),pos, rigidbody.transform.rotation);
			CrumbleFromHitPoints crumplePart = go.GetComponent<CrumbleFromHitPoints>();
			// The debris takes this body's velocities so the pieces continue its motion.
			crumplePart.SetVelocities(rigidbody.velocity,rigidbody.angularVelocity);
			GameManager.Instance.AddObjectToLookAt(go);
			
		}
		
		if (informGameManagerOnTrigger == true) {
			GameManager.Instance.DestroyObject(this.gameObject,true);
		}
	
		// Further hits are already refused by the early triggered checks once this is set.
		triggered = true;
	}
}
