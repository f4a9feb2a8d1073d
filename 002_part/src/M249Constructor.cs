/*
 * Drives an interactive belt-fed machine gun model in a Unity scene. Each frame, Update routes
 * presses to hit tests on GUITexture buttons and raycasts against named colliders; these move the
 * slide, lid, ammo box and ammo chain, and they fire the weapon. Firing passes through PrepFireGun
 * or CheckAutoFire into FireGun, which starts coroutines that animate the belt, eject pooled
 * shells and play sounds in turn, while a chain of ConstantFireTimer coroutines keeps firing
 * during one held press. Shared flags such as hammerSoundHasTriggered, chambered, isBusy, isFiring
 * and ammo carry state between the frame loop and these coroutines. Settings, slow motion, zoom,
 * the reverse-side view and a seven-step tutorial share the same input path. Rest positions are
 * read by cacheReturnPosition 0.2 s after Start, before slide and ammo drags can rely on them.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class M249Constructor : MonoBehaviour

{
	///////////////////////////// PUBLIC VARIABLES /////////////////////////////
	
		////////////////////////Game Objects//////////////////////
		//Object that slide appears on to create the full weapon.
		public GameObject gunBody;
		//Object that front of weapon appears on to create weapon from original images.
		public GameObject gunFront;
		/// <summary>
		/// Shown instead of gunFront while the reverse side is in view; ToggleOtherSide swaps their
		/// renderers.
		/// </summary>
		public GameObject gunBack;
		/// <summary>
		/// Dragged along world x between -0.169 and slideReturnPosition by SlideTouch; Update snaps
		/// it to either end when the pull thresholds are crossed.
		/// </summary>
		public GameObject slide;
		/// <summary>
		/// Activated and deactivated by both ToggleSilencer and ToggleKnife.
		/// </summary>
		public GameObject knife;
		//Object which bullet appears in, must be only background for bullet to appear.
		public GameObject innerBarrel;
		//Object that holds bullets in ready to fire state.
		public GameObject chamber;
		
		////////////Skin Animation Objects/////////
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
		public GameObject ammoChainBottom;
		public GameObject ammoLid;
		/// <summary>
		/// Two alternate belt images that AnimateBullets flashes in turn, in place of ammoChain,
		/// for each shot fired while more than nine rounds remain.
		/// </summary>
		public GameObject ammoChainFrame1;
		public GameObject ammoChainFrame2;
		/// <summary>
		/// Loose-round images for the last rounds. AnimateBullets shows all eight for a shot fired
		/// at nine rounds and hides one per later shot, Low1 first and Low8 last.
		/// </summary>
		public GameObject ammoChainLow8;
		public GameObject ammoChainLow7;
		public GameObject ammoChainLow6;
		public GameObject ammoChainLow5;
		public GameObject ammoChainLow4;
		public GameObject ammoChainLow3;
		public GameObject ammoChainLow2;
		public GameObject ammoChainLow1;
		
		//////////Colliders//////////
		public GameObject gunBodyColliders;
		/// <summary>
		/// Active only between OpenLid and CloseLid, which switch it on and off.
		/// </summary>
		public GameObject ammoControlCollider;
		
		/////////Game Components/////////
		public GameObject newMuzzleFlash;
		public GameObject clipFull;
		
		public GameObject magazineOtherSide;

		public Camera mainCamera;
		/// <summary>
		/// Screen position of the latest press, used by the GUITexture hit tests in the Check
		/// methods.
		/// </summary>
		Vector3 fingerPos;
		/// <summary>
		/// Stays false until the first mouse-button release. Until then Update ignores presses,
		/// drags and the Escape and Menu keys, and that first release only sets this flag.
		/// </summary>
		public bool firstTouch;
		
		////////////////////////GUI//////////////////////
		public GUITexture otherSideGUI;
		public GUITexture topMenuGUI;

		//Settings Menu
		public GUITexture GUISettingsButton;
		public Texture2D settingsButtonActiveGUI;
		public Texture2D settingsButtonInactiveGUI;
		public GUITexture GUIFireButton;
		public Texture2D fireButtonActiveGUI;
		public Texture2D fireButtonInactiveGUI;
		//Zoom in with button.
		public GUITexture GUIZoomButton;
		public Texture2D zoomButtonActiveGUI;
		public Texture2D zoomButtonInactiveGUI;
		
		//Tutorial Button
		public GUITexture GUITutorialButton;
		public Texture2D tutorialButtonActiveGUI;
		public Texture2D tutorialButtonInactiveGUI;
		

		
		//Weapon's GUI Controls
		public GUITexture GUIControlCloseMenu;
		public GUITexture GUIControlReload;
		public GUITexture GUIControlSelectGun;

		//BACKGROUND GUI
		public GUITexture settingsMenuGUI;
		public GUITexture accessoriesMenuGUI;
		
		//Slow Motion
		public GUITexture slowMoGUI;
		public Texture2D slowMo2DTexture;
		public Texture2D fastMo2DTexture;
		
		//Unlimited Ammo
		public GUITexture unlimitedAmmoGUI;
		public Texture2D unlimitedAmmoTexture;
		public Texture2D limitedAmmoTexture;
		
		//Invert Thumbstick
		public GUITexture thumbstickControlGUI;
		public Texture2D regularControlTexture;
		public Texture2D invertedControlTexture;
		
		//Silencer Toggle
		public GUITexture silencerAttachedGUI;
		public Texture2D silencerAttachedTexture;
		public Texture2D silencerDetachedTexture;
		
		//Knife Toggle
		public GUITexture knifeAttachedGUI;
		
		//Tutorial GUI
		public GUITexture tutorialText;
		public Texture2D tutorialStep1;
		public Texture2D tutorialStep2;
		public Texture2D tutorialStep3;
		public Texture2D tutorialStep4;
		public Texture2D tutorialStep5;
		public Texture2D tutorialStep6;
		public Texture2D tutorialStep7;
		
		public GUITexture TutorialArrow;
		public GUITexture TutorialSlide;
		public GUITexture TutorialTrigger;
		/// <summary>
		/// Current tutorial step, 1 to 7. TutorialStep stores it even while the tutorial is hidden,
		/// so ToggleTutorialObjects resumes at it.
		/// </summary>
		public int tutorialStep = 1;
		public bool isTutorialOn;
		public bool arrowAnimating;
		/// <summary>
		/// Viewport x that the tutorial arrow eases toward; step 1 sets it for the side in view.
		/// </summary>
		public float arrowDestination;
		public bool firstBulletFired;
		
		public Transform cameraTransform;
		
		public GUITexture clipIndicator;
		
		int downX;
		int downY;
		int upX;
		int upY;
		int mouseX;
		int mouseY;
		float touch1;
		float touch2;
		float touch3;
		
		///////////////////////SOUND//////////////////////
		///CAUTION: Changing a sound's variable name will break its reference.
		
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

		

		
		
		///Is trigger held down?
		public bool    triggerHeldDown;
		///Is autofire recently held?
		public bool    autoFireHold;
		///Is game settings menu open?
		public bool    isSettingsMenu;
		///Is accessories menu open?
		public bool    isAccessoriesMenu;
		///Are we swiping?
		public bool    isSwiping;
		///Are we firing?
		public bool    isFiring;
		///Are we doing something?
		public bool	   isBusy;
		///Are we sliding?
		public bool    userSliding;
		///Are we releasing the trigger?
		public bool    triggerSliding;
		///Is the weapon chambered?
		public bool    chambered;
		///Is the user using unlimited ammo?
		public bool    unlimitedAmmo;
		///Is the user using the standard thumbstick?
		public bool    regularThumbstick;
		///Is trigger back?
		public bool	   triggerPulledBack;
		///Is silencer attached?
		public bool    silenced;
		///Is knife attached?
		public bool 	knifeActive;
		///Are legs raised?
		public bool		legsUp;
		//Is lid closing (tap over wind down)?
		public bool lidClosing;
		
		/// <summary>
		/// True while the front side is shown. It chooses which ammo box renderer Reload enables
		/// and where tutorial markers go.
		/// </summary>
		public bool viewNormal = true;
		/// <summary>
		/// Extra camera z offset that Update eases toward: 0 on the front side, 3.4 on the reverse
		/// side, and 1.72 during the first 0.25 s of a flip in either direction.
		/// </summary>
		public float viewDifferentOffset;
		/// <summary>
		/// Camera height added during a flip (0.175) and zero otherwise, giving the move a small
		/// lift.
		/// </summary>
		public float viewHeightJumpOffset;
		
		
		///Are we zooming?
		public bool    zooming;
		///Are we zoomed in?
		public bool    zoomedIn;
		///Are we zoomed out?
		public bool    zoomedOut;
		
		///Is slow motion on?
		public bool isSlowMo;
		
		///Has an offset calculation already been made with this active touch?
		public bool slideOffsetCalc;
		///Has an offset calculation already been made with this active touch?
		public bool legControlTouched;
	///Has an offset calculation already been made with this active touch?
		public bool triggerOffsetCalc;
		
		///Control variable to ensure that sound only triggers once based on slide position.
		public bool hammerSoundHasTriggered;
		
		/// <summary>
		/// When set, a shake runs Bump instead of firing, and in unlimited mode each trigger press
		/// clears chambered.
		/// </summary>
		public bool needsBump;
		
		/// <summary>
		/// Set when the finger lifts while the slide is held at the rear; Bump then plays
		/// BumpToplock instead of Bump.
		/// </summary>
		public bool topLock;
		
		/// <summary>
		/// Set for the length of ToggleOtherSide; it blocks a second flip and slide dragging
		/// meanwhile.
		/// </summary>
		public bool movingToOtherSide;
		
		public bool lidControlTouched;
		/// <summary>
		/// World hit point where the current LidControl drag began; lid moves are judged by
		/// distance from it.
		/// </summary>
		public Vector2 lidControlOriginalPosition;
		public Vector2 lidControlCurrentPosition;
		public bool lidOpen;
		
		public bool ammoControlTouched;
		/// <summary>
		/// World y where the current AmmoControl drag began.
		/// </summary>
		public float ammoControlOriginalPosition;
		public float ammoControlCurrentPosition;
		public bool ammoAttached = true;
		/// <summary>
		/// Drag distance times 10: a finger move of 0.05 world units gives 0.5.
		/// </summary>
		public float ammoControlOffset;
		public float ammoControlAdjustedOffset;
		/// <summary>
		/// Rest local y of the ammo box, cached 0.2 s after Start.
		/// </summary>
		public float ammoCrateReturnPosition;
		public bool ammoOnscreen = true;
		public Transform ammoTransform;
		/// <summary>
		/// Extra fall per frame for a detached box. It grows by 0.015 each frame and is reset to 0
		/// once the box drops below -7.
		/// </summary>
		public float ammoAcceleration;
		
		/// <summary>
		/// Set by Reload after the new box attaches and cleared once the chain has been fed over
		/// the gun. It switches the AmmoControl drag from box removal to chain feeding.
		/// </summary>
		public bool ammoChainNeedsFeeding;
		/// <summary>
		/// Rest local y of the fed chain; ammoChainBoxPosition is 0.791 lower, where the chain lies
		/// in the box.
		/// </summary>
		public float ammoChainFeedPosition;
		public float ammoChainBoxPosition;
		public bool ammoChainAttached = true;
		public bool ammoChainInBox;
		public Transform ammoChainTransform;
		/// <summary>
		/// Set once a drag raises the chain above 0.38 local y; letting it fall back below 0.39
		/// while this is set completes loading.
		/// </summary>
		public bool ammoChainLiftedAboveGun;
		/// <summary>
		/// The chain-fall block in Update runs only while this is false.
		/// </summary>
		public bool ammoChainLoaded = true;
		
		///How much ammo do we have? Ammo loaded = total ammo.
		public int ammo = 100;
		///Direction for zooming.
		public int zoomDirection;
		///As distance changes, variable for zoom to sense.
		public int zoomPivot;
		///Used for constant fire matching.
		public int triggerTapReference;
		/// <summary>
		/// Copy of triggerTapReference taken at a trigger press. ConstantFireTimer continues auto
		/// fire only while the two still match, meaning no release has happened since.
		/// </summary>
		public int currentTapReference;
		///Eject bullet shells and bullets alternating in reference.
		public int ejectShellReference = 1;
		public int ejectBulletReference = 1;
		
		/// <summary>
		/// World x where the current slide drag first hit SlideControl; slide movement is measured
		/// from here.
		/// </summary>
		public float slideOffset;
		/// <summary>
		/// Candidate slide x: slideReturnPosition plus the drag distance. Example: with a rest x of
		/// 0, a drag started at 1.0 with the finger now at 0.8 gives -0.2, past the -0.168 pull
		/// threshold.
		/// </summary>
		public float slideCalc;
		/// <summary>
		/// Slide's resting world x, cached 0.2 s after Start and zero until then.
		/// </summary>
		public float slideReturnPosition;
		public float triggerOffset;
		public float triggerCalc;
		public float triggerReturnPosition;
		
		///Variable to multiple time by slow motion. 1 = normal time 0.5 = half time.
		public float slowMoFactor;
		
		public float inputAcceleration;
		/// <summary>
		/// Low-pass filtered accelerometer axes: each physics step keeps 90% of the old value and
		/// takes 10% of the new sample. FixedUpdate treats the difference from them as shake.
		/// </summary>
		public float myAccelerometer1;
		public float myAccelerometer2;
		public float myAccelerometer3;

		/// <summary>
		/// Time of the last shake that passed the threshold; further shakes are ignored for 0.5 s
		/// after it.
		/// </summary>
		public float lastTime;
		
		public float topLockOffset;

		/// <summary>
		/// Wait between shell sprite frames; SlowMo sets it to 0.016 at normal speed and 0.010 in
		/// slow motion.
		/// </summary>
		public float animationFrameTime;
		
		///Remember the original camera position and rotation.
		public Vector3 originalCameraPosition;
		
		///Calculations to create fling effect.
		//Remember last finger position on screen.
		public float lastTouchPosition;
		//Compare current finger position on screen.
		public float currentTouchPosition;
		
		//Reference Camera Control C# script.
		public M249CameraControl cameraControlScript;
		
		
		/// <summary>
		/// Looked up in Main. Flash resets its animationIndex to 0, and SlowMo sets its isSlowMo.
		/// </summary>
		public AnimatedTextureUV newMuzzleAnimationScript;
		
		///General speed variable.
		public float speed = 5;
		
		///How far?
		public Vector3 swipeVector = Vector3.zero;
		///Control how easy it is to spin.
		public float deceleration = 0.8f;
		
		//Empty shells that are ejected when gun is fired.
		public GameObject shell1;
		/// <summary>
		/// Eight pooled shell objects reused in turn by EjectShell, picked by ejectShellReference.
		/// </summary>
		public GameObject shell2;
		public GameObject shell3;
		public GameObject shell4;
		public GameObject shell5;
		public GameObject shell6;
		public GameObject shell7;
		public GameObject shell8;
		
		/// <summary>
		/// Eight pooled unfired rounds used by EjectBullet, which shares the ejectShellReference
		/// counter with the shells.
		/// </summary>
		public GameObject bullet1;
		public GameObject bullet2;
		public GameObject bullet3;
		public GameObject bullet4;
		public GameObject bullet5;
		public GameObject bullet6;
		public GameObject bullet7;
		public GameObject bullet8;
		
		//Sound Makers
		public AudioSource[] soundMaker;
		/// <summary>
		/// Separate pool of sources for shell landing sounds, cycled by shellSoundEmitter.
		/// </summary>
		public AudioSource[] shellSoundMaker;
		
		/// <summary>
		/// Next index into soundMaker. Flash advances it and wraps it to 0 at the array length, so
		/// each shot stops and restarts only the source used soundMaker.Length shots earlier.
		/// </summary>
		private int soundEmitter;
		/// <summary>
		/// Next index into shellSoundMaker, advanced and wrapped by EjectShell in the same way.
		/// </summary>
		private int shellSoundEmitter;
		


	
	/// <summary>
	/// On pause, sets a continue window of 120 * 1000 ms, two minutes, and ends the Flurry
	/// analytics session; on resume, starts a session again.
	/// </summary>
	public virtual void OnApplicationPause(bool paused) {
    if (paused == true) {
         FlurryAndroid.setContinueSessionMillis(120 * 1000);
         FlurryAndroid.onEndSession();
    } else {
        FlurryAndroid.onStartSession("YOUR_FLURRY_API_KEY");
    }
} 

/// <summary>
/// Forces landscape, records the camera's starting position, resets ammo and slide flags, hides the
/// settings controls, restores the thumbstick direction from PlayerPrefs and sets normal time.
/// </summary>
public virtual void Start () {
FlurryAndroid.onPageView();
	FlurryAndroid.logEvent("Launched Gun - M249", false);
	


	////////////////////Screen Aspect Ratio Setup/////////////////////
	Screen.orientation = ScreenOrientation.LandscapeLeft;
	//Remember the original camera position and rotation.
	originalCameraPosition = mainCamera.transform.position;

	////////////////////////GUI/////////////////////


	//Fast mo by default.
	slowMoGUI.texture = fastMo2DTexture;
	//Start with full clip by default.
	ammo = 100;
	//Start with limited ammo.
	unlimitedAmmo = false;
	//Start not sliding.
	userSliding = false;
	//Start not triggerSliding.
	triggerSliding = false;
	//Start not pulled back.
	triggerPulledBack = false;
	////////////////////////////////////////

	StartCoroutine(cacheReturnPosition());
	cameraTransform = mainCamera.transform;
	

	
	
	
	isSettingsMenu = false;
	settingsMenuGUI.enabled = false;
	slowMoGUI.enabled = false;
	unlimitedAmmoGUI.enabled = false;
	thumbstickControlGUI.enabled = false;
	
	// GetFloat returns 0 for a key that was never saved, which falls into the regular branch; only
	// a stored -1 selects inverted.
	float thumbstickDirection = PlayerPrefs.GetFloat("thumbstickDirection");
	//-1 or 1
	if (thumbstickDirection == -1){
	//inverted
	cameraControlScript.thumbstickDirection = -1;
	thumbstickControlGUI.texture = invertedControlTexture;
	regularThumbstick = false;
	}
	else {
	//regular
	cameraControlScript.thumbstickDirection = 1;
	thumbstickControlGUI.texture = regularControlTexture;
	regularThumbstick = true;
	}
	
	// Time.timeScale is global and persists across scene loads, so it is reset here, with
	// slowMoFactor set to match.
	Time.timeScale = 1.0f;
	slowMoFactor = 1;
}



/// <summary>
/// Waits 0.2 s of scaled time, then stores the rest positions of the slide, ammo box and ammo chain
/// that dragging and snapping measure from; until then those fields are 0.
/// </summary>
public virtual IEnumerator cacheReturnPosition(){
	//Cache return position after Start.
	yield return new WaitForSeconds (0.2f);
	slideReturnPosition = slide.transform.position.x;
	ammoCrateReturnPosition = ammoBox.transform.localPosition.y;
	
	ammoChainFeedPosition = ammoChain.transform.localPosition.y;
	// The in-box chain position is 0.791 below the fed position.
	ammoChainBoxPosition = ammoChain.transform.localPosition.y - 0.791f;
}

/// <summary>
/// Detects a shake by comparing each accelerometer axis with its slow-moving average. A combined
/// jolt of 2.2 or more, at least 0.5 s after the last one, fires a shot or performs a pending bump.
/// </summary>
public virtual void FixedUpdate() {

myAccelerometer1 = Input.acceleration.x * 0.1f + myAccelerometer1 * 0.9f;
myAccelerometer2 = Input.acceleration.y * 0.1f + myAccelerometer2 * 0.9f;
myAccelerometer3 = Input.acceleration.z * 0.1f + myAccelerometer3 * 0.9f;
 // The average is updated before the delta is taken: a resting average of 0 and a sudden x of 2.5
 // give an average of 0.25 and a delta of 2.25, just over the threshold.
 float deltaX = Input.acceleration.x - myAccelerometer1;
 float deltaY = Input.acceleration.y - myAccelerometer2;
 float deltaZ = Input.acceleration.z - myAccelerometer3;
float shake = Mathf.Sqrt(deltaX*deltaX + deltaY*deltaY + deltaZ*deltaZ);
  if (shake >= 2.2f && Time.time > lastTime + 0.5f) { //Shake event has occurred!

  	// A shake fires only when no bump is pending and no shot or menu action is in progress.
  	if (!needsBump && !isFiring && !isBusy){
  		FireFromButton();
  	}
  
			if (needsBump){
			needsBump = false;
			StartCoroutine(Bump());
			}
	
	//Get time in seconds now, so you know when the last shake occurred.
	lastTime = Time.time;
  } 
}


	
	

///////////////////////////// UPDATE /////////////////////////////

public virtual void Update () {

	


	////////////Camera Zoom////////////
	///Camera.fieldOfView is NOT being used here
	if (zoomedIn){
		// Eases the camera toward its target each frame. The factor Time.deltaTime * 25 /
		// slowMoFactor undoes slow motion: at timeScale 0.25, deltaTime is a quarter as large and
		// slowMoFactor is 0.25, so the real-time speed stays the same.
		if (mainCamera.transform.position.z != originalCameraPosition.z + viewDifferentOffset){
		mainCamera.transform.position = new Vector3(mainCamera.transform.position.x,mainCamera.transform.position.y,Mathf.Lerp(cameraTransform.position.z, originalCameraPosition.z + viewDifferentOffset, Time.deltaTime * 25/slowMoFactor));
		}
		}
	
	else if (zoomedOut){
		// The zoomed-out target sits 0.23 to the side of the normal one.
		if (mainCamera.transform.position != originalCameraPosition + new Vector3(0.23f,0,viewDifferentOffset))
		cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition + new Vector3(0.23f,viewHeightJumpOffset,viewDifferentOffset), Time.deltaTime * 25/slowMoFactor);
	}
	else {
		// While silenced or knifeActive, this branch leaves the camera position alone;
		// ToggleSilencer and ToggleKnife start ReturnCamera when those are switched off.
		if (mainCamera.transform.position != originalCameraPosition + new Vector3(0,0,viewDifferentOffset) && !silenced && !knifeActive)
			cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition + new Vector3(0,viewHeightJumpOffset,viewDifferentOffset), Time.deltaTime * 25/slowMoFactor);
	}
	
	
	///////////Keyboard Shortcuts///////////
	if (Input.GetKeyUp(KeyCode.Escape) && firstTouch){
	// timeScale is reset before leaving so the next scene starts at normal speed, and the gun
	// selection scene name is passed through PlayerPrefs to the Loading scene.
	Time.timeScale = 1.0f;
	PlayerPrefs.SetString("LoadLevel",  "GunSelection3");
				audio.PlayOneShot(menuSound1);
	Application.LoadLevel("Loading");
	}
	
	// The Menu key opens or closes settings, as the settings button does.
	if (Input.GetKeyUp(KeyCode.Menu) && firstTouch){
		audio.PlayOneShot(menuSound1);
		StartCoroutine(ToggleSettings());
	}
	
	// A detached box that is not being dragged falls with growing speed, 0.05 on the first frame,
	// then 0.065, 0.08 and so on, until it passes below -7 local y and counts as gone.
	if (!ammoAttached && ammoOnscreen){
		if (!ammoControlTouched){
			Vector3 ammoPosition = ammoTransform.localPosition;
			ammoPosition.y = ammoTransform.localPosition.y - (0.05f + ammoAcceleration);
			ammoTransform.localPosition = ammoPosition;
			ammoAcceleration = ammoAcceleration + 0.015f;
		}
		// GetNewAmmo hides the old box and shows the chain and clip indicator; the acceleration is
		// reset so the next box falls from rest.
		if (!(ammoTransform.localPosition.y >= -7)){
			ammoOnscreen = false;
			GetNewAmmo();
			ammoAcceleration = 0;
			TutorialStep(5);
		}
	}
	
	// A chain released during feeding drops 0.1 local y per frame. It either settles in the box
	// or, if it had been lifted above the gun, completes loading.
	if (!ammoChainAttached && ammoChainNeedsFeeding && !ammoChainInBox && !ammoChainLoaded){
		if (!ammoControlTouched){
		Vector3 chainPosition = ammoChainTransform.localPosition;
		chainPosition.y = ammoChainTransform.localPosition.y - (0.1f);
		ammoChainTransform.localPosition = chainPosition;
		
		// Falling past the box position while not lifted snaps the chain to that position and
		// marks it in the box, which stops this block.
		if (!(ammoChainTransform.localPosition.y >= ammoChainBoxPosition) && !ammoChainLiftedAboveGun){
			ammoChainInBox = true;
			chainPosition = ammoChainTransform.localPosition;
			chainPosition.y = ammoChainBoxPosition;
			ammoChainTransform.localPosition = chainPosition;
		}
		
		// A lifted chain that falls below 0.39 counts as fed: the magazine is refilled to 100 and
		// the chain bottom image is hidden.
		if (!(ammoChainTransform.localPosition.y >= 0.39f) && ammoChainLiftedAboveGun){
			ammoChainLiftedAboveGun = false;
			ammoChainLoaded = true;
		
			ammo = 100;
			ammoChainNeedsFeeding = false;
			ammoChainBottom.renderer.enabled = false;
			TutorialStep(7);
		}
		
		}
	}

	
	// Slide state: pulling past -0.168 cocks it (hammerSoundHasTriggered), and bringing it back
	// within 0.01 of rest chambers a round. The flag makes each transition run once per pull.
	if (userSliding == true ){
		
		// At the cocking threshold the slide snaps fully back to -0.169, and a chambered live
		// round is ejected unless a shot is in progress.
		if (!(slideCalc >= -0.168f) && !(hammerSoundHasTriggered)){
			Vector3 slidePosition = slide.transform.position;
			slidePosition.x = -0.169f;
			slide.transform.position = slidePosition;
			
			hammerSoundHasTriggered = true;
			audio.PlayOneShot(pullBack);
			
			if (ammo > 0){
				TutorialStep(2);
			}
			else{
				TutorialStep(3);
			}
			
			if (chambered && !isFiring){
				StartCoroutine(EjectBullet());
			}
		}
		
		// Returning within 0.01 of rest after cocking snaps the slide home and feeds a round: with
		// ammo 100 this sets chambered and leaves 99, and with ammo 0 the chamber stays empty.
		if (!(slideCalc <= slideReturnPosition - 0.01f)&& hammerSoundHasTriggered){
		hammerSoundHasTriggered = false;
		Vector3 slidePosition = slide.transform.position;
		slidePosition.x = slideReturnPosition;
		slide.transform.position = slidePosition;
			
			///FIRE GUN
			if (ammo > 0){
				chambered = true;
				ammo--;
				UpdateClip();
			}else{
				chambered = false;
			}
			
			audio.PlayOneShot(letGo);
			
			if (ammo > 0){
				TutorialStep(1);
			}
			else{
				TutorialStep(3);
			}
			
		}
	}
	
	////////Touch One////////
	if (Input.GetMouseButtonDown (0) && firstTouch) {
	downX = (int)Input.mousePosition.x;
	downY = (int)Input.mousePosition.y;
	fingerPos = Input.mousePosition;
	if (!isSettingsMenu){
	
	CheckTutorial();
		//Do ToggleZoom
	CheckZoom();
	//Go to settings
	CheckSettings();
	//Check the fire button
	CheckFireButton();
	//Check the reload button
	CheckReloadButton();
	
	CheckColliders();
	
	CheckOtherSide();
	
	}
	else{
	//settings menu
	if (isAccessoriesMenu){
		
		CheckSilencer();
		CheckKnife();
		
		CheckSettings();
		CheckCloseSettings();
		CheckBackToGunSelection();
		
	}
	
	else {
		//Check slowmo
		CheckSlowMo();
		//Check limited ammo
		CheckLimitedAmmo();
		//Check thumbstick
		CheckThumbstick();
	
		//toggle the settings menu (red button) 
		CheckCloseSettings();
	
		//Choose accessories
		CheckSettings();
	
		//Choose another gun.
		CheckBackToGunSelection();
		
			}
	}
	
	}
	
	// Each release bumps triggerTapReference, which ends any auto-fire chain from the previous
	// press, and starts the 0.11 s AutoFireHold window.
	if (Input.GetMouseButtonUp (0)) {
		
		if(firstTouch)
		{
		triggerTapReference++;
		
		triggerHeldDown = false;
		StartCoroutine(AutoFireHold());
		
		upX = (int)Input.mousePosition.x;
		upY = (int)Input.mousePosition.y;
		
		GUIFireButton.texture = fireButtonInactiveGUI;
		
		if (!isSettingsMenu){
		
		// A slide released while cocked stays back and sets topLock. Otherwise it springs home
		// with a letGo sound whose volume grows with how far it was pulled.
		if (userSliding == true){
			
			
			if (hammerSoundHasTriggered){
			topLock = true;
			
			}else{
			// Volume trace: a slideCalc of -0.04 gives 0.04, inside the clamp of 0 to 0.08 (0.48 /
			// 6), and dividing by 0.08 gives half volume; pulls of 0.08 or more play at full
			// volume.
			float xxx = -slideCalc;
			xxx = Mathf.Clamp(xxx, 0f, 0.48f/6);
			xxx /= (0.48f/6);
			
			userSliding = false;
			audio.PlayOneShot(letGo, xxx);
			topLock = false;
			topLockOffset = 0;
			
			hammerSoundHasTriggered = false;
			slideOffsetCalc = false;
		Vector3 slideReturn = slide.transform.position;
		slideReturn.x = slideReturnPosition;
		slide.transform.position = slideReturn;
			}
		}
		// Drag start points are cleared so the next press measures from its own start.
		triggerOffsetCalc = false;
		triggerPulledBack = false;
		legControlTouched = false;
		lidControlTouched = false;
		
		// An attached box dropped mid-drag snaps back to its rest height; a detached box stays
		// where it is and falls in Update.
		if (ammoControlTouched){
			if (ammoAttached){
			Vector3 ammoReturn = ammoTransform.localPosition;
			ammoReturn.y = ammoCrateReturnPosition;
			ammoTransform.localPosition = ammoReturn;
			audio.PlayOneShot(reload3);
			}
			ammoControlTouched = false;
		}
		
		
		
		// Re-enables the gun body colliders that an AmmoControl drag disabled.
		gunBodyColliders.SetActiveRecursively(true);
		
		}
		
		}
		
		else {
		firstTouch = true;
		}
		
		}
	

	
	
	
	///////Touch Two///////
	if (Input.GetMouseButton (0) && firstTouch) {
		mouseX = (int)Input.mousePosition.x;
		mouseY = (int)Input.mousePosition.y;
		
		if (!isSettingsMenu){
		SlideTouch();
		}
	}

}

	/// <summary>
	/// Starts a zoom toggle when the zoom button is hit and no zoom is running, then calls
	/// SetNavigate(false) on the camera control.
	/// </summary>
	public virtual void CheckZoom(){
		if (GUIZoomButton.GetComponent<GUITexture>().HitTest(fingerPos) && !zooming){
			StartCoroutine(Zoom());
			cameraControlScript.SetNavigate(false);
		}
}
	
	/// <summary>
	/// Leaves for the gun selection scene by way of the Loading scene, restoring normal time first.
	/// </summary>
	public virtual void CheckBackToGunSelection(){
		if (GUIControlSelectGun.GetComponent<GUITexture>().HitTest(fingerPos)){
			Time.timeScale = 1.0f;
			//toggle level
					PlayerPrefs.SetString("LoadLevel",  "GunSelection3");
			audio.PlayOneShot(menuSound1);
			Application.LoadLevel("Loading");
			}
	}
	
	/// <summary>
	/// Toggles zoom by stepping fieldOfView one degree per wait. Zooming out goes 9, 10 … 17, then
	/// 18.25; zooming in goes 18.2, 17.2 … 10.2, then 9.175; each direction takes nine steps. Waits
	/// are scaled by slowMoFactor, and zooming blocks a new toggle until the steps end.
	/// </summary>
	public virtual IEnumerator Zoom(){
		if (zoomedIn){
		zooming = true;
		zoomedIn = false;
		cameraControlScript.zoomedIn = false;
		
		// Leaving zoom hides the move pad, unless the silencer or knife is on, in which case the
		// pad is flashed instead.
		if (!silenced && !knifeActive){cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.HideGUI());}
		else {cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.FlashGUI());}
		
		GUIZoomButton.texture = zoomButtonInactiveGUI;
		for ( float i = 9 ; i < 18 ; i ++ ){
			mainCamera.fieldOfView = i;
			
			yield return new WaitForSeconds (0.016f * slowMoFactor);
		}
		
		mainCamera.fieldOfView = 18.25f;
		zooming = false;
	}else{
		// Zooming in turns the tutorial off first.
		if (isTutorialOn)	
		ToggleTutorialObjects();
		
		zooming = true;
		zoomedIn = true;
		cameraControlScript.zoomedIn = true;
		cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.FlashGUI());
		
		GUIZoomButton.texture = zoomButtonActiveGUI;
		for ( float l = 18.2f ; l > 10 ; l -= 1 ){
			mainCamera.fieldOfView = l;
			
			yield return new WaitForSeconds (0.016f * slowMoFactor);
		}
		mainCamera.fieldOfView = 9.175f;
		zooming = false;
	}
}

	public virtual void CheckSlowMo(){
		if (slowMoGUI.GetComponent<GUITexture>().HitTest(fingerPos)){
			SlowMo();
			cameraControlScript.SetNavigate(false);
		}
	}
	
	/// <summary>
	/// Switches between normal time and quarter speed. Besides Time.timeScale it sets slowMoFactor,
	/// which scales this script's waits and lerps, plus the move pad factor, the muzzle flash
	/// script, the audio pitch (0.75), the camera control speed and the shell frame time.
	/// </summary>
	public virtual void SlowMo(){
		if (isSlowMo){
			audio.PlayOneShot(menuSound1, 1);
			isSlowMo = false;
			newMuzzleAnimationScript.isSlowMo = false;
			
			cameraControlScript.moveTouchPad.slowMoFactor = 1;
			slowMoGUI.texture = fastMo2DTexture;
			
			audio.pitch = 1.0f;
			Time.timeScale = 1.0f;
			slowMoFactor = 1;
			cameraControlScript.speed = 1;
			
			animationFrameTime = 0.016f;
			
			
		}else {
			audio.PlayOneShot(menuSound2, 1);
			isSlowMo = true;
			newMuzzleAnimationScript.isSlowMo = true;

			cameraControlScript.moveTouchPad.slowMoFactor = 0.25f;
			slowMoGUI.texture = slowMo2DTexture;
			
			Time.timeScale = 0.25f;
			slowMoFactor = 0.25f;
			audio.pitch = 0.75f;
			cameraControlScript.speed = 2;
			
			animationFrameTime = 0.010f;
			
		}
	}
	
	public virtual void CheckLimitedAmmo(){
		if (unlimitedAmmoGUI.GetComponent<GUITexture>().HitTest(fingerPos)){
			LimitAmmo();
			cameraControlScript.SetNavigate(false);
		}
	}
	
	/// <summary>
	/// Switching to unlimited refills ammo to 100; switching back keeps the current count.
	/// </summary>
	public virtual void LimitAmmo(){
		if (unlimitedAmmo){
			audio.PlayOneShot(menuSound1, 1);
			unlimitedAmmo = false;
			unlimitedAmmoGUI.texture = limitedAmmoTexture;
			
		}else {
			audio.PlayOneShot(menuSound2, 1);
			unlimitedAmmo = true;
			unlimitedAmmoGUI.texture = unlimitedAmmoTexture;
			//Show 100 ammo if unlimited.
			ammo = 100;
			//Update Clip value visual feedback.
			UpdateClip();
			
		}
	}
	
	public virtual void CheckThumbstick(){
		if (thumbstickControlGUI.GetComponent<GUITexture>().HitTest(fingerPos)){
			SetThumbstick();
			cameraControlScript.SetNavigate(false);
		}
	}
	
	/// <summary>
	/// Flips the thumbstick direction between 1 and -1 and saves it to PlayerPrefs, so Start
	/// restores it next time.
	/// </summary>
	public virtual void SetThumbstick(){
	
		if (regularThumbstick){
		//set the thumbstick to inverted
			audio.PlayOneShot(menuSound1, 1);
			regularThumbstick = false;
			PlayerPrefs.SetFloat("thumbstickDirection", -1 );
			cameraControlScript.thumbstickDirection = -1;
			thumbstickControlGUI.texture = invertedControlTexture;
			
		}else{
		//set the thumbstick to regular
			audio.PlayOneShot(menuSound2, 1);
			regularThumbstick = true;
			PlayerPrefs.SetFloat("thumbstickDirection", 1 );
			cameraControlScript.thumbstickDirection = 1;
			thumbstickControlGUI.texture = regularControlTexture;
		}
		

	}
	
	
	public virtual void CheckAccessories(){
	}
	
	/// <summary>
	/// Swaps the settings controls for the accessories controls and marks the accessories page
	/// open; from that page, ToggleSettings leaves the menu.
	/// </summary>
	public virtual void ChooseAccessories(){
		isAccessoriesMenu = true;

				audio.PlayOneShot(menuSound2, 1);
				//turn off settings controls
				settingsMenuGUI.enabled = false;
				slowMoGUI.enabled = false;
				unlimitedAmmoGUI.enabled = false;
				thumbstickControlGUI.enabled = false;
				
				//turn on accessories controls
				accessoriesMenuGUI.enabled = true;
				knifeAttachedGUI.enabled = true;
	}
	
	public virtual void CheckSilencer(){
	}
	
	/// <summary>
	/// Toggles the silencer flag here and on the camera control, swaps the indicator texture and
	/// shows or hides knife. Outside zoom, turning it off hides the move pad and starts
	/// ReturnCamera, and turning it on flashes the pad.
	/// </summary>
	public virtual void ToggleSilencer(){
		if (silenced){
			silenced = false;
			cameraControlScript.silenced = false;
			audio.PlayOneShot(menuSound1, 1);
			
			silencerAttachedGUI.texture = silencerDetachedTexture;
			knife.active = false;
			
			if (!zoomedIn && !zoomedOut){
			cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.HideGUI());
			StartCoroutine(ReturnCamera());}
		}else {
			silenced = true;
			cameraControlScript.silenced = true;
			audio.PlayOneShot(menuSound2, 1);
			
			silencerAttachedGUI.texture = silencerAttachedTexture;
			knife.active = true;
			
			if (!zoomedIn && !zoomedOut)
			cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.FlashGUI());
		}
	}
	
	public virtual void CheckKnife(){
	}
	
	/// <summary>
	/// Follows the same pattern as ToggleSilencer for knifeActive and uses the silencer textures
	/// for its indicator.
	/// </summary>
	public virtual void ToggleKnife(){
		if (knifeActive){
			knifeActive = false;
			cameraControlScript.knifeActive = false;
			audio.PlayOneShot(menuSound1, 1);
			
			knifeAttachedGUI.texture = silencerDetachedTexture;
			knife.active = false;
			
			if (!zoomedIn && !zoomedOut){
			cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.HideGUI());
			StartCoroutine(ReturnCamera());}
		}else {
			knifeActive = true;
			cameraControlScript.knifeActive = true;
			audio.PlayOneShot(menuSound2, 1);
			
			knifeAttachedGUI.texture = silencerAttachedTexture;
			knife.active = true;
			
			if (!zoomedIn && !zoomedOut){
			cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.FlashGUI());
			}
		}
	}

	/// <summary>
	/// Eases the camera back to originalCameraPosition over 31 steps, each covering Time.deltaTime
	/// * 25 of the remaining distance, with waits scaled by slowMoFactor.
	/// </summary>
	public virtual IEnumerator ReturnCamera(){
		for ( int i = 1 ; i < 32 ; i += 1 ){
			cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition, Time.deltaTime * 25);
			
			
			yield return new WaitForSeconds (0.016f * slowMoFactor);
		}
	}
	
	////////Other Side of Gun/////////
	
	public virtual void CheckOtherSide(){
		if (otherSideGUI.GetComponent<GUITexture>().HitTest(fingerPos) && !movingToOtherSide){
			StartCoroutine(ToggleOtherSide());
		}
	}
	
	/// <summary>
	/// Flips between the front and reverse views in two stages. It first sets offset 1.72 with a
	/// 0.175 lift so Update starts easing the camera, then waits 0.25 s (scaled), swaps the visible
	/// renderers, turns the camera yaw to 180 or 0 and sets the final offset: 3.4 for the reverse
	/// side, 0 for the front.
	/// </summary>
	public virtual IEnumerator ToggleOtherSide(){
		movingToOtherSide = true;
		
		if (viewNormal){
		viewNormal = false;
		
		viewDifferentOffset = 1.72f;
		viewHeightJumpOffset = 0.175f;
		
		yield return new WaitForSeconds (0.25f * slowMoFactor);
		
		gunFront.renderer.enabled = false;
		gunBack.renderer.enabled = true;
		slide.renderer.enabled = false;
		cover.renderer.enabled = false;
		coverOtherSide.renderer.enabled = true;
		ammoBox.renderer.enabled = false;
		ammoBoxOtherSide.renderer.enabled = true;
		
		// Re-running the current step moves the tutorial markers to the new side.
		if (isTutorialOn)
			TutorialStep(tutorialStep);
		
		int ss = 180;
		Vector3 cameraAngles = mainCamera.transform.localEulerAngles;
		cameraAngles.y = ss;
		mainCamera.transform.localEulerAngles = cameraAngles;
		
		viewDifferentOffset = 3.4f;
		viewHeightJumpOffset = 0;
		
		}else{
		viewNormal = true;
		
		viewDifferentOffset = 1.72f;
		viewHeightJumpOffset = 0.175f;
		
		yield return new WaitForSeconds (0.25f * slowMoFactor);
		
		gunFront.renderer.enabled = true;
		gunBack.renderer.enabled = false;
		slide.renderer.enabled = true;
		cover.renderer.enabled = true;
		coverOtherSide.renderer.enabled = false;
		ammoBox.renderer.enabled = true;
		ammoBoxOtherSide.renderer.enabled = false;

		if (isTutorialOn)
			TutorialStep(tutorialStep);
		
		int xc = 0;
		Vector3 cameraAngles = mainCamera.transform.localEulerAngles;
		cameraAngles.y = xc;
		mainCamera.transform.localEulerAngles = cameraAngles;
		
		viewDifferentOffset = 0;
		viewHeightJumpOffset = 0;
		}
		
	movingToOtherSide = false;
}
	/// <summary>
	/// Opens settings only when they are closed and isBusy is not set.
	/// </summary>
	public virtual void CheckSettings () {
		//check if user tapped settings button
		if (GUISettingsButton.GetComponent<GUITexture>().HitTest(fingerPos) && !isSettingsMenu && !isBusy){
			StartCoroutine(ToggleSettings());

		}
	}

	/// <summary>
	/// Closes the accessories page, closes the main settings page or opens settings, depending on
	/// the flags. StartCoroutine runs up to the yield at once, so isBusy is still set when a later
	/// CheckSettings runs for the same press, and that press cannot reopen the menu it just closed.
	/// </summary>
	public virtual IEnumerator ToggleSettings(){
		isBusy = true;
			if (isSettingsMenu){
				if (isAccessoriesMenu){
					//go back to other settings menu
					audio.PlayOneShot(menuSound1, 1);
					
				isSettingsMenu = false;
			isAccessoriesMenu = false;

				accessoriesMenuGUI.enabled = false;


				
				}
			else{
				//close the settings menu
			audio.PlayOneShot(menuSound1, 1);
			isSettingsMenu = false;
			GUISettingsButton.texture = settingsButtonInactiveGUI;
			
			settingsMenuGUI.enabled = false;

			
			topMenuGUI.enabled = false;
			
			slowMoGUI.enabled = false;
			otherSideGUI.enabled = true;
			unlimitedAmmoGUI.enabled = false;
			thumbstickControlGUI.enabled = false;
			}
			}else{
			//open the settings menu
		
			audio.PlayOneShot(menuSound2, 1);
			isSettingsMenu = true;
			GUISettingsButton.texture = settingsButtonActiveGUI;
			
			settingsMenuGUI.enabled = true;

			
			topMenuGUI.enabled = true;
			slowMoGUI.enabled = true;
			otherSideGUI.enabled = false;
			unlimitedAmmoGUI.enabled = true;
			thumbstickControlGUI.enabled = true;
			
			
			// Opening settings hides the tutorial.
			if (isTutorialOn)
				ToggleTutorialObjects();
		}
		
		yield return null;
			
			isBusy = false;
	}

		/// <summary>
		/// Any press outside the settings panel and the gun select button closes the open menu.
		/// </summary>
		public virtual void CheckCloseSettings () {
		if (!settingsMenuGUI.GetComponent<GUITexture>().HitTest(fingerPos) && isSettingsMenu && !GUIControlSelectGun.GetComponent<GUITexture>().HitTest(fingerPos)){
			StartCoroutine(ToggleSettings());
		}
		
	}
	
	////Tutorial Methods/////
	
	///////////////////////////////////////
	public virtual void CheckTutorial(){
		if (GUITutorialButton.GetComponent<GUITexture>().HitTest(fingerPos)){
			ToggleTutorialObjects();
		}
	}
	
	/// <summary>
	/// Turning the tutorial on forces normal speed, zooms out (or removes the silencer when zoomed
	/// out while silenced) and shows the current step. Turning it off hides the text and arrow at
	/// once and fades the slide and trigger markers.
	/// </summary>
	public virtual void ToggleTutorialObjects(){
		if (!isTutorialOn) {
			if (isSlowMo)
				SlowMo();
				
			GUITutorialButton.texture = tutorialButtonActiveGUI;
			isTutorialOn = true;
			tutorialText.enabled = true;
			
			if (!silenced){
				if(zoomedIn)
					StartCoroutine(Zoom());
			}else{
			if (zoomedOut){
				ToggleSilencer();
			} else if(zoomedIn){
					StartCoroutine(Zoom());
			}
			}
			
			TutorialStep(tutorialStep);
		}
		
		else {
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
	/// Eases the arrow's viewport x toward arrowDestination while step 1 shows. arrowAnimating
	/// stops TutorialStep from starting a second copy, and the lerp factor is divided by
	/// slowMoFactor to offset the smaller deltaTime in slow motion.
	/// </summary>
	public virtual IEnumerator AnimateArrow(){
	
		TutorialArrow.enabled = true;
		Transform arrowTransform;
		arrowTransform = TutorialArrow.transform;
		
		arrowAnimating = true;
		
		while (tutorialStep == 1 && isTutorialOn){
			
			Vector3 arrowPosition = arrowTransform.position;
			arrowPosition.x = Mathf.Lerp(arrowTransform.position.x, arrowDestination, Time.deltaTime * 4/slowMoFactor);
			arrowTransform.position = arrowPosition;
			
			yield return new WaitForSeconds (0.016f);
		}

		arrowAnimating = false;
	
	}
	
		
	/// <summary>
	/// Marks the trigger as held and records the tap reference, unless the press comes under 0.11 s
	/// after a release. It fires once if nothing is busy or firing.
	/// </summary>
	public virtual void CheckFireButton(){
		if (GUIFireButton.GetComponent<GUITexture>().HitTest(fingerPos)){
			if (!autoFireHold) currentTapReference = triggerTapReference;
			triggerHeldDown = true;
			GUIFireButton.texture = fireButtonActiveGUI;
			
			if (!isBusy && !isFiring){
			FireFromButton();
			}
		}
	}
	
	/// <summary>
	/// Keeps autoFireHold set for 0.11 s after each release. A press inside that window keeps the
	/// old currentTapReference, so its ConstantFireTimer finds the references unequal and does not
	/// start automatic fire.
	/// </summary>
	public virtual IEnumerator AutoFireHold(){
	autoFireHold = true;
	yield return new WaitForSeconds (0.11f);
	autoFireHold = false;
	}
	
	/// <summary>
	/// Fires if the slide is cocked (hammerSoundHasTriggered) and clicks empty otherwise, then
	/// blocks further presses for 0.2 s through triggerHold.
	/// </summary>
	public virtual void FireFromButton() {
		if (!isBusy){
				if (hammerSoundHasTriggered) {
				PrepFireGun();
				} else {audio.PlayOneShot(emptyClick);
				}
				
					if (unlimitedAmmo && needsBump){
						chambered = false;
					}
				
				StartCoroutine(triggerHold());
		}
	}
	
	/// <summary>
	/// Checks again 0.07 s (scaled) after a shot. If no release has happened since the press,
	/// CheckAutoFire fires again and starts another timer, about 14 shots per second at normal
	/// speed.
	/// </summary>
	public virtual IEnumerator ConstantFireTimer(){
	yield return new WaitForSeconds (0.07f);
	
	if (triggerTapReference == currentTapReference)
		CheckAutoFire();
		
	}
	
	/// <summary>
	/// Fires while the trigger is held and a round is chambered. Trace from ammo 1: that shot
	/// leaves 0 rounds with chambered still set; the next check fires, sees 0 and clears chambered;
	/// the check after that plays FireEmpty, uncocks the slide and starts no timer.
	/// </summary>
	public virtual void CheckAutoFire(){
	if (triggerHeldDown){
		if (chambered){
			FireGun();
			StartCoroutine(ConstantFireTimer());
			if (ammo == 0)
				chambered = false;
			if (ammo > 0){
				if (!unlimitedAmmo)
				ammo --;
				UpdateClip();
			}
			
			//Unlimited ammo mode needs special case since we force the user to bump soon after fire.
			if (unlimitedAmmo && needsBump){
				chambered = false;
			}
		}else{
		gunBody.animation.Play("FireEmpty");
		audio.PlayOneShot(letGo);
			slideCalc = 0;
			hammerSoundHasTriggered = false; //so that they can not bypass pullback by tapping.
		}
	}	
	}
	
	/// <summary>
	/// Reload is offered only after the old box has fallen offscreen.
	/// </summary>
	public virtual void CheckReloadButton(){
		if (GUIControlReload.GetComponent<GUITexture>().HitTest(fingerPos) && !ammoOnscreen){
			cameraControlScript.SetNavigate(false);
			StartCoroutine(Reload());
		}
	}
	
	/// <summary>
	/// If the lid is closed, it is opened and input is blocked for 0.6 s before ammo is zeroed and
	/// the new box appears.
	/// </summary>
	public virtual IEnumerator Reload(){
		
		if (!lidOpen){
			isBusy = true;
		StartCoroutine(OpenLid());
			yield return new WaitForSeconds (0.6f);
			isBusy = false;
		
		}
		
		// If a shot is still in progress, this half is skipped, isBusy is cleared and ammoOnscreen
		// stays false, so reload can be pressed again.
		if (!isBusy && !isFiring){
		// Ammo stays 0 until the chain is fed; feeding in Update sets it to 100.
		ammo = 0;
		gunBody.animation.Play("Reload");
		
		if (viewNormal)
			ammoBox.renderer.enabled = true;
		else
			ammoBoxOtherSide.renderer.enabled = true;
		ammoOnscreen = true;
		ammoAttached = true;
		clipIndicator.enabled = false;

		// After 1.2 s (scaled) the box counts as attached and the chain needs feeding, which
		// changes what the AmmoControl drag does.
		yield return new WaitForSeconds (1.2f);
		audio.PlayOneShot(ammoBoxAttach);
		
		ammoChainNeedsFeeding = true;
		ammoChainAttached = false;
		
		TutorialStep(6);
		
		}
		isBusy = false;
	}

	/// <summary>
	/// Refills ammo to 100 and plays the bump animation, using the top-lock variant when the slide
	/// was left back.
	/// </summary>
	public virtual IEnumerator Bump(){
		ammo = 100;
		UpdateClip();
		audio.PlayOneShot(reload3);
		
		if (!topLock){
		gunBody.animation.Rewind("Bump");
		gunBody.animation.Play("Bump");
		}else{
		gunBody.animation.Rewind("BumpToplock");
		gunBody.animation.Play("BumpToplock");
		}
		yield return new WaitForSeconds (0.3f);
	}
	
	/// <summary>
	/// lidOpen is set before any wait, so the repeated LidControl checks in SlideTouch do not start
	/// a second open. In slow motion the fast clip plays without the 0.2 s wait.
	/// </summary>
	public virtual IEnumerator OpenLid(){
		lidOpen = true;
		audio.PlayOneShot(reload1);
		
		if(!isSlowMo){
			gunBody.animation.Rewind("Open");
			gunBody.animation.Play("Open");
			yield return new WaitForSeconds (0.2f);
		}
		else{
			gunBody.animation.Rewind("FastOpen");
			gunBody.animation.Play("FastOpen");
			}
		ammoControlCollider.active = true;
		
		TutorialStep(4);
	}
	
	/// <summary>
	/// Disables the ammo collider at once, then after the close animation plays the sound and sets
	/// the tutorial to step 2 or step 1, depending on whether the slide is still cocked. lidClosing
	/// blocks repeated closes meanwhile.
	/// </summary>
	public virtual IEnumerator CloseLid(){
		lidClosing = true;
		lidOpen = false;
		
		ammoControlCollider.active = false;
		
		if(!isSlowMo){
			gunBody.animation.Rewind("Close");
			gunBody.animation.Play("Close");
			yield return new WaitForSeconds (0.4f);
			
		}else{
			gunBody.animation.Rewind("FastClose");
			gunBody.animation.Play("FastClose");
			yield return new WaitForSeconds (0.1f);
			}
		
		audio.PlayOneShot(lidClose);
		
		if (hammerSoundHasTriggered)
			TutorialStep(2);
		else
			TutorialStep(1);
		
		lidClosing = false;
	}
	
	/// <summary>
	/// Called from Update once the old box has fallen below -7.
	/// </summary>
	public virtual void GetNewAmmo(){
		audio.PlayOneShot(ammoBoxDrop);
		
		ammoBox.renderer.enabled = false;
		ammoBoxOtherSide.renderer.enabled = false;
		ammoChain.renderer.enabled = true;
		clipIndicator.enabled = true;
	}
	
	/// <summary>
	/// Raycasts up to 5 units from the press point and, when it hits TriggerControl, runs the same
	/// fire logic as the fire button. Nothing is tested during a shot's 0.2 s isFiring window.
	/// </summary>
	public virtual void CheckColliders(){
		
		if (!isFiring){
		
		Ray downRay = Camera.main.ScreenPointToRay(Input.mousePosition);
			
		RaycastHit downHit;
	
			if (Physics.Raycast (downRay, out downHit, 5)) {
				
				if (downHit.collider.name == "TriggerControl"){
				
				triggerHeldDown = true;
				cameraControlScript.SetNavigate(false);
				
				if (!autoFireHold) currentTapReference = triggerTapReference;
				
				if (!isBusy){
				if (hammerSoundHasTriggered) {
				PrepFireGun();
				} else {audio.PlayOneShot(emptyClick);
				}
				
					if (unlimitedAmmo && needsBump){
						chambered = false;
					}
				
				StartCoroutine(triggerHold());
				}
				}
			
			}
			}
		}
	
	/// <summary>
	/// With no ammo it plays a dry fire and clears the cocked flag, so a tap cannot fire again
	/// without another pull. Otherwise a cocked slide fires, starts the auto-fire timer and takes
	/// one round unless ammo is unlimited.
	/// </summary>
	public virtual void PrepFireGun(){
				if (ammo == 0){
					chambered = false;
				gunBody.animation.Play("FireEmpty");
				audio.PlayOneShot(letGo);
			slideCalc = 0;
			hammerSoundHasTriggered = false; //so that they can not bypass pullback by tapping.
				}
				
				
				if (ammo > 0 && hammerSoundHasTriggered){
					chambered = true;
					FireGun();
					StartCoroutine(ConstantFireTimer());

					if (ammo == 0)
						chambered = false;
					if (ammo > 0){
						if (!unlimitedAmmo)
						ammo --;
						UpdateClip();
					}
					
				}
	}
	
	/// <summary>
	/// Plays the fire animation and starts the belt, shell and flash effects. It leaves ammo
	/// unchanged; its callers decrement afterwards.
	/// </summary>
	public virtual void FireGun(){
		
		if (isTutorialOn && !firstBulletFired){
			firstBulletFired = false;
			StartCoroutine(FadeOut(TutorialTrigger));
		}
		
		// Firing at 0 fires the last chambered round, and the tutorial moves to the out-of-ammo
		// step.
		if (ammo == 0){
			TutorialStep(3);
		}
		gunBody.animation.Rewind("Fire");
		gunBody.animation.Play("Fire");
		

		
		StartCoroutine(AnimateBullets());
		StartCoroutine(EjectShell());
		Flash();
	}
	
	/// <summary>
	/// The ammo check runs before the caller decrements. Above 9 it flickers two belt frames. From
	/// 9 down to 1 it shows one loose round per round left after the shot: at 9 all eight Low
	/// images appear, each later shot hides one, and at 1 the last is hidden and the chain marked
	/// unloaded.
	/// </summary>
	public virtual IEnumerator AnimateBullets(){
	if (ammo > 9){
	yield return new WaitForSeconds (0.040f * slowMoFactor);
		ammoChain.renderer.enabled = false;
			
		ammoChainFrame1.renderer.enabled = true;
				yield return new WaitForSeconds (0.033f * slowMoFactor);
		ammoChainFrame1.renderer.enabled = false;
		
		ammoChainFrame2.renderer.enabled = true;
		yield return new WaitForSeconds (0.033f * slowMoFactor);
		ammoChainFrame2.renderer.enabled = false;
		
		ammoChain.renderer.enabled = true;
	}
	
	else if (ammo > 0){
	int ammoCaseNumber = ammo;
	
	switch (ammoCaseNumber){
	case 9: {
	ammoChain.renderer.enabled = false;
		ammoChainFrame1.renderer.enabled = false;
		ammoChainFrame2.renderer.enabled = false;
			ammoChainLow8.renderer.enabled = true;
			ammoChainLow7.renderer.enabled = true;
			ammoChainLow6.renderer.enabled = true;
			ammoChainLow5.renderer.enabled = true;
			ammoChainLow4.renderer.enabled = true;
			ammoChainLow3.renderer.enabled = true;
			ammoChainLow2.renderer.enabled = true;
			ammoChainLow1.renderer.enabled = true;
			break;
			}
			
	case 8: {
		ammoChain.renderer.enabled = false;
		ammoChainFrame1.renderer.enabled = false;
		ammoChainFrame2.renderer.enabled = false;
		ammoChainLow1.renderer.enabled = false;
			break;
			}
	case 7: {
			ammoChainLow2.renderer.enabled = false;
			break;
			}
	case 6: {
			ammoChainLow3.renderer.enabled = false;
			break;
			}
	case 5: {
			ammoChainLow4.renderer.enabled = false;
			break;
			}
	case 4: {
			ammoChainLow5.renderer.enabled = false;
			break;
			}
			
	case 3: {
			ammoChainLow6.renderer.enabled = false;
			break;
			}
	case 2: {
			ammoChainLow7.renderer.enabled = false;
			break;
			}
			
	case 1: {
			ammoChainLow8.renderer.enabled = false;
			ammoChainLoaded = false;
			break;
			}
			
	}
	
	}
	else{
		ammoChain.renderer.enabled = false;
		ammoChainFrame1.renderer.enabled = false;
		ammoChainFrame2.renderer.enabled = false;
		ammoChainLow8.renderer.enabled = false;
			ammoChainLow2.renderer.enabled = false;
			ammoChainLow3.renderer.enabled = false;
			ammoChainLow4.renderer.enabled = false;
			ammoChainLow5.renderer.enabled = false;
			ammoChainLow6.renderer.enabled = false;
			ammoChainLow7.renderer.enabled = false;
			
			ammoChainLoaded = false;
		}
	}
	
	
	/// <summary>
	/// After 0.07 s, takes the next pooled shell, plays its Eject animation with a random spin,
	/// then plays a landing sound on the next shell AudioSource.
	/// </summary>
	public virtual IEnumerator EjectShell(){

		yield return new WaitForSeconds (0.07f);

			GameObject ejectedShell = null;

			switch (ejectShellReference){
				case 1:{ejectedShell = shell1;break;}
				case 2:{ejectedShell = shell2;break;}
				case 3:{ejectedShell = shell3;break;}
				case 4:{ejectedShell = shell4;break;}
				case 5:{ejectedShell = shell5;break;}
				case 6:{ejectedShell = shell6;break;}
				case 7:{ejectedShell = shell7;break;}
				case 8:{ejectedShell = shell8;break;}
				}
		ejectedShell.active = true;
		ejectedShell.animation.Rewind("Eject");
		ejectedShell.animation.Play("Eject");
		
		// Integer Random.Range excludes its upper bound, so this is 0 or 1, an even choice between
		// slow and fast spin.
		int randomShellSpeed = Random.Range(0,2);
		
		if (randomShellSpeed == 0)
			StartCoroutine(ShellSpinSlow(ejectedShell));
		else
			StartCoroutine(ShellSpinFast(ejectedShell));
		
		// ejectShellReference/10 is integer division, which gives 0 for references 1 to 8, so the
		// wait is 0.6 s.
		float waitTime = 0.6f + ejectShellReference/10;
		
		// Cycles 1 to 8: 8 % 8 is 0 and becomes 1; 3 stays 3 and becomes 4.
		ejectShellReference %= 8;
		ejectShellReference ++;
		
		yield return new WaitForSeconds (waitTime);
		
		shellSoundMaker[shellSoundEmitter].Stop();
		shellSoundMaker[shellSoundEmitter].Play();
		shellSoundEmitter ++;
		
		if (shellSoundEmitter == shellSoundMaker.Length)
		shellSoundEmitter = 0;
	}
	
	/// <summary>
	/// Steps the shell material through a sprite sheet with columns 0.125 apart and rows 0.0625
	/// apart. For each column 1 to 7 it shows four rows, first the top four rows and then the next
	/// four, 56 frames spaced by animationFrameTime.
	/// </summary>
	public virtual IEnumerator ShellSpinSlow(GameObject shell){
	
	yield return new WaitForSeconds (0.02f);
	
		for (int ii = 1;ii < 8;ii ++){
			
			//frame 01
			shell.renderer.material.SetTextureOffset ("_MainTex", new Vector2 (0.125f*ii, 0) );
			yield return new WaitForSeconds (animationFrameTime);
			//frame 05
			shell.renderer.material.SetTextureOffset ("_MainTex", new Vector2 (0.125f*ii, -0.0625f) );
			yield return new WaitForSeconds (animationFrameTime);
			//frame 09
			shell.renderer.material.SetTextureOffset ("_MainTex", new Vector2 (0.125f*ii, -0.125f) );
			yield return new WaitForSeconds (animationFrameTime);
			//frame 13
			shell.renderer.material.SetTextureOffset ("_MainTex", new Vector2 (0.125f*ii,-0.1875f) );
			yield return new WaitForSeconds (animationFrameTime);
		
			}
			
			for (int jj = 1;jj < 8;jj ++){
			//frame 17
			shell.renderer.material.SetTextureOffset ("_MainTex", new Vector2 (0.125f*jj, -0.25f) );
			yield return new WaitForSeconds (animationFrameTime);
			//frame 21
			shell.renderer.material.SetTextureOffset ("_MainTex", new Vector2 (0.125f*jj, -0.3125f) );
			yield return new WaitForSeconds (animationFrameTime);
			//frame 25
			shell.renderer.material.SetTextureOffset ("_MainTex", new Vector2 (0.125f*jj, -0.375f) );
			yield return new WaitForSeconds (animationFrameTime);
			//frame 29
			shell.renderer.material.SetTextureOffset ("_MainTex", new Vector2 (0.125f*jj, -0.4375f) );
			yield return new WaitForSeconds (animationFrameTime);


			}
	}
	
	/// <summary>
	/// Uses every other row of the same sheet, covering it in 28 frames, and repeats the pass
	/// twice, also 56 frames in all.
	/// </summary>
	public virtual IEnumerator ShellSpinFast(GameObject shell){
		for (int zstillequalOundall =0; zstillequalOundall < 2; zstillequalOundall ++){
			for (int ii = 1;ii < 8;ii ++){
			//frame 01
			shell.renderer.material.SetTextureOffset ("_MainTex", new Vector2 (0.125f*ii, 0) );
			yield return new WaitForSeconds (animationFrameTime);
			//frame 09
			shell.renderer.material.SetTextureOffset ("_MainTex", new Vector2 (0.125f*ii, -0.125f) );
			yield return new WaitForSeconds (animationFrameTime);
			}
			
			for (int jj = 1;jj < 8;jj ++){
			//frame 17
			shell.renderer.material.SetTextureOffset ("_MainTex", new Vector2 (0.125f*jj, -0.25f) );
			yield return new WaitForSeconds (animationFrameTime);
			//frame 25
			shell.renderer.material.SetTextureOffset ("_MainTex", new Vector2 (0.125f*jj, -0.375f) );
			yield return new WaitForSeconds (animationFrameTime);
			
			}
		}
	}
	
	///////////MAGAZINE UPDATE//////////
	
	public virtual void UpdateClip(){
	}
	
	/// <summary>
	/// A silenced shot only plays the silenced sound. Otherwise the muzzle flash restarts from its
	/// first frame, and the shot plays on the next soundMaker source; with three sources, shots use
	/// 0, 1, 2, 0.
	/// </summary>
	public virtual void Flash(){
	if (silenced)
	audio.PlayOneShot(silencedGunShot);
	else{
	
	newMuzzleFlash.active = true;
	newMuzzleAnimationScript.animationIndex = 0;
	
	soundMaker[soundEmitter].Stop();
    soundMaker[soundEmitter].Play();
    soundEmitter ++;
    
    if (soundEmitter == soundMaker.Length)
    soundEmitter = 0;
	}
	}
	
	
	/// <summary>
	/// Ejects an unfired round when a chambered slide is pulled back. It uses the bullet pool with
	/// the shared ejectShellReference counter and plays the full-round sound after 0.6 s.
	/// </summary>
	public virtual IEnumerator EjectBullet(){

			GameObject ejectedShell = null;

			switch (ejectShellReference){
				case 1:{ejectedShell = bullet1;break;}
				case 2:{ejectedShell = bullet2;break;}
				case 3:{ejectedShell = bullet3;break;}
				case 4:{ejectedShell = bullet4;break;}
				case 5:{ejectedShell = bullet5;break;}
				case 6:{ejectedShell = bullet6;break;}
				case 7:{ejectedShell = bullet7;break;}
				case 8:{ejectedShell = bullet8;break;}
				}
		ejectedShell.active = true;
		ejectedShell.animation.Rewind("Eject");
		ejectedShell.animation.Play("Eject");

		int randomShellSpeed = Random.Range(0,2);
		if (randomShellSpeed == 0)
			StartCoroutine(ShellSpinSlow(ejectedShell));
		else
			StartCoroutine(ShellSpinFast(ejectedShell));
		
		float waitTime = 0.6f + ejectShellReference/10;
		
		ejectShellReference %= 8;
		ejectShellReference ++;
		
		yield return new WaitForSeconds (waitTime);
		
		audio.PlayOneShot(shellFull);
	
	}
	
	/// <summary>
	/// Holds isFiring for 0.2 s (scaled) after each trigger press, blocking another press, the
	/// trigger raycast and shake fire; the ConstantFireTimer chain does not check it.
	/// </summary>
	public virtual IEnumerator triggerHold() {
	        isFiring=true;
	        yield return new WaitForSeconds(0.2f);
	        isFiring=false;
	}
	
	////////////GUI FUNCTIONS//////
	public virtual void CheckSlide(){
	}
	
	public virtual void ToggleFilteredTexture(){
	}
	
	
	
	
	///////////////START OF SLIDING LOGIC///////////////////////
	//if the trigger is already sliding you can not slide again
public virtual void SlideTouch(){
		// One 5-unit raycast per frame decides which drag control is under the finger. Each
		// control keeps its own touched flag and start point until release, and nothing responds
		// while isBusy.
		Ray swipeRay = Camera.main.ScreenPointToRay(Input.mousePosition);
		RaycastHit swipeHit;
	
			if ((Physics.Raycast  (swipeRay, out swipeHit, 5)) && (!isBusy)) {
				
			if (swipeHit.collider.name == "SlideControl" && !movingToOtherSide) {
				cameraControlScript.SetNavigate(false);
				// The first hit of a drag records its start, so movement is relative and the
				// finger can start anywhere on the control.
				if (!slideOffsetCalc){
					slideOffset = swipeHit.point.x;
					slideOffsetCalc = true;
				}
				//Get hit.point.x so that user can start from center.
				//movement is relative, not absolute
				slideCalc = (slideReturnPosition + swipeHit.point.x-slideOffset);
				// The slide follows only while strictly between -0.169 and rest; outside that
				// range it stays put, and Update does the snapping.
				if (!(slideCalc <= -0.169f) && !(slideCalc >= slideReturnPosition)){
					
					Vector3 slidePosition = slide.transform.position;
					slidePosition.x = slideCalc;
					slide.transform.position = slidePosition;
				}
				userSliding = true;
				
			gunBody.animation.wrapMode = WrapMode.Once;
			}
			
			if (swipeHit.collider.name == "LidControl"){
				
				if (!lidControlTouched){
					lidControlOriginalPosition.x = swipeHit.point.x;
					lidControlOriginalPosition.y = swipeHit.point.y;
					lidControlTouched = true;
				}
				
				lidControlCurrentPosition.x = swipeHit.point.x;
				lidControlCurrentPosition.y = swipeHit.point.y;
				
				// Moving more than 0.05 up from the start opens the lid; moving more than 0.05
				// down or left closes it.
				if (!(lidControlCurrentPosition.y <= lidControlOriginalPosition.y + 0.05f) && !lidOpen){
					StartCoroutine(OpenLid());
				}
				
				if (!(lidControlCurrentPosition.y >= lidControlOriginalPosition.y - 0.05f) && lidOpen && !lidClosing){
				StartCoroutine(CloseLid());
				}
				
				if (!(lidControlCurrentPosition.x >= lidControlOriginalPosition.x - 0.05f) && lidOpen && !lidClosing){
				StartCoroutine(CloseLid());
				}
				
			}
			
			
			// The ammo drag is ignored once a lid drag has begun in the same touch.
			if (swipeHit.collider.name == "AmmoControl" && !lidControlTouched){
				
				if (!ammoControlTouched){
					
					ammoControlTouched = true;
					ammoControlOriginalPosition = swipeHit.point.y;
					
					//Deactivate other controls to prevent conflicts
					gunBodyColliders.SetActiveRecursively(false);
				}
				
				ammoControlCurrentPosition = swipeHit.point.y;
				// Trace: a start y of 1.00 and a current y of 1.09 give 0.9, past the 0.8 removal
				// threshold.
				ammoControlOffset = (ammoControlCurrentPosition - ammoControlOriginalPosition)*10;
				
				if (ammoAttached){
					if (!ammoChainNeedsFeeding){
					//Ammo is attached to gun.					
						if (!(ammoControlOffset <= 0)){
							//Swipe Down
							Vector3 ammoPosition = ammoTransform.localPosition;
							ammoPosition.y = ammoCrateReturnPosition + ammoControlOffset;
							ammoTransform.localPosition = ammoPosition;
							
							
							// With more than nine rounds, the belt is drawn down by twice the
							// offset until it reaches the box position; with one to nine, the
							// loose rounds are hidden. Either way the chain is marked unloaded.
							if (ammo > 0){
							if (ammo > 9){
							
							if (!(ammoChainTransform.localPosition.y < ammoChainBoxPosition)){
								Vector3 chainPosition = ammoChainTransform.localPosition;
								chainPosition.y = ammoChainFeedPosition - (ammoControlOffset*2);
								ammoChainTransform.localPosition = chainPosition;
							}
							
							if (ammoChainLoaded)
								ammoChainLoaded = false;
							}
							
							
							else{
								ammoChainLow8.renderer.enabled = false;
								ammoChainLow7.renderer.enabled = false;
								ammoChainLow6.renderer.enabled = false;
								ammoChainLow5.renderer.enabled = false;
								ammoChainLow4.renderer.enabled = false;
								ammoChainLow3.renderer.enabled = false;
								ammoChainLow2.renderer.enabled = false;
								ammoChainLow1.renderer.enabled = false;
								
							if (ammoChainLoaded)
								ammoChainLoaded = false;
						}
						
						}
						}
						
						//Remove Ammo Box, Swipe up.
						if (!(ammoControlOffset <= (0.8f))&& ammoAttached){
							ammoAttached = false;
							chambered = false;
							ammo = 0;
							audio.PlayOneShot(ammoBoxAttach);
						}
					}else{
					
					//Ammo Chain is not attached to gun
						if (!(ammoControlOffset < 0)){
							//Swipe Down
							if (!(ammoControlOffset <= 0.1f) && ammoChainInBox)
							ammoChainInBox = false;
							
							Vector3 chainPosition = ammoChainTransform.localPosition;
							chainPosition.y = ammoChainBoxPosition + ammoControlOffset;
							ammoChainTransform.localPosition = chainPosition;
							
							// The 0.38 and 0.37 thresholds differ so the lifted flag does not
							// flicker while the chain sits at the boundary.
							if (!(ammoChainBoxPosition + ammoControlOffset <= 0.38f) && !ammoChainLiftedAboveGun){
								ammoChainLiftedAboveGun = true;
								ammoChainBottom.renderer.enabled = true;
							}
							
							if (!(ammoChainBoxPosition + ammoControlOffset >= 0.37f) && ammoChainLiftedAboveGun){
								ammoChainLiftedAboveGun = false;
								ammoChainBottom.renderer.enabled = false;
							}
						}
						
					}
					
				}else{
				//Ammo is detached from gun (possibly onscreen)
					if (ammoOnscreen){
						Vector3 ammoPosition = ammoTransform.localPosition;
						ammoPosition.y = ammoCrateReturnPosition + ammoControlOffset;
						ammoTransform.localPosition = ammoPosition;
					}
					
					}
				}
			
			}
			
}

/// <summary>
/// Stores the step and shows its text. Step 1 places the slide marker and arrow for the current
/// side and starts the arrow, step 2 places the trigger marker, and later steps fade all markers.
/// Markers are shown only while the tutorial is on, but steps 4 to 7 fade them either way.
/// </summary>
public virtual void TutorialStep(int newStep){
	tutorialStep = newStep;
	
	switch (tutorialStep){
		case 1:{
			tutorialText.texture = tutorialStep1;
		
			if (viewNormal){
				TutorialSlide.transform.position = new Vector3(0.46f,0.54f,0);
				TutorialArrow.transform.position = new Vector3(0.32f,0.46f,0);
				
				// A negative x scale mirrors the arrow on the reverse side.
				Vector3 arrowScale = TutorialArrow.transform.localScale;
				arrowScale.x = 0.0652f;
				TutorialArrow.transform.localScale = arrowScale;
				arrowDestination = 0.096f;
				
				
			}else{
				TutorialSlide.transform.position = new Vector3(0.52f,0.54f,0);
				TutorialArrow.transform.position = new Vector3(0.55f,0.46f,0);
				Vector3 arrowScale = TutorialArrow.transform.localScale;
				arrowScale.x = -0.0652f;
				TutorialArrow.transform.localScale = arrowScale;
				arrowDestination = 0.76f;
			}
			
			if (isTutorialOn){
				if (!TutorialSlide.enabled)
					StartCoroutine(FadeIn(TutorialSlide));
					
				if (!TutorialArrow.enabled)
					StartCoroutine(FadeIn(TutorialArrow));
					
				if (!arrowAnimating)
					StartCoroutine(AnimateArrow());
			
				if (TutorialTrigger.enabled)
				StartCoroutine(FadeOut(TutorialTrigger));
			
			}
			break;
		}
		
		
		
		case 2:{
			tutorialText.texture = tutorialStep2;
			
			
			if (viewNormal)
				TutorialTrigger.transform.position = new Vector3(0.3896f,0.3885f,0);
			else
				TutorialTrigger.transform.position = new Vector3(0.6035f,0.3885f,0);
			
			if (isTutorialOn){
			
				if (!TutorialTrigger.enabled)
					StartCoroutine(FadeIn(TutorialTrigger));

				if (TutorialArrow.enabled)
				StartCoroutine(FadeOut(TutorialArrow));
					
				if (TutorialSlide.enabled)
					StartCoroutine(FadeOut(TutorialSlide));
			
			}
			break;
		}
		
		case 3:{
			tutorialText.texture = tutorialStep3;
			
			if (isTutorialOn){
				
				if (TutorialArrow.enabled)
					StartCoroutine(FadeOut(TutorialArrow));
			
				if (TutorialSlide.enabled)
					StartCoroutine(FadeOut(TutorialSlide));
	
				if (TutorialTrigger.enabled)
				StartCoroutine(FadeOut(TutorialTrigger));
				
			}
			break;
		}
		
		case 4:{
			tutorialText.texture = tutorialStep4;
			
			
			if (TutorialArrow.enabled)
					StartCoroutine(FadeOut(TutorialArrow));
			
				if (TutorialSlide.enabled)
					StartCoroutine(FadeOut(TutorialSlide));
	
				if (TutorialTrigger.enabled)
				StartCoroutine(FadeOut(TutorialTrigger));
			
			break;
		}
		
		case 5:{
			tutorialText.texture = tutorialStep5;
			
			if (TutorialArrow.enabled)
					StartCoroutine(FadeOut(TutorialArrow));
			
				if (TutorialSlide.enabled)
					StartCoroutine(FadeOut(TutorialSlide));
	
				if (TutorialTrigger.enabled)
				StartCoroutine(FadeOut(TutorialTrigger));
			
			break;
		}
		
		case 6:{
			tutorialText.texture = tutorialStep6;
			
			if (TutorialArrow.enabled)
					StartCoroutine(FadeOut(TutorialArrow));
			
				if (TutorialSlide.enabled)
					StartCoroutine(FadeOut(TutorialSlide));
	
				if (TutorialTrigger.enabled)
				StartCoroutine(FadeOut(TutorialTrigger));
			
			break;
		}
		
		case 7:{
			tutorialText.texture = tutorialStep7;
			
			if (TutorialArrow.enabled)
					StartCoroutine(FadeOut(TutorialArrow));
			
				if (TutorialSlide.enabled)
					StartCoroutine(FadeOut(TutorialSlide));
	
				if (TutorialTrigger.enabled)
				StartCoroutine(FadeOut(TutorialTrigger));
			
			break;
		}
	}
}

/// <summary>
/// Shows the texture at alpha 0, raises alpha by 0.025 per frame to 0.5 over about 20 frames, then
/// sets exactly 0.5.
/// </summary>
public virtual IEnumerator FadeIn(GUITexture fadeIn){
	float fadeInIndex;
	Color fadeColor = fadeIn.color;
	fadeColor.a = 0;
	fadeIn.color = fadeColor;
	fadeIn.enabled = true;
	for (fadeInIndex = 0; fadeInIndex < 0.5f ; fadeInIndex += 0.025f){
		fadeColor = fadeIn.color;
		fadeColor.a = fadeInIndex;
		fadeIn.color = fadeColor;
		yield return null;
	}
	fadeColor = fadeIn.color;
	fadeColor.a = 0.5f;
	fadeIn.color = fadeColor;
}

/// <summary>
/// Lowers alpha from 0.5 by 0.025 per frame, disables the texture, then resets alpha to 0.5 so a
/// later plain enable shows it at its usual strength.
/// </summary>
public virtual IEnumerator FadeOut(GUITexture fadeOut){
	float fadeOutIndex;
	Color fadeColor;
	for (fadeOutIndex = 0.5f; fadeOutIndex > 0 ; fadeOutIndex -= 0.025f){
		fadeColor = fadeOut.color;
		fadeColor.a = fadeOutIndex;
		fadeOut.color = fadeColor;
		
		yield return null;
	}
	fadeOut.enabled = false;
	fadeColor = fadeOut.color;
	fadeColor.a = 0.5f;
	fadeOut.color = fadeColor;
}

/// <summary>
/// Finds the camera control and muzzle flash animation scripts that other methods read through
/// these fields, and hides the muzzle flash.
/// </summary>
public virtual void Main (){
cameraControlScript = mainCamera.GetComponent(typeof(M249CameraControl)) as M249CameraControl;
		
		newMuzzleAnimationScript = newMuzzleFlash.GetComponent(typeof(AnimatedTextureUV)) as AnimatedTextureUV;
		
		newMuzzleFlash.active = false;
}
}
