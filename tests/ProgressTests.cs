// Stage progress, the currency rule and the shop's saved items, through the game's own classes.
using DallaVo;
using UnityEngine;
using Xunit;

public class ProgressTests : GameTest
{
	[Fact]
	public void CompletingALevelUnlocksTheNextAndTheLastUnlocksTheNextStage()
	{
		StageManager stages = StageManager.Instance;
		stages.CurrentStage = 0;
		stages.CurrentLevel = 4;
		// CompleteLevel returns true when the next level is in the same stage, and it unlocks only
		// that level, so level 6 stays locked.
		Assert.True(stages.CompleteLevel());
		Assert.True(stages.IsLevelUnlocked(0, 5));
		Assert.False(stages.IsLevelUnlocked(0, 6));

		stages.CurrentLevel = 20;
		Assert.False(stages.IsStageUnlocked(1));
		// At level 20, the stage's last, CompleteLevel returns false and unlocks stage 1 instead.
		Assert.False(stages.CompleteLevel());
		Assert.True(stages.IsStageUnlocked(1));

		// The last stage's last level unlocks nothing further.
		stages.CurrentStage = 2;
		Assert.False(stages.CompleteLevel());
		Assert.False(stages.IsStageUnlocked(3));
	}

	[Fact]
	public void TheBestRatingIsKeptWhileTheSessionRatingIsOverwritten()
	{
		StageManager stages = StageManager.Instance;
		stages.CurrentStage = 0;
		stages.CurrentLevel = 2;
		// The best rating keeps the higher 3, while the session rating takes the later 1.
		stages.SetLevelStarRating(3);
		stages.SetLevelStarRating(1);
		Assert.Equal(3, stages.GetLevelStarRating(0, 2, true));
		Assert.Equal(1, stages.GetLevelStarRating(0, 2, false));
	}

	[Fact]
	public void TotalStarsStopAtTheFirstLockedStage()
	{
		// Ratings are saved before the manager is fetched, so the total is built from them: stage
		// 0 gives 3 + 2 = 5, while counting stage 2 would give 8.
		PlayerPrefs.SetInt("Stage0_Level0_StarRating", 3);
		PlayerPrefs.SetInt("Stage0_Level7_StarRating", 2);
		PlayerPrefs.SetInt("Stage2_Level0_StarRating", 3);
		StageManager stages = Fresh<StageManager>();
		stages.UnlockStage(2);
		// Stage 1 is locked, so stage 2's stars are not counted.
		Assert.Equal(5, stages.WorkOutTotal());
	}

	[Fact]
	public void CurrencyIsSpentDownToZeroButNeverBelow()
	{
		CurrencyManager.AddCurrency(10);
		Assert.False(CurrencyManager.CanSpendCurrency(11));
		// An unaffordable removal leaves 10 rather than clamping to zero; 10 - 9 then leaves 1,
		// which can still be spent.
		CurrencyManager.RemoveCurrency(11);
		Assert.Equal(10, CurrencyManager.GetCurrency());
		CurrencyManager.RemoveCurrency(9);
		Assert.Equal(1, CurrencyManager.GetCurrency());
		Assert.True(CurrencyManager.CanSpendCurrency(1));
		CurrencyManager.RemoveCurrency(1);
		Assert.Equal(0, CurrencyManager.GetCurrency());
		// The balance is also persisted under this PlayerPrefs key.
		Assert.Equal(0, PlayerPrefs.GetInt("CurrencyManager_Currency"));
	}

	[Fact]
	public void PurchasedItemsKeepTheirStateThroughPlayerPrefs()
	{
		PurchasedItem item = ShopController.Instance.purchasedItem("bombs");
		item.purchased = true;
		item.selected = true;
		item.quantity = 4;
		// Only SaveQuantity is called, yet all three fields come back in the fresh controller's
		// item.
		item.SaveQuantity();

		PurchasedItem again = Fresh<ShopController>().purchasedItem("bombs");
		Assert.True(again.purchased);
		Assert.True(again.selected);
		Assert.Equal(4f, again.quantity);
	}
}
