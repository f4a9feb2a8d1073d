/*
 * Sets this object's GUITexture to a half-grey, half-transparent colour when updateOwnership is
 * called.
 */
using UnityEngine;

[System.Serializable]
public class UpdateOwnership : MonoBehaviour {
	public string imageName;
	
	public void updateOwnership() {
		Debug.Log ( "changing guitexture to undark Version");
		guiTexture.color = new Vector4(0.5f,0.5f,0.5f,0.5f);
	}
}
