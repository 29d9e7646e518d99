using UnityEngine;

public class RigidBodyManipulator : MonoBehaviour 
{
	public CollisionReaction collisionReaction;

	// Use this for initialization
	void Start () 
	{
	

	}
	
	// Update is called once per frame
	void Update () 
	{
		if (GameManager.Instance.Paused )return;


		// Adds a Rigidbody once the collision count goes above 4, unless the object already has one.
		if (this.collisionReaction  && this.collisionReaction.DEBUGCollisionCount > 4 && this.rigidbody == null)
		{
			this.gameObject.AddComponent("Rigidbody");
		}
	}
}
