using UnityEngine;
using System.Collections.Generic;
using DallaVo;

/// <summary>
/// Level-complete screen: lays out the title, shows the earned stars and unlocks stage
/// achievements.
/// </summary>
public class LevelComplete : MonoBehaviour
{
	//list of star planes
	public List<GameObject> starsArray;

	public GameObject levelObjects;
	public GameObject stageObjects;
	public PackedSprite levelSprite;
	public PackedSprite completeSprite;
	public PackedSprite levelNumberSprite1;
	public PackedSprite levelNumberSprite2;

	public GameObject menuButton;
	public GameObject retryButton;
	public GameObject nextButton;

	//int number of stars earned
	int numStars;


	//Init level complete displays how many stars u have in the level
	public void SetScore()
	{
		//checks the number so it can pos the level number Horizontally properly
		if(StageManager.Instance.CurrentLevel != (StageManager.Instance.AccessCurrent.numberOfLevels - 1))
		{
			LevelNumAlignment();
		}
		else
		{
			StageAlignment();
		}

		//int to display the number or stars
		numStars = StageManager.Instance.GetLevelStarRating(StageManager.Instance.CurrentStage, StageManager.Instance.CurrentLevel, false);

		//display the stars 
		for (int i = 0; i < 3; i++)
		{
			//display the number of starts according to the ammount
			if( i < numStars)
			{
				starsArray[i].renderer.enabled = true;
			}
			else
			{
				starsArray[i].renderer.enabled = false;
			}
		}	

		CheckForStageCompleteAchievement();
	}

	void CheckForStageCompleteAchievement()
	{
		int numLevels = StageManager.Instance.MaxLevel;
		int stage = StageManager.Instance.CurrentStage;
		float stars = 0f;

		for(int i = 0; i < numLevels; i++)
		{
			// A stage achievement unlocks only when every level of the stage has at least one
			// star; stages past 2 have none.
			int level_stars = StageManager.Instance.GetLevelStarRating(stage, i, true);

			if(level_stars > 0)
				stars++;
		}

		if(stars >= numLevels)
		{
			switch(stage)
			{
			case 0:
				ScoreManager.instance.UnlockAchievement(AchievementData.AchievementGardenBomber);
				break;
			case 1:
				ScoreManager.instance.UnlockAchievement(AchievementData.AchievementCityBomber);
				break;
			case 2:
				ScoreManager.instance.UnlockAchievement(AchievementData.AchievementMoonBomber);
				break;
			default:
				break;
			}
		}
	}

	//if the level number is only one digit this fuction pushes it to the left for a more esettic
	void LevelNumAlignment()
	{
		//Changes the pos if the Level is less then 9
		if(StageManager.Instance.CurrentLevel < 9)
		{
			//moves the level number over
			levelSprite.transform.position = 
				new Vector3(levelSprite.transform.position.x + 50.0f, levelSprite.transform.position.y, levelSprite.transform.position.z);
			levelNumberSprite1.transform.position = 
				new Vector3(levelNumberSprite1.transform.position.x + 50.0f, levelNumberSprite1.transform.position.y, levelNumberSprite1.transform.position.z);
			
			//moves the Complete number over
			completeSprite.transform.position =
				new Vector3 ( completeSprite.transform.position.x - 50.0f, completeSprite.transform.position.y, completeSprite.transform.position.z );
		}
	}

	//move the buttons around for better aestetic on the last level
	void StageAlignment()
	{

		//if its the intire game
		if(StageManager.Instance.CurrentStage == ( StageManager.Instance.MaxPlayable - 1 ))
		{
			nextButton.active = false;
			//changes the next button with the menu button
			menuButton.transform.position = 
				new Vector3(menuButton.transform.position.x + 120, menuButton.transform.position.y, menuButton.transform.position.z);
			//moves the retryButton in front
			retryButton.transform.position = 
				new Vector3(retryButton.transform.position.x + 160, retryButton.transform.position.y, retryButton.transform.position.z);
		}
	}
}
