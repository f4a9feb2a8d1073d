// Stands in for the Amazon in-app purchasing plug-in (AmazonIAP with its AmazonIAPManager). There is
// no store here: every purchase request answers unpaid, raised through the manager's failure event
// on the next frame as the plug-in reports the store's answer. The manager's callbacks are what the
// store calls; only a test's own call makes one succeed.
using System;
using UnityEngine;

public static class AmazonIAP
{
	public static void initiatePurchaseRequest(string sku)
	{
		Debug.Log("[billing] purchase request " + sku);
		Engine.NextFrame(() => AmazonIAPManager.purchaseFailed(sku));
	}
}

public class AmazonIAPManager : MonoBehaviour
{
	public static event Action<string> purchaseSuccessfulEvent;
	public static event Action<string> purchaseFailedEvent;

	public static void purchaseSuccessful(string sku) { purchaseSuccessfulEvent?.Invoke(sku); }
	public static void purchaseFailed(string reason) { purchaseFailedEvent?.Invoke(reason); }
}
