/*
 * On collision, pushes the other body along this object's up axis with a force that grows with its
 * speed (treated as at least 100) and its mass, scaled by frame time.
 */
using UnityEngine;


/// <summary>
/// Trampoline force.
/// </summary>
public class TrampolineForce : MonoBehaviour 
{
	public float power = 350;

	private void OnCollisionEnter(Collision other)
	{
		float speed = other.gameObject.transform.rigidbody.velocity.magnitude;
		if (speed<100) speed = 100;


		float forceF = 100000 + power * speed * other.gameObject.transform.rigidbody.mass;
		float force = forceF*15;

		other.transform.rigidbody.AddForce(transform.up * force * Time.deltaTime);


	}
}
