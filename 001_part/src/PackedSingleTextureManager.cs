/*
 * On Awake, fills in missing textures on this object's own renderer. It reads the IsGoogleProject
 * preference, gathers the instanced materials that have no main texture, and loads a texture of
 * the same name through OBBPackageInfo from the group set in assetBundleWithTextures.
 */
using System;
using System.Collections;
using UnityEngine;

public class PackedSingleTextureManager : MonoBehaviour
{
	/// <summary>
	/// Cast to int to index OBBPackageInfo's arrays, so AudioPackThemes, value 14, selects the
	/// entry at index 14, "AA12GunTextures".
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
		AudioPackThemes,
	};

	public bundleGroups assetBundleWithTextures;
	public bool isGoogleProject;

  


	private void Awake ()
	{
		if (PlayerPrefs.GetInt ("IsGoogleProject") == 1) {
			isGoogleProject = true;
		} else {
			isGoogleProject = false;
		}

		if (isGoogleProject) {
			ArrayList nullTextureMaterials = new ArrayList();
			foreach (Material mat in this.gameObject.renderer.materials) {
				if(mat.mainTexture == null){
					nullTextureMaterials.Add(mat);
				}
			}
	
			
			foreach (Material mat in this.gameObject.renderer.materials) {
				if(mat.mainTexture == null){
					nullTextureMaterials.Add(mat);
				}
			}
			
			foreach( UnityEngine.Object go in nullTextureMaterials ){
				
				// Instanced materials carry a " (Instance)" suffix, which is cut off here; a name
				// without it makes IndexOf return -1, and Substring then throws.
				string tempMatName = go.name.Substring( 0, go.name.IndexOf(" (Instance)") );
				// Outside the editor LoadTexture applies the preference; inside it
				// LoadTextureEditor reads the bundle slot directly.
				if(!Application.isEditor){
					(go as Material).mainTexture = OBBPackageInfo.LoadTexture( (int)assetBundleWithTextures, tempMatName );
				}else{
					(go as Material).mainTexture = OBBPackageInfo.LoadTextureEditor( (int)assetBundleWithTextures, tempMatName );
				}
			}
		}else{
			ArrayList nullTextureMaterials = new ArrayList();
			foreach (Material mat in this.gameObject.renderer.materials) {
				if(mat.mainTexture == null){
					nullTextureMaterials.Add(mat);
				}
			}
			
			
			foreach (Material mat in this.gameObject.renderer.materials) {
				if(mat.mainTexture == null){
					nullTextureMaterials.Add(mat);
				}
			}
			
			foreach( UnityEngine.Object go in nullTextureMaterials ){
				
				string tempMatName = go.name.Substring( 0, go.name.IndexOf(" (Instance)") );
			
					(go as Material).mainTexture = OBBPackageInfo.LoadTexture( (int)assetBundleWithTextures, tempMatName );

			}
			
		}
	}
}
