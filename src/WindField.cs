using UnityEngine;

/// <summary>
/// Wind field is the trigger for the WindForce script.
/// </summary>
public class WindField : MonoBehaviour 
{
	public WindForce windForce;

	private void OnTriggerEnter(Collider other)
	{
		// With no WindForce set, objects entering or leaving are ignored.
		if (windForce != null)
		{
			windForce.AddObject(other.gameObject);
		}
	}
	
	private void OnTriggerExit(Collider other)
	{
		if (windForce != null)
		{
			windForce.RemoveObject(other.gameObject);
		}
	}
}
