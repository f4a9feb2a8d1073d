#if UNITY_ANDROID
using UnityEngine;
#endif

public class FlurryAndroid {

	public static bool LOG_ENABLED = false;
		
	public static void setReportLocation(bool reportLocation) {
	}
	
	public static void setContinueSessionMillis(long milliseconds) {
#if UNITY_ANDROID
		if (LOG_ENABLED) {
			setAndroidFlurryAgentLogEnabled (LOG_ENABLED);
			setAndroidFlurryAgentLogLevel (FlurryLogLevel.Verbose);
			setAndroidFlurryAgentLogEvents (true);
		}
		
		AndroidJavaClass ajc = new AndroidJavaClass ("com.flurry.android.FlurryAgent");
		ajc.CallStatic ("setContinueSession",milliseconds);
#endif
	}
	
	public static void setReportLocation() {
#if UNITY_ANDROID
		setAndroidFlurryAgentReportLocation (false);
#endif
	}
	
	#region Calls made to the FlurryAgent Class

	public static void onStartSession(string apiKey) {
#if UNITY_ANDROID
        var unityClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        var unityActivity = unityClass.GetStatic<AndroidJavaObject>("currentActivity");

		AndroidJavaObject unityContext = unityActivity.Call<AndroidJavaObject>("getApplicationContext");
		
		AndroidJavaClass ajc = new AndroidJavaClass ("com.flurry.android.FlurryAgent");
		ajc.CallStatic ("onStartSession",unityContext,apiKey);
#endif
	}

	public static void onEndSession() {	
#if UNITY_ANDROID
        var unityClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        var unityActivity = unityClass.GetStatic<AndroidJavaObject>("currentActivity");

		AndroidJavaObject unityContext = unityActivity.Call<AndroidJavaObject>("getApplicationContext");
		
		AndroidJavaClass ajc = new AndroidJavaClass ("com.flurry.android.FlurryAgent");
		ajc.CallStatic ("onEndSession",unityContext);
#endif	
	}

	public static void setUserID (string userID) {
#if UNITY_ANDROID
		setAndroidFlurryAgentUserId (userID);
#endif
	}

	public static void logEvent(string eventId) {
#if UNITY_ANDROID
		logAndroidEvent (eventId);
#endif		
	}

	public static void logEvent(string eventId, bool timedEvent) {
#if UNITY_ANDROID
		logAndroidTimedEvent (eventId, timedEvent);
#endif
	}

	public static void onError (string errorID, string message, string errorClass) {
#if UNITY_ANDROID
		logAndroidError(errorID,message,errorClass);
#endif
	}

	public static void logEvent(string eventId, System.Collections.Generic.Dictionary<string, string> parameters) {
#if UNITY_ANDROID
		logAndroidParameterEvent(eventId, parameters);
#endif
	}

	public static void onPageView() {
#if UNITY_ANDROID
		onAndroidPageView ();
#endif
	}
	
	public static string getReleaseVersion() {
#if UNITY_ANDROID
		return getAndroidReleaseVersion();
#endif
		return "1.0";
	}
	
	#endregion

#if UNITY_ANDROID

	#region Android-based Helper Methods

	private static void setAndroidFlurryAgentUserId(string userId) {
		AndroidJavaClass ajc = new AndroidJavaClass ("com.flurry.android.FlurryAgent");
		ajc.CallStatic ("setUserId",userId);
	}
	
	private static void setAndroidFlurryAgentLogEnabled(bool logEnll) {
		AndroidJavaClass ajc = new AndroidJavaClass ("com.flurry.android.FlurryAgent");
		ajc.CallStatic ("setCaptureUncaughtExceptions",logEnll);
		ajc.CallStatic ("setLogEnabled",logEnll);
	}
	
	private static void setAndroidFlurryAgentLogLevel(FlurryLogLevel logLevel) {
		AndroidJavaClass ajc = new AndroidJavaClass ("com.flurry.android.FlurryAgent");
		ajc.CallStatic ("setLogLevel",(int)logLevel);
	}
	
	private static void setAndroidFlurryAgentLogEvents(bool eventNames) {
		AndroidJavaClass ajc = new AndroidJavaClass ("com.flurry.android.FlurryAgent");
		ajc.CallStatic ("setLogEvents", eventNames);
	}

	private static void setAndroidFlurryAgentReportLocation(bool reportLocation) {
		AndroidJavaClass ajc = new AndroidJavaClass ("com.flurry.android.FlurryAgent");
		ajc.CallStatic ("setReportLocation",reportLocation);
	}
		
	private static void logAndroidEvent(string eventId) {
		AndroidJavaClass ajc = new AndroidJavaClass ("com.flurry.android.FlurryAgent");
		ajc.CallStatic ("logEvent",eventId);
	}
	
	private static void logAndroidTimedEvent(string eventId, bool timedEvent) {
		AndroidJavaClass ajc = new AndroidJavaClass ("com.flurry.android.FlurryAgent");
		ajc.CallStatic ("logEvent",eventId,timedEvent);
	}

	private static void logAndroidError(string errorID, string message, string errorClass) {
		AndroidJavaClass ajc = new AndroidJavaClass ("com.flurry.android.FlurryAgent");
		ajc.CallStatic ("onError",errorID, message, errorClass);
	}

	private static void logAndroidParameterEvent(string eventId, System.Collections.Generic.Dictionary<string, string> parameters) {
		AndroidJavaObject jo = new AndroidJavaObject("java.util.HashMap");
		foreach (System.Collections.Generic.KeyValuePair<string, string> entry in parameters) {
			jo.Call<AndroidJavaObject> ("put",entry.Key,entry.Value);
		}

		AndroidJavaClass ajc = new AndroidJavaClass ("com.flurry.android.FlurryAgent");
		ajc.CallStatic ("logEvent",eventId, jo);
	}

	private static void onAndroidPageView() {
		AndroidJavaClass ajc = new AndroidJavaClass ("com.flurry.android.FlurryAgent");
		ajc.CallStatic ("onPageView");
	}
	
	private static string getAndroidReleaseVersion() {
		AndroidJavaClass ajc = new AndroidJavaClass ("com.flurry.android.FlurryAgent");
		return ajc.CallStatic <string>("getReleaseVersion");
	}

	#endregion

#endif

}
