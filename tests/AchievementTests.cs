// Stats and achievements: Constants.IncStat through ScoreManager to the OpenFeint stand-in.
using UnityEngine;
using Xunit;

public class AchievementTests : GameTest
{
	[Fact]
	public void BombsDroppedAddUpAndUnlockTheAchievementAtAHundred()
	{
		// Ninety-nine drops leave the count one short of a hundred, so nothing may be unlocked
		// yet.
		for (int i = 0; i < 99; i++) Constants.IncStat(Constants.STATSBombsDropped);
		Assert.Empty(OpenFeintFacade.unlockedAchievements);
		Constants.IncStat(Constants.STATSBombsDropped);
		// The count is kept in PlayerPrefs as a float. The hundredth call brings it to exactly 100
		// and adds the single id asserted next.
		Assert.Equal(100f, PlayerPrefs.GetFloat(Constants.STATSBombsDropped));
		Assert.Equal(new[] { 1445082 }, OpenFeintFacade.unlockedAchievements);
	}

	[Fact]
	public void EachStatUnlocksOnlyItsHighestTierReached()
	{
		// Of these five raises only two ids come out. So 24 buttons and a distance of 49.5 each
		// fall short of a tier, and 1000 planes thrown adds nothing. The one more button and the
		// extra 0.5 below then reach those two tiers.
		Constants.IncStat(Constants.STATSGnomesKilled, 501);
		Constants.IncStat(Constants.STATSBombsDropped, 200);
		Constants.IncStat(Constants.STATSButtonsPushed, 24);
		Constants.IncStat(Constants.STATSPlaneDistance, 49.5f);
		Constants.IncStat(Constants.STATSPlanesThrown, 1000);
		Assert.Equal(new[] { 1445342, 1445092 }, OpenFeintFacade.unlockedAchievements);
		Constants.IncStat(Constants.STATSButtonsPushed);
		Constants.IncStat(Constants.STATSPlaneDistance, 0.5f);
		Assert.Equal(new[] { 1445342, 1445092, 1445352, 1445382 }, OpenFeintFacade.unlockedAchievements);
	}

	[Fact]
	public void AStageStarredThroughoutUnlocksItsBomberAndAllThreeStarsItsPerfection()
	{
		StageManager stages = StageManager.Instance;
		// Levels 0 to 19 get three stars and level 20 only one, so every level is starred but not
		// all of them with three.
		for (int level = 0; level < 21; level++)
		{
			stages.CurrentLevel = level;
			stages.SetLevelStarRating(level == 20 ? 1 : 3);
		}
		GameObject ui = (GameObject)Object.Instantiate(Resources.Load("UI Container"), Vector3.zero, Quaternion.identity);
		// Scoring the level-complete UI unlocks only the bomber id. The perfection id waits until
		// the current level, still 20, is rerated to three.
		ui.GetComponentInChildren<LevelComplete>().SetScore();
		Assert.Equal(new[] { 1444692 }, OpenFeintFacade.unlockedAchievements);
		stages.SetLevelStarRating(3);
		Assert.Equal(new[] { 1444692, 1445012 }, OpenFeintFacade.unlockedAchievements);
		Assert.Empty(Host.errors);
	}

	// The last level of the last stage won: "Game Complete", and that stage's bomber achievement too.
	[Fact]
	public void WinningTheGamesLastLevelChecksTheLastStagesBomber()
	{
		StageManager stages = StageManager.Instance;
		stages.CurrentStage = 2;
		for (int level = 0; level < 20; level++)
		{
			stages.CurrentLevel = level;
			stages.SetLevelStarRating(1);
		}
		StartLevel(2, 20);
		DestroyGnomes();
		Assert.True(Player.WaitUntil(() => Scenes.GamePanels().CurrentPanel.name == "Game Complete", 5));
		Assert.Contains(1444992, OpenFeintFacade.unlockedAchievements);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void OpeningAchievementsAsksToLogInWhenNobodyIs()
	{
		Host.Start();
		UIScript_Menu menu = Scenes.Find(Scenes.Find(Scenes.menuPanels.gameObject, "Achievements"), "Button").GetComponent<UIScript_Menu>();
		Host.Press(menu, "OpenAchievements");
		// With nobody logged in, the press raises a login alert, and achievementsLaunched stays at
		// zero.
		Assert.Equal("Log in to OpenFeint", EtceteraAndroid.openAlert.title);
		Assert.Equal(0, OpenFeintFacade.achievementsLaunched);
	}
}
