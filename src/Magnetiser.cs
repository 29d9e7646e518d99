/*
 * Pulls rigidbodies registered through AddObject toward this object's XY position on every physics
 * step, but only while active and an anchor is assigned. Anchor stops a body, turns off its
 * gravity and parents it to the magnet. That also removes it from the pull, because AddObject and
 * FixedUpdate only handle bodies that use gravity. UnAnchor turns gravity back on and moves the
 * body to the magnet's parent. RemoteDeactivate runs UnAnchor on every registered object so none
 * is left hanging in place.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Magnetiser.
/// </summary>
public class Magnetiser : MonoBehaviour 
{
	private float minimumForce = 1000;
	private float forceMultipliedByMass = 1000;

	public GameObject anchor;

	private ArrayList gameObjects;

	private Vector3 direction;

	public bool active = true;

	public GameObject boltAnimations;

	private AudioSource magneticPulseSound;

	public void Awake()
	{
		gameObjects = new ArrayList();
		// cache magneticPulseSound so we can turn it off when disabled
		magneticPulseSound = gameObject.GetComponent<AudioSource>();
	}
									
	private void Start()
	{
		if (active)
		{
			// Both branches use boltAnimations, so it must be assigned before Start runs.
			RemoteActivate();
		}
		else
		{
			RemoteDeactivate();
		}
	}

	public void AddObject(GameObject go)
	{
		if (go.transform.rigidbody)
		{
			if (go.transform.rigidbody.useGravity)
			{
				gameObjects.Add(go);
			}
		}
	}

	public void AddForceForObject(GameObject trappedObject)
	{
		Vector3 pos = transform.position;
		pos.z = 0;
		Vector3 vpos = trappedObject.transform.position;
		vpos.z = 0;

		direction = pos-vpos;
		direction.Normalize();

		float distance = Vector3.Distance( pos, vpos );

		float n = distance / 500;
		if (n>1) n=1;



		float forceF = minimumForce + (forceMultipliedByMass * trappedObject.transform.rigidbody.mass);
		// Force grows linearly from forceF at 500 units or more to 5 × forceF at the centre. For
		// mass 2, forceF is 3000, and at 250 units (n 0.5) the force is (3000 + 12000 × 0.5) × 63
		// × fixedDeltaTime = 9000 × 63 × fixedDeltaTime.
		float force = (forceF + (4 * forceF) * (1-n)) * 63 * Time.fixedDeltaTime;

		trappedObject.transform.rigidbody.AddForce(direction * force);
	}
	
	private void FixedUpdate( )
	{
		if (anchor == null) return;
		if (!active) return;
		foreach (GameObject magnetisedObject in gameObjects)
		{
			if (magnetisedObject!=null && magnetisedObject.transform.rigidbody.useGravity )
			{
				AddForceForObject(magnetisedObject);
			}
		}
	
	}
	
	public void RemoveObject(GameObject go)
	{
		UnAnchor(go);
	
		gameObjects.Remove(go);
	}	

	public void Anchor(GameObject go)
	{
		if (go.transform.rigidbody)
		{
			if (go.transform.rigidbody.useGravity)
			{
				// Turning gravity off first takes this body out of the FixedUpdate pull loop.
				go.transform.rigidbody.useGravity = false;
				go.transform.rigidbody.constraints = RigidbodyConstraints.FreezeAll;
				Vector3 newVelocity = go.transform.rigidbody.velocity;
				newVelocity.x = 0;
				newVelocity.y = 0;
				newVelocity.z = 0;
				// Local scale is saved and written back after reparenting, so the body keeps its
				// previous localScale value under the magnet.
				Vector3 baseScale = go.transform.localScale;
				go.transform.rigidbody.velocity = newVelocity;
				go.transform.parent = this.transform;
				go.transform.localScale = baseScale;
			}
		}
	}

	public void UnAnchor(GameObject go)
	{
		if (go.transform.rigidbody)
		{
			go.transform.rigidbody.useGravity = true;
			// Only these three freeze bits are cleared, so the Z position and X/Y rotation freezes
			// set by Anchor's FreezeAll remain.
			go.transform.rigidbody.constraints &= ~RigidbodyConstraints.FreezeRotationZ;
			go.transform.rigidbody.constraints &= ~RigidbodyConstraints.FreezePositionX;
			go.transform.rigidbody.constraints &= ~RigidbodyConstraints.FreezePositionY;			
			Vector3 baseScale = go.transform.localScale;
			go.transform.parent = this.gameObject.transform.parent;
			go.transform.localScale = baseScale;
		}
	}

	public void RemoteActivate()
	{
		active = true;
		boltAnimations.renderer.enabled = true;
		PlayMagneticPulseSound();
	}
                                
	public void RemoteDeactivate()
	{
		active = false;	
		
		// remove any anchors, or components will
		// float forever
		foreach (GameObject magnetisedObject in gameObjects)
		{
			UnAnchor(magnetisedObject);
		}

		boltAnimations.renderer.enabled = false;
		
		StopMagneticPulseSound();
	}

	private void PlayMagneticPulseSound() 
	{ 
		// The AudioSource cached in Awake is replaced by what SoundManager returns, and that is
		// the one StopMagneticPulseSound stops.
		magneticPulseSound = SoundManager.instance.Play("magnet loop", this.gameObject);
	} 

	private void StopMagneticPulseSound() 
	{
		if (magneticPulseSound != null) 
		{ 
			magneticPulseSound.Stop();
		}
	}
}
