/*
 * Resizes this object's PackedSprite in Start according to the GameObject's name. Six names each
 * get a fixed width and height. Any other name leaves the sprite unchanged. The object must carry
 * a PackedSprite, since the lookup result is used without a null check.
 */
using UnityEngine;

public class AndroidSpriteSizer : MonoBehaviour {

	private PackedSprite gameTexture;
	
	// Use this for initialization
	void Start () {
		gameTexture = gameObject.GetComponent<PackedSprite>();
		
		switch(gameObject.name)
		{
			case "iPadAdBanner":
			{
				gameTexture.width = 2281.075f;
				gameTexture.height = 250;
				
				break;
			}
			
			case "iPhoneAdBanner":
			{
				gameTexture.width = 2275.813f;
				gameTexture.height = 208;
				
				break;
			}
			
			case "Back":
			{
				gameTexture.width = 2280.991f;
				gameTexture.height = 72;
				break;
			}
			
			case "Front":
			{
				gameTexture.width = 2334.378f;
				gameTexture.height = 356;
				break;
			}
			
			case "Middle":
			{
				gameTexture.width = 2339.513f;
				gameTexture.height = 344;
				break;
			}
		
			case "Sky":
			{
				gameTexture.width = 2293.772f;
				gameTexture.height = 732;
				break;
			}	
		}
	}
}
