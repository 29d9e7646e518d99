/*
 * Awake caches this object's UIPanelManager and reads from StageManager which panel to open. Start
 * then dismisses every panel instantly and brings in the named panel matching that choice. If no
 * UIPanelManager is found, Start does nothing.
 */
using UnityEngine;
using DallaVo;

public class SetupPanelMan : MonoBehaviour
{
    public enum initPanel{ Landing_Panel, Main_Menu, Stage_Select, Level_Select };
    
    initPanel panelToUse;
    UIPanelManager panelManager;
    
    void Start()
    {
        if( !panelManager )
            return;
        
        panelManager.DismissImmediate();
        
        // Each value maps to the panel name passed to BringInImmediate. A new value needs its own
        // case, or no panel appears after the dismissal.
        switch( panelToUse )
        {
            case initPanel.Landing_Panel:
            panelManager.BringInImmediate( "Landing" );
            break;
            
            case initPanel.Level_Select:
            panelManager.BringInImmediate( "LevelSelect" );
            break;
            
            case initPanel.Main_Menu:
            panelManager.BringInImmediate( "MainMenu" );
            break;
            
            case initPanel.Stage_Select:
            panelManager.BringInImmediate( "StageSelect" );
            break;
        }
    }
    
    void Awake()
    {
        panelManager = GetComponent<UIPanelManager>();
        panelToUse = StageManager.Instance.PanelToUse;
    }
}
