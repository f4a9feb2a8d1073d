/*
 * Sets up the gun-rack menu scene when it loads, and lets other code start an animated page
 * change. Start reads PlayerPrefs flags for ads, platform, sound, a unlock test key for each
 * weapon pack, and the remembered page. From these it unlocks or tints pages, positions the
 * remembered page's transform and starts its theme sound. It then launches the timer, tap-point
 * and page-change coroutines. The movingPages, previousPage and firstLoad fields are shared with
 * those coroutines. ChangeGunPage hands back an enumerator built from a generator object that
 * captures the target page and the owning instance.
 */
using System;
using System.Collections;
using Boo.Lang;
using UnityEngine;
using UnityScript.Lang;

public partial class gunrack4constructor : MonoBehaviour
{
	/// <summary>
	/// Unity runs an IEnumerator Start as a coroutine, so everything before the yield near the end
	/// runs in the first frame and the final line runs 0.1 seconds later.
	/// </summary>
	public IEnumerator Start()
	{
		StartCoroutine(RunTimer());
		// The maximum scroll travel of the in-app panel is the distance between the two bounds;
		// for example, an upper bound of 2 and a lower bound of -1 give 3.
		inAppParentMaxMovement = scrollingUpperBounds - scrollingLowerBounds;
		// A missing key reads as 0, so the start ad stays enabled until the stored count reaches
		// maxHouseAdsAllowed; for example, a cap of 3 disables it once the count is 3 or more.
		if (PlayerPrefs.GetInt("HouseAdShownMiniMotor2") >= maxHouseAdsAllowed)
		{
			showStartAd = false;
		}
		else
		{
			showStartAd = true;
		}
		// Only a stored value of exactly 1 marks a Google build; a missing key or any other value
		// counts as false.
		if (PlayerPrefs.GetInt("IsGoogleProject") == 1)
		{
			isGoogleProject = true;
		}
		else
		{
			isGoogleProject = false;
		}
		obbVersionNumber = PlayerPrefs.GetString("obbVersionNumber");
		inAppButtonCoastGuard.SendMessage("ActivateBanner");
		inAppButtonOverwatch.SendMessage("ActivateBanner");
		inAppButtonMercenary.SendMessage("ActivateBanner");
		// The purchase-in-progress flag is cleared on every load of this scene.
		PlayerPrefs.SetInt("IsPurchasing", 0);
		GUIScreenTitle.texture = emptyTex;
		// Every page texture is blanked before any page is shown.
		for (int page = 0; page < GUIScreens.Length; page++)
		{
			GUIScreens[page].guiTexture.texture = emptyTex;
		}
		Physics.gravity = new Vector3(0f, -1f, 0f);
		Time.timeScale = 1f;
		Screen.orientation = ScreenOrientation.Portrait;
		PlayerPrefs.SetString("LoadLevel", "SilencedColt");
		PlayerPrefs.SetString("loadSilenced", "No");
		// Each pack block below follows one pattern. A test key of 1 sets the pack flag,
		// deactivates its lock object(s) and tints its page(s) 0.5 grey. Anything else tints them
		// a darker 0.25. Packs spanning two pages tint both, so GUIScreens needs at least 25
		// entries.
		if (PlayerPrefs.GetInt("testAllied") == 1)
		{
			hasAlliedWeaponPack = true;
			alliedLock.active = false;
			GUIScreens[7].guiTexture.color = new Vector4(0.5f, 0.5f, 0.5f, 0.5f);
		}
		else
		{
			GUIScreens[7].guiTexture.color = new Vector4(0.25f, 0.25f, 0.25f, 0.5f);
			hasAlliedWeaponPack = false;
		}
		if (PlayerPrefs.GetInt("testAxis") == 1)
		{
			hasAxisWeaponPack = true;
			axisLock.active = false;
			GUIScreens[8].guiTexture.color = new Vector4(0.5f, 0.5f, 0.5f, 0.5f);
		}
		else
		{
			GUIScreens[8].guiTexture.color = new Vector4(0.25f, 0.25f, 0.25f, 0.5f);
			hasAxisWeaponPack = false;
		}
		if (PlayerPrefs.GetInt("testHeavy") == 1)
		{
			hasHeavyWeaponPack = true;
			heavyLock1.active = false;
			heavyLock2.active = false;
			GUIScreens[9].guiTexture.color = new Vector4(0.5f, 0.5f, 0.5f, 0.5f);
			GUIScreens[10].guiTexture.color = new Vector4(0.5f, 0.5f, 0.5f, 0.5f);
		}
		else
		{
			GUIScreens[9].guiTexture.color = new Vector4(0.25f, 0.25f, 0.25f, 0.5f);
			GUIScreens[10].guiTexture.color = new Vector4(0.25f, 0.25f, 0.25f, 0.5f);
			hasHeavyWeaponPack = false;
		}
		if (PlayerPrefs.GetInt("testSwat") == 1)
		{
			hasSwatWeaponPack = true;
			swatLock.active = false;
			GUIScreens[11].guiTexture.color = new Vector4(0.5f, 0.5f, 0.5f, 0.5f);
		}
		else
		{
			GUIScreens[11].guiTexture.color = new Vector4(0.25f, 0.25f, 0.25f, 0.5f);
			hasSwatWeaponPack = false;
		}
		if (PlayerPrefs.GetInt("testModern") == 1)
		{
			hasModernWeaponPack = true;
			modernLock1.active = false;
			modernLock2.active = false;
			GUIScreens[12].guiTexture.color = new Vector4(0.5f, 0.5f, 0.5f, 0.5f);
			GUIScreens[13].guiTexture.color = new Vector4(0.5f, 0.5f, 0.5f, 0.5f);
		}
		else
		{
			GUIScreens[12].guiTexture.color = new Vector4(0.25f, 0.25f, 0.25f, 0.5f);
			GUIScreens[13].guiTexture.color = new Vector4(0.25f, 0.25f, 0.25f, 0.5f);
			hasModernWeaponPack = false;
		}
		if (PlayerPrefs.GetInt("testSpecial") == 1)
		{
			hasSpecialWeaponPack = true;
			specialLock.active = false;
			GUIScreens[14].guiTexture.color = new Vector4(0.5f, 0.5f, 0.5f, 0.5f);
		}
		else
		{
			GUIScreens[14].guiTexture.color = new Vector4(0.25f, 0.25f, 0.25f, 0.5f);
			hasSpecialWeaponPack = false;
		}
		if (PlayerPrefs.GetInt("testMafia") == 1)
		{
			hasMafiaWeaponPack = true;
			mafiaLock.active = false;
			GUIScreens[15].guiTexture.color = new Vector4(0.5f, 0.5f, 0.5f, 0.5f);
		}
		else
		{
			GUIScreens[15].guiTexture.color = new Vector4(0.25f, 0.25f, 0.25f, 0.5f);
			hasMafiaWeaponPack = false;
		}
		if (PlayerPrefs.GetInt("testPistol") == 1)
		{
			hasPistolWeaponPack = true;
			pistolLock.active = false;
			GUIScreens[16].guiTexture.color = new Vector4(0.5f, 0.5f, 0.5f, 0.5f);
		}
		else
		{
			GUIScreens[16].guiTexture.color = new Vector4(0.25f, 0.25f, 0.25f, 0.5f);
			hasPistolWeaponPack = false;
		}
		if (PlayerPrefs.GetInt("testWestern") == 1)
		{
			hasWesternWeaponPack = true;
			westernLock1.active = false;
			westernLock2.active = false;
			GUIScreens[17].guiTexture.color = new Vector4(0.5f, 0.5f, 0.5f, 0.5f);
			GUIScreens[18].guiTexture.color = new Vector4(0.5f, 0.5f, 0.5f, 0.5f);
		}
		else
		{
			GUIScreens[17].guiTexture.color = new Vector4(0.25f, 0.25f, 0.25f, 0.5f);
			GUIScreens[18].guiTexture.color = new Vector4(0.25f, 0.25f, 0.25f, 0.5f);
			hasWesternWeaponPack = false;
		}
		if (PlayerPrefs.GetInt("testMercenary") == 1)
		{
			hasMercenaryWeaponPack = true;
			mercenaryLock1.active = false;
			mercenaryLock2.active = false;
			GUIScreens[19].guiTexture.color = new Vector4(0.5f, 0.5f, 0.5f, 0.5f);
			GUIScreens[20].guiTexture.color = new Vector4(0.5f, 0.5f, 0.5f, 0.5f);
		}
		else
		{
			GUIScreens[19].guiTexture.color = new Vector4(0.25f, 0.25f, 0.25f, 0.5f);
			GUIScreens[20].guiTexture.color = new Vector4(0.25f, 0.25f, 0.25f, 0.5f);
			hasMercenaryWeaponPack = false;
		}
		if (PlayerPrefs.GetInt("testOverwatch") == 1)
		{
			hasOverwatchWeaponPack = true;
			overwatchLock1.active = false;
			overwatchLock2.active = false;
			GUIScreens[21].guiTexture.color = new Vector4(0.5f, 0.5f, 0.5f, 0.5f);
			GUIScreens[22].guiTexture.color = new Vector4(0.5f, 0.5f, 0.5f, 0.5f);
		}
		else
		{
			GUIScreens[21].guiTexture.color = new Vector4(0.25f, 0.25f, 0.25f, 0.5f);
			GUIScreens[22].guiTexture.color = new Vector4(0.25f, 0.25f, 0.25f, 0.5f);
			hasOverwatchWeaponPack = false;
		}
		if (PlayerPrefs.GetInt("testCoastGuard") == 1)
		{
			hasCoastGuardWeaponPack = true;
			coastguardLock1.active = false;
			coastguardLock2.active = false;
			GUIScreens[23].guiTexture.color = new Vector4(0.5f, 0.5f, 0.5f, 0.5f);
			GUIScreens[24].guiTexture.color = new Vector4(0.5f, 0.5f, 0.5f, 0.5f);
		}
		else
		{
			GUIScreens[23].guiTexture.color = new Vector4(0.25f, 0.25f, 0.25f, 0.5f);
			GUIScreens[24].guiTexture.color = new Vector4(0.25f, 0.25f, 0.25f, 0.5f);
			hasCoastGuardWeaponPack = false;
		}
		// A missing MenuSound key reads as 0, so sound starts off unless it was saved as nonzero.
		if (PlayerPrefs.GetInt("MenuSound") == 0)
		{
			audioIsOn = false;
			audioButton.texture = audioOffTexture;
		}
		else
		{
			audioIsOn = true;
			menuSound.Play();
		}
		// The remembered page defaults to 0 when the key is missing; the title-screen branch below
		// can override it.
		previousPage = PlayerPrefs.GetInt("CurrentPageMemory");
		// Title-screen load: button messages go to the title objects and the lock objects, the
		// title and touch-screen objects are shown, and the page is forced to 0.
		if (PlayerPrefs.GetInt("LoadTitleScreen") == 1)
		{
			titleObjects.BroadcastMessage("DeactivateButton", SendMessageOptions.DontRequireReceiver);
			alliedLock.SendMessage("DeactivateButton", SendMessageOptions.DontRequireReceiver);
			heavyLock1.SendMessage("DeactivateButton", SendMessageOptions.DontRequireReceiver);
			heavyLock2.SendMessage("DeactivateButton", SendMessageOptions.DontRequireReceiver);
			swatLock.SendMessage("DeactivateButton", SendMessageOptions.DontRequireReceiver);
			modernLock1.SendMessage("DeactivateButton", SendMessageOptions.DontRequireReceiver);
			modernLock2.SendMessage("DeactivateButton", SendMessageOptions.DontRequireReceiver);
			specialLock.SendMessage("DeactivateButton", SendMessageOptions.DontRequireReceiver);
			mafiaLock.SendMessage("DeactivateButton", SendMessageOptions.DontRequireReceiver);
			pistolLock.SendMessage("DeactivateButton", SendMessageOptions.DontRequireReceiver);
			westernLock1.SendMessage("DeactivateButton", SendMessageOptions.DontRequireReceiver);
			westernLock2.SendMessage("DeactivateButton", SendMessageOptions.DontRequireReceiver);
			mercenaryLock1.SendMessage("DeactivateButton", SendMessageOptions.DontRequireReceiver);
			mercenaryLock2.SendMessage("DeactivateButton", SendMessageOptions.DontRequireReceiver);
			overwatchLock1.SendMessage("DeactivateButton", SendMessageOptions.DontRequireReceiver);
			overwatchLock2.SendMessage("DeactivateButton", SendMessageOptions.DontRequireReceiver);
			coastguardLock1.SendMessage("DeactivateButton", SendMessageOptions.DontRequireReceiver);
			coastguardLock2.SendMessage("DeactivateButton", SendMessageOptions.DontRequireReceiver);
			isTitleScreen = true;
			isDisclaimerScreen = true;
			GUITextureTouchScreen.enabled = true;
			GUIScreenInitialTitle.gameObject.active = true;
			GUITextureTouchScreen.gameObject.active = true;
			previousPage = 0;
		}
		// The key is read again here and is only reset later, so at most one of these two branches
		// runs; a stored value other than 0 or 1 runs neither.
		if (PlayerPrefs.GetInt("LoadTitleScreen") == 0)
		{
			coinText.guiText.enabled = true;
		}
		// Moves the remembered page's transform to screen centre (0.5, 0.5). The z value differs
		// for pages -1, 0 and 1. Pages 7 to 24 also start their pack theme, and paired pages share
		// one sound; for example, 9 and 10 both play heavySound. A value outside -1 to 24 moves
		// nothing and plays nothing.
		switch (previousPage)
		{
		case -1:
			GUISaleTransform.position = new Vector3(0.5f, 0.5f, 3f);
			break;
		case 0:
			GUITitleTransform.position = new Vector3(0.5f, 0.5f, 0f);
			// On the title page the initial title image sits at z 9, above the title transform at
			// z 0.
			GUIScreenInitialTitle.transform.position = new Vector3(0.5f, 0.5f, 9f);
			break;
		case 1:
			GUI1Transform.position = new Vector3(0.5f, 0.5f, 3f);
			// Page 1 also shifts the title objects one unit left.
			titleObjects.transform.position = new Vector3(-1f, 0f, 0f);
			break;
		case 2:
			GUI2Transform.position = new Vector3(0.5f, 0.5f, 1f);
			break;
		case 3:
			GUI3Transform.position = new Vector3(0.5f, 0.5f, 1f);
			break;
		case 4:
			GUI4Transform.position = new Vector3(0.5f, 0.5f, 1f);
			break;
		case 5:
			GUI5Transform.position = new Vector3(0.5f, 0.5f, 1f);
			break;
		case 6:
			GUI6Transform.position = new Vector3(0.5f, 0.5f, 1f);
			break;
		case 7:
			GUI7Transform.position = new Vector3(0.5f, 0.5f, 1f);
			AudioTheme("alliedSound");
			break;
		case 8:
			GUI8Transform.position = new Vector3(0.5f, 0.5f, 1f);
			AudioTheme("axisSound");
			break;
		case 9:
			GUI9Transform.position = new Vector3(0.5f, 0.5f, 1f);
			AudioTheme("heavySound");
			break;
		case 10:
			GUI10Transform.position = new Vector3(0.5f, 0.5f, 1f);
			AudioTheme("heavySound");
			break;
		case 11:
			GUI11Transform.position = new Vector3(0.5f, 0.5f, 1f);
			AudioTheme("swatSound");
			break;
		case 12:
			GUI12Transform.position = new Vector3(0.5f, 0.5f, 1f);
			AudioTheme("modernSound");
			break;
		case 13:
			GUI13Transform.position = new Vector3(0.5f, 0.5f, 1f);
			AudioTheme("modernSound");
			break;
		case 14:
			GUI14Transform.position = new Vector3(0.5f, 0.5f, 1f);
			AudioTheme("specialSound");
			break;
		case 15:
			GUI15Transform.position = new Vector3(0.5f, 0.5f, 1f);
			AudioTheme("mafiaSound");
			break;
		case 16:
			GUI16Transform.position = new Vector3(0.5f, 0.5f, 1f);
			AudioTheme("pistolSound");
			break;
		case 17:
			GUI17Transform.position = new Vector3(0.5f, 0.5f, 1f);
			AudioTheme("westernSound");
			break;
		case 18:
			GUI18Transform.position = new Vector3(0.5f, 0.5f, 1f);
			AudioTheme("westernSound");
			break;
		case 19:
			GUI19Transform.position = new Vector3(0.5f, 0.5f, 1f);
			AudioTheme("mercenarySound");
			break;
		case 20:
			GUI20Transform.position = new Vector3(0.5f, 0.5f, 1f);
			AudioTheme("mercenarySound");
			break;
		case 21:
			GUI21Transform.position = new Vector3(0.5f, 0.5f, 1f);
			AudioTheme("overwatchSound");
			break;
		case 22:
			GUI22Transform.position = new Vector3(0.5f, 0.5f, 1f);
			AudioTheme("overwatchSound");
			break;
		case 23:
			GUI23Transform.position = new Vector3(0.5f, 0.5f, 1f);
			AudioTheme("coastGuardSound");
			break;
		case 24:
			GUI24Transform.position = new Vector3(0.5f, 0.5f, 1f);
			AudioTheme("coastGuardSound");
			break;
		}
		// Set before ChangeGunPage starts, because StartCoroutine runs that coroutine up to its
		// first yield straight away and it must already see firstLoad as true.
		firstLoad = true;
		StartCoroutine(GetTapPoints());
		// The page-change coroutine targets the remembered page, or page 0 after the title branch
		// above.
		StartCoroutine(ChangeGunPage(previousPage));
		// Page 0 clears movingPages at once; any other page keeps it set until the line after the
		// 0.1-second wait.
		if (previousPage == 0)
		{
			movingPages = false;
		}
		// The title objects are switched off only after they were positioned. The key is reset so
		// the next load of this scene skips the title, and loadGun is set.
		if (PlayerPrefs.GetInt("LoadTitleScreen") == 1)
		{
			titleObjects.SetActiveRecursively(false);
			PlayerPrefs.SetInt("LoadTitleScreen", 0);
			loadGun = true;
		}
		// Only a screen exactly 320 pixels wide gets the small news font; every other width uses
		// the normal one.
		if (Screen.width == 320)
		{
			newsObject.font = newsSmallFont;
		}
		else
		{
			newsObject.font = newsNormalFont;
		}
		// DontRequireReceiver keeps these calls silent if the news object has no matching method.
		newsObject.SendMessage("getNews", SendMessageOptions.DontRequireReceiver);
		newsObject.SendMessage("cycleDownload", SendMessageOptions.DontRequireReceiver);
		yield return new WaitForSeconds(0.1f);
		// Runs 0.1 seconds after the first frame and clears movingPages whatever page was loaded.
		movingPages = false;
	}

	/// <summary>
	/// Each call builds a new generator around toPage and this instance, so separate calls keep
	/// separate state.
	/// </summary>
	public virtual IEnumerator ChangeGunPage(int toPage)
	{
		return new ChangeGunPageGenerator(toPage, this).GetEnumerator();
	}

	[Serializable]
	internal sealed partial class ChangeGunPageGenerator : GenericGenerator<WaitForSeconds>
	{
		/// <summary>
		/// Target page captured when the generator is created and passed to every enumerator it
		/// makes.
		/// </summary>
		internal int toPage;

		internal gunrack4constructor self_;

		public ChangeGunPageGenerator(int toPage, gunrack4constructor self_)
		{
			this.toPage = toPage;
			this.self_ = self_;
		}

		/// <summary>
		/// A fresh Enumerator is made each time, so enumerating the generator again starts over
		/// from toPage with the same owner.
		/// </summary>
		public override System.Collections.Generic.IEnumerator<WaitForSeconds> GetEnumerator() => new Enumerator(toPage, self_);

		[Serializable]
		internal sealed partial class Enumerator : GenericGeneratorEnumerator<WaitForSeconds>, IEnumerator
		{
			internal int pageIndex;

			internal int screenIndex;

			internal int clearIndex;

			internal int page;

			internal gunrack4constructor owner;

			/// <summary>
			/// Only page and owner are set here; pageIndex, screenIndex and clearIndex start at 0
			/// for each new enumerator.
			/// </summary>
			public Enumerator(int toPage, gunrack4constructor self_)
			{
				this.page = toPage;
				this.owner = self_;
			}
		}
	}
}
