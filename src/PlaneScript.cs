using UnityEngine;
using DallaVo;

/// <summary>
/// Drives one paper plane through three phases: dragged under the finger (flicking), scripted
/// flight, then Rigidbody physics after a hit or once forward speed drops too low.
/// </summary>
public class PlaneScript : MonoBehaviour 
{
    //----------------------------------------------------------------------------------------------------------------------
    //--------------------------- Public Variables -----------------------------------------------------------------------

    public float paddingAboveTouch = 200f;

    public float amountToLowerPlaneOverTime = 4;
    public float amountToLowerPlaneAngleOverTime = 40;
    public float velocityStartingBoost = 22;
    public float flickLengthValue = 750;
    public float maxLaunchVelocity = 1000;
    public float minLaunchVelocity = 600;

    public float speedup_value = 850;
    public float slowDownValue = 180;
    public float angleChangeSpeed = 200;
    public float angleThreshold = 1000;
    private float maxAngle = 45;

	public float gravityValue = 200;


    //----------------------------------------------------------------------------------------------------------------------
    //--------------------------- Private Variables ----------------------------------------------------------------------
    private Vector2 velocity;
    private Vector2 flickStartingVector;
    private float timeElapsedForFlick;
    private bool planeCanBeReleasedFromFlick;
    private bool levelOutThePlane;
    private int pixelsMovedForFlick;
    private float flickTargetAngle;

    private float planeAngle;
    private Vector2 lastTouchPosition;
    private Vector3 angleVector;

    private bool beenHit = false;
    private bool _bombDropped;
    private bool _flickingInProgress = false;
    private bool _flightInProgress = false;

    private Vector3 touchPosition;

    // keep track of how far the plane has travelled
    public float distanceTravelled = 0.0f;

    //-------------------- New Physics Version Variables -------------------------------------
    private bool usePhysics = false;


	//--------------------------- Fade Out Variables -----------------------------
	Color color;
	private float alphaValue = 1.0f;
	private float pauseUntilFadeTimer = 5.0f;
	private bool  fadingOut = false;
    //----------------------------------------------------------------------------
    //--------End of New Physics Version Variables --------------------------------

    //Auto Detonation Variables
	private float timeElapsedToReleaseBomb = 0.4f;


    //-------------------- Awake and Start ---------------------------------------------------
    void Awake()

	{
		color = gameObject.renderer.material.color;
		hitTestRay = new Ray(new Vector3(0,0,0), new Vector3(0,0,0));
	}

    void Start()
    {
        angleVector = new Vector3(0,0,0);
        flickStartingVector = new Vector2(0,0);
        velocity = new Vector2(0,0);
        touchPosition = new Vector3(0,0);
    }

    //-------------------- End of Awake and Start -------------------------------------------

    //-------------------- Update -----------------------------------------------------------
    void Update()
    {
		if (GameManager.Instance.Paused) {
			return ;
		}

        if (_flickingInProgress == true)
            timeElapsedForFlick +=  Time.deltaTime;

        UpdatePlane();

		if (fadingOut) {
			UpdateFadingOutPlane();
		}
	}

	private void FadeOutPlane() {

		if (fadingOut) {
			return;
		}

		fadingOut = true;
	}
	
	private void UpdateFadingOutPlane() {
		bool plane_is_paused = false;

		// The plane stays visible for 5 s; on the first faded frame it is moved 100 units back in
		// z to sit behind the terrain.
		if (pauseUntilFadeTimer > 0) { 
			plane_is_paused = true;
		}

		pauseUntilFadeTimer -= Time.deltaTime;
		
		if (pauseUntilFadeTimer <= 0) {
			if (plane_is_paused) {
				//the first time the plane starts to fade, don't fade in front of the terrain, move it back behind
				Vector3 pos = transform.position;
				pos.z -= 100;
				transform.position = pos;
			}

			// Full opacity fades out in about 1.33 s, and the object is destroyed once alpha
			// reaches 0.
			alphaValue -= Time.deltaTime * 0.75f;
			
			if (alphaValue <= 0) {
				alphaValue = 0;
				
				GameManager.Instance.DestroyObject(gameObject, true);
			}

			color.a = alphaValue;

			renderer.material.color = color;
		}

	}

    //-------------------- End of Update ----------------------------------------------------

    //-------------------- Plane Movement Control -------------------------------------------   

    public bool flightInProgress
    {
        set{}
        get
        {
            return _flightInProgress;
        }
    }

    public bool flickingInProgress
    {
        set {}
        get
        {
            return _flickingInProgress;
        }
    }

    void UpdatePlane()
    {
        // After a hit the plane only waits for its Rigidbody to sleep; setting _bombDropped stops
        // the game manager from being told more than once.
        if (beenHit == true) 
        {
            if (_bombDropped == false && rigidbody.IsSleeping())
            {
                GameManager.Instance.PlaneFellAsleepWithNoBomb();
                _bombDropped = true;
            }

            return;
        }

        if (_flickingInProgress == true)
        {
            UpdateFlicking();
        }
        else if (_flightInProgress == true)
        {
            UpdateFlight();
            // Counts down from 0.4 s so dropBomb refuses a bomb for that long after launch.
            timeElapsedToReleaseBomb-= Time.deltaTime;

        }
    }

    void UpdateFlicking()
    {
        // A plane held tilted for more than 2 seconds is eased back to level at angleChangeSpeed
        // degrees per second.
        if (timeElapsedForFlick > 2 && planeAngle != 0 && !levelOutThePlane) {
            levelOutThePlane = true;
        }

        if (levelOutThePlane) {

            if (planeAngle > 0) {
                planeAngle -= angleChangeSpeed * Time.deltaTime;

                if (planeAngle < 0) {
                    planeAngle = 0;
                    levelOutThePlane = false;
                    flickTargetAngle = 0;
                }
            } else {
                planeAngle += angleChangeSpeed * Time.deltaTime;

                if (planeAngle > 0) {
                    planeAngle = 0;
                    levelOutThePlane = false;
                    flickTargetAngle = 0;
                }
            }

        } else {
            if (planeAngle != flickTargetAngle) {

                if (flickTargetAngle != 0) {
                    
                    // Moves toward the target at ten times the target per second, so the clamp
                    // below stops any overshoot.
                    planeAngle = planeAngle + (flickTargetAngle * 10) * Time.deltaTime;

                } else if (planeAngle > 0) {

                    planeAngle -= 10 * Time.deltaTime;
                    if (planeAngle < 0) {
                        planeAngle = 0;
                    }

                } else {

                    planeAngle += 10 * Time.deltaTime;

                    if (planeAngle > 0) {
                        planeAngle = 0;
                    }

                }
            }

            if (flickTargetAngle > 0) {
                if (planeAngle > flickTargetAngle) {
                    planeAngle = flickTargetAngle;
                }
            } else if (flickTargetAngle < 0) {
                if (planeAngle < flickTargetAngle) {
                    planeAngle = flickTargetAngle;
                }
            }
        }

        angleVector.z = planeAngle;
        transform.rotation = Quaternion.Euler(angleVector);
    }

    void UpdateFlight()
    {
        if (usePhysics) 
        {
			return ;
        }

        float oldAngle = planeAngle;
        Vector2 previousPosition = transform.position;
        Vector2 newPosition = transform.position;

        //1. apply gravity to velocity (reduce the x velocity for up angles, speed it up for down angles)
        float sinAngle = (float)System.Math.Sin(planeAngle.ConvertToRadians());

        float speedupNumber = 0.0f;
        if (sinAngle > 0)
        {
            speedupNumber = slowDownValue * sinAngle;
        }
        else
        {
            speedupNumber = speedup_value * sinAngle;
        }

        velocity.x -= speedupNumber * Time.deltaTime;

        //2. Determine distance travelled
        newPosition.y -= 
            4 * 
            (((velocity.x * -(float)System.Math.Sin(planeAngle.ConvertToRadians()))) * 0.3f) * Time.deltaTime;

        newPosition.x += velocity.x * 1.4f * Time.deltaTime;

		newPosition.y -= gravityValue * Time.deltaTime;

	

		//rotate plane
		//rotate plane base on X velocity
		float pull_down_rate = 0.00005f;
		float pull_up_rate = 0.0003f;

		// Below angleThreshold the nose drops with the square of the shortfall; above it the nose
		// lifts six times as fast per unit squared. At the default 1000 a launch never exceeds, so
		// the nose always drops here.
		if ((velocity.x - angleThreshold) < 0) {
			planeAngle -= (velocity.x - angleThreshold) * (velocity.x - angleThreshold) * pull_down_rate * Time.deltaTime;
		} else {
			planeAngle += (velocity.x - angleThreshold) * (velocity.x - angleThreshold) * pull_up_rate * Time.deltaTime;
		}

        //we also want to fall back down because of gravity too!
        planeAngle -= gravityValue * Time.deltaTime;

        if (planeAngle > maxAngle) {
            planeAngle = maxAngle;
        } else if (planeAngle < -maxAngle){
            planeAngle = -maxAngle;
        }

        angleVector.z = planeAngle;
        transform.rotation = Quaternion.Euler(angleVector);
        //End of plane rotation

        //4. Re-compute object's position
        transform.position = newPosition;
		
		distanceTravelled += (newPosition.x - previousPosition.x);

        //5. check whether we should start using complete physics 
        //Changes to new behavior based on new velocity
        if (velocity.x < 185)
        {
            ChangeToPhysicsBehavior();
        }
    }

    void animatePlaneSprite()
    {

    }

    public bool bombDropped
    {
        set {}
        get
        {
            return _bombDropped;
        }
    }

    public bool dropBomb()
    {
        if (_bombDropped == true)
        {
            return false;
        }

		// No bomb until 0.4 s of flight have passed.
		if (timeElapsedToReleaseBomb > 0 )
		{
			return false ;
		}

        _bombDropped = true;

        GameObject thisBomb = (GameObject)Object.Instantiate(Resources.Load("Bomb Prefab"), transform.position, Quaternion.identity);

        if (thisBomb.rigidbody)
        {
            // The bomb inherits only the plane's forward speed, not its vertical speed.
            thisBomb.rigidbody.velocity = new Vector3(velocity.x, 0, 0);
        }

        BombManager.Instance.newBomb(thisBomb);

        GameManager.Instance.CameraTarget = thisBomb;

        return true;
    }

    //This is a public method that is called by the input manager when someone touches their screen
    public void touchDown(NPTouch touch)
    {
        //If the plane is moving, we don't want to allow the user to control the plane
        if (_flickingInProgress)
        {
            return;
        }

        int originalTouchX = (int)touch.position.x;
        int originalTouchY = (int)touch.position.y;

        lastTouchPosition = touch.position;

        if (_flightInProgress == false)
        {
            timeElapsedForFlick = 0;

            _flickingInProgress = true;
			planeCanBeReleasedFromFlick = false;

            flickStartingVector.x = originalTouchX;
            flickStartingVector.y = originalTouchY;


            Camera gameCamera = GameManager.Instance.sceneManager.mainCamera;
            Vector3 newTouch = gameCamera.ScreenToWorldPoint(new Vector3(originalTouchX, originalTouchY, gameCamera.nearClipPlane));

            Vector3 pos = transform.position;
            pos.x = newTouch.x;
            pos.y = newTouch.y;

            // The plane sits paddingAboveTouch world units above the finger so the finger does not
            // hide it.
            pos.y += paddingAboveTouch;

            pos = ValidateMovingPastVerticalThreshold(pos);

            transform.position = pos;
        }
    }

    //This is a public method that is called by the input manager when someone moves their finger around their iphone
    public void touchMove(NPTouch touch)
    {
        if (_flightInProgress || !_flickingInProgress)
        {
            return;
        }
		
		bool kick_out_with_touch_up = false;

        //get the camera from the scene manager because the main camera sometimes loses a reference to its script, 
        // which is necessary to convert screenspace to world space

        Camera cam = GameManager.Instance.sceneManager.mainCamera;

        int originalTouchX = (int)touch.position.x;
        int originalTouchY = (int)touch.position.y;

        touchPosition.x = originalTouchX;
        touchPosition.y = originalTouchY;
        touchPosition.z = cam.nearClipPlane;

        Vector3 newTouch = cam.ScreenToWorldPoint(touchPosition);

        newTouch.y += paddingAboveTouch;

        int previousTouchX = (int)lastTouchPosition.x;
        int previousTouchY = (int)lastTouchPosition.y;

        //keep z position the same as current plane z position
        newTouch.z = transform.position.z;
		
		
		//if the plane is launching towards a good flight path, and they attempt to attack down onto the floor to
		//slow down the plane, this will let our code know to not let the plane be kicked downward into the floor, 
		//and actually move at a good rate upward to continue giving the player a good flight
		Vector3 current_position = transform.position;
		bool plane_moving_out_of_danger = true;
		RaycastHit hit;
		hit = new RaycastHit();
		// If this drag would bring the plane within 100 units of the terrain below, it is held 100
		// units above the terrain, and the top-edge clamp is skipped for this move.
		if (Physics.Raycast(current_position, Vector3.down, out hit)) {
			GameObject hit_object = hit.collider.gameObject;

			if (hit_object.tag == "Terrain") {
				//terrain has been detected
				float current_distance_to_terrain = hit.distance;

				float distance_for_new_vector = current_position.y - newTouch.y;

				//first, check if they're going downward
				if (distance_for_new_vector > 0f) {

					//second, check if they're pushing towards the floor, and they're too close to the terrain
					float minimum_distance = 100.0f;
				
					float ending_distance = current_distance_to_terrain - distance_for_new_vector;

					if (ending_distance < minimum_distance) {
					
						//move the new vector so they're not pushing the plane downwards
						newTouch.y = current_position.y -current_distance_to_terrain + minimum_distance;
						plane_moving_out_of_danger = false;
					}
				}
			}
		}
		

		if (plane_moving_out_of_danger) {
    		newTouch = ValidateMovingPastVerticalThreshold(newTouch);
		}
		
		//If the user has dragged the plane past the right edge of the screen, launch it now!
        float width = cam.CameraWidthInWorldCoordinates(CameraAdditions.maximumZoomIn, CameraAdditions.screenWidth);
        float halfWidth = width / 2.0f;
        Vector3 spawnPosition = GameManager.Instance.sceneManager.planeSpawnPosition;
        float offScreenRightEdgeX = spawnPosition.x + halfWidth;

        // Dragging past the right edge of the screen as seen from the spawn point launches the
        // plane without waiting for touch up.
        if (newTouch.x > offScreenRightEdgeX) {
            kick_out_with_touch_up = true;
        }

		transform.position = newTouch;

        int lateralThreshold = 2;

		//We keep track of this to determine how much sensitivity the flick needs to have when it's released
		float diffX = 0.0f;

		if (originalTouchX > previousTouchX) {
			diffX = originalTouchX - previousTouchX;
		} else {
			diffX = previousTouchX - originalTouchX;
		}







        // Only horizontal moves of more than 2 pixels count toward the flick and set a new target
        // angle.
        if (diffX > lateralThreshold)
        {
            
            //Player has flicked past the specified length for a flick action
            levelOutThePlane = false;

			//We change this back to false ONLY if the flick has taken more than 2 seconds, so a slow drag
			//that is held past the threshold does not launch the plane when released
			if (timeElapsedForFlick > 2) {
            	planeCanBeReleasedFromFlick = false;
			}
			
			bool dealWithPenalty = false;
			
			// Dragging left resets the flick distance and start point, so the plane cannot be
			// released until the finger moves right again.
			if (originalTouchX < previousTouchX)
			{
				dealWithPenalty = true;
				planeCanBeReleasedFromFlick = false;
				
				pixelsMovedForFlick = 0;
				flickStartingVector.x = 0;
				flickStartingVector.y = 0;
			} 
			else 
			{
				// The first rightward move restarts the flick timer and start point, so launch
				// speed is measured from here.
				if (_flickingInProgress == true && 
					planeCanBeReleasedFromFlick == false)
				{
					timeElapsedForFlick = 0;
					planeCanBeReleasedFromFlick = true;
					
					flickStartingVector.x = originalTouchX;
					flickStartingVector.y = originalTouchY;
				}
				
				pixelsMovedForFlick += (int)diffX;
			}

			
			float diffY = originalTouchY - previousTouchY;
			diffX = originalTouchX - previousTouchX;
			
			// Both diffX and d are nonzero on this path, so the asin never divides by zero; the
			// result is the pitch of this move in degrees.
			float d = (float)System.Math.Sqrt(diffY*diffY + diffX*diffX);
			float angle = NPConverter.ConvertToDegrees((float)System.Math.Asin(diffY/d));
			
			if (dealWithPenalty) {
				angle = -angle;
			}
				
			flickTargetAngle = angle; 
        }


        lastTouchPosition = touch.position;
		
		if (kick_out_with_touch_up) {
			launchPlane(lastTouchPosition);
			forcedLaunch = true;
			// The flight starts now, with the finger still down.
			_flickingInProgress = false;
			
			GameManager.Instance.PlaneLaunched(this);
		}
    }

	public bool forcedLaunch = false;

	Ray hitTestRay;

	//checks for going a minimum amount past the top edge of the screen to start the plane
	Vector3 ValidateMovingPastVerticalThreshold(Vector3 newPlanePosition) {
		
		float padding_past_screen = 30.0f;
		
		//pre-iap purchase players will not be able to move up as far
		if (!PurchaseManager.Instance.purchasedIAPBefore) {
			padding_past_screen = 200.0f;
		}

		Camera cam = GameManager.Instance.sceneManager.mainCamera;
		Vector3 spawn_point = GameManager.Instance.sceneManager.planeSpawnPosition;
		
		//Get the world coordinates of the entire camera at full zoom-in, so the threshold does not
		//change with how close or far away the camera is zoomed in
		float height = cam.CameraHeightInWorldCoordinates(CameraAdditions.maximumZoomIn, CameraAdditions.screenHeight);
		float halfHeight = height / 2.0f;
		
		spawn_point = GameManager.Instance.sceneManager.planeSpawnPosition;
		float top_edge_y = spawn_point.y + halfHeight - padding_past_screen;

		// Keeps the plane below the top of the screen at full zoom-in, less a margin that is
		// larger for players who have made no purchase.
		if (newPlanePosition.y > top_edge_y) {
			newPlanePosition.y = top_edge_y;
		}


		return newPlanePosition;
	}

    //This is a public method that is called by the input manager when someone stops touching their screen
    public void touchUp(NPTouch touch)
    {
        //Leave plane flight if the neccessary criteria has been met
        if (_flickingInProgress == true &&
            _flightInProgress == false &&
            timeElapsedForFlick < 2 &&
            planeCanBeReleasedFromFlick == true &&
			GameManager.Instance.gameOver == false)
        {
            launchPlane(touch.position);
        }

        _flickingInProgress = false;
    }

	public void touchCancel(NPTouch touch)
	{
		if (_flickingInProgress == false)
		{
			return;
		}

		// A cancelled touch never launches; it only ends the drag.
		planeCanBeReleasedFromFlick = false;

		touchUp(touch);
	}

	void launchPlane(Vector2 lastPosition) {

		_flightInProgress = true;

		// Launch speed grows with the distance from the flick start to the release point and
		// shrinks with flick time, e.g. 100 px in 0.2 s gives 100*0.3*22 - 0.2*750 = 510, which is
		// then raised to the 600 minimum.
		velocity.x = ((lastPosition - flickStartingVector).magnitude * 0.3f) * velocityStartingBoost;
		velocity.x -= timeElapsedForFlick * flickLengthValue;

		// A flick that moved fewer than 6 pixels to the right always launches at minimum speed,
		// whatever its length.
		if (velocity.x <= minLaunchVelocity || pixelsMovedForFlick < 6) {
			velocity.x = minLaunchVelocity;
		} else if (velocity.x > maxLaunchVelocity) {
			velocity.x = maxLaunchVelocity;
		}

		GameManager.Instance.CameraTarget = gameObject;

	}

    void OnCollisionEnter(Collision other)
    {
        if (beenHit == true)
        {
            return;
        }

		// Hits from the plane's own bomb do not count as crashing.
		if (other.gameObject.tag == "Bomb") {
			return;
		}

        if (_flightInProgress == true)
        {
            beenHit = true;
            ChangeToPhysicsBehavior();

			// A crash hands the plane to physics and starts the fade that later destroys it.
			FadeOutPlane();
        }
    }
    //-------------------- end of Plane Movement Control ------------------------------------

    //-------------------- Private Method -----------------------------------------

    void ChangeToPhysicsBehavior()
    {
        usePhysics = true;
        
        rigidbody.velocity = velocity;
        rigidbody.useGravity = true;
        rigidbody.isKinematic = false;
        // Frees Z rotation and X/Y movement so the Rigidbody can tumble and fall; other
        // constraints are kept.
        rigidbody.constraints = rigidbody.constraints & ~RigidbodyConstraints.FreezeRotationZ;
        rigidbody.constraints = rigidbody.constraints & ~RigidbodyConstraints.FreezePositionX;
        rigidbody.constraints = rigidbody.constraints & ~RigidbodyConstraints.FreezePositionY;
    }
}
