/*
 * Drives an orthographic camera from touch input: one finger drags the view, two fingers pinch to
 * change the orthographic size, and after release the camera coasts with decaying velocity or
 * eases back inside the scene bounds. Touch events arrive through the NPTouchComponent overrides.
 * touchDown registers for update callbacks, and touchesUpdated then sends each callback to
 * dragging or zooming. Update runs coasting and ping-back only while no touch is held. Scene
 * limits come from the CameraAdditions component on the same object. Dragging past a limit sets a
 * stretching flag, and touchUp turns that flag into a forced ping that the ping-back methods
 * consume.
 */
using UnityEngine;
using System;
using System.Collections;

public class CameraTouchMove : NPTouchComponent {
	/// <summary>
	/// Horizontal world-space drag delta of the most recent drag step, written by
	/// updateCameraMoveFromScreen.
	/// </summary>
	public float distance;
	
	/// <summary>
	/// Current touch position in screen pixels; Start sets its z to the near clip plane so
	/// ScreenToWorldPoint has a depth to work with.
	/// </summary>
	private Vector3 screenPoint;
	/// <summary>
	/// World point under the finger when setReferencePoint last ran; each drag step measures how
	/// far this anchored point has slid from under the finger.
	/// </summary>
	private Vector3 worldPoint;
	/// <summary>
	/// Camera position at the end of the previous unpaused Update; the bound validators subtract it
	/// to learn how far the camera moved on the step that first crossed a bound.
	/// </summary>
	private Vector3 lastCameraPosition;
	/// <summary>
	/// Touch position of the previous drag step that actually moved, used to interpolate where a
	/// bound was crossed.
	/// </summary>
	private Vector3 lastScreenPoint;
	/// <summary>
	/// Estimated screen position at which the drag crossed a scene bound; the rubber-band offset
	/// grows with how far the finger travels past it.
	/// </summary>
	private Vector3 screenPointOnBreachOfBounds;
	/// <summary>
	/// Touches currently held, in arrival order; touchDown never lets this hold more than two.
	/// </summary>
	private ArrayList touches;
	public bool scrolling;
	public bool zooming;
	/// <summary>
	/// Speed, in world units per second, below which coasting velocity snaps to zero.
	/// </summary>
	private float velocityStopThreshold = 10f;
	/// <summary>
	/// Per-axis clamp applied to velocity after each drag step.
	/// </summary>
	private float maxVelocity =  6000.0f;
	/// <summary>
	/// Coasting speed per axis in world units per second, set during drags and consumed by Update
	/// after release.
	/// </summary>
	private Vector2 velocity;
	/// <summary>
	/// Per-axis deceleration, reset to 0.8 of velocity on each drag step so it shares velocity's
	/// sign and opposes it; the bounce code flips its sign along with velocity.
	/// </summary>
	private Vector2 slowDown;
	
	public Vector3 CameraStartLimit;
	public Vector3 CameraStopLimit;
	private bool verticallyStretchingBounds = false;
	/// <summary>
	/// Stretching flags are set while a drag holds the view past a bound and cleared once it is
	/// back inside; touchUp turns them into ping flags.
	/// </summary>
	private bool horizontallyStretchingBoundsRight = false;
	private bool horizontallyStretchingBoundsLeft = false;
	private bool verticallyStretchingBoundsUp = false;
	private bool verticallyStretchingBoundsDown = false;
	/// <summary>
	/// Ping flags make Update ease that axis back to the bound instead of coasting; ResetPing and
	/// the ping-back methods clear them.
	/// </summary>
	private bool forceHorizontalPingRight=false;
	private bool forceHorizontalPingLeft=false;
    private bool forceVerticalPingDown = false;
	private bool forceVerticalPingUp=false;
	/// <summary>
	/// Zoom limits copied from CameraAdditions in Start; updateZoomWithTouch clamps the
	/// orthographic size between them.
	/// </summary>
	public float maximumZoomOut;
	public float maximumZoomIn;
	/// <summary>
	/// Orthographic size above maximumZoomIn at the moment the pinch reference was taken.
	/// </summary>
	private float originalZoomInterp;
	/// <summary>
	/// Finger spacing at the moment the pinch reference was taken, as a fraction of 80% of the
	/// screen width.
	/// </summary>
	private float originalScreenInterp;
	public float maxYPosLookingUp;
	public float maxYPosLookingDown;
	/// <summary>
	/// True when the last drag step moved more in x than in y; touchUp then drops vertical
	/// coasting.
	/// </summary>
	private bool removeYVelocityOnTouchUp = false;
	/// <summary>
	/// Scales the rubber-band offset past a bound; the largest offset is 0.225 times this value.
	/// </summary>
	public float BounceWidth=0.5f;
	/// <summary>
	/// Recomputed on every moving drag step; an axis is disabled when the view already spans the
	/// scene on that axis, and coasting then zeroes that axis.
	/// </summary>
	private bool enableVerticalScroll = true;
	private bool enableHorizontalScroll = true;
	/// <summary>
	/// Seconds since the current ping-back began, used as the time input to easeOut; touchUp resets
	/// it to zero.
	/// </summary>
	private float totalTimeElapsedForPing=0f;
	/// <summary>
	/// Camera position at the moment the ping-back started; easeOut starts from it.
	/// </summary>
	private Vector3 startPosForPing;
	
	private CameraAdditions cameraAdditions;
	private Camera mainCamera;
	
	/// <summary>
	/// Awake runs before Start; slowDown starts at 1000 per axis until the first drag step
	/// overwrites it.
	/// </summary>
	void Awake(){
		screenPoint = new Vector3(0,0,0);
		touches     = new ArrayList();
		velocity    = new Vector2(0,0);
		slowDown    = new Vector2(1000,1000);
	}
	
	// Use this for initialization
	void Start () {
		// CameraAdditions must be on the same GameObject, because Start reads zoom and scene
		// limits from it immediately.
		cameraAdditions = gameObject.GetComponent<CameraAdditions>();
		
		maximumZoomOut  = cameraAdditions.maximumZoomOut;
		maximumZoomIn   = CameraAdditions.maximumZoomIn;
		maxYPosLookingUp   = cameraAdditions.maxYPosLookingUp;
		maxYPosLookingDown = cameraAdditions.maxYPosLookingDown;
        mainCamera = gameObject.camera;
        // With an orthographic projection the x and y from ScreenToWorldPoint do not depend on
        // depth; the near plane just gives a valid z.
        screenPoint.z = mainCamera.nearClipPlane;
		// Seeds the previous position so the first validator delta is measured from where the
		// camera starts.
		lastCameraPosition = gameObject.transform.position;
	}
	
	// Update is called once per frame
	void Update () {
		// While paused there is no coasting or ping-back, and lastCameraPosition is not refreshed
		// either.
		if (GameManager.Instance.Paused){
			
			//if the game is over, exit out of the camera updates so that the player cannot interact
			return;
		}

        //update bounce back velocity
        if (touches.Count == 0)
        {
			// The ping clock advances only while some ping flag is set.
			if(forceHorizontalPingLeft || forceHorizontalPingRight || forceVerticalPingDown || forceVerticalPingUp){
						//increment time elapsed for the camera to ping back
						totalTimeElapsedForPing += Time.deltaTime;
				}

            // Each axis is handled on its own, and ping-back takes priority over coasting, so one
            // axis can ease back while the other coasts.
            if (forceHorizontalPingRight || forceHorizontalPingLeft)
            {
                updateHorizontalPingBack();
            }
            else if (velocity.magnitude != 0)
            {
                updateXAxesMovementFromVelocity();
            }

            if (forceVerticalPingDown || forceVerticalPingUp)
            {
                updateVerticalPingBack();
            }
            else if (velocity.magnitude != 0)
            {
                updateYAxesMovementFromVelocity();
            }
        }
		
		// Recorded after all of this frame's movement so that the next validator call compares
		// against it.
		lastCameraPosition = gameObject.transform.position;
	}
	
	/// <summary>
	/// The target size works out to maximumZoomIn + originalZoomInterp + (originalScreenInterp -
	/// interp) * orthoDistance. At the reference point the size is unchanged, and spreading the
	/// fingers shrinks it. Example: with zoom limits 2 and 10, a start size of 6
	/// (originalZoomInterp 4) and originalScreenInterp 0.3, spreading to interp 0.5 gives 2 + 4 -
	/// 0.2*8 = 4.4.
	/// </summary>
	void updateZoomWithTouch (NPTouch touch1, NPTouch touch2){
        float touchDistance = Vector3.Distance(touch1.position, touch2.position);
        // 80% of the screen width counts as full spacing; fingers can spread wider, so interp can
        // exceed 1.
        float maxTouchDistance = Screen.width * .8f;
		float interp            = touchDistance / maxTouchDistance; //0-1.5 ish
		float orthoDistance     = maximumZoomOut - maximumZoomIn;
		float cameraOrthoSize   = maximumZoomIn + ( ((1-interp + originalScreenInterp) * orthoDistance) - (orthoDistance-originalZoomInterp) );
			
		// After clamping, the pinch reference is re-anchored, so moving the fingers back changes
		// the size at once instead of first undoing the overshoot.
		if(cameraOrthoSize>maximumZoomOut){
			cameraOrthoSize = maximumZoomOut;
			setZoomReferencePoint(touch1,touch2);
		}else if(cameraOrthoSize <maximumZoomIn){
			cameraOrthoSize = maximumZoomIn;
			setZoomReferencePoint(touch1,touch2);
		}
		
		// Repositioning and reporting to GameManager happen only when the size actually changes.
		float oldOrthographicSize = mainCamera.orthographicSize;
		if(oldOrthographicSize   !=cameraOrthoSize){
            	bool zoomingOut = oldOrthographicSize < cameraOrthoSize;
			
			// Runs after the new size is applied, so the bounds are measured with the new view
			// size.
			mainCamera.orthographicSize = cameraOrthoSize ;
			// Receives the size from before the change; zoomingOut is true when the size grew.
			ValidateZoomPosition(zoomingOut, oldOrthographicSize);
			GameManager.Instance.currentZoomLevel = cameraOrthoSize;
		}
	}
	
	/// <summary>
	/// After a size change this pulls the camera back up when the view bottom falls below the scene
	/// bottom, and right when the view's left edge passes the scene start.
	/// </summary>
	private void ValidateZoomPosition(bool zoomingOut, float currentOrthographicSize){
		//---------------------------------------------------------------
		//this function is just used to determine if the position at the current zoom level is out of bounds
		//if it is out of bounds then it will reset the position and return
		
		//determine the height of the camera view
		float currentCameraScreenHeightInWorldCoordinates = DallaVo.NPConverter.CameraHeightInWorldCoordinates(mainCamera, CameraAdditions.screenHeight);
		// The height is measured after updateZoomWithTouch has applied the new orthographic size.
		float halfCurrentHeight = currentCameraScreenHeightInWorldCoordinates / 2f;
		float topOfTheScene   = cameraAdditions.maxYPosLookingUp;
		float bottomOfTheScene= cameraAdditions.maxYPosLookingDown;
		
		//determine the width of the camera view
		float currentCameraWidthInWorldCoordinates = DallaVo.NPConverter.CameraWidthInWorldCoordinates(mainCamera, CameraAdditions.screenWidth);
		float halfCurrentWidth = currentCameraWidthInWorldCoordinates / 2f;
		float beginningOfTheScene   = cameraAdditions.CameraStartLimit.x;
			
		// Set only by the bottom and left checks, and it decides whether cameraPosition is written
		// back.
		bool doReset = false;
		
		Vector3 cameraPosition    = transform.position;
		
		if(cameraPosition.y-halfCurrentHeight<bottomOfTheScene){
			//if the bottom of the view is past the bottom of the scene
			doReset = true;
			// Example: scene bottom 0, view height 10 (half 5), camera y 3; the view bottom is -2,
			// so y becomes 5.
			cameraPosition.y = bottomOfTheScene+halfCurrentHeight;
			
		}else if(!zoomingOut){
			//if the top of the view is past the top of the scene
			float distanceFromTopOfScene = topOfTheScene - (cameraPosition.y+halfCurrentHeight);
			if(distanceFromTopOfScene>0){
				float newCurrentCameraScreenHeightInWorldCoordinates = DallaVo.NPConverter.CameraHeightInWorldCoordinates(mainCamera, currentOrthographicSize, CameraAdditions.screenHeight);
				float newDistanceFromTopOfScene = topOfTheScene - (cameraPosition.y+newCurrentCameraScreenHeightInWorldCoordinates);
				float amountToShiftScreenBy     = newDistanceFromTopOfScene-distanceFromTopOfScene;
				cameraPosition.y -= Mathf.Abs(amountToShiftScreenBy);	
			}
		}
		
		if(cameraPosition.x-halfCurrentWidth<beginningOfTheScene){
			doReset          = true;
			cameraPosition.x =  beginningOfTheScene+halfCurrentWidth;
		}
		
		if(doReset){
			transform.position = cameraPosition;
		}
	}
	
	/// <summary>
	/// Handles a one-finger drag. The camera follows the anchored world point, velocity is recorded
	/// for coasting, and the validators apply the rubber band at the scene edges.
	/// </summary>
	void updateCameraMoveFromScreen (NPTouch touch) {
		float currentX = touch.position.x;
		float currentY = touch.position.y;
		// Positions are truncated to whole pixels, so a touch that moved within the same pixel
		// counts as unmoved and zeroes velocity in the else branch.
		if((int)screenPoint.x !=(int)currentX || (int)screenPoint.y!=(int)currentY){
			//---------------------------------------------------------------
			//STATEMENT HERE THAT DIRECTIONS THAT CAN NOT SCOLL SHOULD NOT BE UPDATED

			//determine the height of the camera view
			float currentCameraScreenHeightInWorldCoordinates = DallaVo.NPConverter.CameraHeightInWorldCoordinates(mainCamera, CameraAdditions.screenHeight);
			float topOfTheScene   = cameraAdditions.maxYPosLookingUp;
			float bottomOfTheScene= cameraAdditions.maxYPosLookingDown;

			//determine the width of the camera view
			float currentCameraWidthInWorldCoordinates = DallaVo.NPConverter.CameraWidthInWorldCoordinates(mainCamera, CameraAdditions.screenWidth);
			float halfCurrentWidth = currentCameraWidthInWorldCoordinates / 2f;
			float beginningOfTheScene   = cameraAdditions.CameraStartLimit.x;
			float endOfTheScene = cameraAdditions.CameraStopLimit.x;
			Vector3 currentCameraPos = transform.position;
			
			

			enableHorizontalScroll = true;
			//don't allow scrolling if the edge of the screen is over the maximum of each side
			if((currentCameraPos.x + halfCurrentWidth) >= endOfTheScene && (currentCameraPos.x - halfCurrentWidth) <= beginningOfTheScene){
				enableHorizontalScroll = false;
			}

			enableVerticalScroll = true;
			if(currentCameraScreenHeightInWorldCoordinates >= topOfTheScene-bottomOfTheScene){
				enableVerticalScroll = false;
			}
            
			// Returns before screenPoint is updated, so the stored point and velocity keep their
			// previous values.
			if(!enableHorizontalScroll && !enableVerticalScroll){
				return;
			}
			
			
			screenPoint.x = currentX;
			screenPoint.y = currentY;
		
            // worldPoint was fixed at touch-down; projecting the same finger position through the
            // moved camera shows how far that point has drifted.
            Vector3 currentWorldPoint = mainCamera.ScreenToWorldPoint(screenPoint);
            
			float currDiffX = (currentWorldPoint.x - worldPoint.x);
			float currDiffY = (currentWorldPoint.y - worldPoint.y);
			
			// The dominant axis of this step decides whether vertical coasting is dropped on
			// release.
			if(Mathf.Abs(currDiffX) > Mathf.Abs(currDiffY)){
				removeYVelocityOnTouchUp = true;
			} else{
				removeYVelocityOnTouchUp = false;
			}
			
			distance              = currDiffX;
			// Subtracting the drift moves the camera against the finger, which brings the anchored
			// world point back under it.
			if(enableHorizontalScroll){ currentCameraPos.x -=currDiffX;}
			if(enableVerticalScroll){ currentCameraPos.y -=currDiffY;}
			
			
			// Steps of 10 world units or less produce no coasting velocity on that axis.
			float cameraMoveTrigger = 10.0f;
			
			//if the camera was moved
			if (currDiffX > cameraMoveTrigger || currDiffX < -cameraMoveTrigger) {
                // The x scale is 30 and the y scale is 2; for example a step of currDiffX = -12
                // gives velocity.x = 360.
                velocity.x = -currDiffX * 30.0f;
			}else{
				velocity.x = 0;
			}
			
			if (currDiffY > cameraMoveTrigger || currDiffY < -cameraMoveTrigger) {
                velocity.y = -currDiffY * 2.0f;
			} else {
				velocity.y =0;
			}

			

            Vector3 validationOutput;
			// Horizontal validation runs first and vertical validation runs on its result; either
			// may replace the position with an edge position plus offset, and the horizontal end
			// check also rewrites velocity.x.
			if (enableHorizontalScroll && this.ValidateHorizontalScrolling(out validationOutput, currentCameraPos))
            {
				currentCameraPos = validationOutput;
			}

            if (enableVerticalScroll && this.ValidateVerticalScrolling(out validationOutput, currentCameraPos))
            {
				currentCameraPos = validationOutput;
			}
			
			transform.position =currentCameraPos;
			
			// The clamp runs after validation, so velocities set by the validators are clamped
			// too.
			if(velocity.x>maxVelocity){ velocity.x = maxVelocity; }else if(velocity.x<-maxVelocity){ velocity.x = -maxVelocity; }
			if(velocity.y>maxVelocity){ velocity.y = maxVelocity; }else if(velocity.y<-maxVelocity){ velocity.y = -maxVelocity; }
			
			// Deceleration is fixed at 80% of the latest velocity, so coasting stops linearly in
			// about 1.25 s. Example: 1000 with slowDown 800 reaches the 10 threshold after about
			// 1.24 s.
			slowDown.x = 0.8f*velocity.x;
			slowDown.y = 0.8f*velocity.y;
			
			// Updated only on steps that moved, so it stays one moving step behind screenPoint.
			lastScreenPoint = screenPoint;
		}
		else
		{ // the screen has not moved between last update and this,
			// A finger held still before lifting therefore leaves no coasting velocity.
			velocity.x = 0;
			velocity.y = 0;
		}
	}


    /// <summary>
    /// Moves the camera by velocity.x * deltaTime, decays velocity.x by slowDown.x, and snaps it to
    /// zero within the threshold. If the view edge ends up past the scene end it is heading toward,
    /// the motion bounces back.
    /// </summary>
    private void updateXAxesMovementFromVelocity()
    {
		if(!enableHorizontalScroll){ 
			velocity.x = 0;
			return;
		}
		
		//determine the width of the camera view
		float currentCameraWidthInWorldCoordinates = DallaVo.NPConverter.CameraWidthInWorldCoordinates(mainCamera, CameraAdditions.screenWidth);
		float halfCurrentWidth = currentCameraWidthInWorldCoordinates / 2f;
		float beginningOfTheScene   = cameraAdditions.CameraStartLimit.x;
		float endOfTheScene         = cameraAdditions.CameraStopLimit.x;
		
        Vector3 cameraPosition = transform.position;

        //determine camera velocity x
        if (velocity.x != 0)
        {
            // Position is advanced with the velocity from before this frame's decay.
            cameraPosition.x += velocity.x * Time.deltaTime;
        }

        // Direction is captured before the decay, so a velocity that has just been zeroed still
        // gets the bounce check in its prior direction.
        bool velocityIsPositive = velocity.x > 0;

        //decrease velocity if it is not zero ( a value but ... )
        if (velocity.x != 0)
        {
            // Both branches subtract the same term; because slowDown.x has velocity's sign, each
            // moves velocity toward zero, e.g. -500 with slowDown -400 rises by 400 per second.
            if (!velocityIsPositive)
            {
                velocity.x -= slowDown.x * Time.deltaTime;
                if (velocity.x >= -velocityStopThreshold)
                {
                    velocity.x = 0;
                }
            }
            else
            {
                velocity.x -= slowDown.x * Time.deltaTime;
                if (velocity.x <= velocityStopThreshold)
                {
                    velocity.x = 0;
                }
            }

			//determine if the camera should start scrolling the other direction
			//and decrease the power of the ping back
			//check if we have hit the end of the seen
			if(cameraPosition.x+halfCurrentWidth>endOfTheScene&& velocityIsPositive){
	            // A bounce flips both velocity and slowDown, so deceleration still opposes the
	            // motion, and keeps 40% of the speed: 500 past the end becomes -200.
	            slowDown.x = -slowDown.x;
	            velocity.x = -velocity.x;
				velocity.x *= .4f;

				// A small nonzero rebound is raised to 1.2 times the threshold (-12 with the
				// default 10) so it is not lost.
				if(velocity.x>-velocityStopThreshold&& velocity.x!=0){
					velocity.x = -velocityStopThreshold*1.2f;
				}

				// If the decay had already stopped the camera, it snaps so the view edge sits
				// exactly on the scene end.
				if(velocity.x==0){
					cameraPosition.x=endOfTheScene-halfCurrentWidth;
				}
				
			//check if we have hit the beginning of the scene
			}else if(cameraPosition.x-halfCurrentWidth<beginningOfTheScene && !velocityIsPositive){
	            // Mirror of the end bounce for a leftward-moving view whose left edge has passed
	            // the scene start.
	            slowDown.x = -slowDown.x;
	            velocity.x = -velocity.x;
				velocity.x *= .4f;

				if(velocity.x<velocityStopThreshold && velocity.x!=0){
					velocity.x = velocityStopThreshold*1.2f;
				}
				
				if(velocity.x==0){
					cameraPosition.x = beginningOfTheScene+halfCurrentWidth;
				}	

			}
        }

		transform.position =cameraPosition;
	}

    /// <summary>
    /// Vertical counterpart of updateXAxesMovementFromVelocity, with the top bound checked while
    /// moving up and the bottom bound while moving down.
    /// </summary>
    private void updateYAxesMovementFromVelocity()
    {
		if(!enableVerticalScroll){ 
			velocity.y = 0;
			return;
		}
		
		//determine the height of the camera view
		float currentCameraScreenHeightInWorldCoordinates = DallaVo.NPConverter.CameraHeightInWorldCoordinates(mainCamera, CameraAdditions.screenHeight);
		float halfCurrentHeight = currentCameraScreenHeightInWorldCoordinates / 2f;
		float topOfTheScene   = cameraAdditions.maxYPosLookingUp;
		float bottomOfTheScene= cameraAdditions.maxYPosLookingDown;
		
        Vector3 cameraPosition = transform.position;

        //determine camera velocity y
        if (velocity.y != 0)
        {
            cameraPosition.y += velocity.y * Time.deltaTime;
        }

        bool velocityIsNegative = velocity.y < 0;

        //decrease velocity if it is not zero ( a value but ... )
        if (velocity.y != 0)
        {
            if (velocityIsNegative)
            {
                velocity.y -= slowDown.y * Time.deltaTime;
                if (velocity.y >= -velocityStopThreshold)
                {
                    velocity.y = 0;
                }
            }
            else
            {
                velocity.y -= slowDown.y * Time.deltaTime;
                if (velocity.y < velocityStopThreshold)
                {
                    velocity.y = 0;
                }
            }

			//determine if the camera should start scrolling the other direction
			//and decrease the power of the ping back
			//check if we have hit the top of the scene
			if(cameraPosition.y+halfCurrentHeight>topOfTheScene&& !velocityIsNegative){
	            // Flipping velocity and slowDown together keeps the deceleration opposing the new
	            // downward motion; the speed is cut to 40%.
	            slowDown.y = -slowDown.y;
	            velocity.y = -velocity.y;
				velocity.y *= .4f;

				if(velocity.y>-velocityStopThreshold && velocity.y!=0){
					velocity.y = -velocityStopThreshold*1.2f;
				}

				//snap to edge if we have stopped 
				if(velocity.y==0){
					cameraPosition.y=topOfTheScene-halfCurrentHeight;
				}
				
			//check if we have hit the bottom of the scene
			}else if(cameraPosition.y-halfCurrentHeight<bottomOfTheScene && velocityIsNegative){
	            // Upward rebound from the bottom bound, with the same 40% speed and minimum-speed
	            // rules.
	            slowDown.y = -slowDown.y;
	            velocity.y = -velocity.y;
				velocity.y *= .4f;

				if(velocity.y<velocityStopThreshold && velocity.y!=0){
					velocity.y = velocityStopThreshold*1.2f;	
				}
				
				if(velocity.y==0){
					
					cameraPosition.y = bottomOfTheScene+halfCurrentHeight;
				}	

			}
        }
		
		transform.position =cameraPosition;
	}

    /// <summary>
    /// The top is checked first, and the bottom only when the top is not breached. When neither is
    /// breached, both vertical stretching flags clear and the caller keeps its own position.
    /// </summary>
    private bool ValidateVerticalScrolling(out Vector3 newCameraPosition, Vector3 cameraPosition)
    {
        //determine the height of the camera view
        float currentCameraScreenHeightInWorldCoordinates = DallaVo.NPConverter.CameraHeightInWorldCoordinates(mainCamera, CameraAdditions.screenHeight);
        float halfCurrentHeight = currentCameraScreenHeightInWorldCoordinates / 2f;
        float topOfTheScene   = cameraAdditions.maxYPosLookingUp;
        float bottomOfTheScene= cameraAdditions.maxYPosLookingDown;
        
        bool resultForTop = this.ValidateVerticalScrollingUp(out newCameraPosition, cameraPosition, topOfTheScene, halfCurrentHeight);
        bool resultForBottom = false;
        if (!resultForTop)
        {
            resultForBottom = this.ValidateVerticalScrollingDown(out newCameraPosition, cameraPosition, bottomOfTheScene, halfCurrentHeight);
        }

        //determine if there was something that returned false
        if (!resultForTop && !resultForBottom)
        {
            // Clearing both flags here means the next breach re-estimates its crossing point.
            verticallyStretchingBoundsUp = false;
            verticallyStretchingBoundsDown = false;
            return false;
        }

        if (resultForTop)
        {
            return true;
        }

        if (resultForBottom)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Returns true with a y position pinned near the scene top while the view's top edge is past
    /// it.
    /// </summary>
    private bool ValidateVerticalScrollingUp(out Vector3 newCameraPosition, Vector3 cameraPosition, float topOfTheScene, float halfWorldViewHeight)
    {
        newCameraPosition = cameraPosition;

        // Despite its name, this is the y of the view's top edge.
        float distanceFromTopOfScene = newCameraPosition.y+ halfWorldViewHeight;
        if (distanceFromTopOfScene > topOfTheScene)
        {
            // On the first breached step the crossing is interpolated between the last and current
            // screen points. Example: the camera rose 4 this step with 1 of overshoot, so the
            // fraction is 0.25; lastScreenPoint.y 300 and screenPoint.y 260 give 300 - 40*0.75 =
            // 270.
            if (!verticallyStretchingBoundsUp)
            {
                this.screenPointOnBreachOfBounds.y = screenPoint.y;
                float distanceBeyondTheScene = Math.Abs(distanceFromTopOfScene - topOfTheScene);
                float totalCameraDelta = cameraPosition.y - lastCameraPosition.y;
                // Keeps the division finite when the camera did not move since the last Update.
                if (totalCameraDelta == 0)
                {
                    totalCameraDelta = .001f;
                }

                float percentOfTotalCameraDelta = distanceBeyondTheScene / totalCameraDelta;
                screenPointOnBreachOfBounds.y = lastScreenPoint.y - (lastScreenPoint.y - screenPoint.y) * (1 - percentOfTotalCameraDelta);
                verticallyStretchingBoundsUp = true;
            }

            // Finger travel past the crossing, as a fraction of screen height, clamped to 0
            // through 1.
            float percentOverCeiling = (screenPointOnBreachOfBounds.y - screenPoint.y) / CameraAdditions.screenHeight;
            if (percentOverCeiling >= 1)
            {
                percentOverCeiling = 1;
            }
            else if (percentOverCeiling < 0)
            {
                percentOverCeiling = 0;
            }

            // Offset = (BounceWidth - p*BounceWidth/4) * p * 0.3 above the pinned edge; with
            // BounceWidth 0.5, p = 0.4 gives 0.054 and p = 1 gives the cap of 0.1125.
            newCameraPosition.y = topOfTheScene - halfWorldViewHeight + (BounceWidth - percentOverCeiling * (BounceWidth / 4)) * percentOverCeiling * .3f;
            return true;
        }
        else
        {
            // Back inside, so the flag clears and the next breach takes a fresh reference.
            verticallyStretchingBoundsUp = false;
            return false;
        }
    }


    /// <summary>
    /// Mirror of ValidateVerticalScrollingUp for the bottom bound; the offset pushes the camera
    /// below the pinned position.
    /// </summary>
    private bool ValidateVerticalScrollingDown(out Vector3 newCameraPosition, Vector3 cameraPosition, float bottomOfTheScene, float halfWorldViewHeight)
    {
        newCameraPosition = cameraPosition;

        //determine if the bounds of the camera are above the minimum for the y
        float distanceFromBottomOfScene = newCameraPosition.y - halfWorldViewHeight;
        if (distanceFromBottomOfScene < bottomOfTheScene)
        {
            //if this is the first frame where the camera has past the edge of the bounds then set a reference for the input
            if (!verticallyStretchingBoundsDown)
            {
                this.screenPointOnBreachOfBounds.y = screenPoint.y;
                float distanceBeyondTheScene = Math.Abs(distanceFromBottomOfScene - bottomOfTheScene);
                float totalCameraDelta = lastCameraPosition.y - cameraPosition.y;
                if (totalCameraDelta == 0)
                {
                    totalCameraDelta = .001f;
                }

                float percentOfTotalCameraDelta = distanceBeyondTheScene / totalCameraDelta;
                screenPointOnBreachOfBounds.y = lastScreenPoint.y + (screenPoint.y - lastScreenPoint.y) * (1 - percentOfTotalCameraDelta);
                verticallyStretchingBoundsDown = true;
            }

            // The sign is reversed from the top case because here the finger travels the other way
            // on screen past the crossing.
            float percentTillBottom = ( screenPoint.y- screenPointOnBreachOfBounds.y ) / CameraAdditions.screenHeight;
            if (percentTillBottom >= 1)
            {
                percentTillBottom = 1;
            }
            else if (percentTillBottom < 0)
            {
                percentTillBottom = 0;
            }

            newCameraPosition.y = bottomOfTheScene+halfWorldViewHeight - (BounceWidth - percentTillBottom * (BounceWidth / 4)) * percentTillBottom * .3f;
            return true;
        }
        else
        {
            verticallyStretchingBoundsDown = false;
            return false;
        }
    }

    /// <summary>
    /// The end bound is checked first, and the beginning only when the end is not breached; with
    /// neither breached, both horizontal stretching flags clear.
    /// </summary>
    private bool ValidateHorizontalScrolling(out  Vector3 newCameraPosition, Vector3 cameraPosition)
    {
        //determine the width of the camera view
        float currentCameraWidthInWorldCoordinates = DallaVo.NPConverter.CameraWidthInWorldCoordinates(mainCamera, CameraAdditions.screenWidth);
        float halfCurrentWidth = currentCameraWidthInWorldCoordinates / 2f;
        float beginningOfTheScene   = cameraAdditions.CameraStartLimit.x;
        float endOfTheScene         = cameraAdditions.CameraStopLimit.x;

        bool resultPastEnd   = ValidateHorizontalScrollingPastEndOfTheScene(out newCameraPosition, cameraPosition, endOfTheScene, halfCurrentWidth);
        bool resultBeginning = false;
        if (!resultPastEnd)
        {
            resultBeginning = ValidateHorizontalScrollingPastBeginningOfTheScene(out newCameraPosition, cameraPosition, beginningOfTheScene, halfCurrentWidth);
        }

        //determine if there was something that returned false
        if (!resultPastEnd && !resultBeginning)
        {
            horizontallyStretchingBoundsRight = false;
            horizontallyStretchingBoundsLeft = false;
            return false;
        }

        if (resultPastEnd)
        {
            return true;
        }

        if (resultBeginning)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Pins the view's right edge at the scene end plus a rubber-band offset, using the same
    /// crossing interpolation and offset formula as the vertical checks.
    /// </summary>
    private bool ValidateHorizontalScrollingPastEndOfTheScene(out Vector3 newCameraPosition, Vector3 cameraPosition, float endOfTheScene, float halfWorldViewWidth)
    {
        newCameraPosition = cameraPosition;

        float distanceFromEndOfScene = newCameraPosition.x + halfWorldViewWidth;
        if (distanceFromEndOfScene > endOfTheScene)
        {
            if (!horizontallyStretchingBoundsRight)
            {
                this.screenPointOnBreachOfBounds.x = screenPoint.x;
                float distanceBeyondTheScene = Math.Abs(distanceFromEndOfScene - endOfTheScene);
                float totalCameraDelta = cameraPosition.x - lastCameraPosition.x;
                if (totalCameraDelta == 0)
                {
                    totalCameraDelta = .001f;
                }

                float percentOfTotalCameraDelta = distanceBeyondTheScene / totalCameraDelta;
                screenPointOnBreachOfBounds.x = lastScreenPoint.x - (lastScreenPoint.x - screenPoint.x) * (1 - percentOfTotalCameraDelta);
                horizontallyStretchingBoundsRight = true;
            }

            // Finger travel back across the screen since the crossing, as a fraction of screen
            // width, clamped to 0 through 1.
            float percentPastWall = (screenPointOnBreachOfBounds.x - screenPoint.x) / CameraAdditions.screenWidth;
            if (percentPastWall >= 1)
            {
                percentPastWall = 1;
            }
            else if (percentPastWall < 0)
            {
                percentPastWall = 0;
            }

            newCameraPosition.x = endOfTheScene - halfWorldViewWidth + (BounceWidth - percentPastWall * (BounceWidth / 4)) * percentPastWall * .3f;
            // Leaves velocity.x at or below -(100 + 1000p), so p = 0.2 gives at most -300.
            float minimumStrengthToOffBounds = -(100 + percentPastWall * 1000);

            if (velocity.x > 0)
            {
                velocity.x = minimumStrengthToOffBounds;
            }
            else if (velocity.x > minimumStrengthToOffBounds)
            {
                velocity.x = minimumStrengthToOffBounds;
            }

            return true;
        }
        else
        {
            horizontallyStretchingBoundsRight = false;
            return false;
        }
    }

    /// <summary>
    /// Pins the view's left edge at the scene start, with the offset pushing the camera further
    /// left as the finger travels past the crossing.
    /// </summary>
    private bool ValidateHorizontalScrollingPastBeginningOfTheScene(out Vector3 newCameraPosition, Vector3 cameraPosition, float beginningOfTheScene, float halfWorldViewWidth)
    {
        newCameraPosition = cameraPosition;

        //determine if the bounds of the camera are below the minimum for the x
        float distanceToStartOfScene = newCameraPosition.x - halfWorldViewWidth;
        if (distanceToStartOfScene < beginningOfTheScene)
        {
            //if this is the first frame where the camera has past the edge of the bounds then set a reference for the input
            if (!horizontallyStretchingBoundsLeft)
            {
                this.screenPointOnBreachOfBounds.x = screenPoint.x;
                float distanceBeyondTheScene = Math.Abs(distanceToStartOfScene - beginningOfTheScene);
                float totalCameraDelta = lastCameraPosition.x - cameraPosition.x;
                if (totalCameraDelta == 0)
                {
                    totalCameraDelta = .001f;
                }

                float percentOfTotalCameraDelta = distanceBeyondTheScene / totalCameraDelta;
                screenPointOnBreachOfBounds.x = lastScreenPoint.x + (screenPoint.x - lastScreenPoint.x) * (1 - percentOfTotalCameraDelta);
            }

            // Measured in the opposite direction to the end case and clamped to 0 through 1.
            float percentPastWall = (screenPoint.x - screenPointOnBreachOfBounds.x) / CameraAdditions.screenWidth;
            if (percentPastWall >= 1)
            {
                percentPastWall = 1;
            }
            else if (percentPastWall < 0)
            {
                percentPastWall = 0;
            }

            newCameraPosition.x = beginningOfTheScene + halfWorldViewWidth - (BounceWidth - percentPastWall * (BounceWidth / 4)) * percentPastWall * .3f;
            float minimumStrengthToOffBounds = -(100 + percentPastWall * 1000);

            if (velocity.x > 0)
            {
                velocity.x = minimumStrengthToOffBounds;
            }
            else if (velocity.x > minimumStrengthToOffBounds)
            {
                velocity.x = minimumStrengthToOffBounds;
            }

            // The flag is set here on every breached step, not only on the first.
            horizontallyStretchingBoundsLeft = true;
            return true;
        }
        else
        {
            horizontallyStretchingBoundsLeft = false;
            return false;
        }
    }




	/// <summary>
	/// Called when a new touch lands during stretching or ping-back. It snaps the camera so the
	/// view edge sits on the bound it was leaving or returning to, then clears all stretch and ping
	/// flags so the new drag starts inside the scene.
	/// </summary>
	void ResetPing(){

		//determine the width of the camera view
		float currentCameraWidthInWorldCoordinates = DallaVo.NPConverter.CameraWidthInWorldCoordinates(mainCamera, CameraAdditions.screenWidth);
		float halfCurrentWidth = currentCameraWidthInWorldCoordinates / 2f;

		float currentCameraScreenHeightInWorldCoordinates = DallaVo.NPConverter.CameraHeightInWorldCoordinates(mainCamera, CameraAdditions.screenHeight);
		float halfCurrentHeight = currentCameraScreenHeightInWorldCoordinates / 2f;

		Vector3 currentCameraPosition = gameObject.transform.position;

		// Horizontal is resolved first; the vertical step reuses the same position, so it keeps
		// any x snap.
		if (forceHorizontalPingRight || horizontallyStretchingBoundsRight) {
			float endOfTheScene = cameraAdditions.CameraStopLimit.x;
			currentCameraPosition.x = endOfTheScene - halfCurrentWidth;
			transform.position =currentCameraPosition;
		} else if (forceHorizontalPingLeft || horizontallyStretchingBoundsLeft) {
			float beginningOfTheScene = cameraAdditions.CameraStartLimit.x;
			currentCameraPosition.x = beginningOfTheScene+halfCurrentWidth;
			transform.position =currentCameraPosition;
		}
		
		forceHorizontalPingRight=false;
		forceHorizontalPingLeft=false;
		horizontallyStretchingBoundsRight=false;
		horizontallyStretchingBoundsLeft=false;
		
		if (forceVerticalPingUp || verticallyStretchingBoundsUp) {
			float topOfTheScene   = cameraAdditions.maxYPosLookingUp;
			currentCameraPosition.y = topOfTheScene-halfCurrentHeight;
			transform.position =currentCameraPosition;
		} else if (forceVerticalPingDown || verticallyStretchingBoundsDown) {
			float bottomOfTheScene= cameraAdditions.maxYPosLookingDown;
			currentCameraPosition.y = bottomOfTheScene+halfCurrentHeight;
			transform.position =currentCameraPosition;
		}

		forceVerticalPingUp=false;
		forceVerticalPingDown=false;
		verticallyStretchingBoundsUp=false;
		verticallyStretchingBoundsDown=false;
	}

	//----------------------------------------------------
	//Easing Functions
	//----------------------------------------------------
	public float easeOut(float timeElapsed, float duration, float startValue, float targetValue, float ease){
		// The value follows a parabola: initial speed (180 + ease)/100 * delta/duration with
		// constant deceleration chosen to land on targetValue at t = duration. With ease 90 it is
		// start + delta*(2.7u - 1.7u²) for u = t/duration; this first reaches the target at u ≈
		// 0.588, overshoots to about 1.07*delta, and returns at u = 1. Example: u = 0.5 gives
		// 0.925 of delta.
		float delta                   = targetValue-startValue;
		//get the slope - should be positive
		float velocityOfDeceleration  = delta/duration;
		//velocity at which the slope deceleration will reach a constant velocity
		float constantVelocityNumber  = (180 + ease)*velocityOfDeceleration/100.0f; 
		//determine the slope at the end of the the deceleration
		float finalDeceleration       = 2f*(delta-constantVelocityNumber*duration) / (duration*duration);
		//determine the value of the equation -- this would be the height of the hill at a point in time
		float easeValue               = startValue + constantVelocityNumber*timeElapsed + (finalDeceleration*timeElapsed*timeElapsed)/ 2.0f;
		return easeValue;
	}
	
	/// <summary>
	/// Eases the view edge from where it was at release back to the scene bound over a 0.4 s curve.
	/// </summary>
	void updateHorizontalPingBack () {
		Vector3 currentCameraPosition = transform.position;
		
		//determine the width of the camera view
		float currentCameraWidthInWorldCoordinates = DallaVo.NPConverter.CameraWidthInWorldCoordinates(mainCamera, CameraAdditions.screenWidth);
		float halfCurrentWidth = currentCameraWidthInWorldCoordinates / 2f;
		
		float endOfTheScene   = cameraAdditions.CameraStopLimit.x;
		float beginningOfTheScene= cameraAdditions.CameraStartLimit.x;
		
		if(forceHorizontalPingRight){
			// The edge, not the centre, is eased, and half the width is removed again to get the
			// camera x.
			currentCameraPosition.x = easeOut(totalTimeElapsedForPing, .4f,  startPosForPing.x+halfCurrentWidth, endOfTheScene, 90)-halfCurrentWidth;
			// The curve crosses the bound at about 0.588 * 0.4 ≈ 0.24 s, so the ping ends on the
			// first frame at or past the bound and the camera stays there.
			if(currentCameraPosition.x+halfCurrentWidth<=endOfTheScene){
				forceHorizontalPingRight=false;
			velocity.x=0;
			}
		}else if(forceHorizontalPingLeft){
			currentCameraPosition.x = easeOut(totalTimeElapsedForPing, .4f,  startPosForPing.x-halfCurrentWidth, beginningOfTheScene, 90)+halfCurrentWidth;
			if(currentCameraPosition.x-halfCurrentWidth>=beginningOfTheScene){
				forceHorizontalPingLeft=false;
			velocity.x=0;
			}	
		}else{
			forceHorizontalPingRight=false;
			forceHorizontalPingLeft=false;
			velocity.x=0;
		}
		
		transform.position = currentCameraPosition;
	}
	
	/// <summary>
	/// Vertical counterpart of updateHorizontalPingBack, easing the top or bottom view edge back to
	/// the scene bound.
	/// </summary>
	void updateVerticalPingBack () {
		//determine the height of the camera view
		float currentCameraScreenHeightInWorldCoordinates = DallaVo.NPConverter.CameraHeightInWorldCoordinates(mainCamera, CameraAdditions.screenHeight);
		float halfCurrentHeight = currentCameraScreenHeightInWorldCoordinates / 2f;
		float topOfTheScene   = cameraAdditions.maxYPosLookingUp;
		float bottomOfTheScene= cameraAdditions.maxYPosLookingDown;
			
		Vector3 currentCameraPosition = transform.position;
		
		// Stops, and clears velocity.y, once the eased top edge is at or below the scene top.
		if(forceVerticalPingUp){
			currentCameraPosition.y = easeOut(totalTimeElapsedForPing, .4f,  startPosForPing.y+halfCurrentHeight, topOfTheScene, 90)-halfCurrentHeight;
			if(currentCameraPosition.y+halfCurrentHeight<=topOfTheScene){
				forceVerticalPingUp=false;
				velocity.y=0;
			}
		} else if (forceVerticalPingDown) {
			currentCameraPosition.y = easeOut(totalTimeElapsedForPing, .4f,  startPosForPing.y-halfCurrentHeight, bottomOfTheScene, 90)+halfCurrentHeight;
			if(currentCameraPosition.y-halfCurrentHeight>=bottomOfTheScene){
				forceVerticalPingDown=false;
				velocity.y=0;
			}	
		}else{
			forceVerticalPingUp=false;
			forceVerticalPingDown=false;
			velocity.y=0;
		}

		transform.position = currentCameraPosition;
	}
	/// <summary>
	/// Anchors a drag: stores the finger position, clears coasting, and records the world point
	/// under it.
	/// </summary>
	void setReferencePoint (float xPos, float yPos) {
		screenPoint.x = xPos;
		screenPoint.y = yPos;
		velocity.x = 0;
		velocity.y = 0;
		
		// Projected with the camera where it is now, so later drag steps measure drift from this
		// exact point.
		worldPoint = GameManager.Instance.sceneManager.mainCamera.ScreenToWorldPoint(screenPoint);	
	}
	
	/// <summary>
	/// Records the current finger spacing and orthographic size so later pinch steps change the
	/// size relative to this moment instead of jumping.
	/// </summary>
	void setZoomReferencePoint (NPTouch touch1, NPTouch touch2) {
		float touchDistance = Vector3.Distance(touch1.position, touch2.position);
		float maxTouchDistance = Screen.width * .8f;
		originalScreenInterp = touchDistance / maxTouchDistance; //0-1.5 ish
		originalZoomInterp   = GameManager.Instance.sceneManager.mainCamera.orthographicSize - maximumZoomIn;
	}
	
	/// <summary>
	/// A single tap held at most 0.4 s without moving.
	/// </summary>
	bool tapGesture (NPTouch touch){
		if(touch.tapCount==1 && touch.timeAlive<=.4f && !touch.moved){
			return true;
		}
		return false;
	}
	/// <summary>
	/// A second tap within 0.6 s of touch life.
	/// </summary>
	bool doubleTapGesture (NPTouch touch){
		if(touch.tapCount==2 && touch.timeAlive<=.6f ){
			return true;
		}
		return false;
	}

	//-----------------------------------------------------
	//NPTouchComponent
	//-----------------------------------------------------
	public override bool touchDown(NPTouch touch)
	{
		// A third or later simultaneous touch is rejected and never stored.
		int touchCount = touches.Count;
		if (touchCount >= 2) {
			return false;
		}
		
		GameManager.Instance.EnableCameraTouchControl();
		
		// Stored before the count checks, so a count of 1 means a first finger and a count of 2
		// means a second.
		touches.Add(touch);
		
		// The first finger registers for update callbacks and anchors the drag; seeding
		// lastScreenPoint gives the bound interpolation a prior point.
		if(touches.Count==1){			
			TouchManager.Instance.registerComponentForUpdateCallback(this);
			setReferencePoint(touch.position.x,touch.position.y);
			lastScreenPoint.x = touch.position.x;
			lastScreenPoint.y = touch.position.y;
			scrolling = true;
			zooming   = false;
			
			// Touching during a stretch or ping snaps the camera to the bound first, so the new
			// drag starts inside the scene.
			if(horizontallyStretchingBoundsLeft||horizontallyStretchingBoundsRight||forceHorizontalPingLeft||forceHorizontalPingRight||verticallyStretchingBoundsDown||verticallyStretchingBoundsUp||forceVerticalPingUp||forceVerticalPingDown){
				ResetPing();
			}
		}else if(touches.Count==2){
            // The second finger switches to zooming and anchors the pinch at the current spacing
            // and size.
            scrolling = false;
			zooming   = true;	
            setZoomReferencePoint((NPTouch)touches[0], (NPTouch)touches[1]);
		}	
		return true;
	}
	
	public override bool touchMove(NPTouch touch)
	{
		// Movement is read later in touchesUpdated from the stored touch objects.
		return true;
	}
	
	public override bool touchUp(NPTouch touch)
	{
		// Removing an untracked touch, such as a rejected third finger, leaves the list unchanged.
		touches.Remove(touch);
		// Two touches remain only if an untracked touch lifted; the pinch is re-anchored anyway.
		if(touches.Count==2){
			//mid touch a finger left the screen
            setZoomReferencePoint((NPTouch)touches[0], (NPTouch)touches[1]);
		}else if(touches.Count==1){
			//one finger left but another finger still on the screen
			//kind of like a touch down all over again
			NPTouch remainingTouch = (NPTouch)touches[0];
			// Re-anchoring at the remaining finger lets the drag continue from where that finger
			// is, without a jump.
			setReferencePoint(remainingTouch.position.x, remainingTouch.position.y);
			zooming = false;
		}else if(touches.Count==0){
			//unregister the component for update
            TouchManager.Instance.unregisterComponentForUpdateCallback(this);
			// Unregistered for update callbacks, since no finger is left to drive drag or zoom.
			scrolling=false;
			zooming=false;
			// Vertical coasting is dropped after mostly horizontal drags.
			if(!verticallyStretchingBounds && removeYVelocityOnTouchUp){
				velocity.y = 0;
			}	
			
			// The axes are independent, so a release in a corner can ping on both.
			bool forcingToEdge=false;
			if(horizontallyStretchingBoundsLeft){
				forceHorizontalPingLeft=true;
				forcingToEdge=true;
			}else if(horizontallyStretchingBoundsRight){
				forceHorizontalPingRight=true;
				forcingToEdge=true;
			}

			if(verticallyStretchingBoundsDown){
				forceVerticalPingDown=true;
				forcingToEdge=true;
			}else if(verticallyStretchingBoundsUp){
				forceVerticalPingUp=true;
				forcingToEdge=true;
			}
			
			//start timers for forcing
			if(forcingToEdge){
				// Starts the ping clock and start position that easeOut works from.
				totalTimeElapsedForPing=0;
				startPosForPing = transform.position;
			}
			
			// Stretching ends on release, and the ping flags take over.
			verticallyStretchingBounds       = false;
			horizontallyStretchingBoundsLeft = false;
			horizontallyStretchingBoundsRight= false;
			verticallyStretchingBoundsDown   = false;
			verticallyStretchingBoundsUp     = false;
			
			// Checked against the finger that just lifted, so only a quick, still, single tap
			// calls MoveBackToStart.
			if(tapGesture(touch)){
				GameManager.Instance.MoveBackToStart();
			}
		}
		return true;
	}
	
	public override void touchesUpdated()
	{
		// Called through the TouchManager registration made in touchDown; one finger drags and two
		// fingers zoom.
		int touchCount = touches.Count;
		if(touchCount==0){
			return;
		}
		if(touchCount==1){
			updateCameraMoveFromScreen((NPTouch)touches[0]);
		}else{
			updateZoomWithTouch((NPTouch)touches[0],(NPTouch)touches[1]);
		}
	}
}
