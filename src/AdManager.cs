using UnityEngine;

/// <summary>
/// Static wrapper around the ad plugin. Most entry points first check PurchaseManager's
/// purchasedIAPBefore, so a buyer gets no banner or fullscreen request.
/// </summary>
public class AdManager : MonoBehaviour
{
	public static bool hasInitialized = false;
	static bool adRequestSucsess = false;
	
	private static bool canShowFullscreen = true;
	
	public static bool FullscreenAdSucsess
	{
		get{ return adRequestSucsess; }
		set{ adRequestSucsess = value; }
	}
	
	public static bool CanShowFullscreen
	{
		get{ return canShowFullscreen; }
		set{ canShowFullscreen = value; }
	}
	
	// inits the ad banner - will only be called if we haven't already purchases IAP
	public static void InitializeAds(float xPos, float yPos)
	{
		// no need to do anything else if we already initalized
		if(!hasInitialized)
		{
			// set that we have initialized
			hasInitialized = true;
			
			// do not do any ad stuff if we've already purchased IAP
			if(!PurchaseManager.Instance.purchasedIAPBefore)
			{
				// create the ad banner
				CreateBanner();
			}
		}
	}
	
	public static void CreateBanner()
	{
		// position is from top left corner
		// adjust it to take into account the pixel density of the current handset
		int xPos = (int)(Screen.width / 2 - 160 * MoPubAndroid.getScreenDensity());
		int yPos = 0;
		
		MoPubAndroid.createBanner("YOUR_MOPUB_BANNER_AD_UNIT_ID", xPos, yPos);
	}
	
	/// <summary>
	/// Requests the full screen ad from the ad network but won't display it.
	/// </summary>
	public static void RequestFullScreenAd()
	{
		// do not do any ad stuff if we've already purchased IAP
		if(PurchaseManager.Instance.purchasedIAPBefore)
		{
			// Marking fullscreen as unavailable lets callers of CanShowFullscreen skip the
			// interstitial for buyers.
			canShowFullscreen = false;
			return;
		}
		
		MoPubAndroid.requestInterstitalAd("YOUR_MOPUB_INTERSTITIAL_AD_UNIT_ID");
	}
	
	public static bool GetInit()
	{
		return hasInitialized;
	}
	
	public static void Pause()
	{
		// do not do any ad stuff if we've already purchased IAP
		if(PurchaseManager.Instance.purchasedIAPBefore)
			return;
	}
	
	public static void Resume()
	{
	}
	
	public static void SetHidden(bool _state)
	{
		// if we bought the IAP it's better to remove the ads with destroyBanner() verse hiding them
		if(PurchaseManager.Instance.purchasedIAPBefore)
		{
			// Buyers get the banner destroyed whatever _state says.
			MoPubAndroid.destroyBanner();
		}
		else
		{
			// Calling this before initialization creates the banner first. _state is forced to
			// false whatever the caller passed.
			if(!hasInitialized)
			{
				CreateBanner();
				hasInitialized = true;
				_state = false;
			}
			
			MoPubAndroid.hideBanner(_state);
		}
	}
	
	public static void PauseAd(bool status)
	{
		// do not do any ad stuff if we've already purchased IAP
		if(PurchaseManager.Instance.purchasedIAPBefore)
			return;
	}
	
	public static void ShowFullscreenAd()
	{
		MoPubAndroid.showInterstitalAd();
	}
	
	public static void DestroyBanner()
	{
		MoPubAndroid.destroyBanner();
	}
}
