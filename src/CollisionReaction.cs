/*
 * Progressively frees a rigidbody as it is hit. Each collision adds one to a count and adds its
 * relative speed to an accumulated damage total. Four independent reactions each fire when the
 * count equals their own count threshold or the total exceeds their own positive damage threshold:
 * unfreezing rotation axes, unfreezing position axes, setting gravity, and destroying the hinge
 * joint.
 */
using UnityEngine;

public class CollisionReaction : MonoBehaviour {
	public int numberOfCollisionsToTriggerPositionConstraints = 1;
	public float damageToTriggerPositionConstraints = 0f;
	public bool removePositionConstraintX;
	public bool removePositionConstraintY;
	public bool removePositionConstraintZ;
	
	
	public int numberOfCollisionsToTriggerRotationConstraints = 1;
	public float damageToTriggerRotationConstraints = 0f;
	public bool removeRotationConstraintX;
	public bool removeRotationConstraintY;
	public bool removeRotationConstraintZ;
	
	public bool effectGravity;
	public bool addGravity = true;
	public int numberOfCollisionsToEffectGravity;
	public float damageToTriggerGravityChange;
	
	public int numberOfCollisionsToRemoveHinge;
	public float damageToTriggerRemoveHinge;

	public int DEBUGCollisionCount;
	public float DEBUGCollisionDamage;
	
	private bool triggeredPositionRestraints;
	
	void OnCollisionEnter(Collision other) {
		++DEBUGCollisionCount;
		DEBUGCollisionDamage += other.relativeVelocity.magnitude;
		// The count test matches only on that exact hit, while the damage test keeps matching on
		// every later hit, and a threshold of 0 disables it. With a threshold of 10 and hits at
		// speeds 4 then 7, the totals are 4 and 11, so the second hit fires.
		if (this.numberOfCollisionsToTriggerRotationConstraints == DEBUGCollisionCount ||
			(DEBUGCollisionDamage > this.damageToTriggerRotationConstraints && this.damageToTriggerRotationConstraints > 0)) {

			if (removeRotationConstraintX == true) {
				rigidbody.constraints = rigidbody.constraints & ~RigidbodyConstraints.FreezeRotationX;
			}
			
			if (removeRotationConstraintY == true) {
				rigidbody.constraints = rigidbody.constraints & ~RigidbodyConstraints.FreezeRotationY;
			}
			
			if (removeRotationConstraintZ == true) {
				rigidbody.constraints = rigidbody.constraints & ~RigidbodyConstraints.FreezeRotationZ;
			}
		}
		
		// Position unlocking runs at most once, even while the damage test keeps passing.
		if (!this.triggeredPositionRestraints) {
			if (this.numberOfCollisionsToTriggerPositionConstraints == DEBUGCollisionCount ||
				(DEBUGCollisionDamage > this.damageToTriggerPositionConstraints && this.damageToTriggerPositionConstraints > 0)) {

				this.triggeredPositionRestraints = true;
				if (removePositionConstraintX == true) {
					rigidbody.constraints = rigidbody.constraints & ~RigidbodyConstraints.FreezePositionX;
				}
			
				if (removePositionConstraintY == true) {
					rigidbody.constraints = rigidbody.constraints & ~RigidbodyConstraints.FreezePositionY;
				}
			
				if (removePositionConstraintZ == true) {
					rigidbody.constraints = rigidbody.constraints & ~RigidbodyConstraints.FreezePositionZ;
				}
			}
		}
		
		// addGravity chooses whether gravity is switched on or off once triggered.
		if (this.effectGravity) {
			if (this.numberOfCollisionsToEffectGravity == DEBUGCollisionCount ||
				(DEBUGCollisionDamage > this.damageToTriggerGravityChange && this.damageToTriggerGravityChange > 0)) {
				rigidbody.useGravity = this.addGravity;
			}
		}
		
		// A count threshold of 0 never matches, because the count is at least 1 by here.
		if(hingeJoint) {
			if (this.numberOfCollisionsToRemoveHinge == DEBUGCollisionCount ||
				(DEBUGCollisionDamage > this.damageToTriggerRemoveHinge && this.damageToTriggerRemoveHinge > 0)) {
				Destroy(this.hingeJoint);
			}
		}
		
	}
}
