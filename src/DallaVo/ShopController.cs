/*
 * Keeps per-item shop state in PlayerPrefs and hands out one cached PurchasedItem per key.
 * ShopController.purchasedItem looks the key up in its Hashtable and, on a miss, builds a
 * PurchasedItem, which loads its saved values. The purchased, selected and id setters write to
 * PlayerPrefs at once, while setting quantity only marks the item dirty until SaveQuantity writes
 * it.
 */
using System;
using System.Collections;
using UnityEngine;

namespace DallaVo
{
	public class PurchasedItem
	{
		string purchasedItemkey;

		public PurchasedItem(String key)
		{
			// Every stored value uses this prefix plus a suffix, so key "glider" gives
			// ShopControllerItem_glider_Quantity. Missing PlayerPrefs entries read as 0, so an
			// unseen item starts with quantity 0, not purchased, not selected and with id 0.
			this.purchasedItemkey = string.Format("ShopControllerItem_{0}", key);
				
			this._quantity = PlayerPrefs.GetFloat(string.Format("{0}_Quantity", purchasedItemkey));
			
			this._purchased = PlayerPrefs.GetInt(string.Format("{0}_Purchased", purchasedItemkey)) > 0 ? true : false;
		
			this._selected = PlayerPrefs.GetInt(string.Format("{0}_Selected", purchasedItemkey)) > 0 ? true : false;
			
			this._id = PlayerPrefs.GetInt(string.Format("{0}_Id", purchasedItemkey));
		}
		
		bool _dirty;
		public bool dirty {
			get { return _dirty; }
			set {}
		}
		
		float _quantity;
		public float quantity {
			get { return _quantity; }
			set { 
				
				_quantity = value; 
				_dirty = true; 
			}
		}
		
		bool _purchased;
		public bool purchased {
			get { return _purchased; }
			set { 
				
				_purchased = value; 
				int boolToInt = _purchased == true ? 1 : 0;
				PlayerPrefs.SetInt( string.Format("{0}_Purchased", purchasedItemkey), boolToInt);
			}
		}
		
		bool _selected;
		public bool selected {
			get { return _selected; }
			set { 
				
				_selected = value; 
				int boolToInt = _selected == true ? 1 : 0;
				PlayerPrefs.SetInt( string.Format("{0}_Selected", purchasedItemkey), boolToInt);
			}
		}

		int _id;
		public int id {
			get { return _id; }
			set { 
				
				_id = value; 
				PlayerPrefs.SetInt( string.Format("{0}_Id", purchasedItemkey), _id);
			}
		}		
		
		public void SaveQuantity()
		{
			PlayerPrefs.SetFloat(string.Format("{0}_Quantity", purchasedItemkey), _quantity);	
			this._dirty = false;
		}
		
	}
	
    public sealed class ShopController : SingletonBase<ShopController>
    {
		bool populated = false;
		
        /// <summary>
        /// Field initializers run before this body, so loadItemsOnStartUp is always true here and
        /// the table is created at construction.
        /// </summary>
        ShopController()
		{
			if(loadItemsOnStartUp)
			{
				populate();
			}
		}
		
        public bool loadItemsOnStartUp = true;
		public int numberOfItems = 10;
		Hashtable items;
		
		/// <summary>
		/// The populated flag turns repeat calls into no-ops, so the table is never replaced and
		/// cached items survive.
		/// </summary>
		void populate()
		{
			if(populated)
			{
				return;
			}
			
			populated = true;
			items = new Hashtable(numberOfItems);
		}
		
		public PurchasedItem purchasedItem(String value)
		{
			if(!loadItemsOnStartUp)
			{
				populate();
			}
			
			PurchasedItem newPurchasedItem = null;
			
			// Repeated keys return the same instance, so a change made by one caller is seen by
			// all the others.
			if(!items.ContainsKey(value))
			{
				newPurchasedItem = new PurchasedItem(value);
				items.Add(value, newPurchasedItem);
			}
			else
			{
				newPurchasedItem = (PurchasedItem)items[value];
			}
			
			return newPurchasedItem;
		}
    }
}
