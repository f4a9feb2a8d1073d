/*
 * Drives the loading screen, the gun levels and the encyclopaedia with Play.Run and Play.Continue,
 * then checks the printed output, fields read through Levels.Field and objects looked up by name.
 * ToLoading runs Start for one frame and only then sets the prefs, so the Continue that follows
 * reaches the loading screen with the chosen level.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The loading screen, the level table's gun names, and the encyclopaedia.</summary>
public class LoadingTests
{
	/// <summary>Initialise's prefs, then the loading screen built and LoadLevel set as the screen before it leaves it.</summary>
	static void ToLoading(string level)
	{
		// Start runs its frame first so that its own defaults are written before the two prefs
		// below replace them.
		Play.Run("frames 1", level: "Start");
		PlayerPrefs.SetInt("LoadTitleScreen", 0);
		PlayerPrefs.SetString("LoadLevel", level);
	}

	/// <summary>
	/// True when any object in Engine.Objects has exactly this name.
	/// </summary>
	static bool Up(string name) { return Engine.Objects.Any(o => o.name == name); }

	[Fact]
	public void TheStoreBuildLoadsTheMenuThroughTheLoadingScreen()
	{
		// With no level named, the run opens the store build's first level; screen prints what is
		// shown after five frames, and forty more let the loading screen hand over.
		string output = Play.Run("frames 5\nscreen\nframes 40");
		Assert.Contains("[level] Loading\n", output);
		Assert.Contains("texture GUILoadingScreenPortrait LoadingDisclaimer", output);
		Assert.Contains("HashMap.put(\"GunType\", \"GunSelection4\")", output);
		Assert.Matches(@"\[level\] GunSelection4\n|level GunSelection4 is not in this build", output);
	}

	/// <summary>
	/// Level, title and class need not match: 50CalTurret shows 50-CAL-TURRET and is built by
	/// Turret50CalConstructor.
	/// </summary>
	[Theory]
	[InlineData("AK47", "AK47", "LoadingAK47", typeof(AK47Constructor))]
	[InlineData("50CalTurret", "50-CAL-TURRET", "Loading50CalTurret", typeof(Turret50CalConstructor))]
	public void LoadingShowsTheGunThenKeepsItsScreenOverTheGunUntilATap(string level, string title, string picture, System.Type constructor)
	{
		ToLoading(level);
		string loading = Play.Continue("frames 5\nscreen");
		Assert.Contains("text GUITextGunTitle \"" + title + "\"", loading);
		Assert.Contains("texture GUILoadingScreen " + picture, loading);
		// While the gun's picture is up, the random fact sits at this exact position and the
		// screen's text texture is off.
		Assert.Equal(new Vector3(0.255f, 0.155f, 22f), ((GUIText)Levels.Field("GUITextRandomFact")).transform.position);
		Assert.False(((GUITexture)Levels.Field("GUILoadingScreenText")).enabled);
		string gun = Play.Continue("frames 30\nlevel\nscreen");
		Assert.Contains("level " + level + "\n", gun);
		Assert.Contains(Levels.Scripts, constructor.IsInstanceOfType);
		Assert.Contains("texture GUILoadingScreen " + picture, gun);
		GUITexture tapToContinue = GameObject.Find("LoadingScreen/GUIContinue").guiTexture;
		float alpha = tapToContinue.color.a;
		Play.Continue("frames 10");
		Assert.NotEqual(alpha, tapToContinue.color.a);
		Play.Continue("tap background\nframes 10");
		Assert.False(Up("LoadingScreen"));
		Assert.False(Up("GUILoadingScreen"));
	}

	[Fact]
	public void AGunNameWithNoClassKeepsTheDefaultPictureAndTheLoadingScreen()
	{
		ToLoading("AK12");
		// With no class for AK12, the picture stays LoadingLandscape, the Player reports the level
		// missing, and Loading stays the level.
		string output = Play.Continue("frames 40\nscreen\nlevel");
		Assert.Contains("texture GUILoadingScreen LoadingLandscape", output);
		Assert.Contains("level AK12 is not in this build", output);
		Assert.Contains("level Loading\n", output);
	}

	[Theory]
	[InlineData("MP5-Mark2", typeof(MP5Mark2Constructor), typeof(MP5Mark2CameraControl))]
	[InlineData("AG36", typeof(ag36constructor), typeof(AG36CameraControl))]
	[InlineData("SilencedColt", typeof(ColtConstructor), typeof(ColtCameraControl))]
	[InlineData("21K", typeof(Constructor21K), typeof(CameraControl21K))]
	[InlineData("Deringer", typeof(DeringerConstructor), typeof(PistolCameraControl))]
	[InlineData("M4Tactical", null, typeof(M4TacticalCameraControl))]
	[InlineData("TNT", typeof(TNTConstructor), null)]
	public void AGunLevelIsBuiltFromItsConstructorAndCameraControl(string level, System.Type constructor, System.Type cameraControl)
	{
		Play.Run("", level: level);
		Assert.Equal(level, Application.loadedLevelName);
		// Lower-casing finds ag36constructor and Constructor21K alike; FirstOrDefault gives null
		// when no script matches, as M4Tactical's row expects.
		Assert.Equal(constructor, Levels.Scripts.Select(s => s.GetType()).FirstOrDefault(t => t.Name.ToLowerInvariant().Contains("constructor")));
		// Only the main camera's components are searched, so TNT's row expects null.
		Assert.Equal(cameraControl, Camera.main.GetComponents(typeof(MonoBehaviour)).Select(s => s.GetType()).FirstOrDefault(t => t.Name.Contains("CameraControl")));
	}

	[Fact]
	public void TheEncyclopaediaIsLoadedAndTheLoadingScreenGoes()
	{
		ToLoading("Encyclopaedia");
		string output = Play.Continue("frames 5\nscreen\nframes 40");
		Assert.Contains("texture GUILoadingScreenPortrait menuLoadingScreen", output);
		Assert.Contains("[level] Encyclopaedia\n", output);
		Assert.Contains(Levels.Scripts, s => s is MoreInfoConstructor);
		Assert.False(Up("LoadingScreen"));
	}

	[Fact]
	public void TheEncyclopaediaBreaksItsTextIntoLinesPlacesTheParagraphsAndScrollsBackInsideItsBounds()
	{
		Play.Run("", level: "Encyclopaedia");
		MoreInfoConstructor info = Levels.Scripts.OfType<MoreInfoConstructor>().Single();
		// The scene's text and spacing.
		info.guiText.text = string.Join(" ", Enumerable.Repeat("The rifle fires from a rotating bolt.", 40));
		info.GUITextMoreInfo2.text = "Short.";
		info.GUITextMoreInfo3.text = "Also short.";
		info.fontLineHeight = 0.05f;
		info.paragraphSpacing = 0.02f;
		string output = Play.Continue("frames 4\nscreen");
		string[] lines = info.guiText.text.Split('\n');
		Assert.Equal(info.numberOfLines, lines.Length);
		Assert.True(lines.Length > 1);
		// Each trimmed line, counted at 8 units a character, must fit lineLength: with a
		// lineLength of 400, a line holds at most 50 characters.
		Assert.All(lines, l => Assert.True(l.TrimEnd().Length * 8 <= info.lineLength));
		Assert.Contains("text MoreInfo1 \"The rifle fires", output);
		float top = info.scrollingLowerBounds + 0.04f;
		Assert.Equal(top, info.transform.position.y, 4);
		// The second paragraph starts below the first by its line count times the line height,
		// plus the spacing: ten lines put it 0.52 below the top. Both are compared to four places.
		Assert.Equal(top - (lines.Length * 0.05f + 0.02f), info.GUITextMoreInfo2.transform.position.y, 4);
		// A 200-unit drag up pushes textPos past the upper bound; the 120 frames after it must
		// bring the text back between the bounds, with 0.01 of slack above.
		Play.Continue("drag ScrollingController 0 200");
		Assert.True(info.textPos > info.scrollingUpperBounds);
		Play.Continue("frames 120");
		Assert.InRange(info.transform.position.y, info.scrollingLowerBounds, info.scrollingUpperBounds + 0.01f);
	}
}
