using UnityEngine;

/// <summary>
/// Pins the left and right HUD element groups to the screen edges for the current aspect ratio.
/// </summary>
public class HUDAlignment : MonoBehaviour
{
	public Transform LeftElements;
	public Transform RightElements = null;
	
	void Start (){
		// Screen width in units where the height is 1280, e.g. 1920x1080 gives about 2275.6, so
		// each edge sits about 1137.8 from centre.
		float ratio = (float)Screen.width * 1280 / Screen.height; //Ratio that takes into account resolution, this ratio has units of the "height" device resolution setting for the game.
		
		//Don't move in y direction, only fix horizontal alignment
		if(LeftElements){
			LeftElements.localPosition = new Vector3(-ratio/2, LeftElements.localPosition.y, 0);
		}
		
		if(RightElements){
			RightElements.localPosition = new Vector3(ratio/2, RightElements.localPosition.y, 0);
		}
		
	}
}
