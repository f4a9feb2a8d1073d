/*
 * Turns touch, drag and shake input into the handling of an interactive rifle model: slide
 * racking, magazine removal and insertion, trigger and fire-selector use, stock extension, zoom, a
 * flipped side view, slow motion and a step-by-step tutorial overlay. Update eases the camera,
 * drops released magazines and sends each press either to GUITexture hit tests or to raycasts
 * against colliders found by name. Long-lived actions run as coroutines, which share flags such as
 * isBusy, isFiring, zooming and movingToOtherSide to keep them from overlapping. Firing shares
 * ammo, chambered, fireMode and the tap counters. slowMoFactor scales waits and lerp rates, and
 * Start uses cameraControlScript, which Main fills in, so Main has to run before Start.
 */
using UnityEngine;
using System.Collections;
using Boo.Lang;
using UnityScript.Lang;


[System.Serializable]
public class MP5SD3Constructor : MonoBehaviour
{
	/// <summary>
	/// Resets play state to a known start: a full 30-round magazine, no menus, normal speed. The
	/// thumbstick direction is restored from PlayerPrefs. Time.timeScale is global and survives
	/// scene loads, so it is reset here. slowMoFactor is declared as 0, and Update divides by it,
	/// so it must be set to 1 before the first frame.
	/// </summary>
	public virtual void Start()
	{
		Screen.orientation = ScreenOrientation.Landscape;
		hasBaseWeaponPack = true;
		is3Round = false;
		// Every later camera target is an offset from this position, so it must be read before any
		// zoom or side change moves the camera.
		originalCameraPosition = mainCamera.transform.position;
		slowMoGUI.texture = fastMo2DTexture;
		ammo = 30;
		unlimitedAmmo = false;
		userSliding = false;
		triggerSliding = false;
		triggerPulledBack = false;
		// Slide and magazine rest positions are read 0.2 s later in a coroutine rather than here.
		StartCoroutine(cacheReturnPosition());
		cameraTransform = mainCamera.transform;
		isSettingsMenu = false;
		settingsMenuGUI.enabled = false;
		slowMoGUI.enabled = false;
		unlimitedAmmoGUI.enabled = false;
		thumbstickControlGUI.enabled = false;
		// GetFloat returns 0 when the key was never saved, so a first run takes the regular
		// branch, as does any stored value other than -1.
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
		Time.timeScale = 1;
		slowMoFactor = 1;
	}
	
	/// <summary>
	/// Records the rest positions that the slide and magazine code snap back to. It then parents
	/// the magazine collider to the magazine so the collider follows it. Until this runs,
	/// ammoTransform is null; Update's falling-magazine code only touches it once ammoAttached is
	/// false, and ammoAttached starts true.
	/// </summary>
	public virtual IEnumerator cacheReturnPosition()
	{
		yield return new WaitForSeconds(0.2f);
		slideReturnPosition = slide.transform.position.x;
		ammoTransform = magazine.transform;
		magazineCollider.transform.parent = ammoTransform;
		ammoCrateReturnPosition = ammoTransform.localPosition.y;
		// Fixed local position where a replacement magazine appears; SlideTouch drags it from
		// here.
		newAmmoReturnPosition = new Vector3(-2.49f, -1.573f, -0.2412555f);
		magazineReturnPosition = magazine.transform.position;
	}
	
	/// <summary>
	/// Shake detection. Each axis is run through a low-pass filter with weight 0.1, and the raw
	/// reading minus the filtered value leaves only sudden change. For example, from a filtered x
	/// of 0 a jolt to 2.5 moves the filter to 0.25, which leaves a delta of 2.25; that is above the
	/// 2.2 threshold, so it counts as a shake.
	/// </summary>
	public virtual void FixedUpdate()
	{
		myAccelerometer1 = 0.1f * Input.acceleration.x + myAccelerometer1 * (1.0f - 0.1f);
		myAccelerometer2 = 0.1f * Input.acceleration.y + myAccelerometer2 * (1.0f - 0.1f);
		myAccelerometer3 = 0.1f * Input.acceleration.z + myAccelerometer3 * (1.0f - 0.1f);
		float deltaX = Input.acceleration.x - myAccelerometer1;
		float deltaY = Input.acceleration.y - myAccelerometer2;
		float deltaZ = Input.acceleration.z - myAccelerometer3;
		float shakeMagnitude = Mathf.Sqrt(deltaX * deltaX + deltaY * deltaY + deltaZ * deltaZ);
		// The second test requires more than 0.5 s since the last accepted shake. lastTime is
		// updated on every accepted shake, even when neither branch below acts.
		if (shakeMagnitude >= 2.2f && !(Time.time <= lastTime + 0.5f))
		{
			// A shake fires a single shot only when nothing else is in progress. A pending bump
			// takes priority over firing.
			if (!needsBump && !isFiring && !isBusy && !triggerHeldDown)
			{
				FireFromButton();
			}
			if (needsBump)
			{
				needsBump = false;
				StartCoroutine(Bump());
			}
			lastTime = Time.time;
		} 
	}
		
	/// <summary>
	/// Runs every frame in this order: ease the camera toward its target, move any loose magazine,
	/// react to the slide crossing the pull-back point, then handle press, release and hold.
	/// </summary>
	public virtual void Update()
	{
		// userSliding == alwaysTrue below is the same as testing userSliding.
		bool alwaysTrue = true;
		if (!zoomedIn)
		{
			if (!silenced)
			{
				// The test leaves out viewHeightJumpOffset, so while that offset is nonzero the
				// lerp keeps running each frame.
				if (mainCamera.transform.position != originalCameraPosition + new Vector3(0, 0, viewDifferentOffset))
				{
					// The rate is divided by slowMoFactor to cancel the scaled deltaTime. At 60
					// fps, 0.0167 × 25 ≈ 0.42 of the remaining distance per frame; in slow motion
					// 0.0042 × 25 / 0.25 gives the same 0.42.
					cameraTransform.position = Vector3.Lerp(cameraTransform.position, (originalCameraPosition + new Vector3(0, viewHeightJumpOffset, viewDifferentOffset)), (Time.deltaTime * 25) / slowMoFactor);
				}
			}
			else
			{
				// With the stock extended, only depth is eased, and x and y stay wherever they
				// were left.
				if (mainCamera.transform.position.z != originalCameraPosition.z + viewDifferentOffset)
				{
					float z = Mathf.Lerp(cameraTransform.position.z, (originalCameraPosition.z + viewDifferentOffset), (Time.deltaTime * 25) / slowMoFactor);
					Vector3 cameraPosition = cameraTransform.position;
					cameraPosition.z = z;
					cameraTransform.position = cameraPosition;
				}
			}
		}
		else
		{
			// While zoomed, only z is eased, so the sideways shift that Zoom applies is kept.
			if (mainCamera.transform.position.z != originalCameraPosition.z + viewDifferentOffset)
			{
				float z = Mathf.Lerp(cameraTransform.position.z, (originalCameraPosition.z + viewDifferentOffset), (Time.deltaTime * 25) / slowMoFactor);
				Vector3 cameraPosition = cameraTransform.position;
				cameraPosition.z = z;
				cameraTransform.position = cameraPosition;
			}
		}
		// A detached magazine that is still on screen and not held falls with a growing step. The
		// drop is 0.05 + ammoAcceleration, and ammoAcceleration rises by 0.015 each frame, giving
		// steps of 0.05, 0.065, 0.08 and so on. The step is per frame and not tied to time.
		if (!ammoAttached && ammoOnscreen)
		{
			if (!ammoControlTouched)
			{
				Vector3 magazinePosition = ammoTransform.localPosition;
				magazinePosition.y = (ammoTransform.localPosition.y - (0.05f + ammoAcceleration));
				ammoTransform.localPosition = magazinePosition;
				ammoAcceleration += 0.015f;
			}
			// Once the magazine is below -15 local y it counts as gone. A replacement is fetched
			// and the fall speed resets.
			if (ammoTransform.localPosition.y >= -15)
			{
				
			}
			else
			{
				ammoOnscreen = false;
				StartCoroutine(GetNewAmmo());
				ammoAcceleration = 0;
			}
		}
		if (newAmmoOnScreen && !ammoAttached)
		{
			// A replacement magazine stays put until it has been grabbed once. After that, letting
			// go drops it the same way.
			if (!ammoControlTouched && newAmmoTouchedOnce)
			{
				Vector3 magazinePosition = ammoTransform.localPosition;
				magazinePosition.y = (ammoTransform.localPosition.y - (0.05f + ammoAcceleration));
				ammoTransform.localPosition = magazinePosition;
				ammoAcceleration += 0.015f;
			}
			if (ammoTransform.localPosition.y >= -15)
			{
				
			}
			else
			{
				newAmmoOnScreen = false;
				StartCoroutine(GetNewAmmo());
				ammoAcceleration = 0;
				newAmmoTouchedOnce = false;
			}
		}
		// Fires once per pull, when the dragged slide passes 0.135. The slide snaps to 0.132 and
		// the pull sound plays. hammerSoundHasTriggered stops a repeat until release clears it.
		if (userSliding == alwaysTrue && slideCalc < 0.135f && !hammerSoundHasTriggered)
		{
			Vector3 quickSlidePosition = slide.transform.position;
			quickSlidePosition.x = 0.132f;
			slide.transform.position = quickSlidePosition;
			audio.PlayOneShot(pullBack);
			hammerSoundHasTriggered = true;
			// With rounds left, the tutorial moves to the release step; with none, it shows step
			// 4.
			if (ammo > 0)
			{
				TutorialStep(2);
			}
			else
			{
				TutorialStep(4);
			}
			// Racking a chambered gun throws out the live round. This is skipped while a shot is
			// still in its isFiring window.
			if (chambered && isFiring == false)
			{
				StartCoroutine(EjectBullet());
			}
		}
		// firstTouch starts false and is only set by a release, so the very first press in the
		// scene is ignored. Which checks run depends on the menu state. isAccessoriesMenu only
		// matters while isSettingsMenu is also true.
		if (Input.GetMouseButtonDown(0) && firstTouch)
		{
			downX = (int)(Input.mousePosition.x);
			downY = (int)(Input.mousePosition.y);
			fingerPos = Input.mousePosition;
			if (!isSettingsMenu)
			{
				CheckTutorial();
				CheckOtherSide();					
				CheckZoom();					
				CheckSettings();					
				CheckFireButton();					
				CheckReloadButton();					
				CheckColliders();					
			}
			else if (isAccessoriesMenu)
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
		if (Input.GetMouseButtonUp(0))
		{
			// Each release increments triggerTapReference. Any ConstantFireTimer still waiting
			// then sees a changed count and stops auto fire. AutoFireHold opens a short window; a
			// new press inside it keeps the older currentTapReference, so that press fires once
			// without continuing.
			if (firstTouch == true)
			{
				++triggerTapReference;
				triggerHeldDown = false;
				bulletsFired = 0;
				StartCoroutine(AutoFireHold());
				GUIFireButton.texture = fireButtonInactiveGUI;
				upX = (int)(Input.mousePosition.x);
				upY = (int)(Input.mousePosition.y);
				if (!isSettingsMenu)
				{
					if (userSliding == alwaysTrue)
					{
						// Release volume is the pull clamped to 0..0.08 and scaled to 0..1. For
						// example, a pull of 0.04 gives 0.5, and no pull gives 0.
						float hammerSoundVolume = slideReturnPosition - slideCalc;
						hammerSoundVolume = Mathf.Clamp(hammerSoundVolume, 0, 0.08f);
						hammerSoundVolume /= 0.08f;
						userSliding = false;
						audio.PlayOneShot(letGo, hammerSoundVolume);
						topLock = false;
						topLockOffset = 0;
						// A round is chambered only if the slide passed the pull-back point on
						// this drag. Releasing with ammo 0 leaves the chamber empty even if it
						// held a round before.
						if (hammerSoundHasTriggered)
						{
							if (ammo == 0)
							{
								chambered = false;
							}
							if (ammo > 0)
							{
								chambered = true;
								ammo--;
								UpdateClip();
								TutorialStep(3);
							}
						}
						// These resets let the next drag record a new grab point and trigger the
						// pull sound again.
						hammerSoundHasTriggered = false;
						slideOffsetCalc = false;
						Vector3 quickSlidePosition = slide.transform.position;
						quickSlidePosition.x = slideReturnPosition;
						slide.transform.position = quickSlidePosition;
					}
					stockTouched = false;
					// Turns back on the colliders that SlideTouch switched off while the magazine
					// was being dragged.
					otherColliders.SetActiveRecursively(true);
					magazineCollider.active = true;
					// An attached magazine that was pulled but not removed snaps back to its rest
					// height. The collider, enlarged for dragging, returns to its normal size.
					if (ammoControlTouched)
					{
						if (ammoAttached)
						{
							Vector3 magazinePosition = ammoTransform.localPosition;
							magazinePosition.y = ammoCrateReturnPosition;
							ammoTransform.localPosition = magazinePosition;
						}
						magazineBoxCollider.size = new Vector3(0.0525f, 0.18f, 0.05f);
					}
					ammoControlTouched = false;
				}
			}
			else
			{
				firstTouch = true;	
			}
		}	
		// SlideTouch is started as a new coroutine on each held frame. It is blocked while a menu
		// is open or isBusy is set.
		if (Input.GetMouseButton(0) && firstTouch)
		{
			mouseX = (int)(Input.mousePosition.x);
			mouseY = (int)(Input.mousePosition.y);
			if (!isSettingsMenu && !isBusy)
			{
				StartCoroutine(SlideTouch());
			}
		}
	}
	
	/// <summary>
	/// Resets the global time scale so slow motion does not carry into the next scene. It then
	/// saves the target scene name under LoadLevel and loads the scene named Loading.
	/// </summary>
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
	
	public virtual void CheckZoom()
	{
		if (GUIZoomButton.guiTexture.HitTest(fingerPos))
		{
			// The zooming flag drops taps that arrive while a zoom animation is still stepping.
			if (!zooming)
			{
				StartCoroutine(Zoom());
				cameraControlScript.SetNavigate(false);
			}
		}
	}
	
	/// <summary>
	/// Flips zoomedIn at the start, so Update switches to depth-only easing at once, then steps the
	/// field of view over several frames. WaitForSeconds counts scaled time, so 0.016 ×
	/// slowMoFactor is 0.016 real seconds at either speed, since 0.004 scaled seconds at time scale
	/// 0.25 is 0.016 real.
	/// </summary>
	public virtual IEnumerator Zoom()
	{
		if (zoomedIn)
		{
			zooming = true;
			zoomedIn = false;
			cameraControlScript.zoomedIn = false;
			if (!silenced && !knifeActive)
			{
				cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.HideGUI());
			}
			else
			{
				cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.FlashGUI());
			}
			GUIZoomButton.texture = zoomButtonInactiveGUI;
			// Zoom out goes through 9 to 17 in steps of one, then settles at 18.25.
			for (int i2 = 9; i2 < 18; i2 += 1)
			{
				mainCamera.fieldOfView = i2;
				yield return new WaitForSeconds(0.016f * slowMoFactor);
			}
			mainCamera.fieldOfView = 18.25f;
			zooming = false;
		}
		else
		{
			if (isTutorialOn)
			{
				ToggleTutorialObjects();
			}
			zooming = true;
			zoomedIn = true;
			cameraControlScript.zoomedIn = true;
			cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.FlashGUI());
			GUIZoomButton.texture = zoomButtonActiveGUI;
			// Zoom in goes through 18.2, 17.2 … 10.2, nine steps, each also pulling the camera
			// toward a small sideways offset. It then settles at 9.175.
			for (float i = 18.2f; i > 10; i -= 1)
			{
				mainCamera.fieldOfView = i;
				cameraTransform.position = Vector3.Lerp(cameraTransform.position, (originalCameraPosition + new Vector3(-0.1284743f, 0, viewDifferentOffset)), (Time.deltaTime * 25) / slowMoFactor);
				yield return new WaitForSeconds(0.016f * slowMoFactor);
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
	/// Toggles between time scale 1 and 0.25 and keeps the linked speeds in step. Audio pitch, the
	/// touch pad factor and the camera speed all change with it. animationFrameTime drops from
	/// 0.016 to 0.01 scaled seconds. At time scale 0.25 that is 0.04 real seconds, so shell and
	/// bullet sprites spin slower in real time.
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
	/// Turning unlimited ammo on also refills the magazine to 30 and updates the indicator. The
	/// refill while firing happens in UpdateClip.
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
	/// Toggles the thumbstick direction and saves it under the same key Start reads, so the choice
	/// carries over between sessions.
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
	
	public virtual void CheckAccessories()
	{
	}
	
	/// <summary>
	/// Switches the menu to the accessories panel. Update keeps isSettingsMenu set and sends later
	/// taps through its accessories branch.
	/// </summary>
	public virtual void ChooseAccessories()
	{
		isAccessoriesMenu = true;
		audio.PlayOneShot(menuSound2);
		settingsMenuGUI.enabled = false;
		slowMoGUI.enabled = false;
		unlimitedAmmoGUI.enabled = false;
		thumbstickControlGUI.enabled = false;
		accessoriesMenuGUI.enabled = true;
		knifeAttachedGUI.enabled = true;
	}
	
	/// <summary>
	/// Pulls the camera back toward its flat-view target in 31 steps. The lerp factor is not
	/// divided by slowMoFactor here, so in slow motion each step covers a quarter as much.
	/// </summary>
	public virtual IEnumerator ReturnCamera()
	{
		for (int i = 1; i < 32; i++)
		{
			cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition + new Vector3(0, 0, viewDifferentOffset), Time.deltaTime * 25);
			yield return new WaitForSeconds(0.016f * slowMoFactor);
		}
	}
	
	public virtual void CheckOtherSide()
	{
		if (otherSideGUI.guiTexture.HitTest(fingerPos))
		{
			StartCoroutine(ToggleOtherSide());
		}
	}
	
	/// <summary>
	/// Changes sides in two stages. First it sets a halfway, raised offset (1.72, 0.175) that
	/// Update eases toward. After 0.25 scaled seconds it swaps which meshes render and rotates the
	/// camera. The final offset is 3.36 for the far side or 0 for the normal side. While
	/// movingToOtherSide is set, SlideTouch ignores slide drags.
	/// </summary>
	public virtual IEnumerator ToggleOtherSide()
	{
		if (viewNormal)
		{
			movingToOtherSide = true;
			viewNormal = false;
			viewDifferentOffset = 1.72f;
			viewHeightJumpOffset = 0.175f;
			yield return new WaitForSeconds(0.25f * slowMoFactor);
			gunBody.renderer.enabled = false;
			gunBack.renderer.enabled = true;
			slide.renderer.enabled = true;
			clipIndicator.transform.localScale = new Vector3(-0.3f, 0, 1);
			if (needsBump)
			{
				clipIndicator.texture = ammoBumpReverse;
			}
			// Running the current step again moves the tutorial overlays to their positions for
			// the new side.
			if (isTutorialOn)
			{
				TutorialStep(tutorialStep);
			}
			stockGuard.renderer.enabled = false;
			stockGuardOS.renderer.enabled = true;
			stock1.renderer.enabled = false;
			stock2.renderer.enabled = false;
			stockOS1.renderer.enabled = true;
			stockOS2.renderer.enabled = true;
			bullet.renderer.enabled = false;
			bulletOS.renderer.enabled = true;
			int angle = 180;
			Vector3 quickCameraRotation = mainCamera.transform.localEulerAngles;
			quickCameraRotation.y = angle;
			mainCamera.transform.localEulerAngles = quickCameraRotation;
			viewDifferentOffset = 3.36f;
			viewHeightJumpOffset = 0;
			movingToOtherSide = false;
		}
		else
		{
			movingToOtherSide = true;
			viewNormal = true;
			viewDifferentOffset = 1.72f;
			viewHeightJumpOffset = 0.175f;
			yield return new WaitForSeconds(0.25f * slowMoFactor);
			gunBody.renderer.enabled = true;
			gunBack.renderer.enabled = false;
			slide.renderer.enabled = false;
			stockGuard.renderer.enabled = true;
			stockGuardOS.renderer.enabled = false;
			stock1.renderer.enabled = true;
			stock2.renderer.enabled = true;
			stockOS1.renderer.enabled = false;
			stockOS2.renderer.enabled = false;
			bullet.renderer.enabled = true;
			bulletOS.renderer.enabled = false;
			if (needsBump)
			{
				clipIndicator.texture = ammoBump;
			}
			clipIndicator.transform.localScale = new Vector3(0, 0, 1);
			if (isTutorialOn)
			{
				TutorialStep(tutorialStep);
			}
			int angle = 0;
			Vector3 quickCameraRotation = mainCamera.transform.localEulerAngles;
			quickCameraRotation.y = angle;
			mainCamera.transform.localEulerAngles = quickCameraRotation;
			viewDifferentOffset = 0;
			viewHeightJumpOffset = 0;
			movingToOtherSide = false;
		}
	}
	
	/// <summary>
	/// Only opens the menu, since it does nothing while isSettingsMenu is set. Closing goes through
	/// CheckCloseSettings.
	/// </summary>
	public virtual void CheckSettings()
	{
		if (GUISettingsButton.guiTexture.HitTest(fingerPos))
		{
			if (!isSettingsMenu)
			{
				if (!isBusy)
				{
					StartCoroutine(ToggleSettings());
				}
			}
		}
	}
	
	/// <summary>
	/// isBusy is held for one frame across the toggle. This stops the same press from starting a
	/// second toggle and stops SlideTouch and reloads from running in that frame.
	/// </summary>
	public virtual IEnumerator ToggleSettings()
	{
		isBusy = true;
		if (isSettingsMenu)
		{
			audio.PlayOneShot(menuSound1);
			isSettingsMenu = false;
			GUISettingsButton.texture = settingsButtonInactiveGUI;
			settingsMenuGUI.enabled = false;
			slowMoGUI.enabled = false;
			unlimitedAmmoGUI.enabled = false;
			thumbstickControlGUI.enabled = false;
			otherSideGUI.enabled = true;
			topMenuGUI.enabled = false;
		}
		else
		{
			audio.PlayOneShot(menuSound2);
			isSettingsMenu = true;
			isAccessoriesMenu = false;
			GUISettingsButton.texture = settingsButtonActiveGUI;
			settingsMenuGUI.enabled = true;
			accessoriesMenuGUI.enabled = false;
			slowMoGUI.enabled = true;
			unlimitedAmmoGUI.enabled = true;
			thumbstickControlGUI.enabled = true;
			otherSideGUI.enabled = false;
			topMenuGUI.enabled = true;
			// Opening the settings menu turns off the tutorial overlays if they are showing.
			if (isTutorialOn)
			{
				ToggleTutorialObjects();
			}
		}
		yield return 0;
		isBusy = false;
	}
	
	public virtual void CheckCloseSettings()
	{
		// Closes on a tap outside the settings panel that also misses the gun-select control, or
		// on any tap on the close control.
		if ((!settingsMenuGUI.guiTexture.HitTest(fingerPos) && isSettingsMenu && !GUIControlSelectGun.guiTexture.HitTest(fingerPos))|| GUIControlCloseMenu.guiTexture.HitTest(fingerPos))
		{
			StartCoroutine(ToggleSettings());
		}
	}
	
	public virtual void CheckTutorial()
	{
		if (GUITutorialButton.guiTexture.HitTest(fingerPos))
		{
			ToggleTutorialObjects();
		}
	}
	
	/// <summary>
	/// Turning the tutorial on first returns to normal speed and zooms out. Both zoom branches do
	/// the same thing, starting Zoom while zoomedIn, which zooms out. It then shows the overlays
	/// for the current step. Turning it off fades out whichever overlays are visible.
	/// </summary>
	public virtual void ToggleTutorialObjects()
	{
		if (!isTutorialOn)
		{
			if (isSlowMo)
			{
				SlowMo();
			}
			GUITutorialButton.texture = tutorialButtonActiveGUI;
			isTutorialOn = true;
			tutorialText.enabled = true;
			if (!silenced)
			{
				if (zoomedIn)
				{
					StartCoroutine(Zoom());
				}
			}
			else
			{
				if (zoomedIn)
				{
					StartCoroutine(Zoom());
				}
			}
			TutorialStep(tutorialStep);
		}
		else
		{
			isTutorialOn = false;
			tutorialText.enabled = false;
			TutorialArrow.enabled = false;
			GUITutorialButton.texture = tutorialButtonInactiveGUI;
			if (TutorialTrigger.enabled)
			{
				StartCoroutine(FadeOut(TutorialTrigger));
			}
			if (TutorialSlide.enabled)
			{
				StartCoroutine(FadeOut(TutorialSlide));
			}
		}
	}
		
	/// <summary>
	/// Slides the arrow toward arrowDestination, covering 4 × deltaTime of the remaining distance
	/// each step. It runs until the tutorial leaves step 1 or is switched off. arrowAnimating lets
	/// TutorialStep avoid starting a second copy.
	/// </summary>
	public virtual IEnumerator AnimateArrow()
	{
		TutorialArrow.enabled = true;
		Transform arrowTransform = TutorialArrow.transform;
		arrowAnimating = true;
		while (tutorialStep == 1 && isTutorialOn)
		{
			float arrowX = Mathf.Lerp(arrowTransform.position.x, arrowDestination, (Time.deltaTime * 4) / slowMoFactor);
			Vector3 arrowPosition = arrowTransform.position;
			arrowPosition.x = arrowX;
			arrowTransform.position = arrowPosition;
			yield return new WaitForSeconds(0.016f);
		}
		arrowAnimating = false;
	}
	
	/// <summary>
	/// Only fireMode 1 sets triggerHeldDown, so only that mode keeps firing through
	/// ConstantFireTimer and CheckAutoFire. Modes 2 and 4 fire single shots.
	/// </summary>
	public virtual void CheckFireButton()
	{
		if (GUIFireButton.guiTexture.HitTest(fingerPos))
		{
			if (!autoFireHold)
			{
				currentTapReference = triggerTapReference;
			}
			GUIFireButton.texture = fireButtonActiveGUI;
			if (fireMode == 1)
			{
				triggerHeldDown = true;
			}
			if (!isBusy && !isFiring)
			{
				FireFromButton();
			}
		}
	}
	
	/// <summary>
	/// Fires the chambered round; mode 3 refuses and gives a click, or a bayonet thrust when the
	/// knife is active. After a shot with ammo left, the next round feeds from the magazine
	/// (ammo--). With ammo already 0, the chamber is left empty.
	/// </summary>
	public virtual void FireFromButton()
	{
		magazine.transform.parent = gunBody.transform;
		if (!isBusy)
		{
			if (chambered && fireMode != 3)
			{
				FireGun();
				StartCoroutine(ConstantFireTimer());
				if (ammo == 0)
				{
					chambered = false;
				}
				if (ammo > 0)
				{
					ammo--;
					UpdateClip();
				}
				// With unlimited ammo, a pending bump empties the chamber after this shot.
				if (unlimitedAmmo && needsBump)
				{
					chambered = false;
				}
				StartCoroutine(triggerHold());
			}
			else if (!knifeActive)
			{
				audio.PlayOneShot(emptyClick);	
			}
			else
			{
				StartCoroutine(FireBayonet());
			}
		}
	}
	
	/// <summary>
	/// Opens the window during which a new press keeps the older tap reference. In slow motion,
	/// 0.02 scaled seconds at time scale 0.25 is the same 0.08 real seconds as the normal case.
	/// </summary>
	public virtual IEnumerator AutoFireHold()
	{
		autoFireHold = true;
		if (!isSlowMo)
		{
			yield return new WaitForSeconds(0.08f);
		}
		else
		{
			yield return new WaitForSeconds(0.02f);
		}
		autoFireHold = false;
	}
	
	/// <summary>
	/// Spaces automatic shots 0.086 scaled seconds apart. The next shot happens only if no release
	/// has changed triggerTapReference since the press that set currentTapReference.
	/// </summary>
	public virtual IEnumerator ConstantFireTimer()
	{
		yield return new WaitForSeconds(0.086f);
		if (triggerTapReference == currentTapReference)
		{
			CheckAutoFire();
		}
	}
	
	public virtual void CheckAutoFire()
	{
		if (triggerHeldDown)
		{
			if (chambered)
			{
				FireGun();
				// In 3-round mode the chain stops at three shots. bulletsFired is reset on release
				// and counted in FireGun. The first shot makes it 1 and the timer fires a second
				// (2). Since 2 < 3 it fires a third (3), and the chain then ends.
				if (is3Round == true)
				{
					if (bulletsFired < 3)
					{
						StartCoroutine(ConstantFireTimer());
					}
				}
				else
				{
					StartCoroutine(ConstantFireTimer());
				}
				if (ammo == 0)
				{
					chambered = false;
				}
				if (ammo > 0)
				{
					ammo--;
					UpdateClip();
				}
				if (unlimitedAmmo && needsBump)
				{
					chambered = false;
				}
			}
			else
			{
				audio.PlayOneShot(emptyClick);	
			}
		}
	}
	
	/// <summary>
	/// With a bump pending, the reload control performs the bump instead. Otherwise it sets whether
	/// the chamber bullet shows, from the ammo left, before starting the reload.
	/// </summary>
	public virtual void CheckReloadButton()
	{
		if (GUIControlReload.guiTexture.HitTest(fingerPos))
		{
			if (!needsBump)
			{
				cameraControlScript.SetNavigate(false);
				if (ammo <= 0)
				{
					if (viewNormal)
					{
						bullet.renderer.enabled = false;
					}
					else
					{
						bulletOS.renderer.enabled = false;
					}
				}
				else
				{
					if (viewNormal)
					{
						bullet.renderer.enabled = true;
					}
					else
					{
						bulletOS.renderer.enabled = true;
					}
				}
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
	/// Does nothing while busy or in a shot window. ammo drops to 0 at once as the magazine comes
	/// out. If a replacement is already on screen only the short insert plays; otherwise the full
	/// out-and-in sequence plays. After the waits the magazine holds 30, and the tutorial asks for
	/// a rack when nothing is chambered.
	/// </summary>
	public virtual IEnumerator Reload()
	{
		if (!isBusy)
		{
			if (!isFiring)
			{
				isBusy = true;
				ammo = 0;
				if (newAmmoOnScreen)
				{
					gunBody.animation.Rewind("ShortClipIn");
					gunBody.animation.Play("ShortClipIn");

				}
				else
				{
					audio.PlayOneShot(reload1);
					gunBody.animation.Rewind("ClipOut");
					gunBody.animation.Play("ClipOut");
					yield return new WaitForSeconds(0.8f);
					gunBody.animation.Rewind("ClipIn");
					gunBody.animation.Play("ClipIn");	
				}				
				if (viewNormal)
				{
					bullet.renderer.enabled = true;
				}
				else
				{
					bulletOS.renderer.enabled = true;
				}
				if (!isSlowMo)
				{
					yield return new WaitForSeconds(0.41f);
				}
				else
				{
					yield return new WaitForSeconds(0.6f);
				}
				audio.PlayOneShot(reload2);
				magazine.active = true;		
				isBusy = false;
				ammo = 30;
				if (!chambered)
				{
					TutorialStep(1);
				}
				else
				{
					TutorialStep(3);
				}
				UpdateClip();
				// Sets the magazine state flags back to attached and on screen, the state all the
				// drag code expects after a reload.
				newAmmoOnScreen = false;
				ammoNeedsGuiding = false;
				ammoAttached = true;
				ammoOnscreen = true;
			}
		}
	}
	
	/// <summary>
	/// Runs after a dropped magazine has fallen away. After 0.5 s the replacement appears and waits
	/// for the player to drag it into place.
	/// </summary>
	public virtual IEnumerator GetNewAmmo()
	{
		gettingAmmo = true;
		audio.PlayOneShot(reload3);
		clipIndicator.enabled = true;
		if (viewNormal)
		{
			bullet.renderer.enabled = true;
		}
		else
		{
			bulletOS.renderer.enabled = true;
		}
		yield return new WaitForSeconds(0.5f);
		gunBody.animation.Play("ClipAppear");
		newAmmoOnScreen = true;
		ammoNeedsGuiding = true;
		gettingAmmo = false;
	}
	
	/// <summary>
	/// Refills to 30 at once and picks the bump animation that matches topLock.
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
	/// Casts a ray up to 5 units from the main camera through the touch point. The controls are
	/// told apart by collider name. Nothing happens during a shot's isFiring window.
	/// </summary>
	public virtual void CheckColliders()
	{
		if (!isFiring)
		{
			Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			RaycastHit hit = default(RaycastHit);
			if (Physics.Raycast(ray , out hit, 5))
			{
				Transform transform = hit.transform as Transform;
				if (hit.collider.name == "MagReleaseControl")
				{
					StartCoroutine(Reload());
				}
				if (hit.collider.name == "FireSelectControl")
				{
					audio.PlayOneShot(menuSound2);
					// The selector cycles 1→2→3→4→1, and its visuals go auto, semi, safe, semi,
					// auto. Modes 2 and 4 look the same but both lead back into the cycle. Mode 3
					// is the one that refuses to fire.
					float mode = fireMode;
					if (mode == 1)
					{
						fireMode = 2;
						fireSelectorAuto.renderer.enabled = false;
						fireSelectorAutoOS.renderer.enabled = false;
						fireSelectorSemi.renderer.enabled = true;
						fireSelectorSemiOS.renderer.enabled = true;
					}
					else if (mode == 2)
					{
						fireMode = 3;
						fireSelectorSemi.renderer.enabled = false;
						fireSelectorSemiOS.renderer.enabled = false;
						fireSelectorSafe.renderer.enabled = true;
						fireSelectorSafeOS.renderer.enabled = true;
					}
					else if (mode == 3)
					{
						fireMode = 4;
						fireSelectorSafe.renderer.enabled = false;
						fireSelectorSafeOS.renderer.enabled = false;
						fireSelectorSemi.renderer.enabled = true;
						fireSelectorSemiOS.renderer.enabled = true;
					}
					else if (mode == 4)
					{
						fireMode = 1;
						fireSelectorSemi.renderer.enabled = false;
						fireSelectorSemiOS.renderer.enabled = false;
						fireSelectorAuto.renderer.enabled = true;
						fireSelectorAutoOS.renderer.enabled = true;
					}
				}
				// Same firing steps as FireFromButton, with two differences. The magazine is put
				// back at its cached position first, and an empty or safe trigger always clicks,
				// even with the knife active.
				if (hit.collider.name == "TriggerControl")
				{		
					magazine.transform.parent = gunBody.transform;
					magazine.transform.position = magazineReturnPosition;
					if (!autoFireHold)
					{
						currentTapReference = triggerTapReference;
					}
					if (fireMode == 1)
					{
						triggerHeldDown = true;
					}
					cameraControlScript.SetNavigate(false);
					if (!isBusy)
					{
						if (chambered && fireMode != 3)
						{
							FireGun();
							StartCoroutine(ConstantFireTimer());
							if (ammo == 0)
							{
								chambered = false;
							}
							if (ammo > 0)
							{
								ammo--;
								UpdateClip();
							}
							if (unlimitedAmmo && needsBump)
							{
								chambered = false;
							}
							StartCoroutine(triggerHold());
						}
						else
						{
							audio.PlayOneShot(emptyClick);	
						}
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Plays the shot: fire animation, shell ejection, muzzle flash and sound. bulletsFired is
	/// counted for the 3-round limit. ammo is 0 here when the last magazine round has already been
	/// fed, so the tutorial shows step 4.
	/// </summary>
	public virtual void FireGun()
	{
		// The trigger hint fades on any shot while the tutorial is on and firstBulletFired is
		// false.
		if (isTutorialOn && !firstBulletFired)
		{
			firstBulletFired = false;
			StartCoroutine(FadeOut(TutorialTrigger));
		}
		if (ammo == 0)
		{
			TutorialStep(4);
		}
		gunBody.animation.Rewind("Fire");
		gunBody.animation.Play("Fire");
		StartCoroutine(EjectShell());
		Flash();
		++bulletsFired;
	}
	
	/// <summary>
	/// Holds isBusy for 0.85 scaled seconds, with the whoosh 0.35 s into the thrust.
	/// </summary>
	public virtual IEnumerator FireBayonet()
	{
		isBusy = true;
		gunBody.animation.Rewind("FireBayonet");
		gunBody.animation.Play("FireBayonet");
		yield return new WaitForSeconds(0.35f);
		audio.PlayOneShot(whoosh);
		yield return new WaitForSeconds(0.5f);
		isBusy = false;
	}
	
	public Vector3 swipeVector = Vector3.zero;
	
	public float speed = 5f;
	public float deceleration = 0.8f;
	
	/// <summary>
	/// Takes the next of 16 pooled shells in turn, animates it, then plays a landing sound.
	/// ejectShellReference must stay in 1..16, or no shell is picked. The wrap keeps it there: 16 %
	/// 16 + 1 = 1, and 5 % 16 + 1 = 6.
	/// </summary>
	public virtual IEnumerator EjectShell()
	{
		yield return new WaitForSeconds(0.02f);
		GameObject shell1 = this.shell1;
		GameObject shell2 = this.shell2;
		GameObject shell3 = this.shell3;
		GameObject shell4 = this.shell4;
		GameObject shell5 = this.shell5;
		GameObject shell6 = this.shell6;
		GameObject shell7 = this.shell7;
		GameObject shell8 = this.shell8;
		GameObject shell9 = this.shell9;
		GameObject shell10 = this.shell10;
		GameObject shell11 = this.shell11;
		GameObject shell12 = this.shell12;
		GameObject shell13 = this.shell13;
		GameObject shell14 = this.shell14;
		GameObject shell15 = this.shell15;
		GameObject shell16 = this.shell16;
		GameObject ejectedShell = null;
		int shellIndex = ejectShellReference;
		if (shellIndex == 1)
		{
			ejectedShell = shell1;
		}
		else if (shellIndex == 2)
		{
			ejectedShell = shell2;
		}
		else if (shellIndex == 3)
		{
			ejectedShell = shell3;
		}
		else if (shellIndex == 4)
		{
			ejectedShell = shell4;
		}
		else if (shellIndex == 5)
		{
			ejectedShell = shell5;
		}
		else if (shellIndex == 6)
		{
			ejectedShell = shell6;
		}
		else if (shellIndex == 7)
		{
			ejectedShell = shell7;
		}
		else if (shellIndex == 8)
		{
			ejectedShell = shell8;
		}
		else if (shellIndex == 9)
		{
			ejectedShell = shell9;
		}
		else if (shellIndex == 10)
		{
			ejectedShell = shell10;
		}
		else if (shellIndex == 11)
		{
			ejectedShell = shell11;
		}
		else if (shellIndex == 12)
		{
			ejectedShell = shell12;
		}
		else if (shellIndex == 13)
		{
			ejectedShell = shell13;
		}
		else if (shellIndex == 14)
		{
			ejectedShell = shell14;
		}
		else if (shellIndex == 15)
		{
			ejectedShell = shell15;
		}
		else if (shellIndex == 16)
		{
			ejectedShell = shell16;
		}
		ejectedShell.active = true;
		ejectedShell.animation.Rewind("Eject");
		ejectedShell.animation.Play("Eject");
		StartCoroutine(ShellSpin(ejectedShell, 0));
		// ejectShellReference / 10 is integer division. Shells 1–9 wait 0.6 s and shells 10–16
		// wait 1.6 s. The value is read before the index advances.
		float waitTime = 0.6f + ejectShellReference / 10;
		ejectShellReference %= 16;
		ejectShellReference += 1;
		yield return new WaitForSeconds(waitTime);
		// Stop then Play restarts a source that may still be sounding an earlier shell. The
		// sources are used in turn, so each is reused only every shellSoundMaker.Length shells.
		shellSoundMaker[shellSoundEmitter].Stop();
		shellSoundMaker[shellSoundEmitter].Play();
		shellSoundEmitter++;
		if (shellSoundEmitter == shellSoundMaker.Length)
		{
			shellSoundEmitter = 0;
		}
	}
	
	/// <summary>
	/// Flipbook over a sprite sheet: u = 0.125·i picks one of 8 columns and v = -0.0625·j steps
	/// rows of 1/16. The first pass covers 8 rows, stepping columns by 1 + fast; the second covers
	/// 6 rows using every other column. With fast 0 that is 64 + 24 = 88 frames, about 1.4 s at
	/// 0.016 per frame.
	/// </summary>
	public virtual IEnumerator ShellSpin(GameObject shell, int fast)
	{
		yield return new WaitForSeconds(0.02f);
			 float j = 0;
			 float i = 0;
			 
				while (j < 8)
				{
					for (i = 0; i < 8; i = i + 1 + fast)
					{
						shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f*(i), j * (-0.0625f)));
						yield return new WaitForSeconds (animationFrameTime);
					}
					j++;
				}
				j = 0;
				while (j < 6)
				{
					for (i = 0; i < 8; i+=2)
					{
						shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f*(i),j*(-0.0625f))); 
						yield return new WaitForSeconds (animationFrameTime);
					}
					j++;
				}
	}
	
	/// <summary>
	/// Shows the indicator texture for ammo 0 to 30; any other count leaves the texture as it was.
	/// </summary>
	public virtual void UpdateClip()
	{
		int ammoCount = ammo;
		if (ammoCount == 0)
		{
			clipIndicator.texture = ammo0;
		}
		else if (ammoCount == 1)
		{
			clipIndicator.texture = ammo1;
			// Unlimited ammo refills here when a shot leaves 1 round. For example, ammo 2, a shot
			// leaves 1, and the count goes back to 30. The 1-round texture stays up until the next
			// update, and the magazine never reaches 0.
			if (unlimitedAmmo)
			{
				ammo = 30;
			}
		}
		else if (ammoCount == 2)
		{
			clipIndicator.texture = ammo2;
		}
		else if (ammoCount == 3)
		{
			clipIndicator.texture = ammo3;
		}
		else if (ammoCount == 4)
		{
			clipIndicator.texture = ammo4;
		}
		else if (ammoCount == 5)
		{
			clipIndicator.texture = ammo5;
		}
		else if (ammoCount == 6)
		{
			clipIndicator.texture = ammo6;
		}
		else if (ammoCount == 7)
		{
			clipIndicator.texture = ammo7;
		}
		else if (ammoCount == 8)
		{
			clipIndicator.texture = ammo8;
		}
		else if (ammoCount == 9)
		{
			clipIndicator.texture = ammo9;
		}
		else if (ammoCount == 10)
		{
			clipIndicator.texture = ammo10;
		}
		else if (ammoCount == 11)
		{
			clipIndicator.texture = ammo11;
		}
		else if (ammoCount == 12)
		{
			clipIndicator.texture = ammo12;
		}
		else if (ammoCount == 13)
		{
			clipIndicator.texture = ammo13;
		}
		else if (ammoCount == 14)
		{
			clipIndicator.texture = ammo14;
		}
		else if (ammoCount == 15)
		{
			clipIndicator.texture = ammo15;
		}
		else if (ammoCount == 16)
		{
			clipIndicator.texture = ammo16;
		}
		else if (ammoCount == 17)
		{
			clipIndicator.texture = ammo17;
		}
		else if (ammoCount == 18)
		{
			clipIndicator.texture = ammo18;
		}
		else if (ammoCount == 19)
		{
			clipIndicator.texture = ammo19;
		}
		else if (ammoCount == 20)
		{
			clipIndicator.texture = ammo20;
		}
		else if (ammoCount == 21)
		{
			clipIndicator.texture = ammo21;
		}
		else if (ammoCount == 22)
		{
			clipIndicator.texture = ammo22;
		}
		else if (ammoCount == 23)
		{
			clipIndicator.texture = ammo23;
		}
		else if (ammoCount == 24)
		{
			clipIndicator.texture = ammo24;
		}
		else if (ammoCount == 25)
		{
			clipIndicator.texture = ammo25;
		}
		else if (ammoCount == 26)
		{
			clipIndicator.texture = ammo26;
		}
		else if (ammoCount == 27)
		{
			clipIndicator.texture = ammo27;
		}
		else if (ammoCount == 28)
		{
			clipIndicator.texture = ammo28;
		}
		else if (ammoCount == 29)
		{
			clipIndicator.texture = ammo29;
		}
		else if (ammoCount == 30)
		{
			clipIndicator.texture = ammo30;
		}
	}
	
	/// <summary>
	/// Restarts the muzzle flash by setting its animation index to 0. Gunshot sounds rotate through
	/// soundMaker so quick shots do not cut each other off. soundMaker must have at least one
	/// entry.
	/// </summary>
	public virtual void Flash()
	{
		newMuzzleFlash.active = true;
		newMuzzleAnimationScript.animationIndex = 0;
		soundMaker[soundEmitter].Stop();
		soundMaker[soundEmitter].Play();
		soundEmitter++;
		if (soundEmitter == soundMaker.Length)
		{
			soundEmitter = 0;
		}
	}
	
	/// <summary>
	/// Throws a live round from a pool of seven, bullet1 to bullet7, taken in turn. The index wraps
	/// the same way as the shells, 7 % 7 + 1 = 1. The 0.5 v offset selects the live-round half of
	/// the sprite sheet.
	/// </summary>
	public virtual IEnumerator EjectBullet()
	{
		GameObject ejectedBullet = null;
		GameObject bullet1 = this.bullet1;
		GameObject bullet2 = this.bullet2;
		GameObject bullet3 = this.bullet3;
		GameObject bullet4 = this.bullet4;
		GameObject bullet5 = this.bullet5;
		GameObject bullet6 = this.bullet6;
		GameObject bullet7 = this.bullet7;
		
		int bulletIndex = ejectBulletReference;
		if (bulletIndex == 1)
		{
			ejectedBullet = bullet1;
		}
		else if (bulletIndex == 2)
		{
			ejectedBullet = bullet2;
		}
		else if (bulletIndex == 3)
		{
			ejectedBullet = bullet3;
		}
		else if (bulletIndex == 4)
		{
			ejectedBullet = bullet4;
		}
		else if (bulletIndex == 5)
		{
			ejectedBullet = bullet5;
		}
		else if (bulletIndex == 6)
		{
			ejectedBullet = bullet6;
		}
		else if (bulletIndex == 7)
		{
			ejectedBullet = bullet7;
		}
		ejectedBullet.renderer.material.SetTextureOffset("_MainTex", new Vector2(0, 0.5f));
		ejectedBullet.active = true;
		ejectedBullet.animation.Rewind("Eject");
		ejectedBullet.animation.Play("Eject");
		ejectBulletReference %= 7;
		ejectBulletReference += 1;
		var spinSpeed = 0;
		// Random.Range with ints leaves out the maximum, so in slow motion the spin speed is 0 or
		// 1.
		if (isSlowMo)
		{
			 spinSpeed = Random.Range(0,2);
		}
		StartCoroutine(BulletSpin(ejectedBullet, spinSpeed));
		// An int from 0 to 5 divided by 10, so the landing sound plays 0.5 to 1.0 s after
		// ejection.
		float waitTime = Random.Range(0,6);
		waitTime /= 10;
		yield return new WaitForSeconds(0.5f + waitTime);
		audio.PlayOneShot(shellFull);
	}
	
	/// <summary>
	/// The same flipbook as ShellSpin, shifted into the upper half of the sheet by 0.5 in v.
	/// </summary>
	public virtual IEnumerator BulletSpin(GameObject bullet, int fast)
	{
		yield return new WaitForSeconds(0.02f);
			 float j = 0;
			 float i = 0;
			 
				while (j < 8)
				{
					for (i = 0; i < 8; i = i + 1 + fast)
					{
						bullet.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f*(i), (0.5f) + (j * (-0.0625f))));
						yield return new WaitForSeconds (animationFrameTime);
					}
					j++;
				}
				j = 0;
				while (j < 6)
				{
					for (i = 0; i < 8; i+=2)
					{
						bullet.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f*(i), (0.5f) + (j * (-0.0625f)))); 
						yield return new WaitForSeconds (animationFrameTime);
					}
					j++;
				}
	}
	
	/// <summary>
	/// Marks the shot window. isFiring blocks new shots, reloads, collider taps and live-round
	/// ejection. 0.08 × slowMoFactor scaled seconds is 0.08 real seconds at either speed.
	/// </summary>
	public virtual IEnumerator triggerHold()
	{
		isFiring = true;
		yield return new WaitForSeconds(0.08f * slowMoFactor);
		isFiring = false;
	}
	
	public virtual void CheckSlide()
	{
	}
	
	public virtual void ToggleFilteredTexture()
	{
		
	}
	
	/// <summary>
	/// Handles one held frame of dragging on the slide, the magazine and the stock. Two raycasts
	/// are made along the same ray. The drag state set on the first frame is kept in fields until
	/// Update clears it on release.
	/// </summary>
	public virtual IEnumerator SlideTouch()
	{
		Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
		RaycastHit hit = default(RaycastHit);
		if (Physics.Raycast(ray , out hit, 5))
		{
			if (hit.collider.name == "SlideControl")
			{
				if (!movingToOtherSide)
				{
					cameraControlScript.SetNavigate(false);
					// The first hit of a drag records the grab point, so the slide moves by finger
					// travel and does not jump to the finger.
					if (!slideOffsetCalc)
					{
						slideOffset = hit.point.x;
						
						slideOffsetCalc = true;
						
					}
					
					// slideCalc is the rest position plus finger travel. For example, with a rest
					// of 0.2, a grab at 0.5 and the finger at 0.43, slideCalc is 0.13. That is
					// inside (0.0599, rest), so the slide moves there, and being below 0.135 it
					// triggers the pull-back in Update.
					slideCalc = slideReturnPosition + hit.point.x - slideOffset;
					
					if (slideCalc > 0.0599f && slideCalc < slideReturnPosition)
					{
						float slideNewPositionX = slideCalc;
						Vector3 slideNewPosition = slide.transform.position;
						slideNewPosition.x = slideNewPositionX;
						slide.transform.position = slideNewPosition;
					}
					
					userSliding = true;
				}
			}
		}
		
		if (Physics.Raycast(ray , out hit, 5))
		{
			// Once the magazine is grabbed, the drag goes on even if the ray now hits another
			// collider. Dragging is disabled while zoomed.
			if ((hit.collider.name == "MagazineControl" && !zoomedIn) || (ammoControlTouched && !zoomedIn))
			{
				if (!ammoControlTouched)
				{
					ammoControlTouched = true;
					ammoControlOriginalPosition = hit.point.y;
					ammoControlOriginalPositionX = hit.point.x;
					otherColliders.SetActiveRecursively(false);
					if (newAmmoOnScreen)
					{
						newAmmoTouchedOnce = true;
					}
					// The other colliders are switched off and the magazine collider is enlarged
					// so the finger stays on it during the drag. Update restores both on release.
					magazineBoxCollider.size = new Vector3(0.3f, 0.3f, 0.05f);
				}
				ammoControlCurrentPosition = hit.point.y;
				ammoControlCurrentPositionX = hit.point.x;
				// Finger travel is magnified ten times, and x is mirrored.
				ammoControlOffset = (ammoControlCurrentPosition - ammoControlOriginalPosition) * 10;
				ammoControlOffsetX = (ammoControlCurrentPositionX - ammoControlOriginalPositionX) * -10;
				
				if (ammoAttached)
				{	
					if (ammoControlOffset <= 0)
					{
						float magazineY = ammoCrateReturnPosition + ammoControlOffset;
						Vector3 magazinePosition = ammoTransform.localPosition;
						magazinePosition.y = magazineY;
						ammoTransform.localPosition = magazinePosition;
					}

					// Pulling an attached magazine down by more than 0.025 world units (offset
					// -0.25) detaches it and empties it. The chambered round stays. With
					// ammoOnscreen still true, release lets Update drop it.
					if (ammoControlOffset < -0.25f)
					{
						
						if (ammoAttached)
						{
							if (ammo <= 0)
							{
								if (viewNormal)
								{
									bullet.renderer.enabled = false;
								}
								else
								{
									bulletOS.renderer.enabled = false;
								}
							}
							else
							{
								if (viewNormal)
								{
									bullet.renderer.enabled = true;
								}
								else
								{
									bulletOS.renderer.enabled = true;
								}
							}
							ammoAttached = false;
							ammo = 0;
							audio.PlayOneShot(reload1);
						}
					}
				}
				else
				{
					if (ammoOnscreen)
					{
						float magazineY = ammoCrateReturnPosition + ammoControlOffset;
						Vector3 magazinePosition = ammoTransform.localPosition;
						magazinePosition.y = magazineY;
						ammoTransform.localPosition = magazinePosition;
					}
					if (newAmmoOnScreen)
					{
						ammoTransform.localPosition = newAmmoReturnPosition + new Vector3(ammoControlOffsetX, ammoControlOffset, 0);
						// The replacement tilts with height. At local y -1.4 the tilt is (-1.4 +
						// 0.7) × 10 = -7 degrees.
						float tiltAngle = (ammoTransform.localPosition.y + 0.700f) * 10;
						Vector3 magazineAngles = ammoTransform.localEulerAngles;
						magazineAngles.z = tiltAngle;
						ammoTransform.localEulerAngles = magazineAngles;
						Vector3 ammoPosition = ammoTransform.localPosition;
						// Dropping the replacement inside this box seats it: a full magazine, the
						// insert animation, and the flags back to attached.
						if (ammoPosition.x > -1.584f && ammoPosition.x < -1.092f && ammoPosition.y < -1.245f && ammoPosition.y > -1.587f && !ammoAttached)
						{
							audio.PlayOneShot(reload2);
							gunBody.animation.Play("InsertClip");
							ammo = 30;
							UpdateClip();
							ammoAttached = true;
							ammoOnscreen = true;
							newAmmoOnScreen = false;
							ammoNeedsGuiding = false;
							newAmmoTouchedOnce = false;
							ammoAttached = true;
							yield return new WaitForSeconds(0.5f);
						}
					}
				}
			}
			
			// The stock toggles by horizontal drag from the grab point. A move right of at least
			// 0.05 extends it, and anything up to 0.05 collapses it. A fresh touch starts at 0, so
			// touching an extended stock collapses it at once unless the finger first moves right.
			// stockMoving blocks a reversal for 0.05 s.
			if (hit.collider.name == "StockControl" && !zoomedIn)
			{
				if (!stockTouched)
				{
					stockTouchPosition = hit.point.x;
					stockTouched = true;
				}
				stockCalc = hit.point.x - stockTouchPosition;
				if (stockCalc >= 0.05f && !stockMoving)
				{
					if (!stockExtended)
					{
						stockMoving = true;
						stockExtended = true;
						gunBody.animation.Play("StockExtend");
						// Extending the stock also sets silenced on both scripts, which switches
						// Update to depth-only camera easing.
						cameraControlScript.silenced = true;
						silenced = true;
						cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.FlashGUI());
						if (isTutorialOn)
						{
							ToggleTutorialObjects();
						}
						yield return new WaitForSeconds(0.05f);
						stockMoving = false;
					}
				}
				if (stockCalc <= 0.05f && !stockMoving)
				{
					if (stockExtended)
					{
						stockMoving = true;
						stockExtended = false;
						gunBody.animation.Play("StockCollapse");
						cameraControlScript.silenced = false;
						silenced = false;
						cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.HideGUI());
						if (isTutorialOn)
						{
							ToggleTutorialObjects();
						}
						yield return new WaitForSeconds(0.05f);
						stockMoving = false;
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Always records the step, even with the tutorial off, so switching it on later resumes there.
	/// Overlays are placed for the current side and faded in or out only while the tutorial is on.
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
				TutorialSlide.transform.position = new Vector3(0.681f, 0.629f, 1);
				TutorialArrow.transform.position = new Vector3(0.588f, 0.610f, 1);
				float arrowScaleX = 0;
				Vector3 arrowScale = TutorialArrow.transform.localScale;
				arrowScale.x = arrowScaleX;
				TutorialArrow.transform.localScale = arrowScale;
				arrowDestination = 0.368f;
			}
			else
			{
				TutorialSlide.transform.position = new Vector3(0.227f, 0.629f, 1);
				TutorialArrow.transform.position = new Vector3(0.288f, 0.610f, 1);
				float arrowScaleX = -0.2f;
				Vector3 arrowScale = TutorialArrow.transform.localScale;
				arrowScale.x = arrowScaleX;
				TutorialArrow.transform.localScale = arrowScale;
				arrowDestination = 0.461f;
			}
			if (isTutorialOn)
			{
				if (!TutorialSlide.enabled)
				{
					StartCoroutine(FadeIn(TutorialSlide));
				}
				if (!TutorialArrow.enabled)
				{
					StartCoroutine(FadeIn(TutorialArrow));
				}
				if (!arrowAnimating)
				{
					StartCoroutine(AnimateArrow());
				}
			}
		}
		else if (step == 2)
		{
			tutorialText.texture = tutorialStep2;
			if (isTutorialOn)
			{
				if (TutorialArrow.enabled)
				{
					StartCoroutine(FadeOut(TutorialArrow));
				}
				if (TutorialSlide.enabled)
				{
					StartCoroutine(FadeOut(TutorialSlide));
				}
			}
		}
		else if (step == 3)
		{
			tutorialText.texture = tutorialStep3;
			if (viewNormal)
			{
				TutorialTrigger.transform.position = new Vector3(0.286f, 0.325f, 1);
			}
			else
			{
				TutorialTrigger.transform.position = new Vector3(0.547f, 0.325f, 1);
			}
			if (isTutorialOn)
			{
				if (!TutorialTrigger.enabled)
				{
					StartCoroutine(FadeIn(TutorialTrigger));
				}
			}
		}
		else if (step == 4)
		{
			tutorialText.texture = tutorialStep4;
		}
		else if (step == 5)
		{
			tutorialText.texture = tutorialStep5;
		}
	}
	
	/// <summary>
	/// Starts from alpha 0 and raises it by 0.025 per frame to 0.5, about 20 frames, then sets
	/// exactly 0.5 to cover rounding.
	/// </summary>
	public virtual IEnumerator FadeIn(GUITexture fadeIn)
	{
		float startAlpha = 0.0f;
		Color startColor = fadeIn.color;
		startColor.a = startAlpha;
		fadeIn.color = startColor;
		fadeIn.enabled = true;
		for (float i = 0.0f; i < 0.5f; i += 0.025f)
		{
			float alpha = i;
			Color currentColor = fadeIn.color;
			currentColor.a = alpha;
			fadeIn.color = currentColor;
			yield return 0;
		}
		float alphaEnd = 0.5f;
		Color endColor = fadeIn.color;
		endColor.a = alphaEnd;
		fadeIn.color = endColor;
	}
	
	/// <summary>
	/// Fades from 0.5 to about 0 over about 20 frames, then disables the texture and puts alpha
	/// back to 0.5. Simply enabling it later then shows it at its normal strength.
	/// </summary>
	public virtual IEnumerator FadeOut(GUITexture fadeOut)
	{
		for (float i = 0.5f; i > 0; i -= 0.025f)
		{
			float alpha = i;
			Color currentColor = fadeOut.color;
			currentColor.a = alpha;
			fadeOut.color = currentColor;
			yield return 0;
		}
		fadeOut.enabled = false;
		float alphaEnd = 0.5f;
		Color resetColor = fadeOut.color;
		resetColor.a = alphaEnd;
		fadeOut.color = resetColor;
	}
	
	/// <summary>
	/// Looks up the camera-control and muzzle-animation components and hides the muzzle flash until
	/// Flash turns it on. Start and much of the input code use cameraControlScript.
	/// </summary>
	public virtual void Main()
	{
		cameraControlScript = (MP5SD3CameraControl)mainCamera.GetComponent(typeof(MP5SD3CameraControl)) as MP5SD3CameraControl;
		newMuzzleAnimationScript = (AnimatedTextureUV)newMuzzleFlash.GetComponent(typeof(AnimatedTextureUV)) as AnimatedTextureUV;
		newMuzzleFlash.active = false;
	}

	public bool hasBaseWeaponPack;
	public GameObject gunBody;
	public GameObject slide;
	public GameObject trigger;
	public GameObject knife;
	public GameObject gunBack;
	public GameObject slideOtherSide;
	public GameObject slideHandleOtherSide;
	public GameObject innerBarrel;
	public GameObject innerSpring;
	public GameObject innerSpringOtherSide;
	public GameObject innerChamber;
	public GameObject magazine;
	public GameObject stock1;
	public GameObject stock2;
	public GameObject stockOS1;
	public GameObject stockOS2;
	public GameObject stockGuard;
	public GameObject stockGuardOS;
	public GameObject bullet;
	public GameObject bulletOS;
	public GameObject fireSelectorAuto;
	public GameObject fireSelectorSemi;
	public GameObject fireSelectorSafe;
	public GameObject fireSelectorAutoOS;
	public GameObject fireSelectorSemiOS;
	public GameObject fireSelectorSafeOS;
	public GameObject gunParent;
	/// <summary>
	/// True from the first frame a magazine drag hits until release. While set, the drag follows
	/// the finger over other colliders and falling is paused.
	/// </summary>
	public bool ammoControlTouched = false;
	public float ammoControlOriginalPosition;
	public float ammoControlCurrentPosition;
	/// <summary>
	/// Magazine state: attached with ammoOnscreen is in the gun; detached with ammoOnscreen is out
	/// and held or falling. newAmmoOnScreen marks a replacement waiting to be dragged in.
	/// </summary>
	public bool ammoAttached = true;
	public float ammoControlOffset;
	public float ammoControlAdjustedOffset;
	public float ammoCrateReturnPosition;
	public bool ammoOnscreen = true;
	public bool newAmmoOnScreen = false;
	public Transform ammoTransform;
	public float ammoAcceleration;
	public bool ammoNeedsGuiding = false;
	public Vector3 newAmmoReturnPosition;
	public float ammoControlOriginalPositionX;
	public float ammoControlCurrentPositionX;
	public float ammoControlOffsetX;
	public bool newAmmoTouchedOnce = false;
	public bool gettingAmmo = false;
	public GameObject magazineCollider;
	public BoxCollider magazineBoxCollider;
	public GameObject otherColliders;
	public GameObject slideColliderControl;
	public GameObject newMuzzleFlash;
	public Camera mainCamera;
	private Vector3 fingerPos;
	/// <summary>
	/// Set by the first release in the scene; press and hold handling waits for it.
	/// </summary>
	public bool firstTouch = false;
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
	public GUITexture fireModeGUI;
	public Texture2D autoFireTexture;
	public Texture2D round3Texture;
	public GUITexture knifeAttachedGUI;
	
	public GUITexture tutorialText;
	public Texture2D tutorialStep1;
	public Texture2D tutorialStep2;
	public Texture2D tutorialStep3;
	public Texture2D tutorialStep4;
	public Texture2D tutorialStep5;
	public GUITexture TutorialArrow;
	public GUITexture TutorialSlide;
	public GUITexture TutorialTrigger;
	/// <summary>
	/// Tutorial step 1 to 5: rack, release, fire, and two text-only steps.
	/// </summary>
	public int tutorialStep = 1;
	public bool isTutorialOn;
	public bool arrowAnimating = false;
	public float arrowDestination;
	public bool firstBulletFired;
	
	public Transform cameraTransform;
	public Texture2D accessoriesNone;
	public GUITexture clipIndicator;
	public Texture2D ammoBumpReverse;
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
	
	public AudioClip selectiveFireSound;

	public AudioClip whoosh;
	
	public bool stockTouched = false;
	public bool stockExtended = false;
	public bool stockMoving = false;
	/// <summary>
	/// Set by a trigger press in fireMode 1 and cleared on release. CheckAutoFire keeps firing only
	/// while it is set.
	/// </summary>
	public bool triggerHeldDown = false;
	/// <summary>
	/// True for a short time after each release; during it a new press does not take up the current
	/// tap count.
	/// </summary>
	public bool autoFireHold = false;
	public bool is3Round = false;
	public bool isSettingsMenu = false;
	public bool isAccessoriesMenu = false;
	public bool isSwiping = false;
	/// <summary>
	/// isFiring covers a shot's short window. isBusy covers reloads, bayonet thrusts and menu
	/// toggles.
	/// </summary>
	public bool isFiring = false;
	public bool isBusy = false;
	public bool userSliding = false;
	public bool triggerSliding = false;
	/// <summary>
	/// Whether a round sits in the chamber. Only a chambered round can fire; racking with ammo left
	/// or feeding after a shot refills it.
	/// </summary>
	public bool chambered = false;
	public bool unlimitedAmmo = false;
	public bool regularThumbstick = false;
	public bool triggerPulledBack = false;
	public bool silenced = false;
	public bool knifeActive = false;
	public bool viewNormal = true;
	/// <summary>
	/// Camera depth offset: 0 on the normal side, 3.36 on the far side, and 1.72 halfway through a
	/// change.
	/// </summary>
	public float viewDifferentOffset = 0;
	public float viewHeightJumpOffset = 0;
	public bool movingToOtherSide = false;
	public bool zooming = false;
	public bool zoomedIn = false;
	public bool zoomedOut = false;
	public bool isSlowMo = false;
	public bool slideOffsetCalc = false;
	public bool triggerOffsetCalc = false;
	public bool hammerSoundHasTriggered = false;
	/// <summary>
	/// When set, shakes and the reload control perform a bump instead of their usual action, and
	/// the clip indicator shows the bump texture.
	/// </summary>
	public bool needsBump = false;
	public bool topLock = false;
	/// <summary>
	/// This starting value is replaced with 30 in Start.
	/// </summary>
	public int ammo = 18;
	public int zoomDirection = 0;
	public int zoomPivot = 0;
	/// <summary>
	/// triggerTapReference counts releases, and currentTapReference holds the count at the last
	/// press. An automatic shot goes ahead only while the two are equal.
	/// </summary>
	public int triggerTapReference = 0;
	public int currentTapReference = 0;
	public int bulletsFired = 0;
	/// <summary>
	/// 1-based indices of the next pooled shell and live round, kept in 1..16 and 1..7.
	/// </summary>
	public int ejectShellReference = 1;
	public int ejectBulletReference = 1;
	public float slideOffset = 0f;
	public float slideCalc = 0f;
	public float slideReturnPosition = 0f;
	public float triggerOffset = 0f;
	public float triggerCalc = 0f;
	public float triggerReturnPosition = 0f;
	public Vector3 magazineReturnPosition;
	public float stockCalc = 0f;
	public float stockTouchPosition = 0f;
	/// <summary>
	/// 1 at normal speed and 0.25 in slow motion. It stays 0 until Start runs.
	/// </summary>
	public float slowMoFactor = 0;
	public float inputAcceleration = 0f;
	public float myAccelerometer1; 
    public float myAccelerometer2; 
    public float myAccelerometer3; 
	public float lastTime = 0f;
	public float globalTriggerReturnPosition = 0f;
	public float topLockOffset = 0f;
	public float animationFrameTime = 0f;
	/// <summary>
	/// Fire selector position 1 to 4; see the cycle in CheckColliders.
	/// </summary>
	public float fireMode = 1;
	public Vector3 originalCameraPosition;
	public float tutorialCameraOffset = 0f;
	public MP5SD3CameraControl cameraControlScript;
	public AnimatedTextureUV newMuzzleAnimationScript;
	
	public GameObject shell1;
	
	public GameObject shell2;
	
	public GameObject shell3;
	
	public GameObject shell4;
	
	public GameObject shell5;
	
	public GameObject shell6;
	
	public GameObject shell7;
	
	public GameObject shell8;
	
	public GameObject shell9;
	
	public GameObject shell10;
	
	public GameObject shell11;
	
	public GameObject shell12;
	
	public GameObject shell13;
	
	public GameObject shell14;
	
	public GameObject shell15;
	
	public GameObject shell16;
	
	/// <summary>
	/// EjectBullet rotates through bullet1 to bullet7 only.
	/// </summary>
	public GameObject bullet1;
	
	public GameObject bullet2;
	
	public GameObject bullet3;
	
	public GameObject bullet4;
	
	public GameObject bullet5;
	
	public GameObject bullet6;
	
	public GameObject bullet7;
	
	public GameObject bullet8;
	
	/// <summary>
	/// Gunshot and shell sounds are played from these sources in turn; soundEmitter and
	/// shellSoundEmitter wrap to 0 at the array length.
	/// </summary>
	public AudioSource[] soundMaker;
	
	public AudioSource[] shellSoundMaker;

    private int soundEmitter = 0;
	private int shellSoundEmitter = 0;
}
