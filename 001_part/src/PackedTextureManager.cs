/*
 * On Awake, fills in missing textures on this object and its direct children. After reading the
 * IsGoogleProject preference, it collects the instanced materials with no main texture from each
 * child's renderer and then from its own. It then loads textures of the same names through
 * OBBPackageInfo from the group set in assetBundleWithTextures.
 */
using System;
using System.Collections;
using UnityEngine;

public class PackedTextureManager : MonoBehaviour
{
	/// <summary>
	/// Its fourteen values match the first fourteen groups in OBBPackageInfo by number.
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
			// Enumerating a Transform visits only its direct children; a child without a renderer
			// makes child.renderer null and throws here.
			foreach (Transform child in this.gameObject.transform) {
				foreach (Material mat in child.renderer.materials) {
					if(mat.mainTexture == null){
						nullTextureMaterials.Add(mat);
					}
				}
			}
			
			foreach (Material mat in this.gameObject.renderer.materials) {
				if(mat.mainTexture == null){
					nullTextureMaterials.Add(mat);
				}
			}
			
			foreach( UnityEngine.Object go in nullTextureMaterials ){
				
				// Strips the " (Instance)" suffix so that the name matches a texture; without that
				// suffix Substring throws.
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
			foreach (Transform child in this.gameObject.transform) {
				foreach (Material mat in child.renderer.materials) {
					if(mat.mainTexture == null){
						nullTextureMaterials.Add(mat);
					}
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
