/*
 * Keeps a single scene-wide AppDelegate that holds the inspector references UIScript and other
 * scripts read: panel managers, level-complete object, detonator button and the in-game flag. The
 * first instance to wake claims the static slot, and later ones destroy their own GameObject. If
 * the instance is read before any scene copy has woken, the getter builds a bare one whose
 * references are all null and whose playingGame is true.
 */
using UnityEngine;

public class AppDelegate : MonoBehaviour 
{
    private static volatile AppDelegate _instance = null;
    private static object _lock = new object();

    public LevelLoadFade levelLoadFader;
    public GameObject mainMenuGameObject;
    public UIScript UI_Helper;
    public GameObject tutorialPanel;
    public GameObject gamePanelManagerObject;
    public GameObject menuManagerObject;
    public GameObject shopManagerObject;
    public GameObject levelCompleteObject;
    public UIButton touchLayer;
    public GameObject detonatorButton;
    public bool playingGame = true;

    private AppDelegate() { }

    public static AppDelegate instance
    {
        get
        {
            // Only the null test outside the lock decides whether to build, so the lock does not
            // stop a second build after another thread has finished one.
            if (_instance == null)
            {
                lock (_lock)
                {
                    GameObject obj = new GameObject();
                    // The component is added by its type name, then fetched back with GetComponent
                    // to fill the static slot.
                    obj.AddComponent("AppDelegate");

                    _instance = obj.GetComponent<AppDelegate>();
                    obj.name = _instance.GetType().ToString();
                }
            }

            return _instance;
        }
    }

    private void Awake()
    {
        // A second copy, for example one arriving with a newly loaded scene, removes its whole
        // GameObject and skips SetupScene.
        if (_instance != null && _instance != this)
        {
            Destroy(gameObject);
            return;
        }

        if (_instance == null)
        {
            _instance = GetComponent<AppDelegate>();
        }

        SetupScene();
    }

    private void SetupScene()
    {
        // Hides the fader object when one is assigned, so the scene starts without it showing.
        if (levelLoadFader != null)
        {
            levelLoadFader.gameObject.active = false;
        }
    }
}
