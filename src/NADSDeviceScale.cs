using UnityEngine;

public class NADSDeviceScale : MonoBehaviour {
	// Use this for initialization
	void Start () 
    {
		if(ZaldeTec.IsTablet())
        {
            // Tablets show this object at half size.
            transform.localScale /= 2;
		}
	}
}
