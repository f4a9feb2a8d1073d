/*
 * Runs one page change of the owning gunrack4constructor's gun rack as a Unity coroutine step. On
 * its first step it writes the page number into the owner's fields and PlayerPrefs and switches
 * off every gun page and background screen. It then rebuilds only what the chosen page needs: the
 * background textures in a small window of slots around the page, the screens and gun page to
 * show, the audio theme, the nav-arrow image and the dim or bright lock state read from
 * PlayerPrefs keys. It also starts helper coroutines on the owner. It then waits 0.2 seconds,
 * clears owner.ChangingGunPage and ends, so the owner's GUIScreens and GunPages arrays must be
 * long enough for every index the chosen page touches.
 */
using System;
using System.Collections;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

public partial class gunrack4constructor : MonoBehaviour
{
	internal sealed partial class ChangeGunPageGenerator : Boo.Lang.GenericGenerator<WaitForSeconds>
	{
		internal sealed partial class Enumerator : Boo.Lang.GenericGeneratorEnumerator<WaitForSeconds>, System.Collections.IEnumerator
		{
			/// <summary>
			/// Three-state generator step. State 1 means finished, state 2 means resumed after the
			/// 0.2 second wait, and any other state, including the starting one, runs the whole
			/// page setup. Only the final Yield returns true, so Unity resumes this enumerator once
			/// after the wait and then drops it.
			/// </summary>
			public override bool MoveNext()
			{
				// Any _state other than 1 or 2 falls through the switch into the setup below, so
				// the setup runs on the first step only; the Yield at the end moves the state to 2
				// before control returns.
				switch (_state)
				{
				// Terminal state: calling MoveNext again after the coroutine has finished returns
				// false without touching the owner.
				case 1:
					return false;
				case 2:
					// Runs only after the 0.2 second WaitForSeconds. ChangingGunPage is cleared
					// here and nowhere else in this method, so code that reads it sees the change
					// as still running until the delay has passed, not just until the setup code
					// has run.
					owner.ChangingGunPage = false;
					// Moves to terminal state 1 so that any later MoveNext stops at case 1; the
					// explicit return false here ends the coroutine on this step.
					YieldDefault(1);
					return false;
				}
				// Both page fields get the raw value before any range check, so -1 or a number
				// with no matching block below is still stored.
				owner.currentGunPage = page;
				owner.currentPage = page;
				// loadGun is cleared and movingPages raised before the screens are rebuilt;
				// neither is set back anywhere in this method, and each page block below starts
				// the owner's ActivateLoadGun coroutine afterwards.
				owner.loadGun = false;
				owner.movingPages = true;
				// The page is saved under "CurrentPageMemory" on every call, including the -1
				// start-menu value.
				PlayerPrefs.SetInt("CurrentPageMemory", page);
				// Title elements are hidden first; only the blocks for pages -1, 0 and 1 switch
				// GUIScreens[0], GUIScreenTitle and titleObjects back on, so every other page ends
				// with them hidden.
				owner.GUIScreens[0].gameObject.active = false;
				owner.GUIScreenTitle.gameObject.active = false;
				owner.titleObjects.SetActiveRecursively(false);
				// The sneak-peek screen is hidden on both its GameObject and its component; only
				// the blocks for pages 9, 23 and 24 reactivate its GameObject, and the section
				// after the page blocks may change its enabled state again.
				owner.GUIScreenSneakPeek.gameObject.active = false;
				owner.GUIScreenSneakPeek.guiTexture.enabled = false;
				// pageIndex is a shared loop counter; it has to be reset before each loop because
				// a finished loop leaves it equal to the array length.
				pageIndex = 0;
				pageIndex = 0;
				// get_length is the UnityScript length helper for the array. Switching every gun
				// page off, root and children, means that after the page block only the gun page
				// it reactivates is visible. Example: going from page 3 to page 4, GunPages[3] is
				// turned off here and GunPages[4] is turned back on in the page 4 block.
				for (; pageIndex < UnityScript.Lang.Extensions.get_length(owner.GunPages); pageIndex++)
				{
					owner.GunPages[pageIndex].SetActiveRecursively(false);
				}
				// Every background screen is switched off with its children as well. The page
				// blocks reactivate the screens near the chosen page, mostly through
				// gameObject.active, which turns on only the screen's own GameObject, so their
				// children stay off unless a block calls SetActiveRecursively(true) on that
				// screen.
				pageIndex = 0;
				for (; pageIndex < UnityScript.Lang.Extensions.get_length(owner.GUIScreens); pageIndex++)
				{
					owner.GUIScreens[pageIndex].SetActiveRecursively(false);
				}
				// Start menu. Each slot's texture is loaded with Resources.Load only while the
				// slot holds emptyTex, so returning to a page whose slots are still loaded reuses
				// the existing textures. A slot whose texture is null fails the == emptyTex test
				// and is not loaded.
				if (page == -1)
				{
					if (owner.GUIScreens[0].guiTexture.texture == owner.emptyTex)
					{
						owner.GUIScreens[0].guiTexture.texture = Resources.Load("PackBackgrounds/GC2ClubCoinsScreen") as Texture;
					}
					if (owner.GUIScreenTitle.texture == owner.emptyTex)
					{
						owner.GUIScreenTitle.texture = Resources.Load("PackBackgrounds/GC2StartMenuFrame") as Texture;
					}
					// Slots that must not show anything are reset to emptyTex; the != test skips
					// the assignment when the slot is already blank, and it also replaces a null
					// texture with emptyTex.
					if (owner.GUIScreenSneakPeek.texture != owner.emptyTex)
					{
						owner.GUIScreenSneakPeek.texture = owner.emptyTex;
					}
					// Starting the loop at 1 blanks every screen except slot 0, so on the start
					// menu only slot 0 and the title frame keep loaded textures.
					screenIndex = 1;
					for (; screenIndex < UnityScript.Lang.Extensions.get_length(owner.GUIScreens); screenIndex++)
					{
						if (owner.GUIScreens[screenIndex].guiTexture.texture != owner.emptyTex)
						{
							owner.GUIScreens[screenIndex].guiTexture.texture = owner.emptyTex;
						}
					}
					// AudioTheme is called once in every page block from -1 to 24, with the theme
					// name chosen by that page's group.
					owner.AudioTheme("gunClubSound");
					// StartCoroutine_Auto starts the owner's GetTapPoints enumerator as its own
					// coroutine; it runs beside this one and is not awaited here.
					owner.StartCoroutine_Auto(owner.GetTapPoints());
					// The version text is shown only on page -1; the page 0 block hides it again.
					owner.textVersionNumber.enabled = true;
					// The start menu reuses gun page 0 rather than indexing GunPages with -1,
					// which would be out of range.
					owner.GunPages[0].SetActiveRecursively(true);
					owner.GUIScreens[0].gameObject.active = true;
					owner.GUIScreenTitle.gameObject.active = true;
					owner.titleObjects.SetActiveRecursively(true);
					// The nav arrows are switched off on the start menu; the page 0 block switches
					// them back on.
					owner.GUITextureNavArrows.guiTexture.enabled = false;
					// Both news messages use DontRequireReceiver, so nothing fails when newsObject
					// has no component that handles "getNews" or "cycleDownload".
					owner.newsObject.SendMessage("getNews", SendMessageOptions.DontRequireReceiver);
					owner.newsObject.SendMessage("cycleDownload", SendMessageOptions.DontRequireReceiver);
					// Every page block from -1 to 24 ends by starting ActivateLoadGun, so it runs
					// after the screens for the new page have been set up in this step.
					owner.StartCoroutine_Auto(owner.ActivateLoadGun());
					// BroadcastMessage sends "ResetDecision" to inAppParent and all of its
					// children; pages -1 and 1 send it, and the other page blocks do not.
					owner.inAppParent.BroadcastMessage("ResetDecision", SendMessageOptions.DontRequireReceiver);
				}
				// Page 0 starts DisableAutoScroll only while autoScrollHold is false; with the
				// hold set, auto-scroll is left as it is.
				if (page == 0)
				{
					if (!owner.autoScrollHold)
					{
						owner.StartCoroutine_Auto(owner.DisableAutoScroll());
					}
					// This test uses UnityEngine.Object's bool conversion: it is true for any live
					// texture, including emptyTex. Slots 0 and 1 on this page are therefore
					// reloaded whenever they hold a texture, and left alone when the texture is
					// null or destroyed, unlike the == emptyTex tests used elsewhere.
					if ((bool)(UnityEngine.Object)owner.GUIScreens[0].guiTexture.texture)
					{
						owner.GUIScreens[0].guiTexture.texture = Resources.Load("PackBackgrounds/GC2ClubCoinsScreen") as Texture;
					}
					if (owner.GUIScreenTitle.texture == owner.emptyTex)
					{
						owner.GUIScreenTitle.texture = Resources.Load("PackBackgrounds/GC2StartMenuFrame") as Texture;
					}
					if ((bool)(UnityEngine.Object)owner.GUIScreens[1].guiTexture.texture)
					{
						owner.GUIScreens[1].guiTexture.texture = Resources.Load("PackBackgrounds/GC2WeaponPage01") as Texture;
					}
					if (owner.GUIScreenSneakPeek.texture != owner.emptyTex)
					{
						owner.GUIScreenSneakPeek.texture = owner.emptyTex;
					}
					// Blanking starts at slot 2, so on page 0 only slots 0 and 1 and the title
					// frame keep loaded textures.
					clearIndex = 2;
					for (; clearIndex < UnityScript.Lang.Extensions.get_length(owner.GUIScreens); clearIndex++)
					{
						if (owner.GUIScreens[clearIndex].guiTexture.texture != owner.emptyTex)
						{
							owner.GUIScreens[clearIndex].guiTexture.texture = owner.emptyTex;
						}
					}
					if (owner.GUIScreenSneakPeek.texture != owner.emptyTex)
					{
						owner.GUIScreenSneakPeek.texture = owner.emptyTex;
					}
					// Hides the version text that page -1 shows.
					owner.textVersionNumber.enabled = false;
					owner.AudioTheme("gunClubSound");
					// The first page-0 visit after firstLaunch is set skips GetTapPoints and
					// clears the flag; every later page-0 visit starts it. Example: first call
					// with page 0 has firstLaunch true, so the flag becomes false and no coroutine
					// starts; the next page-0 call starts GetTapPoints.
					if (!owner.firstLaunch)
					{
						owner.StartCoroutine_Auto(owner.GetTapPoints());
					}
					else
					{
						owner.firstLaunch = false;
					}
					// Page 0 shows slots 0 and 1 and the title but does not reactivate any entry
					// of GunPages, so all gun pages stay off from the loop above.
					owner.GUIScreens[0].gameObject.active = true;
					owner.GUIScreens[1].gameObject.active = true;
					owner.GUIScreenTitle.gameObject.active = true;
					owner.titleObjects.SetActiveRecursively(true);
					// Each page from 0 to 24 assigns its own navPosition texture, navPosition0
					// through navPosition24, to the nav-arrow GUITexture.
					owner.GUITextureNavArrows.texture = owner.navPosition0;
					// Re-enables the arrow component that page -1 switches off; the other page
					// blocks only change its texture.
					owner.GUITextureNavArrows.guiTexture.enabled = true;
					owner.newsObject.SendMessage("getNews", SendMessageOptions.DontRequireReceiver);
					owner.newsObject.SendMessage("cycleDownload", SendMessageOptions.DontRequireReceiver);
					owner.StartCoroutine_Auto(owner.ActivateLoadGun());
				}
				// Page 1 keeps the title and slots 1 and 2 loaded, blanks slot 0 on one side and
				// slot 3 on the other, so only textures next to the visible area stay in memory.
				if (page == 1)
				{
					if (owner.GUIScreens[0].guiTexture.texture != owner.emptyTex)
					{
						owner.GUIScreens[0].guiTexture.texture = owner.emptyTex;
					}
					if (owner.GUIScreenTitle.texture == owner.emptyTex)
					{
						owner.GUIScreenTitle.texture = Resources.Load("PackBackgrounds/GC2StartMenuFrame") as Texture;
					}
					if (owner.GUIScreens[1].guiTexture.texture == owner.emptyTex)
					{
						owner.GUIScreens[1].guiTexture.texture = Resources.Load("PackBackgrounds/GC2WeaponPage01") as Texture;
					}
					if (owner.GUIScreens[2].guiTexture.texture == owner.emptyTex)
					{
						owner.GUIScreens[2].guiTexture.texture = Resources.Load("PackBackgrounds/GC2WeaponPage02") as Texture;
					}
					if (owner.GUIScreens[3].guiTexture.texture != owner.emptyTex)
					{
						owner.GUIScreens[3].guiTexture.texture = owner.emptyTex;
					}
					owner.AudioTheme("gunClubSound");
					owner.StartCoroutine_Auto(owner.GetTapPoints());
					// From page 1 on, GunPages is indexed with the page number itself, so GunPages
					// needs at least page + 1 entries for every page that can be requested.
					owner.GunPages[page].SetActiveRecursively(true);
					// Slot 0 is reactivated with its texture already set to emptyTex above, so it
					// is active but blank on this page.
					owner.GUIScreens[0].gameObject.active = true;
					owner.GUIScreens[1].gameObject.active = true;
					owner.GUIScreens[2].gameObject.active = true;
					owner.GUIScreenTitle.gameObject.active = true;
					owner.titleObjects.SetActiveRecursively(true);
					owner.GUITextureNavArrows.texture = owner.navPosition1;
					owner.StartCoroutine_Auto(owner.ActivateLoadGun());
					owner.inAppParent.BroadcastMessage("ResetDecision", SendMessageOptions.DontRequireReceiver);
				}
				// From page 2 on, the title frame is blanked and not reactivated; only pages -1 to
				// 1 keep it loaded.
				if (page == 2)
				{
					if (owner.GUIScreenTitle.texture != owner.emptyTex)
					{
						owner.GUIScreenTitle.texture = owner.emptyTex;
					}
					// Each slot always receives the same resource path, whichever page loads it:
					// slot 1 is always WeaponPage01, slot 6 always SpecialsPage, slot 7 always
					// AlliedBG. This is what lets a page skip a slot that a neighbouring page has
					// already loaded.
					if (owner.GUIScreens[1].guiTexture.texture == owner.emptyTex)
					{
						owner.GUIScreens[1].guiTexture.texture = Resources.Load("PackBackgrounds/GC2WeaponPage01") as Texture;
					}
					if (owner.GUIScreens[2].guiTexture.texture == owner.emptyTex)
					{
						owner.GUIScreens[2].guiTexture.texture = Resources.Load("PackBackgrounds/GC2WeaponPage02") as Texture;
					}
					if (owner.GUIScreens[3].guiTexture.texture == owner.emptyTex)
					{
						owner.GUIScreens[3].guiTexture.texture = Resources.Load("PackBackgrounds/GC2WeaponPage03") as Texture;
					}
					if (owner.GUIScreens[4].guiTexture.texture != owner.emptyTex)
					{
						owner.GUIScreens[4].guiTexture.texture = owner.emptyTex;
					}
					// Pages 2 to 4 do not start GetTapPoints; pages -1, 1 and 5 to 24 do, and page
					// 0 does so on every visit except the first.
					owner.AudioTheme("gunClubSound");
					owner.GunPages[page].SetActiveRecursively(true);
					owner.GUIScreens[1].gameObject.active = true;
					owner.GUIScreens[2].gameObject.active = true;
					owner.GUIScreens[3].gameObject.active = true;
					owner.GUITextureNavArrows.texture = owner.navPosition2;
					owner.StartCoroutine_Auto(owner.ActivateLoadGun());
				}
				// Pages 3 to 22 keep a window of slots: they blank page-2, load page-1, page and
				// page+1 if blank, and blank page+2. Example for page 5: slot 3 is blanked, slots
				// 4, 5 and 6 get WeaponPage04, WeaponPage05 and SpecialsPage, and slot 7 is
				// blanked. At most three weapon slots hold loaded textures in this range.
				if (page == 3)
				{
					// The blank and the load tests check different slots on every page, so the
					// order of the five checks in a block does not change the result.
					if (owner.GUIScreens[1].guiTexture.texture != owner.emptyTex)
					{
						owner.GUIScreens[1].guiTexture.texture = owner.emptyTex;
					}
					if (owner.GUIScreens[2].guiTexture.texture == owner.emptyTex)
					{
						owner.GUIScreens[2].guiTexture.texture = Resources.Load("PackBackgrounds/GC2WeaponPage02") as Texture;
					}
					if (owner.GUIScreens[3].guiTexture.texture == owner.emptyTex)
					{
						owner.GUIScreens[3].guiTexture.texture = Resources.Load("PackBackgrounds/GC2WeaponPage03") as Texture;
					}
					if (owner.GUIScreens[4].guiTexture.texture == owner.emptyTex)
					{
						owner.GUIScreens[4].guiTexture.texture = Resources.Load("PackBackgrounds/GC2WeaponPage04") as Texture;
					}
					if (owner.GUIScreens[5].guiTexture.texture != owner.emptyTex)
					{
						owner.GUIScreens[5].guiTexture.texture = owner.emptyTex;
					}
					owner.AudioTheme("gunClubSound");
					owner.GunPages[page].SetActiveRecursively(true);
					owner.GUIScreens[2].gameObject.active = true;
					owner.GUIScreens[3].gameObject.active = true;
					owner.GUIScreens[4].gameObject.active = true;
					owner.GUITextureNavArrows.texture = owner.navPosition3;
					owner.StartCoroutine_Auto(owner.ActivateLoadGun());
				}
				if (page == 4)
				{
					if (owner.GUIScreens[2].guiTexture.texture != owner.emptyTex)
					{
						owner.GUIScreens[2].guiTexture.texture = owner.emptyTex;
					}
					if (owner.GUIScreens[3].guiTexture.texture == owner.emptyTex)
					{
						owner.GUIScreens[3].guiTexture.texture = Resources.Load("PackBackgrounds/GC2WeaponPage03") as Texture;
					}
					if (owner.GUIScreens[4].guiTexture.texture == owner.emptyTex)
					{
						owner.GUIScreens[4].guiTexture.texture = Resources.Load("PackBackgrounds/GC2WeaponPage04") as Texture;
					}
					if (owner.GUIScreens[5].guiTexture.texture == owner.emptyTex)
					{
						owner.GUIScreens[5].guiTexture.texture = Resources.Load("PackBackgrounds/GC2WeaponPage05") as Texture;
					}
					if (owner.GUIScreens[6].guiTexture.texture != owner.emptyTex)
					{
						owner.GUIScreens[6].guiTexture.texture = owner.emptyTex;
					}
					owner.AudioTheme("gunClubSound");
					owner.GunPages[page].SetActiveRecursively(true);
					owner.GUIScreens[3].gameObject.active = true;
					owner.GUIScreens[4].gameObject.active = true;
					owner.GUIScreens[5].gameObject.active = true;
					owner.GUITextureNavArrows.texture = owner.navPosition4;
					owner.StartCoroutine_Auto(owner.ActivateLoadGun());
				}
				// Page 5 is the first page that starts GetTapPoints again after page 1.
				if (page == 5)
				{
					if (owner.GUIScreens[3].guiTexture.texture != owner.emptyTex)
					{
						owner.GUIScreens[3].guiTexture.texture = owner.emptyTex;
					}
					if (owner.GUIScreens[4].guiTexture.texture == owner.emptyTex)
					{
						owner.GUIScreens[4].guiTexture.texture = Resources.Load("PackBackgrounds/GC2WeaponPage04") as Texture;
					}
					if (owner.GUIScreens[5].guiTexture.texture == owner.emptyTex)
					{
						owner.GUIScreens[5].guiTexture.texture = Resources.Load("PackBackgrounds/GC2WeaponPage05") as Texture;
					}
					if (owner.GUIScreens[6].guiTexture.texture == owner.emptyTex)
					{
						owner.GUIScreens[6].guiTexture.texture = Resources.Load("PackBackgrounds/GC2SpecialsPage") as Texture;
					}
					if (owner.GUIScreens[7].guiTexture.texture != owner.emptyTex)
					{
						owner.GUIScreens[7].guiTexture.texture = owner.emptyTex;
					}
					owner.AudioTheme("gunClubSound");
					owner.StartCoroutine_Auto(owner.GetTapPoints());
					owner.GunPages[page].SetActiveRecursively(true);
					// Slot 6 is reactivated with its children on pages 5 and 6; its root alone is
					// made active again by the next lines, so the recursive call is what brings
					// back its child objects.
					owner.GUIScreens[6].SetActiveRecursively(true);
					owner.GUIScreens[4].gameObject.active = true;
					owner.GUIScreens[5].gameObject.active = true;
					owner.GUIScreens[6].gameObject.active = true;
					owner.GUITextureNavArrows.texture = owner.navPosition5;
					owner.StartCoroutine_Auto(owner.ActivateLoadGun());
				}
				// Page 6 is the first page that shows a lockable slot, slot 7, whose state depends
				// on a PlayerPrefs key.
				if (page == 6)
				{
					if (owner.GUIScreens[4].guiTexture.texture != owner.emptyTex)
					{
						owner.GUIScreens[4].guiTexture.texture = owner.emptyTex;
					}
					if (owner.GUIScreens[5].guiTexture.texture == owner.emptyTex)
					{
						owner.GUIScreens[5].guiTexture.texture = Resources.Load("PackBackgrounds/GC2WeaponPage05") as Texture;
					}
					if (owner.GUIScreens[6].guiTexture.texture == owner.emptyTex)
					{
						owner.GUIScreens[6].guiTexture.texture = Resources.Load("PackBackgrounds/GC2SpecialsPage") as Texture;
					}
					if (owner.GUIScreens[7].guiTexture.texture == owner.emptyTex)
					{
						owner.GUIScreens[7].guiTexture.texture = Resources.Load("PackBackgrounds/GC2AlliedBG") as Texture;
					}
					if (owner.GUIScreens[8].guiTexture.texture != owner.emptyTex)
					{
						owner.GUIScreens[8].guiTexture.texture = owner.emptyTex;
					}
					owner.AudioTheme("gunClubSound");
					owner.StartCoroutine_Auto(owner.GetTapPoints());
					owner.GUIScreens[6].SetActiveRecursively(true);
					owner.GunPages[page].SetActiveRecursively(true);
					owner.GUIScreens[5].gameObject.active = true;
					owner.GUIScreens[6].gameObject.active = true;
					// PlayerPrefs.GetInt returns 0 when the key has never been set, so a missing
					// "testAllied" key takes the locked branch exactly as a stored 0 does; any
					// non-zero value takes the other branch.
					if (PlayerPrefs.GetInt("testAllied") == 0)
					{
						// Locked branch: the slot and all of its children are switched on, the
						// lock texture is enabled and the slot is tinted (0.25, 0.25, 0.25) with
						// alpha 0.5, darker than the unlocked tint.
						owner.GUIScreens[7].SetActiveRecursively(true);
						owner.alliedLock.guiTexture.enabled = true;
						owner.GUIScreens[7].guiTexture.color = new Vector4(0.25f, 0.25f, 0.25f, 0.5f);
					}
					else
					{
						// Unlocked branch: turning the slot off with its children and then setting
						// only the root active leaves the root visible and every child off; the
						// lighter 0.5 grey tint is applied. The lock texture is not touched here,
						// so it keeps whatever state it already had.
						owner.GUIScreens[7].SetActiveRecursively(false);
						owner.GUIScreens[7].active = true;
						owner.GUIScreens[7].guiTexture.color = new Vector4(0.5f, 0.5f, 0.5f, 0.5f);
					}
					owner.GUITextureNavArrows.texture = owner.navPosition6;
					owner.StartCoroutine_Auto(owner.ActivateLoadGun());
				}
				// Page 7 switches to the "alliedSound" theme; from here on the theme follows the
				// group of slots near the page rather than the single gunClub theme used by pages
				// -1 to 6.
				if (page == 7)
				{
					if (owner.GUIScreens[5].guiTexture.texture != owner.emptyTex)
					{
						owner.GUIScreens[5].guiTexture.texture = owner.emptyTex;
					}
					if (owner.GUIScreens[6].guiTexture.texture == owner.emptyTex)
					{
						owner.GUIScreens[6].guiTexture.texture = Resources.Load("PackBackgrounds/GC2SpecialsPage") as Texture;
					}
					if (owner.GUIScreens[7].guiTexture.texture == owner.emptyTex)
					{
						owner.GUIScreens[7].guiTexture.texture = Resources.Load("PackBackgrounds/GC2AlliedBG") as Texture;
					}
					if (owner.GUIScreens[8].guiTexture.texture == owner.emptyTex)
					{
						owner.GUIScreens[8].guiTexture.texture = Resources.Load("PackBackgrounds/GC2AxisBG") as Texture;
					}
					if (owner.GUIScreens[9].guiTexture.texture != owner.emptyTex)
					{
						owner.GUIScreens[9].guiTexture.texture = owner.emptyTex;
					}
					owner.AudioTheme("alliedSound");
					owner.StartCoroutine_Auto(owner.GetTapPoints());
					// Only slot 6's root is reactivated on this page; its children stay off from
					// the deactivation loop at the top.
					owner.GUIScreens[6].gameObject.active = true;
					owner.GunPages[page].SetActiveRecursively(true);
					// The same lock check is repeated on every page that shows the slot, because
					// the loop at the top turned every screen off and the new page has to restore
					// the slot's locked or unlocked state from scratch.
					if (PlayerPrefs.GetInt("testAllied") == 0)
					{
						owner.GUIScreens[7].SetActiveRecursively(true);
						owner.alliedLock.guiTexture.enabled = true;
						owner.GUIScreens[7].guiTexture.color = new Vector4(0.25f, 0.25f, 0.25f, 0.5f);
					}
					else
					{
						owner.GUIScreens[7].SetActiveRecursively(false);
						owner.GUIScreens[7].active = true;
						owner.GUIScreens[7].guiTexture.color = new Vector4(0.5f, 0.5f, 0.5f, 0.5f);
					}
					// "testAxis" governs slot 8 and axisLock in the same way that "testAllied"
					// governs slot 7 and alliedLock.
					if (PlayerPrefs.GetInt("testAxis") == 0)
					{
						owner.GUIScreens[8].SetActiveRecursively(true);
						owner.axisLock.guiTexture.enabled = true;
						owner.GUIScreens[8].guiTexture.color = new Vector4(0.25f, 0.25f, 0.25f, 0.5f);
					}
					else
					{
						owner.GUIScreens[8].SetActiveRecursively(false);
						owner.GUIScreens[8].active = true;
						owner.GUIScreens[8].guiTexture.color = new Vector4(0.5f, 0.5f, 0.5f, 0.5f);
					}
					owner.GUITextureNavArrows.texture = owner.navPosition7;
					owner.StartCoroutine_Auto(owner.ActivateLoadGun());
				}
				// Page 8 shows slots 7 to 10 and applies three independent lock groups; each check
				// touches its own slots and lock objects, so their order does not change the
				// outcome.
				if (page == 8)
				{
					if (owner.GUIScreens[6].guiTexture.texture != owner.emptyTex)
					{
						owner.GUIScreens[6].guiTexture.texture = owner.emptyTex;
					}
					if (owner.GUIScreens[7].guiTexture.texture == owner.emptyTex)
					{
						owner.GUIScreens[7].guiTexture.texture = Resources.Load("PackBackgrounds/GC2AlliedBG") as Texture;
					}
					if (owner.GUIScreens[8].guiTexture.texture == owner.emptyTex)
					{
						owner.GUIScreens[8].guiTexture.texture = Resources.Load("PackBackgrounds/GC2AxisBG") as Texture;
					}
					if (owner.GUIScreens[9].guiTexture.texture == owner.emptyTex)
					{
						owner.GUIScreens[9].guiTexture.texture = Resources.Load("PackBackgrounds/GC2HeavyBG1") as Texture;
					}
					if (owner.GUIScreens[10].guiTexture.texture != owner.emptyTex)
					{
						owner.GUIScreens[10].guiTexture.texture = owner.emptyTex;
					}
					owner.AudioTheme("axisSound");
					owner.StartCoroutine_Auto(owner.GetTapPoints());
					owner.GunPages[page].SetActiveRecursively(true);
					if (PlayerPrefs.GetInt("testAllied") == 0)
					{
						owner.GUIScreens[7].SetActiveRecursively(true);
						owner.alliedLock.guiTexture.enabled = true;
						owner.GUIScreens[7].guiTexture.color = new Vector4(0.25f, 0.25f, 0.25f, 0.5f);
					}
					else
					{
						owner.GUIScreens[7].SetActiveRecursively(false);
						owner.GUIScreens[7].active = true;
						owner.GUIScreens[7].guiTexture.color = new Vector4(0.5f, 0.5f, 0.5f, 0.5f);
					}
					// "testHeavy" governs two slots, 9 and 10, together with two lock textures, so
					// both heavy slots are always dimmed or both brightened together.
					if (PlayerPrefs.GetInt("testHeavy") == 0)
					{
						owner.GUIScreens[9].SetActiveRecursively(true);
						owner.GUIScreens[10].SetActiveRecursively(true);
						owner.heavyLock1.guiTexture.enabled = true;
						owner.heavyLock2.guiTexture.enabled = true;
						owner.GUIScreens[9].guiTexture.color = new Vector4(0.25f, 0.25f, 0.25f, 0.5f);
						owner.GUIScreens[10].guiTexture.color = new Vector4(0.25f, 0.25f, 0.25f, 0.5f);
					}
					else
					{
						owner.GUIScreens[9].SetActiveRecursively(false);
						owner.GUIScreens[10].SetActiveRecursively(false);
						owner.GUIScreens[9].active = true;
						owner.GUIScreens[10].active = true;
						owner.GUIScreens[9].guiTexture.color = new Vector4(0.5f, 0.5f, 0.5f, 0.5f);
						owner.GUIScreens[10].guiTexture.color = new Vector4(0.5f, 0.5f, 0.5f, 0.5f);
					}
					if (PlayerPrefs.GetInt("testAxis") == 0)
					{
						owner.GUIScreens[8].SetActiveRecursively(true);
						owner.axisLock.guiTexture.enabled = true;
						owner.GUIScreens[8].guiTexture.color = new Vector4(0.25f, 0.25f, 0.25f, 0.5f);
					}
					else
					{
						owner.GUIScreens[8].SetActiveRecursively(false);
						owner.GUIScreens[8].active = true;
						owner.GUIScreens[8].guiTexture.color = new Vector4(0.5f, 0.5f, 0.5f, 0.5f);
					}
					owner.GUITextureNavArrows.texture = owner.navPosition8;
					owner.StartCoroutine_Auto(owner.ActivateLoadGun());
				}
				// Page 9 shows slots 8 to 11 and uses the "heavySound" theme, as page 10 does.
				if (page == 9)
				{
					if (owner.GUIScreens[7].guiTexture.texture != owner.emptyTex)
					{
						owner.GUIScreens[7].guiTexture.texture = owner.emptyTex;
					}
					if (owner.GUIScreens[8].guiTexture.texture == owner.emptyTex)
					{
						owner.GUIScreens[8].guiTexture.texture = Resources.Load("PackBackgrounds/GC2AxisBG") as Texture;
					}
					if (owner.GUIScreens[9].guiTexture.texture == owner.emptyTex)
					{
						owner.GUIScreens[9].guiTexture.texture = Resources.Load("PackBackgrounds/GC2HeavyBG1") as Texture;
					}
					if (owner.GUIScreens[10].guiTexture.texture == owner.emptyTex)
					{
						owner.GUIScreens[10].guiTexture.texture = Resources.Load("PackBackgrounds/GC2HeavyBG2") as Texture;
					}
					if (owner.GUIScreens[11].guiTexture.texture != owner.emptyTex)
					{
						owner.GUIScreens[11].guiTexture.texture = owner.emptyTex;
					}
					owner.AudioTheme("heavySound");
					owner.StartCoroutine_Auto(owner.GetTapPoints());
					owner.GunPages[page].SetActiveRecursively(true);
					// Only the sneak-peek GameObject is reactivated here; its texture is not
					// loaded and its component is not enabled by this block, so whether it shows
					// anything depends on the sneak-peek section at the end.
					owner.GUIScreenSneakPeek.gameObject.active = true;
					if (PlayerPrefs.GetInt("testAxis") == 0)
					{
						owner.GUIScreens[8].SetActiveRecursively(true);
						owner.axisLock.guiTexture.enabled = true;
						owner.GUIScreens[8].guiTexture.color = new Vector4(0.25f, 0.25f, 0.25f, 0.5f);
					}
					else
					{
						owner.GUIScreens[8].SetActiveRecursively(false);
						owner.GUIScreens[8].active = true;
						owner.GUIScreens[8].guiTexture.color = new Vector4(0.5f, 0.5f, 0.5f, 0.5f);
					}
					if (PlayerPrefs.GetInt("testHeavy") == 0)
					{
						owner.GUIScreens[9].SetActiveRecursively(true);
						owner.GUIScreens[10].SetActiveRecursively(true);
						owner.heavyLock1.guiTexture.enabled = true;
						owner.heavyLock2.guiTexture.enabled = true;
						owner.GUIScreens[9].guiTexture.color = new Vector4(0.25f, 0.25f, 0.25f, 0.5f);
						owner.GUIScreens[10].guiTexture.color = new Vector4(0.25f, 0.25f, 0.25f, 0.5f);
					}
					else
					{
						owner.GUIScreens[9].SetActiveRecursively(false);
						owner.GUIScreens[10].SetActiveRecursively(false);
						owner.GUIScreens[9].active = true;
						owner.GUIScreens[10].active = true;
						owner.GUIScreens[9].guiTexture.color = new Vector4(0.5f, 0.5f, 0.5f, 0.5f);
						owner.GUIScreens[10].guiTexture.color = new Vector4(0.5f, 0.5f, 0.5f, 0.5f);
					}
					// "testSwat" governs slot 11 and swatLock alone.
					if (PlayerPrefs.GetInt("testSwat") == 0)
					{
						owner.GUIScreens[11].SetActiveRecursively(true);
						owner.swatLock.guiTexture.enabled = true;
						owner.GUIScreens[11].guiTexture.color = new Vector4(0.25f, 0.25f, 0.25f, 0.5f);
					}
					else
					{
						owner.GUIScreens[11].SetActiveRecursively(false);
						owner.GUIScreens[11].active = true;
						owner.GUIScreens[11].guiTexture.color = new Vector4(0.5f, 0.5f, 0.5f, 0.5f);
					}
					owner.GUITextureNavArrows.texture = owner.navPosition9;
					owner.StartCoroutine_Auto(owner.ActivateLoadGun());
				}
				// Page 10 uses the same window rule: slot 8 is blanked, slots 9 to 11 are loaded,
				// slot 12 is blanked.
				if (page == 10)
				{
					if (owner.GUIScreens[8].guiTexture.texture != owner.emptyTex)
					{
						owner.GUIScreens[8].guiTexture.texture = owner.emptyTex;
					}
					if (owner.GUIScreens[9].guiTexture.texture == owner.emptyTex)
					{
						owner.GUIScreens[9].guiTexture.texture = Resources.Load("PackBackgrounds/GC2HeavyBG1") as Texture;
					}
					if (owner.GUIScreens[10].guiTexture.texture == owner.emptyTex)
					{
						owner.GUIScreens[10].guiTexture.texture = Resources.Load("PackBackgrounds/GC2HeavyBG2") as Texture;
					}
					if (owner.GUIScreens[11].guiTexture.texture == owner.emptyTex)
					{
						owner.GUIScreens[11].guiTexture.texture = Resources.Load("PackBackgrounds/GC2SwatBG") as Texture;
					}
					if (owner.GUIScreens[12].guiTexture.texture != owner.emptyTex)
					{
						owner.GUIScreens[12].guiTexture.texture = owner.emptyTex;
					}
					owner.AudioTheme("heavySound");
					owner.StartCoroutine_Auto(owner.GetTapPoints());
					owner.GunPages[page].SetActiveRecursively(true);
					if (PlayerPrefs.GetInt("testHeavy") == 0)
					{
						owner.GUIScreens[9].SetActiveRecursively(true);
						owner.GUIScreens[10].SetActiveRecursively(true);
						owner.heavyLock1.guiTexture.enabled = true;
						owner.heavyLock2.guiTexture.enabled = true;
						owner.GUIScreens[9].guiTexture.color = new Vector4(0.25f, 0.25f, 0.25f, 0.5f);
						owner.GUIScreens[10].guiTexture.color = new Vector4(0.25f, 0.25f, 0.25f, 0.5f);
					}
					else
					{
						owner.GUIScreens[9].SetActiveRecursively(false);
						owner.GUIScreens[10].SetActiveRecursively(false);
						owner.GUIScreens[9].active = true;
						owner.GUIScreens[10].active = true;
						owner.GUIScreens[9].guiTexture.color = new Vector4(0.5f, 0.5f, 0.5f, 0.5f);
						owner.GUIScreens[10].guiTexture.color = new Vector4(0.5f, 0.5f, 0.5f, 0.5f);
					}
					if (PlayerPrefs.GetInt("testSwat") == 0)
					{
						owner.GUIScreens[11].SetActiveRecursively(true);
						owner.swatLock.guiTexture.enabled = true;
						owner.GUIScreens[11].guiTexture.color = new Vector4(0.25f, 0.25f, 0.25f, 0.5f);
					}
					else
					{
						owner.GUIScreens[11].SetActiveRecursively(false);
						owner.GUIScreens[11].active = true;
						owner.GUIScreens[11].guiTexture.color = new Vector4(0.5f, 0.5f, 0.5f, 0.5f);
					}
					owner.GUITextureNavArrows.texture = owner.navPosition10;
					owner.StartCoroutine_Auto(owner.ActivateLoadGun());
				}
				// Page 11 applies three groups: heavy for slots 9 and 10, modern for slots 12 and
				// 13, swat for slot 11. Slot 9 is blanked by the window rule but is still
				// reactivated and tinted by the heavy check, so it is active with emptyTex.
				if (page == 11)
				{
					if (owner.GUIScreens[9].guiTexture.texture != owner.emptyTex)
					{
						owner.GUIScreens[9].guiTexture.texture = owner.emptyTex;
					}
					if (owner.GUIScreens[10].guiTexture.texture == owner.emptyTex)
					{
						owner.GUIScreens[10].guiTexture.texture = Resources.Load("PackBackgrounds/GC2HeavyBG2") as Texture;
					}
					if (owner.GUIScreens[11].guiTexture.texture == owner.emptyTex)
					{
						owner.GUIScreens[11].guiTexture.texture = Resources.Load("PackBackgrounds/GC2SwatBG") as Texture;
					}
					if (owner.GUIScreens[12].guiTexture.texture == owner.emptyTex)
					{
						owner.GUIScreens[12].guiTexture.texture = Resources.Load("PackBackgrounds/GC2ModernBG1") as Texture;
					}
					if (owner.GUIScreens[13].guiTexture.texture != owner.emptyTex)
					{
						owner.GUIScreens[13].guiTexture.texture = owner.emptyTex;
					}
					owner.AudioTheme("swatSound");
					owner.StartCoroutine_Auto(owner.GetTapPoints());
					owner.GunPages[page].SetActiveRecursively(true);
					if (PlayerPrefs.GetInt("testHeavy") == 0)
					{
						owner.GUIScreens[9].SetActiveRecursively(true);
						owner.GUIScreens[10].SetActiveRecursively(true);
						owner.heavyLock1.guiTexture.enabled = true;
						owner.heavyLock2.guiTexture.enabled = true;
						owner.GUIScreens[9].guiTexture.color = new Vector4(0.25f, 0.25f, 0.25f, 0.5f);
						owner.GUIScreens[10].guiTexture.color = new Vector4(0.25f, 0.25f, 0.25f, 0.5f);
					}
					else
					{
						owner.GUIScreens[9].SetActiveRecursively(false);
						owner.GUIScreens[10].SetActiveRecursively(false);
						owner.GUIScreens[9].active = true;
						owner.GUIScreens[10].active = true;
						owner.GUIScreens[9].guiTexture.color = new Vector4(0.5f, 0.5f, 0.5f, 0.5f);
						owner.GUIScreens[10].guiTexture.color = new Vector4(0.5f, 0.5f, 0.5f, 0.5f);
					}
					// "testModern" governs slots 12 and 13 with their two lock textures, both
					// locked or both unlocked.
					if (PlayerPrefs.GetInt("testModern") == 0)
					{
						owner.GUIScreens[12].SetActiveRecursively(true);
						owner.GUIScreens[13].SetActiveRecursively(true);
						owner.modernLock1.guiTexture.enabled = true;
						owner.modernLock2.guiTexture.enabled = true;
						owner.GUIScreens[12].guiTexture.color = new Vector4(0.25f, 0.25f, 0.25f, 0.5f);
						owner.GUIScreens[13].guiTexture.color = new Vector4(0.25f, 0.25f, 0.25f, 0.5f);
					}
					else
					{
						owner.GUIScreens[12].SetActiveRecursively(false);
						owner.GUIScreens[13].SetActiveRecursively(false);
						owner.GUIScreens[12].active = true;
						owner.GUIScreens[13].active = true;
						owner.GUIScreens[12].guiTexture.color = new Vector4(0.5f, 0.5f, 0.5f, 0.5f);
						owner.GUIScreens[13].guiTexture.color = new Vector4(0.5f, 0.5f, 0.5f, 0.5f);
					}
					if (PlayerPrefs.GetInt("testSwat") == 0)
					{
						owner.GUIScreens[11].SetActiveRecursively(true);
						owner.swatLock.guiTexture.enabled = true;
						owner.GUIScreens[11].guiTexture.color = new Vector4(0.25f, 0.25f, 0.25f, 0.5f);
					}
					else
					{
						owner.GUIScreens[11].SetActiveRecursively(false);
						owner.GUIScreens[11].active = true;
						owner.GUIScreens[11].guiTexture.color = new Vector4(0.5f, 0.5f, 0.5f, 0.5f);
					}
					owner.GUITextureNavArrows.texture = owner.navPosition11;
					owner.StartCoroutine_Auto(owner.ActivateLoadGun());
				}
				// Page 12 keeps slots 11 to 13 loaded and blanks 10 and 14; the modern and swat
				// groups set the lock state of the slots shown.
				if (page == 12)
				{
					if (owner.GUIScreens[10].guiTexture.texture != owner.emptyTex)
					{
						owner.GUIScreens[10].guiTexture.texture = owner.emptyTex;
					}
					if (owner.GUIScreens[11].guiTexture.texture == owner.emptyTex)
					{
						owner.GUIScreens[11].guiTexture.texture = Resources.Load("PackBackgrounds/GC2SwatBG") as Texture;
					}
					if (owner.GUIScreens[12].guiTexture.texture == owner.emptyTex)
					{
						owner.GUIScreens[12].guiTexture.texture = Resources.Load("PackBackgrounds/GC2ModernBG1") as Texture;
					}
					if (owner.GUIScreens[13].guiTexture.texture == owner.emptyTex)
					{
						owner.GUIScreens[13].guiTexture.texture = Resources.Load("PackBackgrounds/GC2ModernBG2") as Texture;
					}
					if (owner.GUIScreens[14].guiTexture.texture != owner.emptyTex)
					{
						owner.GUIScreens[14].guiTexture.texture = owner.emptyTex;
					}
					owner.AudioTheme("modernSound");
					owner.StartCoroutine_Auto(owner.GetTapPoints());
					owner.GunPages[page].SetActiveRecursively(true);
					if (PlayerPrefs.GetInt("testModern") == 0)
					{
						owner.GUIScreens[12].SetActiveRecursively(true);
						owner.GUIScreens[13].SetActiveRecursively(true);
						owner.modernLock1.guiTexture.enabled = true;
						owner.modernLock2.guiTexture.enabled = true;
						owner.GUIScreens[12].guiTexture.color = new Vector4(0.25f, 0.25f, 0.25f, 0.5f);
						owner.GUIScreens[13].guiTexture.color = new Vector4(0.25f, 0.25f, 0.25f, 0.5f);
					}
					else
					{
						owner.GUIScreens[12].SetActiveRecursively(false);
						owner.GUIScreens[13].SetActiveRecursively(false);
						owner.GUIScreens[12].active = true;
						owner.GUIScreens[13].active = true;
						owner.GUIScreens[12].guiTexture.color = new Vector4(0.5f, 0.5f, 0.5f, 0.5f);
						owner.GUIScreens[13].guiTexture.color = new Vector4(0.5f, 0.5f, 0.5f, 0.5f);
					}
					if (PlayerPrefs.GetInt("testSwat") == 0)
					{
						owner.GUIScreens[11].SetActiveRecursively(true);
						owner.swatLock.guiTexture.enabled = true;
						owner.GUIScreens[11].guiTexture.color = new Vector4(0.25f, 0.25f, 0.25f, 0.5f);
					}
					else
					{
						owner.GUIScreens[11].SetActiveRecursively(false);
						owner.GUIScreens[11].active = true;
						owner.GUIScreens[11].guiTexture.color = new Vector4(0.5f, 0.5f, 0.5f, 0.5f);
					}
					owner.GUITextureNavArrows.texture = owner.navPosition12;
					owner.StartCoroutine_Auto(owner.ActivateLoadGun());
				}
				// Page 13 adds slot 14, controlled by "testSpecial" and specialLock.
				if (page == 13)
				{
					if (owner.GUIScreens[11].guiTexture.texture != owner.emptyTex)
					{
						owner.GUIScreens[11].guiTexture.texture = owner.emptyTex;
					}
					if (owner.GUIScreens[12].guiTexture.texture == owner.emptyTex)
					{
						owner.GUIScreens[12].guiTexture.texture = Resources.Load("PackBackgrounds/GC2ModernBG1") as Texture;
					}
					if (owner.GUIScreens[13].guiTexture.texture == owner.emptyTex)
					{
						owner.GUIScreens[13].guiTexture.texture = Resources.Load("PackBackgrounds/GC2ModernBG2") as Texture;
					}
					if (owner.GUIScreens[14].guiTexture.texture == owner.emptyTex)
					{
						owner.GUIScreens[14].guiTexture.texture = Resources.Load("PackBackgrounds/GC2SpecialBG") as Texture;
					}
					if (owner.GUIScreens[15].guiTexture.texture != owner.emptyTex)
					{
						owner.GUIScreens[15].guiTexture.texture = owner.emptyTex;
					}
					owner.AudioTheme("modernSound");
					owner.StartCoroutine_Auto(owner.GetTapPoints());
					owner.GunPages[page].SetActiveRecursively(true);
					if (PlayerPrefs.GetInt("testModern") == 0)
					{
						owner.GUIScreens[12].SetActiveRecursively(true);
						owner.GUIScreens[13].SetActiveRecursively(true);
						owner.modernLock1.guiTexture.enabled = true;
						owner.modernLock2.guiTexture.enabled = true;
						owner.GUIScreens[12].guiTexture.color = new Vector4(0.25f, 0.25f, 0.25f, 0.5f);
						owner.GUIScreens[13].guiTexture.color = new Vector4(0.25f, 0.25f, 0.25f, 0.5f);
					}
					else
					{
						owner.GUIScreens[12].SetActiveRecursively(false);
						owner.GUIScreens[13].SetActiveRecursively(false);
						owner.GUIScreens[12].active = true;
						owner.GUIScreens[13].active = true;
						owner.GUIScreens[12].guiTexture.color = new Vector4(0.5f, 0.5f, 0.5f, 0.5f);
						owner.GUIScreens[13].guiTexture.color = new Vector4(0.5f, 0.5f, 0.5f, 0.5f);
					}
					if (PlayerPrefs.GetInt("testSpecial") == 0)
					{
						owner.GUIScreens[14].SetActiveRecursively(true);
						owner.specialLock.guiTexture.enabled = true;
						owner.GUIScreens[14].guiTexture.color = new Vector4(0.25f, 0.25f, 0.25f, 0.5f);
					}
					else
					{
						owner.GUIScreens[14].SetActiveRecursively(false);
						owner.GUIScreens[14].active = true;
						owner.GUIScreens[14].guiTexture.color = new Vector4(0.5f, 0.5f, 0.5f, 0.5f);
					}
					owner.GUITextureNavArrows.texture = owner.navPosition13;
					owner.StartCoroutine_Auto(owner.ActivateLoadGun());
				}
				// Page 14 shows slots 13 to 15 and checks the modern, special and mafia groups;
				// slot 12 is blanked but still active through the modern check.
				if (page == 14)
				{
					if (owner.GUIScreens[12].guiTexture.texture != owner.emptyTex)
					{
						owner.GUIScreens[12].guiTexture.texture = owner.emptyTex;
					}
					if (owner.GUIScreens[13].guiTexture.texture == owner.emptyTex)
					{
						owner.GUIScreens[13].guiTexture.texture = Resources.Load("PackBackgrounds/GC2ModernBG2") as Texture;
					}
					if (owner.GUIScreens[14].guiTexture.texture == owner.emptyTex)
					{
						owner.GUIScreens[14].guiTexture.texture = Resources.Load("PackBackgrounds/GC2SpecialBG") as Texture;
					}
					if (owner.GUIScreens[15].guiTexture.texture == owner.emptyTex)
					{
						owner.GUIScreens[15].guiTexture.texture = Resources.Load("PackBackgrounds/GC2MafiaBG") as Texture;
					}
					if (owner.GUIScreens[16].guiTexture.texture != owner.emptyTex)
					{
						owner.GUIScreens[16].guiTexture.texture = owner.emptyTex;
					}
					owner.AudioTheme("specialSound");
					owner.StartCoroutine_Auto(owner.GetTapPoints());
					owner.GunPages[page].SetActiveRecursively(true);
					if (PlayerPrefs.GetInt("testModern") == 0)
					{
						owner.GUIScreens[12].SetActiveRecursively(true);
						owner.GUIScreens[13].SetActiveRecursively(true);
						owner.modernLock1.guiTexture.enabled = true;
						owner.modernLock2.guiTexture.enabled = true;
						owner.GUIScreens[12].guiTexture.color = new Vector4(0.25f, 0.25f, 0.25f, 0.5f);
						owner.GUIScreens[13].guiTexture.color = new Vector4(0.25f, 0.25f, 0.25f, 0.5f);
					}
					else
					{
						owner.GUIScreens[12].SetActiveRecursively(false);
						owner.GUIScreens[13].SetActiveRecursively(false);
						owner.GUIScreens[12].active = true;
						owner.GUIScreens[13].active = true;
						owner.GUIScreens[12].guiTexture.color = new Vector4(0.5f, 0.5f, 0.5f, 0.5f);
						owner.GUIScreens[13].guiTexture.color = new Vector4(0.5f, 0.5f, 0.5f, 0.5f);
					}
					if (PlayerPrefs.GetInt("testSpecial") == 0)
					{
						owner.GUIScreens[14].SetActiveRecursively(true);
						owner.specialLock.guiTexture.enabled = true;
						owner.GUIScreens[14].guiTexture.color = new Vector4(0.25f, 0.25f, 0.25f, 0.5f);
					}
					else
					{
						owner.GUIScreens[14].SetActiveRecursively(false);
						owner.GUIScreens[14].active = true;
						owner.GUIScreens[14].guiTexture.color = new Vector4(0.5f, 0.5f, 0.5f, 0.5f);
					}
					// "testMafia" governs slot 15 and mafiaLock.
					if (PlayerPrefs.GetInt("testMafia") == 0)
					{
						owner.GUIScreens[15].SetActiveRecursively(true);
						owner.mafiaLock.guiTexture.enabled = true;
						owner.GUIScreens[15].guiTexture.color = new Vector4(0.25f, 0.25f, 0.25f, 0.5f);
					}
					else
					{
						owner.GUIScreens[15].SetActiveRecursively(false);
						owner.GUIScreens[15].active = true;
						owner.GUIScreens[15].guiTexture.color = new Vector4(0.5f, 0.5f, 0.5f, 0.5f);
					}
					owner.GUITextureNavArrows.texture = owner.navPosition14;
					owner.StartCoroutine_Auto(owner.ActivateLoadGun());
				}
				// Page 15 shows slots 14 to 16 and uses the "mafiaSound" theme.
				if (page == 15)
				{
					if (owner.GUIScreens[13].guiTexture.texture != owner.emptyTex)
					{
						owner.GUIScreens[13].guiTexture.texture = owner.emptyTex;
					}
					if (owner.GUIScreens[14].guiTexture.texture == owner.emptyTex)
					{
						owner.GUIScreens[14].guiTexture.texture = Resources.Load("PackBackgrounds/GC2SpecialBG") as Texture;
					}
					if (owner.GUIScreens[15].guiTexture.texture == owner.emptyTex)
					{
						owner.GUIScreens[15].guiTexture.texture = Resources.Load("PackBackgrounds/GC2MafiaBG") as Texture;
					}
					if (owner.GUIScreens[16].guiTexture.texture == owner.emptyTex)
					{
						owner.GUIScreens[16].guiTexture.texture = Resources.Load("PackBackgrounds/GC2PistolBG") as Texture;
					}
					if (owner.GUIScreens[17].guiTexture.texture != owner.emptyTex)
					{
						owner.GUIScreens[17].guiTexture.texture = owner.emptyTex;
					}
					owner.AudioTheme("mafiaSound");
					owner.StartCoroutine_Auto(owner.GetTapPoints());
					owner.GunPages[page].SetActiveRecursively(true);
					if (PlayerPrefs.GetInt("testSpecial") == 0)
					{
						owner.GUIScreens[14].SetActiveRecursively(true);
						owner.specialLock.guiTexture.enabled = true;
						owner.GUIScreens[14].guiTexture.color = new Vector4(0.25f, 0.25f, 0.25f, 0.5f);
					}
					else
					{
						owner.GUIScreens[14].SetActiveRecursively(false);
						owner.GUIScreens[14].active = true;
						owner.GUIScreens[14].guiTexture.color = new Vector4(0.5f, 0.5f, 0.5f, 0.5f);
					}
					if (PlayerPrefs.GetInt("testMafia") == 0)
					{
						owner.GUIScreens[15].SetActiveRecursively(true);
						owner.mafiaLock.guiTexture.enabled = true;
						owner.GUIScreens[15].guiTexture.color = new Vector4(0.25f, 0.25f, 0.25f, 0.5f);
					}
					else
					{
						owner.GUIScreens[15].SetActiveRecursively(false);
						owner.GUIScreens[15].active = true;
						owner.GUIScreens[15].guiTexture.color = new Vector4(0.5f, 0.5f, 0.5f, 0.5f);
					}
					// "testPistol" governs slot 16 and pistolLock.
					if (PlayerPrefs.GetInt("testPistol") == 0)
					{
						owner.GUIScreens[16].SetActiveRecursively(true);
						owner.pistolLock.guiTexture.enabled = true;
						owner.GUIScreens[16].guiTexture.color = new Vector4(0.25f, 0.25f, 0.25f, 0.5f);
					}
					else
					{
						owner.GUIScreens[16].SetActiveRecursively(false);
						owner.GUIScreens[16].active = true;
						owner.GUIScreens[16].guiTexture.color = new Vector4(0.5f, 0.5f, 0.5f, 0.5f);
					}
					owner.GUITextureNavArrows.texture = owner.navPosition15;
					owner.StartCoroutine_Auto(owner.ActivateLoadGun());
				}
				// Page 16 shows slots 15 to 17 and uses the "pistolSound" theme; the western group
				// spans slots 17 and 18 even though slot 18 is blanked by this page's window rule.
				if (page == 16)
				{
					if (owner.GUIScreens[14].guiTexture.texture != owner.emptyTex)
					{
						owner.GUIScreens[14].guiTexture.texture = owner.emptyTex;
					}
					if (owner.GUIScreens[15].guiTexture.texture == owner.emptyTex)
					{
						owner.GUIScreens[15].guiTexture.texture = Resources.Load("PackBackgrounds/GC2MafiaBG") as Texture;
					}
					if (owner.GUIScreens[16].guiTexture.texture == owner.emptyTex)
					{
						owner.GUIScreens[16].guiTexture.texture = Resources.Load("PackBackgrounds/GC2PistolBG") as Texture;
					}
					if (owner.GUIScreens[17].guiTexture.texture == owner.emptyTex)
					{
						owner.GUIScreens[17].guiTexture.texture = Resources.Load("PackBackgrounds/GC2WesternBG1") as Texture;
					}
					if (owner.GUIScreens[18].guiTexture.texture != owner.emptyTex)
					{
						owner.GUIScreens[18].guiTexture.texture = owner.emptyTex;
					}
					owner.AudioTheme("pistolSound");
					owner.StartCoroutine_Auto(owner.GetTapPoints());
					owner.GunPages[page].SetActiveRecursively(true);
					if (PlayerPrefs.GetInt("testMafia") == 0)
					{
						owner.GUIScreens[15].SetActiveRecursively(true);
						owner.mafiaLock.guiTexture.enabled = true;
						owner.GUIScreens[15].guiTexture.color = new Vector4(0.25f, 0.25f, 0.25f, 0.5f);
					}
					else
					{
						owner.GUIScreens[15].SetActiveRecursively(false);
						owner.GUIScreens[15].active = true;
						owner.GUIScreens[15].guiTexture.color = new Vector4(0.5f, 0.5f, 0.5f, 0.5f);
					}
					if (PlayerPrefs.GetInt("testPistol") == 0)
					{
						owner.GUIScreens[16].SetActiveRecursively(true);
						owner.pistolLock.guiTexture.enabled = true;
						owner.GUIScreens[16].guiTexture.color = new Vector4(0.25f, 0.25f, 0.25f, 0.5f);
					}
					else
					{
						owner.GUIScreens[16].SetActiveRecursively(false);
						owner.GUIScreens[16].active = true;
						owner.GUIScreens[16].guiTexture.color = new Vector4(0.5f, 0.5f, 0.5f, 0.5f);
					}
					// "testWestern" governs slots 17 and 18 with westernLock1 and westernLock2, so
					// both western slots share one lock state.
					if (PlayerPrefs.GetInt("testWestern") == 0)
					{
						owner.GUIScreens[17].SetActiveRecursively(true);
						owner.GUIScreens[18].SetActiveRecursively(true);
						owner.westernLock1.guiTexture.enabled = true;
						owner.westernLock2.guiTexture.enabled = true;
						owner.GUIScreens[17].guiTexture.color = new Vector4(0.25f, 0.25f, 0.25f, 0.5f);
						owner.GUIScreens[18].guiTexture.color = new Vector4(0.25f, 0.25f, 0.25f, 0.5f);
					}
					else
					{
						owner.GUIScreens[17].SetActiveRecursively(false);
						owner.GUIScreens[18].SetActiveRecursively(false);
						owner.GUIScreens[17].active = true;
						owner.GUIScreens[18].active = true;
						owner.GUIScreens[17].guiTexture.color = new Vector4(0.5f, 0.5f, 0.5f, 0.5f);
						owner.GUIScreens[18].guiTexture.color = new Vector4(0.5f, 0.5f, 0.5f, 0.5f);
					}
					owner.GUITextureNavArrows.texture = owner.navPosition16;
					owner.StartCoroutine_Auto(owner.ActivateLoadGun());
				}
				// Page 17 keeps slots 16 to 18 loaded and uses the "westernSound" theme, as page
				// 18 does.
				if (page == 17)
				{
					if (owner.GUIScreens[15].guiTexture.texture != owner.emptyTex)
					{
						owner.GUIScreens[15].guiTexture.texture = owner.emptyTex;
					}
					if (owner.GUIScreens[16].guiTexture.texture == owner.emptyTex)
					{
						owner.GUIScreens[16].guiTexture.texture = Resources.Load("PackBackgrounds/GC2PistolBG") as Texture;
					}
					if (owner.GUIScreens[17].guiTexture.texture == owner.emptyTex)
					{
						owner.GUIScreens[17].guiTexture.texture = Resources.Load("PackBackgrounds/GC2WesternBG1") as Texture;
					}
					if (owner.GUIScreens[18].guiTexture.texture == owner.emptyTex)
					{
						owner.GUIScreens[18].guiTexture.texture = Resources.Load("PackBackgrounds/GC2WesternBG2") as Texture;
					}
					if (owner.GUIScreens[19].guiTexture.texture != owner.emptyTex)
					{
						owner.GUIScreens[19].guiTexture.texture = owner.emptyTex;
					}
					owner.AudioTheme("westernSound");
					owner.StartCoroutine_Auto(owner.GetTapPoints());
					owner.GunPages[page].SetActiveRecursively(true);
					if (PlayerPrefs.GetInt("testPistol") == 0)
					{
						owner.GUIScreens[16].SetActiveRecursively(true);
						owner.pistolLock.guiTexture.enabled = true;
						owner.GUIScreens[16].guiTexture.color = new Vector4(0.25f, 0.25f, 0.25f, 0.5f);
					}
					else
					{
						owner.GUIScreens[16].SetActiveRecursively(false);
						owner.GUIScreens[16].active = true;
						owner.GUIScreens[16].guiTexture.color = new Vector4(0.5f, 0.5f, 0.5f, 0.5f);
					}
					if (PlayerPrefs.GetInt("testWestern") == 0)
					{
						owner.GUIScreens[17].SetActiveRecursively(true);
						owner.GUIScreens[18].SetActiveRecursively(true);
						owner.westernLock1.guiTexture.enabled = true;
						owner.westernLock2.guiTexture.enabled = true;
						owner.GUIScreens[17].guiTexture.color = new Vector4(0.25f, 0.25f, 0.25f, 0.5f);
						owner.GUIScreens[18].guiTexture.color = new Vector4(0.25f, 0.25f, 0.25f, 0.5f);
					}
					else
					{
						owner.GUIScreens[17].SetActiveRecursively(false);
						owner.GUIScreens[18].SetActiveRecursively(false);
						owner.GUIScreens[17].active = true;
						owner.GUIScreens[18].active = true;
						owner.GUIScreens[17].guiTexture.color = new Vector4(0.5f, 0.5f, 0.5f, 0.5f);
						owner.GUIScreens[18].guiTexture.color = new Vector4(0.5f, 0.5f, 0.5f, 0.5f);
					}
					owner.GUITextureNavArrows.texture = owner.navPosition17;
					owner.StartCoroutine_Auto(owner.ActivateLoadGun());
				}
				// Page 18 shows slots 17 to 19; the mercenary group also covers slot 20, which
				// this page's window rule blanks.
				if (page == 18)
				{
					if (owner.GUIScreens[16].guiTexture.texture != owner.emptyTex)
					{
						owner.GUIScreens[16].guiTexture.texture = owner.emptyTex;
					}
					if (owner.GUIScreens[17].guiTexture.texture == owner.emptyTex)
					{
						owner.GUIScreens[17].guiTexture.texture = Resources.Load("PackBackgrounds/GC2WesternBG1") as Texture;
					}
					if (owner.GUIScreens[18].guiTexture.texture == owner.emptyTex)
					{
						owner.GUIScreens[18].guiTexture.texture = Resources.Load("PackBackgrounds/GC2WesternBG2") as Texture;
					}
					if (owner.GUIScreens[19].guiTexture.texture == owner.emptyTex)
					{
						owner.GUIScreens[19].guiTexture.texture = Resources.Load("PackBackgrounds/GC2MercenaryBG1") as Texture;
					}
					if (owner.GUIScreens[20].guiTexture.texture != owner.emptyTex)
					{
						owner.GUIScreens[20].guiTexture.texture = owner.emptyTex;
					}
					owner.AudioTheme("westernSound");
					owner.StartCoroutine_Auto(owner.GetTapPoints());
					owner.GunPages[page].SetActiveRecursively(true);
					if (PlayerPrefs.GetInt("testWestern") == 0)
					{
						owner.GUIScreens[17].SetActiveRecursively(true);
						owner.GUIScreens[18].SetActiveRecursively(true);
						owner.westernLock1.guiTexture.enabled = true;
						owner.westernLock2.guiTexture.enabled = true;
						owner.GUIScreens[17].guiTexture.color = new Vector4(0.25f, 0.25f, 0.25f, 0.5f);
						owner.GUIScreens[18].guiTexture.color = new Vector4(0.25f, 0.25f, 0.25f, 0.5f);
					}
					else
					{
						owner.GUIScreens[17].SetActiveRecursively(false);
						owner.GUIScreens[18].SetActiveRecursively(false);
						owner.GUIScreens[17].active = true;
						owner.GUIScreens[18].active = true;
						owner.GUIScreens[17].guiTexture.color = new Vector4(0.5f, 0.5f, 0.5f, 0.5f);
						owner.GUIScreens[18].guiTexture.color = new Vector4(0.5f, 0.5f, 0.5f, 0.5f);
					}
					// "testMercenary" governs slots 19 and 20 with mercenaryLock1 and
					// mercenaryLock2.
					if (PlayerPrefs.GetInt("testMercenary") == 0)
					{
						owner.GUIScreens[19].SetActiveRecursively(true);
						owner.GUIScreens[20].SetActiveRecursively(true);
						owner.mercenaryLock1.guiTexture.enabled = true;
						owner.mercenaryLock2.guiTexture.enabled = true;
						owner.GUIScreens[19].guiTexture.color = new Vector4(0.25f, 0.25f, 0.25f, 0.5f);
						owner.GUIScreens[20].guiTexture.color = new Vector4(0.25f, 0.25f, 0.25f, 0.5f);
					}
					else
					{
						owner.GUIScreens[19].SetActiveRecursively(false);
						owner.GUIScreens[20].SetActiveRecursively(false);
						owner.GUIScreens[19].active = true;
						owner.GUIScreens[20].active = true;
						owner.GUIScreens[19].guiTexture.color = new Vector4(0.5f, 0.5f, 0.5f, 0.5f);
						owner.GUIScreens[20].guiTexture.color = new Vector4(0.5f, 0.5f, 0.5f, 0.5f);
					}
					owner.GUITextureNavArrows.texture = owner.navPosition18;
					owner.StartCoroutine_Auto(owner.ActivateLoadGun());
				}
				// Page 19 uses the "mercenarySound" theme and checks the western and mercenary
				// groups.
				if (page == 19)
				{
					if (owner.GUIScreens[17].guiTexture.texture != owner.emptyTex)
					{
						owner.GUIScreens[17].guiTexture.texture = owner.emptyTex;
					}
					if (owner.GUIScreens[18].guiTexture.texture == owner.emptyTex)
					{
						owner.GUIScreens[18].guiTexture.texture = Resources.Load("PackBackgrounds/GC2WesternBG2") as Texture;
					}
					if (owner.GUIScreens[19].guiTexture.texture == owner.emptyTex)
					{
						owner.GUIScreens[19].guiTexture.texture = Resources.Load("PackBackgrounds/GC2MercenaryBG1") as Texture;
					}
					if (owner.GUIScreens[20].guiTexture.texture == owner.emptyTex)
					{
						owner.GUIScreens[20].guiTexture.texture = Resources.Load("PackBackgrounds/GC2MercenaryBG2") as Texture;
					}
					if (owner.GUIScreens[21].guiTexture.texture != owner.emptyTex)
					{
						owner.GUIScreens[21].guiTexture.texture = owner.emptyTex;
					}
					owner.AudioTheme("mercenarySound");
					owner.StartCoroutine_Auto(owner.GetTapPoints());
					owner.GunPages[page].SetActiveRecursively(true);
					if (PlayerPrefs.GetInt("testWestern") == 0)
					{
						owner.GUIScreens[17].SetActiveRecursively(true);
						owner.GUIScreens[18].SetActiveRecursively(true);
						owner.westernLock1.guiTexture.enabled = true;
						owner.westernLock2.guiTexture.enabled = true;
						owner.GUIScreens[17].guiTexture.color = new Vector4(0.25f, 0.25f, 0.25f, 0.5f);
						owner.GUIScreens[18].guiTexture.color = new Vector4(0.25f, 0.25f, 0.25f, 0.5f);
					}
					else
					{
						owner.GUIScreens[17].SetActiveRecursively(false);
						owner.GUIScreens[18].SetActiveRecursively(false);
						owner.GUIScreens[17].active = true;
						owner.GUIScreens[18].active = true;
						owner.GUIScreens[17].guiTexture.color = new Vector4(0.5f, 0.5f, 0.5f, 0.5f);
						owner.GUIScreens[18].guiTexture.color = new Vector4(0.5f, 0.5f, 0.5f, 0.5f);
					}
					if (PlayerPrefs.GetInt("testMercenary") == 0)
					{
						owner.GUIScreens[19].SetActiveRecursively(true);
						owner.GUIScreens[20].SetActiveRecursively(true);
						owner.mercenaryLock1.guiTexture.enabled = true;
						owner.mercenaryLock2.guiTexture.enabled = true;
						owner.GUIScreens[19].guiTexture.color = new Vector4(0.25f, 0.25f, 0.25f, 0.5f);
						owner.GUIScreens[20].guiTexture.color = new Vector4(0.25f, 0.25f, 0.25f, 0.5f);
					}
					else
					{
						owner.GUIScreens[19].SetActiveRecursively(false);
						owner.GUIScreens[20].SetActiveRecursively(false);
						owner.GUIScreens[19].active = true;
						owner.GUIScreens[20].active = true;
						owner.GUIScreens[19].guiTexture.color = new Vector4(0.5f, 0.5f, 0.5f, 0.5f);
						owner.GUIScreens[20].guiTexture.color = new Vector4(0.5f, 0.5f, 0.5f, 0.5f);
					}
					owner.GUITextureNavArrows.texture = owner.navPosition19;
					owner.StartCoroutine_Auto(owner.ActivateLoadGun());
				}
				// Page 20 keeps slots 19 to 21 loaded; the overwatch group spans slots 21 and 22.
				if (page == 20)
				{
					if (owner.GUIScreens[18].guiTexture.texture != owner.emptyTex)
					{
						owner.GUIScreens[18].guiTexture.texture = owner.emptyTex;
					}
					if (owner.GUIScreens[19].guiTexture.texture == owner.emptyTex)
					{
						owner.GUIScreens[19].guiTexture.texture = Resources.Load("PackBackgrounds/GC2MercenaryBG1") as Texture;
					}
					if (owner.GUIScreens[20].guiTexture.texture == owner.emptyTex)
					{
						owner.GUIScreens[20].guiTexture.texture = Resources.Load("PackBackgrounds/GC2MercenaryBG2") as Texture;
					}
					if (owner.GUIScreens[21].guiTexture.texture == owner.emptyTex)
					{
						owner.GUIScreens[21].guiTexture.texture = Resources.Load("PackBackgrounds/GC2OverwatchBG1") as Texture;
					}
					if (owner.GUIScreens[22].guiTexture.texture != owner.emptyTex)
					{
						owner.GUIScreens[22].guiTexture.texture = owner.emptyTex;
					}
					owner.AudioTheme("mercenarySound");
					owner.StartCoroutine_Auto(owner.GetTapPoints());
					owner.GunPages[page].SetActiveRecursively(true);
					if (PlayerPrefs.GetInt("testMercenary") == 0)
					{
						owner.GUIScreens[19].SetActiveRecursively(true);
						owner.GUIScreens[20].SetActiveRecursively(true);
						owner.mercenaryLock1.guiTexture.enabled = true;
						owner.mercenaryLock2.guiTexture.enabled = true;
						owner.GUIScreens[19].guiTexture.color = new Vector4(0.25f, 0.25f, 0.25f, 0.5f);
						owner.GUIScreens[20].guiTexture.color = new Vector4(0.25f, 0.25f, 0.25f, 0.5f);
					}
					else
					{
						owner.GUIScreens[19].SetActiveRecursively(false);
						owner.GUIScreens[20].SetActiveRecursively(false);
						owner.GUIScreens[19].active = true;
						owner.GUIScreens[20].active = true;
						owner.GUIScreens[19].guiTexture.color = new Vector4(0.5f, 0.5f, 0.5f, 0.5f);
						owner.GUIScreens[20].guiTexture.color = new Vector4(0.5f, 0.5f, 0.5f, 0.5f);
					}
					// "testOverwatch" governs slots 21 and 22 with overwatchLock1 and
					// overwatchLock2.
					if (PlayerPrefs.GetInt("testOverwatch") == 0)
					{
						owner.GUIScreens[21].SetActiveRecursively(true);
						owner.GUIScreens[22].SetActiveRecursively(true);
						owner.overwatchLock1.guiTexture.enabled = true;
						owner.overwatchLock2.guiTexture.enabled = true;
						owner.GUIScreens[21].guiTexture.color = new Vector4(0.25f, 0.25f, 0.25f, 0.5f);
						owner.GUIScreens[22].guiTexture.color = new Vector4(0.25f, 0.25f, 0.25f, 0.5f);
					}
					else
					{
						owner.GUIScreens[21].SetActiveRecursively(false);
						owner.GUIScreens[22].SetActiveRecursively(false);
						owner.GUIScreens[21].active = true;
						owner.GUIScreens[22].active = true;
						owner.GUIScreens[21].guiTexture.color = new Vector4(0.5f, 0.5f, 0.5f, 0.5f);
						owner.GUIScreens[22].guiTexture.color = new Vector4(0.5f, 0.5f, 0.5f, 0.5f);
					}
					owner.GUITextureNavArrows.texture = owner.navPosition20;
					owner.StartCoroutine_Auto(owner.ActivateLoadGun());
				}
				// Page 21 uses the "overwatchSound" theme, as page 22 does.
				if (page == 21)
				{
					if (owner.GUIScreens[19].guiTexture.texture != owner.emptyTex)
					{
						owner.GUIScreens[19].guiTexture.texture = owner.emptyTex;
					}
					if (owner.GUIScreens[20].guiTexture.texture == owner.emptyTex)
					{
						owner.GUIScreens[20].guiTexture.texture = Resources.Load("PackBackgrounds/GC2MercenaryBG2") as Texture;
					}
					if (owner.GUIScreens[21].guiTexture.texture == owner.emptyTex)
					{
						owner.GUIScreens[21].guiTexture.texture = Resources.Load("PackBackgrounds/GC2OverwatchBG1") as Texture;
					}
					if (owner.GUIScreens[22].guiTexture.texture == owner.emptyTex)
					{
						owner.GUIScreens[22].guiTexture.texture = Resources.Load("PackBackgrounds/GC2OverwatchBG2") as Texture;
					}
					if (owner.GUIScreens[23].guiTexture.texture != owner.emptyTex)
					{
						owner.GUIScreens[23].guiTexture.texture = owner.emptyTex;
					}
					owner.AudioTheme("overwatchSound");
					owner.StartCoroutine_Auto(owner.GetTapPoints());
					owner.GunPages[page].SetActiveRecursively(true);
					if (PlayerPrefs.GetInt("testMercenary") == 0)
					{
						owner.GUIScreens[19].SetActiveRecursively(true);
						owner.GUIScreens[20].SetActiveRecursively(true);
						owner.mercenaryLock1.guiTexture.enabled = true;
						owner.mercenaryLock2.guiTexture.enabled = true;
						owner.GUIScreens[19].guiTexture.color = new Vector4(0.25f, 0.25f, 0.25f, 0.5f);
						owner.GUIScreens[20].guiTexture.color = new Vector4(0.25f, 0.25f, 0.25f, 0.5f);
					}
					else
					{
						owner.GUIScreens[19].SetActiveRecursively(false);
						owner.GUIScreens[20].SetActiveRecursively(false);
						owner.GUIScreens[19].active = true;
						owner.GUIScreens[20].active = true;
						owner.GUIScreens[19].guiTexture.color = new Vector4(0.5f, 0.5f, 0.5f, 0.5f);
						owner.GUIScreens[20].guiTexture.color = new Vector4(0.5f, 0.5f, 0.5f, 0.5f);
					}
					if (PlayerPrefs.GetInt("testOverwatch") == 0)
					{
						owner.GUIScreens[21].SetActiveRecursively(true);
						owner.GUIScreens[22].SetActiveRecursively(true);
						owner.overwatchLock1.guiTexture.enabled = true;
						owner.overwatchLock2.guiTexture.enabled = true;
						owner.GUIScreens[21].guiTexture.color = new Vector4(0.25f, 0.25f, 0.25f, 0.5f);
						owner.GUIScreens[22].guiTexture.color = new Vector4(0.25f, 0.25f, 0.25f, 0.5f);
					}
					else
					{
						owner.GUIScreens[21].SetActiveRecursively(false);
						owner.GUIScreens[22].SetActiveRecursively(false);
						owner.GUIScreens[21].active = true;
						owner.GUIScreens[22].active = true;
						owner.GUIScreens[21].guiTexture.color = new Vector4(0.5f, 0.5f, 0.5f, 0.5f);
						owner.GUIScreens[22].guiTexture.color = new Vector4(0.5f, 0.5f, 0.5f, 0.5f);
					}
					owner.GUITextureNavArrows.texture = owner.navPosition21;
					owner.StartCoroutine_Auto(owner.ActivateLoadGun());
				}
				// Page 22 is the last page whose window reaches page+2, slot 24; it also blanks
				// the sneak-peek texture.
				if (page == 22)
				{
					if (owner.GUIScreens[20].guiTexture.texture != owner.emptyTex)
					{
						owner.GUIScreens[20].guiTexture.texture = owner.emptyTex;
					}
					if (owner.GUIScreens[21].guiTexture.texture == owner.emptyTex)
					{
						owner.GUIScreens[21].guiTexture.texture = Resources.Load("PackBackgrounds/GC2OverwatchBG1") as Texture;
					}
					if (owner.GUIScreens[22].guiTexture.texture == owner.emptyTex)
					{
						owner.GUIScreens[22].guiTexture.texture = Resources.Load("PackBackgrounds/GC2OverwatchBG2") as Texture;
					}
					if (owner.GUIScreens[23].guiTexture.texture == owner.emptyTex)
					{
						owner.GUIScreens[23].guiTexture.texture = Resources.Load("PackBackgrounds/GC2CoastGuardBG1") as Texture;
					}
					if (owner.GUIScreens[24].guiTexture.texture != owner.emptyTex)
					{
						owner.GUIScreens[24].guiTexture.texture = owner.emptyTex;
					}
					if (owner.GUIScreenSneakPeek.texture != owner.emptyTex)
					{
						owner.GUIScreenSneakPeek.texture = owner.emptyTex;
					}
					owner.AudioTheme("overwatchSound");
					owner.StartCoroutine_Auto(owner.GetTapPoints());
					owner.GunPages[page].SetActiveRecursively(true);
					if (PlayerPrefs.GetInt("testOverwatch") == 0)
					{
						owner.GUIScreens[21].SetActiveRecursively(true);
						owner.GUIScreens[22].SetActiveRecursively(true);
						owner.overwatchLock1.guiTexture.enabled = true;
						owner.overwatchLock2.guiTexture.enabled = true;
						owner.GUIScreens[21].guiTexture.color = new Vector4(0.25f, 0.25f, 0.25f, 0.5f);
						owner.GUIScreens[22].guiTexture.color = new Vector4(0.25f, 0.25f, 0.25f, 0.5f);
					}
					else
					{
						owner.GUIScreens[21].SetActiveRecursively(false);
						owner.GUIScreens[22].SetActiveRecursively(false);
						owner.GUIScreens[21].active = true;
						owner.GUIScreens[22].active = true;
						owner.GUIScreens[21].guiTexture.color = new Vector4(0.5f, 0.5f, 0.5f, 0.5f);
						owner.GUIScreens[22].guiTexture.color = new Vector4(0.5f, 0.5f, 0.5f, 0.5f);
					}
					// "testCoastGuard" decides whether slots 23 and 24 are shown with their
					// children and the dark tint, or with only their roots and the lighter tint.
					if (PlayerPrefs.GetInt("testCoastGuard") == 0)
					{
						owner.GUIScreens[23].SetActiveRecursively(true);
						owner.GUIScreens[24].SetActiveRecursively(true);
						owner.overwatchLock1.guiTexture.enabled = true;
						owner.overwatchLock2.guiTexture.enabled = true;
						owner.GUIScreens[23].guiTexture.color = new Vector4(0.25f, 0.25f, 0.25f, 0.5f);
						owner.GUIScreens[24].guiTexture.color = new Vector4(0.25f, 0.25f, 0.25f, 0.5f);
					}
					else
					{
						owner.GUIScreens[23].SetActiveRecursively(false);
						owner.GUIScreens[24].SetActiveRecursively(false);
						owner.GUIScreens[23].active = true;
						owner.GUIScreens[24].active = true;
						owner.GUIScreens[23].guiTexture.color = new Vector4(0.5f, 0.5f, 0.5f, 0.5f);
						owner.GUIScreens[24].guiTexture.color = new Vector4(0.5f, 0.5f, 0.5f, 0.5f);
					}
					owner.GUITextureNavArrows.texture = owner.navPosition22;
					owner.StartCoroutine_Auto(owner.ActivateLoadGun());
				}
				// Page 23 has no slot page+2, so in place of the usual blank step it resets the
				// sneak-peek texture to emptyTex; slots 22 to 24 stay loaded.
				if (page == 23)
				{
					if (owner.GUIScreens[21].guiTexture.texture != owner.emptyTex)
					{
						owner.GUIScreens[21].guiTexture.texture = owner.emptyTex;
					}
					if (owner.GUIScreens[22].guiTexture.texture == owner.emptyTex)
					{
						owner.GUIScreens[22].guiTexture.texture = Resources.Load("PackBackgrounds/GC2OverwatchBG2") as Texture;
					}
					if (owner.GUIScreens[23].guiTexture.texture == owner.emptyTex)
					{
						owner.GUIScreens[23].guiTexture.texture = Resources.Load("PackBackgrounds/GC2CoastGuardBG1") as Texture;
					}
					if (owner.GUIScreens[24].guiTexture.texture == owner.emptyTex)
					{
						owner.GUIScreens[24].guiTexture.texture = Resources.Load("PackBackgrounds/GC2CoastGuardBG2") as Texture;
					}
					if (owner.GUIScreenSneakPeek.texture != owner.emptyTex)
					{
						owner.GUIScreenSneakPeek.texture = owner.emptyTex;
					}
					owner.AudioTheme("coastGuardSound");
					owner.StartCoroutine_Auto(owner.GetTapPoints());
					owner.GunPages[page].SetActiveRecursively(true);
					// Page 23 activates the sneak-peek object and component with the emptyTex just
					// assigned; the sneak-peek section at the end can then override the enabled
					// state.
					owner.GUIScreenSneakPeek.gameObject.active = true;
					owner.GUIScreenSneakPeek.guiTexture.enabled = true;
					if (PlayerPrefs.GetInt("testOverwatch") == 0)
					{
						owner.GUIScreens[21].SetActiveRecursively(true);
						owner.GUIScreens[22].SetActiveRecursively(true);
						owner.overwatchLock1.guiTexture.enabled = true;
						owner.overwatchLock2.guiTexture.enabled = true;
						owner.GUIScreens[21].guiTexture.color = new Vector4(0.25f, 0.25f, 0.25f, 0.5f);
						owner.GUIScreens[22].guiTexture.color = new Vector4(0.25f, 0.25f, 0.25f, 0.5f);
					}
					else
					{
						owner.GUIScreens[21].SetActiveRecursively(false);
						owner.GUIScreens[22].SetActiveRecursively(false);
						owner.GUIScreens[21].active = true;
						owner.GUIScreens[22].active = true;
						owner.GUIScreens[21].guiTexture.color = new Vector4(0.5f, 0.5f, 0.5f, 0.5f);
						owner.GUIScreens[22].guiTexture.color = new Vector4(0.5f, 0.5f, 0.5f, 0.5f);
					}
					if (PlayerPrefs.GetInt("testCoastGuard") == 0)
					{
						owner.GUIScreens[23].SetActiveRecursively(true);
						owner.GUIScreens[24].SetActiveRecursively(true);
						owner.overwatchLock1.guiTexture.enabled = true;
						owner.overwatchLock2.guiTexture.enabled = true;
						owner.GUIScreens[23].guiTexture.color = new Vector4(0.25f, 0.25f, 0.25f, 0.5f);
						owner.GUIScreens[24].guiTexture.color = new Vector4(0.25f, 0.25f, 0.25f, 0.5f);
					}
					else
					{
						owner.GUIScreens[23].SetActiveRecursively(false);
						owner.GUIScreens[24].SetActiveRecursively(false);
						owner.GUIScreens[23].active = true;
						owner.GUIScreens[24].active = true;
						owner.GUIScreens[23].guiTexture.color = new Vector4(0.5f, 0.5f, 0.5f, 0.5f);
						owner.GUIScreens[24].guiTexture.color = new Vector4(0.5f, 0.5f, 0.5f, 0.5f);
					}
					owner.GUITextureNavArrows.texture = owner.navPosition23;
					owner.StartCoroutine_Auto(owner.ActivateLoadGun());
				}
				// Page 24 is the highest page handled; it keeps only slots 23 and 24 loaded,
				// blanks slot 22 and, unlike the other pages, loads the sneak-peek texture itself
				// when it is blank.
				if (page == 24)
				{
					if (owner.GUIScreens[22].guiTexture.texture != owner.emptyTex)
					{
						owner.GUIScreens[22].guiTexture.texture = owner.emptyTex;
					}
					if (owner.GUIScreens[23].guiTexture.texture == owner.emptyTex)
					{
						owner.GUIScreens[23].guiTexture.texture = Resources.Load("PackBackgrounds/GC2CoastGuardBG1") as Texture;
					}
					if (owner.GUIScreens[24].guiTexture.texture == owner.emptyTex)
					{
						owner.GUIScreens[24].guiTexture.texture = Resources.Load("PackBackgrounds/GC2CoastGuardBG2") as Texture;
					}
					if (owner.GUIScreenSneakPeek.texture == owner.emptyTex)
					{
						owner.GUIScreenSneakPeek.texture = Resources.Load("teaserScreen") as Texture;
					}
					owner.AudioTheme("coastGuardSound");
					owner.StartCoroutine_Auto(owner.GetTapPoints());
					owner.GunPages[page].SetActiveRecursively(true);
					owner.GUIScreenSneakPeek.gameObject.active = true;
					owner.GUIScreenSneakPeek.guiTexture.enabled = true;
					// Only the coast guard group is checked on page 24, since slot 22, the last
					// overwatch slot, is blanked and not shown.
					if (PlayerPrefs.GetInt("testCoastGuard") == 0)
					{
						owner.GUIScreens[23].SetActiveRecursively(true);
						owner.GUIScreens[24].SetActiveRecursively(true);
						owner.overwatchLock1.guiTexture.enabled = true;
						owner.overwatchLock2.guiTexture.enabled = true;
						owner.GUIScreens[23].guiTexture.color = new Vector4(0.25f, 0.25f, 0.25f, 0.5f);
						owner.GUIScreens[24].guiTexture.color = new Vector4(0.25f, 0.25f, 0.25f, 0.5f);
					}
					else
					{
						owner.GUIScreens[23].SetActiveRecursively(false);
						owner.GUIScreens[24].SetActiveRecursively(false);
						owner.GUIScreens[23].active = true;
						owner.GUIScreens[24].active = true;
						owner.GUIScreens[23].guiTexture.color = new Vector4(0.5f, 0.5f, 0.5f, 0.5f);
						owner.GUIScreens[24].guiTexture.color = new Vector4(0.5f, 0.5f, 0.5f, 0.5f);
					}
					owner.GUITextureNavArrows.texture = owner.navPosition24;
					owner.StartCoroutine_Auto(owner.ActivateLoadGun());
				}
				// Runs after every page block, so its settings for GUIScreenSneakPeek are applied
				// last in this step. With showSneakPeekScreen false the sneak peek keeps whatever
				// the page block left.
				if (owner.showSneakPeekScreen)
				{
					// Example with sneakPeekScreenNumber = 24: page 24 loads the teaser texture if
					// the slot is blank and enables the component; pages 22 and 23 blank it and
					// disable it; any other page leaves it as the page block set it.
					if (page == owner.sneakPeekScreenNumber)
					{
						if (owner.GUIScreenSneakPeek.texture == owner.emptyTex)
						{
							owner.GUIScreenSneakPeek.texture = Resources.Load("TeaserScreen") as Texture;
						}
						owner.GUIScreenSneakPeek.enabled = true;
					}
					else if (page == owner.sneakPeekScreenNumber - 1 || page == owner.sneakPeekScreenNumber - 2)
					{
						if (owner.GUIScreenSneakPeek.texture != owner.emptyTex)
						{
							owner.GUIScreenSneakPeek.texture = owner.emptyTex;
						}
						owner.GUIScreenSneakPeek.enabled = false;
					}
				}
				// Yield stores the WaitForSeconds as Current and moves to state 2, returning true;
				// Unity waits about 0.2 seconds and calls MoveNext again, which takes case 2,
				// clears ChangingGunPage and ends. A page value with no matching block still
				// reaches this line, with every gun page and screen left off.
				return Yield(2, new WaitForSeconds(0.2f));
			}
		}
	}
}
