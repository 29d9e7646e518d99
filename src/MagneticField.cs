/*
 * Adds objects entering this trigger to the linked Magnetiser and removes them on exit, doing
 * nothing when none is set.
 */
using UnityEngine;

public class MagneticField : MonoBehaviour {
	
	public	Magnetiser	magnetiser;		//	our manetiser classs

	void	OnTriggerEnter	( Collider other )	{ if ( magnetiser ) magnetiser.AddObject(other.gameObject); }	//	Cuztomized
	void	OnTriggerExit	( Collider other )	{ if ( magnetiser ) magnetiser.RemoveObject(other.gameObject); }	//	Cuztomized

}
