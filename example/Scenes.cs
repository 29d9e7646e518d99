// The example host (doing the engine's part): the project settings, the scenes in build order and the
// prefabs that the scripts load, each with only the objects, components, tags, names and fields that
// the scripts look up. Art is a blank placeholder (sprites with named animations, empty renderers).
// Tests build their scenes from here too.
using System.Collections.Generic;
using UnityEngine;

public static class Scenes
{
	// ---- What a test may want to reach (set when a scene is built) ----

	public static UIPanelManager menuPanels;		// Menu: Landing, MainMenu, StageSelect, LevelSelect
	public static UIScript_Menu[] stageButtons;		// Menu: by stage index
	public static Level[] levelButtons;			// Menu: by level index
	public static SceneManager sceneManager;		// level: the scene's SceneManager
	public static Camera levelCamera;			// level: the main camera
	public static List<GameObject> gnomes = new List<GameObject>();	// level: the gnomes placed (null once destroyed)
	public static SpriteText loadingHint;			// LoadLevel: the hint line

	// Level layout, in world units (an orthographic size of 640 shows 1280 units of height).
	public static readonly Vector3 planeSpawn = new Vector3(-600, 0, 0);
	public const float groundTop = -600;
	public const float gnomeX = 1950;

	// Every scene name, in build order.
	public static List<string> Names()
	{
		List<string> names = new List<string> { "Menu", "LoadLevel" };
		for (int s = 1; s <= 3; s++)
			for (int l = 1; l <= 21; l++)
				names.Add("S" + s + "L" + l);
		return names;
	}

	// Project settings, the scenes and the prefabs (after Host.Reset, for a test).
	public static void Register()
	{
		Host.SetScreen(960, 640, 240);				// a 4.8 inch phone
		Physics.gravity = new Vector3(0, -981, 0);		// 9.81 m/s² at 100 world units a metre
		foreach (string name in Names())
		{
			if (name == "Menu") Host.AddScene(name, BuildMenu);
			else if (name == "LoadLevel") Host.AddScene(name, BuildLoadLevel);
			else Host.AddScene(name, BuildLevel);
		}

		Host.AddPrefab("UI Container", BuildUIContainer);
		Host.AddPrefab("SoundManager", () => Obj("SoundManager").AddComponent<SoundManager>().gameObject);
		Host.AddPrefab("GnomeSoundController", BuildGnomeSoundController);
		Host.AddPrefab("Plane Prefab", BuildPlane);
		Host.AddPrefab("Bomb Prefab", BuildBomb);
		Host.AddPrefab("explosion/BombExplosion", BuildExplosion);
		foreach (string kind in new string[] { "Concrete", "Concrete Long", "Glass", "Glass Long", "Gnome", "TNT", "Wood", "Wood Long" })
		{
			string k = kind;
			Host.AddPrefab("Interactive Objects/" + k + " Broken", () => BuildBroken(k));
		}
	}

	// ---- Helpers a test may use ----

	// The plane waiting at the spawn point or flying (SceneManager swaps in each new one).
	public static GameObject Plane() { return sceneManager != null ? sceneManager.plane : null; }

	// The gnomes still standing.
	public static List<GameObject> LiveGnomes() { return gnomes.FindAll(g => g != null); }

	// The game's UI in a level (the "UI Container" that SceneManager instantiates), once the level has started.
	public static UIPanelManager GamePanels() { return AppDelegate.instance.gamePanelManagerObject.GetComponent<UIPanelManager>(); }

	// A descendant by name, depth first.
	public static GameObject Find(GameObject root, string name)
	{
		if (root.name == name) return root;
		foreach (Transform child in root.transform)
		{
			GameObject found = Find(child.gameObject, name);
			if (found != null) return found;
		}
		return null;
	}

	// Where a world point shows on the screen through the main camera (orthographic).
	public static Vector2 ToScreen(Vector3 world)
	{
		Camera cam = Camera.main;
		float unit = 2 * cam.orthographicSize / Screen.height;
		Vector3 c = cam.transform.position;
		return new Vector2((world.x - c.x) / unit + Screen.width / 2f, (world.y - c.y) / unit + Screen.height / 2f);
	}

	// ---- Building blocks (public, so that a test can add objects to a scene the same way) ----

	public static GameObject Obj(string name, GameObject parent = null, float x = 0, float y = 0)
	{
		GameObject go = new GameObject(name);
		if (parent != null) go.transform.parent = parent.transform;
		go.transform.localPosition = new Vector3(x, y, 0);
		return go;
	}

	// A placeholder sprite with named animations (frames are art).
	public static PackedSprite Sprite(GameObject go, params string[] animations)
	{
		PackedSprite sprite = go.AddComponent<PackedSprite>();
		sprite.animations = new UVAnimation[animations.Length];
		for (int i = 0; i < animations.Length; i++) sprite.animations[i] = new UVAnimation { name = animations[i] };
		return sprite;
	}

	public static PackedSprite Sprite(GameObject go, int frames)
	{
		string[] names = new string[frames];
		for (int i = 0; i < frames; i++) names[i] = i.ToString();
		return Sprite(go, names);
	}

	public static T Add<T>(GameObject go) where T : Component { return go.AddComponent<T>(); }

	public static UIPanel Panel(string name, GameObject manager, bool active)
	{
		GameObject go = Obj(name, manager);
		UIPanel panel = go.AddComponent<UIPanel>();
		go.active = active;
		return panel;
	}

	public static BoxCollider Box(GameObject go, float w, float h, float d)
	{
		BoxCollider box = go.AddComponent<BoxCollider>();
		box.size = new Vector3(w, h, d);
		return box;
	}

	// A text under parent that SpriteText_Changer fills.
	public static SpriteText Text(GameObject parent, SpriteText_Changer.Text_Type type)
	{
		GameObject go = Obj(type.ToString(), parent);
		SpriteText text = go.AddComponent<SpriteText>();
		go.AddComponent<SpriteText_Changer>().currentText = type;
		return text;
	}

	public static NPSound Sound(GameObject go, string fileName, string group)
	{
		NPSound sound = go.AddComponent<NPSound>();
		sound.fileName = fileName;
		if (group != null) { sound.groupName = group; sound.randomlySelectThisSound = true; }
		return sound;
	}

	// ---- Scenes ----

	public static void BuildMenu()
	{
		Obj("AppInitializer").AddComponent<AppInitializer>();

		GameObject ui = Obj("UI");
		GameObject uiCamera = Obj("UI Camera", ui);
		Camera cam = Add<Camera>(uiCamera);
		cam.orthographicSize = 320;
		Add<AudioListener>(uiCamera);
		GameObject hud = Obj("In Game HUD", ui);		// no HUD in the menu
		hud.active = false;

		// The panels are built before their manager, as in the editor's hierarchy; the level buttons look
		// up their stars in Awake.
		List<GameObject> panels = new List<GameObject>();
		panels.Add(Panel("Landing", null, false).gameObject);
		GameObject main = Panel("MainMenu", null, false).gameObject;
		panels.Add(main);
		GameObject soundButtons = Obj("Sound", main);
		SoundScene soundScene = Add<SoundScene>(soundButtons);
		soundScene.soundOn = Obj("SoundOn", soundButtons);
		soundScene.soundOff = Obj("SoundOff", soundButtons);
		Add<UIButton>(soundScene.soundOn);
		Add<UIButton>(soundScene.soundOff);
		main.SetActiveRecursively(false);

		// Stage select: a scroll list whose item 0 is the achievements link, then one item per stage,
		// each named from its 0-based stage digit.
		GameObject stageSelect = Panel("StageSelect", null, false).gameObject;
		panels.Add(stageSelect);
		Text(stageSelect, SpriteText_Changer.Text_Type.Total_Stars);
		GameObject list = Obj("Stages", stageSelect);
		Add<UIScrollList>(list);
		Add<SnapTo>(list);
		UIScript_Menu achievements = Add<UIScript_Menu>(Obj("Button", Obj("Achievements", list)));
		string[] stageNames = { "Garden", "City", "Moon" };
		stageButtons = new UIScript_Menu[3];
		for (int s = 0; s < 3; s++)
		{
			GameObject button = Obj("Button", Obj(s + " " + stageNames[s], list));
			Add<UIButton>(button);
			Sprite(button, "Locked", "Unlocked");
			stageButtons[s] = Add<UIScript_Menu>(button);
			Add<StageLockControl>(button).stageNum = s;
		}
		stageSelect.SetActiveRecursively(false);

		// Level select: one button per level under a parent named from its 1-based number. Active at
		// load; SetupPanelMan hides it.
		GameObject levelSelect = Panel("LevelSelect", null, true).gameObject;
		panels.Add(levelSelect);
		levelButtons = new Level[21];
		for (int l = 1; l <= 21; l++)
		{
			GameObject button = Obj("Button", Obj(l.ToString(), levelSelect));
			Add<UIButton>(button);
			levelButtons[l - 1] = Add<Level>(button);
			Add<LevelLockControl>(button).levelNum = l;
			for (int star = 1; star <= 3; star++)
			{
				GameObject s = Obj(star + "Star", button);
				Sprite(s, "Got", "NotGot");
				Add<MeshRenderer>(s);
			}
			GameObject number = Obj("LevelNumber", button);
			Add<SpriteText>(number);
			Add<MeshRenderer>(number);
			Add<MeshRenderer>(Obj("LockImage", button));
		}

		GameObject menuManager = Obj("MenuPanelManager", ui);
		foreach (GameObject p in panels) p.transform.parent = menuManager.transform;
		menuPanels = Add<UIPanelManager>(menuManager);
		Add<SetupPanelMan>(menuManager);
		foreach (UIScript_Menu b in stageButtons) b.menuManager = menuPanels;
		achievements.menuManager = menuPanels;

		GameObject shop = BuildShop(ui);

		UIScript uiScript = Add<UIScript>(ui);
		AppDelegate app = Add<AppDelegate>(ui);
		app.playingGame = false;
		app.UI_Helper = uiScript;
		app.menuManagerObject = menuManager;
		app.shopManagerObject = shop;
		UIContainer container = Add<UIContainer>(ui);
		container.toBeUsedInGame = false;
		container.uiCamera = cam;
		container.mainMenuObject = menuManager;
		container.inGameHUDObject = hud;
		Add<MenuSceneManager>(ui).uiPanelManager = menuPanels;

		GameObject banner = Obj("Ad Banner", ui);
		Add<MeshRenderer>(banner);
		Add<AdBannerController>(banner).manager = uiScript;
	}

	// The shop, in the menu and in the game's UI: BombShop (with "Back" and the hot shop items, listed
	// before BuyPanel), BuyPanel and GliderShop (buttons "0" … "11").
	public static GameObject BuildShop(GameObject parent)
	{
		GameObject shop = Obj("ShopPanelManager", parent);
		Add<UIPanelManager>(shop);

		GameObject bombShop = Panel("BombShop", shop, true).gameObject;
		Add<UIButton>(Obj("Back", bombShop));
		GameObject items = Obj("Items", bombShop);
		foreach (HotShopItem.itemType type in System.Enum.GetValues(typeof(HotShopItem.itemType)))
		{
			GameObject item = Obj(type.ToString(), items);
			Add<UIButton>(item);
			Add<HotShopItem>(item).shopItemType = type;
			if (type == HotShopItem.itemType.Skips) continue;		// skips get no tick
			GameObject tick = Obj("Tick", item);
			Sprite(tick, "Tick");
			Add<MeshRenderer>(tick);
		}
		bombShop.SetActiveRecursively(false);

		Panel("BuyPanel", shop, false);

		GameObject gliderShop = Panel("GliderShop", shop, true).gameObject;
		GameObject gliders = Obj("Gliders", gliderShop);
		GliderShopController controller = Add<GliderShopController>(gliders);
		for (int i = 0; i < 12; i++) Add<UIButton>(Obj(i.ToString(), gliders, i * 120, 0)).width = 100;
		controller.tickImage = Obj("Tick", gliderShop);
		Add<MeshRenderer>(controller.tickImage);
		controller.gliderTopButton = Obj("Unlock Gliders", gliderShop);
		Add<UIButton>(controller.gliderTopButton);
		gliderShop.SetActiveRecursively(false);
		return shop;
	}

	public static void BuildLoadLevel()
	{
		GameObject camera = Obj("Main Camera");
		camera.tag = "MainCamera";
		Add<Camera>(camera).orthographicSize = 320;
		Add<AudioListener>(camera);

		GameObject loading = Obj("Loading");
		LoadGameScript load = Add<LoadGameScript>(loading);
		GameObject background = Obj("Background", loading);
		Sprite(background, "Background");
		GameObject bar = Obj("Loading Bar", loading, 0, -200);
		Sprite(bar, 4);
		LoadingBarAnimation barAnimation = Add<LoadingBarAnimation>(bar);
		barAnimation.maxTime = 0.1f;
		barAnimation.maxFrames = 4;
		GameObject hint = Obj("Hint", loading, 0, -100);
		loadingHint = Add<SpriteText>(hint);
		Add<EZScreenPlacement>(hint);
		Add<LoadingPanelHints>(hint);
		load.spritesOnScreen = new List<GameObject> { background, bar, hint };
	}

	// One small layout serves every level: the placed plane at its spawn point, the ground, two gnomes,
	// the four level-bound markers and the camera.
	public static void BuildLevel()
	{
		GameObject managerObject = Obj("SceneManager");
		SceneManager manager = Add<SceneManager>(managerObject);
		sceneManager = manager;

		// Before the camera, so that its bounds are in CameraAdditions when the camera scripts start.
		GameObject bounds = Obj("Level Bounds");
		SetLevelBounds setBounds = Add<SetLevelBounds>(bounds);
		Add<MeshRenderer>(Obj("topscrollbounds", bounds, 0, 1500));
		Add<MeshRenderer>(Obj("bottomscrollbounds", bounds, 0, -640));
		Add<MeshRenderer>(Obj("leftscrollbounds", bounds, -960, 0));
		Add<MeshRenderer>(Obj("rightscrollbounds", bounds, 3500, 0));

		// The camera starts where GameManager.MoveBackToStart puts it: the left bound plus half the
		// view (960 units at the closest zoom), level with the spawn point.
		GameObject cameraObject = Obj("Main Camera");
		cameraObject.tag = "MainCamera";
		cameraObject.transform.position = new Vector3(0, planeSpawn.y, -1000);
		Camera cam = Add<Camera>(cameraObject);
		cam.orthographicSize = CameraAdditions.maximumZoomIn;
		Add<AudioListener>(cameraObject);
		CameraAdditions additions = Add<CameraAdditions>(cameraObject);
		additions.initialCameraPosition = cameraObject.transform.position;
		additions.initialZoom = CameraAdditions.maximumZoomIn;
		Add<Camera2DTarget>(cameraObject);
		Add<CameraTouchMove>(cameraObject);
		Add<CameraLookAtMe>(cameraObject).enabled = false;	// GameManager turns it on at the launch
		levelCamera = cam;
		setBounds.mainCamera = cam;

		GameObject ground = Obj("Ground", null, 1200, groundTop - 200);
		ground.tag = "Terrain";
		Box(ground, 6000, 400, 1000);

		GameObject container = Obj("Interactive Objects");
		gnomes.Clear();
		gnomes.Add(BuildGnome("Gnome 1", container, gnomeX));
		gnomes.Add(BuildGnome("Gnome 2", container, gnomeX + 90));

		// The placed plane: an instance of the plane prefab.
		GameObject plane = (GameObject)Object.Instantiate(Resources.Load("Plane Prefab"), planeSpawn, Quaternion.identity);

		manager.interactiveObjectsContainer = container;
		manager.mainCamera = cam;
		manager.numberOfPlanes = 3;
		manager.plane = plane;
	}

	public static GameObject BuildGnome(string name, GameObject container, float x)
	{
		GameObject gnome = Obj(name, container, x, groundTop + 60);
		gnome.tag = "Gnome";
		Sprite(gnome, "Gnome", "Crack 1", "Crack 2");
		Add<Rigidbody>(gnome);
		Box(gnome, 80, 120, 200);
		Hitpoints hitpoints = Add<Hitpoints>(gnome);
		hitpoints.hitPoints = 100;
		hitpoints.onDestructionPrefabToLoad = "Interactive Objects/Gnome Broken";
		Attributes attributes = Add<Attributes>(gnome);
		attributes.includedInCameraFrame = true;
		attributes.dontMoveCameraUntilStopped = true;

		// The trigger around the gnome that makes it speak when a bomb comes near.
		GameObject trigger = Obj("Audio Trigger", gnome);
		trigger.tag = "GnomeAudioCollision";
		Box(trigger, 500, 400, 200).isTrigger = true;
		Add<AudioTriggerResponse>(trigger);
		Sound(trigger, "gnome incoming", "GnomeCollision");
		Sound(trigger, "gnome phew", "GnomeMissed");
		return gnome;
	}

	// ---- Prefabs ----

	public static Object BuildUIContainer()
	{
		GameObject root = Obj("UI Container");
		GameObject uiCamera = Obj("UI Camera", root);
		uiCamera.tag = "MainCamera";			// UIContainer gives the tag up in game
		Camera cam = Add<Camera>(uiCamera);
		cam.orthographicSize = 320;
		GameObject menu = Obj("Main Menu", root);	// no menu in game
		menu.active = false;
		GameObject touchLayer = Obj("Touch Layer", root);
		Add<UIButton>(touchLayer);

		GameObject panels = Obj("GamePanelManager", root);
		Add<UIPanelManager>(panels);

		GameObject hud = Panel("Game HUD", panels, true).gameObject;
		GameObject planesLeft = Obj("Planes Left", hud);
		Sprite(planesLeft, 8);
		Add<MeshRenderer>(planesLeft);
		GameObject multiplier = Obj("Planes Left x", hud);
		Sprite(multiplier, "x");
		Add<MeshRenderer>(multiplier);
		GameObject planeIcon = Obj("Plane Icon", hud);
		Sprite(planeIcon, "Plane", "Infinite");
		GameObject detonator = Obj("Detonator", hud);
		Add<UIActionBtn>(detonator);
		Add<DisableDetonator>(detonator);
		Text(hud, SpriteText_Changer.Text_Type.Level_Num);
		Text(hud, SpriteText_Changer.Text_Type.Skips_Left);
		Text(hud, SpriteText_Changer.Text_Type.Total_Stars);

		GameObject pause = Panel("Pause Panel", panels, false).gameObject;
		GameObject pausedLevel = Obj("Level", pause);
		Add<SpriteText>(pausedLevel);
		Add<PausedLevelText>(pausedLevel);
		pause.SetActiveRecursively(false);

		GameObject complete = Panel("Level Complete", panels, true).gameObject;
		LevelComplete levelComplete = Add<LevelComplete>(complete);
		for (int i = 1; i <= 3; i++)
		{
			GameObject star = Obj("Star " + i, complete);
			Add<MeshRenderer>(star);
			levelComplete.starsArray.Add(star);
		}
		levelComplete.levelSprite = Sprite(Obj("Level", complete), "Level");
		levelComplete.completeSprite = Sprite(Obj("Complete", complete), "Complete");
		levelComplete.levelNumberSprite1 = Sprite(Obj("Digit 1", complete), 10);
		levelComplete.levelNumberSprite2 = Sprite(Obj("Digit 2", complete), 10);
		Add<PackedSprite_Changer>(levelComplete.levelNumberSprite1.gameObject).animType = PackedSprite_Changer.Anim_Type.Left_Digit;
		Add<PackedSprite_Changer>(levelComplete.levelNumberSprite2.gameObject).animType = PackedSprite_Changer.Anim_Type.Right_Digit;
		GameObject buttons = Obj("Buttons", complete);
		levelComplete.menuButton = Obj("Menu", buttons);
		levelComplete.retryButton = Obj("Retry", buttons);
		levelComplete.nextButton = Obj("Next", buttons);
		Add<UIButton>(levelComplete.menuButton);
		Add<UIButton>(levelComplete.retryButton);
		Add<UIButton>(levelComplete.nextButton);
		GameObject skip = Obj("Skip", buttons);
		Add<UIButton>(skip);
		Add<SkipButtonControl>(skip).nextButton = levelComplete.nextButton;
		BuildOffer(complete, buttons);
		complete.SetActiveRecursively(false);

		GameObject gameOver = Panel("GameOver", panels, false).gameObject;
		BuildOffer(gameOver, Obj("Buttons", gameOver));
		gameOver.SetActiveRecursively(false);
		Panel("Game Complete", panels, false);

		// The tutorial pages: onEnable (Tutorial_tips) keeps them to the first level of the first stage.
		GameObject tutorial = Obj("Tutorial", root);
		Add<onEnable>(tutorial).onEnableType = onEnable.Type.Tutorial_tips;
		TutorialManager tutorialManager = Add<TutorialManager>(tutorial);
		tutorialManager.image1 = Sprite(Obj("Page 1", tutorial), "Page 1");
		tutorialManager.image2 = Sprite(Obj("Page 2", tutorial), "Page 2");
		Add<MeshRenderer>(tutorialManager.image1.gameObject);
		Add<MeshRenderer>(tutorialManager.image2.gameObject);
		tutorialManager.detonator = detonator;

		GameObject shop = BuildShop(root);

		UIScript uiScript = Add<UIScript>(root);
		uiScript.planesLeft = planesLeft.GetComponent<PackedSprite>();
		uiScript.planesLeftMultiplyer = multiplier.GetComponent<PackedSprite>();
		uiScript.planeSprite = planeIcon.GetComponent<PackedSprite>();
		AppDelegate app = Add<AppDelegate>(root);
		app.playingGame = true;
		app.UI_Helper = uiScript;
		app.tutorialPanel = tutorial;
		app.gamePanelManagerObject = panels;
		app.shopManagerObject = shop;
		app.levelCompleteObject = complete;
		app.detonatorButton = detonator;
		app.touchLayer = touchLayer.GetComponent<UIButton>();
		UIContainer container = Add<UIContainer>(root);
		container.toBeUsedInGame = true;
		container.uiCamera = cam;
		container.mainMenuObject = menu;
		container.inGameHUDObject = panels;

		GameObject banner = Obj("Ad Banner", root);
		Add<MeshRenderer>(banner);
		Add<AdBannerController>(banner).manager = uiScript;
		return root;
	}

	// An end panel's offer over its buttons: the offer shows while an offer index is set (onEnable),
	// and NotificationManager buys it and closes it once the purchase ends.
	static void BuildOffer(GameObject panel, GameObject buttons)
	{
		GameObject offer = Obj("Offer", panel);
		Add<onEnable>(offer).onEnableType = onEnable.Type.Notification_Panel;
		Text(offer, SpriteText_Changer.Text_Type.Notification_Title);
		Text(offer, SpriteText_Changer.Text_Type.Notification_Price);
		Text(offer, SpriteText_Changer.Text_Type.Description_Notification);
		NotificationManager notification = Add<NotificationManager>(panel);
		notification.panelContainer = buttons;
		notification.notificationContainer = offer;
	}

	public static Object BuildGnomeSoundController()
	{
		GameObject root = Obj("GnomeSoundController");
		GnomeSoundController controller = Add<GnomeSoundController>(root);
		Sound(root, "gnome mumble 1", "GnomeMumbling");
		Sound(root, "gnome mumble 2", "GnomeMumbling");
		GameObject phrases = Obj("Phrases", root);
		Sound(phrases, "gnome phrase 1", "GnomePhrases");
		Sound(phrases, "gnome phrase 2", "GnomePhrases");
		Sound(phrases, "gnome phrase 3", "GnomePhrases");
		controller.objectContainingPhrases = phrases;
		return root;
	}

	public static Object BuildPlane()
	{
		GameObject plane = Obj("Plane");
		plane.tag = "Plane";
		string[] gliders = new string[12];
		for (int i = 0; i < 12; i++) gliders[i] = Level.SetGliderName(i);
		Sprite(plane, gliders);
		Add<MeshRenderer>(plane);
		Rigidbody body = Add<Rigidbody>(plane);
		body.isKinematic = true;				// flown by PlaneScript until it crashes
		body.useGravity = false;
		body.constraints = RigidbodyConstraints.FreezeAll;
		// In front of the bomb's depth: the bomb is let go at the plane's position and must not hit
		// the plane that drops it (what a layer setting would do in the editor).
		Box(plane, 140, 50, 40).center = new Vector3(0, 0, -60);
		Add<PlaneScript>(plane);
		return plane;
	}

	public static Object BuildBomb()
	{
		GameObject bomb = Obj("Bomb");
		bomb.tag = "Bomb";
		Sprite(bomb, "Bomb");
		Add<Rigidbody>(bomb);
		bomb.AddComponent<SphereCollider>().radius = 20;
		Add<BombCollision>(bomb);
		return bomb;
	}

	public static Object BuildExplosion()
	{
		GameObject explosion = Obj("BombExplosion");
		Sprite(explosion, "Explode");
		Add<DelayedDeath>(explosion);
		Add<Attributes>(explosion).dontMoveCameraUntilDestroyed = true;
		return explosion;
	}

	// Debris: pieces that CrumbleFromHitPoints scatters and fades.
	public static Object BuildBroken(string kind)
	{
		GameObject root = Obj(kind + " Broken");
		CrumbleFromHitPoints crumble = Add<CrumbleFromHitPoints>(root);
		crumble.isGnome = kind == "Gnome";
		crumble.isGlass = kind.StartsWith("Glass");
		crumble.isWood = kind.StartsWith("Wood");
		crumble.isConcrete = kind.StartsWith("Concrete");
		for (int i = 1; i <= 3; i++)
		{
			GameObject piece = Obj("Piece " + i, root, (i - 2) * 30, 0);
			Add<Rigidbody>(piece);
			Sprite(piece, "Piece");
		}
		return root;
	}
}
