/*
 * Static helpers for angle conversion, 2D point rotation and sizing an orthographic camera between
 * pixels and world units. The camera helpers all rest on one ratio: world units per pixel equals
 * twice the orthographic size divided by the camera's pixel height. They multiply by that ratio to
 * turn pixel lengths into world units, or invert it to find the size that makes a world length
 * span a given pixel count.
 */
using System;
using System.Collections;
using UnityEngine;

namespace DallaVo
{
	public static class NPConverter
	{
	    public static ArrayList HashTableToArrayList (Hashtable hTable)
	    {
	        ArrayList tempArrayList = new ArrayList ();
	        // Keys are cast to int, so the table must use int keys. The result follows the
	        // Hashtable's enumeration order, not key order.
	        foreach (int key in hTable.Keys) {
	            tempArrayList.Add (hTable [key]);
	        }
	        return tempArrayList;
	    }
	
		public static float ConvertToRadians(this float angleInDegrees)
		{
			return (angleInDegrees / 360) * (2 * Mathf.PI);
		}
	
		public static float ConvertToDegrees(float angleInRadians)
		{
			// 57.29578 is 180/π, the number of degrees in one radian.
			return angleInRadians * 57.29578f;
		}
	
		/// <summary>
		/// Rotates the offset by the angle and adds it to centerPoint. Positive angles turn
		/// clockwise in a y-up frame: at 90 degrees the offset (1, 0) gives x = cos·1 + sin·0 = 0
		/// and y = −sin·1 + cos·0 = −1, so the result is centerPoint + (0, −1).
		/// </summary>
		public static Vector2 ConvertRotatedPoint(Vector2 centerPoint, Vector2 targetPositionOnUnRotatedObject, float angleInDegrees)
		{
			float angleInRadians = ConvertToRadians(angleInDegrees);
		    var x = targetPositionOnUnRotatedObject.x;
		    var y = targetPositionOnUnRotatedObject.y;
			
			centerPoint.x = (float)(centerPoint.x + ((Math.Cos(angleInRadians) * x) + (Math.Sin(angleInRadians) * y)));
	
	        centerPoint.y = (float)(centerPoint.y + ((-Math.Sin(angleInRadians) * x) + (Math.Cos(angleInRadians) * y)));
	
			return centerPoint;
		}
	
		public static float CameraHeightInWorldCoordinates(Camera camera, float screenHeight)
		{
			var worldUnitsPerPixel = camera.orthographicSize * 2 / camera.pixelHeight;
			return worldUnitsPerPixel * screenHeight;
		}
	
		/// <summary>
		/// As above, at the given orthographicSize instead of the camera's current size.
		/// </summary>
		public static float CameraHeightInWorldCoordinates(this Camera camera, float orthographicSize, float screenHeight)
		{
			var worldUnitsPerPixel = orthographicSize * 2 / camera.pixelHeight;
	        return worldUnitsPerPixel * screenHeight;
		}
	
	    public static float CameraWidthInWorldCoordinates(Camera camera, float screenWidth)
	    {
	        // Uses pixelHeight as well, since an orthographic view is sized by its height and has
	        // the same world units per pixel across and down.
	        var worldUnitsPerPixel = camera.orthographicSize * 2 / camera.pixelHeight;
	        return worldUnitsPerPixel * screenWidth;
	    }
	
		public static float CameraWidthInWorldCoordinates(this Camera camera, float orthographicSize, float screenWidth)
		{
	        var worldUnitsPerPixel = orthographicSize * 2 / camera.pixelHeight;
	        return worldUnitsPerPixel * screenWidth;
		}
	
	    public static float CameraOrthographicSizeFromWorldHeight(Camera camera, float screenHeight, float worldHeight)
	    {
			// Example: a world height of 10 over 500 screen pixels is 0.02 units per pixel; a
			// 1000-pixel-high camera then spans 20 units, so the size returned is 10.
			var worldUnitsPerPixel = worldHeight / screenHeight;
	        var cameraWorldHeight = worldUnitsPerPixel * camera.pixelHeight;
	        return cameraWorldHeight / 2;
	    }
	
	    public static float CameraOrthographicSizeFromWorldWidth(Camera camera, float screenWidth, float worldWidth)
	    {
			// Same as above, but the per-pixel ratio comes from a width and is still applied to
			// the pixel height, because orthographic size is half the view's height.
			var worldUnitsPerPixel = worldWidth / screenWidth;
	        var cameraWorldHeight = worldUnitsPerPixel * camera.pixelHeight;
	        return cameraWorldHeight / 2;
	    }
	}
}
