using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The gun screens 0-9 and A to L, each from its own level.</summary>
public class GunsAtoLTests
{
	const string Arm = "tap GUIFireButton\nframes 30\n";
	const string Rack = "drag SlideControl -500 0\nframes 30\n";
	const string Hammer = "drag HammerControl -300 0\nframes 60\n";
	const string Unlimited = "tap GUISettingsButton\nframes 60\ntap unlimitedAmmoGUI\nframes 5\ntap background\nframes 60\n";
	const string Valve = "drag WheelControlTop -100 0\n";
	const string Fire = "tap GUIFireButton\nframes 30";
	/// <summary>The grenade's pin pulled up from its touch zone, one finger, a drag at a time: with the handle not held it flies off.</summary>
	const string PullThePin = "drag GUIControlPin 0 150\ndrag GUIControlPin 0 150\ndrag GUIControlPin 0 150\ndrag GUIControlPin 0 150\n";
	/// <summary>The bomb's match up to the box's strike strip, struck along it till it lights, and held to the bottle's cloth: it blows 3 s after the light sound ends.</summary>
	const string Strike = "drag MatchControl 60 343\ndrag MatchControl -60 0\ndrag MatchControl -16 0\ndrag MatchControl -54 24\nframes 240";

	/// <summary>Load the gun's level, arm it, work its action as the gun asks, then fire: the fire's sound plays and the field that the shot changes changes.</summary>
	[Theory]
	[InlineData("21K", Arm, Fire, "soundMaker0", "ammo", "1", "0", null)]
	[InlineData("AA12", Arm + Rack, Fire, "gunShot", "ammo", "20", "19", "ammo19")]
	[InlineData("ACR", Arm + Rack, Fire, "soundMaker0", "ammo", "29", "28", "ammo28")]
	[InlineData("AG36", Arm + Rack, Fire, "soundMaker0", "ammo", "29", "28", "ammo28")]
	[InlineData("AK47", "tap GUIControlFire\nframes 30\n" + Rack, "tap GUIControlFire\nframes 30", "soundMaker0", "ammo", "29", "28", "ammo28")]
	[InlineData("AK74", Arm + Rack, Fire, "soundMaker0", "ammo", "29", "28", "ammo28")]
	[InlineData("AT4", Arm + Unlimited, Fire, "gunShot", "grenadeLaunched", "False", "True", null)]
	[InlineData("AUG", Arm + Rack, Fire, "soundMaker0", "ammo", "29", "28", "ammo28")]
	[InlineData("AutoMag180", Arm + "drag SlideControl -600 0\nframes 30", Fire, "gunShot", "ammo", "7", "6", "ammo6")]
	[InlineData("AZP57mm", Arm, Fire, "soundMaker0", "ammo", "12", "11", null)]
	[InlineData("Arwen37", Arm + Unlimited, Fire, "gunShot", "currentChamber", "0", "1", null)]
	[InlineData("Arx", "tap GUIControlFire\nframes 30\n" + Rack, "tap GUIControlFire\nframes 30", "soundMaker0", "ammo", "29", "28", "ammo28")]
	[InlineData("B30", Arm + Rack, Fire, "soundMaker0", "ammo", "249", "248", null)]
	[InlineData("BattleBat", "tap barbWireButton\nframes 90", "shake\nframes 30", "breakSound", "broken", "False", "True", null)]
	[InlineData("Awp", Arm + "drag SlideControl -500 30\nframes 30\ndrag SlideControl 500 30\nframes 30\ndrag SlideControl 0 -30\nframes 30", Fire, "gunShot", "chamberedIsSpent", "False", "True", null)]
	[InlineData("Bazooka", Arm + Unlimited, Fire, "gunShot", "grenadeLaunched", "False", "True", null)]
	[InlineData("Blunderbuss", Arm + Hammer, Fire, "gunShot", "isChambered", "True", "False", null)]
	[InlineData("Bofors", Arm, Fire, "soundMaker0", "ammo", "6", "5", null)]
	[InlineData("Bomb", "tap MatchBoxCollider\nframes 5\ntap MatchBoxCollider\nframes 140", Strike, "explode", "exploded", "False", "True", null)]
	[InlineData("Bren", Arm + Rack, Fire, "soundMaker0", "ammo", "29", "28", "ammo28")]
	[InlineData("BrownBess", Arm + Hammer + Hammer, Fire, "gunShot", "isChambered", "True", "False", null)]
	[InlineData("BrowningHP", Arm + "drag DecockerControl 0 100\nframes 30\n" + Rack, Fire, "gunShot", "ammo", "9", "8", "ammo8")]
	[InlineData("CDS38", Arm + Rack, Fire, "gunShot", "ammo", "6", "5", "ammo5")]
	[InlineData("Cannon", Arm + "tap PowderbagControl\nframes 120\ntap CannonballControl\nframes 120\ntap RammerControl\nframes 150", "tap TriggerControl\nframes 100", "cannonExplosionSound", "grenadeLaunched", "False", "True", null)]
	[InlineData("Chainsaw", Arm + "shake\nframes 200", Fire, "rev", "revPlaying", "False", "True", null)]
	[InlineData("Colt", Arm + Rack, Fire, "gunShot", "ammo", "6", "5", "ammo5")]
	[InlineData("Colt1851", Arm + Rack, Fire + "\nframes 30", "gunShot", "ammo", "6", "5", null)]
	[InlineData("Colt1860", Arm + Rack, Fire, "gunShot", "ammo", "6", "5", "ammo5")]
	[InlineData("Corrige1777", Arm + Hammer + Hammer, Fire, "gunShot", "isChambered", "True", "False", null)]
	[InlineData("Crossbow", Arm + Rack, Fire, "gunShot", "isCocked", "True", "False", null)]
	[InlineData("DP28", Arm + Rack, Fire, "soundMaker0", "ammo", "46", "45", "ammo45")]
	[InlineData("Deagle", Arm + Rack, Fire, "gunShot", "ammo", "7", "6", "ammo6")]
	[InlineData("Deringer", Arm + "drag HammerControl 0 -300\nframes 60", Fire, "gunShot", "ammo", "15", "14", "ammo2SU")]
	[InlineData("DoubleBarrel", Arm, Fire, "gunShot", "ammo", "2", "1", "ammoFrontTexture")]
	[InlineData("DoubleBarrelFlintlock", Arm + Hammer + Hammer, Fire, "gunShot", "isChambered", "True", "False", null)]
	[InlineData("Dragunov", Arm + Rack, Fire, "gunShot", "ammo", "9", "8", "ammo8")]
	[InlineData("F2000", Arm + Rack, Fire, "soundMaker0", "ammo", "29", "28", "ammo28")]
	[InlineData("FG42", Arm + Rack, Fire, "soundMaker0", "ammo", "20", "19", "ammo19")]
	[InlineData("FGM148", Arm + Unlimited, "tap TriggerControl\nframes 30", "gunShot", "missileFired", "False", "True", null)]
	[InlineData("FNFal", Arm + Rack, Fire, "soundMaker0", "ammo", "29", "28", "ammo28")]
	[InlineData("Famas", Arm + Rack, Fire, "soundMaker0", "ammo", "29", "28", "ammo28")]
	[InlineData("Flamer", Arm + "tap PilotControl\nframes 30\n" + Valve + Valve + Valve + Valve + Valve + "frames 200", "drag GUIFireButton 0 0", "gunShot", "ammo", "17", "17", null)]
	[InlineData("Flintlock50Cal", Arm + Hammer + Hammer, Fire, "gunShot", "isChambered", "True", "False", null)]
	[InlineData("G36C", Arm + Rack, Fire, "soundMaker0", "ammo", "29", "28", "ammo28")]
	[InlineData("GAU12", Arm, "drag GUIFireButton 0 0", "gunShot", "isFiring", "False", "True", null)]
	[InlineData("GAU4", Arm, "drag GUIFireButton 0 0", "gunShot", "windingUp", "False", "True", null)]
	[InlineData("Galil", Arm + Rack, Fire, "soundMaker0", "ammo", "29", "28", "ammo28")]
	[InlineData("Gatling", Arm, "drag GUIFireButton 0 0\ndrag GUIFireButton 0 0\nframes 30", "soundMaker0", "ammo", "50", "49", null)]
	[InlineData("Grenade", "tap GUIControlPin\nframes 5", PullThePin + "frames 200", "explode", "exploded", "False", "True", null)]
	[InlineData("Glock18", Arm + Rack, Fire, "gunShot", "ammo", "18", "17", "ammo17")]
	[InlineData("HK416", Arm + Rack, Fire, "soundMaker0", "ammo", "29", "28", "ammo28")]
	[InlineData("HK417", Arm + Rack, Fire, "soundMaker0", "ammo", "19", "18", "ammo18")]
	[InlineData("HKG3", Arm + Rack, Fire, "soundMaker0", "ammo", "19", "18", "ammo18")]
	[InlineData("HKGMG", Arm + "drag TiltControl -300 0\nframes 30", Fire, "soundMaker0", "ammo", "32", "31", null)]
	[InlineData("HKP8", Arm + Rack, Fire, "soundMaker0", "ammo", "14", "13", "ammo13")]
	[InlineData("Kar98", Arm + "tap GUIControlReload\nframes 300", Fire, "gunShot", "chamberedIsSpent", "False", "True", "ammo4")]
	[InlineData("L85A2", Arm + Rack, Fire, "soundMaker0", "ammo", "29", "28", "ammo28")]
	[InlineData("LR308", Arm + Rack, Fire, "soundMaker0", "ammo", "9", "8", "ammo8")]
	public void FiringDoesWhatTheGunsCodeDoes(string level, string ready, string fire, string sound, string field, string before, string after, string indicator)
	{
		Play.Run(ready, level: level);
		Assert.Equal(before, Levels.Describe(Levels.Field(field)));
		// The muzzle flash, where the gun has one, steps through the cells of its sheet (a quarter of it each) once the shot restarts it.
		Material flash = (Levels.Field("newMuzzleAnimationScript") as AnimatedTextureUV)?.renderer.material;
		if (flash != null) Assert.Equal(new Vector2(1f, 1f), flash.mainTextureScale);
		string output = Play.Continue(fire);
		if (flash != null) Assert.Equal(new Vector2(0.25f, 0.25f), flash.mainTextureScale);
		Assert.Contains("[audio] " + sound + "\n", output);
		Assert.Equal(after, Levels.Describe(Levels.Field(field)));
		if (indicator != null) Assert.Equal(indicator, ((GUITexture)Levels.Field("clipIndicator")).texture.name);
	}

	/// <summary>A launcher on limited ammo fires the round that its scene holds loaded; the round gone, a second tap clicks empty.</summary>
	[Theory]
	[InlineData("AT4")]
	[InlineData("Bazooka")]
	public void ALauncherFiresItsLoadedRoundThenClicksEmpty(string level)
	{
		Play.Run(Arm, level: level);
		Assert.Contains("[audio] gunShot\n", Play.Continue(Fire));
		Assert.Equal("False", Levels.Describe(Levels.Field("missileInFirePosition")));
		string second = Play.Continue(Fire);
		Assert.Contains("[audio] emptyClick\n", second);
		Assert.DoesNotContain("gunShot", second);
	}

	/// <summary>The store build from its start: the gun rack, the gun picked on its page, the loading screen, then the gun's level, handled.</summary>
	[Theory]
	[InlineData(1, "AK47Button", "AK47", "tap GUIControlFire\nframes 30\n" + Rack + "tap GUIControlFire\nframes 30", "ammo", "28")]
	[InlineData(2, "GrenadeButton", "Grenade", "tap GUIControlPin\nframes 5\n" + PullThePin + "frames 200", "exploded", "True")]
	public void AGunPickedInTheRackLoadsItsLevelThroughLoading(int pages, string button, string level, string handle, string field, string after)
	{
		string pastTitle = "frames 75\ntap GUITextureTouchScreen\nframes 10\ntap GUITextureTouchScreen\nframes 60\n";
		string output = Play.Run(pastTitle + string.Concat(Enumerable.Repeat("drag GunPagesCollider -800 0\nframes 60\n", pages)) + "tap " + button + "\nframes 45\ntap background\nframes 10");
		Assert.Contains("[level] GunSelection4\n", output);
		Assert.Contains("[audio] gunSelectedSound\n", output);
		Assert.Matches(@"\[level\] Loading\n(.*\n)*\[level\] " + level + "\n", output.Substring(output.IndexOf("gunSelectedSound")));
		Play.Continue(handle);
		Assert.Equal(after, Levels.Describe(Levels.Field(field)));
	}

	/// <summary>Zoomed in, the Glock18's trigger dragged back fires as the fire button does: one round a shot.</summary>
	[Fact]
	public void TheGlockTriggerTakesOneRoundAShot()
	{
		Play.Run(Arm + Rack + "tap GUIZoomButton\nframes 120", level: "Glock18");
		string output = Play.Continue("drag TriggerControl -400 0 2\nframes 30");
		Assert.Single(System.Text.RegularExpressions.Regex.Matches(output, @"\[audio\] gunShot\n"));
		Assert.Equal(17, Levels.Field("ammo"));
	}

	/// <summary>The trigger held past half a second fires once more where a round is live, a round a shot; a spent round only clicks.</summary>
	[Theory]
	[InlineData("AZP57mm", 2, "10")]
	[InlineData("21K", 1, "0")]
	public void HoldingTheTriggerFiresOnlyLiveRoundsOneEach(string level, int shots, string ammo)
	{
		Play.Run(Arm, level: level);
		string output = Play.Continue("drag TriggerControl 0 0 60\nframes 30");
		Assert.Equal(shots, System.Text.RegularExpressions.Regex.Matches(output, @"\[audio\] soundMaker\d\n").Count);
		Assert.Equal(ammo, Levels.Describe(Levels.Field("ammo")));
	}

	/// <summary>A reload tapped while a shot is still firing is refused: the magazine keeps its rounds.</summary>
	[Fact]
	public void AReloadDuringAShotKeepsTheRounds()
	{
		Play.Run("tap GUIControlFire\nframes 30\n" + Rack + "tap GUIControlFire\ntap GUIControlReload\nframes 300", level: "AK47");
		Assert.Equal(28, Levels.Field("ammo"));
	}

	/// <summary>Before the action is worked, the fire control only clicks: no round leaves the magazine.</summary>
	[Theory]
	[InlineData("AK47", "tap GUIControlFire", "30")]
	[InlineData("AA12", "tap GUIFireButton", "20")]
	[InlineData("Colt1851", "tap GUIFireButton", "6")]
	public void FiringUnreadyClicks(string level, string fire, string ammo)
	{
		string output = Play.Run(fire + "\nframes 30\n" + fire + "\nframes 30", level: level);
		Assert.Contains("[audio] emptyClick\n", output);
		Assert.Equal(ammo, Levels.Describe(Levels.Field("ammo")));
	}

	/// <summary>After a shot, the gun's reload control (and a bump where the gun asks for one) fills the magazine again.</summary>
	[Theory]
	[InlineData("AK47", "tap GUIControlFire\nframes 30\n" + Rack + "tap GUIControlFire\nframes 30", "tap GUIControlReload\nframes 300", "30")]
	[InlineData("AA12", Arm + Rack + Fire, "tap GUIControlReload\nframes 300", "20")]
	[InlineData("Deagle", Arm + Rack + Fire, "tap GUIControlReload\nframes 300\nshake\nframes 60", "8")]
	[InlineData("Colt1851", Arm + Rack + Fire + "\nframes 30", "tap reloadAll\nframes 300", "6")]
	[InlineData("Gatling", Arm + "drag GUIFireButton 0 0\ndrag GUIFireButton 0 0\nframes 30", "tap GUIControlReload\nframes 300", "50")]
	[InlineData("HKGMG", Arm + "drag TiltControl -300 0\nframes 30\n" + Fire, "tap GUIControlReload\nframes 300", "32")]
	public void TheReloadControlFillsTheMagazine(string level, string shot, string reload, string full)
	{
		Play.Run(shot, level: level);
		Assert.NotEqual(full, Levels.Describe(Levels.Field("ammo")));
		Play.Continue(reload);
		Assert.Equal(full, Levels.Describe(Levels.Field("ammo")));
	}

	/// <summary>The reload control tapped while the shot's trigger hold still bars a reload: no reload, and the magazine keeps its rounds.</summary>
	[Theory]
	[InlineData("FG42", "19")]
	[InlineData("HK416", "28")]
	public void AReloadBarredRightAfterAShotKeepsTheRounds(string level, string left)
	{
		Play.Run(Arm + Rack + "tap GUIFireButton\ntap GUIControlReload\nframes 100", level: level);
		Assert.Equal(left, Levels.Describe(Levels.Field("ammo")));
	}

	/// <summary>The double-barrelled flintlock's reload loads both barrels each time: after the second shot too, one charge rammed leaves the gun tilted for the other barrel's.</summary>
	[Fact]
	public void TheDoubleBarrelFlintlockReloadsBothBarrelsEachTime()
	{
		const string Shot = Hammer + Hammer + Fire + "\nframes 70\ntap clipIndicator\nframes 60\n";
		const string Charge = "drag FlaskControl -370 -140\nframes 200\ndrag SlideControl 0 120\nframes 300\n";
		Play.Run(Arm + Shot + Charge + Charge, level: "DoubleBarrelFlintlock");
		Assert.False((bool)Levels.Field("isTilted"));
		Play.Continue(Shot + Charge);
		Assert.True((bool)Levels.Field("isTilted"));
		Assert.True((bool)Levels.Field("isChambered"));
	}

	/// <summary>The settings panel: slow motion on and off, the thumbstick direction kept in PlayerPrefs where the gun keeps it, unlimited ammo.</summary>
	[Theory]
	[InlineData("AK47", "tap GUIControlFire", 0f)]
	[InlineData("AA12", "tap GUIFireButton", -1f)]
	[InlineData("Colt1851", "tap GUIFireButton", -1f)]
	public void TheSettingsPanelSetsSlowMotionTheThumbstickAndUnlimitedAmmo(string level, string arm, float keptDirection)
	{
		Play.Run(arm + "\nframes 30\ntap GUISettingsButton\nframes 60\ntap slowMoGUI\nframes 5", level: level);
		Assert.Equal(0.25f, Time.timeScale);
		Play.Continue("tap slowMoGUI\nframes 5\ntap thumbstickControlGUI\nframes 5\ntap unlimitedAmmoGUI\nframes 5");
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal(keptDirection, PlayerPrefs.GetFloat("thumbstickDirection"));
		Assert.Equal(true, Levels.Field("unlimitedAmmo"));
		Assert.Equal(true, Levels.Field("isSettingsMenu"));
	}

	/// <summary>The zoom control narrows the field of view step by step and a second tap brings it back.</summary>
	[Theory]
	[InlineData("AK47", "tap GUIControlFire", "GUIControlZoom")]
	[InlineData("AA12", "tap GUIFireButton", "GUIZoomButton")]
	[InlineData("Colt1851", "tap GUIFireButton", "GUIZoomButton")]
	public void ZoomNarrowsTheViewAndComesBack(string level, string arm, string zoom)
	{
		Play.Run(arm + "\nframes 30\ntap " + zoom + "\nframes 5", level: level);
		float midway = Camera.main.fieldOfView;
		Play.Continue("frames 55");
		Assert.True(Camera.main.fieldOfView < midway);
		Assert.Equal(true, Levels.Field("zoomedIn"));
		Play.Continue("tap " + zoom + "\nframes 60");
		Assert.Equal(18.25f, Camera.main.fieldOfView);
		Assert.Equal(false, Levels.Field("zoomedIn"));
	}

	/// <summary>Leaving: Escape or the back-to-selection control saves the gun selection that the gun's code names and loads Loading.</summary>
	[Theory]
	[InlineData("AK47", "tap GUIControlFire\nframes 30\nkey Escape", "GunSelection4")]
	[InlineData("AK47", "tap GUIControlFire\nframes 30\ntap GUISettingsButton\nframes 60\ntap GUIControlSelectGun", "GunSelection3")]
	[InlineData("Deagle", Arm + "key Escape", "GunSelection4")]
	[InlineData("Colt1851", Arm + "tap GUISettingsButton\nframes 60\ntap GUIControlSelectGun", "GunSelection3")]
	[InlineData("BattleBat", "tap barbWireButton\nframes 30\ntap GUIPanel", "GunSelection3")]
	public void LeavingSavesTheGunSelectionAndLoadsLoading(string level, string leave, string selection)
	{
		string output = Play.Run(leave + "\nframes 2", level: level);
		Assert.Equal(selection, PlayerPrefs.GetString("LoadLevel"));
		Assert.Matches(@"\[level\] Loading|level Loading is not in this build", output);
	}

	/// <summary>Leaving in slow motion puts time back to normal: Loading runs at full speed and brings the rack up.</summary>
	[Fact]
	public void LeavingInSlowMotionPutsTheTimeScaleBack()
	{
		string output = Play.Run("tap GUIControlFire\nframes 30\ntap GUISettingsButton\nframes 60\ntap slowMoGUI\nframes 2\ntap background\nframes 60\nkey Escape\nframes 60", level: "AK47");
		Assert.Equal(1f, Time.timeScale);
		Assert.Contains("[level] GunSelection4\n", output);
	}

	/// <summary>The skin button in the accessories tab puts on the next skin, its texture loaded from the gun's bundle group.</summary>
	[Theory]
	[InlineData("AA12", "upperAccessoriesGUI", "jungleMaterial", "AA12Sheet-Jungle")]
	[InlineData("AUG", "skinAccessoriesGUI", "bushMaterial", "AUGSheet-Bush")]
	public void TheSkinButtonPutsOnTheNextSkin(string level, string skinButton, string material, string texture)
	{
		Play.Run(Arm + "tap GUISettingsButton\nframes 60\ntap GUIControlAccessoriesTab\nframes 30\ntap " + skinButton + "\nframes 5", level: level);
		Assert.Equal(texture, ((Material)Levels.Field(material)).mainTexture.name);
	}

	/// <summary>Glock18's laser, fitted in the accessories tab after the slide was racked, is switched on by a tap on its own control, which the rack's drag lies clear of.</summary>
	[Fact]
	public void TheLaserControlIsReachedAfterTheSlideIsRacked()
	{
		string output = Play.Run(Arm + Rack + "tap GUISettingsButton\nframes 60\ntap GUIControlAccessoriesTab\nframes 10\ntap laserGUI\nframes 10\ntap background\nframes 60\ntap LaserControl\nframes 10", level: "Glock18");
		Assert.Contains("[audio] laserBeamOnSound", output);
		Assert.True((bool)Levels.Field("laserOn"));
	}

	/// <summary>The tutorial button shows the tutorial's first text, and working the action steps it on.</summary>
	[Theory]
	[InlineData("AA12", "tutorialStep3")]
	[InlineData("Colt1851", "tutorialStep2")]
	public void TheTutorialStepsOnWithTheGun(string level, string next)
	{
		Play.Run(Arm + "tap GUITutorialButton\nframes 30", level: level);
		GUITexture text = (GUITexture)Levels.Field("tutorialText");
		Assert.True(text.enabled);
		Assert.Equal("tutorialStep1", text.texture.name);
		Play.Continue(Rack);
		Assert.Equal(next, text.texture.name);
	}

	/// <summary>The other-side control turns the view to the gun's other side and back.</summary>
	[Theory]
	[InlineData("AK47", "tap GUIControlFire")]
	[InlineData("AA12", "tap GUIFireButton")]
	[InlineData("Colt1851", "tap GUIFireButton")]
	public void TheOtherSideControlTurnsTheViewAndBack(string level, string arm)
	{
		Play.Run(arm + "\nframes 30\ntap otherSideGUI\nframes 90", level: level);
		Assert.Equal(false, Levels.Field("viewNormal"));
		Play.Continue("tap otherSideGUI\nframes 90");
		Assert.Equal(true, Levels.Field("viewNormal"));
	}

	/// <summary>LR308's fire button held in its automatic mode keeps firing until the magazine runs dry.</summary>
	[Fact]
	public void LR308HeldOnAutomaticKeepsFiring()
	{
		Play.Run(Arm + Rack, level: "LR308");
		Play.Continue("drag GUIFireButton 0 0 60\nframes 30");
		Assert.Equal(0, (int)Levels.Field("ammo"));
	}

	/// <summary>HKP8 fired double action (hammer decocked from the other side) with one round left in the magazine: the slide stays forward on the round
	/// chambered, and locks back only on the shot that empties the gun.</summary>
	[Fact]
	public void HKP8DoubleActionLocksTheSlideOnlyOnTheLastRound()
	{
		Play.Run(Arm + Rack + string.Concat(Enumerable.Repeat(Fire + "\n", 13)) + "tap otherSideGUI\nframes 120\n"
			+ "tap DecockerControl\nframes 30\ntap DecockerControl\nframes 30\ntap DecockerControl\nframes 30", level: "HKP8");
		Assert.Equal(false, Levels.Field("isCocked"));
		Play.Continue(Fire);
		Assert.Equal(false, Levels.Field("topLock"));
		Assert.Equal(true, Levels.Field("chambered"));
		Play.Continue(Fire);
		Assert.Equal(true, Levels.Field("topLock"));
	}

	/// <summary>Kar98's grenade, fired and followed, the camera brought back by hand: the grenade loader is offered again and loads the next grenade.</summary>
	[Fact]
	public void Kar98LoadsAnotherGrenadeAfterTheCameraIsBroughtBackByHand()
	{
		Play.Run(Arm + "tap GUIControlReload\nframes 300\ntap GUISettingsButton\nframes 60\ntap GUIControlAccessoriesTab\nframes 20\ntap grenadeGUI\nframes 10\n"
			+ "tap background\nframes 60\ntap GUIControlGrenade\nframes 150", level: "Kar98");
		Assert.Equal(true, Levels.Field("grenadeLoaded"));
		Play.Continue(Fire + "\nframes 30\ntap ReturnCameraControl\nframes 120\ntap GUIControlGrenade\nframes 150");
		Assert.Equal(true, Levels.Field("grenadeLoaded"));
	}
}
