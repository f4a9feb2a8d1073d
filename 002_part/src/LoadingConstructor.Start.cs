/*
 * Runs the loading scene's start coroutine: it reads the target scene name and build flags from
 * PlayerPrefs, shows a splash image and title for that target, logs the choice through
 * FlurryAndroid, then loads the scene. In Google builds it first fetches one of thirteen texture
 * asset bundles, picked by weapon group, from the device's expansion archive or from a project
 * folder in the editor. It keeps that bundle in loadingBundle for a second switch that takes the
 * texture out of it and unloads it afterwards. In other builds the same textures come from
 * Resources, using a group prefix taken from loadStrings. Screen orientation and which GUI text
 * elements show depend on the LoadTitleScreen preference and on whether the target is one of the
 * two menu scenes. The coroutine ends by waiting until one of the two loading images has a
 * texture, enabling that image, pausing briefly and calling Application.LoadLevel with the same
 * name.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public partial class LoadingConstructor : MonoBehaviour {

/// <summary>
/// Because Start returns IEnumerator, Unity runs it as a coroutine, so each yield spreads the work
/// over frames. It reads and writes the shared fields loadNow, isGoogleProject, obbVersionNumber,
/// loadingBundle, dict and the per-group WWW fields. The order matters: fetch the bundle, set
/// orientation, pick the texture, unload the bundle, log the event, wait for a texture, then load
/// the scene.
/// </summary>
public IEnumerator Start () {

  // A new dictionary on each Start means the single dict.Add near the end never meets an existing
  // "GunType" key, which would make Dictionary.Add throw.
  dict = new Dictionary<string,string>();
  // loadNow names both the scene passed to Application.LoadLevel at the end and the key every
  // switch below matches on. A missing LoadLevel preference gives an empty string, which matches
  // no case label in any switch.
  loadNow = PlayerPrefs.GetString("LoadLevel");

  	// Only the stored integer 1 selects the asset-bundle path. Any other value, including the 0
  	// that GetInt returns for a missing key, selects the Resources path in the final switch.
  	if (PlayerPrefs.GetInt("IsGoogleProject") == 1)
	{
		isGoogleProject = true;
	}
	else
	{
		isGoogleProject = false;
		
	}




// The three menu variants collapse into one name, so the later switches, the logged GunType and
// LoadLevel only ever see "GunSelection4". For example, a stored "GunSelectionLite" ends by
// loading scene "GunSelection4". Only non-menu targets get the default landscape texture in the
// else branch.
if(loadNow == "GunSelection3" || loadNow == "GunSelectionLite" || loadNow == "GunSelection4")
{
loadNow = "GunSelection4";
}
else
{
// This is a fallback image for every non-menu target. The weapon cases further down replace it,
// but a name that no case matches keeps this texture, which is enough for the wait loop at the end
// to stop waiting. On the GunSelection4 path this method never assigns GUILoadingScreen.texture.
GUILoadingScreen.texture = Resources.Load("LoadingLandscape", typeof(Texture2D)) as Texture2D;
}
 
 // Read on every run but used only in the device URLs of the Google branch, where it becomes the
 // archive file name segment between the package folder and the "!/" entry separator.
 obbVersionNumber = PlayerPrefs.GetString("obbVersionNumber");

// The first Google switch only decides which bundle to fetch. It groups weapon names by bundle and
// stores the result in the shared loadingBundle, which the second switch further down reads
// textures from. A weapon must appear in the right group here and in the second switch, or its
// texture lookup goes to a bundle that does not hold it.
if(isGoogleProject)
{
// The group order here (standard, allied, axis, heavy, SWAT, modern, SpecOps, mafia, pistol,
// western, mercenary, overwatch, coastguard) is the same order as the loadStrings indices 0 to 12
// used by the Resources branch. That match lets a maintainer find a weapon's group in either
// branch.
switch(loadNow)
{

// The standard group is the largest and also covers the names whose Resources path uses
// loadStrings[0], such as Bomb, Cannon, the flintlocks and the later modern additions. Listing a
// new weapon here is what makes its texture available from the standard bundle.
case "Chainsaw":
case "MP5-Mark2":
case "Shotgun":
case "M16":
case "AK47":
case "Uzi":
case "Magnum":
case "Flamer":
case "Minigun":
case "Grenade":
case "Deagle":
case "M60":
case "Arx":
case "Awp":
case "Spas12":
case "OldColtConversion":
case "SilencedColt":
case "MG3":
case "MP7":
case "Bomb":
case "Cannon":
case "NavyFlintlock":
case "BrownBess":
case "PocketFlintlock":
case "1777Corrige":
case "Blunderbuss":
case "Flintlock50Cal":
case "DoubleBarrelFlintlock":
case "Mac11":
case "L85A2":
case "G36C":
case "M16A4":
case "HKG3":
case "BrowningHP":
case "M870Tactical":
case "FGM148":
case "L115A3":
case "ML20":
case "Bazooka":
case "DP-28":
case "M1915-305mm":
case "SKS":
case "AZP-57mm":
case "Zis3":
case "MosinNagant":
case "MaximM4":
case "ZPU4":
case "21K":
case "Mk18Mod0":
case "USP":
case "MP5SD3":
case "Mk11Mod0":
case "M14Socom":
case "Arwen37":
case "590A1":
case "Mk43Mod0":
case "M4Tactical":

// On a device the URL uses the jar:file scheme, so everything after "!/" names an entry inside the
// expansion archive stored under /mnt/sdcard/Android/obb and the package folder. In the editor it
// reads a plain file from Resources_Packaged/0_AssetBundles under Application.dataPath. Both calls
// pass version 0, so a cached copy stored under the same URL and version can be served instead of
// a new read.
if(!Application.isEditor)
wwwStandard = WWW.LoadFromCacheOrDownload("jar:file:///mnt/sdcard/Android/obb/" + "com.lanvavia.gunclub/" + obbVersionNumber + "!/LoadingStandardTextures.unity3d", 0);
else
wwwStandard = WWW.LoadFromCacheOrDownload("file://" + Application.dataPath + "/" + "Resources_Packaged" + "/" + "0_AssetBundles" + "/" + "LoadingStandardTextures.unity3d", 0);

// Yielding the WWW object suspends the coroutine until the download or cache read has finished.
// After that, error and assetBundle can be read.
yield return wwwStandard; 

// On any error the message is logged and yield break ends the whole coroutine. Nothing after this
// runs: no orientation change, no texture, no analytics event and no LoadLevel, so the loading
// scene stays as it is.
if(wwwStandard.error != null) 
{ 
Debug.Log(wwwStandard.error);
yield break;
}
	
// The fetched bundle goes into the shared field that the second switch reads from, and that is
// unloaded after the texture has been taken out. Only one group's bundle is held per run.
loadingBundle = wwwStandard.assetBundle;
// This gives up one more frame before leaving the switch. The other twelve groups repeat the same
// yield, break sequence.
yield return null;
break;

//allied WWII
case "PPSH41":
case "M3":
case "Sten":
case "SVT40":
case "M1Garand":
case "SMG":

// The allied group repeats the standard sequence with its own WWW field and the
// LoadingAlliedTextures bundle. The Resources branch takes these same six weapons from
// loadStrings[1].
if(!Application.isEditor)
wwwAllied = WWW.LoadFromCacheOrDownload("jar:file:///mnt/sdcard/Android/obb/" + "com.lanvavia.gunclub/" + obbVersionNumber + "!/LoadingAlliedTextures.unity3d", 0);
else
wwwAllied = WWW.LoadFromCacheOrDownload("file://" + Application.dataPath + "/" + "Resources_Packaged" + "/" + "0_AssetBundles" + "/" + "LoadingAlliedTextures.unity3d", 0);

yield return wwwAllied;


// If this check fails, the coroutine ends here just as it does for the standard group, and none of
// the later steps run.
if(wwwAllied.error != null) 
{ 
Debug.Log(wwwAllied.error);
yield break;
}
	
loadingBundle = wwwAllied.assetBundle;
yield return null;
break;

//axis WWII
case "MP44":
case "P38":
case "MP40":
case "M24":
case "FG42":
case "Kar98":

// The axis group reads LoadingAxisTextures into wwwAxis. Its Resources counterpart is
// loadStrings[2], and the second switch expects names like LoadingMP44 and LoadingKar98 inside
// this bundle.
if(!Application.isEditor)
wwwAxis = WWW.LoadFromCacheOrDownload("jar:file:///mnt/sdcard/Android/obb/" + "com.lanvavia.gunclub/" + obbVersionNumber + "!/LoadingAxisTextures.unity3d", 0);
else
wwwAxis = WWW.LoadFromCacheOrDownload("file://" + Application.dataPath + "/" + "Resources_Packaged" + "/" + "0_AssetBundles" + "/" + "LoadingAxisTextures.unity3d", 0);

yield return wwwAxis;


if(wwwAxis.error != null) 
{ 
Debug.Log(wwwAxis.error);
yield break;
}

loadingBundle = wwwAxis.assetBundle;
yield return null;
break;

//apocalypse heavy
case "Browning30Cal":
case "M107":
case "Bren":
case "MGL140":
case "RPG7":
case "PIAT":

// The heavy group reads LoadingHeavyTextures. Its six weapons use loadStrings[3] in the Resources
// branch.
if(!Application.isEditor)
wwwHeavy = WWW.LoadFromCacheOrDownload("jar:file:///mnt/sdcard/Android/obb/" + "com.lanvavia.gunclub/" + obbVersionNumber + "!/LoadingHeavyTextures.unity3d", 0);
else
wwwHeavy = WWW.LoadFromCacheOrDownload("file://" + Application.dataPath + "/" + "Resources_Packaged" + "/" + "0_AssetBundles" + "/" + "LoadingHeavyTextures.unity3d", 0);

yield return wwwHeavy;


if(wwwHeavy.error != null) 
{ 
Debug.Log(wwwHeavy.error);
yield break;
}

loadingBundle = wwwHeavy.assetBundle;
yield return null;
break;
	
//apocalypse - SWAT
case "AG36":
case "FlashBang":
case "M4":
case "M14":
case "M1014":
case "P90":
case "Glock18":

// The SWAT group fills wwwSWAT. Its seven weapons map to loadStrings[4] in the Resources branch,
// and the texture names the second switch expects, such as LoadingAG36 and LoadingM84, have to
// exist inside this bundle.
if(!Application.isEditor)
wwwSWAT = WWW.LoadFromCacheOrDownload("jar:file:///mnt/sdcard/Android/obb/" + "com.lanvavia.gunclub/" + obbVersionNumber + "!/LoadingSWATTextures.unity3d", 0);
else
wwwSWAT = WWW.LoadFromCacheOrDownload("file://" + Application.dataPath + "/" + "Resources_Packaged" + "/" + "0_AssetBundles" + "/" + "LoadingSwatTextures.unity3d", 0);

yield return wwwSWAT;


if(wwwSWAT.error != null) 
{ 
Debug.Log(wwwSWAT.error);
yield break;
}
// As in the other groups, loadingBundle is replaced only after a successful read, so it holds the
// SWAT bundle from here on.
loadingBundle = wwwSWAT.assetBundle;
yield return null;
break;

//apocalypse - MODERN
case "M200":
case "M249":
case "Scar":
case "AUG":
case "Tar21":
case "AA12":
case "SuperV":
case "F2000":

// The modern group reads LoadingModernTextures. Its eight weapons correspond to loadStrings[5] in
// the Resources branch.
if(!Application.isEditor)
wwwModern = WWW.LoadFromCacheOrDownload("jar:file:///mnt/sdcard/Android/obb/" + "com.lanvavia.gunclub/" + obbVersionNumber + "!/LoadingModernTextures.unity3d", 0);
else
wwwModern = WWW.LoadFromCacheOrDownload("file://" + Application.dataPath + "/" + "Resources_Packaged" + "/" + "0_AssetBundles" + "/" + "LoadingModernTextures.unity3d", 0);

yield return wwwModern;

if(wwwModern.error != null) 
{ 
Debug.Log(wwwModern.error);
yield break;
}
loadingBundle = wwwModern.assetBundle;
yield return null;
break;

//apocalypse - SpecOps
case "UMP45":
case "M9":
case "HK417":
case "M240":
case "HK416":
case "M203":
case "M202A1":

// The SpecOps group reads LoadingSpecOpsTextures. Its seven weapons correspond to loadStrings[6].
if(!Application.isEditor)
wwwSpecOps = WWW.LoadFromCacheOrDownload("jar:file:///mnt/sdcard/Android/obb/" + "com.lanvavia.gunclub/" + obbVersionNumber + "!/LoadingSpecOpsTextures.unity3d", 0);
else
wwwSpecOps = WWW.LoadFromCacheOrDownload("file://" + Application.dataPath + "/" + "Resources_Packaged" + "/" + "0_AssetBundles" + "/" + "LoadingSpecOpsTextures.unity3d", 0);

yield return wwwSpecOps;

if(wwwSpecOps.error != null) 
{ 
Debug.Log(wwwSpecOps.error);
yield break;
}
loadingBundle = wwwSpecOps.assetBundle;
yield return null;
break;

//mafia
case "M1903":
case "M38":
case "M1928":
case "Molotov":
case "DoubleBarrel":
case "SW357":
case "Makarov":
case "BattleBat":

// The mafia group reads LoadingMafiaTextures. Its eight entries, which include the Molotov and
// BattleBat melee and thrown items, correspond to loadStrings[7].
if(!Application.isEditor)
wwwMafia = WWW.LoadFromCacheOrDownload("jar:file:///mnt/sdcard/Android/obb/" + "com.lanvavia.gunclub/" + obbVersionNumber + "!/LoadingMafiaTextures.unity3d", 0);
else
wwwMafia = WWW.LoadFromCacheOrDownload("file://" + Application.dataPath + "/" + "Resources_Packaged" + "/" + "0_AssetBundles" + "/" + "LoadingMafiaTextures.unity3d", 0);

yield return wwwMafia;
		
if(wwwMafia.error != null) 
{ 
Debug.Log(wwwMafia.error);
yield break;
}

loadingBundle = wwwMafia.assetBundle;
yield return null;
break;

//pistols
case "CDS38":
case "HKP8":
case "PPK":
case "P08":
case "Mateba6":
case "AutoMag180":
case "P99":
case "Vz61":

// The pistol group reads LoadingPistolTextures. Its eight weapons correspond to loadStrings[8].
if(!Application.isEditor)
wwwPistol = WWW.LoadFromCacheOrDownload("jar:file:///mnt/sdcard/Android/obb/" + "com.lanvavia.gunclub/" + obbVersionNumber + "!/LoadingPistolTextures.unity3d", 0);
else
wwwPistol = WWW.LoadFromCacheOrDownload("file://" + Application.dataPath + "/" + "Resources_Packaged" + "/" + "0_AssetBundles" + "/" + "LoadingPistolTextures.unity3d", 0);

yield return wwwPistol;
		
if(wwwPistol.error != null) 
{ 
Debug.Log(wwwPistol.error);
yield break;
}

loadingBundle = wwwPistol.assetBundle;
yield return null;
break;

//western
case "Colt1851":
case "Colt1860":
case "Volcanic":
case "M1887":
case "Gatling":
case "TNT":
case "RevolvingRifle":
case "SWModel3":
case "Sharps1874":
case "Deringer":

// The western group reads LoadingWesternTextures. Its ten entries correspond to loadStrings[9].
if(!Application.isEditor)
wwwWestern = WWW.LoadFromCacheOrDownload("jar:file:///mnt/sdcard/Android/obb/" + "com.lanvavia.gunclub/" + obbVersionNumber + "!/LoadingWesternTextures.unity3d", 0);
else
wwwWestern = WWW.LoadFromCacheOrDownload("file://" + Application.dataPath + "/" + "Resources_Packaged" + "/" + "0_AssetBundles" + "/" + "LoadingWesternTextures.unity3d", 0);

yield return wwwWestern;

if(wwwWestern.error != null) 
{ 
Debug.Log(wwwWestern.error);
yield break;
}

loadingBundle = wwwWestern.assetBundle;
yield return null;
break;

//mercenary
case "50CalTurret":
case "AK74":
case "AT4":
case "Crossbow":
case "Dragunov":
case "Famas":
case "Galil":
case "LR308":
case "UziSMG":

// The mercenary group reads LoadingMercenaryTextures. Its nine entries correspond to
// loadStrings[10]. In the second switch they appear in a different order, which has no effect
// because C# switch labels are matched by value, not by position.
if(!Application.isEditor)
wwwMercenary = WWW.LoadFromCacheOrDownload("jar:file:///mnt/sdcard/Android/obb/" + "com.lanvavia.gunclub/" + obbVersionNumber + "!/LoadingMercenaryTextures.unity3d", 0);
else
wwwMercenary = WWW.LoadFromCacheOrDownload("file://" + Application.dataPath + "/" + "Resources_Packaged" + "/" + "0_AssetBundles" + "/" + "LoadingMercenaryTextures.unity3d", 0);

yield return wwwMercenary;
		
if(wwwMercenary.error != null) 
{ 
Debug.Log(wwwMercenary.error);
yield break;
}

loadingBundle = wwwMercenary.assetBundle;
yield return null;

break;

//overwatch
case "ACR":
case "Bofors":
case "FNFal":
case "GAU4":
case "GAU12":
case "M72":
case "M102":
case "Mortar":
case "SR25":

// The overwatch group reads LoadingOverwatchTextures. Its nine entries correspond to
// loadStrings[11].
if(!Application.isEditor)
wwwOverwatch = WWW.LoadFromCacheOrDownload("jar:file:///mnt/sdcard/Android/obb/" + "com.lanvavia.gunclub/" + obbVersionNumber + "!/LoadingOverwatchTextures.unity3d", 0);
else
wwwOverwatch = WWW.LoadFromCacheOrDownload("file://" + Application.dataPath + "/" + "Resources_Packaged" + "/" + "0_AssetBundles" + "/" + "LoadingOverwatchTextures.unity3d", 0);

yield return wwwOverwatch;
		
if(wwwOverwatch.error != null) 
{ 
Debug.Log(wwwOverwatch.error);
yield break;
}

loadingBundle = wwwOverwatch.assetBundle;
yield return null;
break;

//coastguard
case "HKGMG":
case "M2":
case "M4A1":
case "M14EBR":
case "M79":
case "M870":
case "Mk38":
case "MP5K":
case "P226":

// The coastguard group reads LoadingCoastGuardTextures. Its nine entries correspond to
// loadStrings[12], the highest index used in the Resources branch.
if(!Application.isEditor)
wwwCoastGuard = WWW.LoadFromCacheOrDownload("jar:file:///mnt/sdcard/Android/obb/" + "com.lanvavia.gunclub/" + obbVersionNumber + "!/LoadingCoastGuardTextures.unity3d", 0);
else
wwwCoastGuard = WWW.LoadFromCacheOrDownload("file://" + Application.dataPath + "/" + "Resources_Packaged" + "/" + "0_AssetBundles" + "/" + "LoadingCoastGuardTextures.unity3d", 0);

yield return wwwCoastGuard;
		
if(wwwCoastGuard.error != null) 
{ 
Debug.Log(wwwCoastGuard.error);
yield break;
}

loadingBundle = wwwCoastGuard.assetBundle;
yield return null;
break;
}
}
// Every path that did not end early reaches this point. That includes non-Google builds, the two
// menu scenes and Google names that no group listed, for which loadingBundle keeps whatever it
// held before.
yield return null;

// LoadTitleScreen equal to 1 overrides the target: the screen is always portrait with the plain
// loading text, whatever loadNow is.
if(PlayerPrefs.GetInt("LoadTitleScreen") != 1)
{
// Weapon scenes get landscape with the random-fact title and body shown and the plain loading text
// hidden. For example, "AK47" lands here when LoadTitleScreen is not 1.
if(loadNow != "GunSelection4" && loadNow != "Encyclopaedia")
{
Screen.orientation = ScreenOrientation.LandscapeLeft;
GUILoadingScreenText.enabled = false;

GUITextRandomFactTitle.enabled = true;
GUITextRandomFact.enabled = true;
}
else
{
// The two menu scenes use portrait and the plain loading text. The random-fact elements are left
// in whatever state they already had.
Screen.orientation = ScreenOrientation.Portrait;
GUILoadingScreenText.enabled = true;
}
}
else
{
// This runs only when LoadTitleScreen is 1, and then matches the menu-scene layout above.
Screen.orientation = ScreenOrientation.Portrait;
GUILoadingScreenText.enabled = true;
}

// The second Google switch pulls the per-weapon texture out of the bundle fetched above. Its asset
// name must belong to the same group the first switch assigned, because loadingBundle holds only
// that one group's bundle.
if(isGoogleProject)
{
// AssetBundle.Load returns an Object, and the as cast yields null when the asset is absent or not
// a Texture2D. A null here replaces the landscape fallback set earlier, which matters to the wait
// loop at the end.
switch(loadNow)
{	

// Each weapon case has the same three steps: set the landscape image from the bundle, call
// FormatRandomFactTo with 1, and set the displayed title. The scene key, the asset name and the
// title are separate strings and need not match.
case "Chainsaw":
GUILoadingScreen.texture = loadingBundle.Load("LoadingChainsaw", typeof(Texture2D)) as Texture2D;
FormatRandomFactTo(1);
GUITextGunTitle.text = "CHAINSAW";
break;

case "MP5-Mark2":
GUILoadingScreen.texture = loadingBundle.Load("LoadingMP5", typeof(Texture2D)) as Texture2D;
FormatRandomFactTo(1);
GUITextGunTitle.text = "MP5";
break;

case "Shotgun":
GUILoadingScreen.texture = loadingBundle.Load("LoadingRemington", typeof(Texture2D)) as Texture2D;
FormatRandomFactTo(1);
GUITextGunTitle.text = "REMINGTON 870";
break;

case "M16":
GUILoadingScreen.texture = loadingBundle.Load("LoadingM16A2", typeof(Texture2D)) as Texture2D;
FormatRandomFactTo(1);
GUITextGunTitle.text = "M16";
break;

case "AK47":
GUILoadingScreen.texture = loadingBundle.Load("LoadingAK47", typeof(Texture2D)) as Texture2D;
FormatRandomFactTo(1);
GUITextGunTitle.text = "AK47";
break;

// An example of the three independent strings: scene key "Uzi" loads asset "LoadingMac10" and
// shows the title "MAC-10". Renaming any one of them does not change the other two.
case "Uzi":
GUILoadingScreen.texture = loadingBundle.Load("LoadingMac10", typeof(Texture2D)) as Texture2D;
FormatRandomFactTo(1);
GUITextGunTitle.text = "MAC-10";
break;

case "Magnum":
GUILoadingScreen.texture = loadingBundle.Load("LoadingMagnum", typeof(Texture2D)) as Texture2D;
FormatRandomFactTo(1);
GUITextGunTitle.text = "COLT PYTHON";
break;

case "Flamer":
GUILoadingScreen.texture = loadingBundle.Load("LoadingFlamer", typeof(Texture2D)) as Texture2D;
FormatRandomFactTo(1);
GUITextGunTitle.text = "FLAME THROWER";
break;

case "Minigun":
GUILoadingScreen.texture = loadingBundle.Load("LoadingMinigun", typeof(Texture2D)) as Texture2D;
FormatRandomFactTo(1);
GUITextGunTitle.text = "MINIGUN";
break;

case "Grenade":
GUILoadingScreen.texture = loadingBundle.Load("LoadingF1Gren", typeof(Texture2D)) as Texture2D;
FormatRandomFactTo(1);
GUITextGunTitle.text = "F1-GRENADE";
break; 

case "Deagle":
GUILoadingScreen.texture = loadingBundle.Load("LoadingDeagle", typeof(Texture2D)) as Texture2D;
FormatRandomFactTo(1);
GUITextGunTitle.text = "DESERT-EAGLE";
break; 

case "M60":
GUILoadingScreen.texture = loadingBundle.Load("LoadingM60", typeof(Texture2D)) as Texture2D;
FormatRandomFactTo(1);
GUITextGunTitle.text = "M60";
break; 

case "Arx":
GUILoadingScreen.texture = loadingBundle.Load("LoadingARX", typeof(Texture2D)) as Texture2D;
FormatRandomFactTo(1);
GUITextGunTitle.text = "ARX-160";
break; 

case "Awp":
GUILoadingScreen.texture = loadingBundle.Load("LoadingAWP", typeof(Texture2D)) as Texture2D;
FormatRandomFactTo(1);
GUITextGunTitle.text = "AWP";
break; 

case "Spas12":
GUILoadingScreen.texture = loadingBundle.Load("LoadingSpas12", typeof(Texture2D)) as Texture2D;
FormatRandomFactTo(1);
GUITextGunTitle.text = "SPAS-12";
break; 

// Here the key "OldColtConversion" takes the LoadingM1911 texture from the standard bundle and
// shows "M1911". The separate key "SilencedColt" further down draws from the same M1911-named
// textures.
case "OldColtConversion":
GUILoadingScreen.texture = loadingBundle.Load("LoadingM1911", typeof(Texture2D)) as Texture2D;
FormatRandomFactTo(1);
GUITextGunTitle.text = "M1911";
break; 

case "MG3":
GUILoadingScreen.texture = loadingBundle.Load("LoadingMG3", typeof(Texture2D)) as Texture2D;
FormatRandomFactTo(1);
GUITextGunTitle.text = "MG-3";
break;

case "MP7":
GUILoadingScreen.texture = loadingBundle.Load("LoadingMP7", typeof(Texture2D)) as Texture2D;
FormatRandomFactTo(1);
GUITextGunTitle.text = "MP-7";
break;

//allied WWII
case "PPSH41":
// Traced for PPSH41: the first switch fetched LoadingAlliedTextures into loadingBundle, and this
// line loads "LoadingPPSH" from it. Moving PPSH41 to another group in only one switch would point
// this lookup at the wrong bundle.
GUILoadingScreen.texture = loadingBundle.Load("LoadingPPSH", typeof(Texture2D)) as Texture2D;
FormatRandomFactTo(1);
GUITextGunTitle.text = "PPSH41";
break; 

case "M3":
GUILoadingScreen.texture = loadingBundle.Load("LoadingGreaseGun", typeof(Texture2D)) as Texture2D;
FormatRandomFactTo(1);
GUITextGunTitle.text = "M3";
break; 

case "Sten":
GUILoadingScreen.texture = loadingBundle.Load("LoadingSten", typeof(Texture2D)) as Texture2D;
FormatRandomFactTo(1);
GUITextGunTitle.text = "STEN";
break; 

case "SVT40":
GUILoadingScreen.texture = loadingBundle.Load("LoadingSVT40", typeof(Texture2D)) as Texture2D;
FormatRandomFactTo(1);
GUITextGunTitle.text = "SVT40";
break; 

case "M1Garand":
GUILoadingScreen.texture = loadingBundle.Load("LoadingM1", typeof(Texture2D)) as Texture2D;
FormatRandomFactTo(1);
GUITextGunTitle.text = "M1-GARAND";
break; 

case "SMG":
GUILoadingScreen.texture = loadingBundle.Load("LoadingThompson", typeof(Texture2D)) as Texture2D;
FormatRandomFactTo(1);
GUITextGunTitle.text = "THOMPSON 1928";
break; 

//axis WWII
case "MP44":
// The axis cases read from the axis bundle fetched earlier. For example, "M24" shows the title
// "M24-GRENADE".
GUILoadingScreen.texture = loadingBundle.Load("LoadingMP44", typeof(Texture2D)) as Texture2D;
FormatRandomFactTo(1);
GUITextGunTitle.text = "MP44";
break; 

case "P38":
GUILoadingScreen.texture = loadingBundle.Load("LoadingP39", typeof(Texture2D)) as Texture2D;
FormatRandomFactTo(1);
GUITextGunTitle.text = "P38";
break; 

case "MP40":
GUILoadingScreen.texture = loadingBundle.Load("LoadingMP40", typeof(Texture2D)) as Texture2D;
FormatRandomFactTo(1);
GUITextGunTitle.text = "MP40";
break; 

case "M24":
GUILoadingScreen.texture = loadingBundle.Load("LoadingM24", typeof(Texture2D)) as Texture2D;
FormatRandomFactTo(1);
GUITextGunTitle.text = "M24-GRENADE";
break; 

case "FG42":
GUILoadingScreen.texture = loadingBundle.Load("LoadingFG42", typeof(Texture2D)) as Texture2D;
FormatRandomFactTo(1);
GUITextGunTitle.text = "FG-42";
break; 

case "Kar98":
GUILoadingScreen.texture = loadingBundle.Load("LoadingKar98", typeof(Texture2D)) as Texture2D;
FormatRandomFactTo(1);
GUITextGunTitle.text = "KAR-98K";
break; 

//apocalypse heavy
case "Browning30Cal":
// The heavy cases read from the heavy bundle. Here Browning30Cal loads LoadingM1917 and shows
// "M1917-A1".
GUILoadingScreen.texture = loadingBundle.Load("LoadingM1917", typeof(Texture2D)) as Texture2D;
FormatRandomFactTo(1);
GUITextGunTitle.text = "M1917-A1";
break; 

case "M107":
GUILoadingScreen.texture = loadingBundle.Load("LoadingM107", typeof(Texture2D)) as Texture2D;
FormatRandomFactTo(1);
GUITextGunTitle.text = "M107";
break; 

case "Bren":
GUILoadingScreen.texture = loadingBundle.Load("LoadingBren", typeof(Texture2D)) as Texture2D;
FormatRandomFactTo(1);
GUITextGunTitle.text = "BREN";
break; 

case "MGL140":
GUILoadingScreen.texture = loadingBundle.Load("LoadingMGL", typeof(Texture2D)) as Texture2D;
FormatRandomFactTo(1);
GUITextGunTitle.text = "MGL140";
break; 

case "RPG7":
GUILoadingScreen.texture = loadingBundle.Load("LoadingRPG7", typeof(Texture2D)) as Texture2D;
FormatRandomFactTo(1);
GUITextGunTitle.text = "RPG-7";
break; 

case "PIAT":
GUILoadingScreen.texture = loadingBundle.Load("LoadingPiat", typeof(Texture2D)) as Texture2D;
FormatRandomFactTo(1);
GUITextGunTitle.text = "PIAT";
break; 

//apocalypse - SWAT
case "AG36":
// The SWAT cases read from the SWAT bundle. Here AG36 is titled "G36-E" and FlashBang uses the
// LoadingM84 asset.
GUILoadingScreen.texture = loadingBundle.Load("LoadingAG36", typeof(Texture2D)) as Texture2D;
FormatRandomFactTo(1);
GUITextGunTitle.text = "G36-E";
break; 

case "FlashBang":
GUILoadingScreen.texture = loadingBundle.Load("LoadingM84", typeof(Texture2D)) as Texture2D;
FormatRandomFactTo(1);
GUITextGunTitle.text = "M-84 FLASHBANG";
break; 

case "M4":
GUILoadingScreen.texture = loadingBundle.Load("LoadingM4", typeof(Texture2D)) as Texture2D;
FormatRandomFactTo(1);
GUITextGunTitle.text = "M4 SOPMOD";
break; 

case "M14":
GUILoadingScreen.texture = loadingBundle.Load("LoadingM14", typeof(Texture2D)) as Texture2D;
FormatRandomFactTo(1);
GUITextGunTitle.text = "M-14";
break; 

case "M1014":
GUILoadingScreen.texture = loadingBundle.Load("LoadingM1014", typeof(Texture2D)) as Texture2D;
FormatRandomFactTo(1);
GUITextGunTitle.text = "M-1014";
break; 

case "P90":
GUILoadingScreen.texture = loadingBundle.Load("LoadingP90", typeof(Texture2D)) as Texture2D;
FormatRandomFactTo(1);
GUITextGunTitle.text = "P90";
break; 

case "Glock18":
GUILoadingScreen.texture = loadingBundle.Load("LoadingGlock18", typeof(Texture2D)) as Texture2D;
FormatRandomFactTo(1);
GUITextGunTitle.text = "GLOCK-18";
break; 

//apocalypse - MODERN
case "M200":
// The modern cases read from the modern bundle. Here SuperV loads LoadingVector and shows
// "VECTOR".
GUILoadingScreen.texture = loadingBundle.Load("LoadingM200", typeof(Texture2D)) as Texture2D;
FormatRandomFactTo(1);
GUITextGunTitle.text = "M200";
break; 

case "M249":
GUILoadingScreen.texture = loadingBundle.Load("LoadingM249", typeof(Texture2D)) as Texture2D;
FormatRandomFactTo(1);
GUITextGunTitle.text = "M249";
break; 

case "Scar":
GUILoadingScreen.texture = loadingBundle.Load("LoadingScar", typeof(Texture2D)) as Texture2D;
FormatRandomFactTo(1);
GUITextGunTitle.text = "SCAR-L";
break; 

case "AUG":
GUILoadingScreen.texture = loadingBundle.Load("LoadingAUG", typeof(Texture2D)) as Texture2D;
FormatRandomFactTo(1);
GUITextGunTitle.text = "STEYR-AUG";
break; 

case "Tar21":
GUILoadingScreen.texture = loadingBundle.Load("LoadingTar21", typeof(Texture2D)) as Texture2D;
FormatRandomFactTo(1);
GUITextGunTitle.text = "TAVOR-21";
break; 

case "AA12":
GUILoadingScreen.texture = loadingBundle.Load("LoadingAA12", typeof(Texture2D)) as Texture2D;
FormatRandomFactTo(1);
GUITextGunTitle.text = "AA-12";
break; 

case "SuperV":
GUILoadingScreen.texture = loadingBundle.Load("LoadingVector", typeof(Texture2D)) as Texture2D;
FormatRandomFactTo(1);
GUITextGunTitle.text = "VECTOR";
break; 

case "F2000":
GUILoadingScreen.texture = loadingBundle.Load("LoadingF2000", typeof(Texture2D)) as Texture2D;
FormatRandomFactTo(1);
GUITextGunTitle.text = "F-2000";
break; 
	
//apocalypse - SpecOps
case "UMP45":
// The SpecOps cases read from the SpecOps bundle fetched for UMP45 through M202A1.
GUILoadingScreen.texture = loadingBundle.Load("LoadingUMP45", typeof(Texture2D)) as Texture2D;
FormatRandomFactTo(1);
GUITextGunTitle.text = "UMP-45";
break; 

case "M9":
GUILoadingScreen.texture = loadingBundle.Load("LoadingM9", typeof(Texture2D)) as Texture2D;
FormatRandomFactTo(1);
GUITextGunTitle.text = "M9";
break; 

case "HK417":
GUILoadingScreen.texture = loadingBundle.Load("LoadingHK417", typeof(Texture2D)) as Texture2D;
FormatRandomFactTo(1);
GUITextGunTitle.text = "HK-417";
break; 

case "M240":
GUILoadingScreen.texture = loadingBundle.Load("LoadingM240", typeof(Texture2D)) as Texture2D;
FormatRandomFactTo(1);
GUITextGunTitle.text = "M-240";
break; 

case "HK416":
GUILoadingScreen.texture = loadingBundle.Load("LoadingHK416", typeof(Texture2D)) as Texture2D;
FormatRandomFactTo(1);
GUITextGunTitle.text = "HK-416";
break; 

case "M203":
GUILoadingScreen.texture = loadingBundle.Load("LoadingM203", typeof(Texture2D)) as Texture2D;
FormatRandomFactTo(1);
GUITextGunTitle.text = "M-203";
break; 

case "M202A1":
GUILoadingScreen.texture = loadingBundle.Load("LoadingM202A1", typeof(Texture2D)) as Texture2D;
FormatRandomFactTo(1);
GUITextGunTitle.text = "M-202-A1";
break;

//mafia
case "M1903":
// The mafia cases read from the mafia bundle, including the non-firearm entries Molotov and
// BattleBat, which follow the same three-step pattern.
GUILoadingScreen.texture = loadingBundle.Load("LoadingM1903", typeof(Texture2D)) as Texture2D;
FormatRandomFactTo(1);
GUITextGunTitle.text = "M-1903";
break; 

case "M38":
GUILoadingScreen.texture = loadingBundle.Load("LoadingM38", typeof(Texture2D)) as Texture2D;
FormatRandomFactTo(1);
GUITextGunTitle.text = "M-38";
break; 

case "M1928":
GUILoadingScreen.texture = loadingBundle.Load("LoadingM1928", typeof(Texture2D)) as Texture2D;
FormatRandomFactTo(1);
GUITextGunTitle.text = "M-1928";
break; 

case "Molotov":
GUILoadingScreen.texture = loadingBundle.Load("LoadingMolotov", typeof(Texture2D)) as Texture2D;
FormatRandomFactTo(1);
GUITextGunTitle.text = "MOLOTOV";
break;

case "DoubleBarrel":
GUILoadingScreen.texture = loadingBundle.Load("LoadingDoubleBarrel", typeof(Texture2D)) as Texture2D;
FormatRandomFactTo(1);
GUITextGunTitle.text = "DOUBLE-BARREL-SHOTGUN";
break;

case "SW357":
GUILoadingScreen.texture = loadingBundle.Load("LoadingSW357", typeof(Texture2D)) as Texture2D;
FormatRandomFactTo(1);
GUITextGunTitle.text = "SW-357";
break; 

case "Makarov":
GUILoadingScreen.texture = loadingBundle.Load("LoadingMakarov", typeof(Texture2D)) as Texture2D;
FormatRandomFactTo(1);
GUITextGunTitle.text = "MAKAROV";
break; 

case "BattleBat":
GUILoadingScreen.texture = loadingBundle.Load("LoadingBattleBat", typeof(Texture2D)) as Texture2D;
FormatRandomFactTo(1);
GUITextGunTitle.text = "BASEBALL-BAT";
break; 

//pistols
case "CDS38":
// The pistol cases read from the pistol bundle. The titles here carry full model names such as
// "WALTHER-PPK" and "LUGER P-08".
GUILoadingScreen.texture = loadingBundle.Load("LoadingCDS38", typeof(Texture2D)) as Texture2D;
FormatRandomFactTo(1);
GUITextGunTitle.text = "CDS-38";
break; 

case "HKP8":
GUILoadingScreen.texture = loadingBundle.Load("LoadingHKP8", typeof(Texture2D)) as Texture2D;
FormatRandomFactTo(1);
GUITextGunTitle.text = "HK-P8";
break; 

case "PPK":
GUILoadingScreen.texture = loadingBundle.Load("LoadingPPK", typeof(Texture2D)) as Texture2D;
FormatRandomFactTo(1);
GUITextGunTitle.text = "WALTHER-PPK";
break; 

case "P08":
GUILoadingScreen.texture = loadingBundle.Load("LoadingP08", typeof(Texture2D)) as Texture2D;
FormatRandomFactTo(1);
GUITextGunTitle.text = "LUGER P-08";
break; 

case "Mateba6":
GUILoadingScreen.texture = loadingBundle.Load("LoadingMateba6", typeof(Texture2D)) as Texture2D;
FormatRandomFactTo(1);
GUITextGunTitle.text = "MATEBA-6";
break; 

case "AutoMag180":
GUILoadingScreen.texture = loadingBundle.Load("LoadingAutoMag180", typeof(Texture2D)) as Texture2D;
FormatRandomFactTo(1);
GUITextGunTitle.text = "AUTOMAG-180";
break; 

case "P99":
GUILoadingScreen.texture = loadingBundle.Load("LoadingP99", typeof(Texture2D)) as Texture2D;
FormatRandomFactTo(1);
GUITextGunTitle.text = "WALTHER P-99";
break; 

case "Vz61":
GUILoadingScreen.texture = loadingBundle.Load("LoadingVZ61", typeof(Texture2D)) as Texture2D;
FormatRandomFactTo(1);
GUITextGunTitle.text = "SKORPION VZ-61";
break;

//western
case "Colt1851":
// The western cases read from the western bundle by the asset names written here. These names are
// spelled separately from the ones the Resources branch uses for the same weapons.
GUILoadingScreen.texture = loadingBundle.Load("loadingColt1851", typeof(Texture2D)) as Texture2D;
FormatRandomFactTo(1);
GUITextGunTitle.text = "COLT-1851";
break; 

case "Colt1860":
GUILoadingScreen.texture = loadingBundle.Load("loadingColt1860", typeof(Texture2D)) as Texture2D;
FormatRandomFactTo(1);
GUITextGunTitle.text = "COLT-1860";
break; 

case "Volcanic":
GUILoadingScreen.texture = loadingBundle.Load("loadingVolcanic", typeof(Texture2D)) as Texture2D;
FormatRandomFactTo(1);
GUITextGunTitle.text = "VOLCANIC-PISTOL";
break; 

case "M1887":
GUILoadingScreen.texture = loadingBundle.Load("loadingM1887", typeof(Texture2D)) as Texture2D;
FormatRandomFactTo(1);
GUITextGunTitle.text = "M-1887";
break; 

case "Gatling":
GUILoadingScreen.texture = loadingBundle.Load("loadingGatling", typeof(Texture2D)) as Texture2D;
FormatRandomFactTo(1);
GUITextGunTitle.text = "GATLING-GUN";
break; 

case "TNT":
GUILoadingScreen.texture = loadingBundle.Load("loadingTNT", typeof(Texture2D)) as Texture2D;
FormatRandomFactTo(1);
GUITextGunTitle.text = "TNT";
break; 

case "RevolvingRifle":
GUILoadingScreen.texture = loadingBundle.Load("loadingRevolvingRifle", typeof(Texture2D)) as Texture2D;
FormatRandomFactTo(1);
GUITextGunTitle.text = "REVOLVING RIFLE";
break; 

case "SWModel3":
GUILoadingScreen.texture = loadingBundle.Load("loadingSWModel3", typeof(Texture2D)) as Texture2D;
FormatRandomFactTo(1);
GUITextGunTitle.text = "SW-MODEL-3";
break;

case "Sharps1874":
GUILoadingScreen.texture = loadingBundle.Load("loadingSharps1874", typeof(Texture2D)) as Texture2D;
FormatRandomFactTo(1);
GUITextGunTitle.text = "SHARPS-1874";
break;

case "Deringer":
GUILoadingScreen.texture = loadingBundle.Load("loadingDeringer", typeof(Texture2D)) as Texture2D;
FormatRandomFactTo(1);
GUITextGunTitle.text = "DERINGER";
break;

//mercenary
case "AK74":
// The mercenary cases read from the mercenary bundle. Here AK74 shows the title "AK74U".
GUILoadingScreen.texture = loadingBundle.Load("LoadingAk74", typeof(Texture2D)) as Texture2D;
FormatRandomFactTo(1);
GUITextGunTitle.text = "AK74U";
break; 

case "Famas":
GUILoadingScreen.texture = loadingBundle.Load("LoadingFamas", typeof(Texture2D)) as Texture2D;
FormatRandomFactTo(1);
GUITextGunTitle.text = "FAMAS";
break; 
	
case "UziSMG":
GUILoadingScreen.texture = loadingBundle.Load("LoadingUziSMG", typeof(Texture2D)) as Texture2D;
FormatRandomFactTo(1);
GUITextGunTitle.text = "UZI";
break; 

case "Galil":
GUILoadingScreen.texture = loadingBundle.Load("LoadingGalil", typeof(Texture2D)) as Texture2D;
FormatRandomFactTo(1);
GUITextGunTitle.text = "GALIL";
break; 

case "Dragunov":
GUILoadingScreen.texture = loadingBundle.Load("LoadingDragunov", typeof(Texture2D)) as Texture2D;
FormatRandomFactTo(1);
GUITextGunTitle.text = "DRAGUNOV";
break; 

case "LR308":
GUILoadingScreen.texture = loadingBundle.Load("LoadingLR308", typeof(Texture2D)) as Texture2D;
FormatRandomFactTo(1);
GUITextGunTitle.text = "LR-308";
break; 

case "50CalTurret":
GUILoadingScreen.texture = loadingBundle.Load("Loading50CalTurret", typeof(Texture2D)) as Texture2D;
FormatRandomFactTo(1);
GUITextGunTitle.text = "50-CAL-TURRET";
break; 

case "Crossbow":
GUILoadingScreen.texture = loadingBundle.Load("LoadingCrossbow", typeof(Texture2D)) as Texture2D;
FormatRandomFactTo(1);
GUITextGunTitle.text = "CROSSBOW";
break; 

case "AT4":
GUILoadingScreen.texture = loadingBundle.Load("LoadingAT4", typeof(Texture2D)) as Texture2D;
FormatRandomFactTo(1);
GUITextGunTitle.text = "AT4";
break; 

//overwatch
case "Bofors":
// The overwatch cases read from the overwatch bundle. The titles in this branch are their own
// literals and differ from the Resources branch for SR25, ACR, Mortar, GAU12 and GAU4, so a title
// change has to be made in both places.
GUILoadingScreen.texture = loadingBundle.Load("LoadingBofors", typeof(Texture2D)) as Texture2D;
FormatRandomFactTo(1);
GUITextGunTitle.text = "BOFORS 40MM";
break; 

case "SR25":
GUILoadingScreen.texture = loadingBundle.Load("LoadingSR25", typeof(Texture2D)) as Texture2D;
FormatRandomFactTo(1);
GUITextGunTitle.text = "SR-25";
break; 

case "M72":
GUILoadingScreen.texture = loadingBundle.Load("LoadingM72", typeof(Texture2D)) as Texture2D;
FormatRandomFactTo(1);
GUITextGunTitle.text = "M72";
break;

case "ACR":
GUILoadingScreen.texture = loadingBundle.Load("LoadingACR", typeof(Texture2D)) as Texture2D;
FormatRandomFactTo(1);
GUITextGunTitle.text = "ACR";
break; 

case "M102":
GUILoadingScreen.texture = loadingBundle.Load("LoadingM102", typeof(Texture2D)) as Texture2D;
FormatRandomFactTo(1);
GUITextGunTitle.text = "M102 HOWITZER";
break; 

case "Mortar":
GUILoadingScreen.texture = loadingBundle.Load("LoadingMortar", typeof(Texture2D)) as Texture2D;
FormatRandomFactTo(1);
GUITextGunTitle.text = "MORTAR";
break; 

case "GAU12":
GUILoadingScreen.texture = loadingBundle.Load("LoadingGAU12", typeof(Texture2D)) as Texture2D;
FormatRandomFactTo(1);
GUITextGunTitle.text = "GAU-12";
break; 

case "FNFal":
GUILoadingScreen.texture = loadingBundle.Load("LoadingFNFAL", typeof(Texture2D)) as Texture2D;
FormatRandomFactTo(1);
GUITextGunTitle.text = "FN-FAL";
break; 

case "GAU4":
GUILoadingScreen.texture = loadingBundle.Load("LoadingGAU4", typeof(Texture2D)) as Texture2D;
FormatRandomFactTo(1);
GUITextGunTitle.text = "GAU-4";
break; 

//coastguard
case "M870":
// The coastguard cases read from the coastguard bundle, the last group fetched by the first
// switch.
GUILoadingScreen.texture = loadingBundle.Load("LoadingM870", typeof(Texture2D)) as Texture2D;
FormatRandomFactTo(1);
GUITextGunTitle.text = "M870";
break; 

case "M4A1":
GUILoadingScreen.texture = loadingBundle.Load("LoadingM4A1", typeof(Texture2D)) as Texture2D;
FormatRandomFactTo(1);
GUITextGunTitle.text = "M4-A1";
break; 

case "M2":
GUILoadingScreen.texture = loadingBundle.Load("LoadingM2", typeof(Texture2D)) as Texture2D;
FormatRandomFactTo(1);
GUITextGunTitle.text = "BROWNING M2";
break; 

case "MP5K":
GUILoadingScreen.texture = loadingBundle.Load("LoadingMP5K", typeof(Texture2D)) as Texture2D;
FormatRandomFactTo(1);
GUITextGunTitle.text = "MP5K";
break; 

case "M79":
GUILoadingScreen.texture = loadingBundle.Load("LoadingM79", typeof(Texture2D)) as Texture2D;
FormatRandomFactTo(1);
GUITextGunTitle.text = "M79";
break; 

case "Mk38":
GUILoadingScreen.texture = loadingBundle.Load("LoadingMk38", typeof(Texture2D)) as Texture2D;
FormatRandomFactTo(1);
GUITextGunTitle.text = "Mk-38";
break; 

case "HKGMG":
GUILoadingScreen.texture = loadingBundle.Load("LoadingHKGMG", typeof(Texture2D)) as Texture2D;
FormatRandomFactTo(1);
GUITextGunTitle.text = "HK-GMG";
break; 

case "P226":
GUILoadingScreen.texture = loadingBundle.Load("LoadingP226", typeof(Texture2D)) as Texture2D;
FormatRandomFactTo(1);
GUITextGunTitle.text = "P-226";
break; 

case "M14EBR":
GUILoadingScreen.texture = loadingBundle.Load("LoadingM14EBR", typeof(Texture2D)) as Texture2D;
FormatRandomFactTo(1);
GUITextGunTitle.text = "M14-EBR";
break; 

// Bomb sits after the coastguard cases but was fetched with the standard group. Where a case sits
// in this switch does not matter; only the group chosen in the first switch decides which bundle
// it reads from. The same holds for the cases down to M4Tactical.
case "Bomb":
GUILoadingScreen.texture = loadingBundle.Load("LoadingBomb", typeof(Texture2D)) as Texture2D;
FormatRandomFactTo(1);
GUITextGunTitle.text = "BOMB";
break; 

case "Cannon":
GUILoadingScreen.texture = loadingBundle.Load("LoadingCannon", typeof(Texture2D)) as Texture2D;
FormatRandomFactTo(1);
GUITextGunTitle.text = "CANNON";
break; 


case "NavyFlintlock":
GUILoadingScreen.texture = loadingBundle.Load("LoadingNavyFlintlock", typeof(Texture2D)) as Texture2D;
FormatRandomFactTo(1);
GUITextGunTitle.text = "NAVY-FLINTLOCK";
break; 

case "BrownBess":
GUILoadingScreen.texture = loadingBundle.Load("LoadingBrownBess", typeof(Texture2D)) as Texture2D;
FormatRandomFactTo(1);
GUITextGunTitle.text = "BROWN-BESS";
break; 

case "PocketFlintlock":
GUILoadingScreen.texture = loadingBundle.Load("LoadingPocketFlintlock", typeof(Texture2D)) as Texture2D;
FormatRandomFactTo(1);
GUITextGunTitle.text = "POCKET-FLINTLOCK";
break; 

case "1777Corrige":
GUILoadingScreen.texture = loadingBundle.Load("Loading1777Corrige", typeof(Texture2D)) as Texture2D;
FormatRandomFactTo(1);
GUITextGunTitle.text = "1777-CORRIGE";
break; 

case "Blunderbuss":
GUILoadingScreen.texture = loadingBundle.Load("LoadingBlunderbuss", typeof(Texture2D)) as Texture2D;
FormatRandomFactTo(1);
GUITextGunTitle.text = "BLUNDERBUSS";
break; 

case "Flintlock50Cal":
GUILoadingScreen.texture = loadingBundle.Load("Loading50CalFlintlock", typeof(Texture2D)) as Texture2D;
FormatRandomFactTo(1);
GUITextGunTitle.text = "FLINTLOCK-50-CAL";
break; 

case "DoubleBarrelFlintlock":
GUILoadingScreen.texture = loadingBundle.Load("LoadingDoubleFlintlock", typeof(Texture2D)) as Texture2D;
FormatRandomFactTo(1);
GUITextGunTitle.text = "DOUBLE-BARREL-FLINTLOCK";
break; 

case "Mac11":
GUILoadingScreen.texture = loadingBundle.Load("LoadingMac11", typeof(Texture2D)) as Texture2D;
FormatRandomFactTo(1);
GUITextGunTitle.text = "MAC-11";
break; 

case "L85A2":
GUILoadingScreen.texture = loadingBundle.Load("LoadingL85A2", typeof(Texture2D)) as Texture2D;
FormatRandomFactTo(1);
GUITextGunTitle.text = "L85-A2";
break; 

case "G36C":
GUILoadingScreen.texture = loadingBundle.Load("LoadingG36C", typeof(Texture2D)) as Texture2D;
FormatRandomFactTo(1);
GUITextGunTitle.text = "G36-C";
break; 

case "M16A4":
GUILoadingScreen.texture = loadingBundle.Load("LoadingM16A4", typeof(Texture2D)) as Texture2D;
FormatRandomFactTo(1);
GUITextGunTitle.text = "M16-A4";
break; 

case "HKG3":
GUILoadingScreen.texture = loadingBundle.Load("LoadingHKG3", typeof(Texture2D)) as Texture2D;
FormatRandomFactTo(1);
GUITextGunTitle.text = "HK-G3";
break; 

case "BrowningHP":
GUILoadingScreen.texture = loadingBundle.Load("LoadingHP", typeof(Texture2D)) as Texture2D;
FormatRandomFactTo(1);
GUITextGunTitle.text = "BROWNING-HP";
break; 

case "M870Tactical":
GUILoadingScreen.texture = loadingBundle.Load("LoadingM870Tactical", typeof(Texture2D)) as Texture2D;
FormatRandomFactTo(1);
GUITextGunTitle.text = "M870-TACTICAL";
break; 

// The key and the asset name differ here: FGM148 loads LoadingJavelin and shows "FGM-148".
case "FGM148":
GUILoadingScreen.texture = loadingBundle.Load("LoadingJavelin", typeof(Texture2D)) as Texture2D;
FormatRandomFactTo(1);
GUITextGunTitle.text = "FGM-148";
break; 

case "L115A3":
GUILoadingScreen.texture = loadingBundle.Load("LoadingL115A3", typeof(Texture2D)) as Texture2D;
FormatRandomFactTo(1);
GUITextGunTitle.text = "L115-A3";
break; 

case "ML20":
GUILoadingScreen.texture = loadingBundle.Load("LoadingML20", typeof(Texture2D)) as Texture2D;
FormatRandomFactTo(1);
GUITextGunTitle.text = "ML-20";
break; 

case "Bazooka":
GUILoadingScreen.texture = loadingBundle.Load("LoadingBazooka", typeof(Texture2D)) as Texture2D;
FormatRandomFactTo(1);
GUITextGunTitle.text = "M1-BAZOOKA";
break; 

case "DP-28":
GUILoadingScreen.texture = loadingBundle.Load("LoadingDP-28", typeof(Texture2D)) as Texture2D;
FormatRandomFactTo(1);
GUITextGunTitle.text = "DP-28";
break; 

case "M1915-305mm":
GUILoadingScreen.texture = loadingBundle.Load("LoadingM1915-305mm", typeof(Texture2D)) as Texture2D;
FormatRandomFactTo(1);
GUITextGunTitle.text = "M1915-305mm";
break; 

case "SKS":
GUILoadingScreen.texture = loadingBundle.Load("LoadingSKS", typeof(Texture2D)) as Texture2D;
FormatRandomFactTo(1);
GUITextGunTitle.text = "SKS";
break; 

case "AZP-57mm":
GUILoadingScreen.texture = loadingBundle.Load("LoadingAZP57mm", typeof(Texture2D)) as Texture2D;
FormatRandomFactTo(1);
GUITextGunTitle.text = "AZP-57mm";
break; 

case "Zis3":
GUILoadingScreen.texture = loadingBundle.Load("LoadingZis3", typeof(Texture2D)) as Texture2D;
FormatRandomFactTo(1);
GUITextGunTitle.text = "ZIS-3";
break; 

case "MosinNagant":
GUILoadingScreen.texture = loadingBundle.Load("LoadingMosinNagant", typeof(Texture2D)) as Texture2D;
FormatRandomFactTo(1);
GUITextGunTitle.text = "MOSIN-NAGANT";
break; 

case "MaximM4":
GUILoadingScreen.texture = loadingBundle.Load("LoadingMaximM4", typeof(Texture2D)) as Texture2D;
FormatRandomFactTo(1);
GUITextGunTitle.text = "MAXIM-M4";
break; 

case "ZPU4":
GUILoadingScreen.texture = loadingBundle.Load("LoadingZPU4", typeof(Texture2D)) as Texture2D;
FormatRandomFactTo(1);
GUITextGunTitle.text = "ZPU-4";
break; 

case "21K":
GUILoadingScreen.texture = loadingBundle.Load("Loading21K", typeof(Texture2D)) as Texture2D;
FormatRandomFactTo(1);
GUITextGunTitle.text = "21K";
break; 

case "Mk18Mod0":
GUILoadingScreen.texture = loadingBundle.Load("LoadingMk18Mod0", typeof(Texture2D)) as Texture2D;
FormatRandomFactTo(1);
GUITextGunTitle.text = "Mk18-MOD-0";
break; 

case "USP":
GUILoadingScreen.texture = loadingBundle.Load("LoadingUSP", typeof(Texture2D)) as Texture2D;
FormatRandomFactTo(1);
GUITextGunTitle.text = "USP";
break; 

case "MP5SD3":
GUILoadingScreen.texture = loadingBundle.Load("LoadingMP5SD3", typeof(Texture2D)) as Texture2D;
FormatRandomFactTo(1);
GUITextGunTitle.text = "MP5-SD3";
break; 

case "Mk11Mod0":
GUILoadingScreen.texture = loadingBundle.Load("LoadingMk11Mod0", typeof(Texture2D)) as Texture2D;
FormatRandomFactTo(1);
GUITextGunTitle.text = "Mk11-MOD-0";
break; 

case "M14Socom":
GUILoadingScreen.texture = loadingBundle.Load("LoadingM14Socom", typeof(Texture2D)) as Texture2D;
FormatRandomFactTo(1);
GUITextGunTitle.text = "M14 SOCOM";
break; 

case "Arwen37":
GUILoadingScreen.texture = loadingBundle.Load("LoadingArwen37", typeof(Texture2D)) as Texture2D;
FormatRandomFactTo(1);
GUITextGunTitle.text = "ARWEN-37";
break; 

case "590A1":
GUILoadingScreen.texture = loadingBundle.Load("Loading590A1", typeof(Texture2D)) as Texture2D;
FormatRandomFactTo(1);
GUITextGunTitle.text = "MOSSBERG 590-A1";
break; 

case "Mk43Mod0":
GUILoadingScreen.texture = loadingBundle.Load("LoadingMk43Mod0", typeof(Texture2D)) as Texture2D;
FormatRandomFactTo(1);
GUITextGunTitle.text = "Mk43-MOD-0";
break; 

// M4Tactical shows the title "M1014-TACTICAL". The Resources branch uses the same title literal
// for this key.
case "M4Tactical":
GUILoadingScreen.texture = loadingBundle.Load("LoadingM4Tactical", typeof(Texture2D)) as Texture2D;
FormatRandomFactTo(1);
GUITextGunTitle.text = "M1014-TACTICAL";
break;

// The loadSilenced preference selects between two textures in the standard bundle. Only the exact
// string "Yes" picks the silenced image; anything else, including the empty string for a missing
// key, picks the plain one. This case sets no title, so GUITextGunTitle keeps the text it already
// had.
case "SilencedColt":
string holdSilenced = PlayerPrefs.GetString("loadSilenced");
if(holdSilenced == "Yes")
{
GUILoadingScreen.texture = loadingBundle.Load("Loading1911Silenced", typeof(Texture2D)) as Texture2D;
FormatRandomFactTo(1);
}
else
{
GUILoadingScreen.texture = loadingBundle.Load("Loading1911", typeof(Texture2D)) as Texture2D;
FormatRandomFactTo(1);
}
break;

// No bundle was fetched for this name, so its image comes from Resources or from menuLoadingScreen
// and goes to the portrait image rather than the landscape one. LoadTitleScreen equal to 1 shows
// LoadingDisclaimer, matching the portrait layout chosen above.
case "GunSelection4":
 if(PlayerPrefs.GetInt("LoadTitleScreen") == 1)
 GUILoadingScreenPortrait.texture = Resources.Load("LoadingDisclaimer", typeof(Texture2D)) as Texture2D;
 else
 GUILoadingScreenPortrait.texture = menuLoadingScreen;

break;

// Encyclopaedia always uses menuLoadingScreen. It calls neither FormatRandomFactTo nor the title
// setter.
case "Encyclopaedia":
 GUILoadingScreenPortrait.texture = menuLoadingScreen;

break;

}
}
else
{
// The Resources branch builds each path as a group prefix from loadStrings plus the same asset
// name the bundle branch uses, so the prefix plays the part of the bundle. Traced for PPSH41:
// loadStrings[1] + "LoadingPPSH". Resources.Load returns null when nothing is at that path, and
// the as cast keeps it null.
switch(loadNow)
{	

// Standard-group weapons use loadStrings[0], the same group that holds the standard bundle's
// weapons in the first Google switch.
case "Chainsaw":
GUILoadingScreen.texture = Resources.Load(loadStrings[0] + "LoadingChainsaw", typeof(Texture2D)) as Texture2D;
FormatRandomFactTo(1);
GUITextGunTitle.text = "CHAINSAW";
break;

case "MP5-Mark2":
GUILoadingScreen.texture = Resources.Load(loadStrings[0] + "LoadingMP5", typeof(Texture2D)) as Texture2D;
FormatRandomFactTo(1);
GUITextGunTitle.text = "MP5";
break;

case "Shotgun":
GUILoadingScreen.texture = Resources.Load(loadStrings[0] + "LoadingRemington", typeof(Texture2D)) as Texture2D;
FormatRandomFactTo(1);
GUITextGunTitle.text = "REMINGTON 870";
break;

case "M16":
GUILoadingScreen.texture = Resources.Load(loadStrings[0] + "LoadingM16A2", typeof(Texture2D)) as Texture2D;
FormatRandomFactTo(1);
GUITextGunTitle.text = "M16";
break;

case "AK47":
GUILoadingScreen.texture = Resources.Load(loadStrings[0] + "LoadingAK47", typeof(Texture2D)) as Texture2D;
FormatRandomFactTo(1);
GUITextGunTitle.text = "AK47";
break;

case "Uzi":
GUILoadingScreen.texture = Resources.Load(loadStrings[0] + "LoadingMac10", typeof(Texture2D)) as Texture2D;
FormatRandomFactTo(1);
GUITextGunTitle.text = "MAC-10";
break;

case "Magnum":
GUILoadingScreen.texture = Resources.Load(loadStrings[0] + "LoadingMagnum", typeof(Texture2D)) as Texture2D;
FormatRandomFactTo(1);
GUITextGunTitle.text = "COLT PYTHON";
break;

case "Flamer":
GUILoadingScreen.texture = Resources.Load(loadStrings[0] + "LoadingFlamer", typeof(Texture2D)) as Texture2D;
FormatRandomFactTo(1);
GUITextGunTitle.text = "FLAME THROWER";
break;

case "Minigun":
GUILoadingScreen.texture = Resources.Load(loadStrings[0] + "LoadingMinigun", typeof(Texture2D)) as Texture2D;
FormatRandomFactTo(1);
GUITextGunTitle.text = "MINIGUN";
break;

case "Grenade":
GUILoadingScreen.texture = Resources.Load(loadStrings[0] + "LoadingF1Gren", typeof(Texture2D)) as Texture2D;
FormatRandomFactTo(1);
GUITextGunTitle.text = "F1-GRENADE";
break; 

case "Deagle":
GUILoadingScreen.texture = Resources.Load(loadStrings[0] + "LoadingDeagle", typeof(Texture2D)) as Texture2D;
FormatRandomFactTo(1);
GUITextGunTitle.text = "DESERT-EAGLE";
break; 

case "M60":
GUILoadingScreen.texture = Resources.Load(loadStrings[0] + "LoadingM60", typeof(Texture2D)) as Texture2D;
FormatRandomFactTo(1);
GUITextGunTitle.text = "M60";
break; 

case "Arx":
GUILoadingScreen.texture = Resources.Load(loadStrings[0] + "LoadingARX", typeof(Texture2D)) as Texture2D;
FormatRandomFactTo(1);
GUITextGunTitle.text = "ARX-160";
break; 

case "Awp":
GUILoadingScreen.texture = Resources.Load(loadStrings[0] + "LoadingAWP", typeof(Texture2D)) as Texture2D;
FormatRandomFactTo(1);
GUITextGunTitle.text = "AWP";
break; 

case "Spas12":
GUILoadingScreen.texture = Resources.Load(loadStrings[0] + "LoadingSpas12", typeof(Texture2D)) as Texture2D;
FormatRandomFactTo(1);
GUITextGunTitle.text = "SPAS-12";
break; 

case "OldColtConversion":
GUILoadingScreen.texture = Resources.Load(loadStrings[0] + "LoadingM1911", typeof(Texture2D)) as Texture2D;
FormatRandomFactTo(1);
GUITextGunTitle.text = "M1911";
break; 

case "MG3":
GUILoadingScreen.texture = Resources.Load(loadStrings[0] + "LoadingMG3", typeof(Texture2D)) as Texture2D;
FormatRandomFactTo(1);
GUITextGunTitle.text = "MG-3";
break;

case "MP7":
GUILoadingScreen.texture = Resources.Load(loadStrings[0] + "LoadingMP7", typeof(Texture2D)) as Texture2D;
FormatRandomFactTo(1);
GUITextGunTitle.text = "MP-7";
break;

//allied WWII
case "PPSH41":
// The allied weapons switch to loadStrings[1] from here, matching LoadingAlliedTextures in the
// bundle branch.
GUILoadingScreen.texture = Resources.Load(loadStrings[1] + "LoadingPPSH", typeof(Texture2D)) as Texture2D;
FormatRandomFactTo(1);
GUITextGunTitle.text = "PPSH41";
break; 

case "M3":
GUILoadingScreen.texture = Resources.Load(loadStrings[1] + "LoadingGreaseGun", typeof(Texture2D)) as Texture2D;
FormatRandomFactTo(1);
GUITextGunTitle.text = "M3";
break; 

case "Sten":
GUILoadingScreen.texture = Resources.Load(loadStrings[1] + "LoadingSten", typeof(Texture2D)) as Texture2D;
FormatRandomFactTo(1);
GUITextGunTitle.text = "STEN";
break; 

case "SVT40":
GUILoadingScreen.texture = Resources.Load(loadStrings[1] + "LoadingSVT40", typeof(Texture2D)) as Texture2D;
FormatRandomFactTo(1);
GUITextGunTitle.text = "SVT40";
break; 

case "M1Garand":
GUILoadingScreen.texture = Resources.Load(loadStrings[1] + "LoadingM1", typeof(Texture2D)) as Texture2D;
FormatRandomFactTo(1);
GUITextGunTitle.text = "M1-GARAND";
break; 

case "SMG":
GUILoadingScreen.texture = Resources.Load(loadStrings[1] + "LoadingThompson", typeof(Texture2D)) as Texture2D;
FormatRandomFactTo(1);
GUITextGunTitle.text = "THOMPSON 1928";
break; 

//axis WWII
case "MP44":
// The axis weapons use loadStrings[2].
GUILoadingScreen.texture = Resources.Load(loadStrings[2] + "LoadingMP44", typeof(Texture2D)) as Texture2D;
FormatRandomFactTo(1);
GUITextGunTitle.text = "MP44";
break; 

case "P38":
GUILoadingScreen.texture = Resources.Load(loadStrings[2] + "LoadingP39", typeof(Texture2D)) as Texture2D;
FormatRandomFactTo(1);
GUITextGunTitle.text = "P38";
break; 

case "MP40":
GUILoadingScreen.texture = Resources.Load(loadStrings[2] + "LoadingMP40", typeof(Texture2D)) as Texture2D;
FormatRandomFactTo(1);
GUITextGunTitle.text = "MP40";
break; 

case "M24":
GUILoadingScreen.texture = Resources.Load(loadStrings[2] + "LoadingM24", typeof(Texture2D)) as Texture2D;
FormatRandomFactTo(1);
GUITextGunTitle.text = "M24-GRENADE";
break; 

case "FG42":
GUILoadingScreen.texture = Resources.Load(loadStrings[2] + "LoadingFG42", typeof(Texture2D)) as Texture2D;
FormatRandomFactTo(1);
GUITextGunTitle.text = "FG-42";
break; 

case "Kar98":
GUILoadingScreen.texture = Resources.Load(loadStrings[2] + "LoadingKar98", typeof(Texture2D)) as Texture2D;
FormatRandomFactTo(1);
GUITextGunTitle.text = "KAR-98K";
break; 

//apocalypse heavy
case "Browning30Cal":
// The heavy weapons use loadStrings[3].
GUILoadingScreen.texture = Resources.Load(loadStrings[3] + "LoadingM1917", typeof(Texture2D)) as Texture2D;
FormatRandomFactTo(1);
GUITextGunTitle.text = "M1917-A1";
break; 

case "M107":
GUILoadingScreen.texture = Resources.Load(loadStrings[3] + "LoadingM107", typeof(Texture2D)) as Texture2D;
FormatRandomFactTo(1);
GUITextGunTitle.text = "M107";
break; 

case "Bren":
GUILoadingScreen.texture = Resources.Load(loadStrings[3] + "LoadingBren", typeof(Texture2D)) as Texture2D;
FormatRandomFactTo(1);
GUITextGunTitle.text = "BREN";
break; 

case "MGL140":
GUILoadingScreen.texture = Resources.Load(loadStrings[3] + "LoadingMGL", typeof(Texture2D)) as Texture2D;
FormatRandomFactTo(1);
GUITextGunTitle.text = "MGL140";
break; 

case "RPG7":
GUILoadingScreen.texture = Resources.Load(loadStrings[3] + "LoadingRPG7", typeof(Texture2D)) as Texture2D;
FormatRandomFactTo(1);
GUITextGunTitle.text = "RPG-7";
break; 

case "PIAT":
GUILoadingScreen.texture = Resources.Load(loadStrings[3] + "LoadingPiat", typeof(Texture2D)) as Texture2D;
FormatRandomFactTo(1);
GUITextGunTitle.text = "PIAT";
break; 

//apocalypse - SWAT
case "AG36":
// The SWAT weapons use loadStrings[4].
GUILoadingScreen.texture = Resources.Load(loadStrings[4] + "LoadingAG36", typeof(Texture2D)) as Texture2D;
FormatRandomFactTo(1);
GUITextGunTitle.text = "G36-E";
break; 

case "FlashBang":
GUILoadingScreen.texture = Resources.Load(loadStrings[4] + "LoadingM84", typeof(Texture2D)) as Texture2D;
FormatRandomFactTo(1);
GUITextGunTitle.text = "M-84 FLASHBANG";
break; 

case "M4":
GUILoadingScreen.texture = Resources.Load(loadStrings[4] + "LoadingM4", typeof(Texture2D)) as Texture2D;
FormatRandomFactTo(1);
GUITextGunTitle.text = "M4 SOPMOD";
break; 

case "M14":
GUILoadingScreen.texture = Resources.Load(loadStrings[4] + "LoadingM14", typeof(Texture2D)) as Texture2D;
FormatRandomFactTo(1);
GUITextGunTitle.text = "M-14";
break; 

case "M1014":
GUILoadingScreen.texture = Resources.Load(loadStrings[4] + "LoadingM1014", typeof(Texture2D)) as Texture2D;
FormatRandomFactTo(1);
GUITextGunTitle.text = "M-1014";
break; 

case "P90":
GUILoadingScreen.texture = Resources.Load(loadStrings[4] + "LoadingP90", typeof(Texture2D)) as Texture2D;
FormatRandomFactTo(1);
GUITextGunTitle.text = "P90";
break; 

case "Glock18":
GUILoadingScreen.texture = Resources.Load(loadStrings[4] + "LoadingGlock18", typeof(Texture2D)) as Texture2D;
FormatRandomFactTo(1);
GUITextGunTitle.text = "GLOCK-18";
break; 

//apocalypse - MODERN
case "M200":
// The modern weapons use loadStrings[5].
GUILoadingScreen.texture = Resources.Load(loadStrings[5] + "LoadingM200", typeof(Texture2D)) as Texture2D;
FormatRandomFactTo(1);
GUITextGunTitle.text = "M200";
break; 

case "M249":
GUILoadingScreen.texture = Resources.Load(loadStrings[5] + "LoadingM249", typeof(Texture2D)) as Texture2D;
FormatRandomFactTo(1);
GUITextGunTitle.text = "M249";
break; 

case "Scar":
GUILoadingScreen.texture = Resources.Load(loadStrings[5] + "LoadingScar", typeof(Texture2D)) as Texture2D;
FormatRandomFactTo(1);
GUITextGunTitle.text = "SCAR-L";
break; 

case "AUG":
GUILoadingScreen.texture = Resources.Load(loadStrings[5] + "LoadingAUG", typeof(Texture2D)) as Texture2D;
FormatRandomFactTo(1);
GUITextGunTitle.text = "STEYR-AUG";
break; 

case "Tar21":
GUILoadingScreen.texture = Resources.Load(loadStrings[5] + "LoadingTar21", typeof(Texture2D)) as Texture2D;
FormatRandomFactTo(1);
GUITextGunTitle.text = "TAVOR-21";
break; 

case "AA12":
GUILoadingScreen.texture = Resources.Load(loadStrings[5] + "LoadingAA12", typeof(Texture2D)) as Texture2D;
FormatRandomFactTo(1);
GUITextGunTitle.text = "AA-12";
break; 

case "SuperV":
GUILoadingScreen.texture = Resources.Load(loadStrings[5] + "LoadingVector", typeof(Texture2D)) as Texture2D;
FormatRandomFactTo(1);
GUITextGunTitle.text = "VECTOR";
break; 

case "F2000":
GUILoadingScreen.texture = Resources.Load(loadStrings[5] + "LoadingF2000", typeof(Texture2D)) as Texture2D;
FormatRandomFactTo(1);
GUITextGunTitle.text = "F-2000";
break; 
	
//apocalypse - SpecOps
case "UMP45":
// The SpecOps weapons use loadStrings[6].
GUILoadingScreen.texture = Resources.Load(loadStrings[6] + "LoadingUMP45", typeof(Texture2D)) as Texture2D;
FormatRandomFactTo(1);
GUITextGunTitle.text = "UMP-45";
break; 

case "M9":
GUILoadingScreen.texture = Resources.Load(loadStrings[6] + "LoadingM9", typeof(Texture2D)) as Texture2D;
FormatRandomFactTo(1);
GUITextGunTitle.text = "M9";
break; 

case "HK417":
GUILoadingScreen.texture = Resources.Load(loadStrings[6] + "LoadingHK417", typeof(Texture2D)) as Texture2D;
FormatRandomFactTo(1);
GUITextGunTitle.text = "HK-417";
break; 

case "M240":
GUILoadingScreen.texture = Resources.Load(loadStrings[6] + "LoadingM240", typeof(Texture2D)) as Texture2D;
FormatRandomFactTo(1);
GUITextGunTitle.text = "M-240";
break; 

case "HK416":
GUILoadingScreen.texture = Resources.Load(loadStrings[6] + "LoadingHK416", typeof(Texture2D)) as Texture2D;
FormatRandomFactTo(1);
GUITextGunTitle.text = "HK-416";
break; 

case "M203":
GUILoadingScreen.texture = Resources.Load(loadStrings[6] + "LoadingM203", typeof(Texture2D)) as Texture2D;
FormatRandomFactTo(1);
GUITextGunTitle.text = "M-203";
break; 

case "M202A1":
GUILoadingScreen.texture = Resources.Load(loadStrings[6] + "LoadingM202A1", typeof(Texture2D)) as Texture2D;
FormatRandomFactTo(1);
GUITextGunTitle.text = "M-202-A1";
break;

//mafia
case "M1903":
// The mafia entries use loadStrings[7].
GUILoadingScreen.texture = Resources.Load(loadStrings[7] + "LoadingM1903", typeof(Texture2D)) as Texture2D;
FormatRandomFactTo(1);
GUITextGunTitle.text = "M-1903";
break; 

case "M38":
GUILoadingScreen.texture = Resources.Load(loadStrings[7] + "LoadingM38", typeof(Texture2D)) as Texture2D;
FormatRandomFactTo(1);
GUITextGunTitle.text = "M-38";
break; 

case "M1928":
GUILoadingScreen.texture = Resources.Load(loadStrings[7] + "LoadingM1928", typeof(Texture2D)) as Texture2D;
FormatRandomFactTo(1);
GUITextGunTitle.text = "M-1928";
break; 

case "Molotov":
GUILoadingScreen.texture = Resources.Load(loadStrings[7] + "LoadingMolotov", typeof(Texture2D)) as Texture2D;
FormatRandomFactTo(1);
GUITextGunTitle.text = "MOLOTOV";
break;

case "DoubleBarrel":
GUILoadingScreen.texture = Resources.Load(loadStrings[7] + "LoadingDoubleBarrel", typeof(Texture2D)) as Texture2D;
FormatRandomFactTo(1);
GUITextGunTitle.text = "DOUBLE-BARREL-SHOTGUN";
break;

case "SW357":
GUILoadingScreen.texture = Resources.Load(loadStrings[7] + "LoadingSW357", typeof(Texture2D)) as Texture2D;
FormatRandomFactTo(1);
GUITextGunTitle.text = "SW-357";
break; 

case "Makarov":
GUILoadingScreen.texture = Resources.Load(loadStrings[7] + "LoadingMakarov", typeof(Texture2D)) as Texture2D;
FormatRandomFactTo(1);
GUITextGunTitle.text = "MAKAROV";
break; 

case "BattleBat":
GUILoadingScreen.texture = Resources.Load(loadStrings[7] + "LoadingBattleBat", typeof(Texture2D)) as Texture2D;
FormatRandomFactTo(1);
GUITextGunTitle.text = "BASEBALL-BAT";
break; 

//pistols
case "CDS38":
// The pistols use loadStrings[8].
GUILoadingScreen.texture = Resources.Load(loadStrings[8] + "LoadingCDS38", typeof(Texture2D)) as Texture2D;
FormatRandomFactTo(1);
GUITextGunTitle.text = "CDS-38";
break; 

case "HKP8":
GUILoadingScreen.texture = Resources.Load(loadStrings[8] + "LoadingHKP8", typeof(Texture2D)) as Texture2D;
FormatRandomFactTo(1);
GUITextGunTitle.text = "HK-P8";
break; 

case "PPK":
GUILoadingScreen.texture = Resources.Load(loadStrings[8] + "LoadingPPK", typeof(Texture2D)) as Texture2D;
FormatRandomFactTo(1);
GUITextGunTitle.text = "WALTHER-PPK";
break; 

case "P08":
GUILoadingScreen.texture = Resources.Load(loadStrings[8] + "LoadingP08", typeof(Texture2D)) as Texture2D;
FormatRandomFactTo(1);
GUITextGunTitle.text = "LUGER P-08";
break; 

case "Mateba6":
GUILoadingScreen.texture = Resources.Load(loadStrings[8] + "LoadingMateba6", typeof(Texture2D)) as Texture2D;
FormatRandomFactTo(1);
GUITextGunTitle.text = "MATEBA-6";
break; 

case "AutoMag180":
GUILoadingScreen.texture = Resources.Load(loadStrings[8] + "LoadingAutoMag180", typeof(Texture2D)) as Texture2D;
FormatRandomFactTo(1);
GUITextGunTitle.text = "AUTOMAG-180";
break; 

case "P99":
GUILoadingScreen.texture = Resources.Load(loadStrings[8] + "LoadingP99", typeof(Texture2D)) as Texture2D;
FormatRandomFactTo(1);
GUITextGunTitle.text = "WALTHER P-99";
break; 

case "Vz61":
GUILoadingScreen.texture = Resources.Load(loadStrings[8] + "LoadingVZ61", typeof(Texture2D)) as Texture2D;
FormatRandomFactTo(1);
GUITextGunTitle.text = "SKORPION VZ-61";
break;

//western
case "Colt1851":
// The western weapons use loadStrings[9], with asset names starting "Loading".
GUILoadingScreen.texture = Resources.Load(loadStrings[9] + "LoadingColt1851", typeof(Texture2D)) as Texture2D;
FormatRandomFactTo(1);
GUITextGunTitle.text = "COLT-1851";
break; 

case "Colt1860":
GUILoadingScreen.texture = Resources.Load(loadStrings[9] + "LoadingColt1860", typeof(Texture2D)) as Texture2D;
FormatRandomFactTo(1);
GUITextGunTitle.text = "COLT-1860";
break; 

case "Volcanic":
GUILoadingScreen.texture = Resources.Load(loadStrings[9] + "LoadingVolcanic", typeof(Texture2D)) as Texture2D;
FormatRandomFactTo(1);
GUITextGunTitle.text = "VOLCANIC-PISTOL";
break; 

case "M1887":
GUILoadingScreen.texture = Resources.Load(loadStrings[9] + "LoadingM1887", typeof(Texture2D)) as Texture2D;
FormatRandomFactTo(1);
GUITextGunTitle.text = "M-1887";
break; 

case "Gatling":
GUILoadingScreen.texture = Resources.Load(loadStrings[9] + "LoadingGatling", typeof(Texture2D)) as Texture2D;
FormatRandomFactTo(1);
GUITextGunTitle.text = "GATLING-GUN";
break; 

case "TNT":
GUILoadingScreen.texture = Resources.Load(loadStrings[9] + "LoadingTNT", typeof(Texture2D)) as Texture2D;
FormatRandomFactTo(1);
GUITextGunTitle.text = "TNT";
break; 

case "RevolvingRifle":
GUILoadingScreen.texture = Resources.Load(loadStrings[9] + "LoadingRevolvingRifle", typeof(Texture2D)) as Texture2D;
FormatRandomFactTo(1);
GUITextGunTitle.text = "REVOLVING RIFLE";
break; 

case "SWModel3":
GUILoadingScreen.texture = Resources.Load(loadStrings[9] + "LoadingSWModel3", typeof(Texture2D)) as Texture2D;
FormatRandomFactTo(1);
GUITextGunTitle.text = "SW-MODEL-3";
break;

case "Sharps1874":
GUILoadingScreen.texture = Resources.Load(loadStrings[9] + "LoadingSharps1874", typeof(Texture2D)) as Texture2D;
FormatRandomFactTo(1);
GUITextGunTitle.text = "SHARPS-1874";
break;

case "Deringer":
GUILoadingScreen.texture = Resources.Load(loadStrings[9] + "LoadingDeringer", typeof(Texture2D)) as Texture2D;
FormatRandomFactTo(1);
GUITextGunTitle.text = "DERINGER";
break;

//mercenary
case "AK74":
// The mercenary weapons use loadStrings[10].
GUILoadingScreen.texture = Resources.Load(loadStrings[10] + "LoadingAk74", typeof(Texture2D)) as Texture2D;
FormatRandomFactTo(1);
GUITextGunTitle.text = "AK74U";
break; 

case "Famas":
GUILoadingScreen.texture = Resources.Load(loadStrings[10] + "LoadingFamas", typeof(Texture2D)) as Texture2D;
FormatRandomFactTo(1);
GUITextGunTitle.text = "FAMAS";
break; 
	
case "UziSMG":
GUILoadingScreen.texture = Resources.Load(loadStrings[10] + "LoadingUziSMG", typeof(Texture2D)) as Texture2D;
FormatRandomFactTo(1);
GUITextGunTitle.text = "UZI";
break; 

case "Galil":
GUILoadingScreen.texture = Resources.Load(loadStrings[10] + "LoadingGalil", typeof(Texture2D)) as Texture2D;
FormatRandomFactTo(1);
GUITextGunTitle.text = "GALIL";
break; 

case "Dragunov":
GUILoadingScreen.texture = Resources.Load(loadStrings[10] + "LoadingDragunov", typeof(Texture2D)) as Texture2D;
FormatRandomFactTo(1);
GUITextGunTitle.text = "DRAGUNOV";
break; 

case "LR308":
GUILoadingScreen.texture = Resources.Load(loadStrings[10] + "LoadingLR308", typeof(Texture2D)) as Texture2D;
FormatRandomFactTo(1);
GUITextGunTitle.text = "LR-308";
break; 

case "50CalTurret":
GUILoadingScreen.texture = Resources.Load(loadStrings[10] + "Loading50CalTurret", typeof(Texture2D)) as Texture2D;
FormatRandomFactTo(1);
GUITextGunTitle.text = "50-CAL-TURRET";
break; 

case "Crossbow":
GUILoadingScreen.texture = Resources.Load(loadStrings[10] + "LoadingCrossbow", typeof(Texture2D)) as Texture2D;
FormatRandomFactTo(1);
GUITextGunTitle.text = "CROSSBOW";
break; 

case "AT4":
GUILoadingScreen.texture = Resources.Load(loadStrings[10] + "LoadingAT4", typeof(Texture2D)) as Texture2D;
FormatRandomFactTo(1);
GUITextGunTitle.text = "AT4";
break; 

//overwatch
case "Bofors":
// The overwatch weapons use loadStrings[11]. Several titles in this block are different literals
// from the Google branch; for example, SR25 shows "MK12 MOD1 SPR" here and "SR-25" there.
GUILoadingScreen.texture = Resources.Load(loadStrings[11] + "LoadingBofors", typeof(Texture2D)) as Texture2D;
FormatRandomFactTo(1);
GUITextGunTitle.text = "BOFORS 40MM";
break; 

case "SR25":
GUILoadingScreen.texture = Resources.Load(loadStrings[11] + "LoadingSR25", typeof(Texture2D)) as Texture2D;
FormatRandomFactTo(1);
GUITextGunTitle.text = "MK12 MOD1 SPR";
break; 

case "M72":
GUILoadingScreen.texture = Resources.Load(loadStrings[11] + "LoadingM72", typeof(Texture2D)) as Texture2D;
FormatRandomFactTo(1);
GUITextGunTitle.text = "M72";
break;

case "ACR":
GUILoadingScreen.texture = Resources.Load(loadStrings[11] + "LoadingACR", typeof(Texture2D)) as Texture2D;
FormatRandomFactTo(1);
GUITextGunTitle.text = "Bushmaster ACR";
break; 

case "M102":
GUILoadingScreen.texture = Resources.Load(loadStrings[11] + "LoadingM102", typeof(Texture2D)) as Texture2D;
FormatRandomFactTo(1);
GUITextGunTitle.text = "M102 HOWITZER";
break; 

case "Mortar":
GUILoadingScreen.texture = Resources.Load(loadStrings[11] + "LoadingMortar", typeof(Texture2D)) as Texture2D;
FormatRandomFactTo(1);
GUITextGunTitle.text = "M102 MORTAR";
break; 

case "GAU12":
GUILoadingScreen.texture = Resources.Load(loadStrings[11] + "LoadingGAU12", typeof(Texture2D)) as Texture2D;
FormatRandomFactTo(1);
GUITextGunTitle.text = "GAU-12/U";
break; 

case "FNFal":
GUILoadingScreen.texture = Resources.Load(loadStrings[11] + "LoadingFNFAL", typeof(Texture2D)) as Texture2D;
FormatRandomFactTo(1);
GUITextGunTitle.text = "FN-FAL";
break; 

case "GAU4":
GUILoadingScreen.texture = Resources.Load(loadStrings[11] + "LoadingGAU4", typeof(Texture2D)) as Texture2D;
FormatRandomFactTo(1);
GUITextGunTitle.text = "GAU-2/A";
break; 

//coastguard
case "M870":
// The coastguard weapons use loadStrings[12], the highest index read in this switch, so
// loadStrings needs at least thirteen entries for these cases not to throw.
GUILoadingScreen.texture = Resources.Load(loadStrings[12] + "LoadingM870", typeof(Texture2D)) as Texture2D;
FormatRandomFactTo(1);
GUITextGunTitle.text = "M870";
break; 

case "M4A1":
GUILoadingScreen.texture = Resources.Load(loadStrings[12] + "LoadingM4A1", typeof(Texture2D)) as Texture2D;
FormatRandomFactTo(1);
GUITextGunTitle.text = "M4-A1";
break; 

case "M2":
GUILoadingScreen.texture = Resources.Load(loadStrings[12] + "LoadingM2", typeof(Texture2D)) as Texture2D;
FormatRandomFactTo(1);
GUITextGunTitle.text = "BROWNING M2";
break; 

case "MP5K":
GUILoadingScreen.texture = Resources.Load(loadStrings[12] + "LoadingMP5K", typeof(Texture2D)) as Texture2D;
FormatRandomFactTo(1);
GUITextGunTitle.text = "MP5K";
break; 

case "M79":
GUILoadingScreen.texture = Resources.Load(loadStrings[12] + "LoadingM79", typeof(Texture2D)) as Texture2D;
FormatRandomFactTo(1);
GUITextGunTitle.text = "M79";
break; 

case "Mk38":
GUILoadingScreen.texture = Resources.Load(loadStrings[12] + "LoadingMk38", typeof(Texture2D)) as Texture2D;
FormatRandomFactTo(1);
GUITextGunTitle.text = "Mk-38";
break; 

case "HKGMG":
GUILoadingScreen.texture = Resources.Load(loadStrings[12] + "LoadingHKGMG", typeof(Texture2D)) as Texture2D;
FormatRandomFactTo(1);
GUITextGunTitle.text = "HK-GMG";
break; 

case "P226":
GUILoadingScreen.texture = Resources.Load(loadStrings[12] + "LoadingP226", typeof(Texture2D)) as Texture2D;
FormatRandomFactTo(1);
GUITextGunTitle.text = "P-226";
break; 

case "M14EBR":
GUILoadingScreen.texture = Resources.Load(loadStrings[12] + "LoadingM14EBR", typeof(Texture2D)) as Texture2D;
FormatRandomFactTo(1);
GUITextGunTitle.text = "M14-EBR";
break; 

// Bomb and the cases after it return to loadStrings[0], matching their membership in the standard
// group of the first Google switch.
case "Bomb":
GUILoadingScreen.texture = Resources.Load(loadStrings[0] + "LoadingBomb", typeof(Texture2D)) as Texture2D;
FormatRandomFactTo(1);
GUITextGunTitle.text = "BOMB";
break; 

case "Cannon":
GUILoadingScreen.texture = Resources.Load(loadStrings[0] + "LoadingCannon", typeof(Texture2D)) as Texture2D;
FormatRandomFactTo(1);
GUITextGunTitle.text = "CANNON";
break; 


case "NavyFlintlock":
GUILoadingScreen.texture = Resources.Load(loadStrings[0] + "LoadingNavyFlintlock", typeof(Texture2D)) as Texture2D;
FormatRandomFactTo(1);
GUITextGunTitle.text = "NAVY-FLINTLOCK";
break; 

case "BrownBess":
GUILoadingScreen.texture = Resources.Load(loadStrings[0] + "LoadingBrownBess", typeof(Texture2D)) as Texture2D;
FormatRandomFactTo(1);
GUITextGunTitle.text = "BROWN-BESS";
break; 

case "PocketFlintlock":
GUILoadingScreen.texture = Resources.Load(loadStrings[0] + "LoadingPocketFlintlock", typeof(Texture2D)) as Texture2D;
FormatRandomFactTo(1);
GUITextGunTitle.text = "POCKET-FLINTLOCK";
break; 

case "1777Corrige":
GUILoadingScreen.texture = Resources.Load(loadStrings[0] + "Loading1777Corrige", typeof(Texture2D)) as Texture2D;
FormatRandomFactTo(1);
GUITextGunTitle.text = "1777-CORRIGE";
break; 

case "Blunderbuss":
GUILoadingScreen.texture = Resources.Load(loadStrings[0] + "LoadingBlunderbuss", typeof(Texture2D)) as Texture2D;
FormatRandomFactTo(1);
GUITextGunTitle.text = "BLUNDERBUSS";
break; 

case "Flintlock50Cal":
GUILoadingScreen.texture = Resources.Load(loadStrings[0] + "Loading50CalFlintlock", typeof(Texture2D)) as Texture2D;
FormatRandomFactTo(1);
GUITextGunTitle.text = "FLINTLOCK-50-CAL";
break; 

case "DoubleBarrelFlintlock":
GUILoadingScreen.texture = Resources.Load(loadStrings[0] + "LoadingDoubleFlintlock", typeof(Texture2D)) as Texture2D;
FormatRandomFactTo(1);
GUITextGunTitle.text = "DOUBLE-BARREL-FLINTLOCK";
break; 

case "Mac11":
GUILoadingScreen.texture = Resources.Load(loadStrings[0] + "LoadingMac11", typeof(Texture2D)) as Texture2D;
FormatRandomFactTo(1);
GUITextGunTitle.text = "MAC-11";
break; 

case "L85A2":
GUILoadingScreen.texture = Resources.Load(loadStrings[0] + "LoadingL85A2", typeof(Texture2D)) as Texture2D;
FormatRandomFactTo(1);
GUITextGunTitle.text = "L85-A2";
break;

case "G36C":
GUILoadingScreen.texture = Resources.Load(loadStrings[0] + "LoadingG36C", typeof(Texture2D)) as Texture2D;
FormatRandomFactTo(1);
GUITextGunTitle.text = "G36-C";
break; 

case "M16A4":
GUILoadingScreen.texture = Resources.Load(loadStrings[0] + "LoadingM16A4", typeof(Texture2D)) as Texture2D;
FormatRandomFactTo(1);
GUITextGunTitle.text = "M16-A4";
break; 

case "HKG3":
GUILoadingScreen.texture = Resources.Load(loadStrings[0] + "LoadingHKG3", typeof(Texture2D)) as Texture2D;
FormatRandomFactTo(1);
GUITextGunTitle.text = "HK-G3";
break; 

case "BrowningHP":
GUILoadingScreen.texture = Resources.Load(loadStrings[0] + "LoadingHP", typeof(Texture2D)) as Texture2D;
FormatRandomFactTo(1);
GUITextGunTitle.text = "BROWNING-HP";
break; 

case "M870Tactical":
GUILoadingScreen.texture = Resources.Load(loadStrings[0] + "LoadingM870Tactical", typeof(Texture2D)) as Texture2D;
FormatRandomFactTo(1);
GUITextGunTitle.text = "M870-TACTICAL";
break; 

case "FGM148":
GUILoadingScreen.texture = Resources.Load(loadStrings[0] + "LoadingJavelin", typeof(Texture2D)) as Texture2D;
FormatRandomFactTo(1);
GUITextGunTitle.text = "FGM-148";
break; 

case "L115A3":
GUILoadingScreen.texture = Resources.Load(loadStrings[0] + "LoadingL115A3", typeof(Texture2D)) as Texture2D;
FormatRandomFactTo(1);
GUITextGunTitle.text = "L115-A3";
break; 

case "ML20":
GUILoadingScreen.texture = Resources.Load(loadStrings[0] + "LoadingML20", typeof(Texture2D)) as Texture2D;
FormatRandomFactTo(1);
GUITextGunTitle.text = "ML-20";
break; 

case "Bazooka":
GUILoadingScreen.texture = Resources.Load(loadStrings[0] + "LoadingBazooka", typeof(Texture2D)) as Texture2D;
FormatRandomFactTo(1);
GUITextGunTitle.text = "M1-BAZOOKA";
break; 

case "DP-28":
GUILoadingScreen.texture = Resources.Load(loadStrings[0] + "LoadingDP-28", typeof(Texture2D)) as Texture2D;
FormatRandomFactTo(1);
GUITextGunTitle.text = "DP-28";
break; 

case "M1915-305mm":
GUILoadingScreen.texture = Resources.Load(loadStrings[0] + "LoadingM1915-305mm", typeof(Texture2D)) as Texture2D;
FormatRandomFactTo(1);
GUITextGunTitle.text = "M1915-305mm";
break; 

case "SKS":
GUILoadingScreen.texture = Resources.Load(loadStrings[0] + "LoadingSKS", typeof(Texture2D)) as Texture2D;
FormatRandomFactTo(1);
GUITextGunTitle.text = "SKS";
break; 

case "AZP-57mm":
GUILoadingScreen.texture = Resources.Load(loadStrings[0] + "LoadingAZP57mm", typeof(Texture2D)) as Texture2D;
FormatRandomFactTo(1);
GUITextGunTitle.text = "AZP-57mm";
break; 

case "Zis3":
GUILoadingScreen.texture = Resources.Load(loadStrings[0] + "LoadingZis3", typeof(Texture2D)) as Texture2D;
FormatRandomFactTo(1);
GUITextGunTitle.text = "ZIS-3";
break; 

case "MosinNagant":
GUILoadingScreen.texture = Resources.Load(loadStrings[0] + "LoadingMosinNagant", typeof(Texture2D)) as Texture2D;
FormatRandomFactTo(1);
GUITextGunTitle.text = "MOSIN-NAGANT";
break; 

case "MaximM4":
GUILoadingScreen.texture = Resources.Load(loadStrings[0] + "LoadingMaximM4", typeof(Texture2D)) as Texture2D;
FormatRandomFactTo(1);
GUITextGunTitle.text = "MAXIM-M4";
break; 

case "ZPU4":
GUILoadingScreen.texture = Resources.Load(loadStrings[0] + "LoadingZPU4", typeof(Texture2D)) as Texture2D;
FormatRandomFactTo(1);
GUITextGunTitle.text = "ZPU-4";
break;

case "21K":
GUILoadingScreen.texture = Resources.Load(loadStrings[0] + "Loading21K", typeof(Texture2D)) as Texture2D;
FormatRandomFactTo(1);
GUITextGunTitle.text = "21K";
break; 

case "Mk18Mod0":
GUILoadingScreen.texture = Resources.Load(loadStrings[0] + "LoadingMk18Mod0", typeof(Texture2D)) as Texture2D;
FormatRandomFactTo(1);
GUITextGunTitle.text = "Mk18-MOD-0";
break; 

case "USP":
GUILoadingScreen.texture = Resources.Load(loadStrings[0] + "LoadingUSP", typeof(Texture2D)) as Texture2D;
FormatRandomFactTo(1);
GUITextGunTitle.text = "USP";
break; 

case "MP5SD3":
GUILoadingScreen.texture = Resources.Load(loadStrings[0] + "LoadingMP5SD3", typeof(Texture2D)) as Texture2D;
FormatRandomFactTo(1);
GUITextGunTitle.text = "MP5-SD3";
break; 

case "Mk11Mod0":
GUILoadingScreen.texture = Resources.Load(loadStrings[0] + "LoadingMk11Mod0", typeof(Texture2D)) as Texture2D;
FormatRandomFactTo(1);
GUITextGunTitle.text = "Mk11-MOD-0";
break; 

case "M14Socom":
GUILoadingScreen.texture = Resources.Load(loadStrings[0] + "LoadingM14Socom", typeof(Texture2D)) as Texture2D;
FormatRandomFactTo(1);
GUITextGunTitle.text = "M14 SOCOM";
break; 

case "Arwen37":
GUILoadingScreen.texture = Resources.Load(loadStrings[0] + "LoadingArwen37", typeof(Texture2D)) as Texture2D;
FormatRandomFactTo(1);
GUITextGunTitle.text = "ARWEN-37";
break; 

case "590A1":
GUILoadingScreen.texture = Resources.Load(loadStrings[0] + "Loading590A1", typeof(Texture2D)) as Texture2D;
FormatRandomFactTo(1);
GUITextGunTitle.text = "MOSSBERG 590-A1";
break; 

case "Mk43Mod0":
GUILoadingScreen.texture = Resources.Load(loadStrings[0] + "LoadingMk43Mod0", typeof(Texture2D)) as Texture2D;
FormatRandomFactTo(1);
GUITextGunTitle.text = "Mk43-MOD-0";
break; 

case "M4Tactical":
GUILoadingScreen.texture = Resources.Load(loadStrings[0] + "LoadingM4Tactical", typeof(Texture2D)) as Texture2D;
FormatRandomFactTo(1);
GUITextGunTitle.text = "M1014-TACTICAL";
break;

// This is the same "Yes" test as the bundle branch, with the textures read from the standard
// Resources prefix. This case also sets no title.
case "SilencedColt":
string holdSilenced2 = PlayerPrefs.GetString("loadSilenced");
if(holdSilenced2 == "Yes")
{
GUILoadingScreen.texture = Resources.Load(loadStrings[0] + "Loading1911Silenced", typeof(Texture2D)) as Texture2D;
FormatRandomFactTo(1);
}
else
{
GUILoadingScreen.texture = Resources.Load(loadStrings[0] + "Loading1911", typeof(Texture2D)) as Texture2D;
FormatRandomFactTo(1);
}
break;

// This is identical to the Google branch's menu case, since both branches read these images from
// Resources or from menuLoadingScreen.
case "GunSelection4":
 if(PlayerPrefs.GetInt("LoadTitleScreen") == 1)
 GUILoadingScreenPortrait.texture = Resources.Load("LoadingDisclaimer", typeof(Texture2D)) as Texture2D;
 else
 GUILoadingScreenPortrait.texture = menuLoadingScreen;

break;

case "Encyclopaedia":
 GUILoadingScreenPortrait.texture = menuLoadingScreen;

break;

}
}

// AssetBundle.Unload(false) releases the bundle but keeps the textures already loaded from it, so
// the image chosen above stays visible. This has to run after the second switch has taken its
// texture. The two menu scenes skip it because the first switch fetched no bundle for them, and
// non-Google builds never use loadingBundle.
if(loadNow != "GunSelection4" && loadNow != "Encyclopaedia" && isGoogleProject)
loadingBundle.Unload(false);

// The logged value is loadNow after the menu names were folded together, so a stored
// "GunSelection3" is reported as "GunSelection4".
dict.Add("GunType", loadNow);
// This sends the "LoadedGun" event with the gun name as its only parameter, as an untimed event.
FlurryAndroid.logEvent("LoadedGun", dict); 


// A Unity object converts to false when it is null, so this loop yields one frame at a time until
// at least one image has a texture. If both stay null, for example because a lookup above returned
// null, the loop keeps yielding and LoadLevel is not reached.
while(!GUILoadingScreen.texture && !GUILoadingScreenPortrait.texture)
yield return null;
// A short pause of about 33 ms after a texture is present, before either image is enabled.
yield return new WaitForSeconds(0.033f);

// The landscape image takes priority whenever it has a texture. The portrait image is enabled only
// when the landscape one has none, which is the case on the menu paths if GUILoadingScreen started
// without a texture, since those paths assign only the portrait texture.
if(GUILoadingScreen.texture)
GUILoadingScreen.enabled = true;
else
GUILoadingScreenPortrait.enabled = true;

// Together with the next wait, this keeps the image on screen for 0.1 + 0.33 = 0.43 s. Adding the
// 0.033 s before it, the scene switch comes about 0.463 s after a texture first appears, plus any
// frames spent in the loop.
yield return new WaitForSeconds(0.1f);
yield return new WaitForSeconds(0.33f);
// The scene is loaded by name, so each weapon key that reaches this line must also be the name of
// a scene in the build. For example, "AK47" loads a scene called AK47, and "GunSelectionLite"
// loads GunSelection4 because of the earlier folding.
Application.LoadLevel(loadNow);

}
}
