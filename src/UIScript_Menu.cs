using UnityEngine;

public class UIScript_Menu : MonoBehaviour 
{
	public UIPanelManager menuManager;
	
	// clicking play button in main menu
	void PlayStage()
	{
		// Cleared first so LevelLockControl waits until the stage is set below. It stays false if
		// the stage is locked.
		StageManager.Instance.CurrentStageSet = false;
		char[] chars = this.transform.parent.name.ToCharArray();
		int temp = 0;
		// Leading digits of the parent's name form the zero-based stage: "2Stage" gives 2, and a
		// name with no digits gives 0.
		for( int i=0;i<chars.Length;i++ )
		{
			if( char.IsNumber( chars[i] ) )
				temp = temp * 10 + (int)char.GetNumericValue( chars[i] );
			else
				break;
		}
		
		// snap to the same stage next time we open stage select window
		SnapTo.SetIndex( temp+1 );
		
		// check if stage is locked or if the IAP to unlock all was purchased
		if( !StageManager.Instance.IsStageUnlocked(temp) && !DallaVo.ShopController.Instance.purchasedItem("com.dallavo.paperglidervsgnomes.unlocklevels").purchased )
		{
			ShopManager.Instance.UnlockAllPopUp();
		}
		else
		{
			// stage is unlocked, open its level select
			StageManager.Instance.CurrentStage = temp;
			StageManager.Instance.CurrentStageSet = true;
			menuManager.BringInImmediate("LevelSelect");
		}
		
	}

	void OpenAchievements()
	{
		ScoreManager.instance.OpenAchievements();
	}
	
	void LoadCollection()
	{
		ScoreManager.instance.UnlockAchievement(AchievementData.AchievementGliderCollection);
		
		Application.OpenURL("https://store.example/developer?pub=Example+Studio");
	}
}
