using UnityEngine;

public class SnapTo : MonoBehaviour {
	
	// so we don't bounce back to last snapped position each time we switch panels
    static int index = 0;
	
	void Awake()
	{ index = PlayerPrefs.GetInt("SnappedIndex"); }
	
	void OnEnable()
	{
		// Index 0, which is also GetInt's result when nothing is saved, is treated as item 1.
		if( index == 0 )
            GetComponent<UIScrollList>().ScrollToItem(1, 0f);
		else
			GetComponent<UIScrollList>().ScrollToItem(index, 0f);
	}
	
	public static void SetIndex(int _index)
	{
        index = _index;
		PlayerPrefs.SetInt("SnappedIndex", _index);
	}
}
