/*
 * Runs the loading scene. It fades listed sprites in, waits at least a minimum time, then loads
 * StageManager's SceneToLoad in the background. Start reads the target and sets the wait, and
 * Update drives the fade. Once both conditions hold, Update starts the load coroutine exactly
 * once. The coroutine keeps this object alive across the load, adjusts ad visibility and then
 * destroys it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LoadGameScript : MonoBehaviour 
{
	/// <summary>
	/// Entries are tinted through their PackedSprite, or through their SpriteText when there is no
	/// PackedSprite; any other entry is skipped.
	/// </summary>
	public List<GameObject>	spritesOnScreen ;
	private PackedSprite[]	loadingSprites ;

	private string			sceneToLoad = string.Empty;
    private float			fadeAlphaValue ;
	private float			fadeDuration = 1.0f;
	private float			timePast ;
	private bool			triggeredCoRoutine ;
	/// <summary>
	/// Seconds still to wait before loading; it starts at zero, so without the menu case below the
	/// load can begin as soon as the fade finishes.
	/// </summary>
	private float			minimumTime ;
	private bool			needToTriggerCoroutine;

	void Start () 
	{
		AdManager.SetHidden(false);
		sceneToLoad = StageManager.Instance.SceneToLoad;
		loadingSprites = gameObject.GetComponentsInChildren<PackedSprite>();
        bool cameFromMenu = StageManager.Instance.PreviousSceneToLoad == "Menu";

		// Coming from the menu into the first level hides every child loading sprite and keeps the
		// zero minimum wait.
		if (sceneToLoad == "S1L1" && cameFromMenu)
		{
			foreach (PackedSprite sprite in loadingSprites)
			{
				sprite.gameObject.active = false;
			}
			AdManager.SetHidden(false);
		}
        else if (cameFromMenu)
        {
			minimumTime = 1f;
		}

		// fadeAlphaValue is still zero here, so every listed sprite starts fully transparent.
		SetAlphaValue();
	}
	
	void Update () 
    {
		FadeInSprites();
        minimumTime -= Time.deltaTime;
        
        // Both the one-second fade and the minimum time must have run out before loading; for
        // example, from the menu the wait is 1 s, so loading starts after roughly one second.
        if (minimumTime < 0 && fadeAlphaValue >= 1.0f && needToTriggerCoroutine == false)
        {
        	needToTriggerCoroutine = true;
		}
		// triggeredCoRoutine is never reset, so the coroutine starts once per instance.
		if (needToTriggerCoroutine && !triggeredCoRoutine)
		{
			needToTriggerCoroutine= false;
			triggeredCoRoutine = true;
    		PlayerPrefs.Save();
            StartCoroutine(LoadLevelWithProgress());
		}
	}

	void SetAlphaValue()
	{
		foreach (GameObject _sprite in spritesOnScreen)
		{
			PackedSprite _packedSprite = _sprite.GetComponent<PackedSprite>();
			if (_packedSprite != null)
			{
				Color _color = _packedSprite.color;
				_color.a = fadeAlphaValue;
				_packedSprite.SetColor(_color);
			}
			else 
			{
				SpriteText _spriteText = _sprite.GetComponent<SpriteText>();
				if (_spriteText != null)
				{
					Color _color = _spriteText.color;
					_color.a = fadeAlphaValue;
					_spriteText.SetColor(_color);
				}
			}
		}
	}

	void FadeInSprites()
	{
		if(fadeAlphaValue >= 1.0f)
		{
			return;	
		}

		timePast += Time.deltaTime;
		// Alpha grows linearly, so half a second into a one-second fade gives 0.5; the clamp stops
		// a long frame pushing it past 1.
		fadeAlphaValue = timePast/fadeDuration;
	  		
		if (fadeAlphaValue > 1f)
	    {
	        fadeAlphaValue = 1.0f;
	    }

		SetAlphaValue();
	}

	IEnumerator LoadLevelWithProgress() 
    {
        // Kept through the load, so this coroutine goes on once the new scene is in.
        DontDestroyOnLoad(gameObject);
        AsyncOperation async = Application.LoadLevelAsync(sceneToLoad);

        while (!async.isDone) 
        {
            yield return null;
        }

       	AdManager.SetHidden(true);
        // Ads are paused for every target except the menu.
        if (sceneToLoad != "Menu")
        {
            AdManager.PauseAd(true);
        }
        Destroy(gameObject);
    }
}
