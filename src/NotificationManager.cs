/*
 * Drives the in-game purchase notification. BuyNotification starts a purchase for the product
 * chosen by Constants.NotificationIndex and raises a waiting flag. While the flag is up, Update
 * polls PurchaseManager.HideActivity. When that turns true, CancelNotification restores the normal
 * panels, hides the notification and clears the index to -1. CancelNotification can also be called
 * directly to dismiss the notification without buying.
 */
using UnityEngine;
using System.Collections;

public class NotificationManager : MonoBehaviour 
{
	public GameObject panelContainer;
	public GameObject notificationContainer;
	private bool waitForPurchase;

	// Update is called once per frame
	void Update () 
	{
	  	// The flag keeps this poll from closing the notification before a purchase has been
	  	// requested.
	  	if(waitForPurchase)
		{
			if(PurchaseManager.Instance.HideActivity)
			{
				CancelNotification();	
			}
		}
	}
	
	public void CancelNotification()
	{
		waitForPurchase = false;
		// -1 is the value UIScript also uses for "no notification to show".
		Constants.NotificationIndex = -1;
		
		panelContainer.SetActiveRecursively(true);
		notificationContainer.SetActiveRecursively(false);
	}
	
	public void BuyNotification()
	{
		waitForPurchase = true;
		PurchaseItem();
	}
	
	private void PurchaseItem()
	{
		// Indexes 0 to 5 each start one product purchase; any other index starts nothing, but the
		// waiting flag stays raised.
		switch(Constants.NotificationIndex)
		{
		case 0:
			PurchaseManager.Instance.Purchase("com.dallavo.paperglidervsgnomes.unlimitedplanes");
			break;
		case 1:
			PurchaseManager.Instance.Purchase("com.dallavo.paperglidervsgnomes.detonator");
			break;
		case 2:
			PurchaseManager.Instance.Purchase("com.dallavo.paperglidervsgnomes.3skips");
			break;
		case 3:
			PurchaseManager.Instance.Purchase("com.dallavo.paperglidervsgnomes.vip_pass");
			break;
		case 4:
			PurchaseManager.Instance.Purchase("com.dallavo.paperglidervsgnomes.unlocklevels");
			break;
		case 5:
			PurchaseManager.Instance.Purchase("com.dallavo.paperglidervsgnomes.glidershop");
			break;
		}
	}
	
	  private IEnumerator DelayCheck()
  {
  		yield return null;	
		waitForPurchase = true;
  }
}
