/*
 * Keeps the store screen's coin balance, scrolling banners and purchase unlocks in step with the
 * values saved in PlayerPrefs. The balance is written under "CurrentCoins", from the TapjoyAndroid
 * points query or a fixed editor value, and ShowCoinAmount reads it back to draw it, counting up
 * on the first display only. Timer coroutines step two banner strips through numbered stop
 * positions, and hold flags pause that stepping. unlockTapjoyPurchase, MarketRestore and
 * AmazonRestore each turn a different product naming scheme into the same "test…" PlayerPrefs
 * flags and "SuccessProcess" messages, so a pack unlocks the same way whichever path grants it.
 * Main caches the transforms of the GUI screens.
 */
using Boo.Lang.Runtime;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class gunrack4constructor : MonoBehaviour
{
    public virtual IEnumerator AnimateWhatsNewButton()
    {
        // Caches the transform once so each loop pass reads and writes the same object.
        Transform whatsNewButtonTransform = whatsNewButton.transform;
        // The loop ends only when y is exactly 0.895, so the button must land on that value for
        // the coroutine to finish.
        while (whatsNewButtonTransform.position.y != 0.895f)
        {
            Vector3 position = whatsNewButtonTransform.position;
            // Lerp moves a fraction of the remaining gap each pass: with deltaTime 0.016 the
            // factor is 0.112, so about 11% of the distance left to 0.895 is covered per step and
            // the motion slows as it nears the target.
            position.y = Mathf.Lerp(whatsNewButtonTransform.position.y, 0.895f, Time.deltaTime * 7);
            whatsNewButtonTransform.position = position;
            // Waits about one 60 fps frame between steps, independent of the actual frame rate.
            yield return new WaitForSeconds(0.016f);
        }

        yield break;
    }

    public virtual void ChangeSlideAbility(bool changeTo)
    {
        canSlide = changeTo;
    }

    public virtual void CheckPurchases()
    {
    }

    public virtual void ShowCoinAmount()
    {
        // Reads the balance saved by GetTapPoints; GetInt gives 0 when the key has never been
        // written.
        int @int = PlayerPrefs.GetInt("CurrentCoins");
        // Only the first call after firstLoad is set animates the count; later calls write the
        // number at once.
        if (firstLoad)
        {
            StartCoroutine_Auto(CountUpCoins(@int));
        }
        else
        {
            CoinDisplay(@int);
        }

        // Cleared whichever branch ran, so a second call never restarts the count-up coroutine.
        firstLoad = false;
        // Balances of 100 or more draw in the yellow material, 99 or less in grey.
        if (@int > 99)
        {
            coinText.guiText.material = yellowFontMaterial;
        }
        else
        {
            coinText.guiText.material = greyFontMaterial;
        }
    }

    public virtual IEnumerator GetTapPoints()
    {
        // In the editor the points service is skipped and a fixed balance is used instead.
        if (!Application.isEditor)
        {
            // Offline, no query is made and the last saved balance is shown.
            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                ShowCoinAmount();
            }
            else
            {
                // The request's answer is not awaited; the coroutine waits half a second and then
                // reads whatever value TapjoyListener.coins holds at that moment.
                TapjoyAndroid.getTapPoints();
                yield return new WaitForSeconds(0.5f);
                coins = TapjoyListener.coins;
                // Saved before ShowCoinAmount runs because that method reads the balance back from
                // PlayerPrefs rather than from coins.
                PlayerPrefs.SetInt("CurrentCoins", coins);
                // gettingPoints is cleared only on this online path; the offline and editor paths
                // leave it as it was.
                gettingPoints = false;
                ShowCoinAmount();
                // This colour choice uses a threshold above 200 and sets the font's material,
                // separate from the guiText material ShowCoinAmount picks with its 99 threshold.
                if (coins > 200)
                {
                    coinText.font.material = yellowFontMaterial;
                }
                else
                {
                    coinText.font.material = greyFontMaterial;
                }

                yield return new WaitForSeconds(1);
            }
        }
        else
        {
            // 101 is above ShowCoinAmount's 99 threshold, so in the editor the balance shows in
            // yellow.
            coins = 101;
            PlayerPrefs.SetInt("CurrentCoins", coins);
            ShowCoinAmount();
        }
    }

    public virtual IEnumerator FadeInDisplay()
    {
        // i climbs by 0.01 per frame and alpha is twice i, so alpha goes from 0 to about 1.0 over
        // roughly 51 frames.
        float i = 0;
        while (i < 0.51f)
        {
            Color color = coinText.material.color;
            color.a = i * 2;
            coinText.material.color = color;
            // Yields before the increment, so the alpha of 0 is shown for one frame first.
            yield return null;
            i += 0.01f;
        }

        // Flags are set only after the fade loop ends; while the fade runs coinDisplayAnimating
        // keeps whatever value the caller gave it.
        coinDisplayAnimating = false;
        coinDisplayShown = true;
    }

    /// <summary>
    /// Writes the number straight to the text with no animation; used for every display after the
    /// first.
    /// </summary>
    public virtual void CoinDisplay(int tempAmount)
    {
        coinText.text = tempAmount.ToString();
    }

    /// <summary>
    /// Shows one more number per frame from 0 up to tempAmount, then the exact amount.
    /// </summary>
    public virtual IEnumerator CountUpCoins(int tempAmount)
    {
        int shownCoins;
        // At 100 or more the count runs in two loops: 0 through 100, then 100 through tempAmount.
        // For 150 that is 101 frames, then 51 frames starting again at 100, so 100 is shown on two
        // frames.
        if (tempAmount >= 100)
        {
            shownCoins = 0;
            while (shownCoins <= 100)
            {
                coinText.text = shownCoins.ToString();
                yield return null;
                shownCoins++;
            }

            shownCoins = 100;
            while (shownCoins <= tempAmount)
            {
                coinText.text = shownCoins.ToString();
                yield return null;
                shownCoins++;
            }

            // Final write leaves the exact amount on screen after the last loop pass.
            coinText.text = tempAmount.ToString();
        }
        else
        {
            shownCoins = 0;
            // For a negative amount this loop does not run and only the final line below writes
            // the number.
            while (shownCoins <= tempAmount)
            {
                coinText.text = shownCoins.ToString();
                yield return null;
                shownCoins++;
            }

            coinText.text = tempAmount.ToString();
        }
    }

    /// <summary>
    /// Maps a banner key to a gun page, logs which banner was used, and blanks the overlay screens
    /// for most keys.
    /// </summary>
    public virtual void Shortcut(string toPage)
    {
        // A fresh dictionary per call, so one shortcut's "From" entry never carries into the next
        // log event.
        dict = new Dictionary<string, string>();
        // Stays true for any key not listed below, so an unknown key still logs an empty event and
        // clears the screens, but changes no page.
        bool clearScreens = true;
        string key = toPage;
        // The start menu keeps the current screen textures and logs no "From" entry.
        if (key == "startMenu")
        {
            StartCoroutine_Auto(ChangeGunPage(0));
            clearScreens = false;
        }
        else if (key == "testAllied")
        {
            // The "test…" keys here are the same strings used as unlock flag names in PlayerPrefs
            // by the purchase methods below, each pointing to its own page number.
            StartCoroutine_Auto(ChangeGunPage(7));
            dict.Add("From", "inAppBanner");
        }
        else if (key == "testAxis")
        {
            StartCoroutine_Auto(ChangeGunPage(8));
            dict.Add("From", "inAppBanner");
        }
        else if (key == "testHeavy")
        {
            StartCoroutine_Auto(ChangeGunPage(9));
            dict.Add("From", "inAppBanner");
        }
        else if (key == "testSwat")
        {
            StartCoroutine_Auto(ChangeGunPage(11));
            dict.Add("From", "inAppBanner");
        }
        else if (key == "testModern")
        {
            StartCoroutine_Auto(ChangeGunPage(12));
            dict.Add("From", "inAppBanner");
        }
        else if (key == "testSpecial")
        {
            StartCoroutine_Auto(ChangeGunPage(14));
            dict.Add("From", "inAppBanner");
        }
        else if (key == "testMafia")
        {
            StartCoroutine_Auto(ChangeGunPage(15));
            dict.Add("From", "inAppBanner");
        }
        else if (key == "testPistol")
        {
            StartCoroutine_Auto(ChangeGunPage(16));
            dict.Add("From", "inAppBanner");
        }
        else if (key == "testWestern")
        {
            StartCoroutine_Auto(ChangeGunPage(17));
            dict.Add("From", "inAppBanner");
        }
        else if (key == "testMercenary")
        {
            StartCoroutine_Auto(ChangeGunPage(19));
            dict.Add("From", "inAppBanner");
        }
        else if (key == "testOverwatch")
        {
            StartCoroutine_Auto(ChangeGunPage(21));
            dict.Add("From", "inAppBanner");
        }
        else if (key == "testCoastGuard")
        {
            StartCoroutine_Auto(ChangeGunPage(23));
            dict.Add("From", "inAppBanner");
        }
        else if (key == "specialsPage")
        {
            StartCoroutine_Auto(ChangeGunPage(6));
            dict.Add("From", "SpecialsBanner");
        }
        else if (key == "salePage")
        {
            // The sale page is page -1; like the start menu it keeps the screen textures, and it
            // logs the source as "ClubCoins".
            StartCoroutine_Auto(ChangeGunPage(-1));
            clearScreens = false;
            dict.Add("From", "ClubCoins");
        }

        // Logged for every call, including unknown keys, before any screens are cleared.
        FlurryAndroid.logEvent("Shortcut", dict);
        if (clearScreens)
        {
            // Blanks GUIScreens[0], the title texture and GUIScreens[1]; each is written only when
            // it does not already hold emptyTex.
            if (GUIScreens[0].guiTexture.texture != emptyTex)
            {
                GUIScreens[0].guiTexture.texture = emptyTex;
            }

            if (GUIScreenTitle.texture != emptyTex)
            {
                GUIScreenTitle.texture = emptyTex;
            }

            if (GUIScreens[1].guiTexture.texture != emptyTex)
            {
                GUIScreens[1].guiTexture.texture = emptyTex;
            }
        }
    }

    /// <summary>
    /// Steps the in-app strip one stop backward each time the timer fires, but only on page 0 with
    /// no hold flag, title or disclaimer active.
    /// </summary>
    public virtual void MoveInAppsToPosition()
    {
        if ((currentPage == 0f && !autoScrollHold && !isTitleScreen) &&
            (!isDisclaimerScreen && !autoScrollHoldPurchase))
        {
            inAppsMoving = true;
            inAppScrollingStopNumber--;
            // Wraps downward: with highestInAppStopNumber 11, stop 0 steps to -1 and is reset to
            // 11.
            if (inAppScrollingStopNumber < 0)
            {
                inAppScrollingStopNumber = highestInAppStopNumber;
            }
        }
    }

    public virtual void MoveProductsToPosition()
    {
        if ((currentPage == 0f && !autoScrollHold && !isTitleScreen) && !isDisclaimerScreen)
        {
            productsMoving = true;
            // Advances three stops and wraps past the highest: with highestProductStopNumber 8 the
            // stops go 0, 3, 6, then (6+3) % 9 = 0.
            productScrollingStopNumber = ((productScrollingStopNumber + 3) % (highestProductStopNumber + 1));
        }
    }

    /// <summary>
    /// Fires both strip movers once per interval for 100 intervals, then ends;
    /// timeBetweenStopNumbers is read again before every wait.
    /// </summary>
    public virtual IEnumerator RunTimer()
    {
        int i = 0;
        while (i < 100)
        {
            yield return new WaitForSeconds(timeBetweenStopNumbers);
            MoveInAppsToPosition();
            MoveProductsToPosition();
            i++;
        }
    }

    public virtual IEnumerator DisableAutoScroll()
    {
        // Blocks both strips for 2.5 seconds; the hold flag is read each time the timer fires, so
        // a stop that comes due meanwhile is skipped rather than delayed.
        autoScrollHold = true;
        yield return new WaitForSeconds(2.5f);
        autoScrollHold = false;
    }

    /// <summary>
    /// Holds the in-app strip at local x 0 and sets its stop to 11 until EnableAutoScroll clears
    /// the hold.
    /// </summary>
    public virtual void PauseAutoScroll()
    {
        autoScrollHoldPurchase = true;
        Vector3 position = inAppParent.transform.localPosition;
        position.x = 0;
        inAppParent.transform.localPosition = position;
        // Set directly, so when the hold is released stepping resumes from stop 11 downward.
        inAppScrollingStopNumber = 11;
    }

    public virtual void EnableAutoScroll()
    {
        autoScrollHoldPurchase = false;
    }

    public virtual IEnumerator DelayInput()
    {
        // Keeps delayInput set for 0.55 seconds.
        delayInput = true;
        yield return new WaitForSeconds(0.55f);
        delayInput = false;
    }

    public virtual IEnumerator RestoreTransactions()
    {
        // Runs at most once per install: the flag is written before the restore calls, so a failed
        // or interrupted restore is not retried on later calls.
        if (PlayerPrefs.GetInt("hasRestored") == 0)
        {
            // delayInput stays set for about 1.2 seconds in total, covering both waits below.
            delayInput = true;
            PlayerPrefs.SetInt("hasRestored", 1);
            // The IABAndroid restore runs only when isGoogleProject is set; the TapjoyAndroid
            // queries run in either case.
            if (isGoogleProject)
            {
                global::IABAndroid.restoreTransactions();
            }

            yield return new WaitForSeconds(0.2f);
            TapjoyAndroid.getPurchasedItems();
            TapjoyAndroid.checkForVirtualGoods();
            yield return new WaitForSeconds(1);
            delayInput = false;
        }
    }

    /// <summary>
    /// The parameter is an object, so each branch compares with RuntimeServices.EqualityOperator
    /// against the pack's display name; a name matching no branch changes nothing.
    /// </summary>
    public virtual void unlockTapjoyPurchase(object productName)
    {
        object obj = productName;
        if (RuntimeServices.EqualityOperator(obj, "Allied Weapons"))
        {
            // Each single pack tells its own button "SuccessProcess", with DontRequireReceiver so
            // a button lacking that handler raises no error, and saves its flag as 1.
            inAppButtonAllied.SendMessage("SuccessProcess", SendMessageOptions.DontRequireReceiver);
            PlayerPrefs.SetInt("testAllied", 1);
        }
        else if (RuntimeServices.EqualityOperator(obj, "Axis Weapons"))
        {
            inAppButtonAxis.SendMessage("SuccessProcess", SendMessageOptions.DontRequireReceiver);
            PlayerPrefs.SetInt("testAxis", 1);
        }
        else if (RuntimeServices.EqualityOperator(obj, "Heavy Weapons"))
        {
            inAppButtonHeavy.SendMessage("SuccessProcess", SendMessageOptions.DontRequireReceiver);
            PlayerPrefs.SetInt("testHeavy", 1);
        }
        else if (RuntimeServices.EqualityOperator(obj, "SWAT Weapons"))
        {
            inAppButtonSwat.SendMessage("SuccessProcess", SendMessageOptions.DontRequireReceiver);
            PlayerPrefs.SetInt("testSwat", 1);
        }
        else if (RuntimeServices.EqualityOperator(obj, "Modern Weapons"))
        {
            inAppButtonModern.SendMessage("SuccessProcess", SendMessageOptions.DontRequireReceiver);
            PlayerPrefs.SetInt("testModern", 1);
        }
        else if (RuntimeServices.EqualityOperator(obj, "Special Weapons"))
        {
            inAppButtonSpecial.SendMessage("SuccessProcess", SendMessageOptions.DontRequireReceiver);
            PlayerPrefs.SetInt("testSpecial", 1);
        }
        else if (RuntimeServices.EqualityOperator(obj, "Mafia Weapons"))
        {
            inAppButtonMafia.SendMessage("SuccessProcess", SendMessageOptions.DontRequireReceiver);
            PlayerPrefs.SetInt("testMafia", 1);
        }
        else if (RuntimeServices.EqualityOperator(obj, "Pistol Weapons"))
        {
            inAppButtonPistol.SendMessage("SuccessProcess", SendMessageOptions.DontRequireReceiver);
            PlayerPrefs.SetInt("testPistol", 1);
        }
        else if (RuntimeServices.EqualityOperator(obj, "Western Weapons"))
        {
            inAppButtonWestern.SendMessage("SuccessProcess", SendMessageOptions.DontRequireReceiver);
            PlayerPrefs.SetInt("testWestern", 1);
        }
        else if (RuntimeServices.EqualityOperator(obj, "Mercenary Weapons"))
        {
            inAppButtonMercenary.SendMessage("SuccessProcess", SendMessageOptions.DontRequireReceiver);
            PlayerPrefs.SetInt("testMercenary", 1);
        }
        else if (RuntimeServices.EqualityOperator(obj, "Overwatch Weapons"))
        {
            inAppButtonOverwatch.SendMessage("SuccessProcess", SendMessageOptions.DontRequireReceiver);
            PlayerPrefs.SetInt("testOverwatch", 1);
        }
        else if (RuntimeServices.EqualityOperator(obj, "Coast Guard Weapons"))
        {
            inAppButtonCoastGuard.SendMessage("SuccessProcess", SendMessageOptions.DontRequireReceiver);
            PlayerPrefs.SetInt("testCoastGuard", 1);
        }
        else if (RuntimeServices.EqualityOperator(obj, "6 Packs For 5"))
        {
            // Bundles write one flag and then notify every object in their restore array; an empty
            // array unlocks nothing visible but still saves the flag.
            PlayerPrefs.SetInt("testSixPackOne", 1);
            int num = 0;
            GameObject[] array = sixPackOneRestore;
            int num2 = array.Length;
            for (; num < num2; num++)
            {
                array[num].SendMessage("SuccessProcess", SendMessageOptions.DontRequireReceiver);
            }
        }
        else if (RuntimeServices.EqualityOperator(obj, "6 Packs For 5 - Volume 2"))
        {
            PlayerPrefs.SetInt("testSixPackTwo", 1);
            int num3 = 0;
            GameObject[] array2 = sixPackTwoRestore;
            int num4 = array2.Length;
            for (; num3 < num4; num3++)
            {
                array2[num3].SendMessage("SuccessProcess", SendMessageOptions.DontRequireReceiver);
            }
        }
        else if (RuntimeServices.EqualityOperator(obj, "All Access Pack"))
        {
            PlayerPrefs.SetInt("testAllAccess", 1);
            int num5 = 0;
            GameObject[] array3 = allAccessRestore;
            int num6 = array3.Length;
            for (; num5 < num6; num5++)
            {
                array3[num5].SendMessage("SuccessProcess", SendMessageOptions.DontRequireReceiver);
            }
        }
    }

    /// <summary>
    /// Same unlock table as unlockTapjoyPurchase, keyed by lowercase product ids like "alliedpack",
    /// with the pack logged under "Gun Pack" or "Value Pack".
    /// </summary>
    public virtual void MarketRestore(string productID)
    {
        // Rebuilt on each call so only this restore's entry is logged; an unknown id logs an empty
        // dictionary and unlocks nothing.
        dict = new Dictionary<string, string>();
        string key = productID;
        if (key == "alliedpack")
        {
            dict.Add("Gun Pack", "Allied Weapons");
            // In this method the flag is saved before the button is notified, the reverse of
            // unlockTapjoyPurchase; both end with the same state.
            PlayerPrefs.SetInt("testAllied", 1);
            inAppButtonAllied.SendMessage("SuccessProcess", SendMessageOptions.DontRequireReceiver);
        }
        else if (key == "axispack")
        {
            dict.Add("Gun Pack", "Axis Weapons");
            PlayerPrefs.SetInt("testAxis", 1);
            inAppButtonAxis.SendMessage("SuccessProcess", SendMessageOptions.DontRequireReceiver);
        }
        else if (key == "heavypack")
        {
            dict.Add("Gun Pack", "Heavy Weapons");
            PlayerPrefs.SetInt("testHeavy", 1);
            inAppButtonHeavy.SendMessage("SuccessProcess", SendMessageOptions.DontRequireReceiver);
        }
        else if (key == "swatpack")
        {
            dict.Add("Gun Pack", "Swat Weapons");
            PlayerPrefs.SetInt("testSwat", 1);
            inAppButtonSwat.SendMessage("SuccessProcess", SendMessageOptions.DontRequireReceiver);
        }
        else if (key == "modernpack")
        {
            dict.Add("Gun Pack", "Modern Weapons");
            PlayerPrefs.SetInt("testModern", 1);
            inAppButtonModern.SendMessage("SuccessProcess", SendMessageOptions.DontRequireReceiver);
        }
        else if (key == "specialpack")
        {
            dict.Add("Gun Pack", "Special Weapons");
            PlayerPrefs.SetInt("testSpecial", 1);
            inAppButtonSpecial.SendMessage("SuccessProcess", SendMessageOptions.DontRequireReceiver);
        }
        else if (key == "mafiapack")
        {
            dict.Add("Gun Pack", "Mafia Weapons");
            PlayerPrefs.SetInt("testMafia", 1);
            inAppButtonMafia.SendMessage("SuccessProcess", SendMessageOptions.DontRequireReceiver);
        }
        else if (key == "pistolpack")
        {
            dict.Add("Gun Pack", "Pistol Weapons");
            PlayerPrefs.SetInt("testPistol", 1);
            inAppButtonPistol.SendMessage("SuccessProcess", SendMessageOptions.DontRequireReceiver);
        }
        else if (key == "westernpack")
        {
            dict.Add("Gun Pack", "Western Weapons");
            PlayerPrefs.SetInt("testWestern", 1);
            inAppButtonWestern.SendMessage("SuccessProcess", SendMessageOptions.DontRequireReceiver);
        }
        else if (key == "mercenarypack")
        {
            dict.Add("Gun Pack", "Mercenary Weapons");
            PlayerPrefs.SetInt("testMercenary", 1);
            inAppButtonMercenary.SendMessage("SuccessProcess", SendMessageOptions.DontRequireReceiver);
        }
        else if (key == "overwatchpack")
        {
            dict.Add("Gun Pack", "Overwatch Weapons");
            PlayerPrefs.SetInt("testOverwatch", 1);
            inAppButtonOverwatch.SendMessage("SuccessProcess", SendMessageOptions.DontRequireReceiver);
        }
        else if (key == "coastguardpack")
        {
            dict.Add("Gun Pack", "Coast Guard Weapons");
            PlayerPrefs.SetInt("testCoastGuard", 1);
            inAppButtonCoastGuard.SendMessage("SuccessProcess", SendMessageOptions.DontRequireReceiver);
        }
        else if (key == "sixpackone")
        {
            // The three bundles log under "Value Pack" rather than "Gun Pack", so analytics can
            // tell single packs from bundles.
            dict.Add("Value Pack", "Six Pack One");
            PlayerPrefs.SetInt("testSixPackOne", 1);
            int num = 0;
            GameObject[] array = sixPackOneRestore;
            int num2 = array.Length;
            for (; num < num2; num++)
            {
                array[num].SendMessage("SuccessProcess", SendMessageOptions.DontRequireReceiver);
            }
        }
        else if (key == "sixpacktwo")
        {
            dict.Add("Value Pack", "Six Pack Two");
            PlayerPrefs.SetInt("testSixPackTwo", 1);
            int num3 = 0;
            GameObject[] array2 = sixPackTwoRestore;
            int num4 = array2.Length;
            for (; num3 < num4; num3++)
            {
                array2[num3].SendMessage("SuccessProcess", SendMessageOptions.DontRequireReceiver);
            }
        }
        else if (key == "allaccesspack")
        {
            dict.Add("Value Pack", "All Access Pack");
            PlayerPrefs.SetInt("testAllAccess", 1);
            int num5 = 0;
            GameObject[] array3 = allAccessRestore;
            int num6 = array3.Length;
            for (; num5 < num6; num5++)
            {
                array3[num5].SendMessage("SuccessProcess", SendMessageOptions.DontRequireReceiver);
            }
        }

        // Logged after the branch, whether or not the id matched.
        FlurryAndroid.logEvent("Market Restored", dict);
    }

    /// <summary>
    /// Same unlock table again, keyed by dotted ids: "weaponpack.…" for single packs and
    /// "special.…" for the three bundles.
    /// </summary>
    public virtual void AmazonRestore(string productID)
    {
        dict = new Dictionary<string, string>();
        string key = productID;
        if (key == "weaponpack.allied")
        {
            dict.Add("Weapon Pack", "Allied Weapons");
            PlayerPrefs.SetInt("testAllied", 1);
            inAppButtonAllied.SendMessage("SuccessProcess", SendMessageOptions.DontRequireReceiver);
        }
        else if (key == "weaponpack.axis")
        {
            dict.Add("Weapon Pack", "Axis Weapons");
            PlayerPrefs.SetInt("testAxis", 1);
            inAppButtonAxis.SendMessage("SuccessProcess", SendMessageOptions.DontRequireReceiver);
        }
        else if (key == "weaponpack.heavy")
        {
            dict.Add("Weapon Pack", "Heavy Weapons");
            PlayerPrefs.SetInt("testHeavy", 1);
            inAppButtonHeavy.SendMessage("SuccessProcess", SendMessageOptions.DontRequireReceiver);
        }
        else if (key == "weaponpack.swat")
        {
            dict.Add("Weapon Pack", "Swat Weapons");
            PlayerPrefs.SetInt("testSwat", 1);
            inAppButtonSwat.SendMessage("SuccessProcess", SendMessageOptions.DontRequireReceiver);
        }
        else if (key == "weaponpack.modern")
        {
            dict.Add("Weapon Pack", "Modern Weapons");
            PlayerPrefs.SetInt("testModern", 1);
            inAppButtonModern.SendMessage("SuccessProcess", SendMessageOptions.DontRequireReceiver);
        }
        else if (key == "weaponpack.special")
        {
            dict.Add("Weapon Pack", "Special Weapons");
            PlayerPrefs.SetInt("testSpecial", 1);
            inAppButtonSpecial.SendMessage("SuccessProcess", SendMessageOptions.DontRequireReceiver);
        }
        else if (key == "weaponpack.mafia")
        {
            dict.Add("Weapon Pack", "Mafia Weapons");
            PlayerPrefs.SetInt("testMafia", 1);
            inAppButtonMafia.SendMessage("SuccessProcess", SendMessageOptions.DontRequireReceiver);
        }
        else if (key == "weaponpack.pistol")
        {
            dict.Add("Weapon Pack", "Pistol Weapons");
            PlayerPrefs.SetInt("testPistol", 1);
            inAppButtonPistol.SendMessage("SuccessProcess", SendMessageOptions.DontRequireReceiver);
        }
        else if (key == "weaponpack.western")
        {
            dict.Add("Weapon Pack", "Western Weapons");
            PlayerPrefs.SetInt("testWestern", 1);
            inAppButtonWestern.SendMessage("SuccessProcess", SendMessageOptions.DontRequireReceiver);
        }
        else if (key == "weaponpack.mercenary")
        {
            dict.Add("Weapon Pack", "Mercenary Weapons");
            PlayerPrefs.SetInt("testMercenary", 1);
            inAppButtonMercenary.SendMessage("SuccessProcess", SendMessageOptions.DontRequireReceiver);
        }
        else if (key == "weaponpack.overwatch")
        {
            dict.Add("Weapon Pack", "Overwatch Weapons");
            PlayerPrefs.SetInt("testOverwatch", 1);
            inAppButtonOverwatch.SendMessage("SuccessProcess", SendMessageOptions.DontRequireReceiver);
        }
        else if (key == "weaponpack.coastguard")
        {
            dict.Add("Weapon Pack", "Coast Guard Weapons");
            PlayerPrefs.SetInt("testCoastGuard", 1);
            inAppButtonCoastGuard.SendMessage("SuccessProcess", SendMessageOptions.DontRequireReceiver);
        }
        else if (key == "special.sixpackone")
        {
            // Bundles are logged under "Special Pack" here rather than "Value Pack" as in
            // MarketRestore.
            dict.Add("Special Pack", "Six Pack One");
            PlayerPrefs.SetInt("testSixPackOne", 1);
            int num = 0;
            GameObject[] array = sixPackOneRestore;
            int num2 = array.Length;
            for (; num < num2; num++)
            {
                array[num].SendMessage("SuccessProcess", SendMessageOptions.DontRequireReceiver);
            }
        }
        else if (key == "special.sixpacktwo")
        {
            dict.Add("Special Pack", "Six Pack Two");
            PlayerPrefs.SetInt("testSixPackTwo", 1);
            int num3 = 0;
            GameObject[] array2 = sixPackTwoRestore;
            int num4 = array2.Length;
            for (; num3 < num4; num3++)
            {
                array2[num3].SendMessage("SuccessProcess", SendMessageOptions.DontRequireReceiver);
            }
        }
        else if (key == "special.allaccess")
        {
            dict.Add("Special Pack", "All Access Pack");
            PlayerPrefs.SetInt("testAllAccess", 1);
            int num5 = 0;
            GameObject[] array3 = allAccessRestore;
            int num6 = array3.Length;
            for (; num5 < num6; num5++)
            {
                array3[num5].SendMessage("SuccessProcess", SendMessageOptions.DontRequireReceiver);
            }
        }

        // Uses the same event name as MarketRestore, so the two restore paths differ in the log
        // only by their dictionary keys.
        FlurryAndroid.logEvent("Market Restored", dict);
    }

    /// <summary>
    /// Caches the title, title-object and screen transforms into separate fields. GUIScreens must
    /// hold at least 25 entries, or indexing past its end throws before the later fields are set.
    /// </summary>
    public virtual void Main()
    {
        GUITitleTransform = GUIScreenTitle.transform;
        GUI1Transform = GUIScreens[1].transform;
        GUI2Transform = GUIScreens[2].transform;
        GUI3Transform = GUIScreens[3].transform;
        GUI4Transform = GUIScreens[4].transform;
        GUI5Transform = GUIScreens[5].transform;
        GUI6Transform = GUIScreens[6].transform;
        GUI7Transform = GUIScreens[7].transform;
        GUI8Transform = GUIScreens[8].transform;
        GUI9Transform = GUIScreens[9].transform;
        GUI10Transform = GUIScreens[10].transform;
        GUI11Transform = GUIScreens[11].transform;
        GUI12Transform = GUIScreens[12].transform;
        GUI13Transform = GUIScreens[13].transform;
        GUI14Transform = GUIScreens[14].transform;
        GUI15Transform = GUIScreens[15].transform;
        GUI16Transform = GUIScreens[16].transform;
        GUI17Transform = GUIScreens[17].transform;
        GUI18Transform = GUIScreens[18].transform;
        GUI19Transform = GUIScreens[19].transform;
        GUI20Transform = GUIScreens[20].transform;
        GUI21Transform = GUIScreens[21].transform;
        GUI22Transform = GUIScreens[22].transform;
        GUI23Transform = GUIScreens[23].transform;
        GUI24Transform = GUIScreens[24].transform;
        titleObjectsTransform = titleObjects.transform;
        // Index 0 is cached as the sale transform, matching the sale page that Shortcut leaves on
        // screen.
        GUISaleTransform = GUIScreens[0].transform;
    }
}
