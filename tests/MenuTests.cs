// The menu side of the game, run from the example host's scenes: app start, menu navigation, picking a
// stage and a level, the loading screen, ads, offers, social links and panel texts.
using System.Collections.Generic;
using System.Linq;
using DallaVo;
using UnityEngine;
using Xunit;

public class MenuTests : GameTest
{
	/// <summary>
	/// A static property re-reads the app delegate's UI helper on every access, so presses after a
	/// scene reload reach the current helper rather than a stale reference.
	/// </summary>
	static UIScript UI { get { return AppDelegate.instance.UI_Helper; } }
	/// <summary>
	/// Name of the panel the menu panel manager shows now, compared by the tests with names such as
	/// "Landing", "MainMenu", "StageSelect" and "LevelSelect".
	/// </summary>
	static string Menu() { return Scenes.menuPanels.CurrentPanel.name; }

	// Loads a scene and runs until its scripts have started.
	static void Load(string scene)
	{
		Application.LoadLevel(scene);
		// Callers read panels, buttons and hint texts as soon as Load returns, so they rely on
		// both frames having run.
		Player.Frame();
		Player.Frame();
	}

	// "*" for a level button's star that shows Got, "-" for NotGot.
	static string Stars(int level)
	{
		// Levels are one-based here while levelButtons is zero-based: Stars(1) reads
		// levelButtons[0].
		GameObject button = Scenes.levelButtons[level - 1].gameObject;
		// Reads the children 1Star, 2Star and 3Star in that order, so a saved rating of 2 reads
		// "**-", as the level buttons test expects.
		return string.Concat(new[] { "1Star", "2Star", "3Star" }.Select(s => Scenes.Find(button, s).GetComponent<PackedSprite>().CurrentAnimIndex == 0 ? "*" : "-"));
	}

	// The text of the SpriteText named name under parent.
	static string Text(GameObject parent, string name) { return Scenes.Find(parent, name).GetComponent<SpriteText>().Text; }

	/// <summary>
	/// True while the button's LockImage child is drawn; it uses the same one-based level as Stars.
	/// </summary>
	static bool Locked(int level) { return Scenes.Find(Scenes.levelButtons[level - 1].gameObject, "LockImage").renderer.enabled; }

	[Fact]
	public void AppStartInitialisesTheServicesAndGivesAFirstInstallThreeSkips()
	{
		// One frame after the host starts, the landing panel is up.
		Host.Start();
		Player.Frame();
		Assert.Equal("Landing", Menu());
		Assert.Equal("YOUR_FLURRY_API_KEY", FlurryAndroid.apiKey);
		Assert.Equal("PaperGlider vs gnomes", OpenFeintFacade.gameName);
		Assert.NotNull(IABAndroid.publicKey);
		// A first install gets three skips, both on the manager and saved under "NumSkips".
		Assert.Equal(3, StageManager.Instance.NumSkips);
		Assert.Equal(3, PlayerPrefs.GetInt("NumSkips"));
		Assert.True(StageManager.Instance.GetFirstPlay());

		// A later start keeps the saved count, and is no first play.
		StageManager.Instance.NumSkips = 1;
		// The count set through the property must already be saved, since a freshly built manager
		// reads 1 back.
		Assert.Equal(1, Fresh<StageManager>().NumSkips);
		Assert.False(StageManager.Instance.GetFirstPlay());
		// Every test ends on this check, so any error the host collected during the run fails it.
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void PlayBringsInTheMainMenuWhichTheMenuOpensOnLaterUnlessAnotherPanelIsNamed()
	{
		Host.Start();
		Player.Frame();
		Player.Press(UI, "Play");
		Assert.Equal("MainMenu", Menu());
		// Play records Main_Menu as the panel to use, which is why the next menu load opens on
		// MainMenu rather than Landing.
		Assert.Equal(SetupPanelMan.initPanel.Main_Menu, StageManager.Instance.PanelToUse);

		Load("Menu");
		Assert.Equal("MainMenu", Menu());
		Assert.False(Scenes.Find(Scenes.menuPanels.gameObject, "Landing").active);

		// A panel named before the load wins over that default.
		StageManager.Instance.PanelToUse = SetupPanelMan.initPanel.Level_Select;
		Load("Menu");
		Assert.Equal("LevelSelect", Menu());
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void EscapeMovesBackOnASubPanelAndAsksToQuitOnTheRootMenus()
	{
		Host.Start();
		Player.Frame();

		// Landing: Cancel stays.
		Player.Escape();
		Assert.Equal("Quit App", EtceteraAndroid.openAlert.title);
		Player.Answer("Cancel");
		// Cancel leaves the app running and the landing panel in place.
		Assert.False(Application.quitRequested);
		Assert.Equal("Landing", Menu());

		// A sub-panel goes back without asking.
		Player.Press(UI, "Play");
		Player.BringIn(Scenes.menuPanels, "StageSelect");
		Player.Escape();
		Assert.Equal("MainMenu", Menu());
		// Only the landing alert was recorded, so escaping from a sub-panel opened none.
		Assert.Single(EtceteraAndroid.alerts);

		// MainMenu: OK quits.
		Player.Escape();
		Assert.Equal("Quit App", EtceteraAndroid.openAlert.title);
		Player.Answer("OK");
		Assert.True(Application.quitRequested);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void AnUnlockedStageOpensItsLevelsAndALockedOneAsksToUnlockAll()
	{
		// Stage 1 is unlocked before the app starts, so start-up reads it from the saved state.
		StageManager.Instance.UnlockStage(1);
		StartApp();
		Player.Press(UI, "Play");
		Player.BringIn(Scenes.menuPanels, "StageSelect");
		PackedSprite city = Scenes.stageButtons[1].GetComponent<PackedSprite>(), moon = Scenes.stageButtons[2].GetComponent<PackedSprite>();
		// Anim index 1 marks an unlocked stage button and 0 a locked one: stage 1 is open, stage 2
		// is not.
		Assert.Equal(1, city.CurrentAnimIndex);
		Assert.Equal(0, moon.CurrentAnimIndex);

		// Locked: Yes sends the purchase, which the store never completes.
		Player.Press(Scenes.stageButtons[2], "PlayStage");
		Assert.Equal("Unlock all levels", EtceteraAndroid.openAlert.title);
		Player.Answer("Yes");
		// The product id is Prefix followed by the item name.
		Assert.Equal(new[] { Prefix + "unlocklevels" }, IABAndroid.purchaseRequests);
		Player.Wait(0.5f);
		Assert.Equal("StageSelect", Menu());
		// With no purchase completed, the menu stays on stage select and stage 2 still shows as
		// locked.
		Assert.Equal(0, moon.CurrentAnimIndex);

		Player.Press(Scenes.stageButtons[1], "PlayStage");
		Assert.Equal("LevelSelect", Menu());
		Assert.Equal(1, StageManager.Instance.CurrentStage);
		Assert.True(StageManager.Instance.CurrentStageSet);

		// Back on stage select, the list snaps to the stage picked (item 0 is the achievements link).
		Player.Escape();
		Assert.Equal("StageSelect", Menu());
		// Because item 0 is the achievements link, stage 1 sits at item 2.
		Assert.Equal(2, Scenes.stageButtons[0].transform.parent.parent.GetComponent<UIScrollList>().SnappedItem.Index);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void LevelButtonsShowTheSavedStarsAndAnUnlockedLevelLoadsThroughTheLoadingScene()
	{
		// Stage and level in these keys are zero-based. The two ratings add up to the 5 shown in
		// Total_Stars.
		PlayerPrefs.SetInt("Stage0_Level0_StarRating", 2);
		PlayerPrefs.SetInt("Stage1_Level0_StarRating", 3);
		// Opens stage 0's second level. On stage 0, level 2 is then open and level 3 is locked,
		// while stage 1's level 2 stays locked.
		StageManager.Instance.UnlockLevel(0, 1);
		StageManager.Instance.UnlockStage(1);
		StartApp();
		Player.Press(UI, "Play");
		Player.BringIn(Scenes.menuPanels, "StageSelect");
		Assert.Equal("5/189", Text(Scenes.menuPanels.gameObject, "Total_Stars"));

		// The level buttons follow the stage picked.
		Player.Press(Scenes.stageButtons[1], "PlayStage");
		Assert.Equal("***", Stars(1));
		Assert.True(Locked(2));
		Player.Escape();
		Player.Press(Scenes.stageButtons[0], "PlayStage");
		Assert.Equal("**-", Stars(1));
		Assert.Equal("---", Stars(2));
		Assert.False(Locked(2));
		Assert.True(Locked(3));
		// A locked level's number is hidden.
		Assert.False(Scenes.Find(Scenes.levelButtons[2].gameObject, "LevelNumber").renderer.enabled);

		// Locked: asks to unlock all; No buys nothing and stays.
		Player.Press(Scenes.levelButtons[2], "Play");
		Assert.Equal("Unlock all levels", EtceteraAndroid.openAlert.title);
		Player.Answer("No");
		Player.Wait(0.2f);
		Assert.Empty(IABAndroid.purchaseRequests);
		// No purchase was sent, and the loaded scene is still Menu.
		Assert.Equal("Menu", Application.loadedLevelName);

		Player.Press(Scenes.levelButtons[1], "Play");
		Assert.Equal("LoadLevel", Application.loadedLevelName);
		// Stage 0's level index 1 maps to the scene "S1L2", one-based in both parts, and
		// CurrentLevel keeps the zero-based 1.
		Assert.Equal("S1L2", StageManager.Instance.SceneToLoad);
		// The loading screen is told it came from the menu.
		Assert.Equal("Menu", StageManager.Instance.PreviousSceneToLoad);
		Assert.Equal(1, StageManager.Instance.CurrentLevel);

		// Back on the menu, the level buttons show their stars again.
		Load("Menu");
		Assert.Equal("**-", Stars(1));
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void TheLoadingScreenFadesInCyclesItsBarAndThenLoadsTheLevel()
	{
		StartApp();
		// SceneToLoad must be set before the loading scene starts, since the loading scene reads
		// it then.
		StageManager.Instance.SceneToLoad = "S1L2";
		Load("LoadLevel");
		GameObject loading = Scenes.loadingHint.transform.parent.gameObject;
		PackedSprite background = Scenes.Find(loading, "Background").GetComponent<PackedSprite>();
		PackedSprite bar = Scenes.Find(loading, "Loading Bar").GetComponent<PackedSprite>();
		// The background starts almost fully transparent and fades in over the wait.
		Assert.True(background.color.a < 0.1f);
		Assert.Equal(Copy.firstTimeCopy[0], Scenes.loadingHint.Text);

		// From the menu it waits at least a second while the bar cycles its four frames.
		List<int> frames = new List<int>();
		for (float t = 0; t < 0.9f; t += Player.dt)
		{
			// Only changes of frame are recorded, so frames records each frame the bar passed
			// through once, however many updates each one lasted.
			if (frames.Count == 0 || frames[frames.Count - 1] != bar.CurrentAnimIndex) frames.Add(bar.CurrentAnimIndex);
			Player.Frame();
		}
		// Skipping to the first 0 lets the check pass whatever frame the bar started on, while
		// still requiring a full cycle 0, 1, 2, 3 and back to 0.
		Assert.Equal(new[] { 0, 1, 2, 3, 0 }, frames.SkipWhile(f => f != 0).Take(5));
		Assert.Equal("LoadLevel", Application.loadedLevelName);
		Assert.True(background.color.a > 0.85f);
		// The level itself must arrive within one more second, and by then the fade has finished.
		Assert.True(Player.WaitForScene("S1L2", 1));
		Assert.Equal(1f, background.color.a);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void LoadingHintsGoFromTheFixedLineThroughTheFirstTimeLinesToRandomPhrases()
	{
		StageManager stages = StageManager.Instance;
		// Each call sets the target scene and the previous scene, reloads the loading scene and
		// returns the hint it shows.
		System.Func<string, string> hint = previous =>
		{
			stages.SceneToLoad = "S1L1";
			stages.PreviousSceneToLoad = previous;
			Load("LoadLevel");
			return Scenes.loadingHint.Text;
		};

		// The first level from the menu: the fixed line, no loading sprites, the counter untouched.
		Assert.Equal("Are you ready to help destroy all gnomes...?!", hint("Menu"));
		// The fixed line shows without the loading background.
		Assert.False(Scenes.Find(Scenes.loadingHint.transform.parent.gameObject, "Background").active);
		Assert.False(PlayerPrefs.HasKey("FirstPhrases"));

		// Retrying it: the five first-time lines in order.
		foreach (string line in Copy.firstTimeCopy) Assert.Equal(line, hint("S1L1"));

		// Then a phrase drawn from the pools, and taken out of them.
		List<object> pools = Constants.iapPhrases.Cast<object>().Concat(Constants.moreGamesPhrases.Cast<object>()).Concat(Constants.gnomePhrases.Cast<object>()).ToList();
		string phrase = hint("S1L1");
		Assert.DoesNotContain(phrase, Copy.firstTimeCopy);
		Assert.Contains(phrase, pools);
		Assert.False(Constants.iapPhrases.Contains(phrase) || Constants.moreGamesPhrases.Contains(phrase) || Constants.gnomePhrases.Contains(phrase));
		// From the menu, the first level still gets the fixed line after the pools have been drawn
		// from.
		Assert.Equal("Are you ready to help destroy all gnomes...?!", hint("Menu"));
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void TheBannerShowsOnlyOnTheRootMenusAndGoesOnceAnythingIsBought()
	{
		StartApp();
		GameObject banner = Scenes.Find(AppDelegate.instance.gameObject, "Ad Banner");
		Assert.Equal(MoPubAndroid.BannerState.Shown, MoPubAndroid.banner);
		Player.Press(UI, "Play");
		// On the main menu the ad stays shown and the scene's own banner object stays hidden.
		Assert.Equal(MoPubAndroid.BannerState.Shown, MoPubAndroid.banner);
		Assert.False(banner.renderer.enabled);
		Player.BringIn(Scenes.menuPanels, "StageSelect");
		// On a sub-panel the ad is hidden and the banner object is drawn in its place.
		Assert.Equal(MoPubAndroid.BannerState.Hidden, MoPubAndroid.banner);
		Assert.True(banner.renderer.enabled);
		Player.Escape();
		Assert.Equal(MoPubAndroid.BannerState.Shown, MoPubAndroid.banner);

		AdManager.RequestFullScreenAd();
		AdManager.ShowFullscreenAd();
		// One request and one show are counted.
		Assert.Single(MoPubAndroid.interstitialRequests);
		Assert.Equal(1, MoPubAndroid.interstitialShows);

		// Hidden in a level, by the banner object of the level's UI.
		StageManager.Instance.CurrentLevel = 1;
		StageManager.Instance.SceneToLoad = "S1L2";
		Application.LoadLevel("LoadLevel");
		Assert.True(Player.WaitForScene("S1L2", 3));
		Assert.Equal(MoPubAndroid.BannerState.Hidden, MoPubAndroid.banner);

		// A purchase destroys it for good, and no interstitial is requested any more.
		PurchaseManager.Instance.Purchase(Prefix + "3skips");
		// Completes the pending purchase.
		IABAndroidManager.RaisePurchaseSucceeded("");
		Assert.Equal(MoPubAndroid.BannerState.Destroyed, MoPubAndroid.banner);
		StageManager.Instance.SceneToLoad = "Menu";
		Application.LoadLevel("LoadLevel");
		Assert.True(Player.WaitForScene("Menu", 3));
		Player.Frame();
		Assert.Equal(MoPubAndroid.BannerState.Destroyed, MoPubAndroid.banner);
		Assert.False(Scenes.Find(AppDelegate.instance.gameObject, "Ad Banner").active);
		AdManager.RequestFullScreenAd();
		// The request count is still one, so no new interstitial was asked for.
		Assert.Single(MoPubAndroid.interstitialRequests);
		Assert.False(AdManager.CanShowFullscreen);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void TheOfferFollowsItsIndexAndClosesOnceItsPurchaseEnds()
	{
		// Everything but the VIP pass owned: that is the one offer left.
		Own("unlimitedplanes", "detonator", "unlocklevels", "glidershop");
		StartApp();
		StageManager.Instance.CurrentLevel = 1;
		Load("S1L2");
		Assert.Equal(3, Constants.NotificationIndex);

		// The offer on the GameOver panel, over its usual buttons.
		GameObject gameOver = Scenes.Find(AppDelegate.instance.gamePanelManagerObject, "GameOver");
		GameObject buttons = Scenes.Find(gameOver, "Buttons"), offer = Scenes.Find(gameOver, "Offer");
		NotificationManager notification = gameOver.GetComponent<NotificationManager>();
		// Shows the game over panel, and the frame lets the offer fill its texts.
		UI.BringInGameOver(true);
		Player.Frame();
		Assert.True(offer.active);
		Assert.Equal("GET EVERYTHING", Text(offer, "Notification_Title"));
		Assert.Equal("...", Text(offer, "Notification_Price"));
		Assert.Contains(Text(offer, "Description_Notification"), Copy.NegVIP);

		Player.Press(notification, "BuyNotification");
		Assert.Equal(new[] { Prefix + "vip_pass" }, IABAndroid.purchaseRequests);
		Player.Wait(0.5f);
		// Half a second after the request the offer still shows, because it closes only when the
		// purchase ends.
		Assert.True(offer.active);
		IABAndroidManager.RaisePurchaseSucceeded("");
		Player.Frame();
		Assert.False(offer.active);
		Assert.True(buttons.active);
		// With nothing left to offer, the index drops to -1.
		Assert.Equal(-1, Constants.NotificationIndex);
		Assert.True(ShopController.Instance.purchasedItem(Prefix + "vip_pass").purchased);

		// A later offer's Buy waits for its own purchase to end.
		Constants.NotificationIndex = 2;
		UI.BringInGameOver(true);
		Player.Press(notification, "BuyNotification");
		Player.Wait(0.5f);
		Assert.True(offer.active);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void TheOfferIsARandomUnboughtOneOtherThanTheLastShown()
	{
		Own("unlimitedplanes", "detonator");
		Host.Start();
		List<int> shown = new List<int>();
		for (int i = 0; i < 8; i++)
		{
			Load("Menu");
			shown.Add(Constants.NotificationIndex);
		}
		// With those two items owned, every pick lies between 2 and 5.
		Assert.All(shown, i => Assert.InRange(i, 2, 5));
		// No menu load repeats the offer shown by the one before it.
		for (int i = 1; i < shown.Count; i++) Assert.NotEqual(shown[i - 1], shown[i]);
		// Eight loads must give more than two different offers, so the pick is not stuck
		// alternating between two offers.
		Assert.True(shown.Distinct().Count() > 2);

		// One left: it may repeat. None left: no offer.
		Own("unlocklevels", "glidershop");
		Load("Menu");
		Load("Menu");
		// With only index 3 left, two loads in a row both give it.
		Assert.Equal(3, Constants.NotificationIndex);
		Own("vip_pass");
		Load("Menu");
		Assert.Equal(-1, Constants.NotificationIndex);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void SocialButtonsOpenTheirLinksAndUnlockTheirAchievements()
	{
		Host.Start();
		Player.Frame();
		Player.Press(UI, "LikeFacebook");
		Player.Press(UI, "LikeTwitter");
		Player.Press(Scenes.stageButtons[0], "LoadCollection");
		// The links open in the order the buttons were pressed.
		Assert.Equal(new[] { "http://www.facebook.com/examplegame", "http://twitter.com/examplestudio", "https://store.example/developer?pub=Example+Studio" }, Application.openedURLs);
		// The achievements unlock in that same order.
		Assert.Equal(new[] { 1445392, 1445402, 1445422 }, OpenFeintFacade.unlockedAchievements);

		Player.Press(UI, "Review");
		Player.Press(UI, "FeedBack");
		Assert.Single(EtceteraAndroid.reviewRequests);
		Assert.Equal(new[] { "support@studio.example" }, EtceteraAndroid.emailRequests);

		// More games asks first.
		Player.Press(UI, "MoreGames");
		Player.Answer("Cancel");
		// Cancel sends no request; only Yes does.
		Assert.Equal(0, NADSBanner.moreGamesRequests);
		Player.Press(UI, "MoreGames");
		Assert.Equal("More games", EtceteraAndroid.openAlert.title);
		Player.Answer("Yes");
		Assert.Equal(1, NADSBanner.moreGamesRequests);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void PanelTextsShowTheLevelSkipsStarsAndTheCompletedLevelsDigits()
	{
		PlayerPrefs.SetInt("Stage0_Level0_StarRating", 3);
		PlayerPrefs.SetInt("Stage0_Level4_StarRating", 2);
		StageManager.Instance.NumSkips = 2;
		// CurrentLevel is zero-based: 9 is the tenth level, loaded as "S1L10" and shown as "10"
		// and "LEVEL 10".
		StageManager.Instance.CurrentLevel = 9;
		Load("S1L10");

		GameObject panels = AppDelegate.instance.gamePanelManagerObject;
		GameObject hud = Scenes.Find(panels, "Game HUD"), complete = Scenes.Find(panels, "Level Complete");
		GameObject skip = Scenes.Find(complete, "Skip");
		Player.Frame();
		Assert.Equal("10", Text(hud, "Level_Num"));
		// The HUD shows the skip count set above.
		Assert.Equal("2", Text(hud, "Skips_Left"));
		// The saved ratings 3 and 2 add up to the 5.
		Assert.Equal("5/189", Text(hud, "Total_Stars"));

		Player.Press(UI, "Pause");
		Player.Frame();
		Assert.Equal("LEVEL 10", Text(Scenes.Find(panels, "Pause Panel"), "Level"));
		Player.Press(UI, "UnPause");

		// Won: the complete panel shows "10", and Next rather than Skip since level 11 is now open.
		Player.PlayLevel();
		Assert.Equal("Level Complete", Scenes.GamePanels().CurrentPanel.name);
		// The two digit sprites use their anim index as the digit, so "10" is 1 and then 0.
		Assert.Equal(1, Scenes.Find(complete, "Digit 1").GetComponent<PackedSprite>().CurrentAnimIndex);
		Assert.Equal(0, Scenes.Find(complete, "Digit 2").GetComponent<PackedSprite>().CurrentAnimIndex);
		Assert.False(skip.active);
		Assert.True(Scenes.Find(complete, "Next").active);
		Assert.Empty(Host.errors);
	}
}
