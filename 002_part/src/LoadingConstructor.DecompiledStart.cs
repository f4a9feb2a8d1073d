/*
 * Shows a loading screen for the scene named under the PlayerPrefs key "LoadLevel", then opens
 * that scene. Start runs as one coroutine: it reads the name and a flag that chooses where the
 * images come from, and when the flag is set it first fetches the asset bundle for the weapon's
 * family, from the expansion archive on a device or from a project folder in the editor. It then
 * sets screen orientation and text visibility, and one of two parallel if-else chains assigns the
 * weapon's loading texture and title, from loadingBundle or from Resources with a loadStrings
 * prefix. The fields loadNow, isGoogleProject and loadingBundle carry state between these stages,
 * so the bundle fetch must finish before the display chain reads loadingBundle. Last it unloads
 * the bundle, logs an analytics event, waits for a texture, enables the matching screen and calls
 * Application.LoadLevel.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public partial class LoadingConstructor : MonoBehaviour
{
	/// <summary>
	/// Unity runs a Start that returns IEnumerator as a coroutine, so each yield below hands
	/// control back to the engine and resumes on a later frame. Every step depends on the ones
	/// before it: the bundle must be loaded before textures are read from it, textures must be
	/// assigned before the visibility check, and the level load comes last. A yield break on a
	/// bundle error ends the coroutine there, and no later step runs for that call.
	/// </summary>
	public virtual IEnumerator Start()
	{
		// A new dictionary is made on every run, so the single Add of "GunType" near the end
		// always goes into an empty dictionary and never throws for a duplicate key.
		dict = new Dictionary<string, string>();
		// loadNow is the scene name that drives everything after it: which bundle is fetched,
		// which texture and title are shown, which orientation is used, what is logged, and the
		// level passed to Application.LoadLevel. PlayerPrefs.GetString returns an empty string
		// when the key is absent.
		loadNow = PlayerPrefs.GetString("LoadLevel");
		// PlayerPrefs.GetInt returns 0 for a missing key, so the flag is true only when the stored
		// value is exactly 1. Any other value, including 2 or -1, selects the Resources path
		// instead of asset bundles.
		if (PlayerPrefs.GetInt("IsGoogleProject") == 1)
		{
			isGoogleProject = true;
		}
		else
		{
			isGoogleProject = false;
		}
		// Three gun selection scene names collapse into one. For example, a stored
		// "GunSelectionLite" becomes "GunSelection4", so both the portrait checks later and the
		// final Application.LoadLevel call use "GunSelection4". These names skip the landscape
		// default texture.
		if (loadNow == "GunSelection3" || loadNow == "GunSelectionLite" || loadNow == "GunSelection4")
		{
			loadNow = "GunSelection4";
		}
		else
		{
			// Every name other than the three selection scenes gets the "LoadingLandscape" texture
			// from Resources as a default. Weapon branches later overwrite
			// GUILoadingScreen.texture, so this default stays only for names that no later branch
			// handles.
			GUILoadingScreen.texture = (Texture2D)Resources.Load("LoadingLandscape", typeof(Texture2D));
		}
		// Version folder of the expansion file, spliced into the device path below. For example,
		// "x" gives ".../com.lanvavia.gunclub/x!/LoadingStandardTextures.unity3d".
		obbVersionNumber = PlayerPrefs.GetString("obbVersionNumber");
		// Bundle loading happens only on the flagged path. With the flag off no bundle is fetched,
		// loadingBundle is not assigned here, and textures are later read straight from Resources.
		if (isGoogleProject)
		{
			string text = loadNow;
			// First-match chain from weapon name to bundle family. This list is the family whose
			// textures sit in the "LoadingStandardTextures" bundle. The display chain further down
			// reads from whichever bundle this chain stored, so a weapon added to the display
			// chain must also be added to the list of the bundle that holds its texture. Names
			// that match no list fetch nothing and leave loadingBundle as it was.
			if (text == "Chainsaw" || text == "MP5-Mark2" || text == "Shotgun" || text == "M16" || text == "AK47" || text == "Uzi" || text == "Magnum" || text == "Flamer" || text == "Minigun" || text == "Grenade" || text == "Deagle" || text == "M60" || text == "Arx" || text == "Awp" || text == "Spas12" || text == "OldColtConversion" || text == "SilencedColt" || text == "MG3" || text == "MP7" || text == "Bomb" || text == "Cannon" || text == "NavyFlintlock" || text == "BrownBess" || text == "PocketFlintlock" || text == "1777Corrige" || text == "Blunderbuss" || text == "Flintlock50Cal" || text == "DoubleBarrelFlintlock" || text == "Mac11" || text == "L85A2" || text == "G36C" || text == "M16A4" || text == "HKG3" || text == "BrowningHP" || text == "M870Tactical" || text == "FGM148" || text == "L115A3" || text == "ML20" || text == "Bazooka" || text == "DP-28" || text == "M1915-305mm" || text == "SKS" || text == "AZP-57mm" || text == "Zis3" || text == "MosinNagant" || text == "MaximM4" || text == "ZPU4" || text == "21K" || text == "Mk18Mod0" || text == "USP" || text == "MP5SD3" || text == "Mk11Mod0" || text == "M14Socom" || text == "Arwen37" || text == "590A1" || text == "Mk43Mod0" || text == "M4Tactical")
			{
				// Each family branch builds two URLs the same way: on a device it points into the
				// expansion archive, in the editor at a folder under Application.dataPath. Only
				// the archive entry name or the file name differs between families.
				if (!Application.isEditor)
				{
					// The jar:file scheme addresses an entry inside a zip archive, the part after
					// "!/" being the entry name. The 0 passed to LoadFromCacheOrDownload is the
					// cache version, so a bundle already cached under the same URL and version 0
					// is reused rather than fetched again.
					wwwStandard = WWW.LoadFromCacheOrDownload(RuntimeServices.op_Addition(RuntimeServices.op_Addition("jar:file:///mnt/sdcard/Android/obb/com.lanvavia.gunclub/", obbVersionNumber), "!/LoadingStandardTextures.unity3d"), 0);
				}
				else
				{
					wwwStandard = WWW.LoadFromCacheOrDownload(RuntimeServices.op_Addition(RuntimeServices.op_Addition("file://", Application.dataPath), "/Resources_Packaged/0_AssetBundles/LoadingStandardTextures.unity3d"), 0);
				}
				// Yielding a WWW suspends the coroutine until the download or cache read finishes,
				// so error and assetBundle are only read once they are final.
				yield return wwwStandard;
				// A non-null error marks a failed load. The message is logged and yield break ends
				// Start, so orientation, texture, title, analytics and the level load are all
				// skipped for this run.
				if (wwwStandard.error != null)
				{
					Debug.Log(wwwStandard.error);
					yield break;
				}
				// Stored in a field so the display chain further down can call Load on it, and so
				// it can be unloaded after the texture has been taken out.
				loadingBundle = wwwStandard.assetBundle;
				// Waits one more frame after the bundle becomes available before the coroutine
				// goes on.
				yield return null;
			}
			else if (text == "PPSH41" || text == "M3" || text == "Sten" || text == "SVT40" || text == "M1Garand" || text == "SMG")
			{
				if (!Application.isEditor)
				{
					// Allied family: its weapons use the "LoadingAlliedTextures" bundle here and
					// loadStrings[1] on the Resources path. The two paths group weapons the same
					// way, so keep these lists and the loadStrings indexes in step when moving a
					// weapon.
					wwwAllied = WWW.LoadFromCacheOrDownload(RuntimeServices.op_Addition(RuntimeServices.op_Addition("jar:file:///mnt/sdcard/Android/obb/com.lanvavia.gunclub/", obbVersionNumber), "!/LoadingAlliedTextures.unity3d"), 0);
				}
				else
				{
					wwwAllied = WWW.LoadFromCacheOrDownload(RuntimeServices.op_Addition(RuntimeServices.op_Addition("file://", Application.dataPath), "/Resources_Packaged/0_AssetBundles/LoadingAlliedTextures.unity3d"), 0);
				}
				yield return wwwAllied;
				if (wwwAllied.error != null)
				{
					Debug.Log(wwwAllied.error);
					yield break;
				}
				// As in every family branch, the bundle is stored only after the error check has
				// passed.
				loadingBundle = wwwAllied.assetBundle;
				yield return null;
			}
			else if (text == "MP44" || text == "P38" || text == "MP40" || text == "M24" || text == "FG42" || text == "Kar98")
			{
				if (!Application.isEditor)
				{
					// Axis family, paired with loadStrings[2] on the Resources path.
					wwwAxis = WWW.LoadFromCacheOrDownload(RuntimeServices.op_Addition(RuntimeServices.op_Addition("jar:file:///mnt/sdcard/Android/obb/com.lanvavia.gunclub/", obbVersionNumber), "!/LoadingAxisTextures.unity3d"), 0);
				}
				else
				{
					wwwAxis = WWW.LoadFromCacheOrDownload(RuntimeServices.op_Addition(RuntimeServices.op_Addition("file://", Application.dataPath), "/Resources_Packaged/0_AssetBundles/LoadingAxisTextures.unity3d"), 0);
				}
				yield return wwwAxis;
				if (wwwAxis.error != null)
				{
					Debug.Log(wwwAxis.error);
					yield break;
				}
				loadingBundle = wwwAxis.assetBundle;
				yield return null;
			}
			else if (text == "Browning30Cal" || text == "M107" || text == "Bren" || text == "MGL140" || text == "RPG7" || text == "PIAT")
			{
				if (!Application.isEditor)
				{
					// Heavy family, paired with loadStrings[3] on the Resources path.
					wwwHeavy = WWW.LoadFromCacheOrDownload(RuntimeServices.op_Addition(RuntimeServices.op_Addition("jar:file:///mnt/sdcard/Android/obb/com.lanvavia.gunclub/", obbVersionNumber), "!/LoadingHeavyTextures.unity3d"), 0);
				}
				else
				{
					wwwHeavy = WWW.LoadFromCacheOrDownload(RuntimeServices.op_Addition(RuntimeServices.op_Addition("file://", Application.dataPath), "/Resources_Packaged/0_AssetBundles/LoadingHeavyTextures.unity3d"), 0);
				}
				yield return wwwHeavy;
				if (wwwHeavy.error != null)
				{
					Debug.Log(wwwHeavy.error);
					yield break;
				}
				loadingBundle = wwwHeavy.assetBundle;
				yield return null;
			}
			else if (text == "AG36" || text == "FlashBang" || text == "M4" || text == "M14" || text == "M1014" || text == "P90" || text == "Glock18")
			{
				if (!Application.isEditor)
				{
					// SWAT family, paired with loadStrings[4] on the Resources path. The device
					// entry and the editor file name are spelled with different capitals here, so
					// each has to match its own file.
					wwwSWAT = WWW.LoadFromCacheOrDownload(RuntimeServices.op_Addition(RuntimeServices.op_Addition("jar:file:///mnt/sdcard/Android/obb/com.lanvavia.gunclub/", obbVersionNumber), "!/LoadingSWATTextures.unity3d"), 0);
				}
				else
				{
					wwwSWAT = WWW.LoadFromCacheOrDownload(RuntimeServices.op_Addition(RuntimeServices.op_Addition("file://", Application.dataPath), "/Resources_Packaged/0_AssetBundles/LoadingSwatTextures.unity3d"), 0);
				}
				yield return wwwSWAT;
				if (wwwSWAT.error != null)
				{
					Debug.Log(wwwSWAT.error);
					yield break;
				}
				loadingBundle = wwwSWAT.assetBundle;
				yield return null;
			}
			else if (text == "M200" || text == "M249" || text == "Scar" || text == "AUG" || text == "Tar21" || text == "AA12" || text == "SuperV" || text == "F2000")
			{
				if (!Application.isEditor)
				{
					// Modern family, paired with loadStrings[5] on the Resources path.
					wwwModern = WWW.LoadFromCacheOrDownload(RuntimeServices.op_Addition(RuntimeServices.op_Addition("jar:file:///mnt/sdcard/Android/obb/com.lanvavia.gunclub/", obbVersionNumber), "!/LoadingModernTextures.unity3d"), 0);
				}
				else
				{
					wwwModern = WWW.LoadFromCacheOrDownload(RuntimeServices.op_Addition(RuntimeServices.op_Addition("file://", Application.dataPath), "/Resources_Packaged/0_AssetBundles/LoadingModernTextures.unity3d"), 0);
				}
				yield return wwwModern;
				if (wwwModern.error != null)
				{
					Debug.Log(wwwModern.error);
					yield break;
				}
				loadingBundle = wwwModern.assetBundle;
				yield return null;
			}
			else if (text == "UMP45" || text == "M9" || text == "HK417" || text == "M240" || text == "HK416" || text == "M203" || text == "M202A1")
			{
				if (!Application.isEditor)
				{
					// SpecOps family, paired with loadStrings[6] on the Resources path.
					wwwSpecOps = WWW.LoadFromCacheOrDownload(RuntimeServices.op_Addition(RuntimeServices.op_Addition("jar:file:///mnt/sdcard/Android/obb/com.lanvavia.gunclub/", obbVersionNumber), "!/LoadingSpecOpsTextures.unity3d"), 0);
				}
				else
				{
					wwwSpecOps = WWW.LoadFromCacheOrDownload(RuntimeServices.op_Addition(RuntimeServices.op_Addition("file://", Application.dataPath), "/Resources_Packaged/0_AssetBundles/LoadingSpecOpsTextures.unity3d"), 0);
				}
				yield return wwwSpecOps;
				if (wwwSpecOps.error != null)
				{
					Debug.Log(wwwSpecOps.error);
					yield break;
				}
				loadingBundle = wwwSpecOps.assetBundle;
				yield return null;
			}
			else if (text == "M1903" || text == "M38" || text == "M1928" || text == "Molotov" || text == "DoubleBarrel" || text == "SW357" || text == "Makarov" || text == "BattleBat")
			{
				if (!Application.isEditor)
				{
					// Mafia family, paired with loadStrings[7] on the Resources path.
					wwwMafia = WWW.LoadFromCacheOrDownload(RuntimeServices.op_Addition(RuntimeServices.op_Addition("jar:file:///mnt/sdcard/Android/obb/com.lanvavia.gunclub/", obbVersionNumber), "!/LoadingMafiaTextures.unity3d"), 0);
				}
				else
				{
					wwwMafia = WWW.LoadFromCacheOrDownload(RuntimeServices.op_Addition(RuntimeServices.op_Addition("file://", Application.dataPath), "/Resources_Packaged/0_AssetBundles/LoadingMafiaTextures.unity3d"), 0);
				}
				yield return wwwMafia;
				if (wwwMafia.error != null)
				{
					Debug.Log(wwwMafia.error);
					yield break;
				}
				loadingBundle = wwwMafia.assetBundle;
				yield return null;
			}
			else if (text == "CDS38" || text == "HKP8" || text == "PPK" || text == "P08" || text == "Mateba6" || text == "AutoMag180" || text == "P99" || text == "Vz61")
			{
				if (!Application.isEditor)
				{
					// Pistol family, paired with loadStrings[8] on the Resources path.
					wwwPistol = WWW.LoadFromCacheOrDownload(RuntimeServices.op_Addition(RuntimeServices.op_Addition("jar:file:///mnt/sdcard/Android/obb/com.lanvavia.gunclub/", obbVersionNumber), "!/LoadingPistolTextures.unity3d"), 0);
				}
				else
				{
					wwwPistol = WWW.LoadFromCacheOrDownload(RuntimeServices.op_Addition(RuntimeServices.op_Addition("file://", Application.dataPath), "/Resources_Packaged/0_AssetBundles/LoadingPistolTextures.unity3d"), 0);
				}
				yield return wwwPistol;
				if (wwwPistol.error != null)
				{
					Debug.Log(wwwPistol.error);
					yield break;
				}
				loadingBundle = wwwPistol.assetBundle;
				yield return null;
			}
			else if (text == "Colt1851" || text == "Colt1860" || text == "Volcanic" || text == "M1887" || text == "Gatling" || text == "TNT" || text == "RevolvingRifle" || text == "SWModel3" || text == "Sharps1874" || text == "Deringer")
			{
				if (!Application.isEditor)
				{
					// Western family, paired with loadStrings[9] on the Resources path.
					wwwWestern = WWW.LoadFromCacheOrDownload(RuntimeServices.op_Addition(RuntimeServices.op_Addition("jar:file:///mnt/sdcard/Android/obb/com.lanvavia.gunclub/", obbVersionNumber), "!/LoadingWesternTextures.unity3d"), 0);
				}
				else
				{
					wwwWestern = WWW.LoadFromCacheOrDownload(RuntimeServices.op_Addition(RuntimeServices.op_Addition("file://", Application.dataPath), "/Resources_Packaged/0_AssetBundles/LoadingWesternTextures.unity3d"), 0);
				}
				yield return wwwWestern;
				if (wwwWestern.error != null)
				{
					Debug.Log(wwwWestern.error);
					yield break;
				}
				loadingBundle = wwwWestern.assetBundle;
				yield return null;
			}
			else if (text == "50CalTurret" || text == "AK74" || text == "AT4" || text == "Crossbow" || text == "Dragunov" || text == "Famas" || text == "Galil" || text == "LR308" || text == "UziSMG")
			{
				if (!Application.isEditor)
				{
					// Mercenary family, paired with loadStrings[10] on the Resources path.
					wwwMercenary = WWW.LoadFromCacheOrDownload(RuntimeServices.op_Addition(RuntimeServices.op_Addition("jar:file:///mnt/sdcard/Android/obb/com.lanvavia.gunclub/", obbVersionNumber), "!/LoadingMercenaryTextures.unity3d"), 0);
				}
				else
				{
					wwwMercenary = WWW.LoadFromCacheOrDownload(RuntimeServices.op_Addition(RuntimeServices.op_Addition("file://", Application.dataPath), "/Resources_Packaged/0_AssetBundles/LoadingMercenaryTextures.unity3d"), 0);
				}
				yield return wwwMercenary;
				if (wwwMercenary.error != null)
				{
					Debug.Log(wwwMercenary.error);
					yield break;
				}
				loadingBundle = wwwMercenary.assetBundle;
				yield return null;
			}
			else if (text == "ACR" || text == "Bofors" || text == "FNFal" || text == "GAU4" || text == "GAU12" || text == "M72" || text == "M102" || text == "Mortar" || text == "SR25")
			{
				if (!Application.isEditor)
				{
					// Overwatch family, paired with loadStrings[11] on the Resources path.
					wwwOverwatch = WWW.LoadFromCacheOrDownload(RuntimeServices.op_Addition(RuntimeServices.op_Addition("jar:file:///mnt/sdcard/Android/obb/com.lanvavia.gunclub/", obbVersionNumber), "!/LoadingOverwatchTextures.unity3d"), 0);
				}
				else
				{
					wwwOverwatch = WWW.LoadFromCacheOrDownload(RuntimeServices.op_Addition(RuntimeServices.op_Addition("file://", Application.dataPath), "/Resources_Packaged/0_AssetBundles/LoadingOverwatchTextures.unity3d"), 0);
				}
				yield return wwwOverwatch;
				if (wwwOverwatch.error != null)
				{
					Debug.Log(wwwOverwatch.error);
					yield break;
				}
				loadingBundle = wwwOverwatch.assetBundle;
				yield return null;
			}
			else if (text == "HKGMG" || text == "M2" || text == "M4A1" || text == "M14EBR" || text == "M79" || text == "M870" || text == "Mk38" || text == "MP5K" || text == "P226")
			{
				if (!Application.isEditor)
				{
					// CoastGuard family, paired with loadStrings[12] on the Resources path.
					wwwCoastGuard = WWW.LoadFromCacheOrDownload(RuntimeServices.op_Addition(RuntimeServices.op_Addition("jar:file:///mnt/sdcard/Android/obb/com.lanvavia.gunclub/", obbVersionNumber), "!/LoadingCoastGuardTextures.unity3d"), 0);
				}
				else
				{
					wwwCoastGuard = WWW.LoadFromCacheOrDownload(RuntimeServices.op_Addition(RuntimeServices.op_Addition("file://", Application.dataPath), "/Resources_Packaged/0_AssetBundles/LoadingCoastGuardTextures.unity3d"), 0);
				}
				yield return wwwCoastGuard;
				if (wwwCoastGuard.error != null)
				{
					Debug.Log(wwwCoastGuard.error);
					yield break;
				}
				loadingBundle = wwwCoastGuard.assetBundle;
				yield return null;
			}
		}
		// One frame passes here on every path. On the Resources path, and for names that matched
		// no bundle list, this is the first time Start yields.
		yield return null;
		// Landscape is chosen only when all three tests pass: the title screen flag is not 1, and
		// the target is neither "GunSelection4" nor "Encyclopaedia". For example, "AK47" with the
		// flag at 0 goes landscape, while "Encyclopaedia", or any weapon with the flag at 1, goes
		// portrait.
		if (PlayerPrefs.GetInt("LoadTitleScreen") != 1 
			&& !(loadNow == "GunSelection4") 
			&& !(loadNow == "Encyclopaedia"))
		{
			// In landscape the generic loading text is hidden and the random fact title and body
			// are shown in its place.
			Screen.orientation = ScreenOrientation.LandscapeLeft;
			GUILoadingScreenText.enabled = false;
			GUITextRandomFactTitle.enabled = true;
			GUITextRandomFact.enabled = true;
		}
		else
		{
			// In portrait only the generic loading text is switched on. The random fact texts are
			// not touched here and keep whatever enabled state they already had.
			Screen.orientation = ScreenOrientation.Portrait;
			GUILoadingScreenText.enabled = true;
		}
		// Display chain for the bundle path. Each weapon branch loads a named Texture2D from
		// loadingBundle, calls FormatRandomFactTo with 1 and sets the upper-case title. A Load
		// whose name is not in the bundle returns null, and the cast then leaves the landscape
		// screen with no texture.
		if (isGoogleProject)
		{
			string text2 = loadNow;
			if (text2 == "Chainsaw")
			{
				// The pattern every weapon branch follows: the asset name inside the bundle, then
				// FormatRandomFactTo(1), then the title text. The same call with argument 1
				// appears in every weapon branch of both chains, so a new branch should repeat it.
				GUILoadingScreen.texture = (Texture2D)loadingBundle.Load("LoadingChainsaw", typeof(Texture2D));
				FormatRandomFactTo(1);
				GUITextGunTitle.text = "CHAINSAW";
			}
			else if (text2 == "MP5-Mark2")
			{
				GUILoadingScreen.texture = (Texture2D)loadingBundle.Load("LoadingMP5", typeof(Texture2D));
				FormatRandomFactTo(1);
				GUITextGunTitle.text = "MP5";
			}
			else if (text2 == "Shotgun")
			{
				GUILoadingScreen.texture = (Texture2D)loadingBundle.Load("LoadingRemington", typeof(Texture2D));
				FormatRandomFactTo(1);
				GUITextGunTitle.text = "REMINGTON 870";
			}
			else if (text2 == "M16")
			{
				GUILoadingScreen.texture = (Texture2D)loadingBundle.Load("LoadingM16A2", typeof(Texture2D));
				FormatRandomFactTo(1);
				GUITextGunTitle.text = "M16";
			}
			else if (text2 == "AK47")
			{
				GUILoadingScreen.texture = (Texture2D)loadingBundle.Load("LoadingAK47", typeof(Texture2D));
				FormatRandomFactTo(1);
				GUITextGunTitle.text = "AK47";
			}
			else if (text2 == "Uzi")
			{
				// The key, the asset name and the title need not match one another. "Uzi" loads
				// "LoadingMac10" and shows "MAC-10", while "UziSMG" further down shows "UZI", so
				// search by key rather than by title when editing.
				GUILoadingScreen.texture = (Texture2D)loadingBundle.Load("LoadingMac10", typeof(Texture2D));
				FormatRandomFactTo(1);
				GUITextGunTitle.text = "MAC-10";
			}
			else if (text2 == "Magnum")
			{
				GUILoadingScreen.texture = (Texture2D)loadingBundle.Load("LoadingMagnum", typeof(Texture2D));
				FormatRandomFactTo(1);
				GUITextGunTitle.text = "COLT PYTHON";
			}
			else if (text2 == "Flamer")
			{
				GUILoadingScreen.texture = (Texture2D)loadingBundle.Load("LoadingFlamer", typeof(Texture2D));
				FormatRandomFactTo(1);
				GUITextGunTitle.text = "FLAME THROWER";
			}
			else if (text2 == "Minigun")
			{
				GUILoadingScreen.texture = (Texture2D)loadingBundle.Load("LoadingMinigun", typeof(Texture2D));
				FormatRandomFactTo(1);
				GUITextGunTitle.text = "MINIGUN";
			}
			else if (text2 == "Grenade")
			{
				GUILoadingScreen.texture = (Texture2D)loadingBundle.Load("LoadingF1Gren", typeof(Texture2D));
				FormatRandomFactTo(1);
				GUITextGunTitle.text = "F1-GRENADE";
			}
			else if (text2 == "Deagle")
			{
				GUILoadingScreen.texture = (Texture2D)loadingBundle.Load("LoadingDeagle", typeof(Texture2D));
				FormatRandomFactTo(1);
				GUITextGunTitle.text = "DESERT-EAGLE";
			}
			else if (text2 == "M60")
			{
				GUILoadingScreen.texture = (Texture2D)loadingBundle.Load("LoadingM60", typeof(Texture2D));
				FormatRandomFactTo(1);
				GUITextGunTitle.text = "M60";
			}
			else if (text2 == "Arx")
			{
				GUILoadingScreen.texture = (Texture2D)loadingBundle.Load("LoadingARX", typeof(Texture2D));
				FormatRandomFactTo(1);
				GUITextGunTitle.text = "ARX-160";
			}
			else if (text2 == "Awp")
			{
				GUILoadingScreen.texture = (Texture2D)loadingBundle.Load("LoadingAWP", typeof(Texture2D));
				FormatRandomFactTo(1);
				GUITextGunTitle.text = "AWP";
			}
			else if (text2 == "Spas12")
			{
				GUILoadingScreen.texture = (Texture2D)loadingBundle.Load("LoadingSpas12", typeof(Texture2D));
				FormatRandomFactTo(1);
				GUITextGunTitle.text = "SPAS-12";
			}
			else if (text2 == "OldColtConversion")
			{
				// "OldColtConversion" is shown with the "LoadingM1911" texture and the title
				// "M1911".
				GUILoadingScreen.texture = (Texture2D)loadingBundle.Load("LoadingM1911", typeof(Texture2D));
				FormatRandomFactTo(1);
				GUITextGunTitle.text = "M1911";
			}
			else if (text2 == "MG3")
			{
				GUILoadingScreen.texture = (Texture2D)loadingBundle.Load("LoadingMG3", typeof(Texture2D));
				FormatRandomFactTo(1);
				GUITextGunTitle.text = "MG-3";
			}
			else if (text2 == "MP7")
			{
				GUILoadingScreen.texture = (Texture2D)loadingBundle.Load("LoadingMP7", typeof(Texture2D));
				FormatRandomFactTo(1);
				GUITextGunTitle.text = "MP-7";
			}
			else if (text2 == "PPSH41")
			{
				GUILoadingScreen.texture = (Texture2D)loadingBundle.Load("LoadingPPSH", typeof(Texture2D));
				FormatRandomFactTo(1);
				GUITextGunTitle.text = "PPSH41";
			}
			else if (text2 == "M3")
			{
				GUILoadingScreen.texture = (Texture2D)loadingBundle.Load("LoadingGreaseGun", typeof(Texture2D));
				FormatRandomFactTo(1);
				GUITextGunTitle.text = "M3";
			}
			else if (text2 == "Sten")
			{
				GUILoadingScreen.texture = (Texture2D)loadingBundle.Load("LoadingSten", typeof(Texture2D));
				FormatRandomFactTo(1);
				GUITextGunTitle.text = "STEN";
			}
			else if (text2 == "SVT40")
			{
				GUILoadingScreen.texture = (Texture2D)loadingBundle.Load("LoadingSVT40", typeof(Texture2D));
				FormatRandomFactTo(1);
				GUITextGunTitle.text = "SVT40";
			}
			else if (text2 == "M1Garand")
			{
				GUILoadingScreen.texture = (Texture2D)loadingBundle.Load("LoadingM1", typeof(Texture2D));
				FormatRandomFactTo(1);
				GUITextGunTitle.text = "M1-GARAND";
			}
			else if (text2 == "SMG")
			{
				// The scene key "SMG" maps to the Thompson texture and title.
				GUILoadingScreen.texture = (Texture2D)loadingBundle.Load("LoadingThompson", typeof(Texture2D));
				FormatRandomFactTo(1);
				GUITextGunTitle.text = "THOMPSON 1928";
			}
			else if (text2 == "MP44")
			{
				GUILoadingScreen.texture = (Texture2D)loadingBundle.Load("LoadingMP44", typeof(Texture2D));
				FormatRandomFactTo(1);
				GUITextGunTitle.text = "MP44";
			}
			else if (text2 == "P38")
			{
				GUILoadingScreen.texture = (Texture2D)loadingBundle.Load("LoadingP39", typeof(Texture2D));
				FormatRandomFactTo(1);
				GUITextGunTitle.text = "P38";
			}
			else if (text2 == "MP40")
			{
				GUILoadingScreen.texture = (Texture2D)loadingBundle.Load("LoadingMP40", typeof(Texture2D));
				FormatRandomFactTo(1);
				GUITextGunTitle.text = "MP40";
			}
			else if (text2 == "M24")
			{
				GUILoadingScreen.texture = (Texture2D)loadingBundle.Load("LoadingM24", typeof(Texture2D));
				FormatRandomFactTo(1);
				GUITextGunTitle.text = "M24-GRENADE";
			}
			else if (text2 == "FG42")
			{
				GUILoadingScreen.texture = (Texture2D)loadingBundle.Load("LoadingFG42", typeof(Texture2D));
				FormatRandomFactTo(1);
				GUITextGunTitle.text = "FG-42";
			}
			else if (text2 == "Kar98")
			{
				GUILoadingScreen.texture = (Texture2D)loadingBundle.Load("LoadingKar98", typeof(Texture2D));
				FormatRandomFactTo(1);
				GUITextGunTitle.text = "KAR-98K";
			}
			else if (text2 == "Browning30Cal")
			{
				GUILoadingScreen.texture = (Texture2D)loadingBundle.Load("LoadingM1917", typeof(Texture2D));
				FormatRandomFactTo(1);
				GUITextGunTitle.text = "M1917-A1";
			}
			else if (text2 == "M107")
			{
				GUILoadingScreen.texture = (Texture2D)loadingBundle.Load("LoadingM107", typeof(Texture2D));
				FormatRandomFactTo(1);
				GUITextGunTitle.text = "M107";
			}
			else if (text2 == "Bren")
			{
				GUILoadingScreen.texture = (Texture2D)loadingBundle.Load("LoadingBren", typeof(Texture2D));
				FormatRandomFactTo(1);
				GUITextGunTitle.text = "BREN";
			}
			else if (text2 == "MGL140")
			{
				GUILoadingScreen.texture = (Texture2D)loadingBundle.Load("LoadingMGL", typeof(Texture2D));
				FormatRandomFactTo(1);
				GUITextGunTitle.text = "MGL140";
			}
			else if (text2 == "RPG7")
			{
				GUILoadingScreen.texture = (Texture2D)loadingBundle.Load("LoadingRPG7", typeof(Texture2D));
				FormatRandomFactTo(1);
				GUITextGunTitle.text = "RPG-7";
			}
			else if (text2 == "PIAT")
			{
				GUILoadingScreen.texture = (Texture2D)loadingBundle.Load("LoadingPiat", typeof(Texture2D));
				FormatRandomFactTo(1);
				GUITextGunTitle.text = "PIAT";
			}
			else if (text2 == "AG36")
			{
				GUILoadingScreen.texture = (Texture2D)loadingBundle.Load("LoadingAG36", typeof(Texture2D));
				FormatRandomFactTo(1);
				GUITextGunTitle.text = "G36-E";
			}
			else if (text2 == "FlashBang")
			{
				// "FlashBang" uses the "LoadingM84" asset and the "M-84 FLASHBANG" title.
				GUILoadingScreen.texture = (Texture2D)loadingBundle.Load("LoadingM84", typeof(Texture2D));
				FormatRandomFactTo(1);
				GUITextGunTitle.text = "M-84 FLASHBANG";
			}
			else if (text2 == "M4")
			{
				GUILoadingScreen.texture = (Texture2D)loadingBundle.Load("LoadingM4", typeof(Texture2D));
				FormatRandomFactTo(1);
				GUITextGunTitle.text = "M4 SOPMOD";
			}
			else if (text2 == "M14")
			{
				GUILoadingScreen.texture = (Texture2D)loadingBundle.Load("LoadingM14", typeof(Texture2D));
				FormatRandomFactTo(1);
				GUITextGunTitle.text = "M-14";
			}
			else if (text2 == "M1014")
			{
				GUILoadingScreen.texture = (Texture2D)loadingBundle.Load("LoadingM1014", typeof(Texture2D));
				FormatRandomFactTo(1);
				GUITextGunTitle.text = "M-1014";
			}
			else if (text2 == "P90")
			{
				GUILoadingScreen.texture = (Texture2D)loadingBundle.Load("LoadingP90", typeof(Texture2D));
				FormatRandomFactTo(1);
				GUITextGunTitle.text = "P90";
			}
			else if (text2 == "Glock18")
			{
				GUILoadingScreen.texture = (Texture2D)loadingBundle.Load("LoadingGlock18", typeof(Texture2D));
				FormatRandomFactTo(1);
				GUITextGunTitle.text = "GLOCK-18";
			}
			else if (text2 == "M200")
			{
				GUILoadingScreen.texture = (Texture2D)loadingBundle.Load("LoadingM200", typeof(Texture2D));
				FormatRandomFactTo(1);
				GUITextGunTitle.text = "M200";
			}
			else if (text2 == "M249")
			{
				GUILoadingScreen.texture = (Texture2D)loadingBundle.Load("LoadingM249", typeof(Texture2D));
				FormatRandomFactTo(1);
				GUITextGunTitle.text = "M249";
			}
			else if (text2 == "Scar")
			{
				GUILoadingScreen.texture = (Texture2D)loadingBundle.Load("LoadingScar", typeof(Texture2D));
				FormatRandomFactTo(1);
				GUITextGunTitle.text = "SCAR-L";
			}
			else if (text2 == "AUG")
			{
				GUILoadingScreen.texture = (Texture2D)loadingBundle.Load("LoadingAUG", typeof(Texture2D));
				FormatRandomFactTo(1);
				GUITextGunTitle.text = "STEYR-AUG";
			}
			else if (text2 == "Tar21")
			{
				GUILoadingScreen.texture = (Texture2D)loadingBundle.Load("LoadingTar21", typeof(Texture2D));
				FormatRandomFactTo(1);
				GUITextGunTitle.text = "TAVOR-21";
			}
			else if (text2 == "AA12")
			{
				GUILoadingScreen.texture = (Texture2D)loadingBundle.Load("LoadingAA12", typeof(Texture2D));
				FormatRandomFactTo(1);
				GUITextGunTitle.text = "AA-12";
			}
			else if (text2 == "SuperV")
			{
				// "SuperV" uses the "LoadingVector" asset and the "VECTOR" title.
				GUILoadingScreen.texture = (Texture2D)loadingBundle.Load("LoadingVector", typeof(Texture2D));
				FormatRandomFactTo(1);
				GUITextGunTitle.text = "VECTOR";
			}
			else if (text2 == "F2000")
			{
				GUILoadingScreen.texture = (Texture2D)loadingBundle.Load("LoadingF2000", typeof(Texture2D));
				FormatRandomFactTo(1);
				GUITextGunTitle.text = "F-2000";
			}
			else if (text2 == "UMP45")
			{
				GUILoadingScreen.texture = (Texture2D)loadingBundle.Load("LoadingUMP45", typeof(Texture2D));
				FormatRandomFactTo(1);
				GUITextGunTitle.text = "UMP-45";
			}
			else if (text2 == "M9")
			{
				GUILoadingScreen.texture = (Texture2D)loadingBundle.Load("LoadingM9", typeof(Texture2D));
				FormatRandomFactTo(1);
				GUITextGunTitle.text = "M9";
			}
			else if (text2 == "HK417")
			{
				GUILoadingScreen.texture = (Texture2D)loadingBundle.Load("LoadingHK417", typeof(Texture2D));
				FormatRandomFactTo(1);
				GUITextGunTitle.text = "HK-417";
			}
			else if (text2 == "M240")
			{
				GUILoadingScreen.texture = (Texture2D)loadingBundle.Load("LoadingM240", typeof(Texture2D));
				FormatRandomFactTo(1);
				GUITextGunTitle.text = "M-240";
			}
			else if (text2 == "HK416")
			{
				GUILoadingScreen.texture = (Texture2D)loadingBundle.Load("LoadingHK416", typeof(Texture2D));
				FormatRandomFactTo(1);
				GUITextGunTitle.text = "HK-416";
			}
			else if (text2 == "M203")
			{
				GUILoadingScreen.texture = (Texture2D)loadingBundle.Load("LoadingM203", typeof(Texture2D));
				FormatRandomFactTo(1);
				GUITextGunTitle.text = "M-203";
			}
			else if (text2 == "M202A1")
			{
				GUILoadingScreen.texture = (Texture2D)loadingBundle.Load("LoadingM202A1", typeof(Texture2D));
				FormatRandomFactTo(1);
				GUITextGunTitle.text = "M-202-A1";
			}
			else if (text2 == "M1903")
			{
				GUILoadingScreen.texture = (Texture2D)loadingBundle.Load("LoadingM1903", typeof(Texture2D));
				FormatRandomFactTo(1);
				GUITextGunTitle.text = "M-1903";
			}
			else if (text2 == "M38")
			{
				GUILoadingScreen.texture = (Texture2D)loadingBundle.Load("LoadingM38", typeof(Texture2D));
				FormatRandomFactTo(1);
				GUITextGunTitle.text = "M-38";
			}
			else if (text2 == "M1928")
			{
				GUILoadingScreen.texture = (Texture2D)loadingBundle.Load("LoadingM1928", typeof(Texture2D));
				FormatRandomFactTo(1);
				GUITextGunTitle.text = "M-1928";
			}
			else if (text2 == "Molotov")
			{
				GUILoadingScreen.texture = (Texture2D)loadingBundle.Load("LoadingMolotov", typeof(Texture2D));
				FormatRandomFactTo(1);
				GUITextGunTitle.text = "MOLOTOV";
			}
			else if (text2 == "DoubleBarrel")
			{
				GUILoadingScreen.texture = (Texture2D)loadingBundle.Load("LoadingDoubleBarrel", typeof(Texture2D));
				FormatRandomFactTo(1);
				GUITextGunTitle.text = "DOUBLE-BARREL-SHOTGUN";
			}
			else if (text2 == "SW357")
			{
				GUILoadingScreen.texture = (Texture2D)loadingBundle.Load("LoadingSW357", typeof(Texture2D));
				FormatRandomFactTo(1);
				GUITextGunTitle.text = "SW-357";
			}
			else if (text2 == "Makarov")
			{
				GUILoadingScreen.texture = (Texture2D)loadingBundle.Load("LoadingMakarov", typeof(Texture2D));
				FormatRandomFactTo(1);
				GUITextGunTitle.text = "MAKAROV";
			}
			else if (text2 == "BattleBat")
			{
				GUILoadingScreen.texture = (Texture2D)loadingBundle.Load("LoadingBattleBat", typeof(Texture2D));
				FormatRandomFactTo(1);
				GUITextGunTitle.text = "BASEBALL-BAT";
			}
			else if (text2 == "CDS38")
			{
				GUILoadingScreen.texture = (Texture2D)loadingBundle.Load("LoadingCDS38", typeof(Texture2D));
				FormatRandomFactTo(1);
				GUITextGunTitle.text = "CDS-38";
			}
			else if (text2 == "HKP8")
			{
				GUILoadingScreen.texture = (Texture2D)loadingBundle.Load("LoadingHKP8", typeof(Texture2D));
				FormatRandomFactTo(1);
				GUITextGunTitle.text = "HK-P8";
			}
			else if (text2 == "PPK")
			{
				GUILoadingScreen.texture = (Texture2D)loadingBundle.Load("LoadingPPK", typeof(Texture2D));
				FormatRandomFactTo(1);
				GUITextGunTitle.text = "WALTHER-PPK";
			}
			else if (text2 == "P08")
			{
				GUILoadingScreen.texture = (Texture2D)loadingBundle.Load("LoadingP08", typeof(Texture2D));
				FormatRandomFactTo(1);
				GUITextGunTitle.text = "LUGER P-08";
			}
			else if (text2 == "Mateba6")
			{
				GUILoadingScreen.texture = (Texture2D)loadingBundle.Load("LoadingMateba6", typeof(Texture2D));
				FormatRandomFactTo(1);
				GUITextGunTitle.text = "MATEBA-6";
			}
			else if (text2 == "AutoMag180")
			{
				GUILoadingScreen.texture = (Texture2D)loadingBundle.Load("LoadingAutoMag180", typeof(Texture2D));
				FormatRandomFactTo(1);
				GUITextGunTitle.text = "AUTOMAG-180";
			}
			else if (text2 == "P99")
			{
				GUILoadingScreen.texture = (Texture2D)loadingBundle.Load("LoadingP99", typeof(Texture2D));
				FormatRandomFactTo(1);
				GUITextGunTitle.text = "WALTHER P-99";
			}
			else if (text2 == "Vz61")
			{
				GUILoadingScreen.texture = (Texture2D)loadingBundle.Load("LoadingVZ61", typeof(Texture2D));
				FormatRandomFactTo(1);
				GUITextGunTitle.text = "SKORPION VZ-61";
			}
			else if (text2 == "Colt1851")
			{
				// Western family asset names on the bundle path start with a lower-case "loading",
				// while the Resources path asks for "Loading"; each name must match the asset in
				// its own store.
				GUILoadingScreen.texture = (Texture2D)loadingBundle.Load("loadingColt1851", typeof(Texture2D));
				FormatRandomFactTo(1);
				GUITextGunTitle.text = "COLT-1851";
			}
			else if (text2 == "Colt1860")
			{
				GUILoadingScreen.texture = (Texture2D)loadingBundle.Load("loadingColt1860", typeof(Texture2D));
				FormatRandomFactTo(1);
				GUITextGunTitle.text = "COLT-1860";
			}
			else if (text2 == "Volcanic")
			{
				GUILoadingScreen.texture = (Texture2D)loadingBundle.Load("loadingVolcanic", typeof(Texture2D));
				FormatRandomFactTo(1);
				GUITextGunTitle.text = "VOLCANIC-PISTOL";
			}
			else if (text2 == "M1887")
			{
				GUILoadingScreen.texture = (Texture2D)loadingBundle.Load("loadingM1887", typeof(Texture2D));
				FormatRandomFactTo(1);
				GUITextGunTitle.text = "M-1887";
			}
			else if (text2 == "Gatling")
			{
				GUILoadingScreen.texture = (Texture2D)loadingBundle.Load("loadingGatling", typeof(Texture2D));
				FormatRandomFactTo(1);
				GUITextGunTitle.text = "GATLING-GUN";
			}
			else if (text2 == "TNT")
			{
				GUILoadingScreen.texture = (Texture2D)loadingBundle.Load("loadingTNT", typeof(Texture2D));
				FormatRandomFactTo(1);
				GUITextGunTitle.text = "TNT";
			}
			else if (text2 == "RevolvingRifle")
			{
				GUILoadingScreen.texture = (Texture2D)loadingBundle.Load("loadingRevolvingRifle", typeof(Texture2D));
				FormatRandomFactTo(1);
				GUITextGunTitle.text = "REVOLVING RIFLE";
			}
			else if (text2 == "SWModel3")
			{
				GUILoadingScreen.texture = (Texture2D)loadingBundle.Load("loadingSWModel3", typeof(Texture2D));
				FormatRandomFactTo(1);
				GUITextGunTitle.text = "SW-MODEL-3";
			}
			else if (text2 == "Sharps1874")
			{
				GUILoadingScreen.texture = (Texture2D)loadingBundle.Load("loadingSharps1874", typeof(Texture2D));
				FormatRandomFactTo(1);
				GUITextGunTitle.text = "SHARPS-1974";
			}
			else if (text2 == "Deringer")
			{
				GUILoadingScreen.texture = (Texture2D)loadingBundle.Load("loadingDeringer", typeof(Texture2D));
				FormatRandomFactTo(1);
				GUITextGunTitle.text = "DERINGER";
			}
			else if (text2 == "AK74")
			{
				// "AK74" loads "LoadingAk74", with a lower-case k, and shows the title "AK74U".
				GUILoadingScreen.texture = (Texture2D)loadingBundle.Load("LoadingAk74", typeof(Texture2D));
				FormatRandomFactTo(1);
				GUITextGunTitle.text = "AK74U";
			}
			else if (text2 == "Famas")
			{
				GUILoadingScreen.texture = (Texture2D)loadingBundle.Load("LoadingFamas", typeof(Texture2D));
				FormatRandomFactTo(1);
				GUITextGunTitle.text = "FAMAS";
			}
			else if (text2 == "UziSMG")
			{
				GUILoadingScreen.texture = (Texture2D)loadingBundle.Load("LoadingUziSMG", typeof(Texture2D));
				FormatRandomFactTo(1);
				GUITextGunTitle.text = "UZI";
			}
			else if (text2 == "Galil")
			{
				GUILoadingScreen.texture = (Texture2D)loadingBundle.Load("LoadingGalil", typeof(Texture2D));
				FormatRandomFactTo(1);
				GUITextGunTitle.text = "GALIL";
			}
			else if (text2 == "Dragunov")
			{
				GUILoadingScreen.texture = (Texture2D)loadingBundle.Load("LoadingDragunov", typeof(Texture2D));
				FormatRandomFactTo(1);
				GUITextGunTitle.text = "DRAGUNOV";
			}
			else if (text2 == "LR308")
			{
				GUILoadingScreen.texture = (Texture2D)loadingBundle.Load("LoadingLR308", typeof(Texture2D));
				FormatRandomFactTo(1);
				GUITextGunTitle.text = "LR-308";
			}
			else if (text2 == "50CalTurret")
			{
				GUILoadingScreen.texture = (Texture2D)loadingBundle.Load("Loading50CalTurret", typeof(Texture2D));
				FormatRandomFactTo(1);
				GUITextGunTitle.text = "50-CAL-TURRET";
			}
			else if (text2 == "Crossbow")
			{
				GUILoadingScreen.texture = (Texture2D)loadingBundle.Load("LoadingCrossbow", typeof(Texture2D));
				FormatRandomFactTo(1);
				GUITextGunTitle.text = "CROSSBOW";
			}
			else if (text2 == "AT4")
			{
				GUILoadingScreen.texture = (Texture2D)loadingBundle.Load("LoadingAT4", typeof(Texture2D));
				FormatRandomFactTo(1);
				GUITextGunTitle.text = "AT4";
			}
			else if (text2 == "Bofors")
			{
				GUILoadingScreen.texture = (Texture2D)loadingBundle.Load("LoadingBofors", typeof(Texture2D));
				FormatRandomFactTo(1);
				GUITextGunTitle.text = "BOFORS 40MM";
			}
			else if (text2 == "SR25")
			{
				GUILoadingScreen.texture = (Texture2D)loadingBundle.Load("LoadingSR25", typeof(Texture2D));
				FormatRandomFactTo(1);
				// For some Overwatch weapons this chain's title differs from the Resources chain;
				// "SR25" shows "SR-25" here and "MK12 MOD1 SPR" there, so a title change has to be
				// made in both places to keep them alike.
				GUITextGunTitle.text = "SR-25";
			}
			else if (text2 == "M72")
			{
				GUILoadingScreen.texture = (Texture2D)loadingBundle.Load("LoadingM72", typeof(Texture2D));
				FormatRandomFactTo(1);
				GUITextGunTitle.text = "M72";
			}
			else if (text2 == "ACR")
			{
				GUILoadingScreen.texture = (Texture2D)loadingBundle.Load("LoadingACR", typeof(Texture2D));
				FormatRandomFactTo(1);
				GUITextGunTitle.text = "ACR";
			}
			else if (text2 == "M102")
			{
				GUILoadingScreen.texture = (Texture2D)loadingBundle.Load("LoadingM102", typeof(Texture2D));
				FormatRandomFactTo(1);
				GUITextGunTitle.text = "M102 HOWITZER";
			}
			else if (text2 == "Mortar")
			{
				GUILoadingScreen.texture = (Texture2D)loadingBundle.Load("LoadingMortar", typeof(Texture2D));
				FormatRandomFactTo(1);
				GUITextGunTitle.text = "MORTAR";
			}
			else if (text2 == "GAU12")
			{
				GUILoadingScreen.texture = (Texture2D)loadingBundle.Load("LoadingGAU12", typeof(Texture2D));
				FormatRandomFactTo(1);
				GUITextGunTitle.text = "GAU-12";
			}
			else if (text2 == "FNFal")
			{
				GUILoadingScreen.texture = (Texture2D)loadingBundle.Load("LoadingFNFAL", typeof(Texture2D));
				FormatRandomFactTo(1);
				GUITextGunTitle.text = "FN-FAL";
			}
			else if (text2 == "GAU4")
			{
				GUILoadingScreen.texture = (Texture2D)loadingBundle.Load("LoadingGAU4", typeof(Texture2D));
				FormatRandomFactTo(1);
				GUITextGunTitle.text = "GAU-4";
			}
			else if (text2 == "M870")
			{
				GUILoadingScreen.texture = (Texture2D)loadingBundle.Load("LoadingM870", typeof(Texture2D));
				FormatRandomFactTo(1);
				GUITextGunTitle.text = "M870";
			}
			else if (text2 == "M4A1")
			{
				GUILoadingScreen.texture = (Texture2D)loadingBundle.Load("LoadingM4A1", typeof(Texture2D));
				FormatRandomFactTo(1);
				GUITextGunTitle.text = "M4-A1";
			}
			else if (text2 == "M2")
			{
				GUILoadingScreen.texture = (Texture2D)loadingBundle.Load("LoadingM2", typeof(Texture2D));
				FormatRandomFactTo(1);
				GUITextGunTitle.text = "BROWNING M2";
			}
			else if (text2 == "MP5K")
			{
				GUILoadingScreen.texture = (Texture2D)loadingBundle.Load("LoadingMP5K", typeof(Texture2D));
				FormatRandomFactTo(1);
				GUITextGunTitle.text = "MP5K";
			}
			else if (text2 == "M79")
			{
				GUILoadingScreen.texture = (Texture2D)loadingBundle.Load("LoadingM79", typeof(Texture2D));
				FormatRandomFactTo(1);
				GUITextGunTitle.text = "M79";
			}
			else if (text2 == "Mk38")
			{
				GUILoadingScreen.texture = (Texture2D)loadingBundle.Load("LoadingMk38", typeof(Texture2D));
				FormatRandomFactTo(1);
				GUITextGunTitle.text = "Mk-38";
			}
			else if (text2 == "HKGMG")
			{
				GUILoadingScreen.texture = (Texture2D)loadingBundle.Load("LoadingHKGMG", typeof(Texture2D));
				FormatRandomFactTo(1);
				GUITextGunTitle.text = "HK-GMG";
			}
			else if (text2 == "P226")
			{
				GUILoadingScreen.texture = (Texture2D)loadingBundle.Load("LoadingP226", typeof(Texture2D));
				FormatRandomFactTo(1);
				GUITextGunTitle.text = "P-226";
			}
			else if (text2 == "M14EBR")
			{
				GUILoadingScreen.texture = (Texture2D)loadingBundle.Load("LoadingM14EBR", typeof(Texture2D));
				FormatRandomFactTo(1);
				GUITextGunTitle.text = "M14-EBR";
			}
			else if (text2 == "Bomb")
			{
				GUILoadingScreen.texture = (Texture2D)loadingBundle.Load("LoadingBomb", typeof(Texture2D));
				FormatRandomFactTo(1);
				GUITextGunTitle.text = "BOMB";
			}
			else if (text2 == "Cannon")
			{
				GUILoadingScreen.texture = (Texture2D)loadingBundle.Load("LoadingCannon", typeof(Texture2D));
				FormatRandomFactTo(1);
				GUITextGunTitle.text = "CANNON";
			}
			else if (text2 == "NavyFlintlock")
			{
				GUILoadingScreen.texture = (Texture2D)loadingBundle.Load("LoadingNavyFlintlock", typeof(Texture2D));
				FormatRandomFactTo(1);
				GUITextGunTitle.text = "NAVY-FLINTLOCK";
			}
			else if (text2 == "BrownBess")
			{
				GUILoadingScreen.texture = (Texture2D)loadingBundle.Load("LoadingBrownBess", typeof(Texture2D));
				FormatRandomFactTo(1);
				GUITextGunTitle.text = "BROWN-BESS";
			}
			else if (text2 == "PocketFlintlock")
			{
				GUILoadingScreen.texture = (Texture2D)loadingBundle.Load("LoadingPocketFlintlock", typeof(Texture2D));
				FormatRandomFactTo(1);
				GUITextGunTitle.text = "POCKET-FLINTLOCK";
			}
			else if (text2 == "1777Corrige")
			{
				GUILoadingScreen.texture = (Texture2D)loadingBundle.Load("Loading1777Corrige", typeof(Texture2D));
				FormatRandomFactTo(1);
				GUITextGunTitle.text = "1777-CORRIGE";
			}
			else if (text2 == "Blunderbuss")
			{
				GUILoadingScreen.texture = (Texture2D)loadingBundle.Load("LoadingBlunderbuss", typeof(Texture2D));
				FormatRandomFactTo(1);
				GUITextGunTitle.text = "BLUNDERBUSS";
			}
			else if (text2 == "Flintlock50Cal")
			{
				GUILoadingScreen.texture = (Texture2D)loadingBundle.Load("Loading50CalFlintlock", typeof(Texture2D));
				FormatRandomFactTo(1);
				GUITextGunTitle.text = "FLINTLOCK-50-CAL";
			}
			else if (text2 == "DoubleBarrelFlintlock")
			{
				GUILoadingScreen.texture = (Texture2D)loadingBundle.Load("LoadingDoubleFlintlock", typeof(Texture2D));
				FormatRandomFactTo(1);
				GUITextGunTitle.text = "DOUBLE-BARREL-FLINTLOCK";
			}
			else if (text2 == "Mac11")
			{
				GUILoadingScreen.texture = (Texture2D)loadingBundle.Load("LoadingMac11", typeof(Texture2D));
				FormatRandomFactTo(1);
				GUITextGunTitle.text = "MAC-11";
			}
			else if (text2 == "L85A2")
			{
				GUILoadingScreen.texture = (Texture2D)loadingBundle.Load("LoadingL85A2", typeof(Texture2D));
				FormatRandomFactTo(1);
				GUITextGunTitle.text = "L85-A2";
			}
			else if (text2 == "G36C")
			{
				GUILoadingScreen.texture = (Texture2D)loadingBundle.Load("LoadingG36C", typeof(Texture2D));
				FormatRandomFactTo(1);
				GUITextGunTitle.text = "G36-C";
			}
			else if (text2 == "M16A4")
			{
				GUILoadingScreen.texture = (Texture2D)loadingBundle.Load("LoadingM16A4", typeof(Texture2D));
				FormatRandomFactTo(1);
				GUITextGunTitle.text = "M16-A4";
			}
			else if (text2 == "HKG3")
			{
				GUILoadingScreen.texture = (Texture2D)loadingBundle.Load("LoadingHKG3", typeof(Texture2D));
				FormatRandomFactTo(1);
				GUITextGunTitle.text = "HK-G3";
			}
			else if (text2 == "BrowningHP")
			{
				// "BrowningHP" loads the short asset name "LoadingHP".
				GUILoadingScreen.texture = (Texture2D)loadingBundle.Load("LoadingHP", typeof(Texture2D));
				FormatRandomFactTo(1);
				GUITextGunTitle.text = "BROWNING-HP";
			}
			else if (text2 == "M870Tactical")
			{
				GUILoadingScreen.texture = (Texture2D)loadingBundle.Load("LoadingM870Tactical", typeof(Texture2D));
				FormatRandomFactTo(1);
				GUITextGunTitle.text = "M870-TACTICAL";
			}
			else if (text2 == "FGM148")
			{
				// "FGM148" loads "LoadingJavelin" and keeps "FGM-148" as its title.
				GUILoadingScreen.texture = (Texture2D)loadingBundle.Load("LoadingJavelin", typeof(Texture2D));
				FormatRandomFactTo(1);
				GUITextGunTitle.text = "FGM-148";
			}
			else if (text2 == "L115A3")
			{
				GUILoadingScreen.texture = (Texture2D)loadingBundle.Load("LoadingL115A3", typeof(Texture2D));
				FormatRandomFactTo(1);
				GUITextGunTitle.text = "L115-A3";
			}
			else if (text2 == "ML20")
			{
				GUILoadingScreen.texture = (Texture2D)loadingBundle.Load("LoadingML20", typeof(Texture2D));
				FormatRandomFactTo(1);
				GUITextGunTitle.text = "ML-20";
			}
			else if (text2 == "Bazooka")
			{
				GUILoadingScreen.texture = (Texture2D)loadingBundle.Load("LoadingBazooka", typeof(Texture2D));
				FormatRandomFactTo(1);
				GUITextGunTitle.text = "M1-BAZOOKA";
			}
			else if (text2 == "DP-28")
			{
				GUILoadingScreen.texture = (Texture2D)loadingBundle.Load("LoadingDP-28", typeof(Texture2D));
				FormatRandomFactTo(1);
				GUITextGunTitle.text = "DP-28";
			}
			else if (text2 == "M1915-305mm")
			{
				GUILoadingScreen.texture = (Texture2D)loadingBundle.Load("LoadingM1915-305mm", typeof(Texture2D));
				FormatRandomFactTo(1);
				GUITextGunTitle.text = "M1915-305mm";
			}
			else if (text2 == "SKS")
			{
				GUILoadingScreen.texture = (Texture2D)loadingBundle.Load("LoadingSKS", typeof(Texture2D));
				FormatRandomFactTo(1);
				GUITextGunTitle.text = "SKS";
			}
			else if (text2 == "AZP-57mm")
			{
				GUILoadingScreen.texture = (Texture2D)loadingBundle.Load("LoadingAZP57mm", typeof(Texture2D));
				FormatRandomFactTo(1);
				GUITextGunTitle.text = "AZP-57mm";
			}
			else if (text2 == "Zis3")
			{
				GUILoadingScreen.texture = (Texture2D)loadingBundle.Load("LoadingZis3", typeof(Texture2D));
				FormatRandomFactTo(1);
				GUITextGunTitle.text = "ZIS-3";
			}
			else if (text2 == "MosinNagant")
			{
				GUILoadingScreen.texture = (Texture2D)loadingBundle.Load("LoadingMosinNagant", typeof(Texture2D));
				FormatRandomFactTo(1);
				GUITextGunTitle.text = "MOSIN-NAGANT";
			}
			else if (text2 == "MaximM4")
			{
				GUILoadingScreen.texture = (Texture2D)loadingBundle.Load("LoadingMaximM4", typeof(Texture2D));
				FormatRandomFactTo(1);
				GUITextGunTitle.text = "MAXIM-M4";
			}
			else if (text2 == "ZPU4")
			{
				GUILoadingScreen.texture = (Texture2D)loadingBundle.Load("LoadingZPU4", typeof(Texture2D));
				FormatRandomFactTo(1);
				GUITextGunTitle.text = "ZPU-4";
			}
			else if (text2 == "21K")
			{
				GUILoadingScreen.texture = (Texture2D)loadingBundle.Load("Loading21K", typeof(Texture2D));
				FormatRandomFactTo(1);
				GUITextGunTitle.text = "21K";
			}
			else if (text2 == "Mk18Mod0")
			{
				GUILoadingScreen.texture = (Texture2D)loadingBundle.Load("LoadingMk18Mod0", typeof(Texture2D));
				FormatRandomFactTo(1);
				GUITextGunTitle.text = "Mk18-MOD-0";
			}
			else if (text2 == "USP")
			{
				GUILoadingScreen.texture = (Texture2D)loadingBundle.Load("LoadingUSP", typeof(Texture2D));
				FormatRandomFactTo(1);
				GUITextGunTitle.text = "USP";
			}
			else if (text2 == "MP5SD3")
			{
				GUILoadingScreen.texture = (Texture2D)loadingBundle.Load("LoadingMP5SD3", typeof(Texture2D));
				FormatRandomFactTo(1);
				GUITextGunTitle.text = "MP5-SD3";
			}
			else if (text2 == "Mk11Mod0")
			{
				GUILoadingScreen.texture = (Texture2D)loadingBundle.Load("LoadingMk11Mod0", typeof(Texture2D));
				FormatRandomFactTo(1);
				GUITextGunTitle.text = "Mk11-MOD-0";
			}
			else if (text2 == "M14Socom")
			{
				GUILoadingScreen.texture = (Texture2D)loadingBundle.Load("LoadingM14Socom", typeof(Texture2D));
				FormatRandomFactTo(1);
				GUITextGunTitle.text = "M14 SOCOM";
			}
			else if (text2 == "Arwen37")
			{
				GUILoadingScreen.texture = (Texture2D)loadingBundle.Load("LoadingArwen37", typeof(Texture2D));
				FormatRandomFactTo(1);
				GUITextGunTitle.text = "ARWEN-37";
			}
			else if (text2 == "590A1")
			{
				GUILoadingScreen.texture = (Texture2D)loadingBundle.Load("Loading590A1", typeof(Texture2D));
				FormatRandomFactTo(1);
				GUITextGunTitle.text = "MOSSBERG 590-A1";
			}
			else if (text2 == "Mk43Mod0")
			{
				GUILoadingScreen.texture = (Texture2D)loadingBundle.Load("LoadingMk43Mod0", typeof(Texture2D));
				FormatRandomFactTo(1);
				GUITextGunTitle.text = "Mk43-MOD-0";
			}
			else if (text2 == "M4Tactical")
			{
				GUILoadingScreen.texture = (Texture2D)loadingBundle.Load("LoadingM4Tactical", typeof(Texture2D));
				FormatRandomFactTo(1);
				GUITextGunTitle.text = "M1014-TACTICAL";
			}
			else if (text2 == "SilencedColt")
			{
				// The silenced pistol reads one more PlayerPrefs string. Only the exact value
				// "Yes" picks the silenced texture; a missing key or any other value, such as
				// "yes", picks the plain one. This branch sets no title, so GUITextGunTitle keeps
				// whatever text it already had.
				string loadSilenced = PlayerPrefs.GetString("loadSilenced");
				if (loadSilenced == "Yes")
				{
					// Both sub-branches make the same FormatRandomFactTo(1) call, so it runs
					// whichever texture is chosen.
					GUILoadingScreen.texture = (Texture2D)loadingBundle.Load("Loading1911Silenced", typeof(Texture2D));
					FormatRandomFactTo(1);
				}
				else
				{
					GUILoadingScreen.texture = (Texture2D)loadingBundle.Load("Loading1911", typeof(Texture2D));
					FormatRandomFactTo(1);
				}
			}
			else if (text2 == "GunSelection4")
			{
				// Menu targets use the portrait screen. Even on the bundle path the title screen
				// image comes from Resources, since no bundle was fetched for this name.
				if (PlayerPrefs.GetInt("LoadTitleScreen") == 1)
				{
					GUILoadingScreenPortrait.texture = (Texture2D)Resources.Load("LoadingDisclaimer", typeof(Texture2D));
				}
				else
				{
					// menuLoadingScreen is a texture field assigned outside this method; it is
					// used as it stands, with no load call.
					GUILoadingScreenPortrait.texture = menuLoadingScreen;
				}
			}
			else if (text2 == "Encyclopaedia")
			{
				// The encyclopaedia always gets the menu image, whatever the title screen flag
				// holds.
				GUILoadingScreenPortrait.texture = menuLoadingScreen;
			}
		}
		else
		{
			// Display chain for the Resources path. It covers the same keys and titles as the
			// bundle chain, but builds each path as a loadStrings entry followed by the asset name
			// and loads it with Resources.Load. The index chosen mirrors the bundle family, so
			// loadStrings needs at least 13 entries, indexes 0 to 12.
			string text3 = loadNow;
			if (text3 == "Chainsaw")
			{
				// The prefix and the asset name are joined with no separator added, so any folder
				// separator must already be part of the loadStrings entry. Resources.Load returns
				// null for a path it cannot find, and the cast then passes null on.
				GUILoadingScreen.texture = (Texture2D)Resources.Load(RuntimeServices.op_Addition(loadStrings[0], "LoadingChainsaw"), typeof(Texture2D));
				FormatRandomFactTo(1);
				GUITextGunTitle.text = "CHAINSAW";
			}
			else if (text3 == "MP5-Mark2")
			{
				GUILoadingScreen.texture = (Texture2D)Resources.Load(RuntimeServices.op_Addition(loadStrings[0], "LoadingMP5"), typeof(Texture2D));
				FormatRandomFactTo(1);
				GUITextGunTitle.text = "MP5";
			}
			else if (text3 == "Shotgun")
			{
				GUILoadingScreen.texture = (Texture2D)Resources.Load(RuntimeServices.op_Addition(loadStrings[0], "LoadingRemington"), typeof(Texture2D));
				FormatRandomFactTo(1);
				GUITextGunTitle.text = "REMINGTON 870";
			}
			else if (text3 == "M16")
			{
				GUILoadingScreen.texture = (Texture2D)Resources.Load(RuntimeServices.op_Addition(loadStrings[0], "LoadingM16A2"), typeof(Texture2D));
				FormatRandomFactTo(1);
				GUITextGunTitle.text = "M16";
			}
			else if (text3 == "AK47")
			{
				GUILoadingScreen.texture = (Texture2D)Resources.Load(RuntimeServices.op_Addition(loadStrings[0], "LoadingAK47"), typeof(Texture2D));
				FormatRandomFactTo(1);
				GUITextGunTitle.text = "AK47";
			}
			else if (text3 == "Uzi")
			{
				GUILoadingScreen.texture = (Texture2D)Resources.Load(RuntimeServices.op_Addition(loadStrings[0], "LoadingMac10"), typeof(Texture2D));
				FormatRandomFactTo(1);
				GUITextGunTitle.text = "MAC-10";
			}
			else if (text3 == "Magnum")
			{
				GUILoadingScreen.texture = (Texture2D)Resources.Load(RuntimeServices.op_Addition(loadStrings[0], "LoadingMagnum"), typeof(Texture2D));
				FormatRandomFactTo(1);
				GUITextGunTitle.text = "COLT PYTHON";
			}
			else if (text3 == "Flamer")
			{
				GUILoadingScreen.texture = (Texture2D)Resources.Load(RuntimeServices.op_Addition(loadStrings[0], "LoadingFlamer"), typeof(Texture2D));
				FormatRandomFactTo(1);
				GUITextGunTitle.text = "FLAME THROWER";
			}
			else if (text3 == "Minigun")
			{
				GUILoadingScreen.texture = (Texture2D)Resources.Load(RuntimeServices.op_Addition(loadStrings[0], "LoadingMinigun"), typeof(Texture2D));
				FormatRandomFactTo(1);
				GUITextGunTitle.text = "MINIGUN";
			}
			else if (text3 == "Grenade")
			{
				GUILoadingScreen.texture = (Texture2D)Resources.Load(RuntimeServices.op_Addition(loadStrings[0], "LoadingF1Gren"), typeof(Texture2D));
				FormatRandomFactTo(1);
				GUITextGunTitle.text = "F1-GRENADE";
			}
			else if (text3 == "Deagle")
			{
				GUILoadingScreen.texture = (Texture2D)Resources.Load(RuntimeServices.op_Addition(loadStrings[0], "LoadingDeagle"), typeof(Texture2D));
				FormatRandomFactTo(1);
				GUITextGunTitle.text = "DESERT-EAGLE";
			}
			else if (text3 == "M60")
			{
				GUILoadingScreen.texture = (Texture2D)Resources.Load(RuntimeServices.op_Addition(loadStrings[0], "LoadingM60"), typeof(Texture2D));
				FormatRandomFactTo(1);
				GUITextGunTitle.text = "M60";
			}
			else if (text3 == "Arx")
			{
				GUILoadingScreen.texture = (Texture2D)Resources.Load(RuntimeServices.op_Addition(loadStrings[0], "LoadingARX"), typeof(Texture2D));
				FormatRandomFactTo(1);
				GUITextGunTitle.text = "ARX-160";
			}
			else if (text3 == "Awp")
			{
				GUILoadingScreen.texture = (Texture2D)Resources.Load(RuntimeServices.op_Addition(loadStrings[0], "LoadingAWP"), typeof(Texture2D));
				FormatRandomFactTo(1);
				GUITextGunTitle.text = "AWP";
			}
			else if (text3 == "Spas12")
			{
				GUILoadingScreen.texture = (Texture2D)Resources.Load(RuntimeServices.op_Addition(loadStrings[0], "LoadingSpas12"), typeof(Texture2D));
				FormatRandomFactTo(1);
				GUITextGunTitle.text = "SPAS-12";
			}
			else if (text3 == "OldColtConversion")
			{
				GUILoadingScreen.texture = (Texture2D)Resources.Load(RuntimeServices.op_Addition(loadStrings[0], "LoadingM1911"), typeof(Texture2D));
				FormatRandomFactTo(1);
				GUITextGunTitle.text = "M1911";
			}
			else if (text3 == "MG3")
			{
				GUILoadingScreen.texture = (Texture2D)Resources.Load(RuntimeServices.op_Addition(loadStrings[0], "LoadingMG3"), typeof(Texture2D));
				FormatRandomFactTo(1);
				GUITextGunTitle.text = "MG-3";
			}
			else if (text3 == "MP7")
			{
				GUILoadingScreen.texture = (Texture2D)Resources.Load(RuntimeServices.op_Addition(loadStrings[0], "LoadingMP7"), typeof(Texture2D));
				FormatRandomFactTo(1);
				GUITextGunTitle.text = "MP-7";
			}
			else if (text3 == "PPSH41")
			{
				// Index 1 serves the six weapons of the Allied bundle list.
				GUILoadingScreen.texture = (Texture2D)Resources.Load(RuntimeServices.op_Addition(loadStrings[1], "LoadingPPSH"), typeof(Texture2D));
				FormatRandomFactTo(1);
				GUITextGunTitle.text = "PPSH41";
			}
			else if (text3 == "M3")
			{
				GUILoadingScreen.texture = (Texture2D)Resources.Load(RuntimeServices.op_Addition(loadStrings[1], "LoadingGreaseGun"), typeof(Texture2D));
				FormatRandomFactTo(1);
				GUITextGunTitle.text = "M3";
			}
			else if (text3 == "Sten")
			{
				GUILoadingScreen.texture = (Texture2D)Resources.Load(RuntimeServices.op_Addition(loadStrings[1], "LoadingSten"), typeof(Texture2D));
				FormatRandomFactTo(1);
				GUITextGunTitle.text = "STEN";
			}
			else if (text3 == "SVT40")
			{
				GUILoadingScreen.texture = (Texture2D)Resources.Load(RuntimeServices.op_Addition(loadStrings[1], "LoadingSVT40"), typeof(Texture2D));
				FormatRandomFactTo(1);
				GUITextGunTitle.text = "SVT40";
			}
			else if (text3 == "M1Garand")
			{
				GUILoadingScreen.texture = (Texture2D)Resources.Load(RuntimeServices.op_Addition(loadStrings[1], "LoadingM1"), typeof(Texture2D));
				FormatRandomFactTo(1);
				GUITextGunTitle.text = "M1-GARAND";
			}
			else if (text3 == "SMG")
			{
				GUILoadingScreen.texture = (Texture2D)Resources.Load(RuntimeServices.op_Addition(loadStrings[1], "LoadingThompson"), typeof(Texture2D));
				FormatRandomFactTo(1);
				GUITextGunTitle.text = "THOMPSON 1928";
			}
			else if (text3 == "MP44")
			{
				// Index 2 serves the Axis weapons.
				GUILoadingScreen.texture = (Texture2D)Resources.Load(RuntimeServices.op_Addition(loadStrings[2], "LoadingMP44"), typeof(Texture2D));
				FormatRandomFactTo(1);
				GUITextGunTitle.text = "MP44";
			}
			else if (text3 == "P38")
			{
				GUILoadingScreen.texture = (Texture2D)Resources.Load(RuntimeServices.op_Addition(loadStrings[2], "LoadingP39"), typeof(Texture2D));
				FormatRandomFactTo(1);
				GUITextGunTitle.text = "P38";
			}
			else if (text3 == "MP40")
			{
				GUILoadingScreen.texture = (Texture2D)Resources.Load(RuntimeServices.op_Addition(loadStrings[2], "LoadingMP40"), typeof(Texture2D));
				FormatRandomFactTo(1);
				GUITextGunTitle.text = "MP40";
			}
			else if (text3 == "M24")
			{
				GUILoadingScreen.texture = (Texture2D)Resources.Load(RuntimeServices.op_Addition(loadStrings[2], "LoadingM24"), typeof(Texture2D));
				FormatRandomFactTo(1);
				GUITextGunTitle.text = "M24-GRENADE";
			}
			else if (text3 == "FG42")
			{
				GUILoadingScreen.texture = (Texture2D)Resources.Load(RuntimeServices.op_Addition(loadStrings[2], "LoadingFG42"), typeof(Texture2D));
				FormatRandomFactTo(1);
				GUITextGunTitle.text = "FG-42";
			}
			else if (text3 == "Kar98")
			{
				GUILoadingScreen.texture = (Texture2D)Resources.Load(RuntimeServices.op_Addition(loadStrings[2], "LoadingKar98"), typeof(Texture2D));
				FormatRandomFactTo(1);
				GUITextGunTitle.text = "KAR-98K";
			}
			else if (text3 == "Browning30Cal")
			{
				// Index 3 serves the Heavy weapons.
				GUILoadingScreen.texture = (Texture2D)Resources.Load(RuntimeServices.op_Addition(loadStrings[3], "LoadingM1917"), typeof(Texture2D));
				FormatRandomFactTo(1);
				GUITextGunTitle.text = "M1917-A1";
			}
			else if (text3 == "M107")
			{
				GUILoadingScreen.texture = (Texture2D)Resources.Load(RuntimeServices.op_Addition(loadStrings[3], "LoadingM107"), typeof(Texture2D));
				FormatRandomFactTo(1);
				GUITextGunTitle.text = "M107";
			}
			else if (text3 == "Bren")
			{
				GUILoadingScreen.texture = (Texture2D)Resources.Load(RuntimeServices.op_Addition(loadStrings[3], "LoadingBren"), typeof(Texture2D));
				FormatRandomFactTo(1);
				GUITextGunTitle.text = "BREN";
			}
			else if (text3 == "MGL140")
			{
				GUILoadingScreen.texture = (Texture2D)Resources.Load(RuntimeServices.op_Addition(loadStrings[3], "LoadingMGL"), typeof(Texture2D));
				FormatRandomFactTo(1);
				GUITextGunTitle.text = "MGL140";
			}
			else if (text3 == "RPG7")
			{
				GUILoadingScreen.texture = (Texture2D)Resources.Load(RuntimeServices.op_Addition(loadStrings[3], "LoadingRPG7"), typeof(Texture2D));
				FormatRandomFactTo(1);
				GUITextGunTitle.text = "RPG-7";
			}
			else if (text3 == "PIAT")
			{
				GUILoadingScreen.texture = (Texture2D)Resources.Load(RuntimeServices.op_Addition(loadStrings[3], "LoadingPiat"), typeof(Texture2D));
				FormatRandomFactTo(1);
				GUITextGunTitle.text = "PIAT";
			}
			else if (text3 == "AG36")
			{
				// Index 4 serves the SWAT weapons.
				GUILoadingScreen.texture = (Texture2D)Resources.Load(RuntimeServices.op_Addition(loadStrings[4], "LoadingAG36"), typeof(Texture2D));
				FormatRandomFactTo(1);
				GUITextGunTitle.text = "G36-E";
			}
			else if (text3 == "FlashBang")
			{
				GUILoadingScreen.texture = (Texture2D)Resources.Load(RuntimeServices.op_Addition(loadStrings[4], "LoadingM84"), typeof(Texture2D));
				FormatRandomFactTo(1);
				GUITextGunTitle.text = "M-84 FLASHBANG";
			}
			else if (text3 == "M4")
			{
				GUILoadingScreen.texture = (Texture2D)Resources.Load(RuntimeServices.op_Addition(loadStrings[4], "LoadingM4"), typeof(Texture2D));
				FormatRandomFactTo(1);
				GUITextGunTitle.text = "M4 SOPMOD";
			}
			else if (text3 == "M14")
			{
				GUILoadingScreen.texture = (Texture2D)Resources.Load(RuntimeServices.op_Addition(loadStrings[4], "LoadingM14"), typeof(Texture2D));
				FormatRandomFactTo(1);
				GUITextGunTitle.text = "M-14";
			}
			else if (text3 == "M1014")
			{
				GUILoadingScreen.texture = (Texture2D)Resources.Load(RuntimeServices.op_Addition(loadStrings[4], "LoadingM1014"), typeof(Texture2D));
				FormatRandomFactTo(1);
				GUITextGunTitle.text = "M-1014";
			}
			else if (text3 == "P90")
			{
				GUILoadingScreen.texture = (Texture2D)Resources.Load(RuntimeServices.op_Addition(loadStrings[4], "LoadingP90"), typeof(Texture2D));
				FormatRandomFactTo(1);
				GUITextGunTitle.text = "P90";
			}
			else if (text3 == "Glock18")
			{
				GUILoadingScreen.texture = (Texture2D)Resources.Load(RuntimeServices.op_Addition(loadStrings[4], "LoadingGlock18"), typeof(Texture2D));
				FormatRandomFactTo(1);
				GUITextGunTitle.text = "GLOCK-18";
			}
			else if (text3 == "M200")
			{
				// Index 5 serves the Modern weapons.
				GUILoadingScreen.texture = (Texture2D)Resources.Load(RuntimeServices.op_Addition(loadStrings[5], "LoadingM200"), typeof(Texture2D));
				FormatRandomFactTo(1);
				GUITextGunTitle.text = "M200";
			}
			else if (text3 == "M249")
			{
				GUILoadingScreen.texture = (Texture2D)Resources.Load(RuntimeServices.op_Addition(loadStrings[5], "LoadingM249"), typeof(Texture2D));
				FormatRandomFactTo(1);
				GUITextGunTitle.text = "M249";
			}
			else if (text3 == "Scar")
			{
				GUILoadingScreen.texture = (Texture2D)Resources.Load(RuntimeServices.op_Addition(loadStrings[5], "LoadingScar"), typeof(Texture2D));
				FormatRandomFactTo(1);
				GUITextGunTitle.text = "SCAR-L";
			}
			else if (text3 == "AUG")
			{
				GUILoadingScreen.texture = (Texture2D)Resources.Load(RuntimeServices.op_Addition(loadStrings[5], "LoadingAUG"), typeof(Texture2D));
				FormatRandomFactTo(1);
				GUITextGunTitle.text = "STEYR-AUG";
			}
			else if (text3 == "Tar21")
			{
				GUILoadingScreen.texture = (Texture2D)Resources.Load(RuntimeServices.op_Addition(loadStrings[5], "LoadingTar21"), typeof(Texture2D));
				FormatRandomFactTo(1);
				GUITextGunTitle.text = "TAVOR-21";
			}
			else if (text3 == "AA12")
			{
				GUILoadingScreen.texture = (Texture2D)Resources.Load(RuntimeServices.op_Addition(loadStrings[5], "LoadingAA12"), typeof(Texture2D));
				FormatRandomFactTo(1);
				GUITextGunTitle.text = "AA-12";
			}
			else if (text3 == "SuperV")
			{
				GUILoadingScreen.texture = (Texture2D)Resources.Load(RuntimeServices.op_Addition(loadStrings[5], "LoadingVector"), typeof(Texture2D));
				FormatRandomFactTo(1);
				GUITextGunTitle.text = "VECTOR";
			}
			else if (text3 == "F2000")
			{
				GUILoadingScreen.texture = (Texture2D)Resources.Load(RuntimeServices.op_Addition(loadStrings[5], "LoadingF2000"), typeof(Texture2D));
				FormatRandomFactTo(1);
				GUITextGunTitle.text = "F-2000";
			}
			else if (text3 == "UMP45")
			{
				// Index 6 serves the SpecOps weapons.
				GUILoadingScreen.texture = (Texture2D)Resources.Load(RuntimeServices.op_Addition(loadStrings[6], "LoadingUMP45"), typeof(Texture2D));
				FormatRandomFactTo(1);
				GUITextGunTitle.text = "UMP-45";
			}
			else if (text3 == "M9")
			{
				GUILoadingScreen.texture = (Texture2D)Resources.Load(RuntimeServices.op_Addition(loadStrings[6], "LoadingM9"), typeof(Texture2D));
				FormatRandomFactTo(1);
				GUITextGunTitle.text = "M9";
			}
			else if (text3 == "HK417")
			{
				GUILoadingScreen.texture = (Texture2D)Resources.Load(RuntimeServices.op_Addition(loadStrings[6], "LoadingHK417"), typeof(Texture2D));
				FormatRandomFactTo(1);
				GUITextGunTitle.text = "HK-417";
			}
			else if (text3 == "M240")
			{
				GUILoadingScreen.texture = (Texture2D)Resources.Load(RuntimeServices.op_Addition(loadStrings[6], "LoadingM240"), typeof(Texture2D));
				FormatRandomFactTo(1);
				GUITextGunTitle.text = "M-240";
			}
			else if (text3 == "HK416")
			{
				GUILoadingScreen.texture = (Texture2D)Resources.Load(RuntimeServices.op_Addition(loadStrings[6], "LoadingHK416"), typeof(Texture2D));
				FormatRandomFactTo(1);
				GUITextGunTitle.text = "HK-416";
			}
			else if (text3 == "M203")
			{
				GUILoadingScreen.texture = (Texture2D)Resources.Load(RuntimeServices.op_Addition(loadStrings[6], "LoadingM203"), typeof(Texture2D));
				FormatRandomFactTo(1);
				GUITextGunTitle.text = "M-203";
			}
			else if (text3 == "M202A1")
			{
				GUILoadingScreen.texture = (Texture2D)Resources.Load(RuntimeServices.op_Addition(loadStrings[6], "LoadingM202A1"), typeof(Texture2D));
				FormatRandomFactTo(1);
				GUITextGunTitle.text = "M-202-A1";
			}
			else if (text3 == "M1903")
			{
				// Index 7 serves the Mafia weapons.
				GUILoadingScreen.texture = (Texture2D)Resources.Load(RuntimeServices.op_Addition(loadStrings[7], "LoadingM1903"), typeof(Texture2D));
				FormatRandomFactTo(1);
				GUITextGunTitle.text = "M-1903";
			}
			else if (text3 == "M38")
			{
				GUILoadingScreen.texture = (Texture2D)Resources.Load(RuntimeServices.op_Addition(loadStrings[7], "LoadingM38"), typeof(Texture2D));
				FormatRandomFactTo(1);
				GUITextGunTitle.text = "M-38";
			}
			else if (text3 == "M1928")
			{
				GUILoadingScreen.texture = (Texture2D)Resources.Load(RuntimeServices.op_Addition(loadStrings[7], "LoadingM1928"), typeof(Texture2D));
				FormatRandomFactTo(1);
				GUITextGunTitle.text = "M-1928";
			}
			else if (text3 == "Molotov")
			{
				GUILoadingScreen.texture = (Texture2D)Resources.Load(RuntimeServices.op_Addition(loadStrings[7], "LoadingMolotov"), typeof(Texture2D));
				FormatRandomFactTo(1);
				GUITextGunTitle.text = "MOLOTOV";
			}
			else if (text3 == "DoubleBarrel")
			{
				GUILoadingScreen.texture = (Texture2D)Resources.Load(RuntimeServices.op_Addition(loadStrings[7], "LoadingDoubleBarrel"), typeof(Texture2D));
				FormatRandomFactTo(1);
				GUITextGunTitle.text = "DOUBLE-BARREL-SHOTGUN";
			}
			else if (text3 == "SW357")
			{
				GUILoadingScreen.texture = (Texture2D)Resources.Load(RuntimeServices.op_Addition(loadStrings[7], "LoadingSW357"), typeof(Texture2D));
				FormatRandomFactTo(1);
				GUITextGunTitle.text = "SW-357";
			}
			else if (text3 == "Makarov")
			{
				GUILoadingScreen.texture = (Texture2D)Resources.Load(RuntimeServices.op_Addition(loadStrings[7], "LoadingMakarov"), typeof(Texture2D));
				FormatRandomFactTo(1);
				GUITextGunTitle.text = "MAKAROV";
			}
			else if (text3 == "BattleBat")
			{
				GUILoadingScreen.texture = (Texture2D)Resources.Load(RuntimeServices.op_Addition(loadStrings[7], "LoadingBattleBat"), typeof(Texture2D));
				FormatRandomFactTo(1);
				GUITextGunTitle.text = "BASEBALL-BAT";
			}
			else if (text3 == "CDS38")
			{
				// Index 8 serves the Pistol weapons.
				GUILoadingScreen.texture = (Texture2D)Resources.Load(RuntimeServices.op_Addition(loadStrings[8], "LoadingCDS38"), typeof(Texture2D));
				FormatRandomFactTo(1);
				GUITextGunTitle.text = "CDS-38";
			}
			else if (text3 == "HKP8")
			{
				GUILoadingScreen.texture = (Texture2D)Resources.Load(RuntimeServices.op_Addition(loadStrings[8], "LoadingHKP8"), typeof(Texture2D));
				FormatRandomFactTo(1);
				GUITextGunTitle.text = "HK-P8";
			}
			else if (text3 == "PPK")
			{
				GUILoadingScreen.texture = (Texture2D)Resources.Load(RuntimeServices.op_Addition(loadStrings[8], "LoadingPPK"), typeof(Texture2D));
				FormatRandomFactTo(1);
				GUITextGunTitle.text = "WALTHER-PPK";
			}
			else if (text3 == "P08")
			{
				GUILoadingScreen.texture = (Texture2D)Resources.Load(RuntimeServices.op_Addition(loadStrings[8], "LoadingP08"), typeof(Texture2D));
				FormatRandomFactTo(1);
				GUITextGunTitle.text = "LUGER P-08";
			}
			else if (text3 == "Mateba6")
			{
				GUILoadingScreen.texture = (Texture2D)Resources.Load(RuntimeServices.op_Addition(loadStrings[8], "LoadingMateba6"), typeof(Texture2D));
				FormatRandomFactTo(1);
				GUITextGunTitle.text = "MATEBA-6";
			}
			else if (text3 == "AutoMag180")
			{
				GUILoadingScreen.texture = (Texture2D)Resources.Load(RuntimeServices.op_Addition(loadStrings[8], "LoadingAutoMag180"), typeof(Texture2D));
				FormatRandomFactTo(1);
				GUITextGunTitle.text = "AUTOMAG-180";
			}
			else if (text3 == "P99")
			{
				GUILoadingScreen.texture = (Texture2D)Resources.Load(RuntimeServices.op_Addition(loadStrings[8], "LoadingP99"), typeof(Texture2D));
				FormatRandomFactTo(1);
				GUITextGunTitle.text = "WALTHER P-99";
			}
			else if (text3 == "Vz61")
			{
				GUILoadingScreen.texture = (Texture2D)Resources.Load(RuntimeServices.op_Addition(loadStrings[8], "LoadingVZ61"), typeof(Texture2D));
				FormatRandomFactTo(1);
				GUITextGunTitle.text = "SKORPION VZ-61";
			}
			else if (text3 == "Colt1851")
			{
				// Index 9 serves the Western weapons; on this path their asset names start with a
				// capital "L".
				GUILoadingScreen.texture = (Texture2D)Resources.Load(RuntimeServices.op_Addition(loadStrings[9], "LoadingColt1851"), typeof(Texture2D));
				FormatRandomFactTo(1);
				GUITextGunTitle.text = "COLT-1851";
			}
			else if (text3 == "Colt1860")
			{
				GUILoadingScreen.texture = (Texture2D)Resources.Load(RuntimeServices.op_Addition(loadStrings[9], "LoadingColt1860"), typeof(Texture2D));
				FormatRandomFactTo(1);
				GUITextGunTitle.text = "COLT-1860";
			}
			else if (text3 == "Volcanic")
			{
				GUILoadingScreen.texture = (Texture2D)Resources.Load(RuntimeServices.op_Addition(loadStrings[9], "LoadingVolcanic"), typeof(Texture2D));
				FormatRandomFactTo(1);
				GUITextGunTitle.text = "VOLCANIC-PISTOL";
			}
			else if (text3 == "M1887")
			{
				GUILoadingScreen.texture = (Texture2D)Resources.Load(RuntimeServices.op_Addition(loadStrings[9], "LoadingM1887"), typeof(Texture2D));
				FormatRandomFactTo(1);
				GUITextGunTitle.text = "M-1887";
			}
			else if (text3 == "Gatling")
			{
				GUILoadingScreen.texture = (Texture2D)Resources.Load(RuntimeServices.op_Addition(loadStrings[9], "LoadingGatling"), typeof(Texture2D));
				FormatRandomFactTo(1);
				GUITextGunTitle.text = "GATLING-GUN";
			}
			else if (text3 == "TNT")
			{
				GUILoadingScreen.texture = (Texture2D)Resources.Load(RuntimeServices.op_Addition(loadStrings[9], "LoadingTNT"), typeof(Texture2D));
				FormatRandomFactTo(1);
				GUITextGunTitle.text = "TNT";
			}
			else if (text3 == "RevolvingRifle")
			{
				GUILoadingScreen.texture = (Texture2D)Resources.Load(RuntimeServices.op_Addition(loadStrings[9], "LoadingRevolvingRifle"), typeof(Texture2D));
				FormatRandomFactTo(1);
				GUITextGunTitle.text = "REVOLVING RIFLE";
			}
			else if (text3 == "SWModel3")
			{
				GUILoadingScreen.texture = (Texture2D)Resources.Load(RuntimeServices.op_Addition(loadStrings[9], "LoadingSWModel3"), typeof(Texture2D));
				FormatRandomFactTo(1);
				GUITextGunTitle.text = "SW-MODEL-3";
			}
			else if (text3 == "Sharps1874")
			{
				GUILoadingScreen.texture = (Texture2D)Resources.Load(RuntimeServices.op_Addition(loadStrings[9], "LoadingSharps1874"), typeof(Texture2D));
				FormatRandomFactTo(1);
				GUITextGunTitle.text = "SHARPS-1974";
			}
			else if (text3 == "Deringer")
			{
				GUILoadingScreen.texture = (Texture2D)Resources.Load(RuntimeServices.op_Addition(loadStrings[9], "LoadingDeringer"), typeof(Texture2D));
				FormatRandomFactTo(1);
				GUITextGunTitle.text = "DERINGER";
			}
			else if (text3 == "AK74")
			{
				// Index 10 serves the Mercenary weapons.
				GUILoadingScreen.texture = (Texture2D)Resources.Load(RuntimeServices.op_Addition(loadStrings[10], "LoadingAk74"), typeof(Texture2D));
				FormatRandomFactTo(1);
				GUITextGunTitle.text = "AK74U";
			}
			else if (text3 == "Famas")
			{
				GUILoadingScreen.texture = (Texture2D)Resources.Load(RuntimeServices.op_Addition(loadStrings[10], "LoadingFamas"), typeof(Texture2D));
				FormatRandomFactTo(1);
				GUITextGunTitle.text = "FAMAS";
			}
			else if (text3 == "UziSMG")
			{
				GUILoadingScreen.texture = (Texture2D)Resources.Load(RuntimeServices.op_Addition(loadStrings[10], "LoadingUziSMG"), typeof(Texture2D));
				FormatRandomFactTo(1);
				GUITextGunTitle.text = "UZI";
			}
			else if (text3 == "Galil")
			{
				GUILoadingScreen.texture = (Texture2D)Resources.Load(RuntimeServices.op_Addition(loadStrings[10], "LoadingGalil"), typeof(Texture2D));
				FormatRandomFactTo(1);
				GUITextGunTitle.text = "GALIL";
			}
			else if (text3 == "Dragunov")
			{
				GUILoadingScreen.texture = (Texture2D)Resources.Load(RuntimeServices.op_Addition(loadStrings[10], "LoadingDragunov"), typeof(Texture2D));
				FormatRandomFactTo(1);
				GUITextGunTitle.text = "DRAGUNOV";
			}
			else if (text3 == "LR308")
			{
				GUILoadingScreen.texture = (Texture2D)Resources.Load(RuntimeServices.op_Addition(loadStrings[10], "LoadingLR308"), typeof(Texture2D));
				FormatRandomFactTo(1);
				GUITextGunTitle.text = "LR-308";
			}
			else if (text3 == "50CalTurret")
			{
				GUILoadingScreen.texture = (Texture2D)Resources.Load(RuntimeServices.op_Addition(loadStrings[10], "Loading50CalTurret"), typeof(Texture2D));
				FormatRandomFactTo(1);
				GUITextGunTitle.text = "50-CAL-TURRET";
			}
			else if (text3 == "Crossbow")
			{
				GUILoadingScreen.texture = (Texture2D)Resources.Load(RuntimeServices.op_Addition(loadStrings[10], "LoadingCrossbow"), typeof(Texture2D));
				FormatRandomFactTo(1);
				GUITextGunTitle.text = "CROSSBOW";
			}
			else if (text3 == "AT4")
			{
				GUILoadingScreen.texture = (Texture2D)Resources.Load(RuntimeServices.op_Addition(loadStrings[10], "LoadingAT4"), typeof(Texture2D));
				FormatRandomFactTo(1);
				GUITextGunTitle.text = "AT4";
			}
			else if (text3 == "Bofors")
			{
				// Index 11 serves the Overwatch weapons.
				GUILoadingScreen.texture = (Texture2D)Resources.Load(RuntimeServices.op_Addition(loadStrings[11], "LoadingBofors"), typeof(Texture2D));
				FormatRandomFactTo(1);
				GUITextGunTitle.text = "BOFORS 40MM";
			}
			else if (text3 == "SR25")
			{
				GUILoadingScreen.texture = (Texture2D)Resources.Load(RuntimeServices.op_Addition(loadStrings[11], "LoadingSR25"), typeof(Texture2D));
				FormatRandomFactTo(1);
				// Titles in this family differ from the bundle chain for several keys, for example
				// "SR25", "ACR", "Mortar", "GAU12" and "GAU4", so the text a player sees depends
				// on the isGoogleProject flag.
				GUITextGunTitle.text = "MK12 MOD1 SPR";
			}
			else if (text3 == "M72")
			{
				GUILoadingScreen.texture = (Texture2D)Resources.Load(RuntimeServices.op_Addition(loadStrings[11], "LoadingM72"), typeof(Texture2D));
				FormatRandomFactTo(1);
				GUITextGunTitle.text = "M72";
			}
			else if (text3 == "ACR")
			{
				GUILoadingScreen.texture = (Texture2D)Resources.Load(RuntimeServices.op_Addition(loadStrings[11], "LoadingACR"), typeof(Texture2D));
				FormatRandomFactTo(1);
				GUITextGunTitle.text = "Bushmaster ACR";
			}
			else if (text3 == "M102")
			{
				GUILoadingScreen.texture = (Texture2D)Resources.Load(RuntimeServices.op_Addition(loadStrings[11], "LoadingM102"), typeof(Texture2D));
				FormatRandomFactTo(1);
				GUITextGunTitle.text = "M102 HOWITZER";
			}
			else if (text3 == "Mortar")
			{
				GUILoadingScreen.texture = (Texture2D)Resources.Load(RuntimeServices.op_Addition(loadStrings[11], "LoadingMortar"), typeof(Texture2D));
				FormatRandomFactTo(1);
				GUITextGunTitle.text = "M102 MORTAR";
			}
			else if (text3 == "GAU12")
			{
				GUILoadingScreen.texture = (Texture2D)Resources.Load(RuntimeServices.op_Addition(loadStrings[11], "LoadingGAU12"), typeof(Texture2D));
				FormatRandomFactTo(1);
				GUITextGunTitle.text = "GAU-12/U";
			}
			else if (text3 == "FNFal")
			{
				GUILoadingScreen.texture = (Texture2D)Resources.Load(RuntimeServices.op_Addition(loadStrings[11], "LoadingFNFAL"), typeof(Texture2D));
				FormatRandomFactTo(1);
				GUITextGunTitle.text = "FN-FAL";
			}
			else if (text3 == "GAU4")
			{
				GUILoadingScreen.texture = (Texture2D)Resources.Load(RuntimeServices.op_Addition(loadStrings[11], "LoadingGAU4"), typeof(Texture2D));
				FormatRandomFactTo(1);
				GUITextGunTitle.text = "GAU-2/A";
			}
			else if (text3 == "M870")
			{
				// Index 12 serves the CoastGuard weapons.
				GUILoadingScreen.texture = (Texture2D)Resources.Load(RuntimeServices.op_Addition(loadStrings[12], "LoadingM870"), typeof(Texture2D));
				FormatRandomFactTo(1);
				GUITextGunTitle.text = "M870";
			}
			else if (text3 == "M4A1")
			{
				GUILoadingScreen.texture = (Texture2D)Resources.Load(RuntimeServices.op_Addition(loadStrings[12], "LoadingM4A1"), typeof(Texture2D));
				FormatRandomFactTo(1);
				GUITextGunTitle.text = "M4-A1";
			}
			else if (text3 == "M2")
			{
				GUILoadingScreen.texture = (Texture2D)Resources.Load(RuntimeServices.op_Addition(loadStrings[12], "LoadingM2"), typeof(Texture2D));
				FormatRandomFactTo(1);
				GUITextGunTitle.text = "BROWNING M2";
			}
			else if (text3 == "MP5K")
			{
				GUILoadingScreen.texture = (Texture2D)Resources.Load(RuntimeServices.op_Addition(loadStrings[12], "LoadingMP5K"), typeof(Texture2D));
				FormatRandomFactTo(1);
				GUITextGunTitle.text = "MP5K";
			}
			else if (text3 == "M79")
			{
				GUILoadingScreen.texture = (Texture2D)Resources.Load(RuntimeServices.op_Addition(loadStrings[12], "LoadingM79"), typeof(Texture2D));
				FormatRandomFactTo(1);
				GUITextGunTitle.text = "M79";
			}
			else if (text3 == "Mk38")
			{
				GUILoadingScreen.texture = (Texture2D)Resources.Load(RuntimeServices.op_Addition(loadStrings[12], "LoadingMk38"), typeof(Texture2D));
				FormatRandomFactTo(1);
				GUITextGunTitle.text = "Mk-38";
			}
			else if (text3 == "HKGMG")
			{
				GUILoadingScreen.texture = (Texture2D)Resources.Load(RuntimeServices.op_Addition(loadStrings[12], "LoadingHKGMG"), typeof(Texture2D));
				FormatRandomFactTo(1);
				GUITextGunTitle.text = "HK-GMG";
			}
			else if (text3 == "P226")
			{
				GUILoadingScreen.texture = (Texture2D)Resources.Load(RuntimeServices.op_Addition(loadStrings[12], "LoadingP226"), typeof(Texture2D));
				FormatRandomFactTo(1);
				GUITextGunTitle.text = "P-226";
			}
			else if (text3 == "M14EBR")
			{
				GUILoadingScreen.texture = (Texture2D)Resources.Load(RuntimeServices.op_Addition(loadStrings[12], "LoadingM14EBR"), typeof(Texture2D));
				FormatRandomFactTo(1);
				GUITextGunTitle.text = "M14-EBR";
			}
			else if (text3 == "Bomb")
			{
				// From here on the weapons go back to index 0. They are the same names that sit in
				// the Standard bundle list, which is why they share its prefix rather than having
				// one of their own.
				GUILoadingScreen.texture = (Texture2D)Resources.Load(RuntimeServices.op_Addition(loadStrings[0], "LoadingBomb"), typeof(Texture2D));
				FormatRandomFactTo(1);
				GUITextGunTitle.text = "BOMB";
			}
			else if (text3 == "Cannon")
			{
				GUILoadingScreen.texture = (Texture2D)Resources.Load(RuntimeServices.op_Addition(loadStrings[0], "LoadingCannon"), typeof(Texture2D));
				FormatRandomFactTo(1);
				GUITextGunTitle.text = "CANNON";
			}
			else if (text3 == "NavyFlintlock")
			{
				GUILoadingScreen.texture = (Texture2D)Resources.Load(RuntimeServices.op_Addition(loadStrings[0], "LoadingNavyFlintlock"), typeof(Texture2D));
				FormatRandomFactTo(1);
				GUITextGunTitle.text = "NAVY-FLINTLOCK";
			}
			else if (text3 == "BrownBess")
			{
				GUILoadingScreen.texture = (Texture2D)Resources.Load(RuntimeServices.op_Addition(loadStrings[0], "LoadingBrownBess"), typeof(Texture2D));
				FormatRandomFactTo(1);
				GUITextGunTitle.text = "BROWN-BESS";
			}
			else if (text3 == "PocketFlintlock")
			{
				GUILoadingScreen.texture = (Texture2D)Resources.Load(RuntimeServices.op_Addition(loadStrings[0], "LoadingPocketFlintlock"), typeof(Texture2D));
				FormatRandomFactTo(1);
				GUITextGunTitle.text = "POCKET-FLINTLOCK";
			}
			else if (text3 == "1777Corrige")
			{
				GUILoadingScreen.texture = (Texture2D)Resources.Load(RuntimeServices.op_Addition(loadStrings[0], "Loading1777Corrige"), typeof(Texture2D));
				FormatRandomFactTo(1);
				GUITextGunTitle.text = "1777-CORRIGE";
			}
			else if (text3 == "Blunderbuss")
			{
				GUILoadingScreen.texture = (Texture2D)Resources.Load(RuntimeServices.op_Addition(loadStrings[0], "LoadingBlunderbuss"), typeof(Texture2D));
				FormatRandomFactTo(1);
				GUITextGunTitle.text = "BLUNDERBUSS";
			}
			else if (text3 == "Flintlock50Cal")
			{
				GUILoadingScreen.texture = (Texture2D)Resources.Load(RuntimeServices.op_Addition(loadStrings[0], "Loading50CalFlintlock"), typeof(Texture2D));
				FormatRandomFactTo(1);
				GUITextGunTitle.text = "FLINTLOCK-50-CAL";
			}
			else if (text3 == "DoubleBarrelFlintlock")
			{
				GUILoadingScreen.texture = (Texture2D)Resources.Load(RuntimeServices.op_Addition(loadStrings[0], "LoadingDoubleFlintlock"), typeof(Texture2D));
				FormatRandomFactTo(1);
				GUITextGunTitle.text = "DOUBLE-BARREL-FLINTLOCK";
			}
			else if (text3 == "Mac11")
			{
				GUILoadingScreen.texture = (Texture2D)Resources.Load(RuntimeServices.op_Addition(loadStrings[0], "LoadingMac11"), typeof(Texture2D));
				FormatRandomFactTo(1);
				GUITextGunTitle.text = "MAC-11";
			}
			else if (text3 == "L85A2")
			{
				GUILoadingScreen.texture = (Texture2D)Resources.Load(RuntimeServices.op_Addition(loadStrings[0], "LoadingL85A2"), typeof(Texture2D));
				FormatRandomFactTo(1);
				GUITextGunTitle.text = "L85-A2";
			}
			else if (text3 == "G36C")
			{
				GUILoadingScreen.texture = (Texture2D)Resources.Load(RuntimeServices.op_Addition(loadStrings[0], "LoadingG36C"), typeof(Texture2D));
				FormatRandomFactTo(1);
				GUITextGunTitle.text = "G36-C";
			}
			else if (text3 == "M16A4")
			{
				GUILoadingScreen.texture = (Texture2D)Resources.Load(RuntimeServices.op_Addition(loadStrings[0], "LoadingM16A4"), typeof(Texture2D));
				FormatRandomFactTo(1);
				GUITextGunTitle.text = "M16-A4";
			}
			else if (text3 == "HKG3")
			{
				GUILoadingScreen.texture = (Texture2D)Resources.Load(RuntimeServices.op_Addition(loadStrings[0], "LoadingHKG3"), typeof(Texture2D));
				FormatRandomFactTo(1);
				GUITextGunTitle.text = "HK-G3";
			}
			else if (text3 == "BrowningHP")
			{
				GUILoadingScreen.texture = (Texture2D)Resources.Load(RuntimeServices.op_Addition(loadStrings[0], "LoadingHP"), typeof(Texture2D));
				FormatRandomFactTo(1);
				GUITextGunTitle.text = "BROWNING-HP";
			}
			else if (text3 == "M870Tactical")
			{
				GUILoadingScreen.texture = (Texture2D)Resources.Load(RuntimeServices.op_Addition(loadStrings[0], "LoadingM870Tactical"), typeof(Texture2D));
				FormatRandomFactTo(1);
				GUITextGunTitle.text = "M870-TACTICAL";
			}
			else if (text3 == "FGM148")
			{
				GUILoadingScreen.texture = (Texture2D)Resources.Load(RuntimeServices.op_Addition(loadStrings[0], "LoadingJavelin"), typeof(Texture2D));
				FormatRandomFactTo(1);
				GUITextGunTitle.text = "FGM-148";
			}
			else if (text3 == "L115A3")
			{
				GUILoadingScreen.texture = (Texture2D)Resources.Load(RuntimeServices.op_Addition(loadStrings[0], "LoadingL115A3"), typeof(Texture2D));
				FormatRandomFactTo(1);
				GUITextGunTitle.text = "L115-A3";
			}
			else if (text3 == "ML20")
			{
				GUILoadingScreen.texture = (Texture2D)Resources.Load(RuntimeServices.op_Addition(loadStrings[0], "LoadingML20"), typeof(Texture2D));
				FormatRandomFactTo(1);
				GUITextGunTitle.text = "ML-20";
			}
			else if (text3 == "Bazooka")
			{
				GUILoadingScreen.texture = (Texture2D)Resources.Load(RuntimeServices.op_Addition(loadStrings[0], "LoadingBazooka"), typeof(Texture2D));
				FormatRandomFactTo(1);
				GUITextGunTitle.text = "M1-BAZOOKA";
			}
			else if (text3 == "DP-28")
			{
				GUILoadingScreen.texture = (Texture2D)Resources.Load(RuntimeServices.op_Addition(loadStrings[0], "LoadingDP-28"), typeof(Texture2D));
				FormatRandomFactTo(1);
				GUITextGunTitle.text = "DP-28";
			}
			else if (text3 == "M1915-305mm")
			{
				GUILoadingScreen.texture = (Texture2D)Resources.Load(RuntimeServices.op_Addition(loadStrings[0], "LoadingM1915-305mm"), typeof(Texture2D));
				FormatRandomFactTo(1);
				GUITextGunTitle.text = "M1915-305mm";
			}
			else if (text3 == "SKS")
			{
				GUILoadingScreen.texture = (Texture2D)Resources.Load(RuntimeServices.op_Addition(loadStrings[0], "LoadingSKS"), typeof(Texture2D));
				FormatRandomFactTo(1);
				GUITextGunTitle.text = "SKS";
			}
			else if (text3 == "AZP-57mm")
			{
				GUILoadingScreen.texture = (Texture2D)Resources.Load(RuntimeServices.op_Addition(loadStrings[0], "LoadingAZP57mm"), typeof(Texture2D));
				FormatRandomFactTo(1);
				GUITextGunTitle.text = "AZP-57mm";
			}
			else if (text3 == "Zis3")
			{
				GUILoadingScreen.texture = (Texture2D)Resources.Load(RuntimeServices.op_Addition(loadStrings[0], "LoadingZis3"), typeof(Texture2D));
				FormatRandomFactTo(1);
				GUITextGunTitle.text = "ZIS-3";
			}
			else if (text3 == "MosinNagant")
			{
				GUILoadingScreen.texture = (Texture2D)Resources.Load(RuntimeServices.op_Addition(loadStrings[0], "LoadingMosinNagant"), typeof(Texture2D));
				FormatRandomFactTo(1);
				GUITextGunTitle.text = "MOSIN-NAGANT";
			}
			else if (text3 == "MaximM4")
			{
				GUILoadingScreen.texture = (Texture2D)Resources.Load(RuntimeServices.op_Addition(loadStrings[0], "LoadingMaximM4"), typeof(Texture2D));
				FormatRandomFactTo(1);
				GUITextGunTitle.text = "MAXIM-M4";
			}
			else if (text3 == "ZPU4")
			{
				GUILoadingScreen.texture = (Texture2D)Resources.Load(RuntimeServices.op_Addition(loadStrings[0], "LoadingZPU4"), typeof(Texture2D));
				FormatRandomFactTo(1);
				GUITextGunTitle.text = "ZPU-4";
			}
			else if (text3 == "21K")
			{
				GUILoadingScreen.texture = (Texture2D)Resources.Load(RuntimeServices.op_Addition(loadStrings[0], "Loading21K"), typeof(Texture2D));
				FormatRandomFactTo(1);
				GUITextGunTitle.text = "21K";
			}
			else if (text3 == "Mk18Mod0")
			{
				GUILoadingScreen.texture = (Texture2D)Resources.Load(RuntimeServices.op_Addition(loadStrings[0], "LoadingMk18Mod0"), typeof(Texture2D));
				FormatRandomFactTo(1);
				GUITextGunTitle.text = "Mk18-MOD-0";
			}
			else if (text3 == "USP")
			{
				GUILoadingScreen.texture = (Texture2D)Resources.Load(RuntimeServices.op_Addition(loadStrings[0], "LoadingUSP"), typeof(Texture2D));
				FormatRandomFactTo(1);
				GUITextGunTitle.text = "USP";
			}
			else if (text3 == "MP5SD3")
			{
				GUILoadingScreen.texture = (Texture2D)Resources.Load(RuntimeServices.op_Addition(loadStrings[0], "LoadingMP5SD3"), typeof(Texture2D));
				FormatRandomFactTo(1);
				GUITextGunTitle.text = "MP5-SD3";
			}
			else if (text3 == "Mk11Mod0")
			{
				GUILoadingScreen.texture = (Texture2D)Resources.Load(RuntimeServices.op_Addition(loadStrings[0], "LoadingMk11Mod0"), typeof(Texture2D));
				FormatRandomFactTo(1);
				GUITextGunTitle.text = "Mk11-MOD-0";
			}
			else if (text3 == "M14Socom")
			{
				GUILoadingScreen.texture = (Texture2D)Resources.Load(RuntimeServices.op_Addition(loadStrings[0], "LoadingM14Socom"), typeof(Texture2D));
				FormatRandomFactTo(1);
				GUITextGunTitle.text = "M14 SOCOM";
			}
			else if (text3 == "Arwen37")
			{
				GUILoadingScreen.texture = (Texture2D)Resources.Load(RuntimeServices.op_Addition(loadStrings[0], "LoadingArwen37"), typeof(Texture2D));
				FormatRandomFactTo(1);
				GUITextGunTitle.text = "ARWEN-37";
			}
			else if (text3 == "590A1")
			{
				GUILoadingScreen.texture = (Texture2D)Resources.Load(RuntimeServices.op_Addition(loadStrings[0], "Loading590A1"), typeof(Texture2D));
				FormatRandomFactTo(1);
				GUITextGunTitle.text = "MOSSBERG 590-A1";
			}
			else if (text3 == "Mk43Mod0")
			{
				GUILoadingScreen.texture = (Texture2D)Resources.Load(RuntimeServices.op_Addition(loadStrings[0], "LoadingMk43Mod0"), typeof(Texture2D));
				FormatRandomFactTo(1);
				GUITextGunTitle.text = "Mk43-MOD-0";
			}
			else if (text3 == "M4Tactical")
			{
				GUILoadingScreen.texture = (Texture2D)Resources.Load(RuntimeServices.op_Addition(loadStrings[0], "LoadingM4Tactical"), typeof(Texture2D));
				FormatRandomFactTo(1);
				GUITextGunTitle.text = "M1014-TACTICAL";
			}
			else if (text3 == "SilencedColt")
			{
				// Same rule as on the bundle path: only the exact string "Yes" selects the
				// silenced texture, and no title is set.
				string loadSilenced2 = PlayerPrefs.GetString("loadSilenced");
				if (loadSilenced2 == "Yes")
				{
					GUILoadingScreen.texture = (Texture2D)Resources.Load(RuntimeServices.op_Addition(loadStrings[0], "Loading1911Silenced"), typeof(Texture2D));
					FormatRandomFactTo(1);
				}
				else
				{
					GUILoadingScreen.texture = (Texture2D)Resources.Load(RuntimeServices.op_Addition(loadStrings[0], "Loading1911"), typeof(Texture2D));
					FormatRandomFactTo(1);
				}
			}
			else if (text3 == "GunSelection4")
			{
				// The title screen case loads the same disclaimer texture as on the bundle path,
				// so both paths show the same portrait image for this target.
				if (PlayerPrefs.GetInt("LoadTitleScreen") == 1)
				{
					GUILoadingScreenPortrait.texture = (Texture2D)Resources.Load("LoadingDisclaimer", typeof(Texture2D));
				}
				else
				{
					GUILoadingScreenPortrait.texture = menuLoadingScreen;
				}
			}
			else if (text3 == "Encyclopaedia")
			{
				// The encyclopaedia uses menuLoadingScreen on both paths.
				GUILoadingScreenPortrait.texture = menuLoadingScreen;
			}
		}
		// Only the bundle path with a weapon target reaches a loaded bundle, so the menu targets
		// and the Resources path skip the unload. The unload must come after the display chain,
		// because that chain reads textures through loadingBundle.
		if (loadNow != "GunSelection4" 
			&& loadNow != "Encyclopaedia" 
			&& isGoogleProject)
		{
			// Unload(false) releases the bundle itself but keeps objects already loaded from it
			// alive, so the texture just assigned to GUILoadingScreen stays usable while the next
			// scene loads.
			loadingBundle.Unload(false);
		}
		// The final scene name, after the selection names are merged, is recorded under "GunType".
		// Menu targets such as "Encyclopaedia" are logged the same way as weapons.
		dict.Add("GunType", loadNow);
		// Sends the event name "LoadedGun" with the dictionary to the analytics helper. The event
		// goes out before the wait for a texture, so it is logged even if the screen takes several
		// frames to show.
		FlurryAndroid.logEvent("LoadedGun", dict, false);
		// UnityEngine.Object converts to false when it is null or destroyed, so this loop yields
		// one frame at a time until at least one of the two screens has a texture.
		while (!GUILoadingScreen.texture && !GUILoadingScreenPortrait.texture)
		{
			yield return null;
		}
		// A short scaled-time delay before a screen is switched on. WaitForSeconds follows
		// Time.timeScale, so a timeScale of 0 would hold the coroutine here.
		yield return new WaitForSeconds(0.033f);
		// The landscape screen wins whenever it has a texture; the portrait screen is enabled only
		// when the landscape one has none. For "GunSelection4" the landscape default is never set,
		// so unless GUILoadingScreen already has a texture the portrait image is the one shown.
		if (!GUILoadingScreen.texture)
		{
			GUILoadingScreenPortrait.enabled = true;
		}
		else
		{
			GUILoadingScreen.enabled = true;
		}
		// Two delays run back to back: 0.1 s plus 0.33 s gives about 0.43 s of scaled time with
		// the chosen screen visible before the level load begins.
		yield return new WaitForSeconds(0.1f);
		yield return new WaitForSeconds(0.33f);
		// Loads the scene by the name in loadNow, which has to be a scene in the build settings
		// for the call to find it. Because the selection names were merged earlier,
		// "GunSelection3" and "GunSelectionLite" both open "GunSelection4" here.
		Application.LoadLevel(loadNow);
	}
}
