/*
 * Holds in-app product identifiers, PlayerPrefs keys for lifetime stats, shared notification state
 * and phrase lists, plus IncStat. IncStat adds to a stat stored as a float in PlayerPrefs, so
 * totals persist between sessions. It then asks ScoreManager to unlock an achievement when the new
 * total reaches a threshold for bombs dropped, gnomes killed, buttons pushed or plane distance.
 * Other keys are stored without any achievement check.
 */
using UnityEngine;
using System.Collections;

public class Constants : MonoBehaviour {
 
	// Product Identifiers
	
	public const string IAPInfinatePlanesKey = "com.dallavo.paperglidervsgnomes.unlimitedplanes";
	public const string IAPDetonatorKey = "com.dallavo.paperglidervsgnomes.detonator";
	public const string IAPSkip = "com.dallavo.paperglidervsgnomes.3skips";
	public const string IAPGliderShop = "com.dallavo.paperglidervsgnomes.glidershop";
	public const string IAPRemoveAds = "com.dallavo.paperglidervsgnomes.removeads";
	public const string IAP_VIP_Pass = "com.dallavo.paperglidervsgnomes.vip_pass";
	public const string IAPStageUnlock = "com.dallavo.paperglidervsgnomes.unlocklevels";
	
	public const int NumIAP = 6;
	
	// Stats
	public const string STATSGnomesKilled = "STATSGnomesKilled";
	public const string STATSBombsDropped = "STATSBombsDropped";
	public const string STATSPlanesThrown = "STATSPlanesThrown";
	public const string STATSGlassShattered = "STATSGlassShattered";
	public const string STATSWoodShattered = "STATSWoodShattered";
	public const string STATSConcreteShattered = "STATSConcreteShattered";
	public const string STATSButtonsPushed = "STATSButtonsPushed";
	public const string STATSPlaneDistance = "STATSPlaneDistance";
	public const string STATSGamePlayed = "STATSGamePlayed";
	
	// AppID
	public const string AppID = "YOUR_APP_ID";
	
	// SELECTED
	public const string SelectedGliderKey = "SelectedGliderKey";
	
	// NOTIFICATIONS
	public static int NotificationIndex = -1;
	public static int lastNotificationIdx = 0;
	public static bool NotificationPosative = false;
	
	/// <summary>
	/// These lists are created empty here, and nothing in this class fills them.
	/// </summary>
	public static ArrayList iapPhrases = new ArrayList();
	public static ArrayList moreGamesPhrases = new ArrayList();
	
	public static ArrayList gnomePhrases = new ArrayList();
	
	/// <summary>
	/// Shorthand that adds 1 to the stat.
	/// </summary>
	public static void IncStat(string key)
	{
		IncStat(key, 1.0f);
	}
	
	/// <summary>
	/// A missing key reads as 0 from PlayerPrefs, so the first call stores amountToIncrease itself.
	/// Any key string is accepted, not only the STATS constants.
	/// </summary>
	public static void IncStat(string key, float amountToIncrease)
	{
		// we want to load these from playerprefs to preserve after session 
		float current = PlayerPrefs.GetFloat(key) + amountToIncrease;
		
		// update playerprefs
		PlayerPrefs.SetFloat(key, current);
		
		// check achievements for new progress
		
		if(key == STATSBombsDropped) {
			
			// Each call requests only the highest tier reached, and requests it again on every
			// later call. Going from 199 to 200 requests the 200 tier, and each call past 500
			// requests the 500 tier.
			if(current >= 500) {
				ScoreManager.instance.UnlockAchievement(AchievementData.Achievement500Bombs);
			} else if(current >= 200) {
				ScoreManager.instance.UnlockAchievement(AchievementData.Achievement200Bombs);
			} else if(current >= 100) {
				ScoreManager.instance.UnlockAchievement(AchievementData.Achievement100Bombs);
			}
			
		} else if(key == STATSGnomesKilled) {
			
			if(current >= 500) {
				ScoreManager.instance.UnlockAchievement(AchievementData.AchievementKill500Gnomes);
			} else if(current >= 200) {
				ScoreManager.instance.UnlockAchievement(AchievementData.AchievementKill200Gnomes);
			} else if(current >= 100) {
				ScoreManager.instance.UnlockAchievement(AchievementData.AchievementKill100Gnomes);
			}
			
		} else if(key == STATSButtonsPushed) {
			
			if(current >= 25) {
				ScoreManager.instance.UnlockAchievement(AchievementData.AchievementPush25Buttons);
			}
			
		} else if(key == STATSPlaneDistance) {
			
			if(current >= 50) {
				ScoreManager.instance.UnlockAchievement(AchievementData.AchievementFly50KM);
			}
			
		}
		
	}
	
}
