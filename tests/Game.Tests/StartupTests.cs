/*
 * Starts the store and Google builds and checks what startup leaves behind: the default prefs, the
 * expansion's groups unpacked with progress shown, and the packed texture managers filling
 * materials from a group's bundle or leaving them blank when it failed. It also checks the JSON
 * extension helpers and ShellCommand.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class StartupTests
{
	[Fact]
	public void StoreBuildStartsAndInitialiseWritesItsDefaults()
	{
		// No google flag, so IsGoogleProject reads 0 and the defaults below are the store build's.
		string output = Play.Run("frames 2\nlevel");
		Assert.Contains("[level] Start\n", output);
		Assert.Equal(0, PlayerPrefs.GetInt("IsGoogleProject"));
		Assert.Equal("GunSelection3", PlayerPrefs.GetString("LoadLevel"));
		Assert.Equal(1, PlayerPrefs.GetInt("CurrentPageMemory"));
		Assert.Equal("No", PlayerPrefs.GetString("DisclaimerInput"));
		Assert.Equal("No", PlayerPrefs.GetString("loadSilenced"));
		Assert.Matches(@"\[level\] Loading|level Loading is not in this build", output);
	}

	[Fact]
	public void GoogleBuildFetchesTheExpansionUnpacksEveryGroupShowingProgressThenStarts()
	{
		// Thirty frames in, screen catches the percentage label; three hundred more let every
		// group unpack before Start loads.
		string output = Play.Run("frames 30\nscreen\nframes 300\nlevel", google: true);
		Assert.Equal(1, PlayerPrefs.GetInt("IsGoogleProject"));
		Assert.Contains("FetchOBB", output);
		// Each group's jar file fails to open here once, so there is one warning per group name.
		Assert.Equal(OBBPackageInfo.bundleGroupNames.Length, Regex.Matches(output, @"\[warning\] Couldn't open file jar:file://").Count);
		Assert.Matches(@"gui label \S+ ""\d+%""", output);
		Assert.Contains("loadingSegment", output);
		// Start loads only after the last CoastGuardGunTextures line.
		Assert.True(output.IndexOf("[level] Start\n") > output.LastIndexOf("CoastGuardGunTextures"));
		Assert.True(OBBPackageInfo.unpacked);
	}

	[Fact]
	public void JsonHelpersRoundTripAndRejectTheWrongTopLevel()
	{
		Hashtable table = new Hashtable { ["gun"] = "AK47", ["rounds"] = 30.0 };
		Hashtable back = table.toJson().hashtableFromJson();
		Assert.Equal("AK47", back["gun"]);
		// Numbers come back as doubles, hence 30.0.
		Assert.Equal(30.0, back["rounds"]);
		string dict = new Dictionary<string, string> { ["pack"] = "Allied" }.toJson();
		Assert.Equal("Allied", dict.hashtableFromJson()["pack"]);
		ArrayList list = "[1,\"two\",[3]]".arrayListFromJson();
		Assert.Equal(3, list.Count);
		Assert.Equal("two", list[1]);
		Assert.Null("[1,2]".hashtableFromJson());
		Assert.Null("{\"a\":1}".arrayListFromJson());
	}

	[Fact]
	public void ShellRunsAProgramAndReturnsItsOutput()
	{
		Assert.Equal("hello gun\n", ShellCommand.Shell("echo", "hello gun"));
	}

	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void PackedTextureManagersFillMissingTexturesFromTheirGroupOnTheGoogleBuild(bool single)
	{
		Play.Run("", google: true, level: "Start");
		// The flag and a new bundle for the axis-guns group are set after the run, so the managers
		// see a loaded group.
		PlayerPrefs.SetInt("IsGoogleProject", 1);
		OBBPackageInfo.bundles[(int)OBBPackageInfo.bundleGroups.TextureAxisGuns] = new AssetBundle();
		// Built inactive, so that the managers act only when it is switched on below.
		GameObject gun = new GameObject("Kar98") { active = false };
		gun.AddComponent<Renderer>().sharedMaterials = new[] { new Material { name = "Kar98Body" }, new Material { name = "Kar98Scope", mainTexture = new Texture2D { name = "kept" } } };
		GameObject child = new GameObject("Bolt");
		child.transform.parent = gun.transform;
		child.AddComponent<Renderer>().sharedMaterial = new Material { name = "Kar98Bolt" };
		if (single) gun.AddComponent<PackedSingleTextureManager>().assetBundleWithTextures = PackedSingleTextureManager.bundleGroups.TextureAxisGuns;
		else gun.AddComponent<PackedTextureManager>().assetBundleWithTextures = PackedTextureManager.bundleGroups.TextureAxisGuns;
		gun.active = true;
		// A blank material takes the texture named after it; one that already has a texture keeps
		// it.
		Assert.Equal(new[] { "Kar98Body", "kept" }, gun.renderer.materials.Select(m => m.mainTexture.name));
		// Only the full manager reaches the child's renderer; the single manager leaves the bolt
		// without a texture.
		Assert.Equal(single ? null : "Kar98Bolt", child.renderer.material.mainTexture?.name);
	}

	[Fact]
	public void AGroupWhoseBundleFailedToLoadLeavesItsTexturesBlank()
	{
		Play.Run("frames 330", google: true);
		Assert.Null(OBBPackageInfo.bundles[(int)OBBPackageInfo.bundleGroups.TextureAxisGuns]);
		GameObject gun = new GameObject("Kar98") { active = false };
		gun.AddComponent<Renderer>().sharedMaterial = new Material { name = "Kar98Body" };
		gun.AddComponent<PackedTextureManager>().assetBundleWithTextures = PackedTextureManager.bundleGroups.TextureAxisGuns;
		// Switching the gun on with a null bundle prints no exception and leaves the texture null.
		Assert.DoesNotContain("[exception]", Play.Capture(() => gun.active = true));
		Assert.Null(gun.renderer.material.mainTexture);
	}
}
