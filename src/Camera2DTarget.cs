// Camera2DTarget: allows for a smooth transition to a particular camera target

using UnityEngine;
using System;

public class Camera2DTarget : MonoBehaviour
{
	public GameObject targetObject;
	/// <summary>
	/// Start point of the current MoveTo. It stays fixed so UpdateTransition can measure progress
	/// as the distance from it.
	/// </summary>
	Vector3 originalPosition;
	Vector3 targetPosition;

	public bool useTargetPosition = false;

	float	targetZoom;
	float originalOrthographicSize;
	bool	_transitionActive = false;
	public bool modifyZoom		= false;
	/// <summary>
	/// When set, zoom follows its own eased speed instead of tracking position progress; MoveTo
	/// turns it on for moves shorter than 30 units.
	/// </summary>
	public bool modifyZoomIndependantly = false;
	public bool modifyPosition	= false;
	

    public Vector3 CameraStartLimit;
    public Vector3 CameraStopLimit;
    public float maxYPosLookingUp;
    public float maxYPosLookingDown;
    Camera mainCamera;
    CameraAdditions cameraAdditions;
	
	public bool transitionActive { get { return _transitionActive; }}
	
	void Start () {
        // CameraAdditions and the Camera must sit on this same GameObject, because
        // validatePosition and UpdateTransition read both.
        cameraAdditions = this.gameObject.GetComponent<CameraAdditions>();
        mainCamera = this.gameObject.camera;
	}
	
	/// <summary>
	/// Auto zoom runs before, and separately from, any MoveTo transition, so both can write
	/// orthographicSize in the same frame.
	/// </summary>
	void Update () {
        if (GameManager.Instance.Paused)
            return;
		if (autoZooming)
			UpdateZoom();
		if (!_transitionActive)
			return;
		if (targetObject == null && !useTargetPosition)
			return;
		UpdateTransition();
	}

    /// <summary>
    /// Keeps the visible area inside the CameraAdditions limits: x between CameraStartLimit.x and
    /// CameraStopLimit.x, y between maxYPosLookingDown and maxYPosLookingUp. Example: with a half
    /// width of 500, a start limit of 0 and x at 300, the left edge is -200, so x becomes 500. Each
    /// axis tests its lower bound first, so a view wider than the range is pinned to the lower
    /// side.
    /// </summary>
    private void validatePosition()
    {     
        Vector3 position = this.transform.position;
        float screenWidthInWorldUnits = DallaVo.NPConverter.CameraWidthInWorldCoordinates(mainCamera, CameraAdditions.screenWidth);
        float screenWidth = screenWidthInWorldUnits / 2.0f;
        float cameraStopLimX = cameraAdditions.CameraStopLimit.x;
        float cameraStartLimX = cameraAdditions.CameraStartLimit.x;
        if (position.x - screenWidth < cameraStartLimX)
        {
            position.x = cameraStartLimX + screenWidth;
            this.transform.position = position;
        }
        else if (position.x + screenWidth > cameraStopLimX)
        {
            position.x = cameraStopLimX - screenWidth;
            this.transform.position = position;
        }

        float screenHeightInWorldUnits = DallaVo.NPConverter.CameraHeightInWorldCoordinates(mainCamera, CameraAdditions.screenHeight);
        float screenHeight = screenHeightInWorldUnits / 2.0f;
        float cameraStopLimY = cameraAdditions.maxYPosLookingUp;
        float cameraStartLimY = cameraAdditions.maxYPosLookingDown;
        if (position.y - screenHeight < cameraStartLimY)
        {
            position.y = cameraStartLimY + screenHeight;
            this.transform.position = position;
        }
        else if (position.y + screenHeight > cameraStopLimY)
        {
            position.y = cameraStopLimY - screenHeight;
            this.transform.position = position;
        }
    }
	
	/// <summary>
	/// Setting a Vector2 clears targetObject and stores z as 0. It does not start a transition, so
	/// UpdateTransition only runs if MoveTo already set _transitionActive.
	/// </summary>
	public Vector2 TargetPosition { get { return targetPosition; } set { 
			targetObject = null;
			targetPosition = value;
			useTargetPosition = true;
	}}
	
	/// <summary>
	/// Stays true until a transition finishes or Abort clears both target fields.
	/// </summary>
	public bool CameraMovingToTarget() {
		if(useTargetPosition || targetObject != null)
			return true;
		return false;
	}
	
	float zoomSpeed = 1.0f;
	float autoZoomTarget;
	bool autoZooming = false;
	/// <summary>
	/// zoomTo is an orthographicSize and speed is in size units per second; Update keeps calling
	/// UpdateZoom until the snap.
	/// </summary>
	public void AutoZoom(float zoomTo, float speed) {
		autoZoomTarget = zoomTo;
		zoomSpeed = speed;
		autoZooming = true;
	}
	
	/// <summary>
	/// Steps the zoom toward autoZoomTarget at zoomSpeed units per second and snaps once it passes,
	/// so it never overshoots; the auto zoom ends there.
	/// </summary>
	void UpdateZoom() {
		float zoom = mainCamera.orthographicSize;
		if(autoZoomTarget > zoom) {
			zoom += zoomSpeed * Time.deltaTime;
			if(zoom >= autoZoomTarget) {
				zoom = autoZoomTarget;
			}
		} else {
			zoom -= zoomSpeed * Time.deltaTime;

			if(zoom <= autoZoomTarget) {
				zoom = autoZoomTarget;
			}
		}
		mainCamera.orthographicSize = zoom;
		// The exact comparison works because both branches assign autoZoomTarget itself on
		// arrival.
		if (zoom == autoZoomTarget)
			autoZooming = false;
	}

	/// <summary>
	/// Records the current position and size as the start, then activates the transition; it
	/// returns without activating when neither x,y nor size would change.
	/// </summary>
	public void MoveTo(Vector3 position, float orthographicSize)
	{
		useTargetPosition = true;
		targetPosition = position;
		originalPosition = transform.position;
		// z is kept so that only x and y move, which keeps the distance checks in UpdateTransition
		// in the plane.
		targetPosition.z = originalPosition.z;
		modifyPosition = true;
		if ((originalPosition.x == targetPosition.x) &&
			(originalPosition.y == targetPosition.y))
			modifyPosition = false;

		modifyZoomIndependantly = false;
		modifyZoom = true;
		targetZoom = orthographicSize;
		// Sizes below maximumZoomIn (640) are raised to it; for example, a call with 500 zooms to
		// 640.
		if (targetZoom < CameraAdditions.maximumZoomIn)
			targetZoom = CameraAdditions.maximumZoomIn;

		originalOrthographicSize = camera.orthographicSize;
		if (originalOrthographicSize == targetZoom)
			modifyZoom = false;
		else
		{
			if (modifyPosition)
			{
				float distanceDiff = Math.Abs(Vector3.Distance(originalPosition, targetPosition));
				// For moves under 30 units, zoom runs on its own speed curve instead of following
				// the fraction of distance covered.
				if (distanceDiff < 30)
				{
					modifyZoomIndependantly = true;
				}
			}
		}

		if (!modifyZoom && !modifyPosition)
			return;
		
		_transitionActive = true;
	}

	void UpdateTransition()
	{
		bool positionComplete = false;
		bool zoomComplete = false;
		
		float distance = 0;
		float distanceCovered = 0;
		if (modifyPosition)
		{
			Vector3 _targetPosition = targetPosition;
			Vector3 currentPosition = transform.position;
			_targetPosition.z = currentPosition.z;
			
			// Lerp with 3*deltaTime covers that fraction of the remaining gap each frame (about 5%
			// at 60 fps), so motion eases out and never lands exactly on the target.
			Vector3 newPos = Vector3.Lerp(currentPosition, _targetPosition, Time.deltaTime * 3.0f);
			
			// Progress is measured from the MoveTo start, not from the last frame, so
			// distanceCovered / distance is the fraction of the whole move done.
			distanceCovered = Vector3.Distance(originalPosition, newPos);
            distance = Vector3.Distance(originalPosition, targetPosition);
			
			// Keeps the factor division below finite when start and target coincide.
			if(distance == 0) {
				distance = 0.0001f;
			}
			
			transform.position = newPos;
			
			// Completion is declared within 10 units rather than on arrival. For example, a
			// distance of 300 with 291 covered ends the move and leaves the camera 9 units short.
			if(distance - distanceCovered < 10) {
				positionComplete = true;	
			}
		}
		
		if (modifyZoom)
		{
			float currentZoom = camera.orthographicSize;
			
			if (modifyPosition && !modifyZoomIndependantly)
			{
				// Coupled zoom: the size follows the same fraction as the position, so going from
				// 1000 toward 640 at factor 0.5 gives 820. zoomComplete stays false here, so the
				// end comes from positionComplete.
				float factor = distanceCovered / distance;
				if(currentZoom > targetZoom) {
					currentZoom = targetZoom + (1-factor) * (originalOrthographicSize - targetZoom);
				} else {
					currentZoom = originalOrthographicSize + (factor * (targetZoom - originalOrthographicSize));
				}
			}
			else if (currentZoom > targetZoom)
			{
				
				float zoomFull = originalOrthographicSize - targetZoom;
				float zoomLeft = currentZoom - targetZoom;
				// zoomNorm is the fraction of the zoom-in already done, floored at 0.1. Speed is 5
				// * zoomFull * (1 - zoomNorm), with a minimum of 10. Example: zooming from 1000 to
				// 640, the start gives speed 5*360*0.9 = 1620, which falls toward 10 near the end.
				float zoomNorm = 1f - (zoomLeft / zoomFull);
				if(zoomNorm < .1f) {
					zoomNorm = .1f;	
				}
				
                float speed = 5f * zoomFull * (1- zoomNorm);
                if (speed < 10)
                    speed = 10;

				currentZoom -= speed * Time.deltaTime;
				if (currentZoom <= targetZoom)
				{
					currentZoom = targetZoom;
					zoomComplete = true;
				}
			}
			else 
			{
				// Mirrors the zoom-in branch for zooming out. It is also taken when currentZoom
				// already equals targetZoom, which then snaps and completes on this frame.
				float zoomFull = targetZoom - originalOrthographicSize;
				float zoomDone = currentZoom - originalOrthographicSize;
				float zoomNorm = zoomDone / zoomFull;
				if(zoomNorm < .1f) {
					zoomNorm = .1f;	
				}
				
                
                float speed = 5f * zoomFull * (1 - zoomNorm);

                if (speed < 10)
                    speed = 10;
				currentZoom += speed * Time.deltaTime;
				if (currentZoom >= targetZoom)
				{
					currentZoom = targetZoom;
					zoomComplete = true;
				}
			}
			// A size outside the allowed range ends the zoom, but the value computed this frame is
			// still written to the camera.
			if ((currentZoom < CameraAdditions.maximumZoomIn ||
				currentZoom > this.cameraAdditions.maximumZoomOut) &&
				this.modifyZoom == true)
				zoomComplete = true;
			camera.orthographicSize = currentZoom;
		}
		
		// The move ends when position is done and zoom is either untouched or coupled, or when
		// zoom is done and position is done or not moving.
		if ((positionComplete && (!modifyZoom || !modifyZoomIndependantly)) ||
			((positionComplete || !modifyPosition) && zoomComplete))
		{
			useTargetPosition = false;
			targetObject = null;
			_transitionActive = false;
		}
	}

	/// <summary>
	/// Stops the transition in place; a zoom started by AutoZoom keeps running.
	/// </summary>
	public void Abort()
	{
		useTargetPosition = false;
		targetObject = null;
		_transitionActive = false;
	}

}
