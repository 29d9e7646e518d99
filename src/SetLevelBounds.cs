/*
 * Copies scene bounds from marker children into the main camera's CameraAdditions once at start,
 * then hides this object's renderers.
 */
using UnityEngine;

public class SetLevelBounds : MonoBehaviour {
	public Camera mainCamera;
	
	// Use this for initialization
	void Start () {
		CameraAdditions cameraAdditions = mainCamera.GetComponent<CameraAdditions>();
		// A marker that is absent leaves its bound at 0.
		float minX = 0f;
		float maxX = 0f;
		float minY = 0f;
		float maxY = 0f;

		// Only direct children are visited, matched by exact name.
		foreach (Transform scrollBounds in gameObject.transform){
			if(scrollBounds.gameObject.name == "topscrollbounds"){
				maxY = scrollBounds.position.y;
			}else if(scrollBounds.gameObject.name == "bottomscrollbounds"){
				minY = scrollBounds.position.y;
			}else if(scrollBounds.gameObject.name == "leftscrollbounds"){
				minX = scrollBounds.position.x;
			}else if(scrollBounds.gameObject.name == "rightscrollbounds"){
				maxX = scrollBounds.position.x;
			}
		}
		
		// Only x changes; both limits keep CameraStartLimit's y and z.
		Vector3 limit = cameraAdditions.CameraStartLimit;
		limit.x = minX;
		cameraAdditions.CameraStartLimit = limit;
		
		limit.x =maxX;
		cameraAdditions.CameraStopLimit  = limit;
		
		cameraAdditions.maxYPosLookingDown = minY;
		cameraAdditions.maxYPosLookingUp   = maxY;
		
		DallaVo.NPFunctions.ToggleRenderer(this.gameObject, false);
	}
	
	
}
