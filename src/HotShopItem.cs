/*
 * Each item's type, chosen in the inspector, gives it a description and a store product ID in
 * Start. For every type except Skips, a child PackedSprite tick is then shown or hidden by the
 * purchased state in the shop controller, and Update rechecks this every frame. SetCurrentItem
 * only acts on unpurchased items. It records this item as ShopManager's current item, brings in
 * the first panel named "BuyPanel" under the panel manager, and deactivates each object named
 * "Back" under this item's grandparent.
 */
using UnityEngine;

public class HotShopItem : MonoBehaviour 
{
	public enum itemType { Unlimited_Planes, Detonator, Skips, VIP_Pass, Unlock_Stages, Glider_Shop };
	
	public itemType shopItemType;
	
	public string description;
	
	private string productID;
	public string ProductID
	{
		get{ return productID; }
		set{ productID = value; }
	}
	
	private PackedSprite tickSprite;
	
	void Start()
	{
		// All six enum values are handled here. ProductID must be set before the purchase lookups
		// below, in Start, SetCurrentItem and Update, read it.
		switch( shopItemType )
		{
			case itemType.Unlimited_Planes:
				description = "Flick and bomb as many gliders as you wish. They'll never run out!";
				ProductID = "com.dallavo.paperglidervsgnomes.unlimitedplanes";
				break;
			case itemType.Detonator:
				description = "Choose when to explode the bombs with this handy, fun detonator.";
				ProductID = "com.dallavo.paperglidervsgnomes.detonator";
				break;
			case itemType.Skips:
				description = "Stuck on a level or two? Don't worry, you can skip 5 levels with this pack!";
				ProductID = "com.dallavo.paperglidervsgnomes.3skips";
				break;
			case itemType.VIP_Pass:
				description = "Unlock absolutely everything. Unlimited all gliders, levels, detonator...the lot!";
				ProductID = "com.dallavo.paperglidervsgnomes.vip_pass";
				break;
			case itemType.Unlock_Stages:
				description = "Want to play any level you want, when you want? This is what you need!";
				ProductID = "com.dallavo.paperglidervsgnomes.unlocklevels";
				break;
			case itemType.Glider_Shop:
				description = "Fancy a slightly more sexy looking glider? Unlock all 12 designs!";
				ProductID = "com.dallavo.paperglidervsgnomes.glidershop";
				break;
		}	
		
		// if it's not a skip check if it's been purchased to show tick for active state
		if( shopItemType != itemType.Skips )
		{
			// GetComponentInChildren also searches this object itself. Update relies on tickSprite
			// being set here for every non-Skips item, because it never looks the sprite up
			// itself.
			tickSprite = this.GetComponentInChildren<PackedSprite>();
			if( DallaVo.ShopController.Instance.purchasedItem(ProductID).purchased )
				tickSprite.renderer.enabled = true;
			else
				tickSprite.renderer.enabled = false;
		}
	}
	
	public void SetCurrentItem()
	{
		// do not go to details panel if we've already purchased it
		if( DallaVo.ShopController.Instance.purchasedItem(ProductID).purchased )
			return;
		
		ShopManager.Instance.CurrentHotShopItem = this;
		
		// The loop stops at the first child named "BuyPanel". If there is none, no panel comes in,
		// but CurrentHotShopItem stays set to this item.
		foreach( Transform trans in ShopManager.Instance.PanelManager.transform )
		{
			if( trans.name == "BuyPanel" )
			{
				trans.gameObject.active = true;
				trans.gameObject.GetComponent<UIPanel>().BringIn();
				ShopManager.Instance.PanelManager.CurrentPanel = trans.gameObject.GetComponent<UIPanel>();
				break;
			}
		}
		
		// There is no break here, so every child of the grandparent named "Back" is deactivated,
		// not just the first.
		foreach( Transform trans in transform.parent.parent )
		{
			if( trans.name == "Back" )
				trans.gameObject.active = false;
		}
	}
	
	void Update()
	{
		// skips do not get ticked
		if( shopItemType == itemType.Skips )
			return;
		
		// enable tick image if item was purchased
		if( DallaVo.ShopController.Instance.purchasedItem(ProductID).purchased )
			tickSprite.renderer.enabled = true;
		else
			tickSprite.renderer.enabled = false;
	}
}
