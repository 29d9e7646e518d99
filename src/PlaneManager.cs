/*
 * Routes touch input to one selected plane. A touch that hits a plane picks it up, moves and
 * releases pass through to that plane, and a touch while it flies drops its bomb.
 * canSelectNextPlane switches between picking and bombing, and it reopens after a bomb, a release
 * that neither launches nor leaves a flick or forced launch running, or a cancel. Launches are
 * reported to GameManager. Distances of destroyed planes are summed into a stat when this object
 * is destroyed.
 */
using UnityEngine;

public class PlaneManager : NPTouchComponent
{
	
	private static PlaneManager mInstance = null;
	private static object _lock = new object();
	
	private Ray hitTestRay;
	private PlaneScript selectedPlaneScript;
	
	// We need to set this to true when we are allowed to select next plane to spawn.
	public bool canSelectNextPlane = true;
	
	/// <summary>
	/// Speed below which a plane under gravity no longer counts as active.
	/// </summary>
	public float stoppedNotificationSpeed = 5f;

	/// <summary>
	/// Sum from DestroyPlane calls; it is added to the plane distance stat in OnDestroy and then
	/// reset.
	/// </summary>
	private float totalDistanceTravelled = 0f;
	// Use this for initialization
    private void Awake () {
        hitTestRay = new Ray(new Vector3(0, 0, 0), new Vector3(0, 0, 0));
    }
    
	private void Start ()
	{
		
		
	}


	private void OnDestroy () {
		Constants.IncStat(Constants.STATSPlaneDistance, totalDistanceTravelled);
		totalDistanceTravelled = 0f;
	}
	
	/// <summary>
	/// No selection gives false. Gravity off gives true. Otherwise the plane must be faster than
	/// stoppedNotificationSpeed: at the default of 5, a speed of 3 gives false.
	/// </summary>
	public bool PlaneActive {
		get {
			if (selectedPlaneScript == null) {
				return false;
			}
			else {
				if (!selectedPlaneScript.rigidbody.useGravity) {
					return true;
				}
				else {
					if (selectedPlaneScript.rigidbody.velocity.magnitude > stoppedNotificationSpeed) {
						return true;
					}
				}
			}
			return false;
		}
		set {
			
		}
	}
	
	public void DestroyPlane (GameObject plane) {
		PlaneScript planeScript = plane.GetComponent<PlaneScript>();
		if (planeScript != null) {
			totalDistanceTravelled += planeScript.distanceTravelled;
		}
	}
	
	public bool planeInFlight {
		get {
			if (selectedPlaneScript == null) {
				return false;
			}
			return selectedPlaneScript.flightInProgress;
		}
		set {
		}
	}
	
	public bool planeFlickInProgress {
		get {
			if (selectedPlaneScript == null) {
				return false;
			}
			return selectedPlaneScript.flickingInProgress;
		}
		set {
		}
	}
	
	public bool bombDropped {
		get {
		bool retValue = false;
			if (selectedPlaneScript != null) {
				retValue = selectedPlaneScript.bombDropped;
			}
			return retValue;
		}
		set {
		}
	}
	
	/// <summary>
	/// True when the flag is set, when nothing is selected, or when the selected plane has already
	/// dropped its bomb.
	/// </summary>
	public bool CanSelectNextPlane {
		get {
			if (canSelectNextPlane) {
				return true;
			}
			
			if (selectedPlaneScript) {
				return selectedPlaneScript.bombDropped;
			}
			return true;
		}
		set {
		}
	}
	
	/// <summary>
	/// While selection is open, a touch picks a plane only if the raycast from its world point
	/// along +z first hits a Plane-tagged object with a PlaneScript that is neither being flicked
	/// nor flying. Picking closes selection and asks GameManager to pan to the start view. While
	/// selection is closed and the plane flies, the touch tries to drop its bomb, and a drop
	/// reopens selection.
	/// </summary>
	public override bool touchDown (NPTouch touch)
    {
		if (CanSelectNextPlane) {
			Vector3 worldCoords = TouchManager.Instance.worldCoordinatesOfTouch;
			hitTestRay.origin = worldCoords;
	        hitTestRay.direction = Vector3.forward;
	        
	        RaycastHit hit;
	        hit = new RaycastHit();
	        if (Physics.Raycast(hitTestRay, out hit))
	        {
				GameObject hitObject = hit.collider.gameObject;
				if (hitObject.tag != "Plane") {
		            return false;
				}
				
				PlaneScript pScript = hitObject.GetComponent<PlaneScript>();
				if (pScript == null)
					return false;
				if (pScript.flickingInProgress || pScript.flightInProgress) {
					return false;
				}
				
	            selectedPlaneScript = pScript;
	            
				selectedPlaneScript.touchDown(touch);
				canSelectNextPlane = false;
				GameManager.Instance.MoveBackToStart();
				return true;
			}
		}
		else if (planeInFlight) {
			// drop bomb
            if (selectedPlaneScript == null) {
                return false;
            }
			if (selectedPlaneScript.dropBomb()) {
				Constants.IncStat(Constants.STATSBombsDropped);
				canSelectNextPlane = true;
				return true;
			}
		}
        return false;
	}
	
	public override bool touchMove (NPTouch touch)
    {
        if (selectedPlaneScript) {
        	selectedPlaneScript.touchMove(touch);
			return true;
		}
        return false;
	}
	
	/// <summary>
	/// wasInFlight is read before forwarding, so a launch is reported once, on the release that
	/// starts the flight.
	/// </summary>
	public override bool touchUp (NPTouch touch)
    {
	    if (selectedPlaneScript) {
	    	bool wasInFlight = selectedPlaneScript.flightInProgress;
			selectedPlaneScript.touchUp(touch);
			if (selectedPlaneScript.bombDropped) {
				return true;
			}
			else if (selectedPlaneScript.flightInProgress && !wasInFlight) {
				GameManager.Instance.PlaneLaunched(selectedPlaneScript);
			}
			else if (!selectedPlaneScript.flickingInProgress && !selectedPlaneScript.forcedLaunch) {
				canSelectNextPlane = true;
			}
			return true;
		}
		return false;
	}
	
    public override void touchCancel(NPTouch touch) {
	    if (selectedPlaneScript) {
			selectedPlaneScript.touchCancel(touch);
			// A cancelled touch launches nothing, so the plane can be picked again.
			if (!selectedPlaneScript.flightInProgress) {
				canSelectNextPlane = true;
			}
		}
	}
	
	/// <summary>
	/// Builds a holder GameObject with a new PlaneManager on first access; the null check runs
	/// outside the lock.
	/// </summary>
	public static PlaneManager Instance {
        get {
			if (mInstance == null) {
        		lock(_lock) {
					mInstance = new GameObject("PlaneManager_ClassContainer").AddComponent<PlaneManager>();
				}
			}
            return mInstance;
        }
    }


}
