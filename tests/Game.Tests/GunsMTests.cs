using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The gun screens M, each from its level: arm, work the action, fire, reload, settings, zoom, leave.</summary>
public class GunsMTests
{
	const string Arm = "frames 5\ntap GUIFireButton\nframes 30\n";

	static object Show(string field) { return Levels.Field(field); }

	/// <summary>The shot: a named sound, or "soundMaker" where the scene's sound sources (whose clip the scene sets) play the shot in turn.</summary>
	static void AssertSound(string sound, string output)
	{
		if (sound == "soundMaker") Assert.Contains(((AudioSource[])Show("soundMaker")), s => s.isPlaying);
		else Assert.Contains("[audio] " + sound + "\n", output);
	}

	[Theory]
	[InlineData("M1014", "drag SlideControl -150 0", "gunShot", 6)]
	[InlineData("M102", "", "soundMaker", 0)]
	[InlineData("M14", "", "soundMaker", 19)]
	[InlineData("M14EBR", "", "soundMaker", 19)]
	[InlineData("M16A4", "drag SlideControl -300 0", "soundMaker", 28)]
	[InlineData("M16", "drag SlideControl -600 0", "soundMaker", 16)]
	[InlineData("M1887", "", "emptyClick", 5)]
	[InlineData("M1903", "", "emptyClick", 5)]
	[InlineData("M1915", "", "soundMaker", 0)]
	[InlineData("M1928", "drag SlideControl -150 0", "soundMaker", 49)]
	[InlineData("M1", "", "gunShot", 6)]
	[InlineData("M200", "", "emptyClick", 7)]
	[InlineData("M202A1", "", "emptyClick", 4)]
	[InlineData("M240", "drag SlideControl -300 0", "soundMaker", 99)]
	[InlineData("M249", "drag SlideControl -300 0", "soundMaker", 99)]
	[InlineData("M2", "drag SlideControl -600 0", "soundMaker", 98)]
	[InlineData("M4A1", "drag SlideControl -300 0", "soundMaker", 28)]
	[InlineData("M4", "drag SlideControl -300 0", "soundMaker", 28)]
	[InlineData("M590Tactical", "", "emptyClick", 7)]
	[InlineData("M60", "drag SlideControl -600 0", "soundMaker", 98)]
	[InlineData("M72", "", "emptyClick", 1)]
	[InlineData("M79", "", "emptyClick", 1)]
	[InlineData("M870", "drag SlideControl -150 0", "gunShot", 6)]
	[InlineData("M870Tactical", "", "emptyClick", 7)]
	[InlineData("M9", "drag SlideControl -300 0\ndrag DecockerControl 0 -20", "gunShot", 13)]
	[InlineData("MG3", "drag SlideControl -600 0", "soundMaker", 99)]
	[InlineData("MGL140", "", "gunShot", 5)]
	[InlineData("ML20", "", "soundMaker", 0)]
	[InlineData("MP40", "drag SlideControl -300 0", "soundMaker", 31)]
	[InlineData("MP44", "drag SlideControl -300 0", "soundMaker", 28)]
	[InlineData("MP5K", "drag SlideControl -150 0", "soundMaker", 28)]
	[InlineData("MP5Mark2", "drag SlideControl -150 0", "soundMaker", 28)]
	[InlineData("MP5SD3", "drag SlideControl -150 0", "soundMaker", 28)]
	[InlineData("MP7", "", "emptyClick", 20)]
	[InlineData("Mac11", "drag SlideControl -150 0", "soundMaker", 29)]
	[InlineData("Magnum", "", "gunShot", 5)]
	[InlineData("Makarov", "drag SlideControl -300 0\ndrag DecockerControl 0 150", "gunShot", 6)]
	[InlineData("Mateba6", "", "gunShot", 5)]
	[InlineData("MaximM4", "", "emptyClick", 6)]
	[InlineData("Mk38", "", "soundMaker", 6)]
	[InlineData("Mortar", "", "emptyClick", 1)]
	[InlineData("MosinNagant", "", "emptyClick", 5)]
	public void EachGunFiresAsItsCodeSays(string level, string action, string sound, int ammoAfter)
	{
		Play.Run(Arm + action + "\nframes 30", level: level);
		Assert.True((bool)Show("firstTouch"));
		string output = Play.Continue("tap GUIFireButton\nframes 20");
		AssertSound(sound, output);
		Assert.Equal(ammoAfter, (int)Show("ammo"));
	}
}
