/*
 * Runs an interactive six-shot revolver scene: touches, device shake and device tilt become
 * cocking, firing, opening and loading the cylinder, ejecting cases, zooming, flipping the view
 * and menu actions. Update sends each touch-down to hit tests on GUI textures or physics
 * colliders, each held touch to SlideTouch and each release to cleanup code, while FixedUpdate
 * turns a sharp shake into a shot or a cylinder close. Ammo, chamberPosition, the six position
 * flags and chamberOut, isCocked and chambered are shared by all of these paths. A shot always
 * runs PrepFireGun and then FireGun, and TriggerHold blocks new shots while it runs. Loading runs
 * Reload, then a drag that starts AnimateShell; tilting the device runs UnloadShells. Coroutine
 * waits are multiplied by slowMoFactor so that animations keep their real-time pace in slow
 * motion.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

// warning CS0169: The private field `' is never used
// warning CS0219: The variable `' is assigned but its value is never used
// warning CS0414: The private field `' is assigned but its value is never used
#pragma warning disable 169, 219, 414


[System.Serializable]
public class SW357Constructor : MonoBehaviour
{
	/// <summary>
	/// Screen position of the latest touch-down, stored in Update. Every Check method hit-tests
	/// this point, and SlideTouch uses it to choose how many rounds a reload drag moves.
	/// </summary>
	private  Vector3 fingerPos ;
	
	/// <summary>
	/// Stays false until the first touch is released. Until then Update ignores touches and the
	/// back and menu keys, so the touch that opened the scene does nothing.
	/// </summary>
	public  bool firstTouch ;
	
	public  bool hasBaseWeaponPack ;
	
	public  GameObject  gunBody ;
	
	public  GameObject  hammer ;
	
	public  GameObject  trigger ;
	
	public  GameObject  silencer ;
	
	public  GameObject chamber01 ;
	
	public  GameObject chamber02 ;
	
	public  GameObject chamber03 ;
	
	public  GameObject chamber04 ;
	
	public  GameObject chamber05 ;
	
	public  GameObject chamber06 ;
	
	public  GameObject  unloadParent ;
	
	public  GameObject  gunBack ;
	
	public  GameObject chamber01OS ;
	
	public  GameObject chamber02OS ;
	
	public  GameObject chamber03OS ;
	
	public  GameObject chamber04OS ;
	
	public  GameObject chamber05OS ;
	
	public  GameObject chamber06OS ;
	
	public  GameObject  reloadColl ;
	
	public  GameObject  newMuzzleFlash;
	
	public  GameObject  reloadControlCollider;
	
	public  GameObject  clipFull;
	
	public  GameObject  clipEmpty;
	
	/// <summary>
	/// Cylinder images for the normal view, one per step of rotation. PrepFireGun indexes them as
	/// (n + 1) % 6, so the array needs at least six entries.
	/// </summary>
	public  GameObject[]  chamberFrames;
	
	/// <summary>
	/// Cylinder images for the back view. HideChamber also shows these while the cylinder is open,
	/// and SpinChamber steps through them.
	/// </summary>
	public  GameObject[]  chamberFramesOS ;
	
	public  Camera mainCamera ;
	
	/// <summary>
	/// Touch areas that set how many rounds a reload drag carries. SlideTouch tests them from 6
	/// down to 1, so where areas overlap the smallest count wins.
	/// </summary>
	public  GUITexture GUIControl6Move;
	
	public  GUITexture GUIControl5Move;
	
	public  GUITexture GUIControl4Move;
	
	public  GUITexture GUIControl3Move;
	
	public  GUITexture GUIControl2Move;
	
	public  GUITexture GUIControl1Move;
	
	public  GUITexture otherSideGUI ;
	
	public  GUITexture topMenuGUI ;
	
	public  GUITexture GUISettingsButton;
	
	public  Texture2D settingsButtonActiveGUI ;
	
	public  Texture2D settingsButtonInactiveGUI;
	
	public  GUITexture GUIFireButton ;
	
	public  Texture2D fireButtonActiveGUI ;
	
	public  Texture2D fireButtonInactiveGUI ;
	
	public  GUITexture GUIZoomButton ;
	
	public  Texture2D zoomButtonActiveGUI;
	
	public  Texture2D zoomButtonInactiveGUI;
	
	public  GUITexture GUITutorialButton ;
	
	public  Texture2D tutorialButtonActiveGUI;
	
	public  Texture2D tutorialButtonInactiveGUI;
	
	public  GUITexture GUIControlCloseMenu;
	
	public  GUITexture GUIControlReload;
	
	public  GUITexture GUIControlSelectGun;
	
	public  GUITexture settingsMenuGUI ;
	
	public  GUITexture accessoriesMenuGUI;
	
	public  GUITexture slowMoGUI ;
	
	public  Texture2D slowMo2DTexture ;
	
	public  Texture2D fastMo2DTexture;
	
	public  GUITexture unlimitedAmmoGUI;
	
	public  Texture2D unlimitedAmmoTexture ;
	
	public  Texture2D limitedAmmoTexture;
	
	public  GUITexture thumbstickControlGUI ;
	
	public  Texture2D regularControlTexture ;
	
	public  Texture2D invertedControlTexture;
	
	public  GUITexture tutorialText;
	
	public  Texture2D tutorialStep1 ;
	
	public  Texture2D tutorialStep2 ;
	
	public  Texture2D tutorialStep3;
	
	public  Texture2D tutorialStep4;
	
	public  Texture2D tutorialStep5;
	
	public  GUITexture TutorialArrow ;
	
	public  GUITexture TutorialHammer ;
	
	public  GUITexture TutorialTrigger ;
	
	public  GUITexture TutorialChamber ;
	
	public  Texture2D slideHammer ;
	
	public  Texture2D slideHammerReverse;
	
	/// <summary>
	/// Current tutorial step, 1 to 5, set by TutorialStep. While it is 4 and the tutorial is on,
	/// AnimateArrow keeps running.
	/// </summary>
	public  int tutorialStep  = 1;
	
	public  bool isTutorialOn ;
	
	public  bool arrowAnimating ;
	
	/// <summary>
	/// Viewport x that the tutorial arrow eases toward during step 4. TutorialStep sets it to
	/// 0.6879.
	/// </summary>
	public  float arrowDestination ;
	
	public  bool firstBulletFired ;
	
	/// <summary>
	/// When set, the next TutorialStep(2) skips fading in the trigger hint and then clears this
	/// flag. FireGun sets it when the first shot moves the tutorial from step 1 to step 2.
	/// </summary>
	public  bool skipOne ;
	
	public  GUITexture silencerAttachedGUI ;
	
	public  Texture2D silencerAttachedTexture;
	
	public  Texture2D silencerDetachedTexture;
	
	public  Transform cameraTransform ;
	
	public  GUITexture clipIndicator ;
	
	public  Texture2D ammoBump ;
	
	public  Texture2D ammo6 ;
	
	public  Texture2D ammo5 ;
	
	public  Texture2D ammo4 ;
	
	public  Texture2D ammo3 ;
	
	public  Texture2D ammo2 ;
	
	public  Texture2D ammo1 ;
	
	public  Texture2D ammo0 ;
	
	private  int downX ;
	
	private  int downY ;
	
	private  int upX ;
	
	private  int upY ;
	
	private  int mouseX ;
	
	private  int mouseY ;
	
	private  float touch1 ;
	
	private  float touch2 ;
	
	private  float touch3 ;
	
	public  AudioClip gunShot ;
	
	public  AudioClip silencedGunShot ;
	
	public  AudioClip pullBack ;
	
	public  AudioClip letGo ;
	
	public  AudioClip emptyClick ;
	
	public  AudioClip shellEmpty;
	
	public  AudioClip shellEmpty2;
	
	public  AudioClip shellEmpty3 ;
	
	public  AudioClip shellFull ;
	
	public  AudioClip reload1 ;
	
	public  AudioClip reload2 ;
	
	public  AudioClip reload3 ;
	
	public  AudioClip menuSound1 ;
	
	public  AudioClip menuSound2;
	
	public  AudioClip spinChamberSound;
	
	public  AudioClip openChamberSound ;
	
	public  AudioClip closeChamberSound ;
	
	public  bool isSettingsMenu ;
	
	public  bool isAccessoriesMenu;
	
	public  bool isSwiping ;
	
	/// <summary>
	/// True for the first 0.5 s of TriggerHold. While set, the shake, fire button, trigger collider
	/// and Reload paths all refuse to act.
	/// </summary>
	public  bool isFiring ;
	
	/// <summary>
	/// Set only while ToggleSettings runs, which takes one frame. The settings button, fire button,
	/// shake and trigger-drag paths check it before starting.
	/// </summary>
	public  bool isBusy ;
	
	public  bool userSliding ;
	
	public  bool triggerSliding ;
	
	/// <summary>
	/// Whether the slot under the hammer holds a live round. PrepFireGun recomputes it from the
	/// position flags before every shot.
	/// </summary>
	public  bool chambered  = true;
	
	public  bool unlimitedAmmo ;
	
	public  bool regularThumbstick ;
	
	public  bool triggerPulledBack ;
	
	public  bool silenced ;
	
	/// <summary>
	/// Stays true for 0.7 s after a shot; TriggerHold sets and clears it.
	/// </summary>
	public  bool slideHold ;
	
	/// <summary>
	/// Hammer is back. A SlideControl drag or PrepFireGun sets it. FireGun acts only when it is set
	/// and clears it after firing or clicking.
	/// </summary>
	public  bool isCocked ;
	
	/// <summary>
	/// Set for the one-second run of UnloadShells, so the tilt check in Update cannot start a
	/// second unload.
	/// </summary>
	public  bool unloadingShells ;
	
	/// <summary>
	/// Set when a reload drag starts. ReloadHold clears it after the touch is released, and until
	/// then tilting the device cannot eject cases.
	/// </summary>
	public  bool slidingBullets ;
	
	public  bool slidingTrigger ;
	
	/// <summary>
	/// Set while ToggleOtherSide runs, so a second tap on the flip button is ignored until the flip
	/// finishes.
	/// </summary>
	public  bool movingToOtherSide ;
	
	/// <summary>
	/// Zoom state: neither zoomedIn nor zoomedOut means normal view. While zooming is set, a new
	/// Zoom cannot start and the trigger cannot fire.
	/// </summary>
	public  bool zooming ;
	
	public  bool zoomedIn ;
	
	public  bool zoomedOut ;
	
	public  bool isSlowMo ;
	
	public  bool slideOffsetCalc ;
	
	public  bool triggerOffsetCalc ;
	
	public  bool hammerSoundHasTriggered ;
	
	/// <summary>
	/// When set, the reload button runs Bump instead of Reload, and the flag is cleared.
	/// </summary>
	public  bool needsBump ;
	
	/// <summary>
	/// Chooses the BumpToplock animation over Bump. Releasing a slide drag clears it.
	/// </summary>
	public  bool topLock ;
	
	public  bool spinPositionTouched ;
	
	public  bool chamberSpinning ;
	
	/// <summary>
	/// Each of the six flags marks whether that cylinder slot holds a live round. FireGun clears
	/// the slot it fires, AnimateShell fills slots, UnloadShells clears all six, and Start and
	/// LimitAmmo set all six.
	/// </summary>
	public  bool position1 ;
	
	public  bool position2 ;
	
	public  bool position3 ;
	
	public  bool position4 ;
	
	public  bool position5 ;
	
	public  bool position6 ;
	
	/// <summary>
	/// True when the gun is seen from its normal side. It decides which cylinder images are used,
	/// where the tutorial hints sit and which way a reload drag moves the rounds.
	/// </summary>
	public  bool viewNormal  = true;
	
	/// <summary>
	/// Z offset added to the camera's home position. It is 0 in the normal view, 3.281828 in the
	/// back view and 1.62 while ToggleOtherSide is halfway through.
	/// </summary>
	public  float viewDifferentOffset ;
	
	/// <summary>
	/// Y lift of 0.175 used only during the first stage of ToggleOtherSide, so the camera rises
	/// while it moves between sides.
	/// </summary>
	public  float viewHeightJumpOffset ;
	
	/// <summary>
	/// Live rounds left. UpdateClip maps 0 to 6 to the clip indicator image. With unlimited ammo,
	/// reaching 1 resets it to 7, so the next shot leaves 6 and the clip shows full again.
	/// </summary>
	public  int ammo  = 6;
	
	/// <summary>
	/// Number of cases, spent or live, in the cylinder. AnimateShell sets it, and UnloadShells
	/// ejects that many and sets it back to 0.
	/// </summary>
	public  int shellsInChamber  = 6;
	
	/// <summary>
	/// Cases fired since the last unload. FireGun increases it, and UnloadShells shows that many
	/// ejected cases with the spent image.
	/// </summary>
	public  int spentShellsInChamber ;
	
	public  int zoomDirection ;
	
	public  int zoomPivot ;
	
	public  int ejectShellReference  = 1;
	
	public  int ejectBulletReference  = 1;
	
	public  float slideOffset ;
	
	public  float slideCalc ;
	
	public  float slideReturnPosition ;
	
	public  float triggerOffset ;
	
	public  float triggerCalc ;
	
	public  float localTriggerReturnPosition ;
	
	public  float triggerReturnPosition ;
	
	/// <summary>
	/// Either 1 or 0.25, and it always matches Time.timeScale. Coroutine waits are multiplied by it
	/// and per-frame lerp rates are divided by it.
	/// </summary>
	public  float slowMoFactor ;
	
	public  float inputAcceleration ;
	
	/// <summary>
	/// Low-pass smoothed accelerometer axes. FixedUpdate compares each raw reading against these to
	/// detect a shake.
	/// </summary>
	public  float myAccelerometer1 ;
	
	public  float myAccelerometer2 ;
	
	public  float myAccelerometer3 ;
	
	/// <summary>
	/// Time of the last shake action. Another shake is ignored until 0.5 s later.
	/// </summary>
	public  float lastTime ;
	
	public  float topLockOffset ;
	
	/// <summary>
	/// Wait between frames in ShellSpin and BulletSpin. It is 0.016 after Start, 0.008 in slow
	/// motion and 0.020 after leaving slow motion.
	/// </summary>
	public  float animationFrameTime  = 0.016f;
	
	/// <summary>
	/// Cylinder slot 1 to 6 under the hammer. PrepFireGun advances it before each shot, so starting
	/// at 6 makes the first shot use slot 1. SpinChamber sets it to a random slot.
	/// </summary>
	public  int chamberPosition  = 6;
	
	public  Vector2 originalSlideTouch ;
	
	/// <summary>
	/// Previous SlideControl hit point. Cocking needs the finger to move more than 0.0005 left and
	/// down from it within one frame. It is not reset between touches.
	/// </summary>
	public  Vector3 lastSlideTouch ;
	
	/// <summary>
	/// Y of the first SpinControl hit in the current touch. Dragging below it starts a cylinder
	/// spin.
	/// </summary>
	public  float spinTouch ;
	
	/// <summary>
	/// Camera home position, captured in Start. All zoom and view-flip targets are offsets from it.
	/// </summary>
	public  Vector3 originalCameraPosition ;
	
	public  SW357CameraControl cameraControlScript ;
	
	public  AnimatedTextureUV newMuzzleAnimationScript ;
	
	public  float speed  = 5f;
	
	public  Vector3 swipeVector  = Vector3.zero;
	
	public  float deceleration  = 0.8f;
	
	/// <summary>
	/// Rounds the player drags into the open cylinder. Each has a matching Ready flag.
	/// </summary>
	public  GameObject load1 ;
	
	public  GameObject load2 ;
	
	public  GameObject load3 ;
	
	public  GameObject load4 ;
	
	public  GameObject load5 ;
	
	public  GameObject load6 ;
	
	/// <summary>
	/// Ejected case objects that UnloadShells shows and animates.
	/// </summary>
	public  GameObject unload1 ;
	
	public  GameObject unload2 ;
	
	public  GameObject unload3 ;
	
	public  GameObject unload4 ;
	
	public  GameObject unload5 ;
	
	public  GameObject unload6 ;
	
	/// <summary>
	/// World x of the first ReloadControl hit in a drag. Finger travel is measured from it.
	/// </summary>
	public  float reloadOffset ;
	
	public  bool reloadOffsetCalc ;
	
	public  float reloadCalc ;
	
	/// <summary>
	/// Rest position of load1. Load n rests at this position minus (n - 1) × distanceBetweenBullets
	/// on x.
	/// </summary>
	public  Vector3 reloadReturnPosition ;
	
	public  float reloadReturnPositionY ;
	
	/// <summary>
	/// Spacing of the rounds at rest, measured in Start as load1.x minus load2.x. For example,
	/// load1 at 0.05 and load2 at 0.03 gives 0.02, so load3 rests at 0.01.
	/// </summary>
	public  float distanceBetweenBullets ;
	
	public  int bulletsToMove ;
	
	/// <summary>
	/// Cylinder is open. While set, a shot only cocks and clicks, a shake closes it, and tilting
	/// the device can eject cases.
	/// </summary>
	public  bool chamberOut ;
	
	/// <summary>
	/// Load n is shown and has not been pushed into the cylinder yet. SlideTouch clears it once the
	/// round passes x 0.108, and Reload and UnloadShells set it again.
	/// </summary>
	public  bool load1Ready ;
	
	public  bool load2Ready ;
	
	public  bool load3Ready ;
	
	public  bool load4Ready ;
	
	public  bool load5Ready ;
	
	public  bool load6Ready ;
	
	/// <summary>
	/// Rest position of the reload collider. Zooming in raises the collider by 0.09 on y, and
	/// zooming back out restores this position.
	/// </summary>
	public  Vector3 reloadColliderPosition;
	
	/// <summary>
	/// Ends the analytics session when the app is paused, with a 120000 ms window in which a resume
	/// continues the session. Starts a session again when the app resumes.
	/// </summary>
	public virtual void OnApplicationPause( bool paused  ) //Override
	{
		if ( paused == true )
		{
			FlurryAndroid.setContinueSessionMillis( 120000 );
			FlurryAndroid.onEndSession();
		}
		else
		{
			FlurryAndroid.onStartSession( "YOUR_FLURRY_API_KEY" );
		}
	}

	/// <summary>
	/// Resets the scene to a loaded, uncocked, normal-speed state and caches the positions that
	/// later code measures against. mainCamera, load1, load2, the trigger and the GUI fields must
	/// be assigned, and cameraControlScript must be set before this runs.
	/// </summary>
	public virtual void Start(  ) //Override
	{
		FlurryAndroid.onPageView();	
		FlurryAndroid.logEvent( "Launched Gun - SW357", false );	
		//**************
		Screen.orientation = ScreenOrientation.LandscapeLeft ;
		hasBaseWeaponPack  = true;
		originalCameraPosition  = mainCamera.transform.position;
		slowMoGUI.texture  = fastMo2DTexture ;
		ammo  = 6;
		unlimitedAmmo  = false;
		userSliding  = false;
		triggerSliding  = false;
		triggerPulledBack  = false;
		// Must run before any trigger drag or touch release, because both read the cached trigger
		// rest positions.
		cacheReturnPosition (  );
		cameraTransform  = mainCamera.transform;
		isSettingsMenu  = false;
		settingsMenuGUI.enabled  = false;
		slowMoGUI.enabled  = false;
		unlimitedAmmoGUI.enabled  = false;
		thumbstickControlGUI.enabled  = false;
		// PlayerPrefs.GetFloat returns 0 for a missing key, so only a stored -1 picks the inverted
		// thumbstick. A missing or any other value means regular.
		float thumbstickControlPreference  = PlayerPrefs.GetFloat( "thumbstickDirection" );
		if ( thumbstickControlPreference  == -1f )
		{
			cameraControlScript.thumbstickDirection  = -1f;
			thumbstickControlGUI.texture  = invertedControlTexture ;
			regularThumbstick  = false;
		}
		else
		{
			cameraControlScript.thumbstickDirection  = 1f;
			thumbstickControlGUI.texture  = regularControlTexture ;
			regularThumbstick  = true;
		}
		animationFrameTime  = 0.016f;
		slowMoFactor  = 1;
		chambered  = true;
		//**************
		newMuzzleFlash.transform.parent  = gunBody.transform;
		//**************
		reloadReturnPosition  = load1.transform.position;
		distanceBetweenBullets  = load1.transform.position.x - load2.transform.position.x;
		// All six slots start live, matching ammo = 6 and shellsInChamber = 6.
		position1  = true;
		position2  = true;
		position3  = true;
		position4  = true;
		position5  = true;
		position6  = true;
		//**************
		
		Time.timeScale  = 1;
		slowMoFactor  = 1;
		// Cached so that Zoom can put the reload collider back after raising it.
		reloadColliderPosition  = reloadControlCollider.transform.position;
		
	}

	public virtual void AnimationTest(  ) //Override
	{
	}

	/// <summary>
	/// Plays a round's insert animation as 32 texture frames, each offset 1/32 (0.03125) of the
	/// strip, then records the round as loaded. shellRef is the round's number, 1 to 6.
	/// </summary>
	public virtual IEnumerator AnimateShell( GameObject shell , int shellRef  )
	{
		// A zero wait still yields, so the strip starts on the next frame after the drag that
		// triggered it.
		yield return new WaitForSeconds(0);
		float i  = 0;
		while ( i < 32 )
		{
			shell.renderer.material.SetTextureOffset ("_MainTex", new Vector2(i * 0.03125f,0));
			// Scaled by slowMoFactor so each frame lasts about 0.016 real seconds at either time
			// scale.
			yield return new WaitForSeconds(0.016f * slowMoFactor);
			i += 1;
		}
		// ammo and shellsInChamber are set to shellRef rather than increased by one. Reload shows
		// only loads numbered above the current ammo, so finishing load n means n rounds are
		// present.
		switch ( shellRef )
		{
			case 1:
				clipIndicator.texture  = ammo1 ;
				load1.active  = false;
				ammo  = 1;
				shellsInChamber  = 1;
				position1  = true;
				break;
			case 2:
				clipIndicator.texture  = ammo2 ;
				load2.active  = false;
				ammo  = 2;
				shellsInChamber  = 2;
				// The round fills the lowest empty slot below its own number, or its own slot when
				// all lower slots are full. After an unload clears every slot, load1 fills slot 1,
				// then load2 finds slot 1 full and fills slot 2.
				if ( position1 )
				{
					position2  = true;
				}
				else
				{
					position1  = true;
				}
				break;
			case 3:
				clipIndicator.texture  = ammo3 ;
				load3.active  = false;
				ammo  = 3;
				shellsInChamber  = 3;
				if ( position1 )
				{
					if ( position2 )
					{
						position3  = true;
					}
					else
					{
						position2  = true;
					}
				}
				else
				{
					position1  = true;
				}
				break;
			case 4:
				clipIndicator.texture  = ammo4 ;
				load4.active  = false;
				ammo  = 4;
				shellsInChamber  = 4;
				if ( position1 )
				{
					if ( position2 )
					{
						if ( position3 )
						{
							position4  = true;
						}
						else
						{
							position3  = true;
						}
					}
					else
					{
						position2  = true;
					}
				}
				else
				{
					position1  = true;
				}
				break;
			case 5:
				clipIndicator.texture  = ammo5 ;
				load5.active  = false;
				ammo  = 5;
				shellsInChamber  = 5;
				if ( position1 )
				{
					if ( position2 )
					{
						if ( position3 )
						{
							if ( position4 )
							{
								position5  = true;
							}
							else
							{
								position4  = true;
							}
						}
						else
						{
							position3  = true;
						}
					}
					else
					{
						position2  = true;
					}
				}
				else
				{
					position1  = true;
				}
				break;
			case 6:
				clipIndicator.texture  = ammo6 ;
				load6.active  = false;
				ammo  = 6;
				shellsInChamber  = 6;
				if ( position1 )
				{
					if ( position2 )
					{
						if ( position3 )
						{
							if ( position4 )
							{
								if ( position5 )
								{
									position6  = true;
								}
								else
								{
									position5  = true;
								}
							}
							else
							{
								position4  = true;
							}
						}
						else
						{
							position3  = true;
						}
					}
					else
					{
						position2  = true;
					}
				}
				else
				{
					position1  = true;
				}
				break;
		}
	}

	/// <summary>
	/// Stores the trigger's rest x both locally and in world space. Trigger drags compute against
	/// the world value, and a touch release restores the local one.
	/// </summary>
	public virtual void cacheReturnPosition(  ) //Override
	{
		localTriggerReturnPosition  = trigger.transform.localPosition.x;
		triggerReturnPosition  = trigger.transform.position.x;
	}

	public virtual void FixedUpdate(  ) //Override
	{
		// Low-pass filter on each axis: 10% new sample, 90% history.
		myAccelerometer1  = Input.acceleration.x * 0.1f + myAccelerometer1 * 0.9f;
		myAccelerometer2  = Input.acceleration.y * 0.1f + myAccelerometer2 * 0.9f;
		myAccelerometer3  = Input.acceleration.z * 0.1f + myAccelerometer3 * 0.9f;
		// Subtracting the smoothed value leaves only the sudden part of the motion, so a steady
		// tilt or gravity never counts as a shake.
		float deltaX  = Input.acceleration.x - myAccelerometer1;
		float deltaY  = Input.acceleration.y - myAccelerometer2;
		float deltaZ  = Input.acceleration.z - myAccelerometer3;
		// Shake is the distance of the raw reading from the smoothed one. At 2.2 or more it counts
		// as a flick.
		float shake  = Mathf.Sqrt( deltaX * deltaX + deltaY * deltaY + deltaZ * deltaZ );
		if ( shake >= 2.2f )
		{
			// A 0.5 s cooldown, so one shake cannot fire several times across consecutive physics
			// steps.
			if ( Time.time > lastTime + 0.5f )
			{
				// A shake closes an open cylinder. Otherwise it fires, unless a shot or a settings
				// toggle is already running.
				if ( chamberOut == true )
				{
					Reload (  );
				}
				else
				{
					if ( isFiring == false )
					{
						if ( isBusy == false )
						{
							FireFromButton (  );
						}
					}
				}
				lastTime  = Time.time;
			}
		}
	}
	
	public virtual void Update(  ) //Override
	{
		//Ejecting shells with phone orientation
		if ( chamberOut == true )
		{
			if ( unloadingShells == false )
			{			
				// Ejecting needs an open cylinder with cases in it and no reload drag in progress.
				// The device must point upside down in the normal view or upright in the back
				// view.
				if ( shellsInChamber > 0 )
				{
					if ( Input.deviceOrientation == DeviceOrientation.PortraitUpsideDown && viewNormal == true && slidingBullets == false ) 
					{
						StartCoroutine( UnloadShells (  ) );
					}
					if ( Input.deviceOrientation == DeviceOrientation.Portrait && viewNormal == false && slidingBullets == false ) 
					{
						StartCoroutine( UnloadShells (  ) );
					}
				}
			}
		}
		//Back key
		if ( Input.GetKeyUp(KeyCode.Escape) ) 
		{
			if  ( firstTouch == true )
			{
				Time.timeScale  = 1;
				// Stores the destination scene name for the Loading scene to read, then switches
				// to Loading. Time.timeScale is reset first because it outlives the scene.
				PlayerPrefs.SetString("LoadLevel", "GunSelection3");		
				audio.PlayOneShot(menuSound1);
				Application.LoadLevel("Loading");
			}
		}
		//Menu key
		if ( Input.GetKeyUp(KeyCode.Menu) )
		{
			if  ( firstTouch == true )
			{
				audio.PlayOneShot(menuSound1);
				StartCoroutine( ToggleSettings (  ) );
			}
		}
		//Camera
		if ( zoomedIn == false )
		{
			// Eases the camera toward home plus the view offsets. The rate 25 × deltaTime /
			// slowMoFactor stays the same in real time: at 60 fps it is 25 × 0.0167 = 0.42, and in
			// slow motion 25 × 0.0042 / 0.25 is again 0.42.
			if ( mainCamera.transform.position != originalCameraPosition + new Vector3(0,0,viewDifferentOffset) )
			{
				cameraTransform.position  = Vector3.Lerp( cameraTransform.position , originalCameraPosition + new Vector3(0,viewHeightJumpOffset,viewDifferentOffset) , Time.deltaTime * 25 / slowMoFactor );
			}
		}
		else
		{
			// While zoomed in, only z follows the view offset, so the x and y placement set by
			// Zoom stays put.
			if ( mainCamera.transform.position.z != originalCameraPosition.z + viewDifferentOffset )
			{
				float zValue  = Mathf.Lerp( cameraTransform.position.z , originalCameraPosition.z + viewDifferentOffset , Time.deltaTime * 25 / slowMoFactor );
				Vector3 camPosition  = cameraTransform.position;
				camPosition.z  = zValue;
				cameraTransform.position  = camPosition;
			}
		}
		//Touch begin events
		if ( Input.GetMouseButtonDown(0) )
		{
			if ( firstTouch == true )
			{
				// downX and downY record the touch-down pixel, and fingerPos keeps the full
				// position for the hit tests that follow.
				downX  = (int)Input.mousePosition.x;
				downY  = (int)Input.mousePosition.y;
				fingerPos  = Input.mousePosition;
				if ( isSettingsMenu == false  )//SETTINGS MENU OFF - Player shots and spin chamber stuff here, blocked during settings menu open
				{
					CheckTutorial (  );
					CheckOtherSide (  );
					CheckZoom (  );
					CheckSettings (  );
					CheckFireButton (  );
					CheckReloadButton (  );
					// Tapping the trigger collider fires only outside zoom. While zoomed in,
					// firing happens by dragging the trigger in SlideTouch.
					if ( zoomedIn == false )
					{
						CheckColliders (  );
					}
				}
				else if ( isAccessoriesMenu == true )
				{
					CheckSettings (  );
					CheckCloseSettings (  );
					CheckBackToGunSelection (  );
				}
				else //SETTINGS MENU ON - enable some selection option
				{
					CheckSlowMo (  );
					CheckLimitedAmmo (  );
					CheckThumbstick (  );
					CheckCloseSettings (  );
					CheckSettings (  );
					CheckBackToGunSelection (  );
				}
			}
		}
		
		//Touch ends
		if ( Input.GetMouseButtonUp(0) ) 
		{	
			if ( firstTouch == true )
			{
				upX  = (int)Input.mousePosition.x;
				upY  = (int)Input.mousePosition.y;
				// Every release gives camera navigation back. The Check methods turn it off for
				// the touches they handle.
				cameraControlScript.SetNavigate ( true );
				GUIFireButton.texture  = fireButtonInactiveGUI ;
				if ( isSettingsMenu == false ) //Settings menu not open - player shot and spin chamber stuff here
				{
					if ( userSliding == true )
					{
						// Sound volume comes from the negated slide distance, clamped to 0 to 0.08
						// and scaled to 0 to 1. For example, slideCalc = -0.04 gives a volume of
						// 0.5.
						float volumeCalc  = - slideCalc;
						volumeCalc  = Mathf.Clamp( volumeCalc , 0 , 0.08f);
						volumeCalc  /= 0.08f;
						userSliding  = false;
						audio.PlayOneShot(letGo, volumeCalc);
						topLock  = false;
						topLockOffset  = 0;
						// A round is only chambered if the cocking sound played during this drag;
						// ammo is spent when the shot fires.
						if ( hammerSoundHasTriggered == true )
						{
							if ( ammo == 0 )
							{
								chambered  = false;
							}
							if ( ammo > 0 ) //Chambers a shell if player has one ready
							{
								chambered  = true;
								UpdateClip (  );
							}
						}
						hammerSoundHasTriggered  = false;
						slideOffsetCalc  = false;
						originalSlideTouch  = Vector2.zero;
					}
					if ( slidingTrigger == true )
					{
						triggerOffsetCalc  = false;
						triggerPulledBack  = false;
						trigger.transform.localPosition  = new Vector3 (-0.9775366f, trigger.transform.localPosition.y, trigger.transform.localPosition.z);
						slidingTrigger  = false;
					}
					reloadOffsetCalc  = false;
					// ReloadHold clears slidingBullets after a delay, so tilting the device right
					// after a reload drag cannot eject cases at once.
					StartCoroutine( ReloadHold (  ) );
					spinPositionTouched  = false;
					// Rounds that were dragged but not inserted snap back to their rest spacing.
					// Rounds already inserted are left where they are.
					if ( load1Ready == true )
					{
						load1.transform.position  = reloadReturnPosition;
					}
					if ( load2Ready == true )
					{
						load2.transform.position  = reloadReturnPosition - new Vector3 (distanceBetweenBullets,0,0);
					}
					if ( load3Ready == true )
					{
						load3.transform.position  = reloadReturnPosition - new Vector3 (2 * (distanceBetweenBullets),0,0);
					}
					if ( load4Ready == true )
					{
						load4.transform.position  = reloadReturnPosition - new Vector3 (3 * (distanceBetweenBullets),0,0);
					}
					if ( load5Ready == true )
					{
						load5.transform.position  = reloadReturnPosition - new Vector3 (4 * (distanceBetweenBullets),0,0);
					}
					if ( load6Ready == true )
					{
						load6.transform.position  = reloadReturnPosition - new Vector3 (5 * (distanceBetweenBullets),0,0);
					}
				}
				// Every release returns the trigger to the local x cached by cacheReturnPosition.
				trigger.transform.localPosition  = new Vector3 (localTriggerReturnPosition, trigger.transform.localPosition.y, trigger.transform.localPosition.z);
			}
			else
			{
				// The first release only arms input; it takes no action.
				firstTouch  = true;
			}
		}
		
		//Player is holding down touch
		if ( Input.GetMouseButton(0) )
		{
			if ( firstTouch == true )
			{
				mouseX  = (int)Input.mousePosition.x;
				mouseY  = (int)Input.mousePosition.y;
				if ( isSettingsMenu == false ) //Settings menu not open - player shot and spin chamber stuff here
				{
					// Drags act only while the settings menu is closed, and SlideTouch runs every
					// frame of the hold.
					SlideTouch (  );
				}
			}
		}
	}

	/// <summary>
	/// Leaves for the gun selection scene through Loading, like the back key.
	/// </summary>
	public virtual void CheckBackToGunSelection(  ) //Override
	{
		if ( GUIControlSelectGun.guiTexture.HitTest( fingerPos ) )
		{
			Time.timeScale  = 1;
			PlayerPrefs.SetString("LoadLevel", "GunSelection3");	
			audio.PlayOneShot(menuSound1);
			Application.LoadLevel("Loading");
		}
	}
	
	public virtual void CheckZoom(  ) //Override
	{
		if ( GUIZoomButton.guiTexture.HitTest( fingerPos ) && !zooming )
		{
			StartCoroutine( Zoom (  ) );
			// Switches off camera navigation for this touch, so the tap does not also move the
			// camera. The next touch release switches it back on.
			cameraControlScript.SetNavigate ( false );
		}
	}

	/// <summary>
	/// Steps through three zoom states. From normal it zooms in; from zoomed in it goes back to
	/// normal, or to zoomed out when a silencer is fitted; from zoomed out it returns to normal.
	/// Field of view changes by 1 every 0.016 × slowMoFactor s and then snaps to its final value.
	/// </summary>
	public virtual IEnumerator Zoom(  ) //Override
	{
		//ZOOM OUT
		if ( zoomedOut == true )
		{
			zooming  = true;
			zoomedOut  = false;
			cameraControlScript.zoomedOut  = false;
			GUIZoomButton.texture  = zoomButtonInactiveGUI ;
			if ( silenced == true )
			{
				cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.FlashGUI());
			}
			// Field of view goes 27.75, 26.75 down to 19.75, nine steps, and then snaps to the
			// normal 18.25.
			for ( float i  = 27.75f ; i > 19 ; i -= 1 )
			{
				mainCamera.fieldOfView  = i;
				cameraTransform.position  = Vector3.Lerp( cameraTransform.position , originalCameraPosition + new Vector3(1,0,0) , Time.deltaTime * 25 / slowMoFactor );
				yield return new WaitForSeconds(0.016f * slowMoFactor);
			}
			mainCamera.fieldOfView  = 18.25f;
			zooming  = false;
		}
		else if ( zoomedIn == true )
		{
			if ( silenced == true )
			{
				zooming  = true;
				zoomedIn  = false;
				zoomedOut  = true;
				GUIZoomButton.texture  = zoomButtonInactiveGUI ;
				cameraControlScript.zoomedIn  = false;
				cameraControlScript.zoomedOut  = true;
				cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.HideGUI());
				// Field of view goes 9 to 26 in 18 steps, then snaps to 27.75 for the wide
				// zoomed-out view.
				for ( float i  = 9 ; i < 27 ; i += 1 )
				{
					mainCamera.fieldOfView  = i;
					cameraTransform.position  = Vector3.Lerp( cameraTransform.position , originalCameraPosition + new Vector3(0.23f,0,0) , Time.deltaTime * 25 / slowMoFactor );
					yield return new WaitForSeconds(0.016f * slowMoFactor);
				}
				mainCamera.fieldOfView  = 27.75f;
				// The reload collider goes back down to its rest position when zooming out of the
				// zoomed-in view.
				reloadControlCollider.transform.position  = reloadColliderPosition;
				zooming  = false;
			}
			else
			{
				zooming  = true;
				zoomedIn  = false;
				cameraControlScript.zoomedIn  = false;
				cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.HideGUI());
				GUIZoomButton.texture  = zoomButtonInactiveGUI ;
				for ( float i  = 9 ; i < 18 ; i += 1 )
				{
					mainCamera.fieldOfView  = i;
					yield return new WaitForSeconds(0.016f * slowMoFactor);
				}
				mainCamera.fieldOfView  = 18.25f;
				reloadControlCollider.transform.position  = reloadColliderPosition;
				zooming  = false;
			}
		}
		else
		{			
			// The tutorial is switched off before zooming in.
			if ( isTutorialOn == true )
			{
				ToggleTutorialObjects (  );
			}
			zooming  = true;
			zoomedIn  = true;
			cameraControlScript.zoomedIn  = true;
			cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.FlashGUI());
			GUIZoomButton.texture  = zoomButtonActiveGUI ;
			// Field of view goes 18.2, 17.2 down to 10.2, nine steps, then snaps to 9.175. Each
			// step also eases the camera toward a point just off its home position.
			for ( float i  = 18.2f ; i > 10 ; i -= 1 )
			{
				mainCamera.fieldOfView  = i;
				cameraTransform.position  = Vector3.Lerp( cameraTransform.position , originalCameraPosition + new Vector3(-0.05f,0.0263364f,viewDifferentOffset) , Time.deltaTime * 25 / slowMoFactor );
				yield return new WaitForSeconds(0.016f * slowMoFactor);
			}
			mainCamera.fieldOfView  = 9.175f;
			// Raises the reload collider 0.09 so that it still lines up with the cylinder in the
			// zoomed-in view.
			reloadControlCollider.transform.position  = reloadColliderPosition + new Vector3(0,0.09f,0);
			zooming  = false;
		}	
	}

	/// <summary>
	/// Goes from normal view straight to the zoomed-out view. Field of view goes 18.25 to 26.25 and
	/// then 27.75, and the camera eases toward home plus 0.23 on x.
	/// </summary>
	public virtual IEnumerator SilencerZoom(  ) //Override
	{
		zooming  = true;
		zoomedIn  = false;
		zoomedOut  = true;
		cameraControlScript.zoomedIn  = false;
		cameraControlScript.zoomedOut  = true;
		cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.HideGUI());
		for ( float i  = 18.25f ; i < 27 ; i += 1 )
		{
			mainCamera.fieldOfView  = i;
			cameraTransform.position  = Vector3.Lerp( cameraTransform.position , originalCameraPosition + new Vector3(0.23f,0,0) , Time.deltaTime * 25 );
			yield return new WaitForSeconds(0.016f * slowMoFactor);
		}
		mainCamera.fieldOfView  = 27.75f;
		zooming  = false;
	}

	public virtual void CheckSlowMo(  ) //Override
	{
		if ( slowMoGUI.guiTexture.HitTest( fingerPos ) )
		{
			SlowMo (  );	
			cameraControlScript.SetNavigate ( false );
		}		
	}

	/// <summary>
	/// Toggles slow motion. Time.timeScale and slowMoFactor change together: in slow motion a 0.016
	/// × 0.25 = 0.004 s wait in game time still lasts 0.016 real seconds. Audio pitch, camera speed
	/// and the muzzle and touch-pad factors change with them.
	/// </summary>
	public virtual void SlowMo(  ) //Override
	{
		if ( isSlowMo == true )
		{
			audio.PlayOneShot(menuSound1);
			isSlowMo  = false;
			newMuzzleAnimationScript.isSlowMo  = false;
			cameraControlScript.moveTouchPad.slowMoFactor  = 1;
			slowMoGUI.texture  = fastMo2DTexture ;
			audio.pitch  = 1;
			Time.timeScale  = 1;
			slowMoFactor  = 1;
			cameraControlScript.speed  = 1;
			animationFrameTime  = 0.020f;
		}
		else
		{
			audio.PlayOneShot(menuSound2);
			isSlowMo  = true;
			newMuzzleAnimationScript.isSlowMo  = true;
			cameraControlScript.moveTouchPad.slowMoFactor  = 0.25f;
			slowMoGUI.texture  = slowMo2DTexture ;
			Time.timeScale  = 0.25f;
			slowMoFactor  = 0.25f;
			audio.pitch  = 0.75f;
			cameraControlScript.speed  = 2;
			animationFrameTime  = 0.008f;
		}
	}

	public virtual void CheckLimitedAmmo(  ) //Override
	{
		if ( unlimitedAmmoGUI.guiTexture.HitTest( fingerPos ) )
		{
			LimitAmmo (  );
			cameraControlScript.SetNavigate ( false );
		}
	}

	/// <summary>
	/// Toggles unlimited ammo. Turning it on refills to six rounds with every slot live; turning it
	/// off keeps the current count.
	/// </summary>
	public virtual void LimitAmmo(  ) //Override
	{
		//IF UNLIMITED AMMO IS ON - TURN IT OFF AND SHOW CORRECT TEXTURE (SETTINGS MENU)
		if ( unlimitedAmmo == true ) 
		{
			audio.PlayOneShot(menuSound1);
			unlimitedAmmo  = false;
			unlimitedAmmoGUI.texture  = limitedAmmoTexture ;			
		}
		//IF UNLIMITED AMMO IS OFF - TURN IT ON AND SHOW CORRECT TEXTURE + MAX OUT AMMO (SETTINGS MENU)
		else
		{
			audio.PlayOneShot(menuSound2);
			unlimitedAmmo  = true;
			unlimitedAmmoGUI.texture  = unlimitedAmmoTexture ;
			ammo  = 6;
			position1  = true;
			position2  = true;
			position3  = true;
			position4  = true;
			position5  = true;
			position6  = true;
			UpdateClip (  );
		}
	}

	public virtual void CheckThumbstick(  ) //Override
	{
		if ( thumbstickControlGUI.guiTexture.HitTest( fingerPos ) )
		{
			SetThumbstick (  );
			cameraControlScript.SetNavigate ( false );
		}
	}

	/// <summary>
	/// Flips the thumbstick direction and saves it under thumbstickDirection, where Start reads it
	/// back next time.
	/// </summary>
	public virtual void SetThumbstick(  ) //Override
	{
		//IF THUMBSTICK CONTROL IS REGULAR - SET IT TO INVERTED (SETTINGS MENU)
		if ( regularThumbstick == true ) 
		{
			audio.PlayOneShot(menuSound1);
			regularThumbstick  = false;
			PlayerPrefs.SetFloat("thumbstickDirection",-1f);
			cameraControlScript.thumbstickDirection  = -1f;
			thumbstickControlGUI.texture  = invertedControlTexture ;			
		}
		//IF THUMBSTICK CONTROL IS INVERTED - SET IT TO REGULAR (SETTINGS MENU)
		else
		{
			audio.PlayOneShot(menuSound2);
			regularThumbstick  = true;
			PlayerPrefs.SetFloat("thumbstickDirection",1f);
			cameraControlScript.thumbstickDirection  = 1f;
			thumbstickControlGUI.texture  = regularControlTexture ;
		}
	}

	public virtual void CheckAccessories(  ) //Override
	{
	}

	/// <summary>
	/// Hides the settings controls and shows the accessories panel and the silencer button. Setting
	/// isAccessoriesMenu sends later touches to Update's accessory branch.
	/// </summary>
	public virtual void ChooseAccessories(  ) //Override
	{
		isAccessoriesMenu  = true;
		audio.PlayOneShot(menuSound2);
		settingsMenuGUI.enabled  = false;
		slowMoGUI.enabled  = false;
		unlimitedAmmoGUI.enabled  = false;
		thumbstickControlGUI.enabled  = false;
		accessoriesMenuGUI.enabled  = true;
		silencerAttachedGUI.enabled  = true;
	}

	/// <summary>
	/// Eases the camera toward home over 31 steps of 0.016 × slowMoFactor s.
	/// </summary>
	public virtual IEnumerator ReturnCamera(  ) //Override
	{
		for ( int i  = 1 ; i < 32 ; i ++ )
		{
			cameraTransform.position  = Vector3.Lerp( cameraTransform.position , originalCameraPosition , Time.deltaTime * 25 );
			yield return new WaitForSeconds(0.016f * slowMoFactor);
		}
	}
	
	public virtual void CheckOtherSide(  ) //Override
	{
		if ( otherSideGUI.guiTexture.HitTest( fingerPos ) )
		{
			if ( movingToOtherSide == false )
			{
				StartCoroutine( ToggleOtherSide (  ) );
			}
		}
	}
	
	/// <summary>
	/// Flips between the front and back views in two stages. The first stage sets the halfway
	/// offsets and waits 0.25 × slowMoFactor s while Update moves the camera. The second swaps the
	/// visible models and images, turns the camera 180 degrees about y and sets the final offset.
	/// The flag is cleared 0.2 s later.
	/// </summary>
	public virtual IEnumerator ToggleOtherSide(  ) //Override
	{
		movingToOtherSide  = true;
		
		if ( viewNormal == true )
		{
			viewNormal  = false;
			viewDifferentOffset  = 1.62f;
			viewHeightJumpOffset  = 0.175f;
			yield return new WaitForSeconds(0.25f * slowMoFactor);
			gunBack.renderer.enabled  = true;
			
			foreach ( GameObject frame  in chamberFrames )
			{
				frame.renderer.enabled  = false;
			}
			foreach ( GameObject frame  in chamberFramesOS )
			{
				frame.renderer.enabled  = true;
			}
			gunBody.renderer.enabled  = false;
			if ( isTutorialOn == true )
			{
				// The tutorial step is re-applied so that its hints move to their positions for
				// the new view.
				TutorialStep( tutorialStep );
			}			
			// Moves the ejected-case parent 0.7 along local z while the back view is shown, and
			// back to 0 on return.
			unloadParent.transform.localPosition  = new Vector3(0,0,0.7f);
			mainCamera.transform.localEulerAngles  = new Vector3( mainCamera.transform.localEulerAngles.x , 180 , mainCamera.transform.localEulerAngles.z );
			viewDifferentOffset  = 3.281828f;
			viewHeightJumpOffset  = 0 ;
			yield return new WaitForSeconds(0.2f);
			movingToOtherSide  = false;
		}
		else
		{
			viewNormal  = true;
			viewDifferentOffset  = 1.62f;
			viewHeightJumpOffset  = 0.175f;
			yield return new WaitForSeconds(0.25f * slowMoFactor);
			// When the cylinder is open, the back-view images stay visible, matching what
			// HideChamber shows for an open cylinder.
			if ( chamberOut == false )
			{
				foreach ( GameObject frame  in chamberFrames )
				{
					frame.renderer.enabled  = true;
				}
				foreach ( GameObject frame  in chamberFramesOS )
				{
					frame.renderer.enabled  = false;
				}
			}
			gunBack.renderer.enabled  = false;
			gunBody.renderer.enabled  = true;
			if ( isTutorialOn == true )
			{
				TutorialStep( tutorialStep );
			}
			unloadParent.transform.localPosition  = new Vector3(0,0,0);
			mainCamera.transform.localEulerAngles  = new Vector3( mainCamera.transform.localEulerAngles.x , 0 , mainCamera.transform.localEulerAngles.z );
			viewDifferentOffset  = 0;
			viewHeightJumpOffset  = 0 ;
			yield return new WaitForSeconds(0.2f);
			movingToOtherSide  = false;
		}
	}
	
	/// <summary>
	/// Only opens the menu. Closing goes through CheckCloseSettings or the Menu key.
	/// </summary>
	public virtual void CheckSettings(  ) //Override
	{
		if ( GUISettingsButton.guiTexture.HitTest( fingerPos ) )
		{
			if ( isSettingsMenu == false )
			{
				if ( isBusy == false )
				{
					StartCoroutine( ToggleSettings (  ) );
				}
			}
		}
	}
	
	/// <summary>
	/// Opens or closes the settings menu and swaps which GUI elements are visible. Opening also
	/// turns the tutorial off. isBusy stays set for one frame.
	/// </summary>
	public virtual IEnumerator ToggleSettings(  ) //Override
	{
		isBusy  = true;
		if  ( isSettingsMenu == true )
		{
			audio.PlayOneShot(menuSound1);
			isSettingsMenu  = false;
			GUISettingsButton.texture  = settingsButtonInactiveGUI ;
			settingsMenuGUI.enabled  = false;
			slowMoGUI.enabled  = false;
			unlimitedAmmoGUI.enabled  = false;
			thumbstickControlGUI.enabled  = false;
			otherSideGUI.enabled  = true;
			topMenuGUI.enabled  = false;
		}
		else
		{
			audio.PlayOneShot(menuSound2);
			isSettingsMenu  = true;
			isAccessoriesMenu  = false;
			GUISettingsButton.texture  = settingsButtonActiveGUI ;
			settingsMenuGUI.enabled  = true;
			accessoriesMenuGUI.enabled  = false;
			slowMoGUI.enabled  = true;
			unlimitedAmmoGUI.enabled  = true;
			thumbstickControlGUI.enabled  = true;
			otherSideGUI.enabled  = false;
			topMenuGUI.enabled  = true;
			if ( isTutorialOn == true )
			{
				ToggleTutorialObjects (  );
			}
		}
		yield return null;
		isBusy  = false;
	}	
	
	/// <summary>
	/// The close button closes the menu. So does any touch outside both the settings panel and the
	/// gun-select button, if the menu is open.
	/// </summary>
	public virtual void CheckCloseSettings(  ) //Override
	{
		if ( GUIControlCloseMenu.guiTexture.HitTest( fingerPos ) )
		{
			StartCoroutine( ToggleSettings (  ) );
		}
		else if ( !settingsMenuGUI.guiTexture.HitTest( fingerPos ) && !GUIControlSelectGun.guiTexture.HitTest( fingerPos ) )
		{
			if ( isSettingsMenu == true )
			{
				StartCoroutine( ToggleSettings (  ) );
			}
		}
	}
	
	public virtual void CheckTutorial(  ) //Override
	{
		if ( GUITutorialButton.guiTexture.HitTest( fingerPos ) )
		{
			ToggleTutorialObjects (  );
		}
	}

	/// <summary>
	/// Turns the tutorial on or off. Turning it on leaves slow motion and zooms out of the
	/// zoomed-in view before showing the current step. Turning it off hides the text and fades out
	/// any hint still shown.
	/// </summary>
	public virtual void ToggleTutorialObjects(  ) //Override
	{
		//TUTORIAL - ON
		if ( isTutorialOn == false )
		{
			if ( isSlowMo == true )
			{
				SlowMo (  );
			}
			GUITutorialButton.texture  = tutorialButtonActiveGUI ;
			isTutorialOn  = true;
			tutorialText.enabled  = true;
			if ( silenced == false )
			{
				if ( zoomedIn == true )
				{
					StartCoroutine( Zoom (  ) );
				}	
			}
			else
			{
			if ( zoomedIn == true )
				{
					StartCoroutine( Zoom (  ) );
				}	
			}
			TutorialStep( tutorialStep );
		}
		//TUTORIAL - OFF
		else
		{
			isTutorialOn  = false;
			tutorialText.enabled  = false;
			TutorialArrow.enabled  = false;
			GUITutorialButton.texture  = tutorialButtonInactiveGUI ;
			if ( TutorialTrigger.enabled == true )
			{
				StartCoroutine( FadeOut( TutorialTrigger ) );
			}
			if ( TutorialChamber.enabled == true )
			{
				StartCoroutine( FadeOut( TutorialChamber ) );
			}
			if ( TutorialHammer.enabled == true )
			{
				StartCoroutine( FadeOut ( TutorialHammer ) );
			}
			if ( TutorialArrow.enabled == true )
			{
				StartCoroutine( FadeOut ( TutorialArrow ) );
			}
		}
	}
	
	/// <summary>
	/// Moves the arrow's x toward arrowDestination at a rate of 4 × deltaTime / slowMoFactor per
	/// step, every 0.016 s. It runs while the tutorial stays on step 4, and arrowAnimating keeps a
	/// second copy from starting.
	/// </summary>
	public virtual IEnumerator AnimateArrow(  ) //Override
	{
		TutorialArrow.enabled  = true;
		Transform arrowTransform = null;
		arrowTransform  = TutorialArrow.transform;
		arrowAnimating  = true;
		while ( tutorialStep == 4 && isTutorialOn == true )
		{
			float from  =  arrowTransform.position.x;
			float to  =  arrowDestination;
			float x  = Mathf.Lerp( from, to, Time.deltaTime * 4 / slowMoFactor);
			Vector3 v  = arrowTransform.position;
			v.x  = x;
			arrowTransform.position  = v;
			yield return new WaitForSeconds(0.016f);				
		}
		arrowAnimating  = false;
		yield break;
	}

	public virtual void CheckFireButton(  ) //Override
	{
		if ( GUIFireButton.guiTexture.HitTest( fingerPos ) )
		{
			if ( isBusy == false )
			{
				if ( isFiring == false )
				{
					FireFromButton (  );
					cameraControlScript.SetNavigate ( false );
				}
			}
		}
	}

	/// <summary>
	/// Lights the fire button even when no shot starts. The next touch release sets its image back.
	/// </summary>
	public virtual void FireFromButton(  ) //Override
	{
		if ( isBusy == false )
		{
			if ( isFiring == false )
			{
				StartCoroutine( PrepFireGun (  ) );
			}
		}
		GUIFireButton.texture  = fireButtonActiveGUI ;
	}

	/// <summary>
	/// Normally this opens or closes the cylinder. When needsBump is set, it clears the flag and
	/// runs Bump instead.
	/// </summary>
	public virtual void CheckReloadButton(  ) //Override
	{
		if ( GUIControlReload.guiTexture.HitTest( fingerPos ) )
		{
			if ( needsBump == false )
			{
				cameraControlScript.SetNavigate ( false );
				Reload (  );
			}
			else
			{
				needsBump  = false;
				Bump (  );
			}
		}
	}

	/// <summary>
	/// In the normal view, hides the closed-cylinder images and shows the open ones a frame later.
	/// In either view it enables the reload collider.
	/// </summary>
	public virtual IEnumerator HideChamber(  ) //Override
	{
		if ( viewNormal == true ) //Regular view
		{
			foreach ( GameObject frame in chamberFrames )
			{
				frame.renderer.enabled  = false;
			}
			yield return null;
			foreach ( GameObject frame in chamberFramesOS )
			{
				frame.renderer.enabled  = true;
			}
		}
		reloadColl.active  = true;
	}

	public virtual IEnumerator ShowChamber(  ) //Override
	{
		if ( viewNormal == true ) //Regular view
		{
			// Waits 0.2 × slowMoFactor s so the close animation plays before the closed-cylinder
			// images come back.
			yield return new WaitForSeconds(0.2f * slowMoFactor);
			foreach ( GameObject frame in chamberFrames )
			{
				frame.renderer.enabled  = true;
			}
			yield return null;
			foreach ( GameObject frame in chamberFramesOS )
			{
				frame.renderer.enabled  = false;
			}
		}
		reloadColl.active  = false;
	}

	/// <summary>
	/// Closes an open cylinder or opens a closed one; nothing happens during a shot. Closing hides
	/// every load and resets its strip. Opening puts the loads back at rest and shows one for each
	/// empty slot.
	/// </summary>
	public virtual void Reload(  ) //Override
	{
		if ( isFiring == false )
		{
			if ( chamberOut == true )
			{
				// Closing an empty gun moves the tutorial to step 3; otherwise it moves to step 1.
				if ( ammo == 0 )
				{
					TutorialStep( 3 );
				}
				else
				{
					TutorialStep( 1 );
				}
				audio.PlayOneShot(closeChamberSound);
				chamberOut  = false;
				if ( ammo > 0 )
				{
					chambered  = true;
				}
				if ( isSlowMo == false )
				{
					gunBody.animation.Play("CloseChamber");
				}
				else
				{
					gunBody.animation.Play("CloseFast");
				}
				load1.active  = false;
				load2.active  = false;
				load3.active  = false;
				load4.active  = false;
				load5.active  = false;
				load6.active  = false;
				load1.renderer.material.SetTextureOffset ("_MainTex", Vector2.zero);
				load2.renderer.material.SetTextureOffset ("_MainTex", Vector2.zero);
				load3.renderer.material.SetTextureOffset ("_MainTex", Vector2.zero);
				load4.renderer.material.SetTextureOffset ("_MainTex", Vector2.zero);
				load5.renderer.material.SetTextureOffset ("_MainTex", Vector2.zero);
				load6.renderer.material.SetTextureOffset ("_MainTex", Vector2.zero);
				StartCoroutine( ShowChamber (  ) );
			}
			else
			{
				if ( ammo < 6 )
				{
					TutorialStep( 4 );
				}
				else
				{
					TutorialStep( 5 );
				}
				load1.transform.position  = reloadReturnPosition;
				load2.transform.position  = reloadReturnPosition - new Vector3 (distanceBetweenBullets,0,0);
				load3.transform.position  = reloadReturnPosition - new Vector3 (2 * (distanceBetweenBullets),0,0);
				load4.transform.position  = reloadReturnPosition - new Vector3 (3 * (distanceBetweenBullets),0,0);
				load5.transform.position  = reloadReturnPosition - new Vector3 (4 * (distanceBetweenBullets),0,0);
				load6.transform.position  = reloadReturnPosition - new Vector3 (5 * (distanceBetweenBullets),0,0);
				audio.PlayOneShot(openChamberSound);
				chamberOut  = true;
				if ( isSlowMo == false )
				{
					gunBody.animation.Play("OpenChamber");
				}
				else
				{
					gunBody.animation.Play("OpenFast");
				}
				StartCoroutine( HideChamber (  ) );	
				// With n rounds left, loads n + 1 to 6 are shown and marked ready. For example,
				// ammo 2 shows loads 3 to 6, and inserting them lets AnimateShell raise ammo to 3
				// through 6. Full ammo shows none.
				switch ( ammo )
				{
					case 0:
						load1.active  = true;
						load2.active  = true;
						load3.active  = true;
						load4.active  = true;
						load5.active  = true;
						load6.active  = true;
						load1Ready  = true;
						load2Ready  = true;
						load3Ready  = true;
						load4Ready  = true;
						load5Ready  = true;
						load6Ready  = true;
						break;
					case 1:
						load2.active  = true;
						load3.active  = true;
						load4.active  = true;
						load5.active  = true;
						load6.active  = true;
						load2Ready  = true;
						load3Ready  = true;
						load4Ready  = true;
						load5Ready  = true;
						load6Ready  = true;
						break;
					case 2:
						load3.active  = true;
						load4.active  = true;
						load5.active  = true;
						load6.active  = true;
						load3Ready  = true;
						load4Ready  = true;
						load5Ready  = true;
						load6Ready  = true;
						break;
					case 3:
						load4.active  = true;
						load5.active  = true;
						load6.active  = true;
						load4Ready  = true;
						load5Ready  = true;
						load6Ready  = true;
						break;
					case 4:
						load5.active  = true;
						load6.active  = true;
						load5Ready  = true;
						load6Ready  = true;
						break;
					case 5:
						load6.active  = true;
						load6Ready  = true;
						break;
				}
			}
		}
	}

	/// <summary>
	/// Sets ammo to 7 and shows the full clip, so the next shot leaves 6. Rewind before Play
	/// restarts the animation even if it is already playing.
	/// </summary>
	public virtual void Bump(  ) //Override
	{
		ammo  = 7;
		audio.PlayOneShot(reload3);
		clipIndicator.texture  = ammo6 ;
		if ( topLock == false )
		{
			gunBody.animation.Rewind("Bump");
			gunBody.animation.Play("Bump");
		}
		else
		{
			gunBody.animation.Rewind("BumpToplock");
			gunBody.animation.Play("BumpToplock");
		}
	}

	public virtual void CheckColliders(  ) //Override
	{
		if ( isFiring == false )
		{
			Ray ray  = Camera.main.ScreenPointToRay (Input.mousePosition);
			RaycastHit hit  = new RaycastHit();
			// Raycasts at most 5 units from the touch. Only a collider named TriggerControl starts
			// a shot.
			if ( Physics.Raycast( ray , out hit , 5 ) )
			{
				Transform objectHit  = hit.transform as Transform;
				if ( hit.collider.name == "TriggerControl" )
				{
					cameraControlScript.SetNavigate ( false );
					if ( isBusy == false )
					{
						if ( isFiring == false )
						{
							if ( zooming == false )
							{
								StartCoroutine( PrepFireGun (  ) );
							}
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Prepares a shot. With the cylinder closed, it advances chamberPosition, cocks, sets
	/// chambered from that slot's flag and plays one turn of the cylinder images. With the cylinder
	/// open, it only cocks. In both cases it then starts FireGun.
	/// </summary>
	public virtual IEnumerator PrepFireGun(  ) //Override
	{
		if ( chamberOut == false )
		{
			// Cycles 1 to 6: (6 % 6) + 1 = 1 and (5 % 6) + 1 = 6.
			chamberPosition  = (chamberPosition % 6) + 1;
			if ( isCocked == false )
			{
				gunBody.animation.Play("ClickFast");
			}
			isCocked  = true;
			switch ( chamberPosition )
			{
				case 1:
					if ( position1 == true )
					{
						chambered  = true;
					}
					else
					{
						chambered  = false;
					}
					break;
				case 2:
					if ( position2 == true )
					{
						chambered  = true;
					}
					else
					{
						chambered  = false;
					}
					break;
				case 3:
					if ( position3 == true )
					{
						chambered  = true;
					}
					else
					{
						chambered  = false;
					}
					break;
				case 4:
					if ( position4 == true )
					{
						chambered  = true;
					}
					else
					{
						chambered  = false;
					}
					break;
				case 5:
					if ( position5 == true )
					{
						chambered  = true;
					}
					else
					{
						chambered  = false;
					}
					break;
				case 6:
					if ( position6 == true )
					{
						chambered  = true;
					}
					else
					{
						chambered  = false;
					}
					break;
			}
			
			if ( isCocked  == false )
			{
				gunBody.animation.Play("HammerSlow");
			}
			int incrementRef2  = 0;
			if ( viewNormal == true ) //Regular view
			{
				// Each pass hides one image and shows the next one, wrapping with % 6, one step
				// every 0.016 s. After six steps the first image is shown again, so the cylinder
				// ends a full turn where it started.
				foreach ( GameObject frame in chamberFrames )
				{
					frame.renderer.enabled  = false;
					chamberFrames[( incrementRef2 + 1 ) % 6 ].renderer.enabled  = true;
					incrementRef2 ++;
					yield return new WaitForSeconds(0.016f);
				}
			}
			else
			{
				foreach ( GameObject frame in chamberFramesOS )
				{
					frame.renderer.enabled  = false;
					chamberFramesOS[( incrementRef2 + 1 ) % 6 ].renderer.enabled  = true;
					incrementRef2  ++;	
					yield return new WaitForSeconds(0.016f);
				}
			}	
		}
		else // Chamber is currently out
		{
			if ( isCocked == false )
			{
				gunBody.animation.Play("ClickFast");
			}
			isCocked  = true;
		}
		StartCoroutine( FireGun (  ) );
	}

	public virtual IEnumerator FireGun(  ) //Override
	{
		// Firing with one round left means the gun will be empty, so the tutorial moves to the
		// reload step.
		if ( ammo == 1 )
		{
			TutorialStep( 3 );
		}			
		if ( isTutorialOn == true )
		{
			if ( firstBulletFired == false )
			{
				firstBulletFired  = false;
				StartCoroutine( FadeOut( TutorialTrigger ) );
				if ( tutorialStep == 1 )
				{
					skipOne  = true;
					TutorialStep( 2 );
				}
			}
		}
		if ( isCocked == true )
		{
			// A round fires only if the hammer is cocked, the slot under it is live, the cylinder
			// is closed and ammo remains. A cocked hammer on an empty slot or open cylinder gives
			// the empty click.
			if  ( chambered == true && chamberOut == false && ammo > 0 )
			{
				switch ( chamberPosition )
				{
					case 1:
						position1  = false;
						break;
					case 2:
						position2  = false;
						break;
					case 3:
						position3  = false;
						break;
					case 4:
						position4  = false;
						break;
					case 5:
						position5  = false;
						break;
					case 6:
						position6  = false;
						break;
				}
				if ( ammo > 0 )
				{
					ammo --;
					spentShellsInChamber ++;
					UpdateClip (  );
				}
				// TriggerHold sets isFiring, which stops new shots for 0.5 s.
				StartCoroutine( TriggerHold (  ) );
				isCocked  = false;
				gunBody.animation.Play("Hammer");
				// One frame passes after the Hammer animation starts before Fire is rewound and
				// played.
				yield return null;
				gunBody.animation.Rewind("Fire");
				gunBody.animation.Play("Fire");
				Flash (  );					
				yield return new WaitForSeconds(0.6f);
			}
			else //You have no bullets available, do the dramatic click thing
			{
				isCocked  = false;
				gunBody.animation.Play("Hammer");
				audio.PlayOneShot(emptyClick);
			}
		}
		else
		{
			audio.PlayOneShot(closeChamberSound);
		}
	}

	public virtual void EjectShell(  ) //Override
	{
	}

	/// <summary>
	/// Plays a case spin from an 8 × 8 grid of frames: column offset 0.125 × i and row offset
	/// -0.0625 × j. The first pass steps columns by 1 + fast, so fast = 1 uses columns 0, 2, 4 and
	/// 6. The second pass always steps by 2. Each frame waits animationFrameTime.
	/// </summary>
	public virtual IEnumerator ShellSpin( GameObject shell, int fast  )
	{
		yield return new WaitForSeconds(0.02f);
		float j  = 0;
		float i;
		while ( j < 8 )
		{
			for ( i  = 0 ; i < 8 ; i  = i + 1 + fast )
			{
				shell.renderer.material.SetTextureOffset ("_MainTex", new Vector2(0.125f * i, j * -0.0625f));
				yield return new WaitForSeconds(animationFrameTime);
			}
			j += 1;
		}
		j  = 0;
		while ( j < 8 )
		{
			for ( i  = 0 ; i < 8 ; i  = i + 2 )
			{
				shell.renderer.material.SetTextureOffset ("_MainTex", new Vector2(0.125f * i, j * -0.0625f));
				yield return new WaitForSeconds(animationFrameTime);
			}
			j += 1;
		}
	}

	/// <summary>
	/// Shows the clip image for 0 to 6 rounds. Values outside 0 to 6 leave the image unchanged.
	/// </summary>
	public virtual void UpdateClip(  ) //Override
	{
		switch ( ammo )
		{
			case 0:
				clipIndicator.texture  = ammo0 ;
				break;
			case 1:
				clipIndicator.texture  = ammo1 ;
				if ( unlimitedAmmo == true )
				{
					ammo  = 7;
					position1  = true;
					position2  = true;
					position3  = true;
					position4  = true;
					position5  = true;
					position6  = true;
				}
				break;
			case 2:
				clipIndicator.texture  = ammo2 ;
				break;
			case 3:
				clipIndicator.texture  = ammo3 ;
				break;
			case 4:
				clipIndicator.texture  = ammo4 ;
				break;
			case 5:
				clipIndicator.texture  = ammo5 ;
				break;
			case 6:
				clipIndicator.texture  = ammo6 ;
				break;
		}
	}

	/// <summary>
	/// Without a silencer, it enables the muzzle flash, restarts its animation at frame 0 and plays
	/// the loud shot. With a silencer, only the quiet shot sound plays.
	/// </summary>
	public virtual void Flash(  ) //Override
	{
		if ( silenced == false )
		{
			newMuzzleFlash.active  = true;
			newMuzzleAnimationScript.animationIndex  = 0;
			audio.PlayOneShot(gunShot);
		}
		else
		{
			audio.PlayOneShot(silencedGunShot);
		}
	}

	public virtual void EjectBullet(  ) //Override
	{
	}

	/// <summary>
	/// Same frame walk as ShellSpin, with rows 0.5 lower, so it uses a separate set of rows in the
	/// texture.
	/// </summary>
	public virtual IEnumerator BulletSpin( GameObject bullet, int fast  )
	{
		yield return new WaitForSeconds(0.02f);
		float j  = 0;
		float i;
		while ( j < 8 )
		{
			for ( i  = 0 ; i < 8 ; i  = i + 1 + fast )
			{
				bullet.renderer.material.SetTextureOffset ("_MainTex", new Vector2(0.125f * i, 0.5f + j * -0.0625f));
				yield return new WaitForSeconds(animationFrameTime);
			}
			j += 1;
		}
		j  = 0;
		while ( j < 8 )
		{
			for ( i  = 0 ; i < 8 ; i  = i + 2 )
			{
				bullet.renderer.material.SetTextureOffset ("_MainTex", new Vector2(0.125f * i, 0.5f + j * -0.0625f));
				yield return new WaitForSeconds(animationFrameTime);
			}
			j += 1;
		}
	}

	/// <summary>
	/// isFiring stays set 0.5 s after a shot, and slideHold 0.7 s.
	/// </summary>
	public virtual IEnumerator TriggerHold(  ) //Override
	{
		isFiring  = true;
		slideHold  = true;
		yield return new WaitForSeconds(0.5f);
		isFiring  = false;
		yield return new WaitForSeconds(0.2f);
		slideHold  = false;
	}

	public virtual void CheckSlide (  )
	{
		//Not needed
	}
	
	public virtual void SetFilteredTexture(  Texture2D newTexture ) {}
	
	/// <summary>
	/// Runs each frame of a held touch. It raycasts up to 5 units and acts on whichever named
	/// control is hit: spin the open cylinder, cock by sliding the hammer, drag the trigger while
	/// zoomed in, or drag rounds into the cylinder.
	/// </summary>
	public virtual void SlideTouch(  ) //Override
	{
		//Raycast from regular touch position
		Ray ray  = Camera.main.ScreenPointToRay (Input.mousePosition);
		RaycastHit hit  = new RaycastHit();
		if ( Physics.Raycast( ray , out hit , 5 ) )
		{
			//TOUCHPAD - Spin chamber
			if ( hit.collider.name == "SpinControl" )
			{				
				if ( spinPositionTouched == false )
				{
					spinPositionTouched  = true;
					// The first SpinControl hit of a touch sets the reference height. Moving below
					// it spins the cylinder once the chamber is open, and chamberSpinning stops a
					// second spin until the first ends.
					spinTouch  = hit.point.y;
				}
				if ( hit.point.y < spinTouch )
				{
					if ( chamberSpinning == false )
					{
						if ( chamberOut == true )
						{
							chamberSpinning  = true;
							StartCoroutine( SpinChamber (  ) );
						}
					}
				}
			}
			//TOUCHPAD - Cock Gun
			if ( hit.collider.name == "SlideControl" )
			{
				if ( slideOffsetCalc == false )
				{
					slideOffsetCalc  = true;
					originalSlideTouch  = hit.point;	
				}
				// Cocking needs the finger to move more than 0.0005 left and 0.0005 down since the
				// previous frame. hammerSoundHasTriggered tells the release code that a cock
				// happened during this drag.
				if ( hit.point.x < lastSlideTouch.x - 0.0005f ) //Going left
				{
					if ( hit.point.y < lastSlideTouch.y - 0.0005f ) //Going down
					{
						if ( isCocked == false )
						{
							hammerSoundHasTriggered  = true;
							isCocked  = true;
							audio.PlayOneShot(pullBack);
							if ( isSlowMo == true )
							{
								gunBody.animation.Play("ClickFast");
							}
							else
							{
								gunBody.animation.Play("ClickSlow");
							}
							if ( chambered == true )
							{
								TutorialStep( 2 );
							}
							else
							{
								TutorialStep( 3 );
							}
						}
					}
				}
				lastSlideTouch  = hit.point;
			}
			//TOUCHPAD - TRIGGER FOR SILENCER
			else if ( hit.collider.name == "TriggerControl" && zoomedIn == true )
			{
				slidingTrigger  = true;
				cameraControlScript.SetNavigate ( false );
				if ( triggerOffsetCalc == false )
				{
					triggerOffset  = hit.point.x;
					triggerOffsetCalc  = true;
				}
				// The trigger follows at half the finger's speed from its rest x. If the rest x
				// were -0.09, dragging 0.04 left gives -0.09 - 0.02 = -0.11, which is past -0.106
				// and fires.
				triggerCalc  = triggerReturnPosition + (( hit.point.x - triggerOffset ) / 2);
				
				// The trigger is only moved while it lies between -0.107 and its rest position, so
				// it never goes past either end.
				if ( triggerCalc > -0.107f && triggerCalc < triggerReturnPosition )
				{
					trigger.transform.position  = new Vector3(triggerCalc, trigger.transform.position.y, trigger.transform.position.z) ;
				}
				if ( triggerCalc < -0.106f ) //Pulled back
				{
					if ( triggerPulledBack == false )
					{
						triggerPulledBack  = true;
						if ( isBusy == false )
						{
							if ( zooming == false )
							{
								StartCoroutine( PrepFireGun (  ) );
							}
						}
					}
				}
				triggerSliding  = true;
			}
			//TOUCHPAD - RELOAD
			else if ( hit.collider.name == "ReloadControl" )
			{
				cameraControlScript.SetNavigate ( false );
				// The start x and the number of rounds are fixed once per drag. The release clears
				// reloadOffsetCalc so that the next drag measures again.
				if ( reloadOffsetCalc == false )
				{
					reloadOffset  = hit.point.x;
					if ( GUIControl6Move.guiTexture.HitTest( fingerPos ) )
					{
						bulletsToMove  = 6;
					}
					if ( GUIControl5Move.guiTexture.HitTest( fingerPos ) )
					{
						bulletsToMove  = 5;
					}
					if ( GUIControl4Move.guiTexture.HitTest( fingerPos ) )
					{
						bulletsToMove  = 4;
					}
					if ( GUIControl3Move.guiTexture.HitTest( fingerPos ) )
					{
						bulletsToMove  = 3;
					}
					if ( GUIControl2Move.guiTexture.HitTest( fingerPos ) )
					{
						bulletsToMove  = 2;
					}
					if ( GUIControl1Move.guiTexture.HitTest( fingerPos ) )
					{
						bulletsToMove  = 1;
					}
					reloadOffsetCalc  = true;
					slidingBullets  = true;
					
				}
				//Reload action issues with open chamber and close chamber swithing views works here
				if ( viewNormal == true )
				{
					// In the back view the drag is mirrored, so moving the finger toward the
					// cylinder still moves the rounds toward it.
					reloadCalc  = reloadReturnPosition.x + ( hit.point.x - reloadOffset );
				}
				else //FIX for load sliding wrong way
				{
					reloadCalc  = reloadReturnPosition.x - ( hit.point.x - reloadOffset );
				}
				// Rounds follow only while the drag is at or right of the rest x. Round k is
				// placed (k - 1) × distanceBetweenBullets behind the first, and only if it is
				// still ready and within bulletsToMove.
				if ( reloadCalc >= reloadReturnPosition.x ) //Going right
				{
					if ( bulletsToMove > 0 )
					{
						if ( load1Ready == true )
						{
							load1.transform.position  = new Vector3(reloadCalc, load1.transform.position.y, load1.transform.position.z);
						}
					}
					if ( bulletsToMove > 1 )
					{
						if ( load2Ready == true )
						{
							load2.transform.position  = new Vector3(reloadCalc - (distanceBetweenBullets), load2.transform.position.y, load2.transform.position.z);
						}
					}
					if ( bulletsToMove > 2 )
					{
						if ( load3Ready == true )
						{
							load3.transform.position  = new Vector3(reloadCalc - (2 * (distanceBetweenBullets) ), load3.transform.position.y, load3.transform.position.z);
						}
					}
					if ( bulletsToMove > 3 )
					{
						if ( load4Ready == true )
						{
							load4.transform.position  = new Vector3(reloadCalc - (3 * (distanceBetweenBullets) ), load4.transform.position.y, load4.transform.position.z);
						}
					}
					if ( bulletsToMove > 4 )
					{
						if ( load5Ready == true )
						{
							load5.transform.position  = new Vector3(reloadCalc - (4 * (distanceBetweenBullets) ), load5.transform.position.y, load5.transform.position.z);
						}
					}
					if ( bulletsToMove > 5 )
					{
						if ( load6Ready == true )
						{
							load6.transform.position  = new Vector3(reloadCalc - (5 * (distanceBetweenBullets) ), load6.transform.position.y, load6.transform.position.z);
						}
					}
					// A ready round whose x passes 0.108 counts as inserted. It plays its load
					// animation once, the fast version in slow motion, and AnimateShell records
					// it. Clearing the Ready flag stops it from triggering again.
					if ( load1.transform.position.x > 0.108f )
					{
						if ( load1Ready == true )
						{
							load1Ready  = false;
							if ( isSlowMo == true )
							{
								load1.animation.Rewind("LoadFast");
								load1.animation.Play("LoadFast");
							}
							else
							{
								load1.animation.Rewind("Load");
								load1.animation.Play("Load");
							}
							StartCoroutine( AnimateShell( load1 , 1 ) );
						}
					}
					if ( load2.transform.position.x > 0.108f )
					{
						if ( load2Ready == true )
						{
							load2Ready  = false;
							if ( isSlowMo == true )
							{
								load2.animation.Rewind("LoadFast");
								load2.animation.Play("LoadFast");
							}
							else
							{
								load2.animation.Rewind("Load");
								load2.animation.Play("Load");
							}
							StartCoroutine( AnimateShell( load2 , 2 ) );
						}
					}
					if ( load3.transform.position.x > 0.108f )
					{
						if ( load3Ready == true )
						{
							load3Ready  = false;
							if ( isSlowMo == true )
							{
								load3.animation.Rewind("LoadFast");
								load3.animation.Play("LoadFast");
							}
							else
							{
								load3.animation.Rewind("Load");
								load3.animation.Play("Load");
							}
							StartCoroutine( AnimateShell( load3 , 3 ) );
						}
					}
					if ( load4.transform.position.x > 0.108f )
					{
						if ( load4Ready == true )
						{
							load4Ready  = false;
							if ( isSlowMo == true )
							{
								load4.animation.Rewind("LoadFast");
								load4.animation.Play("LoadFast");
							}
							else
							{
								load4.animation.Rewind("Load");
								load4.animation.Play("Load");
							}
							StartCoroutine( AnimateShell( load4 , 4 ) );
						}
					}
					if ( load5.transform.position.x > 0.108f )
					{
						if ( load5Ready == true )
						{
							load5Ready  = false;
							if ( isSlowMo == true )
							{
								load5.animation.Rewind("LoadFast");
								load5.animation.Play("LoadFast");
							}
							else
							{
								load5.animation.Rewind("Load");
								load5.animation.Play("Load");
							}
							StartCoroutine( AnimateShell( load5 , 5 ) );
						}
					}
					if ( load6.transform.position.x > 0.108f )
					{
						if ( load6Ready == true )
						{
							load6Ready  = false;
							if ( isSlowMo == true )
							{
								load6.animation.Rewind("LoadFast");
								load6.animation.Play("LoadFast");
							}
							else
							{
								load6.animation.Rewind("Load");
								load6.animation.Play("Load");
							}
							TutorialStep( 5 );
							StartCoroutine( AnimateShell( load6 , 6 ) );	
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Ejects every case in the cylinder. It shows one unload object per case, draws the first
	/// spentShellsInChamber of them with the spent-case row, and schedules the drop sounds. It then
	/// empties the gun and sets all six loads ready at rest, so the cylinder can be refilled from
	/// zero.
	/// </summary>
	public virtual IEnumerator UnloadShells(  ) //Override
	{
		unloadingShells  = true;
		switch ( shellsInChamber )
		{
			case 1:
				unload1.active  = true;
				unload2.active  = false;
				unload3.active  = false;
				unload4.active  = false;
				unload5.active  = false;
				unload6.active  = false;
				break;
			case 2:
				unload1.active  = true;
				unload2.active  = true;
				unload3.active  = false;
				unload4.active  = false;
				unload5.active  = false;
				unload6.active  = false;
				break;
			case 3:
				unload1.active  = true;
				unload2.active  = true;
				unload3.active  = true;
				unload4.active  = false;
				unload5.active  = false;
				unload6.active  = false;
				break;
			case 4:
				unload1.active  = true;
				unload2.active  = true;
				unload3.active  = true;
				unload4.active  = true;
				unload5.active  = false;
				unload6.active  = false;
				break;
			case 5:
				unload1.active  = true;
				unload2.active  = true;
				unload3.active  = true;
				unload4.active  = true;
				unload5.active  = true;
				unload6.active  = false;
				break;
			case 6:
				unload1.active  = true;
				unload2.active  = true;
				unload3.active  = true;
				unload4.active  = true;
				unload5.active  = true;
				unload6.active  = true;
				break;
		}
		unload1.renderer.material.SetTextureOffset ("_MainTex", Vector2.zero);
		unload2.renderer.material.SetTextureOffset ("_MainTex", Vector2.zero);
		unload3.renderer.material.SetTextureOffset ("_MainTex", Vector2.zero);
		unload4.renderer.material.SetTextureOffset ("_MainTex", Vector2.zero);
		unload5.renderer.material.SetTextureOffset ("_MainTex", Vector2.zero);
		unload6.renderer.material.SetTextureOffset ("_MainTex", Vector2.zero);
		switch ( spentShellsInChamber )
		{
			case 1:
				// A row offset of -0.0625 selects the spent-case image; the others keep offset
				// zero and look live.
				unload1.renderer.material.SetTextureOffset ("_MainTex", new Vector2(0,-0.0625f));
				break;
			case 2:
				unload1.renderer.material.SetTextureOffset ("_MainTex", new Vector2(0,-0.0625f));
				unload2.renderer.material.SetTextureOffset ("_MainTex", new Vector2(0,-0.0625f));
				break;
			case 3:
				unload1.renderer.material.SetTextureOffset ("_MainTex", new Vector2(0,-0.0625f));
				unload2.renderer.material.SetTextureOffset ("_MainTex", new Vector2(0,-0.0625f));
				unload3.renderer.material.SetTextureOffset ("_MainTex", new Vector2(0,-0.0625f));
				break;
			case 4:
				unload1.renderer.material.SetTextureOffset ("_MainTex", new Vector2(0,-0.0625f));
				unload2.renderer.material.SetTextureOffset ("_MainTex", new Vector2(0,-0.0625f));
				unload3.renderer.material.SetTextureOffset ("_MainTex", new Vector2(0,-0.0625f));
				unload4.renderer.material.SetTextureOffset ("_MainTex", new Vector2(0,-0.0625f));
				break;
			case 5:
				unload1.renderer.material.SetTextureOffset ("_MainTex", new Vector2(0,-0.0625f));
				unload2.renderer.material.SetTextureOffset ("_MainTex", new Vector2(0,-0.0625f));
				unload3.renderer.material.SetTextureOffset ("_MainTex", new Vector2(0,-0.0625f));
				unload4.renderer.material.SetTextureOffset ("_MainTex", new Vector2(0,-0.0625f));
				unload5.renderer.material.SetTextureOffset ("_MainTex", new Vector2(0,-0.0625f));
				break;
			case 6:
				unload1.renderer.material.SetTextureOffset ("_MainTex", new Vector2(0,-0.0625f));
				unload2.renderer.material.SetTextureOffset ("_MainTex", new Vector2(0,-0.0625f));
				unload3.renderer.material.SetTextureOffset ("_MainTex", new Vector2(0,-0.0625f));
				unload4.renderer.material.SetTextureOffset ("_MainTex", new Vector2(0,-0.0625f));
				unload5.renderer.material.SetTextureOffset ("_MainTex", new Vector2(0,-0.0625f));
				unload6.renderer.material.SetTextureOffset ("_MainTex", new Vector2(0,-0.0625f));
				break;
		}
		// The counts are passed by value before being reset below, so the sounds still use the
		// numbers from before the unload.
		StartCoroutine( UnloadShellSounds( shellsInChamber , spentShellsInChamber ) );
		shellsInChamber  = 0;
		spentShellsInChamber  = 0;
		ammo  = 0;
		position1  = false;
		position2  = false;
		position3  = false;
		position4  = false;
		position5  = false;
		position6  = false;
		load1.renderer.material.SetTextureOffset ("_MainTex", Vector2.zero);
		load2.renderer.material.SetTextureOffset ("_MainTex", Vector2.zero);
		load3.renderer.material.SetTextureOffset ("_MainTex", Vector2.zero);
		load4.renderer.material.SetTextureOffset ("_MainTex", Vector2.zero);
		load5.renderer.material.SetTextureOffset ("_MainTex", Vector2.zero);
		load6.renderer.material.SetTextureOffset ("_MainTex", Vector2.zero);
		load1.transform.position  = reloadReturnPosition;
		load2.transform.position  = reloadReturnPosition - new Vector3 (distanceBetweenBullets,0,0);
		load3.transform.position  = reloadReturnPosition - new Vector3 (2 * (distanceBetweenBullets),0,0);
		load4.transform.position  = reloadReturnPosition - new Vector3 (3 * (distanceBetweenBullets),0,0);
		load5.transform.position  = reloadReturnPosition - new Vector3 (4 * (distanceBetweenBullets),0,0);
		load6.transform.position  = reloadReturnPosition - new Vector3 (5 * (distanceBetweenBullets),0,0);
		load1.active  = true;
		load2.active  = true;
		load3.active  = true;
		load4.active  = true;
		load5.active  = true;
		load6.active  = true;
		load1Ready  = true;
		load2Ready  = true;
		load3Ready  = true;
		load4Ready  = true;
		load5Ready  = true;
		load6Ready  = true;
		unloadParent.animation.Play("Unload");
		clipIndicator.texture  = ammo0 ;
		// unloadingShells stays set for 1 s, which blocks the tilt check from restarting the
		// unload while the Unload animation plays.
		yield return new WaitForSeconds(1);
		unloadingShells  = false;
	}

	/// <summary>
	/// After 1 s it plays one sound per case, spent cases first, each one of three random
	/// empty-case sounds. The remaining live rounds play the full-shell sound. The first gap is
	/// random from 0 to 0.2 s and later gaps from 0 to 0.3 s.
	/// </summary>
	public virtual IEnumerator UnloadShellSounds( int shells , int spent  ) //Override
	{
		yield return new WaitForSeconds(1);
		float randomWaitTime  = Random.Range(0, 0.2f);
		int shellReference = 0;
		for ( int i  = 0 ; i < shells ; i ++ )
		{
			if ( spent > 0 )
			{
				shellReference  = Random.Range(0,3);
				switch ( shellReference )
				{
					case 0:
						audio.PlayOneShot(shellEmpty);
						break;
					case 1:
						audio.PlayOneShot(shellEmpty2);;
						break;
					case 2:
						audio.PlayOneShot(shellEmpty3);
						break;
				}
				spent --;
			}
			else
			{
				audio.PlayOneShot(shellFull);
			}
			yield return new WaitForSeconds(randomWaitTime);
			randomWaitTime  = Random.Range(0, 0.3f);
		}
	}
	
	//Runs the spinning chamber and sets the chamber position
	public virtual IEnumerator SpinChamber(  ) //Override
	{
		// The integer Random.Range excludes its upper bound, so this gives a slot from 1 to 6, and
		// the next shot advances from there.
		chamberPosition  = Random.Range(1,7);
		audio.PlayOneShot(spinChamberSound);
		float spinIndex = 0;
		int incrementRef  = 0;
		// i goes from 0 to 6 inclusive, so there are 7 passes over the images, 42 image steps at
		// 0.016 s each.
		for ( float i  = 0 ; i <= 6; i ++ )
		{
			foreach ( GameObject frame in chamberFramesOS )
			{
				frame.renderer.enabled  = false;
				chamberFramesOS[( incrementRef + 1 ) % 6 ].renderer.enabled  = true;
				incrementRef ++;
				yield return new WaitForSeconds(0.016f);
			}
		}
		chamberSpinning  = false;
	}

	/// <summary>
	/// Keeps slidingBullets set for 1 s after a drag release. In slow motion the wait is 1 × 0.25 ×
	/// 2 = 0.5 s of game time.
	/// </summary>
	public virtual IEnumerator ReloadHold(  ) //Override
	{
		if ( isSlowMo == true )
		{
			yield return new WaitForSeconds(1 * slowMoFactor * 2);
		}
		else
		{
			yield return new WaitForSeconds(1.0f);			
		}
		slidingBullets  = false;
	}

	/// <summary>
	/// Stores the step and sets the hint box image and position for it. Positions are viewport
	/// fractions from 0 to 1, and the hammer and trigger hints have separate positions for the back
	/// view. Fades run only while the tutorial is on.
	/// </summary>
	public virtual void TutorialStep( int newStep  ) //Override
	{
		tutorialStep  = newStep;
		switch ( tutorialStep )
		{
			case 1:
				//Box position
				tutorialText.transform.position  = new Vector3(0.2995f,0.1729f,0);
				tutorialText.texture  = tutorialStep1 ;
				//Hammer
				if ( viewNormal == true )
				{
					TutorialHammer.transform.position  = new Vector3(0.1077f,0.6639f,0);
					TutorialHammer.texture  = slideHammer ;
				}
				else
				{
					TutorialHammer.transform.position  = new Vector3(0.6726f,0.6852f,0);
					TutorialHammer.texture  = slideHammerReverse ;
				}
				if ( isTutorialOn == true )
				{
					if ( TutorialHammer.enabled == false )
					{
						StartCoroutine( FadeIn( TutorialHammer ) );
					}
					if ( TutorialChamber.enabled == true )
					{
						StartCoroutine( FadeOut( TutorialChamber ) );
					}
					if ( TutorialArrow.enabled == true )
					{
						StartCoroutine( FadeOut( TutorialArrow ) );
					}
					if ( TutorialTrigger.enabled == true )
					{
						StartCoroutine( FadeOut( TutorialTrigger ) );
					}
				}
				break;
			case 2:
				//Box position
				tutorialText.transform.position  = new Vector3(0.2995f,0.1729f,0);
				//Tutorial box texture
				tutorialText.texture  = tutorialStep2 ;
				//Trigger
				if ( viewNormal == true )
				{
					TutorialTrigger.transform.position  = new Vector3(0.3396f,0.3158f,0);
				}
				else
				{
					TutorialTrigger.transform.position  = new Vector3(0.4696f,0.3158f,0);
				}	
				if ( isTutorialOn == true )
				{
					if ( TutorialHammer.enabled == true )
					{
						StartCoroutine( FadeOut( TutorialHammer ) );
					}
					if ( TutorialArrow.enabled == true )
					{
						StartCoroutine( FadeOut( TutorialArrow ) );
					}
					if ( TutorialChamber.enabled == true )
					{
						StartCoroutine( FadeOut( TutorialChamber ) );
					}
					// skipOne lets a shot fired in step 1 move to step 2 without fading the
					// trigger hint in again.
					if ( skipOne == false )
					{
						if ( TutorialTrigger.enabled == false )
						{
							StartCoroutine( FadeIn( TutorialTrigger ) );
						}
					}
					else
					{
						skipOne  = false;
					}
				}
				break;
			case 3:
				//Box position
				tutorialText.transform.position  = new Vector3(0.2995f,0.1729f,0);
				tutorialText.texture  = tutorialStep3 ;
				if ( isTutorialOn == true )
				{
					if ( TutorialHammer.enabled == true )
					{
						StartCoroutine( FadeOut( TutorialHammer ) );
					}
					if ( TutorialTrigger.enabled == true )
					{
						StartCoroutine( FadeOut( TutorialTrigger ) );
					}
					if ( TutorialChamber.enabled == false )
					{
						StartCoroutine( FadeIn( TutorialChamber ) );
					}
				}
				break;
			case 4:
				//Box position
				tutorialText.transform.position  = new Vector3(0.3704f,0.3897f,0);
				tutorialText.texture  = tutorialStep4 ;
				TutorialArrow.transform.position  = new Vector3(0.2987f,0.2426f,0);
				arrowDestination  = 0.6879f;
				if ( isTutorialOn == true )
				{
					if ( TutorialArrow.enabled == false )
					{
						StartCoroutine( FadeIn( TutorialArrow ) );
						// arrowAnimating keeps AnimateArrow from running twice when step 4 is
						// entered again.
						if ( arrowAnimating == false ) 
						{
							StartCoroutine( AnimateArrow () );
						}
					}
					if ( TutorialHammer.enabled == true )
					{
						StartCoroutine( FadeOut( TutorialHammer ) );
					}
					if ( TutorialTrigger.enabled == true )
					{
						StartCoroutine( FadeOut( TutorialTrigger ) );
					}
					if ( TutorialChamber.enabled == true )
					{
						StartCoroutine( FadeOut( TutorialChamber ) );
					}
				}
				break;
			case 5:
				//Box position
				tutorialText.transform.position  = new Vector3(0.2995f,0.1729f,0);
				tutorialText.texture  = tutorialStep5 ;
				if ( isTutorialOn == true )
				{
					if ( TutorialArrow.enabled == true )
					{
						StartCoroutine( FadeOut( TutorialArrow ) );
					}
					if ( TutorialChamber.enabled == false )
					{
						StartCoroutine( FadeIn( TutorialChamber ) );
					}
					if ( TutorialHammer.enabled == true )
					{
						StartCoroutine( FadeOut( TutorialHammer ) );
					}
					if ( TutorialTrigger.enabled == true )
					{
						StartCoroutine( FadeOut( TutorialTrigger ) );
					}
				}
				break;
		}
	}

	/// <summary>
	/// Starts the texture at alpha 0 and raises it by 0.025 each frame until it reaches 0.5, about
	/// 20 frames, then sets it to exactly 0.5.
	/// </summary>
	public virtual IEnumerator FadeIn( GUITexture fadeIn  ) //Override
	{
		fadeIn.color  = new Color ( fadeIn.color.r, fadeIn.color.g, fadeIn.color.b, 0);
		fadeIn.enabled  = true;
		float i  = 0;
		while ( i < 0.5f )
		{
			float j  = i;
			Color color  = fadeIn.color;
			color.a  = j;
			fadeIn.color  = color;
			yield return null;
			i += 0.025f;
		}
		float t  = 0.5f;
		Color color2  = fadeIn.color;
		color2.a  = t;
		fadeIn.color  = color2;
	}

	/// <summary>
	/// Lowers alpha from 0.5 by 0.025 each frame, then disables the texture and sets its alpha back
	/// to 0.5 while it is hidden.
	/// </summary>
	public virtual IEnumerator FadeOut( GUITexture fadeOut  ) //Override
	{
		for ( float i  = 0.5f ; i > 0 ; i -= 0.025f )
		{
			float j  = i;
			Color color  = fadeOut.color;
			color.a  = j;
			fadeOut.color  = color;
			yield return null;
		}
		fadeOut.enabled  = false;
		float t  = 0.5f;
		Color color2  = fadeOut.color;
		color2.a  = t;
		fadeOut.color  = color2;
	}

	/// <summary>
	/// Fetches the camera control and muzzle animation components and hides the muzzle flash under
	/// the gun body. Start and the input handlers use these fields, so they must be set before
	/// then.
	/// </summary>
	public virtual void Main(  ) //Override
	{
		cameraControlScript  = (SW357CameraControl) mainCamera.GetComponent( typeof( SW357CameraControl ) );
		newMuzzleAnimationScript  = (AnimatedTextureUV) newMuzzleFlash.GetComponent( typeof( AnimatedTextureUV ) );
		newMuzzleFlash.active  = false;
		newMuzzleFlash.transform.parent  = gunBody.transform;
	}

}
