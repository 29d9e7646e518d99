// The example host (doing the engine's part): runs the frame loop from "Menu" with a scripted player
// (Play, stage 1, level 1, a flick and a bomb until the level is won, Next level, back to the main
// menu) and prints what the game computed on the way.
using System.Collections.Generic;
using UnityEngine;

public static class Program
{
	public static void Main()
	{
		Random.seed = 1;
		Scenes.Register();
		Host.Start();
		Watcher.Check();

		Player.WaitForPanel(Scenes.menuPanels, "Landing", 2);
		Player.Press(AppDelegate.instance.UI_Helper, "Play");		// Landing: Play
		Player.BringIn(Scenes.menuPanels, "StageSelect");		// MainMenu: Play
		Player.Press(Scenes.stageButtons[0], "PlayStage");		// stage 1
		Player.Press(Scenes.levelButtons[0], "Play");			// level 1
		Player.WaitForScene("S1L1", 10);

		Player.PlayLevel();

		Player.Press(AppDelegate.instance.UI_Helper, "NextLevel");
		Player.WaitForScene("S1L2", 10);
		Player.Wait(1);
		Player.Press(AppDelegate.instance.UI_Helper, "Pause");
		Player.Press(AppDelegate.instance.UI_Helper, "MainMenu");
		Player.WaitForScene("Menu", 10);
		Player.WaitForPanel(Scenes.menuPanels, "MainMenu", 2);

		// Back on the main menu, the Android back key asks to quit; the player stays.
		Player.Escape();
		if (EtceteraAndroid.openAlert != null) Player.Answer("Cancel");
		Player.Wait(0.5f);

		Debug.Log("");
		Debug.Log(string.Format("Done after {0:F1} s of game time; {1} script error(s); progress saved in {2}", Time.realtimeSinceStartup, Host.errors.Count, PlayerPrefs.path));
	}
}

// The player's steps, each advancing the frame loop as far as it takes.
public static class Player
{
	public const float dt = 1f / 60;

	public static void Frame()
	{
		Host.Frame(dt);
		Watcher.Check();
	}

	public static void Wait(float seconds)
	{
		for (float t = 0; t < seconds; t += dt) Frame();
	}

	public static bool WaitUntil(System.Func<bool> done, float maxSeconds)
	{
		for (float t = 0; t < maxSeconds; t += dt)
		{
			if (done()) return true;
			Frame();
		}
		return done();
	}

	// Until that scene is loaded and its scripts have started.
	public static bool WaitForScene(string name, float maxSeconds)
	{
		bool loaded = WaitUntil(() => Application.loadedLevelName == name, maxSeconds);
		Frame();
		return loaded;
	}

	public static bool WaitForPanel(UIPanelManager manager, string panel, float maxSeconds)
	{
		return WaitUntil(() => manager.CurrentPanel != null && manager.CurrentPanel.name == panel, maxSeconds);
	}

	static void Say(string what) { Debug.Log("[player] " + what); }

	// A button: EZ GUI invokes its handler by name on its script.
	public static void Press(MonoBehaviour script, string method)
	{
		Say("presses " + script.GetType().Name + "." + method);
		Host.Press(script, method);
		Frame();
	}

	// A button that only switches panels (set up on the panel manager, no game script).
	public static void BringIn(UIPanelManager manager, string panel)
	{
		Say("presses the button to " + panel);
		manager.BringIn(panel);
		Frame();
	}

	// Answers the pop-up on screen with the button of that title.
	public static void Answer(string button)
	{
		Say("answers \"" + EtceteraAndroid.openAlert.title + "\" with " + button);
		EtceteraAndroidManager.PressAlertButton(button);
		Frame();
	}

	// The Android back key.
	public static void Escape()
	{
		Say("presses Back");
		Host.Key(KeyCode.Escape);
		Frame();
	}

	// One finger on the game's screen for one frame. EZ GUI's full-screen touch layer counts as held
	// (ACTIVE) while the finger is down, which is what lets the game take the touch.
	public static void Touch(TouchPhase phase, Vector2 position)
	{
		UIButton layer = AppDelegate.instance.touchLayer;
		bool down = phase != TouchPhase.Ended && phase != TouchPhase.Canceled;
		if (layer != null && down) layer.controlState = UIButton.CONTROL_STATE.ACTIVE;
		Host.Touch(new Touch(0, phase, position, 1));
		Frame();
		if (layer != null && !down) layer.controlState = UIButton.CONTROL_STATE.NORMAL;
	}

	public static void Tap(Vector2 position)
	{
		Touch(TouchPhase.Began, position);
		Touch(TouchPhase.Ended, position);
	}

	// Finger down on the waiting plane; held while the camera comes back to the start, a quick drag to
	// the right over five frames, release.
	public static void Flick(float pixels, float rise)
	{
		Say(string.Format("flicks the plane: {0} px right, {1} px up", pixels, rise));
		Touch(TouchPhase.Began, Scenes.ToScreen(Scenes.Plane().transform.position));
		Vector3 camera = Camera.main.transform.position;
		for (int i = 0; i < 300; i++)
		{
			Touch(TouchPhase.Stationary, Scenes.ToScreen(Scenes.Plane().transform.position));
			if (Camera.main.transform.position == camera) break;
			camera = Camera.main.transform.position;
		}
		Vector2 start = Scenes.ToScreen(Scenes.Plane().transform.position - new Vector3(0, Scenes.Plane().GetComponent<PlaneScript>().paddingAboveTouch, 0));
		Vector2 at = start;
		for (int i = 1; i <= 5; i++)
		{
			at = start + new Vector2(pixels * i / 5, rise * i / 5);
			Touch(TouchPhase.Moved, at);
		}
		Touch(TouchPhase.Ended, at);
	}

	// Watches the plane fly and taps once a bomb let go now would come to rest just short of the
	// target: it keeps the plane's forward speed (the plane itself is drawn 1.4 times faster), falls
	// to the ground and slides a little. Taps again if the game was not ready for the bomb.
	public static bool BombOver(GameObject target, float maxSeconds)
	{
		GameObject plane = Scenes.Plane();
		Vector3 last = plane.transform.position;
		for (float t = 0; t < maxSeconds && plane != null; t += dt)
		{
			Frame();
			if (BombManager.Instance.activeBombExists) return true;
			if (plane == null || plane.rigidbody == null || !plane.rigidbody.isKinematic) return false;	// crashed
			Vector3 now = plane.transform.position;
			float speed = (now.x - last.x) / dt / 1.4f;
			last = now;
			float height = Mathf.Max(0, now.y - Scenes.groundTop);
			float fall = Mathf.Sqrt(2 * height / -Physics.gravity.y);
			float restsAt = now.x + speed * (fall + 0.18f);
			if (restsAt >= target.transform.position.x - 140) Tap(new Vector2(Screen.width * 0.75f, Screen.height * 0.5f));
		}
		return BombManager.Instance.activeBombExists;
	}

	// Pages through the tutorial if it shows, then flicks planes and drops bombs until the level is won
	// (or lost).
	public static void PlayLevel()
	{
		GameObject tutorial = AppDelegate.instance.tutorialPanel;
		if (tutorial.active)
		{
			TutorialManager pages = tutorial.GetComponent<TutorialManager>();
			Press(pages, "Continue");
			Press(pages, "Continue");
		}
		while (!GameManager.Instance.gameOver)
		{
			if (!WaitUntil(() => Scenes.Plane() != null && Scenes.Plane().GetComponent<PlaneScript>().flightInProgress == false && GameManager.Instance.gameOver == false, 15)) break;
			if (GameManager.Instance.gameOver) break;
			Wait(1.5f);		// the next plane fades in
			Flick(250, 0);
			List<GameObject> gnomes = Scenes.LiveGnomes();
			if (gnomes.Count == 0) break;
			BombOver(gnomes[0], 5);
			WaitUntil(() => GameManager.Instance.gameOver || Scenes.Plane() == null || Scenes.Plane().GetComponent<PlaneScript>().flightInProgress == false, 20);
		}
		WaitUntil(() => GamePanelIs("Level Complete") || GamePanelIs("GameOver") || GamePanelIs("Game Complete"), 20);
	}

	static bool GamePanelIs(string name)
	{
		UIPanelBase panel = Scenes.GamePanels().CurrentPanel;
		return panel != null && panel.name == name;
	}
}

// Prints, after each frame, what the game changed: panels brought in, planes left, the flight, the
// bomb, the explosion, what was destroyed and the level's result.
public static class Watcher
{
	static string scene;
	static int framesInScene;
	static Dictionary<UIPanelManager, string> panels = new Dictionary<UIPanelManager, string>();
	static int planesLeft;
	static GameObject plane, bomb;
	static Vector3 bombAt;
	static bool flying, crashed, ended;
	static List<bool> standing = new List<bool>();
	static float lastTime;

	static void Say(string what) { Debug.Log("[game] " + what); }
	static string At(GameObject go) { Vector3 p = go.transform.position; return string.Format("({0:F0}, {1:F0})", p.x, p.y); }

	public static void Check()
	{
		// A new scene, or the same one again after the host was reset (the clock starts over).
		bool reset = Time.realtimeSinceStartup < lastTime;
		lastTime = Time.realtimeSinceStartup;
		if (Application.loadedLevelName != scene || reset)
		{
			scene = Application.loadedLevelName;
			framesInScene = 0;
			panels.Clear();
			plane = bomb = null;
			planesLeft = -2;
			ended = false;
			standing = Scenes.gnomes.ConvertAll(g => true);
			return;
		}
		// The scene's scripts have started by the first frame after the load.
		bool level = scene != null && scene.StartsWith("S") && scene.Contains("L");
		if (scene != "Menu" && scene != "LoadLevel" && !level) return;
		framesInScene++;
		if (scene == "LoadLevel")
		{
			if (framesInScene == 1) Say("loading " + StageManager.Instance.SceneToLoad + ", hint: \"" + Scenes.loadingHint.Text + "\"");
			return;
		}

		AppDelegate app = AppDelegate.instance;
		WatchPanels(app.menuManagerObject);
		WatchPanels(app.gamePanelManagerObject);
		WatchPanels(app.shopManagerObject);
		if (level) WatchLevel();
	}

	static void WatchPanels(GameObject managerObject)
	{
		if (managerObject == null) return;
		UIPanelManager manager = managerObject.GetComponent<UIPanelManager>();
		string now = manager.CurrentPanel != null ? manager.CurrentPanel.name : null;
		string before;
		panels.TryGetValue(manager, out before);
		if (now == before) return;
		panels[manager] = now;
		if (now != null) Debug.Log("[panel] " + now);
		if (now == "Level Complete") LevelResult();
	}

	static void WatchLevel()
	{
		SceneManager level = Scenes.sceneManager;
		if (level == null) return;
		GameManager game = GameManager.Instance;
		if (level.numberOfPlanes != planesLeft)
		{
			planesLeft = level.numberOfPlanes;
			Say("planes left: " + planesLeft + " (the HUD shows frame " + AppDelegate.instance.UI_Helper.planesLeft.CurrentAnimIndex + ")");
		}

		if (level.plane != plane)
		{
			plane = level.plane;
			flying = crashed = false;
		}
		if (plane != null)
		{
			PlaneScript script = plane.GetComponent<PlaneScript>();
			if (script.flightInProgress && !flying)
			{
				flying = true;
				Say("plane launched from " + At(plane) + ", glider " + Level.SetGliderName(plane.GetComponent<PackedSprite>().CurrentAnimIndex));
			}
			if (flying && !crashed && !plane.rigidbody.isKinematic)
			{
				crashed = true;
				Say("plane left its flight at " + At(plane) + " after " + plane.GetComponent<PlaneScript>().distanceTravelled.ToString("F0") + " units and falls under physics");
			}
		}

		foreach (object o in game.cameraLookAtMe.objectsToLookAt)
		{
			GameObject go = o as GameObject;
			if (go != null && go.tag == "Bomb" && go != bomb)
			{
				bomb = go;
				Say("bomb dropped at " + At(bomb) + ", thrown forward at " + bomb.rigidbody.velocity.x.ToString("F0") + " units/s");
			}
		}
		if (!ReferenceEquals(bomb, null))
		{
			// BombManager removes the bomb in the frame it explodes.
			if (bomb != null && !bomb.GetComponent<BombCollision>().hasExploded) bombAt = bomb.transform.position;
			else
			{
				bomb = null;
				Say(string.Format("bomb exploded at ({0:F0}, {1:F0})", bombAt.x, bombAt.y));
			}
		}

		List<string> destroyed = new List<string>();
		for (int i = 0; i < standing.Count; i++)
			if (standing[i] && Scenes.gnomes[i] == null)
			{
				standing[i] = false;
				destroyed.Add("gnome " + (i + 1));
			}
		if (destroyed.Count > 0) Say(string.Join(" and ", destroyed) + " destroyed, " + Scenes.LiveGnomes().Count + " left");

		if (game.gameOver && !ended)
		{
			ended = true;
			Say(game.won ? "no gnomes left: the level is won once everything settles" : "out of planes and all is still: the level is lost");
		}
	}

	// What the level complete panel shows and what was saved.
	static void LevelResult()
	{
		StageManager stages = StageManager.Instance;
		int stage = stages.CurrentStage, level = stages.CurrentLevel;
		int shown = 0;
		foreach (GameObject star in AppDelegate.instance.levelCompleteObject.GetComponent<LevelComplete>().starsArray)
			if (star.renderer.enabled) shown++;
		Say(string.Format("S{0}L{1} complete: {2} star(s) (the panel shows {3})", stage + 1, level + 1, stages.GetLevelStarRating(stage, level, false), shown));
		Say("best rating kept: " + PlayerPrefs.GetInt("Stage" + stage + "_Level" + level + "_StarRating") + " star(s); total " + stages.WorkOutTotal() + "/" + stages.MaxStars);
		Say("next level S" + (stage + 1) + "L" + (level + 2) + (stages.IsLevelUnlocked(stage, level + 1) ? " is unlocked" : " is still locked"));
	}
}
