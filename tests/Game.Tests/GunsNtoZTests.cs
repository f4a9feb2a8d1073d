using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The gun screens N to Z, each run from its level as a user would: arm, work the action, fire, reload, set up, zoom, leave.</summary>
public class GunsNtoZTests
{
	const string Arm = "tap GUIFireButton\nframes 30\n";

	static string Run(string level, string commands) { return Play.Run(Arm + commands + "\nframes 30", level: level); }

	/// <summary>The level's gun fires: the first tap armed the screen, working the action chambered a round, the fire button spends it with the shot sound.</summary>
	[Theory]
	[InlineData("NavyFlintlock", "drag HammerControl -20 0\nframes 10\ndrag HammerControl -20 0", "gunShot", "isChambered")]
	[InlineData("OldColtConversion", "drag SlideControl -200 0", "gunShot", "ammo")]
	[InlineData("P08", "drag SlideControl -200 0", "gunShot", "ammo")]
	[InlineData("P226", "drag SlideControl -200 0", "gunShot", "ammo")]
	[InlineData("P38", "drag DecockerControl 0 20\ndrag SlideControl -500 0", "gunShot", "ammo")]
	[InlineData("P90", "drag SlideControl -200 0", "soundMaker0", "ammo")]
	[InlineData("P99", "drag SlideControl -200 0", "gunShot", "ammo")]
	[InlineData("PPK", "drag SlideControl -400 0", "gunShot", "ammo")]
	[InlineData("PPSH41", "drag SlideControl -200 0", "soundMaker0", "ammo")]
	[InlineData("PocketFlintlock", "drag HammerControl -20 0\nframes 10\ndrag HammerControl -20 0", "gunShot", "isChambered")]
	[InlineData("RPG7", "tap GUISettingsButton\nframes 60\ntap unlimitedAmmoGUI\nframes 5\ntap GUISettingsButton\nframes 60\ndrag SafetyControl 0 -40", "gunShot", "missileInFirePosition")]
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
	public void TheFireButtonSpendsAChamberedRoundWithTheShotSound(string level, string work, string shot, string spent)
	{
		Run(level, work);
		object before = Levels.Field(spent);
		string output = Play.Continue("tap GUIFireButton\nframes 30");
		Assert.Contains("[audio] " + shot, output);
		if (before is int rounds)
		{
			Assert.Equal(rounds - 1, Levels.Field(spent));
			Texture indicator = ((GUITexture)Levels.Field("clipIndicator")).texture;
			if (indicator != null) Assert.Equal("ammo" + (rounds - 1), indicator.name);
		}
		else Assert.Equal((true, false), ((bool)before, (bool)Levels.Field(spent)));
	}
}
