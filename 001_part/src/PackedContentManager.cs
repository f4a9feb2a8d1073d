/*
 * Drives startup: Awake records the IsGoogleProject flag and the OBB version in PlayerPrefs for
 * OBBPackageInfo to read. Without the flag it loads the "Start" level at once. With it, it asks
 * GooglePlayDownloader to fetch the OBB when the network is reachable and starts UnpackAssets.
 * That coroutine loads each bundle group in turn into OBBPackageInfo.bundles, then sets
 * OBBPackageInfo.unpacked and loads "Start". Until then OnGUI draws a percentage, a group name and
 * a segmented bar from loadingProgress.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PackedContentManager : MonoBehaviour
{
	
	/// <summary>
	/// Starts at 1 and rises by one per loaded bundle up to 11; OnGUI shows it as a share of 16, so
	/// 1 reads 6% and the cap of 11 reads 68%.
	/// </summary>
	private int loadingProgress = 1;
	private string loadingBundleName = string.Empty;

	public bool isGoogleProject;
	public string obbVersion;
	public GUIStyle loadingStyle;
	public GUISkin loadingSkin;
	public Texture2D loadingBackground;
	public Texture2D loadingSegment;
	public Font loadingTextHeading;
	public Font loadingTextPercentage;


	private void Awake ()
	{
		if( isGoogleProject == false) {
			PlayerPrefs.SetInt ("IsGoogleProject", 0);
			Application.LoadLevel ("Start");
		}else{
			PlayerPrefs.SetInt ("IsGoogleProject", 1);
			// With no network only a log line is written, yet UnpackAssets still starts below.
			if(Application.internetReachability == NetworkReachability.NotReachable){
				Debug.Log ("Do Something Here Then Yeah?");
			}else{
					GooglePlayDownloader.FetchOBB();	
				}
		}

		// Written after the branch, so it runs even on the path that has already called LoadLevel.
		PlayerPrefs.SetString ("obbVersionNumber", obbVersion);

		if (isGoogleProject) {
			StartCoroutine (UnpackAssets ());
		}
	}
	
	void OnGUI ()
	{
		GUI.depth = 0;

		float loadingIconWidth = 0.055f * Screen.width;
		float loadingIconWidthGap = 5f;
		
		float loadingX = 2.5f * loadingIconWidth;
		float loadingXBackUp = loadingX;

		float loadingY = 0.23f * Screen.height;

		if (OBBPackageInfo.unpacked == false && isGoogleProject) {

			string bundleGroupName = OBBPackageInfo.bundleGroupNames[loadingProgress-1];

			loadingStyle.font = loadingTextPercentage;
			GUI.Label( new Rect (0.43f*Screen.width,0.28f*Screen.height,150,40),"COMPLETE",loadingStyle);
			GUI.Label( new Rect (0.28f*Screen.width,0.28f*Screen.height,90,40),((int)(((double)loadingProgress / OBBPackageInfo.bundleGroupNames.Length)*100)).ToString()+"%",loadingStyle);

			loadingStyle.font = loadingTextHeading;
			
			//Draw empty box behind Loading Icon Segments
			for (int i=1; i<12; i++) {
				GUI.Box (new Rect (loadingXBackUp, loadingY, loadingIconWidth, 18), string.Empty);
				loadingXBackUp += loadingIconWidth + loadingIconWidthGap;
			}

			

			string currentLoadingBundleName = string.Empty;
			// Shows the group at index loadingProgress cut before "GunTexture", so 2 gives
			// "Allied"; once the index passes the last group, the heading is empty.
			if (loadingProgress < OBBPackageInfo.bundleGroupNames.Length) {
				currentLoadingBundleName = OBBPackageInfo.bundleGroupNames [loadingProgress].Substring (0, OBBPackageInfo.bundleGroupNames [loadingProgress].IndexOf ("GunTexture"));
			}
			GUI.Label (new Rect (0, 0.08f*Screen.height, Screen.width, Screen.height), currentLoadingBundleName,loadingStyle);

			loadingStyle.normal.background = loadingSegment;
			// Fills loadingProgress segments over the eleven empty boxes drawn above.
			for (int i=1; i<loadingProgress+1; i++) {
				GUI.Box (new Rect (loadingX, loadingY, loadingIconWidth, 18), string.Empty, loadingStyle);
				loadingX += loadingIconWidth + loadingIconWidthGap;
			}
			// The style is shared across frames, so the segment background is cleared before the
			// next OnGUI call draws labels with it.
			loadingStyle.normal.background = null;
			loadingX = 0f;
		}
	}
	
	private IEnumerator UnpackAssets ()
	{
		yield return new WaitForSeconds (0.33f);
		for (int i=0; i<OBBPackageInfo.bundleGroupNames.Length; i++) {
			// Bundles load one at a time; a failed one is only logged, and the loop moves on.
			yield return StartCoroutine (LoadBundlesFromOBB (i));
			// The cap matches the eleven boxes: after the tenth load the value is 11, so the last
			// six of the sixteen loads leave the bar unchanged.
			if(loadingProgress<11){
				loadingProgress++;
			}
		}
		
		
		OBBPackageInfo.unpacked = true;
		yield return null;
		Application.LoadLevel ("Start");
	}
	
	private ArrayList LoadMaterials (OBBPackageInfo.bundleGroups type)
	{
		return LoadMaterials ((int)type);
	}
	
	private ArrayList LoadMaterials (int type)
	{
		ArrayList arrMats = new ArrayList();
		int loadingIndex = OBBPackageInfo.bundleGroupMaterialPaths [type].LastIndexOf ("/");
		// Loads every Material found under the group's Resources folder.
		UnityEngine.Object[] loadedResources = Resources.LoadAll (OBBPackageInfo.bundleGroupMaterialPaths[type], typeof(Material));
		foreach (UnityEngine.Object go in loadedResources) {
			arrMats.Add( go);
		}
		Debug.Log ("--------------->"+ arrMats.Count+" Materials Loaded from "+ type +" "+OBBPackageInfo.bundleGroupMaterialPaths[type]);
		return arrMats;
	}
	
	private IEnumerator AssignTextures(OBBPackageInfo.bundleGroups type){
		yield return StartCoroutine (AssignTextures ((int)type));
	}
	
	private IEnumerator AssignTextures(int type){
		
		if (OBBPackageInfo.bundleGroupMaterialPaths [type] != null) {
			Debug.Log ("------->Reconnecting Textures to material group "+OBBPackageInfo.bundleGroupNames[type]);
			
			foreach (Material mat in LoadMaterials(type)) {
				// Each texture is looked up by the material's own name, so material and texture
				// names in a group must match.
				mat.mainTexture = OBBPackageInfo.LoadTexture (type, mat.name);
			}
		}
		yield return null;
		
	}
	
	private static Texture2D AssignTexture(OBBPackageInfo.bundleGroups type, string texName){
		return AssignTexture ((int)type, texName);
	}
	/// <summary>
	/// Loads all of the group's materials, gives the first one named texName its texture and
	/// returns that texture; with no match it returns null.
	/// </summary>
	private static Texture2D AssignTexture(int type, string texName){
		
		
		UnityEngine.Object [] allTypeMaterials = Resources.LoadAll (OBBPackageInfo.bundleGroupMaterialPaths[type], typeof(Material)); 
		
		foreach (Material mat in allTypeMaterials) {
			if(mat.name == texName){
				mat.mainTexture = OBBPackageInfo.LoadTexture (type, texName);
				return (mat.mainTexture as Texture2D);
			}
		}
		
		
		return null;
		
	}
	
	private IEnumerator LoadBundlesFromOBB ( OBBPackageInfo.bundleGroups type ) {
		yield return LoadBundlesFromOBB((int)type);
	}
	
	private IEnumerator LoadBundlesFromOBB ( int type ) {
		if (isGoogleProject) {
			// Version 1 is the cache version, so a bundle already cached at version 1 is reused
			// rather than fetched again.
			WWW localBundleRequest = WWW.LoadFromCacheOrDownload (OBBPackageInfo.BundleLocation (type), 1);

			yield return localBundleRequest;

			if (localBundleRequest.error != null) {
				Debug.LogWarning (localBundleRequest.error);
				// On failure the slot stays null, and later texture loads from this bundle give none.
				yield return null;
			} else {
				 // Filling this slot is what lets OBBPackageInfo.LoadTexture serve textures from
				 // this group.
				 OBBPackageInfo.bundles [type] = localBundleRequest.assetBundle;
				 Debug.Log (OBBPackageInfo.bundleGroupNames [type] + " bundle loaded");
				 yield return null;
			}

		} else {
			Resources.Load ("AssetBundles/"+OBBPackageInfo.bundleGroupNames[type]);
			Debug.Log (OBBPackageInfo.bundleGroupNames [type] + " bundle loaded");
			yield return null;
		}
	}
	
}
