using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;



[System.Serializable]
public class M60Constructor : MonoBehaviour {
	
	// Info on Touch Input
	private Vector3 fingerPos;
	public bool firstTouch;
	
	// Game Objects
	public GameObject gunBody;
	public GameObject gunFront;
	public GameObject gunBack;
	public GameObject slide;
	public GameObject knife;
	public GameObject innerBarrel;
	public GameObject chamber;
	public GameObject leftLeg;
	public GameObject rightLeg;
	public GameObject leftLegOtherSide;
	public GameObject rightLegOtherSide;
	public GameObject leftLegUp;
	public GameObject rightLegUp;
	public GameObject leftLegUpOtherSide;
	public GameObject rightLegUpOtherSide;
	public GameObject cover;
	public GameObject coverOtherSide;
	public GameObject coverJoint;
	public GameObject coverJointOtherSide;
	public GameObject trigger;
	public GameObject triggerOtherSide;
	public GameObject ammoBox;
	public GameObject ammoBoxOtherSide;
	public GameObject ammoChain;
	public GameObject ammoChainOtherSide;
	public GameObject ammoLid;
	public GameObject gunBodyColliders;
	public GameObject ammoControlCollider;
	
	// MuzzleFlash-Firing Animation
	public GameObject newMuzzleFlash;
	public GameObject clipFull;
	public GameObject magazineOtherSide;
	
	// Camera
	public Camera mainCamera;
	
	// GUITextures and States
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
	public Texture2D tutorialStep5;
	public Texture2D tutorialStep6;
	public GUITexture TutorialArrow;
	public GUITexture TutorialSlide;
	public GUITexture TutorialTrigger;
	public int tutorialStep = 1;
	public bool isTutorialOn = false;
	public bool arrowAnimating = false;
	public float arrowDestination;
	public bool firstBulletFired = false;

	
	public Transform cameraTransform;
	
	// Clip Control
	public GUITexture clipIndicator;
	
	// Swipe Detection
	private int downX;
	private int downY;
	private int upX; 
	private int upY;
	private int mouseX;
	private int mouseY;
	private float touch1;
	private float touch2;
	private float touch3;
	
	// Audio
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
	public AudioClip legs;
	public AudioClip LidOpen;
	public AudioClip lidClose;
	public AudioClip ammoBoxDrop;
	public AudioClip ammoBoxAttach;
	public AudioClip ammoChainAttach;
	
	// Math
	public bool triggerHeldDown = false; 												// Check to see if trigger was just tapped or held down
	public bool autoFireHold;
	
	// Gun State
	public bool isSettingsMenu = false; 												// Check to see if player is in settings
	public bool isAccessoriesMenu = false; 												// Check to see if player is in Accessories settings
	public bool isSwiping = false; 														// Check to see if player is swiping to prevent accidental navigation of the bipod
	public bool isFiring = false;														// Check to see if gun is firing to prevent accidental navigation of bipod
	public bool isBusy = false;															// To prevent further gun action while we're doing something
	public bool userSliding = false;													// Check to see if player is sliding the handle
	public bool triggerSliding = false;													// Check to see if player is fireing the handle
	public bool chambered = false;														// Check to see if there's a bullet chambered
	public bool unlimitedAmmo = false;													// Check to see if the user wants unlimited ammo
	public bool regularThumbstick =false;												// Checkt to see how the thumbstick behaves
	public bool triggerPulledBack = false;												// Check to see if the trigger was pulled back manually
	public bool silenced = false;														// Check to see if the Gun is silenced
	public bool knifeActive =false;														// Lets the user switch to the knife
	public bool legsUp = false;															// Check to see if the legs are up
	public bool viewNormal = true;														// Check for flipped gun.
	public float viewDifferentOffset = 0.0f;											// Fix for flipped gun.
	public float viewHeightJumpOffset = 0.0f; 											// Fix for flippped gun.
	public bool zooming = false; 														// Check to see if we're currently zooming in the camera.
	public bool zoomedIn =false; 														// See if camera is currently zoomed in or out
	public bool zoomedOut =false;
	public bool isSlowMo = false;														// Check to see if player turned slowmo on
	public bool slideOffsetCalc=false;													// Stopflag to ensure SlideOffset isn't modified during a touch
	public bool legControlTouched = false;												// Check to see if player is currently using the leg control
	public bool triggerOffsetCalc = false;												// Stopflag to ensure that TriggerOffset isn't modified during a touch;
	public bool hammerSoundHasTriggered =false;											// Stopflag to ensure hammer clock sound doesn't Trigger multiple times
	public bool needsBump = false;														// Determines wether the gun needs to be Bumped after pulling back the slide
	public bool topLock = false;														// Determines if the gun needs to return the slide from the top
	public bool movingToOtherSide = false;												// Check to see if the gun is currently switching sides
	public bool lidControlTouched = false;												// Check to see if the player is currently interacting with the lid control
	public Vector2 lidControlOriginalPosition;											// Stores touch position when player first touches lid control
	public Vector2 lidControlCurrentPosition;											// Stores current touch position to compare with original position
	public bool lidOpen = false;														// Check to see if the ammo Lid is open or closed
	public bool ammoControlTouched = false;												// Check to see if the player is currently interacting with the ammo control;
	public float ammoControlOriginalPosition;											// Stores touch position when player first touches ammo control
	public float ammoControlCurrentPosition;											// Stores current touch position to compare with original position
	public bool ammoAttached = true;													// Check to see if ammo is removed from the gun
	public float ammoControlOffset = 0.0f;												// In meters, how far the player is dragging the ammo crate
	public float ammoControlAdjustedOffset = 0.0f;										// In meters, how far the player is dragging the ammo crate only in the positive Y plane
	public float ammoCrateReturnPosition;												// Caches the return position of the ammo crate
	public bool ammoOnscreen = true;													// Check to see if ammo has been taken off the gun and is on screen
	public Transform ammoTransform;														// Stores the Ammo transform;
	public float ammoAcceleration=0.0f;													// Dirty Acceleration on ammo falling off of the gun
	
	// Ammo Control
	public int ammo = 100;																// How many bullets are left
	
	// Zoom Controls
	public int zoomDirection;															// Determines direction of zoom
	public int zoomPivot;																// Counter for Zooming
	
	// Fire Controls Time Trigger
	public int triggerTapReference=0;															// Stores how long the trigger was held
	public int currentTapReference;														// Stores available space to help with contant fire
	public int ejectShellReference = 1;													// Tells the system how many shells have been ejected so it grabs new shell everytime and we don't run out.
	public int ejectBulletReference = 1;												// Tells the system how many shells have been ejected so it grabs new shell everytime and we don't run out.
	
	// User Sliding the Handle
	public float slideOffset=0.0f;														// Converts Touch Position to Float
	public float slideCalc;																// Calculates offset for touch
	public float slideReturnPosition =0.0f;												// Caches the return position of the slide
	
	// User Trigger Fiering the Handle
	public float triggerOffset=0.0f;													// Converts Touch Position to Float
	public float triggerCalc;															// Calculates offset for touch
	public float triggerReturnPosition=0.0f;											// Caches the return position of the trigger
	
	// Slow Mo
	public float slowMoFactor;															// Slows down time, 1 = Full speed 0.25 = slowmo
	
	// Accelerometer
	public float inputAcceleration=0.0f;												// Dirty custom acceleration to detect fire gun gesture
	public float myAccelerometer1 =0.0f;												// Dirty custom acceleration part 1 from web. 
	public float myAccelerometer2 =0.0f;												// Dirty custom acceleration part 2 from web. 
	public float myAccelerometer3 =0.0f;												// Dirty custom acceleration part 3 from web. 
	public float lastTime =0.0f;														// Last time accelerometer was read to avoid over sensitivity
	
	// Top Lock Control
	public float topLockOffset =0.0f;                                               	// How much player has pressed forward after top lock to trigger auto bump
	
	// Muzzle Flash Control
	public M60CameraControl cameraControlScript;										// Links camera control scripts;
	public float animationFrameTime =0.0f;												// New Frame time to change for slow mo effect;
	public AnimatedTextureUV newMuzzleAnimationScript;									// Links new Muzzle Flash Animation scripts;

	// Camera Control
	public Vector3 originalCameraPosition =new Vector3(0.0f,0.0f,0.0f);					// Caches original Camera position
	public float lastTouchPosition = 0.0f;												// Stores first Touch Position
	public float currentTouchPosition = 0.0f;											// Stores current touch Position
	public float speed = 5.0f;															// Check for izoom in direction
	public Vector3 swipeVector = Vector3.zero;
	public float deceleration = 0.8f;
	
	// Shell GameObjects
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
	
	public AudioSource[] soundMaker;
	public AudioSource[] shellSoundMaker;
	private int soundEmitter;
	private int shellSoundEmitter;
	
	public void OnApplicationPause (bool paused) {
		bool boolean = true;
		if (paused == boolean) {
			FlurryAndroid.setContinueSessionMillis(120000);
			FlurryAndroid.onEndSession ();
		} else {
			FlurryAndroid.onStartSession ("YOUR_FLURRY_API_KEY");
		}
	}
	
	// Use this for initialization
	public void Start () {
		FlurryAndroid.onPageView ();
		FlurryAndroid.logEvent ("Launched Gun - M60", false);
		Screen.orientation =ScreenOrientation.LandscapeLeft;
		originalCameraPosition = mainCamera.transform.position;
		slowMoGUI.texture = fastMo2DTexture;
		ammo=100;
		unlimitedAmmo=false;
		userSliding=false;
		triggerSliding=false;
		triggerPulledBack=false;
		StartCoroutine(cacheReturnPosition());
		cameraTransform = mainCamera.transform;
		Debug.Log("Camera return Position is "+ originalCameraPosition);
		isSettingsMenu = false;
		settingsMenuGUI.enabled = false;
		slowMoGUI.enabled = false;
		unlimitedAmmoGUI.enabled = false;
		thumbstickControlGUI.enabled = false;
		// A missing key reads as 0, which falls to the regular direction. Only a stored -1 selects
		// inverted.
		float thumbstickDirection =  PlayerPrefs.GetFloat("thumbstickDirection");
		if (thumbstickDirection == -1) {
			Debug.Log ("Using Inverted Thumbstick");
			cameraControlScript.thumbstickDirection = -1;
			thumbstickControlGUI.texture = invertedControlTexture;
			regularThumbstick = false;
		} else {
			Debug.Log ("Using Regular Thumbstick");
			cameraControlScript.thumbstickDirection = 1;
			thumbstickControlGUI.texture = regularControlTexture;
			regularThumbstick = true;
		}
		// 0.125 is the resting belt offset used everywhere the lid is closed. OpenLid sets it to
		// 0.
		ammoChain.renderer.material.SetTextureOffset ("_MainTex", new Vector2 (0.125f, 0));
		ammoChainOtherSide.renderer.material.SetTextureOffset ("_MainTex", new Vector2 (0.125f, 0));
		Time.timeScale = 1.0f;
		slowMoFactor = 1.0f;
	}
	
	
	public IEnumerator cacheReturnPosition(){
		
		// Wait for a few frames to ensure aniamtion has played
		yield return new WaitForSeconds (0.2f);
		// Cache Slid return Position
		slideReturnPosition = slide.transform.position.x;
		Debug.Log("slide Returnb Position is "+ slideReturnPosition);
		Debug.Log("Trigger Return Position is "+ triggerReturnPosition);
		// Cache Ammo Crate Return position
		ammoCrateReturnPosition = ammoBox.transform.localPosition.y;
	}
	
	// FrameRate calculations
	public void FixedUpdate ()
	{
		// Custom accelerometer iOS implementation
		myAccelerometer1 = (Input.acceleration.x ) * 0.1f  + myAccelerometer1 * (1.0f - 0.1f);
		myAccelerometer2 = (Input.acceleration.y ) * 0.1f  + myAccelerometer2 * (1.0f - 0.1f);
		myAccelerometer3 = (Input.acceleration.z ) * 0.1f  + myAccelerometer3 * (1.0f - 0.1f);
		float deltaX = Input.acceleration.x - myAccelerometer1;
		float deltaY = Input.acceleration.y - myAccelerometer2;
		float deltaZ = Input.acceleration.z - myAccelerometer3;
		// This local hides the inputAcceleration field, so the field is never written here.
		float inputAcceleration= Mathf.Sqrt (deltaX*deltaX + deltaY*deltaY + deltaZ*deltaZ);
		
		// A shake counts when the filtered acceleration difference reaches 2.2. Shakes are then
		// ignored for 0.5 s so that one jerk doesn't fire repeatedly.
		if (inputAcceleration >= 2.2f && Time.time > lastTime+0.5f) {		
			if (!needsBump&& !isFiring&&!isBusy) { // Make sure gun is not already firing or being bumped 
				FireFromButton ();
			}
			// When the gun is waiting for a bump, a shake performs the bump instead of firing.
			if (needsBump) { 
				needsBump = false;
				StartCoroutine(Bump());				// Player bumped the gun
			}
			lastTime = Time.time; 					// Reset shake timing for next fire
		}
	}
	
	// Frame Interactions
	public void Update ()
	{		
		// Camera Positions
		if (!zoomedIn && !zoomedOut){
			// The camera eases toward the home position plus the side-flip offsets. The factor
			// 25/slowMoFactor makes the lerp four times steeper in slow motion, where timeScale
			// 0.25 shrinks deltaTime, so the easing keeps roughly the same apparent speed.
			if (mainCamera.transform.position != originalCameraPosition + new Vector3 (0.0f, 0.0f, viewDifferentOffset) && !silenced && !knifeActive){
				  cameraTransform.position = Vector3.Lerp (cameraTransform.position, originalCameraPosition + new Vector3 (0.0f, viewHeightJumpOffset, viewDifferentOffset), (Time.deltaTime * 25/slowMoFactor));
			}
		}
		if (zoomedOut && !zoomedIn){
			// The zoomed-out home position is shifted 0.23 along X.
			if (mainCamera.transform.position != originalCameraPosition + new Vector3 (0.23f, 0.0f, viewDifferentOffset)){
				cameraTransform.position = Vector3.Lerp (cameraTransform.position, originalCameraPosition + new Vector3 (0.23f, viewHeightJumpOffset, viewDifferentOffset), (Time.deltaTime * 25/slowMoFactor));
			}
		}
		
		if (zoomedIn) {
			// When zoomed in, only Z is eased back, so the camera script keeps control of X and Y.
			if (mainCamera.transform.position.z != originalCameraPosition.z + viewDifferentOffset){
				float cam = Mathf.Lerp (cameraTransform.position.z, originalCameraPosition.z + viewDifferentOffset, Time.deltaTime * 25/slowMoFactor);
				Vector3 fps = cameraTransform.position;
				fps.z = cam;
				cameraTransform.position = fps;
			}			
		}
		// Quit App
		if (Input.GetKeyUp(KeyCode.Escape) && firstTouch) {
			Time.timeScale = 1.0f;
			PlayerPrefs.SetString("LoadLevel","GunSelection3");
			audio.PlayOneShot(menuSound1);
			Application.LoadLevel("Loading");
		}
		
		if (Input.GetKeyUp (KeyCode.Menu) && firstTouch) {
			audio.PlayOneShot(menuSound1);
			StartCoroutine (ToggleSettings ());
		}
		
		
		// Animate Ammo Crate falling
		if (!ammoAttached && ammoOnscreen) {
			// Add acceleration
			if (!ammoControlTouched){
				Vector3 ammoPosition = ammoTransform.localPosition;
				// The fall speed grows by 0.015 each frame on top of a base of 0.05. Frame n moves
				// the crate by 0.05 + 0.015·(n-1), so the third frame moves it 0.08. This is per
				// frame, not per second.
				ammoPosition.y -= 0.05f + ammoAcceleration;
				ammoTransform.localPosition = ammoPosition;
				ammoAcceleration	+= 0.015f;
			}
			// Check to see if the crate is off the screen
			if (ammoTransform.localPosition.y < -7){
				ammoOnscreen = false;
				GetNewAmmo();
				ammoAcceleration =0;
				TutorialStep (5);
			}
		}

		
		// Check bolt movement before manipulating the fire
		if (userSliding == true) {	
			// -0.285 is just inside the -0.286 pullback limit that SlideTouch clamps to. Crossing
			// it counts as a full pull, and the flag makes the sound and the tutorial step fire
			// once per pull.
			if(slideCalc < -0.285f && !hammerSoundHasTriggered){
				
				// Maintain max allowed pullback
				Vector3 slidePosition = slide.transform.position;
				slidePosition.x =-0.286f;
				slide.transform.position = slidePosition;
				Debug.Log("Pulled Back");
				audio.PlayOneShot(pullBack);
				hammerSoundHasTriggered = true;
				// Show help tips on how to add ammo/fire gun
				if (ammo >0){
					TutorialStep (2);
				}else{
					TutorialStep (3);
				}
				// Eject Bullet if fiered after pulleback
				if (chambered == true && !isFiring){
					StartCoroutine(EjectBullet());
				}
			} 
			
			// A return counts once the slide comes within 0.01 of its cached rest X after a full
			// pull. That return chambers a round and removes one from the count.
			if(slideCalc > slideReturnPosition-0.01f && hammerSoundHasTriggered){
				// Reset Slide return trigger
				
				hammerSoundHasTriggered = false;
				Vector3 slidePosition = slide.transform.position;
				slidePosition.x = slideReturnPosition;
				slide.transform.position = slidePosition;
				
				// Check for ammo to know whether to chamber a bullet
				if (ammo > 0){
					chambered=true;
					
					// Remove Ammo once returned by hand
					ammo--;
					UpdateClip();				
				}else{
					chambered=false;
				}
				Debug.Log("Returned Slide by hand");
				audio.PlayOneShot(letGo);
				// Show help tips on how to fire gun
				if (ammo > 0){
					TutorialStep (1);
				}else{
					TutorialStep (3);
				}
			}
		}
		
		// Handles touch events to move the bipod only, as you can't swipe and tap at the same time, no need to check for other controls yet.
		
		// Check for input from the player - GetMouseButton() is same as GetTouch
		if (Input.GetMouseButtonDown(0) && firstTouch) {
			downX = (int)Input.mousePosition.x;
			downY = (int)Input.mousePosition.y;
			fingerPos = Input.mousePosition;
			
			// In game controls
			if (!isSettingsMenu){
				
				// Show tutorial if that button was touched
				CheckTutorial ();
				// Check and return if zoom button was touched
				CheckZoom();
				// Check and return if settings button was touched
				CheckSettings();
				// Check and fire gun
				CheckFireButton ();
				// Check for reload button touch
				CheckReloadButton ();
				// Check to see if user is interacting with the colliders
				CheckColliders ();
				// Check if user is trying to switch to side;
				CheckOtherSide ();
				
			} else 
			// Accordingly to accessories and bipod or side settings
			// Accessory Settings only;
			if (isAccessoriesMenu) {
				
				// Check down touch in settings that only contains slow mo and limited ammo
				CheckSettings();
				// Check and close settings
				CheckCloseSettings();
				// Check back to gun selection
				CheckBackToGunSelection();
				
		   } else 
			// Settings ; notice some options will contain both -- isSettingsMenu and isAccessoriesSettings as your filtering a specific bool
			{
				
				// Check slowmo on/off
				CheckSlowMo ();
				// Check Limited Ammo / unlimited ammo
				CheckLimitedAmmo ();
				// Check thumbstick button value
				CheckThumbstick ();
				// Check to Close settings by touching an empty area
				CheckCloseSettings ();
				// Check and close settings
				CheckSettings();
				// Check back to gun selection
				CheckBackToGunSelection();
				
			}
			
		}
		
		
		// Ends touch events
		if (Input.GetMouseButtonUp(0)) {
			if (firstTouch){
				// Check see if button was just tapped of held down
				triggerTapReference++;
				triggerHeldDown= false;
				// This opens a 0.11 s window in which a new press keeps the old tap reference.
				StartCoroutine(AutoFireHold());
				
				// Return values from touch
				upX = (int)Input.mousePosition.x;
				upY = (int)Input.mousePosition.y;
				
				GUIFireButton.texture = fireButtonInactiveGUI;
				
				if (!isSettingsMenu) {
					// Return slide if not fireing the gun
					if (userSliding == true) {
						// After a full pull the slide stays held back on release, and topLock
						// records this. Bump then plays the top-lock variant of its animation.
						if(hammerSoundHasTriggered){
							topLock = true; // Prepare gun to firing state
						}
						else{
							// play clock back blunt depending on how much the player pulled back
							float slideSoundPitch =-slideCalc;
							slideSoundPitch = Mathf.Clamp(slideSoundPitch,0.00f,0.08f);
							slideSoundPitch = slideSoundPitch /0.08f;
							
							userSliding= false;
							audio.PlayOneShot(letGo,slideSoundPitch);
							
							
							topLock = false;
							topLockOffset=0;
							
							//Reset typical functions
							hammerSoundHasTriggered=false;
							slideOffsetCalc=false;
							
							Debug.Log("returning Slide");
							Vector3 slidePosition = slide.transform.position;
							slidePosition.x = slideReturnPosition;
							slide.transform.position = slidePosition;
						}
						
					}
					
					// Reset control stop flags where things need to stop once player releases holding down grip
					triggerOffsetCalc = false;
					triggerPulledBack=false;
					legControlTouched=false;
					lidControlTouched=false;
					if(ammoControlTouched){
						if (ammoAttached){
							// Close the crate
							Vector3 ammoPosition = ammoTransform.localPosition;
							ammoPosition.y = ammoCrateReturnPosition;
							ammoTransform.localPosition = ammoPosition;
							audio.PlayOneShot(reload3);
						}
						ammoControlTouched=false;
					}
					
					// Enable colliders to capture firing once user has finished with other control input
					gunBodyColliders.SetActiveRecursively(true);
				}
			}
			else{
				// The first release only arms input. It doesn't run the release handling.
				firstTouch=true;
			}
		}
		
		if (Input.GetMouseButton(0) && firstTouch) {
			mouseX = (int)Input.mousePosition.x;
			mouseY = (int)Input.mousePosition.y;
			
			if (!isSettingsMenu){
				// Check slide position
				SlideTouch();
			}
		}
	}
	
	// Check for zoom button
	public void CheckZoom(){
		if (GUIZoomButton.HitTest(fingerPos)) {
			if (!zooming){
				StartCoroutine(Zoom());
				cameraControlScript.SetNavigate(false);
			} else {
				Debug.Log("ignored Zoom Command");
			}
		}
	}
	
	
	public void CheckBackToGunSelection(){
		if (GUIControlSelectGun.HitTest(fingerPos)) {
			Time.timeScale = 1.0f;
			PlayerPrefs.SetString("LoadLevel","GunSelection4");
			audio.PlayOneShot(menuSound1);
			Application.LoadLevel("Loading");
		}
	}
	
	
	
	
	
	// Runs only when called by zoom-buttonCheck - to avoid constant looping of check for zoom
	public IEnumerator Zoom() {
		if (zoomedIn) {
			zooming = true;
			zoomedIn = false;
			cameraControlScript.zoomedIn = false;
			GUIZoomButton.texture = zoomButtonInactiveGUI;
			// Return control zoom controls to having both navigation and move
			if (!silenced && !knifeActive){
				cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.HideGUI ());
			}else{
				cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.FlashGUI ());
			}			
			// Zooming out steps the field of view from 9 to 17 in 1° steps, one step every
			// 0.016·slowMoFactor s. It then settles at 18.25.
			for (float i=9; i<18; i+=1.0f){
				mainCamera.fieldOfView=i;
				yield return new WaitForSeconds(0.016f*slowMoFactor);
			}
			mainCamera.fieldOfView=18.25f;
	        zooming = false;
		} else {
			// Zoom In
			if (isTutorialOn){
				ToggleTutorialObjects ();
			}
			zooming = true;
			zoomedIn = true;		
			cameraControlScript.zoomedIn = true;
			GUIZoomButton.texture = zoomButtonActiveGUI;
			cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.FlashGUI ());
				// Zooming in goes 18.2, 17.2 … 11.2, which is 8 steps, and then snaps to 9.175.
				for (float i=18.2f; i>10.0f; i-=1.0f){
					mainCamera.fieldOfView=i;
					yield return new WaitForSeconds(0.016f*slowMoFactor);
				}
			mainCamera.fieldOfView=9.175f;
	        zooming = false;
		}
	}
	
	// Check to see if player toggled slowmo
	public void CheckSlowMo() {
		if (slowMoGUI.HitTest(fingerPos)) {
			SlowMo();
			cameraControlScript.SetNavigate(false);
		}
	}
	
	// Check to see if player toggled slowmo
	public void SlowMo() {
		if (isSlowMo){
			audio.PlayOneShot(menuSound1);
			isSlowMo = false;
			newMuzzleAnimationScript.isSlowMo = false;
			cameraControlScript.moveTouchPad.slowMoFactor = 1.0f;
			slowMoGUI.texture = fastMo2DTexture;
			audio.pitch = 1;
			Time.timeScale = 1.0f;
			slowMoFactor = 1.0f;
			cameraControlScript.speed =1;
			animationFrameTime = 0.016f;
			
		}else{
			audio.PlayOneShot(menuSound2);			
			isSlowMo = true;
			newMuzzleAnimationScript.isSlowMo = true;
			cameraControlScript.moveTouchPad.slowMoFactor = 0.25f;
			slowMoGUI.texture = slowMo2DTexture;
			// Slow motion is a global timeScale of 0.25. Coroutines that wait with WaitForSeconds
			// scale with it, which is why several waits multiply by slowMoFactor to keep the same
			// feel.
			Time.timeScale = 0.25f;
			slowMoFactor =0.25f;
			audio.pitch = 0.75f;
			cameraControlScript.speed =2;
			animationFrameTime = 0.01f;
		}
	}
	
	// Check to see if player toggled limited ammo
	public void CheckLimitedAmmo() {
		if (unlimitedAmmoGUI.HitTest(fingerPos)) {
			LimitAmmo();
			cameraControlScript.SetNavigate(false);
		}
	}
	
	// Check to see if player toggled limited ammo
	public void LimitAmmo() {
		if (unlimitedAmmo){
			audio.PlayOneShot(menuSound1);
			unlimitedAmmo =false;
			unlimitedAmmoGUI.texture = limitedAmmoTexture;
		}else{
			audio.PlayOneShot(menuSound2);
			unlimitedAmmo= true;
			unlimitedAmmoGUI.texture = unlimitedAmmoTexture;
			ammo =100;
			UpdateClip();
		}
	}
	
	// Check to see if player needs to change the thumbstick direction
	public void CheckThumbstick() {
		if (thumbstickControlGUI.HitTest(fingerPos)) {
			SetThumbstick();
			cameraControlScript.SetNavigate(false);
		}
	}
	
	// Check to see if player toggled to regular/inverted thumbstick direction
	public void SetThumbstick() {
		if (regularThumbstick){
			audio.PlayOneShot(menuSound1);
			regularThumbstick =false;
			PlayerPrefs.SetFloat("thumbstickDirection", -1);
			cameraControlScript.thumbstickDirection =-1;
			thumbstickControlGUI.texture = invertedControlTexture;
		}else{
			audio.PlayOneShot(menuSound2);
			regularThumbstick= true;
			PlayerPrefs.SetFloat("thumbstickDirection", 1);
			cameraControlScript.thumbstickDirection =1;
			thumbstickControlGUI.texture = regularControlTexture;
		}
	}
	
public IEnumerator ReturnCamera(){
		int i = 1;
		while (i < 32) {
			cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition, Time.deltaTime*25);
			
			yield return new WaitForSeconds(0.016f*slowMoFactor); 
			i++;
		}
	}
	
	// Check to see if player trying to switch to other side
	public void CheckOtherSide(){
		if (otherSideGUI.HitTest(fingerPos) && !movingToOtherSide) {
			StartCoroutine(ToggleOtherSide());
		}
	}
	
	// INitiate a toggle to the side you are not in currently
	
	
	public IEnumerator ToggleOtherSide(){
		// This blocks a second flip, and slide, leg and side touches, until this coroutine
		// finishes.
		movingToOtherSide = true;
		if (viewNormal) {
			// Start Flip Calculations
			viewNormal= false;
			// During the 0.25 s before the model swap, the camera backs off by 1.72 and lifts by
			// 0.175. After the swap and the 180° turn it settles at 3.5 behind.
			viewDifferentOffset = 1.72f;			// Move Camera back to adjust for the flipped gun Size - The camera will only be moved behind the gun which is optimised for the front of the gun
			viewHeightJumpOffset =0.175f;
			yield return new WaitForSeconds (0.25f*slowMoFactor);
			gunFront.renderer.enabled = false;
			gunBack.renderer.enabled = true;
			slide.renderer.enabled=false;
			// Check which side the legs are on
			if (legsUp){
				leftLegUp.renderer.enabled=false;
				rightLegUp.renderer.enabled=false;
				leftLegUpOtherSide.renderer.enabled=true;
				rightLegUpOtherSide.renderer.enabled=true;	
			}else{
				leftLeg.renderer.enabled=false;
				rightLeg.renderer.enabled=false;
				leftLegOtherSide.renderer.enabled=true;
				rightLegOtherSide.renderer.enabled=true;
			}
			cover.renderer.enabled = false;
			coverOtherSide.renderer.enabled=true;
			innerBarrel.renderer.enabled =false;
			trigger.renderer.enabled=false;
			triggerOtherSide.renderer.enabled=true;
			coverJoint.renderer.enabled=false;
			coverJointOtherSide.renderer.enabled=true;
			ammoBox.renderer.enabled=false;
			ammoBoxOtherSide.renderer.enabled=true;
			ammoLid.renderer.enabled=false;
			ammoChain.renderer.enabled=false;
			// Show Ammo Chain only if clip has any bullets
			if (ammo > 0) ammoChainOtherSide.renderer.enabled =true;
			
			// Revert to old tutorial Step
			if (isTutorialOn)TutorialStep(tutorialStep);
			
			// Flip the actual camera by 180 degrees on the Y Axis
			int cam = 180;
			Vector3 c3 = mainCamera.transform.localEulerAngles;
			c3.y = cam;
			mainCamera.transform.localEulerAngles = c3;
			viewDifferentOffset = 3.5f;
			viewHeightJumpOffset = 0;				
		}else{
			// Start Flip Calculations
			viewNormal= true;
			viewDifferentOffset = 1.72f;			// Move Camera back to adjust for the flipped gun Size - The camera will only be moved behind the gun which is optimised for the front of the gun
			viewHeightJumpOffset = 0.175f;
			yield return new WaitForSeconds (0.25f*slowMoFactor);
			gunFront.renderer.enabled = true;
			gunBack.renderer.enabled = false;
			slide.renderer.enabled=true;
			// Check which side the legs are on
			if (legsUp){
				leftLegUp.renderer.enabled=true;
				rightLegUp.renderer.enabled=true;
				leftLegUpOtherSide.renderer.enabled=false;
				rightLegUpOtherSide.renderer.enabled=false;	
			}else{
				leftLeg.renderer.enabled=true;
				rightLeg.renderer.enabled=true;
				leftLegOtherSide.renderer.enabled=false;
				rightLegOtherSide.renderer.enabled=false;
			}
			cover.renderer.enabled = true;
			coverOtherSide.renderer.enabled=false;
			innerBarrel.renderer.enabled =true;
			trigger.renderer.enabled=true;
			triggerOtherSide.renderer.enabled=false;
			coverJoint.renderer.enabled=true;
			coverJointOtherSide.renderer.enabled=false;
			ammoBox.renderer.enabled=true;
			ammoBoxOtherSide.renderer.enabled=false;
			ammoLid.renderer.enabled=true;
			// Show Ammo Chain only if clip has any bullets
			if (ammo > 0) ammoChain.renderer.enabled =true;
			ammoChainOtherSide.renderer.enabled=false;
			
			// Revert to old tutorial Step
			if (isTutorialOn)TutorialStep(tutorialStep);
			
			// Flip the actual camera by 0 degrees on the Y Axis
			int cam = 0;
			Vector3 c3 = mainCamera.transform.localEulerAngles;
			c3.y = cam;
			mainCamera.transform.localEulerAngles = c3;
			viewDifferentOffset = 0.0f;
			viewHeightJumpOffset = 0.0f;	
		}
		movingToOtherSide = false; 
	}
	
	// Check to see if player clicked on the settings button
	public void CheckSettings(){
		if (GUISettingsButton.HitTest (fingerPos) && !isSettingsMenu && !isBusy) {
			StartCoroutine(ToggleSettings());
		}
	}
	
	// Show settings menu graphics and options
	public IEnumerator ToggleSettings(){
		// isBusy blocks firing and slide drags for the one frame the toggle takes. This stops a
		// menu tap from also acting on the gun.
		isBusy = true;
		if (isSettingsMenu) {
			if(isAccessoriesMenu){
				audio.PlayOneShot(menuSound1);
				isSettingsMenu =false;
				isAccessoriesMenu=false;
				accessoriesMenuGUI.enabled=false;
			}else{
				// Return back to Tap to Grip gun;
				audio.PlayOneShot(menuSound1);
				isSettingsMenu =false;
				GUISettingsButton.texture = settingsButtonInactiveGUI;
				settingsMenuGUI.enabled = false;
				topMenuGUI.enabled = false;
				slowMoGUI.enabled = false;
				otherSideGUI.enabled =true;
				unlimitedAmmoGUI.enabled = false;
				thumbstickControlGUI.enabled=false;
			}
		} else {
			// Go to Settings Menu
			audio.PlayOneShot(menuSound2);
			isSettingsMenu =true;
			GUISettingsButton.texture = settingsButtonActiveGUI;
			settingsMenuGUI.enabled = true;
			topMenuGUI.enabled = true;
			slowMoGUI.enabled = true;
			otherSideGUI.enabled =false;
			unlimitedAmmoGUI.enabled = true;
			thumbstickControlGUI.enabled=true;
			// Toggle off the tutorial
			if (isTutorialOn) ToggleTutorialObjects ();
		}
		yield return null;		
		isBusy = false;
	}

	// Check to close settings by touching anywhere else
	public void CheckCloseSettings() {
		// Check to close settings by touching anywhere else
		if (!settingsMenuGUI.HitTest(fingerPos) && isSettingsMenu && !GUIControlSelectGun.HitTest(fingerPos)){
			StartCoroutine (ToggleSettings());
		}	
		
	}
	
	// Check to see if player wants to cycle in the tutorial mode
	public void CheckTutorial() {
		if (GUITutorialButton.HitTest (fingerPos)) {
			ToggleTutorialObjects();
			Debug.Log ("Tutorial");
		}
	}
	
	// Toggle the help tips on and off
	public void ToggleTutorialObjects(){
		if (!isTutorialOn) {
			// The tutorial always runs at normal speed.
			if (isSlowMo) SlowMo();
			GUITutorialButton.texture = tutorialButtonActiveGUI;
			isTutorialOn = true;
			tutorialText.enabled = true;
			// Turning the tutorial on forces a zoom out. Because it is a toggle, this only applies
			// when currently zoomed in.
			if(zoomedIn) StartCoroutine(Zoom ()); // Ensure camera didn't flip
			TutorialStep (tutorialStep);
		} else {
			isTutorialOn = false;
			tutorialText.enabled = false;
			TutorialArrow.enabled = false;
			GUITutorialButton.texture = tutorialButtonInactiveGUI;
			if(TutorialTrigger.enabled) StartCoroutine (FadeOut(TutorialTrigger));
			if(TutorialSlide.enabled) StartCoroutine (FadeOut (TutorialSlide));
		}
	}
	
	
	// Animate Arrow on step 1
	public IEnumerator AnimateArrow(){
		// Start Arrow from left, play for as long as player isn't touching
		TutorialArrow.enabled = true;
		Transform arrowTransform = null;
		arrowTransform = TutorialArrow.transform;
		arrowAnimating = true;
		// The arrow keeps easing toward arrowDestination only while step 1 is active.
		// arrowAnimating prevents a second copy from starting.
		while (tutorialStep == 1 && isTutorialOn) {
			// Move arrow animation from left to right
			Vector3 arrowPosition = arrowTransform.position;
			arrowPosition.x = Mathf.Lerp (arrowTransform.position.x, arrowDestination, Time.deltaTime * 4/slowMoFactor);
			arrowTransform.position = arrowPosition;
			yield return new WaitForSeconds(0.016f);
		}
		arrowAnimating =false;
	}
	
	// Check to see if fire button pressed
	public void CheckFireButton() {
		if (GUIFireButton.HitTest(fingerPos)) {				
			// While autoFireHold is true, a finger lifted and pressed again within 0.11 s keeps
			// the previous reference. That rapid re-tap counts as part of the same continuous
			// burst.
			if(!autoFireHold){  // Allows player to autohold fire
				currentTapReference = triggerTapReference; // Set current tap into reference to let the AutoFiring style to pickup the reference increase
			}
			triggerHeldDown = true; 
			if (!isBusy && !isFiring) {
				FireFromButton ();
			}
		}
	}
	
	public IEnumerator AutoFireHold(){
		autoFireHold = true;
		yield return new WaitForSeconds(0.11f);
		autoFireHold = false;
	}
	
	public void FireFromButton(){
		
		Debug.Log ("Player Touched the GuiFireButton");
		// Make sure the user can ever fire when the gun is busy
		if (!isBusy) {
			if (hammerSoundHasTriggered) {
				PrepFireGun ();
			}else{
				audio.PlayOneShot(emptyClick);
			}
			
			// Solve unkown issue where dragging the slide during fireing will cause slide await to bounce even on unlimited
			if (unlimitedAmmo && needsBump==true){
				chambered =false;
			}
			// Set stop flag to prevent continued firing equal to hold down fire
			StartCoroutine(triggerHold());
			GUIFireButton.texture = fireButtonActiveGUI;
		}
	}
	
	
	/// <summary>
	/// This is one step of a held-trigger burst. It waits 0.07 s, then fires again only if no
	/// release happened in between. At normal time scale that is about 14 shots per second.
	/// </summary>
	public IEnumerator ConstantFireTimer(){
		yield return new WaitForSeconds (0.07f);
		// Check to see if the button is still the same trigger and be sure the player is holding down the button
		if (triggerTapReference == currentTapReference){
			CheckAutoFire();
		}
	}
	
	/// <summary>
	/// Fires one more round while the trigger is held and a round is chambered. FireGun is called
	/// before ammo is decremented, so AnimateBullets still sees a non-zero count on the last round.
	/// With nothing chambered, it plays the empty-fire animation and clears the hammer flag, so the
	/// bolt must be pulled again.
	/// </summary>
	public void CheckAutoFire() {
		if (triggerHeldDown == true){
			if (chambered == true){
				FireGun ();
				StartCoroutine(ConstantFireTimer());
				
				
				// The count is checked before the decrement. When the shot that used the last
				// bullet has already run, the next pass finds ammo at 0 and unchambers.
				if (ammo == 0){
					chambered = false;
				}
				
				//Check for ammo - Comment this out for no ammo
				if (ammo >0) {
					
					// Remove ammo if not on unlimited ammo
					if (unlimitedAmmo == false){ 
						ammo=ammo-1;
					}
					UpdateClip();
				}
				
				// Code to restart Preparing the gun to fire after manual bump (needsBump = true) solution for random implementation of bounce back after drag note: adding an else gun_had_been_dragged and setting it to true only when user drags the gun will be more appropriate
				if (unlimitedAmmo == true){
					if (needsBump == true){
						chambered = false;
					}
				}
			}
			
			else { //No more ammo in gun
				gunBody.animation.Play("FireEmpty");
				audio.PlayOneShot(letGo);
				slideCalc=0;
				hammerSoundHasTriggered= false;
				
			}
		}
	}

	
	// Check to see if player clicked on Reload button
	public void CheckReloadButton() {
		if (GUIControlReload.HitTest(fingerPos) && !ammoOnscreen) {
			Debug.Log("Touched Reload");
			cameraControlScript.SetNavigate(false);
			StartCoroutine(Reload());
		}
	}

	// Reload the gun
	public IEnumerator Reload(){
		
		// Negate the snapping back by the client bump - This line of code is here because - the client was reloading in one action that resulted in a bump bounce (snapping back), until they removed the reloading system and just brought in bumping to create avloiding system. Hench why the below line. 
		ammo = 0;
		
		// The lid must open before reattaching. isBusy stays set for the 0.6 s the lid takes, and
		// it is cleared before the check below, so that check then passes.
		if (!lidOpen) {
			// Show Ammo Lid Opening Animation
			isBusy = true;
			StartCoroutine (OpenLid ());
			yield return new WaitForSeconds(0.6f);
			isBusy = false;
		}
		
		if (!isBusy && !isFiring) {
			Debug.Log("Reloading");
			
			// Reload Animation Here
			gunBody.animation.Play("Reload");
			
			if (viewNormal){
				ammoBox.renderer.enabled=true;
				ammoLid.renderer.enabled = true;
				ammoChain.renderer.enabled = true;
			}else{
				ammoBoxOtherSide.renderer.enabled = true;
			}
			ammoOnscreen = true;
			ammoControlCollider.active = false;
			ammoAttached = true;
			clipIndicator.enabled = false;
			
			// Wait until clips attached back
			yield return new WaitForSeconds(1.2f);
			
			audio.PlayOneShot(ammoBoxAttach);
			
			// Readd ammo chain
			if (viewNormal) ammoChain.renderer.enabled=true;
			else ammoChainOtherSide.renderer.enabled=true;
			
			yield return new WaitForSeconds(0.6f);
			
			// AMmo Chain Tug
			audio.PlayOneShot(ammoChainAttach);
			
			// Wait a couple of seconds then reload the gun
			yield return new WaitForSeconds(0.6f);
		}
		// Reload clip
		ammo = 100;
		isBusy =false;
		TutorialStep (6);
	}
	
	// Bump the gun
	public IEnumerator Bump(){
		// Bumping also refills to 100. That is the only refill path besides Reload and the
		// unlimited toggle.
		ammo = 100;
		UpdateClip ();
		audio.PlayOneShot(reload3);
		Debug.Log("Bumped");
		
		// The animation is chosen by whether the slide was left locked back on release.
		if (!topLock){
			gunBody.animation.Rewind ("Bump");
			gunBody.animation.Play("Bump");
		}else{
			gunBody.animation.Rewind ("BumpToplock");
			gunBody.animation.Play("BumpToplock");
		}
		
		yield return new WaitForSeconds (0.3f);
	}
	
	
	// Animate the lid opening
	public IEnumerator OpenLid(){
		lidOpen = true;
		audio.PlayOneShot(reload1);
		// The slow-motion animations are separate short clips with shorter waits, rather than
		// timescaled versions of the normal ones.
		if (!isSlowMo) {
			gunBody.animation.Rewind ("Open");
			gunBody.animation.Play("Open");
			yield return new WaitForSeconds (0.2f);
		} else {
			gunBody.animation.Rewind ("FastOpen");
			gunBody.animation.Play("FastOpen");
		}
		ammoChain.renderer.material.SetTextureOffset ("_MainTex", new Vector2 (0, 0));
		ammoChainOtherSide.renderer.material.SetTextureOffset ("_MainTex", new Vector2 (0, 0));
		ammoControlCollider.active =true;
		TutorialStep (4);
	}
	
	
	// Animate the lid closing
	public IEnumerator CloseLid(){
		Debug.Log ("ClosingLid");
		lidOpen = false;
		ammoControlCollider.active =false;
		if (!isSlowMo) {
			gunBody.animation.Rewind ("Close");
			gunBody.animation.Play("Close");
			yield return new WaitForSeconds (0.4f);
			ammoChain.renderer.material.SetTextureOffset ("_MainTex", new Vector2 (0.125f, 0));
			ammoChainOtherSide.renderer.material.SetTextureOffset ("_MainTex", new Vector2 (0.125f, 0));
		} else {
			gunBody.animation.Rewind ("FastClose");
			gunBody.animation.Play("FastClose");
			yield return new WaitForSeconds (0.1f);
			ammoChain.renderer.material.SetTextureOffset ("_MainTex", new Vector2 (0.125f, 0));
			ammoChainOtherSide.renderer.material.SetTextureOffset ("_MainTex", new Vector2 (0.125f, 0));
		}
		audio.PlayOneShot(reload2); 
		// The tutorial resumes at whichever step matches the bolt and ammo state.
		if (hammerSoundHasTriggered) TutorialStep (2);
		else if (ammo > 0) TutorialStep (1);
		else TutorialStep (3);
	}
	
	
	public void GetNewAmmo(){
		// Drop Ammo crate audio
		audio.PlayOneShot(ammoBoxDrop);
		// Switch off clip
		ammoBox.renderer.enabled=false;
		ammoLid.renderer.enabled = false;
		ammoBoxOtherSide.renderer.enabled=false;
		ammoChain.renderer.enabled = false;
		// Show clip indicator
		clipIndicator.enabled = true;
	}
	
	// Check to see if an object was clicked on
	public void CheckColliders(){
		if (!isFiring) {
			Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);
			RaycastHit hit; hit = new RaycastHit ();		
			if (Physics.Raycast (ray, out hit, 5)) {
				
				if (hit.collider.name == "TriggerControl") {	
					triggerHeldDown = true;
					Debug.Log ("Player Touched the trigger");
					cameraControlScript.SetNavigate(false);
					if(!autoFireHold) currentTapReference = triggerTapReference; // Set current tap into reference to let the AutoFiring style to pickup the reference increase
					if (!isBusy) {
						if (hammerSoundHasTriggered) {
							PrepFireGun ();
						}else{
							audio.PlayOneShot(emptyClick);
						}
						
						// Solve unkown issue where dragging the slide during fireing will cause slide await to bounce even on unlimited
						if (unlimitedAmmo && needsBump==true){
							chambered =false;
						}
						// Set stop flag to prevent continued firing equal to hold down fire
						StartCoroutine(triggerHold());
					}
				}
			}
		}
	}
	
	
	
	
	
	
	/// <summary>
	/// With no ammo, this plays the empty animation and resets the bolt state, so the second branch
	/// cannot run. With ammo and the bolt pulled back, it chambers and fires one round. It then
	/// starts the 0.07 s burst timer and removes one round unless ammo is unlimited.
	/// </summary>
	public void PrepFireGun(){
		if (ammo == 0) {
			chambered = false;
			gunBody.animation.Play ("FireEmpty");
			audio.PlayOneShot (letGo);
			slideCalc = 0;
			hammerSoundHasTriggered = false;
		}
		// hammerSoundHasTriggered is the only record that the bolt reached full pullback. Firing
		// requires it.
		if (ammo > 0 && hammerSoundHasTriggered) {
			chambered=true;
			FireGun();
			StartCoroutine(ConstantFireTimer());
			if (ammo == 0){
				chambered = false;
			}
			if (ammo >0) { 
				if (unlimitedAmmo == false){
					Debug.Log("minusAmmo");
					ammo=ammo-1;
				}
				UpdateClip();
			}
		} 
	}
	
	public void FireGun(){
		
		
		if (isTutorialOn && !firstBulletFired) {
			firstBulletFired=false;
			StartCoroutine (FadeOut (TutorialTrigger));
		}
		if (ammo == 0) TutorialStep (3);
		
		// The firing animation differs by leg position.
		if (legsUp) {
			gunBody.animation.Rewind ("Fire");
			gunBody.animation.Play ("Fire");
		} else {
			gunBody.animation.Rewind ("FireB");
			gunBody.animation.Play ("FireB");
		}
		StartCoroutine(AnimateBullets());
		StartCoroutine(EjectShell());
		Flash();
	}
	
	public IEnumerator AnimateBullets(){
		// Animate Bullets shifting during the firing process
		if (ammo > 0) {
			yield return new WaitForSeconds (0.04f);
			if (viewNormal) {
				// The belt texture is scrolled in steps of 0.125 and then returned to 0.125, its
				// resting offset. A shot is only possible with ammo, so the belt is hidden on the
				// last round.
				ammoChain.renderer.material.SetTextureOffset ("_MainTex", new Vector2 (0.25f, 0));
				yield return new WaitForSeconds (0.033f);
				ammoChain.renderer.material.SetTextureOffset ("_MainTex", new Vector2 (0.375f, 0));
				yield return new WaitForSeconds (0.033f);
				ammoChain.renderer.material.SetTextureOffset ("_MainTex", new Vector2 (0.125f, 0));
			} else {
				ammoChainOtherSide.renderer.material.SetTextureOffset ("_MainTex", new Vector2 (0.25f, 0));
				yield return new WaitForSeconds (0.033f);
				ammoChainOtherSide.renderer.material.SetTextureOffset ("_MainTex", new Vector2 (0.375f, 0));
				yield return new WaitForSeconds (0.033f);
				ammoChainOtherSide.renderer.material.SetTextureOffset ("_MainTex", new Vector2 (0.125f, 0));
			}
		} else {
			ammoChain.renderer.enabled=false;
			ammoChainOtherSide.renderer.enabled=false;
		}
	}
	
	public IEnumerator EjectShell(){
		yield return new	WaitForSeconds(0.07f);
		GameObject ejectedShell = null;
		switch (ejectShellReference) {
		case 1:
			ejectedShell =shell1;
			break;
		case 2:
			ejectedShell =shell2;
			break;
		case 3:
			ejectedShell =shell3;
			break;
		case 4:
			ejectedShell =shell4;
			break;
		case 5:
			ejectedShell =shell5;
			break;
		case 6:
			ejectedShell =shell6;
			break;
		case 7:
			ejectedShell =shell7;
			break;
		case 8:
			ejectedShell =shell8;
			break;
		default:
			break;
		}
		
		
		// ejectedShell stays null if the index is outside 1..8. The rotation above keeps it inside
		// that range.
		ejectedShell.active = true;
		ejectedShell.animation.Rewind("Eject");
		ejectedShell.animation.Play("Eject");
		
		// Initiate shell scripts
		int randomShellSpeed = UnityEngine.Random.Range (0, 2);
		if (randomShellSpeed == 0) {
			
			StartCoroutine (ShellSpinSlow (ejectedShell));
		} else {
			StartCoroutine (ShellSpinFast (ejectedShell));
		}
		
		// Later shells in the rotation are meant to wait longer before their landing sound.
		float waitTime = 0.6f +ejectShellReference/10;
		
		// Loop shell ejectedShellReferences
		ejectShellReference = ejectShellReference %8;
		ejectShellReference++;
		
		// Wait for the shell to land
		yield return new WaitForSeconds (waitTime);
		
		// Loop through shell sound emitter
		shellSoundMaker[shellSoundEmitter].Stop ();
		shellSoundMaker[shellSoundEmitter].Play ();
		shellSoundEmitter++;
		if (shellSoundEmitter == shellSoundMaker.Length) shellSoundEmitter = 0;
	}
	
	
	public IEnumerator ShellSpinSlow(GameObject shell){
		
		// wait for single frame to skip resetted animated texture
		yield return new WaitForSeconds (0.02f);
		
		// This steps through a sprite sheet with 0.125 columns and 0.0625 rows. There are 7
		// columns times 8 rows, giving 56 frames. Each frame waits animationFrameTime, which is
		// 0.016 s normally and 0.01 s in slow motion.
		for (float i=1.0f; i<8; i++){
			shell.renderer.material.SetTextureOffset ("_MainTex", new Vector2 (0.125f*i, 0));
			yield return new WaitForSeconds(animationFrameTime);
			shell.renderer.material.SetTextureOffset ("_MainTex", new Vector2 (0.125f*i, -0.0625f));
			yield return new WaitForSeconds(animationFrameTime);
			shell.renderer.material.SetTextureOffset ("_MainTex", new Vector2 (0.125f*i, -0.125f));
			yield return new WaitForSeconds(animationFrameTime);
			shell.renderer.material.SetTextureOffset ("_MainTex", new Vector2 (0.125f*i, -0.1875f));
			yield return new WaitForSeconds(animationFrameTime);
		}
		for (float i=1.0f; i<8; i++){
			shell.renderer.material.SetTextureOffset ("_MainTex", new Vector2 (0.125f*i, -0.25f));
			yield return new WaitForSeconds(animationFrameTime);
			shell.renderer.material.SetTextureOffset ("_MainTex", new Vector2 (0.125f*i, -0.3125f));
			yield return new WaitForSeconds(animationFrameTime);
			shell.renderer.material.SetTextureOffset ("_MainTex", new Vector2 (0.125f*i, -0.375f));
			yield return new WaitForSeconds(animationFrameTime);
			shell.renderer.material.SetTextureOffset ("_MainTex", new Vector2 (0.125f*i, -0.4375f));
			yield return new WaitForSeconds(animationFrameTime);
		}
	}
	
	public IEnumerator ShellSpinFast(GameObject shell){
		
		// Spin the shell 4 times
		for (int y = 0; y < 2; y++){
			for (float i=1.0f; i<8; i++){
				shell.renderer.material.SetTextureOffset ("_MainTex", new Vector2 (0.125f*i, 0));
				yield return new WaitForSeconds(animationFrameTime);
				shell.renderer.material.SetTextureOffset ("_MainTex", new Vector2 (0.125f*i, -0.125f));
				yield return new WaitForSeconds(animationFrameTime);
			}
			for (float i=1.0f; i<8; i++){
				shell.renderer.material.SetTextureOffset ("_MainTex", new Vector2 (0.125f*i, -0.25f));
				yield return new WaitForSeconds(animationFrameTime);
				shell.renderer.material.SetTextureOffset ("_MainTex", new Vector2 (0.125f*i, -0.375f));
				yield return new WaitForSeconds(animationFrameTime);
			}
		}
	}
	
	
	
	
	// Following Null functions are needed Still because we the firing system is shared with a gun that has a visible bullet that needs to be triggered when the gun is fired.
	
	public void UpdateClip(){
		
	}
	
	
	
	
	// MuzzleFlash Animation
	public void	Flash(){
		if (silenced)
		audio.PlayOneShot(silencedGunShot);
		else{
			newMuzzleFlash.active = true;
			newMuzzleAnimationScript.animationIndex = 0;
			// The shot sound also rotates through its pool. Stop then Play restarts a source that
			// may still be ringing from its previous use.
			soundMaker[soundEmitter].Stop();
			soundMaker[soundEmitter].Play();
			soundEmitter++;
			if (soundEmitter== soundMaker.Length)soundEmitter =0;
		}
	}
	
	// Mimics the bullet Casing Ejection From The Allotted 8 pool of bullets.
	public IEnumerator	EjectBullet() {
		
		GameObject ejectedShell = null;
		switch (ejectShellReference) {
			case 1:
				ejectedShell =bullet1;
				break;
			case 2:
				ejectedShell =bullet2;
				break;
			case 3:
				ejectedShell =bullet3;
				break;
			case 4:
				ejectedShell =bullet4;
				break;
			case 5:
				ejectedShell =bullet5;
				break;
			case 6:
				ejectedShell =bullet6;
				break;
			case 7:
				ejectedShell =bullet7;
				break;
			case 8:
				ejectedShell =bullet8;
				break;
			default:
				break;
		}
		
		
		ejectedShell.active = true;
		ejectedShell.animation.Rewind("Eject");
		ejectedShell.animation.Play("Eject");
		
		// Initiate shell scripts
		int randomShellSpeed = UnityEngine.Random.Range (0, 2);
		if (randomShellSpeed == 0) {
			
			StartCoroutine (ShellSpinSlow (ejectedShell));
		} else {
			StartCoroutine (ShellSpinFast (ejectedShell));
		}
		
		float waitTime = 0.6f +ejectShellReference/10;
		
		// Loop shell ejectedShellReferences
		ejectShellReference = ejectShellReference %8;
		ejectShellReference++;
		
		// START TEST FOR THROW AND BOUNCE OF SHELL
		if (!triggerHeldDown) {
			yield return new WaitForSeconds (waitTime);
			audio.PlayOneShot (shellFull);
		} else {
			// While the trigger is held, only one roll in four, a value of 2 from 0..3, plays the
			// landing sound.
			int randomShellDecider = UnityEngine.Random.Range (0, 4);
			switch (randomShellDecider) {
			case 2:
				yield return new WaitForSeconds (waitTime);
				audio.PlayOneShot (shellFull);
				break;
			default:
				break;
			}
		}
		// END TEST FOR THROW AND BOUNCE OF SHELL
	}
	
	// Flags the gun as firing for a short moment
	public IEnumerator triggerHold(){
		// isFiring stays true for 0.2 s after each trigger. This blocks shake firing, repeat
		// button fires and collider raycasts during that time.
		isFiring = true;
		yield return new WaitForSeconds(0.2f);
		isFiring = false;
	}
	
	public void CheckSlide() {
		// Method not used anymore
	}

	// Doesn't exit anymore - Kept for Reference
	public void ToggleFilteredTexture() {
		
	}
	
	// Handles dragging of the slide, legs, lid and ammo crate
	public void SlideTouch() {
		
		Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);
		RaycastHit hit; hit = new RaycastHit (); 
		
		
		// Check to see if the touched object was a collider and if you're not busy to avoid the player dragging the slide while the gun is firing, slide via ammo control or firing animation
		if ( Physics.Raycast(ray,out hit,5) && !isBusy) {
			// Check to see if slide was being touched
			if (hit.collider.name == "SlideControl" && !movingToOtherSide) {
				cameraControlScript.SetNavigate(false);
				
				// Calculate offset slide value
				if (!slideOffsetCalc){
					slideOffset = hit.point.x;
					slideOffsetCalc = true;
					Debug.Log("slideOffset is "+ slideOffset);
				}
				// The slide follows the finger relative to where the touch first landed, measured
				// from its rest X. For example, rest X 0.0, first hit x 0.5 and current hit x 0.4
				// give slideCalc -0.1. The slide moves only while the value stays between -0.286
				// and the rest X.
				slideCalc = slideReturnPosition+hit.point.x - slideOffset;
				// Check to see if player is moving the slide backwards
				if (slideCalc > -0.286f && slideCalc < slideReturnPosition){
					Vector3 slidePosition = slide.transform.position;
					slidePosition.x = slideCalc;
					slide.transform.position = slidePosition;
				}
				userSliding =true;
			}
			
			// Check for legposition
			if (hit.collider.name == "LegControl" && !movingToOtherSide) {
				
				if(!legControlTouched){ // Start capturing touch length
					legControlTouched = true;
					lastTouchPosition = hit.point.x;
				}
				currentTouchPosition =hit.point.x;
				// if finger moved forwards and legs are not up
				if (currentTouchPosition < lastTouchPosition-0.05f && !legsUp){
					legsUp = true;
					Debug.Log("MoveLegsUp");
					StartCoroutine(MoveLegsUp());
				}
				
				// If finger move backwards and legs are already up
				if (currentTouchPosition > lastTouchPosition+0.05f && legsUp){
					legsUp = false;
					Debug.Log("MoveLegsDown");
					MoveLegsDown();
				}
				
			}
			
			
			// Check to see if the player is trying to interact with the lid
			if (hit.collider.name == "LidControl"){
				if(!lidControlTouched){
					lidControlOriginalPosition.x = hit.point.x;
					lidControlOriginalPosition.y = hit.point.y;
					lidControlTouched =true;
				}
				// Track lid control current position
				lidControlCurrentPosition.x = hit.point.x;
				lidControlCurrentPosition.y = hit.point.y;
				
				// An upward swipe of 0.05 opens the lid. A downward or leftward swipe of the same
				// size closes it.
				if (lidControlCurrentPosition.y > lidControlOriginalPosition.y+0.05f && !lidOpen){
					// Performs lid opening
					StartCoroutine(OpenLid ());
				}
				
				if (lidControlCurrentPosition.y < lidControlOriginalPosition.y-0.05f && lidOpen){
					// Performs lid closing
					StartCoroutine(CloseLid ());
				}	
				if (lidControlCurrentPosition.x < lidControlOriginalPosition.x-0.05f && lidOpen){
					// Performs lid closing
					StartCoroutine(CloseLid ());
				}	
			}
			
			// Check to see if the player is pulling the ammo crate out of the gun - only done if lid control isn't being touched
			if (hit.collider.name == "AmmoControl" && !lidControlTouched){
				if (!ammoControlTouched){
					ammoControlTouched=true;
					ammoControlOriginalPosition = hit.point.y;
					
					// Stop colliders from identifying the touch to prevent gun reaction
					gunBodyColliders.SetActiveRecursively(false);
				}
				
				// Start calculating the offset and apply to the crate
				ammoControlCurrentPosition = hit.point.y;
				// The drag is scaled by 10, so a finger movement of 0.08 upward gives an offset of
				// 0.8. That is the detach threshold below.
				ammoControlOffset = (ammoControlCurrentPosition-ammoControlOriginalPosition)*10;
				
				Debug.Log("AmmoControlOffset is "+ ammoControlOffset);
				if (ammoAttached){
					if ( ammoControlOffset > 0){
						Vector3 ammoPosition = ammoTransform.localPosition;
						ammoPosition.y = ammoCrateReturnPosition + ammoControlOffset;
						ammoTransform.localPosition = ammoPosition;
					}
					
					// Nyll the crate off the gun when a threshold is met
					if (ammoControlOffset > 0.8f && ammoAttached){
						ammoAttached =false;
						chambered = false;
						ammo=0;
						// drop the ammo crate
						audio.PlayOneShot(ammoBoxAttach);
						
					}
				}else if (ammoOnscreen){
					Vector3 ammoPosition = ammoTransform.localPosition;
					ammoPosition.y = ammoCrateReturnPosition + ammoControlOffset;
					ammoTransform.localPosition = ammoPosition;
					
				}
			}
		}
	}
	
	
	// Animate Legs moving up
	public IEnumerator MoveLegsUp() {
		if (!isSlowMo) {
			gunBody.animation.Play("LegsBack");
			yield return new WaitForSeconds(0.12f);
		} else {
			gunBody.animation.Play("LegsBackSM");
			yield return new WaitForSeconds(0.03f);
		}
		audio.PlayOneShot(legs);
		
		if (viewNormal){
			leftLeg.renderer.enabled = false;
			rightLeg.renderer.enabled = false;
			rightLegUp.renderer.enabled = true;
			leftLegUp.renderer.enabled = true;			
		}else{
			leftLegOtherSide.renderer.enabled = false;
			rightLegOtherSide.renderer.enabled = false;
			rightLegUpOtherSide.renderer.enabled = true;
			leftLegUpOtherSide.renderer.enabled = true;
		}
	}
	
	// Animate Legs moving down
	public void MoveLegsDown() {
		
		if (viewNormal){
			leftLeg.renderer.enabled = true;
			rightLeg.renderer.enabled = true;
			rightLegUp.renderer.enabled = false;
			leftLegUp.renderer.enabled = false;		
		}else{
			leftLegOtherSide.renderer.enabled = true;
			rightLegOtherSide.renderer.enabled = true;
			rightLegUpOtherSide.renderer.enabled = false;
			leftLegUpOtherSide.renderer.enabled = false;
		}
		audio.PlayOneShot(legs);
		if (!isSlowMo) gunBody.animation.Play("LegsForward");
		else gunBody.animation.Play("LegsForwardSM");
	}
	
	// Tutorial Steps
	public void TutorialStep(int newStep) {
		
		// The step is stored even when the tutorial is hidden, so turning it on later shows the
		// current step.
		tutorialStep = newStep;
		
		switch (tutorialStep) {
			case 1:
				tutorialText.texture = tutorialStep1;
				// Flicker Animation if red colored and activate Arrow
				if (viewNormal){
					TutorialSlide.transform.position = new Vector3(0.3832f,0.5565f,0);
					TutorialArrow.transform.position = new Vector3(0.2169f,0.4782f,-1);
					
					int arrowDirection = 0;
					Vector3 arrowScale = TutorialArrow.transform.localScale;
					arrowScale.x = arrowDirection;
					TutorialArrow.transform.localScale = arrowScale;
					arrowDestination = 0.061f;
				}else{
					TutorialSlide.transform.position = new Vector3(0.634f,0.5565f,0);
					TutorialArrow.transform.position = new Vector3(0.6826f,0.4782f,-1);
					float arrowDirection = -0.2f;
					Vector3 arrowScale = TutorialArrow.transform.localScale;
					arrowScale.x = arrowDirection;
					TutorialArrow.transform.localScale = arrowScale;
					arrowDestination = 0.8424f;
				}
				if (isTutorialOn) {
					if (!TutorialSlide.enabled) StartCoroutine (FadeIn(TutorialSlide));
					if (!TutorialArrow.enabled) StartCoroutine (FadeIn(TutorialArrow));
					if (arrowAnimating == false) StartCoroutine(AnimateArrow ());
					if (TutorialTrigger.enabled) StartCoroutine (FadeOut(TutorialTrigger));
				}	
				break;
			case 2:
				tutorialText.texture = tutorialStep2;
				if (viewNormal)TutorialTrigger.transform.position = new Vector3(0.3352f,0.4575f,0);
				else TutorialTrigger.transform.position = new Vector3(0.6664f,0.4575f,0);
				if (isTutorialOn) {
					if (!TutorialTrigger.enabled) StartCoroutine (FadeIn(TutorialTrigger));
					if (TutorialArrow.enabled) StartCoroutine (FadeOut(TutorialArrow));
					if (TutorialSlide.enabled) StartCoroutine (FadeOut(TutorialSlide));
				}
				break;
			case 3:
				tutorialText.texture = tutorialStep3;
				if (isTutorialOn) {
					if (TutorialArrow.enabled) StartCoroutine (FadeOut(TutorialArrow));
					if (TutorialSlide.enabled) StartCoroutine (FadeOut (TutorialSlide));
					if (TutorialTrigger.enabled) StartCoroutine (FadeOut(TutorialTrigger));
				}
				break;
			case 4:
				tutorialText.texture = tutorialStep4;
				if (isTutorialOn) {
					if (TutorialArrow.enabled) StartCoroutine (FadeOut(TutorialArrow));
					if (TutorialSlide.enabled) StartCoroutine (FadeOut (TutorialSlide));
					if (TutorialTrigger.enabled) StartCoroutine (FadeOut(TutorialTrigger));
				}
				break;
			case 5:
				tutorialText.texture = tutorialStep5;
				if (isTutorialOn) {
					if (TutorialArrow.enabled) StartCoroutine (FadeOut(TutorialArrow));
					if (TutorialSlide.enabled) StartCoroutine (FadeOut (TutorialSlide));
					if (TutorialTrigger.enabled) StartCoroutine (FadeOut(TutorialTrigger));
				}
				break;
			case 6:
				tutorialText.texture = tutorialStep6;
				if (isTutorialOn) {
					if (TutorialArrow.enabled) StartCoroutine (FadeOut(TutorialArrow));
					if (TutorialSlide.enabled) StartCoroutine (FadeOut (TutorialSlide));
					if (TutorialTrigger.enabled) StartCoroutine (FadeOut(TutorialTrigger));
				}
				break;
			default:
				break;
				
		}
	}
	
	// Fade in the buttons
	public IEnumerator FadeIn(GUITexture fadeIn) {
		Color fadeColor = fadeIn.color;
		fadeColor.a = 0;
		fadeIn.color = fadeColor;
		fadeIn.enabled =true;
		// Alpha rises 0.025 per frame up to 0.5 over 20 frames. FadeOut mirrors this and resets
		// alpha to 0.5 after disabling, so the next FadeIn starts from a known colour.
		for (float f=0;f<0.5f;f+=0.025f){
			fadeColor = fadeIn.color;
			fadeColor.a = f;
			fadeIn.color = fadeColor;
			yield return null;
		}
		fadeColor = fadeIn.color;
		fadeColor.a = 0.5f;
		fadeIn.color = fadeColor;
		
	}
	
	// Fade out buttons
	public IEnumerator FadeOut(GUITexture fadeOut){
		Color fadeColor;
		for (float f=0.5f; f>0.0f; f-=0.025f){
			fadeColor = fadeOut.color;
			fadeColor.a = f;
			fadeOut.color = fadeColor;
			yield return null;
		}
		fadeOut.enabled = false;
		fadeColor = fadeOut.color;
		fadeColor.a = 0.5f;
		fadeOut.color = fadeColor;
	}
	
	
	// Use this for initialization
	public void Main ()
	{
		// Main is not a Unity message. These links are set only if something calls it.
		cameraControlScript= (M60CameraControl) mainCamera.GetComponent(typeof(M60CameraControl)) as M60CameraControl;
		newMuzzleAnimationScript= (AnimatedTextureUV) newMuzzleFlash.GetComponent(typeof(AnimatedTextureUV)) as AnimatedTextureUV;
		newMuzzleFlash.active = false;
	}
}
