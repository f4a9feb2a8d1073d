/*
 * In Awake, asks the Google Play downloader to fetch the expansion file. Start then waits two
 * seconds, opens an asset bundle inside the OBB on external storage through WWW, and logs either
 * the load error or whether the bundle contains a named asset.
 */
using System;
using UnityEngine;

[Serializable]
public class TestBundleScript : MonoBehaviour
{
    public TestBundleScript()
    {
    }
    
    public void Awake()
    {
        this.DownloadObb();
    }
    
    public void DownloadObb()
    {
        Debug.Log("Fetch OBB Now Please, or use it from SD Card");
        GooglePlayDownloader.FetchOBB();
    }
    
    public System.Collections.IEnumerator Start()
    {
        yield return new WaitForSeconds(2f);
        Debug.Log("FUCK YEAH HERE WE GOOOOOOOO");
        WWW www = new WWW("jar:file:///mnt/sdcard/Android/obb/com.lanvavia.gunclub/main.25.com.lanvavia.gunclub.obb!/GunTextures.unity3d");
        yield return www;
        if (www.error != null)
        {
            Debug.Log(www.error);
        }
        else
        {
            AssetBundle loadingBundle = www.assetBundle;
            // Waits three frames before querying the bundle.
            yield return null;
            yield return null;
            yield return null;
            Debug.Log("Does the bundle contain this:" + loadingBundle.Contains("AA12Sheet"));
        }
    }
    
    public void Update()
    {
    }
}
