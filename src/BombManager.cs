/*
 * Tracks live bombs in a list: newBomb adds one, lights the detonator UI and asks GameManager to
 * look at it, and DestroyBomb removes it and dims the UI to 0.2 once none remain. Each unpaused
 * frame, Update destroys listed bombs whose BombCollision reports hasExploded. Detonate fires only
 * the oldest bomb, while a touch explodes every bomb, but only if the detonator purchase was found
 * by ReloadIAP. The instance is created lazily on a new GameObject.
 */
using UnityEngine;
using System.Collections;

using DallaVo;

public class BombManager : NPTouchComponent
{
	private ArrayList bombArray;
	private float delayTimer;
	
	private bool detonatorEnabled;
	
	#region singleton
	private static BombManager mInstance = null;
	private static object _lock = new System.Object();
	#endregion
	

	// Use this for initialization
	void Awake ()
	{
		bombArray = new ArrayList();
		ReloadIAP();
	}
	
	public void ReloadIAP()
	{
		PurchasedItem p = ShopController.Instance.purchasedItem("com.dallavo.paperglidervsgnomes.detonator");
		// Cached at Awake, so a later purchase takes effect only after ReloadIAP is called again.
		detonatorEnabled = p.purchased;
		
	}
	
	// Update is called once per frame
	void Update () {
		
		if (GameManager.Instance.Paused)
			return;
			
		// periodically cull the array 
		for(int z=0;z<bombArray.Count;)
		{
			GameObject b = (GameObject)bombArray[z];
			if (b!=null)
			{
				BombCollision bc = b.GetComponent<BombCollision>();
				
				if (bc.hasExploded)
				{
					// backup safety..probably never needed
					GameManager.Instance.DestroyObject(b,true);
				}
				else
					z++;
			}
			else
				z++;
		}
		
	}
	

	public void DestroyBomb(GameObject bomb)
	{
		bombArray.Remove(bomb);
		
		// update ui: dimmed once no bomb is left to detonate
		if (bombArray.Count == 0)
			AppDelegate.instance.UI_Helper.SetDetonatorAlpha(0.2f);
	}
	
	public bool activeBombExists
	{
		get
		{
			if (bombArray.Count>0)
				return true;
			else
				return false;
			
		}
	
		set
		{
			
		}
	}

	public void Detonate()
	{
		// Only the earliest-added bomb, at index 0, is detonated per call.
		if (bombArray.Count>0)
		{
			GameObject bomb = (GameObject)bombArray[0];	
			BombCollision bc = bomb.GetComponent<BombCollision>();
			
			if (bc!=null)
			{
				bc.Detonate();	
				
				ScoreManager.instance.UnlockAchievement(AchievementData.AchievementDetonator);
			}
		}
	}
	
	public void newBomb(GameObject bomb)
	{
		bombArray.Add(bomb);
		
		delayTimer = 4f;
		GameManager.Instance.AddObjectToLookAt(bomb);
		
		// update ui
		AppDelegate.instance.UI_Helper.SetDetonatorAlpha(1f);
	
	}
	
	
	public override bool touchDown (NPTouch touch)
	{
		// Explodes every tracked bomb at once and returns true; without the purchase or without
		// any bomb it returns false.
		if (detonatorEnabled && (bombArray.Count>0))
		{
			foreach(GameObject bomb in bombArray)
			{
				BombCollision bc = bomb.GetComponent<BombCollision>();
				if (bc)
				{
					bc.Explode();
				}
			}
		
			return true;
		}
		else
			return false;
	}



	public static BombManager Instance
	{
		
		get 
		{
			if (mInstance == null) 
			{
				lock(_lock) 
				{
					mInstance = new GameObject("BombManager_ClassContainer").AddComponent<BombManager>();
					
				}
			}
			return mInstance;
		}
	}
}
