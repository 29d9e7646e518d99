/*
 * Holds the camera's zoom and position limits. In Awake it copies the screen size into static
 * fields, which Camera2DTarget and CameraLookAtMe pass to NPConverter.
 */
using UnityEngine;
using DallaVo;

public class CameraAdditions : MonoBehaviour
{
    public float maximumZoomOut = 2000;
	public readonly static float maximumZoomIn = 640;
    public float maxYPosLookingUp = 44.63965f; 
    public float maxYPosLookingDown = -212.7427f; 
    public Vector3 initialCameraPosition;
    public float initialZoom = 640;
    public Vector3 CameraStopLimit;
    public Vector3 CameraStartLimit;
	public static float screenHeight, screenWidth;

    void Awake()
    {
        screenHeight = Screen.height;
        screenWidth = Screen.width;

        // Overrides any inspector value for maximumZoomOut.
        maximumZoomOut = 2000;
    }
}
