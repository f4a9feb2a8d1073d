/*
 * Holds the state for a loading screen: GUI textures and texts, full and lite background textures,
 * asset bundle folder paths with one WWW handle per texture pack, and a Flurry analytics session
 * that follows the app's pause state.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;      //Needed for StringBuilder

[System.Serializable]
public partial class LoadingConstructor : MonoBehaviour
{
	public AudioClip gunSelectedSound;
	public string loadNow;
	public GUITexture GUILoadingScreen;
	public GUITexture GUILoadingScreenPortrait;
	public GUITexture GUILoadingScreenText;
	public Texture2D menuLoadingScreen;
	public Texture2D menuLoadingScreenLite;
	public GUIText GUITextRandomFact;
	public GUIText GUITextRandomFactTitle;
	public GUIText GUITextGunTitle;
	public bool needsPressToContinue;
	public bool isGoogleProject;
	public GUITexture GUITextureRandomFactPanel;
	public bool isLite;
	public GameObject mainCamera;
	public Dictionary<string,string> dict;
	public AssetBundle loadingBundle;
	private string obbVersionNumber;
	
	/// <summary>
	/// Thirteen asset bundle folder paths, in the same order as the thirteen WWW fields below.
	/// </summary>
	private string[] loadStrings = new string[] {   "AssetBundles/LoadingStandardTextures/",
													"AssetBundles/LoadingAlliedTextures/",
													"AssetBundles/LoadingAxisTextures/",
													"AssetBundles/LoadingHeavyTextures/",
													"AssetBundles/LoadingSWATTextures/",
													"AssetBundles/LoadingModernTextures/",
													"AssetBundles/LoadingSpecOpsTextures/",
													"AssetBundles/LoadingMafiaTextures/",
													"AssetBundles/LoadingPistolTextures/",
													"AssetBundles/LoadingWesternTextures/",
													"AssetBundles/LoadingMercenaryTextures/",
													"AssetBundles/LoadingOverwatchTextures/",
													"AssetBundles/LoadingCoastGuardTextures/"};
	public WWW wwwStandard;
	public WWW wwwAllied;
	public WWW wwwAxis;
	public WWW wwwHeavy;
	public WWW wwwSWAT;
	public WWW wwwModern;
	public WWW wwwSpecOps;
	public WWW wwwMafia;
	public WWW wwwPistol;
	public WWW wwwWestern;
	public WWW wwwMercenary;
	public WWW wwwOverwatch;
	public WWW wwwCoastGuard;
	/// <summary>
	/// Unity calls this with true when the app goes to the background and with false when it comes
	/// back.
	/// </summary>
	public void OnApplicationPause(bool paused)
    {
       if(paused==true)
       {
			// Set before ending the session, so a resume within 120000 ms (two minutes) counts as
			// the same session.
			FlurryAndroid.setContinueSessionMillis(120000);
			FlurryAndroid.onEndSession();
	   }
       else
			FlurryAndroid.onStartSession("YOUR_FLURRY_API_KEY");
    } 
}
