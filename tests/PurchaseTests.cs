// Pop-up answers and purchases through PopUpManager and PurchaseManager, against the unpaid billing stand-in.
using DallaVo;
using UnityEngine;
using Xunit;

public class PurchaseTests : GameTest
{
	static PurchaseManager ReadyStore()
	{
		PurchaseManager store = PurchaseManager.Instance;
		Host.Run(0.2f, 0.05f);
		Assert.True(store.IABavailable);
		return store;
	}

	[Fact]
	public void ThePressedTitleBecomesTheButtonIndexForTheHandler()
	{
		UIScript ui = new GameObject("UI").AddComponent<UIScript>();
		PopUpManager.SetDelegate(ui.PopUp_Quit);
		PopUpManager.ShowAlert("Quit App", "Do you want to quit the game?", "Cancel", "OK");
		EtceteraAndroidManager.PressAlertButton("Cancel");
		Assert.False(Application.quitRequested);

		PopUpManager.SetDelegate(ui.PopUp_Quit);
		PopUpManager.ShowAlert("Quit App", "Do you want to quit the game?", "Cancel", "OK");
		EtceteraAndroidManager.PressAlertButton("OK");
		Assert.True(Application.quitRequested);
	}

	[Fact]
	public void YesToUnlockingAllLevelsSendsThePurchaseAndGrantsNothing()
	{
		ReadyStore();
		ShopManager shop = new GameObject("Shop").AddComponent<ShopManager>();
		shop.UnlockAllPopUp();
		Assert.Equal("Unlock all levels", EtceteraAndroid.openAlert.title);
		EtceteraAndroidManager.PressAlertButton("Yes");
		Assert.Contains(Prefix + "unlocklevels", IABAndroid.purchaseRequests);
		Host.Run(1, 0.05f);
		Assert.False(StageManager.Instance.IsLevelUnlocked(0, 1));
		Assert.False(ShopController.Instance.purchasedItem(Prefix + "unlocklevels").purchased);
	}

	[Fact]
	public void ASucceededPurchaseGrantsItsReward()
	{
		PurchaseManager store = ReadyStore();
		int skips = StageManager.Instance.NumSkips;
		store.Purchase(Prefix + "3skips");
		IABAndroidManager.RaisePurchaseSucceeded("");
		Assert.Equal(skips + 5, StageManager.Instance.NumSkips);
		Assert.True(store.HideActivity);

		store.Purchase(Prefix + "unlocklevels");
		IABAndroidManager.RaisePurchaseSucceeded("");
		Assert.True(StageManager.Instance.IsLevelUnlocked(2, 20));
		Assert.True(StageManager.Instance.IsStageUnlocked(2));
	}

	[Fact]
	public void TheVipPassGrantsEveryProduct()
	{
		PurchaseManager store = ReadyStore();
		store.Purchase(Prefix + "vip_pass");
		IABAndroidManager.RaisePurchaseSucceeded("");
		foreach (string product in new[] { "vip_pass", "unlocklevels", "glidershop", "detonator", "unlimitedplanes" })
			Assert.True(ShopController.Instance.purchasedItem(Prefix + product).purchased, product);
		Assert.True(StageManager.Instance.IsLevelUnlocked(1, 20));
	}
}
