// Stands in for the Google Play in-app billing plug-in (IABAndroid with its IABAndroidManager).
// There is no store here: every purchase answers unpaid, raised through the manager's failure
// event on the next frame as the plug-in reports the store's answer, and a restore gives nothing
// back. The manager's callbacks are what the store calls; only a test's own call makes one succeed.
using System;
using UnityEngine;

public static class IABAndroid
{
	public static void purchaseProduct(string productId)
	{
		Debug.Log("[billing] purchase " + productId);
		Engine.NextFrame(() => IABAndroidManager.purchaseFailed("unpaid: no store here (" + productId + ")"));
	}

	public static void restoreTransactions()
	{
		Debug.Log("[billing] restore");
		Engine.NextFrame(() => IABAndroidManager.restoreTransactionsFinished());
	}
}

public class IABAndroidManager : MonoBehaviour
{
	public static event Action<string> purchaseSucceededEvent;
	public static event Action<string> purchaseFailedEvent;
	public static event Action restoreTransactionsFinishedEvent;

	public static void purchaseSucceeded(string productId) { purchaseSucceededEvent?.Invoke(productId); }
	public static void purchaseFailed(string error) { purchaseFailedEvent?.Invoke(error); }
	public static void restoreTransactionsFinished() { restoreTransactionsFinishedEvent?.Invoke(); }
}
