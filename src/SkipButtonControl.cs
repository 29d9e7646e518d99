/*
 * When enabled, this hides itself and shows nextButton if the next level is unlocked; otherwise it
 * keeps nextButton hidden.
 */
using UnityEngine;

public class SkipButtonControl : MonoBehaviour {
	public GameObject nextButton;
	
	private bool keepNextDown;
	
	private void OnEnable (){
		if(StageManager.Instance.IsLevelUnlocked(StageManager.Instance.CurrentStage, StageManager.Instance.CurrentLevel + 1)){
			ShowSkip(false);
		}
		else{
			ShowSkip(true);
		}
	}
	
	private void ShowSkip(bool state){
		if(state){
			keepNextDown = true;
		}
		else{
			gameObject.SetActiveRecursively(false);
			nextButton.active = true;
		}
	}
	
	private void Update(){
		// This repeats every frame, so nextButton stays hidden even if something reactivates it.
		if (keepNextDown){
			nextButton.SetActiveRecursively(false);
		}
	}
}
