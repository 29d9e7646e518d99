/*
 * Sizes a scroll list's visible area and its box collider to the screen once at start, for
 * whichever axes are enabled. Small screens fall back to a doubled size: in landscape a 480-wide
 * screen gives 960, while an 800-wide screen gives 800.
 */
using UnityEngine;

public class ScrollViewResize : MonoBehaviour 
{
	public bool SizeToScreenWidth;
	public bool SizeToScreenHeight;
	public bool Landscape;
	// Use this for initialization
	void Start () 
	{
		float width;
		float height;

		if (Landscape) 
		{
			width= Screen.width>480 ? Screen.width : 960;
			height= Screen.height>320 ? Screen.height : 640;
		} 
		else 
		{
			width= Screen.width>320 ? Screen.width : 640;
			height= Screen.height>480 ? Screen.height : 960;
		}
		
		if(SizeToScreenWidth)
		{
			GetComponent<UIScrollList>().viewableArea.x = width;
			
			BoxCollider collider = GetComponent<BoxCollider>();
			collider.size = new Vector3(width, collider.size.y, collider.size.z);
		}
		
		if(SizeToScreenHeight)
		{
			GetComponent<UIScrollList>().viewableArea.y = height;
			
			BoxCollider collider = GetComponent<BoxCollider>();
			collider.size = new Vector3(collider.size.x, height, collider.size.z);
		}
	}

}
