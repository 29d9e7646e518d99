using System;
using System.Collections.Generic;

using com.openfeint.api;
using com.openfeint.api.resource;

using UnityEngine;

/// <summary>
/// OpenFeint score manager to batch send requests and manage the process in general
/// </summary>
public class ScoreManager : MonoBehaviour 
{
	private static volatile ScoreManager _instance;
	private static object _lock = new object();

	private static bool loaded = false;
	
	// simple dictionary, key, achievement data information
	private Dictionary<string, AchievementData.Achievement> achievementsDict;
	
	private bool populated = false;

	private ScoreManager()
	{
	}
	
	/// <summary>
	/// The null check is not repeated inside the lock, and a new GameObject is created. This must
	/// run on the main thread, like all Unity object creation.
	/// </summary>
	public static ScoreManager instance 
	{
		get 
		{
			if (_instance == null) 
			{
				lock (_lock) 
				{
					// needs to be called before loadlevel if you want to persist it
					GameObject containerObject = new GameObject();
			        containerObject.AddComponent("ScoreManager");
			        _instance = containerObject.GetComponent<ScoreManager>();
					
					// Name is after the Type (not the instance)
			        containerObject.name = _instance.GetType().ToString();
				}
			}
			
			return _instance;
		}
	}

	// this only calls when the thing is loaded magically
	void Awake() 
	{
		// loaded is static, so setup runs once per app run even if another instance wakes later.
		if(loaded)
		{
			return;
		}

		// If there is a test busy gamehandler then lets use it
		if(_instance != null && _instance != this)
		{
			Destroy(gameObject);
			return;
		}
		
		if( _instance == null )
		{
			_instance = GetComponent<ScoreManager>();
		}
		
		// DontDestory has to be called after Instance is assiged and used - an executions order issue!
		DontDestroyOnLoad(this);
		
		Populate();
		
		// setup openfeint (server stuff)
		Login();
		
		loaded = true;
	}


	// openfeint init script
   	private static OpenFeintFacade openFeint;
	
	void Start ()
	{
	}
	
	void OnDestroy()
	{
	}
	
	public AchievementData.Achievement GetAchievement(string key)
	{
		// Throws KeyNotFoundException for a key missing from AchievementData.
		return achievementsDict[key];
	}

	public bool UnlockAchievement(string key)
	{
		// get the achievement first from the plist - key based
		AchievementData.Achievement achievement = GetAchievement(key);
		
		// grab the chheement ID
		string achievementIdentifier = achievement.OFidentifier;
		
		// convert to int for achievemtn unclock method
		int achievementIdentifierInt = Int32.Parse(achievementIdentifier);
		
		// unlock achievement idenified
		openFeint.UnlockAchievement(achievementIdentifierInt);
		
		return true;
	}
	
	public void OpenAchievements()
	{
		if(openFeint.isUserLoggedIn() == false)
		{
			PopUpManager.ShowAlert("Log in to OpenFeint", "Log in to OpenFeint to view your achievements!", "OK");
		}
		else
		{
			openFeint.LaunchAchievements();
		}
	}
	
	// create the OpenFeint facade and initialise it
	public void Login()
	{
		openFeint = new OpenFeintFacade();
		InitOpenFeint();
	}
	
	public static void InitOpenFeint()
    {
        // The last argument, 1, is passed through to OpenFeintFacade.Init as it stands.
        openFeint.Init( "PaperGlider vs gnomes",
						"YOUR_OPENFEINT_PRODUCT_KEY",
        				"YOUR_OPENFEINT_PRODUCT_SECRET",
        				"YOUR_OPENFEINT_APP_ID",
        				1);
    }
	
	private void Populate() 
	{
		if(populated)
		{
			return;
		}
		
		// The dictionary is filled once. Later calls keep the first table.
		achievementsDict = AchievementData.AchievementsDictionary();

		// now set that this thing is populated
		populated = true;
	}
}
