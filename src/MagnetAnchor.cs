/*
 * Passes objects entering this trigger to the linked Magnetiser's Anchor method, when one is set.
 */
using UnityEngine;

public class MagnetAnchor : MonoBehaviour {

	public	Magnetiser	magnetiser;		//	our manetiser classs
		
	void	OnTriggerEnter	( Collider other )	{ if ( magnetiser ) magnetiser.Anchor( other.gameObject ); }	//	Cuztomized

}
