/*
 * On Awake, a "Stage" screen snaps its child scroll list to item 1 with no animation. "Level" and
 * any other name do nothing.
 */
using UnityEngine;
using DallaVo;

public class ScreenAwake : MonoBehaviour
{
    public string screenName;
    
    void Awake()
    { SetScreenPrefs(); }
	
	
	
	private void SetScreenPrefs()
    {
        switch( screenName )
        {
            case "Level":break;
            case "Stage":
                GetComponentInChildren<UIScrollList>().ScrollToItem(1, 0f);
                break;
        }
    }
}
