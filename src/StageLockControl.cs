using UnityEngine;
using DallaVo;

public class StageLockControl : MonoBehaviour
{
	public PackedSprite fullStarsSprite;
	
	private PackedSprite stageLock;
	public int stageNum;
	
	void OnEnable()
	{ stageLock = this.GetComponent<PackedSprite>(); }
	
	void Update()
	{
		// show the lock on the stage if we've locked it or if not purchased the all levels reward
		if( !StageManager.Instance.IsStageUnlocked(stageNum) && !ShopController.Instance.purchasedItem("com.dallavo.paperglidervsgnomes.unlocklevels").purchased )
			stageLock.PlayAnim(0);
		else
			stageLock.PlayAnim(1);
	}
}
