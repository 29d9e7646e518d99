/**
 * Class to manage touch activity.  This managea
 * passing updates to key components.
 */ 

using System;
using System.Collections;

using UnityEngine;

public class TouchManager : MonoBehaviour 
{
	// members 
	private Hashtable currentTouches;	// could use a map instead
	/// <summary>
	/// Picks between the touch path and the mouse path. The mouse is tracked as a single touch
	/// under the key "0".
	/// </summary>
	public bool useTouchEvents = false;	// otherwise will use mouse down up
	
	// A bit of an overhaul
	private ArrayList touchRecievers;

	private bool virginTouch = true;

	// if we hit an object this is used to store it for ref.
	private int layerForTouchedGameObject = -1;
	public Vector3 worldCoordinatesOfTouch = new Vector3();
	public Vector3 screenCoordinatesOfTouch = new Vector3();
	private string tagForTouchedGameObject;

	public bool VirginTouch
	{
		get { return virginTouch; }
        // The setter ignores writes, so virginTouch only changes inside this class.
        set { ;                   }
	}

	/// <summary>
	/// Awake this instance.
	/// </summary>
	
	void Awake()
	{
		currentTouches = new Hashtable();
		touchRecievers = new ArrayList();
		
		screenCoordinatesOfTouch = new Vector3(0.0f, 0.0f, 0.0f);
	}
	
	/// <summary>
	/// Update this instance.
	/// </summary>
	
	void Update () 
	{
		// While paused, input is still processed if touches are ongoing, so they can be cancelled
		// in HandleTouch.
		if ( GameManager.Instance.Paused && currentTouches.Count == 0 )	// saving time here. - or Game over but have to wait for events
			return;

		HandleInput();
	}

	/// <summary>
	/// Handles the mouse.
	/// </summary>
	/// <returns>
	/// <c>true</c> if this instance handle mouse; otherwise, <c>false</c>.
	/// </returns>

	private bool HandleMouse()
	{
		bool retVal = false;
		
		if (Input.GetMouseButtonDown(0)) 
		{
			retVal = true;
			Vector3 mousePosition = Input.mousePosition;
			MouseDown(mousePosition);
		}
		else
		{
			//Calculate this Hash of the mouse so we can retrieve it from the dictionary
			string key = string.Format("{0}", 0);
			NPTouch npTouch = updateExistingTouchFromMouse(key);
			
			//there was no touch for this key so we're done
			retVal = HandleTouch(npTouch, key);
		}
        
		return retVal;
	}

	
	/// <summary>
	/// Handles the touches.
	/// </summary>
	/// <returns>
	/// <c>true</c> if this instance handle touches; otherwise, <c>false</c>.
	/// </returns>
	private bool HandleTouches()
	{
		bool retVal = false;
		
		foreach (Touch touch in Input.touches)
		{
			if ( touch.phase == TouchPhase.Began) 
			{
				retVal = true;
				TouchDown( touch );
			}
			else
			{
				//Calculate this Hash of the touch so we can retrieve it from the dictionary
				string key = string.Format("{0}", touch.fingerId);
				NPTouch npTouch = updateExistingTouchFromTouch(touch, key);
			
				//there was no touch for this key so we're done
				retVal |= HandleTouch(npTouch, key);
			}
		} // for each touch
      
		return retVal;
	}

	/// <summary>
	/// Sets the touch ray cast.
	/// </summary>
	/// <param name="npTouch">
	/// A <see cref="NPTouch"/>
	/// </param>
	
	private void setTouchRayCast(NPTouch npTouch)
	{
		// Create a ray from the center of the camera through the touch position.
		// We use this to determine which game objects were touched.
		
		//note, touch doesn't work at the moment if the main camera is orthographic
		//add new position x, y, change in z
		screenCoordinatesOfTouch.x = npTouch.position.x;
		screenCoordinatesOfTouch.y = npTouch.position.y;
		// Uses the near clip plane as depth, so the world point lies on the near plane of the
		// scene camera.
		screenCoordinatesOfTouch.z = GameManager.Instance.sceneManager.mainCamera.nearClipPlane;
		
		//create the touch position in world space so we can figure out which game objects were touched
		worldCoordinatesOfTouch = GameManager.Instance.sceneManager.mainCamera.ScreenToWorldPoint(screenCoordinatesOfTouch);
	}
	
	/// <summary>
	/// updates existing touch from touch.
	/// </summary>
	/// <param name="key">
	/// A <see cref="System.String"/>
	/// </param>
	/// <returns>
	/// A <see cref="NPTouch"/>. Do we have an existing touch that we're updating
	/// </returns>
	
	private NPTouch updateExistingTouchFromTouch(Touch touch, string key)
	{
		NPTouch npTouch = (NPTouch)currentTouches[key];
		
		// A touch that began while paused, during game over, or blocked by the UI was never
		// stored, and it is ignored here.
		if ( npTouch == null ) // the touch ended before we could process this input - with no action it's harmless. No need to report - really
			return null;

		// update the touch details with what we got from the system
		npTouch.UpdateTouch(touch);
		
		return npTouch;
	}
	
	/// <summary>
	/// Handles the touches by the mouse and taking the input and making it a touch id.
	/// </summary>
	/// <returns>
	/// <c>true</c> if this instance update existing touch from mouse the specified key; otherwise, <c>false</c>.
	/// </returns>
	/// <param name='key'>
	/// If set to <c>true</c> key.
	/// </param>
	
	private NPTouch updateExistingTouchFromMouse(string key)
	{
		NPTouch npTouch = (NPTouch)currentTouches[key];
		
		if ( npTouch == null )	 // there was no mouse click to cause the input
			return null;

		//we got a response from the system so let's update that we know the touch has just occurred
		npTouch.UpdateMouse(Input.mousePosition, Input.GetMouseButtonUp(0));
		
		return npTouch;
	}

	/// <summary>
	/// Handle the input from either touch or mouse.
	/// </summary>

	private void HandleInput()
	{
		bool updateRecievers = false;
		
		if ( useTouchEvents )
		{
			updateRecievers = HandleTouches();
		}
		else
		{
			updateRecievers = HandleMouse();
		}
		
		if ( updateRecievers )
		{
			foreach(NPTouchComponent receiver in touchRecievers)
			{
				// it can happen that the reciever has already been killed and we'll get a null here.
				if ( receiver != null )
					receiver.touchesUpdated(); // could be more
			}
		}
	}

	/// <summary>
	/// Handles the touch proper.
	/// </summary>
	/// <param name="npTouch">
	/// A <see cref="NPTouch"/>
	/// </param>
	/// <param name="key">
	/// A <see cref="System.String"/>
	/// </param>
	/// <returns>
	/// A <see cref="System.Boolean"/>
	/// </returns>

	private bool HandleTouch(NPTouch npTouch, string key)
	{
		bool handled = false;
		
		if (npTouch != null) //there is an ongoing touch so let's process it
		{
			// Pausing cancels the touch's owner and drops the touch. Returning true still notifies
			// the receivers.
			if ( GameManager.Instance.Paused )
			{
				if(npTouch.parent) 
				{
					npTouch.parent.touchCancel(npTouch);
				}

				npTouch.parent = null;
				
				currentTouches.Remove(key);
				return true;
			}
			
			// Stationary touches skip the raycast and the callbacks.
			if ( npTouch.phase != TouchPhase.Stationary ) //if touch is stationary there's nothing to update
			{
				setTouchRayCast(npTouch);
				
				switch(npTouch.phase)
				{
					case TouchPhase.Moved:
						handled = true;
						touchMove(npTouch);
						break;
						
					case TouchPhase.Ended:
					case TouchPhase.Canceled: //remove this touch from our hash
						handled = true;
						touchUp(npTouch);
						npTouch.parent = null;
						// Removed after touchUp, so the owner sees the final position before the
						// touch is dropped.
						currentTouches.Remove(key);
						break;
				}
			}

			virginTouch = false;
		}
		
		return handled;
	}

	
	private void TouchDown(Touch touch)
	{
		if(GameManager.Instance.Paused) 
		{
			return;
		}
		
		if(GameManager.Instance.gameOver) 
		{
			return;
		}
		
		NPTouch npTouch = new NPTouch(touch);
		
		HandleTouchDown(npTouch);
	}

	
	private void MouseDown(Vector3 mousePosition)
	{
		// Unlike TouchDown, the mouse path does not check Paused, but HandleTouch cancels the
		// touch on the next frame.
		if(GameManager.Instance.gameOver) 
		{
			return;
		}
		
		NPTouch npTouch = new NPTouch(mousePosition);
		
		HandleTouchDown(npTouch);
	}

	// could pass in these to save the objects but we'll do this for now
	private void HandleTouchDown(NPTouch npTouch)
	{
		UIButton touchLayer = AppDelegate.instance.touchLayer;

		// if paused UI control is required
		bool isNotGUIState = true;

		// When a touch layer button exists and is not ACTIVE, the UI owns the input and the game
		// ignores the press.
		if(touchLayer != null) 
		{
			if(touchLayer.controlState != UIButton.CONTROL_STATE.ACTIVE) 
			{
				isNotGUIState = false;
			}
		}

		// break this main method down
		if(isNotGUIState == false) 
		{
			return;
		}
		
		setTouchRayCast(npTouch);
		
		// Only the first concurrent touch can grab the plane. If PlaneManager accepts it, it owns
		// that touch and the camera never sees it.
		if ( currentTouches.Count == 0 && PlaneManager.Instance.touchDown(npTouch) ) 
		{
			currentTouches.Add(string.Format("{0}", npTouch.fingerId), npTouch);
			npTouch.parent = PlaneManager.Instance;
			virginTouch = false;
			
			return;
		}
		
		if ( BombManager.Instance.touchDown(npTouch) ) return;
		
		// Panning is blocked while a plane flies or is being flicked, unless the bomb has already
		// been dropped.
		if ( PlaneManager.Instance.planeInFlight || PlaneManager.Instance.planeFlickInProgress ) 
		{
			// dirty, but allow people to place the bomb
			if(!PlaneManager.Instance.bombDropped) 
			{
				return;
			}
		}

		CameraTouchMove cameraTouchMove = GameManager.Instance.sceneManager.mainCamera.GetComponent<CameraTouchMove>();
		cameraTouchMove.touchDown(npTouch);
		// Hashtable.Add throws on a duplicate key, for example when a finger id is already being
		// tracked.
		currentTouches.Add(string.Format("{0}", npTouch.fingerId), npTouch);	
		npTouch.parent = cameraTouchMove;
		virginTouch = false;
	}

	private void touchMove(NPTouch touch)
	{
		if(touch.parent) 
		{
			touch.parent.touchMove(touch);
		}
	}

	private void touchUp(NPTouch touch)
	{
		if(touch.parent) 
		{
			touch.parent.touchUp(touch);
		}
	}

	// could be one register and unregister - easy clean. Seen the name better name both ways - fine for now. 
	/// <summary>
	/// Registers the component for update callback.
	/// </summary>
	/// <param name="comp">
	/// A <see cref="NPTouchComponent"/>
	/// </param>

	public void registerComponentForUpdateCallback(NPTouchComponent comp)
	{
		// Prevents double registration, so each receiver is notified once per update.
		if(touchRecievers.IndexOf(comp) == -1)
		{
			// add this to the touch element if it isn't already
			touchRecievers.Add(comp);
		}
	}

	/// <summary>
	/// Unregisters the component for update callback.
	/// </summary>
	/// <param name="comp">
	/// A <see cref="NPTouchComponent"/>
	/// </param>
	
	public void unregisterComponentForUpdateCallback(NPTouchComponent comp)
	{
		touchRecievers.Remove(comp);
	}
	
	// singleton stuff
	private static TouchManager mInstance = null;
    private static object _lock = new object();
	
    public static TouchManager Instance
    {
        get
		{
			if (mInstance == null) 
			{
	            lock (_lock) 
		        {
	                if (mInstance == null) 
	                {
	                    // Like ShopManager, it creates its own container and is not marked
	                    // DontDestroyOnLoad here.
	                    mInstance = new GameObject("TouchManager_ClassContainer").AddComponent<TouchManager>();                        
	                }
	            }
        	}
            return mInstance;
        }
    }	// end / singleton stuff
}
