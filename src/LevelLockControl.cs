using UnityEngine;
using System.Collections;
using DallaVo;

/// <summary>
/// Shows one level button's lock, number and up to three stars for the current stage. levelNum is
/// 1-based.
/// </summary>
public class LevelLockControl : MonoBehaviour 
{
	// current level index
	int index;
	
	PackedSprite[] stars;
	
	GameObject lockImage;
	
	SpriteText levelNumberText;
	
    public int levelNum;
	
	// Use this for initialization
	void Awake () 
	{
		// get && set star sprite renderers
		stars = new PackedSprite[3];
		// Children must be named 1Star, 2Star, 3Star, LevelNumber and LockImage. A missing one
		// leaves a null that later calls dereference.
		foreach( Transform trans in transform )
		{
			switch( trans.name )
			{
				case "1Star":
					stars[0] = trans.gameObject.GetComponent<PackedSprite>();
					break;
				
				case "2Star":
					stars[1] = trans.gameObject.GetComponent<PackedSprite>();
					break;
					
				case "3Star":
					stars[2] = trans.gameObject.GetComponent<PackedSprite>();
					break;
				
				case "LevelNumber":
					levelNumberText = trans.gameObject.GetComponent<SpriteText>();
					break;
				
				case "LockImage":
					lockImage = trans.gameObject;
					break;
			}
		}
		
		levelNumberText.Text = levelNum.ToString();
		
		SetLevels();
	}
	
	void Update()
	{
		// only needs to be called if this item was purchased
		if(ShopController.Instance.purchasedItem("com.dallavo.paperglidervsgnomes.unlocklevels").purchased)
		{
			
			// hide the lock image
			lockImage.renderer.enabled = false;
			levelNumberText.renderer.enabled = true;
		}
	}
	
	// switch sprite animation for the level (locked or unlocked)
	void OnEnable()
	{
		// CurrentStageSet is set when a stage is picked in UIScript_Menu. Until then, wait a frame
		// at a time rather than reading an old CurrentStage.
		if(!StageManager.Instance.CurrentStageSet)
			StartCoroutine("DelayAnimChange");
		else
			SetLevels();
	}

	// Loops every frame checking if current stage is set or not then performs function
	IEnumerator DelayAnimChange()
	{
		while(!StageManager.Instance.CurrentStageSet)
			yield return null;
		
		SetLevels();
	}
	
	void SetLevels()
	{
		if( StageManager.Instance.IsLevelUnlocked(StageManager.Instance.CurrentStage, (levelNum-1) ) || ShopController.Instance.purchasedItem("com.dallavo.paperglidervsgnomes.unlocklevels").purchased )
		{
			// hide the lock image
			lockImage.renderer.enabled = false;
			levelNumberText.renderer.enabled = true;
			
			int starRating = StageManager.Instance.GetLevelStarRating(StageManager.Instance.CurrentStage, (levelNum-1), true);
		
			for( int i = 0; i < 3; i++ )
			{
				// A rating of N lights the first N stars: rating 2 plays "Got" on stars 0 and 1. A
				// rating of 0 or less lights none.
				if( (starRating-1) >= i )
					stars[i].PlayAnim("Got");
				else
					stars[i].PlayAnim("NotGot");
			}
		}
		else
		{
			// show the lock image
			lockImage.renderer.enabled = true;
			levelNumberText.renderer.enabled = false;
			
			for( int i = 0; i < 3; i++ )
				stars[i].PlayAnim("NotGot");
		}
	}
}
