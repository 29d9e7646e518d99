/*
 * A trigger volume that pulls gravity-affected rigidbodies toward its centre while active,
 * squeezing their X and Y scale as they approach. Within 50 units a body is handed to
 * outputTeleporter. That teleporter moves it to its own XY position, restores its scale and
 * records it in gameObjectsTeleported, so its AddObject ignores the body until it leaves that
 * trigger. Removals are queued and applied after the force loop in FixedUpdate.
 */
using UnityEngine;
using System.Collections;


/// <summary>
/// Teleporter.
/// </summary>
public class Teleporter : MonoBehaviour 
{
	public bool enabledOnStart = true;

	private float minimumForce = 1000;
	private float forceMultipliedByMass = 1000;

	private ArrayList gameObjects;
	private ArrayList gameObjectsToRemove;
	private ArrayList gameObjectsTeleported;

	public Teleporter outputTeleporter;

	private Vector3 direction;

	private bool forceActive = false;
	
	public void Awake()
	{
		gameObjects = new ArrayList();
		gameObjectsToRemove = new ArrayList();
		gameObjectsTeleported = new ArrayList();
	}
								
	public void Start()
	{			
		if (enabledOnStart) RemoteActivate();	
	}
	
	public void AddObject(GameObject go)
	{	
		if (go.transform.rigidbody)
		{
			// Skipping bodies listed in gameObjectsTeleported keeps a body that has just arrived
			// from being pulled straight back in; OnTriggerExit clears the entry.
			if (go.tag != "Plane" &&  gameObjectsTeleported.IndexOf(go)<0 && go.transform.rigidbody.useGravity)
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
		if (n>1) n = 1;
		
		// Within 100 units (n < 0.2), X and Y scale shrink in proportion to distance, floored at
		// 0.05; for example, 50 units gives n 0.1 and scale 0.5. Farther out, both are reset to 1.
		if (n < 0.2f)  
		{						
			Vector3 scale = trappedObject.transform.localScale;
			float f = n/0.2f;
			if (f<0.05f) f = 0.05f;

			scale.x = scale.y = f;
			trappedObject.transform.localScale = scale;
		}
		else
		{
			Vector3 scale = trappedObject.transform.localScale;
			scale.x = 1;
			scale.y = 1;
			trappedObject.transform.localScale = scale;
		}

		float forceF = minimumForce + (forceMultipliedByMass * trappedObject.transform.rigidbody.mass);
		float force = forceF + (4 * forceF) * (1-n);	

		trappedObject.transform.rigidbody.AddForce(direction * force );

		if (n < 0.1f)
		{
			Teleport(trappedObject);
		}
	}
	
	public void FixedUpdate( )
	{
		if (!forceActive) return;

		foreach (GameObject go in gameObjects)
		{
			if (go!=null && go.transform.rigidbody.useGravity )
			{
				AddForceForObject(go);
			}
		}
		
		foreach (GameObject go in gameObjectsToRemove)
		{
			gameObjects.Remove(go);
		}
		
		gameObjectsToRemove.Clear();
		
	}
	
	public void RemoveObject(GameObject go)
	{
		// Removal is deferred because Teleport calls this while FixedUpdate is looping over
		// gameObjects, and changing an ArrayList during foreach throws.
		gameObjectsToRemove.Add(go);
		gameObjectsTeleported.Remove(go);
	}	
	
	private void Teleport(GameObject go)
	{
		if (outputTeleporter)
		{
			SoundManager.instance.Play("teleport in3", gameObject);

			outputTeleporter.TransferTeleport(go);
			RemoveObject(go);
		}
	}
	
	
	public void TransferTeleport(GameObject go)
	{
		Vector3 newPos = go.transform.position;
		newPos.x = gameObject.transform.position.x;
		newPos.y = gameObject.transform.position.y;
		go.transform.position = newPos;
		gameObjectsTeleported.Add(go);
		Vector3 scale = go.transform.localScale;
		scale.x = 1;
		scale.y = 1;
		go.transform.localScale = scale;

		SoundManager.instance.Play("teleport out3", gameObject);
	}
	
	public void RemoteActivate()
	{
		forceActive = true;
		
		PackedSprite sprite = gameObject.GetComponent<PackedSprite>();
		if (sprite != null )
		{
			sprite.PlayAnim(0);
		}
	}

	public void RemoteDeactivate()
	{
		forceActive = false;	
		
		// Tracked bodies are dropped, so after reactivation only bodies that enter the trigger
		// again are pulled.
		gameObjects.Clear();
		
		
		PackedSprite sprite = gameObject.GetComponent<PackedSprite>();
		if (sprite != null )
		{
			sprite.StopAnim();
		}
	}

	private void OnTriggerEnter(Collider other)
	{
		AddObject(other.gameObject);
	}
	
	private void OnTriggerExit(Collider other)
	{
		RemoveObject(other.gameObject);
	}	
}
