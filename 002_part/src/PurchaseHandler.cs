using System.Collections;
using UnityEngine;

[System.Serializable]
public class PurchaseHandler : MonoBehaviour {
	public IABAndroidManager IABAndroidManager;				//Handles interaction with person, is private between purchases
	public IABAndroidEventListener IABEventListener;		//Handles result info once purchase is complete
	public AmazonIAPManager AmazonIAPManager;				//Handles interaction with person, is shared between all amazon IAP managers
	public AmazonIAPEventListener AmazonIAPEventListener;	//Handles result info once purchase is complete

	//Names of the Google and Amazon IAP
	public string storeName = "com.lanvavia.ARX160Free.shootingrange2";
	public string amazonSkuName = "weaponpack.allied";
	
	//Name of the product used to retrieve and update the ownership
	public string productName = "arx_accessories";
	
	//Store the results as an eventual retrieval if the owner has switched Android products
	private int ownership;
	
	public GameObject constructorObject;		//The parent gameObject of all purchase buttons. Used to lock and unlock access to Panels.
	public bool purchasing = false;				//Was the user in the process of making a purcahse
	public GUITexture[] iconsToUpdate;			//Array that holds all the icons to change once unlocked
	
	public GameObject itunesLoader;
	public GameObject itunesError;				//Error message that appears once purchase is canceled or times out
	public GameObject packLockIcon;				//Weapon Locked Icon
	
	//Does the item turn to a disabled solid object, or is this the main unlocker?
	public bool removeButtonAfterPurchase = false;
	
	//Variables used to maintain is this a main unlocker
	public int hasInitialised;
	public GameObject bannerToUpdate;		//Handles main unlocker banner to convert once accessed
	
	public void OnEnable() {
		// GetInt returns 0 for a missing key, so only a stored 1 restores ownership and reapplies
		// the unlocked state on every enable.
		ownership = PlayerPrefs.GetInt(productName);
		if(ownership == 1)
			SuccessProcess();
	}
	
	//Callback when the purchase process is successful
	public void SuccessProcess() {
		// Default SendMessage options require a receiver on constructorObject.
		constructorObject.SendMessage("DelayInput");
		
		PlayerPrefs.SetInt(productName, 1);
		ownership = 1;
			
		updateOtherButtons();
		//Remove the main unlocker upon purchase
		//Otherwise sned confirmation to guis following option
		if( removeButtonAfterPurchase == true)
		{
			guiTexture.enabled = false;
			gameObject.active = false;
		}
		else
		{
			// DontRequireReceiver lets objects without a PurchaseSuccess handler pass silently.
			gameObject.SendMessage("PurchaseSuccess", SendMessageOptions.DontRequireReceiver);
		}
			
		packLockIcon.guiTexture.enabled = false;
		bannerToUpdate.guiTexture.enabled = false;
		
		// Cleared last, so startTask stays blocked until every step above completes.
		PlayerPrefs.SetInt("IsPurchasing", 0);
	}
	
	//Callback when the purchase process has failed
	public IEnumerator FailProcess() {
		itunesError.active = true;
		// The flag is reset only after the message hides, so taps during these 3.5 seconds are
		// ignored.
		yield return new WaitForSeconds(3.5f);
		itunesError.active = false;
		
		PlayerPrefs.SetInt("IsPurchasing", 0);
	}
	
	//Callback when the purchase process was canceled
	public IEnumerator CancelProcess() {
		itunesError.active = true;
		yield return new WaitForSeconds(1);
		itunesError.active = false;

		PlayerPrefs.SetInt("IsPurchasing", 0);
	}
	
	public void startTask() {
		// IsPurchasing lives in PlayerPrefs, so one pending purchase blocks every handler until a
		// success, fail or cancel callback resets it.
		if(PlayerPrefs.GetInt("IsPurchasing") == 0)
		{
			PlayerPrefs.SetInt("IsPurchasing", 1);
			if (!Application.isEditor) {
				// Call a purchase with the objects key
				// Do the same with the Amazon IAP Manager
				if(PlayerPrefs.GetInt("IsGoogleProject") == 1)
				{
					// Set before the purchase call so the listener's result reaches this object.
					IABEventListener.productToUpdate = gameObject;
					IABAndroid.purchaseProduct(storeName);
				}
				else
				{
					AmazonIAPEventListener.productToUpdate = gameObject;
					AmazonIAP.initiatePurchaseRequest(amazonSkuName);
				}
			} else {
				int num = 1;
				if (num == 1) {
					Debug.Log("Fake Success");
					 // For Testing Locks Only
					SuccessProcess();
				} else  {
					Debug.Log("Fake Failure");
					// For Testing Locks Only
					StartCoroutine(FailProcess());
				}
			}
		}
	}
	
	//Update all gui textures once purchased
	public void updateOtherButtons() {
		foreach (GUITexture image in iconsToUpdate) {
			// Same tint as UpdateOwnership.updateOwnership applies.
			image.color = new Vector4(0.5f,0.5f,0.5f,0.5f);
		}
	}
}
