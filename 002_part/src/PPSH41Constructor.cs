/*
 * Drives a touch-controlled gun model. Each frame, Update reads the pointer and sends a press
 * either to hit tests on GUI buttons or to raycasts against the slide and trigger colliders, and
 * it eases the camera toward the target set by the zoom and side-view state. Dragging the slide
 * back past a threshold cocks the gun and ejects any chambered round; dragging it home again moves
 * one round from the ammo count into the chamber. A trigger press fires through PrepFireGun, and
 * while the press is held, ConstantFireTimer calls CheckAutoFire every 0.07 s. Shared flags such
 * as isBusy, isFiring and hammerSoundHasTriggered decide which actions may start, and timed
 * coroutines set and clear them.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class PPSH41Constructor : MonoBehaviour
{
		/// <summary>
		/// Stays false until the first pointer release, which only sets it, so that first tap is
		/// consumed and presses, Escape and Menu are ignored before it.
		/// </summary>
		public bool firstTouch;
		/// <summary>
		/// Screen position captured on press; every Check method hit-tests this value, not the live
		/// pointer.
		/// </summary>
		private Vector3 fingerPos;

		
		public GameObject gunBody;
		public GameObject gunFront;
		public GameObject gunBack;
		
		public GameObject slide;
		public GameObject knife;
		public GameObject innerBarrel;
		public GameObject chamber;
		public GameObject newMuzzleFlash;
		
		public GameObject clipFull;
		public GameObject magazineOtherSide;
		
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
		public GUITexture TutorialArrow;
		public GUITexture TutorialSlide;
		public GUITexture TutorialTrigger;
		/// <summary>
		/// Current hint step, 1 to 3, as set by TutorialStep; it is kept while the tutorial is off,
		/// so turning it on resumes the same step.
		/// </summary>
		public int tutorialStep = 1;
		public bool isTutorialOn;
		public bool arrowAnimating;
		/// <summary>
		/// Screen x toward which AnimateArrow eases the arrow; step 1 sets it for the current view
		/// side.
		/// </summary>
		public float arrowDestination;
		public bool firstBulletFired;
		
		public Transform cameraTransform;
		public GUITexture clipIndicator;
		/// <summary>
		/// One indicator image per round count; UpdateClip chooses the field whose number equals
		/// ammo.
		/// </summary>
		public Texture2D ammo72;
		public Texture2D ammo71;
		public Texture2D ammo70;
		public Texture2D ammo69;
		public Texture2D ammo68;
		public Texture2D ammo67;
		public Texture2D ammo66;
		public Texture2D ammo65;
		public Texture2D ammo64;
		public Texture2D ammo63;
		public Texture2D ammo62;
		public Texture2D ammo61;
		public Texture2D ammo60;
		public Texture2D ammo59;
		public Texture2D ammo58;
		public Texture2D ammo57;
		public Texture2D ammo56;
		public Texture2D ammo55;
		public Texture2D ammo54;
		public Texture2D ammo53;
		public Texture2D ammo52;
		public Texture2D ammo51;
		public Texture2D ammo50;
		public Texture2D ammo49;
		public Texture2D ammo48;
		public Texture2D ammo47;
		public Texture2D ammo46;
		public Texture2D ammo45;
		public Texture2D ammo44;
		public Texture2D ammo43;
		public Texture2D ammo42;
		public Texture2D ammo41;
		public Texture2D ammo40;
		public Texture2D ammo39;
		public Texture2D ammo38;
		public Texture2D ammo37;
		public Texture2D ammo36;
		public Texture2D ammo35;
		public Texture2D ammo34;
		public Texture2D ammo33;
		public Texture2D ammo32;
		public Texture2D ammo31;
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

		/// <summary>
		/// Set by a press on the fire button or trigger collider and cleared on release;
		/// CheckAutoFire keeps firing only while it is true.
		/// </summary>
		public bool triggerHeldDown;
		/// <summary>
		/// True for 0.11 s after each release; a press inside that window keeps the old
		/// currentTapReference and so does not start a new automatic run.
		/// </summary>
		public bool autoFireHold;
		public bool isSettingsMenu;
		public bool isAccessoriesMenu;
		public bool isSwiping;
		/// <summary>
		/// True for 0.2 s after each trigger press (triggerHold); blocks shake-fire, the trigger
		/// raycast, Reload and bullet ejection from the slide.
		/// </summary>
		public bool isFiring;
		/// <summary>
		/// Set for the length of Reload and for one frame inside ToggleSettings; blocks firing,
		/// reloading and a second settings toggle.
		/// </summary>
		public bool isBusy;
		/// <summary>
		/// Set by SlideTouch while the slide collider is dragged; Update runs the cock and return
		/// checks only while it is true.
		/// </summary>
		public bool userSliding;
		public bool triggerSliding;
		public bool chambered;
		public bool unlimitedAmmo;
		public bool regularThumbstick;
		public bool triggerPulledBack;
		public bool silenced;
		public bool knifeActive;
		public bool viewNormal = true;
		/// <summary>
		/// Z offset added to originalCameraPosition for the camera target: 0 on the front side, 3.5
		/// on the other side and 1.72 during the switch.
		/// </summary>
		public float viewDifferentOffset;
		public float viewHeightJumpOffset;
		
		public bool zooming;


		
		/// <summary>
		/// Chooses the zoom branch of the camera easing in Update and the direction of the next
		/// Zoom.
		/// </summary>
		public bool zoomedIn;
		public bool zoomedOut;
		public bool isSlowMo;
		public bool slideOffsetCalc;
		public bool triggerOffsetCalc;
		/// <summary>
		/// Cocked state. It is set when the slide is pulled past -0.06 and cleared when the slide
		/// is dragged home, when the gun fires dry, or when the slide is released uncocked. A live
		/// shot needs it set.
		/// </summary>
		public bool hammerSoundHasTriggered;
		public bool needsBump;
		/// <summary>
		/// Set when the pointer is released with the slide held back and cocked; Bump then plays
		/// BumpToplock instead of Bump.
		/// </summary>
		public bool topLock;

		public bool movingToOtherSide;
		
		/// <summary>
		/// Rounds remaining, 0 to 72; a change that should show on screen is followed by
		/// UpdateClip.
		/// </summary>
		public int ammo = 72;
		public int zoomDirection;
		public int zoomPivot;
		/// <summary>
		/// Counts pointer releases. ConstantFireTimer continues only while this still equals
		/// currentTapReference, so any release ends an automatic run.
		/// </summary>
		public int triggerTapReference;
		public int currentTapReference;
		/// <summary>
		/// Next of the eight pooled shell or bullet objects to reuse, cycling 1 to 8; EjectShell
		/// and EjectBullet share it.
		/// </summary>
		public int ejectShellReference = 1;
		public int ejectBulletReference = 1;
		/// <summary>
		/// World x of the first slide hit in a drag; later hits in the same drag are measured from
		/// it.
		/// </summary>
		public float slideOffset;
		/// <summary>
		/// Slide x asked for by the drag, equal to slideReturnPosition plus the drag distance; it
		/// may leave the range within which the slide is actually moved.
		/// </summary>
		public float slideCalc;
		/// <summary>
		/// Rest x of the slide, cached 0.2 s after Start; it reads 0 until then.
		/// </summary>
		public float slideReturnPosition;
		public float triggerOffset;
		public float triggerCalc;
		public float triggerReturnPosition;
		/// <summary>
		/// 1 normally and 0.25 in slow motion. Scaled waits are multiplied by it, and lerp rates
		/// divided by it, so their real-time speed matches the 0.25 time scale.
		/// </summary>
		public float slowMoFactor;
		
		public float inputAcceleration;
		/// <summary>
		/// Low-pass filtered acceleration per axis, used as the baseline for shake detection.
		/// </summary>
		public float myAccelerometer1;
		public float myAccelerometer2;
		public float myAccelerometer3;
		/// <summary>
		/// Time of the last accepted shake; shakes within 0.5 s after it are ignored.
		/// </summary>
		public float lastTime;
		public float topLockOffset;
		/// <summary>
		/// Wait between shell sprite frames; SlowMo sets it to 0.01 or 0.016.
		/// </summary>
		public float animationFrameTime;
		
		/// <summary>
		/// Camera position cached in Start; every camera target is an offset from it.
		/// </summary>
		public Vector3 originalCameraPosition;
		
		public PPSH41CameraControl cameraControlScript ;
		public AnimatedTextureUV newMuzzleAnimationScript;

		
		public float speed = 5.0f;
		public Vector3 swipeVector = Vector3.zero;
		public float deceleration = 0.8f;
		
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
		/// Pool of sources cycled by soundEmitter, so a new shot restarts only the source used
		/// soundMaker.Length shots earlier instead of cutting off the latest one.
		/// </summary>
		public AudioSource[] soundMaker;
		/// <summary>
		/// Pool of shell-landing sources, cycled by shellSoundEmitter in the same way.
		/// </summary>
		public AudioSource[] shellSoundMaker;
		private int soundEmitter;
		private int shellSoundEmitter;
		
		/// <summary>
		/// On pause, ends the analytics session, allowing a 120000 ms window for it to continue; on
		/// resume, starts a new session.
		/// </summary>
		public virtual void OnApplicationPause (bool paused)
		{
				if (paused == true) {
						FlurryAndroid.setContinueSessionMillis (120000);
						FlurryAndroid.onEndSession();
				} else {
						FlurryAndroid.onStartSession ("YOUR_FLURRY_API_KEY");
				}
		}
		
		public virtual void Start ()
		{
				FlurryAndroid.onPageView ();
				FlurryAndroid.logEvent ("Launched Gun - PPSH41", false);
				
				Screen.orientation = ScreenOrientation.LandscapeLeft ;
				originalCameraPosition = mainCamera.transform.position ;
				slowMoGUI.texture = fastMo2DTexture ;
				
				ammo = 72;
				unlimitedAmmo = false;
				userSliding = false;
				triggerSliding = false;
				triggerPulledBack = false;
				// ClampForever holds the last frame of the gun animation; SlideTouch switches it
				// to Once while dragging, and release restores it.
				gunBody.animation.wrapMode = WrapMode.ClampForever ;
				
				// Runs without waiting, so slideReturnPosition is still 0 for the first 0.2 s.
				StartCoroutine (cacheReturnPosition ());
				
				cameraTransform = mainCamera.transform ;
				isSettingsMenu = false;
				settingsMenuGUI .enabled = false;
				slowMoGUI .enabled = false;
				unlimitedAmmoGUI .enabled = false;
				thumbstickControlGUI .enabled = false ;
				
				// GetFloat returns 0 for a missing key, so only a saved -1 selects the inverted
				// direction; any other value selects regular.
				float thumbstickDirection = PlayerPrefs.GetFloat ("thumbstickDirection");
				if (thumbstickDirection == -1) {
						cameraControlScript.thumbstickDirection = -1;
						thumbstickControlGUI .texture = invertedControlTexture ;
						regularThumbstick = false;
				} else {
						cameraControlScript.thumbstickDirection = 1;
						thumbstickControlGUI .texture = regularControlTexture ;
						regularThumbstick = true;
				}
				
		// Starts at normal speed with slowMoFactor matching the time scale.
		Time.timeScale = 1;
		slowMoFactor = 1;
		}
		
		/// <summary>
		/// Waits 0.2 s of scaled time, then records the slide's x as its rest position, used by
		/// SlideTouch and by the return checks in Update.
		/// </summary>
		public virtual IEnumerator cacheReturnPosition ()
		{
				yield return new WaitForSeconds(0.2f);
				slideReturnPosition = slide.transform.position.x ;
				
		}
		
		public virtual void FixedUpdate ()
		{
				// Exponential moving average in which each sample counts 10%; the baseline follows
				// slow tilting, so the deltas below measure only sudden change.
				myAccelerometer1 = Input.acceleration.x * 0.1f + myAccelerometer1 * 0.9f;
				myAccelerometer2 = Input.acceleration.y * 0.1f + myAccelerometer2 * 0.9f;
				myAccelerometer3 = Input.acceleration.z * 0.1f + myAccelerometer3 * 0.9f;
				float deltaX = Input.acceleration.x - myAccelerometer1;
				float deltaY = Input.acceleration.y - myAccelerometer2;
				float deltaZ = Input.acceleration.z - myAccelerometer3; 
				// Example: if x jumps from 0 to 2.5 against a baseline of 0, the filter gives 0.25
				// and the delta is 2.25, above 2.2, so it counts as a shake.
				float shake = Mathf.Sqrt (deltaX * deltaX + deltaY * deltaY + deltaZ * deltaZ); 
				if (shake >= 2.2f)
				{
						if (Time.time > lastTime + 0.5f)
						{
								// A shake acts as a trigger pull, which gives a dry click when the
								// gun is not cocked; when needsBump is set, it runs Bump instead.
								if (!needsBump && !isFiring && !isBusy)
								{
										FireFromButton ();
								}
								if (needsBump)
								{
										needsBump = false;
										StartCoroutine (Bump ());
								}
								// Updated even when busy or firing blocked the action, so every
								// accepted shake starts a new 0.5 s lockout.
								lastTime = Time.time ;
						}
				}
		}
		
		public virtual void Update ()
		{
				// Picks the camera target: with no zoom flag, the side-view offset; with
				// zoomedOut, the same target shifted 0.23 in x; with zoomedIn, only z is eased and
				// x and y stay as they are.
				if (!zoomedIn && !zoomedOut)
				{
						// The front-view easing is skipped while silenced or knifeActive is set.
						if (mainCamera.transform.position != originalCameraPosition + new Vector3(0, 0, viewDifferentOffset) 
								&& !silenced && !knifeActive) 
						{
								// At 60 fps, deltaTime of about 0.0167 gives a factor of about
								// 0.42 per frame. In slow motion deltaTime is a quarter of that,
								// and dividing by 0.25 restores 0.42.
								cameraTransform.position = Vector3.Lerp (cameraTransform.position, 
																originalCameraPosition + new Vector3(0, viewHeightJumpOffset, viewDifferentOffset * 1), Time.deltaTime * 25 / slowMoFactor);
						}
				}
				else if (!zoomedIn && zoomedOut)
				{
						if (mainCamera.transform.position != originalCameraPosition + new Vector3(0.23f, 0, viewDifferentOffset))
						{
								cameraTransform.position = Vector3.Lerp (cameraTransform.position, 
																originalCameraPosition + new Vector3(0.23f, viewHeightJumpOffset, viewDifferentOffset), Time.deltaTime * 25 / slowMoFactor);
						}
				}
				else if (zoomedIn)
				{
						if (mainCamera.transform.position.z != originalCameraPosition.z + viewDifferentOffset)
						{
								float myX = Mathf.Lerp (cameraTransform.position.z, originalCameraPosition.z + viewDifferentOffset, Time.deltaTime * 25 / slowMoFactor);
								Vector3 vec = cameraTransform.position; 
								vec.z = myX; 
								cameraTransform.position = vec;
						}
				}

				// Returns to gun selection by storing the target level name and loading the
				// Loading scene; the time scale is reset first so slow motion is not carried over.
				if (Input.GetKeyUp (KeyCode.Escape) && firstTouch) {
						Time.timeScale = 1;
						
						PlayerPrefs.SetString("LoadLevel", "GunSelection3");
						audio.PlayOneShot(menuSound1);
						Application.LoadLevel ("Loading");
				}
				// Toggles settings directly, without the busy and menu checks in CheckSettings.
				if (Input.GetKeyUp (KeyCode.Menu) && firstTouch)
				{
						audio.PlayOneShot(menuSound1);
						StartCoroutine (ToggleSettings ());
				}
				
				
				if (userSliding == true)
				{
						// The first time a drag passes -0.06 while uncocked, the slide snaps to
						// its -0.066 limit and the gun cocks; a chambered round is ejected unless
						// a shot is in progress. The hammer flag keeps this to once per pull.
						if (slideCalc < -0.06f && !hammerSoundHasTriggered)
						{
								Vector3 vec = slide.transform.position; 
								vec.x = -0.066f; 
								slide.transform.position = vec;
								audio.PlayOneShot(pullBack);
								hammerSoundHasTriggered = true;
								// With rounds left, the tutorial moves to step 2 (trigger hint);
								// otherwise it moves to step 3.
								if (ammo > 0)
								{
										TutorialStep (2);
								}
								else
								{
										TutorialStep (3);
								}
								if (chambered && !isFiring)
								{
										StartCoroutine(EjectBullet ());
								}
								
						}

						// When a cocked slide is dragged back to within 0.01 of rest, the gun
						// uncocks, the slide snaps home, and one round moves from ammo into the
						// chamber, or the chamber is marked empty if ammo is 0.
						if (slideCalc > slideReturnPosition - 0.01f && hammerSoundHasTriggered)
						{
								hammerSoundHasTriggered = false;
								Vector3 vec = slide.transform.position;
								vec.x = slideReturnPosition; 
								slide.transform.position = vec;
								if (ammo > 0)
								{
										chambered = true;
										ammo--;
										UpdateClip ();
								}
								else
								{
										chambered = false;
								}
								audio.PlayOneShot(letGo);
								if (ammo > 0)
								{
										TutorialStep (1);
								}
								else
								{
										TutorialStep (3);
								}
						}
				}
		
				// The branch is chosen before any check runs, so a tap that opens settings through
				// CheckSettings still passes through the remaining gameplay checks in the same
				// frame.
				if (Input.GetMouseButtonDown (0) && firstTouch) {
						downX = (int)Input.mousePosition.x;
						downY = (int)Input.mousePosition.y;
						fingerPos = Input.mousePosition;
						if (!isSettingsMenu)
						{
								CheckTutorial ();
								CheckZoom ();
								CheckSettings ();
								CheckFireButton ();
								CheckReloadButton ();
								CheckColliders ();
								CheckOtherSide ();
						}
						else if (isAccessoriesMenu)
						{
								CheckSettings ();
								CheckCloseSettings ();
								CheckBackToGunSelection ();
						}
						else
						{
								CheckSlowMo ();
								CheckLimitedAmmo ();
								CheckThumbstick ();
								CheckCloseSettings();
								CheckSettings ();
								CheckBackToGunSelection ();
						}
				}

				if (Input.GetMouseButtonUp (0)) {
						if (firstTouch)
						{
								// Ends any automatic run in progress, and AutoFireHold opens the
								// 0.11 s window in which a new press keeps the old tap reference.
								triggerTapReference++;
								triggerHeldDown = false;
								StartCoroutine (AutoFireHold ());
								upX = (int)Input.mousePosition.x;
								upY = (int)Input.mousePosition.y;
								GUIFireButton .texture = fireButtonInactiveGUI ;
								if (!isSettingsMenu)
								{
										if (userSliding == true)
										{
												// Released while cocked: the slide stays back,
												// userSliding stays true, and topLock is set.
												if (hammerSoundHasTriggered)
												{
														topLock = true;
												}
												else
												{
														// Released uncocked: the slide snaps home with letGo
														// at a volume of -slideCalc clamped to 0..0.08 and
														// divided by 0.08. For example, -0.02 gives 0.25,
														// -0.1 gives 1, and any positive value gives
														// silence.
														float slideForce = -slideCalc;
														slideForce = Mathf.Clamp (slideForce, 0, 0.08f);
														slideForce /= 0.08f;
														userSliding = false;
														audio.PlayOneShot (letGo, slideForce);
														topLock = false;
														topLockOffset = 0;
														hammerSoundHasTriggered = false;
														// Cleared so the next drag captures a fresh anchor
														// in SlideTouch.
														slideOffsetCalc = false;
														Vector3 vec = slide.transform.position;
														vec.x = slideReturnPosition; 
														slide.transform.position = vec;
												}
										}

										triggerOffsetCalc = false;
										triggerPulledBack = false;
										gunBody.animation.wrapMode = WrapMode.ClampForever;
								}
						}
						else
						{
								// The first release in the scene only enables input.
								firstTouch = true;
						}
				}

				if (Input.GetMouseButton (0) && firstTouch)
				{
						mouseX = (int)Input.mousePosition.x;
						mouseY = (int)Input.mousePosition.y;
						if (!isSettingsMenu)
						{
								// Called every frame the pointer is held, so the slide follows the
								// drag.
								SlideTouch ();
						}

				}
				int i = 0;
		}
		
		public virtual void CheckZoom ()
		{
				// The zooming flag keeps a tap from starting a second Zoom while the field-of-view
				// steps are still running.
				if (GUIZoomButton .guiTexture.HitTest (fingerPos) && zooming == false) 
				{
						StartCoroutine (Zoom ());
						cameraControlScript.SetNavigate (false);
				} 
		}
		
		public virtual void CheckBackToGunSelection ()
		{
				// Leaves for gun selection the same way the Escape key does.
				if (GUIControlSelectGun.guiTexture.HitTest (fingerPos))
				{
						Time.timeScale = 1;
						PlayerPrefs.SetString("LoadLevel", "GunSelection3");
						audio.PlayOneShot(menuSound1);
						Application.LoadLevel("Loading");
				}
		}
		
		/// <summary>
		/// Toggles the zoom by stepping the field of view one degree per step. Zooming out goes 9
		/// to 17 and then 18.25; zooming in goes 18.2 down to 10.2 and then 9.175. Each step waits
		/// 0.016 × slowMoFactor scaled seconds, about 0.016 real seconds at either speed.
		/// </summary>
		public virtual IEnumerator Zoom ()
		{
				if (zoomedIn)
				{
						zooming = true;
						zoomedIn = false;
						cameraControlScript.zoomedIn = false;
						if (!silenced && !knifeActive)
						{
								cameraControlScript.moveTouchPad.StartCoroutine (cameraControlScript.moveTouchPad.HideGUI ());
						}
						else
						{
								cameraControlScript.moveTouchPad.StartCoroutine (cameraControlScript.moveTouchPad.FlashGUI ());
						}
						GUIZoomButton .texture = zoomButtonInactiveGUI ;
						
						for (float i = 9; i < 18; i++)
						{
								mainCamera.fieldOfView = i;
								yield return new WaitForSeconds (0.016f * slowMoFactor);
						}
						mainCamera.fieldOfView = 18.25f;
						zooming = false;
				}
				else
				{
						// Entering zoom first switches the tutorial off; that call does not zoom
						// out, because zoomedIn is still false at this point.
						if (isTutorialOn) ToggleTutorialObjects ();
						zooming = true;
						zoomedIn = true;
						cameraControlScript.zoomedIn = true;
						cameraControlScript.moveTouchPad.StartCoroutine (cameraControlScript.moveTouchPad.FlashGUI ());
						GUIZoomButton .texture = zoomButtonActiveGUI ;
						for (float i = 18.2f; i > 10; i--)
						{
								mainCamera.fieldOfView = i;
								yield return new WaitForSeconds (0.016f * slowMoFactor);
						}
						mainCamera.fieldOfView = 9.175f;
						zooming = false;
				}
		}
		
		public virtual void CheckSlowMo ()
		{
				// Reached only from the settings-menu branch of Update.
				if (slowMoGUI .guiTexture.HitTest (fingerPos)) 
				{
						SlowMo ();
						cameraControlScript.SetNavigate (false);
				} 
		}
		
		/// <summary>
		/// Toggles between normal speed and quarter speed and keeps every consumer in step: the
		/// muzzle flash flag, the touch pad factor, the audio pitch (0.75), the camera control
		/// speed (2) and the shell frame time (0.01 versus 0.016).
		/// </summary>
		public virtual void SlowMo()
		{
				if (isSlowMo)
				{
						audio.PlayOneShot(menuSound1);
						isSlowMo = false;
						newMuzzleAnimationScript.isSlowMo = false;
						cameraControlScript.moveTouchPad.slowMoFactor = 1;
						slowMoGUI .texture = fastMo2DTexture ;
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
						slowMoGUI .texture = slowMo2DTexture ;
						Time.timeScale = 0.25f;
						slowMoFactor = 0.25f;
						audio.pitch = 0.75f;
						cameraControlScript.speed = 2;
						animationFrameTime = 0.01f;
				}
		}
		
		public virtual void CheckLimitedAmmo ()
		{
				if (unlimitedAmmoGUI .guiTexture.HitTest (fingerPos)) 
				{
						LimitAmmo ();
						cameraControlScript.SetNavigate (false);
				} 
		}
		
		/// <summary>
		/// Turning unlimited ammo on also refills to 72; while it is on, UpdateClip resets the
		/// count to 72 each time it reaches 1.
		/// </summary>
		public virtual void LimitAmmo()
		{
				if (unlimitedAmmo)
				{
						audio.PlayOneShot(menuSound1);
						unlimitedAmmo = false;
						unlimitedAmmoGUI .texture = limitedAmmoTexture ;
				}
				else
				{
						audio.PlayOneShot(menuSound2);
						unlimitedAmmo = true;
						unlimitedAmmoGUI .texture = unlimitedAmmoTexture ;
						ammo = 72;
						UpdateClip ();
				}
		}
		
		public virtual void CheckThumbstick ()
		{
				if (thumbstickControlGUI .guiTexture.HitTest (fingerPos)) 
				{
						SetThumbstick ();
						cameraControlScript.SetNavigate (false);
				} 
		}
		
		/// <summary>
		/// Flips the thumbstick direction and stores it as -1 or 1 under the key that Start reads.
		/// </summary>
		public virtual void SetThumbstick ()
		{
				if (regularThumbstick)
				{
						audio.PlayOneShot(menuSound1);
						regularThumbstick = false;
						PlayerPrefs.SetFloat ("thumbstickDirection", -1f);
						cameraControlScript.thumbstickDirection = -1;
						thumbstickControlGUI .texture = invertedControlTexture ;
				}
				else
				{
						audio.PlayOneShot(menuSound2);
						regularThumbstick = true;
						PlayerPrefs.SetFloat ("thumbstickDirection", 1);
						cameraControlScript.thumbstickDirection = 1;
						thumbstickControlGUI .texture = regularControlTexture ;
				}
		}
		
		
		/// <summary>
		/// Eases the camera toward originalCameraPosition over 31 steps, each waiting 0.016 ×
		/// slowMoFactor scaled seconds.
		/// </summary>
		public virtual IEnumerator ReturnCamera ()
		{
				for (int i = 1; i < 32; i++)
				{
						cameraTransform.position = Vector3.Lerp (cameraTransform.position, originalCameraPosition, Time.deltaTime * 25);
						yield return new WaitForSeconds(0.016f * slowMoFactor);
				}
		}
		
		public virtual void CheckOtherSide ()
		{
				// Ignored while a side switch is running.
				if (otherSideGUI .guiTexture.HitTest (fingerPos) && !movingToOtherSide)
				{
						StartCoroutine (ToggleOtherSide ());
				}
		}
		
		/// <summary>
		/// Switches in two phases. First an intermediate target (offset 1.72, height 0.175) is set,
		/// and Update eases toward it for 0.25 real seconds. Then the visible meshes swap, the
		/// camera yaw is set to 180 or 0, and the final offset is set. movingToOtherSide blocks new
		/// toggles and slide drags throughout.
		/// </summary>
		public virtual IEnumerator ToggleOtherSide ()
		{
				movingToOtherSide = true;
				if (viewNormal)
				{
						viewNormal = false;
						viewDifferentOffset = 1.72f;
						viewHeightJumpOffset = 0.175f;
						yield return new WaitForSeconds(0.25f * slowMoFactor);
						gunFront.renderer.enabled = false;
						gunBack.renderer.enabled = true;
						clipFull.renderer.enabled = false;
						magazineOtherSide.renderer.enabled = true; 
						slide.renderer.enabled = false;
						// Hint positions depend on viewNormal, so the current step is placed again
						// for the new side.
						if (isTutorialOn) TutorialStep (tutorialStep);
						
						int myYAngle = 180;
						Vector3 camVec = mainCamera.transform.localEulerAngles;
						camVec.y = myYAngle;
						mainCamera.transform.localEulerAngles = camVec ;
						
						viewDifferentOffset = 3.5f;
						viewHeightJumpOffset = 0;
				}
				else
				{
						viewNormal = true;
						viewDifferentOffset = 1.72f;
						viewHeightJumpOffset = 0.175f;
						yield return new WaitForSeconds(0.25f * slowMoFactor);
						gunFront.renderer.enabled = true;
						gunBack.renderer.enabled = false;
						slide.renderer.enabled = true;
						clipFull.renderer.enabled = true;
						magazineOtherSide.renderer.enabled = false; 
						if (isTutorialOn) TutorialStep (tutorialStep);
						
						int myYAngle = 0;
						Vector3 camVec = mainCamera.transform.localEulerAngles;
						camVec.y = myYAngle;
						mainCamera.transform.localEulerAngles = camVec ;
						
						viewDifferentOffset = 0;
						viewHeightJumpOffset = 0;
				}
				movingToOtherSide = false;
		}
		
		public virtual void CheckSettings ()
		{
				// isBusy keeps this from reopening the menu on the same tap that closed it.
				if (GUISettingsButton .guiTexture.HitTest (fingerPos) && !isSettingsMenu && !isBusy) 
				{
						StartCoroutine (ToggleSettings ());
						
				} 
		}
		
		/// <summary>
		/// Because StartCoroutine runs the body up to the first yield at once, isBusy is set before
		/// the caller's later checks and is cleared one frame later.
		/// </summary>
		public virtual IEnumerator ToggleSettings ()
		{
				isBusy = true;
				if (isSettingsMenu)
				{
						// With the accessories panel open, only that panel is closed.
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
								GUISettingsButton .texture = settingsButtonInactiveGUI ;
								settingsMenuGUI .enabled = false;
								topMenuGUI .enabled = false;
								slowMoGUI .enabled = false;
								otherSideGUI .enabled = true;
								unlimitedAmmoGUI .enabled = false;
								thumbstickControlGUI .enabled = false;
						}
				}
				else
				{
						// Opening hides the other-side button, shows the toggles, and switches the
						// tutorial off.
						audio.PlayOneShot(menuSound2);
						isSettingsMenu = true;
						GUISettingsButton .texture = settingsButtonActiveGUI ;
						settingsMenuGUI .enabled = true;
						topMenuGUI .enabled = true;
						slowMoGUI .enabled = true;
						otherSideGUI .enabled = false;
						unlimitedAmmoGUI .enabled = true;
						thumbstickControlGUI .enabled = true;
						if (isTutorialOn) ToggleTutorialObjects ();
				}
				yield return null;
				isBusy = false;
		}
		
		public virtual void CheckCloseSettings ()
		{
				// Any tap outside the settings panel closes it, except a tap on the select-gun
				// button, which is left to CheckBackToGunSelection.
				if (!settingsMenuGUI .guiTexture.HitTest (fingerPos) && isSettingsMenu
						&& !GUIControlSelectGun.guiTexture.HitTest (fingerPos)) {
						StartCoroutine (ToggleSettings ());
				}
		}
		
		public virtual void CheckTutorial ()
		{
				if (GUITutorialButton .guiTexture.HitTest (fingerPos)) 
				{
						ToggleTutorialObjects ();
				} 
		}
		
		/// <summary>
		/// Turning the tutorial on forces normal speed and zooms out before showing the current
		/// step. Turning it off hides the text and arrow at once and fades out the trigger and
		/// slide hints.
		/// </summary>
		public virtual void ToggleTutorialObjects ()
		{
				if (!isTutorialOn)
				{
						if (isSlowMo) SlowMo ();
						isTutorialOn = true;
						tutorialText .enabled = true;
						if (zoomedIn) StartCoroutine (Zoom ());
						TutorialStep (tutorialStep);
						GUITutorialButton .texture = tutorialButtonActiveGUI ;
				}
				else
				{
						isTutorialOn = false;
						tutorialText .enabled = false;
						TutorialArrow .enabled = false;
						GUITutorialButton .texture = tutorialButtonInactiveGUI ;
						if (TutorialTrigger .enabled) StartCoroutine (FadeOut (TutorialTrigger));
						if (TutorialSlide .enabled) StartCoroutine (FadeOut (TutorialSlide));
				}
		}
		
		/// <summary>
		/// While step 1 is shown and the tutorial is on, eases the arrow's x toward
		/// arrowDestination about every 0.016 s; at 60 fps each step covers about 0.067 of the
		/// remaining distance. arrowAnimating keeps TutorialStep from starting a second loop.
		/// </summary>
		public virtual IEnumerator AnimateArrow ()
		{
				TutorialArrow.enabled = true;
				Transform arrowTransform = null;
				arrowTransform = TutorialArrow.transform;
				arrowAnimating = true;
				while (tutorialStep == 1 && isTutorialOn)
				{
						float myX = Mathf.Lerp (arrowTransform.position.x, arrowDestination, Time.deltaTime * 4 / slowMoFactor);
						Vector3 vec = arrowTransform.position; 
						vec.x = myX; 
						arrowTransform.position = vec ;
						yield return new WaitForSeconds(0.016f);
				}
				arrowAnimating = false;
		}
		
		public virtual void CheckFireButton ()
		{
				if (GUIFireButton .guiTexture.HitTest (fingerPos) ) 
				{
						// The reference is captured only outside the 0.11 s window after a
						// release, so only such a press can be continued as automatic fire.
						if (!autoFireHold)
						{
								currentTapReference = triggerTapReference;
						}
						triggerHeldDown = true;
								if (!isBusy && !isFiring)
								{
										FireFromButton ();
								}
				}
		}
		
		
		

		/// <summary>
		/// Opens the 0.11 s window after a release during which a new press keeps the old tap
		/// reference.
		/// </summary>
		public virtual IEnumerator AutoFireHold ()
		{
				autoFireHold = true;
				yield return new WaitForSeconds(0.11f);
				autoFireHold = false;
		}
		
		
		
		/// <summary>
		/// When cocked, goes to PrepFireGun; otherwise plays a dry click. Either way, triggerHold
		/// marks a shot in progress for 0.2 s and the fire button shows as pressed.
		/// </summary>
		public virtual void FireFromButton ()
		{
						if (!isBusy)
						{
								if (hammerSoundHasTriggered)
								{
										PrepFireGun ();
								}
								else
								{
										audio.PlayOneShot (emptyClick);
								}
								if (unlimitedAmmo && needsBump)
								{
										chambered = false;
								}
								StartCoroutine (triggerHold ());
								GUIFireButton .texture = fireButtonActiveGUI ;
						}
		}
		
		/// <summary>
		/// After 0.07 s of scaled time, fires again only if no release happened since the press.
		/// Holding for 0.3 s gives shots at 0, 0.07, 0.14, 0.21 and 0.28 s while rounds last.
		/// </summary>
		public virtual IEnumerator ConstantFireTimer ()
		{
				yield return new WaitForSeconds(0.07f);
				if (triggerTapReference == currentTapReference)
				{
						CheckAutoFire ();
				}
		}
		
		/// <summary>
		/// Each live shot schedules the next timer. Traced from ammo 1: a shot drops the count to
		/// 0; the next tick fires the still-chambered round and clears the chamber; the tick after
		/// that plays FireEmpty, uncocks, and schedules nothing more.
		/// </summary>
		public virtual void CheckAutoFire ()
		{
				if (triggerHeldDown)
				{
						if (chambered)
						{
								FireGun ();
								StartCoroutine (ConstantFireTimer ());
								if (ammo == 0) chambered = false;
								if (ammo > 0)
								{
										ammo--;
										UpdateClip ();
								}
								if (unlimitedAmmo && needsBump)
								{
										chambered = false;
								}
						}
						else
						{
								gunBody.animation.Play ("FireEmpty");
								audio.PlayOneShot (letGo);
								slideCalc = 0;
								hammerSoundHasTriggered = false;
						}
				}
		
		}
		
		
		
		public virtual void CheckReloadButton ()
		{
				if (GUIControlReload .guiTexture.HitTest (fingerPos) ) 
				{
						// Starts a normal reload unless needsBump is set, in which case the flag
						// is cleared and Bump runs instead.
						if (!needsBump)
						{
								cameraControlScript.SetNavigate (false);
								StartCoroutine (Reload ());
						}
						else
						{
								needsBump = false;
								StartCoroutine (Bump ());
						}
				}
		}
		
		/// <summary>
		/// The count is zeroed as soon as a reload starts and refilled to 72 after 0.95 s of scaled
		/// time. Neither happens if the gun is busy or firing.
		/// </summary>
		public virtual IEnumerator Reload ()
		{
				if (!isBusy && !isFiring)
				{
						ammo = 0;
						isBusy = true;
						gunBody.animation.Rewind ("Reload");
						gunBody.animation.Play ("Reload");
						audio.PlayOneShot (reload1);
						yield return new WaitForSeconds(0.95f);
						audio.PlayOneShot (reload2);
						// Makes the full magazine object active again when the reload completes.
						clipFull.active = true;
						isBusy = false;
						ammo = 72;
						UpdateClip ();
						// The hint matches the slide: trigger hint if cocked, slide hint if not.
						if (hammerSoundHasTriggered)
						{
								TutorialStep (2);
						}
						else
						{
								TutorialStep (1);
						}
				}
		}
		
		/// <summary>
		/// Refills to 72 at once, without setting isBusy, and plays the animation that matches
		/// whether the slide is locked back.
		/// </summary>
		public virtual IEnumerator Bump ()
		{
				ammo = 72;
				UpdateClip ();
				audio.PlayOneShot (reload3);
				if (!topLock)
				{
						gunBody.animation.Rewind ("Bump");
						gunBody.animation.Play ("Bump");
				}
				else
				{
						gunBody.animation.Rewind ("BumpToplock");
						gunBody.animation.Play ("BumpToplock");
				}
				yield return new WaitForSeconds(0.3f);
		}
		
		public virtual void CheckColliders ()
		{
				// The whole check is skipped while a shot is in progress.
				if (!isFiring)
				{
						Ray clickRay = Camera.main.ScreenPointToRay (Input.mousePosition);
						RaycastHit clickHit = new RaycastHit ();
						// Casts a ray up to 5 units from the main camera under the pointer; a hit
						// on the collider named TriggerControl acts like a fire-button press, but
						// without changing the button texture.
						if (Physics.Raycast (clickRay, out clickHit, 5f))
						{
								Transform clickHitObject = clickHit.transform; 
								if (clickHit.collider.name == "TriggerControl")
								{
												triggerHeldDown = true;
												cameraControlScript.SetNavigate(false);
												if (!autoFireHold)
												{
														currentTapReference = triggerTapReference;
												}
												if (!isBusy)
												{
														if (hammerSoundHasTriggered)
														{
																PrepFireGun ();
														}
														else
														{
																audio.PlayOneShot (emptyClick);
														}
														if (unlimitedAmmo && needsBump)
														{
																chambered = false;
														}
														StartCoroutine (triggerHold ());
												}
								}
						}
				}
		}
		
		/// <summary>
		/// With ammo at 0, fires dry and uncocks, and that also keeps the second branch from
		/// running. Otherwise, if cocked, it marks a round chambered, fires, starts the
		/// automatic-fire timer and takes one round.
		/// </summary>
		public virtual void PrepFireGun ()
		{
				if (ammo == 0)
				{
						chambered = false;
						gunBody.animation.Play ("FireEmpty");
						audio.PlayOneShot (letGo);
						slideCalc = 0;
						hammerSoundHasTriggered = false;
				}
				if (ammo > 0 && hammerSoundHasTriggered)
				{
						chambered = true;
						FireGun ();
						StartCoroutine (ConstantFireTimer ());
						if (ammo == 0) chambered = false;
						if (ammo > 0)
						{
								ammo--;
								UpdateClip ();
						}
				}
		}
		
		/// <summary>
		/// Restarts the Fire animation from its first frame, schedules a shell ejection 0.07 s
		/// later, and plays the flash and shot sound; firing with ammo already at 0 moves the
		/// tutorial to step 3.
		/// </summary>
		public virtual void FireGun ()
		{
				if (isTutorialOn && !firstBulletFired)
				{
						firstBulletFired = false;
						StartCoroutine (FadeOut (TutorialTrigger));
				}
				if (ammo == 0) TutorialStep (3);
				gunBody.animation.Rewind ("Fire");
				gunBody.animation.Play ("Fire");
				StartCoroutine (EjectShell ());
				Flash ();
		}
		
		public virtual IEnumerator EjectShell ()
		{
				yield return new WaitForSeconds(0.07f);
				
				GameObject ejectedShell = null;
				int myShellID = ejectShellReference;
				// Picks the pooled shell whose number equals ejectShellReference, 1 to 8.
				if (myShellID == 1) ejectedShell = shell1;
				else if (myShellID == 2) ejectedShell = shell2;
				else if (myShellID == 3) ejectedShell = shell3;
				else if (myShellID == 4) ejectedShell = shell4;
				else if (myShellID == 5) ejectedShell = shell5;
				else if (myShellID == 6) ejectedShell = shell6;
				else if (myShellID == 7) ejectedShell = shell7;
				else if (myShellID == 8) ejectedShell = shell8;
				ejectedShell.active = true;
				ejectedShell.animation.Rewind ("Eject");
				ejectedShell.animation.Play ("Eject");
				// The integer Range excludes its upper bound, so this is 0 or 1 with equal chance
				// and picks the slow or fast spin.
				int randomShellSpeed = Random.Range (0, 2);
				if (randomShellSpeed == 0)
				{
						StartCoroutine (ShellSpinSlow (ejectedShell));
				}
				else
				{
						StartCoroutine (ShellSpinFast (ejectedShell));
				}
				// ejectShellReference / 10 is integer division, which is 0 for 1 to 8, so the wait
				// is 0.6 s of scaled time.
				float waitTime = 0.6f + ejectShellReference / 10;
				// Cycles the counter: 8 becomes 0 and then 1; 3 becomes 3 and then 4.
				ejectShellReference %= 8;
				ejectShellReference++;
				
				yield return new WaitForSeconds(waitTime);
				// Plays the landing sound on the next pooled source after the wait.
				shellSoundMaker[shellSoundEmitter].Stop();
				shellSoundMaker[shellSoundEmitter].Play();
				shellSoundEmitter++;
				if (shellSoundEmitter == shellSoundMaker.Length) shellSoundEmitter = 0;
		}
		
		/// <summary>
		/// Works like EjectShell but uses the bullet objects, starts at once, and plays shellFull
		/// with a one-shot after the wait; it advances the same counter.
		/// </summary>
		public virtual IEnumerator EjectBullet ()
		{
				GameObject ejectedShell = null;
				int myShellID = ejectShellReference;
				if (myShellID == 1) ejectedShell = bullet1;
				else if (myShellID == 2) ejectedShell = bullet2;
				else if (myShellID == 3) ejectedShell = bullet3;
				else if (myShellID == 4) ejectedShell = bullet4;
				else if (myShellID == 5) ejectedShell = bullet5;
				else if (myShellID == 6) ejectedShell = bullet6;
				else if (myShellID == 7) ejectedShell = bullet7;
				else if (myShellID == 8) ejectedShell = bullet8;
				ejectedShell.active = true;
				ejectedShell.animation.Rewind ("Eject");
				ejectedShell.animation.Play ("Eject");
				int randomShellSpeed = Random.Range (0, 2);
				if (randomShellSpeed == 0)
				{
						StartCoroutine (ShellSpinSlow (ejectedShell));
				}
				else
				{
						StartCoroutine (ShellSpinFast (ejectedShell));
				}
				float waitTime = 0.6f + ejectShellReference / 10;
				ejectShellReference %= 8;
				ejectShellReference++;
				
				yield return new WaitForSeconds(waitTime);
				
				audio.PlayOneShot (shellFull);
		}
		
		/// <summary>
		/// Steps through a sprite sheet by texture offset: columns 0.125 apart (1 to 7) and rows
		/// 0.0625 apart from 0 down to -0.4375. That gives 56 frames, each animationFrameTime
		/// apart, after a 0.02 s delay.
		/// </summary>
		public virtual IEnumerator ShellSpinSlow (GameObject shell)
		{
				yield return new WaitForSeconds(0.02f);
				for (float i = 1; i < 8; i++)
				{
						shell.renderer.material.SetTextureOffset ("_MainTex", new Vector2 (0.125f * i, 0));
						yield return new WaitForSeconds(animationFrameTime);
						shell.renderer.material.SetTextureOffset ("_MainTex", new Vector2 (0.125f * i, -0.0625f));
						yield return new WaitForSeconds(animationFrameTime);
						shell.renderer.material.SetTextureOffset ("_MainTex", new Vector2 (0.125f * i, -0.125f));
						yield return new WaitForSeconds(animationFrameTime);
						shell.renderer.material.SetTextureOffset ("_MainTex", new Vector2 (0.125f * i, -0.1875f));
						yield return new WaitForSeconds(animationFrameTime);
				}
				for (float i = 1; i < 8; i++)
				{
						shell.renderer.material.SetTextureOffset ("_MainTex", new Vector2 (0.125f * i, -0.25f));
						yield return new WaitForSeconds(animationFrameTime);
						shell.renderer.material.SetTextureOffset ("_MainTex", new Vector2 (0.125f * i, -0.3125f));
						yield return new WaitForSeconds(animationFrameTime);
						shell.renderer.material.SetTextureOffset ("_MainTex", new Vector2 (0.125f * i, -0.375f));
						yield return new WaitForSeconds(animationFrameTime);
						shell.renderer.material.SetTextureOffset ("_MainTex", new Vector2 (0.125f * i, -0.4375f));
						yield return new WaitForSeconds(animationFrameTime);
				}
		}
		
		/// <summary>
		/// Uses every other row (0, -0.125, -0.25, -0.375), giving 28 frames per pass; two passes
		/// make 56 frames, the same total as the slow spin.
		/// </summary>
		public virtual IEnumerator ShellSpinFast (GameObject shell)
		{
				for (int j = 0; j < 2; j++)
				{
						for (float i = 1; i < 8; i++)
						{
								shell.renderer.material.SetTextureOffset ("_MainTex", new Vector2 (0.125f * i, 0));
								yield return new WaitForSeconds(animationFrameTime);
								shell.renderer.material.SetTextureOffset ("_MainTex", new Vector2 (0.125f * i, -0.125f));
								yield return new WaitForSeconds(animationFrameTime);
						}
						for (float i = 1; i < 8; i++)
						{
								shell.renderer.material.SetTextureOffset ("_MainTex", new Vector2 (0.125f * i, -0.25f));
								yield return new WaitForSeconds(animationFrameTime);
								shell.renderer.material.SetTextureOffset ("_MainTex", new Vector2 (0.125f * i, -0.375f));
								yield return new WaitForSeconds(animationFrameTime);
						}
				}
		}
		
		/// <summary>
		/// Shows the image for the current count; a count outside 0 to 72 leaves the texture
		/// unchanged.
		/// </summary>
		public virtual void UpdateClip ()
		{
				switch (ammo)
				{
				case 0:
						clipIndicator .texture = ammo0 ;
						break;
				case 1:
						clipIndicator .texture = ammo1 ;
						// With unlimited ammo, the count jumps back to 72 while the one-round
						// image stays until the next call.
						if (unlimitedAmmo) ammo = 72;
						break;
				case 2:
						clipIndicator .texture = ammo2 ;
						break;
				case 3:
						clipIndicator .texture = ammo3 ;
						break;
				case 4:
						clipIndicator .texture = ammo4 ;
						break;
				case 5:
						clipIndicator .texture = ammo5 ;
						break;
				case 6:
						clipIndicator .texture = ammo6 ;
						break;
				case 7:
						clipIndicator .texture = ammo7 ;
						break;
				case 8:
						clipIndicator .texture = ammo8 ;
						break;
				case 9:
						clipIndicator .texture = ammo9 ;
						break;
				case 10:
						clipIndicator .texture = ammo10 ;
						break;
				case 11:
						clipIndicator .texture = ammo11 ;
						break;
				case 12:
						clipIndicator .texture = ammo12 ;
						break;
				case 13:
						clipIndicator .texture = ammo13 ;
						break;
				case 14:
						clipIndicator .texture = ammo14 ;
						break;
				case 15:
						clipIndicator .texture = ammo15 ;
						break;
				case 16:
						clipIndicator .texture = ammo16 ;
						break;
				case 17:
						clipIndicator .texture = ammo17 ;
						break;
				case 18:
						clipIndicator .texture = ammo18 ;
						break;
				case 19:
						clipIndicator .texture = ammo19 ;
						break;
				case 20:
						clipIndicator .texture = ammo20 ;
						break;
				case 21:
						clipIndicator .texture = ammo21 ;
						break;
				case 22:
						clipIndicator .texture = ammo22 ;
						break;
				case 23:
						clipIndicator .texture = ammo23 ;
						break;
				case 24:
						clipIndicator .texture = ammo24 ;
						break;
				case 25:
						clipIndicator .texture = ammo25 ;
						break;
				case 26:
						clipIndicator .texture = ammo26 ;
						break;
				case 27:
						clipIndicator .texture = ammo27 ;
						break;
				case 28:
						clipIndicator .texture = ammo28 ;
						break;
				case 29:
						clipIndicator .texture = ammo29 ;
						break;
				case 30:
						clipIndicator .texture = ammo30 ;
						break;
				case 31:
						clipIndicator .texture = ammo31 ;
						break;
				case 32:
						clipIndicator .texture = ammo32 ;
						break;
				case 33:
						clipIndicator .texture = ammo33 ;
						break;
				case 34:
						clipIndicator .texture = ammo34 ;
						break;
				case 35:
						clipIndicator .texture = ammo35 ;
						break;
				case 36:
						clipIndicator .texture = ammo36 ;
						break;
				case 37:
						clipIndicator .texture = ammo37 ;
						break;
				case 38:
						clipIndicator .texture = ammo38 ;
						break;
				case 39:
						clipIndicator .texture = ammo39 ;
						break;
				case 40:
						clipIndicator .texture = ammo40 ;
						break;
				case 41:
						clipIndicator .texture = ammo41 ;
						break;
				case 42:
						clipIndicator .texture = ammo42 ;
						break;
				case 43:
						clipIndicator .texture = ammo43 ;
						break;
				case 44:
						clipIndicator .texture = ammo44 ;
						break;
				case 45:
						clipIndicator .texture = ammo45 ;
						break;
				case 46:
						clipIndicator .texture = ammo46 ;
						break;
				case 47:
						clipIndicator .texture = ammo47 ;
						break;
				case 48:
						clipIndicator .texture = ammo48 ;
						break;
				case 49:
						clipIndicator .texture = ammo49 ;
						break;
				case 50:
						clipIndicator .texture = ammo50 ;
						break;
				case 51:
						clipIndicator .texture = ammo51 ;
						break;
				case 52:
						clipIndicator .texture = ammo52 ;
						break;
				case 53:
						clipIndicator .texture = ammo53 ;
						break;
				case 54:
						clipIndicator .texture = ammo54 ;
						break;
				case 55:
						clipIndicator .texture = ammo55 ;
						break;
				case 56:
						clipIndicator .texture = ammo56 ;
						break;
				case 57:
						clipIndicator .texture = ammo57 ;
						break;
				case 58:
						clipIndicator .texture = ammo58 ;
						break;
				case 59:
						clipIndicator .texture = ammo59 ;
						break;
				case 60:
						clipIndicator .texture = ammo60 ;
						break;
				case 61:
						clipIndicator .texture = ammo61 ;
						break;
				case 62:
						clipIndicator .texture = ammo62 ;
						break;
				case 63:
						clipIndicator .texture = ammo63 ;
						break;
				case 64:
						clipIndicator .texture = ammo64 ;
						break;
				case 65:
						clipIndicator .texture = ammo65 ;
						break;
				case 66:
						clipIndicator .texture = ammo66 ;
						break;
				case 67:
						clipIndicator .texture = ammo67 ;
						break;
				case 68:
						clipIndicator .texture = ammo68 ;
						break;
				case 69:
						clipIndicator .texture = ammo69 ;
						break;
				case 70:
						clipIndicator .texture = ammo70 ;
						break;
				case 71:
						clipIndicator .texture = ammo71 ;
						break;
				case 72:
						clipIndicator .texture = ammo72 ;
						break;
				}
		}
		
		public virtual void Flash ()
		{
				// A silenced shot plays one quiet sound without the flash; otherwise the muzzle
				// flash restarts at frame 0 and the shot sound plays from the pool.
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
						soundEmitter++;
						if (soundEmitter == soundMaker.Length) soundEmitter = 0;
				}
		}
		
		/// <summary>
		/// Marks a shot in progress for 0.2 s of scaled time.
		/// </summary>
		public virtual IEnumerator triggerHold ()
		{
				isFiring = true;
				yield return new WaitForSeconds(0.2f);
				isFiring = false;
		}
		
		public virtual void CheckSlide ()
		{
		}
		
		public virtual void ToggleFilteredTexture ()
		{
		}
		
		/// <summary>
		/// Only drags that hit the collider named SlideControl count. Example: rest 0.02, first hit
		/// 0.10, pointer at 0.03 gives slideCalc -0.05, and the slide moves there. At 0.01 the
		/// value is -0.07, outside the range, so the slide stays put, but Update sees a value below
		/// -0.06 and cocks.
		/// </summary>
		public virtual void SlideTouch ()
		{
				Ray slideRay = Camera.main.ScreenPointToRay (Input.mousePosition);
				RaycastHit slideHit = new RaycastHit ();
				if (Physics.Raycast (slideRay, out slideHit, 5f))
				{
						if (slideHit.collider.name == "SlideControl" && !movingToOtherSide)
						{
								cameraControlScript.SetNavigate(false);
								
								if (!slideOffsetCalc)
								{
										slideOffset = slideHit.point.x;
										slideOffsetCalc = true;
								}
								slideCalc = slideReturnPosition + slideHit.point.x - slideOffset;
								if (slideCalc > -0.066f && slideCalc < slideReturnPosition)
								{
										float myX = slideCalc; 
										Vector3 vec = slide.transform.position;
										vec.x = myX; 
										slide.transform.position = vec;
								}
								userSliding = true;
								// Switched to Once while dragging; releasing the pointer restores
								// ClampForever.
								gunBody.animation.wrapMode = WrapMode.Once ;
						}
				}
		}
		/// <summary>
		/// Positions are normalized screen coordinates. Step 1 places the slide hint and arrow and
		/// starts the arrow animation; step 2 places the trigger hint; step 3 fades all hints. The
		/// text image changes even while the tutorial is off, so turning it on shows the current
		/// step.
		/// </summary>
		public virtual void TutorialStep (int newStep)
		{
				tutorialStep = newStep;
				switch (tutorialStep)
				{
				case 1:
						tutorialText.texture = tutorialStep1 ;
						if (viewNormal)
						{
								TutorialSlide.transform.position = new Vector3 (0.5302f, 0.6692f, 0);
								TutorialArrow.transform.position = new Vector3 (0.4f, 0.5911f, -1);
								int converter = 0;
								Vector3 vec = TutorialArrow.transform.localScale;
								vec.x = converter;
								TutorialArrow.transform.localScale = vec;
								arrowDestination = 0.268f;
						}
						else
						{
								TutorialSlide.transform.position = new Vector3 (0.4755f, 0.6692f, 0);
								TutorialArrow.transform.position = new Vector3 (0.4898f, 0.5911f, -1);
								float converter = -0.2f;
								Vector3 vec = TutorialArrow.transform.localScale;
								vec.x = converter;
								TutorialArrow.transform.localScale = vec;
								arrowDestination = 0.6424f;
						}
						if (isTutorialOn)
						{
								if (!TutorialSlide .enabled) StartCoroutine (FadeIn (TutorialSlide));
								if (!TutorialArrow .enabled) StartCoroutine (FadeIn (TutorialArrow));
								if (!arrowAnimating) StartCoroutine (AnimateArrow ());
								if (TutorialTrigger .enabled) StartCoroutine (FadeOut (TutorialTrigger));
						}
						break;
				case 2:
						tutorialText.texture = tutorialStep2 ;
						if (viewNormal)
						{
								TutorialTrigger.transform.position = new Vector3 (0.4406f, 0.5193f, 0);
						}
						else
						{
								TutorialTrigger.transform.position = new Vector3 (0.5598f, 0.5193f, 0);
						}
						if (isTutorialOn)
						{
								if (!TutorialTrigger .enabled) StartCoroutine (FadeIn (TutorialTrigger));
								if (TutorialArrow .enabled) StartCoroutine (FadeOut (TutorialArrow));
								if (TutorialSlide .enabled) StartCoroutine (FadeOut (TutorialSlide));
						}
						break;
				case 3:
						tutorialText.texture = tutorialStep3 ;
						if (isTutorialOn)
						{
								if (TutorialArrow .enabled) StartCoroutine (FadeOut (TutorialArrow));
								if (TutorialSlide .enabled) StartCoroutine (FadeOut (TutorialSlide));
								if (TutorialTrigger .enabled) StartCoroutine (FadeOut (TutorialTrigger));
						}
						break;
				}
		}
		
		/// <summary>
		/// Starts at alpha 0 and enables the texture, then raises alpha by 0.025 per frame for
		/// about 20 frames and ends at exactly 0.5.
		/// </summary>
		public virtual IEnumerator FadeIn (GUITexture fadeIn)
		{
				int myAnim = 0;
				Color myColor = fadeIn.color;
				myColor.a = myAnim;
				fadeIn.color = myColor ;
				fadeIn.enabled = true;
				for (float i = 0; i < 0.5f; i += 0.025f)
				{
						float myAlpha = i;
						Color myColor2 = fadeIn.color;
						myColor2.a = myAlpha;
						fadeIn.color = myColor2;
						yield return null;
				}
				float myAlpha2 = 0.5f;
				Color myColor3 = fadeIn.color;
				myColor3.a = myAlpha2;
				fadeIn.color = myColor3;
		}
		
		/// <summary>
		/// Lowers alpha from 0.5 by 0.025 per frame for about 20 frames, disables the texture, then
		/// restores alpha to 0.5.
		/// </summary>
		public virtual IEnumerator FadeOut (GUITexture fadeOut)
		{
				for (float i = 0.5f; i > 0; i -= 0.025f)
				{
						float myAlpha = i;
						Color myColor2 = fadeOut.color;
						myColor2.a = myAlpha;
						fadeOut.color = myColor2;
						yield return null;
				}
				fadeOut.enabled = false;
				float myAlpha2 = 0.5f;
				Color myColor3 = fadeOut.color;
				myColor3.a = myAlpha2;
				fadeOut.color = myColor3;
		}
		
		/// <summary>
		/// Looks up the camera control and muzzle animation components and hides the muzzle flash.
		/// </summary>
		public virtual void Main ()
		{
				cameraControlScript = mainCamera.GetComponent (typeof(PPSH41CameraControl)) as PPSH41CameraControl;
				newMuzzleAnimationScript = newMuzzleFlash.GetComponent (typeof(AnimatedTextureUV)) as AnimatedTextureUV;
				newMuzzleFlash.active = false;
		}
}
