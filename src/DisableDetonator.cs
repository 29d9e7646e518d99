/*
 * Hides this object each time it is enabled unless the shop reports the detonator product as
 * purchased.
 */
using UnityEngine;
using DallaVo;

public class DisableDetonator : MonoBehaviour {
	
	
	void OnEnable() {
		if(SingletonBase<ShopController>.Instance.purchasedItem("com.dallavo.paperglidervsgnomes.detonator").purchased == false) {
			gameObject.active = false;
		} else {
			gameObject.active = true;
		}
	}
}
