using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The gun screens M, each from its level: arm, work the action, fire, reload, settings, zoom, leave.</summary>
public class GunsMTests
{
	const string Arm = "frames 5\ntap GUIFireButton\nframes 30\n";
	/// <summary>A bolt's handle lifted and drawn back, pushed forward and turned down; the finger kept two pixels above where each level drag starts, as the handle drops once the finger goes below that.</summary>
	const string Bolt = "drag SlideControl -300 300\ndrag SlideControl -150 2\ndrag SlideControl 150 2\ndrag SlideControl 0 -150";

	static object Show(string field) { return Levels.Field(field); }

	/// <summary>The count of rounds: MaximM4 keeps its belt's in ammoGroup[1].</summary>
	static int Rounds() { return Show("ammoGroup") is int[] belt ? belt[1] : (int)Show("ammo"); }

	/// <summary>A row a gun: arm, work its action as its SlideTouch reads it (or load as its code asks), fire; the shot sound, the muzzle flash that the fire drives
	/// (none where a launcher's fire drives none), the count and the indicator's texture for it.</summary>
	[Theory]
	[InlineData("M1014", "drag SlideControl -150 0", "gunShot", 6)]
	[InlineData("M102", "", "soundMaker0", 0)]
	[InlineData("M14", "", "soundMaker0", 19)]
	[InlineData("M14EBR", "", "soundMaker0", 19)]
	[InlineData("M16A4", "drag SlideControl -300 0", "soundMaker0", 28)]
	[InlineData("M16", "drag SlideControl -600 0", "soundMaker0", 16)]
	[InlineData("M1887", "drag LeverControl 150 0\ndrag LeverControl -150 0", "gunShot", 4)]
	[InlineData("M1903", Bolt, "gunShot", 4)]
	[InlineData("M1915", "", "soundMaker0", 0)]
	[InlineData("M1928", "drag SlideControl -150 0", "soundMaker0", 49)]
	[InlineData("M1", "", "gunShot", 6)]
	[InlineData("M200", Bolt, "gunShot", 6)]
	[InlineData("M202A1", "tap FrontLidControl\nframes 30\ntap RearLidControl\nframes 30\ndrag HandleControl 600 0\nframes 10\ntap RearLidControl\nframes 30\ndrag HandleControl -600 0", "gunShot", 3)]
	[InlineData("M240", "drag SlideControl -300 0", "soundMaker0", 99)]
	[InlineData("M249", "drag SlideControl -300 0", "soundMaker0", 99)]
	[InlineData("M2", "drag SlideControl -600 0", "soundMaker0", 98)]
	[InlineData("M4A1", "drag SlideControl -300 0", "soundMaker0", 28)]
	[InlineData("M4", "drag SlideControl -300 0", "soundMaker0", 28)]
	[InlineData("M590Tactical", "drag SlideControl -150 0\ndrag SlideControl 150 0", "gunShot", 6)]
	[InlineData("M60", "drag SlideControl -600 0", "soundMaker0", 99)]
	[InlineData("M72", "tap GUISettingsButton\nframes 30\ntap unlimitedAmmoGUI\nframes 5\ntap background\nframes 30\ndrag SlideControl -600 0", "gunShot", 1)]
	[InlineData("M79", "tap GUISettingsButton\nframes 30\ntap unlimitedAmmoGUI\nframes 5\ntap background\nframes 30\n", "gunShot", 1)]
	[InlineData("M870", "drag SlideControl -150 0", "gunShot", 6)]
	[InlineData("M870Tactical", "drag SlideControl -150 0\ndrag SlideControl 150 0", "gunShot", 6)]
	[InlineData("M9", "drag SlideControl -300 0\ndrag DecockerControl 0 -20", "gunShot", 13)]
	[InlineData("MG3", "drag SlideControl -600 0", "soundMaker0", 99)]
	[InlineData("MGL140", "", "gunShot", 5, "tap GUIFireButton", null, null)]
	[InlineData("ML20", "", "soundMaker0", 0)]
	[InlineData("MP40", "drag SlideControl -300 0", "soundMaker0", 31)]
	[InlineData("MP44", "drag SlideControl -300 0", "soundMaker0", 28)]
	[InlineData("MP5K", "drag SlideControl -150 0", "soundMaker0", 28)]
	[InlineData("MP5Mark2", "drag SlideControl -150 0", "soundMaker0", 28)]
	[InlineData("MP5SD3", "drag SlideControl -150 0", "soundMaker0", 28)]
	[InlineData("MP7", "drag SlideControl -700 0", "soundMaker0", 18)]
	[InlineData("Mac11", "drag SlideControl -150 0", "soundMaker0", 29)]
	[InlineData("Magnum", "", "gunShot", 5)]
	[InlineData("Makarov", "drag SlideControl -300 0\ndrag DecockerControl 0 150", "gunShot", 6, "tap GUIFireButton", "ammo11")]
	[InlineData("Mateba6", "", "gunShot", 5)]
	[InlineData("MaximM4", "drag SlideControl -300 0", "soundMaker0", 249)]
	[InlineData("Mk38", "", "soundMaker0", 6)]
	[InlineData("Mortar", "tap GUISettingsButton\nframes 30\ntap unlimitedAmmoGUI\nframes 5\ntap background\nframes 30", "roundFalling", 1, "tap GUIFireButton\nframes 60")]
	[InlineData("MosinNagant", Bolt, "gunShot", 4)]
	[InlineData("M3", "drag SlideControl 0 150\ndrag HandleControl -100 0", "gunShot", 29)]
	[InlineData("M203", "drag GrenadeSlideControl 400 0\ntap GUIControlReload\nframes 60\ndrag GrenadeSlideControl -400 0", "gunShot", 6, "tap GUIFireButton", null, null)]
	[InlineData("Minigun", "", "soundMaker0", 570, "drag GUIFireButton 0 0 120", null, "muzzleFlash")]
	public void EachGunFiresAsItsCodeSays(string level, string action, string sound, int roundsAfter, string fire = "tap GUIFireButton", string countTexture = null, string flashField = "newMuzzleAnimationScript")
	{
		Play.Run(Arm + action + "\nframes 30", level: level);
		Assert.True((bool)Show("firstTouch"));
		object flash = flashField == null ? null : Show(flashField);
		string output = Play.Continue(fire);
		bool flashed = false;
		for (int frame = 0; frame < 40; frame++)
		{
			flashed |= flash is AnimatedTextureUV animation ? animation.animationIndex < 16 : flash is GameObject flashObject && flashObject.active;
			output += Play.Continue("frames 1");
		}
		Assert.True(flash == null || flashed, "the muzzle flash animates");
		Assert.Contains("[audio] " + sound + "\n", output);
		Assert.Equal(roundsAfter, Rounds());
		object indicator = Show("clipIndicator");
		Texture count = (indicator as GUITexture ?? (indicator as GameObject)?.guiTexture)?.texture;
		if (count != null) Assert.Equal(countTexture ?? "ammo" + roundsAfter, count.name);
	}

	/// <summary>A launcher on limited ammo fires the round that its scene holds loaded, with the sight up where its code asks for it (M72); the round gone, a second tap clicks empty.</summary>
	[Theory]
	[InlineData("M72", "drag SlideControl -600 0\nframes 5\n")]
	[InlineData("M79", "")]
	public void ALauncherFiresItsLoadedRoundThenClicksEmpty(string level, string sight)
	{
		Play.Run(Arm + sight, level: level);
		Assert.Contains("[audio] gunShot\n", Play.Continue("tap GUIFireButton\nframes 5"));
		Assert.False((bool)Show("missileInFirePosition"));
		string second = Play.Continue("tap GUIFireButton\nframes 5");
		Assert.Contains("[audio] emptyClick\n", second);
		Assert.DoesNotContain("gunShot", second);
	}

	/// <summary>A camera control whose gun has no constructor in this commit: it hides the touch pad, and once zoomed (the call that the missing constructor would make) the pad pans the camera.</summary>
	[Theory]
	[InlineData("M107")]
	[InlineData("M14Socom")]
	[InlineData("M38")]
	[InlineData("Mk11Mod0")]
	[InlineData("Mk18Mod0")]
	[InlineData("Mk43Mod0")]
	[InlineData("M4Tactical")]
	public void ACameraControlWithoutItsGunPansWithTheTouchPad(string level)
	{
		Play.Run("", level: level);
		PlayerPrefs.SetFloat("thumbstickDirection", 1f);
		Play.Continue("frames 5");
		MonoBehaviour control = Levels.Scripts[0];
		Assert.EndsWith("CameraControl", control.GetType().Name);
		Assert.True(((Joystick)Show("moveTouchPad")).touchPadHidden);
		control.SendMessage("SetZoom", true);
		Play.Continue("frames 60");
		float x = Camera.main.transform.position.x;
		Play.Continue("drag moveTouchPad 40 0");
		Assert.True(Camera.main.transform.position.x > x);
	}

	/// <summary>The reload control reloads a full magazine at once, or takes the old one out and a second tap or a shake seats the new one (the bump).</summary>
	[Theory]
	[InlineData("M4A1", "drag SlideControl -300 0", "", 30)]
	[InlineData("MP5K", "drag SlideControl -150 0", "", 30)]
	[InlineData("M1", "", "", 8)]
	[InlineData("M9", "drag SlideControl -300 0\ndrag DecockerControl 0 -20", "tap GUIControlReload", 15)]
	[InlineData("M14", "", "shake", 20)]
	[InlineData("M3", "drag SlideControl 0 150\ndrag HandleControl -100 0", "tap GUIControlReload", 30)]
	public void TheReloadControlReloadsAFullMagazine(string level, string action, string bump, int full)
	{
		Play.Run(Arm + action + "\nframes 30\ntap GUIFireButton\nframes 30", level: level);
		Assert.True((int)Show("ammo") < full);
		Play.Continue("tap GUIControlReload\nframes 120\n" + bump + "\nframes 60");
		Assert.Equal(full, (int)Show("ammo"));
	}

	/// <summary>The reload control tapped while the shot's trigger hold still runs starts no reload, and the magazine keeps its rounds.</summary>
	[Theory]
	[InlineData("Mac11", 29)]
	[InlineData("MP5Mark2", 28)]
	public void AReloadTappedWhileFiringKeepsTheRounds(string level, int rounds)
	{
		Play.Run(Arm + "drag SlideControl -150 0\nframes 30\ntap GUIFireButton\ntap GUIControlReload\nframes 120", level: level);
		Assert.Equal(rounds, (int)Show("ammo"));
	}

	/// <summary>The Minigun's reload tapped while the barrels still spin up refills the belt at once, and the belt leaves its reload scroll.</summary>
	[Fact]
	public void TheMinigunReloadedWhileFiringLeavesTheReloadScroll()
	{
		Play.Run(Arm + "drag GUIFireButton 0 0 10\ntap GUIControlReload\nframes 200", level: "Minigun");
		Assert.Equal(300, (int)Show("ammo"));
		Assert.False((bool)Show("ammoReloading"));
	}

	/// <summary>A single-shot launcher: the trigger held past the auto-fire wait fires its one round once, then clicks on the spent chamber.</summary>
	[Fact]
	public void TheML20sHeldTriggerFiresItsRoundOnce()
	{
		string output = Play.Run(Arm + "drag TriggerControl 0 0 60\nframes 30", level: "ML20");
		Assert.Single(output.Split('\n'), l => l.StartsWith("[audio] soundMaker"));
		Assert.Contains("[audio] emptyClick\n", output);
	}

	/// <summary>The M2 zoomed in fires by a drag of its trigger: each shot takes a round from the belt.</summary>
	[Fact]
	public void TheM2sZoomedTriggerTakesARoundEachShot()
	{
		Play.Run(Arm + "drag SlideControl -600 0\ntap GUIZoomButton\nframes 60", level: "M2");
		int before = (int)Show("ammo");
		string output = Play.Continue("drag TriggerControl 0 -300\nframes 30");
		int shots = output.Split('\n').Count(l => l.StartsWith("[audio] soundMaker"));
		Assert.True(shots > 0);
		Assert.Equal(before - shots, (int)Show("ammo"));
	}

	/// <summary>The settings panel: slow motion and back, unlimited ammo, the thumbstick direction kept; on guns whose controls are objects or GUI textures.</summary>
	[Theory]
	[InlineData("M4A1")]
	[InlineData("M3")]
	[InlineData("MP7")]
	[InlineData("M60")]
	public void TheSettingsPanelSetsSlowMotionUnlimitedAmmoAndTheThumbstick(string level)
	{
		Play.Run(Arm + "tap GUISettingsButton\nframes 30", level: level);
		Assert.True((bool)Show("isSettingsMenu"));
		Play.Continue("tap slowMoGUI\nframes 10");
		Assert.Equal(0.25f, Time.timeScale);
		Play.Continue("tap slowMoGUI\nframes 10");
		Assert.Equal(1f, Time.timeScale);
		Play.Continue("tap unlimitedAmmoGUI\nframes 5\ntap thumbstickControlGUI\nframes 5");
		Assert.True((bool)Show("unlimitedAmmo"));
		Assert.Equal(-1f, PlayerPrefs.GetFloat("thumbstickDirection"));
		Play.Continue("tap background\nframes 30");
		Assert.False((bool)Show("isSettingsMenu"));
	}

	/// <summary>Zoom narrows the field of view step by step and tells the camera control; a second tap goes back out (to the scene's own view, which the code names). M200 and M590Tactical zoom through camera controls named after other guns.</summary>
	[Theory]
	[InlineData("M4A1")]
	[InlineData("M3")]
	[InlineData("M200")]
	[InlineData("M590Tactical")]
	public void ZoomNarrowsTheViewStepByStepAndBack(string level)
	{
		Play.Run(Arm, level: level);
		float wide = Camera.main.fieldOfView;
		Play.Continue("tap GUIZoomButton\nframes 2");
		float step = Camera.main.fieldOfView;
		Play.Continue("frames 60");
		float zoomed = Camera.main.fieldOfView;
		Assert.True(zoomed < step && step < wide);
		MonoBehaviour control = Levels.Scripts[0];
		Assert.True((bool)control.GetType().GetField("zoomedIn").GetValue(control));
		Play.Continue("tap GUIZoomButton\nframes 60");
		Assert.False((bool)control.GetType().GetField("zoomedIn").GetValue(control));
		Assert.True(Camera.main.fieldOfView > zoomed);
	}

	/// <summary>Leaving saves the rack to go back to and loads Loading: Escape, or the back-to-selection control in the settings where the gun reads no Escape.</summary>
	[Theory]
	[InlineData("M4A1", "key Escape", "GunSelection3")]
	[InlineData("M24", "key Escape", "GunSelection4")]
	[InlineData("Molotov", "key Escape", "GunSelection3")]
	[InlineData("M590Tactical", "tap GUISettingsButton\nframes 30\ntap GUIControlSelectGun", "GunSelection3")]
	[InlineData("MP5SD3", "tap GUISettingsButton\nframes 30\ntap GUIControlSelectGun", "GunSelection3")]
	public void LeavingSavesTheRackAndLoadsLoading(string level, string leave, string rack)
	{
		string output = Play.Run("frames 5\ntap background\nframes 30\n" + leave + "\nframes 2", level: level);
		Assert.Equal(rack, PlayerPrefs.GetString("LoadLevel"));
		Assert.Matches(@"\[level\] Loading|level Loading is not in this build", output);
	}

	/// <summary>The tutorial button shows the first text; working the action steps it on.</summary>
	[Theory]
	[InlineData("M4A1", "drag SlideControl -300 0", 3)]
	[InlineData("M590Tactical", "drag SlideControl -300 0", 2)]
	public void TheTutorialStepsItsTextsWithTheAction(string level, string action, int step)
	{
		Play.Run(Arm + "tap GUITutorialButton\nframes 30", level: level);
		Assert.True((bool)Show("isTutorialOn"));
		Assert.Equal("tutorialStep1", TutorialText());
		Play.Continue(action + "\nframes 30");
		Assert.Equal("tutorialStep" + step, TutorialText());
	}

	static string TutorialText()
	{
		object text = Show("tutorialText");
		return (text as GUITexture ?? ((GameObject)text).guiTexture).texture.name;
	}

	/// <summary>The other-side control turns the view round and back, on guns whose controls are objects or GUI textures.</summary>
	[Theory]
	[InlineData("M4A1")]
	[InlineData("M3")]
	public void TheOtherSideControlTurnsTheViewAndBack(string level)
	{
		Play.Run(Arm + "tap otherSideGUI\nframes 120", level: level);
		Assert.False((bool)Show("viewNormal"));
		Play.Continue("tap otherSideGUI\nframes 120");
		Assert.True((bool)Show("viewNormal"));
	}

	/// <summary>An accessory from the settings' accessories tab: the silencer swaps the shot's sound sources for the silenced ones.</summary>
	[Fact]
	public void TheSilencerFromTheAccessoriesTabSilencesTheShot()
	{
		Play.Run(Arm + "drag SlideControl -300 0\nframes 30\ntap GUISettingsButton\nframes 30\ntap GUIControlAccessoriesTab\nframes 10\ntap silencerAttachedGUI\nframes 10\ntap GUIControlCloseMenu\nframes 30", level: "M4A1");
		Assert.True((bool)Show("silencerAttached"));
		Assert.False((bool)Show("isSettingsMenu"));
		AudioSource silenced = (AudioSource)Show("silencedSound1");
		Assert.Same(silenced, ((AudioSource[])Show("soundMaker"))[0]);
		Play.Continue("tap GUIFireButton\nframes 20");
		Assert.True(silenced.isPlaying);
	}

	/// <summary>The stick grenade: swiping the cap down unscrews it until it drops off; a shake drops the cord out; a pull down the cord, held past the ball's
	/// pull, lights the fuse, and the grenade explodes four seconds on.</summary>
	[Fact]
	public void TheStickGrenadesCapUnscrewsAShakeDropsTheCordAndAPullSetsItOff()
	{
		string output = Play.Run("frames 5\ntap background\nframes 30\n" + string.Concat(Enumerable.Repeat("drag LidControl 0 -400\n", 7)) + "frames 120", level: "M24");
		Assert.Contains("[audio] lidScrew\n", output);
		Assert.Contains("[audio] lidDrop\n", output);
		Assert.False((bool)Show("lidOn"));
		Play.Continue("shake\nframes 200");
		Assert.True((bool)Show("ballOut"));
		output = Play.Continue("drag StringControl 0 -300 60");
		Assert.Contains("[audio] fuseBurn\n", output);
		Assert.True((bool)Show("detonationStarted"));
		output = Play.Continue("frames 250");
		Assert.Contains("[audio] explode\n", output);
		Assert.True((bool)Show("exploded"));
	}

	/// <summary>The Molotov: the match box gives a match, rubbed along the strip until it lights; the lit match lights the rag, and the release throws the bottle.</summary>
	[Fact]
	public void TheMolotovIsLitFromAStruckMatchAndThrownOnRelease()
	{
		Play.Run("frames 5\ntap background\nframes 30\ntap MatchBoxCollider\nframes 150\ndrag MatchControl -160 343\ndrag MatchControl 68 0\ndrag MatchControl 68 0", level: "Molotov");
		string output = Play.Continue("drag MatchControl 20 0\ndrag MatchControl -20 0\ndrag MatchControl 20 0");
		Assert.Contains("[audio] matchFlickSound\n", output);
		Assert.Contains("[audio] matchLightSound\n", output);
		output = Play.Continue("drag MatchControl -67 12");
		Assert.Contains("[audio] molotovLightSound\n", output);
		Assert.True((bool)Show("isAlight"));
		Assert.True((bool)Show("isThrown"));
		Assert.True(((Rigidbody)Show("bottleRigidBody")).useGravity);
	}

	/// <summary>From the store build's start: the gun rack, the gun picked on its page, Loading, then the gun's own level, armed by a tap.</summary>
	[Theory]
	[InlineData("", "MagnumButton", "Magnum", typeof(MagnumConstructor))]
	[InlineData("drag GunPagesCollider -800 0\nframes 60\n", "M16Button", "M16", typeof(M16Constructor))]
	public void AGunPickedOnItsPageOfTheRackLoadsItsLevel(string page, string button, string level, Type constructor)
	{
		string output = Play.Run("frames 45\nframes 30\ntap GUITextureTouchScreen\nframes 10\ntap GUITextureTouchScreen\nframes 60\n" + page + "tap " + button + "\nframes 45\ntap background\nframes 30\nlevel");
		Assert.Matches(@"\[level\] GunSelection4\n[\s\S]*\[level\] Loading\n[\s\S]*\[level\] " + level + "\n", output);
		Assert.Equal(level, PlayerPrefs.GetString("LoadLevel"));
		Assert.Contains("level " + level + "\n", output);
		Assert.Contains(Levels.Scripts, constructor.IsInstanceOfType);
		Assert.True((bool)Show("firstTouch"));
	}
}
