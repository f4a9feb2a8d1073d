/*
 * Runs an interactive handgun model driven by one pointer (mouse button 0) and the accelerometer.
 * On each press, Update hit-tests GUI textures for menu, zoom, fire and reload buttons, and
 * raycasts into the scene so the user can drag the slide, trigger, decocker and hammer. Shared
 * fields such as ammo, chambered, isCocked, decockerUp, topLock and needsBump hold the gun's
 * state. Every shot, whether from the fire button, a tapped or dragged trigger, or a shake in
 * FixedUpdate, goes through PrepFireGun and FireGun and then triggerHold. Coroutines animate the
 * camera, zoom, side flip, ejected shells and tutorial overlays, and most of their waits scale
 * with slowMoFactor. No input is handled until the first mouse-up sets firstTouch.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class M9Constructor
 : MonoBehaviour
{
	public GameObject gunBody;
	public GameObject gunFront;
	public GameObject gunBack;
	public GameObject slideOtherSide;
	public GameObject slide;
	public GameObject trigger;
	public GameObject innerBarrel;
	public GameObject innerBarrelOtherSide;
	public GameObject magazineBullet;
	public GameObject ejectionBullet;
	public GameObject clipRelease;
	public GameObject decocker;
	public GameObject decockerOtherSide;
	public GameObject decockerControlCollider;
	public GameObject hammerControlCollider;
	public GameObject TouchPad;
	public GameObject newMuzzleFlash;
	public GameObject clipFull;
	public GameObject magazineOtherSide;
	public Camera mainCamera;
	/// <summary>
	/// Pointer position captured on mouse-down. Every Check* method hit-tests its GUI texture
	/// against this stored value, not the live pointer.
	/// </summary>
	private Vector3 fingerPos;
	/// <summary>
	/// Stays false until the first mouse-up. That release only sets this flag, and until then the
	/// Escape, Menu and pointer handlers in Update all do nothing.
	/// </summary>
	public bool firstTouch = false;
	/// <summary>
	/// Current tutorial stage, set through TutorialStep. AnimateArrow keeps running only while this
	/// equals 1.
	/// </summary>
	public int tutorialStep = 1;
	public bool isTutorialOn = false;
	public bool arrowAnimating = false;
	/// <summary>
	/// Viewport x that AnimateArrow eases the tutorial arrow toward. TutorialStep(1) picks 0.12 for
	/// the front view and 0.76 for the far side.
	/// </summary>
	public float arrowDestination = 0;
	/// <summary>
	/// True while the camera looks at the front side. ToggleOtherSide flips it and swaps which half
	/// of the renderers is shown.
	/// </summary>
	public bool viewNormal = true;
	/// <summary>
	/// Cleared by tutorial step 3 and set by the first FireGun while the tutorial is on, so
	/// TriggerFade runs once per visit to step 3.
	/// </summary>
	public bool firstBulletFired = false;
	/// <summary>
	/// Z offset that Update adds to originalCameraPosition. ToggleOtherSide sets it to 1.72
	/// mid-flip, 3.5 on the far side and 0 on the front.
	/// </summary>
	public float viewDifferentOffset = 0;
	/// <summary>
	/// Y lift used only by the front-view lerps in Update. ToggleOtherSide raises it to 0.175
	/// during a flip and then returns it to 0.
	/// </summary>
	public float viewHeightJumpOffset = 0;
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
	public GUITexture GUIPanelBottom;
	public GUITexture GUIOtherSide;
	public GUITexture slowMoGUI;
	public Texture2D slowMo2DTexture;
	public Texture2D fastMo2DTexture;
	public GUITexture unlimitedAmmoGUI;
	public Texture2D unlimitedAmmoTexture;
	public Texture2D limitedAmmoTexture;
	public GUITexture thumbstickControlGUI;
	public Texture2D regularControlTexture;
	public Texture2D invertedControlTexture;
	public Texture2D unfilteredTexture;
	public Texture2D filtered512;
	public GUITexture silencerAttachedGUI;
	public Texture2D silencerAttachedTexture;
	public Texture2D silencerDetachedTexture;
	public GUITexture tutorialText;
	public Texture2D tutorialStep1;
	public Texture2D tutorialStep2;
	public Texture2D tutorialStep3;
	public Texture2D tutorialStep4;
	public Texture2D tutorialStep5;
	public GUITexture TutorialArrow;
	public GUITexture TutorialTrigger;
	public GUITexture TutorialSafety;
	public Texture2D safetyNormalTexture;
	public Texture2D safetyOtherSideTexture;
	/// <summary>
	/// True while the hammer is back. A full slide pull or a hammer drag sets it; ReleaseHammer,
	/// lowering the decocker and FireEmpty clear it. PrepFireGun reads it to decide whether to play
	/// HammerBack first.
	/// </summary>
	public bool isCocked = false;
	public Transform cameraTransform;
	/// <summary>
	/// Magazine count display. UpdateClip chooses its texture, and ToggleOtherSide mirrors its x
	/// scale when the view flips.
	/// </summary>
	public GUITexture clipIndicator;
	public Texture2D ammoBumpReverse;
	public Texture2D ammoBump;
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
	private int downX = 0;
	private int downY = 0;
	private int upX = 0;
	private int upY = 0;
	private int mouseX = 0;
	private int mouseY = 0;
	private float touch1 = 0;
	private float touch2 = 0;
	private float touch3 = 0;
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
	public AudioClip safety;
	public AudioClip hammerBack;
	public bool isSettingsMenu = false;
	public bool isAccessoriesMenu = false;
	public bool isSwiping = false;
	public bool isFiring = false;
	public bool isBusy = false;
	public bool userSliding = false;
	public bool triggerSliding = false;
	public bool chambered = false;
	public bool unlimitedAmmo = false;
	public bool regularThumbstick = false;
	public bool triggerPulledBack = false;
	public bool silenced = false;
	public bool textureFiltered = false;
	public bool slideHold = false;
	public bool movingToOtherSide = false;
	/// <summary>
	/// Rounds left in the magazine, from 0 to 15. The round in the chamber is tracked separately by
	/// chambered, so racking or firing moves one round from here into the chamber.
	/// </summary>
	public int ammo = 15;
	/// <summary>
	/// World x of the first slide hit in the current drag. slideCalc is measured from it, so the
	/// slide moves by the finger's travel rather than jumping to the finger.
	/// </summary>
	public float slideOffset;
	/// <summary>
	/// Proposed slide x for this frame. Update treats a value below -0.165 as a full pull, and
	/// mouse-up uses it to set the release volume.
	/// </summary>
	public float slideCalc;
	/// <summary>
	/// Resting world x of the slide, cached in Start. The slide snaps back to this value and never
	/// moves past it.
	/// </summary>
	public float slideReturnPosition = 0;
	/// <summary>
	/// True once slideOffset has been captured for the current drag. ReturnSlide and an incomplete
	/// release clear it so the next drag records a fresh start point.
	/// </summary>
	public bool slideOffsetCalc = false;
	/// <summary>
	/// Trigger counterparts of the slide drag fields. triggerOffsetCalc is cleared on every
	/// mouse-up.
	/// </summary>
	public float triggerOffset;
	public float triggerCalc;
	public float triggerReturnPosition = 0;
	public float localTriggerReturnPosition = 0;
	public bool triggerOffsetCalc = false;
	/// <summary>
	/// Latches the full-pull event so Update handles it only once per drag. Mouse-up reads it to
	/// decide between chambering a round and simply snapping the slide back.
	/// </summary>
	public bool hammerSoundHasTriggered = false;
	/// <summary>
	/// Set when Reload drops the magazine. The next reload tap or shake calls Bump, which seats a
	/// full magazine and clears the flag first.
	/// </summary>
	public bool needsBump = false;
	/// <summary>
	/// 1 normally and 0.25 in slow motion, matching Time.timeScale. WaitForSeconds runs on scaled
	/// time, so a wait of 0.1 * 0.25 game seconds still lasts 0.1 real seconds. Lerp rates divide
	/// Time.deltaTime by this factor for the same reason.
	/// </summary>
	public float slowMoFactor = 0;
	public float inputAcceleration = 0;
	/// <summary>
	/// Low-pass filtered accelerometer axes. FixedUpdate subtracts these from the raw reading so
	/// that only sudden jolts count as a shake.
	/// </summary>
	public float myAccelerometer1 = 0;
	public float myAccelerometer2 = 0;
	public float myAccelerometer3 = 0;
	/// <summary>
	/// Time of the last shake that was acted on. Shakes closer together than 0.5 s are ignored.
	/// </summary>
	public float lastTime = 0;
	public bool zooming = false;
	public bool zoomedIn = false;
	public bool zoomedOut = false;
	public bool isSlowMo = false;
	/// <summary>
	/// True after the last round fires with the slide locked back. It makes reload and bump play
	/// their Toplock animations, and it shifts slide drags by topLockOffset.
	/// </summary>
	public bool topLock = false;
	public int zoomDirection = 0;
	public int zoomPivot = 0;
	/// <summary>
	/// Next pooled object to use, cycling 1 to 6. EjectShell and EjectBullet advance these
	/// counters.
	/// </summary>
	public int ejectShellReference = 1;
	public int ejectBulletReference = 1;
	public float topLockOffset = 0;
	/// <summary>
	/// Delay between sprite frames in ShellSpin and BulletSpin. It is 0.016 at start, 0.008 in slow
	/// motion and 0.02 after slow motion is turned off.
	/// </summary>
	public float animationFrameTime = 0.016f;
	public Vector3 originalCameraPosition = new Vector3();
	public M9CameraControl cameraControlScript;
	public AnimatedTextureUV newMuzzleAnimationScript;
	public bool decockerTouched = false;
	public float decockerTouchPosition = 0;
	public bool decockerUp = false;
	public float decockerOffset = 0;
	public float decockerRotation = 0;
	public float lastDecockerRotation = 0;
	public bool hammerTouched = false;
	public float hammerTouchPosition = 0;
	/// <summary>
	/// Set when the hammer is cocked by hand while the decocker is down. The next mouse-up then
	/// starts ReleaseHammer.
	/// </summary>
	public bool releaseHammerOnUp;
	public float speed = 5f;
	public Vector3 swipeVector = Vector3.zero;
	public float deceleration = 0.8f;
	public GameObject ejectShell1;
	public GameObject ejectShell2;
	public GameObject ejectShell3;
	public GameObject ejectShell4;
	public GameObject ejectShell5;
	public GameObject ejectShell6;
	public GameObject ejectBullet1;
	public GameObject ejectBullet2;
	public GameObject ejectBullet3;
	public GameObject ejectBullet4;
	public GameObject ejectBullet5;
	public GameObject ejectBullet6;

	/// <summary>
	/// Ends the analytics session when the app pauses, allowing it to continue if resumed within
	/// 120000 ms, and starts a session again when the app resumes.
	/// </summary>
	public virtual void  OnApplicationPause( bool paused  )
	{
		if( paused == true )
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
	/// Resets the gun to a known state each time the scene starts: full magazine, nothing dragged,
	/// menus hidden and normal time scale.
	/// </summary>
	public virtual void  Start (  )
	{
		FlurryAndroid.onPageView();
		
		FlurryAndroid.logEvent("Launched Gun - M9Beretta",false);
		originalCameraPosition = mainCamera.transform.position;
		slowMoGUI.texture = fastMo2DTexture;
		ammo = 15;
		unlimitedAmmo = false;
		userSliding = false;
		triggerSliding = false;
		triggerPulledBack = false;
		// ClampForever makes gun animations hold their last frame, so a slide or hammer pose stays
		// put after its clip ends. SlideTouch switches to Once while dragging, and mouse-up
		// restores this mode.
		gunBody.animation.wrapMode = WrapMode.ClampForever;
		// Must run before any drag, because SlideTouch and mouse-up compare against the rest
		// positions captured here from the transforms as placed in the scene.
		cacheReturnPosition();
		cameraTransform = mainCamera.transform;
		isSettingsMenu = false;
		settingsMenuGUI.enabled = false;
		slowMoGUI.enabled = false;
		unlimitedAmmoGUI.enabled = false;
		thumbstickControlGUI.enabled = false;
		// PlayerPrefs.GetFloat returns 0 when the key has never been saved, so a first run falls
		// through to the regular direction. Only a stored -1 selects inverted.
		float thumbDir = PlayerPrefs.GetFloat("thumbstickDirection");
		
		if( thumbDir == -1f )
		{
			cameraControlScript.thumbstickDirection = -1f;
			thumbstickControlGUI.texture = invertedControlTexture;
			regularThumbstick = false;
		}
		else
			{
				cameraControlScript.thumbstickDirection = 1;
				thumbstickControlGUI.texture = regularControlTexture;
				regularThumbstick = true;
			}
		animationFrameTime = 0.016f;
		// Parent new muzzle flash to the barrel
		newMuzzleFlash.transform.parent = gunFront.transform;
		// Time.timeScale is global and persists across scene loads. It is set back to 1 together
		// with slowMoFactor so that waits and lerps start unscaled.
		Time.timeScale = 1;
		slowMoFactor = 1f;
	}
	
	/// <summary>
	/// Records the rest poses. The slide and trigger are stored in world x for the drag limits in
	/// SlideTouch, the trigger also in local x for the snap-back on mouse-up, and the decocker
	/// angle as the base for its next drag.
	/// </summary>
	public virtual void  cacheReturnPosition (  )
	{
		slideReturnPosition = slide.transform.position.x;
		localTriggerReturnPosition = trigger.transform.localPosition.x;
		triggerReturnPosition = trigger.transform.position.x;
		lastDecockerRotation = decocker.transform.localEulerAngles.z;
	}
	
	/// <summary>
	/// Detects a shake by comparing raw acceleration with its filtered average, then either fires
	/// or seats a dropped magazine.
	/// </summary>
	public virtual void  FixedUpdate (  )
	{
		// Exponential moving average with weight 0.1. If x jumps from 0 to 3, the filter moves to
		// 0.3 and xx becomes 2.7, so a sudden jolt passes the 2.2 threshold while slow tilting
		// does not.
		myAccelerometer1 = Input.acceleration.x * 0.1f + (myAccelerometer1 * (1.0f-0.1f));
		myAccelerometer2 = Input.acceleration.y * 0.1f + (myAccelerometer2 * (1.0f-0.1f));
		myAccelerometer3 = Input.acceleration.z * 0.1f + (myAccelerometer3 * (1.0f-0.1f));
		float xx = Input.acceleration.x - myAccelerometer1;
		float yy = Input.acceleration.y - myAccelerometer2;
		float zz = Input.acceleration.z - myAccelerometer3;
		float totalAccelerationVectorMagnitude  = Mathf.Sqrt( ( xx * xx ) + ( yy * yy ) + ( zz * zz ) );
		
		if( totalAccelerationVectorMagnitude >= 2.2f )
		{
			if( Time.time > ( lastTime + 0.5f ) )
			{
				// With no magazine waiting to be seated, a shake fires, but only when neither
				// triggerHold nor a reload or menu toggle is in progress. FireFromButton does not
				// change needsBump, so only one of these branches runs per shake.
				if( needsBump == false )
					if( isFiring == false )
						if( isBusy == false )
							FireFromButton();
				if( needsBump == true )
				{
					needsBump = false;
					Bump();
				}
				lastTime = Time.time;
			}
		}
	}
	
	/// <summary>
	/// Eases the camera toward the target for the current view, handles the hardware Escape and
	/// Menu keys, detects a completed slide pull, and dispatches pointer down, up and hold.
	/// </summary>
	public virtual void  Update (  )
	{
		if( viewNormal == false )
		{
			// On the far side only z is eased, at 25 times deltaTime divided by slowMoFactor, so
			// the move keeps the same real-time speed in slow motion.
			if( mainCamera.transform.position.z != ( originalCameraPosition.z + viewDifferentOffset ) )
			{
				float tempCamPosZ = Mathf.Lerp( cameraTransform.position.z, ( originalCameraPosition.z + viewDifferentOffset ), ( Time.deltaTime * 25 / slowMoFactor ) );
				Vector3 tempCamPos = cameraTransform.position;
				tempCamPos.z = tempCamPosZ;
				cameraTransform.position = tempCamPos;
			}
		}
		else
			{
				// Front-view targets: the base position when not zoomed, 0.23 to the right when
				// zoomed out, and a fixed small offset when zoomed in. Zoom animates the same
				// targets.
				if( zoomedIn == false )
				{
					if( zoomedOut == false )
					{
						if( silenced == false )
							if( mainCamera.transform.position != ( originalCameraPosition + new Vector3( 0, 0, viewDifferentOffset ) ) )
								cameraTransform.position = Vector3.Lerp( cameraTransform.position, originalCameraPosition + new Vector3( 0, viewHeightJumpOffset, viewDifferentOffset ), ( Time.deltaTime * 25 / slowMoFactor ) );
					}
					else
						{
							if( mainCamera.transform.position != ( originalCameraPosition + new Vector3( 0.23f, 0, viewDifferentOffset ) ) )
								cameraTransform.position = Vector3.Lerp( cameraTransform.position, originalCameraPosition + new Vector3( 0.23f, viewHeightJumpOffset, viewDifferentOffset ), ( Time.deltaTime * 25 / slowMoFactor ) );
						}
				}
				else
					{
						if( zoomedIn == true )
						{
							if( mainCamera.transform.position != ( originalCameraPosition + new Vector3( -0.0537082f, 0.0449276f, viewDifferentOffset ) ) )
								cameraTransform.position = Vector3.Lerp( cameraTransform.position, originalCameraPosition + new Vector3( -0.0537082f, 0.0449276f, viewDifferentOffset ), ( Time.deltaTime * 25 / slowMoFactor ) );
						}
					}
			}
		// Returns to gun selection by saving the target scene name under LoadLevel and loading the
		// Loading scene. Time scale is reset first, since it would otherwise carry into the next
		// scene.
		if( Input.GetKeyUp( KeyCode.Escape ) )
			if( firstTouch == true )
			{
				Time.timeScale = 1;
				PlayerPrefs.SetString( "LoadLevel", "GunSelection3" );
				audio.PlayOneShot( menuSound1 );
				Application.LoadLevel( "Loading" );
			}

		if( Input.GetKeyUp( KeyCode.Menu ) )
			if( firstTouch == true )
			{
				audio.PlayOneShot( menuSound1 );
				StartCoroutine( ToggleSettings() );
			}

		// Full pull detection, which runs once per drag because of hammerSoundHasTriggered. It
		// cocks the hammer, pins the slide at its rearmost -0.168, and ejects a live round if one
		// was already chambered. Chambering itself waits for mouse-up.
		if( userSliding == true )
		if( slideCalc < -0.165f )
		if(hammerSoundHasTriggered == false )
			{
				isCocked = true;
				if( decockerUp == true )
					gunBody.animation.Play( "HammerBack" );
				slide.transform.position = new Vector3( -0.168f, slide.transform.position.y, slide.transform.position.z );
				audio.PlayOneShot(pullBack);
				hammerSoundHasTriggered = true;
				if( ammo > 0 )
					TutorialStep( 2 );
				else
					TutorialStep( 4 );
				if( chambered == true )
					if( isFiring == false )
						StartCoroutine( EjectBullet() );
			}
		// Only one handler in each group does anything for a given press, because each one
		// hit-tests its own GUI texture at fingerPos. Colliders are skipped while zoomed in, where
		// the trigger is pulled by dragging in SlideTouch instead.
		if( Input.GetMouseButtonDown( 0 ) )
			if( firstTouch == true )
			{
				downX = (int) Input.mousePosition.x;
				downY = (int) Input.mousePosition.y;
				fingerPos = Input.mousePosition;
				
				if( isSettingsMenu == false )
				{
					CheckTutorial();
					CheckOtherSide();
					CheckZoom();
					CheckSettings();
					CheckFireButton();
					CheckReloadButton();
					if( zoomedIn == false )
						CheckColliders();
				}
				else
				{
					if( isAccessoriesMenu == true )
					{
						// CheckCloseSettings starts ToggleSettings, which clears isSettingsMenu at
						// once but keeps isBusy true until the next frame. That is why the
						// CheckSettings call after it does not reopen the menu on the same tap.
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
		// On release, restores camera navigation and resets the slide, trigger, decocker and
		// hammer drags. The very first release only arms firstTouch.
		if( Input.GetMouseButtonUp( 0 ) )
		{
			if( firstTouch == true )
			{
				upX = (int) Input.mousePosition.x;
				upY = (int) Input.mousePosition.y;
				
				cameraControlScript.SetNavigate( true );
				GUIFireButton.texture = fireButtonInactiveGUI;

				if( isSettingsMenu == false )
				{
					//	Release Slide
					if( userSliding == true )
					{
						// Release volume grows with how far the slide was pulled. For example, a
						// slideCalc of -0.04 gives 0.04 / 0.08 = 0.5, and anything beyond 0.08
						// plays at full volume.
						float slidePercentage = -slideCalc;
						slidePercentage = Mathf.Clamp( slidePercentage, 0, 0.08f );
						slidePercentage /= 0.08f;
						userSliding = false;

						audio.PlayOneShot( letGo, slidePercentage );
						topLock = false;
						topLockOffset = 0;
						// A completed pull feeds the top magazine round into the chamber. With an
						// empty magazine the chamber is left empty, which also covers a round just
						// ejected in Update.
						if( hammerSoundHasTriggered == true )
						{
							if( ammo == 0 )
								chambered = false;
							if( ammo > 0 )
							{
								chambered = true;
								ammo--;
								UpdateClip();
								if(decockerUp == true )
									TutorialStep( 3 );
								else
									TutorialStep( 6 );
							}
							StartCoroutine( ReturnSlide() );
							hammerSoundHasTriggered = false;
						}
						else
							{
								// A partial pull chambers nothing. The slide snaps home and the
								// decocker and hammer colliders that SlideTouch disabled are
								// turned back on.
								hammerSoundHasTriggered = false;
								slideOffsetCalc = false;
								slide.transform.position = new Vector3( slideReturnPosition, slide.transform.position.y, slide.transform.position.z );
								decockerControlCollider.active = true;
								hammerControlCollider.active = true;
							}
					}

					//	Release Trigger
					triggerOffsetCalc = false;
					triggerPulledBack = false;

					//	Release Decocker
					decockerTouched = false;
					hammerTouched = false;
					// Stores the angle the decocker was left at, so the next decocker drag
					// continues from there instead of from the earlier base.
					lastDecockerRotation = decocker.transform.localEulerAngles.z;

					if( releaseHammerOnUp )
						StartCoroutine( ReleaseHammer() );

					gunBody.animation.wrapMode = WrapMode.ClampForever;
					trigger.transform.localPosition = new Vector3( localTriggerReturnPosition, trigger.transform.localPosition.y, trigger.transform.localPosition.z );
				}
			}
			else
				firstTouch = true;
		}
		// While the pointer is held, SlideTouch runs every frame unless triggerHold has set
		// slideHold just after a shot.
		if( Input.GetMouseButton( 0 ) )
			if( firstTouch == true )
			{
				mouseX = (int) Input.mousePosition.x;
				mouseY = (int) Input.mousePosition.y;
				if( isSettingsMenu == false )
					if( slideHold == false )
						SlideTouch();
			}
	}

	/// <summary>
	/// Plays the slide-return animation, then after 0.1 real seconds snaps the slide to rest and
	/// shows the chambered round in the ejection port. It also re-enables the decocker and hammer
	/// colliders.
	/// </summary>
	public virtual IEnumerator ReturnSlide (  )
	{
		if( ammo > 0 )
			magazineBullet.renderer.enabled = true;
		slideOffsetCalc = false;
		gunBody.animation.Play( "SlideReturn" );

		yield return new WaitForSeconds( 0.1f * slowMoFactor );

		slide.transform.position = new Vector3( slideReturnPosition, slide.transform.position.y, slide.transform.position.z );
		if( chambered == true )
		{
			magazineBullet.renderer.enabled = false;
			ejectionBullet.renderer.enabled = true;
		}
		decockerControlCollider.active = true;
		hammerControlCollider.active = true;
	}

	/// <summary>
	/// Leaves for the gun selection scene in the same way as the Escape key.
	/// </summary>
	public virtual void  CheckBackToGunSelection (  )
	{
		if( GUIControlSelectGun.guiTexture.HitTest( fingerPos ) )
		{
			Time.timeScale = 1;
			PlayerPrefs.SetString( "LoadLevel", "GunSelection3" );
			audio.PlayOneShot( menuSound1 );
			Application.LoadLevel( "Loading" );
		}
	}

	/// <summary>
	/// Starts a zoom step unless one is already animating, and stops camera navigation for this
	/// touch.
	/// </summary>
	public virtual void  CheckZoom (  )
	{
		if( GUIZoomButton.guiTexture.HitTest( fingerPos ) )
			if( zooming == false )
			{
				StartCoroutine( Zoom() );
				cameraControlScript.SetNavigate( false );
			}
	}

	/// <summary>
	/// Moves one step through the zoom states. Zoomed out goes to normal; zoomed in goes to normal,
	/// or to zoomed out when silenced; normal goes to zoomed in. Each branch steps the field of
	/// view one degree per wait, then sets an exact final value, and zooming blocks a second start
	/// meanwhile.
	/// </summary>
	public virtual IEnumerator Zoom (  )
	{
		if( zoomedOut == true )
		{
			zooming = true;
			zoomedOut = false;
			cameraControlScript.zoomedOut = false;
			
			GUIZoomButton.texture = zoomButtonInactiveGUI;
			
			if( silenced == true )
				cameraControlScript.moveTouchPad.StartCoroutine( cameraControlScript.moveTouchPad.FlashGUI() );
			
			SetFilteredTexture( unfilteredTexture );
			
			// Runs from 27.75 down through 19.75 in 9 steps, then settles at 18.25, the field of
			// view of the normal view.
			for( float i = 27.75f; i > 19; i-- )
			{
				mainCamera.fieldOfView = i;
				cameraTransform.position = Vector3.Lerp( cameraTransform.position, originalCameraPosition + new Vector3( 0, 0, viewDifferentOffset ), ( Time.deltaTime * 25 / slowMoFactor ) );
				yield return new WaitForSeconds( 0.016f * slowMoFactor );
			}
			
			mainCamera.fieldOfView = 18.25f;
			
			zooming = false;
		}
		else
			{
				if( zoomedIn == true )
				{
					if( silenced == true )
					{
						zooming = true;
						zoomedIn = false;
						zoomedOut = true;
						cameraControlScript.zoomedIn = false;
						cameraControlScript.zoomedOut = true;
						cameraControlScript.moveTouchPad.StartCoroutine( cameraControlScript.moveTouchPad.HideGUI() );
					
						SetFilteredTexture( filtered512 );
					
						// Nine to 26 gives 18 steps, ending at 27.75, the wide view also used by
						// SilencerZoom.
						for( float i = 9; i < 27; i++ )
						{
							mainCamera.fieldOfView = i;
							cameraTransform.position = Vector3.Lerp( cameraTransform.position, originalCameraPosition + new Vector3( 0.23f, 0, viewDifferentOffset ), ( Time.deltaTime * 25 / slowMoFactor ) );
							yield return new WaitForSeconds( 0.016f * slowMoFactor );
						}
						mainCamera.fieldOfView = 27.75f;
						zooming = false;
					
						GUIZoomButton.texture = zoomButtonInactiveGUI;
					}
					else
					{
						zooming = true;
						zoomedIn = false;
						cameraControlScript.zoomedIn = false;
						cameraControlScript.moveTouchPad.StartCoroutine( cameraControlScript.moveTouchPad.HideGUI() );
						GUIZoomButton.texture = zoomButtonInactiveGUI;
					
						for( float i = 9; i < 18; i++ )
						{
							mainCamera.fieldOfView = i;
							yield return new WaitForSeconds( 0.016f * slowMoFactor );
						}
						mainCamera.fieldOfView = 18.25f;
						zooming = false;
					}
				}
				else
					{
						if( isTutorialOn == true )
							ToggleTutorialObjects();
							
						zooming = true;
						zoomedIn = true;
						cameraControlScript.zoomedIn = true;
						cameraControlScript.moveTouchPad.StartCoroutine( cameraControlScript.moveTouchPad.FlashGUI() );
						GUIZoomButton.texture = zoomButtonActiveGUI;
					
						// Runs 18.2, 17.2 and so on down to 10.2, which is 9 steps, then settles
						// at 9.175 for the zoomed-in view.
						for( float i = 18.2f; i > 10; i-- )
						{
							mainCamera.fieldOfView = i;
							cameraTransform.position = Vector3.Lerp( cameraTransform.position, originalCameraPosition + new Vector3( -0.0537082f, 0.0449276f, viewDifferentOffset ), ( Time.deltaTime * 25 ) );
							yield return new WaitForSeconds( 0.016f * slowMoFactor );
						}
						mainCamera.fieldOfView = 9.175f;
						zooming = false;
					}
			}
	}
	
	/// <summary>
	/// Goes straight from the normal view to the zoomed-out state. It matches the zoomed-in to
	/// zoomed-out branch of Zoom but starts at 18.25, so it takes 9 steps to reach 27.75.
	/// </summary>
	public virtual IEnumerator  SilencerZoom (  )
	{
		zooming = true;
		zoomedIn = false;
		zoomedOut = true;
		cameraControlScript.zoomedIn = false;
		cameraControlScript.zoomedOut = true;
		cameraControlScript.moveTouchPad.StartCoroutine( cameraControlScript.moveTouchPad.HideGUI() );
		
		SetFilteredTexture( filtered512 );
		
		for( float i = 18.25f; i < 27; i++ )
		{
			mainCamera.fieldOfView = i;
			cameraTransform.position = Vector3.Lerp( cameraTransform.position, originalCameraPosition + new Vector3( 0.23f, 0, viewDifferentOffset ), ( Time.deltaTime * 25 ) );
			yield return new WaitForSeconds( 0.016f * slowMoFactor );
		}
		mainCamera.fieldOfView = 27.75f;
		zooming = false;
	}

	public virtual void  CheckSlowMo (  )
	{
		if( slowMoGUI.guiTexture.HitTest( fingerPos ) )
		{
			SlowMo();
			cameraControlScript.SetNavigate( false );
		}
	}

	/// <summary>
	/// Toggles slow motion. The time scale and slowMoFactor are both set to 0.25, the pitch drops
	/// to 0.75 and sprite frames speed up to 0.008 s. Turning it off returns all of them to normal
	/// values.
	/// </summary>
	public virtual void  SlowMo (  )
	{
		if( isSlowMo == true )
		{
			audio.PlayOneShot( menuSound1 );
			isSlowMo = false;
			newMuzzleAnimationScript.isSlowMo = false;
			cameraControlScript.moveTouchPad.slowMoFactor = 1f;
			slowMoGUI.texture = fastMo2DTexture;
			audio.pitch = 1;
			Time.timeScale = 1;
			slowMoFactor = 1;
			cameraControlScript.speed = 1;
			animationFrameTime = 0.02f;
		}
		else
			{
				audio.PlayOneShot( menuSound2 );
				isSlowMo = true;
				newMuzzleAnimationScript.isSlowMo = true;
				cameraControlScript.moveTouchPad.slowMoFactor = 0.25f;
				slowMoGUI.texture = slowMo2DTexture;
				Time.timeScale = 0.25f;
				slowMoFactor = 0.25f;
				audio.pitch = 0.75f;
				cameraControlScript.speed = 2;
				animationFrameTime = 0.008f;
			}
	}

	public virtual void  CheckLimitedAmmo (  )
	{
		if( unlimitedAmmoGUI.guiTexture.HitTest( fingerPos ) )
		{
			LimitAmmo();
			cameraControlScript.SetNavigate( false );
		}
	}

	/// <summary>
	/// Toggles unlimited ammo. Turning it on also refills the magazine to 15; UpdateClip then keeps
	/// the count from running out.
	/// </summary>
	public virtual void  LimitAmmo (  )
	{
		if( unlimitedAmmo == true )
		{
			audio.PlayOneShot( menuSound1 );
			unlimitedAmmo = false;
			unlimitedAmmoGUI.texture = limitedAmmoTexture;
		}
		else
			{
				audio.PlayOneShot( menuSound2 );
				unlimitedAmmo = true;
				unlimitedAmmoGUI.texture = unlimitedAmmoTexture;
				ammo = 15;
				UpdateClip();
			}
	}

	public virtual void  CheckThumbstick (  )
	{
		if( thumbstickControlGUI.guiTexture.HitTest( fingerPos ) )
		{
			SetThumbstick();
			cameraControlScript.SetNavigate( false );
		}
	}
	
	/// <summary>
	/// Toggles inverted camera control and saves the choice under thumbstickDirection, which Start
	/// reads back on the next launch.
	/// </summary>
	public virtual void  SetThumbstick (  )
	{
		if( regularThumbstick == true )
		{
			audio.PlayOneShot( menuSound1 );
			regularThumbstick = false;
			PlayerPrefs.SetFloat( "thumbstickDirection", -1f );
			cameraControlScript.thumbstickDirection = -1f;
			thumbstickControlGUI.texture = invertedControlTexture;
		}
		else
			{
				audio.PlayOneShot( menuSound2 );
				regularThumbstick = true;
				PlayerPrefs.SetFloat( "thumbstickDirection", 1f );
				cameraControlScript.thumbstickDirection = 1;
				thumbstickControlGUI.texture = regularControlTexture;
			}
	}

	public virtual void  CheckAccessories (  )
	{
	}

	/// <summary>
	/// Switches the open settings panel to the accessories panel by hiding the settings controls.
	/// </summary>
	public virtual void  ChooseAccessories (  )
	{
		isAccessoriesMenu = true;
		audio.PlayOneShot( menuSound2 );
		settingsMenuGUI.enabled = false;
		slowMoGUI.enabled = false;
		unlimitedAmmoGUI.enabled = false;
		thumbstickControlGUI.enabled = false;
		accessoriesMenuGUI.enabled = true;
	}

	public virtual void  CheckSilencer (  )
	{
	}

	public virtual void  ToggleSilencer (  )
	{
	}

	/// <summary>
	/// Eases the camera back to its original position over 31 waits, without any zoom or side
	/// offset.
	/// </summary>
	public virtual IEnumerator ReturnCamera (  )
	{
		for( int i = 1; i < 32; i++ )
		{
			cameraTransform.position = Vector3.Lerp( cameraTransform.position, originalCameraPosition, ( Time.deltaTime * 25 ) );
			yield return new WaitForSeconds( 0.016f * slowMoFactor );
		}
	}

	public virtual void  CheckOtherSide (  )
	{
		if( otherSideGUI.guiTexture.HitTest( fingerPos ) )
			if( movingToOtherSide == false )
			{
				StartCoroutine( ToggleOtherSide() );
			}
	}

	/// <summary>
	/// Flips the view. First it pulls the camera back and up for 0.25 real seconds, then swaps each
	/// front-side renderer for its far-side twin, mirrors the ammo indicator and turns the camera
	/// 180 degrees. movingToOtherSide stays true for a further 0.2 s and blocks new flips and part
	/// drags during that time.
	/// </summary>
	public virtual IEnumerator ToggleOtherSide (  )
	{
		movingToOtherSide = true;
		if( viewNormal == true )
		{
			viewNormal = false;
			viewDifferentOffset = 1.72f;
			viewHeightJumpOffset = 0.175f;
			yield return new WaitForSeconds( 0.25f * slowMoFactor );

			gunBack.renderer.enabled = true;
			slideOtherSide.renderer.enabled = true;
			// A dropped magazine's indicator is swapped for the mirrored bump texture so that it
			// stays readable from this side.
			if( needsBump == true )
				clipIndicator.texture = ammoBumpReverse;
			gunFront.renderer.enabled = false;
			slide.renderer.enabled = false;
			clipRelease.renderer.enabled = true;

			decocker.renderer.enabled = false;
			decockerOtherSide.renderer.enabled = true;
			clipFull.renderer.enabled = false;
			magazineOtherSide.renderer.enabled = true;

			innerBarrel.renderer.enabled = false;
			innerBarrelOtherSide.renderer.enabled = true;
			clipIndicator.transform.localScale = new Vector3( -0.1468f, 0.375f, 1f );
			if( isTutorialOn == true )
				TutorialStep( tutorialStep );
			mainCamera.transform.localEulerAngles = new Vector3( mainCamera.transform.localEulerAngles.x, 180, mainCamera.transform.localEulerAngles.z );
			viewDifferentOffset = 3.5f;
			viewHeightJumpOffset = 0;
			yield return new WaitForSeconds( 0.2f );
			movingToOtherSide = false;
		}
		else
			{
				viewNormal = true;
				viewDifferentOffset = 1.72f;
				viewHeightJumpOffset = 0.175f;
				yield return new WaitForSeconds( 0.25f * slowMoFactor );
				
				gunBack.renderer.enabled = false;
				slideOtherSide.renderer.enabled = false;
				if( needsBump == true )
					clipIndicator.texture = ammoBump;
				gunFront.renderer.enabled = true;
				slide.renderer.enabled = true;
				clipRelease.renderer.enabled = false;
				
				decocker.renderer.enabled = true;
				decockerOtherSide.renderer.enabled = false;
				clipFull.renderer.enabled = true;
				magazineOtherSide.renderer.enabled = false;
				
				innerBarrel.renderer.enabled = true;
				innerBarrelOtherSide.renderer.enabled = false;
				if( isTutorialOn == true )
					TutorialStep( tutorialStep );
				clipIndicator.transform.localScale = new Vector3( 0.1468f, 0.375f, 1f );
				mainCamera.transform.localEulerAngles = new Vector3( mainCamera.transform.localEulerAngles.x, 0, mainCamera.transform.localEulerAngles.z );
				viewDifferentOffset = 0;
				viewHeightJumpOffset = 0;
				yield return new WaitForSeconds( 0.2f );
				movingToOtherSide = false;
			}
	}

	public virtual void  CheckSettings (  )
	{
		if( GUISettingsButton.guiTexture.HitTest( fingerPos ) )
			if( isSettingsMenu == false )
				if( isBusy == false )
					StartCoroutine( ToggleSettings() );
	}

	/// <summary>
	/// Opens or closes the settings menu, swapping which GUI elements are shown. isBusy is held for
	/// one frame so the same tap cannot reopen or close the menu again, and firing and reloading
	/// wait until it clears.
	/// </summary>
	public virtual IEnumerator ToggleSettings (  )
	{
		isBusy = true;
		if( isSettingsMenu == true )
		{
			audio.PlayOneShot( menuSound1 );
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
				audio.PlayOneShot( menuSound2 );
				isSettingsMenu = true;
				GUISettingsButton.texture = settingsButtonActiveGUI;
				settingsMenuGUI.enabled = true;
				slowMoGUI.enabled = true;
				unlimitedAmmoGUI.enabled = true;
				thumbstickControlGUI.enabled = true;
				otherSideGUI.enabled = false;
				topMenuGUI.enabled = true;
				if( isTutorialOn == true )
					ToggleTutorialObjects();
			}
		yield return null;
		isBusy = false;
	}

	public virtual void  CheckCloseSettings (  )
	{
		// Closes the menu on a tap anywhere outside the settings panel, except on the gun
		// selection button, or on a tap on the close button.
		if( ( ( settingsMenuGUI.guiTexture.HitTest( fingerPos ) == false ) && ( isSettingsMenu == true ) && ( GUIControlSelectGun.guiTexture.HitTest( fingerPos ) == false ) ) || ( GUIControlCloseMenu.guiTexture.HitTest( fingerPos ) == true ) )
		{
			StartCoroutine( ToggleSettings() );
		}
	}

	public virtual void  CheckTutorial (  )
	{
		if( GUITutorialButton.guiTexture.HitTest( fingerPos ) )
			ToggleTutorialObjects();
	}

	/// <summary>
	/// Turning the tutorial on leaves slow motion and steps out of the zoom states before showing
	/// the current step. Turning it off hides every tutorial overlay and recentres the arrow.
	/// </summary>
	public virtual void  ToggleTutorialObjects (  )
	{
		if( isTutorialOn == false )
		{
			if( isSlowMo == true )
				SlowMo();
			GUITutorialButton.texture = tutorialButtonActiveGUI;
			isTutorialOn = true;
			tutorialText.enabled = true;
			if( silenced == false )
			{
				if( zoomedIn == true )
					StartCoroutine( Zoom() );
			}
			else if( zoomedOut == true )
				ToggleSilencer();
			else if( zoomedIn == true )
				StartCoroutine( Zoom() );
			TutorialStep( tutorialStep );
		}
		else
			{
				isTutorialOn = false;
				tutorialText.enabled = false;
				GUITutorialButton.texture = tutorialButtonInactiveGUI;
				TutorialArrow.enabled = false;
				TutorialArrow.transform.position = new Vector3( 0.5f, TutorialArrow.transform.position.y, TutorialArrow.transform.position.z );
				TutorialTrigger.enabled = false;
				TutorialSafety.enabled = false;
			}
	}
	
	/// <summary>
	/// Eases the arrow toward arrowDestination about every 0.016 s. It stops once the tutorial
	/// leaves step 1 or is switched off, leaving the arrow where it was.
	/// </summary>
	public virtual IEnumerator AnimateArrow (  )
	{
		TutorialArrow.enabled = true;
		Transform arrowTransform = null;
		arrowTransform = TutorialArrow.transform;
		while( tutorialStep == 1 && isTutorialOn == true )
		{
			float xPos = Mathf.Lerp( arrowTransform.position.x, arrowDestination, ( Time.deltaTime * 4 / slowMoFactor ) );
			Vector3 arrowPos = arrowTransform.position;
			arrowPos.x = xPos;
			arrowTransform.position = arrowPos;
			yield return new WaitForSeconds( 0.016f );
		}
	}

	public virtual void  CheckFireButton (  )
	{
		if( GUIFireButton.guiTexture.HitTest( fingerPos ) )
		{
			if( ( isBusy == false ) && ( isFiring == false ) )
			{
				FireFromButton();
				cameraControlScript.SetNavigate( false );
			}
			GUIFireButton.texture = fireButtonActiveGUI;
		}
	}

	/// <summary>
	/// A shot needs a chambered round and the decocker up, and nothing busy. After the shot the
	/// next magazine round takes its place. Starting from 15 rounds, a first rack leaves 14 plus
	/// one chambered; shots 1 to 14 count down to 0, and shot 15 locks the slide and leaves the
	/// chamber empty.
	/// </summary>
	public virtual void  FireFromButton (  )
	{
		if( isBusy == false )
			if( ( chambered == true ) && ( decockerUp == true ) )
				{
					// PrepFireGun runs synchronously up to its first yield. FireGun always sees
					// the ammo count from before the decrement below.
					StartCoroutine( PrepFireGun() );
					if( ammo == 0 )
						chambered = false;
					if( ammo > 0 )
					{
						ammo--;
						UpdateClip();
					}
					// With unlimited ammo on and a magazine waiting to be seated, the chamber is
					// emptied after this shot.
					if( unlimitedAmmo == true )
						if( needsBump == true )
							chambered = false;
					StartCoroutine( triggerHold() );
				}
				else
					{
						audio.PlayOneShot( emptyClick );
						StartCoroutine( FireEmpty() );
					}
	}

	/// <summary>
	/// The first tap drops the magazine through Reload. A tap while needsBump is set seats a full
	/// one through Bump.
	/// </summary>
	public virtual void  CheckReloadButton (  )
	{
		if( GUIControlReload.guiTexture.HitTest( fingerPos ) )
			if( needsBump == false )
			{
				cameraControlScript.SetNavigate( false );
				StartCoroutine( Reload() );
			}
			else
				{
					needsBump = false;
					Bump();
				}
	}

	/// <summary>
	/// Drops the magazine, setting ammo to 0 while a round may stay chambered, and plays the reload
	/// animation that matches the slide state. After two 0.5 s waits it shows the bump indicator
	/// for the current side and sets needsBump. isBusy blocks shots and menu toggles during this.
	/// </summary>
	public virtual IEnumerator Reload (  )
	{
		if( ammo > 0 )
			magazineBullet.renderer.enabled = true;
		else
			magazineBullet.renderer.enabled = false;
		if( isBusy == false )
			if( isFiring == false )
			{
				isBusy = true;
				ammo = 0;
				if( topLock == false )
				{
					gunBody.animation.Rewind( "Reload" );
					gunBody.animation.Play( "Reload" );
				}
				else
				{
					gunBody.animation.Rewind( "ReloadToplock" );
					gunBody.animation.Play( "ReloadToplock" );
				}

				audio.PlayOneShot( reload1 );
				yield return new WaitForSeconds( 0.5f );
				magazineBullet.renderer.enabled = true;
				yield return new WaitForSeconds( 0.5f );
				audio.PlayOneShot( reload2 );
				if( viewNormal == true )
					clipIndicator.texture = ammoBump;
				else
					clipIndicator.texture = ammoBumpReverse;
				isBusy = false;
				needsBump = true;
				TutorialStep( 5 );
			}
	}

	/// <summary>
	/// Seats a full magazine of 15. With the chamber empty the tutorial asks for a rack (step 1);
	/// otherwise it goes on to step 3, ready to fire.
	/// </summary>
	public virtual void  Bump (  )
	{
		ammo = 15;

		audio.PlayOneShot( reload3 );
		UpdateClip();
		if( topLock == false )
		{
			gunBody.animation.Rewind( "Bump" );
			gunBody.animation.Play( "Bump" );
		}
		else
		{
			gunBody.animation.Rewind( "BumpToplock" );
			gunBody.animation.Play( "BumpToplock" );
		}
		if( chambered == false )
			TutorialStep( 1 );
		else
			TutorialStep( 3 );
	}

	/// <summary>
	/// Handles taps on gun parts by raycasting up to 5 units from the pointer and matching the
	/// collider name. It does nothing while triggerHold is active.
	/// </summary>
	public virtual void  CheckColliders (  )
	{
		if( isFiring == false )
		{
			Ray ray = Camera.main.ScreenPointToRay( Input.mousePosition );
			RaycastHit hit = new RaycastHit();
			
			if( Physics.Raycast( ray, out hit, 5 ) )
			{
				if( hit.collider.name == "TriggerControl" )
				{
						cameraControlScript.SetNavigate( false );
						if( isBusy == false )
							if( ( chambered == true ) && ( decockerUp == true ) )
								{
									// StartCoroutine runs PrepFireGun up to its first yield at
									// once. With the hammer already cocked, FireGun sees ammo
									// before the decrement below. With it down, FireGun runs a
									// frame later but still sees the count from before it.
									StartCoroutine( PrepFireGun() );
									if( ammo == 0 )
										chambered = false;
									if( ammo > 0 )
									{
										ammo--;
										UpdateClip();
									}
									if( unlimitedAmmo == true )
										if( needsBump == true )
											chambered = false;
									StartCoroutine( triggerHold() );
								}
								else
									{
										audio.PlayOneShot( emptyClick );
										StartCoroutine( FireEmpty() );
									}
				}
				
				// Tapping the clip release while the slide is locked open sends the slide home
				// with no round chambered, and restores the idle animation and the decocker and
				// hammer colliders.
				if( hit.collider.name == "ClipReleaseControl" )
					if( topLock == true )
					{
						clipRelease.transform.localEulerAngles = new Vector3( clipRelease.transform.localEulerAngles.x, clipRelease.transform.localEulerAngles.y, 180 );
						topLock = false;
						topLockOffset = 0;
						audio.PlayOneShot( letGo );
						gunBody.animation.Play( "idle" );
						slide.transform.position = new Vector3( slideReturnPosition, slide.transform.position.y, slide.transform.position.z );
						decockerControlCollider.active = true;
						hammerControlCollider.active = true;
						gunBody.animation.wrapMode = WrapMode.ClampForever;
					}

				if( hit.collider.name == "MagReleaseControl" )
					StartCoroutine( Reload() );
			}
		}
	}

	/// <summary>
	/// Plays the hammer motion and then fires. If the hammer is down, HammerBack plays first and
	/// FireGun runs one frame later, after the caller has already lowered ammo. For that reason
	/// ammo is set back to its value at the pull while FireGun runs, then restored, so FireGun
	/// always sees the count from before the shot.
	/// </summary>
	public virtual IEnumerator PrepFireGun (  )
	{
		int ammoAtPull = ammo;
		if( isCocked == false )
		{
			gunBody.animation.Play( "HammerBack" );
			yield return null;
		}
		
		gunBody.animation.Play( "HammerForward" );
		int ammoAfterPull = ammo;
		ammo = ammoAtPull;
		FireGun();
		ammo = ammoAfterPull;
	}

	/// <summary>
	/// Chooses the shot result from ammo as it was at the pull. A value of 0 means this was the
	/// last round, so the slide locks open: topLock is set and topLockOffset becomes 0.31, so the
	/// next slide drag starts from the held-back position. Otherwise the next round appears in the
	/// port after 0.1 s.
	/// </summary>
	public virtual void  FireGun (  )
	{
		if( isTutorialOn == true )
		{
			if( firstBulletFired == false )
			{
				firstBulletFired = true;
				StartCoroutine( TriggerFade() );
			}
		}
		
			if( ammo == 0 )
			{
				gunBody.animation.Rewind( "FireLock" );
				gunBody.animation.Play( "FireLock" );
				topLock = true;
				topLockOffset = 0.31f;
				TutorialStep( 4 );
				clipRelease.transform.localEulerAngles = new Vector3( clipRelease.transform.localEulerAngles.x, clipRelease.transform.localEulerAngles.y, 170 );
				decockerControlCollider.active = true;
				hammerControlCollider.active = true;
				magazineBullet.renderer.enabled = false;
			}
			else
				{
					StartCoroutine( ShowEjectionBulletIn( 0.1f ) );
					gunBody.animation.Rewind( "Fire" );
					gunBody.animation.Play( "Fire" );
				}

		StartCoroutine( EjectShell() );
		Flash();
	}

	/// <summary>
	/// Hides the ejection-port round and shows the magazine round until ShowIn has passed, then
	/// swaps them to show the next round moving into the chamber.
	/// </summary>
	public virtual IEnumerator ShowEjectionBulletIn( float ShowIn )
	{
		magazineBullet.renderer.enabled = true;
		ejectionBullet.renderer.enabled = false;
		yield return new WaitForSeconds( ShowIn );
		ejectionBullet.renderer.enabled = true;
		magazineBullet.renderer.enabled = false;
	}
	
	/// <summary>
	/// Dry fire does nothing visible with the decocker down. Otherwise, a hammer that is down is
	/// first cocked over two frames, then it drops over two frames and ends uncocked.
	/// </summary>
	public virtual IEnumerator FireEmpty (  )
	{
		if( decockerUp == true )
		{
			if( isCocked == false )
			{
				gunBody.animation.Play( "HammerBack" );
				yield return null;
				yield return null;
				isCocked = true;
			}
			
			gunBody.animation.Play( "HammerForward" );
			yield return null;
			yield return null;
			isCocked = false;
		}
	}

	/// <summary>
	/// Takes the next of the six pooled shell objects in turn, resets it to its first sprite frame,
	/// plays its eject animation and spins it. After 0.5 to 1.0 s it plays one of three landing
	/// sounds, chosen at random.
	/// </summary>
	public virtual IEnumerator  EjectShell (  )
	{
		ejectionBullet.renderer.enabled = false;
		GameObject ejectedShell = null;
		// The integer overload of Random.Range excludes the upper bound, so this yields 0, 1 or 2,
		// one for each switch case below.
		int shellSoundReference = Random.Range( 0, 3 );
		
		switch( ejectShellReference )
		{
		case 1:
			ejectedShell = ejectShell1;
			break;
		case 2:
			ejectedShell = ejectShell2;
			break;
		case 3:
			ejectedShell = ejectShell3;
			break;
		case 4:
			ejectedShell = ejectShell4;
			break;
		case 5:
			ejectedShell = ejectShell5;
			break;
		case 6:
			ejectedShell = ejectShell6;
			break;
		}
		ejectedShell.renderer.material.SetTextureOffset( "_MainTex", new Vector2( 0.125f, 0 ) );
		ejectedShell.active = true;
		ejectedShell.animation.Play( "Eject" );
		// Keeps the index in 1 to 6: 6 % 6 = 0 and then 1, while 3 % 6 = 3 and then 4.
		ejectShellReference %= 6;
		ejectShellReference++;
		int spinSpeed = 0;
		
		if( isSlowMo == true )
			spinSpeed = Random.Range( 0, 2 );
		
		StartCoroutine( ShellSpin( ejectedShell, spinSpeed ) );
		
		// Integer range 0 to 5, divided by 10, adds 0.0 to 0.5 s to the landing delay.
		float waitTime = Random.Range( 0, 6 );
		waitTime /= 10f;
		
		yield return new WaitForSeconds( 0.5f + waitTime );
		switch( shellSoundReference )
		{
		case 0:
			audio.PlayOneShot( shellEmpty );
			break;
		case 1:
			audio.PlayOneShot( shellEmpty2 );
			break;
		case 2:
			audio.PlayOneShot( shellEmpty3 );
			break;
		}
	}

	/// <summary>
	/// Steps the shell's texture offset through columns at 0.125 * i for i from 0 to 7 and rows at
	/// -0.0625 * j for j from 0 to 7. When fast is 1 the first pass skips every other column,
	/// giving 32 frames instead of 64. A second pass always skips columns, and a third runs only
	/// when zoomed out with fast set.
	/// </summary>
	public virtual IEnumerator  ShellSpin ( GameObject shell , int fast  )
	{
		yield return new WaitForSeconds( 0.02f );
		
		for( int j = 0; j < 8; j++ )
			for( int i = 0; i < 8; i += 1 + fast )
			{
				shell.renderer.material.SetTextureOffset( "_MainTex", new Vector2( 0.125f * i, j * -0.0625f ) );
				yield return new WaitForSeconds( animationFrameTime );
			}

		for( int j = 0; j < 8; j++ )
			for( int i = 0; i < 8; i += 2 )
			{
				shell.renderer.material.SetTextureOffset( "_MainTex", new Vector2( 0.125f * i, j * -0.0625f ) );
				yield return new WaitForSeconds( animationFrameTime );
			}
			
		if( ( zoomedOut == true ) && ( fast == 1 ) )
		{
			for( int j = 0; j < 8; j++ )
				for( int i = 0; i < 8; i += 2 )
				{
					shell.renderer.material.SetTextureOffset( "_MainTex", new Vector2( 0.125f * i, j * -0.0625f ) );
					yield return new WaitForSeconds( animationFrameTime );
				}
		}
	}

	/// <summary>
	/// Shows the indicator texture for the current count. A count outside 0 to 15 leaves the
	/// texture unchanged.
	/// </summary>
	public virtual void  UpdateClip (  )
	{
		switch( ammo )
		{
		case 0:
			clipIndicator.texture = ammo0;
		break;
		
		case 1:
			clipIndicator.texture = ammo1;
			// With unlimited ammo on, a count of 1 is raised to 8, so the magazine never reaches 0
			// through firing. The indicator keeps the one-round texture until the next update.
			if( unlimitedAmmo == true )
				ammo = 8;
		break;
		
		case 2:
			clipIndicator.texture = ammo2;
		break;
		
		case 3:
			clipIndicator.texture = ammo3;
		break;
		
		case 4:
			clipIndicator.texture = ammo4;
		break;
		
		case 5:
			clipIndicator.texture = ammo5;
		break;
		
		case 6:
			clipIndicator.texture = ammo6;
		break;
		
		case 7:
			clipIndicator.texture = ammo7;
		break;
		
		case 8:
			clipIndicator.texture = ammo8;
		break;
		
		case 9:
			clipIndicator.texture = ammo9;
		break;
		
		case 10:
			clipIndicator.texture = ammo10;
		break;
		
		case 11:
			clipIndicator.texture = ammo11;
		break;
		
		case 12:
			clipIndicator.texture = ammo12;
		break;
		
		case 13:
			clipIndicator.texture = ammo13;
		break;
		
		case 14:
			clipIndicator.texture = ammo14;
		break;
		
		case 15:
			clipIndicator.texture = ammo15;
		break;
		}
	}

	/// <summary>
	/// An unsilenced shot turns on the muzzle flash and restarts its animation from frame 0. A
	/// silenced shot only plays the quieter sound.
	/// </summary>
	public virtual void  Flash (  )
	{
		if( silenced == false )
		{
			newMuzzleFlash.active = true;
			newMuzzleAnimationScript.animationIndex = 0;
			audio.PlayOneShot(gunShot);
		}
		else
			audio.PlayOneShot( silencedGunShot );
	}

	/// <summary>
	/// Ejects the live chambered round during a full slide pull. It uses its own pool of six
	/// objects and starts on the lower half of the sprite sheet (v offset 0.5), with a single
	/// landing sound.
	/// </summary>
	public virtual IEnumerator  EjectBullet (  )
	{
		GameObject ejectedBullet = null;
		
		switch( ejectBulletReference )
		{
		case 1:
			ejectedBullet = ejectBullet1;
			break;
		case 2:
			ejectedBullet = ejectBullet2;
			break;
		case 3:
			ejectedBullet = ejectBullet3;
			break;
		case 4:
			ejectedBullet = ejectBullet4;
			break;
		case 5:
			ejectedBullet = ejectBullet5;
			break;
		case 6:
			ejectedBullet = ejectBullet6;
			break;
		}
		ejectionBullet.renderer.enabled = false;
		ejectedBullet.renderer.material.SetTextureOffset( "_MainTex", new Vector2( 0, 0.5f ) );
		ejectedBullet.active = true;
		ejectedBullet.animation.Play( "Eject" );
		ejectBulletReference %= 6;
		ejectBulletReference++;
		int spinSpeed = 0;
		
		if( isSlowMo == true )
			spinSpeed = Random.Range( 0, 2 );
		
		StartCoroutine( BulletSpin( ejectedBullet, spinSpeed ) );
		
		float waitTime = Random.Range( 0, 6 );
		waitTime /= 10f;
		
		yield return new WaitForSeconds( 0.5f + waitTime );

		audio.PlayOneShot( shellFull );
	}

	/// <summary>
	/// Same frame sequence as ShellSpin, shifted by 0.5 in v to use the live-round sprites.
	/// </summary>
	public virtual IEnumerator BulletSpin ( GameObject bullet , int fast )
	{
		yield return new WaitForSeconds( 0.02f );
		
		for( int j = 0; j < 8; j++ )
			for( int i = 0; i < 8; i += 1 + fast )
			{
				bullet.renderer.material.SetTextureOffset( "_MainTex", new Vector2( 0.125f * i, 0.5f + j * -0.0625f ) );
				yield return new WaitForSeconds( animationFrameTime );
			}

		for( int j = 0; j < 8; j++ )
			for( int i = 0; i < 8; i += 2 )
			{
				bullet.renderer.material.SetTextureOffset( "_MainTex", new Vector2( 0.125f * i, 0.5f +  j * -0.0625f ) );
				yield return new WaitForSeconds( animationFrameTime );
			}
			
		if( ( zoomedOut == true ) && ( fast == 1 ) )
		{
			for( int j = 0; j < 8; j++ )
				for( int i = 0; i < 8; i += 2 )
				{
					bullet.renderer.material.SetTextureOffset( "_MainTex", new Vector2( 0.125f * i, 0.5f + j * -0.0625f ) );
					yield return new WaitForSeconds( animationFrameTime );
				}
		}
	}

	/// <summary>
	/// After a shot, isFiring blocks further shots, colliders and reloads for 0.2 s. slideHold
	/// stops slide and part dragging for 0.7 s in all, so the firing animation is not overridden.
	/// </summary>
	public virtual IEnumerator  triggerHold (  )
	{
		isFiring = true;
		slideHold = true;
		yield return new WaitForSeconds( 0.2f );
		isFiring = false;
		yield return new WaitForSeconds( 0.5f );
		slideHold = false;
	}

	public virtual void  CheckSlide (  )
	{
	}

	/// <summary>
	/// Swaps the main texture on the gun body parts. Zoom calls it when moving between the normal
	/// and zoomed-out views.
	/// </summary>
	public virtual void  SetFilteredTexture ( Texture2D newTexture  )
	{
		gunFront.renderer.material.SetTexture( "_MainTex", newTexture );
		gunBack.renderer.material.SetTexture( "_MainTex", newTexture );
		slideOtherSide.renderer.material.SetTexture( "_MainTex", newTexture );
		slide.renderer.material.SetTexture( "_MainTex", newTexture );
		trigger.renderer.material.SetTexture( "_MainTex", newTexture );
		innerBarrel.renderer.material.SetTexture( "_MainTex", newTexture );
		clipFull.renderer.material.SetTexture( "_MainTex", newTexture );
	}

	/// <summary>
	/// Handles drags on gun parts every held frame by raycasting up to 5 units and matching
	/// collider names. It moves the slide, the trigger when zoomed in, the decocker and the hammer.
	/// </summary>
	public virtual void  SlideTouch (  )
	{
		Ray ray = Camera.main.ScreenPointToRay( Input.mousePosition );
		RaycastHit hit = new RaycastHit();
		
		if( Physics.Raycast( ray, out hit, 5 ) )
		{
			if( hit.collider.name == "SlideControl" )
				if( movingToOtherSide == false )
				{
					cameraControlScript.SetNavigate( false );
					if( slideOffsetCalc == false )
					{
						// The decocker and hammer colliders are disabled while the slide is held
						// so that a finger sliding across them does not also move them. Release
						// and ReturnSlide turn them back on.
						decockerControlCollider.active = false;
						hammerControlCollider.active = false;
					slideOffset = hit.point.x;
					slideOffsetCalc = true;
					if( topLock == true )
						clipRelease.transform.localEulerAngles = new Vector3( clipRelease.transform.localEulerAngles.x, clipRelease.transform.localEulerAngles.y, 180 );
				}
				// The slide follows the finger's x travel from the first hit, minus topLockOffset,
				// so a slide locked open starts 0.31 further back. It moves only while the result
				// stays between -0.168 and the rest position.
				slideCalc = slideReturnPosition + ( hit.point.x - slideOffset ) - topLockOffset;
				if( ( slideCalc > -0.168f ) && ( slideCalc < slideReturnPosition ) )
					slide.transform.position = new Vector3( slideCalc, slide.transform.position.y, slide.transform.position.z );
				userSliding = true;
				gunBody.animation.wrapMode = WrapMode.Once;
			}
			
			if( hit.collider.name == "TriggerControl" )
			if( zoomedIn == true )
			{
				cameraControlScript.SetNavigate( false );
				if( triggerOffsetCalc == false )
				{
					triggerOffset = hit.point.x;
					triggerOffsetCalc = true;
				}
				// The trigger moves half as far as the finger: a 0.04 drag moves it 0.02. Passing
				// -0.1 fires once per press, because triggerPulledBack is only cleared on
				// mouse-up.
				triggerCalc = triggerReturnPosition + ( hit.point.x - triggerOffset ) / 2;
				if( ( triggerCalc > -0.129f ) && ( triggerCalc < triggerReturnPosition ) )
					trigger.transform.position = new Vector3( triggerCalc, trigger.transform.position.y, trigger.transform.position.z );
				if( ( triggerCalc < -0.1f ) && ( triggerPulledBack == false ) )
				{
					triggerPulledBack = true;
					if( isBusy == false )
						if( ( chambered == true ) && ( decockerUp == true ) )
							{
								// As with the button, FireGun sees the ammo count from before this
								// decrement.
								StartCoroutine( PrepFireGun() );
								if( ammo == 0 )
									chambered = false;
								if( ammo > 0 )
								{
									ammo--;
									UpdateClip();
									if( unlimitedAmmo == true )
										if( needsBump == true )
											chambered = false;
								}
								StartCoroutine( triggerHold() );
							}
							else
								{
									audio.PlayOneShot( emptyClick );
									StartCoroutine( FireEmpty() );
								}
				}
				triggerSliding = true;
				gunBody.animation.wrapMode = WrapMode.Once;
			}
			
			if( hit.collider.name == "DecockerControl" )
				if( movingToOtherSide == false )
				{
					if( decockerTouched == false )
					{
						decockerTouchPosition = hit.point.y;
						decockerTouched = true;
					}
					// Dragging down raises the angle by 1280 degrees per world unit; for example,
					// 0.01 down adds 12.8 degrees. The angle is clamped to 90 to 155.
					decockerOffset = lastDecockerRotation + ( decockerTouchPosition - hit.point.y ) * 1280;
					decocker.transform.localEulerAngles = new Vector3( decocker.transform.localEulerAngles.x, decocker.transform.localEulerAngles.y, Mathf.Clamp( decockerOffset, 90, 155 ) );
					decockerRotation = Mathf.Clamp( decockerOffset, 90, 155 );
					// Below 100 the decocker snaps up to 90 and firing is enabled. Above 145 it
					// snaps down to 155, and a cocked hammer drops. Angles between the two
					// thresholds change nothing, so the lever cannot flicker between states.
					if( decockerRotation < 100 )
						if( decockerUp == false )
						{
							decocker.transform.localEulerAngles = new Vector3( decocker.transform.localEulerAngles.x, decocker.transform.localEulerAngles.y, 90 );
							audio.PlayOneShot( safety );
							decockerUp = true;
							if( isCocked == true )
							{
								if( chambered == true )
									TutorialStep( 3 );
								else
									TutorialStep( 1 );
							}
							else
								TutorialStep( 1 );
						}
					if( decockerRotation > 145 )
						if( decockerUp == true )
						{
							decocker.transform.localEulerAngles = new Vector3( decocker.transform.localEulerAngles.x, decocker.transform.localEulerAngles.y, 155 );
							decockerUp = false;
							audio.PlayOneShot( safety );
							if( isCocked == true )
							{
								gunBody.animation.Play( "HammerForward" );
								isCocked = false;
							}
							if( chambered == true )
								TutorialStep( 6 );
							else
								TutorialStep( 1 );
						}
				}

			if( hit.collider.name == "HammerControl" )
				if( movingToOtherSide == false )
				{
					if( hammerTouched == false)
					{
						hammerTouched = true;
						hammerTouchPosition = hit.point.y;
					}

				// Pulling the hammer 0.025 below the first touch cocks it. With the decocker down
				// it cannot stay back, so releaseHammerOnUp drops it when the finger lifts.
				if( hit.point.y < ( hammerTouchPosition - 0.025f ) )
				if( isCocked == false )
				{
					isCocked = true;
					gunBody.animation.Play( "HammerBack" );
					audio.PlayOneShot( hammerBack );
                   if( decockerUp == false )
						releaseHammerOnUp = true;
				}
			}
		}
	}

	/// <summary>
	/// Drops a hand-cocked hammer after a one-frame delay and plays the click.
	/// </summary>
	public virtual IEnumerator ReleaseHammer (  )
	{
		releaseHammerOnUp = false;
		gunBody.animation.Play( "HammerForward" );
		yield return null;
		audio.PlayOneShot( emptyClick );
		isCocked = false;
	}

	/// <summary>
	/// Stores the step and updates the overlays. Step 1 asks for a rack, 2 follows a pull with
	/// rounds left, 3 is ready to fire, 4 is empty or locked, 5 has the magazine dropped and 6 has
	/// a round chambered with the decocker down. Positions are viewport coordinates mirrored for
	/// the far side, and values outside 1 to 6 are only stored.
	/// </summary>
	public virtual void  TutorialStep ( int newStep  )
	{
		tutorialStep = newStep;
		switch( tutorialStep )
		{
		case 1:
			tutorialStep = 1;
			tutorialText.texture = tutorialStep1;
			if( viewNormal == true )
			{
				TutorialArrow.transform.position = new Vector3( 0.5147f, 0.7622f, 0 );
				arrowDestination = 0.12f;
				TutorialArrow.transform.localScale = new Vector3( 0.0652f, TutorialArrow.transform.localScale.y, TutorialArrow.transform.localScale.z );
			}
			else
				{
					TutorialArrow.transform.position = new Vector3( 0.3763f, 0.7622f, 0 );
					arrowDestination = 0.76f;
					TutorialArrow.transform.localScale = new Vector3( -0.0652f, TutorialArrow.transform.localScale.y, TutorialArrow.transform.localScale.z );
				}
			TutorialTrigger.enabled = false;
			if( isTutorialOn == true )
			{
				StartCoroutine( AnimateArrow() );
				if( TutorialSafety.enabled == true )
					StartCoroutine( FadeOut( TutorialSafety ) );
			}
			break;
		case 2:
			tutorialStep = 2;
			tutorialText.texture = tutorialStep2;
			TutorialArrow.enabled = false;
			TutorialArrow.transform.position = new Vector3( 0.5f, TutorialArrow.transform.position.y, TutorialArrow.transform.position.z );
			TutorialTrigger.enabled = false;
			break;
		case 3:
			tutorialStep = 3;
			firstBulletFired = false;
			tutorialText.texture = tutorialStep3;
			TutorialArrow.enabled = false;
			TutorialArrow.transform.position = new Vector3( 0.5f, TutorialArrow.transform.position.y, TutorialArrow.transform.position.z );
			if( viewNormal == true )
				TutorialTrigger.transform.position = new Vector3( 0.456f, 0.537f, 0 );
			else
				TutorialTrigger.transform.position = new Vector3( 0.532f, 0.537f, 0 );
				if( isTutorialOn == true )
			{
				TutorialTrigger.enabled = true;
				if( TutorialSafety.enabled == true )
					StartCoroutine( FadeOut( TutorialSafety ) );
			}
			break;
		case 4:
			tutorialStep = 4;
			tutorialText.texture = tutorialStep4;
			TutorialArrow.enabled = false;
			TutorialArrow.transform.position = new Vector3( 0.5f, TutorialArrow.transform.position.y, TutorialArrow.transform.position.z );
			TutorialTrigger.enabled = false;
			break;
			case 5:
			tutorialStep = 5;
			tutorialText.texture = tutorialStep5;
			TutorialArrow.enabled = false;
			TutorialArrow.transform.position = new Vector3( 0.5f, TutorialArrow.transform.position.y, TutorialArrow.transform.position.z );
			TutorialTrigger.enabled = false;
			break;
		case 6:
			tutorialStep = 6;
			if( viewNormal == true )
			{
				TutorialSafety.transform.position = new Vector3( 0.268f, 0.731f, 0 );
				TutorialSafety.texture = safetyNormalTexture;
			}
			else
				{
					TutorialSafety.transform.position = new Vector3( 0.7438f, 0.7282f, 0 );
					TutorialSafety.texture = safetyOtherSideTexture;
				}
			if( isTutorialOn == true )
			{
				if( TutorialSafety.enabled == false )
					StartCoroutine( FadeIn( TutorialSafety ) );
				if( TutorialTrigger.enabled == true )
					StartCoroutine( FadeOut( TutorialTrigger ) );
				if( TutorialArrow.enabled == true )
					StartCoroutine( FadeOut( TutorialArrow ) );
			}
			break;
		}
	}

	/// <summary>
	/// Fades the trigger hint from alpha 0.5 toward 0 in steps of 0.025, one per frame, then hides
	/// it and restores alpha 0.5 so it shows at full strength next time.
	/// </summary>
	public virtual IEnumerator TriggerFade (  )
	{
		for( float i = 0.5f; i > 0; i -= 0.025f )
		{
			TutorialTrigger.color = new Color( TutorialTrigger.color.r, TutorialTrigger.color.g, TutorialTrigger.color.b, i );
			yield return null;
		}
		TutorialTrigger.enabled = false;
		TutorialTrigger.color = new Color( TutorialTrigger.color.r, TutorialTrigger.color.g, TutorialTrigger.color.b, 0.5f );
	}

	/// <summary>
	/// Shows the texture at alpha 0 and raises it by 0.025 per frame to 0.5, setting exactly 0.5 at
	/// the end to absorb float drift.
	/// </summary>
	public virtual IEnumerator FadeIn (  GUITexture fadeIn  )
	{
		fadeIn.color = new Color( fadeIn.color.r, fadeIn.color.g, fadeIn.color.b, 0 );
		fadeIn.enabled = true;

		for( float i = 0; i < 0.5f; i += 0.025f )
		{
			fadeIn.color = new Color( fadeIn.color.r, fadeIn.color.g, fadeIn.color.b, i );
			yield return null;
		}
		fadeIn.color = new Color( fadeIn.color.r, fadeIn.color.g, fadeIn.color.b, 0.5f );
	}

	/// <summary>
	/// Mirror of FadeIn: lowers alpha to near 0, then disables the texture and resets alpha to 0.5
	/// for its next appearance.
	/// </summary>
	public virtual IEnumerator FadeOut (  GUITexture fadeOut  )
	{
		for( float i = 0.5f; i > 0; i -= 0.025f )
		{
			fadeOut.color = new Color( fadeOut.color.r, fadeOut.color.g, fadeOut.color.b, i );
			yield return null;
		}
		fadeOut.enabled = false;
		fadeOut.color = new Color( fadeOut.color.r, fadeOut.color.g, fadeOut.color.b, 0.5f );
	}
	
	/// <summary>
	/// Looks up the camera control and muzzle animation components that many methods use, and hides
	/// the muzzle flash until Flash shows it.
	/// </summary>
	public virtual void Main (  )
	{
		cameraControlScript = mainCamera.GetComponent( typeof( M9CameraControl ) ) as M9CameraControl;
		newMuzzleAnimationScript = newMuzzleFlash.GetComponent( typeof( AnimatedTextureUV ) ) as AnimatedTextureUV;
		newMuzzleFlash.active = false;
	}
}
