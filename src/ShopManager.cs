/*
 * Keeps the chosen glider index in memory and in PlayerPrefs, and lets a glider be selected only
 * after the glider shop purchase. Awake loads the stored index. SelectGlider saves a changed
 * index, unlocks an achievement and logs the choice. The pop-up callbacks turn button index 1 into
 * a purchase request. Instance creates a host GameObject on first access.
 */
using UnityEngine;
using System;

using DallaVo;

// handles glider selection states - purchase in shop manager
public class ShopManager : MonoBehaviour 
{
	// selected glider index
	int selectedGliderIndex = 0;
	HotShopItem currentItem;

	UIPanelManager shopPanelManager;

	void Awake () 
	{
		RetrieveSelectedGlider();
	}

	// done for each selecf otherwise every response is counted
	public bool SelectGlider(string gliderName) 
	{
		// Without the glider shop purchase, the call starts that purchase instead and reports no
		// selection.
		if( ShopController.Instance.purchasedItem("com.dallavo.paperglidervsgnomes.glidershop").purchased == false) 
		{
			PurchaseManager.Instance.Purchase("com.dallavo.paperglidervsgnomes.glidershop");
			return false;
		}
		
		if(gliderName == null || gliderName.Length == 0) 
		{
			return false;
		}
		
		// A name that fails to parse, such as "abc" or an out-of-range "40000", has its exception
		// swallowed and so selects index 0; "2" selects index 2.
		int number = 0;
		try 
		{
			number = System.Convert.ToInt16( gliderName );
		} catch (Exception) 
		{
		}
		// Saving, the achievement and logging happen only when the index changes, so picking the
		// current glider again returns false.
		if(selectedGliderIndex != number) {
			
			selectedGliderIndex = number;
			
			// save glider - this is the reason it's all persistant
			PlayerPrefs.SetInt(Constants.SelectedGliderKey, selectedGliderIndex);
			
			
			ScoreManager.instance.UnlockAchievement(AchievementData.AchievementCustomGlider);
			
	  		// glider logging event
	  		FlurryAndroid.logEvent("Selected Glider: " + Level.SetGliderName(number));
			
			// Not really required - but save anyways
			PlayerPrefs.Save();

			return true;
		}

		return false;
		
	}
	
	public int GetSelectedGliderIndex() 
	{
		return selectedGliderIndex;
	}
	
	void RetrieveSelectedGlider() 
	{
		// The default is 0 when no glider has been stored.
		selectedGliderIndex = 0;
	
		// tryu to retrieve it if we have it
		if(PlayerPrefs.HasKey(Constants.SelectedGliderKey) )
		{
			selectedGliderIndex = PlayerPrefs.GetInt(Constants.SelectedGliderKey);
		}
	}

	// pop up 
	public void UnlockAllPopUp()
	{
		PopUpManager.SetDelegate(PopUp_Unlock);
		PopUpManager.ShowAlert("Unlock all levels", "Want to play any level whenever you want?!", "No", "Yes");
	}

	public void PopUp_Unlock(System.Object sender, EventArgs e) 
	{
		PopUpEventArgs ea = (PopUpEventArgs)(e);
		// Only index 1 acts; index 0 and any other index do nothing.
		if(ea.buttonIndex == 0) 
		{
		}
		else if(ea.buttonIndex == 1) 
		{
			PurchaseManager.Instance.Purchase("com.dallavo.paperglidervsgnomes.unlocklevels");
		}
	}

	// pop up 
	public void PopUp_Glider(System.Object sender, EventArgs e) 
	{
		PopUpEventArgs ea = (PopUpEventArgs)(e);
		if(ea.buttonIndex == 0) 
		{
		}
		else if(ea.buttonIndex == 1) 
		{
			PurchaseManager.Instance.Purchase("com.dallavo.paperglidervsgnomes.glidershop");
			PurchaseManager.Instance.DelayedSpinner();
		}
	}


	public HotShopItem CurrentHotShopItem 
	{
		get 
		{
			return currentItem;
		}
		set 
		{
			currentItem = value;
		}
	}

	public UIPanelManager PanelManager
	{
		get { return shopPanelManager; }
		set { shopPanelManager = value; }
	}

	
	// singleton stuff
	private static ShopManager mInstance = null;
    private static object _lock = new object();

    public static ShopManager Instance 
    {
        get 
		{
			if (mInstance == null) 
			{
	            lock (_lock) 
					{
	                // The second check stops a caller that waited on the lock from creating
	                // another container.
	                if (mInstance == null) 
					{
	                    mInstance = new GameObject("ShopManager_ClassContainer").AddComponent<ShopManager>();                        
	                }
	            }
        	}

            return mInstance;
        }
    }

	

}
