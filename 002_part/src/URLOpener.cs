/*
 * Runs as a coroutine: when openInApp is set it only shows pageToLoad for 0.2 seconds and hides it
 * again; otherwise it logs an event and opens webpage externally.
 */
using System.Collections;
using UnityEngine;

[System.Serializable]
public class URLOpener : MonoBehaviour {
	public string webpage = "http://www.studio.example";
	public bool openInApp = false;
	
	public bool tempLoadingPage = false;
	public GameObject pageToLoad;
	
	public IEnumerator startTask() {
		if(openInApp == true)
		 {
		 	if(tempLoadingPage == true)
		 	{
		 		pageToLoad.SetActiveRecursively(true);
		 		yield return new WaitForSeconds(0.2f);
		 	}
		 	
		 	// The same flag is checked again, so the page is hidden only when it was shown.
		 	if(tempLoadingPage == true)
		 	pageToLoad.SetActiveRecursively(false);
		 }
		 else
		 {
		 	FlurryAndroid.logEvent("Hit News Button",false);
		 	Application.OpenURL(webpage);
		 }
	}
}
