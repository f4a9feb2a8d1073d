/*
 * Drives an interactive pistol model: touches, hardware keys and device shakes are turned into
 * slide, trigger, decocker and hammer movements, firing, reloading, camera zoom, side switching, a
 * settings menu and a step-by-step tutorial overlay. Update reads the pointer each frame; a press
 * routes to Check* hit tests and raycasts, holding drags parts through SlideTouch, and release
 * settles the slide, trigger and hammer. Shared flags such as chambered, isCocked, decockerUp,
 * topLock, needsBump, isBusy and isFiring gate which actions may run. Timed sequences run as
 * coroutines and use slowMoFactor so their real-time length stays the same in slow motion.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class MakarovConstructor : MonoBehaviour {
	
	/// <summary>
	/// Animation host for every gun clip used here (HammerBack, Fire, Reload, Bump and so on); its
	/// wrapMode is switched between ClampForever and Once while parts are dragged.
	/// </summary>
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
	private Vector3 fingerPos;
	public bool firstTouch;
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
	/// Current tutorial stage from 1 to 6; TutorialStep sets it and AnimateArrow keeps running only
	/// while it is 1.
	/// </summary>
	public int tutorialStep = 1;
	public bool isTutorialOn;
	public bool arrowAnimating;
	public float arrowDestination;
	public bool firstBulletFired;
	public bool isCocked;
	public Transform cameraTransform;
	public GUITexture clipIndicator;
	/// <summary>
	/// Clip indicator textures shown while a reloaded magazine still needs a bump; the Reverse one
	/// is used when viewing the other side, where the indicator is mirrored.
	/// </summary>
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
	/// <summary>
	/// Screen coordinates of the last press and release, truncated to whole pixels.
	/// </summary>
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
	public AudioClip safety;
	public AudioClip hammerBack;
	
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
	/// <summary>
	/// True while the camera looks at the front side; ToggleOtherSide flips it and most renderer
	/// and tutorial positions depend on it.
	/// </summary>
	public bool viewNormal = true;
	/// <summary>
	/// Extra camera z and y offsets added to originalCameraPosition; Update and the zoom coroutines
	/// lerp the camera toward them.
	/// </summary>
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
	/// <summary>
	/// Set when the last round fires and the slide locks back; it changes the reload and bump clips
	/// and offsets slide dragging by topLockOffset.
	/// </summary>
	public bool topLock;
	
	public int ammo = 15;
	public int zoomDirection;
	public int zoomPivot;
	/// <summary>
	/// 1-based indexes into the six pooled ejected shells and bullets; they cycle 1 to 6.
	/// </summary>
	public int ejectShellReference = 1;
	public int ejectBulletReference = 1;
	
	public float slideOffset;
	public float slideCalc;
	public float slideReturnPosition;
	public float releaseReturnPosition;
	
	
	public float triggerOffset;
	public float triggerCalc;
	public float triggerReturnPosition;
	public float localTriggerReturnPosition;

	/// <summary>
	/// 1 at normal speed and .25 in slow motion, matching Time.timeScale; waits and lerp rates are
	/// multiplied or divided by it to keep real-time durations constant.
	/// </summary>
	public float slowMoFactor;
	
	public float inputAcceleration;
	/// <summary>
	/// Low-pass filtered accelerometer axes that FixedUpdate uses as a baseline for shake
	/// detection.
	/// </summary>
	public float myAccelerometer1;
	public float myAccelerometer2;
	public float myAccelerometer3;
	
	/// <summary>
	/// Time of the last detected shake, used to ignore further shakes for half a second.
	/// </summary>
	public float lastTime;
	
	/// <summary>
	/// Slide distance subtracted from drag positions while topLock is set, so a drag starts from
	/// the locked-back slide.
	/// </summary>
	public float topLockOffset;
	
	/// <summary>
	/// Delay between sprite-sheet frames in ShellSpin and BulletSpin; SlowMo sets it to .008 or
	/// .020.
	/// </summary>
	public float animationFrameTime = 0.016f;
	
	public Vector3 originalCameraPosition;
	
	public MakarovCameraControl cameraControlScript;
	public AnimatedTextureUV newMuzzleAnimationScript;
	
	public bool decockerTouched;
	public float decockerTouchPosition;
	public bool decockerUp;
	public float decockerOffset;
	/// <summary>
	/// Decocker angle in degrees after clamping, and the angle saved at the last release so the
	/// next drag continues from it.
	/// </summary>
	public float decockerRotation;
	public float lastDecockerRotation;
	public bool hammerTouched;
	public float hammerTouchPosition;
	/// <summary>
	/// Set when the hammer is cocked by hand while the decocker is down; the next release then
	/// drops the hammer through ReleaseHammer.
	/// </summary>
	public bool releaseHammerOnUp;
	public float speed = 5;
	public Vector3 swipeVector = Vector3.zero;
	public float deceleration = 0.8f;

	/// <summary>
	/// Pool of six shell objects reused in turn by EjectShell; the six bullet objects below serve
	/// EjectBullet the same way.
	/// </summary>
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
	/// Ends the Flurry analytics session on pause, letting it be continued within 120000 ms (two
	/// minutes), and starts a session again on resume.
	/// </summary>
	public virtual void OnApplicationPause(bool paused){
		if (paused == true){
			FlurryAndroid.setContinueSessionMillis(120000L);
			FlurryAndroid.onEndSession();
		}
		else {
			FlurryAndroid.onStartSession("YOUR_FLURRY_API_KEY");
		}
	}
	
	public virtual void Start () {
	
		FlurryAndroid.onPageView();
		FlurryAndroid.logEvent("Launched Gun - Makarov", false);
		// Every camera offset and zoom target is measured from this starting position.
		originalCameraPosition = mainCamera.transform.position;
		
		slowMoGUI.texture = fastMo2DTexture;
		// The magazine starts with 8 rounds and nothing chambered, so the slide must be racked
		// before the first shot.
		ammo = 8;
		unlimitedAmmo = false;
		userSliding = false;
		triggerSliding = false;
		triggerPulledBack = false;
		
		// ClampForever holds each gun clip on its last frame, so parts stay where the animation
		// left them.
		gunBody.animation.wrapMode = WrapMode.ClampForever;
		
		// Stores the rest positions of the slide, trigger, clip release and decocker; later drags
		// and snaps are measured against these.
		cacheReturnPosition();
		cameraTransform = mainCamera.transform;
		isSettingsMenu = false;
		settingsMenuGUI.enabled = false;
		slowMoGUI.enabled = false;
		unlimitedAmmoGUI.enabled = false;
		thumbstickControlGUI.enabled = false;
		
		// PlayerPrefs.GetFloat returns 0 when the key was never saved, so a first run falls into
		// the regular branch; only a stored -1 selects inverted control.
		float readThumbstick = PlayerPrefs.GetFloat("thumbstickDirection");
		if (readThumbstick == -1f){
			cameraControlScript.thumbstickDirection = -1f;
			thumbstickControlGUI.texture = invertedControlTexture;
			regularThumbstick = false;
		}
		else{
			cameraControlScript.thumbstickDirection = 1f;
			thumbstickControlGUI.texture = regularControlTexture;
			regularThumbstick = true;
		}
		
		animationFrameTime = .016f;

		// Parenting the muzzle flash to the front body makes it follow the gun.
		newMuzzleFlash.transform.parent = gunFront.transform;
		
		Time.timeScale = 1;
		slowMoFactor = 1;
		}
	
	public virtual void cacheReturnPosition(){
		releaseReturnPosition = clipRelease.transform.localPosition.y;
		slideReturnPosition = slide.transform.position.x;
		localTriggerReturnPosition = trigger.transform.localPosition.x;
		triggerReturnPosition = trigger.transform.position.x;
		lastDecockerRotation = decocker.transform.localEulerAngles.z;
		}
		
	public virtual void FixedUpdate (){
		// Exponential low-pass filter with weight 0.1 per physics step; subtracting it from the
		// raw reading below leaves only sudden changes.
		myAccelerometer1 = Input.acceleration.x * 0.1f + myAccelerometer1 * 0.9f;
		myAccelerometer2 = Input.acceleration.y * 0.1f + myAccelerometer2 * 0.9f;
		myAccelerometer3 = Input.acceleration.z * 0.1f + myAccelerometer3 * 0.9f;
		
       	float deltaX = Input.acceleration.x - myAccelerometer1;
       	float deltaY = Input.acceleration.y - myAccelerometer2;
       	float deltaZ = Input.acceleration.z - myAccelerometer3;

       	// Magnitude of the high-passed acceleration; for example raw (0, -1, 2.5) against a
       	// baseline of (0, -1, 0) gives 2.5, which passes the 2.2 threshold.
       	float shakeVariable = Mathf.Sqrt(deltaX * deltaX + deltaY * deltaY + deltaZ * deltaZ);

	   	// A shake either bumps a waiting magazine or fires, never both, and lastTime is updated
	   	// even when neither action is allowed, so the half-second lockout still applies.
	   	if ((shakeVariable >= 2.2f) && Time.time > lastTime + .5f) {
	   		if (!needsBump && !isFiring && !isBusy) FireFromButton();
	   		if (needsBump){		
	   			needsBump = false;
	   			Bump();
	   		}
	   	lastTime = Time.time;
		}
	}

	public virtual void Update(){
	if(zoomedIn == false){
		if(zoomedOut == false){
			// With the normal view the camera eases toward the current side offsets, and while
			// zoomedOut toward an x offset of .23. A factor of deltaTime*25/slowMoFactor keeps the
			// pace fixed: at 60 fps it is about .42 per frame, and in slow motion deltaTime
			// shrinks to a quarter and the division by .25 restores .42.
			if(!silenced) if(mainCamera.transform.position != originalCameraPosition + new Vector3(0,0,viewDifferentOffset)) cameraTransform.position = 
				Vector3.Lerp(cameraTransform.position, originalCameraPosition + new Vector3(0,viewHeightJumpOffset,viewDifferentOffset), Time.deltaTime * 25 / slowMoFactor);
			} else {
			if(mainCamera.transform.position != originalCameraPosition + new Vector3(.23f,0,viewDifferentOffset)) cameraTransform.position = 
				Vector3.Lerp(cameraTransform.position, originalCameraPosition + new Vector3(.23f,viewHeightJumpOffset,viewDifferentOffset), Time.deltaTime * 25 / slowMoFactor);
			}
		} else {
		// When zoomed in only z follows the side offset, leaving x and y where the zoom coroutine
		// placed them.
		if(mainCamera.transform.position.z != originalCameraPosition.z + viewDifferentOffset){
			float newTransform = Mathf.Lerp(cameraTransform.position.z, originalCameraPosition.z + viewDifferentOffset, Time.deltaTime * 25 / slowMoFactor);
			Vector3 newTransform2 = cameraTransform.position;
			newTransform2.z = newTransform;
			cameraTransform.position = newTransform2;
		}
	}
		
		// Keys and pointer input are ignored until firstTouch is set by the first release, so the
		// tap that started the scene does nothing.
		if(Input.GetKeyUp (KeyCode.Escape))	{
			if(firstTouch){
			Time.timeScale = 1;
			PlayerPrefs.SetString("LoadLevel", "GunSelection3");
			audio.PlayOneShot(menuSound1);
			
			Application.LoadLevel("Loading");
			}
		}
		
		if(Input.GetKeyUp (KeyCode.Menu))	{
		if(firstTouch){
		audio.PlayOneShot(menuSound1);
		StartCoroutine(ToggleSettings());
		}
		}
		
		// A drag of the slide past -.165 counts as a full pull. It snaps the slide to its end at
		// -.168, cocks the hammer and ejects any chambered round. hammerSoundHasTriggered keeps
		// this to once per drag.
		if(userSliding == true && slideCalc < -.165f && !hammerSoundHasTriggered){
			isCocked = true;
			if(decockerUp) gunBody.animation.Play("HammerBack");
			float x = -.168f;
			Vector3 newTransform = slide.transform.position;
			newTransform.x = x;
			slide.transform.position = newTransform;
			audio.PlayOneShot(pullBack);
			hammerSoundHasTriggered = true;
			
			if(ammo > 0) TutorialStep(2);
			else TutorialStep(4);
			
			// A chambered round is thrown out unfired; chambered itself is settled on release.
			if(chambered && !isFiring) StartCoroutine(EjectBullet());
		}

	if(Input.GetMouseButtonDown(0)){
		if(firstTouch){
		
    		// The press position is stored in fingerPos, which every Check* hit test uses.
    		downX = (int)Input.mousePosition.x;
   			downY = (int)Input.mousePosition.y;
   			
   			fingerPos = Input.mousePosition;
		
			// Outside the settings menu, the buttons are tested first and then the gun colliders.
			// Inside the menu only menu controls are tested, with the accessories panel offering a
			// smaller set.
			if(!isSettingsMenu){
			CheckTutorial();
			CheckOtherSide();
			CheckZoom();
			CheckSettings();
			CheckFireButton();
			CheckReloadButton();
			
			CheckColliders();
			} else{
			if(isAccessoriesMenu){
			CheckSettings();
			CheckCloseSettings();
			CheckBackToGunSelection();
			} else {
			CheckSlowMo();
			CheckLimitedAmmo();
			CheckThumbstick();
			CheckCloseSettings();
			CheckSettings();
			CheckBackToGunSelection();
			}
			}
		}
	}
	
	if(Input.GetMouseButtonUp(0)){
	if(firstTouch){
	upX = (int)Input.mousePosition.x;
   	upY = (int)Input.mousePosition.y;
   	// Releasing the pointer always re-enables camera navigation that button and part handlers
   	// switched off on press.
   	cameraControlScript.SetNavigate(true);
   	
	GUIFireButton.texture = fireButtonInactiveGUI;

	if(!isSettingsMenu){
		if(userSliding == true){
		
			// Release sound volume scales with how far the slide was pulled, capped at .08:
			// slideCalc -.04 gives .04/.08 = .5.
			float letGoVolume = -slideCalc;
			letGoVolume = Mathf.Clamp(letGoVolume,0,.08f);
			letGoVolume /= .08f;
			userSliding = false;
			audio.PlayOneShot(letGo, letGoVolume);
			topLock = false;
			topLockOffset = 0;
			// After a full pull the slide feeds a round from the magazine if any is left,
			// decrementing ammo, and animates home; otherwise it is snapped straight back without
			// chambering.
			if(hammerSoundHasTriggered){
				if(ammo == 0) chambered = false;
				if(ammo > 0){
					chambered = true;
					ammo --;
					UpdateClip();
					if(decockerUp) TutorialStep(3);
					else TutorialStep(6);
					}
				
				StartCoroutine(ReturnSlide());
				
				
				hammerSoundHasTriggered = false;
			} else {
				hammerSoundHasTriggered = false;
				slideOffsetCalc = false;
				
				Vector3 newTransform2 = slide.transform.position;
				newTransform2.x = slideReturnPosition;
				slide.transform.position = newTransform2;
				// Decocker and hammer colliders were turned off while the slide was dragged, so
				// raycasts could not land on them, and are restored here.
				decockerControlCollider.active = true;
				hammerControlCollider.active = true;
				}
		 }
		
		triggerOffsetCalc = false;
		triggerPulledBack = false;
		decockerTouched = false;
		hammerTouched = false;
		// Saving the angle now makes the next decocker drag start from where this one left off.
		lastDecockerRotation = decocker.transform.localEulerAngles.z;
			if(releaseHammerOnUp) StartCoroutine(ReleaseHammer());
		
		gunBody.animation.wrapMode = WrapMode.ClampForever;
		
		
		// Trigger returns to rest on every release; triggerPulledBack was reset above so the next
		// pull can fire again.
		Vector3 newTransform = trigger.transform.localPosition;
		newTransform.x = localTriggerReturnPosition;
		trigger.transform.localPosition = newTransform;
		}
		
	} else {
	firstTouch = true;
	}
	}

if(Input.GetMouseButton(0) && firstTouch){
	mouseX = (int)Input.mousePosition.x;
   	mouseY = (int)Input.mousePosition.y;
   	
	if(!isSettingsMenu){
	if(!slideHold) SlideTouch();
	}
   	}
}

	public virtual IEnumerator ReturnSlide () {
		// The magazine's top round is shown while the slide closes, then hidden if a round went
		// into the chamber.
		if(ammo > 0) magazineBullet.renderer.enabled = true;
		slideOffsetCalc = false;
		gunBody.animation.Play("SlideReturn");
		// Multiplying by slowMoFactor cancels the scaled wait: in slow motion .1*.25 = .025 game
		// seconds, which is .1 real seconds at timeScale .25.
		yield return new WaitForSeconds(.1f * slowMoFactor);
		Vector3 newTransform2 = slide.transform.position;
		newTransform2.x = slideReturnPosition;
		slide.transform.position = newTransform2;
		// Colliders are restored only after the return clip has had time to play.
		if(chambered) magazineBullet.renderer.enabled = false;
		decockerControlCollider.active = true;
		hammerControlCollider.active = true;
	}
	
	public virtual void CheckBackToGunSelection(){
			// Leaves the scene through the Loading level, passing the target scene name in
			// PlayerPrefs; timeScale is reset first so slow motion does not carry over.
			if(GUIControlSelectGun.guiTexture.HitTest(fingerPos)){
			Time.timeScale = 1;
			
			PlayerPrefs.SetString("LoadLevel", "GunSelection3");
			audio.PlayOneShot(menuSound1);
			
			Application.LoadLevel("Loading");
			}
		}
	
	public virtual void CheckZoom(){
		// The zooming flag stops a second zoom from starting while one is still animating.
		if(GUIZoomButton.guiTexture.HitTest(fingerPos) && !zooming){
			StartCoroutine(Zoom());
			cameraControlScript.SetNavigate(false);
			}
		}
	
	/// <summary>
	/// Cycles the camera through three states: normal, zoomedIn and zoomedOut. Normal goes to
	/// zoomedIn; zoomedIn returns to normal, or to zoomedOut when silenced; zoomedOut returns to
	/// normal. Each branch steps the field of view one degree per .016 real seconds, then sets an
	/// exact final value.
	/// </summary>
	public virtual IEnumerator Zoom () {
		if(zoomedOut){
			zooming = true;
			zoomedOut = false;
			cameraControlScript.zoomedOut = false;
			GUIZoomButton.texture = zoomButtonInactiveGUI;
			if(silenced) cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.FlashGUI());
			SetFilteredTexture(unfilteredTexture);
			// Starts at 27.75 and steps down while above 19, so 9 frames (27.75 to 19.75) before
			// settling at 18.25.
			for (float i = 27.75f; i > 19; i -= 1){
				mainCamera.fieldOfView = i;
				cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition + new Vector3(0,0,viewDifferentOffset), Time.deltaTime * 25 / slowMoFactor);
				yield return new WaitForSeconds(.016f * slowMoFactor);
			}
			mainCamera.fieldOfView = 18.25f;
			zooming = false;
			} else if(zoomedIn){
			
			if(silenced){
			
			zooming = true;
			zoomedIn = false;
			zoomedOut = true;
			cameraControlScript.zoomedIn = false;
			cameraControlScript.zoomedOut = true;
			cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.HideGUI());
			GUIZoomButton.texture = zoomButtonInactiveGUI;
			
			// Wide zoomed-out view uses the filtered texture set; returning to normal restores the
			// unfiltered one.
			SetFilteredTexture(filtered512);
			for (float i2 = 9; i2 < 27; i2 += 1){
				mainCamera.fieldOfView = i2;
				cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition + new Vector3(.23f,0,viewDifferentOffset), Time.deltaTime * 25 / slowMoFactor);
				yield return new WaitForSeconds(.016f * slowMoFactor);
			}
			mainCamera.fieldOfView = 27.75f;
			zooming = false;
			} else {
			zooming = true;
			zoomedIn = false;
			cameraControlScript.zoomedIn = false;
			cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.HideGUI());
			GUIZoomButton.texture = zoomButtonInactiveGUI;
			for (float i3 = 9; i3 < 18; i3 += 1){
				mainCamera.fieldOfView = i3;
				yield return new WaitForSeconds(.016f * slowMoFactor);
			}
			mainCamera.fieldOfView = 18.25f;
			zooming = false;
			
			}
			} else {
			if(isTutorialOn) ToggleTutorialObjects();
			
			zooming = true;
			zoomedIn = true;
			cameraControlScript.zoomedIn = true;
			cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.FlashGUI());
			GUIZoomButton.texture = zoomButtonActiveGUI;
			// 18.2 down to 10.2 in 9 frames, then 9.175. This lerp does not divide by
			// slowMoFactor.
			for (float i4 = 18.2f; i4 > 10; i4 -= 1){
				mainCamera.fieldOfView = i4;
				cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition + new Vector3(-.0537082f,.0449276f,viewDifferentOffset), Time.deltaTime * 25);
				yield return new WaitForSeconds(.016f * slowMoFactor);
			}
			mainCamera.fieldOfView = 9.175f;
			zooming = false;
		}
	}
	
	/// <summary>
	/// Goes straight from the normal view to the zoomedOut state, widening the field of view from
	/// 18.25 to 26.25 in 9 frames and ending at 27.75.
	/// </summary>
	public virtual IEnumerator SilencerZoom () {
		zooming = true;
		zoomedIn = false;
		zoomedOut = true;
		cameraControlScript.zoomedIn = false;
		cameraControlScript.zoomedOut = true;
		cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.HideGUI());
		SetFilteredTexture(filtered512);
		for (float i4 = 18.25f; i4 < 27; i4 += 1){
			mainCamera.fieldOfView = i4;
			cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition + new Vector3(.23f,0,viewDifferentOffset), Time.deltaTime * 25);
			yield return new WaitForSeconds(.016f * slowMoFactor);
		}
		mainCamera.fieldOfView = 27.75f;
		zooming = false;
	}
	
	public virtual void CheckSlowMo(){
		if(slowMoGUI.guiTexture.HitTest(fingerPos)){
			SlowMo();
			cameraControlScript.SetNavigate(false);
			}
		}
		
	/// <summary>
	/// Switches between normal speed and quarter speed, updating timeScale, slowMoFactor, audio
	/// pitch, the muzzle animation, the touch pad and the camera speed together so they stay
	/// consistent.
	/// </summary>
	public virtual void SlowMo () {
		if(isSlowMo){
			audio.PlayOneShot(menuSound1);
			isSlowMo = false;
			newMuzzleAnimationScript.isSlowMo = false;
			cameraControlScript.moveTouchPad.slowMoFactor = 1;
			slowMoGUI.texture = fastMo2DTexture;
			audio.pitch = 1;
			Time.timeScale = 1;
			slowMoFactor = 1;
			cameraControlScript.speed = 1;
			animationFrameTime = .020f;
		} else {
			audio.PlayOneShot(menuSound2);
			isSlowMo = true;
			newMuzzleAnimationScript.isSlowMo = true;
			cameraControlScript.moveTouchPad.slowMoFactor = .25f;
			slowMoGUI.texture = slowMo2DTexture;
			Time.timeScale = .25f;
			slowMoFactor = .25f;
			audio.pitch = .75f;
			cameraControlScript.speed = 2;
			// Shorter frame delay in slow motion keeps sprite spins from looking sluggish, since
			// WaitForSeconds runs in scaled time.
			animationFrameTime = .008f;
			}
		}
		
	public virtual void CheckLimitedAmmo(){
		if(unlimitedAmmoGUI.guiTexture.HitTest(fingerPos)){
			LimitAmmo();
			cameraControlScript.SetNavigate(false);
			}
		}
		
	/// <summary>
	/// Turning unlimited ammo on refills to 8; while on, UpdateClip refills again whenever the
	/// count reaches 1.
	/// </summary>
	public virtual void LimitAmmo () {
		if(unlimitedAmmo){
			audio.PlayOneShot(menuSound1);
			unlimitedAmmo = false;
			unlimitedAmmoGUI.texture = limitedAmmoTexture;
		} else {
			audio.PlayOneShot(menuSound2);
			unlimitedAmmo = true;
			unlimitedAmmoGUI.texture = unlimitedAmmoTexture;
			ammo = 8;
			UpdateClip();
			}
		}
	
	public virtual void CheckThumbstick(){
	
		if(thumbstickControlGUI.guiTexture.HitTest(fingerPos)){
			SetThumbstick();
			cameraControlScript.SetNavigate(false);
			}
		}
		
	/// <summary>
	/// Inverts or restores thumbstick direction and saves it, so Start reads the same choice next
	/// time.
	/// </summary>
	public virtual void SetThumbstick () {
	
	if(regularThumbstick){
		
			audio.PlayOneShot(menuSound1);
			regularThumbstick = false;
			
			PlayerPrefs.SetFloat("thumbstickDirection", -1f);
			cameraControlScript.thumbstickDirection = -1f;
			
			thumbstickControlGUI.texture = invertedControlTexture;
		} else {
			audio.PlayOneShot(menuSound2);
			regularThumbstick = true;
			
			PlayerPrefs.SetFloat("thumbstickDirection", 1f);
			cameraControlScript.thumbstickDirection = 1f;
			
			thumbstickControlGUI.texture = regularControlTexture;
			}

		}
	
	public virtual void CheckAccessories(){
		}
	
	public virtual void ChooseAccessories () {
		isAccessoriesMenu = true;
		audio.PlayOneShot(menuSound2);
		settingsMenuGUI.enabled = false;
		slowMoGUI.enabled = false;
		unlimitedAmmoGUI.enabled = false;
		thumbstickControlGUI.enabled = false;
		accessoriesMenuGUI.enabled = true;
		}
	
	public virtual void CheckSilencer(){
		}
		
	public virtual void ToggleSilencer(){
		}
	
	public virtual IEnumerator ReturnCamera(){
		
		// Moves the camera 31 times toward its original position, each by a deltaTime*25 fraction
		// of the remaining distance.
		for (int i = 1; i < 32; i ++){
			cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition, Time.deltaTime * 25);
			yield return new WaitForSeconds(.016f * slowMoFactor);
			}
		}
	
	public virtual void CheckOtherSide(){
		if(otherSideGUI.guiTexture.HitTest(fingerPos) && !movingToOtherSide)	StartCoroutine(ToggleOtherSide());
	}
	
	/// <summary>
	/// Switches the view in two phases. First the offsets pull the camera back and up while Update
	/// lerps it for .25 real seconds. Then renderers swap to the other side's parts, the camera
	/// turns 180 degrees about y, and the final offset is set. movingToOtherSide blocks part
	/// dragging until .2 game seconds later.
	/// </summary>
	public virtual IEnumerator ToggleOtherSide () {
		movingToOtherSide = true;
		if(viewNormal){
			viewNormal = false;
			viewDifferentOffset = 1.72f;
			viewHeightJumpOffset = .175f;
			yield return new WaitForSeconds(.25f * slowMoFactor);
			gunBack.renderer.enabled = true;
			slideOtherSide.renderer.enabled = true;
			if(needsBump) clipIndicator.texture = ammoBumpReverse;
			
			gunFront.renderer.enabled = false;
			slide.renderer.enabled = false;
			clipRelease.renderer.enabled = true;
			decocker.renderer.enabled = false;
			decockerOtherSide.renderer.enabled = true;
			clipFull.renderer.enabled = false;
			magazineOtherSide.renderer.enabled = true;
			// Negative x scale mirrors the clip indicator so it reads correctly from behind.
			clipIndicator.transform.localScale = new Vector3(-.1305f,.3333f,1);
			
			if(isTutorialOn) TutorialStep(tutorialStep);

			Vector3 newTransform2 = mainCamera.transform.localEulerAngles;
			newTransform2.y = 180;
			mainCamera.transform.localEulerAngles = newTransform2;
			viewDifferentOffset = 3.5f;
			viewHeightJumpOffset = 0;
			yield return new WaitForSeconds(.2f);
			movingToOtherSide = false;
		}
		
		else {
			viewNormal = true;
			viewDifferentOffset = 1.72f;
			viewHeightJumpOffset = .175f;
			yield return new WaitForSeconds(.25f * slowMoFactor);
			gunBack.renderer.enabled = false;
					slideOtherSide.renderer.enabled = false;
					if(needsBump) clipIndicator.texture = ammoBump;
					gunFront.renderer.enabled = true;
					slide.renderer.enabled = true;
					clipRelease.renderer.enabled = false;
					decocker.renderer.enabled = true;
					decockerOtherSide.renderer.enabled = false;
					clipFull.renderer.enabled = true;
					magazineOtherSide.renderer.enabled = false;
					if(isTutorialOn) TutorialStep(tutorialStep);
					
					clipIndicator.transform.localScale = new Vector3(.1305f,.3333f,1);

					Vector3 newTransform = mainCamera.transform.localEulerAngles;
					newTransform.y = 0;
					mainCamera.transform.localEulerAngles = newTransform;
		
					
					viewDifferentOffset = 0;
					viewHeightJumpOffset = 0;
					yield return new WaitForSeconds(.2f);
					movingToOtherSide = false;
			}
		}
	
	public virtual void CheckSettings(){
	if(GUISettingsButton.guiTexture.HitTest(fingerPos) && !isSettingsMenu && !isBusy) StartCoroutine(ToggleSettings());
	}
	
	/// <summary>
	/// isBusy stays set for one frame. In the menu, CheckCloseSettings runs before CheckSettings on
	/// the same press, so the just-closed menu is not reopened by the settings button test.
	/// </summary>
	public virtual IEnumerator ToggleSettings () {
		isBusy = true;
		if(isSettingsMenu){
			audio.PlayOneShot(menuSound1);
			isSettingsMenu = false;
			GUISettingsButton.texture = settingsButtonInactiveGUI;
			settingsMenuGUI.enabled = false;
			slowMoGUI.enabled = false;
			unlimitedAmmoGUI.enabled = false;
			thumbstickControlGUI.enabled = false;
			otherSideGUI.enabled = true;
			topMenuGUI.enabled = false;
		} else {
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
			// Opening the menu hides the tutorial overlay by toggling it off.
			if(isTutorialOn) ToggleTutorialObjects();
			}
		yield return null;
		isBusy = false;
		}
		
	public virtual void CheckCloseSettings(){
		// Parsed as (outside the panel and menu open and not on the select-gun button) or on the
		// close button; a tap anywhere outside the panel closes the menu.
		if(!settingsMenuGUI.guiTexture.HitTest(fingerPos) && isSettingsMenu && !GUIControlSelectGun.guiTexture.HitTest(fingerPos) || GUIControlCloseMenu.guiTexture.HitTest(fingerPos)){
			StartCoroutine(ToggleSettings());
			}
		}
		
	public virtual void CheckTutorial(){
		if(GUITutorialButton.guiTexture.HitTest(fingerPos)){
			ToggleTutorialObjects();
		}
	}
	
	/// <summary>
	/// Turning the tutorial on leaves slow motion and any zoom first so the overlays line up with
	/// the normal view, then shows the current step. Turning it off hides all overlays and
	/// re-centres the arrow.
	/// </summary>
	public virtual void ToggleTutorialObjects () {
		if(!isTutorialOn){
		
			if(isSlowMo) SlowMo();

			GUITutorialButton.texture = tutorialButtonActiveGUI;
			isTutorialOn = true;
			tutorialText.enabled = true;
			if(!silenced){
			if(zoomedIn) StartCoroutine(Zoom());
			} else {
			if(zoomedOut) ToggleSilencer();
			else if(zoomedIn) StartCoroutine(Zoom());
			}
			TutorialStep(tutorialStep);
		} else {
			isTutorialOn = false;
			tutorialText.enabled = false;
			GUITutorialButton.texture = tutorialButtonInactiveGUI;
			TutorialArrow.enabled = false;
			TutorialArrow.transform.position = new Vector3(.5f, TutorialArrow.transform.position.y, TutorialArrow.transform.position.z);
			TutorialTrigger.enabled = false;
			TutorialSafety.enabled = false;
		}
	}
	
	public virtual IEnumerator AnimateArrow () {
		TutorialArrow.enabled = true;
		Transform arrowTransform = null;
		arrowTransform = TutorialArrow.transform;
		// Slides the arrow toward arrowDestination until the tutorial leaves step 1 or is switched
		// off.
		while(tutorialStep == 1 && isTutorialOn){
			float newTransform = Mathf.Lerp(arrowTransform.position.x, arrowDestination, Time.deltaTime * 4 / slowMoFactor);
			Vector3 newTransform2 = arrowTransform.position;		
			newTransform2.x = newTransform;		
			arrowTransform.position = newTransform2;
			
			yield return new WaitForSeconds (.016f);
		}
	}

	public virtual void CheckFireButton () {
		if(GUIFireButton.guiTexture.HitTest(fingerPos)){
			if(!isBusy && !isFiring){
			FireFromButton();
			cameraControlScript.SetNavigate(false);
			}
		// The button shows its active texture while held even if firing was blocked; release
		// restores it.
		GUIFireButton.texture = fireButtonActiveGUI;
		}
	}

	/// <summary>
	/// Fires only with a chambered round and the decocker up; otherwise it clicks and runs
	/// FireEmpty. Ammo is decremented here after PrepFireGun has captured the count, so the next
	/// round is chambered from the magazine.
	/// </summary>
	public virtual void FireFromButton () {
		if(!isBusy){
		if(chambered && decockerUp){
		StartCoroutine(PrepFireGun());
			if(ammo == 0) chambered = false;
			if(ammo > 0){
				ammo --;
				UpdateClip();
				}
				
			// With unlimited ammo and a magazine awaiting a bump, the round just fired is not
			// replaced.
			if(unlimitedAmmo && needsBump) chambered = false;
		StartCoroutine(triggerHold());
		} else {
		audio.PlayOneShot(emptyClick);
		StartCoroutine(FireEmpty());
		}
		}
	}
	
	/// <summary>
	/// Reloading is two-step: Reload sets needsBump, and the next reload tap or a shake calls Bump
	/// to seat the magazine and fill it.
	/// </summary>
	public virtual void CheckReloadButton () {
	if(GUIControlReload.guiTexture.HitTest(fingerPos)){
		if(!needsBump){
		cameraControlScript.SetNavigate(false);
		StartCoroutine(Reload());
		} else {
		needsBump = false;
		Bump();
		}
		}
	}

	/// <summary>
	/// Reload empties the magazine count after checking isBusy, so a blocked reload keeps the
	/// ammo.
	/// </summary>
	public virtual IEnumerator Reload () {
		if(ammo > 0) magazineBullet.renderer.enabled = true;
			else magazineBullet.renderer.enabled = false;
			if(!isBusy && !isFiring){
			isBusy = true;
			ammo = 0;
				if(!topLock){
				// Rewind before Play restarts the clip even if it is still on its clamped last
				// frame.
				gunBody.animation.Rewind("Reload");
				gunBody.animation.Play("Reload");
			} else {
				gunBody.animation.Rewind("ReloadToplock");
				gunBody.animation.Play("ReloadToplock");
			}
			audio.PlayOneShot(reload1);
			yield return new WaitForSeconds (.5f);
			magazineBullet.renderer.enabled = true;
			yield return new WaitForSeconds (.5f);
			audio.PlayOneShot(reload2);
			// The indicator shows the bump prompt until Bump replaces it through UpdateClip.
			if(viewNormal) clipIndicator.texture = ammoBump;
			else clipIndicator.texture = ammoBumpReverse;
			isBusy = false;
			needsBump = true;
			TutorialStep(5);
			} 
		}
	
	/// <summary>
	/// Seats the magazine with 8 rounds. The tutorial moves to step 2 (rack the slide) when nothing
	/// is chambered, or to step 3 (fire) when a round is already chambered.
	/// </summary>
	public virtual void Bump () {
		ammo = 8;
		audio.PlayOneShot(reload3);
		UpdateClip();
		if(!topLock){
			gunBody.animation.Rewind("Bump");
			gunBody.animation.Play("Bump");
			} else {
			gunBody.animation.Rewind("BumpToplock");
			gunBody.animation.Play("BumpToplock");
			}
		if(!chambered) TutorialStep(2);
		else TutorialStep(3);
		
	}
	
	public virtual void CheckColliders() {
		
		if(!isFiring){
		// Only the nearest collider within 5 units of the press counts, and nothing is tested
		// while isFiring is set.
		Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);
		RaycastHit hit;
		if (Physics.Raycast (ray, out hit, 5)) {
			
			if (hit.collider.name == "TriggerControl"){
				cameraControlScript.SetNavigate(false);
				
				if(!isBusy){
		// Same firing sequence as FireFromButton, reached by tapping the trigger collider
		// directly.
		if(chambered && decockerUp){
		StartCoroutine(PrepFireGun());
			if(ammo == 0) chambered = false;
			if(ammo > 0){
				ammo --;
				UpdateClip();
				}
				
			if(unlimitedAmmo && needsBump) chambered = false;
			
		StartCoroutine(triggerHold());
		} else {
		audio.PlayOneShot(emptyClick);
		StartCoroutine(FireEmpty());
		}
		}
			
			}
			
			// Tapping the clip release with the slide locked closes the slide, restores the
			// colliders and chambers a round if the magazine has any.
			if (hit.collider.name == "ClipReleaseControl" && topLock){
				float newTransform = releaseReturnPosition;
				Vector3 newTransform2 = clipRelease.transform.localPosition;
				newTransform2.y = newTransform;
				clipRelease.transform.localPosition = newTransform2;
				topLock = false;
				topLockOffset = 0;
				audio.PlayOneShot(letGo);
				
				gunBody.animation.Play("idle");
				float newTransform2a = slideReturnPosition;
				Vector3 newTransform3a = slide.transform.position;
				newTransform3a.x = newTransform2a;
				slide.transform.position = newTransform3a;
				decockerControlCollider.active = true;
				hammerControlCollider.active = true;
				
				if(ammo > 0) chambered = true;
				TutorialStep(3);
				gunBody.animation.wrapMode = WrapMode.ClampForever;
			}
	    }
	    }
	   }
	   
	/// <summary>
	/// Captures ammo at the pull, before the caller decrements it, so FireGun sees the count at the
	/// moment of the shot. Starting uncocked waits one frame for HammerBack, then ammo is briefly
	/// set back for FireGun's synchronous part and restored. Example: pull at 1, caller drops it to
	/// 0, FireGun still sees 1 and plays Fire rather than FireLock.
	/// </summary>
	public virtual IEnumerator PrepFireGun () {
		int ammoAtPull = ammo;
		if(!isCocked){
			gunBody.animation.Play("HammerBack");
			yield return null;
			}
		gunBody.animation.Play("HammerForward");
		int ammoNow = ammo;
		ammo = ammoAtPull;
		StartCoroutine(FireGun());
		ammo = ammoNow;
	}
	
	public virtual IEnumerator FireGun () {
	if(isTutorialOn && !firstBulletFired){
		firstBulletFired = true;
		StartCoroutine(TriggerFade());
	}
	// Firing with an empty magazine locks the slide back: topLock with a .31 drag offset, the clip
	// release moved down, and the tutorial sent to step 4.
	if(ammo == 0){
	gunBody.animation.Rewind("FireLock");
	gunBody.animation.Play("FireLock");
	topLock = true;
	topLockOffset = .31f;
	TutorialStep(4);
	
				float newTransform2 = -2.3f;
				Vector3 newTransform3 = clipRelease.transform.localPosition;
				newTransform3.y = newTransform2;
				clipRelease.transform.localPosition = newTransform3;
				
				decockerControlCollider.active = true;
				hammerControlCollider.active = true;
				
				magazineBullet.renderer.enabled = false;
			} else {
			    // Otherwise the next round is shown briefly in the magazine while the normal Fire
			    // clip runs.
			    StartCoroutine(ShowEjectionBulletIn(.1f));
			    gunBody.animation.Rewind("Fire");
			    gunBody.animation.Play("Fire");
			    }
			    

	Flash();
	
	// Shell ejection starts .05 game seconds after the shot.
	yield return new WaitForSeconds(.05f);
	StartCoroutine(EjectShell());

	}
	
	public virtual IEnumerator ShowEjectionBulletIn(float ShowIn){
		magazineBullet.renderer.enabled = true;
		yield return new WaitForSeconds(ShowIn);
	    magazineBullet.renderer.enabled = false;
		}
	
	/// <summary>
	/// Only moves the hammer when the decocker is up, allowing two frames per clip; with the
	/// decocker down a dry pull makes just the click played by the caller.
	/// </summary>
	public virtual IEnumerator FireEmpty () {
			if(decockerUp){
				if(!isCocked){
					gunBody.animation.Play("HammerBack");
					yield return null;
					yield return null;
					isCocked = true;
					}
				gunBody.animation.Play("HammerForward");
				yield return null;
				yield return null;
				isCocked = false;
			}
		}
	
	public virtual IEnumerator EjectShell(){
		GameObject ejectedShell = null;
		// Random.Range with ints excludes the upper bound, so this picks 0, 1 or 2 for the landing
		// sound.
		int shellSoundReference = Random.Range(0, 3);
		switch(ejectShellReference){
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
		
		// Resets the shell to its first sprite frame before it is shown and launched.
		ejectedShell.renderer.material.SetTextureOffset ("_MainTex", new Vector2(.125f,0));
		ejectedShell.active = true;
		ejectedShell.animation.Play("Eject");
		
		// Advances the pool index in a 1..6 cycle: 6 becomes 0 then 1, and 3 becomes 3 then 4.
		ejectShellReference %= 6;
		ejectShellReference++;

		int spinSpeed = 0;
		// In slow motion each shell randomly gets 0 or 1; a 1 skips every other frame in
		// ShellSpin.
		if(isSlowMo) spinSpeed = Random.Range(0, 2);
			StartCoroutine(ShellSpin(ejectedShell, spinSpeed));
		// Integer range 0..5 divided by 10 gives an extra 0 to .5, so the landing sound plays .5
		// to 1.0 game seconds after ejection.
		float waitTime = Random.Range(0, 6);
		waitTime /= 10;
		yield return new WaitForSeconds(.5f + waitTime);
		
		switch(shellSoundReference){
			case 0:
			audio.PlayOneShot(shellEmpty);
			break;
			case 1:
			audio.PlayOneShot(shellEmpty2);
			break;
			case 2:
			audio.PlayOneShot(shellEmpty3);
			break;
		}

		
	}
	
	/// <summary>
	/// Steps through an 8 by 8 sprite sheet, .125 per column in x and -.0625 per row in y. The
	/// first pass shows every column, or every other one when fast is 1, and the second pass always
	/// every other. A third pass runs only when zoomed out with fast set.
	/// </summary>
	public virtual IEnumerator ShellSpin (GameObject shell, int fast) {
		yield return new WaitForSeconds(.02f);
		float j;
		float i;
		for (j = 0; j < 8; j += 1){
			for (i = 0; i < 8; i += fast + 1){
				shell.renderer.material.SetTextureOffset ("_MainTex", new Vector2 (.125f * i, j * -.0625f));
				yield return new WaitForSeconds (animationFrameTime);
				}
			}
		for (j = 0; j < 8; j += 1){
			for (i = 0; i < 8; i += 2){
				shell.renderer.material.SetTextureOffset ("_MainTex", new Vector2 (.125f * i, j * -.0625f));
				yield return new WaitForSeconds (animationFrameTime);
				}
			}
			
		if(zoomedOut && fast == 1){
		for (j = 0; j < 8; j += 1){
			for (i = 0; i < 8; i += 2){
				shell.renderer.material.SetTextureOffset ("_MainTex", new Vector2 (.125f * i, j * -.0625f));
				yield return new WaitForSeconds (animationFrameTime);
				}
			}
		}
		}
	
	/// <summary>
	/// Picks the indicator texture for the current count. Counts 2 to 8 use the texture numbered
	/// 2n-1, for example 5 shows ammo9 and 8 shows ammo15. With unlimited ammo, reaching 1 shows
	/// ammo1 but resets the count to 8, so the display catches up on the next update.
	/// </summary>
	public virtual void UpdateClip (){
		switch(ammo){
			case 0:
				clipIndicator.texture = ammo0;
				break;
			case 1:
				clipIndicator.texture = ammo1;
				if(unlimitedAmmo) ammo = 8;
				break;
			case 2:
				clipIndicator.texture = ammo3;
				break;
			case 3:
				clipIndicator.texture = ammo5;
				break;
			case 4:
				clipIndicator.texture = ammo7;
				break;
			case 5:
				clipIndicator.texture = ammo9;
				break;
			case 6:
				clipIndicator.texture = ammo11;
				break;
			case 7:
				clipIndicator.texture = ammo13;
				break;
			case 8:
				clipIndicator.texture = ammo15;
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
	
	public virtual void Flash () {
		
		// Unsilenced shots show the muzzle flash from frame 0; silenced shots only play the
		// quieter sound.
		if(!silenced){
			newMuzzleFlash.active = true;
			newMuzzleAnimationScript.animationIndex = 0;
			audio.PlayOneShot(gunShot);
		} else {
			audio.PlayOneShot(silencedGunShot);
			}
	
	}
	
	/// <summary>
	/// Works like EjectShell for an unfired round thrown out by racking: same pool cycling, random
	/// slow-motion spin rate and delay, then a single landing sound.
	/// </summary>
	public virtual IEnumerator EjectBullet(){
		GameObject ejectedBullet = null;
		switch(ejectBulletReference){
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
		
		ejectedBullet.renderer.material.SetTextureOffset ("_MainTex", new Vector2(0,.5f));
		ejectedBullet.active = true;
		ejectedBullet.animation.Play("Eject");
		
		ejectBulletReference %= 6;
		ejectBulletReference++;
		
		int spinSpeed = 0;
		if(isSlowMo) spinSpeed = Random.Range(0, 2);
		StartCoroutine(BulletSpin(ejectedBullet, spinSpeed));
		float waitTime = Random.Range(0, 6);
		waitTime /= 10;
		yield return new WaitForSeconds(.5f + waitTime);
		audio.PlayOneShot(shellFull);
		}
		
	public virtual IEnumerator BulletSpin (GameObject bullet, int fast) {
		yield return new WaitForSeconds(.02f);
		float j;
		float i;
		for (j = 0; j < 8; j += 1){
			for (i = 0; i < 8; i += fast + 1){
				// Bullet frames sit .5 higher on the sheet than the shell frames.
				bullet.renderer.material.SetTextureOffset ("_MainTex", new Vector2 (.125f * i, .5f + (j * -.0625f)));
				yield return new WaitForSeconds (animationFrameTime);
				}
			}
		for (j = 0; j < 8; j += 1){
			for (i = 0; i < 8; i += 2){
				bullet.renderer.material.SetTextureOffset ("_MainTex", new Vector2 (.125f * i, .5f + (j * -.0625f)));
				yield return new WaitForSeconds (animationFrameTime);
				}
			}
			
		if(zoomedOut && fast == 1){
		for (j = 0; j < 8; j += 1){
			for (i = 0; i < 8; i += 2){
				bullet.renderer.material.SetTextureOffset ("_MainTex", new Vector2 (.125f * i, j * -.0625f));
				yield return new WaitForSeconds (animationFrameTime);
				}
			}
		}
		}

	/// <summary>
	/// Holds isFiring for .2 game seconds, which blocks new shots and part raycasts, and slideHold
	/// for .7 game seconds, which blocks slide dragging while the fire clip runs.
	/// </summary>
	public virtual IEnumerator triggerHold () {
		isFiring = true;
		slideHold = true;
		yield return new WaitForSeconds (.2f);
		isFiring = false;
		yield return new WaitForSeconds (.5f);
		slideHold = false;
	}
	
	public virtual void CheckSlide() {
	}	
	
	/// <summary>
	/// Applies one texture to seven gun parts, used to switch between filtered and unfiltered sets
	/// when zooming.
	/// </summary>
	public virtual void SetFilteredTexture (Texture2D newTexture){
	
		gunFront.renderer.material.SetTexture ("_MainTex", newTexture);
		gunBack.renderer.material.SetTexture ("_MainTex", newTexture);
		slideOtherSide.renderer.material.SetTexture ("_MainTex", newTexture);
		slide.renderer.material.SetTexture ("_MainTex", newTexture);
		trigger.renderer.material.SetTexture ("_MainTex", newTexture);
		innerBarrel.renderer.material.SetTexture ("_MainTex", newTexture);
		clipFull.renderer.material.SetTexture ("_MainTex", newTexture);
	}
	
	public virtual void SlideTouch(){
        // Runs every frame while the pointer is held; only the nearest collider within 5 units is
        // handled.
        Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);
        RaycastHit hit;
        
        if (Physics.Raycast (ray, out hit, 5)) {
			
			if (hit.collider.name == "SlideControl" && !movingToOtherSide){
				cameraControlScript.SetNavigate(false);
				// On first contact, the grab point is recorded so the slide moves by the finger's
				// change, not to the finger's position. Decocker and hammer colliders are turned
				// off so they cannot take the ray during the drag.
				if(!slideOffsetCalc){
				decockerControlCollider.active = false;
				hammerControlCollider.active = false;
					slideOffset = hit.point.x;
					slideOffsetCalc = true;
					if(topLock){
					float newTransform = releaseReturnPosition;
					Vector3 newTransform2 = clipRelease.transform.localPosition;
					newTransform2.y = newTransform;
					clipRelease.transform.localPosition = newTransform2;
					
					}
				}
				
				// Slide x equals rest position plus finger movement, minus topLockOffset when
				// locked. The slide is moved only while the result stays between -.168 and its
				// rest position; Update handles the full-pull snap.
				slideCalc = slideReturnPosition + (hit.point.x - slideOffset) - topLockOffset;
				
				if(slideCalc > -.168f && slideCalc < slideReturnPosition){
				float newTransform3 = slideCalc;
						Vector3 newTransform4 = slide.transform.position;		
						newTransform4.x = newTransform3;		
						slide.transform.position = newTransform4;
				}
				
				userSliding = true;
				gunBody.animation.wrapMode = WrapMode.Once;
			}
			
			// Trigger dragging works only when zoomed in. It moves by half the finger's change and
			// is clamped between .01 and its rest x.
			if(hit.collider.name == "TriggerControl" && zoomedIn){
				cameraControlScript.SetNavigate(false);
				if(!triggerOffsetCalc){
					triggerOffset = hit.point.x;
					triggerOffsetCalc = true;
				}
				
				triggerCalc = triggerReturnPosition + ((hit.point.x - triggerOffset)/2);
				
				if(triggerCalc > 0.01f && triggerCalc < triggerReturnPosition){
						float newTransform4 = triggerCalc;
						Vector3 newTransform5 = trigger.transform.position;		
						newTransform5.x = newTransform4;		
						trigger.transform.position = newTransform5;
				}
				
				// Crossing .015 fires once per press; triggerPulledBack stays set until the
				// pointer is released.
				if(triggerCalc < 0.015f && !triggerPulledBack){
					triggerPulledBack = true;
					
					if(!isBusy){
		if(chambered && decockerUp){
		StartCoroutine(PrepFireGun());
			if(ammo == 0) chambered = false;
			if(ammo > 0){
				ammo --;
				UpdateClip();
				if(unlimitedAmmo && needsBump) chambered = false;
				}
			
		StartCoroutine(triggerHold());
		} else {
		audio.PlayOneShot(emptyClick);
		StartCoroutine(FireEmpty());
		}
		}
				}
				
				triggerSliding = true;
				gunBody.animation.wrapMode = WrapMode.Once;
			}
			
			if(hit.collider.name == "DecockerControl" && !movingToOtherSide){
				if(!decockerTouched){
					decockerTouchPosition = hit.point.y;
					decockerTouched = true;
				}
				
				// Converts vertical finger movement to degrees at 1280 per unit, so moving .01 up
				// turns the decocker 12.8 degrees, clamped to 85..155.
				decockerOffset = lastDecockerRotation + (hit.point.y - decockerTouchPosition) * 10 * 128;
				
				
				float newTransform6 = Mathf.Clamp(decockerOffset,85,155);
				Vector3 newTransform7 = decocker.transform.localEulerAngles;
				newTransform7.z = newTransform6;
				decocker.transform.localEulerAngles = newTransform7;
				
				decockerRotation = Mathf.Clamp(decockerOffset,85,155);
				
				// Snapping uses a gap: above 145 it locks up at 155, below 100 it locks down at
				// 90. Angles in between change nothing, which keeps the state from flickering.
				if(decockerRotation > 145 && !decockerUp){
					float newTransform = 155;
					Vector3 newTransform2 = decocker.transform.localEulerAngles;
					newTransform2.z = newTransform;
					decocker.transform.localEulerAngles = newTransform2;
					audio.PlayOneShot(safety);
					decockerUp = true;
					if(isCocked) if(chambered) TutorialStep(3);
					else TutorialStep(1);
					else TutorialStep(1);
				} else if(decockerRotation < 100 && decockerUp) {
					float newTransform3 = 90;
					Vector3 newTransform4 = decocker.transform.localEulerAngles;
					newTransform4.z = newTransform3;
					decocker.transform.localEulerAngles = newTransform4;
					decockerUp = false;
					audio.PlayOneShot(safety);
					// Lowering the decocker drops a cocked hammer without firing.
					if(isCocked){
					gunBody.animation.Play("HammerForward");
					isCocked = false;
					}
					if(chambered) TutorialStep(6);
					else TutorialStep(1);
				}
			}
			
			if(hit.collider.name == "HammerControl" && !movingToOtherSide){
				if(!hammerTouched){
					hammerTouched = true;
					hammerTouchPosition = hit.point.y;
				}
				
				// Pulling the hammer .025 below the first touch point cocks it. With the decocker
				// down, it is released again on pointer up.
				if(hit.point.y < hammerTouchPosition - .025f && !isCocked){
					isCocked = true;
					gunBody.animation.Play("HammerBack");
					audio.PlayOneShot(hammerBack);
					if(!decockerUp) releaseHammerOnUp = true;
				}
			}
		}
		}
	
	/// <summary>
	/// Drops the hammer one frame after starting the clip, plays a click and marks it uncocked.
	/// </summary>
	public virtual IEnumerator ReleaseHammer () {
			releaseHammerOnUp = false;
			gunBody.animation.Play("HammerForward");
			yield return null;
			audio.PlayOneShot(emptyClick);
			isCocked = false;
	}
	
	/// <summary>
	/// Sets the tutorial text and positions the arrow, trigger and safety hints for the current
	/// side. Overlays are only shown or animated when the tutorial is on; otherwise just the step
	/// and text change.
	/// </summary>
	public virtual void TutorialStep (int newStep) {
		tutorialStep = newStep;
		switch(tutorialStep){
			case 1:
				tutorialStep = 1;
				tutorialText.texture = tutorialStep1;
				
				if(viewNormal){
				// Arrow start point, travel target and facing are mirrored for the other side.
				TutorialArrow.transform.position = new Vector2(.5147f,.7622f);
				arrowDestination = .12f;
				TutorialArrow.transform.localScale = new Vector3(.0652f, TutorialArrow.transform.localScale.y, TutorialArrow.transform.localScale.z);
				} else {
				TutorialArrow.transform.position = new Vector2(.3763f,.7622f);
				arrowDestination = .76f;
				TutorialArrow.transform.localScale = new Vector3(-.0652f, TutorialArrow.transform.localScale.y, TutorialArrow.transform.localScale.z);
				}
				
				TutorialTrigger.enabled = false;
				if(isTutorialOn){
				StartCoroutine(AnimateArrow());
				if(TutorialSafety.enabled) StartCoroutine(FadeOut(TutorialSafety));
				}
				break;
			case 2:
				tutorialStep = 2;
				tutorialText.texture = tutorialStep2;
				TutorialArrow.enabled = false;
				TutorialArrow.transform.position = new Vector3(.5f, TutorialArrow.transform.position.y, TutorialArrow.transform.position.z);
				TutorialTrigger.enabled = false;
				break;
			case 3:
				tutorialStep = 3;
				// Entering step 3 clears firstBulletFired so the next shot fades the trigger hint
				// through TriggerFade.
				firstBulletFired = false;
				tutorialText.texture = tutorialStep3;
				TutorialArrow.enabled = false;
				TutorialArrow.transform.position = new Vector3(.5f, TutorialArrow.transform.position.y, TutorialArrow.transform.position.z);
				if(viewNormal)TutorialTrigger.transform.position = new Vector2(.5616f,.5801f);
				else TutorialTrigger.transform.position = new Vector2(.4392f,.5801f);
				if(isTutorialOn){
				TutorialTrigger.enabled = true;
				if(TutorialSafety.enabled) StartCoroutine(FadeOut(TutorialSafety));
				}
				break;
			case 4:
				tutorialStep = 4;
				tutorialText.texture = tutorialStep4;
				TutorialArrow.enabled = false;
				TutorialArrow.transform.position = new Vector3(.5f, TutorialArrow.transform.position.y, TutorialArrow.transform.position.z);
				TutorialTrigger.enabled = false;
				break;
			case 5:
				tutorialStep = 5;
				tutorialText.texture = tutorialStep5;
				TutorialArrow.enabled = false;
				TutorialArrow.transform.position = new Vector3(.5f, TutorialArrow.transform.position.y, TutorialArrow.transform.position.z);
				TutorialTrigger.enabled = false;
				break;
			case 6:
				tutorialStep = 6;
				if(viewNormal){
					TutorialSafety.transform.position = new Vector2(.0955f,.8164f);
					TutorialSafety.texture = safetyNormalTexture;
					} else {
					TutorialSafety.transform.position = new Vector2(.5833f,.7047f);
					TutorialSafety.texture = safetyOtherSideTexture;
					}
				
				if(isTutorialOn){
				// Step 6 fades the safety hint in and fades out any trigger or arrow hint still
				// visible.
				if(!TutorialSafety.enabled) StartCoroutine(FadeIn(TutorialSafety));
				if(TutorialTrigger.enabled) StartCoroutine(FadeOut(TutorialTrigger));
				if(TutorialArrow.enabled) StartCoroutine(FadeOut(TutorialArrow));
				}
				break;
		
		}
	}
	
	public virtual IEnumerator TriggerFade (){
		// Alpha drops from .5 by .025 per frame, about 20 frames. It is reset to .5 after
		// disabling so the next enable shows at full strength.
		for(float i = .5f; i > 0; i -= .025f){
			Color newTransform2 = TutorialTrigger.color;
			newTransform2.a = i;
			TutorialTrigger.color = newTransform2;
			yield return null;
		}
		TutorialTrigger.enabled = false;
		
		Color newTransform4 = TutorialTrigger.color;
		newTransform4.a = .5f;
		TutorialTrigger.color = newTransform4;
	}
	
	public virtual IEnumerator FadeIn (GUITexture fadeIn){
		Color newTransform4 = fadeIn.color;
		newTransform4.a = 0;
		fadeIn.color = newTransform4;
		
		fadeIn.enabled = true;
		// Alpha rises from 0 to .475 in 20 frames, then is set exactly to .5.
		for(float i = 0; i < .5f; i += .025f){
			Color newTransform2 = fadeIn.color;
			newTransform2.a = i;
			fadeIn.color = newTransform2;
			yield return null;
		}
		
		Color newTransform6 = fadeIn.color;
		newTransform6.a = .5f;
		fadeIn.color = newTransform6;
	}

	public virtual IEnumerator FadeOut (GUITexture fadeOut){
		for(float i = .5f; i > 0; i -= .025f){
			Color newTransform2 = fadeOut.color;
			newTransform2.a = i;
			fadeOut.color = newTransform2;
			yield return null;
		}
		fadeOut.enabled = false;
		
		Color newTransform4 = fadeOut.color;
		newTransform4.a = .5f;
		fadeOut.color = newTransform4;
	}
	
	/// <summary>
	/// Looks up the camera control and muzzle animation scripts from their objects, then hides the
	/// muzzle flash until Flash shows it.
	/// </summary>
	public virtual void Main () {
	cameraControlScript = mainCamera.GetComponent(typeof(MakarovCameraControl)) as MakarovCameraControl;
	newMuzzleAnimationScript = newMuzzleFlash.GetComponent(typeof(AnimatedTextureUV)) as AnimatedTextureUV;

	newMuzzleFlash.active = false;
	}
	
}
