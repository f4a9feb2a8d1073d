/*
 * Drives an interactive chainsaw model. Shaking the device pulls the starter, a held trigger revs
 * the engine and loops its sound, and the blade texture animates while it runs. It also moves and
 * zooms the camera, flips to the other side of the model, and toggles settings, slow motion,
 * thumbstick inversion and a tutorial overlay. Update polls touches and, on a press, sends the tap
 * to hit-test helpers that depend on whether the settings menu is open, while FixedUpdate filters
 * accelerometer data to detect shakes. Coroutines share flags such as isStarted, revPlaying,
 * loopPlaying, bladeIsRunning, zooming and isBusy, which keep sequences from overlapping, and most
 * of their waits are multiplied by slowMoFactor.
 */
using System;
using UnityEngine;

[Serializable]
public class ChainsawConstructor : MonoBehaviour
{
	/// <summary>
	/// On pause it sets the analytics session continuation window to 120000 ms (two minutes) and
	/// then ends the session; on resume it starts a new one.
	/// </summary>
	public virtual void OnApplicationPause(bool paused)
	{
		if (paused == true)
		{
			FlurryAndroid.setContinueSessionMillis(120000L);
			FlurryAndroid.onEndSession();
		}
		else
			FlurryAndroid.onStartSession("YOUR_FLURRY_API_KEY");
	}

	/// <summary>
	/// Resets to defaults: seven rounds, normal time scale and slowMoFactor, and every settings
	/// panel hidden. The camera position captured here is the base for all later camera offsets.
	/// </summary>
	public virtual void Start()
	{
		FlurryAndroid.onPageView();
		FlurryAndroid.logEvent("Launched Gun - Chainsaw", false);
		originalCameraPosition = mainCamera.transform.position;
		slowMoGUI.texture = fastMo2DTexture;
		ammo = 7;
		unlimitedAmmo = false;
		userSliding = false;
		triggerSliding = false;
		triggerPulledBack = false;
		cacheReturnPosition();
		cameraTransform = mainCamera.transform;
		isSettingsMenu = false;
		settingsMenuGUI.enabled = false;
		slowMoGUI.enabled = false;
		unlimitedAmmoGUI.enabled = false;
		thumbstickControlGUI.enabled = false;
		// GetFloat returns 0 for a missing key, so only a stored -1 selects the inverted
		// thumbstick; no saved preference or any other value gives the regular one.
		float _thumbstickDirection = PlayerPrefs.GetFloat("thumbstickDirection");
		if (_thumbstickDirection == -1f)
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
		animationFrameTime = 0.016f;
		Time.timeScale = 1;
		slowMoFactor = 1;
	}

	public virtual void cacheReturnPosition()
	{
	}

	/// <summary>
	/// Waits a fixed 0.35 s, not scaled by slowMoFactor, then switches the camera's audio to the
	/// idle clip, marks the saw as started and plays one rev.
	/// </summary>
	public virtual System.Collections.IEnumerator StartChainsaw()
	{
		yield return new WaitForSeconds(0.35f);
		mainCamera.audio.clip = idle;
		mainCamera.audio.Play();
		isStarted = true;
		StartCoroutine_Auto(Rev());
	}

	public virtual System.Collections.IEnumerator StopChainsaw()
	{
		float vol;
		// Fades the volume from 0.7 in 0.05 steps every 0.016 s, about fourteen steps or a quarter
		// second. The volume is then restored to 0.7 so the next start is audible.
		for (vol = 0.7f; vol > 0; vol -= 0.05f)
		{
			mainCamera.audio.volume = vol;
			yield return new WaitForSeconds(0.016f);
		}
		mainCamera.audio.Stop();
		mainCamera.audio.volume = 0.7f;
		isStarted = false;
		// Stopping sends the tutorial back to its first step, telling the user to pull again.
		tutorialStep = 1;
		if (isTutorialOn)
			TutorialStep(tutorialStep);
	}

	public virtual void FixedUpdate()
	{
		// Each axis keeps 90% of its previous filtered value plus 10% of the new reading.
		// Subtracting the filtered value keeps only sudden changes, so slow tilting cancels out.
		// Example: filtered x at 0 and a reading of 3 gives a filtered 0.3 and a delta of 2.7.
		myAccelerometer1 = Input.acceleration.x * 0.1f + myAccelerometer1 * 0.9f;
		myAccelerometer2 = Input.acceleration.y * 0.1f + myAccelerometer2 * 0.9f;
		myAccelerometer3 = Input.acceleration.z * 0.1f + myAccelerometer3 * 0.9f;
		float deltaX = Input.acceleration.x - myAccelerometer1;
		float deltaY = Input.acceleration.y - myAccelerometer2;
		float deltaZ = Input.acceleration.z - myAccelerometer3;
		float shakeMagnitude = Mathf.Sqrt(deltaX * deltaX + deltaY * deltaY + deltaZ * deltaZ);
		// Shakes below a magnitude of 2.2 are ignored.
		if (shakeMagnitude < 2.2f)
			return;
		// A 0.3 s debounce in scaled time; lastTime only advances when a shake passes both checks.
		if (Time.time <= lastTime + 0.3f)
			return;
		// A running saw revs on a shake unless the trigger is held or a rev is already playing.
		if (isStarted && !triggerHeldDown && !revPlaying)
			StartCoroutine_Auto(Rev());
		// Each shake on a stopped saw counts as a starter pull. The second pull shows tutorial
		// step 2, and a hard shake (3 or more) or the fifth pull starts the engine. Example: five
		// shakes of 2.5 reach yankAttempts 5, which is greater than 4.
		if (!isStarted)
		{
			Pull();
			yankAttempts++;
			if (yankAttempts == 2)
				TutorialStep(2);
			if (shakeMagnitude >= 3 || yankAttempts > 4)
			{
				StartCoroutine_Auto(StartChainsaw());
				yankAttempts = 0;
				TutorialStep(3);
			}
		}
		lastTime = Time.time;
	}

	public virtual void Update()
	{
		if (bladeIsRunning)
		{
			// Wraps frameIndex before use, so the vertical offset cycles 0, 0.125, 0.25, one step
			// per frame. Example: at index 2 the offset is 0.25, the index becomes 3, and the next
			// frame wraps it to 0.
			frameIndex %= 3;
			blade.renderer.material.SetTextureOffset("_MainTex", new Vector2(0, 0.125f * frameIndex));
			frameIndex += 1;
		}
		else
			blade.renderer.material.SetTextureOffset("_MainTex", new Vector2(0, 0));
		// The camera eases toward one of three targets. Time.deltaTime is already scaled by
		// timeScale, so dividing by slowMoFactor keeps the real-time easing rate: 0.016 × 0.25 ×
		// 25 / 0.25 and 0.016 × 25 both give 0.4.
		if (zoomedIn)
		{
			if (mainCamera.transform.position.z != originalCameraPosition.z + viewDifferentOffset)
				cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition + new Vector3(-0.0537082f, 0.0449276f, viewDifferentOffset), Time.deltaTime * 25 / slowMoFactor);
		}
		else if (zoomedOut)
		{
			if (mainCamera.transform.position != originalCameraPosition + new Vector3(0.23f, 0, viewDifferentOffset))
				cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition + new Vector3(0.23f, viewHeightJumpOffset, viewDifferentOffset), Time.deltaTime * 25 / slowMoFactor);
		}
		else
		{
			// While silenced is set, the camera is not eased back to its normal target.
			if (!silenced)
			{
				if (mainCamera.transform.position != originalCameraPosition + new Vector3(0, 0, viewDifferentOffset))
					cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition + new Vector3(0, viewHeightJumpOffset, viewDifferentOffset), Time.deltaTime * 25 / slowMoFactor);
			}
		}
		// Escape restores the global time scale first, so the next scene does not start in slow
		// motion. It then stores the target scene name in PlayerPrefs and loads the Loading scene.
		if (Input.GetKeyUp(KeyCode.Escape) && firstTouch)
		{
			Time.timeScale = 1;
			PlayerPrefs.SetString("LoadLevel", "GunSelection4");
			audio.PlayOneShot(menuSound1);
			Application.LoadLevel("Loading");
		}
		if (Input.GetKeyUp(KeyCode.Menu) && firstTouch)
		{
			audio.PlayOneShot(menuSound1);
			StartCoroutine_Auto(ToggleSettings());
		}
		// fingerPos is the point every hit-test helper checks. With the menu open, closing it
		// clears isSettingsMenu at once, but isBusy stays set until the next frame, so a later
		// CheckSettings in this same dispatch cannot reopen it.
		if (Input.GetMouseButtonDown(0) && firstTouch)
		{
			downX = (int)Input.mousePosition.x;
			downY = (int)Input.mousePosition.y;
			triggerHeldDown = true;
			fingerPos = Input.mousePosition;
			if (isSettingsMenu)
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
			else
			{
				CheckTutorial();
				CheckOtherSide();
				CheckZoom();
				CheckSettings();
				// CheckFireButton follows CheckSettings and requires !isBusy, so a tap that opens
				// settings does not also fire.
				CheckFireButton();
				CheckColliders();
			}
		}
		if (Input.GetMouseButtonUp(0))
		{
			// The first release only sets firstTouch, so no touch is handled until one full tap
			// has been released. Later releases re-enable navigation and clear triggerHeldDown,
			// which lets the sound loop wind down.
			if (firstTouch)
			{
				upX = (int)Input.mousePosition.x;
				upY = (int)Input.mousePosition.y;
				cameraControlScript.SetNavigate(true);
				GUIFireButton.texture = fireButtonInactiveGUI;
				triggerHeldDown = false;
			}
			else
				firstTouch = true;
		}
	}

	public virtual System.Collections.IEnumerator TapTest()
	{
		// After 0.15 s the code decides between a tap and a hold. Waits are in scaled time, so
		// multiplying by slowMoFactor keeps them at 0.15 s of real time in slow motion (0.0375
		// scaled at timeScale 0.25).
		yield return new WaitForSeconds(0.15f * slowMoFactor);
		if (triggerHeldDown)
		{
			// On a hold the rev-up clip plays and the blade runs; the sound loop starts after
			// 0.995 s. On a tap a single rev plays instead.
			audio.PlayOneShot(revUp);
			bladeIsRunning = true;
			yield return new WaitForSeconds(0.995f * slowMoFactor);
			PlayLoopSound();
		}
		else
			StartCoroutine_Auto(Rev());
	}

	public virtual System.Collections.IEnumerator Rev()
	{
		// revPlaying blocks new revs and taps until this one-second sequence ends; the blade
		// animates from 0.15 s to 1.0 s.
		revPlaying = true;
		audio.PlayOneShot(rev);
		yield return new WaitForSeconds(0.15f * slowMoFactor);
		bladeIsRunning = true;
		yield return new WaitForSeconds(0.85f * slowMoFactor);
		bladeIsRunning = false;
		revPlaying = false;
	}

	public virtual void Pull()
	{
		audio.PlayOneShot(pull, 0.4f);
	}

	public virtual void PlayLoopSound()
	{
		// Round-robin over soundMaker: each call restarts the current source and then advances the
		// index, wrapping at the array length. Example with three sources: 0, 1, 2, 0. At least
		// one source is required.
		loopPlaying = true;
		soundMaker[soundEmitter].Stop();
		soundMaker[soundEmitter].Play();
		soundEmitter++;
		if (soundEmitter == soundMaker.Length)
			soundEmitter = 0;
		StartCoroutine_Auto(CheckLoopSoundAgain());
	}

	public virtual System.Collections.IEnumerator CheckLoopSoundAgain()
	{
		// After the clip length plus miniOffset, a held trigger starts the next loop and the next
		// check, chaining until release. Otherwise it plays the rev-down clip and clears
		// bladeIsRunning and loopPlaying 0.15 s later, which allows a new tap.
		yield return new WaitForSeconds((loopSound.length + miniOffset) * slowMoFactor);
		if (triggerHeldDown)
			PlayLoopSound();
		else
		{
			audio.PlayOneShot(revDown);
			yield return new WaitForSeconds(0.15f * slowMoFactor);
			bladeIsRunning = false;
			loopPlaying = false;
		}
	}

	public virtual void CheckBackToGunSelection()
	{
		if (GUIControlSelectGun.guiTexture.HitTest(fingerPos))
		{
			Time.timeScale = 1;
			// Menu return goes to GunSelection3, while the Escape key in Update goes to
			// GunSelection4.
			PlayerPrefs.SetString("LoadLevel", "GunSelection3");
			audio.PlayOneShot(menuSound1);
			Application.LoadLevel("Loading");
		}
	}

	public virtual void CheckZoom()
	{
		// zooming prevents a second zoom from starting while the field-of-view animation is still
		// stepping.
		if (GUIZoomButton.guiTexture.HitTest(fingerPos) && !zooming)
		{
			StartCoroutine_Auto(Zoom());
			cameraControlScript.SetNavigate(false);
		}
	}

	public virtual System.Collections.IEnumerator Zoom()
	{
		// Zooming out steps the field of view through 9 to 17, one degree per frame-length wait,
		// and then settles at 18.25.
		if (zoomedIn)
		{
			zooming = true;
			zoomedIn = false;
			cameraControlScript.zoomedIn = false;
			cameraControlScript.moveTouchPad.StartCoroutine_Auto(cameraControlScript.moveTouchPad.HideGUI());
			GUIZoomButton.texture = zoomButtonInactiveGUI;
			int i;
			for (i = 9; i < 18; i += 1)
			{
				mainCamera.fieldOfView = i;
				yield return new WaitForSeconds(0.016f * slowMoFactor);
			}
			mainCamera.fieldOfView = 18.25f;
			zooming = false;
		}
		else
		{
			// Zooming in turns the tutorial off, and turning the tutorial on zooms back out, so
			// the two are never active together.
			if (isTutorialOn)
				ToggleTutorialObjects();
			zooming = true;
			zoomedIn = true;
			GUIZoomButton.texture = zoomButtonActiveGUI;
			cameraControlScript.zoomedIn = true;
			cameraControlScript.moveTouchPad.StartCoroutine_Auto(cameraControlScript.moveTouchPad.FlashGUI());
			float i;
			// Steps 18.2, 17.2 … 10.2, nine frames, and then settles at 9.175.
			for (i = 18.2f; i > 10; i -= 1)
			{
				mainCamera.fieldOfView = i;
				cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition + new Vector3(-0.0537082f, 0.0449276f, viewDifferentOffset), Time.deltaTime * 25);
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
	/// Time.timeScale is global and affects every script. slowMoFactor is set to match so coroutine
	/// waits keep their real-time length. Audio pitch, camera speed and the touchpad factor change
	/// alongside it.
	/// </summary>
	public virtual void SlowMo()
	{
		if (isSlowMo)
		{
			audio.PlayOneShot(menuSound1);
			isSlowMo = false;
			slowMoGUI.texture = fastMo2DTexture;
			cameraControlScript.moveTouchPad.slowMoFactor = 1;
			audio.pitch = 1;
			Time.timeScale = 1;
			slowMoFactor = 1;
			cameraControlScript.speed = 1;
			animationFrameTime = 0.02f;
		}
		else
		{
			audio.PlayOneShot(menuSound2);
			isSlowMo = true;
			cameraControlScript.moveTouchPad.slowMoFactor = 0.25f;
			slowMoGUI.texture = slowMo2DTexture;
			Time.timeScale = 0.25f;
			slowMoFactor = 0.25f;
			audio.pitch = 0.75f;
			cameraControlScript.speed = 2;
			animationFrameTime = 0.008f;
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
	/// Switching to unlimited ammo also refills the count to seven.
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
			ammo = 7;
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
	/// Saves the choice under the same key Start reads, as -1 for inverted or 1 for regular, so it
	/// persists between runs.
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

	public virtual System.Collections.IEnumerator ReturnCamera()
	{
		int i;
		// Thirty-one easing steps toward the original camera position, one per frame-length wait.
		for (i = 1; i < 32; i++)
		{
			cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition, Time.deltaTime * 25);
			yield return new WaitForSeconds(0.016f * slowMoFactor);
		}
	}

	public virtual void CheckOtherSide()
	{
		if (otherSideGUI.guiTexture.HitTest(fingerPos) && !movingToOtherSide)
			StartCoroutine_Auto(ToggleOtherSide());
	}

	/// <summary>
	/// The move has two phases. First, intermediate offsets (1.72 depth, 0.175 height) make Update
	/// ease the camera out and up. After 0.25 s the visible models swap, the camera turns to 180 or
	/// 0 degrees about y, and the final depth offset is set (3.5 behind, 0 in front).
	/// movingToOtherSide stays set an extra 0.2 s to block re-entry.
	/// </summary>
	public virtual System.Collections.IEnumerator ToggleOtherSide()
	{
		movingToOtherSide = true;
		if (viewNormal)
		{
			viewNormal = false;
			viewDifferentOffset = 1.72f;
			viewHeightJumpOffset = 0.175f;
			yield return new WaitForSeconds(0.25f * slowMoFactor);
			// Re-showing the current step lets step 3 place its label for the new side.
			if (isTutorialOn)
				TutorialStep(tutorialStep);
			gunFront.renderer.enabled = false;
			gunBody.renderer.enabled = false;
			gunBack.renderer.enabled = true;
			Vector3 cameraAngles = mainCamera.transform.localEulerAngles;
			cameraAngles.y = 180;
			mainCamera.transform.localEulerAngles = cameraAngles;
			viewDifferentOffset = 3.5f;
			viewHeightJumpOffset = 0;
			yield return new WaitForSeconds(0.2f);
			movingToOtherSide = false;
		}
		else
		{
			viewNormal = true;
			viewDifferentOffset = 1.72f;
			viewHeightJumpOffset = 0.175f;
			yield return new WaitForSeconds(0.25f * slowMoFactor);
			if (isTutorialOn)
				TutorialStep(tutorialStep);
			gunFront.renderer.enabled = true;
			gunBody.renderer.enabled = true;
			gunBack.renderer.enabled = false;
			Vector3 cameraAngles = mainCamera.transform.localEulerAngles;
			cameraAngles.y = 0;
			mainCamera.transform.localEulerAngles = cameraAngles;
			viewDifferentOffset = 0;
			viewHeightJumpOffset = 0;
			yield return new WaitForSeconds(0.2f);
			movingToOtherSide = false;
		}
	}

	public virtual void CheckSettings()
	{
		if (GUISettingsButton.guiTexture.HitTest(fingerPos) && !isSettingsMenu && !isBusy)
			StartCoroutine_Auto(ToggleSettings());
	}

	public virtual System.Collections.IEnumerator ToggleSettings()
	{
		// isBusy spans exactly one frame through the yield below, covering the rest of the current
		// tap dispatch.
		isBusy = true;
		if (isSettingsMenu)
		{
			// Closing from the accessories panel only hides that panel and clears both menu flags.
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
			// Opening settings while the tutorial is on switches the tutorial off.
			if (isTutorialOn)
				ToggleTutorialObjects();
		}
		yield return null;
		isBusy = false;
	}

	public virtual void CheckCloseSettings()
	{
		// A tap anywhere outside the settings panel and off the select-gun button closes the menu.
		if (!settingsMenuGUI.guiTexture.HitTest(fingerPos) && isSettingsMenu && !GUIControlSelectGun.guiTexture.HitTest(fingerPos))
			StartCoroutine_Auto(ToggleSettings());
	}

	public virtual void CheckTutorial()
	{
		if (GUITutorialButton.guiTexture.HitTest(fingerPos))
			ToggleTutorialObjects();
	}

	public virtual void ToggleTutorialObjects()
	{
		if (!isTutorialOn)
		{
			// Turning the tutorial on cancels slow motion and any zoom-in, then shows the text for
			// the current step.
			if (isSlowMo)
				SlowMo();
			GUITutorialButton.texture = tutorialButtonActiveGUI;
			isTutorialOn = true;
			if (zoomedIn)
				StartCoroutine_Auto(Zoom());
			tutorialText.enabled = true;
			TutorialStep(tutorialStep);
		}
		else
		{
			isTutorialOn = false;
			GUITutorialButton.texture = tutorialButtonInactiveGUI;
			tutorialText.enabled = false;
			tutorialLabel.enabled = false;
		}
	}

	public virtual void CheckFireButton()
	{
		if (GUIFireButton.guiTexture.HitTest(fingerPos))
		{
			if (!isBusy && !isFiring)
			{
				FireFromButton();
				cameraControlScript.SetNavigate(false);
			}
			// The button shows as pressed even when firing is blocked; Update restores its texture
			// on release.
			GUIFireButton.texture = fireButtonActiveGUI;
		}
	}

	public virtual void FireFromButton()
	{
		// Same guard as the trigger collider: only a started saw with no rev or loop in progress.
		if (!loopPlaying && !revPlaying && isStarted)
			StartCoroutine_Auto(TapTest());
	}

	public virtual void CheckColliders()
	{
		if (!isFiring)
		{
			Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			RaycastHit hitInfo = default(RaycastHit);
			// Casts up to 5 units from the touch point; the hit collider is matched by name, with
			// TriggerControl firing and OffControl stopping the saw.
			if (Physics.Raycast(ray, out hitInfo, 5))
			{
				Transform controlObject = hitInfo.transform as Transform;
				if (hitInfo.collider.name == "TriggerControl")
				{
					cameraControlScript.SetNavigate(false);
					if (!loopPlaying && !revPlaying && isStarted)
						StartCoroutine_Auto(TapTest());
				}
				if (hitInfo.collider.name == "OffControl")
				{
					cameraControlScript.SetNavigate(false);
					if (isStarted)
						StartCoroutine_Auto(StopChainsaw());
				}
			}
		}
	}

	public virtual void FireGun()
	{
	}

	public virtual void TutorialStep(int newStep)
	{
		tutorialStep = newStep;
		// Steps 1 and 2 swap the text even while the tutorial is hidden, so the right text appears
		// when it is turned on. Step 3 only starts its animations when visible, and any other
		// value leaves the text unchanged.
		switch (tutorialStep)
		{
			case 1:
				tutorialText.texture = tutorialStep1;
				break;
			case 2:
				tutorialText.texture = tutorialStep2;
				break;
			case 3:
				if (isTutorialOn)
				{
					StartCoroutine_Auto(ShowTutorialLabel());
					StartCoroutine_Auto(CycleTutorialText());
				}
				break;
		}
	}

	public virtual System.Collections.IEnumerator ShowTutorialLabel()
	{
		// GUITexture positions are normalized screen coordinates; the label sits on the side
		// matching the current view.
		if (viewNormal)
		{
			tutorialLabel.transform.position = new Vector3(0.1903f, 0.7735f, 0);
			tutorialLabel.texture = chainsawLabel;
		}
		else
		{
			tutorialLabel.transform.position = new Vector3(0.7671f, 0.7542f, 0);
			tutorialLabel.texture = chainsawLabelReverse;
		}
		tutorialLabel.enabled = true;
		Color labelColor = tutorialLabel.color;
		labelColor.a = 0.5f;
		tutorialLabel.color = labelColor;
		// Holds half alpha for 3 s, then fades by 0.01 per frame, about fifty frames, before
		// hiding.
		yield return new WaitForSeconds(3);
		float fade;
		for (fade = 0.5f; fade > 0; fade -= 0.01f)
		{
			Color fadeColor = tutorialLabel.color;
			fadeColor.a = fade;
			tutorialLabel.color = fadeColor;
			yield return null;
		}
		tutorialLabel.enabled = false;
	}

	/// <summary>
	/// Alternates step 3 and step 4 text at 3 s intervals. Each change first checks tutorialStep,
	/// so a reset to step 1 from StopChainsaw is not overwritten.
	/// </summary>
	public virtual System.Collections.IEnumerator CycleTutorialText()
	{
		if (tutorialStep == 3)
			tutorialText.texture = tutorialStep3;
		yield return new WaitForSeconds(3);
		if (tutorialStep == 3)
			tutorialText.texture = tutorialStep4;
		yield return new WaitForSeconds(3);
		if (tutorialStep == 3)
			tutorialText.texture = tutorialStep3;
	}

	public virtual void Main()
	{
		// cameraControlScript is read and written throughout, for navigation, zoom, speed and
		// thumbstick direction.
		cameraControlScript = mainCamera.GetComponent(typeof(ChainsawCameraControl)) as ChainsawCameraControl;
	}

	/// <summary>
	/// Set by the first mouse release; touch handling in Update waits for it.
	/// </summary>
	public bool firstTouch;
	Vector3 fingerPos;
	public GameObject gunBody;
	public GameObject gunFront;
	public GameObject gunBack;
	public GameObject blade;
	public GameObject TouchPad;
	public float miniOffset;
	public bool isStarted;
	public bool triggerHeldDown;
	public bool loopPlaying;
	public bool revPlaying;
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
	public GUITexture tutorialText;
	public GUITexture tutorialLabel;
	public Texture2D tutorialStep1;
	public Texture2D tutorialStep2;
	public Texture2D tutorialStep3;
	public Texture2D tutorialStep4;
	public int tutorialStep = 1;
	public bool isTutorialOn;
	public Texture2D chainsawLabel;
	public Texture2D chainsawLabelReverse;
	public Transform cameraTransform;
	public AudioClip start;
	public AudioClip pull;
	public AudioClip rev;
	public AudioClip loopSound;
	public AudioClip idle;
	public AudioClip revUp;
	public AudioClip revDown;
	public AudioClip menuSound1;
	public AudioClip menuSound2;
	public bool isSettingsMenu;
	public bool isAccessoriesMenu;
	public bool isSwiping;
	public bool isFiring;
	public bool isBusy;
	public bool userSliding;
	public bool triggerSliding;
	public bool chambered;
	public bool unlimitedAmmo;
	public bool regularThumbstick;
	public bool triggerPulledBack;
	public bool silenced;
	public bool textureFiltered;
	public bool slideHold;
	public bool movingToOtherSide;
	public bool viewNormal = true;
	public float viewDifferentOffset;
	public float viewHeightJumpOffset;
	public bool zooming;
	public bool zoomedIn;
	public bool zoomedOut;
	public bool isSlowMo;
	public bool slideOffsetCalc;
	public bool triggerOffsetCalc;
	public bool hammerSoundHasTriggered;
	public bool needsBump;
	public bool topLock;
	/// <summary>
	/// Starts true, so the blade animates from the first frame until a rev or loop wind-down clears
	/// it.
	/// </summary>
	public bool bladeIsRunning = true;
	int downX;
	int downY;
	int upX;
	int upY;
	int mouseX;
	int mouseY;
	float touch1;
	float touch2;
	float touch3;
	public int ammo = 7;
	public int yankAttempts;
	public int zoomDirection;
	public int zoomPivot;
	public int ejectShellReference = 1;
	public int ejectBulletReference = 1;
	public float slideOffset;
	public float slideCalc;
	public float slideReturnPosition;
	public float triggerOffset;
	public float triggerCalc;
	public float triggerReturnPosition;
	public float localTriggerReturnPosition;
	/// <summary>
	/// Either 1 or 0.25 after SlowMo; waits and camera easing rates are scaled by it.
	/// </summary>
	public float slowMoFactor;
	public float inputAcceleration;
	public float myAccelerometer1;
	public float myAccelerometer2;
	public float myAccelerometer3;
	public float lastTime;
	public float topLockOffset;
	public float animationFrameTime = 0.016f;
	/// <summary>
	/// Indexes the blade animation frame; it is wrapped modulo 3 before each use.
	/// </summary>
	public float frameIndex;
	public Vector3 originalCameraPosition;
	public ChainsawCameraControl cameraControlScript;
	public float speed = 5f;
	public Vector3 swipeVector = Vector3.zero;
	public float deceleration = 0.8f;
	public AudioSource[] soundMaker;
	public AudioSource[] shellSoundMaker;
	/// <summary>
	/// Index of the next soundMaker source to restart; it wraps at the array length.
	/// </summary>
	int soundEmitter = 0;
	int shellSoundEmitter = 0;
}
