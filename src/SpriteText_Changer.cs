/*
 * Writes game values into a SpriteText label, with currentText choosing which value. The choices
 * are the level number, skips, stars, the hot shop description, store prices, or the title, price
 * and copy of the current purchase notification. Start runs SetText once, OnEnable reruns it when
 * onEnable is set, and Update reruns it every frame while updateText is true. Store prices show
 * ... until PurchaseManager returns a price, and notification text is keyed by
 * Constants.NotificationIndex from 0 to 5.
 */
using UnityEngine;
using DallaVo;


//This class will handle texts changes for the Stages i.e. Level Num, Coins Earned, Total Coins, Products descriptions, Skips left ETC...
public class SpriteText_Changer : MonoBehaviour 
{
	public enum Text_Type
	{
		Level_Num,
	   	Coins_Earned,
		Total_Coins,
		Product_Description,
		Price_AppStore,
		Skips_Left,
		Total_Stars,
		Level_Pause_Number,
		Description_Notification,
		Notification_Price,
		Notification_Title,
		Price_GliderShop,
	}

	public Text_Type currentText;
	/// <summary>
	/// When true, SetText runs every frame. The Price_AppStore case switches this on and off itself
	/// while it waits for prices.
	/// </summary>
	public bool updateText;
	/// <summary>
	/// textObject is only assigned in Start, so this flag has no effect on the enable that happens
	/// before Start.
	/// </summary>
	public bool onEnable;

	SpriteText textObject;

	// Use this for initialization
	void Start () 
	{
		textObject = GetComponent<SpriteText>();

		// Without a SpriteText on the object the label is never updated, because every later call
		// checks textObject first.
		if(textObject != null)
			SetText();
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(updateText)
		{
			if(textObject != null)
			    SetText ();
		}
	}

	void OnEnable()
	{
		if(onEnable)
		{
			if(textObject != null)
				SetText();
		}
	}

	void SetText()
	{
		switch(currentText)
		{
		case Text_Type.Level_Num:
			// CurrentLevel counts from 0, so level index 4 is shown as 5.
			int levelNum = StageManager.Instance.CurrentLevel + 1;
			textObject.Text = levelNum.ToString();
			break;

		// This case and Total_Coins leave the text unchanged.
		case Text_Type.Coins_Earned:
			break;

		case Text_Type.Total_Coins:
			break;

		case Text_Type.Product_Description:
			if(ShopManager.Instance.CurrentHotShopItem)
			   textObject.Text = ShopManager.Instance.CurrentHotShopItem.description;
			break;

		// The detonator price is used as the sign that store prices have loaded. While it or the
		// hot shop item is missing, the label shows ... and updateText stays on, so the check
		// repeats next frame. Once a real price is written, the polling stops.
		case Text_Type.Price_AppStore:
			//Prices not set yet, returning loading
			if(PurchaseManager.Instance.PriceWithCurrencySymbol("com.dallavo.paperglidervsgnomes.detonator") == null)
			{
				updateText = true;
				textObject.Text = "...";
			}
			else
			{
				updateText = false;
				if(ShopManager.Instance.CurrentHotShopItem != null)
				{
					textObject.Text = PurchaseManager.Instance.PriceWithCurrencySymbol(ShopManager.Instance.CurrentHotShopItem.ProductID);

				}
				else
				{
					textObject.Text = "...";
					updateText = true;
				}
			}
			break;

		case Text_Type.Skips_Left:
			textObject.Text = StageManager.Instance.NumSkips.ToString();
			break;

		case Text_Type.Total_Stars:
			// Shown as earned over maximum, for example 12/60.
			textObject.Text = StageManager.Instance.WorkOutTotal().ToString() + "/" + StageManager.Instance.MaxStars.ToString();   
			break;

		case Text_Type.Level_Pause_Number:
			textObject.Text = "LEVEL " + (StageManager.Instance.CurrentLevel + 1).ToString();
			break;

		case Text_Type.Description_Notification:
			SetNotificationDescription();
			break;

		case Text_Type.Notification_Price:
			SetNotificationPrice();
			break;

		case Text_Type.Notification_Title:
			SetNototificationTitle();
			break;

		case Text_Type.Price_GliderShop:
		   // Unlike Price_AppStore, this case does not turn on updateText, so the ... placeholder
		   // is only replaced on a later refresh through updateText or onEnable.
		   if(PurchaseManager.Instance.PriceWithCurrencySymbol("com.dallavo.paperglidervsgnomes.glidershop") != null)
			   	textObject.Text = PurchaseManager.Instance.PriceWithCurrencySymbol("com.dallavo.paperglidervsgnomes.glidershop");
		   else
				textObject.Text = "...";
			break;
		}
	}
	
	/// <summary>
	/// Maps NotificationIndex 0 to 5 to one product each and shows its price, or ... while that
	/// price is null. Other indices leave the text as it was.
	/// </summary>
	void SetNotificationPrice()
	{
		string price = "...";

		switch(Constants.NotificationIndex)
		{
		//Endless gliders
		case 0:
			if(PurchaseManager.Instance.PriceWithCurrencySymbol("com.dallavo.paperglidervsgnomes.unlimitedplanes") != null)
			   price = PurchaseManager.Instance.PriceWithCurrencySymbol("com.dallavo.paperglidervsgnomes.unlimitedplanes");
	       textObject.Text = price;
			break;

		//Detonator
		case 1:
			if(PurchaseManager.Instance.PriceWithCurrencySymbol("com.dallavo.paperglidervsgnomes.detonator") != null)
		       price = PurchaseManager.Instance.PriceWithCurrencySymbol("com.dallavo.paperglidervsgnomes.detonator");
					
			textObject.Text = price;
			break;

		//Skips
		case 2:
			if(PurchaseManager.Instance.PriceWithCurrencySymbol("com.dallavo.paperglidervsgnomes.3skips") != null)
				price = PurchaseManager.Instance.PriceWithCurrencySymbol("com.dallavo.paperglidervsgnomes.3skips");
			
			textObject.Text = price;
			break;
			
		//All the above
		case 3:
			if(PurchaseManager.Instance.PriceWithCurrencySymbol("com.dallavo.paperglidervsgnomes.vip_pass") != null)
				price = PurchaseManager.Instance.PriceWithCurrencySymbol("com.dallavo.paperglidervsgnomes.vip_pass");
			
			textObject.Text = price;
			break;
		//Unlocked Stages
		case 4:
			if(PurchaseManager.Instance.PriceWithCurrencySymbol("com.dallavo.paperglidervsgnomes.unlocklevels") != null)
				price = PurchaseManager.Instance.PriceWithCurrencySymbol("com.dallavo.paperglidervsgnomes.unlocklevels");
			
			textObject.Text = price;
			break;

		case 5:
			{
				if(PurchaseManager.Instance.PriceWithCurrencySymbol("com.dallavo.paperglidervsgnomes.glidershop") != null)
					price = PurchaseManager.Instance.PriceWithCurrencySymbol("com.dallavo.paperglidervsgnomes.glidershop");
				
				textObject.Text = price;
			}
			break;

		default:
			break;

		}
	}

	/// <summary>
	/// Uses the same index mapping as SetNotificationPrice to set a fixed heading. Indices outside
	/// 0 to 5 leave the text unchanged.
	/// </summary>
	void SetNototificationTitle()
	{
		switch(Constants.NotificationIndex)
		{
		//Endless gliders
		case 0:
			textObject.Text = "ENDLESS GLIDERS";
			break;
			
			//Detonator
		case 1:
			textObject.Text = "GET DETONATOR";
			break;

			//Skips
		case 2:
			textObject.Text = "BUY 5 SKIPS";
			break;

		case 3:
			textObject.Text = "GET EVERYTHING";
			break;
			
		case 4:
			textObject.Text = "UNLOCK ALL LEVELS";
			break;

		case 5:
			textObject.Text = "GET GLIDER PACK";
			break;

		default:
			break;
		}
	}

	/// <summary>
	/// Picks a random line from the positive or negative copy array for the notification, chosen by
	/// Constants.NotificationPosative. The integer Random.Range excludes its upper bound, so the
	/// index stays inside the array, which must not be empty. Each call draws again, so a refresh
	/// can change the line.
	/// </summary>
	void SetNotificationDescription()
	{
		int index = 0;
		switch(Constants.NotificationIndex)
		{
		//Unlimited gliders
		case 0:
	   	   if(Constants.NotificationPosative)
	    	{
		    	index = UnityEngine.Random.Range(0, Copy.PosUnlimited.Length);
		    	textObject.Text = Copy.PosUnlimited[index];
			}
			else
			{
	    		index = UnityEngine.Random.Range(0, Copy.NegUnlimited.Length);
		    	textObject.Text = Copy.NegUnlimited[index];
			   
			}
			break;
		
		//Detonator
		case 1:
			if(Constants.NotificationPosative)
			{
				index = UnityEngine.Random.Range(0, Copy.PosDetonator.Length);
				textObject.Text = Copy.PosDetonator[index];
			}
			else
			{
				index = UnityEngine.Random.Range(0, Copy.NegDetonator.Length);
				textObject.Text = Copy.NegDetonator[index];
			}
			break;
		
		//Skips
		case 2:
			if(Constants.NotificationPosative)
			{
				index = UnityEngine.Random.Range(0, Copy.PosSkips.Length);
				textObject.Text = Copy.PosSkips[index];
			}
			else
			{
				index = UnityEngine.Random.Range(0, Copy.NegSkips.Length);
				textObject.Text = Copy.NegSkips[index];
			}
			break;
		//All the above
		case 3:
			if(Constants.NotificationPosative)
			{
				index = UnityEngine.Random.Range(0, Copy.PosVIP.Length);
				textObject.Text = Copy.PosVIP[index];
			}
			else
			{
				index = UnityEngine.Random.Range(0, Copy.NegVIP.Length);
				textObject.Text = Copy.NegVIP[index];
			}
			break;
		//Unlocked Stages
		case 4:
			if(Constants.NotificationPosative)
			{
				index = UnityEngine.Random.Range(0, Copy.PosUnlock.Length);
				textObject.Text = Copy.PosUnlock[index];
			}
			else
			{
				index = UnityEngine.Random.Range(0, Copy.NegUnlock.Length);
				textObject.Text = Copy.NegUnlock[index];
			}
			break;

		//Glider pack
		case 5:
			if(Constants.NotificationPosative)
			{
				index = UnityEngine.Random.Range(0, Copy.PosGlider.Length);
				textObject.Text = Copy.PosGlider[index];
			}
			else
			{
				index = UnityEngine.Random.Range(0, Copy.NegGlider.Length);
				textObject.Text = Copy.NegGlider[index];
			}
			break;
		default:
			break;
		
		}
	}
}
