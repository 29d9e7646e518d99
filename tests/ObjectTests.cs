// Level objects built the way a level places them (components, colliders, bodies and the fields the
// scripts read) inside a level started from the example: TNT, big red button, hammer mill, magnet,
// teleporter, wind, trampoline, collision reaction, inflate, kill-on-collision and delayed death.
using UnityEngine;
using Xunit;

public class ObjectTests : GameTest
{
	// S1L2 from the example, its scripts started; the objects go on the open ground left of the gnomes.
	public ObjectTests()
	{
		StartLevel(0, 1);
	}

	// A box with a body (x, y: its centre).
	static GameObject Body(string name, float x, float y, float size = 40)
	{
		GameObject go = Scenes.Obj(name, null, x, y);
		go.AddComponent<Rigidbody>();
		Scenes.Box(go, size, size, 100);
		return go;
	}

	static GameObject Trigger(string name, GameObject parent, float w, float h)
	{
		GameObject go = Scenes.Obj(name, parent);
		Scenes.Box(go, w, h, 200).isTrigger = true;
		return go;
	}

	const float Ground = Scenes.groundTop;

	// A big red button: its cap (a weightless body that slides in y only, 30 units right of the
	// base) and a weight dropped onto it hard.
	static BigRedButton BigButton(float x, out GameObject weight)
	{
		GameObject bottom = Scenes.Obj("Big Red Button", null, x, Ground + 60);
		GameObject cap = Scenes.Obj("Button", bottom, 30, 0);
		Rigidbody body = cap.AddComponent<Rigidbody>();
		body.useGravity = false;
		body.constraints = RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotation;
		Scenes.Box(cap, 100, 20, 100);
		BigRedButton button = bottom.AddComponent<BigRedButton>();
		button.button = cap;
		cap.AddComponent<Button>().bigRedButton = button;
		weight = Body("Weight", x + 30, Ground + 400);
		weight.rigidbody.mass = 10;
		return button;
	}

	// A TNT crate (its bottom at the given height), triggered when its 10 hitpoints run out.
	static Hitpoints Tnt(float bottom)
	{
		GameObject crate = Body("TNT", 0, Ground + bottom + 25, 50);
		Scenes.Sound(crate, "TNT trigger", null);
		TNT tnt = crate.AddComponent<TNT>();
		tnt.triggeredForce = 40000;
		tnt.onDestructionPrefabToLoad = "Interactive Objects/TNT Broken";
		Hitpoints hp = crate.AddComponent<Hitpoints>();
		hp.hitPoints = 10;
		hp.triggerScriptWithMethodToInvoke = tnt;
		hp.triggerMethodToInvoke = "TriggerAction";
		hp.informGameManagerOnTrigger = false;
		return hp;
	}

	[Fact]
	public void TntTriggeredThroughHitpointsLaunchesAndExplodesOnItsNextContact()
	{
		Hitpoints hp = Tnt(0);
		GameObject crate = hp.gameObject;
		GameObject wall = Body("Wall", 200, Ground + 50, 100);
		Hitpoints wallHp = wall.AddComponent<Hitpoints>();
		wallHp.hitPoints = 100000;
		Player.Wait(0.5f);			// resting untriggered sets nothing off
		Assert.False(crate.GetComponent<NPSoundPlayer>().audioSourceDictionary.ContainsKey("TNT trigger"));

		hp.deductPoints(wall, 20);
		Player.Wait(0.1f);
		Assert.True(crate.rigidbody.velocity.y > 0);
		Assert.True(crate.GetComponent<NPSoundPlayer>().audioSourceDictionary["TNT trigger"].isPlaying);
		Assert.True(Player.WaitUntil(() => crate == null, 3));
		Assert.True(wallHp.hitPoints < 100000 - 1000);
		// Its debris is framed by the camera.
		Assert.Contains(GameManager.Instance.cameraLookAtMe.objectsToLookAt.ToArray(), o => ((GameObject)o).name.StartsWith("TNT Broken"));
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void TntRestingOnTheGroundHitByAFallingRockLaunchesAndExplodes()
	{
		GameObject crate = Tnt(0).gameObject;
		Player.Wait(1);				// asleep on the ground
		Body("Rock", 0, Ground + 600).rigidbody.mass = 5;
		Assert.True(Player.WaitUntil(() => crate == null, 3));
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void MagnetPullsWhatEntersItsFieldAnchorsItAndReleasesItSilentlyWhenDeactivated()
	{
		GameObject magnet = Scenes.Obj("Magnet", null, 0, 0);
		Scenes.Sound(magnet, "magnet loop", null).loop = true;
		Magnetiser magnetiser = magnet.AddComponent<Magnetiser>();
		magnetiser.boltAnimations = Scenes.Obj("Bolts", magnet);
		magnetiser.boltAnimations.AddComponent<MeshRenderer>();
		magnetiser.anchor = Trigger("Anchor", magnet, 150, 150);
		magnetiser.anchor.AddComponent<MagnetAnchor>().magnetiser = magnetiser;
		Trigger("Field", magnet, 800, 800).AddComponent<MagneticField>().magnetiser = magnetiser;
		GameObject can = Body("Can", 300, 500);
		Player.Frame();
		AudioSource hum = magnet.GetComponent<NPSoundPlayer>().audioSourceDictionary["magnet loop"];
		Assert.True(hum.isPlaying);

		// Pulled in sideways (gravity alone would not move it in x) and held at the magnet.
		Assert.True(Player.WaitUntil(() => can.transform.parent == magnet.transform, 3));
		Vector3 held = can.transform.position;
		Assert.True(held.x < 150);
		Assert.False(can.rigidbody.useGravity);
		Player.Wait(0.5f);
		Assert.Equal(held, can.transform.position);

		Player.Press(magnetiser, "RemoteDeactivate");
		Assert.False(hum.isPlaying);
		Assert.False(magnetiser.boltAnimations.renderer.enabled);
		Assert.Null(can.transform.parent);
		Assert.True(can.rigidbody.useGravity);
		Assert.Equal(RigidbodyConstraints.None, can.rigidbody.constraints & (RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionY));
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void TeleporterPullsShrinksAndSendsToItsOutput()
	{
		Teleporter[] ends = new Teleporter[2];
		for (int i = 0; i < 2; i++)
		{
			GameObject end = Trigger("Teleporter " + i, null, 600, 600);
			end.transform.position = new Vector3(i * 1000, 0, 0);
			Scenes.Sound(end, i == 0 ? "teleport in3" : "teleport out3", null);
			ends[i] = end.AddComponent<Teleporter>();
		}
		ends[0].outputTeleporter = ends[1];
		GameObject ball = Body("Ball", 0, 120, 20);		// dropped into the entry's field
		float smallest = 1;
		Assert.True(Player.WaitUntil(() => { smallest = Mathf.Min(smallest, ball.transform.localScale.x); return ball.transform.position.x > 900; }, 3));
		Assert.True(smallest < 0.9f);
		Assert.Equal(1f, ball.transform.localScale.x);
		Assert.True(ends[1].GetComponent<NPSoundPlayer>().audioSourceDictionary["teleport out3"].isPlaying);
		// The exit does not pull it back in: it falls out under gravity.
		Player.Wait(0.5f);
		Assert.True(ball.transform.position.y < -150);

		// One not enabled on start lets a ball fall through it.
		GameObject off = Trigger("Teleporter off", null, 600, 600);
		off.transform.position = new Vector3(-1200, 0, 0);
		off.AddComponent<Teleporter>().enabledOnStart = false;
		GameObject stone = Body("Stone", -1200, 120, 20);
		smallest = 1;
		Assert.True(Player.WaitUntil(() => { smallest = Mathf.Min(smallest, stone.transform.localScale.x); return stone.transform.position.y < -250; }, 3));
		Assert.Equal(1f, smallest);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void WindPushesAlongItsXAndATrampolineBouncesUp()
	{
		GameObject wind = Scenes.Obj("Wind", null, 0, 0);
		Trigger("Field", wind, 400, 400).AddComponent<WindField>().windForce = wind.AddComponent<WindForce>();
		GameObject leaf = Body("Leaf", 0, 250, 20);
		Player.Wait(0.5f);
		Assert.True(leaf.rigidbody.velocity.x > 100);

		GameObject trampoline = Scenes.Obj("Trampoline", null, 800, Ground + 10);
		Scenes.Box(trampoline, 200, 20, 100);
		trampoline.AddComponent<TrampolineForce>();
		GameObject jumper = Body("Jumper", 800, Ground + 200);
		// Higher than it was dropped from.
		Assert.True(Player.WaitUntil(() => jumper.rigidbody.velocity.y > 0, 1));
		Assert.True(Player.WaitUntil(() => jumper.transform.position.y > Ground + 250, 1));
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void HitsReleaseConstraintsAndHingesInflateKillAndDelayedDeath()
	{
		// Collision reaction: a frozen, weightless plank loosens on its first hit.
		GameObject plank = Body("Plank", 0, Ground + 300, 100);
		plank.rigidbody.useGravity = false;
		plank.rigidbody.constraints = RigidbodyConstraints.FreezeAll;
		plank.AddComponent<HingeJoint>();
		CollisionReaction reaction = plank.AddComponent<CollisionReaction>();
		reaction.removePositionConstraintX = reaction.removePositionConstraintY = reaction.removeRotationConstraintZ = true;
		reaction.effectGravity = true;
		reaction.numberOfCollisionsToEffectGravity = reaction.numberOfCollisionsToRemoveHinge = 1;
		Body("Rock", 0, Ground + 500);

		// Inflate: grows to its size and mass once its hitpoints run out.
		GameObject balloon = Body("Balloon", 400, Ground + 20);
		InflateFromExplosion inflate = balloon.AddComponent<InflateFromExplosion>();
		inflate.scaleToX = inflate.scaleToY = 2;
		inflate.mass = 3;
		Hitpoints hp = balloon.AddComponent<Hitpoints>();
		hp.hitPoints = 5;
		hp.triggerScriptWithMethodToInvoke = inflate;
		hp.triggerMethodToInvoke = "HitPointsReachedZero";
		hp.informGameManagerOnTrigger = false;

		// Kill on collision, and an object that leaves after its time.
		GameObject pit = Scenes.Obj("Pit", null, 800, Ground + 10);
		Scenes.Box(pit, 200, 20, 100);
		pit.AddComponent<KillOnCollision>();
		GameObject victim = Body("Victim", 800, Ground + 100);
		GameObject smoke = Scenes.Obj("Smoke");
		smoke.AddComponent<DelayedDeath>().timeUntilDeath = 0.5f;

		Player.Wait(0.4f);
		Assert.True(smoke != null);
		hp.deductPoints(plank, 10);		// as an explosion would
		Player.Wait(0.6f);
		Assert.True(plank.rigidbody.useGravity);
		Assert.Equal(RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY, plank.rigidbody.constraints);
		Assert.True(plank.hingeJoint == null);
		Assert.Equal(new Vector3(2, 2, 1), balloon.transform.localScale);
		Assert.Equal(3f, balloon.rigidbody.mass);
		Assert.True(victim == null);
		Assert.True(smoke == null);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void ACollisionReactionPlankHitAfterFallingAsleepFalls()
	{
		GameObject plank = Body("Plank", 0, Ground + 300, 100);
		plank.rigidbody.useGravity = false;
		plank.rigidbody.constraints = RigidbodyConstraints.FreezeAll;
		CollisionReaction reaction = plank.AddComponent<CollisionReaction>();
		reaction.removePositionConstraintY = reaction.effectGravity = true;
		reaction.numberOfCollisionsToEffectGravity = 1;
		Player.Wait(1);				// asleep by now
		Body("Rock", 0, Ground + 500);
		Assert.True(Player.WaitUntil(() => plank.transform.position.y < Ground + 100, 2));
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void BigRedButtonsGoDownWhenHitFireTheirScriptsAndPopUpWithTheirUpAnimations()
	{
		// Down: a hammer mill starts spinning.
		GameObject weight;
		BigRedButton first = BigButton(0, out weight);
		GameObject mill = Body("Hammer Mill", 600, 0, 100);
		mill.rigidbody.useGravity = false;
		mill.rigidbody.constraints = RigidbodyConstraints.FreezePosition | RigidbodyConstraints.FreezeRotationZ;
		HammerMill hammer = mill.AddComponent<HammerMill>();
		hammer.removeConstraintOnActivate = true;
		first.scriptsToTriggerOnDown.Add(hammer);

		// Popping back up plays its own up animations.
		GameObject second;
		BigRedButton popper = BigButton(300, out second);
		popper.usingAnimations = popper.useSeperateUpAnimations = popper.buttonPopsBackUp = true;
		popper.triggerActionOnButtonUp = popper.activateOnButtonUp = true;
		popper.durationButtonStaysPressedDown = 0.2f;
		popper.speedOfButtonRaising = 3000;
		Animation down = Scenes.Obj("Door").AddComponent<Animation>(), up = Scenes.Obj("Lift").AddComponent<Animation>();
		popper.animationsToTriggerOnDown.Add(down);
		popper.animationsToTriggerOnUp.Add(up);

		Player.Wait(0.2f);
		Assert.Equal(0f, mill.rigidbody.angularVelocity.z);
		Assert.True(Player.WaitUntil(() => first.button.transform.localPosition.y <= -40 && popper.button.rigidbody.isKinematic, 2));
		Assert.Equal(30f, first.button.transform.localPosition.x);	// Start kept its x
		Assert.Equal(2f, PlayerPrefs.GetFloat(Constants.STATSButtonsPushed));
		Player.Wait(0.2f);
		Assert.True(mill.rigidbody.angularVelocity.z > 0);
		Assert.NotEqual(0f, mill.transform.eulerAngles.z);
		Assert.True(down.isPlaying);
		Assert.False(up.isPlaying);

		Object.Destroy(second);			// the weight is gone: the button rises
		Assert.True(Player.WaitUntil(() => up.isPlaying, 3));
		Assert.Equal(0f, popper.button.transform.localPosition.y);
		Assert.Empty(Host.errors);
	}
}
