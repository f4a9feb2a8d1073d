/*
 * Runs an interactive touch-controlled rifle: firing, racking the slide to chamber a round,
 * pulling out and reinserting the magazine, a five-step tutorial overlay, and a settings and
 * accessories menu. Update sends each new press to a group of Check methods chosen by the open
 * menu, and runs SlideTouch every frame while a finger is held to drag the slide or magazine;
 * FixedUpdate fires or seats a magazine when the device is shaken. Every shot goes through
 * FireGun, while the shared flags ammo, chambered, needsBump, isBusy and isFiring decide what each
 * later input may do. Automatic and three-round fire repeat through ConstantFireTimer, which keeps
 * firing only while no release has happened since the press. The rest positions cached by
 * cacheReturnPosition must be recorded before the slide, trigger and magazine drags can return
 * parts to them.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class M16Constructor : MonoBehaviour
{
	/// <summary>
	/// Screen position of the latest press; every Check method hit-tests its GUI element against
	/// this point, not against the current finger position.
	/// </summary>
	private Vector3 fingerPos;
	/// <summary>
	/// Stays false until the first release, so the first tap only arms input and every handler in
	/// Update that needs firstTouch ignores it.
	/// </summary>
	public bool firstTouch;
	
	public bool hasBaseWeaponPack;
	public GameObject gunBody;
	public GameObject slide;
	public GameObject trigger;
	public GameObject knife;
	public GameObject gunBack;
	public GameObject autoFireControlSwitch;
	public GameObject newMuzzleFlash;
	public GameObject clipFull;
	/// <summary>
	/// Set when a drag starts on the MagazineControl collider and cleared on release; while it is
	/// set, a dropped magazine stops falling and follows the finger.
	/// </summary>
	public bool ammoControlTouched;
	public float ammoControlOriginalPosition;
	public float ammoControlCurrentPosition;
	/// <summary>
	/// True while a magazine is seated; SlideTouch clears it when the magazine is dragged down far
	/// enough, and sets it again when a fresh magazine is guided into the well.
	/// </summary>
	public bool ammoAttached = true;
	public float ammoControlOffset;
	public float ammoControlAdjustedOffset;
	/// <summary>
	/// Local y of the seated magazine, cached by cacheReturnPosition; drag offsets are added to it
	/// and release snaps back to it.
	/// </summary>
	public float ammoCrateReturnPosition;
	/// <summary>
	/// True while the removed magazine is still visible and falling; once it drops below -7 local y
	/// it is cleared and a fresh magazine is fetched.
	/// </summary>
	public bool ammoOnscreen = true;
	public bool newAmmoOnScreen;
	public Transform ammoTransform;
	/// <summary>
	/// Extra downward distance per frame for a falling magazine; it grows by 0.015 each frame and
	/// is reset to 0 when the magazine leaves the screen.
	/// </summary>
	public float ammoAcceleration;
	public bool ammoNeedsGuiding;
	/// <summary>
	/// Local position of the fresh magazine before any drag; SlideTouch places it at this point
	/// plus the scaled finger offsets.
	/// </summary>
	public Vector3 newAmmoReturnPosition;
	public float ammoControlOriginalPositionX;
	public float ammoControlCurrentPositionX;
	public float ammoControlOffsetX;
	/// <summary>
	/// The fresh magazine only starts falling after it has been touched once and then let go, so it
	/// waits on screen until the user grabs it.
	/// </summary>
	public bool newAmmoTouchedOnce;
	public bool gettingAmmo;
	/// <summary>
	/// Reparented to the magazine in cacheReturnPosition, so the touch target moves with the
	/// magazine while it is dragged or falls.
	/// </summary>
	public GameObject magazineCollider;
	public BoxCollider magazineBoxCollider;
	public GameObject otherColliders;
	
	
	public Camera mainCamera;
	public bool backToSettings;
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
	public GUITexture GUIControlSettingsTab;
	public GUITexture GUIControlAccessoriesTab;
	
	public GUITexture settingsMenuGUI;
	public GUITexture accessoriesMenuGUI;
	
	public GUITexture knifeGUI;
	public Texture2D knifeActiveGUI;
	public Texture2D knifeInactiveGUI;
	
	public GUITexture fireModeGUI;
	public Texture2D fireModeAutoGUI;
	public Texture2D fireModeBurstGUI;
	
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
	public Texture2D tutorialStep5;
	public GUITexture TutorialArrow;
	public GUITexture TutorialSlide;
	public GUITexture TutorialTrigger;
	
	/// <summary>
	/// Current tutorial stage from 1 to 5; TutorialStep sets it, and the tutorial texts and markers
	/// depend on it.
	/// </summary>
	public int tutorialStep = 1;
	public bool isTutorialOn;
	public bool arrowAnimating;
	/// <summary>
	/// x position that AnimateArrow eases the tutorial arrow toward; TutorialStep resets it and
	/// Update moves it with the camera while the knife is active.
	/// </summary>
	public float arrowDestination;
	public bool firstBulletFired;
	
	
	
	public Transform cameraTransform;
	
	public Texture2D accessoriesNone;
	public GUITexture clipIndicator;
	public Texture2D ammoBumpReverse;
	public Texture2D ammoBump;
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
	/// <summary>
	/// True between a press on the fire button or trigger and the next release; CheckAutoFire only
	/// keeps shooting while it holds.
	/// </summary>
	public bool triggerHeldDown;
	/// <summary>
	/// True for 0.11 seconds after each release. A press in that window does not refresh
	/// currentTapReference, which then lags triggerTapReference by one, so ConstantFireTimer finds
	/// them unequal and a quick re-tap fires a single shot with no automatic follow-up.
	/// </summary>
	public bool autoFireHold;
	public bool is3Round;
	public bool isSettingsMenu;
	public bool isAccessoriesMenu;
	public bool isSwiping;
	/// <summary>
	/// Set for 0.2 seconds by triggerHold after a shot; blocks shake firing, reloads, trigger
	/// raycasts and the ejection of a chambered round while the slide is pulled.
	/// </summary>
	public bool isFiring;
	/// <summary>
	/// Held by ToggleSettings, Reload and FireBayonet while they run; it blocks firing, settings
	/// toggles and slide or magazine dragging.
	/// </summary>
	public bool isBusy;
	public bool userSliding;
	public bool triggerSliding;
	/// <summary>
	/// True when a round sits in the chamber; only then does a trigger pull fire instead of
	/// clicking or thrusting the bayonet.
	/// </summary>
	public bool chambered;
	public bool unlimitedAmmo;
	public bool regularThumbstick;
	public bool triggerPulledBack;
	public bool silenced;
	public bool knifeActive;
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
	/// <summary>
	/// Set by Reload once the new magazine is only partly inserted; the next reload tap or shake
	/// clears it and runs Bump, which refills the magazine.
	/// </summary>
	public bool needsBump;
	/// <summary>
	/// Selects the BumpToplock animation instead of Bump; releasing the slide clears it.
	/// </summary>
	public bool topLock;
	/// <summary>
	/// Rounds left in the magazine, from 0 to 18; UpdateClip has one indicator texture for each
	/// value and shows none for values outside that range.
	/// </summary>
	public int ammo = 18;
	public int zoomDirection;
	public int zoomPivot;
	/// <summary>
	/// Incremented on every release. ConstantFireTimer compares it with currentTapReference, which
	/// a press copies from it, so any release ends a run of automatic fire.
	/// </summary>
	public int triggerTapReference;
	public int currentTapReference;
	public int bulletsFired;
	/// <summary>
	/// Cycles 1 to 8 to pick which pooled shell or bullet object is ejected next; EjectShell and
	/// EjectBullet both advance it.
	/// </summary>
	public int ejectShellReference = 1;
	public int ejectBulletReference = 1;
	/// <summary>
	/// World x where the slide drag began, so the slide moves by the finger's movement rather than
	/// jumping to the finger.
	/// </summary>
	public float slideOffset;
	/// <summary>
	/// Slide x the finger asks for: the rest position plus how far the finger has moved since the
	/// grab. Update reads it to detect a full pull and to set the release sound's volume.
	/// </summary>
	public float slideCalc;
	public float slideReturnPosition;
	public float triggerOffset;
	public float triggerCalc;
	public float triggerReturnPosition;
	/// <summary>
	/// 1 at normal speed and 0.25 in slow motion. Lerp rates are divided by it and coroutine waits
	/// multiplied by it, which offsets Time.timeScale scaling deltaTime and WaitForSeconds, so
	/// camera and menu motion keep their real-time speed.
	/// </summary>
	public float slowMoFactor;
	public float inputAcceleration;
	/// <summary>
	/// Low-pass filtered accelerometer axes; FixedUpdate subtracts them from the raw reading to
	/// leave only sudden jolts.
	/// </summary>
	public float myAccelerometer1;
	public float myAccelerometer2;
	public float myAccelerometer3;
	/// <summary>
	/// Time of the last accepted shake, used for a 0.5 second cooldown.
	/// </summary>
	public float lastTime;
	public float globalTriggerReturnPosition;
	public float topLockOffset;
	/// <summary>
	/// Delay between frames of the spinning-shell texture; SlowMo sets 0.016 at normal speed and
	/// 0.01 in slow motion.
	/// </summary>
	public float animationFrameTime;
	public Vector3 originalCameraPosition;
	/// <summary>
	/// How far the camera has drifted in x from its original position; Update uses it to keep the
	/// tutorial markers over the gun.
	/// </summary>
	public float tutorialCameraOffset;
		
	
	public M16CameraControl cameraControlScript;
	
	public AnimatedTextureUV newMuzzleAnimationScript;
	
	public float speed=5;
	public Vector3 swipeVector = Vector3.zero;
	public float deceleration=0.8f;
	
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
	/// Pool of gunshot sources used round robin by Flash; each shot stops and restarts only the
	/// next source, so recent shots keep ringing over each other.
	/// </summary>
	public AudioSource[] soundMaker;
	public AudioSource[] shellSoundMaker;
	private int soundEmitter ;
	private int shellSoundEmitter ;
	
	/// <summary>
	/// Ends the Flurry session when the app pauses, setting a continuation time of 120000
	/// milliseconds (two minutes) first, and starts a session again on resume.
	/// </summary>
	public virtual void OnApplicationPause (bool paused)
	{
		if (paused == true)
		{
			FlurryAndroid.setContinueSessionMillis(120000);	
			FlurryAndroid.onEndSession();
		}
		else
		{
			FlurryAndroid.onStartSession("YOUR_FLURRY_API_KEY");
		}
	}
	
	/// <summary>
	/// Resets the firing, ammo and menu state, forces landscape, starts the delayed caching of rest
	/// positions, and restores the thumbstick direction.
	/// </summary>
	public virtual void Start ()
	{
		FlurryAndroid.onPageView();
		FlurryAndroid.logEvent("Launched Gun - M16A1",false);
		Screen.orientation = ScreenOrientation.LandscapeLeft;
		
		hasBaseWeaponPack = true;
		
		// An offset of 0.125 on the selector texture matches the automatic branch of
		// ToggleFireMode; burst mode uses 0.
		autoFireControlSwitch.renderer.material.SetTextureOffset( "_MainTex", new Vector2( 0.125f, 0) );
		is3Round = false;
		originalCameraPosition = mainCamera.transform.position;
		slowMoGUI.texture = fastMo2DTexture;
		ammo = 18;
		unlimitedAmmo = false;
		userSliding = false;
		triggerSliding = false;
		triggerPulledBack = false;
		
		StartCoroutine(cacheReturnPosition());
		cameraTransform = mainCamera.transform;
		isSettingsMenu = false;
		settingsMenuGUI.enabled = false;
		slowMoGUI.enabled = false;
		unlimitedAmmoGUI.enabled = false;
		thumbstickControlGUI.enabled = false;
		
		// GetFloat returns 0 for a missing key, so anything other than a saved -1, including a
		// first launch, selects the regular direction.
		float thumbstickDirection = PlayerPrefs.GetFloat("thumbstickDirection");
		
		if(thumbstickDirection == -1)
		{
			cameraControlScript.thumbstickDirection = -1;
			thumbstickControlGUI.texture = invertedControlTexture;
			regularThumbstick = false;
		}
		
		else
		{
			cameraControlScript.thumbstickDirection = 1;
			thumbstickControlGUI.texture = regularControlTexture;
			regularThumbstick = true;
		}
		// Time.timeScale is global, so it is set back to 1 here together with slowMoFactor to
		// agree with slow motion being off.
		Time.timeScale = 1;
		slowMoFactor= 1;
		
	}
	
	/// <summary>
	/// Waits 0.2 seconds and then records the rest positions of the slide, trigger and magazine,
	/// which the drag and release code later returns parts to.
	/// </summary>
	public virtual IEnumerator cacheReturnPosition ()
	{
		yield return new WaitForSeconds (0.2f);
		slideReturnPosition = slide.transform.position.x;
		globalTriggerReturnPosition = trigger.transform.position.x;
		triggerReturnPosition = trigger.transform.localPosition.x;
		ammoTransform = clipFull.transform;
		
		// Parenting the collider to the magazine makes raycasts keep hitting it wherever the
		// magazine is moved.
		magazineCollider.transform.parent = ammoTransform;
		
		ammoCrateReturnPosition = ammoTransform.localPosition.y;
		newAmmoReturnPosition = new Vector3(-2.9343f,-0.7466f,-0.0704f);
	}
		
	/// <summary>
	/// Shake detection. Example: with the filter at 0 on x and a raw x of 2.5, the filter becomes
	/// 0.25 and the jolt is 2.25, which passes the 2.2 threshold; a steady reading such as gravity
	/// is absorbed by the filter and leaves a jolt near 0.
	/// </summary>
	public virtual void FixedUpdate ()
	{
		myAccelerometer1 = Input.acceleration.x*0.1f + myAccelerometer1*0.9f;
		myAccelerometer2 = Input.acceleration.y*0.1f + myAccelerometer2*0.9f;
		myAccelerometer3 = Input.acceleration.z*0.1f + myAccelerometer3*0.9f;
		
		float deltaX = Input.acceleration.x - myAccelerometer1;
		float deltaY = Input.acceleration.y - myAccelerometer2;
		float deltaZ = Input.acceleration.z - myAccelerometer3;
		
		float acceleration = Mathf.Sqrt(deltaX*deltaX+deltaY*deltaY+deltaZ*deltaZ);
		
		// Accepts a shake only at strength 2.2 or more and at least 0.5 seconds after the last
		// accepted one.
		if (!(acceleration < 2.2f) && !(Time.time <= lastTime + 0.5f)){
			// The fire check runs before needsBump is cleared; in the other order the same shake
			// would first seat the magazine and then also fire.
			if (!needsBump && !isFiring && !isBusy && !triggerHeldDown){
			FireFromButton();
			}
			if (needsBump){
				needsBump = false;
				StartCoroutine(Bump());
			}
			lastTime = Time.time;
		}
	}
	
	/// <summary>
	/// Eases the camera toward the position for the current view and zoom state, handles the back
	/// and menu keys, moves falling magazines, detects a full slide pull, and routes presses,
	/// releases and holds to their handlers.
	/// </summary>
	public virtual void Update ()
	{
		if(!zoomedIn)
		{
			if(!zoomedOut)
			{
			
				if(!knifeActive)
				{
					// Normal view: the camera eases toward the original position plus the side and
					// height offsets set by ToggleOtherSide, at a rate of 25 times deltaTime
					// divided by slowMoFactor.
					if(mainCamera.transform.position!=(originalCameraPosition + new Vector3(0,0,viewDifferentOffset)))
			  		{
						 cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition + new Vector3(0,viewHeightJumpOffset,viewDifferentOffset), Time.deltaTime*25/slowMoFactor);
					 }
				}
			
				else
				{
					// With the knife active only z is eased, and x and y are left where they are.
					float step = Mathf.Lerp(cameraTransform.position.z, originalCameraPosition.z + viewDifferentOffset, Time.deltaTime*25/slowMoFactor);
					
					var  Current = cameraTransform.position;
					Current.z = step;
					cameraTransform.position = Current;
					// The tutorial markers are shifted by 1.22 times the camera drift, with
					// opposite signs in the normal and reverse views, so they stay over the gun.
					tutorialCameraOffset = cameraTransform.position.x - originalCameraPosition.x;
					
					if(isTutorialOn)
					{
						if(viewNormal)
						{
							var  triggerPosition = TutorialTrigger.transform.position;
							triggerPosition.x = 0.2587f - tutorialCameraOffset*1.22f;
							TutorialTrigger.transform.position = triggerPosition;
							var  slidePosition = TutorialSlide.transform.position;
							slidePosition.x = 0.2142f - tutorialCameraOffset*1.22f;
							TutorialSlide.transform.position = slidePosition;
							arrowDestination = 0.1448f - tutorialCameraOffset*1.22f;	
							
						}
					
						else
						{
							var  triggerPosition = TutorialTrigger.transform.position;
							triggerPosition.x = 0.5683f + tutorialCameraOffset*1.22f;
							TutorialTrigger.transform.position = triggerPosition;
							var  slidePosition = TutorialSlide.transform.position;
							slidePosition.x = 0.668f + tutorialCameraOffset*1.22f;
							TutorialSlide.transform.position = slidePosition;
							arrowDestination = 0.7382f + tutorialCameraOffset*1.22f;
							
						}
					}
				}
			}
		
			else
			{
				// This state adds an extra 0.23 to the x of the target.
				if(mainCamera.transform.position!=(originalCameraPosition + new Vector3(0.23f,0,viewDifferentOffset)))
		 		{
					 cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition + new Vector3(0.23f,viewHeightJumpOffset,viewDifferentOffset), Time.deltaTime*25/slowMoFactor);
				 }
			}
		}
	
		else
		{
			// While zoomed in only z is eased, leaving the x set by Zoom in place.
			if(mainCamera.transform.position.z!=originalCameraPosition.z + viewDifferentOffset)
			{
			
				float step = Mathf.Lerp(cameraTransform.position.z, originalCameraPosition.z + viewDifferentOffset, Time.deltaTime*25/slowMoFactor);
				
				var  Current = cameraTransform.position;
				Current.z = step;
				cameraTransform.position = Current;
				}
		}
		
		// Back key: restores normal time, stores the gun selection scene as the level to load, and
		// goes through the Loading scene.
		if(Input.GetKeyUp(KeyCode.Escape) && firstTouch)
		{
			Time.timeScale = 1;
			PlayerPrefs.SetString("LoadLevel","GunSelection3");
			audio.PlayOneShot(menuSound1);
			Application.LoadLevel("Loading");
				
		}
		
		if(Input.GetKeyUp(KeyCode.Menu) && firstTouch)
		{
			audio.PlayOneShot(menuSound1);
			StartCoroutine(ToggleSettings());
		}
		
		// The removed magazine falls while it is not held. Example: on the frames after release it
		// drops 0.05, 0.065, 0.08 and so on; once it is below -7 a fresh magazine is requested and
		// the acceleration is reset.
		if(ammoAttached == false && ammoOnscreen)
		{
			if(ammoControlTouched==false)
			{
				var  ammoPosition = ammoTransform.localPosition;
				ammoPosition.y = ammoTransform.localPosition.y - (0.05f + ammoAcceleration);
				ammoTransform.localPosition = ammoPosition;
				ammoAcceleration+=0.015f;
			}
			
			if (ammoTransform.localPosition.y < -7){
				ammoOnscreen = false;
				StartCoroutine(GetNewAmmo());
				ammoAcceleration = 0;
			}
		}
		
		// The fresh magazine falls the same way, but only after it has been touched once; if it is
		// let go and falls below -10 it is discarded and another one is fetched.
		if(newAmmoOnScreen && ammoAttached == false)
		{
			if(ammoControlTouched==false && newAmmoTouchedOnce)
			{
				var  ammoPosition = ammoTransform.localPosition;
				ammoPosition.y = ammoTransform.localPosition.y - (0.05f + ammoAcceleration);
				ammoTransform.localPosition = ammoPosition;
				ammoAcceleration+=0.015f;
			}
			
			if (ammoTransform.localPosition.y < -10){
				newAmmoOnScreen = false;
				StartCoroutine(GetNewAmmo());
				ammoAcceleration = 0;
				newAmmoTouchedOnce = false;
			}
		}
		
		// A pull past -0.225 snaps the slide to its -0.25 stop and plays the pull sound once per
		// pull. The tutorial goes to step 2 if there is ammo to chamber and to step 4 if not, and
		// a chambered round is thrown out unless a shot is in progress.
		if(userSliding==true && slideCalc < -0.225f && hammerSoundHasTriggered == false)
		{
			var  slidePosition = slide.transform.position;
			slidePosition.x = -0.25f;
			slide.transform.position = slidePosition;
			audio.PlayOneShot(pullBack);
			hammerSoundHasTriggered = true;
			
			if(ammo > 0)
			{
				TutorialStep(2);
			}
			
			else
			{
				TutorialStep(4);
			}
			
			if(chambered == true && isFiring == false)
			{
				StartCoroutine(EjectBullet());
			}
			
		}
	
		// On a new press, hit-test handlers run in one of three groups: the gun screen, the
		// accessories page, or the settings page.
		if(Input.GetMouseButtonDown(0) && firstTouch)
		{
			
			downX = (int)Input.mousePosition.x;
			downY= (int)Input.mousePosition.y;
			fingerPos = Input.mousePosition;
			
			
			if(isSettingsMenu==false)
			{
				CheckTutorial();
				CheckOtherSide();
				CheckZoom();
				CheckSettings();
				CheckFireButton();
				CheckReloadButton();
				CheckColliders();
				CheckFireMode();
			}
		
			else if(isAccessoriesMenu)
			{
				CheckKnife();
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
				CheckAccessories();
				CheckBackToGunSelection();
			}
		
		}
	
		if(Input.GetMouseButtonUp(0))
		{
			if(firstTouch)
			{
				// Bumping the tap reference stops any pending ConstantFireTimer from this press
				// from firing again.
				triggerTapReference++;
				triggerHeldDown = false;
				bulletsFired = 0;
				StartCoroutine(AutoFireHold());
				GUIFireButton.texture = fireButtonInactiveGUI;
				upX = (int)Input.mousePosition.x;
				upY = (int)Input.mousePosition.y;
			
				
				if(isSettingsMenu==false)
				{
					if(userSliding==true)
					{
						// The release sound's volume follows how far back the slide sits. Example:
						// a slideCalc of -0.04 gives -slideCalc 0.04, divided by 0.08 for a volume
						// of 0.5; anything at -0.08 or beyond plays at full volume.
						float f =0;
						f = -slideCalc;
						f = Mathf.Clamp(f,0, 0.08f);
						f /= 0.08f;
				
						userSliding = false;
						audio.PlayOneShot(letGo, f);
				
						topLock = false;
						topLockOffset = 0;
				
						// Only a full pull chambers: with rounds in the magazine one moves to the
						// chamber and ammo drops by one, and with an empty magazine the chamber is
						// cleared.
						if(hammerSoundHasTriggered == true)
						{   
							if (ammo == 0)
							{
								chambered = false;
							}
					
							if(ammo > 0)
							{
								chambered = true;
								ammo-=1;
								UpdateClip();
								
								TutorialStep(3);
							}
						}
				
						// Resets the per-pull flags so the next grab records a new offset and can
						// play the pull sound again.
						hammerSoundHasTriggered = false;
				
						slideOffsetCalc = false;
						var  slidePosition = slide.transform.position;
						slidePosition.x = slideReturnPosition;
						slide.transform.position = slidePosition;
					}
			
					// The trigger returns to its rest position on every release, whether or not it
					// was touched.
					triggerOffsetCalc = false;
					triggerPulledBack = false;
					var  triggerPosition = trigger.transform.localPosition;
					triggerPosition.x = triggerReturnPosition;
					trigger.transform.localPosition = triggerPosition;
					
					// Brings back the colliders that SlideTouch turned off when a magazine drag
					// began.
					otherColliders.SetActiveRecursively(true);
					
					magazineCollider.active = true;
					
					if(ammoControlTouched==true)
					{
						if(ammoAttached == true)
						{
							var  ammoPosition = ammoTransform.localPosition;
							ammoPosition.y = ammoCrateReturnPosition;
							ammoTransform.localPosition = ammoPosition;
						}
						
						// Shrinks the magazine collider back from the 0.3 size used during a drag.
						magazineBoxCollider.size = new Vector3(0.09f,0.12f,0.05f);
					}
					
					
					ammoControlTouched = false;
				}
			}
			else
			{
				// The first release arms input instead of being handled.
				firstTouch = true;
			}
		}
	
		// While a finger is held, SlideTouch runs again every frame so the slide or magazine
		// follows it, unless a menu is open or an action is busy.
		if(Input.GetMouseButton(0) && firstTouch)
		{
			mouseX=(int)Input.mousePosition.x;
			mouseY=(int)Input.mousePosition.y;
			
			if(!isSettingsMenu && !isBusy)
			{
				
				StartCoroutine(SlideTouch());
			}
		}
	}
	

	
	public virtual void CheckBackToGunSelection ()
	{
		if(GUIControlSelectGun.guiTexture.HitTest(fingerPos))
		{
			Time.timeScale = 1;
			PlayerPrefs.SetString("LoadLevel","GunSelection3");
			audio.PlayOneShot(menuSound1);
			Application.LoadLevel("Loading");
		}
	}
	
	public virtual void CheckFireMode ()
	{
		if(fireModeGUI.guiTexture.HitTest(fingerPos))
		{
			ToggleFireMode();
		}
	}
	
	/// <summary>
	/// Switches between automatic and three-round fire, updating the button texture and the offset
	/// on the selector switch texture.
	/// </summary>
	public virtual void ToggleFireMode ()
	{
		audio.PlayOneShot(selectiveFireSound);
		if(is3Round==true)
		{
			is3Round = false;
			fireModeGUI.texture = fireModeAutoGUI;
			autoFireControlSwitch.renderer.material.SetTextureOffset( "_MainTex", new Vector2( 0.125f, 0) );
		}
	
		else
		{
			is3Round = true;
			fireModeGUI.texture = fireModeBurstGUI;
			autoFireControlSwitch.renderer.material.SetTextureOffset( "_MainTex", new Vector2( 0, 0) );
		}

	}
	
	public virtual void CheckZoom ()
	{
		// The zooming flag keeps a second tap from starting another zoom while one is still
		// animating.
		if (GUIZoomButton.guiTexture.HitTest(fingerPos) && zooming == false)
		{
			StartCoroutine(Zoom());
			cameraControlScript.SetNavigate(false);
		}
	}
		
	/// <summary>
	/// Toggles zoom by stepping the field of view once every 0.016 seconds times slowMoFactor.
	/// Zooming out steps 9 through 17 and ends at 18.25; zooming in steps 18.2 down to 10.2, easing
	/// the camera toward an x offset of -0.128 each step, and ends at 9.175.
	/// </summary>
	public virtual IEnumerator Zoom ()
	{
		// TOGGLED
		if(zoomedIn==true){
			zooming = true;
			zoomedIn = false;
			cameraControlScript.zoomedIn = false;
			
			// On zoom out the touch pad GUI is hidden, unless the silencer or knife is on, in
			// which case it is flashed.
			if(silenced == false && knifeActive == false)
			{
				cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.HideGUI());
			}
			
			else
			{
                cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.FlashGUI());
			}
			
	
			
			GUIZoomButton.texture = zoomButtonInactiveGUI;
		
			for (int i = 9; i < 18; i ++)
			{
				mainCamera.fieldOfView = i;
			
				yield return new WaitForSeconds(0.016f*slowMoFactor);
			}
			
			mainCamera.fieldOfView = 18.25f;
			zooming = false;
		}
	
	
		else{
			zooming = true;
			// Zooming in turns the tutorial off first, since the tutorial markers are placed for
			// the unzoomed view.
			if(isTutorialOn)
				ToggleTutorialObjects();
			zoomedIn = true;
			cameraControlScript.zoomedIn = true;
			
			cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.FlashGUI());
			
			GUIZoomButton.texture = zoomButtonActiveGUI;
		
			for (float i = 18.2f; i > 10; i = i-1)
			{
				mainCamera.fieldOfView = i;
				cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition + new Vector3(-0.1284743f,0,viewDifferentOffset), Time.deltaTime*25/slowMoFactor);
				
				yield return new WaitForSeconds(0.016f*slowMoFactor);
			}
			
			mainCamera.fieldOfView = 9.175f;
			zooming = false;
		}
	}

	public virtual void CheckSlowMo ()
	{
		if(slowMoGUI.guiTexture.HitTest(fingerPos))
		{
			SlowMo();
			cameraControlScript.SetNavigate(false);
		}
	}
		
	/// <summary>
	/// Toggles slow motion, keeping the time scale, slowMoFactor, audio pitch, muzzle animation,
	/// touch pad and camera speed in agreement: 0.25 time scale, 0.75 pitch and speed 2 when slow,
	/// and 1, 1 and 1 when normal.
	/// </summary>
	public virtual void SlowMo()
	{

		if(isSlowMo==true){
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
		
	
		// SLOW
		else{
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
		
	public virtual void CheckLimitedAmmo ()
	{
		if(unlimitedAmmoGUI.guiTexture.HitTest(fingerPos))
		{	
			LimitAmmo();
			cameraControlScript.SetNavigate(false);
		}
	}
	
	/// <summary>
	/// Toggles unlimited ammo; turning it on also refills the magazine to 18 and refreshes the
	/// indicator.
	/// </summary>
	public virtual void LimitAmmo()
	{
		if(unlimitedAmmo==true){
			audio.PlayOneShot(menuSound1);
			unlimitedAmmo = false;
			unlimitedAmmoGUI.texture = limitedAmmoTexture;
		}
			
	
		else{
			audio.PlayOneShot(menuSound2);
			unlimitedAmmo = true;
			unlimitedAmmoGUI.texture = unlimitedAmmoTexture;
			ammo = 18;
			UpdateClip();
		}

	}
	
	public virtual void CheckThumbstick ()
	{
		if(thumbstickControlGUI.guiTexture.HitTest(fingerPos))
		{	
			SetThumbstick();
			cameraControlScript.SetNavigate(false);
		}
	}
	
	
	/// <summary>
	/// Flips the thumbstick direction between 1 and -1, applies it to the camera control, and saves
	/// it under the key that Start reads.
	/// </summary>
	public virtual void SetThumbstick ()
	{
		if(regularThumbstick==true){
		
			audio.PlayOneShot(menuSound1);
			regularThumbstick = false;
			PlayerPrefs.SetFloat("thumbstickDirection", -1);
			cameraControlScript.thumbstickDirection = -1;
			thumbstickControlGUI.texture = invertedControlTexture;
			
		}
			
	
		else{
			audio.PlayOneShot(menuSound2);
			regularThumbstick = true;
			PlayerPrefs.SetFloat("thumbstickDirection", 1);
			cameraControlScript.thumbstickDirection = 1;
			thumbstickControlGUI.texture = regularControlTexture;
		}

	}
	
	public virtual void CheckAccessories ()
	{
		if(GUIControlAccessoriesTab.guiTexture.HitTest(fingerPos))
		{	
			ChooseAccessories();
			cameraControlScript.SetNavigate(false);
		}
	}
	
	/// <summary>
	/// Replaces the settings page with the accessories page. isSettingsMenu stays true, so Update
	/// routes the next presses to the accessories group.
	/// </summary>
	public virtual void ChooseAccessories ()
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
	
	public virtual void CheckKnife ()
	{
		if (knifeGUI.guiTexture.HitTest(fingerPos))
		{
			ToggleKnife();
		}
	}
	
	/// <summary>
	/// Shows or hides the knife and tells the camera control. When not zoomed, turning it off hides
	/// the touch pad and eases the camera back, and turning it on flashes the touch pad.
	/// </summary>
	public virtual void ToggleKnife ()
	{
		
		// Toggles OFF //
		if(knifeActive==true)
		{
			knifeActive = false;
			cameraControlScript.knifeActive = false;
			audio.PlayOneShot(menuSound1);
			knifeGUI.texture = knifeInactiveGUI;
			knife.active = false;
			
			
			if (!zoomedIn && !zoomedOut)
				{
					cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.HideGUI());
					StartCoroutine(ReturnCamera());
				}
		}
		
		// Toggles ON //
		
		else
		{
			knifeActive = true;
			cameraControlScript.knifeActive = true;
			audio.PlayOneShot(menuSound2);
			knifeGUI.texture = knifeActiveGUI;
			knife.active = true;
			
			if (!zoomedIn && !zoomedOut)
			{
				cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.FlashGUI());
			}
	
		}
	}
	
	/// <summary>
	/// Eases the camera toward the normal-view position in 31 steps, one every 0.016 seconds times
	/// slowMoFactor; its rate is not divided by slowMoFactor.
	/// </summary>
	public virtual IEnumerator ReturnCamera ()
	{
				for (int i = 1; i < 32; i++)
				{
					cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition + new Vector3(0,0,viewDifferentOffset), Time.deltaTime*25);
					yield return new WaitForSeconds(0.016f*slowMoFactor);
				}
	}
	
	public virtual void CheckOtherSide ()
	{
		if(otherSideGUI.guiTexture.HitTest(fingerPos))
		{
			StartCoroutine(ToggleOtherSide());
		}
	}
	
	/// <summary>
	/// Switches between the normal and reverse views. It first sets offsets 1.72 and 0.175 so
	/// Update pulls the camera out and up during the 0.25 second wait, then swaps which gun model
	/// renders, mirrors the clip indicator with a negative x scale, turns the camera by 180 or back
	/// to 0 degrees, and sets the final offset of 3.5 (reverse) or 0 (normal).
	/// </summary>
	public virtual IEnumerator ToggleOtherSide ()
	{
		if(viewNormal)
		{
			viewNormal = false;
			viewDifferentOffset = 1.72f;
			viewHeightJumpOffset = 0.175f;
			yield return new WaitForSeconds (0.25f*slowMoFactor);
			gunBody.renderer.enabled = false;
			gunBack.renderer.enabled = true;
			
			clipIndicator.transform.localScale = new Vector3(-0.0875f,0.2604f,1);
			
			if(needsBump == true)
			{
				clipIndicator.texture = ammoBumpReverse;
			}
			
			if(isTutorialOn == true)
			{
				TutorialStep(tutorialStep);
			}
			
			float modOffset = 180;
			
			var  Current= mainCamera.transform.localEulerAngles;
			Current.y = modOffset;
			mainCamera.transform.localEulerAngles = Current;
			
			viewDifferentOffset = 3.5f;
			viewHeightJumpOffset = 0;
		}
		
		else
		{
			viewNormal = true;
			viewDifferentOffset = 1.72f;
			viewHeightJumpOffset = 0.175f;
			yield return new WaitForSeconds (0.25f*slowMoFactor);
			gunBody.renderer.enabled = true;
			gunBack.renderer.enabled = false;
			
			if(needsBump == true)
			{
				clipIndicator.texture = ammoBump;
			}
			
			clipIndicator.transform.localScale = new Vector3(0.0875f,0.2604f,1);
			
			if(isTutorialOn == true)
			{
				TutorialStep(tutorialStep);
			}	
			
			float modOffset = 0;
			
			var  Current= mainCamera.transform.localEulerAngles;
			Current.y = modOffset;
			mainCamera.transform.localEulerAngles = Current;
			
			viewDifferentOffset = 0;
			viewHeightJumpOffset = 0;
		}

	}
	
	/// <summary>
	/// On the gun screen the settings button opens the menu; on the accessories page the settings
	/// tab sets backToSettings so ToggleSettings shows the settings page instead of closing.
	/// </summary>
	public virtual void CheckSettings ()
	{
		if(isAccessoriesMenu == false)
		{
			if(GUISettingsButton.guiTexture.HitTest(fingerPos) && isSettingsMenu==false && isBusy == false)
			{
				StartCoroutine(ToggleSettings());
			}
		}
		
		else
		{
			if(GUIControlSettingsTab.guiTexture.HitTest(fingerPos))
			{
				backToSettings = true;
				StartCoroutine(ToggleSettings());
			}
		}
	}
	
	/// <summary>
	/// Opens or closes the menus, or moves from accessories back to settings, choosing by
	/// isSettingsMenu, isAccessoriesMenu and backToSettings. isBusy stays set until the next frame,
	/// so later handlers of the same press, such as CheckSettings after CheckCloseSettings, or the
	/// fire and reload checks after CheckSettings, do not act on a menu that has just changed.
	/// </summary>
	public virtual IEnumerator ToggleSettings ()
	{
		
		isBusy = true;
		
		// Toggle OFF //
		if(isSettingsMenu==true){
		
			// Closes both pages and restores the gun-screen GUI.
			if(isAccessoriesMenu == true && backToSettings == false)
			{
				audio.PlayOneShot(menuSound1);
				isSettingsMenu = false;
				isAccessoriesMenu = false;
				accessoriesMenuGUI.enabled = false;
				knifeGUI.enabled = false;
				isSettingsMenu = false;
				GUISettingsButton.texture = settingsButtonInactiveGUI;
				settingsMenuGUI.enabled = false;
				slowMoGUI.enabled = false;
				unlimitedAmmoGUI.enabled = false;
				thumbstickControlGUI.enabled = false;
				otherSideGUI.enabled = true;
				topMenuGUI.enabled = false;
			}
			
			else if(isAccessoriesMenu == true && backToSettings == true)
			{
				audio.PlayOneShot(menuSound2);
				isSettingsMenu = true;
				isAccessoriesMenu = false;
				knifeGUI.enabled = false;
				GUISettingsButton.texture = settingsButtonActiveGUI;
				settingsMenuGUI.enabled = true;
				accessoriesMenuGUI.enabled = false;
				slowMoGUI.enabled = true;
				unlimitedAmmoGUI.enabled = true;
				thumbstickControlGUI.enabled = true;
				otherSideGUI.enabled = false;
				topMenuGUI.enabled = true;
				backToSettings = false;
				
				if(isTutorialOn)
					ToggleTutorialObjects();
			}
			
			
			
			else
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
		
		}
	
		//Toggle ON //
		else
		{
			audio.PlayOneShot(menuSound2);
			isSettingsMenu = true;
			isAccessoriesMenu = false;
			knifeGUI.enabled = false;
			GUISettingsButton.texture = settingsButtonActiveGUI;
			settingsMenuGUI.enabled = true;
			accessoriesMenuGUI.enabled = false;
			slowMoGUI.enabled = true;
			unlimitedAmmoGUI.enabled = true;
			thumbstickControlGUI.enabled = true;
			
			otherSideGUI.enabled = false;
			topMenuGUI.enabled = true;
			
			if(isTutorialOn)
			ToggleTutorialObjects();
		}
		
		yield return null;
		
		
		
		isBusy = false;
	}
	
	
	/// <summary>
	/// Any press that is neither on the settings panel nor on the gun selection button closes the
	/// menu.
	/// </summary>
	public virtual void CheckCloseSettings ()
	{
		if(!settingsMenuGUI.guiTexture.HitTest(fingerPos) && isSettingsMenu==true && !GUIControlSelectGun.guiTexture.HitTest(fingerPos))
		{
			StartCoroutine(ToggleSettings());
		}
	}
	
	public virtual void CheckTutorial ()
	{
		if(GUITutorialButton.guiTexture.HitTest(fingerPos))
		{
			ToggleTutorialObjects();
		}
	}
	
	/// <summary>
	/// Turning the tutorial on first cancels slow motion and zoom, then shows the current step;
	/// turning it off hides the text and arrow and fades out whichever markers are showing.
	/// </summary>
	public virtual void ToggleTutorialObjects ()
	{
		if(isTutorialOn==false)
		{
			if(isSlowMo == true)
			{
				SlowMo();
			}
			
			isTutorialOn = true;
			tutorialText.enabled = true;
			
			if(zoomedIn)
			{
				StartCoroutine(Zoom());
			}
			
			GUITutorialButton.texture = tutorialButtonActiveGUI;
			
			TutorialStep(tutorialStep);
		}
		
		else
		{
			isTutorialOn = false;
			tutorialText.enabled = false;
			TutorialArrow.enabled = false;
			GUITutorialButton.texture = tutorialButtonInactiveGUI;
			
			if(TutorialTrigger.enabled == true)
				StartCoroutine(FadeOut(TutorialTrigger));
			
			if(TutorialSlide.enabled == true)
				StartCoroutine(FadeOut(TutorialSlide));
		}
		
	}
	
	/// <summary>
	/// Eases the arrow's x toward arrowDestination about every 0.016 seconds for as long as the
	/// tutorial is on step 1; arrowAnimating keeps TutorialStep from starting a second loop.
	/// </summary>
	public virtual IEnumerator AnimateArrow ()
	{
		TutorialArrow.enabled = true;
		
		Transform arrowTransform = null;
	
		arrowTransform = TutorialArrow.transform;
		
		arrowAnimating = true;
		
		while(tutorialStep == 1 && isTutorialOn == true)
		{
			float step = Mathf.Lerp(arrowTransform.position.x, arrowDestination, Time.deltaTime*4/slowMoFactor);
				
			Vector3 Current = arrowTransform.position;
			
			Current.x = step;
			arrowTransform.position = Current;
			
			yield return new WaitForSeconds(0.016f);
		
		}
		
		arrowAnimating = false;

	}
	
	/// <summary>
	/// A press on the fire button holds the trigger; currentTapReference is refreshed only outside
	/// the autoFireHold window, which decides whether automatic follow-up shots are allowed.
	/// </summary>
	public virtual void CheckFireButton ()
	{
		if (GUIFireButton.guiTexture.HitTest(fingerPos))
		{
			if(autoFireHold == false)
			{
				currentTapReference = triggerTapReference;
			}
			
			triggerHeldDown = true;
			if (isBusy == false && isFiring == false){
			FireFromButton();
				}
			
		}
		
	}
	
	/// <summary>
	/// With a round chambered it fires, schedules the automatic follow-up and feeds the next round.
	/// Example: at ammo 1 a shot leaves 0 in the magazine with the chamber still full; the next
	/// shot sees ammo 0 and clears the chamber. Without a round it clicks, or thrusts the bayonet
	/// if the knife is on.
	/// </summary>
	public virtual void FireFromButton ()
	{
		if(isBusy == false)
		{
			if (chambered == true)
			{
				FireGun();
				StartCoroutine(ConstantFireTimer());
				
				if (ammo == 0)
				{
					chambered = false;
				}
				
				if(ammo > 0)
				{
					ammo-=1;
					UpdateClip();
				}
				
				// With unlimited ammo and a bump pending, the chamber is cleared after the shot.
				if(unlimitedAmmo==true && needsBump == true)
				{
					chambered = false;
				}
				
				StartCoroutine(triggerHold());
			}
	
		
			else if(knifeActive==false)
			{
				audio.PlayOneShot(emptyClick);
			}
			
			else
			{
				StartCoroutine(FireBayonet());
			}
		
		GUIFireButton.texture = fireButtonActiveGUI;
		}
	
	}
	
	/// <summary>
	/// Opens the 0.11 second window after a release in which a new press keeps the old tap
	/// reference.
	/// </summary>
	public virtual IEnumerator AutoFireHold ()
	{
		autoFireHold = true;
		yield return new WaitForSeconds (0.11f);
		autoFireHold = false;
	}
	
	/// <summary>
	/// Fires the next automatic round 0.075 seconds later, about 13 rounds a second, but only if no
	/// release has happened since the press.
	/// </summary>
	public virtual IEnumerator ConstantFireTimer ()
	{
		yield return new WaitForSeconds (0.075f);
		
			if(triggerTapReference == currentTapReference)
			{
				CheckAutoFire();
			}
	}
		
	/// <summary>
	/// Fires one follow-up round and schedules another. bulletsFired is reset on release, so in
	/// three-round mode the first shot makes it 1 and follow-ups make it 2 and 3; at 3 no more are
	/// scheduled, which gives a burst of three.
	/// </summary>
	public virtual void CheckAutoFire ()
	{
		if (triggerHeldDown == true)
		{
			if(chambered == true)
			{
				FireGun();
				if(is3Round)
				{
					if(bulletsFired < 3)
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
				
				if(ammo > 0)
				{
					ammo-=1;
					UpdateClip();
				}
				
				if(unlimitedAmmo==true && needsBump == true)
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
	/// A reload tap starts a reload, or, if a magazine is waiting to be pushed home, seats it with
	/// Bump instead.
	/// </summary>
	public virtual void CheckReloadButton ()
	{
		if(GUIControlReload.guiTexture.HitTest(fingerPos))
		{
			if(!needsBump)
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
	/// Empties the magazine count, plays the reload animation, and after 0.95 seconds shows the
	/// bump indicator for the current view and sets needsBump, so a later tap or shake finishes the
	/// reload. A chambered round stays chambered.
	/// </summary>
	public virtual IEnumerator Reload ()
	{
		if(isBusy == false && isFiring == false)
		{
			isBusy = true;
			ammo = 0;
			gunBody.animation.Rewind("Reload");
			gunBody.animation.Play("Reload");
			
			audio.PlayOneShot(reload1);
			
			yield return new WaitForSeconds(0.95f);
			
			audio.PlayOneShot(reload2);
			
			
			if(viewNormal)
			{
				clipIndicator.texture = ammoBump;
			}
			
			else
			{
				clipIndicator.texture = ammoBumpReverse;
			}
			
			clipFull.active = true;
		
			isBusy = false;
			
			needsBump = true;
			
			// Tutorial last step //
			TutorialStep(5);
		}
	}
	
		
	
	/// <summary>
	/// Shows the indicator, waits 0.5 seconds, and then brings a fresh magazine on screen for the
	/// user to guide into the well.
	/// </summary>
	public virtual IEnumerator GetNewAmmo ()
	{
		gettingAmmo = true;
		audio.PlayOneShot(reload3);
		clipIndicator.enabled = true;
		
		yield return new WaitForSeconds (0.5f);
	
		
		gunBody.animation.Play("ClipAppear");
		newAmmoOnScreen = true;
		
		ammoNeedsGuiding = true;
		
		gettingAmmo = false;

	}
	
	/// <summary>
	/// Refills to 18 and plays the bump animation chosen by topLock. After 0.3 seconds the tutorial
	/// goes to step 1 if the slide still has to be racked, or to step 3 if a round is already
	/// chambered.
	/// </summary>
	public virtual IEnumerator Bump ()
	{
		ammo = 18;
		UpdateClip();
		
		audio.PlayOneShot(reload3);
		
		if(topLock == false)
		{
			gunBody.animation.Rewind("Bump");
			gunBody.animation.Play("Bump");
		}
		
		else
		{
			gunBody.animation.Rewind("BumpToplock");
			gunBody.animation.Play("BumpToplock");
		}
		
		yield return new WaitForSeconds (0.3f);
		
		if(chambered == false)
		{
			TutorialStep(1);
		}
		
		else
		{
			TutorialStep(3);
		}
	}
	
	

	
	/// <summary>
	/// Raycasts up to 5 units from the press. The trigger collider fires the same way the fire
	/// button does when a round is chambered, but clicks rather than using the bayonet when empty;
	/// the selector collider toggles fire mode.
	/// </summary>
	public virtual void CheckColliders ()
	{
		
		if (isFiring == false){
			
		Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);
		RaycastHit hit;
   		if (Physics.Raycast(ray, out hit, 5)) {
	
			if(hit.collider.name == "TriggerControl")
			{
				if(autoFireHold == false)
				{
					currentTapReference = triggerTapReference;
				}
				
				triggerHeldDown = true;
				cameraControlScript.SetNavigate(false);
				
				if (isBusy == false){
				
				if (chambered == true)
				{
					FireGun();
					StartCoroutine(ConstantFireTimer());
					
					if (ammo == 0)
					{
						chambered = false;
					}
					
					if(ammo > 0)
					{
						ammo-=1;
						UpdateClip();
					}
				
					if(unlimitedAmmo==true && needsBump == true)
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
			if(hit.collider.name == "AutoFireControl")
			{
				ToggleFireMode();
			}
		}
		}
	
	}
	
	/// <summary>
	/// A shot with ammo at 0 fires the last chambered round, so the tutorial moves to step 4.
	/// bulletsFired counts shots for the three-round burst.
	/// </summary>
	public virtual void FireGun ()
	{
		if(isTutorialOn == true && firstBulletFired == false)
		{
			firstBulletFired = false;
			StartCoroutine(FadeOut(TutorialTrigger));
		}
	
		if(ammo == 0)
		{
			TutorialStep(4); 
		}
		
		gunBody.animation.Rewind("Fire");
		gunBody.animation.Play("Fire");
		
		StartCoroutine(EjectShell());
		Flash();

		bulletsFired+=1;
	}
	
	/// <summary>
	/// Plays the bayonet thrust and keeps isBusy set for 0.85 seconds, with the whoosh after 0.35
	/// seconds.
	/// </summary>
	public virtual IEnumerator FireBayonet ()
	{
		isBusy = true;
		gunBody.animation.Rewind("FireBayonet");
		gunBody.animation.Play("FireBayonet");
		yield return new WaitForSeconds (0.35f);
		audio.PlayOneShot(whoosh);
		yield return new WaitForSeconds (0.5f);
		isBusy = false;
	}
	
	/// <summary>
	/// Throws out the pooled shell picked by ejectShellReference and spins it at a random speed.
	/// ejectShellReference/10 is integer division, so for 1 to 8 the wait is 0.6 seconds. The
	/// reference then advances, 3 to 4 and 8 to 1, before the wait, so quick shots each take the
	/// next shell; after the wait the landing sound plays on the next source of shellSoundMaker.
	/// </summary>
	public virtual IEnumerator EjectShell ()
	{
		GameObject ejectedShell = null;
		
		if(ejectShellReference == 1)
		{
			ejectedShell = shell1;
		}
		
		else if(ejectShellReference == 2)
		{
			ejectedShell = shell2;
		}
		
		else if(ejectShellReference == 3)
		{
			ejectedShell = shell3;
		}
		
		else if(ejectShellReference == 4)
		{
			ejectedShell = shell4;
		}
		
		else if(ejectShellReference == 5)
		{
			ejectedShell = shell5;
		}
		
		else if(ejectShellReference == 6)
		{
			ejectedShell = shell6;
		}
		
		else if(ejectShellReference == 7)
		{
			ejectedShell = shell7;
		}
		
		else if(ejectShellReference == 8)
		{
			ejectedShell = shell8;
		}
		
		ejectedShell.active = true;
		
		ejectedShell.animation.Rewind("Eject");
		ejectedShell.animation.Play("Eject");
		
		int randomShellSpeed = Random.Range(0,2);
		
		
		if(randomShellSpeed==0)
		{
			StartCoroutine(ShellSpinSlow(ejectedShell));
		}
		
		else
		{
			StartCoroutine(ShellSpinFast(ejectedShell));
		}
		
		float waitTime = 0.6f + ejectShellReference/10;
		ejectShellReference = ejectShellReference%8;
		ejectShellReference++;
		yield return new WaitForSeconds (waitTime);
		
	shellSoundMaker[shellSoundEmitter].Stop();
	shellSoundMaker[shellSoundEmitter].Play();
	shellSoundEmitter++;
	if(shellSoundEmitter == shellSoundMaker.Length)
	{
		shellSoundEmitter = 0;
	}
		
	}
	
	/// <summary>
	/// Same as EjectShell but for a live round, with one landing sound. It shares
	/// ejectShellReference, so shells and bullets advance the same counter.
	/// </summary>
	public virtual IEnumerator EjectBullet ()
	{
		GameObject ejectedShell = null;
		
		if(ejectShellReference == 1)
		{
			ejectedShell = bullet1;
		}
		
		else if(ejectShellReference == 2)
		{
			ejectedShell = bullet2;
		}
		
		else if(ejectShellReference == 3)
		{
			ejectedShell = bullet3;
		}
		
		else if(ejectShellReference == 4)
		{
			ejectedShell = bullet4;
		}
		
		else if(ejectShellReference == 5)
		{
			ejectedShell = bullet5;
		}
		
		else if(ejectShellReference == 6)
		{
			ejectedShell = bullet6;
		}
		
		else if(ejectShellReference == 7)
		{
			ejectedShell = bullet7;
		}
		
		else if(ejectShellReference == 8)
		{
			ejectedShell = bullet8;
		}
		
		ejectedShell.active = true;
		
		ejectedShell.animation.Rewind("Eject");
		ejectedShell.animation.Play("Eject");
		
		int randomShellSpeed = Random.Range(0,2);
		
		
		if(randomShellSpeed==0)
		{
			StartCoroutine(ShellSpinSlow(ejectedShell));
		}
		
		else
		{
			StartCoroutine(ShellSpinFast(ejectedShell));
		}
		
		float waitTime = 0.6f + ejectShellReference/10;
		ejectShellReference = ejectShellReference%8;
		ejectShellReference++;
		yield return new WaitForSeconds (waitTime);
		audio.PlayOneShot(shellEmpty);
		
		
	}
	
	/// <summary>
	/// Steps through 13 texture columns 0.0625 apart, with 4 rows 0.03125 apart in each, for 52
	/// frames spaced by animationFrameTime.
	/// </summary>
	public virtual IEnumerator ShellSpinSlow (GameObject shell)
	{
		yield return new WaitForSeconds (0.02f);
		
		for (int i = 1; i < 14; i ++)
		{
		
		shell.renderer.material.SetTextureOffset( "_MainTex", new Vector2( 0.0625f*i, 0) );
		yield return new WaitForSeconds (animationFrameTime);
		shell.renderer.material.SetTextureOffset( "_MainTex", new Vector2( 0.0625f*i, -0.03125f) );
		yield return new WaitForSeconds (animationFrameTime);
		shell.renderer.material.SetTextureOffset( "_MainTex", new Vector2( 0.0625f*i, -0.0625f) );
		yield return new WaitForSeconds (animationFrameTime);
		shell.renderer.material.SetTextureOffset( "_MainTex", new Vector2( 0.0625f*i, -0.09375f) );
		yield return new WaitForSeconds (animationFrameTime);
		}
		
	}
	
	/// <summary>
	/// Steps through 27 columns with 2 rows 0.0625 apart in each, for 54 frames.
	/// </summary>
	public virtual IEnumerator ShellSpinFast (GameObject shell)
	{
		yield return new WaitForSeconds (0.02f);
		
		for (int i = 1; i < 28; i ++)
		{
		
		shell.renderer.material.SetTextureOffset( "_MainTex", new Vector2( 0.0625f*i, 0) );
		yield return new WaitForSeconds (animationFrameTime);
		shell.renderer.material.SetTextureOffset( "_MainTex", new Vector2( 0.0625f*i, -0.0625f) );
		yield return new WaitForSeconds (animationFrameTime);
		
		}
	}
	
	/// <summary>
	/// Shows the indicator texture for the current ammo count. With unlimited ammo, reaching 1
	/// resets ammo to 18 while the 1-round texture stays until the next update.
	/// </summary>
	public virtual void UpdateClip ()
	{
		int i = ammo;
		
	if(i == 0) 
	{
		clipIndicator.texture = ammo0;
	}
	
	else if(i == 1) 
	{
		clipIndicator.texture = ammo1;
		
		if(unlimitedAmmo==true)
		{
			ammo = 18;
		}
	}
	
	else if(i == 2) 
	{
		clipIndicator.texture = ammo2;
	}
	
	else if(i == 3) 
	{
		clipIndicator.texture = ammo3;
	}
	
	else if(i == 4) 
	{
		clipIndicator.texture = ammo4;
	}
	
	else if(i == 5) 
	{
		clipIndicator.texture = ammo5;
	}
	
	else if(i == 6) 
	{
		clipIndicator.texture = ammo6;
	}
	
	else if(i == 7) 
	{
		clipIndicator.texture = ammo7;
	}
	
	else if(i == 8) 
	{
		clipIndicator.texture = ammo8;
	}
	
	else if(i == 9) 
	{
		clipIndicator.texture = ammo9;
	}
	
	else if(i == 10) 
	{
		clipIndicator.texture = ammo10;
	}
	
	else if(i == 11) 
	{
		clipIndicator.texture = ammo11;
	}
	
	else if(i == 12) 
	{
		clipIndicator.texture = ammo12;
	}
	
	else if(i == 13) 
	{
		clipIndicator.texture = ammo13;
	}
	
	else if(i == 14) 
	{
		clipIndicator.texture = ammo14;
	}
	
	else if(i == 15) 
	{
		clipIndicator.texture = ammo15;
	}
	
	else if(i == 16) 
	{
		clipIndicator.texture = ammo16;
	}
	
	else if(i == 17) 
	{
		clipIndicator.texture = ammo17;
	}
	
	else if(i == 18) 
	{
		clipIndicator.texture = ammo18;
	}
		
	
	}
	
	/// <summary>
	/// A silenced shot only plays the silenced sound; otherwise the muzzle flash is shown, its
	/// animation restarted from frame 0, and the next gunshot source in the pool is played.
	/// </summary>
	public virtual void Flash ()
	{
		if(silenced)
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
			if(soundEmitter == soundMaker.Length)
			{
				soundEmitter = 0;
			}
		}
	}
	
	/// <summary>
	/// Marks a shot in progress for 0.2 seconds.
	/// </summary>
	public virtual IEnumerator triggerHold ()
	{
		isFiring = true;
		yield return new WaitForSeconds (0.2f);
		isFiring = false;
	}
	
	
	public virtual void CheckSlide ()
	{
	}
	
	public virtual void ToggleFilteredTexture ()
	{
	}
	
	/// <summary>
	/// Drags the slide or the magazine to follow the finger. Example for the slide: with a rest x
	/// of 0.1 and a grab at 0.3, a finger at 0.2 gives slideCalc 0.0; the slide moves only while
	/// slideCalc is above -0.25 and below the rest position.
	/// </summary>
	public virtual IEnumerator SlideTouch ()
	{
		Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);
		RaycastHit hit;
   		if (Physics.Raycast(ray, out hit, 5)) {
			
			if(hit.collider.name == "SlideControl")
			{
				cameraControlScript.SetNavigate(false);
				
				if(slideOffsetCalc==false)
				{
					slideOffset = hit.point.x;
					slideOffsetCalc = true;
				}
				
				slideCalc = slideReturnPosition + hit.point.x - slideOffset;
				
				if (!(slideCalc <= -0.25f) && !(slideCalc >= slideReturnPosition))
				{
					var step = slideCalc;
					
					var  Current = slide.transform.position;
					Current.x = step;
					slide.transform.position = Current;
				}
			
				userSliding = true;
			}
			
			if(hit.collider.name == "MagazineControl" && zoomedIn == false)
			{
				// At the start of a magazine drag, the grab point is recorded, the other colliders
				// are turned off and the collider is enlarged to 0.3, so the finger keeps hitting
				// only the magazine.
				if(ammoControlTouched==false)
				{
					ammoControlTouched = true;
					ammoControlOriginalPosition = hit.point.y;
					
					ammoControlOriginalPositionX = hit.point.x;
					
					otherColliders.SetActiveRecursively(false);
					
					if(newAmmoOnScreen == true)
					{
						newAmmoTouchedOnce = true;
					}
					
					magazineBoxCollider.size = new Vector3(0.3f,0.3f,0.05f);
				}
				ammoControlCurrentPosition = hit.point.y;
				
				ammoControlCurrentPositionX = hit.point.x;
				
				// Finger movement is scaled by 10, with x reversed. Example: moving down 0.03
				// gives an offset of -0.3.
				ammoControlOffset = (ammoControlCurrentPosition - ammoControlOriginalPosition)*10;
			
				ammoControlOffsetX = (ammoControlCurrentPositionX - ammoControlOriginalPositionX)*-10;
				
				// A seated magazine only follows downward movement; past an offset of -0.25 it
				// comes loose and the magazine count drops to 0.
				if(ammoAttached==true)
				{
					if(!(ammoControlOffset > 0))
					{
						var y = ammoCrateReturnPosition + ammoControlOffset;
						
						var Step = ammoTransform.localPosition;
						Step.y = y;
						ammoTransform.localPosition = Step;
					}
					
					if (!(ammoControlOffset >= -0.25f) && ammoAttached == true){
						ammoAttached = false;
						
						ammo = 0;
						
						audio.PlayOneShot(reload1);
					}
				}
				
				else
				{
					if(ammoOnscreen == true)
					{
							var y = ammoCrateReturnPosition + ammoControlOffset;
					
							var Step = ammoTransform.localPosition;
							Step.y = y;
							ammoTransform.localPosition = Step;
					}
					
					
					
				
					// The fresh magazine follows the finger from its start position, tilted in z
					// by 10 times its y plus 0.7 (at the start y of -0.7466 that is about -0.47
					// degrees). Inside x -1.2039 to -0.5835 and y -1.04 to -0.632 it seats and
					// refills to 18.
					if(newAmmoOnScreen == true)
					{
						ammoTransform.localPosition = newAmmoReturnPosition + new Vector3(ammoControlOffsetX,ammoControlOffset,0);
						
						var otherDistance = (ammoTransform.localPosition.y + 0.7f)*10;
						
						var  otherCurrent= ammoTransform.localEulerAngles;
						otherCurrent.z = otherDistance;
						ammoTransform.localEulerAngles = otherCurrent;
						
						var ammoPosition = ammoTransform.localPosition;

						if (ammoPosition.x < -0.5835f && ammoPosition.x > -1.2039f && ammoPosition.y < -0.632f && ammoPosition.y > -1.04f && ammoAttached == false)
						{
							audio.PlayOneShot(reload2);
							
							gunBody.animation.Play("InsertClip");
							ammo = 18;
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
			
			
		}
	}
	
	/// <summary>
	/// Sets the tutorial text for the stage and places the markers for the current view. Step 1
	/// shows the slide marker and the moving arrow, mirrored by a negative x scale in reverse view.
	/// Step 2 fades both out, and step 3 shows the trigger marker. Steps 4 and 5 only change the
	/// text.
	/// </summary>
	public virtual void TutorialStep (int newStep)
	{
		///// STEP 1 /////
		
		tutorialStep = newStep;
		if(tutorialStep == 1)
		{
			tutorialText.texture = tutorialStep1;
			
			if(viewNormal)
			{
				TutorialSlide.transform.position = new Vector3(0.2887f,0.6553f,0);
						
				TutorialArrow.transform.position = new Vector3(0.1448f,0.5813f,0);
				
				
				var i = 0;
				var Current = TutorialArrow.transform.localScale;
				Current.x = i;
				TutorialArrow.transform.localScale = Current;
				arrowDestination = 0;
			}
		
			else
			{
				TutorialSlide.transform.position = new Vector3(0.6956f,0.6553f,0);
				TutorialArrow.transform.position = new Vector3(0.7382f,0.5659f,0);
				
				var x = -0.2f;
				var y = TutorialArrow.transform.localScale;
				y.x = x;
				TutorialArrow.transform.localScale = y;
				
				arrowDestination = 0.909f;
			}
	
			if(isTutorialOn)
			{
				if(TutorialSlide.enabled == false)
					StartCoroutine(FadeIn(TutorialSlide));
				
				if(TutorialArrow.enabled == false)
					StartCoroutine(FadeIn(TutorialArrow));
				
				if(arrowAnimating == false)
				StartCoroutine(AnimateArrow());
			}
			
		}
		
		///// STEP 2 /////
		
		else if(tutorialStep == 2)
		{
			tutorialText.texture = tutorialStep2;
			
			if(isTutorialOn)
			{
			
				if(TutorialArrow.enabled == true)
				StartCoroutine(FadeOut(TutorialArrow));
			
			
				if(TutorialSlide.enabled == true)
					StartCoroutine(FadeOut(TutorialSlide));
			}
		}
		
		///// STEP 3 /////
		
		else if(tutorialStep == 3)
		{
			tutorialText.texture = tutorialStep3;
			
			if(viewNormal)
				TutorialTrigger.transform.position = new Vector3(0.3588f,0.4895f,0);
			
			else
				TutorialTrigger.transform.position = new Vector3(0.6336f,0.4895f,0);
			
			if(isTutorialOn)
			{	
				if(TutorialTrigger.enabled == false)
					StartCoroutine(FadeIn(TutorialTrigger));
			}
			
		}
		
		///// STEP 4 /////
		
		else if(tutorialStep == 4)
		{
			tutorialText.texture = tutorialStep4;
			
		}
		
		///// STEP 5 /////
		
		else if(tutorialStep == 5)
		{
			tutorialText.texture = tutorialStep5;
		}
	}
	
	/// <summary>
	/// Fades a GUI element in from alpha 0 to 0.5 in steps of 0.025, one per frame (about 20
	/// frames), and then sets exactly 0.5.
	/// </summary>
	public virtual IEnumerator FadeIn (GUITexture fadeIn)
	{
		var  Current = fadeIn.color;
		var step = 0;
		Current.a = step;
		fadeIn.color = Current;
		
		fadeIn.enabled = true;
		
		for (float i = 0; i < 0.5f; i +=0.025f)
		{
			var  transparency = fadeIn.color;
			var step2 = i;
			
			transparency.a = step2;
			fadeIn.color = transparency;
			
			yield return null;
		}
		
		var  finalTransparency = fadeIn.color;
		
		var step3 = 0.5f;
			
		finalTransparency.a = step3;
		fadeIn.color = finalTransparency;
	}
	

	/// <summary>
	/// Fades from alpha 0.5 down to near 0 one frame per step, disables the element, and restores
	/// alpha 0.5, which FadeIn then resets to 0 before fading in again.
	/// </summary>
	public virtual IEnumerator FadeOut (GUITexture fadeOut)
	{
		for (float i = 0.5f; i > 0; i -=0.025f)
		{
			
			
			var  transparency = fadeOut.color;
			var step2 = i;
			
			transparency.a = step2;
			fadeOut.color = transparency;
			
			yield return null;
		}
		
		fadeOut.enabled = false;
		
		var  finalTransparency = fadeOut.color;
		var step3 = 0.5f;
			
		finalTransparency.a = step3;
		fadeOut.color = finalTransparency;
	}
	
	/// <summary>
	/// Looks up the camera control and muzzle animation scripts that most methods here use, and
	/// hides the muzzle flash until the first unsilenced shot.
	/// </summary>
	public virtual void Main ()
	{
		cameraControlScript = mainCamera.GetComponent(typeof(M16CameraControl)) as M16CameraControl;
		newMuzzleAnimationScript = newMuzzleFlash.GetComponent(typeof(AnimatedTextureUV)) as AnimatedTextureUV;
		newMuzzleFlash.active = false;
	}
}
