using UnityEngine;

public class LevelLoadFade : MonoBehaviour 
{
	
	float fadeAlphaValue = 0;	// alpha value of image
	float fadeDuration = 0.4f;  // time to fade
	float timePast = 0;         // time that this script has been active

	Color color;
	
	readonly float initialTimer;
	
	bool triggered = false;
	
	void Awake()
	{
	}
	
	void Start () 
	{
		color = Color.black;

		color.a = fadeAlphaValue;

		this.GetComponent<PackedSprite>().SetColor(color);
		
		triggered = false;
	}
	
	void Update () 
	{
		// if already loaded next scene skip computations
		if( triggered )
			return;
		
		timePast += Time.deltaTime; //add to timePast the deltaTime

		// Alpha rises linearly. After 0.2 s of the 0.4 s fade it is 0.5; from 0.4 s it clamps to 1
		// and the load fires.
		fadeAlphaValue = timePast / fadeDuration; //set alpha to timePast divided by duration
		
		triggered = false;
		// make sure not over 1.0f
		if(fadeAlphaValue >= 1.0f)
		{ 
			fadeAlphaValue = 1.0f;
			triggered = true;
		}
		
		// update our color
		color.a = fadeAlphaValue;
		
		// assign color
		this.GetComponent<PackedSprite>().Color = color;
		
		// fully faded, load the next level
		if( triggered )
		{
			PerformLoad();
		}
	}
	
	void PerformLoad()
	{
		StageManager.Instance.PreviousSceneToLoad = Application.loadedLevelName;
		Application.LoadLevel("LoadLevel");
	}
}
