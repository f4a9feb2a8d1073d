/*
 * Holds shared static state for sixteen texture bundle groups, kept as parallel arrays indexed by
 * a bundleGroups value. PackedContentManager fills bundles during startup unpacking and then sets
 * unpacked, and the texture managers pull textures through LoadTexture or LoadTextureEditor.
 * LoadTexture and LoadAudioClip read the IsGoogleProject preference: 1 means read from the loaded
 * bundles, and anything else means read from Resources under an "AssetBundles/" folder.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;




public static class OBBPackageInfo
{
	/// <summary>
	/// The numeric value of each member indexes every array below, so their order must stay in
	/// step; for example TextureMafiaGuns is 8 and selects "MafiaGunTextures" and
	/// "MaterialsMafiaGuns".
	/// </summary>
	public enum bundleGroups
	{
		TextureStandardGuns1,
		TextureStandardGuns2,
		TextureAlliedGuns,
		TextureAxisGuns,
		TextureHeavyGuns,
		TextureSWATGuns,
		TextureModernGuns,
		TextureSpecOpsGuns,
		TextureMafiaGuns,
		TexturePistolGuns,
		TextureWesternGuns,
		TextureMercenaryGuns,
		TextureOverwatchGuns,
		TextureCoastGuardGuns,
		AA12,
		Skins,
	};

	public static AssetBundle loadingBundle;
	public static string[] bundleGroupNames = 
	{
		"StandardGunTextures1",
		"StandardGunTextures2",
		"AlliedGunTextures",
		"AxisGunTextures",
		"HeavyGunTextures",
		"SWATGunTextures",
		"ModernGunTextures",
		"SpecOpsGunTextures",
		"MafiaGunTextures",
		"PistolGunTextures",
		"WesternGunTextures",
		"MercenaryGunTextures",
		"OverwatchGunTextures",
		"CoastGuardGunTextures",
		"AA12GunTextures",
		"SkinsGunTextures"
	};
	
	public static string[] bundleGroupNamesAmazon = 
	{
		"1_StandardGunTextures1",
		"1_StandardGunTextures2",
		"2_AlliedGunTextures",
		"3_AxisGunTextures",
		"4_HeavyGunTextures",
		"5_SWATGunTextures",
		"6_ModernGunTextures",
		"7_SpecOpsGunTextures",
		"8_MafiaGunTextures",
		"9_PistolGunTextures",
		"10_WesternGunTextures",
		"11_MercenaryGunTextures",
		"12_OverwatchGunTextures",
		"13_CoastGuardGunTextures",
		"14_AA12GunTextures",
		"15_SkinsGunTextures"
	};

	/// <summary>
	/// One slot per group, sixteen in all; a slot stays null until LoadBundlesFromOBB stores a
	/// loaded bundle there.
	/// </summary>
	public static AssetBundle[] bundles = new AssetBundle[bundleGroupNames.Length];
	public static string[] bundleGroupMaterialPaths = 
	{
		"MaterialsStandardGuns1" ,
		"MaterialsStandardGuns2" ,
		"MaterialsAlliedGuns" ,
		"MaterialsAxisGuns" ,
		"MaterialsHeavyGuns" ,
		"MaterialsSWATGuns" ,
		"MaterialsModernGuns" ,
		"MaterialsSpecOpsGuns" ,
		"MaterialsMafiaGuns" ,
		"MaterialsPistolGuns" ,
		"MaterialsWesternGuns" ,
		"MaterialsMercenaryGuns" ,
		"MaterialsOverwatchGuns" ,
		"MaterialsCoastGuardGuns" ,
		"MaterialsAA12" ,
		"MaterialsSkins"
	};

	public static bool unpacked = false;
	/// <summary>
	/// Read once, at class initialization, from the key that PackedContentManager.Awake writes; a
	/// later write to that key does not change this field.
	/// </summary>
	public static string obbVersion = PlayerPrefs.GetString ("obbVersionNumber");

	/// <summary>
	/// Builds a jar: URL naming an entry inside the OBB file; for type 2 the entry is
	/// "AlliedGunTextures.unity3d".
	/// </summary>
	public static string BundleLocation (int type) {
		return "jar:file:///mnt/sdcard/Android/obb/com.lanvavia.gunclub/" 
			+ obbVersion + "!/" + bundleGroupNames [type] + ".unity3d";
	}

	public static AudioClip LoadAudioClip (int type, string audioName) {
		if (PlayerPrefs.GetInt ("IsGoogleProject") == 1) {
			return bundles[type].Load (audioName) as AudioClip;
		} else {
			return Resources.Load ("AssetBundles/" + bundleGroupNames[type] + "/" + audioName) as AudioClip;
		}
	}

	public static Texture2D LoadTexture (bundleGroups type, string textureName) {
		return LoadTexture ((int)type, textureName);
	}
		
	public static Texture2D LoadTexture (int type, string textureName) {
		if (PlayerPrefs.GetInt ("IsGoogleProject") == 1) {
		// A bundle that failed to load at startup gives no texture.
		if (bundles[type] == null) return null;
		return bundles[type].LoadAsync(textureName, typeof(Texture2D)).asset as Texture2D;
		} else {
			// The Resources path uses the numbered folder names, so type 2 reads
			// "AssetBundles/2_AlliedGunTextures/" followed by the texture name.
			return Resources.Load ("AssetBundles/"+bundleGroupNamesAmazon[type]+"/"+textureName, typeof(Texture2D)) as Texture2D;
		}
	}
	
	/// <summary>
	/// Skips the IsGoogleProject check, reads the bundle slot directly and leaves it in the shared
	/// loadingBundle field.
	/// </summary>
	public static Texture2D LoadTextureEditor (int type, string textureName) {
		OBBPackageInfo.loadingBundle = OBBPackageInfo.bundles [type];
		return loadingBundle.LoadAsync (textureName, typeof(Texture2D)).asset as Texture2D;
	}


	/// <summary>
	/// As an iterator returning IEnumerable, it runs nothing until it is enumerated; it then
	/// requests the bundle and logs the outcome, but stores it in no slot of bundles.
	/// </summary>
	public static IEnumerable LoadAssetFromBundle (bundleGroups type)
	{
		int indexOfType = (int)type;
		WWW localBundleRequest = WWW.LoadFromCacheOrDownload ( BundleLocation(indexOfType) , 1);
		
		yield return localBundleRequest;
		
		if (localBundleRequest.error != null) {
			Debug.LogWarning( localBundleRequest.error );
			yield return null;
		}
		else{
			Debug.Log( bundleGroupNames[indexOfType] + " bundle loaded" );
		}	
	}

}
