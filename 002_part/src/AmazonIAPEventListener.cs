using UnityEngine;

/// <summary>
/// Takes the Amazon purchasing manager's results and hands them to the product that is being
/// bought: PurchaseHandler.startTask sets productToUpdate before it asks for the purchase.
/// </summary>
[System.Serializable]
public class AmazonIAPEventListener : MonoBehaviour
{
	public GameObject productToUpdate;

	public void OnEnable()
	{
		AmazonIAPManager.purchaseSuccessfulEvent += purchaseSuccessfulEvent;
		AmazonIAPManager.purchaseFailedEvent += purchaseFailedEvent;
	}

	public void OnDisable()
	{
		AmazonIAPManager.purchaseSuccessfulEvent -= purchaseSuccessfulEvent;
		AmazonIAPManager.purchaseFailedEvent -= purchaseFailedEvent;
	}

	void purchaseSuccessfulEvent(string sku)
	{
		Debug.Log("purchaseSuccessfulEvent: " + sku);
		productToUpdate.SendMessage("SuccessProcess");
	}

	void purchaseFailedEvent(string reason)
	{
		Debug.Log("purchaseFailedEvent: " + reason);
		productToUpdate.SendMessage("FailProcess");
	}
}
