/*
 * Simulates handling a gun with a 30-round clip on a touch screen. Update turns taps and drags
 * into actions: dragging the slide back to chamber a round, pressing a fire button or a trigger
 * collider, reloading, zooming, flipping the camera to the gun's other side and opening a settings
 * menu. FixedUpdate treats a sharp device shake as a shot or a bump. Each shot path follows one
 * rule: a round must be chambered, the chamber empties when the clip is at zero, and otherwise one
 * round leaves the clip and UpdateClip redraws the counter. Coroutines set shared flags such as
 * isBusy, isFiring, zooming and movingToOtherSide for a fixed time, which blocks overlapping
 * actions, and most waits and lerp rates are scaled by slowMoFactor so they keep their real-time
 * pace in slow motion.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;
using Boo.Lang;
using UnityScript.Lang;

/// <summary>
/// Input-driven controller for the gun scene. Main must run before Start, SlowMo, Zoom or Flash,
/// because they use the camera-control and muzzle-animation references that Main looks up.
/// </summary>
[System.Serializable]
public class MP44Constructor : MonoBehaviour
{
    /// <summary>
    /// Puts the scene at normal speed with a full clip and a closed menu, and restores the saved
    /// thumbstick direction.
    /// </summary>
    public virtual void Start()
    {
        FlurryAndroid.onPageView();
        FlurryAndroid.logEvent("Launched Gun - MP44", false);
        Screen.orientation = ScreenOrientation.Landscape;
        originalCameraPosition = mainCamera.transform.position;
        slowMoGUI.texture = fastMo2DTexture;
        ammo = 30;
        unlimitedAmmo = false;
        userSliding = false;
        triggerSliding = false;
        triggerPulledBack = false;
        gunBody.animation.wrapMode = WrapMode.ClampForever;
        // The slide's resting x is sampled 0.2 s later, not here. Until that sample, SlideTouch
        // and the slide release use whatever value the field held before.
        StartCoroutine(cacheReturnPosition());
        cameraTransform = mainCamera.transform;
        isSettingsMenu = false;
        settingsMenuGUI.enabled = false;
        slowMoGUI.enabled = false;
        unlimitedAmmoGUI.enabled = false;
        thumbstickControlGUI.enabled = false;
        // GetFloat returns 0 when the key was never saved, so only a stored -1 selects the
        // inverted stick. Any other value, including a missing key, selects the regular one.
        float thumbstickDirection = PlayerPrefs.GetFloat("thumbstickDirection");
        if (thumbstickDirection == -1f)
        {
            cameraControlScript.thumbstickDirection = -1f;
            thumbstickControlGUI.texture = invertedControlTexture;
            regularThumbstick = false;
        }
        else
        {
            cameraControlScript.thumbstickDirection = 1f;
            thumbstickControlGUI.texture = regularControlTexture;
            regularThumbstick = true;
        }

        // slowMoFactor has to match Time.timeScale: Update, Zoom and ToggleOtherSide divide or
        // multiply by it to keep real-time speeds.
        Time.timeScale = 1;
        slowMoFactor = 1;
    }

    /// <summary>
    /// Records the slide's resting x once, 0.2 s of game time after Start. SlideTouch measures
    /// drags from this value, and a release snaps the slide back to it.
    /// </summary>
    public virtual IEnumerator cacheReturnPosition()
    {
        yield return new WaitForSeconds(0.2f);
        slideReturnPosition = slide.transform.position.x;
    }

    /// <summary>
    /// Detects a shake by comparing raw acceleration with a smoothed copy, then spends it on a shot
    /// or a bump, at most once per 0.5 s.
    /// </summary>
    public virtual void FixedUpdate()
    {
        // Low-pass filter with weight 0.1 on the new sample.
        myAccelerometer1 = (Input.acceleration.x * 0.1f) + (myAccelerometer1 * 0.9f);
        myAccelerometer2 = (Input.acceleration.y * 0.1f) + (myAccelerometer2 * 0.9f);
        myAccelerometer3 = (Input.acceleration.z * 0.1f) + (myAccelerometer3 * 0.9f);
        // Shake test: each axis is compared with its own smoothed value.
        float deltaX = Input.acceleration.x - myAccelerometer1;
        float deltaY = Input.acceleration.y - myAccelerometer2;
        float deltaZ = Input.acceleration.z - myAccelerometer3;
        // The smoothed value has already moved 10% toward the new sample, so each delta is 0.9
        // times the jump. With smoothed x at 0 and a sudden x of 3, smoothed becomes 0.3 and
        // deltaX is 2.7, above the 2.2 threshold.
        float shakeMagnitude = Mathf.Sqrt((deltaX * deltaX) + (deltaY * deltaY) + (deltaZ * deltaZ));
        // lastTime is stamped whenever the threshold is crossed, even if neither a shot nor a bump
        // happens, so a shake during a busy moment still starts the 0.5 s cooldown.
        if (shakeMagnitude >= 2.2f && Time.time > lastTime + 0.5f)
        {
            // A pending bump takes priority, so one shake never does both. The shot also needs the
            // gun idle and outside a previous shot's 0.2 s isFiring window.
            if (!needsBump && !isFiring && !isBusy)
                FireFromButton();
            if (needsBump)
            {
                needsBump = false;
                StartCoroutine(Bump());
            }
            lastTime = Time.time;
        }
    }

    /// <summary>
    /// Runs each frame. It eases the camera toward the offset for the current view and zoom state,
    /// handles the back and menu keys, detects the slide passing its catch point, and routes touch
    /// down, up and hold events.
    /// </summary>
    public virtual void Update()
    {
        bool alwaysTrue = true;
        if (!zoomedIn)
        {
            if (!zoomedOut)
            {
                // The lerp rate Time.deltaTime * 25 / slowMoFactor stays the same in real time,
                // because deltaTime shrinks by the same 0.25 factor in slow motion. At 60 fps in
                // slow motion, deltaTime is about 0.0042 and the lerp fraction about 0.42 per
                // frame. This branch is skipped while silenced or with the knife active.
                if (mainCamera.transform.position != originalCameraPosition + new Vector3(0, 0, viewDifferentOffset) && !silenced && !knifeActive)
                    cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition + new Vector3(0, viewHeightJumpOffset, viewDifferentOffset), Time.deltaTime * 25 / slowMoFactor);
            }
            else
            {
                // The zoomedOut case uses the same targets shifted 0.23 in x.
                if (mainCamera.transform.position != originalCameraPosition + new Vector3(0.23f, 0, viewDifferentOffset))
                    cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition + new Vector3(0.23f, viewHeightJumpOffset, viewDifferentOffset), Time.deltaTime * 25 / slowMoFactor);
            }
        }
        else
        {
            // While zoomed in, only z is eased, so the camera keeps the x and y it has at that
            // moment.
            if (mainCamera.transform.position.z != originalCameraPosition.z + viewDifferentOffset)
            {
                float z = Mathf.Lerp(cameraTransform.position.z, originalCameraPosition.z + viewDifferentOffset, Time.deltaTime * 25 / slowMoFactor);
                Vector3 cameraPosition = cameraTransform.position;
                cameraPosition.z = z;
                cameraTransform.position = cameraPosition;
            }
        }

        // Time.timeScale is global and carries over scene loads, so it is reset before the target
        // scene name is stored under LoadLevel and the Loading scene is loaded.
        if (Input.GetKeyUp(KeyCode.Escape) && firstTouch)
        {
            Time.timeScale = 1;
            PlayerPrefs.SetString("LoadLevel", "GunSelection3");
            audio.PlayOneShot(menuSound1);
            Application.LoadLevel("Loading");
        }

        if (Input.GetKeyUp(KeyCode.Menu) && firstTouch)
        {
            audio.PlayOneShot(menuSound1);
            StartCoroutine(ToggleSettings());
        }

        // Fires once per pull. When a drag takes slideCalc below -0.15, the slide snaps to -0.151,
        // the pull-back sound plays, and hammerSoundHasTriggered latches until release. A round
        // already in the chamber is ejected here; the release then chambers the next one if the
        // clip has any.
        if (userSliding == alwaysTrue && slideCalc < -0.15f && !hammerSoundHasTriggered)
        {
            float slideX = -0.151f;
            Vector3 slidePosition = slide.transform.position;
            slidePosition.x = slideX;
            slide.transform.position = slidePosition;
            audio.PlayOneShot(pullBack);
            hammerSoundHasTriggered = true;
            // With rounds left the tutorial moves to step 2; with an empty clip it moves to step
            // 4.
            if (ammo > 0)
                TutorialStep(2);
            else
                TutorialStep(4);
            if (chambered && !isFiring)
                StartCoroutine(EjectBullet());
        }

        // A press stores its position in fingerPos for the HitTest checks. With the menu closed
        // every control is tested in turn, so one tap triggers several if their areas overlap.
        // With the menu open, only the menu's own tests run.
        if (Input.GetMouseButtonDown(0) && firstTouch)
        {
            downX = (int)Input.mousePosition.x;
            downY = (int)Input.mousePosition.y;
            fingerPos = (Vector3)Input.mousePosition;
            if (!isSettingsMenu)
            {
                CheckTutorial();
                CheckZoom();
                CheckSettings();
                CheckFireButton();
                CheckReloadButton();
                CheckColliders();
                CheckOtherSide();
            }
            else
            {
                if (isAccessoriesMenu)
                {
                    CheckSettings();
                    CheckCloseSettings();
                    CheckBackToGunSelection();
                } 
                else
                {
                    CheckSlowMo();
                    CheckLimitedAmmo();
                    CheckThumbstick();
                    CheckCloseSettings();
                    CheckSettings();
                    CheckBackToGunSelection();
                }
            }
        }

        // A release always ends a burst. Bumping triggerTapReference makes any waiting
        // ConstantFireTimer see a different value and stop, and AutoFireHold opens a 0.11 s
        // window.
        if (Input.GetMouseButtonUp(0))
        {
            // The first release in the scene only sets firstTouch. Until then, every touch handler
            // and both keys ignore input.
            if (firstTouch)
            {
                triggerTapReference++;
                triggerHeldDown = false;
                StartCoroutine(AutoFireHold());
                upX = (int)Input.mousePosition.x;
                upY = (int)Input.mousePosition.y;
                GUIFireButton.texture = fireButtonInactiveGUI;
                if (!isSettingsMenu)
                {
                    if (userSliding == alwaysTrue)
                    {
                        // Release volume grows with how far the slide was pulled. -slideCalc is
                        // clamped to 0..0.08 and divided by 0.08, so a slideCalc of -0.04 plays at
                        // 0.5, and anything past -0.08 plays at full volume.
                        float letGoVolume = -slideCalc;
                        letGoVolume = Mathf.Clamp(letGoVolume, 0f, 0.08f);
                        letGoVolume /= 0.08f;
                        userSliding = false;
                        audio.PlayOneShot(letGo, letGoVolume);
                        topLock = false;
                        topLockOffset = 0;
                        // Only a pull past the catch point cycles the action. With rounds left,
                        // one moves from clip to chamber and the counter is redrawn; with an empty
                        // clip, the chamber is left empty. A short pull just springs back with the
                        // chamber unchanged.
                        if (hammerSoundHasTriggered)
                        {
                            if (ammo == 0)
                                chambered = false;
                            if (ammo > 0)
                            {
                                chambered = true;
                                ammo -= 1;
                                UpdateClip();
                                TutorialStep(3);
                            }
                        }
                        // Clearing slideOffsetCalc makes the next drag measure from its own first
                        // contact point.
                        hammerSoundHasTriggered = false;
                        slideOffsetCalc = false;
                        float slideX = slideReturnPosition;
                        Vector3 slidePosition = slide.transform.position;
                        slidePosition.x = slideX;
                        slide.transform.position = slidePosition;
                    }
                    // Restoring ClampForever undoes the Once mode that SlideTouch set during the
                    // drag.
                    triggerOffsetCalc = false;
                    triggerPulledBack = false;
                    gunBody.animation.wrapMode = WrapMode.ClampForever;
                }
            }
            else
                firstTouch = true;
        }

        // While the finger is held and the menu is closed, SlideTouch runs every frame, so the
        // slide tracks the finger.
        if (Input.GetMouseButton(0) && firstTouch)
        {
            mouseX = (int)Input.mousePosition.x;
            mouseY = (int)Input.mousePosition.y;
            if (!isSettingsMenu)
                SlideTouch();
        }
    }

    /// <summary>
    /// zooming blocks a second toggle until the field-of-view steps finish.
    /// </summary>
    public virtual void CheckZoom()
    {
        if (GUIZoomButton.guiTexture.HitTest(fingerPos) && !zooming)
        {
            StartCoroutine(Zoom());
            cameraControlScript.SetNavigate(false);
        }
    }

    public virtual void CheckBackToGunSelection()
    {
        if (GUIControlSelectGun.guiTexture.HitTest(fingerPos))
        {
            Time.timeScale = 1;
            PlayerPrefs.SetString("LoadLevel", "GunSelection3");
            audio.PlayOneShot(menuSound1);
            Application.LoadLevel("Loading");
        }
    }

    /// <summary>
    /// Toggles zoom by stepping the field of view one degree per step, each step lasting about
    /// 0.016 s of real time. Zooming out goes 9, 10 … 17 and settles at 18.25. Zooming in goes
    /// 18.2, 17.2 … 10.2 and settles at 9.175. Each direction takes nine steps.
    /// </summary>
    public virtual IEnumerator Zoom()
    {
        if (zoomedIn)
        {
            zooming = true;
            zoomedIn = false;
            cameraControlScript.zoomedIn = false;
            // Zooming out hides the move touch pad's GUI in the normal state but flashes it when
            // silenced or with the knife.
            if (!silenced && !knifeActive)
                cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.HideGUI());
            else
                cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.FlashGUI());
            GUIZoomButton.texture = zoomButtonInactiveGUI;
            float i = 9;
            while (i < 18)
            {
                mainCamera.fieldOfView = i;
                yield return new WaitForSeconds(0.016f * slowMoFactor);
                i += 1;
            }
            mainCamera.fieldOfView = 18.25f;
            zooming = false;
        }
        else
        {
            zooming = true;
            zoomedIn = true;
            cameraControlScript.zoomedIn = true;
            cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.FlashGUI());
            GUIZoomButton.texture = zoomButtonActiveGUI;
            // Zooming in turns a visible tutorial off. Turning the tutorial on starts Zoom to
            // leave zoom, so each of the two switches the other off.
            if (isTutorialOn)
                ToggleTutorialObjects();
            float i = 18.2f;
            while (i > 10)
            {
                mainCamera.fieldOfView = i;
                yield return new WaitForSeconds(0.016f * slowMoFactor);
                i -= 1;
            }
            mainCamera.fieldOfView = 9.175f;
            zooming = false;
        }
    }

    public virtual void CheckSlowMo()
    {
        if (slowMoGUI.guiTexture.HitTest(fingerPos))
        {
            SlowMo();
            cameraControlScript.SetNavigate(false);
        }
    }

    /// <summary>
    /// Switches between normal and quarter speed, changing Time.timeScale and slowMoFactor
    /// together. Audio pitch drops to 0.75, the muzzle and touch-pad scripts get the flag or
    /// factor, and shell sprite frames go from 0.016 to 0.01 s. WaitForSeconds counts scaled time,
    /// so a 0.01 s frame lasts 0.04 s of real time in slow motion.
    /// </summary>
    public virtual void SlowMo()
    {
        if (isSlowMo)
        {
            audio.PlayOneShot(menuSound1);
            isSlowMo = false;
            newMuzzleAnimationScript.isSlowMo = false;
            cameraControlScript.moveTouchPad.slowMoFactor = 1;
            slowMoGUI.texture = fastMo2DTexture;
            audio.pitch = 1;
            Time.timeScale = 1;
            slowMoFactor = 1;
            cameraControlScript.speed = 1;
            animationFrameTime = 0.016f;
        }
        else
        {
            audio.PlayOneShot(menuSound2);
            isSlowMo = true;
            newMuzzleAnimationScript.isSlowMo = true;
            cameraControlScript.moveTouchPad.slowMoFactor = 0.25f;
            slowMoGUI.texture = slowMo2DTexture;
            Time.timeScale = 0.25f;
            slowMoFactor = 0.25f;
            audio.pitch = 0.75f;
            cameraControlScript.speed = 2;
            animationFrameTime = 0.01f;
        }
    }

    public virtual void CheckLimitedAmmo()
    {
        if (unlimitedAmmoGUI.guiTexture.HitTest(fingerPos))
        {
            LimitAmmo();
            cameraControlScript.SetNavigate(false);
        }
    }

    /// <summary>
    /// Turning unlimited ammo on refills the clip to 30 at once; turning it off leaves the count as
    /// it is. While it is on, UpdateClip refills the clip whenever it reaches 1.
    /// </summary>
    public virtual void LimitAmmo()
    {
        if (unlimitedAmmo)
        {
            audio.PlayOneShot(menuSound1);
            unlimitedAmmo = false;
            unlimitedAmmoGUI.texture = limitedAmmoTexture;
        }
        else
        {
            audio.PlayOneShot(menuSound2);
            unlimitedAmmo = true;
            unlimitedAmmoGUI.texture = unlimitedAmmoTexture;
            ammo = 30;
            UpdateClip();
        }
    }

    public virtual void CheckThumbstick()
    {
        if (thumbstickControlGUI.guiTexture.HitTest(fingerPos))
        {
            SetThumbstick();
            cameraControlScript.SetNavigate(false);
        }
    }

    /// <summary>
    /// Flips the stick direction and saves it to PlayerPrefs, so Start restores it on the next
    /// load.
    /// </summary>
    public virtual void SetThumbstick()
    {
        if (regularThumbstick)
        {
            audio.PlayOneShot(menuSound1);
            regularThumbstick = false;
            PlayerPrefs.SetFloat("thumbstickDirection", -1f);
            cameraControlScript.thumbstickDirection = -1f;
            thumbstickControlGUI.texture = invertedControlTexture;
        }
        else
        {
            audio.PlayOneShot(menuSound2);
            regularThumbstick = true;
            PlayerPrefs.SetFloat("thumbstickDirection", 1f);
            cameraControlScript.thumbstickDirection = 1f;
            thumbstickControlGUI.texture = regularControlTexture;
        }
    }

    /// <summary>
    /// Eases the camera toward its start position for 31 steps, about 0.016 s of real time apart.
    /// Unlike Update, the lerp rate here is not divided by slowMoFactor.
    /// </summary>
    public virtual IEnumerator ReturnCamera()
    {
        int i = 1;
        while (i < 32)
        {
            cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition, Time.deltaTime * 25);
            yield return new WaitForSeconds(0.016f * slowMoFactor);
            i++;
        }
    }

    public virtual void CheckOtherSide()
    {
        if (otherSideGUI.guiTexture.HitTest(fingerPos) && !movingToOtherSide)
            StartCoroutine(ToggleOtherSide());
    }

    /// <summary>
    /// Flips the view between front and back in two phases. First the offsets are set to an
    /// intermediate 1.72 back and 0.175 up, which Update eases the camera toward. After 0.25 s of
    /// real time, the parts visible from the new side are swapped, the camera's local yaw is set to
    /// 180 or 0, and the final offset is applied: 3.5 behind, or 0.
    /// </summary>
    public virtual IEnumerator ToggleOtherSide()
    {
        movingToOtherSide = true;
        if (viewNormal)
        {
            viewNormal = false;
            viewDifferentOffset = 1.72f;
            viewHeightJumpOffset = 0.175f;
            yield return new WaitForSeconds(0.25f * slowMoFactor);
            gunFront.renderer.enabled = false;
            innerBarrel.renderer.enabled = false;
            chamber.renderer.enabled = false;
            gunBack.renderer.enabled = true;
            slide.renderer.enabled = true;
            // The tutorial hint is redrawn, because TutorialStep picks its positions from
            // viewNormal.
            if (isTutorialOn)
                TutorialStep(tutorialStep);
            int angleY = 180;
            Vector3 backAngles = mainCamera.transform.localEulerAngles;
            backAngles.y = angleY;
            mainCamera.transform.localEulerAngles = backAngles;
            viewDifferentOffset = 3.5f;
            viewHeightJumpOffset = 0;
            // This wait is not scaled by slowMoFactor, so in slow motion the toggle stays locked
            // for 0.8 s of real time.
            yield return new WaitForSeconds(0.2f);
            movingToOtherSide = false;
        }
        else
        {
            viewNormal = true;
            viewDifferentOffset = 1.72f;
            viewHeightJumpOffset = 0.175f;
            yield return new WaitForSeconds(0.25f * slowMoFactor);
            gunFront.renderer.enabled = true;
            innerBarrel.renderer.enabled = true;
            chamber.renderer.enabled = true;
            gunBack.renderer.enabled = false;
            slide.renderer.enabled = false;
            if (isTutorialOn)
                TutorialStep(tutorialStep);
            int angleY = 0;
            Vector3 frontAngles = mainCamera.transform.localEulerAngles;
            frontAngles.y = angleY;
            mainCamera.transform.localEulerAngles = frontAngles;
            viewDifferentOffset = 0;
            viewHeightJumpOffset = 0;
            yield return new WaitForSeconds(0.2f);
            movingToOtherSide = false;
        }
    }

    /// <summary>
    /// Only opens the menu. Closing goes through CheckCloseSettings or the Menu key.
    /// </summary>
    public virtual void CheckSettings()
    {
        if (GUISettingsButton.guiTexture.HitTest(fingerPos) && !isSettingsMenu && !isBusy)
            StartCoroutine(ToggleSettings());
    }

    /// <summary>
    /// isBusy stays set for one frame. During it, button and shake shots, reloading and
    /// CheckSettings are all blocked.
    /// </summary>
    public virtual IEnumerator ToggleSettings()
    {
        isBusy = true;
        if (isSettingsMenu)
        {
            // Closing from the accessories page clears both menu flags and hides only the
            // accessories panel.
            if (isAccessoriesMenu)
            {
                audio.PlayOneShot(menuSound1);
                isSettingsMenu = false;
                isAccessoriesMenu = false;
                accessoriesMenuGUI.enabled = false;
            }
            else
            {
                audio.PlayOneShot(menuSound1);
                isSettingsMenu = false;
                GUISettingsButton.texture = settingsButtonInactiveGUI;
                settingsMenuGUI.enabled = false;
                topMenuGUI.enabled = false;
                slowMoGUI.enabled = false;
                otherSideGUI.enabled = true;
                unlimitedAmmoGUI.enabled = false;
                thumbstickControlGUI.enabled = false;
            }
        }
        else
        {
            audio.PlayOneShot(menuSound2);
            isSettingsMenu = true;
            GUISettingsButton.texture = settingsButtonActiveGUI;
            settingsMenuGUI.enabled = true;
            topMenuGUI.enabled = true;
            slowMoGUI.enabled = true;
            otherSideGUI.enabled = false;
            unlimitedAmmoGUI.enabled = true;
            thumbstickControlGUI.enabled = true;
            if (isTutorialOn)
                ToggleTutorialObjects();
        }
        yield return null;
        isBusy = false;
    }

    /// <summary>
    /// A tap outside the settings panel and off the gun-selection button closes the menu; taps
    /// inside the panel keep it open.
    /// </summary>
    public virtual void CheckCloseSettings()
    {
        if (!settingsMenuGUI.guiTexture.HitTest(fingerPos) && isSettingsMenu && !GUIControlSelectGun.guiTexture.HitTest(fingerPos))
            StartCoroutine(ToggleSettings());
    }

    public virtual void CheckTutorial()
    {
        if (GUITutorialButton.guiTexture.HitTest(fingerPos))
            ToggleTutorialObjects();
    }

    /// <summary>
    /// Turning the tutorial on first leaves slow motion and zoom, then shows the hint for the
    /// current tutorialStep. Turning it off hides the text and arrow at once but fades out the
    /// slide and trigger hints.
    /// </summary>
    public virtual void ToggleTutorialObjects()
    {
        if (!isTutorialOn)
        {
            if (isSlowMo)
                SlowMo();
            isTutorialOn = true;
            tutorialText.enabled = true;
            if (zoomedIn)
                StartCoroutine(Zoom());
            GUITutorialButton.texture = tutorialButtonActiveGUI;
            TutorialStep(tutorialStep);
        }
        else
        {
            isTutorialOn = false;
            tutorialText.enabled = false;
            TutorialArrow.enabled = false;
            GUITutorialButton.texture = tutorialButtonInactiveGUI;
            if (TutorialTrigger.enabled)
                StartCoroutine(FadeOut(TutorialTrigger));
            if (TutorialSlide.enabled)
                StartCoroutine(FadeOut(TutorialSlide));
        }
    }

    /// <summary>
    /// Moves the arrow's x toward arrowDestination while the tutorial shows step 1, closing a
    /// fraction Time.deltaTime * 4 / slowMoFactor of the gap on each pass. arrowAnimating stops
    /// TutorialStep from starting a second copy.
    /// </summary>
    public virtual IEnumerator AnimateArrow()
    {
        TutorialArrow.enabled = true;
        Transform arrowTransform = TutorialArrow.transform;
        arrowAnimating = true;
        while (tutorialStep == 1 && isTutorialOn)
        {
            float arrowX = Mathf.Lerp(arrowTransform.position.x, arrowDestination, Time.deltaTime * 4 / slowMoFactor);
            Vector3 arrowPosition = arrowTransform.position;
            arrowPosition.x = arrowX;
            arrowTransform.position = arrowPosition;
            yield return new WaitForSeconds(0.016f);
        }
        arrowAnimating = false;
    }

    /// <summary>
    /// A press records which tap is current, so ConstantFireTimer can tell whether the finger is
    /// still down. Within 0.11 s of the last release, autoFireHold is true and the old reference is
    /// kept. The release has already bumped triggerTapReference, so such a quick re-tap fires one
    /// shot and starts no burst.
    /// </summary>
    public virtual void CheckFireButton()
    {
        if (GUIFireButton.guiTexture.HitTest(fingerPos))
        {
            if (!autoFireHold)
                currentTapReference = triggerTapReference;
            triggerHeldDown = true;
            if (!isBusy && !isFiring)
                FireFromButton();
        }
    }

    /// <summary>
    /// Marks the 0.11 s after a release. Overlapping releases start overlapping coroutines, and the
    /// earliest one to finish clears the flag.
    /// </summary>
    public virtual IEnumerator AutoFireHold()
    {
        autoFireHold = true;
        yield return new WaitForSeconds(0.11f);
        autoFireHold = false;
    }

    /// <summary>
    /// Shared by the fire button and the shake. With a round chambered it fires, starts the 0.1 s
    /// burst timer and feeds the chamber from the clip; with none it clicks. With ammo at 1 and a
    /// round chambered, a shot leaves ammo at 0 still chambered, and the next shot clears
    /// chambered, so n rounds in the clip plus one chambered give n + 1 shots.
    /// </summary>
    public virtual void FireFromButton()
    {
        if (!isBusy)
        {
            if (chambered)
            {
                FireGun();
                StartCoroutine(ConstantFireTimer());
                if (ammo == 0)
                    chambered = false;
                if (ammo > 0)
                {
                    ammo -= 1;
                    UpdateClip();
                }
                if (unlimitedAmmo && needsBump)
                    chambered = false;
                StartCoroutine(triggerHold());
            }
            else
                audio.PlayOneShot(emptyClick);
            GUIFireButton.texture = fireButtonActiveGUI;
        }
    }

    /// <summary>
    /// After 0.1 s of game time, the burst continues only if no release happened since the press,
    /// meaning the tap references still match. Each further shot starts another timer, giving about
    /// ten shots per second of game time while held.
    /// </summary>
    public virtual IEnumerator ConstantFireTimer()
    {
        yield return new WaitForSeconds(0.1f);
        if (triggerTapReference == currentTapReference)
            CheckAutoFire();
    }

    /// <summary>
    /// Uses the same chamber and clip rule as FireFromButton, but does not consult isBusy or start
    /// triggerHold. An empty chamber clicks once and the chain ends, because no new timer is
    /// started.
    /// </summary>
    public virtual void CheckAutoFire()
    {
        if (triggerHeldDown)
        {
            if (chambered)
            {
                FireGun();
                StartCoroutine(ConstantFireTimer());
                if (ammo == 0)
                    chambered = false;
                if (ammo > 0)
                {
                    ammo -= 1;
                    UpdateClip();
                }
                if (unlimitedAmmo && needsBump)
                    chambered = false;
            }
            else
                audio.PlayOneShot(emptyClick);
        }
    }

    /// <summary>
    /// With a bump pending, the button performs the bump instead of a full reload.
    /// </summary>
    public virtual void CheckReloadButton()
    {
        if (GUIControlReload.guiTexture.HitTest(fingerPos))
        {
            if (!needsBump)
            {
                cameraControlScript.SetNavigate(false);
                StartCoroutine(Reload());
            }
            else
            {
                needsBump = false;
                StartCoroutine(Bump());
            }
        }
    }

    /// <summary>
    /// The clip empties at once, unless the reload is refused because the gun is busy or firing.
    /// The refill to 30 comes only after the 0.95 s animation.
    /// </summary>
    public virtual IEnumerator Reload()
    {
        if (!isBusy && !isFiring)
        {
            ammo = 0;
            isBusy = true;
            gunBody.animation.Rewind("Reload");
            gunBody.animation.Play("Reload");
            audio.PlayOneShot(reload1);
            yield return new WaitForSeconds(0.95f);
            audio.PlayOneShot(reload2);
            clipFull.active = true;
            isBusy = false;
            ammo = 30;
            UpdateClip();
            // The tutorial asks for a slide pull when nothing is chambered; otherwise it goes to
            // the trigger step.
            if (!chambered)
                TutorialStep(1);
            else
                TutorialStep(3);
        }
    }

    /// <summary>
    /// Refills the clip to 30 at once and plays the bump animation that matches the topLock state.
    /// </summary>
    public virtual IEnumerator Bump()
    {
        ammo = 30;
        UpdateClip();
        audio.PlayOneShot(reload3);
        if (!topLock)
        {
            gunBody.animation.Rewind("Bump");
            gunBody.animation.Play("Bump");
        }
        else
        {
            gunBody.animation.Rewind("BumpToplock");
            gunBody.animation.Play("BumpToplock");
        }
        yield return new WaitForSeconds(0.3f);
    }

    /// <summary>
    /// Casts a ray up to 5 units from the touch point. A hit on the object named TriggerControl
    /// acts like a fire-button press with the same chamber and clip rule, except that the fire
    /// button's texture is left unchanged.
    /// </summary>
    public virtual void CheckColliders()
    {
        if (!isFiring)
        {
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit = default(RaycastHit);
            if (Physics.Raycast(ray, out hit, 5))
            {
                if (hit.collider.name == "TriggerControl")
                {
                    triggerHeldDown = true;
                    cameraControlScript.SetNavigate(false);
                    if (!autoFireHold)
                        currentTapReference = triggerTapReference;
                    if (!isBusy)
                    {
                        if (chambered)
                        {
                            FireGun();
                            StartCoroutine(ConstantFireTimer());
                            if (ammo == 0)
                                chambered = false;
                            if (ammo > 0)
                            {
                                ammo -= 1;
                                UpdateClip();
                            }
                            if (unlimitedAmmo && needsBump)
                                chambered = false;
                            StartCoroutine(triggerHold());
                        }
                        else
                            audio.PlayOneShot(emptyClick);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Plays one shot's effects: the fire animation restarted from its start, a shell ejection, and
    /// the muzzle flash or the silenced sound. ammo still holds the pre-shot value here, so 0 means
    /// the last, chambered round is going, which moves the tutorial to step 4.
    /// </summary>
    public virtual void FireGun()
    {
        if (isTutorialOn && !firstBulletFired)
        {
            firstBulletFired = false;
            StartCoroutine(FadeOut(TutorialTrigger));
        }
        if (ammo == 0)
            TutorialStep(4);
        gunBody.animation.Rewind("Fire");
        gunBody.animation.Play("Fire");
        StartCoroutine(EjectShell());
        Flash();
    }

    /// <summary>
    /// Activates the next of eight pooled shell objects, spins its texture at a randomly chosen
    /// speed, and later plays a sound from the next pooled shell AudioSource.
    /// </summary>
    public virtual IEnumerator EjectShell()
    {
        GameObject ejectedShell = null;
        int shellReference = ejectShellReference;
        if (shellReference == 1) ejectedShell = shell1;
        else if (shellReference == 2) ejectedShell = shell2;
        else if (shellReference == 3) ejectedShell = shell3;
        else if (shellReference == 4) ejectedShell = shell4;
        else if (shellReference == 5) ejectedShell = shell5;
        else if (shellReference == 6) ejectedShell = shell6;
        else if (shellReference == 7) ejectedShell = shell7;
        else if (shellReference == 8) ejectedShell = shell8;
        ejectedShell.active = true;
        ejectedShell.animation.Rewind("Eject");
        ejectedShell.animation.Play("Eject");
        int randomShellSpeed = UnityEngine.Random.Range(0, 2);
        if (randomShellSpeed == 0)
            StartCoroutine(ShellSpinSlow(ejectedShell));
        else
            StartCoroutine(ShellSpinFast(ejectedShell));
        // ejectShellReference / 10 is integer division, which is 0 for references 1 to 8, so the
        // wait is 0.6 s.
        float waitTime = 0.6f + (ejectShellReference / 10);
        // Advances the pool index cyclically: 3 becomes 4, and 8 becomes 1. EjectBullet reads and
        // advances the same index, so shells and bullets share one sequence.
        ejectShellReference = ejectShellReference % 8;
        ejectShellReference = ejectShellReference + 1;
        yield return new WaitForSeconds(waitTime);
        // Sources are used round-robin, so a new shell sound does not stop the previous one until
        // the pool wraps around.
        shellSoundMaker[shellSoundEmitter].Stop();
        shellSoundMaker[shellSoundEmitter].Play();
        shellSoundEmitter += 1;
        if (shellSoundEmitter == shellSoundMaker.Length)
            shellSoundEmitter = 0;
    }

    /// <summary>
    /// Steps the texture offset through a sprite sheet with columns 0.125 wide. Columns 1 to 7 are
    /// played across row offsets 0 to -0.1875 in steps of 0.0625, then across -0.25 to -0.4375,
    /// giving 56 frames of animationFrameTime each.
    /// </summary>
    public virtual IEnumerator ShellSpinSlow(GameObject shell)
    {
        yield return new WaitForSeconds(0.02f);
        float i = 1;
        while (i < 8)
        {
            shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * i, 0));
            yield return new WaitForSeconds(animationFrameTime);
            shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * i, -0.0625f));
            yield return new WaitForSeconds(animationFrameTime);
            shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * i, -0.125f));
            yield return new WaitForSeconds(animationFrameTime);
            shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * i, -0.1875f));
            yield return new WaitForSeconds(animationFrameTime);
            i += 1;
        }
        float j = 1;
        while (j < 8)
        {
            shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * j, -0.25f));
            yield return new WaitForSeconds(animationFrameTime);
            shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * j, -0.3125f));
            yield return new WaitForSeconds(animationFrameTime);
            shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * j, -0.375f));
            yield return new WaitForSeconds(animationFrameTime);
            shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * j, -0.4375f));
            yield return new WaitForSeconds(animationFrameTime);
            j += 1;
        }
    }

    /// <summary>
    /// Uses the same sheet but every other row (offsets 0, -0.125, -0.25, -0.375), giving 28 frames
    /// per pass. It plays two passes, 56 frames in all.
    /// </summary>
    public virtual IEnumerator ShellSpinFast(GameObject shell)
    {
        int pass = 0;
        while (pass < 2)
        {
            float i = 1;
            while (i < 8)
            {
                shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * i, 0));
                yield return new WaitForSeconds(animationFrameTime);
                shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * i, -0.125f));
                yield return new WaitForSeconds(animationFrameTime);
                i += 1;
            }
            float j = 1;
            while (j < 8)
            {
                shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * j, -0.25f));
                yield return new WaitForSeconds(animationFrameTime);
                shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * j, -0.375f));
                yield return new WaitForSeconds(animationFrameTime);
                j += 1;
            }
            pass++;
        }
    }

    /// <summary>
    /// Shows the counter texture for the current ammo; values outside 0 to 30 leave the old texture
    /// in place. With unlimited ammo, a shot that leaves 1 refills ammo to 30 while the counter
    /// shows ammo1, and the next shot shows 29.
    /// </summary>
    public virtual void UpdateClip()
    {
        int clipAmmo = ammo;
        if (clipAmmo == 0) clipIndicator.texture = ammo0;
        else if (clipAmmo == 1)
        {
            clipIndicator.texture = ammo1;
            if (unlimitedAmmo)
                ammo = 30;
        }
        else if (clipAmmo == 2) clipIndicator.texture = ammo2;
        else if (clipAmmo == 3) clipIndicator.texture = ammo3;
        else if (clipAmmo == 4) clipIndicator.texture = ammo4;
        else if (clipAmmo == 5) clipIndicator.texture = ammo5;
        else if (clipAmmo == 6) clipIndicator.texture = ammo6;
        else if (clipAmmo == 7) clipIndicator.texture = ammo7;
        else if (clipAmmo == 8) clipIndicator.texture = ammo8;
        else if (clipAmmo == 9) clipIndicator.texture = ammo9;
        else if (clipAmmo == 10) clipIndicator.texture = ammo10;
        else if (clipAmmo == 11) clipIndicator.texture = ammo11;
        else if (clipAmmo == 12) clipIndicator.texture = ammo12;
        else if (clipAmmo == 13) clipIndicator.texture = ammo13;
        else if (clipAmmo == 14) clipIndicator.texture = ammo14;
        else if (clipAmmo == 15) clipIndicator.texture = ammo15;
        else if (clipAmmo == 16) clipIndicator.texture = ammo16;
        else if (clipAmmo == 17) clipIndicator.texture = ammo17;
        else if (clipAmmo == 18) clipIndicator.texture = ammo18;
        else if (clipAmmo == 19) clipIndicator.texture = ammo19;
        else if (clipAmmo == 20) clipIndicator.texture = ammo20;
        else if (clipAmmo == 21) clipIndicator.texture = ammo21;
        else if (clipAmmo == 22) clipIndicator.texture = ammo22;
        else if (clipAmmo == 23) clipIndicator.texture = ammo23;
        else if (clipAmmo == 24) clipIndicator.texture = ammo24;
        else if (clipAmmo == 25) clipIndicator.texture = ammo25;
        else if (clipAmmo == 26) clipIndicator.texture = ammo26;
        else if (clipAmmo == 27) clipIndicator.texture = ammo27;
        else if (clipAmmo == 28) clipIndicator.texture = ammo28;
        else if (clipAmmo == 29) clipIndicator.texture = ammo29;
        else if (clipAmmo == 30) clipIndicator.texture = ammo30;
    }

    /// <summary>
    /// A silenced shot plays one sound on this object's source. Otherwise the muzzle flash restarts
    /// at frame 0, and the shot sound plays on the next AudioSource in soundMaker, round-robin, so
    /// rapid shots overlap instead of restarting one source.
    /// </summary>
    public virtual void Flash()
    {
        if (silenced)
        {
            audio.PlayOneShot(silencedGunShot);
        }
        else
        {
            newMuzzleFlash.active = true;
            newMuzzleAnimationScript.animationIndex = 0;
            soundMaker[soundEmitter].Stop();
            soundMaker[soundEmitter].Play();
            soundEmitter += 1;
            if (soundEmitter == soundMaker.Length)
                soundEmitter = 0;
        }
    }

    /// <summary>
    /// Ejects a live round, using the bullet pool with the shell pool's shared index. After 0.6 s
    /// it plays shellFull on this object's source.
    /// </summary>
    public virtual IEnumerator EjectBullet()
    {
        GameObject ejectedBullet = null;
        int bulletReference = ejectShellReference;
        if (bulletReference == 1) ejectedBullet = bullet1;
        else if (bulletReference == 2) ejectedBullet = bullet2;
        else if (bulletReference == 3) ejectedBullet = bullet3;
        else if (bulletReference == 4) ejectedBullet = bullet4;
        else if (bulletReference == 5) ejectedBullet = bullet5;
        else if (bulletReference == 6) ejectedBullet = bullet6;
        else if (bulletReference == 7) ejectedBullet = bullet7;
        else if (bulletReference == 8) ejectedBullet = bullet8;
        ejectedBullet.active = true;
        ejectedBullet.animation.Rewind("Eject");
        ejectedBullet.animation.Play("Eject");
        int randomBulletSpeed = UnityEngine.Random.Range(0, 2);
        if (randomBulletSpeed == 0)
            StartCoroutine(ShellSpinSlow(ejectedBullet));
        else
            StartCoroutine(ShellSpinFast(ejectedBullet));
        float waitTime = 0.6f + (ejectShellReference / 10);
        ejectShellReference = ejectShellReference % 8;
        ejectShellReference = ejectShellReference + 1;
        yield return new WaitForSeconds(waitTime);
        audio.PlayOneShot(shellFull);
    }

    /// <summary>
    /// isFiring lasts 0.2 s of game time after a button, shake or collider shot. During that window
    /// it blocks another such shot, a reload, and the slide's eject.
    /// </summary>
    public virtual IEnumerator triggerHold()
    {
        isFiring = true;
        yield return new WaitForSeconds(0.2f);
        isFiring = false;
    }

    public virtual void CheckSlide()
    {
    }

    public virtual void ToggleFilteredTexture()
    {
    }

    /// <summary>
    /// Drags the slide by the change in the ray hit's x since the drag began. With rest at 0, a
    /// first hit at 0.30 and a current hit at 0.18, slideCalc is -0.12 and the slide moves there.
    /// The slide moves only while slideCalc lies strictly between -0.17 and the rest position, and
    /// Update takes over once it passes -0.15.
    /// </summary>
    public virtual void SlideTouch()
    {
        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        RaycastHit hit = default(RaycastHit);
        if (Physics.Raycast(ray, out hit, 5) && hit.collider.name == "SlideControl")
        {
            cameraControlScript.SetNavigate(false);
            // The first frame of each drag stores the starting hit x; the release clears
            // slideOffsetCalc.
            if (!slideOffsetCalc)
            {
                slideOffset = hit.point.x;
                slideOffsetCalc = true;
            }
            slideCalc = slideReturnPosition + hit.point.x - slideOffset;
            if (slideCalc > -0.17f && slideCalc < slideReturnPosition)
            {
                float slideX = slideCalc;
                Vector3 slidePosition = slide.transform.position;
                slidePosition.x = slideX;
                slide.transform.position = slidePosition;
            }
            userSliding = true;
            gunBody.animation.wrapMode = WrapMode.Once;
        }
    }

    /// <summary>
    /// Stores the step and applies its hint. Step 1 places the slide hint and arrow for the current
    /// view and fades them in with the arrow animation. Step 2 fades those out. Step 3 places the
    /// trigger hint and fades it in. Step 4 only changes the text. Positions are set even while the
    /// tutorial is hidden, so they are ready when it is turned on.
    /// </summary>
    public virtual void TutorialStep(int newStep)
    {
        tutorialStep = newStep;
        int step = tutorialStep;
        if (step == 1)
        {
            tutorialText.texture = tutorialStep1;
            if (viewNormal)
            {
                TutorialSlide.transform.position = new Vector3(0.5f, 0.6613f, 1);
                TutorialArrow.transform.position = new Vector3(0.3114f, 0.5891f, -1);
                Vector3 arrowScale = TutorialArrow.transform.localScale;
                // The arrow's x scale is 0 in the front view and -0.2 in the back view. It travels
                // left from 0.3114 to 0.1507, or right from 0.5855 to 0.7327.
                arrowScale.x = 0;
                TutorialArrow.transform.localScale = arrowScale;
                arrowDestination = 0.1507f;
            }
            else
            {
                TutorialSlide.transform.position = new Vector3(0.5527f, 0.6613f, 1);
                TutorialArrow.transform.position = new Vector3(0.5855f, 0.5891f, 0);
                Vector3 arrowScale = TutorialArrow.transform.localScale;
                arrowScale.x = -0.2f;
                TutorialArrow.transform.localScale = arrowScale;
                arrowDestination = 0.7327f;
            }
            if (isTutorialOn)
            {
                if (!TutorialSlide.enabled)
                    StartCoroutine(FadeIn(TutorialSlide));
                if (!TutorialArrow.enabled)
                    StartCoroutine(FadeIn(TutorialArrow));
                if (!arrowAnimating)
                    StartCoroutine(AnimateArrow());
            }
        }
        else if (step == 2)
        {
            tutorialText.texture = tutorialStep2;
            if (isTutorialOn)
            {
                if (TutorialArrow.enabled)
                    StartCoroutine(FadeOut(TutorialArrow));
                if (TutorialSlide.enabled)
                    StartCoroutine(FadeOut(TutorialSlide));
            }
        }
        else if (step == 3)
        {
            tutorialText.texture = tutorialStep3;
            if (viewNormal)
                TutorialTrigger.transform.position = new Vector3(0.4023f, 0.4913f, 0);
            else
                TutorialTrigger.transform.position = new Vector3(0.5918f, 0.4913f, 0);
            if ((isTutorialOn && !TutorialTrigger.enabled))
                StartCoroutine(FadeIn(TutorialTrigger));
        }
        else if (step == 4)
        {
            tutorialText.texture = tutorialStep4;
        }
    }

    /// <summary>
    /// Starts fully transparent and raises alpha by 0.025 per frame toward 0.5, about 20 frames,
    /// then sets exactly 0.5.
    /// </summary>
    public virtual IEnumerator FadeIn(GUITexture fadeIn)
    {
        Color startColor = fadeIn.color;
        startColor.a = 0;
        fadeIn.color = startColor;
        fadeIn.enabled = true;
        float i = 0;
        while (i < 0.5f)
        {
            Color fadeColor = fadeIn.color;
            fadeColor.a = i;
            fadeIn.color = fadeColor;
            yield return null;
            i += 0.025f;
        }
        Color endColor = fadeIn.color;
        endColor.a = 0.5f;
        fadeIn.color = endColor;
    }

    /// <summary>
    /// Lowers alpha from 0.5 by 0.025 per frame, disables the texture, and leaves it at alpha 0.5.
    /// </summary>
    public virtual IEnumerator FadeOut(GUITexture fadeOut)
    {
        float i = 0.5f;
        while (i > 0)
        {
            Color fadeColor = fadeOut.color;
            fadeColor.a = i;
            fadeOut.color = fadeColor;
            yield return null;
            i -= 0.025f;
        }
        fadeOut.enabled = false;
        Color resetColor = fadeOut.color;
        resetColor.a = 0.5f;
        fadeOut.color = resetColor;
    }

    /// <summary>
    /// Looks up the camera-control and muzzle-animation components and hides the muzzle flash.
    /// </summary>
    public virtual void Main()
    {
        cameraControlScript = mainCamera.GetComponent(typeof(MP44CameraControl)) as MP44CameraControl;
        newMuzzleAnimationScript = newMuzzleFlash.GetComponent(typeof(AnimatedTextureUV)) as AnimatedTextureUV;
        newMuzzleFlash.active = false;
    }

    /// <summary>
    /// Sets field defaults. Unity's serialization then overwrites public fields with the values
    /// saved in the scene.
    /// </summary>
    public MP44Constructor()
    {
        tutorialStep = 1;
        viewNormal = true;
        ammo = 30;
        ejectShellReference = 1;
        ejectBulletReference = 1;
        speed = 5f;
        swipeVector = Vector3.zero;
        deceleration = 0.8f;
    }

    /// <summary>
    /// Ends the analytics session on pause, with a 120000 ms continuation window, and starts a new
    /// session on resume.
    /// </summary>
    public virtual void OnApplicationPause(bool paused)
    {
        bool alwaysTrue = true;
        if (paused == alwaysTrue)
        {
            FlurryAndroid.setContinueSessionMillis(120000);
            FlurryAndroid.onEndSession();
        }
        else
            FlurryAndroid.onStartSession("YOUR_FLURRY_API_KEY");
    }

    /// <summary>
    /// False until the first release; every touch handler and both keys wait for it.
    /// </summary>
    public bool firstTouch;

    /// <summary>
    /// Screen position of the latest press, used by every HitTest check.
    /// </summary>
    private Vector3 fingerPos;

    public GameObject gunBody;

    public GameObject slide;

    public GameObject knife;

    public GameObject innerBarrel;

    public GameObject chamber;

    public GameObject gunBack;

    public GameObject gunFront;

    public GameObject newMuzzleFlash;

    public GameObject clipFull;

    public Camera mainCamera;

    public GUITexture otherSideGUI;

    public GUITexture topMenuGUI;

    public GUITexture GUISettingsButton;

    public Texture2D settingsButtonActiveGUI;

    public Texture2D settingsButtonInactiveGUI;

    public GUITexture GUIFireButton;

    public Texture2D fireButtonActiveGUI;

    public Texture2D fireButtonInactiveGUI;

    public GUITexture GUIZoomButton;

    public Texture2D zoomButtonActiveGUI;

    public Texture2D zoomButtonInactiveGUI;

    public GUITexture GUITutorialButton;

    public Texture2D tutorialButtonActiveGUI;

    public Texture2D tutorialButtonInactiveGUI;

    public GUITexture GUIControlCloseMenu;

    public GUITexture GUIControlReload;

    public GUITexture GUIControlSelectGun;

    public GUITexture settingsMenuGUI;

    public GUITexture accessoriesMenuGUI;

    public GUITexture slowMoGUI;

    public Texture2D slowMo2DTexture;

    public Texture2D fastMo2DTexture;

    public GUITexture unlimitedAmmoGUI;

    public Texture2D unlimitedAmmoTexture;

    public Texture2D limitedAmmoTexture;

    public GUITexture thumbstickControlGUI;

    public Texture2D regularControlTexture;

    public Texture2D invertedControlTexture;

    public GUITexture silencerAttachedGUI;

    public Texture2D silencerAttachedTexture;

    public Texture2D silencerDetachedTexture;

    public GUITexture knifeAttachedGUI;

    public GUITexture tutorialText;

    public Texture2D tutorialStep1;

    public Texture2D tutorialStep2;

    public Texture2D tutorialStep3;

    public Texture2D tutorialStep4;

    public GUITexture TutorialArrow;

    public GUITexture TutorialSlide;

    public GUITexture TutorialTrigger;

    /// <summary>
    /// Current tutorial stage, 1 to 4. Slide, reload and firing events advance it even while the
    /// tutorial is hidden.
    /// </summary>
    public int tutorialStep;

    public bool isTutorialOn;

    public bool arrowAnimating;

    /// <summary>
    /// Target x for AnimateArrow, set per view by TutorialStep.
    /// </summary>
    public float arrowDestination;

    public bool firstBulletFired;

    public Transform cameraTransform;

    public GUITexture clipIndicator;

    public Texture2D ammoBump;

    public Texture2D ammo30;

    public Texture2D ammo29;

    public Texture2D ammo28;

    public Texture2D ammo27;

    public Texture2D ammo26;

    public Texture2D ammo25;

    public Texture2D ammo24;

    public Texture2D ammo23;

    public Texture2D ammo22;

    public Texture2D ammo21;

    public Texture2D ammo20;

    public Texture2D ammo19;

    public Texture2D ammo18;

    public Texture2D ammo17;

    public Texture2D ammo16;

    public Texture2D ammo15;

    public Texture2D ammo14;

    public Texture2D ammo13;

    public Texture2D ammo12;

    public Texture2D ammo11;

    public Texture2D ammo10;

    public Texture2D ammo9;

    public Texture2D ammo8;

    public Texture2D ammo7;

    public Texture2D ammo6;

    public Texture2D ammo5;

    public Texture2D ammo4;

    public Texture2D ammo3;

    public Texture2D ammo2;

    public Texture2D ammo1;

    public Texture2D ammo0;

    private int downX;

    private int downY;

    private int upX;

    private int upY;

    private int mouseX;

    private int mouseY;

    private float touch1;

    private float touch2;

    private float touch3;

    /// <summary>
    /// True from a fire press until the release. CheckAutoFire continues a burst only while it is
    /// true.
    /// </summary>
    public bool triggerHeldDown;

    public bool autoFireHold;

    public bool isSettingsMenu;

    public bool isAccessoriesMenu;

    public bool isSwiping;

    public bool isFiring;

    /// <summary>
    /// Set during a reload and for one frame of a menu switch. It blocks button and shake shots,
    /// reloads and opening the menu.
    /// </summary>
    public bool isBusy;

    public bool userSliding;

    public bool triggerSliding;

    public bool movingToOtherSide;

    /// <summary>
    /// Whether a round is ready. Every shot needs it, and ammo counts only the rounds still in the
    /// clip.
    /// </summary>
    public bool chambered;

    public bool unlimitedAmmo;

    public bool regularThumbstick;

    public bool triggerPulledBack;

    public bool silenced;

    public bool knifeActive;

    public bool viewNormal;

    /// <summary>
    /// Extra z in Update's camera target: 0 in the front view, 3.5 in the back view, 1.72 during
    /// the switch.
    /// </summary>
    public float viewDifferentOffset;

    public float viewHeightJumpOffset;

    public bool zooming;

    public bool zoomedIn;

    public bool zoomedOut;

    public bool isSlowMo;

    public bool slideOffsetCalc;

    public bool triggerOffsetCalc;

    /// <summary>
    /// Latches the full-pull event so it fires once per drag; the release clears it.
    /// </summary>
    public bool hammerSoundHasTriggered;

    public bool needsBump;

    public bool topLock;

    /// <summary>
    /// Rounds in the clip, 0 to 30, not counting the chambered one.
    /// </summary>
    public int ammo;

    public int zoomDirection;

    public int zoomPivot;

    /// <summary>
    /// Counts releases. A burst continues only while it equals currentTapReference, the value saved
    /// at the press.
    /// </summary>
    public int triggerTapReference;

    public int currentTapReference;

    /// <summary>
    /// Index 1 to 8 into both the shell and bullet pools, advanced after each ejection.
    /// </summary>
    public int ejectShellReference;

    public int ejectBulletReference;

    public float slideOffset;

    /// <summary>
    /// Slide x the finger asks for; below -0.15 the pull counts as full.
    /// </summary>
    public float slideCalc;

    public float slideReturnPosition;

    public float triggerOffset;

    public float triggerCalc;

    public float triggerReturnPosition;

    /// <summary>
    /// 1 at normal speed and 0.25 in slow motion, kept equal to Time.timeScale by Start and SlowMo.
    /// </summary>
    public float slowMoFactor;

    public float inputAcceleration;

    /// <summary>
    /// Smoothed x, y and z acceleration; FixedUpdate keeps 90% of the old value on each step.
    /// </summary>
    public float myAccelerometer1;

    public float myAccelerometer2;

    public float myAccelerometer3;

    /// <summary>
    /// Time of the last shake over the threshold; the next one needs 0.5 s more.
    /// </summary>
    public float lastTime;

    public float topLockOffset;

    /// <summary>
    /// Seconds per shell sprite frame: 0.016, or 0.01 in slow motion.
    /// </summary>
    public float animationFrameTime;

    public Vector3 originalCameraPosition;

    public MP44CameraControl cameraControlScript;

    public AnimatedTextureUV newMuzzleAnimationScript;

    public float speed;

    public Vector3 swipeVector;

    public float deceleration;

    public GameObject shell1;

    public GameObject shell2;

    public GameObject shell3;

    public GameObject shell4;

    public GameObject shell5;

    public GameObject shell6;

    public GameObject shell7;

    public GameObject shell8;

    public GameObject bullet1;

    public GameObject bullet2;

    public GameObject bullet3;

    public GameObject bullet4;

    public GameObject bullet5;

    public GameObject bullet6;

    public GameObject bullet7;

    public GameObject bullet8;

    /// <summary>
    /// Shot sources used round-robin by Flash; soundEmitter points at the next one.
    /// </summary>
    public AudioSource[] soundMaker;

    /// <summary>
    /// Shell sound sources used round-robin by EjectShell; shellSoundEmitter points at the next
    /// one.
    /// </summary>
    public AudioSource[] shellSoundMaker;

    private int soundEmitter;

    private int shellSoundEmitter;

    public AudioClip gunShot;

    public AudioClip silencedGunShot;

    public AudioClip pullBack;

    public AudioClip letGo;

    public AudioClip emptyClick;

    public AudioClip shellEmpty;

    public AudioClip shellEmpty2;

    public AudioClip shellEmpty3;

    public AudioClip shellFull;

    public AudioClip reload1;

    public AudioClip reload2;

    public AudioClip reload3;

    public AudioClip menuSound1;

    public AudioClip menuSound2;
}
