/*
 * Awake sets the UI up for either in-game or menu use by tagging the UI camera and showing one of
 * the main menu and the HUD while hiding the other.
 */
using UnityEngine;

public class UIContainer : MonoBehaviour {
	public Camera uiCamera;
	public GameObject mainMenuObject;
	public GameObject inGameHUDObject;

	public bool toBeUsedInGame = true;

	void Awake () {
		if (toBeUsedInGame){
			// Camera.main looks for the MainCamera tag, so untagging the UI camera keeps
			// Camera.main from returning it during play.
			uiCamera.tag = "Untagged";

			if (mainMenuObject.active){ mainMenuObject.SetActiveRecursively(false);}
			if (!inGameHUDObject.active){ inGameHUDObject.SetActiveRecursively(true); }
		}
		else{
			uiCamera.tag = "MainCamera";

			if (!mainMenuObject.active){ mainMenuObject.SetActiveRecursively(true);}
			if (inGameHUDObject.active){ inGameHUDObject.SetActiveRecursively(false); } 
		}
	}
}
