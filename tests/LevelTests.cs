// A level's play through the example host's scenes: start, flick, bombs, explosions, win, loss,
// detonator, camera and tutorial, with the rules they rest on.
using System.IO;
using DallaVo;
using UnityEngine;
using Xunit;

public class LevelTests : GameTest
{
	static bool Playing(GameObject owner, string file)
	{
		NPSoundPlayer player = owner.GetComponent<NPSoundPlayer>();
		AudioSource source;
		return player != null && player.audioSourceDictionary.TryGetValue(file, out source) && source != null && source.isPlaying;
	}

	// The newest bomb the camera frames.
	static GameObject Bomb()
	{
		return System.Array.FindLast(GameManager.Instance.cameraLookAtMe.objectsToLookAt.ToArray(), o => o is GameObject && ((GameObject)o).tag == "Bomb") as GameObject;
	}

	static string GamePanel() { UIPanelBase p = Scenes.GamePanels().CurrentPanel; return p != null ? p.name : null; }

	// The example host's scripted play (as Program.Main): Menu, Play, stage 1, level 1, then flicks
	// and bombs until the level is won, its rating saved and S1L2 unlocked.
	[Fact]
	public void TheExamplesScriptedPlayWinsTheFirstLevel()
	{
		Host.Start();
		Player.WaitForPanel(Scenes.menuPanels, "Landing", 2);
		Player.Press(AppDelegate.instance.UI_Helper, "Play");
		Player.BringIn(Scenes.menuPanels, "StageSelect");
		Player.Press(Scenes.stageButtons[0], "PlayStage");
		Player.Press(Scenes.levelButtons[0], "Play");
		Assert.True(Player.WaitForScene("S1L1", 10));
		Player.PlayLevel();

		Assert.Equal("Level Complete", GamePanel());
		Assert.True(GameManager.Instance.won);
		Assert.InRange(PlayerPrefs.GetInt("Stage0_Level0_StarRating"), 1, 3);
		Assert.True(StageManager.Instance.IsLevelUnlocked(0, 1));
		Assert.Empty(Host.errors);
	}

	// The HUD's planes, the spawn point, the chosen glider, the camera and its bounds, the
	// gnomes framed, the stage's ambience; the tutorial stays hidden off S1L1 and time runs.
	[Fact]
	public void ALevelStartsWithItsHudCameraGnomesAndAmbience()
	{
		PlayerPrefs.SetInt("SelectedGliderKey", 4);
		StringWriter log = new StringWriter();
		System.IO.TextWriter console = System.Console.Out;
		System.Console.SetOut(log);
		SceneManager level = StartLevel(0, 1);
		Player.Wait(0.5f);
		System.Console.SetOut(console);

		UIScript hud = AppDelegate.instance.UI_Helper;
		Assert.Equal(3, hud.planesLeft.CurrentAnimIndex);
		Assert.Equal(Scenes.planeSpawn, level.planeSpawnPosition);
		Assert.Equal(4, level.plane.GetComponent<PackedSprite>().CurrentAnimIndex);
		Assert.Equal(640f, Scenes.levelCamera.orthographicSize);
		CameraAdditions bounds = Scenes.levelCamera.GetComponent<CameraAdditions>();
		Assert.Equal(new float[] { -960, 3500, -640, 1500 }, new float[] { bounds.CameraStartLimit.x, bounds.CameraStopLimit.x, bounds.maxYPosLookingDown, bounds.maxYPosLookingUp });
		GameManager game = GameManager.Instance;
		Assert.Same(level, game.sceneManager);
		Assert.Contains(Scenes.gnomes[0], game.cameraLookAtMe.objectsToLookAt.ToArray());
		Assert.Contains(Scenes.gnomes[1], game.cameraLookAtMe.objectsToLookAt.ToArray());
		Assert.True(Playing(game.gameObject, "garden ambience"));
		Assert.DoesNotContain("null sound", log.ToString());
		Assert.False(AppDelegate.instance.tutorialPanel.active);
		Assert.Equal(1f, Time.timeScale);

		// Unlimited planes show the infinite sprite; the second stage plays its own ambience.
		Own("unlimitedplanes");
		StartLevel(1, 0);
		Player.Wait(0.5f);
		Assert.Equal(1, AppDelegate.instance.UI_Helper.planeSprite.CurrentAnimIndex);
		Assert.False(AppDelegate.instance.UI_Helper.planesLeft.renderer.enabled);
		Assert.True(Playing(GameManager.Instance.gameObject, "city ambience"));
		Assert.False(AppDelegate.instance.tutorialPanel.active);
		Assert.Empty(Host.errors);
	}

	// S1L1 shows two tutorial pages with time frozen; Continue twice resumes and shows the
	// owned detonator. S1L2 and S2L1 start without it, time running.
	[Fact]
	public void TheTutorialShowsOnlyOnTheFirstLevelAndContinueTwiceResumes()
	{
		Own("detonator");
		StartLevel(0, 0);
		GameObject tutorial = AppDelegate.instance.tutorialPanel;
		TutorialManager pages = tutorial.GetComponent<TutorialManager>();
		Assert.True(tutorial.active);
		Assert.Equal(0f, Time.timeScale);
		Assert.False(pages.detonator.active);
		Assert.False(pages.image2.renderer.enabled);

		Player.Press(pages, "Continue");
		Assert.False(pages.image1.renderer.enabled);
		Assert.True(pages.image2.renderer.enabled);
		Assert.Equal(0f, Time.timeScale);
		Player.Press(pages, "Continue");
		Assert.False(tutorial.active);
		Assert.Equal(1f, Time.timeScale);
		Assert.True(pages.detonator.active);

		foreach (int[] other in new int[][] { new[] { 0, 1 }, new[] { 1, 0 } })
		{
			StartLevel(other[0], other[1]);
			Assert.False(AppDelegate.instance.tutorialPanel.active);
			Assert.Equal(1f, Time.timeScale);
		}
		Assert.Empty(Host.errors);
	}

	// The flick and the launch clamp: each flick launches at the flick's speed held within 600-1000,
	// a plane is deducted and counted, the camera follows, the glider falls under physics, and
	// the crash fades it out while the next plane comes in.
	[Fact]
	public void AFlickLaunchesAClampedFlightAndTheNextPlaneComesIn()
	{
		SceneManager level = StartLevel(0, 1);
		Player.Wait(1.5f);
		GameManager game = GameManager.Instance;
		float[] flicks = { 60, 150, 300 };
		for (int i = 0; i < 3; i++)
		{
			GameObject plane = level.plane;
			Player.Flick(flicks[i], 0);
			Assert.True(plane.GetComponent<PlaneScript>().flightInProgress);
			Assert.Equal(2 - i, level.numberOfPlanes);
			Assert.Equal(2 - i, AppDelegate.instance.UI_Helper.planesLeft.CurrentAnimIndex);
			Assert.Equal(i + 1f, PlayerPrefs.GetFloat("STATSPlanesThrown"));
			Assert.True(game.cameraLookAtMe.enabled);
			Assert.Contains(plane, game.cameraLookAtMe.objectsToLookAt.ToArray());

			// The launch speed is the first flight step's distance (drawn 1.4 times faster).
			float x = plane.transform.position.x;
			Player.Frame();
			float speed = (plane.transform.position.x - x) / Player.dt / 1.4f;
			if (i == 0) Assert.InRange(speed, 599, 601);
			else if (i == 1) Assert.InRange(speed, 610, 990);
			else Assert.InRange(speed, 999, 1001);

			Assert.True(Player.WaitUntil(() => !plane.rigidbody.isKinematic, 5));
			Assert.True(plane.rigidbody.useGravity);
			Assert.True(Camera.main.transform.position.x > 500);
			if (i < 2)
			{
				Assert.True(Player.WaitUntil(() => level.plane != plane, 10));
				Assert.Equal(Scenes.planeSpawn, level.plane.transform.position);
				Assert.True(level.plane.GetComponent<PackedSprite>().color.a < 1);
			}
			Assert.True(Player.WaitUntil(() => plane == null, 10));
		}

		// Dragged past the view's right edge, the plane is launched and flies with the finger still down.
		level = StartLevel(0, 1);
		Player.Wait(1.5f);
		PlaneScript held = level.plane.GetComponent<PlaneScript>();
		Player.Touch(TouchPhase.Began, Scenes.ToScreen(held.transform.position));
		Player.Wait(1);
		Vector2 start = Scenes.ToScreen(held.transform.position - new Vector3(0, held.paddingAboveTouch, 0));
		for (int px = 100; !held.flightInProgress && px <= 800; px += 100) Player.Touch(TouchPhase.Moved, start + new Vector2(px, 0));
		Assert.Equal(2, level.numberOfPlanes);
		float launchedAt = held.transform.position.x;
		for (int i = 0; i < 10; i++) Player.Touch(TouchPhase.Stationary, start + new Vector2(800, 0));
		Assert.True(held.transform.position.x > launchedAt + 50);
		Player.Touch(TouchPhase.Ended, start + new Vector2(800, 0));
		Assert.Equal(2, level.numberOfPlanes);
		Assert.Empty(Host.errors);
	}

	// The bomb tap: no bomb in the first 0.4 s of flight; then one, thrown at the plane's
	// forward speed and counted; never a second. It arms on landing and explodes once settled.
	[Fact]
	public void ATapDuringFlightDropsOneBombThatExplodesOnTheGround()
	{
		SceneManager level = StartLevel(0, 1);
		Player.Wait(1.5f);
		GameObject plane = level.plane;
		Player.Flick(250, 0);
		Vector2 sky = new Vector2(Screen.width * 0.75f, Screen.height * 0.9f);
		Player.Tap(sky);
		Assert.False(BombManager.Instance.activeBombExists);
		Assert.False(plane.GetComponent<PlaneScript>().bombDropped);

		Player.Wait(0.4f);
		float x = plane.transform.position.x;
		Player.Touch(TouchPhase.Began, sky);
		float speed = (plane.transform.position.x - x) / Player.dt / 1.4f;
		Player.Touch(TouchPhase.Ended, sky);
		Assert.True(BombManager.Instance.activeBombExists);
		GameObject bomb = Bomb();
		Assert.InRange(bomb.rigidbody.velocity.x, speed * 0.95f, speed * 1.05f);
		Assert.Equal(1f, PlayerPrefs.GetFloat("STATSBombsDropped"));
		Player.Tap(sky);
		Assert.Equal(1f, PlayerPrefs.GetFloat("STATSBombsDropped"));

		BombCollision fuse = bomb.GetComponent<BombCollision>();
		Vector3 at = bomb.transform.position;
		Assert.True(Player.WaitUntil(() => { if (bomb != null && !fuse.hasExploded) at = bomb.transform.position; return bomb == null || fuse.hasExploded; }, 10));
		Assert.InRange(at.y, Scenes.groundTop, Scenes.groundTop + 25);
		Player.Frame();
		Assert.False(BombManager.Instance.activeBombExists);
		Assert.Empty(Host.errors);
	}

	// A bomb set down over the ground falls, arms, settles and
	// explodes; both gnomes close by are destroyed into debris and counted, a wooden block further
	// off is only cracked.
	[Fact]
	public void AnExplosionDestroysNearObjectsAndCracksFarOnes()
	{
		StartLevel(0, 1);
		// Placed asleep and woken once set up, as a scene's objects are: Hitpoints reads its points in Awake.
		GameObject block = Scenes.Obj("Wood", null, Scenes.gnomeX - 150 - 240, Scenes.groundTop + 60);
		block.active = false;
		Scenes.Sprite(block, "Wood", "Crack 1", "Crack 2");
		Scenes.Add<Rigidbody>(block);
		Scenes.Box(block, 40, 120, 200);
		Hitpoints wood = Scenes.Add<Hitpoints>(block);
		wood.hitPoints = 100;
		wood.isWood = true;
		Scenes.Sound(block, "Wood crack", null);
		block.active = true;
		Player.Frame();

		GameObject bomb = (GameObject)Object.Instantiate(Resources.Load("Bomb Prefab"), new Vector3(Scenes.gnomeX - 150, Scenes.groundTop + 300, 0), Quaternion.identity);
		BombManager.Instance.newBomb(bomb);
		BombCollision fuse = bomb.GetComponent<BombCollision>();
		Player.Wait(0.1f);
		Assert.False(fuse.hasExploded);
		Assert.True(Player.WaitUntil(() => fuse.hasExploded, 5));
		Player.Frame();

		Assert.Empty(Scenes.LiveGnomes());
		Assert.Equal(2f, PlayerPrefs.GetFloat("STATSGnomesKilled"));
		object[] framed = GameManager.Instance.cameraLookAtMe.objectsToLookAt.ToArray();
		Assert.Equal(2, System.Array.FindAll(framed, o => o is GameObject && ((GameObject)o).GetComponent<CrumbleFromHitPoints>() != null && ((GameObject)o).GetComponent<CrumbleFromHitPoints>().isGnome).Length);
		Assert.True(block != null);
		Assert.InRange(wood.hitPoints, 1, 60);
		Assert.Equal(1, block.GetComponent<PackedSprite>().CurrentAnimIndex);
		Assert.True(Playing(block, "Wood crack"));
		Assert.True(GameManager.Instance.won);
		Assert.Empty(Host.errors);
	}

	static int StarsShown()
	{
		int shown = 0;
		foreach (GameObject star in AppDelegate.instance.levelCompleteObject.GetComponent<LevelComplete>().starsArray)
			if (star.renderer.enabled) shown++;
		return shown;
	}

	// The star rating: planes used against SceneManager's target (3 planes: 1): fewer or equal 3,
	// one more 2, two more 1.
	[Fact]
	public void StarsComeFromPlanesUsedAgainstTheTarget()
	{
		int[] stars = { 3, 3, 2, 1 };
		for (int used = 0; used <= 3; used++)
		{
			SceneManager level = StartLevel(0, 1);
			Assert.Equal(1, level.targetPlanesLeftFor3Stars);
			for (int i = 0; i < used; i++) GameManager.Instance.PlaneLaunched(level.plane.GetComponent<PlaneScript>());
			DestroyGnomes();
			Assert.True(Player.WaitUntil(() => GamePanel() == "Level Complete", 5));
			Assert.Equal(stars[used], StageManager.Instance.GetLevelStarRating(0, 1, false));
			Assert.Equal(stars[used], StarsShown());
		}
		Assert.Equal(3, StageManager.Instance.GetLevelStarRating(0, 1, true));
		Assert.Empty(Host.errors);
	}

	// A stage's last level won unlocks the next stage with the stage sound; the last level
	// of the last stage brings in "Game Complete".
	[Fact]
	public void WinningTheLastLevelsUnlocksTheNextStageAndCompletesTheGame()
	{
		StartLevel(0, 20);
		Assert.False(StageManager.Instance.IsStageUnlocked(1));
		DestroyGnomes();
		Assert.False(GamePanel() == "Level Complete");
		Assert.True(Player.WaitUntil(() => GamePanel() == "Level Complete", 5));
		Assert.True(StageManager.Instance.IsStageUnlocked(1));
		Assert.Equal(3, PlayerPrefs.GetInt("Stage0_Level20_StarRating"));
		Assert.True(Playing(GameManager.Instance.gameObject, "Stage complete"));

		StartLevel(2, 20);
		DestroyGnomes();
		Assert.True(Player.WaitUntil(() => GamePanel() == "Game Complete", 5));
		Assert.Empty(Host.errors);
	}

	// The last plane spent and everything asleep: "GameOver" and its sound; nothing won.
	[Fact]
	public void OutOfPlanesAndAllAsleepTheLevelIsLost()
	{
		SceneManager level = StartLevel(0, 1);
		level.numberOfPlanes = 1;
		Player.Wait(1.5f);
		GameObject plane = level.plane;
		Player.Flick(60, 0);
		Assert.Equal(0, level.numberOfPlanes);
		Assert.True(Player.WaitUntil(() => !plane.rigidbody.isKinematic, 5));
		Assert.NotEqual("GameOver", GamePanel());
		Assert.True(Player.WaitUntil(() => GamePanel() == "GameOver", 10));
		Assert.True(plane.rigidbody.IsSleeping());
		Assert.False(GameManager.Instance.won);
		Assert.True(Playing(GameManager.Instance.gameObject, "game over"));
		Assert.Equal(0, StageManager.Instance.GetLevelStarRating(0, 1, true));
		Assert.False(StageManager.Instance.IsLevelUnlocked(0, 2));
		Assert.Empty(Host.errors);
	}

	// The detonator: without it the HUD button is hidden; with it the button
	// explodes the oldest bomb in the air, and a tap explodes a landed bomb.
	[Fact]
	public void TheDetonatorExplodesBombsByButtonAndByTap()
	{
		StartLevel(0, 1);
		Assert.False(AppDelegate.instance.detonatorButton.active);
		Own("detonator");
		SceneManager level = StartLevel(0, 1);
		Assert.True(AppDelegate.instance.detonatorButton.active);
		Player.Wait(1.5f);
		Vector2 sky = new Vector2(Screen.width * 0.75f, Screen.height * 0.9f);

		Player.Flick(250, 0);
		Player.Wait(0.5f);
		Player.Tap(sky);
		BombCollision fuse = Bomb().GetComponent<BombCollision>();
		Player.Press(AppDelegate.instance.UI_Helper, "Detonate");
		Player.Frame();
		Assert.True(fuse.hasExploded);
		Assert.True(fuse.transform.position.y > Scenes.groundTop + 100);
		Assert.Contains(1445362, OpenFeintFacade.unlockedAchievements);

		// The next plane's bomb, kept from going off by itself once it lands: a tap sets it off.
		Assert.True(Player.WaitUntil(() => !level.plane.GetComponent<PlaneScript>().flightInProgress && level.plane.GetComponent<PackedSprite>().color.a >= 1, 15));
		Player.Flick(250, 0);
		Player.Wait(0.5f);
		Player.Tap(sky);
		GameObject bomb = Bomb();
		fuse = bomb.GetComponent<BombCollision>();
		fuse.explodeVelocity = -1;
		Assert.True(Player.WaitUntil(() => bomb.transform.position.y < Scenes.groundTop + 25, 5));
		Player.Wait(0.2f);
		Assert.False(fuse.hasExploded);
		Player.Tap(new Vector2(Screen.width * 0.5f, Screen.height * 0.9f));
		Player.Frame();
		Assert.True(fuse.hasExploded);
		Assert.Empty(Host.errors);
	}

	// Left untouched, the camera returns to the start after 3 s; it frames the launched
	// plane; once the plane is down a tap brings it back to the start.
	[Fact]
	public void TheCameraFramesTheFlightAndReturnsToTheStart()
	{
		SceneManager level = StartLevel(0, 1);
		Transform camera = Scenes.levelCamera.transform;
		camera.position = new Vector3(1500, 300, -1000);
		Player.Wait(2.5f);
		Assert.Equal(1500f, camera.position.x);
		// Camera2DTarget eases to the start and stops within 10 units of it.
		Assert.True(Player.WaitUntil(() => Mathf.Abs(camera.position.x) < 10 && Mathf.Abs(camera.position.y) < 10, 5));

		GameObject plane = level.plane;
		Player.Flick(250, 0);
		Player.Wait(0.8f);
		Assert.True(camera.position.x > 500);
		Assert.InRange(plane.transform.position.x - camera.position.x, -Scenes.levelCamera.orthographicSize * 1.5f, Scenes.levelCamera.orthographicSize * 1.5f);
		Assert.True(Player.WaitUntil(() => plane.rigidbody.IsSleeping(), 10));
		float away = camera.position.x;
		Player.Tap(new Vector2(Screen.width * 0.5f, Screen.height * 0.9f));
		Assert.True(away > 500);
		Assert.True(Player.WaitUntil(() => Mathf.Abs(camera.position.x) < 10, 5));

		// Camera2DTarget: a move in place asking for more than the closest zoom, already there, is
		// no transition; AutoZoom zooms at its speed; the plane's top limit stays at full zoom-in.
		Camera cam = Scenes.levelCamera;
		Camera2DTarget target = camera.GetComponent<Camera2DTarget>();
		target.MoveTo(camera.position, 500);
		Player.Frame();
		Assert.False(target.transitionActive);
		Assert.Equal(640f, cam.orthographicSize);
		target.AutoZoom(1000, 720);
		Player.Wait(0.25f);
		Assert.InRange(cam.orthographicSize, 700, 999);
		Assert.True(Player.WaitUntil(() => cam.orthographicSize == 1000, 1));
		Assert.Equal(1280f, cam.CameraHeightInWorldCoordinates(640, 640));
		Assert.Empty(Host.errors);
	}

	// Fingers on the level's screen (finger i at at[i]) for one frame.
	static void Fingers(TouchPhase phase, params Vector2[] at)
	{
		AppDelegate.instance.touchLayer.controlState = UIButton.CONTROL_STATE.ACTIVE;
		Touch[] touches = new Touch[at.Length];
		for (int i = 0; i < at.Length; i++) touches[i] = new Touch(i, phase, at[i], 1);
		Host.Touch(touches);
		Player.Frame();
	}

	// CameraTouchMove's rules: a pinch zooms within CameraAdditions' limits (640-2000); a drag past
	// the left bound only stretches and springs back; a fling carries the view and bounces inside
	// the right bound.
	[Fact]
	public void PinchZoomStaysWithinLimitsAndDragsPastTheBoundsSpringBack()
	{
		StartLevel(0, 1);
		Camera cam = Scenes.levelCamera;
		Player.Wait(3.5f);
		float y = 320;

		// A drag right at the left bound: the view may not go left of it.
		Fingers(TouchPhase.Began, new Vector2(300, y));
		for (int x = 350; x <= 800; x += 50)
		{
			Fingers(TouchPhase.Moved, new Vector2(x, y));
			Assert.InRange(cam.transform.position.x, -1, 0);
		}
		Assert.True(cam.transform.position.x < 0);
		Fingers(TouchPhase.Ended, new Vector2(800, y));
		Player.Wait(1);
		Assert.InRange(cam.transform.position.x, 0, 1);

		// A quick drag left, released: the view glides on and stops within the right bound.
		Fingers(TouchPhase.Began, new Vector2(800, y));
		Fingers(TouchPhase.Moved, new Vector2(700, y));
		Fingers(TouchPhase.Moved, new Vector2(600, y));
		Fingers(TouchPhase.Ended, new Vector2(600, y));
		float released = cam.transform.position.x;
		Player.Wait(3);
		Assert.True(cam.transform.position.x > released + 1000);
		Assert.True(cam.transform.position.x + 960 <= 3500);

		// Pinch in: zooms out to 2000 at most; spread out: back to 640 at least.
		Fingers(TouchPhase.Began, new Vector2(80, y), new Vector2(880, y));
		Fingers(TouchPhase.Moved, new Vector2(330, y), new Vector2(630, y));
		Assert.InRange(cam.orthographicSize, 1000, 1999);
		Fingers(TouchPhase.Moved, new Vector2(470, y), new Vector2(490, y));
		Assert.Equal(2000f, cam.orthographicSize);
		Fingers(TouchPhase.Moved, new Vector2(330, y), new Vector2(630, y));
		Assert.InRange(cam.orthographicSize, 641, 1999);
		Fingers(TouchPhase.Moved, new Vector2(0, y), new Vector2(960, y));
		Assert.Equal(640f, cam.orthographicSize);
		Fingers(TouchPhase.Ended, new Vector2(0, y), new Vector2(960, y));

		// A pinch with the second finger held still zooms as well.
		Fingers(TouchPhase.Began, new Vector2(80, y), new Vector2(880, y));
		Host.Touch(new Touch(0, TouchPhase.Moved, new Vector2(480, y), 1), new Touch(1, TouchPhase.Stationary, new Vector2(880, y), 1));
		Player.Frame();
		Assert.True(cam.orthographicSize > 1000);
		Assert.Empty(Host.errors);
	}
}
