using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Singleton that drives Android in-app billing and grants rewards. It is created on first Instance
/// access and kept across scenes.
/// </summary>
public class PurchaseManager : MonoBehaviour
{
	public IABAndroidManager storeKitManager;
    public IABAndroidEventListener storeKitEventListener;
	
	bool showActivityView = false;
	bool hideActivityView = false;
	bool finishedSpinner = false;
	
	public bool HideActivity
	{
		get{ return hideActivityView; }
	}
	
	// for needing to disable showing ads after unlocking no-ads IAP
	public bool purchasedIAPBefore;
	
	// in app billing checks
	public bool IABavailable = false;
	
	// the product we are currently trying to buy on GooglePlay
	public string currentProductToBuy = string.Empty;
	
	void Update()
	{
	}
	
	// call when showing priceing activity indication (spinner)
	public void ShowSpinner()
	{ showActivityView = true;  }
	
	// a specific purchase was successful
	void purchaseSuccessful( string productIdentifier, string receipt, int quantity )
	{
		// Any purchase, even a skip pack, turns ads off and is persisted under the BoughtAds key.
		purchasedIAPBefore = true;
		
		PlayerPrefs.SetString("BoughtAds", "Bought");
		
		hideActivityView = true;
		// SetHidden destroys the banner only because purchasedIAPBefore is already true at this
		// point. Keep this order.
		AdManager.SetHidden(true);
		
		// give the user the appropriate reward
		string stringToLog = null;
		if( productIdentifier == "com.dallavo.paperglidervsgnomes.3skips" )
		{
			// Consumable: every success event adds 5 to NumSkips.
			StageManager.Instance.NumSkips += 5;
			stringToLog = "Skip";
			// do not need to call Purchaseable because it is a one off for a consumable reward
		}
		else if( productIdentifier == "com.dallavo.paperglidervsgnomes.unlimitedplanes" )
		{
			DallaVo.SingletonBase<DallaVo.ShopController>.Instance.purchasedItem("com.dallavo.paperglidervsgnomes.unlimitedplanes").purchased = true;
		    stringToLog = "Unlimited Plains";
		}
		else if( productIdentifier == "com.dallavo.paperglidervsgnomes.detonator" )
		{
			DallaVo.SingletonBase<DallaVo.ShopController>.Instance.purchasedItem("com.dallavo.paperglidervsgnomes.detonator").purchased = true;
		    stringToLog = "Detonator";
		}
		else if( productIdentifier == "com.dallavo.paperglidervsgnomes.glidershop" )
		{
			DallaVo.SingletonBase<DallaVo.ShopController>.Instance.purchasedItem("com.dallavo.paperglidervsgnomes.glidershop").purchased = true;
			stringToLog = "GliderShop";
		}
		else if( productIdentifier == "com.dallavo.paperglidervsgnomes.removeads" )
		{
			DallaVo.SingletonBase<DallaVo.ShopController>.Instance.purchasedItem("com.dallavo.paperglidervsgnomes.removeads").purchased = true;
			stringToLog = "Remove Ads";
		}
		else if( productIdentifier == "com.dallavo.paperglidervsgnomes.unlocklevels" )
		{
			DallaVo.SingletonBase<DallaVo.ShopController>.Instance.purchasedItem("com.dallavo.paperglidervsgnomes.unlocklevels").purchased = true;
			StageManager.Instance.UnlockAllLevels();
			stringToLog = "StageUnlock";
		}
		else if( productIdentifier == "com.dallavo.paperglidervsgnomes.vip_pass" )
		{
			// VIP Pass sets each bundled product's own flag, so screens that check a single
			// product ID treat it as bought.
			DallaVo.SingletonBase<DallaVo.ShopController>.Instance.purchasedItem("com.dallavo.paperglidervsgnomes.vip_pass").purchased = true;
			DallaVo.SingletonBase<DallaVo.ShopController>.Instance.purchasedItem("com.dallavo.paperglidervsgnomes.unlocklevels").purchased = true;
			DallaVo.SingletonBase<DallaVo.ShopController>.Instance.purchasedItem("com.dallavo.paperglidervsgnomes.glidershop").purchased = true;
			DallaVo.SingletonBase<DallaVo.ShopController>.Instance.purchasedItem("com.dallavo.paperglidervsgnomes.detonator").purchased = true;
			DallaVo.SingletonBase<DallaVo.ShopController>.Instance.purchasedItem("com.dallavo.paperglidervsgnomes.unlimitedplanes").purchased = true;
			
			StageManager.Instance.UnlockAllLevels();
			stringToLog = "VIP Pass";
		}
		
		// Writes PlayerPrefs to disk now rather than at quit.
		PlayerPrefs.Save();
	}
	
	// a purchase attempt failed for some reason
	void purchaseFailed( string error )
	{
		hideActivityView = true;
		// Shown for every failure reason; error is not used.
		EtceteraBinding.showAlertWithTitleMessageAndButton("Purchase failed","Could not connect to the App Store. Please check your internet connection.","OK");
	}
	
	// a purchase attempt was cancelled by the user
	void purchaseCancelled( string error )
	{
		hideActivityView = true;
	}
	
	void RetrieveProducts()
	{
	}
	
	// the price is not retrieved from the store, so nothing is returned
	public string Price( string productIdentifier )
	{
		return null;
	}
	
	// Start a delayed coroutine to spin the spinner before the product info is retreived from the store
	public void DelayedSpinner()
	{
		StartCoroutine( "StartDelayedSpinner" );
	}
	
	// Actual spinner code
	IEnumerator StartDelayedSpinner()
	{
		yield return new WaitForSeconds(0.2f);
		ShowSpinner();
	}
	
	// returns the placeholder value ... in place of the formatted price
	public string PriceWithCurrencySymbol(string productIdentifier)
	{
		return "...";
	}
	
	/// <summary>
	/// Returns true in both branches. When billing is unavailable, nothing is requested and no
	/// success event follows.
	/// </summary>
	public bool Purchase(string productIdentifier)
	{
		if(IABavailable)
		{
			currentProductToBuy = productIdentifier;
			// Cleared so the spinner stays until success, failure or cancel sets it again.
			hideActivityView = false;
			IABAndroid.purchaseProduct(productIdentifier);
			return true;
		}
		else
		{
			return true;
		}
	}
	
	#region in app billing android events
	
	void purchaseSucceededEvent( string message )
	{
		Debug.Log ("ANDROID_PURCHASE_SICSESSFUL");
		// Receipt and quantity are not passed on; the reward depends on currentProductToBuy.
		purchaseSuccessful(currentProductToBuy, string.Empty, 0);
	}
    void productListRequestFailed( string error )
	{
	}
    
	void receiptValidationSuccessful()
    {
    }
    
    
    void receiptValidationFailed( string error )
    {
    }
    
    
    void receiptValidationRawResponseReceived( string response )
    {
    }
    
    
    void restoreTransactionsFailed( string error )
    {
    }
    
    
    void restoreTransactionsFinished()
    {
    }
	
	#endregion
	
	#region unity stuff
	// used to implement singleton class
	private static PurchaseManager mInstance = null;
	private static System.Object _lock = new System.Object();
	
	void Start()
	{
		// used to initialize in app billing

		IABAndroid.init("YOUR_GOOGLE_PLAY_LICENSE_PUBLIC_KEY");
		
		// make sure billinging is available on this device
		IABAndroid.startCheckBillingAvailableRequest();
		
		// in-app billing Android event handlers
		IABAndroidManager.purchaseSucceededEvent += purchaseSucceededEvent;
		// Billing counts as available only after this event, and Purchase requests nothing until
		// then. Transactions are restored as soon as support is confirmed.
		IABAndroidManager.billingSupportedEvent += (obj) =>
		{
			IABavailable = true;
			IABAndroid.restoreTransactions();
		};
		
		// GetString returns an empty string for an absent key, so length 0 means nothing was
		// bought before.
		if(PlayerPrefs.GetString("BoughtAds") == null || PlayerPrefs.GetString("BoughtAds").Length == 0)
		{
			purchasedIAPBefore = false;
		}
		else
		{
			purchasedIAPBefore = true;
		}
	}
	
	void OnApplicationPause(bool pause)
	{
		if(pause)
		{
			showActivityView = false;
		}
	}
	
	public static PurchaseManager Instance
	{
		get
		{
			// On first access, builds the host object with the billing manager and listener.
			// Billing init and event hookup happen later, in Start.
			if (mInstance == null)
			{
				lock(_lock)
				{
					GameObject obj = new GameObject("PurchaseManager_ClassContainer");
					mInstance = obj.AddComponent<PurchaseManager>();
					mInstance.storeKitManager = obj.AddComponent<IABAndroidManager>();
        			mInstance.storeKitEventListener = obj.AddComponent<IABAndroidEventListener>();
				}
			}
			
      		return mInstance;
		}
	}
	
	/// <summary>
	/// Keeps purchase state and event subscriptions alive across scene loads.
	/// </summary>
	void Awake()
	{ DontDestroyOnLoad( this ); }
	#endregion
}
