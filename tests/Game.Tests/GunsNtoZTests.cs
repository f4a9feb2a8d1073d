using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The gun screens N to Z, each run from its level as a user would: arm, work the action, fire, reload, set up, zoom, leave.</summary>
public class GunsNtoZTests
{
	const string Arm = "tap GUIFireButton\nframes 30\n";

	static string Run(string level, string commands) { return Play.Run(Arm + commands + "\nframes 30", level: level); }

	/// <summary>PIAT: the bomb is dragged round to the left end, up to the barrel's height, in, and forward to lock.</summary>
	const string LoadBomb = "drag Bomb 420 300\ndrag Bomb 0 150\ndrag Bomb 0 38\ndrag Bomb -220 0\ndrag Bomb -220 0\nframes 30\n";

	/// <summary>RPG7: the safety taken off, the rocket drawn out to the right and up to the barrel's height (the camera pans after it), then, the pan done, pushed in and forward till it locks.</summary>
	const string LoadRocket = "drag SafetyControl 0 -40\ndrag Missile 640 440\nframes 30\ndrag Missile -640 0 64\nframes 30";

	/// <summary>The level's gun fires: the first tap armed the screen, working the action chambered a round (the PIAT's bomb loaded and its spring drawn), the fire button spends it with the shot sound.</summary>
	[Theory]
	[InlineData("NavyFlintlock", "drag HammerControl -20 0\nframes 10\ndrag HammerControl -20 0", "gunShot", "isChambered")]
	[InlineData("OldColtConversion", "drag SlideControl -200 0", "gunShot", "ammo")]
	[InlineData("P08", "drag SlideControl -200 0", "gunShot", "ammo")]
	[InlineData("P226", "drag SlideControl -200 0", "gunShot", "ammo")]
	[InlineData("P38", "drag DecockerControl 0 20\ndrag SlideControl -500 0", "gunShot", "ammo")]
	[InlineData("P90", "drag SlideControl -200 0", "soundMaker0", "ammo")]
	[InlineData("P99", "drag SlideControl -200 0", "gunShot", "ammo")]
	[InlineData("PIAT", LoadBomb + "drag SlideControl -590 0", "gunShot", "missileInFirePosition")]
	[InlineData("PPK", "drag SlideControl -400 0", "gunShot", "ammo")]
	[InlineData("PPSH41", "drag SlideControl -200 0", "soundMaker0", "ammo")]
	[InlineData("PocketFlintlock", "drag HammerControl -20 0\nframes 10\ndrag HammerControl -20 0", "gunShot", "isChambered")]
	[InlineData("RPG7", "tap GUISettingsButton\nframes 60\ntap unlimitedAmmoGUI\nframes 5\ntap GUISettingsButton\nframes 60\ndrag SafetyControl 0 -40", "gunShot", "missileInFirePosition")]
	[InlineData("RPG7", LoadRocket, "gunShot", "missileInFirePosition")]
	[InlineData("RevolvingRifle", "drag SlideControl -200 0", "gunShot", "ammo")]
	[InlineData("SKS", "frames 1", "gunShot", "ammo")]
	[InlineData("SMG", "drag SlideControl -200 0", "soundMaker0", "ammo")]
	[InlineData("SR25", "drag SlideControl -400 0", "soundMaker0", "ammo")]
	[InlineData("SVT40", "frames 1", "gunShot", "ammo")]
	[InlineData("SW357", "drag SlideControl -200 0", "gunShot", "ammo")]
	[InlineData("SWModel3", "drag SlideControl -200 0", "gunShot", "ammo")]
	[InlineData("Sharps1874", "tap HammerControl", "gunShot", "ammo")]
	[InlineData("Shotgun", "drag SlideControl -100 0\nframes 20\ndrag SlideControl 100 0", "gunShot", "chambered")]
	[InlineData("Spas12", "drag SlideControl -100 0\nframes 20\ndrag SlideControl 100 0", "gunShot", "ammo")]
	[InlineData("Sten", "drag SlideControl -200 0", "soundMaker0", "ammo")]
	[InlineData("SuperV", "drag SlideControl -200 0", "soundMaker0", "ammo")]
	[InlineData("Tar21", "drag SlideControl -400 0", "soundMaker0", "ammo")]
	[InlineData("50CalTurret", "frames 1", "soundMaker0", "ammo")]
	[InlineData("UMP45", "drag SlideControl -400 0", "soundMaker0", "ammo")]
	[InlineData("USP", "drag SlideControl -200 0", "soundMaker0", "ammo")]
	[InlineData("Uzi", "drag SlideControl -400 0", "soundMaker0", "ammo")]
	[InlineData("UziSMG", "drag SlideControl -400 0", "soundMaker0", "ammo")]
	[InlineData("Volcanic", "drag LeverControlControl 100 0\nframes 20\ndrag LeverControlControl -100 0", "soundMaker0", "chambered")]
	[InlineData("Vz61", "drag SlideControl -400 0", "soundMaker0", "ammo")]
	[InlineData("ZIS3", "frames 1", "soundMaker0", "ammo")]
	public void TheFireButtonDoesWhatTheGunsFireDoes(string level, string work, string shot, string spent)
	{
		Run(level, work);
		object before = Levels.Field(spent);
		AnimatedTextureUV flash = Levels.Field("newMuzzleAnimationScript") as AnimatedTextureUV;
		string output = Play.Continue("tap GUIFireButton");
		bool flashed = false;
		for (int frame = 0; frame < 40; frame++)
		{
			output += Play.Continue("frames 1");
			flashed |= flash != null && flash.animationIndex < 16;
		}
		Assert.True(flash == null || flashed, "the muzzle flash animates");
		Assert.Contains("[audio] " + shot, output);
		if (before is int rounds)
		{
			Assert.Equal(rounds - 1, Levels.Field(spent));
			Texture indicator = ((GUITexture)Levels.Field("clipIndicator")).texture;
			if (indicator != null) Assert.Equal("ammo" + (rounds - 1), indicator.name);
		}
		else Assert.Equal((true, false), ((bool)before, (bool)Levels.Field(spent)));
	}

	const string Cock = "drag SlideControl -200 0\nframes 30\ntap GUIFireButton\nframes 60";
	/// <summary>The revolvers' cylinder opened, and the rounds dragged in from the one that the finger starts on (all six), then closed with a shake.</summary>
	const string Revolver = "tap GUIControlReload\nframes 30\ndrag ReloadControl 150 0 ";

	[Theory]
	[InlineData("P226", "drag SlideControl -200 0\nframes 30\ntap GUIFireButton", "tap GUIControlReload\nframes 150\ntap GUIControlReload", 15)]
	[InlineData("SKS", "tap GUIFireButton", "tap GUIControlReload", 10)]
	[InlineData("Shotgun", "drag SlideControl -100 0\nframes 20\ndrag SlideControl 100 0\nframes 30\ntap GUIFireButton", "tap GUIControlReload", 7)]
	[InlineData("50CalTurret", "tap GUIFireButton", "tap GUIControlReload\nframes 150\ntap GUIControlReload", 150)]
	[InlineData("ZIS3", "tap GUIFireButton", "tap GUIControlReload", 1)]
	[InlineData("SW357", Cock, Revolver + "GUIControl6Move\nframes 60\nshake", 6)]
	[InlineData("SWModel3", Cock, Revolver + "GUIControlBullet1\nframes 60\nshake", 6)]
	[InlineData("RevolvingRifle", Cock, Revolver + "GUIControlBullet1\nframes 60\nshake", 6)]
	public void TheReloadControlFillsTheGunAsItsCodeSays(string level, string fire, string reload, int full)
	{
		Run(level, fire);
		Assert.True((int)Levels.Field("ammo") < full);
		Play.Continue(reload + "\nframes 150");
		Assert.Equal(full, Levels.Field("ammo"));
	}

	/// <summary>A reload tapped while the shot still holds the gun (isFiring) is refused: the magazine keeps its rounds.</summary>
	[Theory]
	[InlineData("OldColtConversion", "drag SlideControl -200 0")]
	[InlineData("P38", "drag DecockerControl 0 20\ndrag SlideControl -500 0")]
	[InlineData("P90", "drag SlideControl -200 0")]
	[InlineData("UziSMG", "drag SlideControl -400 0\nframes 30")]
	[InlineData("AG36", "drag SlideControl -400 0\nframes 30")]
	public void AReloadTappedDuringTheShotIsRefusedAndKeepsTheRounds(string level, string work)
	{
		Run(level, work);
		int rounds = (int)Levels.Field("ammo");
		Play.Continue("tap GUIFireButton\ntap GUIControlReload\nframes 200");
		Assert.Equal(rounds - 1, Levels.Field("ammo"));
	}

	/// <summary>PPK: one round left in the magazine and the hammer let down by the decocker, the double-action pull fires and feeds that round; the slide does not lock back on it.</summary>
	[Fact]
	public void ADoubleActionShotWithOneRoundLeftFeedsItAndLeavesTheSlideForward()
	{
		Run("PPK", "drag SlideControl -400 0\nframes 30\n" + string.Concat(Enumerable.Repeat("tap GUIFireButton\nframes 60\n", 4)) + "tap DecockerControl\nframes 30\ntap DecockerControl");
		Assert.Equal((1, false), ((int)Levels.Field("ammo"), (bool)Levels.Field("isCocked")));
		Play.Continue("tap GUIFireButton\nframes 60");
		Assert.Equal((0, true), ((int)Levels.Field("ammo"), (bool)Levels.Field("chambered")));
		Assert.False((bool)Levels.Field("topLock"));
	}

	/// <summary>The settings, whether the gun holds its GUI textures in fields (P90) or finds them by path (P08, Vz61).</summary>
	[Theory]
	[InlineData("P90")]
	[InlineData("P08")]
	[InlineData("Vz61")]
	public void TheSettingsPanelSetsSlowMotionUnlimitedAmmoAndTheThumbstick(string level)
	{
		Run(level, "tap GUISettingsButton\nframes 60\ntap slowMoGUI\nframes 5");
		Assert.True((bool)Levels.Field("isSettingsMenu"));
		Assert.Equal(0.25f, Time.timeScale);
		Play.Continue("tap unlimitedAmmoGUI\nframes 10\ntap thumbstickControlGUI\nframes 10\ntap slowMoGUI\nframes 10");
		Assert.Equal(1f, Time.timeScale);
		Assert.True((bool)Levels.Field("unlimitedAmmo"));
		Assert.Equal(-1f, PlayerPrefs.GetFloat("thumbstickDirection"));
		Play.Continue("tap background\nframes 30");
		Assert.False((bool)Levels.Field("isSettingsMenu"));
	}

	[Theory]
	[InlineData("P08")]
	[InlineData("USP")]
	public void TheTutorialButtonShowsTheTextsAndTheOtherSideTurnsTheGun(string level)
	{
		Run(level, "tap GUITutorialButton\nframes 5");
		Assert.True((bool)Levels.Field("isTutorialOn"));
		Play.Continue("tap GUITutorialButton\nframes 5\ntap otherSideGUI\nframes 90");
		Assert.False((bool)Levels.Field("isTutorialOn"));
		Assert.False((bool)Levels.Field("viewNormal"));
	}

	/// <summary>Zoom steps the field of view in and back out; USP's constructor reaches its own camera control.</summary>
	[Theory]
	[InlineData("P90")]
	[InlineData("USP")]
	[InlineData("SWModel3")]
	[InlineData("Volcanic")]
	public void TheZoomButtonStepsTheFieldOfViewInAndBack(string level)
	{
		Run(level, "");
		float normal = Camera.main.fieldOfView;
		Play.Continue("tap GUIZoomButton\nframes 2");
		float stepping = Camera.main.fieldOfView;
		Play.Continue("frames 60");
		Assert.True(Camera.main.fieldOfView < stepping && stepping < normal);
		MonoBehaviour cameraControl = Levels.Scripts.Single(s => s.GetType().Name.EndsWith("CameraControl"));
		Assert.True((bool)cameraControl.GetType().GetField("zoomedIn").GetValue(cameraControl));
		Play.Continue("tap GUIZoomButton\nframes 60");
		Assert.False((bool)cameraControl.GetType().GetField("zoomedIn").GetValue(cameraControl));
		Assert.True(Camera.main.fieldOfView > stepping);
	}

	/// <summary>Leaving saves the rack to go back to and loads the loading screen: by Escape, or by the back-to-selection control where the gun has no Escape (USP) or names another rack (PIAT).</summary>
	[Theory]
	[InlineData("P90", "key Escape", "GunSelection3")]
	[InlineData("SMG", "key Escape", "GunSelection4")]
	[InlineData("USP", "tap GUISettingsButton\nframes 60\ntap GUIControlSelectGun", "GunSelection3")]
	[InlineData("PIAT", "tap GUISettingsButton\nframes 60\ntap GUIControlSelectGun", "GunSelection4")]
	[InlineData("TNT", "tap GUISettingsPanel", "GunSelection3")]
	public void LeavingSavesTheRackAndLoadsTheLoadingScreen(string level, string leave, string rack)
	{
		string output = Run(level, leave);
		Assert.Equal(rack, PlayerPrefs.GetString("LoadLevel"));
		Assert.Matches(@"\[level\] Loading|level Loading is not in this build", output);
	}

	/// <summary>Scar's camera control, with no constructor in this build, runs on its level: once zoomed in, as its gun would set it, the camera pans with the touch pad.</summary>
	[Fact]
	public void ACameraControlWithoutItsGunPansWithTheTouchPad()
	{
		Play.Run("frames 2", level: "Scar");
		ScarCameraControl control = Levels.Scripts.OfType<ScarCameraControl>().Single();
		Assert.True(control.moveTouchPad.touchPadHidden);
		control.SetZoom(true);
		Vector3 before = Camera.main.transform.position;
		Play.Continue("frames 30\ndrag moveTouchPad 40 0");
		Assert.True(Camera.main.transform.position.x > before.x);
	}

	/// <summary>The flintlocks: the reload button tilts the gun, the flask dragged over the pan pours, the ramrod dragged down seats the charge and the gun comes back level.</summary>
	[Theory]
	[InlineData("NavyFlintlock")]
	[InlineData("PocketFlintlock")]
	public void TheFlaskAndTheRamrodLoadTheFlintlock(string level)
	{
		Run(level, "drag HammerControl -20 0\nframes 10\ndrag HammerControl -20 0\nframes 30\ntap GUIFireButton\nframes 100");
		Assert.False((bool)Levels.Field("isChambered"));
		Play.Continue("tap clipIndicator\nframes 60\ndrag FlaskControl -260 -30\nframes 120\ndrag SlideControl 0 60\nframes 300");
		Assert.True((bool)Levels.Field("isChambered"));
		Assert.False((bool)Levels.Field("isTilted"));
	}

	/// <summary>TNT has no camera control: a tap on the match box takes out a match, struck on the strip it lights, held to the fuse it lights the stick, which the release throws and which blows up.</summary>
	[Fact]
	public void TheMatchLightsTheFuseAndTheStickIsThrownAndBlowsUp()
	{
		// The finger's first sweep over the match, while the box opens, lays the match's made collider over the whole way it goes.
		string output = Run("TNT", "tap MatchBoxCollider\ndrag MatchControl 200 0\nframes 150\ndrag MatchControl -18 0\ndrag MatchControl -52 6");
		Assert.Contains("[audio] matchLightSound", output);
		Assert.Contains("[audio] molotovLightSound", output);
		Assert.True((bool)Levels.Field("isThrown"));
		output += Play.Continue("frames 200");
		Assert.Contains("[audio] explode", output);
		// Lit 2.65 s before the blast, the fuse's loop plays after the light sound and its 25 ms, then once a clip.
		Assert.Equal(5, output.Split('\n').Count(l => l == "[audio] fuseLoopSound"));
	}

	static object GunField(string name)
	{
		MonoBehaviour gun = Levels.Scripts.Single(s => s.GetType().Name.EndsWith("Constructor"));
		return gun.GetType().GetField(name).GetValue(gun);
	}

	/// <summary>The accessories tab of the settings fits or takes off what the gun offers.</summary>
	[Theory]
	[InlineData("P90", "silencerGUI", "silenced")]
	[InlineData("Vz61", "silencerAttachedGUI", "silenced")]
	[InlineData("SuperV", "scopeAttachedGUI", "scopeAttached")]
	[InlineData("SR25", "bipodHit", "bipodActive")]
	public void TheAccessoriesTabFitsAndTakesOffAnAccessory(string level, string control, string fitted)
	{
		Run(level, "tap GUISettingsButton\nframes 60\ntap GUIControlAccessoriesTab\nframes 20");
		bool before = (bool)GunField(fitted);
		Play.Continue("tap " + control + "\nframes 60");
		Assert.Equal(!before, (bool)GunField(fitted));
	}

	/// <summary>With nothing chambered the fire button clicks and spends nothing: a magazine gun never racked, a single shot already fired.</summary>
	[Theory]
	[InlineData("P90", "frames 1", 50)]
	[InlineData("Sharps1874", "tap HammerControl\nframes 20\ntap GUIFireButton\nframes 60\ntap HammerControl\nframes 20", 0)]
	public void AnEmptyChamberClicks(string level, string work, int rounds)
	{
		Run(level, work);
		string output = Play.Continue("tap GUIFireButton\nframes 30");
		Assert.Contains("[audio] emptyClick", output);
		Assert.DoesNotContain("[audio] gunShot", output);
		Assert.DoesNotContain("[audio] soundMaker", output);
		Assert.Equal(rounds, Levels.Field("ammo"));
	}

	/// <summary>From the start: the store build opens the rack, the drags turn to the gun's page, its button loads it through the loading screen, and the gun fires.</summary>
	[Theory]
	[InlineData(1, "ShotgunButton", "Shotgun", typeof(ShotgunConstructor))]
	[InlineData(3, "Spas12Button", "Spas12", typeof(Spas12Constructor))]
	public void AGunPickedOnItsPageOfTheRackLoadsItsLevel(int pages, string button, string level, System.Type constructor)
	{
		string turn = string.Concat(Enumerable.Repeat("drag GunPagesCollider -800 0\nframes 60\n", pages));
		Play.Run("frames 50\nframes 30\ntap GUITextureTouchScreen\nframes 10\ntap GUITextureTouchScreen\nframes 60\n" + turn + "tap " + button + "\nframes 40");
		Assert.Equal(level, Application.loadedLevelName);
		Assert.Contains(Levels.Scripts, constructor.IsInstanceOfType);
		string output = Play.Continue("tap background\nframes 10\ndrag SlideControl -100 0\nframes 20\ndrag SlideControl 100 0\nframes 30\ntap GUIFireButton\nframes 30");
		Assert.Contains("[audio] gunShot", output);
	}

	/// <summary>SuperV: the trigger pulled in the zoomed view spends one round, as the fire button does.</summary>
	[Fact]
	public void TheSuperVTriggerPulledZoomedInSpendsOneRound()
	{
		string output = Run("SuperV", "drag SlideControl -200 0\nframes 30\ntap GUIZoomButton\nframes 60\ndrag TriggerControl -700 0\nframes 60");
		Assert.Single(output.Split('\n'), l => l.StartsWith("[audio] soundMaker"));
		Assert.Equal(28, Levels.Field("ammo"));
	}

	/// <summary>ZIS3: the trigger held past the auto-fire wait does not fire the spent round again; it clicks.</summary>
	[Fact]
	public void TheZIS3TriggerHeldDoesNotFireTheSpentRoundAgain()
	{
		string output = Run("ZIS3", "drag TriggerControl 0 0 60\nframes 60");
		Assert.Single(output.Split('\n'), l => l.StartsWith("[audio] soundMaker"));
		Assert.Contains("[audio] emptyClick", output);
	}
}
