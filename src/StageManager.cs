using System;

using UnityEngine;

using DallaVo;

/// <summary>
/// Stage manager stores stage information and the level data kept in player prefs
/// </summary>
public sealed class StageManager : SingletonBase<StageManager>
{
    /// <summary>
    /// A struct, so Access and AccessCurrent return copies. Changes to the fields of a returned
    /// Stage are not stored back, but the arrays are shared.
    /// </summary>
    public struct Stage 
    {
        public string name;
        public bool unlocked;
        public bool levelDataPopulated;     // Have we loaded the level data for this stage?
        public bool[] levelUnlocked;        // Is this level unlocked?
        public int numberOfLevels;          // How many levels in this stage?
        public int price;                   // price in levels (not used yet).
		
		/// <summary>
		/// Last rating in this session per level. The best rating is kept separately in
		/// PlayerPrefs.
		/// </summary>
		public int[] LevelRating;
    }

    #region Private fields

    private Stage[] stages;
    private string  unlockedStages;

    // the index of the current stage and level
    private int     currentStage;
    private int     currentLevel;

    // the max stars that it is possible to get for this level
    private int		maxStarsAvailable;

    // Has current stage been set for this round?
    private bool    setCurrentStage;

    // which panel to use when this screen is init'd
    SetupPanelMan.initPanel panelToUse;

    // number of skips Pervasive by default
    int    numSkips;

    // "FirstPlay" as saved before this run marked it
    int    firstPlayGame;

    // game data
    private int     numberOfStages      = 5;
    /// <summary>
    /// Only the first 3 of the 5 stage slots are playable. Only those get names, unlock chains and
    /// star totals.
    /// </summary>
    private int     maxPlayableStages   = 3;    // Number of stages playable in the app
    private int     maxLevel            = 21;

    // Which scene to load at end of a storyboard
    private string sceneToLoad = "Menu";
    private string prevScene = "Menu";
    
    #endregion


    #region Constructor

    // Private constructor since this is a singleton
    private StageManager()
    {
		// fore first install game give me three skips
		firstPlayGame = PlayerPrefs.GetInt("FirstPlay");
		if(firstPlayGame == 0) 
		{
			NumSkips = 3;
			
			PlayerPrefs.SetInt("NumSkips", NumSkips);
			PlayerPrefs.SetInt("FirstPlay", 1);
		}
		else 
		{
			NumSkips = PlayerPrefs.GetInt("NumSkips");
		}
		
        // Retrieve unlocked stages data from prefs
        unlockedStages = PlayerPrefs.GetString("StageController_StagesUnlocked");
        // Unity's GetString returns an empty string rather than null for a missing key, so the
        // padding below is what normally builds the default.
        if (unlockedStages == null)
        {
            unlockedStages = "1";
            for (int i = 0; i < numberOfStages - 1; i++)
            {
                unlockedStages += "0";
            }
        }

        // Pads a short string with locked stages, keeping stage 0 unlocked when nothing is saved.
        // Example: "" becomes "10000". A string longer than 5 is left as it is, and only its first
        // 5 characters are read.
        if (unlockedStages.Length != numberOfStages)
        {
            if (unlockedStages == string.Empty)
            {
                unlockedStages = "1";
            }
            for (int i = unlockedStages.Length; i < numberOfStages; i++)
            {
                unlockedStages += "0";
            }
        }

        stages = new Stage[numberOfStages];

        for (int i = 0; i < numberOfStages; i++)
        {
            // Set if stage is unlocked
            if (unlockedStages[i] == '1')
            {
                stages[i].unlocked = true;
            }
            else
            {
                stages[i].unlocked = false;
            }

            // The level loops mix numberOfLevels and maxLevel, so these must stay equal.
            stages[i].numberOfLevels = maxLevel;
			
			// cache the sizeo of the arrat so it's faster to iterate 
			// on this depending on the number of stars you have achieved
			stages[i].LevelRating = new int[stages[i].numberOfLevels];
			
            if (i == 0)
            {
                stages[i].name = "Garden";
            }
            if (i == 1)
            {
                stages[i].name = "City";
            }
            if (i == 2)
            {
                stages[i].name = "Moon";
            }
        }

		// max number of stars working out
		MaxStars = MaxPlayable * MaxLevel * 3;
    }

    #endregion

    public int MaxLevel
    {
        get { return maxLevel; }
        set { maxLevel = value; }
    }

    public int NumberOfStages
    {
        get { return numberOfStages; }
    }

    public int CurrentStage
    {
        get { return currentStage; }
        set { currentStage = value; }
    }

    public int CurrentLevel
    {
        get { return currentLevel; }
        set { currentLevel = value; }
    }
	
	public int MaxStars
    {
        get { return maxStarsAvailable; }
        set { maxStarsAvailable = value; }
    }

     public bool CurrentStageSet
    {
        get { return setCurrentStage; }
        set { setCurrentStage = value; }
    }

    public int MaxPlayable
    {
        get { return maxPlayableStages; }
    }

     public SetupPanelMan.initPanel PanelToUse
    {
        get { return panelToUse; }
        set { panelToUse = value; }
    }

    public string SceneToLoad
    {
        get { return sceneToLoad; }
        set { sceneToLoad = value; }
    }

    public string PreviousSceneToLoad
    {
        get { return prevScene; }
        set { prevScene = value; }
    }

    #region Access methods

    public Stage AccessCurrent
    {
        get { return stages[currentStage]; }
    }

    public Stage Access(int index)
    {
        // Negative indexes are not caught here. Only indexes of 5 or more fall back to stage 0.
        if (index < numberOfStages)
            return stages[index];
        else
            return stages[0];
    }


    #endregion

    #region Retrieve various data public functions
    public int NumSkips
    {
        get { return numSkips; }

        set 
        { 
            numSkips = value;

            // store this value in player prefs
            PlayerPrefs.SetInt("NumSkips", numSkips);
        }
    }



    public bool GetFirstPlay() 
    {
        // if it's first play
        if(firstPlayGame < 1) 
        {
            return true;
        }
        else 
        {
            return false;
        }
    }


    #endregion

    #region Unlock and lock data methods

    /// <summary>
    /// Unlocks a stage
    /// </summary>
    /// <param name="stageIndex">Index of the stage to unlock</param>
    public void UnlockStage(int stageIndex)
    {
        // Out-of-range indexes are ignored. The whole stage string is rebuilt from the stages, so
        // every flag is rewritten.
        if (stageIndex >= 0 && stageIndex < numberOfStages)
        {
            if (stages[stageIndex].unlocked == false)
            {
                stages[stageIndex].unlocked = true;

                // prepare the string to save in prefs
                char[] stageUnlockedArray = new char[numberOfStages];
                for(int i = 0; i < numberOfStages; i++)
                {
                    stageUnlockedArray[i] = stages[i].unlocked ? '1':'0';
                }

                // The cached string is updated here but not in LockStage.
                unlockedStages = new string(stageUnlockedArray);

                // Store unlocked stages data
                PlayerPrefs.SetString("StageController_StagesUnlocked", unlockedStages);
            }
        }
    }

    /// <summary>
    /// Lock a stage
    /// Useful for debug purposes
    /// </summary>
    /// <param name="stageIndex">The index of the stage to lock</param>
    public void LockStage(int stageIndex)
    {
        if (stageIndex >= 0 && stageIndex < numberOfStages)
        {
            if (stages[stageIndex].unlocked)
            {
                stages[stageIndex].unlocked = false;

                // prepare the string to save in prefs
                char[] stageUnlockedArray = new char[numberOfStages];
                for(int i = 0; i < numberOfStages; i++)
                {
                    stageUnlockedArray[i] = stages[i].unlocked ? '1':'0';
                }

                // Store unlocked stages data
                PlayerPrefs.SetString("StageController_StagesUnlocked", new string(stageUnlockedArray));
            }
        }
    }

    /// <summary>
    /// Unlocks a level in a stage
    /// </summary>
    /// <param name="stageIndex">Index of the stage</param>
    /// <param name="levelIndex">Index of the level</param>
    public void UnlockLevel(int stageIndex, int levelIndex)
    {
            if (stageIndex >= 0 && stageIndex < numberOfStages && levelIndex >= 0 && levelIndex < stages[stageIndex].numberOfLevels)
            {
                // This stage should have been populated - ok, just populate it
                if (stages[stageIndex].levelDataPopulated == false)
                {
                    PopulateLevels(stageIndex);
                }

                if (stages[stageIndex].levelUnlocked[levelIndex] == false)
                {
                    stages[stageIndex].levelUnlocked[levelIndex] = true;

                    // prepare the string to save in prefs
                    char[] levelsUnlockedArray = new char[stages[stageIndex].numberOfLevels];
                    for(int i = 0; i < stages[stageIndex].numberOfLevels; i++)
                    {
                        levelsUnlockedArray[i] = stages[stageIndex].levelUnlocked[i] ? '1':'0';
                    }

                    // Store unlocked level data
                    PlayerPrefs.SetString("StageController_levelsUnlocked_stage" + stageIndex, new string(levelsUnlockedArray));
                }
            }
    }

    /// <summary>
    /// Locks a level in a stage
    /// </summary>
    /// <param name="stageIndex">Index of the stage</param>
    /// <param name="levelIndex">Index of the level</param>
    public void LockLevel(int stageIndex, int levelIndex)
    {
            if (stageIndex >= 0 && stageIndex < numberOfStages && levelIndex >= 0 && levelIndex < stages[stageIndex].numberOfLevels)
            {
                // This stage should have been populated - ok, just populate it
                if (stages[stageIndex].levelDataPopulated == false)
                {
                    PopulateLevels(stageIndex);
                }

                if (stages[stageIndex].levelUnlocked[levelIndex])
                {
                    stages[stageIndex].levelUnlocked[levelIndex] = false;

                	// prepare the string to save in prefs
                	char[] levelsUnlockedArray = new char[stages[stageIndex].numberOfLevels];
	                for(int i = 0; i < stages[stageIndex].numberOfLevels; i++)
	                {
	                    levelsUnlockedArray[i] = stages[stageIndex].levelUnlocked[i] ? '1':'0';
	                }

                    // Store unlocked stages data
                    PlayerPrefs.SetString("StageController_levelsUnlocked_stage" + stageIndex, new string(levelsUnlockedArray));
                }
            }
    }

    /// <summary>
    /// Checks if a stage is unlocked
    /// </summary>
    /// <param name="stageIndex">Index of the stage</param>
    /// <returns>true if accessible false otherwise</returns>
    public bool IsStageUnlocked(int stageIndex)
    {
        if (stageIndex >= 0 && stageIndex < stages.Length)
        {
            return stages[stageIndex].unlocked;
        }

        // Out-of-range stage indexes count as unlocked, and IsLevelUnlocked does the same for bad
        // indexes.
        return true;
    }

    /// <summary>
    /// Checks if a level is unlocked
    /// </summary>
    /// <param name="stageIndex">Index of the stage</param>
    /// <param name="levelIndex">Index of the level</param>
    /// <returns>true if unlocked false otherwise</returns>
    public bool IsLevelUnlocked(int stageIndex, int levelIndex)
    {
        if (stageIndex >= 0 && stageIndex < numberOfStages && levelIndex >= 0 && levelIndex < stages[stageIndex].numberOfLevels)
        {
            // Populate stage first if necessary
            if (stages[stageIndex].levelDataPopulated == false)
            {
                PopulateLevels(stageIndex);
            }

            return stages[stageIndex].levelUnlocked[levelIndex];
        }

        return true;
    }

    #endregion

    #region Level progress methods

    /// <summary>
    /// checks to see if the next level is playable
    /// </summary>
    /// <returns></returns>
    public bool NextLevel()
    {
        if(currentLevel < maxLevel-1)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Returns true only when a next level exists in this stage. On the last level it unlocks the
    /// next playable stage, if there is one, and returns false.
    /// </summary>
    public bool CompleteLevel()
    {
        // we still have levels in this stage to complete
        if(currentLevel < maxLevel-1) 
        {
            // unlock the next level
            UnlockLevel(currentStage, currentLevel+1);

            return true;
        }
        else 
        {
            if((currentStage < MaxPlayable - 1)) 
            {

		  		// The event name has no separator, for example "Stage UnlockCity".
		  		FlurryAndroid.logEvent("Stage Unlock" + stages[CurrentStage+1].name);

                UnlockStage(currentStage + 1);
				PlayerPrefs.Save();
            }
        }

        return false;
    }

    /// <summary>
    /// Return the max unlocked level in the given stage
    /// </summary>
    /// <param name="stageIndex">Stage index to got the max level for</param>
    /// <returns></returns>
    public int MaxLevelUnlocked(int stageIndex)
    {
        int retVal = 0;

        if (stageIndex >= 0 && stageIndex < numberOfStages)
        {
            // This stage should have been populated - ok, just populate it
            if (stages[stageIndex].levelDataPopulated == false)
            {
                PopulateLevels(stageIndex);
            }

            // every level unlocked unless a locked one is found
            retVal = stages[stageIndex].numberOfLevels - 1;

            for (int i = 0; i < stages[stageIndex].numberOfLevels; i++)
            {
                if (stages[stageIndex].levelUnlocked[i] == false)
                {
                    retVal = i - 1;
                    break;
                }
            }
        }

        return retVal;
    }

    #endregion

    /// <summary>
    /// Populates a stage's level data with retrieved data
    /// </summary>
    /// <param name="stageIndex">Index of the stage</param>
    public void PopulateLevels(int stageIndex)
    {
        string levelsUnlocked = PlayerPrefs.GetString("StageController_levelsUnlocked_stage" + stageIndex);

        // Any saved string with the wrong length is thrown away and reset to only the first level
        // unlocked.
        if (levelsUnlocked == null || levelsUnlocked.Length != stages[stageIndex].numberOfLevels)
        {
            levelsUnlocked = "1";
            for (int i = 0; i < stages[stageIndex].numberOfLevels - 1; i++)
            {
                levelsUnlocked += "0";
            }
        }

        stages[stageIndex].levelUnlocked = new bool[stages[stageIndex].numberOfLevels];

        for (int i = 0; i < stages[stageIndex].numberOfLevels; i++)
        {
            stages[stageIndex].levelUnlocked[i] = levelsUnlocked[i] == '1';
        }

        stages[stageIndex].levelDataPopulated = true;
    }

    // method for unlocking all levels
    public void UnlockAllLevels() 
    {
        for(int stage = 0; stage < maxPlayableStages; stage++) 
        {
            UnlockStage(stage);

            // UnlockLevel saves to prefs once per newly unlocked level. Nothing here calls
            // PlayerPrefs.Save.
            for (int i = 0; i < maxLevel; i++)
            {
                UnlockLevel(stage, i);
            }
        } 
    }
	
	/// <summary>
	/// Sets the level star rating.
	/// Should be only ever called on end of level complex
	/// </summary>
	/// <param name='rating'>
	/// Rating.
	/// </param>

	public void SetLevelStarRating(int rating) 
	{
		// A missing key reads as 0, so any positive rating on first completion is stored.
		int currentBestRating = PlayerPrefs.GetInt("Stage" + currentStage + "_" + "Level" + currentLevel + "_StarRating");

		// The session rating is always overwritten, even when it is worse than the best.
		stages[currentStage].LevelRating[currentLevel] = rating;
		
		if(currentBestRating < rating) 
		{
			
			// should only ever been done at end of level so hasd to call here
			PlayerPrefs.SetInt("Stage" + currentStage + "_" + "Level" + currentLevel + "_StarRating", rating);
		}
		
		// all stars for a stage on one device - we could store this boolean to avoid checks - fine for now
		if(MaxedStage(currentStage))
		{
	  		switch(currentStage)
			{
			case 0:
				ScoreManager.instance.UnlockAchievement(AchievementData.AchievementRuralBliss);
				break;
			case 1:
				ScoreManager.instance.UnlockAchievement(AchievementData.AchievementCityPerfection);
				break;
			case 2:
				ScoreManager.instance.UnlockAchievement(AchievementData.AchievementFinalFrontier);
				break;
			default:
				break;
			}
		
		}
	}

	
	
	public int GetLevelStarRating(int stageIndex, int levelIndex, bool best) 
	{
		// best star rating is stored in player prefs
		if(best) 
		{
			// Best ratings come from prefs. The in-memory array keeps only this session's results.
			return PlayerPrefs.GetInt("Stage" + stageIndex + "_" + "Level" + levelIndex + "_StarRating");
		}
		else 
		{
			return stages[stageIndex].LevelRating[levelIndex];
		}
	}
	

	public int WorkOutTotal() 
	{
		int total = 0;
		
		// Stops at the first locked stage, because stages unlock in order.
		for(int stageIterator = 0; stageIterator < MaxPlayable; stageIterator++) 
		{
			// don't count levels you haven't unlocked yet
			if(!IsStageUnlocked(stageIterator)) 
			{
				// just want all unlocked stars
				break;
			}
			
			for(int levelIterator = 0; levelIterator < MaxLevel;  levelIterator ++) 
			{
				
				total += GetLevelStarRating(stageIterator, levelIterator, true);
			}
		}
		
		return total;
	}
	
	public bool MaxedStage(int stageNumber) 
	{
		// bee run to see if all stars have been claimed for a given level
		
		for(int levelIterator = 0; levelIterator < maxLevel; levelIterator++) 
		{
			// Three stars on every level is needed. Any level below 3, including one not yet
			// played, fails this check.
			if(GetLevelStarRating(stageNumber, levelIterator, true) < 3) 
			{
				return false;
			}
		}
		
		return true;
		
	}
	
	public string CurrentStageName()
	{
		return stages[currentStage].name;
	}
}
