/*
 * Drives the gun-selection level through scripted input and checks its screens, paging, gun picks,
 * in-app store, coins, news option and hardware keys through the rack constructor's fields,
 * PlayerPrefs and tagged output lines. Most tests begin with Open, which runs the Start level for
 * two frames, sets IsGoogleProject to choose the store, loads GunSelection4 directly and then
 * feeds the test's commands. PastTitle and ToStartMenu are command prefixes that clear the
 * disclaimer and title, and ToStartMenu goes on to the start menu. State carries from Open into
 * later Play.Continue calls, and one test reloads the level by hand so the rack rereads prefs
 * written earlier.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The gun rack (GunSelection4): its menu screens, pages, gun picks, store, coins, news and keys, driven through the Player.</summary>
public class GunSelectionTests
{
	/// <summary>
	/// The first touch-screen tap leaves the disclaimer and the second leaves the title, which puts
	/// the rack on page 1.
	/// </summary>
	const string PastTitle = "frames 30\ntap GUITextureTouchScreen\nframes 10\ntap GUITextureTouchScreen\nframes 60\n";
	/// <summary>
	/// Ends on page 0, where Escape quits rather than going back.
	/// </summary>
	const string ToStartMenu = PastTitle + "tap BottomQuickLinkButton\nframes 60\n";
	/// <summary>
	/// Passes whether the engine loads Loading or reports that the level is not in this build,
	/// since either way the load was asked for.
	/// </summary>
	const string Loading = @"\[level\] Loading|level Loading is not in this build";

	static gunrack4constructor Rack { get { return Levels.Scripts.OfType<gunrack4constructor>().Single(); } }
	/// <summary>
	/// Paths use slashes to reach child objects, as in inAppParent/inAppButtonAllied.
	/// </summary>
	static GameObject Find(string path) { return Engine.FindObject(path); }

	/// <summary>The rack as the game opens it: Initialise's prefs written by the Start level, then the rack's level loaded as Loading would.</summary>
	static string Open(string commands, bool google = false)
	{
		string output = Play.Run("frames 2", level: "Start");
		// Written after the Start level has run, so this value wins over anything Start set; 1
		// selects the Google store requests and 0 the Amazon ones.
		PlayerPrefs.SetInt("IsGoogleProject", google ? 1 : 0);
		Application.LoadLevel("GunSelection4");
		return output + Play.Continue("frames 1\n" + commands);
	}

	[Fact]
	public void TheDisclaimerThenTheTitleEachGoOnATapAndThePagesFollow()
	{
		// Right after opening, both flags are set and the title texture is still empty while the
		// disclaimer shows.
		string output = Open("frames 30\nscreen");
		Assert.True(Rack.isDisclaimerScreen && Rack.isTitleScreen);
		Assert.Contains("texture GUIScreenInitialTitle null", output);
		output = Play.Continue("tap GUITextureTouchScreen\nframes 10\nscreen");
		Assert.Contains("[audio] disclaimerScreenSound1", output);
		Assert.Contains("texture GUIScreenInitialTitle GUIScreenTitleTexture", output);
		Assert.False(Rack.isDisclaimerScreen);
		output = Play.Continue("tap GUITextureTouchScreen\nframes 60\nscreen");
		Assert.Contains("[audio] titleScreenSound", output);
		Assert.DoesNotContain("GUIScreenInitialTitle", output);
		Assert.False(Rack.isTitleScreen);
		Assert.Equal(1, Rack.currentPage);
	}

	[Fact]
	public void ADragAcrossTheScreenMovesOnePageEachWayAndThePageIsRemembered()
	{
		// A leftward drag of 800 moves one page forward, from 1 to 2, and saves the page; once
		// settled, that page's screen sits at x 0.5.
		Open(PastTitle + "drag GunPagesCollider -800 0\nframes 60");
		Assert.Equal(2, Rack.currentPage);
		Assert.Equal(2, PlayerPrefs.GetInt("CurrentPageMemory"));
		Assert.Equal(0.5f, Rack.GUIScreens[2].transform.position.x, 3);
		Assert.False(Rack.movingPages);
		Play.Continue("drag GunPagesCollider 800 0\nframes 60");
		Assert.Equal(1, Rack.currentPage);
		Assert.Equal(1, PlayerPrefs.GetInt("CurrentPageMemory"));
		Assert.Equal(0.5f, Rack.GUIScreens[1].transform.position.x, 3);
		Assert.False(Rack.movingPages);
	}

	[Fact]
	public void TheSalePageOfTheCoinButtonIsSwipedOffToTheStartMenu()
	{
		// The coin button opens page -1, and one forward drag reaches page 0, not page 1.
		Open(PastTitle + "tap CoinButtonCollider\nframes 60");
		Assert.Equal(-1, Rack.currentPage);
		Play.Continue("drag GunPagesCollider -800 0\nframes 60");
		Assert.Equal(0, Rack.currentPage);
		Assert.Equal(0, PlayerPrefs.GetInt("CurrentPageMemory"));
	}

	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void APacksPageMakesItsThemeTheMenuMusicPlayedOnlyWhereTheAudioButtonIsOn(bool audioOn)
	{
		const string NextPage = "drag GunPagesCollider -800 0\nframes 60\n";
		// Audio starts off here, so only the audioOn case taps the audio button.
		Open(PastTitle + (audioOn ? "tap AudioButtonCollider\nframes 5" : ""));
		// Five drags take the rack from page 1 to 6 with no music; the next two reach the allied
		// page 7 and the axis page 8.
		Assert.DoesNotContain("[audio]", Play.Continue(string.Concat(Enumerable.Repeat(NextPage, 5))));
		string toAllied = Play.Continue(NextPage), toAxis = Play.Continue(NextPage);
		Assert.Equal(8, Rack.currentPage);
		// The menu clip is swapped even with audio off; only the playing is skipped.
		Assert.Equal("axisSound", Rack.menuSound.clip.name);
		if (audioOn)
		{
			Assert.Contains("[audio] alliedSound", toAllied);
			Assert.DoesNotContain("[audio] axisSound", toAllied);
			Assert.Contains("[audio] axisSound", toAxis);
		}
		else Assert.DoesNotContain("[audio]", toAllied + toAxis);
	}

	[Theory]
	[InlineData("OldColtButton", "OldColtConversion")]
	[InlineData("UziButton", "Uzi")]
	public void ATapOnAGunOfThePageSavesItsLevelAndLoadsLoading(string button, string level)
	{
		string output = Open(PastTitle + "tap " + button + "\nframes 2");
		// The saved name is the level's, which can differ from the button's, as OldColt saving
		// OldColtConversion shows.
		Assert.Equal(level, PlayerPrefs.GetString("LoadLevel"));
		Assert.Contains("[audio] gunSelectedSound", output);
		Assert.Matches(Loading, output);
	}

	[Theory]
	[InlineData(true, "[billing] purchase alliedpack", "Purchasing_GoogleOn")]
	[InlineData(false, "[billing] purchase request weaponpack.allied", "Purchasing_AmazonOn")]
	public void BuyingALockedPackAsksTheStoreShowsTheUnpaidErrorForItsTimeAndLeavesItLocked(bool google, string asked, string option)
	{
		// A locked pack's button opens a decision panel whose store option texture shows which
		// store IsGoogleProject chose.
		string output = Open(ToStartMenu + "tap inAppParent/inAppButtonAllied\nframes 2\nscreen", google);
		Assert.Contains("texture googleTexture " + option, output);
		Assert.Contains("texture decisionTexture", output);
		output = Play.Continue("tap inAppParent/inAppButtonAllied/googleTexture\nframes 2");
		Assert.Contains(asked, output);
		Assert.True(Find("itunesError").active);
		Assert.Equal(1, PlayerPrefs.GetInt("IsPurchasing"));
		// The unpaid error stays up past 205 frames and is gone by 215, when IsPurchasing is
		// cleared too.
		Play.Continue("frames 205");
		Assert.True(Find("itunesError").active);
		Play.Continue("frames 10");
		Assert.False(Find("itunesError").active);
		Assert.Equal(0, PlayerPrefs.GetInt("IsPurchasing"));
		Assert.Equal(0, PlayerPrefs.GetInt("testAllied"));
		Assert.True(Rack.alliedLock.active);
	}

	[Fact]
	public void APackBoughtByTheTestsOwnBillingCallShowsUnlockedOnTheNextOpeningAndItsButtonGoesToItsPage()
	{
		Open(ToStartMenu + "tap inAppParent/inAppButtonCoastGuard\nframes 2\ntap inAppParent/inAppButtonCoastGuard/googleTexture");
		// Calls the store's success callback directly with the coast guard product id, which sets
		// testCoastGuard only.
		AmazonIAPManager.purchaseSuccessful("weaponpack.coastguard");
		Assert.Equal(1, PlayerPrefs.GetInt("testCoastGuard"));
		Assert.Equal(0, PlayerPrefs.GetInt("testAllied"));
		// Reloaded so the rack reads the pack prefs again as it starts.
		Application.LoadLevel("GunSelection4");
		Play.Continue("frames 30");
		Assert.True(Rack.hasCoastGuardWeaponPack);
		Assert.False(Find("packLockIcon").guiTexture.enabled);
		Assert.False(Rack.coastguardLock1.active);
		Assert.Equal(new Color(0.5f, 0.5f, 0.5f, 0.5f), Rack.GUIScreens[23].guiTexture.color);
		// With the pack owned, its button jumps to the pack's page 23 instead of opening the
		// decision panel.
		Play.Continue("tap inAppParent/inAppButtonCoastGuard\nframes 60");
		Assert.Equal(23, Rack.currentPage);
		Assert.Equal(23, PlayerPrefs.GetInt("CurrentPageMemory"));
	}

	[Fact]
	public void LeavingTheTitleAsksTheStoreToRestoreAndNothingIsRestored()
	{
		// With the Google store, leaving the title asks for a restore and marks hasRestored, but
		// no pack pref is set and the locks stay on.
		string output = Open(PastTitle + "frames 60", google: true);
		Assert.Contains("[billing] restore", output);
		Assert.Equal(1, PlayerPrefs.GetInt("hasRestored"));
		Assert.All(new[] { "Allied", "Axis", "Heavy", "Swat", "Modern", "Special", "Mafia", "Pistol", "Western", "Mercenary", "Overwatch", "CoastGuard" },
			pack => Assert.Equal(0, PlayerPrefs.GetInt("test" + pack)));
		Assert.True(Rack.alliedLock.active && Rack.coastguardLock2.active);
	}

	[Fact]
	public void TheOfferWallReportsNoCoinsAndTheCoinOptionStaysDisabledBelowThePrice()
	{
		// The coin option is shown disabled with zero coins, makes no offer-wall call, and leaves
		// the decision panel open.
		string output = Open(ToStartMenu + "tap inAppParent/inAppButtonAxis\nframes 2\nscreen\ntap inAppParent/inAppButtonAxis/clubCoinsTexture\nframes 2");
		Assert.Equal(0, Rack.coins);
		Assert.Equal(0, PlayerPrefs.GetInt("CurrentCoins"));
		Assert.Contains("text coinText \"0\"", output);
		Assert.Contains("texture clubCoinsTexture clubCoinsDisabled", output);
		Assert.DoesNotContain("[tapjoy]", output);
		Assert.True(Find("inAppParent/inAppButtonAxis").GetComponent<LobbyDecisionScript>().isDecision);
	}

	[Fact]
	public void TheNewsOptionLogsItsEventAndOpensTheNewsPage()
	{
		string output = Open(ToStartMenu + "tap whatsNewButton\nframes 2\ntap whatsNewButton/googleTexture\nframes 2");
		Assert.Contains("FlurryAgent.logEvent(\"Hit News Button\", False)", output);
		Assert.Contains("[url] http://www.studio.example", output);
	}

	[Theory]
	[InlineData(PastTitle, "Escape", 0, "[audio] gunSelectedSound")]
	[InlineData(ToStartMenu, "Escape", 0, "[quit]")]
	[InlineData(PastTitle, "Menu", 1, null)]
	public void EscapeGoesBackToTheStartMenuOrQuitsFromItAndTheMenuKeyDoesNothing(string before, string key, int page, string said)
	{
		Open(before);
		string output = Play.Continue("key " + key + "\nframes 30");
		Assert.Equal(page, Rack.currentPage);
		if (said != null) Assert.Contains(said, output);
		else Assert.DoesNotContain("[audio]", output);
	}
}
