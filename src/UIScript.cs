/*
 * Handles the game's UI actions for both the menu scene and in-game scenes. Start picks a random
 * purchase notification still worth offering and fetches panel managers from AppDelegate. It then
 * chooses the active manager from AppDelegate.playingGame. Update maps the Android back key onto
 * the current panel: it closes shop sub-panels, pauses and unpauses, leaves result screens, or
 * asks to quit. The public methods are button and event handlers. Pop-up ones register a callback
 * with PopUpManager, and that callback acts only when button index 1, the second label, is
 * pressed. Level changes go through StageManager's SceneToLoad and the LoadLevel scene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DallaVo;

public class UIScript : MonoBehaviour {
	
	private UIPanelManager gamePanelManager;
	private UIPanelManager menuManager;
	private UIPanelManager shopManager;
	private UIPanelManager currentPanelMan;
	
	private bool inGame;
	
	private LevelComplete levelCompleteScript;
	
	public	PackedSprite	planesLeft;
	public	PackedSprite	planesLeftMultiplyer;
	public	PackedSprite	planeSprite;
	
	/// <summary>
	/// Name of the panel that was showing before a shop opened; BringInCurrent brings it back.
	/// </summary>
	private string lastPanel;
	
	/// <summary>
	/// One entry per notification index 0 to 5. An entry is true when boughtIAP reports that index
	/// as not yet purchased, so it can still be offered.
	/// </summary>
	private List<bool> eligableNotification;
	
	public void SetDetonatorAlpha( float alphaValue ) {
		// The button comes from AppDelegate, so this needs the scene's AppDelegate copy to have
		// the detonator reference set.
		GameObject detonatorButton = AppDelegate.instance.detonatorButton;
        UIActionBtn uiDetonatorBtn = detonatorButton.GetComponent<UIActionBtn>();
		if (uiDetonatorBtn != null){
			Color currentColor = uiDetonatorBtn.color;
			currentColor.a = alphaValue;
			uiDetonatorBtn.SetColor(currentColor);
		}
	}

	// Use this for initialization
	void Start () {
		eligableNotification = new List<bool>();
		
		bool found = false;
		bool onlyOne = false;
		int counter = 0;
		
		// Builds the eligibility list and counts eligible entries; for example, if only indexes 1
		// and 3 are unowned, counter ends at 2.
		for(int i = 0; i < 6; ++i)
		{
			eligableNotification.Add(boughtIAP(i));
			
			if(eligableNotification[i])
			{
				counter++;
				found = true;
			}
		}
		
		// With zero or one eligible entry, repeating last time's notification is allowed, since
		// there may be no other choice.
		if(counter <= 1)
		{
			onlyOne = true;
		}
		
		if(found)
		{
			int i;
			
			// Redraws until the index is eligible and, when two or more are eligible, differs from
			// the last one shown. For example, with eligible {1, 3} and last 1, only 3 is
			// accepted. The found check guarantees an acceptable index exists, so the loop ends.
			do
			{
				i = Random.Range(0, 6);
			}
			while( (Constants.lastNotificationIdx == i && !onlyOne) || !eligableNotification[i]);
			
            Constants.NotificationIndex = i;
            Constants.lastNotificationIdx = i;
		}
        else
        {
            // Everything is owned, so no notification is shown.
            Constants.NotificationIndex = -1;
        }

        // A missing object in AppDelegate leaves that manager null; later calls on it would then
        // fail.
        if (AppDelegate.instance.gamePanelManagerObject != null)
        {
            gamePanelManager = AppDelegate.instance.gamePanelManagerObject.GetComponent<UIPanelManager>();
        }

        if (AppDelegate.instance.menuManagerObject != null)
        {
            menuManager = AppDelegate.instance.menuManagerObject.GetComponent<UIPanelManager>();
        }

        if (AppDelegate.instance.shopManagerObject != null)
        {
            shopManager = AppDelegate.instance.shopManagerObject.GetComponent<UIPanelManager>();
        }

        // Shared with ShopManager so shop code drives the same panel manager this script switches
        // to.
        ShopManager.Instance.PanelManager = shopManager;
        inGame = AppDelegate.instance.playingGame;

        // The active manager starts as the game or menu manager; OpenGliderShop and OpenBombShop
        // swap in the shop manager, and BringInCurrent swaps it back.
        if (inGame)
        {
            currentPanelMan = gamePanelManager;

            if (AppDelegate.instance.levelCompleteObject != null)
            {
                levelCompleteScript = AppDelegate.instance.levelCompleteObject.GetComponent<LevelComplete>();
            }
        }
        else
        {
            currentPanelMan = menuManager;
        }
	}
		
	// Update is called once per frame
	void Update () {
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			// Reads the active manager's current panel name; the branches below are chosen by that
			// exact name.
			string current = currentPanelMan.CurrentPanel.name;
			
			if(current != "MainMenu" && current != "Landing")
			{
				// In the shop, back first closes an open BuyPanel and returns to BombShop with its
				// Back button re-shown; with no open BuyPanel it leaves the shop.
				if(currentPanelMan.gameObject.name == "ShopPanelManager")
				{
					UIPanelBase lastShop = null;
					
					GameObject backBtn = null;
					
					bool closedBuyPanel = false;
					
					// Relies on BombShop being listed before BuyPanel among the shop's children:
					// lastShop and backBtn are only set once BombShop has been visited.
					foreach(Transform child in currentPanelMan.gameObject.transform)
					{
						if(child.name == "BombShop")
						{
							lastShop = child.gameObject.GetComponent<UIPanelBase>();
							
							foreach(Transform grandchild in child.gameObject.transform)
							{
								if(grandchild.name == "Back")
								{
									backBtn = grandchild.gameObject;
									break;
								}
							}
							
							// Handles the case where BuyPanel came first among the children and
							// was closed before BombShop was found.
							if(closedBuyPanel)
							{
								backBtn.active = true;
								currentPanelMan.CurrentPanel = lastShop;
								return;
							}
						}
						
						if(child.name == "BuyPanel")
						{
							if(child.gameObject.active)
							{
								child.gameObject.SetActiveRecursively(false);
								
								if(lastShop != null)
								{
									currentPanelMan.CurrentPanel = lastShop;
									backBtn.active = true;
									return;
								}
								else
								{
									closedBuyPanel = true;
								}
							}
						}
					}
					
					// Reached only when no BuyPanel was closed, or when BombShop never appeared
					// after closing it.
					ShopBack();
				}
				else if(current == "Pause Panel")
				{
					UnPause();
				}
				else if(current == "Level Complete" || current == "GameOver")
				{
					MainMenu();
				}
				else if(current == "Game HUD")
				{
					Pause();
				}
				else
				{
					currentPanelMan.MoveBack();	
				}
			}
			else
			{
				// On the main menu or landing panel, back asks before quitting; PopUp_Quit handles
				// the answer.
				PopUpManager.SetDelegate(new System.EventHandler(PopUp_Quit));
				PopUpManager.ShowAlert("Quit App", "Do you want to quit the game?", "Cancel", "OK");
			}
		}
	}
	
	public void PopUp_Quit(object sender, System.EventArgs e)
	{
		PopUpEventArgs eventArgs = (PopUpEventArgs)e;
		
		// Button indexes follow the label order passed to ShowAlert: index 0 is "Cancel" and index
		// 1 is "OK".
		if(eventArgs.buttonIndex == 0)
		{
			//Cancel
		}
		else if(eventArgs.buttonIndex == 1)
		{
			Application.Quit();
		}		
	}
	
	public void OpenGliderShop()
	{
		// Records and dismisses the current menu or game panel, so ShopBack can restore it later.
		DismissCurrent();
		CurrentPanelMan = shopManager;
		shopManager.BringInImmediate("GliderShop");		
	}
	
	public void OpenBombShop()
	{
		DismissCurrent();
		CurrentPanelMan = shopManager;
		shopManager.BringInImmediate("BombShop");
	}
	
	public void ShopBack()
	{
		// Restores the panel saved by DismissCurrent; calling this before a shop was opened leaves
		// lastPanel unset.
		shopManager.DismissImmediate();
		BringInCurrent();
	}
	
	public void BuyCurrentItem()
	{
        // Already-owned items only trigger a notice; otherwise the purchase goes to
        // PurchaseManager.
        if (!SingletonBase<ShopController>.Instance.purchasedItem(ShopManager.Instance.CurrentHotShopItem.ProductID).purchased)
        {
            PurchaseManager.Instance.Purchase(ShopManager.Instance.CurrentHotShopItem.ProductID);
        }
        else
        {
            PopUpManager.ShowAlert("Owned Item", "You already own this item!", "Ok");
        }
	}
	
	public void Close()
	{
		// Resets the shop view to the bomb shop panel.
		shopManager.DismissImmediate();
		shopManager.BringInImmediate("BombShop");
	}
	
	
	public void PlayAgainFromGameOver()
	{
		if(GameManager.Instance.Paused)
		{
			UnPause();
		}
		
		// SceneToLoad is left unchanged, so the loading scene loads whatever it already names.
		StageManager.Instance.PreviousSceneToLoad = Application.loadedLevelName;
		Application.LoadLevel("LoadLevel");
		
	}
	
	public void NextLevel()
	{
        GameManager.Instance.Paused = false;
        // First tries the next level in the same stage, then the first level of the next playable
        // stage; otherwise it falls back to the menu.
        if (StageManager.Instance.NextLevel())
        {
            StageManager.Instance.CurrentLevel++;
            // Scene names are one-based. For example, stage index 0 with level index 1 after the
            // increment gives "S1L2".
            StageManager.Instance.SceneToLoad = "S" + (StageManager.Instance.CurrentStage + 1) + "L" + (StageManager.Instance.CurrentLevel + 1);
            StageManager.Instance.PreviousSceneToLoad = Application.loadedLevelName;
		    Application.LoadLevel("LoadLevel");
        }
        else if (StageManager.Instance.CurrentStage < StageManager.Instance.MaxPlayable - 1)
        {
            StageManager.Instance.CurrentStage++;
            StageManager.Instance.CurrentLevel = 0;
            StageManager.Instance.PreviousSceneToLoad = Application.loadedLevelName;
            StageManager.Instance.SceneToLoad = "S" + (StageManager.Instance.CurrentStage + 1) + "L" + (StageManager.Instance.CurrentLevel + 1);
            StageManager.Instance.PreviousSceneToLoad = Application.loadedLevelName;
            Application.LoadLevel("LoadLevel");
        }
        else 
        {
            StageManager.Instance.PreviousSceneToLoad = Application.loadedLevelName;
            StageManager.Instance.SceneToLoad = "Menu";
            Application.LoadLevel("LoadLevel");
        }
	}
	
	public void Pause()
	{
		// The pause panel is brought in every time, but the pause flag is only set if the game is
		// not already paused.
		gamePanelManager.BringInImmediate("Pause Panel");
		if(!GameManager.Instance.Paused)
		{
			GameManager.Instance.Paused = true;
		}
	}
	
	public void UnPause()
	{
		gamePanelManager.DismissImmediate();
		GameManager.Instance.Paused = false;
		gamePanelManager.BringInImmediate("Game HUD");
	}
	
	public void MainMenu()
	{
		// Unpausing first clears the pause flag before the scene changes.
		if(GameManager.Instance.Paused)
		{
			UnPause();
		}
		StageManager.Instance.SceneToLoad = "Menu";
		Application.LoadLevel("LoadLevel");
	}
	
	public void InGameSkip()
	{
        // On a stage's last level, skipping moves to the next stage. That is refused on the last
        // playable stage. It is free when the next stage is already unlocked, and otherwise needs
        // a skip.
        if (StageManager.Instance.CurrentLevel == StageManager.Instance.MaxLevel - 1)
        {
            if (StageManager.Instance.CurrentStage >= StageManager.Instance.MaxPlayable - 1)
            {
                PopUpManager.ShowAlert("Cannot skip", "You're on the last level of the last stage, you can't skip!", "OK");
            }
            else if (StageManager.Instance.IsStageUnlocked(StageManager.Instance.CurrentStage + 1))
            {
                PopUpManager.SetDelegate(new System.EventHandler(Next_Level));
                PopUpManager.ShowAlert("Next stage", string.Format("Would you like to skip to the next level? NOTE: You will start on {0}", StageManager.Instance.Access(StageManager.Instance.CurrentStage + 1).name), "Cancel", "OK");
            }
            else if (StageManager.Instance.NumSkips <= 0)
            {
                AskToBuySkips();
            }
            else
            {
                PopUpManager.SetDelegate(new System.EventHandler(Use_Skip));
                string body = Copy.Skip_Stage_Body(StageManager.Instance.NumSkips, StageManager.Instance.Access(StageManager.Instance.CurrentStage + 1).name);
                PopUpManager.ShowAlert("Skip stage", body, "Cancel", "OK");
            }
        }
        else
        {
            // Within a stage a skip is always needed; with none left the player is offered a
            // purchase instead.
            if(StageManager.Instance.NumSkips <= 0)
            {
                AskToBuySkips();
                return;
            }
            
            PopUpManager.SetDelegate(new System.EventHandler(Use_Skip));
            string body = Copy.Skip_Level_Body(StageManager.Instance.NumSkips);			
		    PopUpManager.ShowAlert("Skip level", body, "Cancel", "Skip");
        }
	}
	
	void AskToBuySkips()
	{
		// Logs the event before asking whether to buy more skips.
		FlurryAndroid.logEvent("Tried to skip but none left");
		PopUpManager.SetDelegate(new System.EventHandler(No_Skips_Left));
		PopUpManager.ShowAlert("No skips", "You have no skips left, would you like to buy some more?", "Cancel", "Yes");
	}
	
    public void Next_Level(object sender, System.EventArgs e)
    {
        PopUpEventArgs eventArgs = (PopUpEventArgs)e;

        // Confirmation unpauses and advances without spending a skip.
        if (eventArgs.buttonIndex == 1)
        {
            GameManager.Instance.Paused = false;
            NextLevel();
        }
    }
	
	public void Use_Skip(object sender, System.EventArgs e)
	{
		PopUpEventArgs eventArgs = (PopUpEventArgs)e;

        if (eventArgs.buttonIndex == 1)
        {
            // Achievement log - skipped a level
            ScoreManager.instance.UnlockAchievement(AchievementData.AchievementSkip);
            FlurryAndroid.logEvent("Used a skip" + StageManager.Instance.CurrentStageName() + " Level: " + (StageManager.Instance.CurrentLevel + 1));
            GameManager.Instance.Paused = false;
            // Decremented only after the player confirms; InGameSkip offers to buy skips when none are left.
            StageManager.Instance.NumSkips--;

            // Unlocks the target first, the next stage or the next level, so NextLevel can move to
            // it.
            if (StageManager.Instance.CurrentLevel == StageManager.Instance.MaxLevel - 1)
            {
                StageManager.Instance.UnlockStage(StageManager.Instance.CurrentStage + 1);
            }
            else
            {
                StageManager.Instance.UnlockLevel(StageManager.Instance.CurrentStage, StageManager.Instance.CurrentLevel + 1);
            }

            NextLevel();
        }
	}
	
	public void No_Skips_Left(object sender, System.EventArgs e)
	{
		PopUpEventArgs eventArgs = (PopUpEventArgs)e;

        if (eventArgs.buttonIndex == 1)
        {
            // The game is unpaused while the purchase starts, and StartDelayedSpinner re-pauses it
            // afterwards if it was paused.
            bool wasPaused = GameManager.Instance.Paused;
            if (wasPaused)
            {
                GameManager.Instance.Paused = false;
            }

            PurchaseManager.Instance.Purchase("com.dallavo.paperglidervsgnomes.3skips");
            StartCoroutine(StartDelayedSpinner(wasPaused));
        }
	}
	
	private IEnumerator StartDelayedSpinner(bool wasPaused)
	{
		// After a 0.2 s wait the purchase spinner is shown and the earlier pause is restored.
		yield return new WaitForSeconds(0.2f);
		
		PurchaseManager.Instance.ShowSpinner();
		
		if(wasPaused)
		{
			GameManager.Instance.Paused = true;	
		}
	}
	
	public void BringInGameOver(bool showNotification)
	{		
        AdManager.PauseAd(false);
		// Marks the notification as a loss context; LevelWon sets it true.
		Constants.NotificationPosative = false;
        if (!showNotification)
        {
            // Passing false clears the notification picked in Start, so the result panel shows
            // none.
            Constants.NotificationIndex = -1;
        }
		gamePanelManager.DismissImmediate();
		gamePanelManager.BringInImmediate("GameOver");
	}
	
	public void LevelWon(bool showNotification)
	{
        AdManager.PauseAd(false);
		// Score is set before the panel is brought in so it displays current values; it also checks
		// the stage's achievements.
		levelCompleteScript.SetScore();
		// Winning the last level of the last playable stage shows the game-complete panel instead
		// of the level-complete one.
		if(StageManager.Instance.CurrentLevel >= StageManager.Instance.MaxLevel - 1 && StageManager.Instance.CurrentStage >= StageManager.Instance.MaxPlayable - 1)
		{
			GameWon();
			return;	
		}
		Constants.NotificationPosative = true;
        if (!showNotification)
        {
            Constants.NotificationIndex = -1;
        }
		gamePanelManager.DismissImmediate();
		gamePanelManager.BringInImmediate("Level Complete");
	}
	
	public void BringInLevelWon()
	{
		gamePanelManager.DismissImmediate();
        // This path always clears the notification.
        Constants.NotificationIndex = -1;
		gamePanelManager.BringInImmediate("Level Complete");
	}
	
	public void GameWon()
	{
		// Unlike the other panel changes, this uses the animated Dismiss and BringIn rather than
		// the immediate ones.
		gamePanelManager.Dismiss();
		gamePanelManager.BringIn("Game Complete");
	}
	
	public void SetPlanesLeft(int _planesLeft)
	{
		
		if(planesLeft == null)
		{
			return;	
		}
		
		// The animation index equals the plane count, so 3 planes plays animation 3; only
		// planesLeft is null-checked.
		planesLeft.PlayAnim(_planesLeft);
	}
	
	public void SetInfinitePlanes()
	{
		// Switches the plane icon to animation 1 and hides both counter sprites.
		planeSprite.PlayAnim(1);
		planesLeft.renderer.enabled = false;
		planesLeftMultiplyer.renderer.enabled = false;
	}
	
	public void Detonate()
	{
		BombManager.Instance.Detonate();	
	}
	
	void Play()
	{
		menuManager.DismissImmediate();
		menuManager.BringInImmediate("MainMenu");
        // Also records the main menu as the panel StageManager should use.
        StageManager.Instance.PanelToUse = SetupPanelMan.initPanel.Main_Menu;
	}
	
	public UIPanelManager CurrentPanelMan
	{
		get{ return currentPanelMan; }
		set{ currentPanelMan = value; }
	}
	
	private void DismissCurrent()
	{
        // Remembers the current panel's name before dismissing it; BringInCurrent depends on this
        // value.
        if (inGame)
        {
            lastPanel = gamePanelManager.CurrentPanel.name;
            gamePanelManager.DismissImmediate();
        }
        else
        {
            lastPanel = menuManager.CurrentPanel.name;
            menuManager.DismissImmediate();
        }
	}
	
	private void BringInCurrent()
	{
        // Brings back the saved panel on the menu or game manager and makes that manager current
        // again.
        if (inGame)
        {
            CurrentPanelMan = gamePanelManager;
            gamePanelManager.BringInImmediate(lastPanel);
        }
        else
        {
            CurrentPanelMan = menuManager;
            menuManager.BringInImmediate(lastPanel);
        }
	}
	
	public void LikeFacebook()
	{ 
        FlurryAndroid.logEvent("Like on facebook");
        // Logs the event and unlocks the like achievement before opening the page.
        ScoreManager.instance.UnlockAchievement(AchievementData.AchievementLikeUs);
		Application.OpenURL("http://www.facebook.com/examplegame");
	}
	
	public void LikeTwitter()
	{ 
        FlurryAndroid.logEvent("Liked on twitter");
        Application.OpenURL("http://twitter.com/examplestudio");
        ScoreManager.instance.UnlockAchievement(AchievementData.AchievementFollowUs);
	}
	
	public void Review()
	{
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		parameters.Add("Review", "Reviewed app");
		
        // Shows the platform review prompt with the given title and message.
        EtceteraAndroid.askForReview(1, 0, 0, "Review", "Would you like to review Paper Glider vs. Gnomes?\nWe'd love it if you did!", string.Empty);
	}
	
    public void MoreGames()
    { 
        // Asks for confirmation first; More_Games launches the list only on the second button.
        PopUpManager.SetDelegate(new System.EventHandler(More_Games));
		PopUpManager.ShowAlert("More games", "Want to view more of our great games?", "Cancel", "Yes");
		return;
	}

    public void More_Games(object sender, System.EventArgs e)
    {
        PopUpEventArgs eventArgs = (PopUpEventArgs)e;

        if (eventArgs.buttonIndex == 1)
        {
            NADSBanner.LaunchMoreGames();
        }
    }
	
	public void FeedBack()
	{
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		parameters.Add("Feedback", "Given Feedback");
		FlurryAndroid.logEvent("Given Feedback");
			
		// Opens the device email composer with the support address, subject and body filled in.
		EtceteraAndroid.showEmailComposer("support@studio.example", "Paper Glider vs. Gnomes (Android) Feedback", "Thanks for playing, we hope you're having fun! Have some feedback or found a bug? Please send it our way.", false);
	}
	
	/// <summary>
	/// Returns false when the product checked for this index is already purchased, and true
	/// otherwise, including for indexes outside 0 to 5; the true result marks an index as eligible
	/// in Start.
	/// </summary>
	private bool boughtIAP(int _index)
	{
		switch(_index)
		{
		//Unlimited planes
		case 0:
			
			if(SingletonBase<ShopController>.Instance.purchasedItem("com.dallavo.paperglidervsgnomes.unlimitedplanes").purchased)
			{
				return false;
			}
			
			break;
		//Detonator
		case 1:
			
			if(SingletonBase<ShopController>.Instance.purchasedItem("com.dallavo.paperglidervsgnomes.detonator").purchased)
			{
				return false;
			}
			
			break;
			
		case 2:
			
			if(SingletonBase<ShopController>.Instance.purchasedItem("com.dallavo.paperglidervsgnomes.unlocklevels").purchased)
			{
				return false;
			}
			
			break;
			
		//VIP Pass
		case 3:
			
			if(SingletonBase<ShopController>.Instance.purchasedItem("com.dallavo.paperglidervsgnomes.vip_pass").purchased)
			{
				return false;
			}
			
			break;
			
		//Unlock levels
		case 4:
			
			if( SingletonBase<ShopController>.Instance.purchasedItem("com.dallavo.paperglidervsgnomes.unlocklevels").purchased )
			{
				return false;
			}
			
			break;
			
		//Glider Shop
		case 5:
			
			if( SingletonBase<ShopController>.Instance.purchasedItem("com.dallavo.paperglidervsgnomes.glidershop").purchased )
			{
				return false;
			}
			
			break;
		}
		
		return true;
	}
}
