/*
 * Chooses the animation a PackedSprite plays each time its object is enabled, mirroring the game
 * state selected by animType. That state is the current stage, a stage lock, the hot shop item,
 * the notification type or a digit of the level number; for the shop title it only sets
 * visibility. Values that are not ready yet are waited for by DelayAnimChange, and disabling a
 * Current_Stage sprite clears the stage flag that the coroutine waits on.
 */
using UnityEngine;
using System.Collections;
using DallaVo;


public class PackedSprite_Changer : MonoBehaviour 
{
	public enum Anim_Type
	{
		Current_Stage,
		Stage_Lock_Anim,
		HotShop_Anim,
		Glider_Shop_Title,
		Notification_Sprite,
		Left_Digit,
		Right_Digit
	}

	public Anim_Type animType;
	PackedSprite animSprite;

	public int stageNum;

	
	// Use this for initialization
	void OnEnable ()
	{
		// The sprite is fetched here rather than in Start because OnEnable runs first.
		if(!animSprite)
			animSprite = GetComponent<PackedSprite>();

		switch(animType)
		{
			case Anim_Type.Current_Stage:
			if(!StageManager.Instance.CurrentStageSet)
				StartCoroutine("DelayAnimChange");
			else
				animSprite.PlayAnim(StageManager.Instance.CurrentStage);
			break;

			case Anim_Type.HotShop_Anim:
			// With no hot shop item yet, the wait coroutine plays its frame once one is set.
			if(!ShopManager.Instance.CurrentHotShopItem)
				StartCoroutine("DelayAnimChange");
			else
				animSprite.PlayAnim((int) ShopManager.Instance.CurrentHotShopItem.shopItemType);
			break;

			case Anim_Type.Glider_Shop_Title:
			{
				if (SingletonBase<ShopController>.Instance.purchasedItem ("com.dallavo.paperglidervsgnomes.glidershop").purchased) 
				{
					animSprite.renderer.enabled = false;
				} 
				else 
				{
					animSprite.renderer.enabled = true;
				}
			}
			break;

			case Anim_Type.Stage_Lock_Anim:
		    if(StageManager.Instance.IsStageUnlocked(stageNum) || SingletonBase<ShopController>.Instance.purchasedItem("com.dallavo.paperglidervsgnomes.unlocklevels").purchased)
				animSprite.PlayAnim(1);
			else
				animSprite.PlayAnim(0);	
			break;

			case Anim_Type.Notification_Sprite:
			if(Constants.NotificationIndex > -1)
			{
				// Indices 3 and up reuse the first three animations, so 5 plays 2. Negative
				// indices leave the sprite as it was.
				if(Constants.NotificationIndex < 3)
					animSprite.PlayAnim(Constants.NotificationIndex);
				else
					animSprite.PlayAnim(Constants.NotificationIndex - 3);
			}
			break;

			case Anim_Type.Left_Digit:
			// CurrentLevel counts from 0, so levels 0 to 8 play animations 1 to 9 directly. From 9
			// on, the first digit of the one-based number is used: level 11 shows 12 and plays 1.
			if(StageManager.Instance.CurrentLevel < 9)
				animSprite.PlayAnim(StageManager.Instance.CurrentLevel + 1);
			else
			{
				string numToDisplay = (StageManager.Instance.CurrentLevel + 1).ToString();
				animSprite.PlayAnim((int) char.GetNumericValue(numToDisplay[0]));
			}
			break;

		// Only set for two-digit levels, from index 9 ("10") on.
		case Anim_Type.Right_Digit:
			// For example, level 11 gives 12 and plays animation 2.
			if(StageManager.Instance.CurrentLevel >= 9)
			{
				string numToDisplay = (StageManager.Instance.CurrentLevel + 1).ToString();
				animSprite.PlayAnim((int) char.GetNumericValue(numToDisplay[1]));
			}
			break;
		}
	}

	void OnDisable()
	{
		switch(animType)
		{
			case Anim_Type.Current_Stage:
			StageManager.Instance.CurrentStageSet = false;
			break;
		}
	}

	IEnumerator DelayAnimChange()
	{
		switch(animType)
		{
			case Anim_Type.Current_Stage:
			while(!StageManager.Instance.CurrentStageSet)
				yield return null;
		   
			animSprite.PlayAnim(StageManager.Instance.CurrentStage);

			break;

			case Anim_Type.HotShop_Anim:
			while(!ShopManager.Instance.CurrentHotShopItem)
				yield return null;

			animSprite.PlayAnim((int) ShopManager.Instance.CurrentHotShopItem.shopItemType);
			break;
		}
	}
}
