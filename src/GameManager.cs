/*
 * Runs one level's flow: it gathers the scene's interactive objects, moves the camera between a
 * start view, flying planes and touch control, and decides when the level ends. Planes and bombs
 * report in through PlaneLaunched and DestroyObject. When no planes remain, FixedUpdate waits
 * until the tracked rigidbodies are slow on two successive fixed steps, with no blocking
 * animations or pending destructions, and then ends the game as lost. Destroying the last gnome
 * sets a win, which waits for the same animations and destructions. UpdateGameOver, driven from
 * Update, then awards stars, plays the result sound and opens the result UI, and pausing works
 * through Time.timeScale.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class GameManager : MonoBehaviour {
	
	/// <summary>
	/// Assigned only by the Instance getter, which builds a new holder object when this is null.
	/// </summary>
	private static GameManager mInstance = null;
	private static object _lock = new object();
	
	public SceneManager sceneManager;
	
	public Camera2DTarget camera2DTarget;
	public CameraTouchMove cameraTouchMove;
	public CameraAdditions cameraAdditions;
	public CameraLookAtMe cameraLookAtMe;
	
	private GameObject mainCameraTarget = null;
	private Vector2 mainCameraTargetPosition;
	private bool useMainCameraTargetPosition = false;
	
	private ArrayList gnomes;
	
	public UIPanelManager panelManager;
	
	public LevelComplete levelComplete;
	
	/// <summary>
	/// Counts down in FixedUpdate once checkForGameOver is set. It is not reset, so after the first
	/// 0.5 seconds detection runs on every later fixed step.
	/// </summary>
	private float gameOverDetectionTimer = 0.5f;
	private bool checkForGameOver = false;
	public bool gameOver = false;
	
	private float playerWinDetectionTimer = 5f;
	/// <summary>
	/// Starts at zero, so UpdateGameOver reports the result on the first frame it is allowed to.
	/// </summary>
	private float gameOverTimer = 0f;
	private bool needToUpdateGameOver = false;
	
	public bool won = false;
	private bool needToUpdatePlayerWinDetection = false;
	
    private bool noMorePlanesLeft = false;
	
    /// <summary>
    /// Number of consecutive sleep checks in which every tracked body was slow, raised at most once
    /// per fixed step; AllObjectsAreSleeping needs it to reach 2.
    /// </summary>
    private float sleepCounter = 0;
    private bool canSetSleepCounter = true;
	
	public bool usingUIGameScene = false;

	/// <summary>
	/// Seconds without a first touch before the camera pans to the start view.
	/// </summary>
	private float moveToStartTimer = 3f;
	private bool needsToMoveToStart = true;
	
	/// <summary>
	/// Zero only on the first unpaused Update, which starts the ambience and skips everything else
	/// that frame.
	/// </summary>
	private int frameCount = 0;
	/// <summary>
	/// PlaneLaunched clears this and FadeInNextPlane sets it, so each launch brings in at most one
	/// next plane.
	/// </summary>
	private bool loadedNextPlane = true;

	/// <summary>
	/// Static, so it survives level reloads; it counts finished games for the flag passed to the
	/// result UI.
	/// </summary>
	private static float numberOfPlays = 0;
	
	/// <summary>
	/// Adds one NPSound per effect to this object; the result sounds are later played by file name
	/// from UpdateGameOver. It also caches currentLevelIndex, which decides between the
	/// stage-complete and level-complete sound.
	/// </summary>
	void InitializeSound () {
		// Level Complete Sound
		NPSound tempSound;
		tempSound = (NPSound)gameObject.AddComponent("NPSound");
		
		tempSound.fileName = "level complete";
		
		tempSound = (NPSound)gameObject.AddComponent("NPSound");
		
		tempSound.fileName = "game over";
		
		
		currentLevelIndex = StageManager.Instance.CurrentLevel;
		// Level 20 gets an extra stage-complete sound, matching the check in UpdateGameOver.
		if (currentLevelIndex == 20) {
			tempSound = (NPSound)gameObject.AddComponent("NPSound");
			
			tempSound.fileName = "Stage complete";
		}
		
		tempSound = (NPSound)gameObject.AddComponent("NPSound");
		tempSound.playOnAwake = true;
		tempSound.volume = 0.04f;
		tempSound.loop = true;
		
        // Stages 0 to 2 pick an ambience file; any other index keeps whatever fileName the new
        // component starts with. The name is stored so Update can start the loop on its first
        // frame.
        switch (sceneManager.currentStageIndex) {
        case (0):
			tempSound.fileName = "garden ambience";
            break;
        case (1):
			tempSound.fileName = "city ambience";
            break;
        case (2):
			tempSound.fileName = "moon ambience";
            break;
        }
		ambianceSoundFilename = tempSound.fileName;
	}
	
	/// <summary>
	/// canSetSleepCounter is cleared here and restored at the start of each FixedUpdate, so
	/// repeated checks within one fixed step raise the counter by one at most.
	/// </summary>
	void IncrementSleepCounter() {
		if (canSetSleepCounter) {
			canSetSleepCounter = false;
			sleepCounter += 1;
		}
	} 
	
	void ResetSleepCounter() {
		sleepCounter = 0;
	}
	
	/// <summary>
	/// Skips all checks while paused. A pending win takes priority over loss detection.
	/// </summary>
	void FixedUpdate () {
        if (Paused) {
            return;
        }
		
		canSetSleepCounter = true;
		
		if (won && needToUpdatePlayerWinDetection) {
			PlayerWinDetection();
		}
		else if (checkForGameOver && !won) {
			// only do the detection every 0.5 second. This is to give classes 
			// that have animations time to kick in.
			gameOverDetectionTimer -= Time.fixedDeltaTime;
			if (gameOverDetectionTimer <= 0f) {
				GameOverDetection();
			}
		}
    }
    
	/// <summary>
	/// Attempts to force all objects to sleep.
	/// 
	/// Checks whether all tracked rigid bodies have come to rest (and no blocking animations or pending destructions remain);
	/// if so, every tracked rigidbody that responds to gravity is put to sleep so that the physics engine stops updating it.
	/// </summary>
	/// <returns>true if all rigidbody game objects are sleeping.</returns>
	bool AttemptToForceAllObjectsToSleep () {
		if (AllObjectsAreSleeping()) {
			ForceEveryThingToSleep(rigidBodies);
			return true;
		}
		return false;
		
	}

	/// <summary>
	/// Stops at the first body above its threshold. Objects without a Rigidbody are skipped, so an
	/// empty or body-free list counts as asleep. Thresholds compare squared speeds: 40.1 allows
	/// about 6.3 units per second, and 100 for skateboards allows 10.
	/// </summary>
	bool IsEveryThingMovingSlowEnoughToSleepInThisArray (ArrayList array) {
		bool sleeping = true;
		
		foreach (GameObject obj in array) {
			Rigidbody rg = obj.rigidbody;
			if (rg != null) {
				bool checkChildren = false;
				float sleepThreshold = 40.1f;
                switch (obj.tag) {
				case "Skateboard":
					sleepThreshold = 100f;
                    checkChildren = true;
					break;
				}
				sleeping = CheckThisObjectForSleeping(rg, checkChildren, sleepThreshold);
				if (!sleeping) {
					// If some object is not ready to sleep, we have to break out.
					break;
				}
			}
		}
		
		// A slow result raises the consecutive counter and any moving body sets it back to 0, so
		// the two required results must follow each other.
		if (sleeping) {
			IncrementSleepCounter();
		}
		else {
			ResetSleepCounter();
		}
		return sleeping;
	}
	
	/// <summary>
	/// Checks if this rigid body object is ready to go to sleep. Rigid bodies that are moving faster than 
	/// the sleep threshold will cause this to return false
	/// </summary>
	/// <returns><c>true</c>, if this object is ready to sleep<c>false</c> otherwise.</returns>
	/// <param name="rg">the rigid body to check</param>
	/// <param name="checkChildren">if the specified rigidbody game object is a collection of rigid bodies check each child</param>
	/// <param name="sleepThreshold">Sleep threshold.</param>
	bool CheckThisObjectForSleeping(Rigidbody rg, bool checkChildren, float sleepThreshold) {
		bool sleeping = true;
		// sometimes our objects are made up of children (i.e. trolley cart)
		// We need to check each individual rigidbody of the children to see if
		// ts gone to sleep.
		if (checkChildren) {
			// Only the direct children are tested, not rg itself, and each child is expected to
			// carry a Rigidbody.
			Transform topTransform = rg.gameObject.transform;
			foreach (Transform child in topTransform)
			{
				if (child.rigidbody.velocity.sqrMagnitude > sleepThreshold || 
					child.rigidbody.angularVelocity.sqrMagnitude > sleepThreshold) {
					sleeping = false;
				}
			}
		}
		else if (rg.velocity.sqrMagnitude > sleepThreshold || 
			rg.angularVelocity.sqrMagnitude > sleepThreshold){
			sleeping = false;
		}
		
		return sleeping;
	}
	
	/// <summary>
	/// Bodies with useGravity off are left awake.
	/// </summary>
	void ForceEveryThingToSleep(ArrayList array) {
		foreach (GameObject obj in array) {
			Rigidbody rg = obj.rigidbody;
			if (rg != null && rg.useGravity) {
				rg.Sleep();
			}
		}
	}
	
	/// <summary>
	/// Zero vector used as a starting value; assigning it copies it because Vector3 is a struct.
	/// </summary>
	Vector3 vector;
	public float currentZoomLevel;
	/// <summary>
	/// Creates the tracking lists here rather than in Start, so they exist before Start-time setup
	/// and later calls fill them.
	/// </summary>
	void Awake () {
		gnomes = new ArrayList();
		rigidBodies = new ArrayList();
		rigidBodiesToWaitForUntilDestroyed = new ArrayList();
		vector = new Vector3(0, 0, 0);
	}
	
	/// <summary>
	/// The UI-only scene skips all level setup; Update returns early in that case too.
	/// </summary>
	void Start () {
		
		if (usingUIGameScene) {
			return;
		}
		
		
		if (sceneManager.currentStageIndex == 2) {
			sceneManager.mainCamera.backgroundColor = Color.black;
		}
        // The tutorial panel stays only on the first level of the first stage.
        if (StageManager.Instance.CurrentLevel != 0 || sceneManager.currentStageIndex != 0) {
        	AppDelegate.instance.tutorialPanel.SetActiveRecursively(false);
        }
		InitializeSound();
		
		TouchManager touchManager = TouchManager.Instance;
		touchManager.useTouchEvents = true;
        BombManager bombManager = BombManager.Instance;
        // Reading PlaneManager.Instance creates its holder object if none exists yet.
        PlaneManager planeManager = PlaneManager.Instance;

   		cameraAdditions = sceneManager.mainCamera.GetComponent<CameraAdditions>();
		camera2DTarget = sceneManager.mainCamera.GetComponent<Camera2DTarget>();
		// Both camera movers share the limits defined on CameraAdditions.
		camera2DTarget.CameraStartLimit = cameraAdditions.CameraStartLimit;
		camera2DTarget.CameraStopLimit = cameraAdditions.CameraStopLimit;
		currentZoomLevel = CameraAdditions.maximumZoomIn;
		
		cameraTouchMove = sceneManager.mainCamera.GetComponent<CameraTouchMove>();
		cameraTouchMove.CameraStartLimit = cameraAdditions.CameraStartLimit;
		cameraTouchMove.CameraStopLimit = cameraAdditions.CameraStopLimit;
		
		cameraLookAtMe = sceneManager.mainCamera.GetComponent<CameraLookAtMe>();

        PopulateInteractiveGameObjects(sceneManager.interactiveObjectsContainer);
        
	}
	
    float planesUsed = 0f;
	string ambianceSoundFilename;
	int currentStageIndex;
	int currentLevelIndex;
	void Update () {

		if (usingUIGameScene) {
			return;
		}

        if (Paused) {
            return;
        }
		
		if (frameCount == 0) {
			frameCount += 1;
			SoundManager.instance.Play(ambianceSoundFilename, this.gameObject);
			return;
		}

		// Until the player first touches, the rest of Update is skipped.
		if (WaitingToMoveCameraToStart()) {
			return;
		}
		
		if (gameOver) {
			UpdateGameOver();
			return;
		}
	}

	/// <summary>
	/// Returns true while no touch has happened yet. After 3 seconds it calls MoveBackToStart, and
	/// it keeps calling it every frame until MoveBackToStart clears needsToMoveToStart. The first
	/// touch ends the wait for good.
	/// </summary>
	bool WaitingToMoveCameraToStart () {
		if (needsToMoveToStart) {
			if (TouchManager.Instance.VirginTouch) {
				moveToStartTimer -= Time.deltaTime;
				if (moveToStartTimer <= 0f) {
					MoveBackToStart();
				}
				return true;
			}
			else {
				needsToMoveToStart = false;
			}
		}
		return false;
	}
	
	/// <summary>
	/// Bodies whose speed decides whether everything has come to rest; filled from
	/// Attributes.dontMoveCameraUntilStopped and by each launched plane.
	/// </summary>
	ArrayList rigidBodies;
	
	/// <summary>
	/// Objects that block sleep and win detection until DestroyObject removes them.
	/// </summary>
	ArrayList rigidBodiesToWaitForUntilDestroyed;
	/// <summary>
	/// Walks only the direct children of the container.
	/// </summary>
	void PopulateInteractiveGameObjects (GameObject container) {
	
		ArrayList planes = new ArrayList();
		
		foreach (Transform child in container.transform)
		{
			
			Attributes attributes = child.gameObject.GetComponent<Attributes>();
			if (attributes != null) {
				
				if (attributes.includedInCameraFrame) {
					cameraLookAtMe.objectsToLookAt.Add(child.gameObject);
				}
				
				// Only objects that have a Rigidbody join the sleep checks.
				if (attributes.dontMoveCameraUntilStopped) {
					Rigidbody rg = child.gameObject.rigidbody;
					if (rg != null) {
						rigidBodies.Add(child.gameObject);
					}
				}
				
			}
			
			if (child.gameObject.tag == "Plane") {
				planes.Add(child.gameObject);
			}
			else if (child.gameObject.tag == "Gnome") {
				// Gnomes count toward the win: removing the last one in DestroyObject calls
				// setPlayerWin.
				gnomes.Add(child.gameObject);
				GnomeSoundController.Instance.AddGnome(child.gameObject);
			}
		}
	}
    
    /// <summary>
    /// Central removal path for planes, bombs and gnomes. It updates the owning manager and may
    /// bring in the next plane or start loss detection. It then drops obj from every tracking list,
    /// which does nothing for lists that never held it, before destroying or deactivating obj.
    /// </summary>
    public void DestroyObject (GameObject obj, bool removeFromScene) {

        if (obj == null) {
            return;
        }
                // we always destroy planes, but we only notify game manager if the plane did not use a bomb.
        // game manager needs notification of dead planes and objects if no bomb has been used
        if (obj.tag == "Plane") {
            PlaneManager.Instance.DestroyPlane(obj);
            // Planes are expected to carry a PlaneScript.
            PlaneScript planeScript = obj.GetComponent<PlaneScript>();
			if (!planeScript.bombDropped) {
                MoveCameraToPlanesWhenObjectsSleep();			
            }
        }	
        else if (obj.tag == "Bomb") {
            BombManager.Instance.DestroyBomb(obj);
            // no need for the extra move because after bomb explodes there is an animation and subsequent
            // bomb explode object will take care of the camera moves
            MoveCameraToPlanesWhenObjectsSleep();
        }
		else if (obj.tag == "Gnome") {
			gnomes.Remove(obj);
			GnomeSoundController.Instance.DestroyObject(obj);
			// The last gnome removed sets the win; setPlayerWin ignores it once the game is
			// already over.
			if (gnomes.Count <= 0) {
				setPlayerWin();
			}
		}

		rigidBodies.Remove(obj);
		cameraLookAtMe.objectsToLookAt.Remove(obj);
		SoundManager.instance.RecycleSounds(obj);
		
		rigidBodiesToWaitForUntilDestroyed.Remove(obj);
		
		// the upper levels are not destroying the plane object, just disabling it.
		// so we have to make sure that the logic is OK for this scenario.
		if (removeFromScene) {
			Destroy(obj);
		}
		else {
			obj.active = false;
		}
	}
	
	void GameOverDetection () {

		if (gameOver) {
			return;
		}
		
		// Reached only after no planes are left; the level is lost once the rest check passes.
		if (AttemptToForceAllObjectsToSleep()) {
			setGameOver();
		}		
	}
	
	/// <summary>
	/// A win holds off the result until pending destructions and blocking animations finish. It
	/// then hands over to UpdateGameOver through needToUpdateGameOver.
	/// </summary>
	void PlayerWinDetection () {
		if (rigidBodiesToWaitForUntilDestroyed.Count > 0) {
			return;
		}
		
		if (AnimationsAreBeingPlayed()) {
			return;
		}
		
		needToUpdateGameOver = true;
		needToUpdatePlayerWinDetection = false;
	}

	/// <summary>
	/// Ignored after the first call. Clearing checkForGameOver stops further loss detection.
	/// </summary>
	void setGameOver() {
		if (gameOver) {
			return;
		}
		
		checkForGameOver = false;
		gameOver = true;
		needToUpdateGameOver = true;
		
	}

	/// <summary>
	/// A win after a loss is ignored. It reuses setGameOver to stop loss detection, then holds the
	/// result back until PlayerWinDetection releases it.
	/// </summary>
	void setPlayerWin() {
		if (gameOver) {
			return;
		}
		
		won = true;

		setGameOver();
		
		needToUpdatePlayerWinDetection = true;
		needToUpdateGameOver = false;
	}
    
	void UpdateGameOver () {
		
		if (!needToUpdateGameOver) {
			return;
		}
		
		gameOverTimer -= Time.deltaTime;
		if (gameOverTimer <= 0f) {
			int starCount = 1;
			// Stars come from planes thrown beyond the target. With a target of 3, throwing 3
			// gives diff 0 and 3 stars, 4 gives 2 stars, 5 or more gives 1, and fewer than 3 gives
			// a negative diff and 3 stars.
			float diff = planesUsed - sceneManager.targetPlanesLeftFor3Stars;
			switch ((int)diff) {
			case 0:
				starCount = 3;
				break;
			case 1:
				starCount = 2;
				break;
			default:
				if (diff < 0f) {
					starCount = 3;
				}
				break;
			}
			
			
			// Every tenth finished game sets the flag passed to the result UI, and the count
			// starts over.
			numberOfPlays += 1;
			bool promptforreview = false;
			if (numberOfPlays >= 10) {
				numberOfPlays = 0;
				promptforreview = true;
			}
			
			if (!won) {
				AppDelegate.instance.UI_Helper.BringInGameOver(promptforreview);
				SoundManager.instance.Play("game over", this.gameObject);
			}
			else {
				if (currentLevelIndex == 20) {
					SoundManager.instance.Play("Stage complete", this.gameObject);
				}
				else {
					SoundManager.instance.Play("level complete", this.gameObject);
				}
				
				StageManager.Instance.SetLevelStarRating(starCount);
				StageManager.Instance.CompleteLevel();
				AppDelegate.instance.UI_Helper.LevelWon(promptforreview);
			}
			
			// Cleared so the result is shown only once.
			needToUpdateGameOver = false;
			
			Constants.IncStat(Constants.STATSGamePlayed);
		}
	}	
	
	/// <summary>
	/// Pending destructions and playing blocking animations both veto sleep. The check needs
	/// sleepCounter at 2: the first slow fixed step raises it to 1 and returns false, and the next
	/// raises it to 2 and returns true. Once it is at 2, the check stays true without re-checking
	/// speeds.
	/// </summary>
	bool AllObjectsAreSleeping () {
		if (rigidBodiesToWaitForUntilDestroyed.Count > 0) {
			return false;
		}
		
		if (AnimationsAreBeingPlayed()) {
			return false;
		}
		
		bool allAsleep = sleepCounter >= 2f;
		
		if (!allAsleep) {
			allAsleep = IsEveryThingMovingSlowEnoughToSleepInThisArray(rigidBodies);
		}
		
		if (allAsleep && sleepCounter >= 2f) {
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// No AnimationCapture means nothing blocks. Destroyed, null entries in the list are skipped.
	/// </summary>
	bool AnimationsAreBeingPlayed () {
		bool retValue = false;
		AnimationCapture animationCapture = sceneManager.animationCapture;
		
		if (animationCapture == null) {
			return false;
		}
		
		List<Animation> array = animationCapture.animationsToStopCameraMovement;
		foreach (Animation animation in array) {
			if (animation != null && animation.isPlaying) {
				retValue = true;
				break;
			}
		}
		return retValue;
	}
	
	public void PlayAgain () {
		panelManager.Dismiss();
		Application.LoadLevel(Application.loadedLevel);	
	}
	
	/// <summary>
	/// Loads the next scene by build index. On the last scene nothing happens and the panel stays
	/// open.
	/// </summary>
	public void NextLevel () {
		int levelCount = Application.levelCount;
		int currentLevel = Application.loadedLevel;
		
		currentLevel += 1;
		
		if (currentLevel < levelCount) {
			panelManager.Dismiss();
			Application.LoadLevel(currentLevel);	
		}
	}
	
	/// <summary>
	/// Hands the camera to the player's touch: it cancels any automated move and stops the idle
	/// return to the start view.
	/// </summary>
	public void EnableCameraTouchControl () {
		needsToMoveToStart = false;
		camera2DTarget.Abort();
		camera2DTarget.enabled = false;
		cameraLookAtMe.enabled = false;
		cameraTouchMove.enabled = true;
	}
	
	public void DisableCameraTouchControl () {
	}
	
	public GameObject CameraTarget {
		set {
		}
		get {
			return mainCameraTarget;
		}
	}
	
	/// <summary>
	/// Reads the target position from Camera2DTarget, not from mainCameraTargetPosition.
	/// </summary>
	public Vector2 CameraTargetPosition {
		set {
		}
		get {
			return camera2DTarget.TargetPosition;
		}
	}
	
	public bool CameraMovingToTarget () {
		return camera2DTarget.CameraMovingToTarget();
	}
	
	public void RemoveCameraTarget () {
		mainCameraTarget = null;
		useMainCameraTargetPosition = false;
	}
	
	/// <summary>
	/// Skipped when the game is over, when a bomb is active, or when no planes remain unless planes
	/// are unlimited. The camera x puts the view's left edge on CameraStartLimit: with a limit of
	/// -10 and a visible width of 20 at full zoom-in, x is 0. The y value follows the plane spawn
	/// height.
	/// </summary>
	public void MoveBackToStart () {
		
		// Don't do anything there is a game over
		if (gameOver) {
			return;
		}
		
		if (BombManager.Instance.activeBombExists) {
			return;
		}
		
		if (sceneManager.numberOfPlanes == 0 && !sceneManager.unlimtedPlanes) {
			return;
		}
		
		needsToMoveToStart = false;
		
		RemoveCameraTarget();
		
		float visibleWidth = DallaVo.NPConverter.CameraWidthInWorldCoordinates(sceneManager.mainCamera, CameraAdditions.maximumZoomIn, CameraAdditions.screenWidth);
		float halfVisibleWidth = visibleWidth/2f;
		
		Vector3 position = vector;
		position.x = cameraAdditions.CameraStartLimit.x + halfVisibleWidth;
		position.y = sceneManager.planeSpawnPosition.y;
		
		camera2DTarget.MoveTo(position, CameraAdditions.maximumZoomIn);

		cameraLookAtMe.enabled = false;
		camera2DTarget.enabled = true;
		
	}

	public void RestoreCameraTarget () {
	}
	
	/// <summary>
	/// Reached when a plane without a bomb or a bomb is destroyed, or when a plane stops with no
	/// bomb. With no planes left, loss detection starts; otherwise the next plane fades in, at most
	/// once per launch.
	/// </summary>
	public void MoveCameraToPlanesWhenObjectsSleep() {
		if (sceneManager.numberOfPlanes == 0 && !sceneManager.unlimtedPlanes) {
			checkForGameOver = true;
		}
		else if (!loadedNextPlane) {
			FadeInNextPlane();
		}
	}
	
	void updateMovingCameraTowardsPlanes () {
		if (AllObjectsAreSleeping()) {
			MoveBackToStart();
		}
	}
	
	/// <summary>
	/// Adds the plane to the rest checks and the camera's follow list, and switches from
	/// Camera2DTarget to CameraLookAtMe with fast follow speeds. It also counts the throw for the
	/// star rating.
	/// </summary>
	public void PlaneLaunched (PlaneScript planeScript) {
		loadedNextPlane = false;
		
		rigidBodies.Add(planeScript.gameObject);
		AddObjectToLookAt(planeScript.gameObject);
		cameraLookAtMe.maxPositionChangeSpeed = 40f;
		cameraLookAtMe.slowDownCameraMovement = false;
		cameraLookAtMe.maxZoomChangeSpeed = 2f;
		cameraLookAtMe.enabled = true;
		camera2DTarget.Abort();
		camera2DTarget.enabled = false;
		
		sceneManager.DeductPlane();

		planesUsed += 1;
		Constants.IncStat(Constants.STATSPlanesThrown);
	}
	
	public void PlaneFellAsleepWithNoBomb () {
		MoveCameraToPlanesWhenObjectsSleep();
	}
	
	/// <summary>
	/// Sets the flag first, so later calls before the next launch do nothing.
	/// </summary>
	void FadeInNextPlane () {
		loadedNextPlane = true;
		sceneManager.FadeInNextPlane();
	}
	
	/// <summary>
	/// Objects marked dontMoveCameraUntilDestroyed also block rest and win detection until they are
	/// destroyed. The follow list ignores duplicates.
	/// </summary>
	public void AddObjectToLookAt (GameObject objectToLookAt) {
		Attributes attributes = objectToLookAt.GetComponent<Attributes>();
		if (attributes != null && attributes.dontMoveCameraUntilDestroyed) {
			rigidBodiesToWaitForUntilDestroyed.Add(objectToLookAt);
		}
		ArrayList array = cameraLookAtMe.objectsToLookAt;
		if (!array.Contains(objectToLookAt)) {
			array.Add(objectToLookAt);
		}
	}
	
	void RemoveObjectToLookAt (GameObject objectToLookAt) {
		cameraLookAtMe.objectsToLookAt.Remove(objectToLookAt);
	}
	
	/// <summary>
	/// Only a time scale of exactly 0 counts as paused; any other value, such as 0.5, reads as
	/// running. Unpausing restores 1 and calls sceneManager.ReloadIAP.
	/// </summary>
	public bool Paused {
		get {
			if (Time.timeScale == 1f) {
				return false;
			}
			else if (Time.timeScale == 0f) {
				return true;
			}
			else {
				return false;
			}
		}
		set {
			if (value) {
				Time.timeScale = 0f;
			}
			else {
				Time.timeScale = 1f;	
	            sceneManager.ReloadIAP();
			}
		}
	}

	/// <summary>
	/// Builds a holder GameObject with a new GameManager on first access; the null check itself
	/// runs outside the lock.
	/// </summary>
	public static GameManager Instance {
        get {
			if (mInstance == null) {
        		lock(_lock) {
					mInstance = new GameObject("GameManager_ClassContainer").AddComponent<GameManager>();
				}
			}
            return mInstance;
        }
    }
}
