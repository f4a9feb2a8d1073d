/*
 * Drives the game through scripted command sessions and checks engine behaviour the game scripts
 * rely on: analytics calls on launch, pause and resume, the show command's per-script field
 * listing, touch-pad drags, tap routing, scaled-time waits in slow motion, and which objects
 * outlive a level load. Every test calls Play.Run first and only then Play.Continue, which feeds
 * more commands to the same running game and returns just the new output. Assertions after a
 * Continue therefore depend on the state the earlier Run left.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The touch pad, analytics, and the engine rules that the game's classes rest on.</summary>
public class EngineRulesTests
{
	/// <summary>
	/// Taps the AK47's fire control and lets 30 frames pass, the opening of every AK47 session
	/// here.
	/// </summary>
	const string Arm = "tap GUIControlFire\nframes 30\n";

	/// <summary>
	/// Single throws unless exactly one AK47Constructor is among the loaded scripts.
	/// </summary>
	static AK47Constructor Gun { get { return Levels.Scripts.OfType<AK47Constructor>().Single(); } }

	[Fact]
	public void AGunLevelLogsItsLaunchToAnalytics()
	{
		string output = Play.Run("frames 2", level: "AK47");
		Assert.Contains("[android] com.flurry.android.FlurryAgent.logEvent(\"Launched Gun - AK47\", False)", output);
	}

	[Fact]
	public void PausingTheAppEndsTheAnalyticsSessionAndResumingStartsItAgain()
	{
		Assert.Contains("[android] com.flurry.android.FlurryAgent.onStartSession(", Play.Run("frames 2", level: "AK47"));
		// Only the pause output is checked here, so a session start emitted by the pause itself
		// would show up.
		string paused = Play.Continue("pause");
		Assert.Contains("[android] com.flurry.android.FlurryAgent.setContinueSession(120000)", paused);
		Assert.Contains("[android] com.flurry.android.FlurryAgent.onEndSession(", paused);
		Assert.DoesNotContain("onStartSession", paused);
		Assert.Contains("[android] com.flurry.android.FlurryAgent.onStartSession(", Play.Continue("resume"));
	}

	[Fact]
	public void ShowPrintsTheFieldOfEachScriptThatHasItNamingTheScript()
	{
		// Arms the M9, turns slow motion on in settings, then asks show to list slowMoFactor from
		// every script that has that field.
		string output = Play.Run("frames 5\ntap GUIFireButton\nframes 30\ntap GUISettingsButton\nframes 60\ntap slowMoGUI\nframes 5\nshow slowMoFactor", level: "M9");
		Assert.Contains("M9Constructor on Gun: slowMoFactor = 0.25", output);
		Assert.Contains("M9CameraControl on Main Camera: slowMoFactor = 1", output);
	}

	[Fact]
	public void DraggingTheTouchPadWhileZoomedInMovesTheCameraAndLettingGoStopsIt()
	{
		Play.Run(Arm + "tap GUIControlZoom\nframes 120", level: "AK47");
		Transform camera = Camera.main.transform;
		Vector3 before = camera.position;
		Joystick pad = Levels.Scripts.OfType<AK47CameraControl>().Single().moveTouchPad;
		Assert.False(pad.touchPadHidden);
		// Once the drag is over, the pad is released and its position is reset to zero.
		Play.Continue("drag moveTouchPad 40 0");
		Assert.True(camera.position.x > before.x);
		Assert.False(pad.touchPadInUse);
		Assert.Equal(Vector2.zero, pad.position);
		Vector3 released = camera.position;
		// The camera holds still for 30 frames after release, so movement comes only from an
		// active drag.
		Play.Continue("frames 30");
		Assert.Equal(released, camera.position);
	}

	[Fact]
	public void ATapReachesTheHitTestOfItsOwnGuiTextureAlone()
	{
		Play.Run(Arm + "tap GUIControlZoom\nframes 120", level: "AK47");
		// The zoom tap turned zoom on without toggling settings, the tutorial or slow motion, so
		// no other GUI texture took the tap.
		Assert.True(Gun.zoomedIn);
		Assert.False(Gun.isSettingsMenu);
		Assert.False(Gun.isTutorialOn);
		Assert.Equal(1f, Time.timeScale);
	}

	[Fact]
	public void WaitForSecondsRunsOnScaledTimeInSlowMotion()
	{
		Play.Run(Arm + "tap GUISettingsButton\nframes 60\ntap slowMoGUI\nframes 2", level: "AK47");
		// At a time scale of 0.25, a scaled wait lasts four times as many frames as at normal
		// speed.
		Assert.Equal(0.25f, Time.timeScale);
		GameObject spent = new GameObject("spent shell");
		spent.AddComponent<hcf>();
		Play.Continue("frames 715");
		// A UnityEngine.Object converts to false once destroyed, so these asserts check whether
		// the shell's component has destroyed it yet.
		Assert.True(spent);
		Play.Continue("frames 10");
		Assert.False(spent);
	}

	[Fact]
	public void ALevelLoadKeepsWhatAsksToBeKept()
	{
		// An empty script starts the game with no commands, and one frame later the Start level is
		// loaded.
		Play.Run("");
		GameObject overlay = new GameObject("overlay");
		overlay.AddComponent<DestroyAfterLoad>();
		// Looked up before the load so the reference can be tested afterwards.
		GameObject startup = GameObject.Find("PackedContentManager");
		Play.Continue("frames 1");
		Assert.Equal("Start", Application.loadedLevelName);
		Assert.False(startup);
		Assert.True(overlay);
	}
}
