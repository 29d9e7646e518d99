/*
 * Shows or hides a banner ad according to which UI panel is on screen, and switches itself off for
 * the wrong device size or once any in-app purchase has been made. On Landing and MainMenu the ad
 * is shown and this object's renderer is hidden; on every other panel it is the reverse.
 */
using UnityEngine;

public class AdBannerController : MonoBehaviour 
{
	private string lastPanelName = "Landing";

	public UIScript manager;

	bool panelNameSet;
	
	bool initialized;

	public bool iPadBanner;

	// Use this for initialization
	void Start () 
	{
		if(!iPadBanner && NPUtility.IsTablet())
			gameObject.active = false;
		
		if(iPadBanner && !NPUtility.IsTablet())
			gameObject.active = false;

		if(PurchaseManager.Instance.purchasedIAPBefore)
			gameObject.active = false;
		else
		{
			SetPanelName ();
			
			initialized = true;
		}
	}

	void Update () 
	{
		if(PurchaseManager.Instance.purchasedIAPBefore && initialized)
		{
			AdManager.DestroyBanner();
			gameObject.active = false;

		}
		else
		{
			// SetPanelName leaves panelNameSet false while the panel manager or its current panel
			// is null, so this retries every frame until one exists.
			if(!panelNameSet)
				SetPanelName ();
			else
			{
				if(lastPanelName != manager.CurrentPanelMan.CurrentPanel.name)
				{
					lastPanelName = manager.CurrentPanelMan.CurrentPanel.name;

					if(lastPanelName == "Landing" || lastPanelName == "MainMenu")
					{
			       		renderer.enabled = false;
						AdManager.SetHidden(false);
					}
					else
					{
						renderer.enabled= true;
						AdManager.SetHidden(true);
					}
				}

				// This call repeats every frame on these two panels, not only when the panel
				// changes.
				if(lastPanelName == "Landing" || lastPanelName == "MainMenu")
				{
					AdManager.SetHidden(false);
				}
			}
		}
	}

	void SetPanelName()
	{
		if(manager.CurrentPanelMan != null)
		{
			if(manager.CurrentPanelMan.CurrentPanel == null)
				return;

			lastPanelName = manager.CurrentPanelMan.CurrentPanel.name;

			if(lastPanelName == "Landing" || lastPanelName == "MainMenu")
			{
				AdManager.SetHidden(false);

				renderer.enabled = false;
				
			}

			else
			{
				AdManager.SetHidden(true);
				renderer.enabled= true;
			}

			panelNameSet = true;      
		}
	}


}
