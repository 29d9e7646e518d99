// The in-game buttons and the shops, through UIScript and the shop scripts as their buttons call
// them: pause, retry / next level / main menu, skips, the hot shop, the glider shop and what a
// purchase changes (unpaid unless the test raises the success).
using DallaVo;
using UnityEngine;
using Xunit;

public class ShopTests : GameTest
{
	// A level started as Level.Play starts it, with its in-game UI.
	static UIScript Play(int stage, int level)
	{
		StartLevel(stage, level);
		return AppDelegate.instance.UI_Helper;
	}

	// The menu on its Landing panel, with the billing check answered.
	static UIScript Menu()
	{
		StartApp();
		return AppDelegate.instance.UI_Helper;
	}

	static string GamePanel() { return Scenes.GamePanels().CurrentPanel.name; }
	static UIPanelManager Shop() { return AppDelegate.instance.shopManagerObject.GetComponent<UIPanelManager>(); }
	static HotShopItem Item(HotShopItem.itemType type) { return Scenes.Find(Shop().gameObject, type.ToString()).GetComponent<HotShopItem>(); }
	static bool Ticked(HotShopItem item) { return Scenes.Find(item.gameObject, "Tick").renderer.enabled; }

	[Fact]
	public void PauseFreezesTimeAndCancelsTheTouchUnPauseAndEscapeResume()
	{
		UIScript ui = Play(0, 1);

		// A finger held on the plane through a pause is cancelled: the drag after it launches nothing,
		// and the same plane can then be flicked.
		Vector2 at = Scenes.ToScreen(Scenes.Plane().transform.position);
		Player.Touch(TouchPhase.Began, at);
		Player.Press(ui, "Pause");
		Assert.Equal("Pause Panel", GamePanel());
		Assert.True(GameManager.Instance.Paused);
		Assert.Equal(0f, Time.timeScale);
		Player.Touch(TouchPhase.Stationary, at);

		Player.Press(ui, "UnPause");
		Assert.Equal("Game HUD", GamePanel());
		for (int i = 1; i <= 5; i++) Player.Touch(TouchPhase.Moved, at + new Vector2(50 * i, 0));
		Player.Touch(TouchPhase.Ended, at + new Vector2(250, 0));
		Assert.False(Scenes.Plane().GetComponent<PlaneScript>().flightInProgress);
		Assert.Equal(3, Scenes.sceneManager.numberOfPlanes);
		Player.Flick(250, 0);
		Assert.True(Scenes.Plane().GetComponent<PlaneScript>().flightInProgress);
		Assert.Equal(2, Scenes.sceneManager.numberOfPlanes);

		// The back key pauses on the HUD and resumes on the pause panel.
		Player.Escape();
		Assert.Equal("Pause Panel", GamePanel());
		Assert.Equal(0f, Time.timeScale);
		Player.Escape();
		Assert.Equal("Game HUD", GamePanel());
		Assert.Equal(1f, Time.timeScale);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void RetryNextLevelAndMainMenuGoThroughLoadLevelToTheRightScene()
	{
		StageManager stages = StageManager.Instance;
		UIScript ui = Play(0, 1);
		stages.SceneToLoad = "S1L2";			// as Level.Play set it
		Player.Press(ui, "PlayAgainFromGameOver");
		Assert.Equal("LoadLevel", Application.loadedLevelName);
		Assert.True(Player.WaitForScene("S1L2", 5));

		Player.Press(AppDelegate.instance.UI_Helper, "NextLevel");
		Assert.Equal("S1L3", stages.SceneToLoad);
		Assert.True(Player.WaitForScene("S1L3", 5));
		Assert.Equal(2, stages.CurrentLevel);

		// After a stage's last level the next stage; after the last of all, the menu.
		Player.Press(Play(0, 20), "NextLevel");
		Assert.Equal("S2L1", stages.SceneToLoad);
		Assert.Equal(1, stages.CurrentStage);
		Player.Press(Play(2, 20), "NextLevel");
		Assert.Equal("Menu", stages.SceneToLoad);

		// Main menu from the pause panel, unpaused.
		ui = Play(1, 3);
		Player.Press(ui, "Pause");
		Player.Press(ui, "MainMenu");
		Assert.Equal(1f, Time.timeScale);
		Assert.True(Player.WaitForScene("Menu", 5));
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void SkipSpendsASkipOrOffersToBuySomeAndAStageEndAsksOtherwise()
	{
		StageManager stages = StageManager.Instance;
		Menu();
		stages.NumSkips = 2;
		UIScript ui = Play(0, 2);
		Player.Press(ui, "InGameSkip");
		Assert.Equal("Skip level", EtceteraAndroid.openAlert.title);
		Player.Answer("Skip");
		Assert.Equal(1, PlayerPrefs.GetInt("NumSkips"));
		Assert.True(stages.IsLevelUnlocked(0, 3));
		Assert.True(Player.WaitForScene("S1L4", 5));

		// None left: the buy-skips prompt sends the purchase, which stays unpaid.
		stages.NumSkips = 0;
		Player.Press(AppDelegate.instance.UI_Helper, "InGameSkip");
		Assert.Equal("No skips", EtceteraAndroid.openAlert.title);
		Player.Answer("Yes");
		Assert.Equal(new[] { Prefix + "3skips" }, IABAndroid.purchaseRequests);
		Player.Wait(0.5f);
		Assert.Equal(0, stages.NumSkips);
		Assert.Equal("S1L4", Application.loadedLevelName);

		// A stage's last level: skip the stage while the next is locked, else go on for free.
		stages.NumSkips = 1;
		ui = Play(0, 20);
		Player.Press(ui, "InGameSkip");
		Assert.Equal("Skip stage", EtceteraAndroid.openAlert.title);
		Player.Answer("Cancel");
		stages.UnlockStage(1);
		Player.Press(ui, "InGameSkip");
		Assert.Equal("Next stage", EtceteraAndroid.openAlert.title);
		Player.Answer("OK");
		Assert.Equal(1, stages.NumSkips);
		Assert.Equal("S2L1", stages.SceneToLoad);

		// No skips left on a stage's last level with the next stage locked: the buy-skips prompt.
		stages.NumSkips = 0;
		Player.Press(Play(1, 20), "InGameSkip");
		Assert.Equal("No skips", EtceteraAndroid.openAlert.title);
		Assert.False(stages.IsStageUnlocked(2));

		Player.Press(Play(2, 20), "InGameSkip");
		Assert.Equal("Cannot skip", EtceteraAndroid.openAlert.title);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void HotShopItemsOpenBuyPanelUnlessOwnedBuyAndShowTheirTicks()
	{
		Own("detonator");
		UIScript ui = Menu();
		UIPanelManager shop = Shop();
		GameObject back = Scenes.Find(shop.gameObject, "Back");
		Player.Press(ui, "OpenBombShop");
		Player.Frame();
		Assert.Equal("BombShop", shop.CurrentPanel.name);
		HotShopItem planes = Item(HotShopItem.itemType.Unlimited_Planes), detonator = Item(HotShopItem.itemType.Detonator);
		Assert.True(Ticked(detonator));
		Assert.False(Ticked(planes));

		// Owned: no BuyPanel.
		Player.Press(detonator, "SetCurrentItem");
		Assert.Equal("BombShop", shop.CurrentPanel.name);

		Player.Press(planes, "SetCurrentItem");
		Assert.Equal("BuyPanel", shop.CurrentPanel.name);
		Assert.False(back.active);
		Assert.StartsWith("Flick and bomb", ShopManager.Instance.CurrentHotShopItem.description);
		Player.Press(ui, "BuyCurrentItem");
		Assert.Equal(new[] { Prefix + "unlimitedplanes" }, IABAndroid.purchaseRequests);
		Assert.False(Ticked(planes));
		IABAndroidManager.RaisePurchaseSucceeded("");
		Player.Frame();
		Assert.True(Ticked(planes));
		Player.Press(ui, "BuyCurrentItem");
		Assert.Equal("Owned Item", EtceteraAndroid.openAlert.title);
		Player.Answer("Ok");

		// Back closes BuyPanel, then the shop.
		Player.Escape();
		Assert.Equal("BombShop", shop.CurrentPanel.name);
		Assert.True(back.active);
		Player.Escape();
		Assert.Null(shop.CurrentPanel);
		Assert.Equal("Landing", Scenes.menuPanels.CurrentPanel.name);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void GliderShopAsksForThePackThenSelectsAGliderThatTheNextLevelFlies()
	{
		UIScript ui = Menu();
		Player.Press(ui, "OpenGliderShop");
		Assert.Equal("GliderShop", Shop().CurrentPanel.name);
		GliderShopController gliders = Shop().GetComponentInChildren<GliderShopController>();
		UIButton third = Scenes.Find(gliders.gameObject, "3").GetComponent<UIButton>();

		// Without the pack a glider does nothing; the unlock button sends the purchase.
		third.controlState = UIButton.CONTROL_STATE.ACTIVE;
		Player.Frame();
		Assert.False(PlayerPrefs.HasKey("SelectedGliderKey"));
		Player.Press(gliders, "UnlockGliderShop");
		Assert.Equal(new[] { Prefix + "glidershop" }, IABAndroid.purchaseRequests);

		IABAndroidManager.RaisePurchaseSucceeded("");
		Player.Frame();
		Player.Frame();
		third.controlState = UIButton.CONTROL_STATE.NORMAL;
		Assert.False(gliders.gliderTopButton.active);
		Assert.Equal(3, PlayerPrefs.GetInt("SelectedGliderKey"));
		Assert.Equal(new[] { 1445372 }, OpenFeintFacade.unlockedAchievements);
		Assert.Equal(third.transform.position.x + 50, gliders.tickImage.transform.position.x);

		Play(0, 1);
		Assert.Equal(3, Scenes.Plane().GetComponent<PackedSprite>().CurrentAnimIndex);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void AnyPurchaseRemovesTheAdsAndALevelShowsInfinitePlanesAndTheDetonator()
	{
		Menu();
		Assert.Equal(MoPubAndroid.BannerState.Shown, MoPubAndroid.banner);
		PurchaseManager store = PurchaseManager.Instance;
		store.Purchase(Prefix + "unlimitedplanes");
		IABAndroidManager.RaisePurchaseSucceeded("");
		Player.Frame();
		Assert.Equal(MoPubAndroid.BannerState.Destroyed, MoPubAndroid.banner);
		store.Purchase(Prefix + "detonator");
		IABAndroidManager.RaisePurchaseSucceeded("");
		store.Purchase(Prefix + "removeads");
		IABAndroidManager.RaisePurchaseSucceeded("");
		Assert.True(ShopController.Instance.purchasedItem(Prefix + "removeads").purchased);

		UIScript ui = Play(0, 1);
		Assert.Equal(1, ui.planeSprite.CurrentAnimIndex);		// the infinite sprite
		Assert.False(ui.planesLeft.renderer.enabled);
		Assert.Equal(-1, Scenes.sceneManager.numberOfPlanes);
		Assert.True(AppDelegate.instance.detonatorButton.active);
		Assert.Empty(Host.errors);
	}
}
