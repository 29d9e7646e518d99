/*
 * Collects player-facing text as constants: pop-up titles, bodies and button labels for unlocking,
 * reviewing, more games, feedback and skipping, along with shop descriptions and notification
 * titles. A few static methods build skip dialog bodies with string.Format, using SkipText to pick
 * the singular or plural word. The Pos and Neg phrase arrays are static fields rather than
 * constants, so their contents can be replaced at runtime.
 */
using UnityEngine;

public class Copy : MonoBehaviour {

	public const string UnlockAllStagesPopUpTitle = "Unlock all levels";
	
	public const string UnlockAllStagesPopUpBody = "Want to play any level whenever you want?!";
	
	public const string UnlockAllBtnLeft = "No";
	
	public const string UnlockAllBtnRight = "Yes";

	public const string ReviewTitle = "Rate 5 stars!";
	
    /// <summary>
    /// The \n sequences put line breaks into the text.
    /// </summary>
    public const string ReviewBody = "Would you like to review\nPaper Glider vs. Gnomes?\n\nWe'd love it if you did!";
	
	public const string ReviewURL = "https://userpub.itunes.apple.com/WebObjects/MZUserPublishing.woa/wa/addUserReview?id=YOUR_APP_ID&type=Purple+Software";

	public const string FacebookURL = "www.facebook.com/examplestudio";
	
	public const string TwitterURL = "www.twitter.com/examplestudio";

	public const string MoreGamesTitle = "More games";
	
	public const string MoreGamesBody = "Want to view more of our great games?";
	
	public const string MoreGamesBtnLeft = "Cancel";
	
	public const string MoreGamesBtnRight = "Yes";
	
	public const string FeedbackRecipient = "support@examplestudio.example";
	
	public const string FeedbackTitle = "Paper Glider vs. Gnomes (Android) Feedback";
	
	/// <summary>
	/// The two literals are joined at compile time into one constant string.
	/// </summary>
	public const string FeedbackBody = "Thanks for playing, we hope you're having fun! " +
		"Have some feedback or found a bug? Please send it our way.";
	
	// In game copy
	
	// shop items
	public const string HotShopUnlimited = "Flick and bomb as many gliders as you wish. They'll never run out!";
	
	public const string HotShopDetonator = "Choose when to explode the bombs with this handy, fun detonator.";
	
	public const string HotShopSkips = "Stuck on a level or two? Don't worry, you can skip 5 levels with this pack!";
	
	public const string HotShopVIP = "Unlock absolutely everything. Unlimited all gliders, levels, detonator...the lot!";
	
	public const string HotShopUnlockAll = "Want to play any level you want, when you want? This is what you need!";
	
	public const string HotShopGlider = "Fancy a slightly more sexy looking glider? Unlock all 12 designs!";
	
	// skipping
	
	public const string Skip_LastStage_Title = "Cannot skip";
	
	public const string Skip_LastStage_Body = "You're on the last level of the last stage, you can't skip!";
	
	public const string Skip_LastStage_Btn = "OK";
	
	public const string Skip_NoSkips_Title = "No skips";
	
	public const string Skip_NoSkips_Body = "You have no skips left, would you like to buy some more?";
	
	public const string Skip_NoSkips_BtnLeft = "Cancel";
	
	public const string Skip_NoSkips_BtnRight = "Yes";
	
	/// <summary>
	/// Fills in the count and the matching word. For example, 1 gives "You have 1 skip remaining"
	/// and 3 gives "You have 3 skips remaining".
	/// </summary>
	public static string Skip_Level_Body(int skipsLeft) {
		
		return string.Format("Would you like to skip this level? You have {0} {1} remaining",
                              skipsLeft.ToString(), SkipText(skipsLeft));	
		
	}
	
	public const string Skip_Level_Title = "Skip level";
	
	public const string Skip_Level_BtnLeft = "Cancel";
	
	public const string Skip_Level_BtnRight = "Skip";
	
	/// <summary>
	/// Same as Skip_Level_Body, with the stage name inserted into the note; string.Format writes a
	/// null stageName as an empty slot.
	/// </summary>
	public static string Skip_Stage_Body(int skipsLeft, string stageName) {
		
		return string.Format("Would you like to skip this level? You have {0} {1} remaining. NOTE: This will unlock the {2} Stage.",
                              skipsLeft.ToString(), SkipText(skipsLeft), stageName);	
		
	}
	
	public const string Skip_Stage_Title = "Skip stage";
	
	public const string Skip_Stage_BtnLeft = "Cancel";
	
	public const string Skip_Stage_BtnRight = "OK";

	/// <summary>
	/// Only exactly 1 is singular; 0 and negative counts read as "skips".
	/// </summary>
	public static string SkipText(int skipsLeft) {
		
		string text = "skips";
		
		if(skipsLeft == 1) {
			text = "skip";	
		}
		
		return text;
	}
	
	// next level / stage
	
	public const string Next_Level_Title = "Next level";
	
	public const string Next_Level_BtnLeft = "Cancel";
	
	public const string Next_Level_BtnRight = "Skip";
	/// <summary>
	/// Same pattern as Skip_Level_Body, with different wording and a closing period.
	/// </summary>
	public static string Next_Level_Body(int skipsLeft) {
		
		return string.Format("Would you like to skip to the next level? You have {0} {1} remaining.",
		                     skipsLeft.ToString(), SkipText(skipsLeft));
	}
		
	
	public const string Next_Stage_Title = "Next stage";
	
	/// <summary>
	/// Unlike the other bodies, this is a constant with a {0} slot, so callers must pass it through
	/// string.Format or the braces show in the text.
	/// </summary>
	public const string Next_Stage_Body = "Would you like to skip to the next level? NOTE: You will start on {0}";

	
	public const string Next_Stage_BtnLeft = "Cancel";
	
	public const string Next_Stage_BtnRight = "OK";
	
	// notifications
	#region notifications
	
	// main icons
	
	public const string NotificationTitleUnlimited = "ENDLESS GLIDERS";
	public const string NotificationTitleDetonator = "GET DETONATOR";
	public const string NotificationTitleSkips = "BUY 5 SKIPS";
	public const string NotificationTitleVIP = "GET EVERYTHING";
	public const string NotificationTitleUnlockStages = "UNLOCK ALL LEVELS";
	public const string NotificationTitleGlider = "GET GLIDER PACK";
	
	// unlimited
	public static string[] PosUnlimited = new string[] {"FANCY ALWAYS HAVING UNLIMITED GLIDERS?!",
		"WEE! WOULD YOU LIKE UNLIMITED GLIDERS?"};
	
	/// <summary>
	/// Each Pos and Neg array holds two phrases; as plain static fields, both the arrays and their
	/// elements can be changed at runtime.
	/// </summary>
	public static string[] NegUnlimited = new string[] {"STRUGGLING? GO GET UNLIMITED GLIDERS!",
		"NEED HELP? JUST GET UNLIMITED GLIDERS!"};
	
	// detonator
	public static string[] PosDetonator = new string[] {"GET ALL 3 STARS WITH THE DETONATOR!",
		"COOL! BUT THE DETONATOR'S MORE FUN!"};
	
	public static string[] NegDetonator = new string[] {"OH DEAR. YOU NEED THE DETONATOR!",
		"TRICKY? THE DETONATOR  MAKE'S IT FUN!"};
#endregion
	
	// skips
	public static string[] PosSkips = new string[] {"NOT BAD! DON'T FORGET YOU CAN SKIP!",
		"IT'S GETTING TRICKIER! WHY NOT SKIP?!"};
	
	public static string[] NegSkips = new string[] {"STRUGGLING? SKIP TO THE NEXT ONE!",
		"YOU COULD SKIP THIS LEVEL Y'KNOW?"};
	
	public static string[] PosVIP = new string[] {"IMPRESSIVE! NOW GO UNLOCK EVERYTHING!",
		"NICE! HOW ABOUT UNLOCKING EVERYTHING?"};
	
	public static string[] NegVIP = new string[] {"TOO HARD? UNLOCK EVERYTHING NOW!",
		"UNLOCK DETONATOR + GLIDERS + LEVELS!"};
	
	public static string[] PosUnlock = new string[] {"NICE! NOW WHY NOT UNLOCK ALL LEVELS?", 
		"SAVE TIME...UNLOCK ALL LEVELS!"};
	
	public static string[] NegUnlock = new string[] {"TOUGH ISN'T IT! UNLOCK ALL LEVELS!", 
		"TOO TRICKY? THEN UNLOCK ALL LEVELS!"};
	
	public static string[] PosGlider = new string[] {"YAY! CHOOSE A COOLER GLIDER TO FLY!",
		"HOT! BUT LOOK HOTTER IN A NEW GLIDER!"};
	
	public static string[] NegGlider = new string[] {"OOPS! A DIFFERENT GLIDER MIGHT HELP!",
		"IMPROVE WITH 1 OF 12 LUCKY GLIDERS!"};
	
	// dialog the first time the user throws a plane
	public static string[] firstTimeCopy = new string[] {"So you're trying to get rid of all gnomes are you?", 
		"Why oh why do you insist on trying to destroy us?", 
		"Are you always like this to people you've just met?", 
		"This is no way to treat a harmless gnome.",
		"Stop it OK! I will not put up with this for much longer."};
	
}
