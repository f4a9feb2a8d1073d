/*
 * Runs a touch-driven flintlock pistol simulator by polling taps, drags, hardware keys and device
 * shakes in Update and FixedUpdate. It routes each input to GUITexture hit tests or raycasts
 * against named colliders, then starts coroutines that play gun and flask animations, sounds and
 * particles. A shot needs isHammered and isFrizzened, set by two separate hammer drags, plus
 * isChambered or unlimitedAmmo; FireGun then clears all three. Reloading runs StartReload, a flask
 * drag, a rod drag and FinishReload in that order, gated by isTilting, isReloading and
 * isSlideable. isBusy, zooming and movingToOtherSide act as locks so repeated taps don't start a
 * second copy of a running sequence.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Boo.Lang.Runtime;

[System.Serializable]
public class Corrige1777Constructor : MonoBehaviour {
	/// <summary>
	/// Stays false until the first mouse-button release reaches Update; until then presses, holds
	/// and the Android keys are ignored, so the touch that opened the scene can't also hit a
	/// control.
	/// </summary>
	public bool firstTouch = false;
	public bool recursive = false;
	public bool hasBaseWeaponPack = false;
	public GameObject gunBody;
	public GameObject hammer;
	public GameObject frizzen;
	public GameObject trigger;
	public GameObject silencer;
	public GameObject unloadParent;
	public GameObject rod;
	public GameObject flask;
	public GameObject flask2;
	/// <summary>
	/// Set by the rod step in SlideTouch and cleared by FireGun; together with isHammered and
	/// isFrizzened it decides whether a trigger press fires or only snaps the hammer.
	/// </summary>
	public bool isChambered = true;
	public bool isReloading = false;
	public bool isReloadable = false;
	public bool isSlideable = false;
	public bool isTilted = false;
	public bool isTilting = false;
	public bool rodTouched = false;
	public float rodCalc = 0;
	public float rodOffset = 0;
	public float slideCalc = 0;
	public float slideOffset = 0;
	public bool slideTouched = false;
	public bool slideOnScreen = false;
	public BoxCollider slideControl;
	public Transform slideTransform;
	public Vector3 slideReturnPosition;
	public float slideControlOriginalPosition;
	public float slideControlOriginalPositionX;
	public float slideControlCurrentPosition;
	public float slideControlCurrentPositonX = 0;
	public float slideRotVar;
	
	public BoxCollider flaskControl;
	public Transform flaskTransform;
	public float flaskCalc;
	public float flaskOffset;
	public float flaskControlOriginalPosition;
	public float flaskControlOriginalPositionX;
	public float flaskControlCurrentPositon;
	public float flaskControlCurrentPositionX = 0;
	public Vector3 flaskReturnPosition;
	public bool flaskOnScreen = false;
	public bool flaskTouched = false;
	public bool flaskTouchedOnce = false;
	public Vector3 flaskReturnRotation;
	
	/// <summary>
	/// Set on the first frame a drag hits HammerControl so hammerOffset is captured only once per
	/// touch; cleared on mouse release.
	/// </summary>
	public bool hammerTouched = false;
	public bool slidingHammer = false;
	/// <summary>
	/// Cocking order is hammer first (isHammered), then frizzen (isFrizzened) on a later touch;
	/// decocking or firing clears both.
	/// </summary>
	public bool isHammered = false;
	public bool isFrizzened = false;
	public float hammerCalc = 0;
	public float hammerOffset = 0;
	/// <summary>
	/// Allows one hammer or frizzen change per touch: SlideTouch clears it when it acts and mouse
	/// release sets it back, so a single held drag can't cock both parts.
	/// </summary>
	public bool hammerCanSlide = true;
	public Camera mainCamera;
	public Vector3 fingerPos;
	
	public GameObject otherSideGUI;
	public GameObject topMenuGUI;
	public GameObject GUISettingsButton;
	public Texture2D settingsButtonActiveGUI;
	public Texture2D settingsButtonInactiveGUI;
	public GameObject GUIFireButton;
	public Texture2D fireButtonActiveGUI;
	public Texture2D fireButtonInactiveGUI;
	public GameObject GUIZoomButton;
	public Texture2D zoomButtonActiveGUI;
	public Texture2D zoomButtonInactiveGUI;
	public GameObject GUITutorialButton;
	public Texture2D tutorialButtonActiveGUI;
	public Texture2D tutorialButtonInactiveGUI;
	
	public GameObject GUIControlCloseMenu;
	public GameObject GUIControlReload;
	public GameObject GUIControlSelectGun; 
	
	public GameObject settingsMenuGUI;
	public GameObject accessoriesMenuGUI;
	
	public GameObject slowMoGUI;
	public Texture2D slowMo2DTexture;
	public Texture2D fastMo2DTexture;
	
	public GameObject unlimitedAmmoGUI;
	public Texture2D unlimitedAmmoTexture;
	public Texture2D limitedAmmoTexture;
	
	public GameObject thumbstickControlGUI;
	public Texture2D regularControlTexture;
	public Texture2D invertedControlTexture;
	
	public GUITexture tutorialText;
	public Texture2D tutorialStep1;
	public Texture2D tutorialStep2;
	public Texture2D tutorialStep3;
	public Texture2D tutorialStep4;
	public Texture2D tutorialStep5;
	public Texture2D tutorialStep6;
	
	
	public GUITexture TutorialArrow;
	public GUITexture TutorialHammer;
	public GUITexture TutorialTrigger;
	public GUITexture TutorialChamber;
	public Texture2D slideHammer;
	public Texture2D slideHammerReverse;
	/// <summary>
	/// Current tutorial stage, 1 to 6, written by TutorialStep even while the tutorial is off, so
	/// turning it on shows the stage the gun is actually in.
	/// </summary>
	public int tutorialStep = 1;
	public bool isTutorialOn = false;
	public bool arrowAnimating = false;
	public float arrowDestination = 0;
	public bool firstBulletFired = false;
	public bool skipOne = false;
	
	public GameObject silencerAttachedGUI;
	public Texture2D silencerAttachedTexture;
	public Texture2D silencerDetachedTexture;

	public Transform cameraTransform;
	public bool reloading = false;
	public bool isSettingsMenu = false;
	public bool isAccessoriesMenu = false;
	
	public bool isSwiping;
    public AudioClip gunShot;
	public AudioClip silencedGunShot;
	public AudioClip pullBack;
	public AudioClip flintlockSpark;
	public AudioClip hammerCock;
	public AudioClip frizzenCock;
	public AudioClip loadBullet;
	public AudioClip rodSliding;
	public AudioClip loadingRod;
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
	public AudioClip spinChamberSound;
	public AudioClip openChamberSound;
	public AudioClip closeChamberSound;
	public bool isFiring = false;
	/// <summary>
	/// Lock held by FireGun, ToggleSettings and CheckReloadAll while they run; the fire button,
	/// shake-to-fire, the settings button, reload-all and hammer drags all check it before
	/// starting.
	/// </summary>
	public bool isBusy = false;
	
	public bool userSliding = false;
	
	public bool triggerSliding = false;
	
	public bool flaskNeedsGuiding = false;
	public bool flaskJustLoaded = false;
	
	public bool flaskControlTouched = false;
	
	/// <summary>
	/// Downward step per frame of a released flask; Update adds fallingIncrement each frame, so
	/// from 0.1815 the flask drops 0.1826, then 0.1837, and so on. GetNewFlask resets it to 0.
	/// </summary>
	public float flaskAcceleration = 0.1815f;
	public float fallingIncrement = 0.0011f;
	
	public bool levering = false;
	
	public float reloadCounter;
	public bool gotNewFlask = false;
	public bool powderLoaded = true;
	public bool powderLoaded1 = true;
	public bool powderLoaded2 = true;
	public bool powderLoaded3 = true;
	public bool powderLoaded4 = true;
	public bool powderLoaded5 = true;
	public bool powderLoaded6 = true;
	
	
	public GameObject otherColliders;
	
	public bool leverLoad1 = true;
	public bool leverLoad2 = true;
	public bool leverLoad3 = true;
	public bool leverLoad4 = true;
	public bool leverLoad5 = true;
	public bool leverLoad6 = true;
	public bool leverTouched = false;
	public float leverCalc = 0;
	public float leverOffset = 0;
	public float leverReturnPosition = 0;
	
	public bool chambered = true;
	public bool unlimitedAmmo = false;
	public bool regularThumbstick = false; //false meanse inverted
	public bool triggerPulledBack = false;
	public bool silenced = false;
	public bool slideHold = false;
	public bool userSpinning = false;
	public bool isCocked = false;
	public bool unloadingShells = false;
	public bool slidingBullets = false;
	public bool slidingTrigger = false;
	public bool movingToOtherSide = false;
	public bool canSpin = false;
	
	public bool chamberSlideSpinning = false;
	public bool zooming = false;
	public bool zoomedIn = false;
	public bool zoomedOut = false;
	public bool isSlowMo = false;
	
	public bool slideOffsetCalc = false;
	public bool triggerOffsetCalc = false;
	
	public bool hammerSoundHasTriggered = false;
	public bool needsBump = false;
	public bool topLock = false;
	
	public bool spinPositionTouched = false;
	public bool chamberSpinning = false;
	
	/// <summary>
	/// One flag per cylinder slot. Start sets all six true, AnimateShell marks the lowest unset
	/// one, and CheckReloadAll counts the false ones to decide how many loads to run.
	/// </summary>
	public bool position1 = false;
	public bool position2 = false;
	public bool position3 = false;
	public bool position4 = false;
	public bool position5 = false;
	public bool position6 = false;
	
	/// <summary>
	/// True while the camera faces the gun's normal side; ToggleOtherSide flips it and TutorialStep
	/// uses it to choose hint positions for each side.
	/// </summary>
	public bool viewNormal = true;
	/// <summary>
	/// Z offset Update adds to originalCameraPosition when easing the camera: 0 on the normal side,
	/// 3.4 on the other side and 1.62 halfway through the turn.
	/// </summary>
	public float viewDifferentOffset = 0.0f;
	public float viewHeightJumpOffset = 0.0f;
	/// <summary>
	/// Rounds shown by clipIndicator, 0 to 6 in normal use; Bump and the unlimited-ammo refill in
	/// UpdateClip set it to 7, one above a full cylinder.
	/// </summary>
	public int ammo = 6;
	public int shellsInChamber = 6;
	public int spentShellsInChamber = 0;
	public int zoomDirection = 0;
	public int zoomPivot = 0;
	public int ejectShellReference = 1;
	public int ejectBulletReference = 1;
	public float triggerOffset;
	public float triggerCalc;
	public float triggerReturnPosition;
	/// <summary>
	/// 1 normally, 0.25 in slow motion. Coroutine waits are multiplied by it: since WaitForSeconds
	/// counts scaled time, 0.016 × 0.25 = 0.004 scaled seconds at timeScale 0.25 is still about 16
	/// ms of real time.
	/// </summary>
	public float slowMoFactor;
	public float inputAcceleration = 0;
	public float myAccelerometer1 = 0;
	public float myAccelerometer2 = 0;
	public float myAccelerometer3 = 0;
	/// <summary>
	/// Time of the last accepted shake; FixedUpdate ignores further shakes for 0.5 s after it.
	/// </summary>
	public float lastTime = 0;
	public float topLockOffset = 0;
	/// <summary>
	/// Delay between frames in ShellSpin and BulletSpin; Start sets 0.016 and SlowMo switches
	/// between 0.008 and 0.020.
	/// </summary>
	public float animationFrameTime = 0.016f;
	public GameObject newMuzzleFlash;
	
	public int chamberPosition = 6;
	public Vector2 originalSlideTouch;
	public Vector3 lastSlideTouch;
	private int downX, downY;
	private int upX, upY;
	private int mouseX, mouseY;
	private float touch1 = 0;
	private float touch2 = 0;
	private float touch3 = 0;
	public float spinTouch;
	public Vector3 originalCameraPosition;
	public Corrige1777CameraControl cameraControlScript;
	public AnimatedTextureUV newMuzzleAnimationScript;
	public GameObject reloadAll;
	public GameObject ReloadAllGUI;
	public GameObject clipFull;
	public GameObject clipEmpty;
	public ParticleEmitter smallChamberSmoke;
	public ParticleEmitter smallChamberSmokeOS;
	public ParticleEmitter smallChamberSpark;
	public ParticleEmitter smallChamberSparkOS;
	public ParticleEmitter chamberSmoke;
	public ParticleEmitter chamberSmokeOS;
	public ParticleEmitter flaskPowder;
	public GameObject clipIndicator;
	public Texture2D ammoBump;
	public Texture2D ammo6;
	public Texture2D ammo5;
	public Texture2D ammo4;
	public Texture2D ammo3;
	public Texture2D ammo2;
	public Texture2D ammo1;
	public Texture2D ammo0;
	
	public float speed = 5.0f; // Start us off at a velocity of 5
    public Vector3 swipeVector = Vector3.zero; 
    public float deceleration = 0.8f;
    public GameObject load1;
    public GameObject load2;
    public GameObject load3;
    public GameObject load4;
    public GameObject load5;
    public GameObject load6;
    
    public GameObject unload1;
    public GameObject unload2;
    public GameObject unload3;
    public GameObject unload4;
    public GameObject unload5;
    public GameObject unload6;
    
    
    public GameObject gunBack;
    public float reloadOffset;
    public bool reloadOffsetCalc;
    public float reloadCalc;
    public Vector3 reloadReturnPosition;
    public float reloadReturnPositionY;
    /// <summary>
    /// X gap between load1 and load2, measured once in Start; mouse release puts loadN at
    /// reloadReturnPosition minus (N−1) gaps, so load3 sits two gaps from load1.
    /// </summary>
    public float distanceBetweenBullets;
    public int bulletsToMove;
    public bool chamberOut = false;
    public bool load1Ready;
    public bool load2Ready;
    public bool load3Ready;
    public bool load4Ready;
    public bool load5Ready;
    public bool load6Ready;
    public bool halfSpun = false;
    public GameObject reloadControlCollider;
    /// <summary>
    /// Resting position of the reload collider; Zoom raises it by 0.09 on zooming in and puts it
    /// back here on zooming out.
    /// </summary>
    public Vector3 reloadColliderPosition;
	
	
	/// <summary>
	/// Ends the FlurryAndroid session when the app is paused, with a 120000 ms (two-minute)
	/// continue window, and starts a session again on resume.
	/// </summary>
	void OnApplicationPause(bool paused) {
		if (paused) {
			FlurryAndroid.setContinueSessionMillis(120000);
			FlurryAndroid.onEndSession();
		} else{
			FlurryAndroid.onStartSession("FLURRY_API_KEY");
		}
	}

    /// <summary>
    /// Finds GUI objects by hierarchy path and loads button textures from Resources before Start
    /// runs. GameObject.Find returns null for a missing path and "as Texture2D" yields null for a
    /// missing resource, so renaming a scene object or asset makes later guiTexture uses fail.
    /// </summary>
    void Awake(){
		otherSideGUI = GameObject.Find("GUITextures/GUITexture-OtherSide");
		topMenuGUI = GameObject.Find("GUITextures/GUITexture-SettingsOptions");
		GUISettingsButton = GameObject.Find("GUITextures/GUITexture-SettingsButton");
		GUIFireButton = GameObject.Find("GUITextures/GUITexture-FireButton");
		GUIZoomButton = GameObject.Find("GUITextures/GUITexture-ZoomButton");
		GUITutorialButton = GameObject.Find("GUITextures/GUITexture-TutorialButton");
		settingsMenuGUI = GameObject.Find("GUITextures/GUITexture-SettingsPanel");
		accessoriesMenuGUI = GameObject.Find("GUITextures/GUITexture-Accessories");
		slowMoGUI = GameObject.Find("GUITextures/GUITexture-Motion");
		unlimitedAmmoGUI = GameObject.Find("GUITextures/GUITexture-Ammo");
		thumbstickControlGUI = GameObject.Find("GUITextures/GUITexture-Thumbstick");
		
		GUIControlCloseMenu = GameObject.Find("GUIControl/GUIControl-CloseMenu");
		GUIControlReload = GameObject.Find("GUIControl/GUIControl-Reload");
		GUIControlSelectGun = GameObject.Find("GUIControl/GUIControl-SelectGun");
		GameObject GUIControlAccessoriesTab = GameObject.Find("GUIControl/GUIControl-AccessoriesTab");
		GameObject GUIControlSettingsTab = GameObject.Find("GUIControl/GUIControl-SettingsTab");
		
		settingsButtonActiveGUI = Resources.Load("SimulatorGUI/Menu-SettingsActive") as Texture2D;
		settingsButtonInactiveGUI = Resources.Load("SimulatorGUI/Menu-SettingsInactive") as Texture2D;
		fireButtonActiveGUI = Resources.Load("SimulatorGUI/Menu-FireActive") as Texture2D;
		fireButtonInactiveGUI = Resources.Load("SimulatorGUI/Menu-FireInactive")as Texture2D;
		zoomButtonActiveGUI = Resources.Load("SimulatorGUI/Menu-ZoomActive") as Texture2D;
		zoomButtonInactiveGUI = Resources.Load("SimulatorGUI/Menu-ZoomInactive") as Texture2D;
		tutorialButtonActiveGUI = Resources.Load("SimulatorGUI/Menu-TutorialActive") as Texture2D;
		tutorialButtonInactiveGUI = Resources.Load("SimulatorGUI/Menu-TutorialInactive") as Texture2D;
		
		slowMo2DTexture = Resources.Load("SimulatorGUI/Menu-MotionSlow") as Texture2D;
		fastMo2DTexture = Resources.Load("SimulatorGUI/Menu-MotionNormal") as Texture2D;
		
		unlimitedAmmoTexture = Resources.Load("SimulatorGUI/Menu-AmmoUnlimited") as Texture2D;
		limitedAmmoTexture = Resources.Load("SimulatorGUI/Menu-AmmoLimited") as Texture2D;
		
		regularControlTexture = Resources.Load("SimulatorGUI/Menu-ThumbstickRegular") as Texture2D;
		invertedControlTexture = Resources.Load("SimulatorGUI/Menu-ThumbstickInverted") as Texture2D;
		
    }

    /// <summary>
    /// Sets up per-scene state: landscape orientation, the pack flag, cached camera and return
    /// positions, hidden settings items and the saved thumbstick direction.
    /// </summary>
    void Start(){
		Screen.orientation = ScreenOrientation.Landscape;
		// PlayerPrefs.GetInt returns 0 for a missing key, so the flag is true only when either key
		// has been stored as exactly 1.
		if(PlayerPrefs.GetInt("testbaseweaponpack") == 1 || PlayerPrefs.GetInt("paidVersion") == 1)
			hasBaseWeaponPack = true;
		else
			hasBaseWeaponPack = false;
		originalCameraPosition = mainCamera.transform.position;
		// Parenting the slide control to the rod makes its collider follow the rod model as it
		// moves.
		slideControl.transform.parent = rod.transform;
		slowMoGUI.guiTexture.texture = fastMo2DTexture;
		ammo = 6;
		unlimitedAmmo = false;
		userSliding = false;
		triggerSliding = false;
		triggerPulledBack = false;
		cacheReturnPosition();
		cameraTransform = mainCamera.transform;
		isSettingsMenu = false;
		settingsMenuGUI.guiTexture.enabled = false;
		slowMoGUI.guiTexture.enabled = false;
		unlimitedAmmoGUI.guiTexture.enabled = false;
		thumbstickControlGUI.guiTexture.enabled = false;
		
		// GetFloat returns 0 for a missing key, so only an explicit −1 written by SetThumbstick
		// selects inverted; any other value, including a first run, selects regular.
		float directionFloat = PlayerPrefs.GetFloat("thumbstickDirection");
		if(directionFloat == -1){
			cameraControlScript.thumbstickDirection = -1;
			thumbstickControlGUI.guiTexture.texture = invertedControlTexture;
			regularThumbstick = false;
		}else{
			cameraControlScript.thumbstickDirection = 1;
			thumbstickControlGUI.guiTexture.texture = regularControlTexture;
			regularThumbstick = true;
		}
		animationFrameTime = 0.016f;
		slowMoFactor = 1;
		chambered = true;
		
		reloadReturnPosition = load1.transform.position;
        // Positive when load2 sits at a smaller x than load1; later code subtracts multiples of it
        // to lay the rounds out in a row.
        distanceBetweenBullets = load1.transform.position.x - load2.transform.position.x;
		position1 = true;
        position2 = true;
        position3 = true;
        position4 = true;
        position5 = true;
		position6 = true;
		
		// Resets timeScale in case the scene was entered while slow motion (0.25) was still set.
		Time.timeScale = 1;
		slowMoFactor = 1;
		reloadColliderPosition = reloadControlCollider.transform.position;
    }

	public virtual void AnimationTest () {
		
	}
	
	
	/// <summary>
	/// Plays a 32-frame texture strip on the shell, then hides its load object and sets ammo and
	/// shellsInChamber straight to shellRef. It marks the lowest false slot among the first
	/// shellRef positions, so shellRef 3 with position1 true and position2 false sets position2; if
	/// all of them are already true, only the last is set again.
	/// </summary>
	public virtual IEnumerator AnimateShell (GameObject shell, int shellRef) {
		yield return new WaitForSeconds (0);
		float i = 0;
		while(i < 32){
			// 0.03125 is 1/32, so frame i shows the i-th column of the strip; frame 31 is at
			// offset 0.96875.
			shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(i * 0.03125f, 0));
			yield return new WaitForSeconds (0.016f * slowMoFactor);
			i++;
		}
		
		//Add a new bullet to the chamber based on the bullet's variable, doing this instead of a switch cause switches are slow
		if(shellRef == 1){
			clipIndicator.guiTexture.texture = ammo1;
			load1.active = false;
			ammo = 1;
			shellsInChamber = 1;
			position1 = true;
		}else if(shellRef == 2){
			clipIndicator.guiTexture.texture = ammo2;
			load2.active =false;
			ammo = 2;
			shellsInChamber = 2;
			if(position1)
				position2 = true;
			else
				position1 = true;
		}else if(shellRef == 3){
			clipIndicator.guiTexture.texture = ammo3;
			load3.active = false;
			ammo = 3;
			shellsInChamber = 3;
			// Worked case for shellRef 3: position1 true, position2 true leads to position3;
			// position1 false leads to position1 regardless of the others.
			if(position1) {
				if(position2) {
					position3 = true;
				}else{
					position2 = true;
				}
			}else{
				position1 = true;
			}
		}else if(shellRef == 4){
			clipIndicator.guiTexture.texture = ammo4;
			load4.active = false;
			ammo = 4;
			shellsInChamber = 4;
			if(position1) {
				if(position2) {
					if(position3) {
						position4 = true;
					}else{
						position3 = true;
					}
				}else{
					position2 = true;
				}
			}else{
				position1 = true;
			}
		}else if(shellRef == 5){
			clipIndicator.guiTexture.texture = ammo5;
			load5.active = false;
			ammo = 5;
			shellsInChamber = 5;
			if(position1) {
				if(position2) {
					if(position3) {
						if(position4) {
							position5 = true;
						}else{
							position4 = true;
						}
					}else{
						position3 = true;
					}
				}else{
					position2 = true;
				}
			}else{
				position1 = true;
			}
		}else if(shellRef == 6){
			clipIndicator.guiTexture.texture = ammo6;
			load6.active = false;
			ammo = 6;
			shellsInChamber = 6;
			if(position1) {
				if(position2) {
					if(position3) {
						if(position4) {
							if(position5){
								position6 = true;
							}else{
								position5 = true;
							}
						}else{
							position4 = true;
						}
					}else{
						position3 = true;
					}
				}else{
					position2 = true;
				}
			}else{
				position1 = true;
			}
		}
	}
	
    /// <summary>
    /// The trigger's return x is read from the scene, but the slide and flask positions are fixed
    /// local coordinates that SlideTouch adds drag offsets to, so moving those models means
    /// changing these vectors.
    /// </summary>
    public virtual void cacheReturnPosition(){
		triggerReturnPosition = trigger.transform.localPosition.x;
		slideReturnPosition = new Vector3(-9.405f, -0.1373f, -0.112f);
		flaskReturnPosition = new Vector3(-3.309f, 0.3704f, -0.8f);
		flaskReturnRotation = new Vector3(90, -90, 0);
    }

	/// <summary>
	/// Shake-to-fire: the filtered acceleration tracks slow tilt, and only the part that differs
	/// from it is measured.
	/// </summary>
	public virtual void FixedUpdate () {
		
		// Low-pass filter: each step keeps 90% of the old value and adds 10% of the new sample, so
		// a held device tilt is followed and a sudden shake is not.
		myAccelerometer1 = Input.acceleration.x*0.1f + myAccelerometer1*0.9f;
		myAccelerometer2 = Input.acceleration.y*0.1f + myAccelerometer2*0.9f;
		myAccelerometer3 = Input.acceleration.z*0.1f + myAccelerometer3*0.9f;
		
		
		// calc to return difference from acceleration
		float accelX = Input.acceleration.x - myAccelerometer1;
		// Each axis subtracts its own filtered value.
		float accelY = Input.acceleration.y - myAccelerometer2;
		float accelZ = Input.acceleration.z - myAccelerometer3;
		// Length of the high-pass residue in g. A jolt moving the reading from (0,0,−1) to
		// (2.5,0,−1) while the filter is still near (0,0,−1) gives about 2.5, which passes the 2.2
		// threshold.
		float inputAcceleration = Mathf.Sqrt(accelX*accelX + accelY*accelY + accelZ*accelZ);
		// Returns for weak shakes and also for any shake within 0.5 s of the last accepted one, so
		// a single jolt spanning several fixed steps fires at most once.
		if((inputAcceleration < 2.2f) || (Time.time <= lastTime + 0.5f)){
			return;
		}
		// lastTime is updated even when a shot is refused because the gun is busy or firing, so
		// that shake still starts the 0.5 s quiet window.
		if(!isFiring && !isBusy)
			StartCoroutine(FireFromButton());
		lastTime = Time.time;
	}
	
	/// <summary>
	/// Per-frame input polling: camera easing, Android keys, the falling flask, then separate
	/// press, release and hold handling in that order.
	/// </summary>
	public virtual void Update () {
		// Eases the camera toward its resting position plus the side offsets unless zoomed in.
		// Time.deltaTime is scaled by timeScale, so dividing by slowMoFactor keeps the easing rate
		// steady: 0.004 × 25 / 0.25 = 0.4, the same as 0.016 × 25 at normal speed.
		if(!zoomedIn && (mainCamera.transform.position != originalCameraPosition + new Vector3(0,0,viewDifferentOffset)))
			cameraTransform.position = Vector3.Lerp (cameraTransform.position, originalCameraPosition + new Vector3(0,viewHeightJumpOffset,viewDifferentOffset), Time.deltaTime * 25/slowMoFactor);
		
		// The target scene name is handed to the "Loading" scene through PlayerPrefs, and
		// timeScale is reset first so the next scene doesn't start in slow motion.
		if(Input.GetKeyUp(KeyCode.Escape) && firstTouch){
		// handle the back key on android
			Time.timeScale = 1;
			PlayerPrefs.SetString("LoadLevel", "GunSelection3");
			audio.PlayOneShot(menuSound1);
			Application.LoadLevel("Loading");
			
		}
		
		if(Input.GetKeyUp(KeyCode.Menu) && firstTouch){
		// handle the menu key on android
			audio.PlayOneShot(menuSound1);
			StartCoroutine(ToggleSettings());
			
		}
		
		// A flask falls only after it has been touched once and let go; once it passes y −2.2 it
		// is dropped with a sound, and GetNewFlask brings another only while a reload is in
		// progress.
		if(flaskOnScreen){
			
			if(!flaskTouched && flaskTouchedOnce){
				// The fall speeds up each frame; with fallingIncrement 0.0011 the drop grows by
				// about 1.1 thousandths of a unit per frame.
				flaskAcceleration += fallingIncrement;
				flaskTransform.position = new Vector3(flaskTransform.position.x,flaskTransform.position.y - flaskAcceleration,flaskTransform.position.z);
				
			}
			if(flaskTransform.position.y < -2.2f){
				gotNewFlask = false;
				audio.PlayOneShot(letGo);
				flaskOnScreen = false;
				if(isReloading)
					StartCoroutine(GetNewFlask());
				flaskTouchedOnce = false;
				
			}
			
			
		}
		
		// Press frame only. fingerPos feeds every HitTest below, and the branch chosen depends on
		// whether the settings panel, the accessories panel or neither is open.
		if(Input.GetMouseButtonDown(0) && firstTouch){ 
			fingerPos = Input.mousePosition;
			
			downX = (int) Input.mousePosition.x;
			downY = (int) Input.mousePosition.y;
			
			if(!isSettingsMenu) { //main GUI elements, the case that no thing else is currently happening
				CheckTutorial();
				//Check the Zoom button
				CheckOtherSide();
				CheckZoom();
				
				//Check the Settings button
				CheckSettings();
				
				//Check the fire button
				CheckFireButton();
			
				//Check the reload button
				CheckReloadButton();
			
				//Check the reload all button
				StartCoroutine(CheckReloadAll ());
				
				//Check if the player touched the trigger collider
				StartCoroutine(CheckColliders());
			}else if(isAccessoriesMenu) {
				#region accessoriescheck
				//Check the Settings button
				CheckSettings();
				
				//Close the Settings menu
				CheckCloseSettings();
				
				CheckBackToGunSelection();
				
				#endregion
			}else{
				#region upgradescheck
				//Check the slowmo button
				CheckSlowMo();
				
				//Check the ammo button
				CheckLimitedAmmo();
				
				//Check the thumbstick button
				CheckThumbstick();
				
				//Check the Close Settings button
				CheckCloseSettings();
				
				//Check the Settings button
				CheckSettings();
				
				CheckBackToGunSelection();
				#endregion
			}//isSettings
		} //Mouse button down
		
		// The very first release only sets firstTouch; later releases end every drag, restore
		// collider sizes and snap moved parts back.
		if(Input.GetMouseButtonUp(0)){
			if(firstTouch){
				upX = (int) Input.mousePosition.x;
				upY = (int) Input.mousePosition.y;
				GUIFireButton.guiTexture.texture = fireButtonInactiveGUI;
				cameraControlScript.SetNavigate(true);
				userSpinning = false;
				leverTouched = false;
				flaskTouched = false;
				
				slideTouched = false;
				rodTouched = false;
				levering = false;
				
				hammerCanSlide = true;
				hammerTouched = false;
				
				// SlideTouch enlarges both colliders to 0.3 × 0.3 while dragging so the finger
				// stays on them; these are their resting sizes.
				slideControl.size = new Vector3(0.352f, 0.069f, 0.05f);
				flaskControl.size = new Vector3(0.25f, 0.13f, 0.05f);
				if(!isSettingsMenu){
					if(userSliding == true){ //If we're done sliding, stop user sliding and update the local position of the trigger to it's relative, final position
						// Volume grows with how far the slide travelled: −slideCalc clamped to
						// 0..0.08 and divided by 0.08, so a slideCalc of −0.04 plays letGo at half
						// volume and −0.1 at full.
						float volumeVariable = -slideCalc;
						volumeVariable = Mathf.Clamp(volumeVariable, 0, 0.08f);
						volumeVariable /= 0.08f;
						userSliding = false;
						audio.PlayOneShot(letGo, volumeVariable);
						topLock = false;
						topLockOffset = 0;
						// When the hammer sound fired during the slide, one round moves into the
						// chamber: at 0 ammo the gun stays unchambered, otherwise ammo drops by
						// one and the indicator is redrawn.
						if(hammerSoundHasTriggered){
							if(ammo == 0)
								chambered = false;
							if(ammo > 0){
								chambered = true;
								ammo--;
								UpdateClip();
							}
						}
						hammerSoundHasTriggered = false;
						slideOffsetCalc = false; //Reset the offset to it's normal zero value
						originalSlideTouch = Vector2.zero;
						Debug.Log("returning Slide");
					}
					
					if(slidingTrigger){
						triggerOffsetCalc = false;
						triggerPulledBack = false;
						// Puts the trigger back at the x cached by cacheReturnPosition, keeping
						// its current y and z.
						trigger.transform.localPosition = new Vector3(triggerReturnPosition, trigger.transform.localPosition.y, trigger.transform.localPosition.z);
						slidingTrigger = false;
					}
					
					reloadOffsetCalc = false;
					// ReloadHold clears slidingBullets after a delay instead of at once.
					StartCoroutine(ReloadHold());
					spinPositionTouched = false;
					
					//Reset the position of the bullets, only moving ones that are ready to go back
					if(load1Ready == true)
						load1.transform.position = reloadReturnPosition;
					if(load2Ready == true)
						load2.transform.position = reloadReturnPosition - new Vector3(distanceBetweenBullets, 0,0);
					if(load3Ready == true)
						load3.transform.position = reloadReturnPosition - new Vector3(2 * distanceBetweenBullets, 0,0);
					if(load4Ready == true)
						load4.transform.position = reloadReturnPosition - new Vector3(3 * distanceBetweenBullets, 0,0);
					if(load5Ready == true)
						load5.transform.position = reloadReturnPosition - new Vector3(4 * distanceBetweenBullets, 0,0);
					if(load6Ready == true)
						load6.transform.position = reloadReturnPosition - new Vector3(5 * distanceBetweenBullets, 0,0);
				}
				
			}else{
				firstTouch = true;
			}
		}
		
		// While the button is held, SlideTouch runs every frame with a fresh raycast; several of
		// its coroutines may be waiting at once, so the slidingHammer, hammerCanSlide and
		// isSlideable flags keep each action to a single start.
		if(Input.GetMouseButton(0) && firstTouch){
			mouseX = (int) Input.mousePosition.x;
			mouseY = (int) Input.mousePosition.y;
			// check flask/rod/hammer unless the settings menu is open
			if(!isSettingsMenu) {
				StartCoroutine(SlideTouch());
			}
		}
	}
	
	/// <summary>
	/// Same scene change as the Android back key: normal time, target name stored in PlayerPrefs,
	/// then the "Loading" scene.
	/// </summary>
	public virtual void CheckBackToGunSelection()
	{
            if (GUIControlSelectGun.guiTexture.HitTest(fingerPos)) {
				Time.timeScale = 1;
				PlayerPrefs.SetString("LoadLevel", "GunSelection3");
				audio.PlayOneShot(menuSound1);
				Application.LoadLevel("Loading");
			}
	}
	
	/// <summary>
	/// A tap during a running zoom is ignored, because Zoom reads and flips the zoom flags only at
	/// its start.
	/// </summary>
	public virtual void CheckZoom()
	{
            if (GUIZoomButton.guiTexture.HitTest(fingerPos)){
				if(!zooming){
					StartCoroutine(Zoom());
					cameraControlScript.SetNavigate(false);
				}else{
					Debug.Log("ignored Zoom Command");
				}
				
			}
	}

	/// <summary>
	/// Three-state zoom: from the silencer's wide view (zoomedOut) back to normal; from zoomedIn to
	/// the wide view if silenced, else to normal; from normal to zoomedIn. Each pass steps
	/// fieldOfView one degree per frame, then snaps to the exact final value.
	/// </summary>
	public virtual IEnumerator Zoom()
	{
		if(zoomedOut){
			zooming = true;
			zoomedOut = false;
			cameraControlScript.zoomedOut = false;
			GUIZoomButton.guiTexture.texture = zoomButtonInactiveGUI;
			
			if(silenced)
				cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.FlashGUI());
			// 27.75 down to 19.75 is nine steps before the snap to 18.25.
			for(float i = 27.75f; i > 19; i -=1){
				mainCamera.fieldOfView = i;
				cameraTransform.position = Vector3.Lerp (cameraTransform.position, originalCameraPosition, Time.deltaTime * 25/slowMoFactor);
				yield return new WaitForSeconds(0.016f * slowMoFactor);
			}
			mainCamera.fieldOfView = 18.25f;
			zooming = false;
		}else if(zoomedIn){
			GUIZoomButton.guiTexture.texture = zoomButtonInactiveGUI;
			if(silenced){
				zooming = true;
				zoomedIn = false;
				zoomedOut = true;
				cameraControlScript.zoomedIn = false;
				cameraControlScript.zoomedOut = true;
			
				cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.HideGUI());
				// Nine to 26 is eighteen steps before the snap to 27.75.
				for(float i = 9; i < 27; i +=1){
					mainCamera.fieldOfView = i;
					cameraTransform.position = Vector3.Lerp (cameraTransform.position, originalCameraPosition + new Vector3(0.23f,0,0), Time.deltaTime * 25/slowMoFactor);
					yield return new WaitForSeconds(0.016f * slowMoFactor);
				}
				mainCamera.fieldOfView = 27.75f;
				zooming = false;
			}else{
				zooming = true;
				zoomedIn = false;
			
				cameraControlScript.zoomedIn = false;
			
				cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.HideGUI());
				GUIZoomButton.guiTexture.texture = zoomButtonInactiveGUI;
				// Nine to 17 is nine steps before the snap to 18.25, the normal field of view.
				for(float i = 9; i < 18; i +=1){
					mainCamera.fieldOfView = i;
					yield return new WaitForSeconds(0.016f * slowMoFactor);
				}
				mainCamera.fieldOfView = 18.25f;
				reloadControlCollider.transform.position = reloadColliderPosition;
				zooming = false;
			}
		}else{
			if(isTutorialOn)
				ToggleTutorialObjects();
			zooming = true;
			zoomedIn = true;
			
			cameraControlScript.zoomedIn = true;
			
			cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.FlashGUI());
			GUIZoomButton.guiTexture.texture = zoomButtonActiveGUI;
			// 18.2 down to 10.2 is nine steps before the snap to 9.175; leaving the tutorial on
			// here would misplace its overlays, hence the toggle above.
			for(float i = 18.2f; i > 10; i -=1){
				mainCamera.fieldOfView = i;
				cameraTransform.position = Vector3.Lerp (cameraTransform.position, originalCameraPosition + new Vector3(-0.25f,0.0263364f,viewDifferentOffset), Time.deltaTime * 25/slowMoFactor);
				yield return new WaitForSeconds(0.016f * slowMoFactor);
			}
			mainCamera.fieldOfView = 9.175f;
			// The reload collider is moved up 0.09 to stay under the finger in the zoomed view;
			// leaving zoom restores reloadColliderPosition.
			reloadControlCollider.transform.position = reloadColliderPosition + new Vector3(0,0.09f,0);
			zooming = false;
		}
	}
	
	/// <summary>
	/// Moves from the normal view straight into the silencer's wide view: 18.25 up to 26.25 is nine
	/// steps, then it snaps to 27.75. The camera lerp here is not divided by slowMoFactor.
	/// </summary>
	public virtual IEnumerator SilencerZoom()
	{
		zooming = true;
		zoomedIn = false;
		zoomedOut = true;
		cameraControlScript.zoomedIn = false;
		cameraControlScript.zoomedOut = true;
		
		cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.HideGUI());
		for(float i = 18.25f; i < 27; i +=1){
			mainCamera.fieldOfView = i;
			cameraTransform.position = Vector3.Lerp (cameraTransform.position, originalCameraPosition + new Vector3(0.23f,0,0), Time.deltaTime * 25);
			yield return new WaitForSeconds(0.016f * slowMoFactor);
		}
		mainCamera.fieldOfView = 27.75f;
		zooming = false;
	}
	
	
	public virtual void CheckSlowMo()
	{
		if(slowMoGUI.guiTexture.HitTest(fingerPos)){
		
			SlowMo();
			cameraControlScript.SetNavigate(false);
		}
	}
	
	/// <summary>
	/// Toggles slow motion and keeps related systems in step: timeScale 0.25, audio pitch 0.75, the
	/// touch pad and muzzle animation flags, camera speed 2 and a faster spin frame time; turning
	/// it off restores 1, 1, speed 1 and 0.020.
	/// </summary>
	public virtual void SlowMo()
	{
		if(isSlowMo){
			audio.PlayOneShot(menuSound1);
			isSlowMo = false;
			newMuzzleAnimationScript.isSlowMo = false;
			cameraControlScript.moveTouchPad.slowMoFactor = 1;
			slowMoGUI.guiTexture.texture = fastMo2DTexture;
			audio.pitch = 1;
			Time.timeScale = 1;
			slowMoFactor = 1;
			cameraControlScript.speed = 1;
			animationFrameTime = 0.020f;
			
		}else{
			audio.PlayOneShot(menuSound2);
			isSlowMo = true;
			newMuzzleAnimationScript.isSlowMo = true;
			cameraControlScript.moveTouchPad.slowMoFactor = 0.25f;
			slowMoGUI.guiTexture.texture = slowMo2DTexture;
			Time.timeScale = 0.25f;
			slowMoFactor = 0.25f;
			audio.pitch = 0.75f;
			cameraControlScript.speed = 2;
			animationFrameTime = 0.008f;
			
		}
	}
	
	public virtual void CheckLimitedAmmo()
	{
		if(unlimitedAmmoGUI.guiTexture.HitTest(fingerPos)){
		
			LimitAmmo();
			cameraControlScript.SetNavigate(false);
		}
	}
	
	/// <summary>
	/// unlimitedAmmo lets the trigger and fire button shoot without isChambered and makes
	/// UpdateClip refill when ammo reaches 1.
	/// </summary>
	public virtual void LimitAmmo()
	{
		if(unlimitedAmmo){
			audio.PlayOneShot(menuSound1);
			unlimitedAmmo = false;
			unlimitedAmmoGUI.guiTexture.texture = limitedAmmoTexture;
		}else{
			audio.PlayOneShot(menuSound2);
			unlimitedAmmo = true;
			unlimitedAmmoGUI.guiTexture.texture = unlimitedAmmoTexture;
		}
	}
	
	public virtual void CheckThumbstick()
	{
		if(thumbstickControlGUI.guiTexture.HitTest(fingerPos)){
		
			SetThumbstick();
			cameraControlScript.SetNavigate(false);
		}
	}
	
	/// <summary>
	/// Stores −1 or 1 in PlayerPrefs so Start applies the same direction next time, and updates the
	/// camera script and button texture at once.
	/// </summary>
	public virtual void SetThumbstick()
	{
		if(regularThumbstick){
			audio.PlayOneShot(menuSound1);
			regularThumbstick = false;
			PlayerPrefs.SetFloat("thumbstickDirection", -1);
			cameraControlScript.thumbstickDirection = -1;
			thumbstickControlGUI.guiTexture.texture = invertedControlTexture;
		}else{
			audio.PlayOneShot(menuSound2);
			regularThumbstick = true;
			PlayerPrefs.SetFloat("thumbstickDirection", 1);
			cameraControlScript.thumbstickDirection = 1;
			thumbstickControlGUI.guiTexture.texture = regularControlTexture;
		}
	}
	
	/// <summary>
	/// Setting isAccessoriesMenu makes Update's press handling use the accessories branch; the
	/// settings items are hidden and the accessories panel with the silencer toggle is shown.
	/// </summary>
	public virtual void ChooseAccessories()
	{
		isAccessoriesMenu = true;
		audio.PlayOneShot(menuSound2);
		settingsMenuGUI.guiTexture.enabled = false;
		slowMoGUI.guiTexture.enabled = false;
		unlimitedAmmoGUI.guiTexture.enabled = false;
		thumbstickControlGUI.guiTexture.enabled = false;
		accessoriesMenuGUI.guiTexture.enabled = true;
		silencerAttachedGUI.guiTexture.enabled = true;
	}
	
	/// <summary>
	/// Keeps the camera consistent with the silencer, whose view is zoomedOut. silenced is changed
	/// before Zoom is started, and Zoom's first part runs before its first yield, so it reads the
	/// new value: attaching while zoomedIn goes to the wide view, detaching while zoomedOut goes to
	/// normal.
	/// </summary>
	public virtual void ToggleSilencer()
	{
		if(silenced){
			silenced = false;
			cameraControlScript.silenced = false;
			audio.PlayOneShot(menuSound1);
			silencerAttachedGUI.guiTexture.texture = silencerDetachedTexture;
			silencer.active = false;
			if(!zoomedIn && !zoomedOut){
				cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.HideGUI());
				StartCoroutine(ReturnCamera());
			}
			if(zoomedOut)
				StartCoroutine(Zoom());
			
		}else{
			silenced = true;
			cameraControlScript.silenced = true;
			audio.PlayOneShot(menuSound2);
			silencerAttachedGUI.guiTexture.texture = silencerAttachedTexture;
			silencer.active = true;
			if(!zoomedIn && !zoomedOut)
				StartCoroutine(SilencerZoom());
			if(zoomedIn)
				StartCoroutine(Zoom());
		}
	}
	
	/// <summary>
	/// Eases the camera toward its resting position over 31 frames; used when the silencer is
	/// removed from the normal view.
	/// </summary>
	public virtual IEnumerator ReturnCamera()
	{
		for(int i = 1; i < 32; i ++){
			cameraTransform.position = Vector3.Lerp (cameraTransform.position, originalCameraPosition, Time.deltaTime * 25);
			yield return new WaitForSeconds(0.016f * slowMoFactor);
		}
	}
	
	public virtual void CheckOtherSide()
	{
		if(otherSideGUI.guiTexture.HitTest(fingerPos) && !movingToOtherSide)
			StartCoroutine(ToggleOtherSide());
	}
	
	/// <summary>
	/// Two-stage turn: first the offsets move to a halfway point that Update eases toward, then
	/// after 0.25 s the visible model, smoke emitter and tutorial hints switch sides, the camera
	/// yaw flips by 180 and the final offset applies. movingToOtherSide blocks a second turn and
	/// all drags for about 0.45 s.
	/// </summary>
	public virtual IEnumerator ToggleOtherSide()
	{
		movingToOtherSide = true;
		if(viewNormal){
			viewNormal = false;
			viewDifferentOffset = 1.62f;
			viewHeightJumpOffset = 0.175f;
			yield return new WaitForSeconds(0.25f * slowMoFactor);
			gunBack.renderer.enabled = true;
			gunBody.renderer.enabled = false;
			chamberSmoke.gameObject.active = false;
			chamberSmokeOS.gameObject.active = true;
			if(isTutorialOn)
				TutorialStep(tutorialStep);
			unloadParent.transform.localPosition = new Vector3(0, 0, 0.7f);
			mainCamera.transform.localEulerAngles = new Vector3(mainCamera.transform.localEulerAngles.x, 180, mainCamera.transform.localEulerAngles.z);
			viewDifferentOffset = 3.4f;
			viewHeightJumpOffset = 0;
			yield return new WaitForSeconds(0.2f);
			movingToOtherSide = false;
		}else{
			viewNormal = true;
			viewDifferentOffset = 1.62f;
			viewHeightJumpOffset = 0.175f;
			yield return new WaitForSeconds(0.25f * slowMoFactor);
			gunBack.renderer.enabled = false;
			chamberSmoke.gameObject.active = true;
			chamberSmokeOS.gameObject.active = false;
			gunBody.renderer.enabled = true;
			if(isTutorialOn)
				TutorialStep(tutorialStep);
			unloadParent.transform.localPosition = new Vector3(0, 0, 0);
			mainCamera.transform.localEulerAngles = new Vector3(mainCamera.transform.localEulerAngles.x, 0, mainCamera.transform.localEulerAngles.z);
			viewDifferentOffset = 0;
			viewHeightJumpOffset = 0;
			yield return new WaitForSeconds(0.2f);
			movingToOtherSide = false;
		}
	}
	
	public virtual void CheckSettings()
	{
            if (GUISettingsButton.guiTexture.HitTest(fingerPos) && !isSettingsMenu && !isBusy){
				StartCoroutine(ToggleSettings());
            }
	}
	
	/// <summary>
	/// Holds isBusy for one frame. In the settings branch CheckCloseSettings runs before
	/// CheckSettings, so the busy flag stops the same tap from reopening the panel it just closed;
	/// in the main branch it stops that tap from also firing or starting reload-all.
	/// </summary>
	public virtual IEnumerator ToggleSettings()
	{
		isBusy = true;
		if(isSettingsMenu){
			
			audio.PlayOneShot(menuSound1);
			isSettingsMenu = false;
			GUISettingsButton.guiTexture.texture = settingsButtonInactiveGUI;
			settingsMenuGUI.guiTexture.enabled = false;
			slowMoGUI.guiTexture.enabled = false;
			unlimitedAmmoGUI.guiTexture.enabled = false;
			thumbstickControlGUI.guiTexture.enabled = false;
			otherSideGUI.guiTexture.enabled = true;
			topMenuGUI.guiTexture.enabled = false;
		}else{
			audio.PlayOneShot(menuSound2);
			isSettingsMenu = true;
			isAccessoriesMenu = false;
			GUISettingsButton.guiTexture.texture = settingsButtonActiveGUI;
			settingsMenuGUI.guiTexture.enabled = true;
			accessoriesMenuGUI.guiTexture.enabled = false;
			slowMoGUI.guiTexture.enabled = true;
			unlimitedAmmoGUI.guiTexture.enabled = true;
			thumbstickControlGUI.guiTexture.enabled = true;
			otherSideGUI.guiTexture.enabled = false;
			topMenuGUI.guiTexture.enabled = true;
			if(isTutorialOn)
				ToggleTutorialObjects();
		}
		yield return null;
		isBusy = false;
	}
	
	/// <summary>
	/// Closes on a tap outside the settings panel that is not on the gun-selection control, or on
	/// the close control itself.
	/// </summary>
	public virtual void CheckCloseSettings()
	{
            if ((!settingsMenuGUI.guiTexture.HitTest(fingerPos) && isSettingsMenu && !GUIControlSelectGun.guiTexture.HitTest(fingerPos)) || GUIControlCloseMenu.guiTexture.HitTest(fingerPos)){
			StartCoroutine(ToggleSettings());
		}
	}
	
	public virtual void CheckTutorial()
	{
		if(GUITutorialButton.guiTexture.HitTest(fingerPos))
			ToggleTutorialObjects();
	}
	
	/// <summary>
	/// Turning the tutorial on first leaves slow motion and any zoomed or silencer view, so the
	/// hint overlays line up with the normal camera; turning it off fades out whichever hints are
	/// visible.
	/// </summary>
	public virtual void ToggleTutorialObjects()
	{
		if(!isTutorialOn){
			if(isSlowMo)
				SlowMo();
			isTutorialOn = true;
			tutorialText.guiTexture.enabled = true;
			if(!silenced){
				if(zoomedIn)
					StartCoroutine(Zoom());
			}else{
				if(zoomedOut)
					ToggleSilencer();
				else if(zoomedIn)
					StartCoroutine(Zoom());
			}
			
			TutorialStep(tutorialStep);
		}else{
			isTutorialOn = false;
			tutorialText.guiTexture.enabled = false;
			TutorialArrow.guiTexture.enabled = false;
			if(TutorialTrigger.guiTexture.enabled)
				StartCoroutine(FadeOut(TutorialTrigger));
				
			if(TutorialChamber.guiTexture.enabled)
				StartCoroutine(FadeOut(TutorialChamber));
			
			if(TutorialHammer.guiTexture.enabled)
				StartCoroutine(FadeOut(TutorialHammer));
				
			if(TutorialArrow.guiTexture.enabled)
				StartCoroutine(FadeOut(TutorialArrow));
		}
	}
	
	/// <summary>
	/// Eases the arrow's x toward arrowDestination every 16 ms, only while the tutorial is on and
	/// at step 4; arrowAnimating reports whether the loop is running.
	/// </summary>
	public virtual IEnumerator AnimateArrow()
	{
		TutorialArrow.guiTexture.enabled = true;
		Transform arrowTransform = null;
		arrowTransform = TutorialArrow.transform;
		arrowAnimating = true;
		while(tutorialStep == 4 && isTutorialOn){
			float newxposition = Mathf.Lerp(arrowTransform.position.x, arrowDestination, Time.deltaTime * 4/slowMoFactor);
			arrowTransform.position = new Vector3(newxposition, arrowTransform.position.y, arrowTransform.position.z);
			yield return new WaitForSeconds(0.016f);
		}
		arrowAnimating = false;
	}
	
	public virtual void CheckFireButton()
	{
            if (GUIFireButton.guiTexture.HitTest(fingerPos)){
				if(!isBusy && !isFiring){
					StartCoroutine(FireFromButton());
					cameraControlScript.SetNavigate(false);
				}
            }
	}
	
	/// <summary>
	/// Same decision as touching the trigger: cocked with hammer and frizzen and loaded (or
	/// unlimited) fires and stops here. A hammer alone snaps forward with a click, and a full cock
	/// on an empty chamber drops hammer then frizzen 0.08 s apart with pan sparks and smoke.
	/// </summary>
	public virtual IEnumerator FireFromButton()
	{
		if(!isBusy && !isFiring && isHammered && isFrizzened){
			if(unlimitedAmmo || isChambered){
				StartCoroutine(FireGun());
				GUIFireButton.guiTexture.texture = fireButtonActiveGUI;
				yield break;
			}
		}
		if(isHammered && !isFrizzened){
			gunBody.animation.Play("HammerForward");
			isHammered = false;
			audio.PlayOneShot(emptyClick);
		}
		if(isHammered && isFrizzened){
			isHammered = false;
			gunBody.animation.Play("HammerForward");
			yield return new WaitForSeconds (0.08f);
			isFrizzened = false;
			gunBody.animation.Play("FrizzenForward");
			audio.PlayOneShot(emptyClick);
			smallChamberSpark.Emit(10);
			smallChamberSparkOS.Emit(10);
			smallChamberSmoke.Emit(1);
			smallChamberSmokeOS.Emit(1);
			TutorialStep(3);
		}
		
		GUIFireButton.guiTexture.texture = fireButtonActiveGUI;
	}
	
	/// <summary>
	/// Quick reload of every empty slot. After the tilt and flask entry it adds one to
	/// reloadCounter per false position flag, e.g. 2 when only slots 5 and 6 are empty. Each pass
	/// plays flask in and out, loads a round, raises ammo and starts AnimateShell on the matching
	/// load object, taking about 1.85 s of scaled time.
	/// </summary>
	public virtual IEnumerator CheckReloadAll()
	{
            if (reloadAll.guiTexture.HitTest(fingerPos) && ammo <= 5 && !reloading && !isBusy){
				reloading = true;
				isBusy = true;
				ReloadAllGUI.guiTexture.guiTexture.enabled = false;
				if(ammo == 0)
					TutorialStep(3);
				else
					TutorialStep(1);
				if(ammo > 0)
					chambered = true;
				
				gunBody.animation.Play("Tilt");
				yield return new WaitForSeconds(0.4f); //time thta oytu have ot wait for the aniamtion to finish and be able to move
				flask.animation.Play("ShortFlaskEnter");
				yield return new WaitForSeconds(0.7f); // time for the flask to arrive
				if (!position1)
					reloadCounter += 1;
				if (!position2)
					reloadCounter += 1;
				if (!position3)
					reloadCounter += 1;
				if (!position4)
					reloadCounter += 1;
				if (!position5)
					reloadCounter += 1;
				if (!position6)
					reloadCounter += 1;
				
				// Outside slow motion timeScale drops to 0.8 during the flask animation and
				// returns to 1 before the load animation.
				for(float i = 0; i < reloadCounter; i++){
					if(!isSlowMo)
						Time.timeScale = 0.8f;
					flask.animation.Rewind("ShortFlaskIn");
					flask.animation.Play("ShortFlaskIn");
					yield return new WaitForSeconds (0.35f);
					flask.animation.Rewind("ShortFlaskOut");
					flask.animation.Play("ShortFlaskOut");
					yield return new WaitForSeconds (0.5f);
					if(!isSlowMo)
						Time.timeScale = 1f;
					gunBody.animation.Rewind("LoadBullet");
					gunBody.animation.Play("LoadBullet");
					yield return new WaitForSeconds (0.25f);
					ammo += 1;
					if(ammo == 1){
						StartCoroutine(AnimateShell(load1, 1));
						powderLoaded1 = true;
					}else if(ammo == 2){
						StartCoroutine(AnimateShell(load2, 2));
						powderLoaded2 = true;
					}else if(ammo == 3){
						StartCoroutine(AnimateShell(load3, 3));
						powderLoaded3 = true;
					}else if(ammo == 4){
						StartCoroutine(AnimateShell(load4, 4));
						powderLoaded4 = true;
					}else if(ammo == 5){
						StartCoroutine(AnimateShell(load5, 5));
						powderLoaded5 = true;
					}else if(ammo == 6){
						StartCoroutine(AnimateShell(load6, 6));
						powderLoaded6 = true;
					}
					
					Debug.Log("You have like this many bullets left broooooo: " + ammo);
					yield return new WaitForSeconds (0.55f);
					yield return new WaitForSeconds (0.2f);
				}
				
				if(!isSlowMo)
					Time.timeScale = 0.65f; //to prevent such a lame lolly pop where the flask sticks around too long and dips into the gun
				yield return new WaitForSeconds(0.35f);
				flask.animation.Play("ShortFlaskExit");
				if(!isSlowMo)
					Time.timeScale = 1f; 
				gunBody.animation.Play("RevertTilt");
				isBusy = false;
				reloading = false;
				
            }
	}
	
	/// <summary>
	/// The clip indicator starts a reload only when the gun is upright, still and unloaded, and
	/// finishes one only when it is tilted, still and loaded.
	/// </summary>
	public virtual void CheckReloadButton()
	{
            if (clipIndicator.guiTexture.HitTest(fingerPos) == true && isReloading == false) {
				if(isTilted == false && isTilting == false && isChambered == false)
					StartCoroutine(StartReload());
				if(isTilted == true && isTilting == false && isChambered == true)
					StartCoroutine(FinishReload());
			}
	}
	
	/// <summary>
	/// Ends a reload: slides the rod in if it was left out, hides the flask, untilts, and turns
	/// back on the colliders StartReload switched off. isTilting blocks the reload button for the
	/// whole sequence.
	/// </summary>
	public virtual IEnumerator FinishReload()
	{
		isTilting = true;
		audio.PlayOneShot(menuSound1);
		isTilted = false;
		isReloading = false;
		if(isChambered)
			TutorialStep(1);
		else
			TutorialStep(3);
		
		if(isSlideable){
			gunBody.animation.Play("RodSlideIn");
			isSlideable = false;
			yield return new WaitForSeconds(0.5f);
		}
		if(flaskOnScreen)
			flask.animation.Play("FlaskDisappear");
		yield return new WaitForSeconds(0.05f);
		gunBody.animation.Play("ReloadDeTilt");
		flaskOnScreen = false;
		otherColliders.SetActiveRecursively (true);
		yield return new WaitForSeconds(0.55f);
		
		isTilting = false;
	}
	
	/// <summary>
	/// Leaves zoom, tilts the gun and brings in the flask. The flask control is parented to the
	/// flask so its collider follows it, the rod control stays hidden until powder is loaded, and
	/// other colliders are turned off so drags hit only the flask.
	/// </summary>
	public virtual IEnumerator StartReload()
	{
		isTilting = true;
		
		if(zoomedIn)
			StartCoroutine(Zoom());
		audio.PlayOneShot(menuSound2);
		
		isReloading = true;
		isTilted = true;
		TutorialStep(4);
		gunBody.animation.Play("ReloadTilt");
		yield return new WaitForSeconds(0.15f);
		flask.animation.Play("FlaskAppear");
		flaskOnScreen = true;
		flaskControl.transform.parent = flask.transform;
		slideControl.gameObject.active = false;
		otherColliders.SetActiveRecursively (false);
		yield return new WaitForSeconds(0.55f);
		
		isTilting = false;
	}
	
	/// <summary>
	/// Waits only when viewed from the other side and changes no state.
	/// </summary>
	public virtual IEnumerator HideChamber()
	{
		if(!viewNormal)
			yield return new WaitForSeconds(0.05f);
	}
	
	public virtual IEnumerator ShowChamber()
	{
		if(!viewNormal)
			yield return new WaitForSeconds(0.2f * slowMoFactor);
	}
	
	/// <summary>
	/// Shows a full cylinder and sets ammo to 7; the animation chosen depends on topLock.
	/// </summary>
	public virtual void Bump()
	{
		ammo = 7;
		audio.PlayOneShot(reload3);
		Debug.Log("Bumped");
		clipIndicator.guiTexture.texture = ammo6;
		if(!topLock){
			gunBody.animation.Rewind("Bump");
			gunBody.animation.Play("Bump");
		}else{
			gunBody.animation.Rewind("BumpToplock");
			gunBody.animation.Play("BumpToplock");
		}
	}
	
	/// <summary>
	/// A coroutine so the 0.08 s gap between hammer and frizzen can be waited out; Update starts it
	/// on each press.
	/// </summary>
	public virtual IEnumerator CheckColliders()
	{
		//Raycast for the trigger: fire if cocked and loaded, otherwise let the hammer fall on an empty pan
		if(!isFiring){
			Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);
			RaycastHit hit = new RaycastHit ();
			// Only colliders within 5 units of the camera along the touch ray count, matched by
			// the exact name "TriggerControl".
			if(Physics.Raycast(ray, out hit, 5)) {
	
				if (hit.collider.name == ("TriggerControl") && !isBusy) {
					if(!isBusy && !isFiring && isHammered && isFrizzened){
						if(unlimitedAmmo || isChambered){
							StartCoroutine(FireGun());
							yield break;
						}
					}
					Debug.Log("Decocking, you have no bullet");
					if(isHammered && !isFrizzened){
						gunBody.animation.Play("HammerForward");
						isHammered = false;
						audio.PlayOneShot(emptyClick);
					}
					if(isHammered && isFrizzened){
						isHammered = false;
						gunBody.animation.Play("HammerForward");
						yield return new WaitForSeconds (0.08f);
						isFrizzened = false;
						gunBody.animation.Play("FrizzenForward");
						audio.PlayOneShot(emptyClick);
						smallChamberSpark.Emit(10);
						smallChamberSparkOS.Emit(10);
						smallChamberSmoke.Emit(1);
						smallChamberSmokeOS.Emit(1);
						TutorialStep(3);
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Holds isBusy for about 0.9 s of scaled time: spark sound, then pan sparks and smoke after
	/// 0.1 s, then muzzle smoke and the shot after another 0.2 s, after which the gun is uncocked
	/// and unloaded.
	/// </summary>
	public virtual IEnumerator FireGun()
	{
		isBusy = true;
		
		TutorialStep(3);
		gunBody.animation.Rewind("Fire");
		gunBody.animation.Play("Fire");
		audio.PlayOneShot(flintlockSpark);
		yield return new WaitForSeconds(0.1f);
		smallChamberSmoke.Emit(2);
		smallChamberSmokeOS.Emit(2);
		smallChamberSpark.Emit(15);
		smallChamberSparkOS.Emit(15);
		yield return new WaitForSeconds(0.2f);
		chamberSmoke.Emit(5);
		chamberSmokeOS.Emit(5);
		Flash();
		isReloadable = true;
		isChambered = false;
		isHammered = false;
		isFrizzened = false;
		yield return new WaitForSeconds(0.6f);
		
		isBusy = false;
	}
	
	
	public virtual void EjectShell()
	{
	}
	
	
	
	/// <summary>
	/// Walks an 8 × 8 sprite sheet: u is i/8 and v is −j/16. In the first pass columns advance by 1
	/// + fast, so fast = 1 shows columns 0, 2, 4 and 6; the second pass always advances by 2, a
	/// quicker ending.
	/// </summary>
	public virtual IEnumerator ShellSpin(GameObject shell, int fast)
	{
		yield return new WaitForSeconds(0.02f);
		float i=0;
		float j=0;
		while(j < 8){
			i=0;
			while(i < 8){
				shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(.125f * i, j * -.0625f));
				yield return new WaitForSeconds(animationFrameTime);
				i = i+1+fast;
			}
			j+=1;
		}
		j=0;
		while(j < 8){
			i=0;
			while(i < 8){
				shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(.125f * i, j * -.0625f));
				yield return new WaitForSeconds(animationFrameTime);
				i+=2;
			}
			j+=1;
		}
	}
	
	/// <summary>
	/// Picks the indicator texture for ammo 0 to 6; other values leave it unchanged. With unlimited
	/// ammo, reaching 1 refills: ammo becomes 7 and every slot is marked loaded, while the texture
	/// stays at one round.
	/// </summary>
	public virtual void UpdateClip()
	{
		if(ammo == 0){
			clipIndicator.guiTexture.texture = ammo0;
		}else if(ammo == 1){
			clipIndicator.guiTexture.texture = ammo1;
			if(unlimitedAmmo){
				ammo = 7;
				position1 = true;
				position2 = true;
				position3 = true;
				position4 = true;
				position5 = true;
				position6 = true;
			}
		}else if(ammo == 2)
			clipIndicator.guiTexture.texture = ammo2;
		else if(ammo == 3)
			clipIndicator.guiTexture.texture = ammo3;
		else if(ammo == 4)
			clipIndicator.guiTexture.texture = ammo4;
		else if(ammo == 5)
			clipIndicator.guiTexture.texture = ammo5;
		else if(ammo == 6)
			clipIndicator.guiTexture.texture = ammo6;
	}
	
	/// <summary>
	/// The muzzle flash object is shown and its animation restarted from frame 0 only without the
	/// silencer; with it, only the quieter sound plays.
	/// </summary>
	public virtual void Flash()
	{
		if(!silenced){
			newMuzzleFlash.active = true;
			newMuzzleAnimationScript.animationIndex = 0;
			audio.PlayOneShot(gunShot);
		}else{
			audio.PlayOneShot(silencedGunShot);
		}
	}
	
	public virtual void EjectBullet()
	{
	}
	
	/// <summary>
	/// Same 8 × 8 walk as ShellSpin, shifted 0.5 in v so it uses the other half of the sheet.
	/// </summary>
	public virtual IEnumerator BulletSpin(GameObject bullet, int fast)
	{
		yield return new WaitForSeconds(0.02f);
		float i=0;
		float j=0;
		while(j < 8){
			i=0;
			while(i < 8){
				bullet.renderer.material.SetTextureOffset("_MainTex", new Vector2(.125f * i, .5f + j * -.0625f));
				yield return new WaitForSeconds(animationFrameTime);
				i = i+1+fast;
			}
			j+=1;
		}
		j=0;
		while(j < 8){
			i=0;
			while(i < 8){
				bullet.renderer.material.SetTextureOffset("_MainTex", new Vector2(.125f * i, .5f + j * -.0625f));
				yield return new WaitForSeconds(animationFrameTime);
				i+=2;
			}
			j+=1;
		}
	}
	
	/// <summary>
	/// isFiring is held for 0.5 s and slideHold for 0.7 s in scaled time.
	/// </summary>
	public virtual IEnumerator TriggerHold()
	{
		isFiring = true;
		slideHold = true;
		yield return new WaitForSeconds(0.5f);
		isFiring = false;
		yield return new WaitForSeconds(0.2f);
		slideHold = false;
	}
	
	
	public virtual void CheckSlide()
	{
		
	}
	
	public virtual void SetFilteredTexture(Texture2D newTexture)
	{
		
	}
	
	/// <summary>
	/// Drag handler for three controls. Flask and rod offsets are the finger's world movement since
	/// the first hit, multiplied by 10 for the flask and 15 for the rod, with x reversed, so moving
	/// the finger 0.1 to smaller x moves the flask +1.0 in local x.
	/// </summary>
	public virtual IEnumerator SlideTouch()
	{
		Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);
		RaycastHit hit = new RaycastHit ();
		if(Physics.Raycast(ray, out hit, 5)) {
			
			if(hit.collider.name == ("FlaskControl") && !movingToOtherSide && isReloading){ // if we're dragging the flask...
				if(!flaskTouched){
					flaskTouched = true;
					flaskTouchedOnce = true;
					flaskControlOriginalPosition = hit.point.y;
					flaskControlOriginalPositionX = hit.point.x;
				}
				
				float flaskControlCurrentPosition = hit.point.y;
				flaskControlCurrentPositionX = hit.point.x;
				// Y follows the finger directly; x is negated so the flask moves with the finger
				// in the gun's mirrored local space.
				float flaskControlOffset = (flaskControlCurrentPosition - flaskControlOriginalPosition) * 10;
				float flaskControlOffsetX = (flaskControlCurrentPositionX - flaskControlOriginalPositionX) * -10;
				
				flaskControl.size = new Vector3(0.3f, 0.3f, 0.05f);
				
				if(flaskOnScreen){
					flaskTransform.localPosition = flaskReturnPosition + new Vector3(flaskControlOffsetX,flaskControlOffset,0);
					Vector3 flaskPosition = flaskTransform.localPosition;
					// Pour zone in flask local space: x −1.848 to −0.68 and y −0.734 to 0.537.
					// From the return point (−3.309, 0.3704), x must rise by 1.461 to 2.629, a
					// finger move of about 0.146 to 0.263 toward smaller world x.
					if((flaskPosition.x < -0.68f) && (flaskPosition.x) > -1.848f && (flaskPosition.y < 0.537f) && (flaskPosition.y) > -0.734f && !isSlideable){
						// isSlideable is set before the first yield, so SlideTouch calls on later
						// frames cannot start the pour a second time.
						isSlideable = true;
						flask.animation.Play("FlaskLoad");
						yield return new WaitForSeconds(0.45f);
						
						gunBody.animation.Play("LoadBullet");
						TutorialStep(5);
						yield return new WaitForSeconds(0.5f);
						// The rod control appears only after the powder is in, so the rod step
						// can't come first.
						slideControl.gameObject.active = true;
						flaskOnScreen = false;
						flaskNeedsGuiding = false;
						flaskTouchedOnce = false;
						slideOnScreen = true;
						isSlideable = true;
						yield return new WaitForSeconds(0.5f);
						audio.PlayOneShot(loadBullet);
						yield return new WaitForSeconds(0.16f);
						audio.PlayOneShot(rodSliding);
					}
				}
			}
			if(hit.collider.name == ("SlideControl") && !movingToOtherSide && isReloading){ // if we're dragging the rod...
				if(!slideTouched){
					slideTouched = true;
					slideControlOriginalPosition = hit.point.y;
					slideControlOriginalPositionX = hit.point.x;
				}
				slideControlCurrentPosition = hit.point.y;
				float slideControlCurrentPositionX = hit.point.x;
				float slideControlOffset = (slideControlCurrentPosition - slideControlOriginalPosition) * 15;
				float slideControlOffsetX = (slideControlCurrentPositionX - slideControlOriginalPositionX) * -15;
				
				slideControl.size = new Vector3(0.3f, 0.3f, 0.05f);
				if(slideOnScreen){
					slideTransform.localPosition = slideReturnPosition + new Vector3(slideControlOffsetX,slideControlOffset,0);
					Vector3 slidePosition = slideTransform.localPosition;
					// Rod zone: local x −9.601 to −8.667 and y 0.55 to 1.214. From the return y of
					// −0.1373, y must rise by 0.687 to 1.351, a finger move of about 0.046 to
					// 0.090 world units upward.
					if((slidePosition.x < -8.667f) && (slidePosition.x) > -9.601f && (slidePosition.y < 1.214f) && (slidePosition.y) > 0.55f && isSlideable){
							gunBody.animation.Rewind("RodSlideIn");
							gunBody.animation.Play("RodSlideIn");
							isSlideable = false;
							yield return new WaitForSeconds(0.155f);
							audio.PlayOneShot(loadingRod);
							// The gun counts as loaded partway through the rod sequence;
							// FinishReload follows about 2.15 s later.
							isChambered = true;
							isSlideable = false;
							yield return new WaitForSeconds(1.3f);
							audio.PlayOneShot(rodSliding);
							yield return new WaitForSeconds(0.85f);
							isReloading = false;
							TutorialStep(1);
							StartCoroutine(FinishReload());
					}

				}
				
			}
		#region hammercheck	
			// hammerCalc is the finger's x now minus its x at first contact. A value under 0.05,
			// including no movement or dragging to smaller x, cocks; over 0.05, e.g. from 1.00 to
			// 1.08, decocks.
			if(hit.collider.name == ("HammerControl") && !movingToOtherSide && !isBusy){ // if we're dragging the hammer...
				if(!hammerTouched){
					hammerTouched = true;
					hammerOffset = hit.point.x;
				}
				// A value of exactly 0.05 matches neither branch, so nothing happens.
				hammerCalc = hit.point.x - hammerOffset;
				if(hammerCalc < 0.05f){
					if(!isFrizzened && !slidingHammer){
						if(!isHammered && hammerCanSlide){
							slidingHammer = true;
							hammerCanSlide = false;
							isHammered = true;
							gunBody.animation.Rewind("HammerBack");
							gunBody.animation.Play("HammerBack");
							audio.PlayOneShot(hammerCock);
							yield return new WaitForSeconds(0.01f);
							slidingHammer = false;
						}
						// Cocking the hammer above already cleared hammerCanSlide, so the frizzen
						// can only be set on a later touch after release.
						if(!isFrizzened && isHammered && hammerCanSlide){
							slidingHammer = true;
							hammerCanSlide = false;
							isFrizzened = true;
							gunBody.animation.Rewind("FrizzenBack");
							gunBody.animation.Play("FrizzenBack");
							audio.PlayOneShot(frizzenCock);
							TutorialStep(2);
							yield return new WaitForSeconds(0.01f);
							slidingHammer = false;
						}
					}
				}
				// Decocking drops the hammer, then after 0.08 s the frizzen if it was set, and
				// sends the tutorial to the step for a loaded or empty gun.
				if(hammerCalc > 0.05f){
					if(!slidingHammer && isHammered && hammerCanSlide){
						Debug.Log("Decockrocked");
						slidingHammer = true;
						hammerCanSlide = false;
						isHammered = false;
						gunBody.animation.Rewind("HammerForward");
						gunBody.animation.Play("HammerForward");
						yield return new WaitForSeconds(0.08f);
						if(isFrizzened){
							Debug.Log("De-Frizzened");
							slidingHammer = true;
							hammerCanSlide = false;
							isFrizzened = false;
							gunBody.animation.Rewind("FrizzenForward");
							gunBody.animation.Play("FrizzenForward");
						}
						audio.PlayOneShot(letGo);
						if(isChambered)
							TutorialStep(1);
						else
							TutorialStep(3);
						yield return new WaitForSeconds(0.01f);
						slidingHammer = false;
					}

				}
			}
		#endregion
			
			
		}
	}
	
	
	
	
	
	/// <summary>
	/// After 0.15 s shows a new flask unless one was already brought, then after 0.3 s resets its
	/// fall speed. Update cleared flaskTouchedOnce, so the new flask stays put until touched.
	/// </summary>
	public virtual IEnumerator GetNewFlask()
	{
		yield return new WaitForSeconds (0.15f);
		if(!gotNewFlask)
			flask.animation.Play("FlaskAppear");
		flaskOnScreen = true;
		flaskNeedsGuiding = true;
		yield return new WaitForSeconds (0.3f);
		flaskAcceleration = 0;
		gotNewFlask = true;
	}

	/// <summary>
	/// In slow motion the wait is 1 × 0.25 × 2 = 0.5 scaled seconds, about 2 real seconds at
	/// timeScale 0.25.
	/// </summary>
	public virtual IEnumerator ReloadHold()
	{
		if(isSlowMo)
			yield return new WaitForSeconds (1 * slowMoFactor * 2);
		else
			yield return new WaitForSeconds (1);
		slidingBullets = false;
	}
	
	// Tutorial Functions, not very exciting
	
	public virtual void TutorialStep(int newStep)
	{
		// Step 1 shows the hammer hint, 2 the trigger, 3 the chamber, 4 text only, 5 hides every
		// hint and 6 the chamber again. Hint positions depend on viewNormal, and fades run only
		// while the tutorial is on.
		tutorialStep = newStep;
		if(tutorialStep == 1){
			tutorialText.guiTexture.texture = tutorialStep1;
				if(viewNormal){
					TutorialHammer.transform.position = new Vector3(0.274385f, 0.6165354f, 0);
					TutorialHammer.guiTexture.texture = slideHammer;
				}else{
					TutorialHammer.transform.position = new Vector3(0.7089802f, 0.6165354f, 0);
					TutorialHammer.guiTexture.texture = slideHammerReverse;
				}
			if(isTutorialOn == true){
				if(TutorialHammer.guiTexture.enabled == false)
					StartCoroutine(FadeIn(TutorialHammer));
				
				if(TutorialChamber.guiTexture.enabled == true)
					StartCoroutine(FadeOut(TutorialChamber));
				
				if(TutorialTrigger.guiTexture.enabled == true)
					StartCoroutine(FadeOut(TutorialTrigger));
			}
		}else if(tutorialStep == 2){
			tutorialText.guiTexture.texture = tutorialStep2;
			if(viewNormal)
				TutorialTrigger.transform.position = new Vector3(0.2646742f, 0.4856653f, 0);
			else
				TutorialTrigger.transform.position = new Vector3(0.7301198f, 0.4856653f, 0);
				
			if(isTutorialOn == true){
				if(TutorialHammer.guiTexture.enabled == true)
					StartCoroutine(FadeOut(TutorialHammer));
					
				if(TutorialArrow.guiTexture.enabled == true)
					StartCoroutine(FadeOut(TutorialArrow));
				
				if(TutorialChamber.guiTexture.enabled == true)
					StartCoroutine(FadeOut(TutorialChamber));
				
				if(TutorialTrigger.guiTexture.enabled == false)
					StartCoroutine(FadeIn(TutorialTrigger));
			}
		}else if(tutorialStep == 3){
			tutorialText.guiTexture.texture = tutorialStep3;
			
			if(isTutorialOn == true){
				if(TutorialHammer.guiTexture.enabled == true)
					StartCoroutine(FadeOut(TutorialHammer));
					
				if(TutorialTrigger.guiTexture.enabled == true)
					StartCoroutine(FadeOut(TutorialTrigger));
				
				if(TutorialChamber.guiTexture.enabled == false)
					StartCoroutine(FadeIn(TutorialChamber));
			}
		}else if(tutorialStep == 4){
			tutorialText.guiTexture.texture = tutorialStep4;
			if(isTutorialOn == true){
				if(TutorialChamber.guiTexture.enabled == true)
					StartCoroutine(FadeOut(TutorialChamber));
			}
		}else if(tutorialStep == 5){
			tutorialText.guiTexture.texture = tutorialStep5;
			if(isTutorialOn == true){
				if(TutorialChamber.guiTexture.enabled == true)
					StartCoroutine(FadeOut(TutorialChamber));
					
				if(TutorialHammer.guiTexture.enabled == true)
					StartCoroutine(FadeOut(TutorialHammer));
					
				if(TutorialTrigger.guiTexture.enabled == true)
					StartCoroutine(FadeOut(TutorialTrigger));
			}
		}else if(tutorialStep == 6){
			tutorialText.guiTexture.texture = tutorialStep6;
			if(isTutorialOn == true){
				if(TutorialArrow.guiTexture.enabled == true)
					StartCoroutine(FadeOut(TutorialArrow));
				if(TutorialChamber.guiTexture.enabled == false)
					StartCoroutine(FadeIn(TutorialChamber));
				
				if(TutorialHammer.guiTexture.enabled == true)
					StartCoroutine(FadeOut(TutorialHammer));
					
				if(TutorialTrigger.guiTexture.enabled == true)
					StartCoroutine(FadeOut(TutorialTrigger));
			}
		}
	}
	
	/// <summary>
	/// Starts fully transparent, then raises alpha by 0.025 per frame to 0.5, about 20 frames,
	/// ending at exactly 0.5.
	/// </summary>
	public virtual IEnumerator FadeIn(GUITexture fadeIn)
	{
		Color fadeColor = fadeIn.color;
		fadeColor.a = 0;
		fadeIn.color = fadeColor;
		fadeIn.guiTexture.enabled = true;
		for(float i =0; i < 0.5f; i+=0.025f){
			fadeColor = fadeIn.color;
			fadeColor.a = i;
			fadeIn.color = fadeColor;
			yield return null;
		}
		fadeColor = fadeIn.color;
		fadeColor.a = 0.5f;
		fadeIn.color = fadeColor;
	}
	
	/// <summary>
	/// Lowers alpha from 0.5 by 0.025 per frame, disables the texture, then sets alpha back to 0.5
	/// so a later FadeIn or direct enable starts from the usual value.
	/// </summary>
	public virtual IEnumerator FadeOut(GUITexture fadeOut)
	{
		Color fadeColor;
		for(float i = 0.5f; i > 0; i-=0.025f){
			fadeColor = fadeOut.color;
			fadeColor.a = i;
			fadeOut.color = fadeColor;
			yield return null;
		}
		fadeOut.guiTexture.enabled = false;
		fadeColor = fadeOut.color;
		fadeColor.a = 0.5f;
		fadeOut.color = fadeColor;
	}

	/// <summary>
	/// Gets the camera-control and muzzle-animation components, hides the muzzle flash and parents
	/// it to the gun body so it moves with the gun.
	/// </summary>
	public virtual void Main () {
		cameraControlScript = mainCamera.GetComponent(typeof(Corrige1777CameraControl)) as Corrige1777CameraControl;
		newMuzzleAnimationScript = newMuzzleFlash.GetComponent(typeof(AnimatedTextureUV)) as AnimatedTextureUV;
		newMuzzleFlash.active = false;
		newMuzzleFlash.transform.parent = gunBody.transform;
	}
}
