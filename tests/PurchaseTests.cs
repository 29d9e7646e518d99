// Purchases through PurchaseManager, against the unpaid billing stand-in: what a raised success grants.
using DallaVo;
using UnityEngine;
using Xunit;

public class PurchaseTests : GameTest
{
	/// <summary>
	/// Fetches the store and lets the host run briefly, so billing availability is reported before
	/// any purchase is made.
	/// </summary>
	static PurchaseManager ReadyStore()
	{
		PurchaseManager store = PurchaseManager.Instance;
		Host.Run(0.2f, 0.05f);
		Assert.True(store.IABavailable);
		return store;
	}

	[Fact]
	public void ASucceededPurchaseGrantsItsReward()
	{
		PurchaseManager store = ReadyStore();
		int skips = StageManager.Instance.NumSkips;
		store.Purchase(Prefix + "3skips");
		// Purchase alone grants nothing; the reward arrives when success is raised, and the 3skips
		// product adds 5 skips.
		IABAndroidManager.RaisePurchaseSucceeded("");
		Assert.Equal(skips + 5, StageManager.Instance.NumSkips);
		Assert.True(store.HideActivity);

		// Unlocking levels reaches stage 2 and its level 20.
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
		// The product name doubles as the assertion message, so a failure names the product left
		// unpurchased.
		foreach (string product in new[] { "vip_pass", "unlocklevels", "glidershop", "detonator", "unlimitedplanes" })
			Assert.True(ShopController.Instance.purchasedItem(Prefix + product).purchased, product);
		Assert.True(StageManager.Instance.IsLevelUnlocked(1, 20));
	}
}
