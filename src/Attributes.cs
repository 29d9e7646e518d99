/*
 * Stores three public boolean flags, all false by default, for other components to read.
 */
using UnityEngine;


public class Attributes : MonoBehaviour
{
	public bool includedInCameraFrame = false;
       public bool dontMoveCameraUntilStopped = false;
       public bool dontMoveCameraUntilDestroyed = false; 
}
