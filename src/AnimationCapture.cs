/*
 * Holds an Inspector-assigned list of Animation components and has no behaviour of its own.
 */
using System.Collections.Generic;
using UnityEngine;

public class AnimationCapture : MonoBehaviour 
{	
	public List<Animation> animationsToStopCameraMovement;
}
