/*
 * Reads the stage, purchase, score and sound manager accessors and starts the analytics session on
 * the first Start in the process. The static flag outlives scene loads, so later copies of this
 * component do nothing.
 */
using UnityEngine;

public class AppInitializer : MonoBehaviour 
{
    private static bool appInitialized = false;
	// Use this for initialization
	void Start () 
    {
        if (!appInitialized)
        {
            // The locals are never read again; only the accessor calls matter.
            StageManager stageManagerInit = StageManager.Instance;
            PurchaseManager purchaseManagerInit = PurchaseManager.Instance;
            ScoreManager scoreManagerInit = ScoreManager.instance;
            SoundManager soundManagerInit = SoundManager.instance;

            FlurryAndroid.onStartSession("YOUR_FLURRY_API_KEY");
            appInitialized = true;
        }
	}
}
