using UnityEngine;

using DallaVo;

/// <summary>
/// Scene manager is the core class that loads the current stage and the level configuration
/// </summary>
public class SceneManager : MonoBehaviour {
	public GameObject	interactiveObjectsContainer;
	
	public Camera		mainCamera;
	
	// this is used to control the glider's animation - only used when saving data
	public AnimationCapture	animationCapture;
	
	public int numberOfPlanes = 3;
	
	public	GameObject plane;
	
	public	Vector3 planeSpawnPosition;
	
	// spawn the next plane after 
	private	bool	spawnNextPlane = false;
	private float planeAplhaValue;

	// purchased item
	public bool unlimtedPlanes = false;
	
	public int targetPlanesLeftFor3Stars = 0;

	public int currentStageIndex = 0;

	/// <summary>
	/// Runs before Start, so this uses the inspector value of numberOfPlanes, not the -1 that
	/// ReloadIAP may set later. With the default 3 the target is 1 plane left.
	/// </summary>
	void Awake() 
	{
		// if your flight has 3 stars - half of planes used = 3 stars - only calc even
		targetPlanesLeftFor3Stars = numberOfPlanes - 2;
	}

	void Start () 
	{
		currentStageIndex = StageManager.Instance.CurrentStage;

		InitializeUI();
			
		// ReloadIAP returns true only when it has already drawn the infinite-planes sprite, so the
		// count sprite is drawn here only in the other case.
		if(ReloadIAP() == false) 
		{
			SetNumberOfPlanesSprite(numberOfPlanes);
		}
		
		// The spawn point is taken from the plane placed in the scene, and every later plane is
		// created at this position.
		planeSpawnPosition = plane.transform.position;
		SetGliderAnimation();
		
		GameManager gameManager = GameManager.Instance;
		// TouchManager reaches the camera through GameManager.Instance.sceneManager, so this has
		// to be set before any input is handled.
		gameManager.sceneManager = this;
		
		// if main camera has been set in the prefab - just use that
		if(!mainCamera)
			mainCamera = Camera.mainCamera;
		
		CameraAdditions cameraTransforms = mainCamera.gameObject.GetComponent<CameraAdditions>();
		// Resets zoom and position from CameraAdditions on every level load. The camera must carry
		// that component, or this line throws.
		mainCamera.orthographicSize = cameraTransforms.initialZoom;
		mainCamera.transform.position = cameraTransforms.initialCameraPosition;

		// preload objects that get instantiated
		LoadPrefabsInMemeory();
	}

	// instantiate a bunch of prefabs - so they they don't cause stuttering later on
	void LoadPrefabsInMemeory()
	{
		GameObject temp;
		// Far outside any level, so the warm-up copies are never seen during the one frame before
		// Destroy takes effect.
		Vector3 offScreenPosition = new Vector3(-5000f, 5000, 5000f);
		
		// bomb 
		temp = (GameObject)Instantiate(Resources.Load("Bomb Prefab"), offScreenPosition, Quaternion.identity);
		GameObject bomb = temp;
		// bomb explosion
		temp = (GameObject)Instantiate(Resources.Load("explosion/BombExplosion"), offScreenPosition, Quaternion.identity);
		GameObject bombExplosion = temp;
		// Concrete
		temp = (GameObject)Instantiate(Resources.Load("Interactive Objects/Concrete Broken"), offScreenPosition, Quaternion.identity);
		GameObject concrete = temp;
		// Long Concrete
		temp = (GameObject)Instantiate(Resources.Load("Interactive Objects/Concrete Long Broken"), offScreenPosition, Quaternion.identity);
		GameObject concreteLong = temp;
		// Glass
		temp = (GameObject)Instantiate(Resources.Load("Interactive Objects/Glass Broken"), offScreenPosition, Quaternion.identity);
		GameObject glass = temp;
		// Long Glass
		temp = (GameObject)Instantiate(Resources.Load("Interactive Objects/Glass Long Broken"), offScreenPosition, Quaternion.identity);
		GameObject glassLong = temp;
		// Gnome
		temp = (GameObject)Instantiate(Resources.Load("Interactive Objects/Gnome Broken"), offScreenPosition, Quaternion.identity);
		GameObject gnome = temp;
		// TNT
		temp = (GameObject)Instantiate(Resources.Load("Interactive Objects/TNT Broken"), offScreenPosition, Quaternion.identity);
		GameObject tnt = temp;
		// Wood
		temp = (GameObject)Instantiate(Resources.Load("Interactive Objects/Wood Broken"), offScreenPosition, Quaternion.identity);
		GameObject woodHoriz = temp;
		// Long Wood
		temp = (GameObject)Instantiate(Resources.Load("Interactive Objects/Wood Long Broken"), offScreenPosition, Quaternion.identity);
		GameObject woodVert = temp;
		// Plane
		temp = (GameObject)Instantiate(Resources.Load("Plane Prefab"), offScreenPosition, Quaternion.identity);
		GameObject plane = temp;
		
		// immediatly destroy all of these objects
		Destroy(bomb);
		Destroy(bombExplosion);
		Destroy(concrete);
		Destroy(concreteLong);
		Destroy(glass);
		Destroy(glassLong);
		Destroy(gnome);
		Destroy(tnt);
		Destroy(woodHoriz);
		Destroy(woodVert);
		Destroy(plane);
	}

	void InitializeUI()
	{
		Instantiate(Resources.Load("UI Container"), Vector3.zero, Quaternion.identity);
	}

	void InitializeSounds()
	{
	}
	
	// if purchase has just been made we want to refresh this here
	public bool ReloadIAP() 
	{
		// Once the purchase is recorded, later calls return false and leave the sprite as it is.
		if(unlimtedPlanes)
		{
			return false;
		}
		
		// call core API to see if IAP enabled
		PurchasedItem purchased = ShopController.Instance.purchasedItem("com.dallavo.paperglidervsgnomes.unlimitedplanes");
		if(purchased != null) 
		{
			unlimtedPlanes = purchased.purchased;
			
			if(unlimtedPlanes) 
			{
				// -1 stands for unlimited. DeductPlane only counts down above zero, and
				// SetNumberOfPlanesSprite maps negative values to the infinite sprite.
				numberOfPlanes = -1;
				unlimtedPlanes = true;
				SetNumberOfPlanesSprite(numberOfPlanes);
				return true;
			}
		}
		return false;
	}
	
	public void DeductPlane() 
	{
		// if zero or under still process but don't count
		if(numberOfPlanes > 0 && unlimtedPlanes == false) 
		{
			numberOfPlanes--;
			if(unlimtedPlanes == false) 
			{
				SetNumberOfPlanesSprite(numberOfPlanes);
			}
		}
	}

	// Change the number of planes left sprite
	void SetNumberOfPlanesSprite(int _number) 
	{
		// Negative input is shown as frame 7 together with the infinite indicator. Values above 6
		// are capped at 6, so 9 planes displays as 6.
		if(_number < 0)
		{
			_number = 7;
			AppDelegate.instance.UI_Helper.SetInfinitePlanes();
		}
		// cap this - other planes just say more
		else if(_number > 6)
		{
			_number = 6;
		}
		
		AppDelegate.instance.UI_Helper.SetPlanesLeft(_number);
	}
	
	public void FadeInNextPlane() 
	{
		// Nothing spawns once the count reaches zero, unless planes are unlimited.
		if(numberOfPlanes > 0 || unlimtedPlanes)
		{
			
			SpawnNextPlane();
		}
	}
	
	// spawn the next plane fading in
	private void SpawnNextPlane() 
	{
		GameObject temp = (GameObject)Instantiate(Resources.Load("Plane Prefab"), planeSpawnPosition, Quaternion.identity);
		
		// From here on, plane refers to the new instance. SetGliderAnimation and
		// SetPlaneAlphaValue act on it.
		plane = temp;

		planeAplhaValue = 0;
		SetPlaneAlphaValue(0);
		spawnNextPlane = true;
		SetGliderAnimation();
	}
	
	private void SetGliderAnimation() 
	{
		// works out the current glider based on PlayerPRefs
		int gliderType = 0;
		
		// Glider index 0 is the default when nothing has been selected. ShopManager writes this
		// key.
		if(PlayerPrefs.HasKey(Constants.SelectedGliderKey) )
		{
			gliderType = PlayerPrefs.GetInt(Constants.SelectedGliderKey);
		}
		
		// set the current animation based on selected glider
		PackedSprite sprite = plane.GetComponent<PackedSprite>();
		if(sprite!=null) 
		{
			sprite.PlayAnim(gliderType);
		}
		
	}
	
	private void SetPlaneAlphaValue(float alpha) 
	{
		// Unlike SetGliderAnimation, there is no null check here. The plane prefab must have a
		// PackedSprite.
		PackedSprite planeSprite = plane.GetComponent<PackedSprite>();
		Color color = planeSprite.color;
		color.a = alpha;
		planeSprite.SetColor(color);
	}
	
	void Update() 
	{
		// obvilosuly update if you have to
		if(spawnNextPlane)
		{
			// At 0.75 per second the fade-in takes about 1.33 seconds. Alpha is clamped to 1, and
			// the fade stops there.
			planeAplhaValue += Time.deltaTime * 0.75f;
			if(planeAplhaValue >= 1.0f) 
			{
				planeAplhaValue = 1.0f;
				spawnNextPlane = false;
			}
			
			SetPlaneAlphaValue(planeAplhaValue);
		}
	}
}
