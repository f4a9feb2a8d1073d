// Stands in for the GooglePlayDownloader plug-in (the expansion-file download of the Google Play
// build): there is no store and no expansion file to be had here, so the fetch only says so.
using UnityEngine;

public static class GooglePlayDownloader
{
	public static void FetchOBB()
	{
		Debug.LogWarning("GooglePlayDownloader.FetchOBB: no expansion download here");
	}
}
