/*
 * Freezes game time and hides the detonator; the first Continue call swaps the first tutorial
 * image for the second, and the next closes the tutorial and restores normal time.
 */
using UnityEngine;
using DallaVo;

public class TutorialManager : MonoBehaviour
{
	public PackedSprite image1;
	public PackedSprite image2;
	
	private int index;
	public GameObject detonator;

	void Start () 
	{
		detonator.active = false;
		Time.timeScale = 0f;
		image2.renderer.enabled = false;

	}
	
	void Continue()
	{
		if(index == 0)
		{
			index++;
			image1.renderer.enabled = false;
			image2.renderer.enabled = true;
		}
		else if(index == 1)
		{
			this.gameObject.SetActiveRecursively(false);
			Time.timeScale = 1f;
			// The detonator comes back only when this shop item is marked purchased.
			if(ShopController.Instance.purchasedItem("com.dallavo.paperglidervsgnomes.detonator").purchased == true)
			{
				detonator.active = true;
			}
		}
	}
}
