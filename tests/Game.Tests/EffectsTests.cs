/*
 * Drives the game's levels through Play scripts of taps and frame counts, then checks the effects
 * that follow on objects built here with the components the scene would give them. Most tests line
 * colliders up on the z axis and send a rigidbody at them with gravity off. The stub physics then
 * moves it along z each fixed step and fires OnTriggerEnter or OnCollisionEnter once the bounds
 * meet. Results are read from the printed output (lines such as "[audio] explosion"), from emitter
 * counts, from whether an object still exists, and from the main texture's offset, which the
 * looping scripts step through cells. Play.Run starts a level and Play.Continue runs further
 * frames on the same state, so the order of calls in each test matters.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>Projectiles and effects: the muzzle flash from a gun's fire, explosions, spent cases, loops and timers, on objects that carry them as the scene would.</summary>
public class EffectsTests
{
	/// <summary>
	/// With no parent yet, the world position given here is also the object's local position, so
	/// any child parented later keeps it.
	/// </summary>
	static GameObject Thing(string name, Vector3 at, params Type[] components)
	{
		GameObject go = new GameObject(name, components);
		go.transform.position = at;
		return go;
	}

	/// <summary>
	/// The flash and loop scripts move this offset to show a new cell, so any change between two
	/// reads means the animation has stepped.
	/// </summary>
	static Vector2 Offset(Component c) { return c.GetComponent<Renderer>().material.GetTextureOffset("_MainTex"); }
	static Vector2 Offset(GameObject go) { return Offset(go.transform); }

	[Theory]
	[InlineData(false, 5)]
	[InlineData(true, 15)]
	public void FiringStepsTheMuzzleFlashThroughItsCellsThenHidesIt(bool slowMo, int cellsAfterThePress)
	{
		// One shot first so the level is running. In the slow-motion case, the settings screen is
		// then opened, slow motion tapped, and the screen closed again, each with frames between.
		Play.Run("tap GUIControlFire\nframes 30\n" + (slowMo ? "tap GUISettingsButton\nframes 60\ntap slowMoGUI\nframes 2\ntap background\nframes 60" : ""), level: "AK47");
		AK47Constructor gun = Levels.Scripts.OfType<AK47Constructor>().Single();
		// Between shots the muzzle flash is hidden.
		Assert.False(gun.newMuzzleFlash.active);
		gun.chambered = true; // the slide pulled back
		Play.Continue("tap GUIControlFire");
		// One offset is read right after the press and one more after every further frame until
		// the flash hides. The cap of 40 ends the loop if it never does.
		List<Vector2> shown = new List<Vector2> { Offset(gun.newMuzzleAnimationScript) };
		while (gun.newMuzzleFlash.active && shown.Count < 40)
		{
			Play.Continue("frames 1");
			shown.Add(Offset(gun.newMuzzleAnimationScript));
		}
		Assert.Same(gun.newMuzzleFlash, gun.newMuzzleAnimationScript.gameObject);
		// Distinct offsets count the cells shown, so a cell held over several frames counts once:
		// the test expects 5 at normal speed and 15 with slow motion on.
		Assert.Equal(cellsAfterThePress, shown.Distinct().Count());
		Assert.Equal(new Vector2(0.25f, 0.75f), shown[0]); // the second cell: the press showed the first
		Assert.False(gun.newMuzzleFlash.active);
	}

	/// <summary>A wall that explodes the grenades that meet it, as the scene's wall carries TriggerExplosion.</summary>
	static TriggerExplosion Wall()
	{
		// The wall's trigger box spans z 4.5 to 5.5, one unit past the box of a grenade at z 3,
		// which spans 2.5 to 3.5.
		GameObject wall = Thing("Wall", new Vector3(0, 0, 5), typeof(BoxCollider), typeof(AudioSource));
		wall.GetComponent<BoxCollider>().isTrigger = true;
		TriggerExplosion blast = wall.AddComponent<TriggerExplosion>();
		blast.grenadeSmoke = Thing("smoke", Vector3.zero, typeof(ParticleEmitter));
		blast.rubble = Thing("rubble", Vector3.zero, typeof(ParticleEmitter)).particleEmitter;
		blast.flash = Thing("flash", Vector3.zero, typeof(Renderer));
		blast.explosionMarkPrefab = Thing("mark", Vector3.zero, typeof(Renderer), typeof(FadeExplosionMark));
		// Marks are parented under this object, so the first one is found as its child 0.
		blast.explosionMarkInitialPosition = Thing("marks", new Vector3(0, 0, 4.5f)).transform;
		blast.explosionSound = new AudioClip { name = "explosion" };
		return blast;
	}

	/// <summary>A grenade flying at the wall, as the gun instantiates it.</summary>
	static GameObject Grenade(string tag = "Untagged")
	{
		GameObject prefab = Thing("3DGrenade", new Vector3(0, 0, 3), typeof(Renderer), typeof(BoxCollider), typeof(Rigidbody));
		// Kept inactive, the prefab is left out of both the rigidbody pass of Step and the
		// collider search; only the clone flies and meets the wall.
		prefab.SetActive(false);
		GameObject grenade = (GameObject)Object.Instantiate(prefab, prefab.transform.position, Quaternion.identity);
		grenade.SetActive(true);
		grenade.tag = tag;
		// With gravity off, at 20 units a second the one-unit gap to the wall's box closes after
		// 0.05 s of fixed steps.
		grenade.rigidbody.useGravity = false;
		grenade.rigidbody.velocity = new Vector3(0, 0, 20);
		return grenade;
	}

	[Fact]
	public void AGrenadeMeetingTheWallExplodesOnceAndItsMarkFades()
	{
		Play.Run("", level: "AK47");
		TriggerExplosion blast = Wall();
		GameObject grenade = Grenade();
		string output = Play.Continue("frames 10");
		// Within the ten frames the grenade is gone after exactly one blast: one explosion line,
		// 30 rubble and 10 smoke particles, and the flash hidden again.
		Assert.False(grenade);
		Assert.Equal(1, output.Split('\n').Count(l => l == "[audio] explosion"));
		Assert.Equal(30, blast.rubble.emitted);
		Assert.Equal(10, blast.grenadeSmoke.particleEmitter.emitted);
		Assert.False(blast.flash.renderer.enabled);
		Transform mark = blast.explosionMarkInitialPosition.GetChild(0);
		Assert.Equal("mark(Clone)", mark.name);

		Grenade(); // inside the reset time
		Assert.DoesNotContain("[audio] explosion", Play.Continue("frames 6"));
		Play.Continue("frames 20");
		// After the pause, a grenade tagged projectile still makes no blast, while the untagged
		// one after it does, so the wall is ready again and only the tag kept the tagged one
		// quiet.
		Grenade("projectile");
		Assert.DoesNotContain("[audio] explosion", Play.Continue("frames 6"));
		Grenade();
		Assert.Contains("[audio] explosion", Play.Continue("frames 6"));

		Play.Continue("frames 240"); // 4.8 s: the mark lies; it fades from 5 s and is gone by 6
		Assert.True(mark);
		Play.Continue("frames 120");
		Assert.False(mark);
	}

	/// <summary>Bricks of the wall, as the scene holds them under RigiBricks.</summary>
	static GameObject[] Bricks(float x, float z)
	{
		// Both bricks sit under one RigiBricks parent. Neither has a rigidbody, so Step skips
		// their pair as sharing a null body, and the two never report each other.
		GameObject bricks = Thing("RigiBricks", new Vector3(x, 0, z));
		GameObject[] each = { Thing("brick", new Vector3(x, 0, z), typeof(BoxCollider)), Thing("brick", new Vector3(x, 0, z + 0.2f), typeof(BoxCollider)) };
		foreach (GameObject brick in each) { brick.tag = "Bricks"; brick.transform.parent = bricks.transform; }
		return each;
	}

	[Fact]
	public void AShellFiredFromTheGunCarriesTheScriptTheGunReadsAndExplodesOnTheBricks()
	{
		// Two shots with pauses; the Single below expects the shells of these shots to be gone
		// once the third press makes a new one.
		Play.Run("frames 2\ntap GUIFireButton\nframes 30\ntap GUIFireButton\nframes 30", level: "M102");
		GameObject[] bricks = Bricks(4, 0);
		Play.Continue("tap GUIFireButton");
		GameObject shell = Engine.Objects.Single(g => g.name == "FireGrenadePrefab(Clone)");
		FindBricksTrigger trigger = shell.GetComponent<FindBricksTrigger>();
		Assert.True(trigger.disablePhysics); // set by the gun: the shell is not followed
		trigger.grenade = shell; trigger.grenadeNormal = true; // as the prefab is set up
		// Set by hand, so the stub sends OnTriggerEnter rather than OnCollisionEnter when the
		// shell meets a brick.
		shell.collider.isTrigger = true;
		string output = Play.Continue("frames 160");
		Assert.Single(output.Split('\n'), l => l == "[audio] explosionSound");
		Assert.Equal(30, trigger.rubble.emitted);
		Assert.False(shell);
		Assert.Null(bricks[0].GetComponent<Rigidbody>()); // no brick physics for an unfollowed shell
	}

	[Theory]
	[InlineData(typeof(FindBricksTrigger21K), "21K")]
	[InlineData(typeof(AT4FindBricksTrigger), "AT4")]
	[InlineData(typeof(BazookaFindBricksTrigger), "Bazooka")]
	[InlineData(typeof(M72FindBricksTrigger), "M72")]
	[InlineData(typeof(M79FindBricksTrigger), "M79")]
	[InlineData(typeof(MortarFindBricksTrigger), "Mortar")]
	[InlineData(typeof(RPG7FindBricksTrigger), "RPG7")]
	[InlineData(typeof(ZIS3FindBricksTrigger), "ZIS3")]
	public void AFiredGrenadeMeetingTheBricksExplodesOnceAndKnocksThem(Type script, string level)
	{
		Play.Run("", level: level);
		// The bricks' boxes start at z 4.5 and 4.7, ahead of a grenade whose box at z 3 ends at
		// 3.5.
		GameObject[] bricks = Bricks(0, 5);
		GameObject grenade = (GameObject)Object.Instantiate(Levels.Placeholder("FireGrenadePrefab"), new Vector3(0, 0, 3), Quaternion.identity);
		MonoBehaviour trigger = (MonoBehaviour)grenade.GetComponent(script); // as the gun reads it from its clone
		script.GetField("grenade").SetValue(trigger, grenade); // the prefab's own object
		script.GetField("grenadeNormal").SetValue(trigger, true);
		grenade.collider.isTrigger = true;
		grenade.rigidbody.useGravity = false;
		grenade.rigidbody.velocity = new Vector3(0, 0, 20);

		string output = Play.Continue("frames 200");
		// One explosion, though two bricks lie in the grenade's path.
		Assert.Equal(1, output.Split('\n').Count(l => l == "[audio] explosionSound"));
		Assert.Equal(30, ((ParticleEmitter)script.GetField("rubble").GetValue(trigger)).emitted);
		Assert.Equal(10, ((GameObject)script.GetField("grenadeSmoke").GetValue(trigger)).particleEmitter.emitted);
		Assert.Equal("explosionMarkPrefab(Clone)", ((Transform)script.GetField("explosionMarkInitialPosition").GetValue(trigger)).GetChild(0).name);
		Assert.False(grenade);
		// Bricks did not give the bricks a rigidbody, so the script must have added a moving one
		// to each.
		Assert.All(bricks, b => Assert.NotEqual(Vector3.zero, b.rigidbody.velocity));
	}

	/// <summary>A grenade that meets the back wall's collider before the bricks explodes once.</summary>
	[Theory]
	[InlineData(typeof(M79FindBricksTrigger), "M79")]
	public void AGrenadeMeetingTheBackWallThenTheBricksExplodesOnce(Type script, string level)
	{
		Play.Run("", level: level);
		// The back wall's box spans z 1.5 to 2.5 and the grenade's 0.5 to 1.5, so the two already
		// meet in the first step, before the grenade reaches the bricks at z 4.5.
		Thing("BackWallCollider", new Vector3(0, 0, 2), typeof(BoxCollider)).transform.parent = Thing("BackWall", Vector3.zero).transform;
		Bricks(0, 5);
		GameObject grenade = (GameObject)Object.Instantiate(Levels.Placeholder("FireGrenadePrefab"), new Vector3(0, 0, 1), Quaternion.identity);
		MonoBehaviour trigger = (MonoBehaviour)grenade.GetComponent(script);
		script.GetField("grenade").SetValue(trigger, grenade);
		script.GetField("grenadeNormal").SetValue(trigger, true);
		grenade.collider.isTrigger = true;
		grenade.rigidbody.useGravity = false;
		grenade.rigidbody.velocity = new Vector3(0, 0, 20);

		string output = Play.Continue("frames 200");
		// Only one explosion across both meetings.
		Assert.Equal(1, output.Split('\n').Count(l => l == "[audio] explosionSound"));
	}

	[Theory]
	[InlineData(typeof(TriggerExplosionRemotelyRPG), "RPG7", "Missile3D")]
	[InlineData(typeof(TriggerExplosionRemotelyM202A1), "M202A1", "LowerRocket")]
	public void TheRocketMeetingTheFarWallSetsOffTheGunsExplosion(Type script, string level, string rocketName)
	{
		Play.Run("frames 2", level: level);
		// The far wall carries the remote script on a trigger box spanning z 4.5 to 5.5.
		GameObject wall = Thing("FarWall", new Vector3(0, 0, 5), typeof(BoxCollider), script);
		wall.collider.isTrigger = true;
		// The gun that the wall sets off is found as the level's one script whose type name ends
		// in Constructor.
		script.GetField("constructorObject").SetValue(wall.GetComponent(script), Levels.Scripts.Single(b => b.GetType().Name.EndsWith("Constructor")).gameObject);
		// The stray's box stops one unit short of the wall and the rocket's three units short. At
		// 20 units a second, the stray meets the wall first, after 0.05 s, and the rocket after
		// 0.15 s. Moving at one speed, the two never meet each other.
		GameObject stray = Thing("Stray", new Vector3(0, 0, 3), typeof(BoxCollider), typeof(Rigidbody)), rocket = Thing(rocketName, new Vector3(0, 0, 1), typeof(BoxCollider), typeof(Rigidbody));
		stray.rigidbody.useGravity = rocket.rigidbody.useGravity = false;
		stray.rigidbody.velocity = rocket.rigidbody.velocity = new Vector3(0, 0, 20);
		// The stray's earlier meeting must not set off the blast.
		Assert.DoesNotContain("[audio] explosionSound", Play.Continue("frames 4"));
		Assert.Contains("[audio] explosionSound", Play.Continue("frames 8"));
	}

	[Theory]
	[InlineData(typeof(FindBricks))]
	[InlineData(typeof(FindBricksSmoke))]
	public void TheBlastKnocksTheBricksItMeets(Type script)
	{
		Play.Run("", level: "AK47");
		GameObject bricks = Thing("RigiBricks", new Vector3(0, 0, 5));
		GameObject brick = Thing("brick", new Vector3(0, 0, 5), typeof(BoxCollider), typeof(Rigidbody));
		brick.transform.parent = bricks.transform;
		// Both brick and blast are kinematic, so Step moves neither of them, and any velocity the
		// brick gains can come only from the script.
		brick.rigidbody.isKinematic = true;
		// The sphere's box spans z 1.5 to 2.5, clear of the brick's 4.5 to 5.5, so nothing meets
		// until the blast is moved onto the brick.
		GameObject blast = Thing("blast", new Vector3(0, 0, 2), typeof(SphereCollider), typeof(Rigidbody), script);
		blast.collider.isTrigger = true;
		blast.rigidbody.isKinematic = true;
		Play.Continue("frames 2");
		Assert.Equal(Vector3.zero, brick.rigidbody.velocity);
		blast.transform.position = new Vector3(0, 0, 5);
		Play.Continue("frames 2");
		// The script has made the brick non-kinematic and set it moving.
		Assert.False(brick.rigidbody.isKinematic);
		Assert.NotEqual(Vector3.zero, brick.rigidbody.velocity);
	}

	[Fact]
	public void AWoodPieceBreaksAwayAtItsFifthProjectileHit()
	{
		Play.Run("", level: "AK47");
		GameObject wood = Thing("plank", new Vector3(0, 0, 5), typeof(BoxCollider), typeof(RigiWoodScript));
		// The plank's trigger box spans z 4.5 to 5.5. Moving the kinematic bullet in and out for
		// two frames each time ends the contact, so every move in is a new OnTriggerEnter.
		wood.collider.isTrigger = true;
		GameObject bullet = Thing("bullet", new Vector3(0, 0, 3), typeof(SphereCollider), typeof(Rigidbody));
		bullet.rigidbody.isKinematic = true;
		// The untagged first pass does not count. The rigidbody is still missing after four
		// Projectile hits and appears, moving, after the fifth.
		foreach (string tag in new[] { "Untagged", "Projectile", "Projectile", "Projectile", "Projectile", "Projectile" })
		{
			Assert.Null(wood.GetComponent<Rigidbody>());
			bullet.tag = tag;
			bullet.transform.position = new Vector3(0, 0, 5);
			Play.Continue("frames 2");
			bullet.transform.position = new Vector3(0, 0, 3);
			Play.Continue("frames 2");
		}
		Assert.NotEqual(Vector3.zero, wood.rigidbody.velocity);
	}

	[Theory]
	[InlineData(typeof(ShellSoundTrigger))]
	[InlineData(typeof(ShellSoundTrigger21K))]
	[InlineData(typeof(ZIS3ShellSoundTrigger))]
	[InlineData(typeof(PlaySoundOnCollision))]
	public void ASpentCaseMeetingTheGroundPlaysItsSoundOnce(Type script)
	{
		Play.Run("", level: "AK47");
		// The ground's box spans y -2.5 to -1.5. The shell's capsule, radius 0.5 and height 2
		// along y, spans -1 to 1, so it falls 0.5 under gravity before they meet. With no
		// collision response, it then falls on through.
		Thing("GroundCollider", new Vector3(0, -2, 5), typeof(BoxCollider));
		GameObject shell = Thing("shell", new Vector3(0, 0, 5), typeof(CapsuleCollider), typeof(Rigidbody), typeof(AudioSource), script);
		Component sound = shell.GetComponent(script);
		// Each script gets the clip in its first AudioClip field. The ?. sets the collider names
		// only on scripts that have that field.
		script.GetFields().First(f => f.FieldType == typeof(AudioClip)).SetValue(sound, new AudioClip { name = "shellDrop" });
		script.GetField("collisionColliderNames")?.SetValue(sound, new[] { "GroundCollider" });
		Assert.Contains("[audio] shellDrop", Play.Continue("frames 25"));
		shell.transform.position = new Vector3(0, 0, 5); // bounces up and falls again
		shell.rigidbody.velocity = Vector3.zero;
		// Raised and dropped again, the shell starts a new contact, but the sound plays only once.
		Assert.DoesNotContain("[audio] shellDrop", Play.Continue("frames 25"));
	}

	[Fact]
	public void TheCannonWithTwoBagsFiresItsBallWithTheGrownBlast()
	{
		// Fires once, then loads two powder bags and the ball, rams them and pulls the trigger,
		// with frames between each tap.
		string output = Play.Run("tap GUIFireButton\nframes 30\ntap PowderbagControl\nframes 120\ntap PowderbagControl\nframes 120\ntap CannonballControl\nframes 120\ntap RammerControl\nframes 150\ntap TriggerControl\nframes 100", level: "Cannon");
		Assert.DoesNotContain("[exception]", output);
		GameObject ball = Engine.Objects.Single(g => g.name == "FireGrenadePrefab(Clone)");
		Assert.Equal(1.8f, ball.GetComponent<SphereCollider>().radius, 3); // 1.5 + 0.15 a bag
		// The ball has been sent along +x.
		Assert.True(ball.rigidbody.velocity.x > 0);
	}

	[Fact]
	public void AThrownBottleMeetingTheGroundExplodesAfterItsDelay()
	{
		Play.Run("frames 2", level: "Bomb");
		Thing("Ground", new Vector3(0, -2, 5), typeof(BoxCollider));
		// The bottle's box spans y -0.5 to 0.5 and the ground's -2.5 to -1.5. At 2.5 units a
		// second it meets the ground 0.4 s in, and the blast is due 0.5 s after that.
		GameObject bottle = Thing("bottle", new Vector3(0, 0, 5), typeof(SphereCollider), typeof(Rigidbody), typeof(GroundCollision));
		GroundCollision fuse = bottle.GetComponent<GroundCollision>();
		fuse.constructorObject = Levels.Scripts.OfType<BombConstructor>().Single().gameObject;
		fuse.explodeIn = 0.5f;
		bottle.rigidbody.useGravity = false; // the level's gravity follows the tilt: thrown straight down
		bottle.rigidbody.velocity = new Vector3(0, -2.5f, 0);
		Assert.DoesNotContain("[audio] explode", Play.Continue("frames 40"));
		Assert.Contains("[audio] explode", Play.Continue("frames 30"));
	}

	[Fact]
	public void AShellMeetingTheRearGroundBlowsOnceAndHides()
	{
		Play.Run("frames 2", level: "M1915");
		GameObject rear = Thing("RearGround", new Vector3(0, 0, 5), typeof(BoxCollider), typeof(AudioSource), typeof(RearGroundCollider));
		rear.collider.isTrigger = true;
		RearGroundCollider blast = rear.GetComponent<RearGroundCollider>();
		blast.explosionSound = new AudioClip { name = "rearBlast" };
		blast.explosionSmoke = Thing("smoke", Vector3.zero, typeof(ParticleEmitter)).particleEmitter;
		blast.constructorObject = Levels.Scripts.OfType<M1915Constructor>().Single().gameObject;
		GameObject shell = Thing("shell", new Vector3(0, 0, 3), typeof(Renderer), typeof(Rigidbody));
		// The shell has no collider of its own. This child box finds the shell's rigidbody through
		// its parent, moves with it, and is what meets the rear ground.
		Thing("AmmoControl", new Vector3(0, 0, 3), typeof(BoxCollider)).transform.parent = shell.transform;
		shell.rigidbody.useGravity = false;
		shell.rigidbody.velocity = new Vector3(0, 0, 20);
		string output = Play.Continue("frames 8");
		// Exactly one blast line, with the shell's renderer turned off and 15 smoke particles
		// emitted.
		Assert.Single(output.Split('\n'), l => l == "[audio] rearBlast");
		Assert.False(shell.renderer.enabled);
		Assert.Equal(15, blast.explosionSmoke.emitted);
	}

	[Fact]
	public void TheFlameLoopsWhileFiringThenFadesOutAndHides()
	{
		Play.Run("tap GUIFireButton\nframes 30", level: "Flamer");
		FlamerConstructor gun = Levels.Scripts.OfType<FlamerConstructor>().Single();
		gun.ammo = 100; gun.pilotLit = true; // fuel in and the pilot lit, at the gun's screen
		gun.flameLoop.SetActive(false); // as the scene holds it until the flame is lit
		Play.Continue("drag GUIFireButton 0 0"); // held 11 frames, then let go
		Assert.Same(gun.flameLoop, gun.flameLoopScript.gameObject);
		// The offset before the flame is lit, compared below to show the loop moving.
		Vector2 was = Offset(gun.flameLoopScript);
		Play.Continue("frames 2");
		Assert.True(gun.flameLoop.active);
		Assert.NotEqual(was, Offset(gun.flameLoopScript));
		// Within 60 frames of the release the flame goes out, and its offset then stays put while
		// it is hidden.
		Play.Continue("frames 60");
		Assert.False(gun.flameLoop.active);
		was = Offset(gun.flameLoopScript);
		Play.Continue("frames 10");
		Assert.Equal(was, Offset(gun.flameLoopScript));
	}

	[Fact]
	public void TheMinigunLoopsRunWhileTheTriggerIsHeldAndStopAfter()
	{
		Play.Run("frames 2", level: "Minigun");
		MinigunConstructor gun = Levels.Scripts.OfType<MinigunConstructor>().Single();
		// All three looping objects stay hidden until FireGun runs with the trigger held.
		GameObject[] loops = { gun.barrelSpin, gun.muzzleFlash, gun.shells };
		Assert.All(loops, l => Assert.False(l.active));
		gun.triggerHeldDown = true; // the finger held on the fire control
		gun.StartCoroutine(gun.FireGun());
		Play.Continue("frames 60");
		Assert.All(loops, l => Assert.True(l.active));
		Vector2[] was = loops.Select(Offset).ToArray();
		Play.Continue("frames 1");
		// Each loop's offset has moved in a single frame.
		Assert.All(loops.Zip(was), p => Assert.NotEqual(p.Second, Offset(p.First)));
		gun.triggerHeldDown = false;
		// Once the trigger is released, all three are hidden again within 180 frames.
		Play.Continue("frames 180");
		Assert.All(loops, l => Assert.False(l.active));
	}

	[Theory]
	[InlineData(typeof(MinigunAmmoLoopScript))]
	[InlineData(typeof(AnimatedTextureExtendedUV))]
	public void ALoopThatTheSceneCarriesStepsItsTextureWhileItsObjectIsActive(Type script)
	{
		Play.Run("", level: "AK47");
		// Created active with a renderer, so the loop starts stepping at once; once the object is
		// inactive, its offset must stay the same.
		GameObject belt = Thing("belt", Vector3.zero, typeof(Renderer), script);
		Play.Continue("frames 1");
		Vector2 was = Offset(belt);
		Play.Continue("frames 2");
		Assert.NotEqual(was, Offset(belt));
		belt.SetActive(false);
		was = Offset(belt);
		Play.Continue("frames 5");
		Assert.Equal(was, Offset(belt));
	}

	[Theory]
	[InlineData(false, 1.5f)] // a second, then its extended death
	[InlineData(true, 2f)] // its own life
	public void ASpentObjectIsDestroyedAfterItsTime(bool specificLife, float seconds)
	{
		Play.Run("", level: "AK47");
		GameObject spent = new GameObject("spent");
		DestroyMe death = spent.AddComponent<DestroyMe>();
		death.specificLife = specificLife;
		death.extendedDeath = 0.5f;
		death.liveFor = 2f;
		// Taking 60 frames a second, two frames short of the time the object is still there, and
		// eight frames later it is gone.
		Play.Continue("frames " + (int)(seconds * 60 - 2));
		Assert.True(spent);
		Play.Continue("frames 8");
		Assert.False(spent);
	}

	[Fact]
	public void ABallMeetingTheCatcherIsDestroyedAndReloaded()
	{
		Play.Run("", level: "Blunderbuss");
		BlunderbussConstructor gun = Levels.Scripts.OfType<BlunderbussConstructor>().Single();
		GameObject catcher = Thing("catcher", new Vector3(0, 0, 5), typeof(BoxCollider), typeof(DestroyAmmo));
		catcher.collider.isTrigger = true;
		catcher.GetComponent<DestroyAmmo>().constructorObject = gun.gameObject;
		// Named as a fired clone would be. Its box meets the catcher's after one unit of travel.
		GameObject ball = Thing("Ball(Clone)", new Vector3(0, 0, 3), typeof(SphereCollider), typeof(Rigidbody));
		ball.rigidbody.useGravity = false;
		ball.rigidbody.velocity = new Vector3(0, 0, 20);
		int loaded = gun.ballsLoaded;
		Play.Continue("frames 10");
		Assert.False(ball);
		// Catching the ball puts one ball back into the gun.
		Assert.Equal(loaded + 1, gun.ballsLoaded);
	}

	[Fact]
	public void FollowTransformKeepsItsObjectOnTheTargetAndFpsShowsTheFrameRate()
	{
		Play.Run("", level: "AK47");
		GameObject target = Thing("target", new Vector3(1, 2, 3));
		FollowTransform follow = Thing("follower", Vector3.zero, typeof(FollowTransform)).GetComponent<FollowTransform>();
		follow.targetTransform = target.transform;
		GUIText fps = Thing("fps", Vector3.zero, typeof(GUIText), typeof(FPS)).guiText;
		Play.Continue("frames 2");
		target.transform.position = new Vector3(4, 5, 6);
		// After 40 frames the follower sits on the target's new position, and FPS shows 60.00 for
		// frames run at 60 a second.
		Play.Continue("frames 40");
		Assert.Equal(new Vector3(4, 5, 6), follow.transform.position);
		Assert.Equal("60.00", fps.text);
	}
}
