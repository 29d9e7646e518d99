/*
 * Builds the game's achievement table: one Achievement struct per mainKey string, each holding a
 * GCidentifier, an OFidentifier and an image path. AchievementsDictionary creates a fresh
 * dictionary on every call. It fills the dictionary through SetUpAchievement, which packs the four
 * values into a struct and hands it to AddAchievementToDict for insertion. The public static
 * strings below serve as the mainKeys, so callers look up entries through those same fields. Two
 * further read-only strings hold leaderboard identifiers for Android.
 */
using System.Collections.Generic;

public class AchievementData
{	
    private const string appName = "Traffic Panic 3D";
    private const string id      = "YOUR_OPENFEINT_APP_ID";
    private const string key     = "YOUR_OPENFEINT_KEY";
    private const string secret  = "YOUR_OPENFEINT_SECRET";
    
    private static OpenFeintFacade openFeint;
	
	/// <summary>
	/// A struct, so an entry read from the dictionary is a copy, and changing its fields leaves the
	/// stored entry unchanged.
	/// </summary>
	public struct Achievement
	{
		public string mainKey;
		public string GCidentifier;
		public string OFidentifier;
		public string imageFilePath;
	}
    
	/// <summary>
	/// Each call returns a new dictionary of 21 entries, all with a null image path. Dictionary.Add
	/// throws on a repeated key, so two lines sharing a mainKey would make the whole call fail.
	/// </summary>
	public static Dictionary<string,Achievement> AchievementsDictionary()
	{
		Dictionary<string, Achievement> d = new Dictionary<string, Achievement>();
		SetUpAchievement(AchievementGardenBomber, "com.dallavo.paperglidervsgnomes.gardenbomber", "1444692", null, d);
		SetUpAchievement(AchievementCityBomber, "com.dallavo.paperglidervsgnomes.citybomber", "1444962", null, d);
		SetUpAchievement(AchievementMoonBomber, "com.dallavo.paperglidervsgnomes.moonbomber", "1444992", null, d);
		SetUpAchievement(AchievementRuralBliss, "com.dallavo.paperglidervsgnomes.ruralbliss", "1445012", null, d);
		SetUpAchievement(AchievementCityPerfection, "com.dallavo.paperglidervsgnomes.cityperfection", "1445032", null, d);
		SetUpAchievement(AchievementFinalFrontier, "com.dallavo.paperglidervsgnomes.finalfrontier", "1445042", null, d);
		SetUpAchievement(Achievement100Bombs, "com.dallavo.paperglidervsgnomes.bombsaway", "1445082", null, d);
		SetUpAchievement(Achievement200Bombs, "com.dallavo.paperglidervsgnomes.bombfrenzy", "1445092", null, d);
		SetUpAchievement(Achievement500Bombs, "com.dallavo.paperglidervsgnomes.bombingblitz", "1445312", null, d);
		SetUpAchievement(AchievementKill100Gnomes, "com.dallavo.paperglidervsgnomes.gnomemercy", "1445322", null, d);
		SetUpAchievement(AchievementKill200Gnomes, "com.dallavo.paperglidervsgnomes.gnomemansland", "1445332", null, d);
		SetUpAchievement(AchievementKill500Gnomes, "com.dallavo.paperglidervsgnomes.gnomemanstand", "1445342", null, d);
		SetUpAchievement(AchievementPush25Buttons, "com.dallavo.paperglidervsgnomes.sherlockgnomes", "1445352", null, d);
		SetUpAchievement(AchievementDetonator, "com.dallavo.paperglidervsgnomes.detonation", "1445362", null, d);
		SetUpAchievement(AchievementCustomGlider, "com.dallavo.paperglidervsgnomes.lightup", "1445372", null, d);
		SetUpAchievement(AchievementFly50KM, "com.dallavo.paperglidervsgnomes.paperpilot", "1445382", null, d);
		SetUpAchievement(AchievementLikeUs, "com.dallavo.paperglidervsgnomes.likeylike", "1445392", null, d);
		SetUpAchievement(AchievementFollowUs, "com.dallavo.paperglidervsgnomes.tweettweet", "1445402", null, d);
		SetUpAchievement(AchievementSkip, "com.dallavo.paperglidervsgnomes.skipit", "1445412", null, d);
		SetUpAchievement(AchievementGliderCollection, "com.dallavo.paperglidervsgnomes.wantmore", "1445422", null, d);
		SetUpAchievement(AchievementAllAchievements, "com.dallavo.paperglidervsgnomes.master", "1445442", null, d);

		return d;
	}

	/// <summary>
	/// Declared readonly and cannot be reassigned, unlike the achievement key fields below.
	/// </summary>
	public static readonly string AndroidLeaderIDScore = "996786";
	public static readonly string AndroidLeaderIDDamage = "996776";

	/// <summary>
	/// Each value equals its field's name and is used as the entry's key in AchievementsDictionary.
	/// These fields are not readonly, so reassigning one before that call changes the key its entry
	/// is stored under.
	/// </summary>
	public static string AchievementGardenBomber = "AchievementGardenBomber";
	public static string AchievementCityBomber = "AchievementCityBomber";
	public static string AchievementMoonBomber = "AchievementMoonBomber";
	public static string AchievementRuralBliss = "AchievementRuralBliss";
	public static string AchievementCityPerfection = "AchievementCityPerfection";
	public static string AchievementFinalFrontier = "AchievementFinalFrontier";
	public static string Achievement100Bombs = "Achievement100Bombs";
	public static string Achievement200Bombs = "Achievement200Bombs";
	public static string Achievement500Bombs = "Achievement500Bombs";
	public static string AchievementKill100Gnomes = "AchievementKill100Gnomes";
	public static string AchievementKill200Gnomes = "AchievementKill200Gnomes";
	public static string AchievementKill500Gnomes = "AchievementKill500Gnomes";
	public static string AchievementPush25Buttons = "AchievementPush25Buttons";
	public static string AchievementDetonator = "AchievementDetonator";
	public static string AchievementCustomGlider = "AchievementCustomGlider";
	public static string AchievementFly50KM = "AchievementFly50KM";
	public static string AchievementLikeUs = "AchievementLikeUs";
	public static string AchievementFollowUs = "AchievementFollowUs";
	public static string AchievementSkip = "AchievementSkip";
	public static string AchievementGliderCollection = "AchievementGliderCollection";
	public static string AchievementAllAchievements = "AchievementAllAchievements";

	/// <summary>
	/// Only assembles the struct; insertion and its duplicate-key rule live in
	/// AddAchievementToDict.
	/// </summary>
	private static void SetUpAchievement(string mainKey, string GCIdentifier, string OFIdentifier, string imageFilePath, Dictionary<string, Achievement> achievementDictionary)
	{
		AddAchievementToDict(new Achievement { 	mainKey = mainKey, 
												GCidentifier = GCIdentifier, 
												OFidentifier = OFIdentifier, 
												imageFilePath = imageFilePath}, achievementDictionary);
	}

	private static void AddAchievementToDict(Achievement achievement, Dictionary<string, Achievement> achievementDictionary)
	{
		// Uses Add rather than the indexer, so a repeated mainKey throws instead of silently
		// replacing the earlier entry.
		achievementDictionary.Add(achievement.mainKey, achievement);
	}
}
