/*
 * Drags the gun rack menu with the pointer. Each call casts a ray from the main camera through the
 * mouse position and uses the name of the collider it hits to choose between scrolling the
 * vertical in-app list (by the list itself or by its scrollbar) and sliding the row of horizontal
 * pages. The first call of a drag stores the start point in shared fields (slideOffset,
 * originalTouchLocation, inAppParentPosition) and sets a latch flag, and later calls measure the
 * pointer against that start. Moving more than 0.05 units from the first touch cancels a pending
 * gun load or purchase. A numbered stop with hysteresis switches item banners during list scrolls,
 * and page slides move every page layer together at half the pointer's speed.
 */
using UnityEngine;

public partial class gunrack4constructor : MonoBehaviour
{
    /// <summary>
    /// Handles one pointer sample of a drag. The latches inAppScrolling, inAppScrollingBar and
    /// slideOffsetCalc, and the flag movingPages, are set here but never cleared here. They
    /// therefore carry from one call to the next and decide which branch a later call takes. The
    /// setup block inside each branch runs only on the call that still finds its latch false.
    /// </summary>
    public virtual void SlideTouch()
    {
        // The ray passes through the pointer's screen position, so the hit point is the world
        // position under the pointer on the menu's colliders.
        var ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        // Physics.Raycast fills this through its out parameter, so the default value set here is
        // never read.
        RaycastHit hit = new RaycastHit();

        // Nothing happens when no collider lies within 51 units along the ray, or while the lobby
        // lock delay, the disclaimer screen or the advertisement screen is active. A press over
        // those states neither scrolls nor slides. The && order evaluates the raycast first, so
        // the three flags are read only after a hit.
        if (Physics.Raycast(ray, out hit, 51) && !lobbyLock.delayLobbyLock && !isDisclaimerScreen && !isAdvertisementScreen)
        {
            // All routing below compares the collider's GameObject name. Renaming
            // InAppParentCollider, InAppScrollCollider, AudioButtonCollider or BookButtonCollider
            // in the scene changes which branch a touch takes.
            string hitName = hit.collider.name;
            string hitNameS = hitName;

            // In App Parent
            if (hitNameS == "InAppParentCollider")
            {
                // The list drags only on page 0 and never while a page slide holds movingPages. On
                // any other page this branch does nothing and inAppScrolling stays false, so the
                // page-slide branch further down takes the touch instead.
                if (currentPage == 0 && !movingPages)
                {
                    // Runs on the first call of a list drag only. It stores the pointer's start y
                    // and the list's start y, and every later call in the same drag measures
                    // against these values.
                    if (!inAppScrolling) // Previous In App Touch Location
                    {
                        inAppsMoving = true;
                        // Besides latching this setup, inAppScrolling is tested by the page-slide
                        // branch below, which keeps the same touch from also sliding pages for the
                        // rest of the drag.
                        inAppScrolling = true;
                        // slideOffset holds a y position while the list is dragged. The page
                        // branch reuses the same field for an x position.
                        slideOffset = hit.point.y;
                        // This is the reference point for the 0.05-unit cancel test below. The
                        // page-slide branch shares the field and sets it on its own first call.
                        originalTouchLocation = new Vector2(hit.point.x, hit.point.y);
                        // Saving the list's start position lets the list move relative to where it
                        // was when the drag began, instead of jumping to the pointer.
                        inAppParentPosition = inAppParentTransform.position.y;

                        // DisableAutoScroll is started only when autoScrollHold is false. Because
                        // this block runs on the first call alone, the coroutine starts at most
                        // once per drag.
                        if (!autoScrollHold)
                            StartCoroutine(DisableAutoScroll());
                    }

                    slideCalc = hit.point.y - slideOffset; // Current In App Position
                    // The list moves one third of the pointer's vertical travel. Example: the drag
                    // began at y 0.40 with the list at 1.00, and the pointer is now at 1.00. The
                    // travel is 0.60 and a third of that is 0.20, so slideCalc becomes 1.20.
                    slideCalc = slideCalc / 3 + inAppParentPosition;

                    // This is read before the list is moved, so the difference computed below
                    // describes this call's step.
                    scrollPositionLastFrame = inAppParentTransform.position.y;

                    // The list's y is held between scrollingLowerBounds and scrollingUpperBounds.
                    // slideCalc itself stays unclamped for the velocity below.
                    float extractedValue = Mathf.Clamp(slideCalc, scrollingLowerBounds, scrollingUpperBounds);
                    // Transform.position returns a Vector3 value. Only y is changed on the local
                    // copy, which is then written back whole, so x and z keep their values.
                    Vector3 newPosition1 = inAppParentTransform.position;
                    newPosition1.y = extractedValue;
                    inAppParentTransform.position = newPosition1;

                    // The velocity is the last position minus the new target. Example: last 1.00
                    // and slideCalc 1.20 give -0.20, so a negative value means the list is being
                    // pushed upward.
                    scrollVelocity = scrollPositionLastFrame - slideCalc;

                    // Scrollbar Slider Movement
                    float r1 = Mathf.Clamp(inAppScrollBarBounds.y - (inAppParentTransform.position.y - scrollingLowerBounds) / (inAppParentMaxMovement * 2), inAppScrollBarBounds.x, inAppScrollBarBounds.y);
                    // r1 maps the list's position inversely onto the bar. With the list at
                    // scrollingLowerBounds the bar sits at inAppScrollBarBounds.y, and each unit
                    // the list rises lowers the bar by 1 / (2 × inAppParentMaxMovement), down to
                    // inAppScrollBarBounds.x. Example: lower bound 0, list at 1.0, max movement 1
                    // and bounds (x -1, y 0) give 0 − 1.0 / 2 = −0.5.
                    Vector3 newPosition2 = inAppScrollBarTransform.position;
                    newPosition2.y = r1;
                    inAppScrollBarTransform.position = newPosition2;

                    // Movement to Cancel Load
                    if (loadGun || autoScrollHoldPurchase)
                    {
                        // The pointer is compared with its start only while a gun load or purchase
                        // decision is pending. Otherwise a list drag leaves both flags alone.
                        currentTouchLocationY = hit.point.y;
                        currentTouchLocationX = hit.point.x;

                        // Both outcomes do the same thing, so in effect any move of more than 0.05
                        // units on x or on y cancels. Example: a touch that began at x 1.00 and is
                        // now at 1.06 passes 1.05 and cancels. At 1.04, and within 0.05 on y, the
                        // pending action is kept.
                        if (currentTouchLocationX > originalTouchLocation.x + 0.05f || currentTouchLocationX < originalTouchLocation.x - 0.05f)
                        {
                            if (loadGun)
                            {
                                // Clearing loadGun means later calls of this drag skip the test
                                // unless a purchase is also pending. BroadcastMessage reaches
                                // titleObjects and all its children, and DontRequireReceiver
                                // suppresses the error when no component there has
                                // DeactivateButton.
                                loadGun = false;
                                titleObjects.BroadcastMessage("DeactivateButton", SendMessageOptions.DontRequireReceiver);
                            }

                            if (autoScrollHoldPurchase)
                            {
                                // ResetDecision is broadcast to the list root and every child
                                // beneath it.
                                autoScrollHoldPurchase = false;
                                inAppParent.BroadcastMessage("ResetDecision", SendMessageOptions.DontRequireReceiver);
                            }
                        }
                        else if (currentTouchLocationY > originalTouchLocation.y + 0.05f || currentTouchLocationY < originalTouchLocation.y - 0.05f)
                        {
                            // Same cancellation for a move that stayed within 0.05 on x but left
                            // that band on y, which is the usual case while dragging a vertical
                            // list.
                            if (loadGun)
                            {
                                loadGun = false;
                                titleObjects.BroadcastMessage("DeactivateButton", SendMessageOptions.DontRequireReceiver);
                            }

                            if (autoScrollHoldPurchase)
                            {
                                autoScrollHoldPurchase = false;
                                inAppParent.BroadcastMessage("ResetDecision", SendMessageOptions.DontRequireReceiver);
                            }
                        }
                    }

                    // Deactivation and Activation of Banners
                    if (inAppScrollingStopNumber == 11)
                    {
                        // inAppScrollingStopNumber tracks which band of list positions is showing,
                        // from 11 at the bottom of travel (y up to 0.12) to 0 above 2.02. Leaving
                        // a band upward means crossing its top edge, but returning means falling
                        // 0.02 below that edge. A list resting on a boundary therefore does not
                        // flip banners every frame.
                        if (!(inAppParentTransform.position.y <= 0.12f))
                        {
                            // SendMessage with DontRequireReceiver reaches only the components on
                            // that one button GameObject, not its children, and raises no error if
                            // no component handles the message.
                            inAppButtonPistol.SendMessage("ActivateBanner", SendMessageOptions.DontRequireReceiver);
                            inAppButtonWestern.SendMessage("ActivateBanner", SendMessageOptions.DontRequireReceiver);
                            inAppButtonMercenary.SendMessage("ActivateBanner", SendMessageOptions.DontRequireReceiver);
                            inAppButtonOverwatch.SendMessage("ActivateBanner", SendMessageOptions.DontRequireReceiver);
                            inAppButtonCoastGuard.SendMessage("DeactivateBanner", SendMessageOptions.DontRequireReceiver);
                            // Switching to 10 here lets the band-10 checks that follow run in the
                            // same call.
                            inAppScrollingStopNumber = 10;
                        }
                    }

                    // Returns to 11 only once y falls below 0.1, which is 0.02 under the 0.12 that
                    // led out of it.
                    if (inAppScrollingStopNumber == 10 && !(inAppParentTransform.position.y >= 0.1f))
                    {
                        inAppButtonWestern.SendMessage("DeactivateBanner", SendMessageOptions.DontRequireReceiver);
                        inAppButtonMercenary.SendMessage("ActivateBanner", SendMessageOptions.DontRequireReceiver);
                        inAppButtonOverwatch.SendMessage("ActivateBanner", SendMessageOptions.DontRequireReceiver);
                        inAppButtonCoastGuard.SendMessage("ActivateBanner", SendMessageOptions.DontRequireReceiver);
                        inAppScrollingStopNumber = 11;
                    }

                    // The checks run in descending stop order, so a fast upward drag can pass
                    // several bands in one call. Example: stop 11 and a jump from 0.05 to 0.60
                    // goes 11 to 10 (above 0.12), 10 to 9 (above 0.31), 9 to 8 (above 0.5), and
                    // stays at 8. A downward move changes at most one band per call, because the
                    // higher number's check has already run.
                    if (inAppScrollingStopNumber == 10 && !(inAppParentTransform.position.y <= 0.31f))
                    {
                        inAppButtonMafia.SendMessage("DeactivateBanner", SendMessageOptions.DontRequireReceiver);
                        inAppButtonPistol.SendMessage("ActivateBanner", SendMessageOptions.DontRequireReceiver);
                        inAppButtonWestern.SendMessage("ActivateBanner", SendMessageOptions.DontRequireReceiver);
                        inAppButtonMercenary.SendMessage("ActivateBanner", SendMessageOptions.DontRequireReceiver);
                        inAppButtonOverwatch.SendMessage("DeactivateBanner", SendMessageOptions.DontRequireReceiver);
                        inAppScrollingStopNumber = 9;
                    }

                    // Band 9 spans 0.31 to 0.5 on the way up, and the list returns to stop 10 once
                    // it falls below 0.29.
                    if (inAppScrollingStopNumber == 9 && !(inAppParentTransform.position.y >= 0.29f))
                    {
                        inAppButtonPistol.SendMessage("DeactivateBanner", SendMessageOptions.DontRequireReceiver);
                        inAppButtonWestern.SendMessage("ActivateBanner", SendMessageOptions.DontRequireReceiver);
                        inAppButtonMercenary.SendMessage("ActivateBanner", SendMessageOptions.DontRequireReceiver);
                        inAppButtonOverwatch.SendMessage("ActivateBanner", SendMessageOptions.DontRequireReceiver);
                        inAppScrollingStopNumber = 10;
                    }

                    // Above 0.5 the list leaves band 9 for stop 8.
                    if (inAppScrollingStopNumber == 9 && !(inAppParentTransform.position.y <= 0.5f))
                    {
                        inAppButtonSpecial.SendMessage("DeactivateBanner", SendMessageOptions.DontRequireReceiver);
                        inAppButtonMafia.SendMessage("ActivateBanner", SendMessageOptions.DontRequireReceiver);
                        inAppButtonPistol.SendMessage("ActivateBanner", SendMessageOptions.DontRequireReceiver);
                        inAppButtonWestern.SendMessage("ActivateBanner", SendMessageOptions.DontRequireReceiver);
                        inAppButtonMercenary.SendMessage("DeactivateBanner", SendMessageOptions.DontRequireReceiver);
                        inAppScrollingStopNumber = 8;
                    }

                    // The return threshold is 0.48, 0.02 under the 0.5 that led into stop 8. Every
                    // boundary in the chain keeps this same 0.02 gap.
                    if (inAppScrollingStopNumber == 8 && !(inAppParentTransform.position.y >= 0.48f))
                    {
                        inAppButtonMafia.SendMessage("DeactivateBanner", SendMessageOptions.DontRequireReceiver);
                        inAppButtonPistol.SendMessage("ActivateBanner", SendMessageOptions.DontRequireReceiver);
                        inAppButtonWestern.SendMessage("ActivateBanner", SendMessageOptions.DontRequireReceiver);
                        inAppButtonMercenary.SendMessage("ActivateBanner", SendMessageOptions.DontRequireReceiver);
                        inAppScrollingStopNumber = 9;
                    }

                    // The upward thresholds step by 0.19 per stop: 0.12, 0.31, 0.5, 0.69, 0.88,
                    // 1.07, 1.26, 1.45, 1.64, 1.83, 2.02. Moving one means also moving its return
                    // value (0.67 for this 0.69) and the matching pair in the scrollbar branch.
                    if (inAppScrollingStopNumber == 8 && !(inAppParentTransform.position.y <= 0.69f))
                    {
                        inAppButtonModern.SendMessage("DeactivateBanner", SendMessageOptions.DontRequireReceiver);
                        inAppButtonSpecial.SendMessage("ActivateBanner", SendMessageOptions.DontRequireReceiver);
                        inAppButtonMafia.SendMessage("ActivateBanner", SendMessageOptions.DontRequireReceiver);
                        inAppButtonPistol.SendMessage("ActivateBanner", SendMessageOptions.DontRequireReceiver);
                        inAppButtonWestern.SendMessage("DeactivateBanner", SendMessageOptions.DontRequireReceiver);
                        inAppScrollingStopNumber = 7;
                    }

                    // Below 0.67 the list goes back from stop 7 to stop 8.
                    if (inAppScrollingStopNumber == 7 && !(inAppParentTransform.position.y >= 0.67f))
                    {
                        inAppButtonSpecial.SendMessage("DeactivateBanner", SendMessageOptions.DontRequireReceiver);
                        inAppButtonMafia.SendMessage("ActivateBanner", SendMessageOptions.DontRequireReceiver);
                        inAppButtonPistol.SendMessage("ActivateBanner", SendMessageOptions.DontRequireReceiver);
                        inAppButtonWestern.SendMessage("ActivateBanner", SendMessageOptions.DontRequireReceiver);
                        inAppButtonMercenary.SendMessage("DeactivateBanner", SendMessageOptions.DontRequireReceiver);
                        inAppScrollingStopNumber = 8;
                    }

                    // The buttons messaged when crossing a boundary upward differ from those
                    // messaged crossing it downward. Compare this 7-to-6 step with the 6-to-7 step
                    // below, so each direction's list is maintained on its own.
                    if (inAppScrollingStopNumber == 7 && !(inAppParentTransform.position.y <= 0.88f))
                    {
                        inAppButtonSwat.SendMessage("DeactivateBanner", SendMessageOptions.DontRequireReceiver);
                        inAppButtonModern.SendMessage("ActivateBanner", SendMessageOptions.DontRequireReceiver);
                        inAppButtonSpecial.SendMessage("ActivateBanner", SendMessageOptions.DontRequireReceiver);
                        inAppButtonMafia.SendMessage("ActivateBanner", SendMessageOptions.DontRequireReceiver);
                        inAppButtonPistol.SendMessage("DeactivateBanner", SendMessageOptions.DontRequireReceiver);
                        inAppScrollingStopNumber = 6;
                    }

                    // Falling below 0.86 returns from band 6 to stop 7.
                    if (inAppScrollingStopNumber == 6 && !(inAppParentTransform.position.y >= 0.86f))
                    {
                        inAppButtonModern.SendMessage("DeactivateBanner", SendMessageOptions.DontRequireReceiver);
                        inAppButtonSpecial.SendMessage("ActivateBanner", SendMessageOptions.DontRequireReceiver);
                        inAppButtonMafia.SendMessage("ActivateBanner", SendMessageOptions.DontRequireReceiver);
                        inAppButtonPistol.SendMessage("ActivateBanner", SendMessageOptions.DontRequireReceiver);
                        inAppButtonWestern.SendMessage("DeactivateBanner", SendMessageOptions.DontRequireReceiver);
                        inAppScrollingStopNumber = 7;
                    }

                    // Above 1.07 the list enters stop 5.
                    if (inAppScrollingStopNumber == 6 && !(inAppParentTransform.position.y <= 1.07f))
                    {
                        inAppButtonHeavy.SendMessage("DeactivateBanner", SendMessageOptions.DontRequireReceiver);
                        inAppButtonSwat.SendMessage("ActivateBanner", SendMessageOptions.DontRequireReceiver);
                        inAppButtonModern.SendMessage("ActivateBanner", SendMessageOptions.DontRequireReceiver);
                        inAppButtonSpecial.SendMessage("ActivateBanner", SendMessageOptions.DontRequireReceiver);
                        inAppButtonMafia.SendMessage("DeactivateBanner", SendMessageOptions.DontRequireReceiver);
                        inAppScrollingStopNumber = 5;
                    }

                    // Below 1.05 the list goes back to stop 6.
                    if (inAppScrollingStopNumber == 5 && !(inAppParentTransform.position.y >= 1.05f))
                    {
                        inAppButtonSwat.SendMessage("DeactivateBanner", SendMessageOptions.DontRequireReceiver);
                        inAppButtonModern.SendMessage("ActivateBanner", SendMessageOptions.DontRequireReceiver);
                        inAppButtonSpecial.SendMessage("ActivateBanner", SendMessageOptions.DontRequireReceiver);
                        inAppButtonMafia.SendMessage("ActivateBanner", SendMessageOptions.DontRequireReceiver);
                        inAppButtonPistol.SendMessage("DeactivateBanner", SendMessageOptions.DontRequireReceiver);
                        inAppScrollingStopNumber = 6;
                    }

                    // Above 1.26 the list enters stop 4.
                    if (inAppScrollingStopNumber == 5 && !(inAppParentTransform.position.y <= 1.26f))
                    {
                        inAppButtonAxis.SendMessage("DeactivateBanner", SendMessageOptions.DontRequireReceiver);
                        inAppButtonHeavy.SendMessage("ActivateBanner", SendMessageOptions.DontRequireReceiver);
                        inAppButtonSwat.SendMessage("ActivateBanner", SendMessageOptions.DontRequireReceiver);
                        inAppButtonModern.SendMessage("ActivateBanner", SendMessageOptions.DontRequireReceiver);
                        inAppButtonSpecial.SendMessage("DeactivateBanner", SendMessageOptions.DontRequireReceiver);
                        inAppScrollingStopNumber = 4;
                    }

                    // Below 1.24 the list returns to stop 5.
                    if (inAppScrollingStopNumber == 4 && !(inAppParentTransform.position.y >= 1.24f))
                    {
                        inAppButtonHeavy.SendMessage("DeactivateBanner", SendMessageOptions.DontRequireReceiver);
                        inAppButtonSwat.SendMessage("ActivateBanner", SendMessageOptions.DontRequireReceiver);
                        inAppButtonModern.SendMessage("ActivateBanner", SendMessageOptions.DontRequireReceiver);
                        inAppButtonSpecial.SendMessage("ActivateBanner", SendMessageOptions.DontRequireReceiver);
                        inAppButtonMafia.SendMessage("DeactivateBanner", SendMessageOptions.DontRequireReceiver);
                        inAppScrollingStopNumber = 5;
                    }

                    // Above 1.45 the list enters stop 3.
                    if (inAppScrollingStopNumber == 4 && !(inAppParentTransform.position.y <= 1.45f))
                    {
                        inAppButtonAllied.SendMessage("DeactivateBanner", SendMessageOptions.DontRequireReceiver);
                        inAppButtonAxis.SendMessage("ActivateBanner", SendMessageOptions.DontRequireReceiver);
                        inAppButtonHeavy.SendMessage("ActivateBanner", SendMessageOptions.DontRequireReceiver);
                        inAppButtonSwat.SendMessage("ActivateBanner", SendMessageOptions.DontRequireReceiver);
                        inAppButtonModern.SendMessage("DeactivateBanner", SendMessageOptions.DontRequireReceiver);
                        inAppScrollingStopNumber = 3;
                    }

                    // Below 1.43 the list returns to stop 4.
                    if (inAppScrollingStopNumber == 3 && !(inAppParentTransform.position.y >= 1.43f))
                    {
                        inAppButtonAxis.SendMessage("DeactivateBanner", SendMessageOptions.DontRequireReceiver);
                        inAppButtonHeavy.SendMessage("ActivateBanner", SendMessageOptions.DontRequireReceiver);
                        inAppButtonSwat.SendMessage("ActivateBanner", SendMessageOptions.DontRequireReceiver);
                        inAppButtonModern.SendMessage("ActivateBanner", SendMessageOptions.DontRequireReceiver);
                        inAppButtonSpecial.SendMessage("DeactivateBanner", SendMessageOptions.DontRequireReceiver);
                        inAppScrollingStopNumber = 4;
                    }

                    // Above 1.64 the list reaches stop 2, and the SpecialsPage banner is
                    // deactivated.
                    if (inAppScrollingStopNumber == 3 && !(inAppParentTransform.position.y <= 1.64f))
                    {
                        inAppButtonSpecialsPage.SendMessage("DeactivateBanner", SendMessageOptions.DontRequireReceiver);
                        inAppButtonAllied.SendMessage("ActivateBanner", SendMessageOptions.DontRequireReceiver);
                        inAppButtonAxis.SendMessage("ActivateBanner", SendMessageOptions.DontRequireReceiver);
                        inAppButtonHeavy.SendMessage("ActivateBanner", SendMessageOptions.DontRequireReceiver);
                        inAppButtonSwat.SendMessage("DeactivateBanner", SendMessageOptions.DontRequireReceiver);
                        inAppScrollingStopNumber = 2;
                    }

                    // Below 1.62 the list returns to stop 3.
                    if (inAppScrollingStopNumber == 2 && !(inAppParentTransform.position.y >= 1.62f))
                    {
                        inAppButtonAllied.SendMessage("DeactivateBanner", SendMessageOptions.DontRequireReceiver);
                        inAppButtonAxis.SendMessage("ActivateBanner", SendMessageOptions.DontRequireReceiver);
                        inAppButtonHeavy.SendMessage("ActivateBanner", SendMessageOptions.DontRequireReceiver);
                        inAppButtonSwat.SendMessage("ActivateBanner", SendMessageOptions.DontRequireReceiver);
                        inAppButtonModern.SendMessage("DeactivateBanner", SendMessageOptions.DontRequireReceiver);
                        inAppScrollingStopNumber = 3;
                    }

                    // Above 1.83 the list enters stop 1, and the SpecialsPage banner is activated
                    // again.
                    if (inAppScrollingStopNumber == 2 && !(inAppParentTransform.position.y <= 1.83f))
                    {
                        inAppButtonSpecialsPage.SendMessage("ActivateBanner", SendMessageOptions.DontRequireReceiver);
                        inAppButtonAllied.SendMessage("ActivateBanner", SendMessageOptions.DontRequireReceiver);
                        inAppButtonAxis.SendMessage("ActivateBanner", SendMessageOptions.DontRequireReceiver);
                        inAppButtonHeavy.SendMessage("DeactivateBanner", SendMessageOptions.DontRequireReceiver);
                        inAppScrollingStopNumber = 1;
                    }

                    // Below 1.81 the list returns to stop 2, and SpecialsPage is deactivated once
                    // more.
                    if (inAppScrollingStopNumber == 1 && !(inAppParentTransform.position.y >= 1.81f))
                    {
                        inAppButtonSpecialsPage.SendMessage("DeactivateBanner", SendMessageOptions.DontRequireReceiver);
                        inAppButtonAllied.SendMessage("ActivateBanner", SendMessageOptions.DontRequireReceiver);
                        inAppButtonAxis.SendMessage("ActivateBanner", SendMessageOptions.DontRequireReceiver);
                        inAppButtonHeavy.SendMessage("ActivateBanner", SendMessageOptions.DontRequireReceiver);
                        inAppButtonSwat.SendMessage("DeactivateBanner", SendMessageOptions.DontRequireReceiver);
                        inAppScrollingStopNumber = 2;
                    }

                    // Stop 0 is the top band, entered above 2.02. Nothing in this method moves the
                    // number below 0, and a value outside 0 to 11 matches no check here and so
                    // never changes.
                    if (inAppScrollingStopNumber == 1 && !(inAppParentTransform.position.y <= 2.02f))
                    {
                        inAppButtonSpecialsPage.SendMessage("ActivateBanner", SendMessageOptions.DontRequireReceiver);
                        inAppButtonAllied.SendMessage("ActivateBanner", SendMessageOptions.DontRequireReceiver);
                        inAppButtonAxis.SendMessage("DeactivateBanner", SendMessageOptions.DontRequireReceiver);
                        inAppScrollingStopNumber = 0;
                    }

                    // Leaving stop 0 needs the list below 2.0.
                    if (inAppScrollingStopNumber == 0 && !(inAppParentTransform.position.y >= 2f))
                    {
                        inAppButtonSpecialsPage.SendMessage("ActivateBanner", SendMessageOptions.DontRequireReceiver);
                        inAppButtonAllied.SendMessage("ActivateBanner", SendMessageOptions.DontRequireReceiver);
                        inAppButtonAxis.SendMessage("ActivateBanner", SendMessageOptions.DontRequireReceiver);
                        inAppButtonHeavy.SendMessage("DeactivateBanner", SendMessageOptions.DontRequireReceiver);
                        inAppScrollingStopNumber = 1;
                    }
                }
            }

            // In App Scroll Parent
            else if (hitNameS == "InAppScrollCollider")
            {
                // Reached only for a hit on InAppScrollCollider. The else makes this branch
                // exclusive with the list drag within one call, and the page-0 and
                // not-moving-pages gate is the same.
                if (currentPage == 0 && !movingPages)
                {
                    // This is the first call of a bar drag. It stores the same start values as the
                    // list drag, latched by its own inAppScrollingBar flag, which the page-slide
                    // branch also tests.
                    if (!inAppScrollingBar) // Previous In App Touch Location
                    {
                        inAppsMoving = true;
                        inAppScrollingBar = true;
                        slideOffset = hit.point.y;
                        originalTouchLocation = new Vector2(hit.point.x, hit.point.y);
                        inAppParentPosition = inAppParentTransform.position.y;

                        if (!autoScrollHold)
                            StartCoroutine(DisableAutoScroll());
                    }

                    slideCalc = hit.point.y - slideOffset; // Current In App Position
                    // The bar drag scales the third of the travel by scrollBarMultiplier, because
                    // / and * bind left to right. Example: a travel of 0.30 with a multiplier of 4
                    // gives 0.10 × 4 = 0.40 of list movement.
                    slideCalc = slideCalc / 3 * scrollBarMultiplier + inAppParentPosition;

                    // In App Page Movement (Moves the Menu Pages Up and Down)
                    float newPosition3 = Mathf.Clamp(slideCalc, scrollingLowerBounds, scrollingUpperBounds);
                    // Only the list's y is rewritten. This path never updates
                    // scrollPositionLastFrame or scrollVelocity, so they keep whatever the last
                    // list drag left.
                    Vector3 newPosition3a = inAppParentTransform.position;
                    newPosition3a.y = newPosition3;
                    inAppParentTransform.position = newPosition3a;

                    // In App Vertical Scroll (Moves the Vertical Scrollbar)
                    float newPosition4 = Mathf.Clamp(inAppScrollBarBounds.y - (inAppParentTransform.position.y - scrollingLowerBounds) / (inAppParentMaxMovement * 2), inAppScrollBarBounds.x, inAppScrollBarBounds.y);
                    // The bar is then set from the list's clamped position using the same formula
                    // as the list drag, so it lines up with the list rather than tracking the
                    // pointer directly.
                    Vector3 newPosition4a = inAppScrollBarTransform.position;
                    newPosition4a.y = newPosition4;
                    inAppScrollBarTransform.position = newPosition4a;

                    // Movement to Cancel Load
                    if (loadGun || autoScrollHoldPurchase)
                    {
                        // This cancel test matches the list drag's and uses the start point
                        // recorded by this branch's first call.
                        currentTouchLocationY = hit.point.y;
                        currentTouchLocationX = hit.point.x;

                        // Example: from a start at y 0.80, dragging the bar to 0.86 while x holds
                        // steady fails this x test, then passes the y test and cancels.
                        if (currentTouchLocationX > originalTouchLocation.x + 0.05f || currentTouchLocationX < originalTouchLocation.x - 0.05f)
                        {
                            if (loadGun)
                            {
                                loadGun = false;
                                titleObjects.BroadcastMessage("DeactivateButton", SendMessageOptions.DontRequireReceiver);
                            }

                            if (autoScrollHoldPurchase)
                            {
                                autoScrollHoldPurchase = false;
                                inAppParent.BroadcastMessage("ResetDecision", SendMessageOptions.DontRequireReceiver);
                            }
                        }
                        else if (currentTouchLocationY > originalTouchLocation.y + 0.05f || currentTouchLocationY < originalTouchLocation.y - 0.05f)
                        {
                            if (loadGun)
                            {
                                loadGun = false;
                                titleObjects.BroadcastMessage("DeactivateButton", SendMessageOptions.DontRequireReceiver);
                            }

                            if (autoScrollHoldPurchase)
                            {
                                autoScrollHoldPurchase = false;
                                inAppParent.BroadcastMessage("ResetDecision", SendMessageOptions.DontRequireReceiver);
                            }
                        }
                    }

                    // Deactivation and Activation of Banners
                    if (inAppScrollingStopNumber == 11)
                    {
                        // This banner chain is kept identical to the list-drag chain. A threshold
                        // or button changed in only one of them would make the banners depend on
                        // whether the list or its bar was dragged.
                        if (!(inAppParentTransform.position.y <= 0.12f))
                        {
                            inAppButtonPistol.SendMessage("ActivateBanner", SendMessageOptions.DontRequireReceiver);
                            inAppButtonWestern.SendMessage("ActivateBanner", SendMessageOptions.DontRequireReceiver);
                            inAppButtonMercenary.SendMessage("ActivateBanner", SendMessageOptions.DontRequireReceiver);
                            inAppButtonOverwatch.SendMessage("ActivateBanner", SendMessageOptions.DontRequireReceiver);
                            inAppButtonCoastGuard.SendMessage("DeactivateBanner", SendMessageOptions.DontRequireReceiver);
                            inAppScrollingStopNumber = 10;
                        }
                    }

                    // Back to 11 below 0.1, as in the list drag.
                    if (inAppScrollingStopNumber == 10 && !(inAppParentTransform.position.y >= 0.1f))
                    {
                        inAppButtonWestern.SendMessage("DeactivateBanner", SendMessageOptions.DontRequireReceiver);
                        inAppButtonMercenary.SendMessage("ActivateBanner", SendMessageOptions.DontRequireReceiver);
                        inAppButtonOverwatch.SendMessage("ActivateBanner", SendMessageOptions.DontRequireReceiver);
                        inAppButtonCoastGuard.SendMessage("ActivateBanner", SendMessageOptions.DontRequireReceiver);
                        inAppScrollingStopNumber = 11;
                    }

                    // Above 0.31 the list moves from stop 10 to stop 9.
                    if (inAppScrollingStopNumber == 10 && !(inAppParentTransform.position.y <= 0.31f))
                    {
                        inAppButtonMafia.SendMessage("DeactivateBanner", SendMessageOptions.DontRequireReceiver);
                        inAppButtonPistol.SendMessage("ActivateBanner", SendMessageOptions.DontRequireReceiver);
                        inAppButtonWestern.SendMessage("ActivateBanner", SendMessageOptions.DontRequireReceiver);
                        inAppButtonMercenary.SendMessage("ActivateBanner", SendMessageOptions.DontRequireReceiver);
                        inAppButtonOverwatch.SendMessage("DeactivateBanner", SendMessageOptions.DontRequireReceiver);
                        inAppScrollingStopNumber = 9;
                    }

                    if (inAppScrollingStopNumber == 9 && !(inAppParentTransform.position.y >= 0.29f))
                    {
                        inAppButtonPistol.SendMessage("DeactivateBanner", SendMessageOptions.DontRequireReceiver);
                        inAppButtonWestern.SendMessage("ActivateBanner", SendMessageOptions.DontRequireReceiver);
                        inAppButtonMercenary.SendMessage("ActivateBanner", SendMessageOptions.DontRequireReceiver);
                        inAppButtonOverwatch.SendMessage("ActivateBanner", SendMessageOptions.DontRequireReceiver);
                        inAppScrollingStopNumber = 10;
                    }

                    // Above 0.5 the list moves from stop 9 to stop 8.
                    if (inAppScrollingStopNumber == 9 && !(inAppParentTransform.position.y <= 0.5f))
                    {
                        inAppButtonSpecial.SendMessage("DeactivateBanner", SendMessageOptions.DontRequireReceiver);
                        inAppButtonMafia.SendMessage("ActivateBanner", SendMessageOptions.DontRequireReceiver);
                        inAppButtonPistol.SendMessage("ActivateBanner", SendMessageOptions.DontRequireReceiver);
                        inAppButtonWestern.SendMessage("ActivateBanner", SendMessageOptions.DontRequireReceiver);
                        inAppButtonMercenary.SendMessage("DeactivateBanner", SendMessageOptions.DontRequireReceiver);
                        inAppScrollingStopNumber = 8;
                    }

                    if (inAppScrollingStopNumber == 8 && !(inAppParentTransform.position.y >= 0.48f))
                    {
                        inAppButtonMafia.SendMessage("DeactivateBanner", SendMessageOptions.DontRequireReceiver);
                        inAppButtonPistol.SendMessage("ActivateBanner", SendMessageOptions.DontRequireReceiver);
                        inAppButtonWestern.SendMessage("ActivateBanner", SendMessageOptions.DontRequireReceiver);
                        inAppButtonMercenary.SendMessage("ActivateBanner", SendMessageOptions.DontRequireReceiver);
                        inAppScrollingStopNumber = 9;
                    }

                    // Above 0.69 the list moves from stop 8 to stop 7.
                    if (inAppScrollingStopNumber == 8 && !(inAppParentTransform.position.y <= 0.69f))
                    {
                        inAppButtonModern.SendMessage("DeactivateBanner", SendMessageOptions.DontRequireReceiver);
                        inAppButtonSpecial.SendMessage("ActivateBanner", SendMessageOptions.DontRequireReceiver);
                        inAppButtonMafia.SendMessage("ActivateBanner", SendMessageOptions.DontRequireReceiver);
                        inAppButtonPistol.SendMessage("ActivateBanner", SendMessageOptions.DontRequireReceiver);
                        inAppButtonWestern.SendMessage("DeactivateBanner", SendMessageOptions.DontRequireReceiver);
                        inAppScrollingStopNumber = 7;
                    }

                    if (inAppScrollingStopNumber == 7 && !(inAppParentTransform.position.y >= 0.67f))
                    {
                        inAppButtonSpecial.SendMessage("DeactivateBanner", SendMessageOptions.DontRequireReceiver);
                        inAppButtonMafia.SendMessage("ActivateBanner", SendMessageOptions.DontRequireReceiver);
                        inAppButtonPistol.SendMessage("ActivateBanner", SendMessageOptions.DontRequireReceiver);
                        inAppButtonWestern.SendMessage("ActivateBanner", SendMessageOptions.DontRequireReceiver);
                        inAppButtonMercenary.SendMessage("DeactivateBanner", SendMessageOptions.DontRequireReceiver);
                        inAppScrollingStopNumber = 8;
                    }

                    // Above 0.88 the list moves from stop 7 to stop 6.
                    if (inAppScrollingStopNumber == 7 && !(inAppParentTransform.position.y <= 0.88f))
                    {
                        inAppButtonSwat.SendMessage("DeactivateBanner", SendMessageOptions.DontRequireReceiver);
                        inAppButtonModern.SendMessage("ActivateBanner", SendMessageOptions.DontRequireReceiver);
                        inAppButtonSpecial.SendMessage("ActivateBanner", SendMessageOptions.DontRequireReceiver);
                        inAppButtonMafia.SendMessage("ActivateBanner", SendMessageOptions.DontRequireReceiver);
                        inAppButtonPistol.SendMessage("DeactivateBanner", SendMessageOptions.DontRequireReceiver);
                        inAppScrollingStopNumber = 6;
                    }

                    if (inAppScrollingStopNumber == 6 && !(inAppParentTransform.position.y >= 0.86f))
                    {
                        inAppButtonModern.SendMessage("DeactivateBanner", SendMessageOptions.DontRequireReceiver);
                        inAppButtonSpecial.SendMessage("ActivateBanner", SendMessageOptions.DontRequireReceiver);
                        inAppButtonMafia.SendMessage("ActivateBanner", SendMessageOptions.DontRequireReceiver);
                        inAppButtonPistol.SendMessage("ActivateBanner", SendMessageOptions.DontRequireReceiver);
                        inAppButtonWestern.SendMessage("DeactivateBanner", SendMessageOptions.DontRequireReceiver);
                        inAppScrollingStopNumber = 7;
                    }

                    // Above 1.07 the list moves from stop 6 to stop 5.
                    if (inAppScrollingStopNumber == 6 && !(inAppParentTransform.position.y <= 1.07f))
                    {
                        inAppButtonHeavy.SendMessage("DeactivateBanner", SendMessageOptions.DontRequireReceiver);
                        inAppButtonSwat.SendMessage("ActivateBanner", SendMessageOptions.DontRequireReceiver);
                        inAppButtonModern.SendMessage("ActivateBanner", SendMessageOptions.DontRequireReceiver);
                        inAppButtonSpecial.SendMessage("ActivateBanner", SendMessageOptions.DontRequireReceiver);
                        inAppButtonMafia.SendMessage("DeactivateBanner", SendMessageOptions.DontRequireReceiver);
                        inAppScrollingStopNumber = 5;
                    }

                    if (inAppScrollingStopNumber == 5 && !(inAppParentTransform.position.y >= 1.05f))
                    {
                        inAppButtonSwat.SendMessage("DeactivateBanner", SendMessageOptions.DontRequireReceiver);
                        inAppButtonModern.SendMessage("ActivateBanner", SendMessageOptions.DontRequireReceiver);
                        inAppButtonSpecial.SendMessage("ActivateBanner", SendMessageOptions.DontRequireReceiver);
                        inAppButtonMafia.SendMessage("ActivateBanner", SendMessageOptions.DontRequireReceiver);
                        inAppButtonPistol.SendMessage("DeactivateBanner", SendMessageOptions.DontRequireReceiver);
                        inAppScrollingStopNumber = 6;
                    }

                    // Above 1.26 the list moves from stop 5 to stop 4.
                    if (inAppScrollingStopNumber == 5 && !(inAppParentTransform.position.y <= 1.26f))
                    {
                        inAppButtonAxis.SendMessage("DeactivateBanner", SendMessageOptions.DontRequireReceiver);
                        inAppButtonHeavy.SendMessage("ActivateBanner", SendMessageOptions.DontRequireReceiver);
                        inAppButtonSwat.SendMessage("ActivateBanner", SendMessageOptions.DontRequireReceiver);
                        inAppButtonModern.SendMessage("ActivateBanner", SendMessageOptions.DontRequireReceiver);
                        inAppButtonSpecial.SendMessage("DeactivateBanner", SendMessageOptions.DontRequireReceiver);
                        inAppScrollingStopNumber = 4;
                    }

                    if (inAppScrollingStopNumber == 4 && !(inAppParentTransform.position.y >= 1.24f))
                    {
                        inAppButtonHeavy.SendMessage("DeactivateBanner", SendMessageOptions.DontRequireReceiver);
                        inAppButtonSwat.SendMessage("ActivateBanner", SendMessageOptions.DontRequireReceiver);
                        inAppButtonModern.SendMessage("ActivateBanner", SendMessageOptions.DontRequireReceiver);
                        inAppButtonSpecial.SendMessage("ActivateBanner", SendMessageOptions.DontRequireReceiver);
                        inAppButtonMafia.SendMessage("DeactivateBanner", SendMessageOptions.DontRequireReceiver);
                        inAppScrollingStopNumber = 5;
                    }

                    // Above 1.45 the list moves from stop 4 to stop 3.
                    if (inAppScrollingStopNumber == 4 && !(inAppParentTransform.position.y <= 1.45f))
                    {
                        inAppButtonAllied.SendMessage("DeactivateBanner", SendMessageOptions.DontRequireReceiver);
                        inAppButtonAxis.SendMessage("ActivateBanner", SendMessageOptions.DontRequireReceiver);
                        inAppButtonHeavy.SendMessage("ActivateBanner", SendMessageOptions.DontRequireReceiver);
                        inAppButtonSwat.SendMessage("ActivateBanner", SendMessageOptions.DontRequireReceiver);
                        inAppButtonModern.SendMessage("DeactivateBanner", SendMessageOptions.DontRequireReceiver);
                        inAppScrollingStopNumber = 3;
                    }

                    if (inAppScrollingStopNumber == 3 && !(inAppParentTransform.position.y >= 1.43f))
                    {
                        inAppButtonAxis.SendMessage("DeactivateBanner", SendMessageOptions.DontRequireReceiver);
                        inAppButtonHeavy.SendMessage("ActivateBanner", SendMessageOptions.DontRequireReceiver);
                        inAppButtonSwat.SendMessage("ActivateBanner", SendMessageOptions.DontRequireReceiver);
                        inAppButtonModern.SendMessage("ActivateBanner", SendMessageOptions.DontRequireReceiver);
                        inAppButtonSpecial.SendMessage("DeactivateBanner", SendMessageOptions.DontRequireReceiver);
                        inAppScrollingStopNumber = 4;
                    }

                    // Above 1.64 the list moves from stop 3 to stop 2.
                    if (inAppScrollingStopNumber == 3 && !(inAppParentTransform.position.y <= 1.64f))
                    {
                        inAppButtonSpecialsPage.SendMessage("DeactivateBanner", SendMessageOptions.DontRequireReceiver);
                        inAppButtonAllied.SendMessage("ActivateBanner", SendMessageOptions.DontRequireReceiver);
                        inAppButtonAxis.SendMessage("ActivateBanner", SendMessageOptions.DontRequireReceiver);
                        inAppButtonHeavy.SendMessage("ActivateBanner", SendMessageOptions.DontRequireReceiver);
                        inAppButtonSwat.SendMessage("DeactivateBanner", SendMessageOptions.DontRequireReceiver);
                        inAppScrollingStopNumber = 2;
                    }

                    if (inAppScrollingStopNumber == 2 && !(inAppParentTransform.position.y >= 1.62f))
                    {
                        inAppButtonAllied.SendMessage("DeactivateBanner", SendMessageOptions.DontRequireReceiver);
                        inAppButtonAxis.SendMessage("ActivateBanner", SendMessageOptions.DontRequireReceiver);
                        inAppButtonHeavy.SendMessage("ActivateBanner", SendMessageOptions.DontRequireReceiver);
                        inAppButtonSwat.SendMessage("ActivateBanner", SendMessageOptions.DontRequireReceiver);
                        inAppButtonModern.SendMessage("DeactivateBanner", SendMessageOptions.DontRequireReceiver);
                        inAppScrollingStopNumber = 3;
                    }

                    // Above 1.83 the list moves from stop 2 to stop 1.
                    if (inAppScrollingStopNumber == 2 && !(inAppParentTransform.position.y <= 1.83f))
                    {
                        inAppButtonSpecialsPage.SendMessage("ActivateBanner", SendMessageOptions.DontRequireReceiver);
                        inAppButtonAllied.SendMessage("ActivateBanner", SendMessageOptions.DontRequireReceiver);
                        inAppButtonAxis.SendMessage("ActivateBanner", SendMessageOptions.DontRequireReceiver);
                        inAppButtonHeavy.SendMessage("DeactivateBanner", SendMessageOptions.DontRequireReceiver);
                        inAppScrollingStopNumber = 1;
                    }

                    if (inAppScrollingStopNumber == 1 && !(inAppParentTransform.position.y >= 1.81f))
                    {
                        inAppButtonSpecialsPage.SendMessage("DeactivateBanner", SendMessageOptions.DontRequireReceiver);
                        inAppButtonAllied.SendMessage("ActivateBanner", SendMessageOptions.DontRequireReceiver);
                        inAppButtonAxis.SendMessage("ActivateBanner", SendMessageOptions.DontRequireReceiver);
                        inAppButtonHeavy.SendMessage("ActivateBanner", SendMessageOptions.DontRequireReceiver);
                        inAppButtonSwat.SendMessage("DeactivateBanner", SendMessageOptions.DontRequireReceiver);
                        inAppScrollingStopNumber = 2;
                    }

                    // Above 2.02 the list reaches stop 0, the last band. The return below 2.0
                    // follows.
                    if (inAppScrollingStopNumber == 1 && !(inAppParentTransform.position.y <= 2.02f))
                    {
                        inAppButtonSpecialsPage.SendMessage("ActivateBanner", SendMessageOptions.DontRequireReceiver);
                        inAppButtonAllied.SendMessage("ActivateBanner", SendMessageOptions.DontRequireReceiver);
                        inAppButtonAxis.SendMessage("DeactivateBanner", SendMessageOptions.DontRequireReceiver);
                        inAppScrollingStopNumber = 0;
                    }

                    if (inAppScrollingStopNumber == 0 && !(inAppParentTransform.position.y >= 2f))
                    {
                        inAppButtonSpecialsPage.SendMessage("ActivateBanner", SendMessageOptions.DontRequireReceiver);
                        inAppButtonAllied.SendMessage("ActivateBanner", SendMessageOptions.DontRequireReceiver);
                        inAppButtonAxis.SendMessage("ActivateBanner", SendMessageOptions.DontRequireReceiver);
                        inAppButtonHeavy.SendMessage("DeactivateBanner", SendMessageOptions.DontRequireReceiver);
                        inAppScrollingStopNumber = 1;
                    }
                }
            }

            // Game Pages Movement
            if (hitNameS != "AudioButtonCollider" && hitNameS != "BookButtonCollider" && !inAppScrolling && !inAppScrollingBar)
            {
                // The page slide runs for any hit except the audio and book buttons, and only
                // while neither list latch is set. It also takes InAppParentCollider and
                // InAppScrollCollider hits on pages other than 0, or while movingPages is set,
                // because those branches then leave their flags untouched.
                if (!slideOffsetCalc)
                {
                    // movingPages keeps the list and bar branches from running on later calls of
                    // this drag.
                    movingPages = true;
                    // slideOffset now holds an x position. Once movingPages is set the list
                    // branches skip, and while a list latch is set this branch skips, so the two
                    // meanings are not mixed within one drag.
                    slideOffset = hit.point.x;
                    slideOffsetCalc = true;
                    originalTouchLocation = new Vector2(hit.point.x, hit.point.y);

                    // Page Calculations
                    if (currentPage == -1)
                        slideOffset -= 4;
                    // The offset shifts by 2 × (currentPage − 1), so slideCalc starts at the
                    // current page's resting value. Page -1 subtracts 4, page 0 subtracts 2, and
                    // page 1 matches no case and adds nothing. Any page outside -1 to 24 also gets
                    // no shift, and at most one case can match.
                    if (currentPage == 0)
                        slideOffset -= 2;
                    if (currentPage == 2)
                        slideOffset += 2;
                    if (currentPage == 3)
                        slideOffset += 4;
                    // Example: on page 4 a touch at x 0.3 gives slideOffset 6.3. slideCalc is then
                    // 0.3 − 6.3 = −6, and GUI 4 lands at −6 × 0.5 + 3.5 = 0.5.
                    if (currentPage == 4)
                        slideOffset += 6;
                    if (currentPage == 5)
                        slideOffset += 8;
                    if (currentPage == 6)
                        slideOffset += 10;
                    if (currentPage == 7)
                        slideOffset += 12;
                    if (currentPage == 8)
                        slideOffset += 14;
                    if (currentPage == 9)
                       slideOffset += 16;
                    if (currentPage == 10)
                        slideOffset += 18;
                    if (currentPage == 11)
                        slideOffset += 20;
                    if (currentPage == 12)
                        slideOffset += 22;
                    if (currentPage == 13)
                        slideOffset += 24;
                    if (currentPage == 14)
                        slideOffset += 26;
                    if (currentPage == 15)
                        slideOffset += 28;
                    if (currentPage == 16)
                        slideOffset += 30;
                    if (currentPage == 17)
                        slideOffset += 32;
                    if (currentPage == 18)
                        slideOffset += 34;
                    if (currentPage == 19)
                        slideOffset += 36;
                    if (currentPage == 20)
                        slideOffset += 38;
                    if (currentPage == 21)
                        slideOffset += 40;
                    if (currentPage == 22)
                        slideOffset += 42;
                    if (currentPage == 23)
                        slideOffset += 44;
                    // Page 24 is the highest handled case and pairs with GUI24Transform, the last
                    // layer moved below.
                    if (currentPage == 24)
                        slideOffset += 46;

                    // Page Animations
                    userSliding = true;
                }

                // Movement to Cancel Load
                if (loadGun)
                {
                    // Only loadGun is tested here, so a page slide does not cancel a pending
                    // purchase. The pointer is compared with the originalTouchLocation stored when
                    // this slide began.
                    currentTouchLocationY = hit.point.y;
                    currentTouchLocationX = hit.point.x;

                    // A move over 0.05 units on x, or failing that on y, cancels. Example: start
                    // (2.00, 0.50) and now (2.00, 0.56): x stays inside the band, y passes 0.55,
                    // so the second branch cancels.
                    if (currentTouchLocationX > originalTouchLocation.x + 0.05f || currentTouchLocationX < originalTouchLocation.x - 0.05f)
                    {
                        // Both loadGun and loadGunCheck are cleared, so later calls of the slide
                        // skip this test. DeactivateButton is then broadcast through the title
                        // objects and their children and sent directly to each lock.
                        loadGun = false;
                        loadGunCheck = false;
                        titleObjects.BroadcastMessage("DeactivateButton", SendMessageOptions.DontRequireReceiver);
                        // Each lock receives the message whether or not it sits on the current
                        // page. A direct SendMessage reaches only components on that lock's own
                        // GameObject.
                        alliedLock.SendMessage("DeactivateButton", SendMessageOptions.DontRequireReceiver);
                        axisLock.SendMessage("DeactivateButton", SendMessageOptions.DontRequireReceiver);
                        heavyLock1.SendMessage("DeactivateButton", SendMessageOptions.DontRequireReceiver);
                        heavyLock2.SendMessage("DeactivateButton", SendMessageOptions.DontRequireReceiver);
                        swatLock.SendMessage("DeactivateButton", SendMessageOptions.DontRequireReceiver);
                        modernLock1.SendMessage("DeactivateButton", SendMessageOptions.DontRequireReceiver);
                        modernLock2.SendMessage("DeactivateButton", SendMessageOptions.DontRequireReceiver);
                        specialLock.SendMessage("DeactivateButton", SendMessageOptions.DontRequireReceiver);
                        mafiaLock.SendMessage("DeactivateButton", SendMessageOptions.DontRequireReceiver);
                        pistolLock.SendMessage("DeactivateButton", SendMessageOptions.DontRequireReceiver);
                        westernLock1.SendMessage("DeactivateButton", SendMessageOptions.DontRequireReceiver);
                        westernLock2.SendMessage("DeactivateButton", SendMessageOptions.DontRequireReceiver);
                        mercenaryLock1.SendMessage("DeactivateButton", SendMessageOptions.DontRequireReceiver);
                        mercenaryLock2.SendMessage("DeactivateButton", SendMessageOptions.DontRequireReceiver);
                        overwatchLock1.SendMessage("DeactivateButton", SendMessageOptions.DontRequireReceiver);
                        overwatchLock2.SendMessage("DeactivateButton", SendMessageOptions.DontRequireReceiver);
                        coastguardLock1.SendMessage("DeactivateButton", SendMessageOptions.DontRequireReceiver);
                        coastguardLock2.SendMessage("DeactivateButton", SendMessageOptions.DontRequireReceiver);
                    }

                    else if (currentTouchLocationY > originalTouchLocation.y + 0.05f || currentTouchLocationY < originalTouchLocation.y - 0.05f)
                    {
                        // This reset repeats the x case. When a lock is added or removed, both
                        // lists need the same change.
                        loadGun = false;
                        loadGunCheck = false;
                        titleObjects.BroadcastMessage("DeactivateButton", SendMessageOptions.DontRequireReceiver);
                        alliedLock.SendMessage("DeactivateButton", SendMessageOptions.DontRequireReceiver);
                        axisLock.SendMessage("DeactivateButton", SendMessageOptions.DontRequireReceiver);
                        heavyLock1.SendMessage("DeactivateButton", SendMessageOptions.DontRequireReceiver);
                        heavyLock2.SendMessage("DeactivateButton", SendMessageOptions.DontRequireReceiver);
                        swatLock.SendMessage("DeactivateButton", SendMessageOptions.DontRequireReceiver);
                        modernLock1.SendMessage("DeactivateButton", SendMessageOptions.DontRequireReceiver);
                        modernLock2.SendMessage("DeactivateButton", SendMessageOptions.DontRequireReceiver);
                        specialLock.SendMessage("DeactivateButton", SendMessageOptions.DontRequireReceiver);
                        mafiaLock.SendMessage("DeactivateButton", SendMessageOptions.DontRequireReceiver);
                        pistolLock.SendMessage("DeactivateButton", SendMessageOptions.DontRequireReceiver);
                        westernLock1.SendMessage("DeactivateButton", SendMessageOptions.DontRequireReceiver);
                        westernLock2.SendMessage("DeactivateButton", SendMessageOptions.DontRequireReceiver);
                        mercenaryLock1.SendMessage("DeactivateButton", SendMessageOptions.DontRequireReceiver);
                        mercenaryLock2.SendMessage("DeactivateButton", SendMessageOptions.DontRequireReceiver);
                        overwatchLock1.SendMessage("DeactivateButton", SendMessageOptions.DontRequireReceiver);
                        overwatchLock2.SendMessage("DeactivateButton", SendMessageOptions.DontRequireReceiver);
                        coastguardLock1.SendMessage("DeactivateButton", SendMessageOptions.DontRequireReceiver);
                        coastguardLock2.SendMessage("DeactivateButton", SendMessageOptions.DontRequireReceiver);
                    }
                }

                // slideCalc is the pointer's x travel since the start minus 2 × (currentPage − 1).
                // Every layer below is placed at half that value, so a 2-unit drag moves them 1
                // unit, the spacing between pages.
                slideCalc = hit.point.x - slideOffset; // Current Move Location

                // Sale
                float extractedValue1 = Mathf.Clamp(slideCalc * 0.5f - 1.5f, -50, 0.5f);
                // The sale layer follows at half speed with offset −1.5, but x is clamped between
                // −50 and 0.5, so dragging right never carries it past 0.5. Example: page -1 at
                // rest has slideCalc 4, and 4 × 0.5 − 1.5 = 0.5. Only x changes and y and z keep
                // their values, as for every layer here.
                Vector3 newPosition5 = GUISaleTransform.position;
                newPosition5.x = extractedValue1;
                GUISaleTransform.position = newPosition5;

                // Page Title Text
                float extractedValue2 = slideCalc * 0.5f - 0.5f;
                // The title text uses offset −0.5. Page 0 at rest gives slideCalc 2 and places it
                // at 0.5.
                Vector3 newPosition6 = GUITitleTransform.position;
                newPosition6.x = extractedValue2;
                GUITitleTransform.position = newPosition6;

                // Title Objects
                float extractedValue3 = slideCalc * 0.5f - 1;
                // The title objects use offset −1, between the sale layer and the title text. On
                // page 0 at rest they sit at 0.
                Vector3 newPosition7 = titleObjectsTransform.position;
                newPosition7.x = extractedValue3;
                titleObjectsTransform.position = newPosition7;

                // GUI 1
                float extractedValue4 = slideCalc * 0.5f + 0.5f;
                // GUI n uses offset n − 0.5, so each page layer sits 1 unit right of the previous
                // one, and page n is at 0.5 when slideCalc is −2 × (n − 1). Example: page 1 at
                // rest gives slideCalc 0 and GUI 1 at 0.5.
                Vector3 newPosition8 = GUI1Transform.position;
                newPosition8.x = extractedValue4;
                GUI1Transform.position = newPosition8;

                // GUI 2
                float extractedValue5 = slideCalc * 0.5f + 1.5f;
                // While page 1 rests GUI 2 is at 1.5. A 2-unit drag to the left brings it to 0.5.
                Vector3 newPosition9 = GUI2Transform.position;
                newPosition9.x = extractedValue5;
                GUI2Transform.position = newPosition9;

                // GUI 3
                float extractedValue6 = slideCalc * 0.5f + 2.5f;
                // Page 3 at rest gives slideCalc −4, placing GUI 3 at −2 + 2.5 = 0.5.
                Vector3 newPosition10 = GUI3Transform.position;
                newPosition10.x = extractedValue6;
                GUI3Transform.position = newPosition10;

                // GUI 4
                float extractedValue7 = slideCalc * 0.5f + 3.5f;
                Vector3 newPosition11 = GUI4Transform.position;
                newPosition11.x = extractedValue7;
                GUI4Transform.position = newPosition11;

                // GUI 5
                float extractedValue8 = slideCalc * 0.5f + 4.5f;
                // The page layers have no clamp, unlike the sale layer, so a drag past the first
                // or last page moves them without limit.
                Vector3 newPosition12 = GUI5Transform.position;
                newPosition12.x = extractedValue8;
                GUI5Transform.position = newPosition12;

                // GUI 6
                float extractedValue9 = slideCalc * 0.5f + 5.5f;
                Vector3 newPosition13 = GUI6Transform.position;
                newPosition13.x = extractedValue9;
                GUI6Transform.position = newPosition13;

                // GUI 7
                float extractedValue10 = slideCalc * 0.5f + 6.5f;
                Vector3 newPosition14 = GUI7Transform.position;
                newPosition14.x = extractedValue10;
                GUI7Transform.position = newPosition14;

                // GUI 8
                float extractedValue11 = slideCalc * 0.5f + 7.5f;
                Vector3 newPosition15 = GUI8Transform.position;
                newPosition15.x = extractedValue11;
                GUI8Transform.position = newPosition15;

                // GUI 9
                float extractedValue12 = slideCalc * 0.5f + 8.5f;
                // Page 9 at rest gives slideCalc −16, placing GUI 9 at −8 + 8.5 = 0.5.
                Vector3 newPosition16 = GUI9Transform.position;
                newPosition16.x = extractedValue12;
                GUI9Transform.position = newPosition16;

                // GUI 10
                float extractedValue13 = slideCalc * 0.5f + 9.5f;
                Vector3 newPosition17 = GUI10Transform.position;
                newPosition17.x = extractedValue13;
                GUI10Transform.position = newPosition17;

                // GUI 11
                float extractedValue14 = slideCalc * 0.5f + 10.5f;
                Vector3 newPosition18 = GUI11Transform.position;
                newPosition18.x = extractedValue14;
                GUI11Transform.position = newPosition18;

                // GUI 12
                float extractedValue15 = slideCalc * 0.5f + 11.5f;
                Vector3 newPosition19 = GUI12Transform.position;
                newPosition19.x = extractedValue15;
                GUI12Transform.position = newPosition19;

                // GUI 13
                float extractedValue16 = slideCalc * 0.5f + 12.5f;
                // The pattern holds for every layer: offset n − 0.5 pairs with the 2 × (n − 1)
                // shift applied to slideOffset for page n.
                Vector3 newPosition20 = GUI13Transform.position;
                newPosition20.x = extractedValue16;
                GUI13Transform.position = newPosition20;

                // GUI 14
                float extractedValue17 = slideCalc * 0.5f + 13.5f;
                Vector3 newPosition21 = GUI14Transform.position;
                newPosition21.x = extractedValue17;
                GUI14Transform.position = newPosition21;

                // GUI 15
                float extractedValue18 = slideCalc * 0.5f + 14.5f;
                Vector3 newPosition22 = GUI15Transform.position;
                newPosition22.x = extractedValue18;
                GUI15Transform.position = newPosition22;

                // GUI 16
                float extractedValue19 = slideCalc * 0.5f + 15.5f;
                Vector3 newPosition23 = GUI16Transform.position;
                newPosition23.x = extractedValue19;
                GUI16Transform.position = newPosition23;

                // GUI 17
                float extractedValue20 = slideCalc * 0.5f + 16.5f;
                // Page 17 at rest gives slideCalc −32, placing GUI 17 at −16 + 16.5 = 0.5.
                Vector3 newPosition24 = GUI17Transform.position;
                newPosition24.x = extractedValue20;
                GUI17Transform.position = newPosition24;

                // GUI 18
                float extractedValue21 = slideCalc * 0.5f + 17.5f;
                Vector3 newPosition25 = GUI18Transform.position;
                newPosition25.x = extractedValue21;
                GUI18Transform.position = newPosition25;

                // GUI 19
                float extractedValue22 = slideCalc * 0.5f + 18.5f;
                Vector3 newPosition26 = GUI19Transform.position;
                newPosition26.x = extractedValue22;
                GUI19Transform.position = newPosition26;

                // GUI 20
                float extractedValue23 = slideCalc * 0.5f + 19.5f;
                Vector3 newPosition27 = GUI20Transform.position;
                newPosition27.x = extractedValue23;
                GUI20Transform.position = newPosition27;

                // GUI 21
                float extractedValue24 = slideCalc * 0.5f + 20.5f;
                // A new page needs three matching changes: a slideOffset case of 2 × (n − 1), a
                // layer with offset n − 0.5, and its transform field.
                Vector3 newPosition28 = GUI21Transform.position;
                newPosition28.x = extractedValue24;
                GUI21Transform.position = newPosition28;

                // GUI 22
                float extractedValue25 = slideCalc * 0.5f + 21.5f;
                Vector3 newPosition29 = GUI22Transform.position;
                newPosition29.x = extractedValue25;
                GUI22Transform.position = newPosition29;

                // GUI 23
                float extractedValue26 = slideCalc * 0.5f + 22.5f;
                Vector3 newPosition30 = GUI23Transform.position;
                newPosition30.x = extractedValue26;
                GUI23Transform.position = newPosition30;

                // GUI 24
                float extractedValue27 = slideCalc * 0.5f + 23.5f;
                // GUI 24 is the last layer. Page 24 at rest gives slideCalc −46, and −23 + 23.5 =
                // 0.5.
                Vector3 newPosition31 = GUI24Transform.position;
                newPosition31.x = extractedValue27;
                GUI24Transform.position = newPosition31;
            }
        }
    }
}
