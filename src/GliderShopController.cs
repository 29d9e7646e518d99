using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Lists the glider buttons under this object and keeps the tick image on the chosen one. Choosing
/// only works after the glider shop purchase.
/// </summary>
public class GliderShopController : MonoBehaviour
{
	List<UIButton> gliderList;
	
	public GameObject tickImage;
	
	float gliderWidth = 0;
	
	public GameObject gliderTopButton;
	bool gliderTopSet = false;
	
	void Start()
	{
		// grab a list of all the gliders
		gliderList = new List<UIButton>();
		
		int gliderSelected = ShopManager.Instance.GetSelectedGliderIndex();
		// Children are matched by name, so each glider object must be named by its index, e.g. "3"
		// for index 3.
		string selectedGliderName = gliderSelected.ToString();
		
		int gliderCount = transform.childCount;
		for( int i = 0; i < gliderCount; i++ )
		{
			Transform trans = transform.GetChild(i);
			gliderList.Add( trans.gameObject.GetComponent<UIButton>() );
			
			// set current tick image position on the selected glider
			if( trans.gameObject.name == selectedGliderName )
				tickImage.transform.position = trans.position;
		}
		
		// Needs at least one child, because gliderList[0] throws on an empty list. Half of the
		// first button's width is the tick's shift for every glider, so buttons are assumed equal
		// width.
		gliderWidth = gliderList[0].width/2;
		
		tickImage.transform.Translate( Vector3.right*gliderWidth, Space.World );
	}
	
	void OnEnable()
	{
		// if glidershop item was purchased at any point set bool to true
		if( DallaVo.SingletonBase<DallaVo.ShopController>.Instance.purchasedItem("com.dallavo.paperglidervsgnomes.glidershop").purchased )
		{
			gliderTopSet = true;
		}
	}
	
	void Update()
	{
		// only enable this if we've unlocked with the IAP
		if( gliderTopSet )
		{
			// loop through all the gliders to see if one was pressed
			for( int i = 0; i < gliderList.Count; i++ )
			{
				if( gliderList[i].controlState == UIButton.CONTROL_STATE.ACTIVE )
				{
					if( ShopManager.Instance.SelectGlider(gliderList[i].gameObject.name) )
						SetNewGlider( gliderList[i].gameObject );
				}
			}
		}
		
		// Runs once, when the purchase is first seen after OnEnable; only then is the buy button
		// hidden.
		if( DallaVo.SingletonBase<DallaVo.ShopController>.Instance.purchasedItem("com.dallavo.paperglidervsgnomes.glidershop").purchased && !gliderTopSet )
		{
			gliderTopSet = true;
			
			// make the buy gliders button inactive
			gliderTopButton.SetActiveRecursively(false);
		}
		
	}
	
	void SetNewGlider( GameObject selectedGlider )
	{
		tickImage.transform.position = selectedGlider.transform.position;
		tickImage.transform.Translate( Vector3.right*gliderWidth, Space.World );
	}
	
	public void UnlockGliderShop()
	{
		ShopManager.Instance.SelectGlider(null);
	}
}
