/*
 * Play reads the level number from the parent object's name. If StageManager reports that level
 * unlocked for the current stage, Play logs analytics events, stores the level and its scene name,
 * and loads the "LoadLevel" scene. Otherwise it shows the unlock-all popup.
 */
using UnityEngine;
using System;
using DallaVo;

public class Level : MonoBehaviour 
{
    int index;
    
    void Play()
    {
        // Only the leading digits are kept. A parent named "3Level" gives "3", so index 2. With no
        // leading digit the string stays empty and Convert.ToInt32 throws FormatException.
        char[] chars = transform.parent.name.ToCharArray();
        string digits = string.Empty;
        for( int i=0;i<chars.Length;i++ )
        { if( Char.IsNumber( chars[i] ) ) digits = digits+chars[i]; else break; }
        
        index = Convert.ToInt32( digits ) - 1;
		
        if( StageManager.Instance.IsLevelUnlocked(StageManager.Instance.CurrentStage, index) )
        {
			FlurryAndroid.logEvent("Playing Level: " + (index+1) + " On stage: " + StageManager.Instance.CurrentStageName(), false);
			
			// Glider 0 is used when no selection has been saved.
			int glider = 0;
			if(PlayerPrefs.HasKey(Constants.SelectedGliderKey))
				glider = PlayerPrefs.GetInt(Constants.SelectedGliderKey);
			
			FlurryAndroid.logEvent("Glider used going into game: " + SetGliderName(glider));
			
			StageManager.Instance.CurrentLevel = index;
        	// For example, CurrentStage 0 and CurrentLevel 2 give the scene name "S1L3".
        	StageManager.Instance.SceneToLoad = "S" + (StageManager.Instance.CurrentStage+1).ToString() + "L" + (StageManager.Instance.CurrentLevel+1).ToString();
        	StageManager.Instance.PreviousSceneToLoad = Application.loadedLevelName;
        	Application.LoadLevel("LoadLevel");
        }
        else
        {
            ShopManager.Instance.UnlockAllPopUp();
        }
    }
	
	// returns the name of the glider at the given index
	public static string SetGliderName(int _index)
	{
		// Any index outside 0 to 11 returns the empty string.
		string returnString = string.Empty;
		switch(_index)
		{
		case 0:
			returnString = "Default";
			break;
		case 1:
			returnString = "Flame";
			break;
		case 2:
			returnString = "Camo";
			break;
		case 3:
			returnString = "Heart";
			break;
		case 4:
			returnString = "USA";
			break;
		case 5:
			returnString = "UK";
			break;
		case 6:
			returnString = "Canada";
			break;
		case 7:
			returnString = "Australia";
			break;
		case 8:
			returnString = "Germany";
			break;
		case 9:
			returnString = "Italy";
			break;
		case 10:
			returnString = "French";
			break;
		case 11:
			returnString = "Japan";
			break;
		}
		
		return returnString;
	}
}
