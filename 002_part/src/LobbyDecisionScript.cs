/*
 * Turns a mouse release on a lobby button into a purchase flow. Each frame, Update handles a
 * release only while buttonActive is set and the shared lobby lock is clear. If the product's
 * PlayerPrefs key is 1, a click sends a shortcut. Otherwise the first click opens a choice panel,
 * and a later click inside the panel starts either a coin purchase or the store task.
 * ResetDecision and the cancel area close the panel.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class LobbyDecisionScript : MonoBehaviour  {
	/// <summary>
	/// PlayerPrefs key for this product, where a stored value of 1 means it is owned and no panel
	/// opens.
	/// </summary>
	public string productName;
	/// <summary>
	/// Least CurrentCoins balance that enables the coin option; with the default 200, a balance of
	/// 150 shows the disabled texture.
	/// </summary>
	public int coinPurchaseAmount;
	public int allAccessPurchaseAmount;
	public GUITexture decisionTexture;
	public GUITexture googleTexture;
	public Texture2D googleEnabledTexture;
	public Texture2D amazonEnabledTexture;
	public GUITexture clubCoinsTexture;
	public Texture2D clubCoinsEnabled;
	public Texture2D clubCoinsDisabled;
	public bool isDecision;
	public GameObject constructorObject;
	public GameObject displayIcon;
	public bool buttonActive;
	public bool makesSound = true;
	public bool gettingPoints;
	public AudioClip clickSound;

	/// <summary>
	/// Set only when the panel opens, so it reflects the coin balance at that moment rather than at
	/// the later click.
	/// </summary>
	public bool clubCoinsCanPurchase;
	/// <summary>
	/// Clicks are ignored unless the CurrentPageMemory preference equals this value.
	/// </summary>
	public int pageToActivate;
	public bool bannerActive;

	public bool coinOverlayActive;

	public GameObject itunesLoader;
	public GameObject itunesError;
	public GameObject coinOverlay;
	public GameObject notEnoughCoins;

	public GUITexture purchaseCancel;

	public LobbyLockScript lobbyLock;
		 
	/// <summary>
	/// Any values serialized in the inspector replace these defaults.
	/// </summary>
	public LobbyDecisionScript()  {
		productName = "testAllied";
		coinPurchaseAmount = 200;
		allAccessPurchaseAmount = 2000;
		buttonActive = true;
		makesSound = true;
	}

	public virtual void  Awake (){

		googleEnabledTexture = Resources.Load("GunSelection/Purchasing_GoogleOn") as Texture2D;
		amazonEnabledTexture = Resources.Load("GunSelection/Purchasing_AmazonOn") as Texture2D;
		clickSound = Resources.Load("GunSelection/lobby_ClickSound") as AudioClip;

	}
		
	public virtual void  ActivateBanner (){

		bannerActive = true;
	}
		
	public virtual void  DeactivateBanner (){

		bannerActive = false;
	}
	/// <summary>
	/// Acts only while the panel is open, then asks the constructor object to resume auto
	/// scrolling, and the message is dropped if nothing receives it.
	/// </summary>
	public virtual void  ResetDecision (){

		if (isDecision)
		{	
			isDecision = false;
			decisionTexture.guiTexture.enabled = false;
			clubCoinsTexture.guiTexture.enabled = false;
			googleTexture.guiTexture.enabled = false;
			constructorObject.SendMessage("EnableAutoScroll", SendMessageOptions.DontRequireReceiver);
		}
	}

	public virtual void  Update (){

		bool boolTempVar = true;

		// Reacts to the primary button's release, and nothing is handled while the lobby lock flag
		// is set.
		if(Input.GetMouseButtonUp(0) && buttonActive && !lobbyLock.delayLobbyLock)
		{
			Vector2 tempPropertyValue129 = (Vector2)Input.mousePosition;
			// A click on the cancel area closes the panel unless the point also lies on this
			// button, which the branch below then handles.
			if(isDecision && purchaseCancel.guiTexture.HitTest(tempPropertyValue129) && !this.guiTexture.HitTest(tempPropertyValue129))
			{
				isDecision = false;
				decisionTexture.guiTexture.enabled = false;
				clubCoinsTexture.guiTexture.enabled = false;
				googleTexture.guiTexture.enabled = false;
				if (makesSound)
					Camera.main.audio.PlayOneShot(clickSound);

			}
			if(this.guiTexture.HitTest(tempPropertyValue129)  && PlayerPrefs.GetInt("CurrentPageMemory") == pageToActivate)
			{
				// For an owned product the shortcut message goes out only while the banner is
				// active.
				if(PlayerPrefs.GetInt(productName) == 1)
				{
					if (makesSound)
						Camera.main.audio.PlayOneShot(clickSound);

					if(bannerActive)
						constructorObject.SendMessage("Shortcut", productName); 
				}
				else if(isDecision)
				{
					// The coin option proceeds only if the panel was opened with enough coins.
					if(clubCoinsTexture.guiTexture.HitTest(tempPropertyValue129) && clubCoinsCanPurchase == boolTempVar)
					{
						if (makesSound)
							Camera.main.audio.PlayOneShot(clickSound);

						isDecision = false;
						decisionTexture.guiTexture.enabled = false;
						clubCoinsTexture.guiTexture.enabled = false;
						googleTexture.guiTexture.enabled = false;

						if (makesSound)
							Camera.main.audio.PlayOneShot(clickSound);

						CoinPurchase();

					}
					if(googleTexture.guiTexture.HitTest(tempPropertyValue129))
					{
						if (makesSound)
							Camera.main.audio.PlayOneShot(clickSound);

						decisionTexture.guiTexture.enabled = false;
						clubCoinsTexture.guiTexture.enabled = false;
						googleTexture.guiTexture.enabled = false;
						isDecision = false;
						decisionTexture.guiTexture.enabled = false;
						clubCoinsTexture.guiTexture.enabled = false;
						googleTexture.guiTexture.enabled = false;

						if (makesSound)
							Camera.main.audio.PlayOneShot(clickSound);

						// Clears the purchasing flag before asking receivers on this object to run
						// startTask.
						PlayerPrefs.SetInt("IsPurchasing", 0);
						this.gameObject.SendMessage("startTask", SendMessageOptions.DontRequireReceiver);

					}
				}
				else {

					if (makesSound)
						Camera.main.audio.PlayOneShot(clickSound);

					// The first click on an unowned product shows the panel, and the store button
					// texture is chosen by the IsGoogleProject preference.
					decisionTexture.guiTexture.enabled = true;
					googleTexture.guiTexture.enabled = true;
					if( PlayerPrefs.GetInt("IsGoogleProject") == 1 )
						googleTexture.guiTexture.texture = googleEnabledTexture; 	
					else
						googleTexture.guiTexture.texture = amazonEnabledTexture; 							

					if(PlayerPrefs.GetInt("CurrentCoins") >= coinPurchaseAmount)
					{		
						clubCoinsTexture.guiTexture.enabled = true;
						clubCoinsTexture.texture = clubCoinsEnabled; 							
						clubCoinsCanPurchase = true;
					}
					else
					{
						clubCoinsTexture.guiTexture.enabled = true;
						clubCoinsTexture.texture = clubCoinsDisabled; 							
						clubCoinsCanPurchase = false;
					}
					isDecision = true;

				}
			}
		}
	}



	public virtual void  CoinPurchase (){

		TapjoyAndroid.showVirtualGoods();
	}


	/// <summary>
	/// The wait takes effect only when this runs through StartCoroutine, which re-enables input
	/// about 0.1 seconds later.
	/// </summary>
	public virtual IEnumerator  ActivateButton (){

		yield return new WaitForSeconds(0.1f);
		buttonActive = true;
	}
		
	public virtual void  DeactivateButton (){

		buttonActive = false;	
	}
	public virtual void  Main (){}
}
