/*
 * Keeps a set of GameObjects in frame on each unpaused frame while the game is not over. It builds
 * a bounding box around them, derives a centre and an orthographicSize clamped to the
 * CameraAdditions zoom range, and eases the camera toward both. After moving, it lifts the camera
 * so its bottom edge stays above maxYPosLookingDown. Once at least three quarters of the objects
 * are on screen, a one-way flag starts lowering maxPositionChangeSpeed. Every entry in
 * objectsToLookAt must be a GameObject, or the foreach casts throw.
 */
using UnityEngine;
using System.Collections;
using DallaVo;

public class CameraLookAtMe : MonoBehaviour
{
    float bannerExtent;
    public System.Collections.ArrayList objectsToLookAt;
    CameraAdditions cameraAdditions;
    public float maxPositionChangeSpeed;
    public float maxZoomChangeSpeed;
    public bool slowDownCameraMovement = false;
    float movingAcceleration;
    float zoomingAcceleration;

    void Awake()
    {
        objectsToLookAt = new System.Collections.ArrayList();
        cameraAdditions = this.gameObject.GetComponent<CameraAdditions>();
    }

    void Update()
    {
        if (GameManager.Instance.Paused)
            return;
        if (GameManager.Instance.gameOver)
            return;
        Vector3 position = this.transform.position;
        int numObjects = objectsToLookAt.Count;
        // With nothing to frame, the camera is left as it is.
        if (numObjects == 0)
            return;
        float left = 0;
        float right = 0;
        float up = 0;
        float down = 0;
        bool firstObject = true;
        
        float cameraMargin = 80f;
        foreach (GameObject g in objectsToLookAt)
        {
            // Each object adds a 200-unit margin on every side. Objects tagged Plane use 80 on the
            // left instead, except the first object, which seeds the box with 200 everywhere.
            float objectDimensionsMargin = 200;
            Vector3 pos = g.transform.position;
            if (firstObject)
            {
                firstObject = false;
                left = pos.x - objectDimensionsMargin;
                right = pos.x + objectDimensionsMargin;
                up = pos.y + objectDimensionsMargin;
                down = pos.y - objectDimensionsMargin;
            }
            else
            {
                bool isPlane = g.tag == "Plane";
                if (pos.x - (isPlane ? cameraMargin : objectDimensionsMargin) < left)
                    left = pos.x - (isPlane ? cameraMargin : objectDimensionsMargin);
                else if (pos.x + objectDimensionsMargin > right)
                    right = pos.x + objectDimensionsMargin;
                if (pos.y - objectDimensionsMargin < down)
                    down = pos.y - objectDimensionsMargin;
                if (pos.y + objectDimensionsMargin > up)
                    up = pos.y + objectDimensionsMargin;
            }
        }
        // Extra headroom above the box, in proportion to its width: a width of 960 adds 960/480*70
        // = 140 units to the top.
        bannerExtent = (right - left) / 480 * 70;
        up += bannerExtent;

        float minimumWidth = 100;
        if (right-left < minimumWidth)
        {
            left -= minimumWidth / 2;
            right += minimumWidth / 2;
        }

        position.x = left + (right - left) / 2;
        position.y = down + (up - down) / 2;
        float xDiff = right - left;
        float yDiff = up - down;
        // Takes the larger of the NPConverter sizes for the box height and width, then clamps it
        // to 640..maximumZoomOut.
        float orthographicSize = Mathf.Max(DallaVo.NPConverter.CameraOrthographicSizeFromWorldHeight(this.camera, CameraAdditions.screenHeight, yDiff), DallaVo.NPConverter.CameraOrthographicSizeFromWorldWidth(this.camera, CameraAdditions.screenWidth, xDiff));
        
        if (orthographicSize < CameraAdditions.maximumZoomIn)
            orthographicSize = CameraAdditions.maximumZoomIn;
        if (orthographicSize > cameraAdditions.maximumZoomOut)
            orthographicSize = cameraAdditions.maximumZoomOut;




        // Both steps ease from the current camera state, so the camera trails a moving box instead
        // of snapping to it.
        this.transform.position = InterpToTargetPosition(position);
        this.camera.orthographicSize = InterpToNewOrthographicSize(orthographicSize);
        // Re-read after easing, so the bottom clamp uses the position and size applied this frame.
        // Example: with a half height of 300 and y at -100, the bottom is at -400, below the
        // default -212.7427, so y becomes 87.2573.
        position = transform.position;
        
        
        float screenHeightInWorldUnits = DallaVo.NPConverter.CameraHeightInWorldCoordinates(this.camera, CameraAdditions.screenHeight);
        float halfScreenHeight = screenHeightInWorldUnits / 2.0f;
        float cameraBottom = position.y - halfScreenHeight;
        float cameraStopLimitY = cameraAdditions.maxYPosLookingDown;

        if (cameraBottom < cameraStopLimitY)
        {
            position.y = cameraStopLimitY + halfScreenHeight;
            this.transform.position = position;
        }
        
        float screenWidthInWorldUnits = DallaVo.NPConverter.CameraWidthInWorldCoordinates(this.camera, CameraAdditions.screenWidth);
        
        if (!slowDownCameraMovement)
        {
            // A padding of 0 counts only objects strictly inside the visible rectangle.
            float objectsOnScreen = NumberOfObjectsOnScreen(position, screenHeightInWorldUnits, screenWidthInWorldUnits, 0);


            // For example, with 4 objects, 3 on screen sets the flag; nothing in this class clears
            // it again.
            if (objectsOnScreen >= objectsToLookAt.Count * .75f)
                slowDownCameraMovement = true;
        }
        
        if (slowDownCameraMovement)
        {
            // Lowers the limit by 10 per second, down to a floor of 5.
            maxPositionChangeSpeed -= Time.deltaTime*10;
            if (maxPositionChangeSpeed < 5)
                maxPositionChangeSpeed = 5f;
        }
    }

    /// <summary>
    /// Moves the size by 10*deltaTime of the gap each frame and snaps if that step passes the
    /// target. Example: going from 1000 toward 800 at deltaTime 0.02 steps by 40, to 960.
    /// zoomingAcceleration keeps the last step, or 0 after a snap.
    /// </summary>
    private float InterpToNewOrthographicSize(float orthographicSize)
    {
        float currentOrthographicSize = this.camera.orthographicSize;
        float interpToOrthographicSize = currentOrthographicSize;
        float dif = currentOrthographicSize - orthographicSize;
        if (currentOrthographicSize != orthographicSize)
        {
            bool isGrowing = currentOrthographicSize < orthographicSize;
            zoomingAcceleration = dif * 10 * Time.deltaTime;
            interpToOrthographicSize -= zoomingAcceleration;
            
            if (isGrowing)
            {
                if(interpToOrthographicSize > orthographicSize)
                {
                    interpToOrthographicSize = orthographicSize;
                    zoomingAcceleration = 0;
                }
            }
            else
            {
                if (interpToOrthographicSize < orthographicSize)
                {
                    interpToOrthographicSize = orthographicSize;
                    zoomingAcceleration = 0;
                }
            }
        }

        return interpToOrthographicSize;
    }

    private Vector3 InterpToTargetPosition(Vector3 targetPosition)
    {
        Vector3 currentPosition = transform.position;
        // Moves when either x or y differs; an axis already on target stays there.
        if (targetPosition.x != currentPosition.x || targetPosition.y != currentPosition.y)
        {
            // Covers 2*deltaTime of the remaining gap per frame (4% at deltaTime 0.02) and keeps
            // the camera's own z.
            Vector3 newPos = Vector3.Lerp(currentPosition, targetPosition, Time.deltaTime * 2.0f);
            newPos.z = currentPosition.z;
            
            // don't overshoot the target
            if (currentPosition.x < targetPosition.x)
            {
                if (newPos.x > targetPosition.x)
                    newPos.x = targetPosition.x;
            }
            else if (currentPosition.x > targetPosition.x)
            {
                if (newPos.x < targetPosition.x)
                    newPos.x = targetPosition.x;
            }

            if (currentPosition.y < targetPosition.y)
            {
                if (newPos.y > targetPosition.y)
                    newPos.y = targetPosition.y;
            }
            else if (currentPosition.y > targetPosition.y)
            {
                if (newPos.y < targetPosition.y)
                    newPos.y = targetPosition.y;
            }
            return newPos;
            
        }
        return currentPosition;
    }

    /// <summary>
    /// Counts objects strictly inside the camera rectangle after it is shrunk by padding on each
    /// side, and returns the count as a float.
    /// </summary>
    private float NumberOfObjectsOnScreen(Vector3 cameraPosition, float visibleWorldHeight, float visibleWorldWidth, float padding)
    {
        float halfWidth = visibleWorldWidth / 2;
        float halfHeight = visibleWorldHeight / 2;
        float left = cameraPosition.x - halfWidth;
        float right = cameraPosition.x + halfWidth;
        float bottom = cameraPosition.y - halfHeight;
        float top = cameraPosition.y + halfHeight;
        float objectsCounted = 0;
        foreach (GameObject g in objectsToLookAt)
        {
            Vector3 pos = g.transform.position;
            if (pos.x - padding > left && pos.x + padding < right &&
                pos.y - padding > bottom && pos.y + padding < top)
            {
                objectsCounted++;
            }
        }
        return objectsCounted;
    }
}
