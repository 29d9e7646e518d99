/*
 * Pushes gravity-affected rigidbodies registered through AddObject, which WindField calls from its
 * trigger, on every frame. The push goes in one direction derived from this object's Z rotation
 * via ConvertRotatedPoint, and its strength depends on the body's mass and its XY distance from
 * this object.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Wind force.
/// </summary>
public class WindForce : MonoBehaviour 
{
	private float minimumForce = 1000;
	private float forceMultipliedByMass = 1000;

	private ArrayList gameObjects;
	
	public void Awake()
	{
		gameObjects = new ArrayList();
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
		Vector3 npos = pos;
		npos.x = -100;
		npos.y = 0;
		
		// need to convert the direction to launch based on
		// how much we are rotated! This converts based on 
		// how much rotation we have on top
		Vector3 forcePosition = DallaVo.NPConverter.ConvertRotatedPoint( pos, npos, -transform.eulerAngles.z );
		
		Vector3 direction = (pos-forcePosition);
		direction.Normalize();
		
		Vector3 vpos = trappedObject.transform.position;
		vpos.z = 0;
		
		float distance = Vector3.Distance( pos, vpos );

		float n = distance / 500;
		if (n>1) n=1;

		// For mass 1, forceF is 2000 × 100 × deltaTime. The applied force rises linearly from that
		// value at 500 units or more to five times it at the centre.
		float forceF = (minimumForce + (forceMultipliedByMass * trappedObject.transform.rigidbody.mass)) * 100 * Time.deltaTime;
		float force = forceF + (4 * forceF) * (1-n);

		trappedObject.transform.rigidbody.AddForce(direction *  force);
	}
	
	public void Update( )
	{
		foreach (GameObject go in gameObjects)
		{
			if (go!=null && go.transform.rigidbody.useGravity )
			{
				AddForceForObject(go);
			}
		}
	}
	
	public void RemoveObject(GameObject go)
	{
		gameObjects.Remove(go);
	}	
}
