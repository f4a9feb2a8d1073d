using UnityEngine;

/// <summary>
/// Takes the Google Play billing manager's results and hands them to the product that is being
/// bought: PurchaseHandler.startTask sets productToUpdate before it asks for the purchase.
/// </summary>
[System.Serializable]
public class IABAndroidEventListener : MonoBehaviour
{
	public GameObject productToUpdate;

	public void OnEnable()
	{
		IABAndroidManager.purchaseSucceededEvent += purchaseSucceededEvent;
		IABAndroidManager.purchaseFailedEvent += purchaseFailedEvent;
	}

	public void OnDisable()
	{
		IABAndroidManager.purchaseSucceededEvent -= purchaseSucceededEvent;
		IABAndroidManager.purchaseFailedEvent -= purchaseFailedEvent;
	}

	void purchaseSucceededEvent(string productId)
	{
		Debug.Log("purchaseSucceededEvent: " + productId);
		productToUpdate.SendMessage("SuccessProcess");
	}

	void purchaseFailedEvent(string error)
	{
		Debug.Log("purchaseFailedEvent: " + error);
		productToUpdate.SendMessage("FailProcess");
	}
}
