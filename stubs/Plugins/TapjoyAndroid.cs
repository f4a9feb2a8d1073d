// Stands in for the Tapjoy offer-wall plug-in: the offer wall can't be had here, so it shows
// nothing, sells nothing and reports no tap points (through getTapPointsSucceededEvent on the next
// frame, as the plug-in answers).
using System;
using UnityEngine;

public static class TapjoyAndroid
{
	public static event Action<int> getTapPointsSucceededEvent;

	public static void getTapPoints() { Engine.NextFrame(() => getTapPointsSucceededEvent?.Invoke(0)); }
	public static void showOffers() { Debug.Log("[tapjoy] no offer wall here"); }
	public static void showVirtualGoods() { Debug.Log("[tapjoy] no virtual goods here"); }
	public static void getPurchasedItems() { }
	public static void checkForVirtualGoods() { }
	public static void enablePaidAppWithActionID(string actionId) { Debug.Log("[tapjoy] paid app action " + actionId); }
}
