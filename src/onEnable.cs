/*
 * Each time the object is enabled, it shows or hides itself according to onEnableType. It reads
 * progress from StageManager, the notification index from Constants, or a shop purchase.
 * SetActiveRecursively also changes the object's children, while setting active changes only the
 * object itself.
 */
using UnityEngine;

public class onEnable : MonoBehaviour {
	public enum Type{
		Glider_Banner,
		Stage_Complete_Objects,
		Level_Complete_Object,
		Notification_Panel,
		NotNotification_Panel,
		Tutorial_tips,
		LevelComplete_Digit,
		Notification_Sprite,
		Next_Level_Button,
		Skip_Buttons,
		Three_Star
	}

	public Type onEnableType;
	public int currentStageNumber;
	public bool loopChildren = true;
	
	private void OnEnable(){
		switch(onEnableType){
		case Type.Glider_Banner:
			if(loopChildren){
				// The banner hides once the glider shop item is purchased; when loopChildren is
				// false, nothing changes at all.
				if (DallaVo.ShopController.Instance.purchasedItem("com.dallavo.paperglidervsgnomes.glidershop").purchased){
					gameObject.SetActiveRecursively(false);
				}
				else{
					gameObject.SetActiveRecursively(true);
				}
			}
			break;
		case Type.Stage_Complete_Objects:
			// With MaxLevel 10, levels 9 and up count as the stage's last level, so these objects
			// show there; Level_Complete_Object uses the opposite test.
			if (StageManager.Instance.CurrentLevel >= StageManager.Instance.MaxLevel - 1){
				gameObject.SetActiveRecursively(true);
			}
			else{
				gameObject.SetActiveRecursively(false);
			}
			break;
		case Type.Level_Complete_Object:
			if (StageManager.Instance.CurrentLevel < StageManager.Instance.MaxLevel - 1){
				gameObject.SetActiveRecursively(true);
			}
			else{
				gameObject.SetActiveRecursively(false);
			}
			break;
		case Type.Notification_Panel:
			// An index of -1 or lower means there is no notification; NotNotification_Panel uses
			// the inverse test.
			if(Constants.NotificationIndex > -1){
				gameObject.SetActiveRecursively(true);
			}
			else{
				gameObject.SetActiveRecursively(false);
			}
			break;
		case Type.NotNotification_Panel:
			if(Constants.NotificationIndex > -1){
				gameObject.SetActiveRecursively(false);
			}
			else{
				gameObject.SetActiveRecursively(true);
			}
			break;
		case Type.Tutorial_tips:
			// Tips show only when CurrentStage and CurrentLevel are both 0 or lower and the scene
			// to load is not Menu.
			if(StageManager.Instance.SceneToLoad != "Menu" && StageManager.Instance.CurrentStage < 1 && StageManager.Instance.CurrentLevel < 1){
				gameObject.SetActiveRecursively(true);
			}
			else{
				gameObject.SetActiveRecursively(false);
			}
			break;
		case Type.LevelComplete_Digit:
			if(StageManager.Instance.CurrentLevel < 9){
				gameObject.active = false;
			}
			else{
				gameObject.active = true;
			}
			break;
		case Type.Notification_Sprite:
			// The match is by name: with index 2, an object named "Note2" shows.
			if (gameObject.name.Contains(Constants.NotificationIndex.ToString())){
				gameObject.active = true;
			}
			else{
				gameObject.active = false;
			}
			break;
		case Type.Next_Level_Button:
			// Inside a stage, this checks whether the next level is unlocked; on the last level
			// (for example level 9 of 10), it checks the next stage instead.
			if (StageManager.Instance.CurrentLevel + 1 < StageManager.Instance.MaxLevel){
				if (StageManager.Instance.IsLevelUnlocked(StageManager.Instance.CurrentStage, StageManager.Instance.CurrentLevel + 1)){
					gameObject.active = true;
				}
				else{
					gameObject.active = false;
				}
			}
			else{
				if (StageManager.Instance.IsStageUnlocked(StageManager.Instance.CurrentStage + 1)){
					gameObject.active = true;
				}
				else{
					gameObject.active = false;
				}
			}
			break;
		case Type.Skip_Buttons:
			// Skip_Buttons inverts Next_Level_Button, so the buttons show exactly when the next
			// level or stage is still locked.
			if (StageManager.Instance.CurrentLevel + 1 < StageManager.Instance.MaxLevel){
				if (!StageManager.Instance.IsLevelUnlocked(StageManager.Instance.CurrentStage, StageManager.Instance.CurrentLevel + 1)){
					gameObject.SetActiveRecursively(true);
				}
				else{
					gameObject.SetActiveRecursively(false);
				}
			}
			else{
				if (!StageManager.Instance.IsStageUnlocked(StageManager.Instance.CurrentStage + 1)){
					gameObject.SetActiveRecursively(true);
				}
				else{
					gameObject.SetActiveRecursively(false);
				}
			}
			break;
		case Type.Three_Star:
			if(StageManager.Instance.MaxedStage(currentStageNumber)){
				gameObject.active = true;
			}
			else{
				gameObject.active = false;
			}
			break;
		}
	}
}
