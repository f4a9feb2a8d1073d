/*
 * Ties the GUITexture's image to the component's enabled state: enabling loads resourceName from
 * Resources, and disabling swaps in the BlackNull resource and forces a garbage collection.
 */
using System;
using UnityEngine;

[Serializable]
public class LoadResourceTexture : MonoBehaviour
{
    public string resourceName;
    public LoadResourceTexture()
    {
    }
    
    public void OnEnable()
    {
        ((Component) this).guiTexture.texture = (Texture) Resources.Load(this.resourceName);
    }
    
    public void OnDisable()
    {
        Debug.Log((object) "REsetting Texture");
        ((Component) this).guiTexture.texture = (Texture) Resources.Load("BlackNull");
        GC.Collect();
    }
}
