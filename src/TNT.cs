using UnityEngine;
using System.Collections.Generic;

public class TNT : MonoBehaviour 
{
	public float triggeredForce = 100; 

	private bool triggered = false; 
	private bool exploded = false;
	private bool needsToExplode;
	private bool needsToBeTriggered;
	public string onDestructionPrefabToLoad;
	public float onDestructionPrefabZPos = -50; 

	// these rotate destrctible objects after they are blown 
	// up so they can ragdoll. Fixes prob with some levels where
	// boxes  stop ragdolling since objects end up 
	// with gross physics after they explode ( static )
	public bool onTriggerRemoveXPosConstraint;
	public bool onTriggerRemoveYPosConstraint;
	public bool onTriggerRemoveZRotConstraint;
	
	public float destroyRadius = 300;
	public float forceRadius = 1500;
	public float power = 30000;
	
	public List<string> excludedFromForceTags;

	public bool shouldlaunchOnTrigger = true;
	
	void OnCollisionEnter (Collision other)
	{
		// Only a crate that was launched and has not yet exploded goes off on contact.
		if ( triggered && exploded == false )
		{
			needsToExplode = true;
		}
	}

	void FixedUpdate()
	{
		// Exploding takes priority over triggering when both are pending in the same step.
		if ( needsToExplode )
		{
			Explode();
		}
		else if ( needsToBeTriggered )
		{
			InternalTriggerAction();
		}
	}


	private void Explode()
	{
		 // Flags are cleared first, so collisions after this cannot queue a second explosion.
		 exploded = true;
		 needsToExplode = false;
			
		Vector3 explosionPos = transform.position;

		Collider[] close = Physics.OverlapSphere(explosionPos, forceRadius);
		foreach(Collider closeObj in close)
		{ 
			if (closeObj.rigidbody)
			{					
				bool excluded = false;
				// A tag match only skips the push; damage below is still applied.
				if (excludedFromForceTags.Count > 0)
				{
					foreach(string exludedTag in excludedFromForceTags )
					{
						if (closeObj.gameObject.tag == exludedTag)
						{
							excluded = true;
						}
					}
				}


				if (excluded == false)
				{
					closeObj.rigidbody.AddExplosionForce (power, explosionPos, forceRadius, forceRadius/1000);
				}

				
				Hitpoints hp = closeObj.gameObject.GetComponent<Hitpoints>();
				
				if (hp)
				{	
					// Damage is at least 1 for anything in forceRadius. Inside destroyRadius it
					// adds half the power scaled by closeness: with power 30000, 150 units out of
					// 300 gives 1 + 7500.
					float damage = 1 + caclulateExplosionForce( closeObj.rigidbody, power, explosionPos, destroyRadius);
					
					hp.deductPoints( gameObject, damage );
				}
			}
		}
		
		if ( onDestructionPrefabToLoad != null && onDestructionPrefabToLoad.Length > 0)
		{
			Vector3 location = this.rigidbody.position;
			
			// The wreck prefab is placed at the crate's position and rotation and takes on its
			// velocities.
			GameObject newbody = (GameObject)Object.Instantiate(Resources.Load(onDestructionPrefabToLoad), location, this.rigidbody.transform.rotation );
			
			newbody.GetComponent<CrumbleFromHitPoints>().SetVelocities( this.rigidbody.velocity, this.rigidbody.angularVelocity );
			
			GameManager.Instance.AddObjectToLookAt(newbody);			
		}
		
		
		Vector3 effectLocation = transform.position;
		// The fixed z puts the effect at a set depth no matter how deep the crate is.
		effectLocation.z = -310;
		
		Instantiate(Resources.Load("explosion/BombExplosion"), effectLocation, Quaternion.identity);		

		GameManager.Instance.DestroyObject( this.gameObject, true );					
	}

	/// <summary>
	/// Calc a fake force in order for the development team to remain sane
	/// We can issues with trying to get the engine to generated errors we think force
	/// should have on bodies - to combat this we make a fake force that will apply
	/// The custom magnitude to damage the body in question
	/// </summary>
	public float caclulateExplosionForce(Rigidbody body, float explosionForce, Vector3 explosionRadiusCenter,float explosionRadius) {

		float explosionBodyForce = 0;

		if(Vector3.Distance(body.transform.position,explosionRadiusCenter) <= explosionRadius){
			Vector3 forceDirection = body.transform.position - explosionRadiusCenter;
			explosionBodyForce = 0.5f*((1-forceDirection.magnitude/explosionRadius)*explosionForce);
		}
		return explosionBodyForce;
	}	



	private void InternalTriggerAction()
	{	
		// The pending flag is cleared before the guard so repeat requests are dropped.
		needsToBeTriggered = false;
	
		// combat multiple triggers
		if (triggered) return;

		// Without a launch the crate explodes on the next physics step and never sets triggered.
		if (shouldlaunchOnTrigger == false)
		{
			needsToExplode = true;
			return;
		}

		triggered = true;

		// do trigger sound
		SoundManager.instance.Play("TNT trigger", gameObject);
		
		
		if (onTriggerRemoveXPosConstraint)
		{
			this.rigidbody.constraints &= ~RigidbodyConstraints.FreezePositionX;
		}

		if (onTriggerRemoveYPosConstraint)
		{
			this.rigidbody.constraints &= ~RigidbodyConstraints.FreezePositionY;
		}	
		
		if (onTriggerRemoveZRotConstraint)
		{
			this.rigidbody.constraints &= ~RigidbodyConstraints.FreezeRotationZ;
		}
		
			
		Vector3 pos = transform.position;
		pos.z = 0;
		
		// Force always shoots from top. Reason? When we rotate an
		// object, this is where the Trigger collider is added. We
		// could add one to eahc side, but no sense, really. We just
		// set up the rotations manually upon detonation.
		
		Vector3 npos = pos;
		// The reference point is 100 units below the crate's origin, turned by its z rotation, so
		// the push points out of the crate's top.
		npos.x = 0;
		npos.y = -100;
		
		// need to convert the direction to launch based on
		// how much we are rotated! This converts based on 
		// how much rotation we have on top
		Vector3 forcePosition = DallaVo.NPConverter.ConvertRotatedPoint( pos, npos, -transform.eulerAngles.z );
		
		Vector3 direction = (pos-forcePosition);
		
		direction.Normalize();
		
		direction *= this.triggeredForce;
		
		
    	gameObject.transform.rigidbody.AddForce(direction);		

	}
	
	public void TriggerAction()
	{
		// Only sets a flag; the work happens in FixedUpdate so it runs in the physics step.
		needsToBeTriggered = true;

	}

	public void RemoteActivate()
	{
		TriggerAction();
	}
}
