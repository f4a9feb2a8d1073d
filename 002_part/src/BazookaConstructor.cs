/*
 * Runs a touch-driven bazooka simulator scene from a single MonoBehaviour. Awake finds the GUI
 * objects and loads their textures, and Start sets orientation, gravity, time scale and the saved
 * thumbstick direction. After that, the per-frame loops drive the scene. Update smooths the camera
 * toward a target chosen from the zoom, scope-view, follow and side flags, lets a released missile
 * fall, and routes each press through the Check* hit tests, which start the toggles and
 * coroutines; FixedUpdate fires on a sharp shake or steers the scope target by tilt. A shot runs
 * FireFromButton or CheckColliders, then PrepFireGun, FireGun and LaunchMissile; with limited
 * ammo, MissileAppear later brings up a missile that the player drags into the lock window in
 * SlideTouch before the next shot. Shared public flags such as isBusy, missileFiring,
 * missileInFirePosition and slowMoFactor are set by the coroutines and read by the input handlers
 * as gates.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class BazookaConstructor : MonoBehaviour
{
    /// <summary>
    /// These scene references are read but never assigned in this class, so they must be set before
    /// Start, which already reaches gunBody, missile, missile3DTransform and cameraTarget.
    /// </summary>
    public GameObject bazooka, gunBody, perspective, gunBack, 
                      trigger, safety, bricks, rigidBricks, grenadeSmoke;
    /// <summary>
    /// Start reparents frontSmoke, rearSmoke, frontExplosiveSmoke and explosiveSmoke under gunBody;
    /// EmitSmoke and SlowSmoke then switch their emission and ease their localVelocity after each
    /// shot.
    /// </summary>
    public ParticleEmitter rearSmoke, frontSmoke, explosiveSmoke, perspectiveSmoke, 
                           frontExplosiveSmoke, rubbleParticles;
    public GameObject     flash;
    public Transform      safetyTransform;
    public GameObject     clipFull;
    public GameObject     FireGrenadePrefab;
    public Transform      fireGrenadeParent;

    public GameObject     otherColliders;

    /// <summary>
    /// cacheReturnPosition reparents missileCollider under missile so the drag target moves with
    /// it. missileBoxCollider is enlarged to 0.7 by 0.5 when a drag starts and set back to 0.04 by
    /// 0.1 on release.
    /// </summary>
    public GameObject     missile, missileCollider;
    public BoxCollider    missileBoxCollider;
    public Transform      missileTransform;
    /// <summary>
    /// Drag state for SlideTouch. The Original values are the hit point recorded on first contact,
    /// the Current values follow the finger each frame, and the Offset values are their difference
    /// times 10, with x times -10.
    /// </summary>
    public float          missileControlOffsetX;
    public float          missileControlOffset;
    public float          missileControlCurrentPosition;
    public float          missileControlCurrentPositionX;
    public float          missileControlOriginalPosition;
    public float          missileControlOriginalPositionX;
    /// <summary>
    /// Extra fall per frame for a released missile. Update adds 0.015 each frame, so the drops run
    /// 0.05, 0.065, 0.08 and so on until the missile passes y -10, when this is reset to 0.
    /// </summary>
    public float          missileAcceleration;

    /// <summary>
    /// missileTouchedOnce is set only when a drag starts while the missile is on screen, and Update
    /// lets the missile fall only after that and while no drag is active. missileOnScreen goes
    /// false when the missile locks or falls out.
    /// </summary>
    public bool           missileTouchedOnce;
    public bool           missileOnScreen;

    /// <summary>
    /// perspectiveActive marks the scope view; in it FixedUpdate steers the camera target by tilt
    /// instead of checking for shakes.
    /// </summary>
    public bool           perspectiveActive;
    public bool           perspectiveFollow;
    /// <summary>
    /// missileFired is set by FireGun and cleared by MissileAppear; while it is true and follow is
    /// on, Update moves the camera to the follow point.
    /// </summary>
    public bool           missileFired;
    public Vector3        mainCameraReturnPosition;
    /// <summary>
    /// Camera z targets for the scope view, used by Update on the normal side and on the other (OS)
    /// side.
    /// </summary>
    public float          perspectiveZOffset    = -0.172f;
    public float          perspectiveZOffsetOS  = -1.999f;

    public GameObject     missile3D;
    public Transform      missile3DTransform;
    /// <summary>
    /// Captured in cacheReturnPosition; the 3D missile is snapped back here whenever the scope view
    /// or follow mode is switched off.
    /// </summary>
    public Vector3        missile3DReturnLocation;

    public ParticleEmitter missileSmoke;
    public bool           missileFiring;

    public GameObject     wallV2;

    public bool           perspectiveViewActive;
    public Vector3        perspectiveViewCameraPosition = new Vector3(-0.7897327f, 0.4277877f, -0.3813951f);
    /// <summary>
    /// Added to the raw tilt before it drives the camera target; Calibrate writes only its x.
    /// </summary>
    public Vector3        sightsCalibrationVector;
    public GameObject     cameraTarget;
    public Transform      cameraTargetTransform;
    /// <summary>
    /// Scale of the tilt-driven camera target movement per physics step.
    /// </summary>
    public float          objspeed = 10.0f; 
    public bool           movingToPerspectiveView;
    public Vector3        cameraTargetReturnPosition;
    /// <summary>
    /// Added to the scope position both where a scope-view grenade spawns and in its aim direction.
    /// </summary>
    public Vector3        perspectiveViewBoltOffset;

    public Camera         mainCamera;

    public GameObject     calibrateGUI, settingsMenuGUI, accessoriesMenuGUI;

    /// <summary>
    /// Stays false until the first touch release, and every press and hold handler in Update
    /// requires it, so the first full tap after loading does nothing else.
    /// </summary>
    public bool           firstTouch;
    /// <summary>
    /// Screen position of the latest press, shared by every Check* hit test.
    /// </summary>
    private Vector3       fingerPos;

    public GameObject     otherSideGUI, topMenuGUI, GUISettingsButton;
    public Texture2D      settingsButtonActiveGUI, settingsButtonInactiveGUI;

    public GameObject     GUIFireButton; 
    public Texture2D      fireButtonActiveGUI, fireButtonInactiveGUI;

    public GameObject     GUIZoomButton;
    public Texture2D      zoomButtonActiveGUI, zoomButtonInactiveGUI;  

    public GameObject     GUITutorialButton;
    public Texture2D      tutorialButtonActiveGUI, tutorialButtonInactiveGUI; 

    public GameObject     GUIControlCloseMenu, GUIControlReload, GUIControlSelectGun;

    public GameObject     slowMoGUI;
    public Texture2D      slowMo2DTexture, fastMo2DTexture;
    public GameObject     unlimitedAmmoGUI;
    public Texture2D      unlimitedAmmoTexture, limitedAmmoTexture;
    public GameObject     thumbstickControlGUI;
    public Texture2D      regularControlTexture, invertedControlTexture;

    public GUITexture     tutorialText;
    public Texture2D      tutorialStep1, tutorialStep2, tutorialStep3, tutorialStep4;

    public GameObject     followIndicator;
    public Texture2D      followYES, followNO;

    public GUITexture     TutorialArrow, TutorialTrigger, TutorialArrowVertical;
    public Texture2D      slideDown, slideDownReverse;
    /// <summary>
    /// Arrow tween state: AnimateArrow and AnimateArrowVertical lerp toward these destinations and
    /// hold the flags true while looping.
    /// </summary>
    public bool           arrowAnimating, arrowAnimatingVertical;
    public float          arrowDestination, arrowDestinationVertical;

    public Texture2D      pilotNormal, pilotReverse, wheelNormal, wheelReverse, triggerNormal, triggerReverse;

    /// <summary>
    /// Current tutorial step; TutorialStep stores it, and each arrow coroutine loops only while the
    /// step stays the one it started on.
    /// </summary>
    public int            tutorialStep = 1;

    public bool           isTutorialOn, firstBulletFired;
    public bool           tempObjectsShowing;

    public GameObject     silencerAttachedGUI;
    public Texture2D      silencerAttachedTexture, silencerDetachedTexture;

    public GameObject     fireModeGUI;
    public Texture2D      autoFireTexture, round3Texture;

    public GameObject     knifeAttachedGUI;

    public Transform      cameraTransform;

    public GameObject     perspectiveButton;
    public Texture2D      perspectiveActiveTexture, perspectiveInactiveTexture;

    public GUITexture     clipIndicator;
    public Texture2D      ammo17, ammo16, ammo15, ammo14, ammo13, ammo12, ammo11, ammo10, 
                          ammo9, ammo8, ammo7, ammo6, ammo5, ammo4, ammo3, ammo2, ammo1, ammo0;

    private int downX, downY, upX, upY, mouseX, mouseY;

    private float touch1, touch2, touch3;

    public AudioClip gunShot, loopSound, loopEnd, emptyClick, wheel1, wheel2, wheel3, 
                     reload1, reload2, reload3, menuSound1, menuSound2, insertMissile, 
                     lockMissile, explosionSound, safetySound, missileSliding, shootSlowMo;						

    /// <summary>
    /// Shared gates. isBusy is held by Reload and ToggleSettings and blocks firing and opening
    /// settings, and isFiring also blocks firing. triggerHeldDown is set by a press on the fire
    /// button or trigger collider and cleared on release.
    /// </summary>
    public bool triggerHeldDown, autoFireHold, is3Round, isSettingsMenu, isAccessoriesMenu, 
                isSwiping, isFiring, isBusy, userSliding, triggerSliding, chambered, 
                unlimitedAmmo, regularThumbstick, triggerPulledBack, silenced, knifeActive, 
                flameOn, pilotLit, isBack, isMoving, tankFilling, followingGrenade;

    /// <summary>
    /// grenadeFollowOffset is the x used for the camera targets in Update; it is 0 at rest and
    /// 20.42 or 21.38 while following, depending on the side.
    /// </summary>
    public float grenadeFollowOffset, smoothing = 25;

    public bool  cameraHasFollowed, missileControlTouched;
    public Vector3 missileOriginal, missileCurrent, missileOffset, missileReturnLocation, missileLeftLocation;

    /// <summary>
    /// missileInFirePosition is true only between a lock in SlideTouch and the next LaunchMissile;
    /// without unlimited ammo, a shot requires it.
    /// </summary>
    public bool  specialZoomInitiated, missileInBarrel, missileInFirePosition;

    public float missileSpeed;

    public bool  missileLaunched, missileSlideSoundPlayed, grenadeLaunched;

    public bool  safetyTouched;
    public float safetyOriginal;

    public bool  safetyOn=true;

    /// <summary>
    /// zooming is true for the length of a Zoom animation and stops CheckZoom from starting
    /// another.
    /// </summary>
    public bool  zooming, zoomedIn, zoomedOut,        	specialZoom,
	                     isSlowMo, wheelTopTouched, wheelBottomTouched,
                         triggerOffsetCalc, hammerSoundHasTriggered,needsBump,
                         topLock, movingToOtherSide;

    /// <summary>
    /// ammo starts at 1; UpdateClip has textures for the values 0 and 1.
    /// </summary>
    public int   ammo, zoomDirection, zoomPivot;

    public int   triggerTapReference, currentTapReference;

    public bool  viewNormal = true;

    /// <summary>
    /// These are the z and y added to originalCameraPosition in Update. ToggleOtherSide sets 1.62
    /// and 0.175 for 0.25 scaled seconds, then 3.4 and 0 for the other side or 0 and 0 for the
    /// normal side, so the camera eases up and then across.
    /// </summary>
    public float viewDifferentOffset, viewHeightJumpOffset;

    public int   bulletsFired;

    public int   ejectShellReference = 1, ejectBulletReference = 1;

    public float slideCalc, slideReturnPosition, triggerOffset, triggerCalc, triggerReturnPosition;

    /// <summary>
    /// 1 normally and 0.25 in slow motion. Waits are multiplied by it and lerp rates divided by it,
    /// which cancels the 0.25 time scale: a 0.016 wait becomes 0.004 scaled seconds, still about
    /// 0.016 real seconds.
    /// </summary>
    public float slowMoFactor;

    public float inputAcceleration;

    /// <summary>
    /// Low-pass filtered acceleration per axis for shake detection, plus the time of the last shake
    /// that passed the threshold.
    /// </summary>
    public float myAccelerometer1, myAccelerometer2, myAccelerometer3, lastTime;	

    public float topLockOffset, animationFrameTime;

    /// <summary>
    /// Cycles 1, 2, 1, 2 in CheckAutoFire, so ammo drops on every second call.
    /// </summary>
    public int ammoUpdateReference;

    public int pilotAnimationReference;

    public float valveRotationQuotient;

    /// <summary>
    /// Camera position captured in Start; Update's targets outside the scope view are offsets from
    /// it.
    /// </summary>
    public Vector3 originalCameraPosition;

    public float originalWheelTopTouchPosition;
    public float originalWheelBottomTouchPosition;

    /// <summary>
    /// Camera control script whose zoom, speed, grenade offset and thumbstick fields this class
    /// keeps in step with its own; Start reads it, so it must be set first.
    /// </summary>
    public BazookaCameraControl cameraControlScript;	

    public float speed = 5.0f;
    public Vector3 swipeVector = Vector3.zero;
    public float deceleration = 0.8f;
    public FlameLoopScript flameLoopScript;

	/// <summary>
	/// Ends the Flurry analytics session on pause with a 120000 ms continue window and starts a new
	/// one on resume.
	/// </summary>
	public virtual void  OnApplicationPause(bool paused) {                                               
	        if (paused) {                                                           
	            // app was paused.                                                  
	            FlurryAndroid.setContinueSessionMillis(120000);                         // 2 minutes
	            FlurryAndroid.onEndSession();                                       
	        }else{                                                                  
	            FlurryAndroid.onStartSession("YOUR_FLURRY_API_KEY");                   //your api key goes here
	        }                                                                       
	}  

    /// <summary>
    /// Finds GUI objects by hierarchy path and loads textures from Resources. GameObject.Find
    /// returns null for a missing path, and the later guiTexture access on that object would then
    /// throw.
    /// </summary>
    public virtual void  Awake (){
        //Set up GUI Objects
        ///////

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

        // Each pair is the active and inactive look of one control, and the casts expect Texture2D
        // assets at these Resources paths. Besides this, Start sets landscape orientation and
        // Physics.gravity to -1 on y, and both are global to the scene.
        settingsButtonActiveGUI = (Texture2D)Resources.Load("SimulatorGUI/Menu-SettingsActive");
        settingsButtonInactiveGUI = (Texture2D)Resources.Load("SimulatorGUI/Menu-SettingsInactive");

        fireButtonActiveGUI = (Texture2D)Resources.Load("SimulatorGUI/Menu-FireActive");
        fireButtonInactiveGUI = (Texture2D)Resources.Load("SimulatorGUI/Menu-FireInactive");

        zoomButtonActiveGUI = (Texture2D)Resources.Load("SimulatorGUI/Menu-ZoomActive");
        zoomButtonInactiveGUI = (Texture2D)Resources.Load("SimulatorGUI/Menu-ZoomInactive");

        tutorialButtonActiveGUI = (Texture2D)Resources.Load("SimulatorGUI/Menu-TutorialActive");
        tutorialButtonInactiveGUI = (Texture2D)Resources.Load("SimulatorGUI/Menu-TutorialInactive");

        slowMo2DTexture = (Texture2D)Resources.Load("SimulatorGUI/Menu-MotionSlow");
        fastMo2DTexture = (Texture2D)Resources.Load("SimulatorGUI/Menu-MotionNormal");

        unlimitedAmmoTexture = (Texture2D)Resources.Load("SimulatorGUI/Menu-AmmoUnlimited");
        limitedAmmoTexture = (Texture2D)Resources.Load("SimulatorGUI/Menu-AmmoLimited");

        regularControlTexture =(Texture2D)Resources.Load("SimulatorGUI/Menu-ThumbstickRegular");
        invertedControlTexture = (Texture2D)Resources.Load("SimulatorGUI/Menu-ThumbstickInverted");

    }

    public virtual void  Start (){
        //Set landscape mode 
        //----------------
        Screen.orientation = ScreenOrientation.LandscapeLeft;

        //Set gravity
        //---------
        Physics.gravity = new Vector3(0,-1,0);

        //Cache the initial camera position
        //----------------------
        chambered = true;
        // originalCameraPosition is captured here, before any lerp moves the camera, and all of
        // Update's base targets derive from it.
        originalCameraPosition = mainCamera.transform.position;

        //Initialise slomo button
        slowMoGUI.guiTexture.texture = fastMo2DTexture;

        // One missile counts as loaded at start, with limited ammo.
        ammo = 1; 
        unlimitedAmmo = false;

        userSliding = false;
        triggerSliding = false;
        triggerPulledBack = false;
        // Must run after mainCamera, missile3DTransform, cameraTarget and missile are set; it also
        // fills missileTransform, which Update and SlideTouch use.
        cacheReturnPosition();
        cameraTransform = mainCamera.transform;

        isSettingsMenu = false;
        settingsMenuGUI.guiTexture.enabled = false;
        slowMoGUI.guiTexture.enabled = false;
        unlimitedAmmoGUI.guiTexture.enabled = false;
        thumbstickControlGUI.guiTexture.enabled = false;
				
        // GetFloat returns 0 when the key was never saved, so a first run takes the regular (1.0)
        // branch; only a stored -1 selects inverted.
        float thumbstickDirection = PlayerPrefs.GetFloat("thumbstickDirection");
        if (thumbstickDirection == -1) {
            cameraControlScript.thumbstickDirection = -1.0f;
            thumbstickControlGUI.guiTexture.texture = invertedControlTexture;
            regularThumbstick = false;
        } else {
            cameraControlScript.thumbstickDirection = 1.0f;
            thumbstickControlGUI.guiTexture.texture = regularControlTexture;
            regularThumbstick = true;
        }

        slowMoFactor = 1.0f;
        // Reparented so the smoke emitters move with the gun body.
        frontSmoke.transform.parent = gunBody.transform;
        rearSmoke.transform.parent = gunBody.transform;
        frontExplosiveSmoke.transform.parent = gunBody.transform;
        explosiveSmoke.transform.parent = gunBody.transform;

        // Time scale is global, so it is put back to 1 here and slowMoFactor is set to match.
        Time.timeScale=1.0f;
        slowMoFactor = 1;
        
    }

    /// <summary>
    /// Records return points for the camera, the 3D missile and the camera target, and parents the
    /// drag collider to the missile. The missile's own return point is a fixed local position, not
    /// its current one.
    /// </summary>
    public virtual void  cacheReturnPosition (){
        mainCameraReturnPosition = mainCamera.transform.position;
        missile3DReturnLocation = missile3DTransform.localPosition;
        cameraTargetReturnPosition = cameraTarget.transform.position;

        missileTransform = missile.transform;
        missileCollider.transform.parent = missileTransform;
        missileReturnLocation = new Vector3(0.191f, 1.952f, -0.1214f);
    }

    /// <summary>
    /// Outside the scope view a sharp shake fires. In the scope view, unless a move or follow is in
    /// progress, tilt steers the camera target and the camera turns to look at it.
    /// </summary>
    public virtual void  FixedUpdate (){

        if (!perspectiveActive){

            //Shake detection fires the gun
            myAccelerometer1 = (Input.acceleration.x * 0.1f) + (myAccelerometer1 * (1.0f - 0.1f));
            // Each axis filter keeps 90 percent of its old value and takes 10 percent of the new
            // reading; the difference from the filter is the sudden part of the motion.
            myAccelerometer2 = (Input.acceleration.y * 0.1f) + (myAccelerometer2 * (1.0f - 0.1f));
            myAccelerometer3 = (Input.acceleration.z * 0.1f) + (myAccelerometer3 * (1.0f - 0.1f));

            // Each axis is measured against its own filter value.
            float inp1 = Input.acceleration.x - myAccelerometer1;
            float inp2 = Input.acceleration.y - myAccelerometer2;
            float inp3 = Input.acceleration.z - myAccelerometer3;
            // Example: with all filters at 0, a reading of (3, 0, 0) filters x to 0.3, so inp is
            // 2.7, which passes the 2.2 threshold.
            float inp = Mathf.Sqrt(inp1 * inp1 + inp2 * inp2 + inp3 * inp3);
           
            if (inp >= 2.2f)
                if (Time.time > lastTime + 0.5f) {      
                    if (!needsBump && !isFiring && !isBusy)
                        FireFromButton();
                    lastTime = Time.time; 
                }
        }

        else if (!movingToPerspectiveView && !cameraHasFollowed){

            Vector3 cameraVelocity = Vector3.zero;
            //CALIBRATION for constant acceleration
            Vector3 mi = Input.acceleration;
            // The calibration vector offsets the resting tilt: after Calibrate at an x tilt of
            // 0.3, its x is -0.3, so that same tilt adds 0.
            mi = sightsCalibrationVector + mi;
            // CALIBRATION
            
            cameraVelocity.x = 0;
            // Device x tilt moves the target on y, negated, and device y tilt moves it on z; x
            // stays 0.
            cameraVelocity.y = -mi.x;
            cameraVelocity.z = mi.y;
            
            // Caps the step direction at length 1, so stronger tilt does not move the target
            // faster.
            if (cameraVelocity.sqrMagnitude > 1){
                cameraVelocity.Normalize();	
            }
            
            // At fixedDeltaTime 0.033 and objspeed 10, the target moves at most 0.33 units per
            // step.
            cameraVelocity *= Time.fixedDeltaTime;
            cameraTargetTransform.Translate(cameraVelocity * objspeed);    

            // Keeps the target within z -0.25 to 2.75 and y -1.0 to 1.3 in its parent's space.
            float clampedZ = Mathf.Clamp(cameraTargetTransform.localPosition.z, -0.25f, 2.75f );
            Vector3 ze = cameraTargetTransform.localPosition;
            ze.z = clampedZ;
            cameraTargetTransform.localPosition = ze;
            
            float clampedY = Mathf.Clamp(cameraTargetTransform.localPosition.y, -1.0f, 1.3f );
            Vector3 yi = cameraTargetTransform.localPosition;
            yi.y = clampedY;
            cameraTargetTransform.localPosition = yi;

            // The camera keeps its position and only turns toward the target.
            cameraTransform.LookAt(cameraTargetTransform);
        }
    }	    	
	
    /// <summary>
    /// Each frame runs camera smoothing, the quit and menu keys, the fall of a released missile and
    /// then touch dispatch, in that order.
    /// </summary>
    public virtual void  Update (){

        //smooth camera movements
        if (!zoomedIn && !perspectiveActive){
		    // Outside zoom and the scope view, after a shot with follow on, the camera lerps
		    // toward a fixed follow point whose x is grenadeFollowOffset; otherwise it lerps
		    // toward originalCameraPosition plus the side and lift offsets. A rate of 15 *
		    // deltaTime / slowMoFactor keeps the real-time speed the same in slow motion.
		    if (followingGrenade && missileFired)
                if (viewNormal)
		            cameraTransform.position = Vector3.Lerp(cameraTransform.position, 
                                new Vector3(grenadeFollowOffset, 0.476f, -5.63f), 
                                Time.deltaTime * 15/slowMoFactor);
                else
                    cameraTransform.position = Vector3.Lerp(cameraTransform.position, 
                                new Vector3(grenadeFollowOffset, 0.429f, 4.543f), 
                                Time.deltaTime * 15/slowMoFactor);
			else{
		        if (mainCamera.transform.position != originalCameraPosition + new Vector3(grenadeFollowOffset,0,viewDifferentOffset))
                    cameraTransform.position = Vector3.Lerp(cameraTransform.position, 
                            originalCameraPosition + new Vector3(grenadeFollowOffset,viewHeightJumpOffset,viewDifferentOffset), 
                            Time.deltaTime * 15/slowMoFactor);
            }
        }else{
            // Scope view with follow on: before a shot the camera eases to the scope point at rate
            // 25, and after a shot it moves to the same follow points as outside the scope.
            if (perspectiveActive && followingGrenade){
                if (!missileFired)
                    if (mainCamera.transform.position.z != originalCameraPosition.z + viewDifferentOffset)
                        if (viewNormal)
                            cameraTransform.position = Vector3.Lerp(cameraTransform.position, 
                                new Vector3(-0.04f, 0.4f, perspectiveZOffset), 
                                Time.deltaTime * 25/slowMoFactor);
                        else
                            cameraTransform.position = Vector3.Lerp(cameraTransform.position, 
                                new Vector3(-0.04f, 0.4f, perspectiveZOffsetOS), 
                                Time.deltaTime * 25/slowMoFactor);
                if (missileFired)
                    if (viewNormal)
                        cameraTransform.position = Vector3.Lerp(cameraTransform.position, 
                                new Vector3(grenadeFollowOffset, 0.476f, -5.63f), 
                                Time.deltaTime * 15/slowMoFactor);
                    else
                        cameraTransform.position = Vector3.Lerp(cameraTransform.position, 
                                new Vector3(grenadeFollowOffset, 0.429f, 4.543f), 
                                Time.deltaTime * 15/slowMoFactor);
            }                       
            // Scope view without follow: ease to the scope point for the current side.
            if (perspectiveActive && !followingGrenade)
                if (mainCamera.transform.position.z != originalCameraPosition.z + viewDifferentOffset)
                    if (viewNormal)
                        cameraTransform.position = Vector3.Lerp(cameraTransform.position, 
                                new Vector3(-0.04f, 0.4f, perspectiveZOffset), 
                                Time.deltaTime * 25/slowMoFactor);
                    else
                        cameraTransform.position = Vector3.Lerp(cameraTransform.position, 
                                new Vector3(-0.04f, 0.4f, perspectiveZOffsetOS), 
                                Time.deltaTime * 25/slowMoFactor);
            // Zoomed outside the scope: ease toward the base position without the height lift,
            // unless flameOn is set.
            if (zoomedIn && !perspectiveActive)
                if (mainCamera.transform.position.z != originalCameraPosition.z + viewDifferentOffset && !flameOn)
                    cameraTransform.position = Vector3.Lerp(cameraTransform.position, 
                                originalCameraPosition + new Vector3(grenadeFollowOffset,0,viewDifferentOffset), 
                                Time.deltaTime * 25/slowMoFactor);
        }

        //Quit button handlers 
        if (Input.GetKeyUp(KeyCode.Escape) && firstTouch ) {
            // Time settings are global and outlast a scene load, so they are set back to normal
            // before leaving. The target scene name is stored under LoadLevel, and then the
            // Loading scene opens.
            Time.timeScale=1;
            Time.fixedDeltaTime = 0.033f;
            PlayerPrefs.SetString("LoadLevel","GunSelection3");
            audio.PlayOneShot(menuSound1);
            Application.LoadLevel("Loading");
        }

        // The Menu key toggles settings directly, without the isBusy check that CheckSettings
        // makes.
        if (Input.GetKeyUp(KeyCode.Menu) && firstTouch) {
            audio.PlayOneShot(menuSound1);
            StartCoroutine(ToggleSettings());
        }


        //make missile descend
        if (missileOnScreen && !missileInFirePosition) {
            // A missile falls only after it has been dragged once and released, and not once it
            // has locked.
            if (!missileControlTouched && missileTouchedOnce) {
                missileTransform.localPosition = new Vector3(missileTransform.localPosition.x,missileTransform.localPosition.y-(0.05f+missileAcceleration),missileTransform.localPosition.z);
                missileAcceleration += 0.015f;
            }
            // Below y -10 it counts as lost: a new one is requested and the fall state resets.
            if (missileTransform.localPosition.y >= -10f) {
            } else {
                missileOnScreen = false;
                StartCoroutine(GetNewMissile());
                missileAcceleration = 0;
                missileTouchedOnce = false;
            }
        }

        //Touch Stuff---------------------------
        if (Input.GetMouseButtonDown(0) && firstTouch) {
            // Press coordinates and fingerPos are captured before the Check* calls, which all
            // hit-test fingerPos.
            downX = (int)Input.mousePosition.x;
            downY = (int)Input.mousePosition.y;
            fingerPos = Input.mousePosition;

            // With settings closed, the main-screen checks run in this order on the same press;
            // with settings open, only the menu checks run, and the accessories panel has its own
            // smaller set.
            if (isSettingsMenu == false)
            {
                CheckFollowMode();
                CheckTutorial();
                CheckOtherSide();
                CheckPerspective();
                CheckZoom();
                CheckSettings();
                CheckFireButton();
                CheckColliders();
                CheckCalibrate();
            }else{
                if (isAccessoriesMenu){
                    CheckSettings();
                    CheckCloseSettings();
                    CheckBackToGunSelection();
                }else{
                    CheckSlowMo();
                    CheckLimitedAmmo();
                    CheckThumbstick();
                    CheckCloseSettings();
                    CheckSettings();
                    CheckBackToGunSelection();
                }
            }
        }

        //GUI Stuff-----------------
        if (Input.GetMouseButtonUp(0))
        if (firstTouch) {
            triggerTapReference ++;
            triggerHeldDown = false;
            bulletsFired = 0;
            StartCoroutine(AutoFireHold());
            wheelTopTouched = false;
            wheelBottomTouched = false;
            GUIFireButton.guiTexture.texture = fireButtonInactiveGUI;
            upX = (int)Input.mousePosition.x;
            upY = (int)Input.mousePosition.y;


            if (isSettingsMenu == false)
            {
                // Releasing a drag after the missile has locked zeroes the follow offsets and ends
                // specialZoom.
                if (missileControlTouched)
                {
                    if (missileInFirePosition)
                    {
                        grenadeFollowOffset = 0;
                        cameraControlScript.grenadeOffset = 0;
                        specialZoom = false;
                    }
                }
                safetyTouched = false;

                // Drag state is undone: the missile box shrinks back if a drag was active, and the
                // colliders that SlideTouch switched off are reactivated.
                missileCollider.active = true;

                if (missileControlTouched)
                    missileBoxCollider.size = new Vector3(0.04f, 0.1f, 0.05f);

                missileControlTouched = false;

                missileCollider.active = true;

                otherColliders.SetActiveRecursively(true);
            }
        }else
            firstTouch = true;

        //constant movement functions
        if (Input.GetMouseButton(0) && firstTouch)        // touch stays on the screen 
            if (isSettingsMenu == false)
                StartCoroutine(SlideTouch());
    }
	
    /// <summary>
    /// Returns to gun selection with normal time settings, the same way as the Escape key.
    /// </summary>
    public virtual void  CheckBackToGunSelection (){
        if (GUIControlSelectGun.guiTexture.HitTest(fingerPos)){
            Time.fixedDeltaTime = 0.033f;
            Time.timeScale=1;
            PlayerPrefs.SetString("LoadLevel","GunSelection3");
            audio.PlayOneShot(menuSound1);
            Application.LoadLevel("Loading");
        }
    }
	
    /// <summary>
    /// Blocked while a zoom animation runs or while the camera follows a shot.
    /// </summary>
    public virtual void  CheckZoom (){
        if (GUIZoomButton.guiTexture.HitTest(fingerPos) && zooming == false){
            if (!cameraHasFollowed){            
                StartCoroutine(Zoom());
                cameraControlScript.SetNavigate(false);
            }
        }
    }
	
    /// <summary>
    /// Steps fieldOfView one degree per wait. Zooming out goes 9 through 17 and settles at 18.25;
    /// zooming in goes 18.2 down through 10.2 and settles at 9.175, nine steps each. Each wait is
    /// 0.016 * slowMoFactor scaled seconds, about 0.14 real seconds in total.
    /// </summary>
    public virtual IEnumerator  Zoom (){
        if (zoomedIn) {
            zooming = true;
            zoomedIn = false;
            cameraControlScript.zoomedIn = false;
            // Zooming out hides the touch pad GUI, unless silenced or knifeActive is set, in which
            // case it flashes instead.
            if (!silenced && !knifeActive)
                cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.HideGUI());
            else
                cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.FlashGUI());
            GUIZoomButton.guiTexture.texture = zoomButtonInactiveGUI;
            for (float i = 9; i<18; i+=1) {
                mainCamera.fieldOfView = i;
                yield return new WaitForSeconds(0.016f * slowMoFactor);
            }
            mainCamera.fieldOfView = 18.25f;
            zooming = false;
        }else{		
            // Zooming in switches the tutorial off first.
            if (isTutorialOn)
                ToggleTutorialObjects();
            zooming = true;
            zoomedIn = true;
            cameraControlScript.zoomedIn = true;
            cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.FlashGUI());
            GUIZoomButton.guiTexture.texture = zoomButtonActiveGUI;
            for (float i = 18.2f;i>10;i-=1) {
                mainCamera.fieldOfView = i;
                yield return new WaitForSeconds(0.016f * slowMoFactor);
            }
            mainCamera.fieldOfView = 9.175f;
            zooming = false;
        }
    }
	
	
    public virtual void  CheckSlowMo (){
        if (slowMoGUI.guiTexture.HitTest(fingerPos)) {
            SlowMo();
            cameraControlScript.SetNavigate(false);
        }
    }
	
    /// <summary>
    /// Toggles between normal and quarter speed. Slow motion sets timeScale 0.25, fixedDeltaTime
    /// 0.016, audio pitch 0.75 and camera speed 2, and passes the 0.25 factor to the touch pad;
    /// leaving it restores 1, 0.033, pitch 1 and speed 1.
    /// </summary>
    public virtual void  SlowMo (){
        if (isSlowMo) {
            audio.PlayOneShot(menuSound1);
            isSlowMo = false;
            cameraControlScript.moveTouchPad.slowMoFactor =1.0f;
            slowMoGUI.guiTexture.texture = fastMo2DTexture;
            audio.pitch = 1;
            Time.timeScale=1;
            slowMoFactor = 1;
            cameraControlScript.speed = 1;
            animationFrameTime = 0.016f;
            Time.fixedDeltaTime = 0.033f;
        } else {
            audio.PlayOneShot(menuSound2);
            isSlowMo = true;
            cameraControlScript.moveTouchPad.slowMoFactor = 0.25f;
            slowMoGUI.guiTexture.texture = slowMo2DTexture;
            Time.timeScale=0.25f;
            slowMoFactor = 0.25f;
            audio.pitch = 0.75f;
            cameraControlScript.speed = 2;
            animationFrameTime = 0.01f;
            Time.fixedDeltaTime = 0.016f;
        }
    }
	
    public virtual void  CheckLimitedAmmo (){
        if (unlimitedAmmoGUI.guiTexture.HitTest(fingerPos)) {
            LimitAmmo();
            cameraControlScript.SetNavigate(false);
        }
    }
	
    /// <summary>
    /// Switching to unlimited ammo refills it to 1; switching back leaves ammo as it is.
    /// </summary>
    public virtual void  LimitAmmo (){
        if (unlimitedAmmo) {
            audio.PlayOneShot(menuSound1);
            unlimitedAmmo = false;
            unlimitedAmmoGUI.guiTexture.texture = limitedAmmoTexture;
        } else {
            audio.PlayOneShot(menuSound2);
            unlimitedAmmo = true;
            unlimitedAmmoGUI.guiTexture.texture = unlimitedAmmoTexture;
            ammo = 1;
        }
    }
	
    public virtual void  CheckThumbstick (){
        if (thumbstickControlGUI.guiTexture.HitTest(fingerPos)) {
            SetThumbstick();
            cameraControlScript.SetNavigate(false);
        }
    }
	
    /// <summary>
    /// Saves the new direction to PlayerPrefs so that Start restores it next time, and applies it
    /// to the camera script at once.
    /// </summary>
    public virtual void  SetThumbstick (){
        if (regularThumbstick) {
            audio.PlayOneShot(menuSound1);
            regularThumbstick=false;

            PlayerPrefs.SetFloat("thumbstickDirection",-1.0f);
            cameraControlScript.thumbstickDirection = -1.0f;
            thumbstickControlGUI.guiTexture.texture = invertedControlTexture;
        } else {
            audio.PlayOneShot(menuSound2);
            regularThumbstick=true;

            PlayerPrefs.SetFloat("thumbstickDirection",1.0f);
            cameraControlScript.thumbstickDirection = 1.0f;
            thumbstickControlGUI.guiTexture.texture = regularControlTexture;
        }
    }
	
    public virtual void  CheckAccessories (){
    }
	
    /// <summary>
    /// Swaps the settings panel for the accessories panel; isAccessoriesMenu makes Update run only
    /// the accessories checks on later presses.
    /// </summary>
    public virtual void  ChooseAccessories (){
        isAccessoriesMenu = true;
        audio.PlayOneShot(menuSound2);
        settingsMenuGUI.guiTexture.enabled = false;
        slowMoGUI.guiTexture.enabled = false;
        unlimitedAmmoGUI.guiTexture.enabled = false;
        thumbstickControlGUI.guiTexture.enabled = false;
        accessoriesMenuGUI.guiTexture.enabled = true;
        knifeAttachedGUI.guiTexture.enabled = true;
    }
	
    /// <summary>
    /// The scope view cannot be toggled while the camera follows a shot.
    /// </summary>
    public virtual void  CheckPerspective (){
        if (!cameraHasFollowed){
            if(perspectiveButton.guiTexture.HitTest(fingerPos)) {
                TogglePerspective();
            }
        }
    }
	
    /// <summary>
    /// Leaving the scope removes the Rigidbody from the 3D missile and from every body under
    /// wallV2, plays Rebuild, and starts MissileAppear if a shot was fired with limited ammo; then
    /// the camera returns to the side's angle (0 or 180) and the gun model shows. Entering turns
    /// the camera to 90 degrees, hides the gun model and shows the scope, calibrate button and 3D
    /// missile.
    /// </summary>
    public virtual void  TogglePerspective (){
        if (perspectiveActive) {
            movingToPerspectiveView = true;
            Destroy(missile3D.GetComponent(typeof(Rigidbody)));
            missile3D.renderer.enabled = false;
            missile3DTransform.localPosition = missile3DReturnLocation;
            perspectiveActive = false;
            if (missileFired && !unlimitedAmmo)
                StartCoroutine(MissileAppear());
            perspectiveButton.guiTexture.texture = perspectiveInactiveTexture;
            // GetComponentsInChildren also returns a Rigidbody on wallV2 itself, so that one is
            // destroyed too.
            Component[] colliders = wallV2.GetComponentsInChildren(typeof(Rigidbody));
            foreach (Component collider in colliders) {
                Destroy(collider);
            }
            wallV2.animation.Play("Rebuild");
            if (viewNormal)
                mainCamera.transform.position = new Vector3(-0.015f, 0.2f, -0.08f);
            else
                mainCamera.transform.position = new Vector3(-0.015f, 0.2f, 0.75f);
            Vector3 cameraAngles = mainCamera.transform.localEulerAngles;
            if (viewNormal)
                cameraAngles.y = 0;
            else
                cameraAngles.y = 180;
            mainCamera.transform.localEulerAngles = cameraAngles;
            if (viewNormal)
                gunBody.renderer.enabled = true;
            else
                gunBack.renderer.enabled = true;
            perspective.renderer.enabled = false;
            calibrateGUI.guiTexture.enabled = false;
            missile3D.renderer.enabled = false;
            movingToPerspectiveView = false;
        } else {
            movingToPerspectiveView = true;
            perspectiveActive = true;
            if (isTutorialOn)
                ToggleTutorialObjects();
            if (viewNormal)
                mainCamera.transform.position = new Vector3(-0.015f, 0.2f, -0.08f);
            else
                mainCamera.transform.position = new Vector3(-0.015f, 0.4f, -0.167f);
            Vector3 cameraAngles = mainCamera.transform.localEulerAngles;
            if (viewNormal)
                cameraAngles.y = 90;
            else
                cameraAngles.y = 90;
            mainCamera.transform.localEulerAngles = cameraAngles;
            perspectiveButton.guiTexture.texture = perspectiveActiveTexture;
            if (viewNormal)
                gunBody.renderer.enabled = false;
            else
                gunBack.renderer.enabled = false;
            perspective.renderer.enabled = true;
            calibrateGUI.guiTexture.enabled = true;
            missile3D.renderer.enabled = true;
            movingToPerspectiveView = false;
        }
    }
	
    /// <summary>
    /// movingToOtherSide stops a second switch from starting mid-transition.
    /// </summary>
    public virtual void  CheckOtherSide (){
        if (otherSideGUI.guiTexture.HitTest(fingerPos)) {
            if (movingToOtherSide == false) {
                StartCoroutine(ToggleOtherSide());
            }
        }
    }

    /// <summary>
    /// Switches side in two stages. The camera turns to 180 or 0, or to 120 or 48 when following or
    /// in the scope; the lift offsets hold for 0.25 scaled seconds; then the final offsets apply
    /// and gunBody and gunBack swap unless in the scope. The last 0.2 second wait is unscaled, so
    /// in slow motion it lasts 0.8 real seconds.
    /// </summary>
    public virtual IEnumerator ToggleOtherSide(){
        movingToOtherSide = true;
        if (viewNormal) {
            viewNormal = false;
            if (!cameraHasFollowed && !perspectiveActive){
                Vector3 cameraAngles = mainCamera.transform.localEulerAngles;
                cameraAngles.y = 180;
                mainCamera.transform.localEulerAngles = cameraAngles;
            }
            else{
                Vector3 cameraAngles = mainCamera.transform.localEulerAngles;
                cameraAngles.y = 120;
                mainCamera.transform.localEulerAngles = cameraAngles;
                // While following or in sight view, the camera swings to the follow angle instead
                // of simply turning round; a follow also gets this side's follow offsets.
                if (cameraHasFollowed){
                    grenadeFollowOffset = 20.42f;
                    cameraControlScript.grenadeOffset = 19.8f;
                }
            }
            // First Update lerps the camera toward z +1.62 and y +0.175, then toward the final z
            // of 3.4 set below.
            viewDifferentOffset = 1.62f;
            viewHeightJumpOffset = 0.175f;
            yield return new WaitForSeconds(0.25f * slowMoFactor);
            if (isTutorialOn) {
                TutorialStep(tutorialStep);
            }
            viewDifferentOffset = 3.4f;
            viewHeightJumpOffset = 0.0f;
            if (!perspectiveActive){
                gunBack.renderer.enabled = true;
                gunBody.renderer.enabled = false;
            }
            yield return new WaitForSeconds(0.2f);
            movingToOtherSide = false;
        } else {
            viewNormal = true;
            if (!cameraHasFollowed && !perspectiveActive){
                Vector3 cameraAngles = mainCamera.transform.localEulerAngles;
                cameraAngles.y = 0;
                mainCamera.transform.localEulerAngles = cameraAngles;
            }
            else{
                if (cameraHasFollowed){
                    grenadeFollowOffset = 21.38f;
                    cameraControlScript.grenadeOffset = 20.6f;
                }
                Vector3 cameraAngles = mainCamera.transform.localEulerAngles;
                cameraAngles.y = 48;
                mainCamera.transform.localEulerAngles = cameraAngles;
            }
            // The same lift as the other branch, before the offsets settle back to 0.
            viewDifferentOffset = 1.62f;
            viewHeightJumpOffset = 0.175f;
            yield return new WaitForSeconds(0.25f * slowMoFactor);
            if (isTutorialOn) {
                TutorialStep(tutorialStep);
            }
            viewDifferentOffset = 0.0f;
            viewHeightJumpOffset = 0.0f;
            if (!perspectiveActive){
                gunBack.renderer.enabled = false;
                gunBody.renderer.enabled = true;
            }
            yield return new WaitForSeconds(0.2f);
            movingToOtherSide = false;
        }
    }
	
    /// <summary>
    /// Opens settings only when they are closed and nothing is busy; closing goes through
    /// CheckCloseSettings or the Menu key.
    /// </summary>
    public virtual void  CheckSettings (){
        if (GUISettingsButton.guiTexture.HitTest(fingerPos)) {
            if (isSettingsMenu == false) {
                if (isBusy == false) {
                    StartCoroutine(ToggleSettings());
                }
            }
        }
    }
	
    /// <summary>
    /// isBusy stays true until the next frame, blocking CheckSettings, Reload and firing meanwhile.
    /// Opening hides the other-side button and turns the tutorial off.
    /// </summary>
    public virtual IEnumerator  ToggleSettings (){
        isBusy = true;
        if (isSettingsMenu) {
            audio.PlayOneShot(menuSound1);
            isSettingsMenu = false;
            GUISettingsButton.guiTexture.texture = settingsButtonInactiveGUI;
            settingsMenuGUI.guiTexture.enabled = false;
            slowMoGUI.guiTexture.enabled = false;
            unlimitedAmmoGUI.guiTexture.enabled = false;
            thumbstickControlGUI.guiTexture.enabled = false;
            otherSideGUI.guiTexture.enabled = true;
            topMenuGUI.guiTexture.enabled = false;
        } else {
            audio.PlayOneShot(menuSound2);
            isSettingsMenu = true;
            GUISettingsButton.guiTexture.texture = settingsButtonActiveGUI;
            settingsMenuGUI.guiTexture.enabled = true;
            slowMoGUI.guiTexture.enabled = true;
            unlimitedAmmoGUI.guiTexture.enabled = true;
            thumbstickControlGUI.guiTexture.enabled = true;
            otherSideGUI.guiTexture.enabled = false;
            topMenuGUI.guiTexture.enabled = true;
            if (isTutorialOn)
                ToggleTutorialObjects();
        }	
        yield return null;	
        isBusy = false;
    }
	
    /// <summary>
    /// &amp;&amp; binds before ||, so this closes the menu when the press is outside the panel and
    /// off the gun-select control while settings are open, or when the press is on the close
    /// control.
    /// </summary>
    public virtual void  CheckCloseSettings (){
        if (!settingsMenuGUI.guiTexture.HitTest(fingerPos) && isSettingsMenu && !GUIControlSelectGun.guiTexture.HitTest(fingerPos)||GUIControlCloseMenu.guiTexture.HitTest(fingerPos))
            StartCoroutine(ToggleSettings());
    }
		
    /// <summary>
    /// Shows the arrow and, while the tutorial stays on and the step stays 1 or 2, lerps its x
    /// toward arrowDestination every 0.016 seconds at rate 4 * deltaTime / slowMoFactor. At any
    /// other step the coroutine ends at once, with the arrow still shown.
    /// </summary>
    public virtual IEnumerator  AnimateArrow (){
        TutorialArrow.guiTexture.enabled=true;
        Transform arrowTransform = null;
        arrowTransform = TutorialArrow.transform;
        if (tutorialStep == 1)
        {
            arrowAnimating = true;
            while (tutorialStep == 1 && isTutorialOn)
            {
                Vector3 arrowPosition = arrowTransform.position;
                arrowPosition.x = Mathf.Lerp(arrowTransform.position.x, arrowDestination, Time.deltaTime * 4 / slowMoFactor);
                arrowTransform.position = arrowPosition;
                yield return new WaitForSeconds(0.016f);
            }
            arrowAnimating = false;
        }
        if (tutorialStep == 2)
        {
            arrowAnimating = true;
            while (tutorialStep == 2 && isTutorialOn)
            {
                Vector3 arrowPosition = arrowTransform.position;
                arrowPosition.x = Mathf.Lerp(arrowTransform.position.x, arrowDestination, Time.deltaTime * 4 / slowMoFactor);
                arrowTransform.position = arrowPosition;
                yield return new WaitForSeconds(0.016f);
            }
            arrowAnimating = false;
        }
    }
	
    /// <summary>
    /// Same as AnimateArrow, but moving on y, for steps 5 and 9.
    /// </summary>
    public virtual IEnumerator  AnimateArrowVertical (){
        TutorialArrowVertical.guiTexture.enabled=true;
        Transform arrowTransform = null;
        arrowTransform = TutorialArrowVertical.transform;
        if (tutorialStep == 5) {
            arrowAnimatingVertical = true;
            while (tutorialStep == 5 && isTutorialOn) {
                Vector3 arrowPosition = arrowTransform.position;
                arrowPosition.y = Mathf.Lerp(arrowTransform.position.y, arrowDestinationVertical, Time.deltaTime * 4 / slowMoFactor);
                arrowTransform.position = arrowPosition;
                yield return new WaitForSeconds(0.016f);
            }
            arrowAnimatingVertical = false;
        }
        if (tutorialStep == 9) {
            arrowAnimatingVertical = true;
            while (tutorialStep == 9 && isTutorialOn) {
                Vector3 arrowPosition = arrowTransform.position;
                arrowPosition.y = Mathf.Lerp(arrowTransform.position.y, arrowDestinationVertical, Time.deltaTime * 4 / slowMoFactor);
                arrowTransform.position = arrowPosition;
                yield return new WaitForSeconds(0.016f);
            }
            arrowAnimatingVertical = false;
        }
    }
	
	
    /// <summary>
    /// The tutorial cannot be toggled in the scope view.
    /// </summary>
    public virtual void  CheckTutorial (){
        if (GUITutorialButton.guiTexture.HitTest(fingerPos) && perspectiveActive == false) {
            ToggleTutorialObjects();
        }
    }
	
    /// <summary>
    /// Turning the tutorial on leaves slow motion, zooms out if zoomed, and shows the current step;
    /// turning it off fades out whichever hint textures are visible.
    /// </summary>
    public virtual void  ToggleTutorialObjects (){
        if (isTutorialOn == false) {
            if (isSlowMo)
                SlowMo();
            GUITutorialButton.guiTexture.texture = tutorialButtonActiveGUI;
            isTutorialOn = true;
            if (!silenced){
                if (zoomedIn)
                    StartCoroutine(Zoom());
            }else{
                    if (zoomedIn)
                        StartCoroutine(Zoom());
            }
            TutorialStep(tutorialStep);
        } else {
            //turn off tutorial 
            isTutorialOn = false;
            GUITutorialButton.guiTexture.texture = tutorialButtonInactiveGUI;
            if (TutorialArrow.guiTexture.enabled)
                StartCoroutine(FadeOutGUITexture(TutorialArrow));
            if (TutorialArrowVertical.guiTexture.enabled)
                StartCoroutine(FadeOutGUITexture(TutorialArrowVertical));
            if (TutorialTrigger.guiTexture.enabled)
                StartCoroutine(FadeOutGUITexture(TutorialTrigger));
        }
    }
	
	
    /// <summary>
    /// Shows the pressed look and marks the trigger held even when firing is blocked; the shot also
    /// waits for any side switch to finish.
    /// </summary>
    public virtual void  CheckFireButton (){
        if (GUIFireButton.guiTexture.HitTest(fingerPos) == true) {
            GUIFireButton.guiTexture.texture = fireButtonActiveGUI;
            triggerHeldDown = true;
            if (!isBusy && !isFiring)
            if (!movingToOtherSide){
                FireFromButton();
            }
        }
    }

    /// <summary>
    /// Fires only when not busy or firing and either a missile is locked or ammo is unlimited.
    /// missileFiring, set in PrepFireGun and cleared 1.1 seconds into LaunchMissile, blocks a
    /// second launch in between. With no missile it plays the empty click.
    /// </summary>
    public virtual void  FireFromButton (){
        if (!isBusy && !isFiring){
            if (missileInFirePosition || unlimitedAmmo){
                if (!missileFiring) {
                    PrepFireGun();
                }
            }else {
                audio.PlayOneShot(emptyClick);

            }		
        }
    }
	
    public virtual void  CheckFollowMode (){
        if (followIndicator.guiTexture.HitTest(fingerPos)) {
            ToggleFollowMode();
        }
    }
	
	
    /// <summary>
    /// Turning follow off restores the scope if active, removes physics from the 3D missile and the
    /// wall, plays Rebuild, zeroes the offsets and turns the camera back. Turning it on after a
    /// shot, when not zoomed, swings the camera at once.
    /// </summary>
    public virtual void  ToggleFollowMode (){
        if (followingGrenade) {
            followingGrenade = false;
            perspectiveFollow = false;
            if (perspectiveActive)
                perspective.renderer.enabled = true;
            Destroy(missile3D.GetComponent(typeof(Rigidbody)));
            missile3D.renderer.enabled = false;
            missile3DTransform.localPosition = missile3DReturnLocation;
            Component[] colliders = wallV2.GetComponentsInChildren(typeof(Rigidbody));
            foreach (Component collider in colliders) {
                Destroy(collider);
            }
            wallV2.animation.Play("Rebuild");
            grenadeFollowOffset = 0;
            cameraControlScript.grenadeOffset = 0;
            // With cameraHasFollowed true, the second clause cannot hold, so MissileAppear starts
            // only when a shot was fired and ammo is limited.
            if (cameraHasFollowed)
                if ((missileFired && !unlimitedAmmo) || (!cameraHasFollowed && !unlimitedAmmo))
                    StartCoroutine(MissileAppear());
            cameraHasFollowed = false;
            followIndicator.guiTexture.texture = followNO;
            if (!perspectiveActive) {
                Vector3 cameraAngles = mainCamera.transform.localEulerAngles;
                if (viewNormal)
                    cameraAngles.y = 0;
                else
                    cameraAngles.y = 180;
                mainCamera.transform.localEulerAngles = cameraAngles;
            }
            audio.PlayOneShot(menuSound1);
        } else {
            followingGrenade = true;
            followIndicator.guiTexture.texture = followYES;
            if (perspectiveActive && followingGrenade)
                perspectiveFollow = true;
            if (followingGrenade && !zoomedIn && missileFired == true) {
                //Camera swing
                if (perspectiveActive)
                    perspective.renderer.enabled = false;
                cameraHasFollowed = true;
                if (viewNormal){
                    // Follow offsets per side. On the other side the camera script gets 21.19
                    // while grenadeFollowOffset is 20.42.
                    grenadeFollowOffset = 21.38f;
                    cameraControlScript.grenadeOffset = 21.38f;
                    Vector3 cameraAngles = mainCamera.transform.localEulerAngles;
                    cameraAngles.y = 48;
                    mainCamera.transform.localEulerAngles = cameraAngles;
                }else{
                    grenadeFollowOffset = 20.42f;
                    cameraControlScript.grenadeOffset = 21.19f;
                    Vector3 cameraAngles = mainCamera.transform.localEulerAngles;
                    cameraAngles.y = 120;
                    mainCamera.transform.localEulerAngles = cameraAngles;
                }
            }
            audio.PlayOneShot(menuSound2);
        }
    }
	
	
    /// <summary>
    /// Opens a 0.11 second window after each release.
    /// </summary>
    public virtual IEnumerator  AutoFireHold (){
        autoFireHold = true;
        yield return new WaitForSeconds(0.11f);
        autoFireHold = false;
    }
	
    /// <summary>
    /// Calls CheckAutoFire after 0.65 * slowMoFactor scaled seconds; CheckAutoFire starts this
    /// again, so the chain runs until the trigger is released or ammo runs out.
    /// </summary>
    public virtual IEnumerator  ConstantFireTimer (){
        yield return new WaitForSeconds(0.65f * slowMoFactor);
        CheckAutoFire();
    }
	
    /// <summary>
    /// While the trigger is held with ammo left, the reference goes 1, 2, 1 from its initial 0, so
    /// the first and third calls take ammo. An empty clip plays the click; a released trigger does
    /// nothing.
    /// </summary>
    public virtual void  CheckAutoFire (){
        if (triggerHeldDown)
        if (ammo > 0) {
            ammoUpdateReference = ammoUpdateReference % 2 + 1;
            if (ammoUpdateReference == 1) {
                ammo --;
                UpdateClip();
            }
            StartCoroutine(ConstantFireTimer());
        } else {
            audio.PlayOneShot(emptyClick);
        }
    }

    public virtual void  CheckReloadButton (){
        if (GUIControlReload.guiTexture.HitTest(fingerPos)) {
            if (needsBump == false) {
                cameraControlScript.SetNavigate(false);
                if (!isBusy)
                    StartCoroutine(Reload());
            }
        }
    }
	
    /// <summary>
    /// ammo is zeroed and the clip shown empty even when busy. Only the animation, sounds and
    /// clipFull activation wait for a free state, and they hold isBusy for 1.15 seconds.
    /// </summary>
    public virtual IEnumerator  Reload (){

        ammo = 0;
        UpdateClip();

        if (!isBusy && !isFiring) {
            isBusy = true;
            bazooka.animation.Rewind("Reload");
            bazooka.animation.Play("Reload");
            audio.PlayOneShot(reload1);

            yield return new WaitForSeconds(1.15f);

            audio.PlayOneShot(reload2);
            clipFull.active = true;
            isBusy = false;
        }

        valveRotationQuotient = 0;
    }
	
    /// <summary>
    /// Raycasts up to 5 units from the press. A hit on the object named TriggerControl fires by the
    /// same rule as FireFromButton, except that isFiring and movingToOtherSide are not checked.
    /// </summary>
    public virtual void  CheckColliders (){
        Ray ray2 = Camera.main.ScreenPointToRay (Input.mousePosition);
        RaycastHit hit2 = new RaycastHit();
        if (Physics.Raycast (ray2, out hit2, 5)) {
            if (hit2.collider.name == "TriggerControl") {
                triggerHeldDown = true;
                cameraControlScript.SetNavigate(false);
                if (!isBusy) {
                    if (missileInFirePosition || unlimitedAmmo){
                        if (!missileFiring)
                            PrepFireGun();
                    }else{
                        audio.PlayOneShot(emptyClick);
                    }	
                }
            }
        }
    }
	
    /// <summary>
    /// A shot taken in the scope with follow on leaves the scope first, showing the gun model and
    /// hiding the scope and calibrate button; the tutorial trigger hint is hidden after firing.
    /// </summary>
    public virtual void  PrepFireGun (){
        missileFiring = true;
        if (perspectiveActive && followingGrenade) {
            perspectiveActive = false;
            calibrateGUI.guiTexture.enabled = false;
            if (viewNormal)
                gunBody.renderer.enabled = true;
            else
                gunBack.renderer.enabled = true;
            perspective.renderer.enabled = false;
        }
        FireGun();
        if (isTutorialOn)
        {
            TutorialTrigger.guiTexture.enabled = false;
        }
    }
	
    /// <summary>
    /// Marks the shot, picks the sound for the current speed, plays Fire, and recoils the scope if
    /// in it. When following and not zoomed, it sets the follow offsets and swings the camera to 48
    /// or 120 degrees before launching.
    /// </summary>
    public virtual void  FireGun (){
        missileFired = true;
        if (!isSlowMo)
            audio.PlayOneShot(gunShot);
        else
            audio.PlayOneShot(shootSlowMo);
        bazooka.animation.Play("Fire");
        if (perspectiveActive) {
            StartCoroutine(RecoilSights());
        }
        missile3D.renderer.enabled = true;
        if (followingGrenade && !zoomedIn) {
            cameraHasFollowed = true;
            if (viewNormal){
                grenadeFollowOffset = 21.38f;
                cameraControlScript.grenadeOffset = 21.38f;
                Vector3 cameraAngles = mainCamera.transform.localEulerAngles;
                cameraAngles.y = 48;
                mainCamera.transform.localEulerAngles = cameraAngles;
            }else{
                grenadeFollowOffset = 20.42f;
                cameraControlScript.grenadeOffset = 20.42f;
                Vector3 cameraAngles = mainCamera.transform.localEulerAngles;
                cameraAngles.y = 120;
                mainCamera.transform.localEulerAngles = cameraAngles;
            }
        }
        //Launch Missile 
        StartCoroutine(LaunchMissile());
    }
	
    /// <summary>
    /// Spawns and pushes the grenade, emits smoke, and clears the lock so a new missile must be
    /// loaded. After 1.1 seconds missileFiring clears and, outside the scope and follow with
    /// limited ammo, a new missile is brought up.
    /// </summary>
    public virtual IEnumerator  LaunchMissile (){
        missile3D.renderer.enabled = true;
        GameObject grenade = null;
        if (followingGrenade)
            perspectiveButton.guiTexture.texture = perspectiveInactiveTexture;
        if (followingGrenade)
            calibrateGUI.guiTexture.enabled = false;
        if (perspectiveActive) {
            // In the scope the grenade starts at the bolt point with no rotation; otherwise it
            // takes fireGrenadeParent's position and rotation.
            grenade = Instantiate(FireGrenadePrefab, perspective.transform.position + perspectiveViewBoltOffset, Quaternion.identity) as GameObject;
        } else
            grenade = Instantiate(FireGrenadePrefab, fireGrenadeParent.position, fireGrenadeParent.rotation) as GameObject;
        grenade.transform.parent = fireGrenadeParent;
        BazookaFindBricksTrigger FindBricksScript = grenade.GetComponent(typeof(BazookaFindBricksTrigger)) as BazookaFindBricksTrigger;
        // disablePhysics is set on the grenade's script only when neither follow nor the scope
        // view is active.
        if (!followingGrenade && !perspectiveActive) 
            FindBricksScript.disablePhysics = true;
        StartCoroutine(EmitSmoke());
        grenadeLaunched = true;
        missileInBarrel = false;
        missileInFirePosition = false;
        missileLaunched = true;
        missileSpeed = 1.48f;
        // The Rigidbody is added after spawning, with gravity off, so the single push sets its
        // path.
        grenade.AddComponent(typeof(Rigidbody));
        grenade.rigidbody.useGravity = false;
        grenade.rigidbody.isKinematic = false;
        // Outside the scope the push is 450 to 522 forward, -4.5 to 11 up and -15 to 22 sideways;
        // slow motion doubles every component.
        float randomVelocityMultiplier = Random.Range(1.0f,1.16f);
        float randomHeightMultiplier = Random.Range(-0.45f,1.1f);
        float randomSideMultiplier = Random.Range(-1.5f,2.2f);
        Vector3 forceDirection = new Vector3();
        // Expands to target - (scope + bolt offset) + (0, 0.25, 0): the direction from the bolt
        // point toward a point 0.25 above the camera target.
        forceDirection = -(perspective.transform.position + perspectiveViewBoltOffset - cameraTargetTransform.position + new Vector3(0,-0.25f,0));
        forceDirection.Normalize();
        if (perspectiveActive) {
            // The camera's y angle is 90 in the scope view, so the grenade's z angle starts near
            // 0.5 and follows the camera's turn.
            grenade.transform.localEulerAngles = new Vector3(0,0,90.5f-cameraTransform.localEulerAngles.y);
            if (!isSlowMo)
                grenade.rigidbody.AddForce(1000*forceDirection);
            else
                grenade.rigidbody.AddForce(2000*forceDirection);
        }else{
            if (!isSlowMo)
                grenade.rigidbody.AddForce(new Vector3(450*randomVelocityMultiplier,randomHeightMultiplier*10,randomSideMultiplier*10));
            else
                grenade.rigidbody.AddForce(new Vector3(900*randomVelocityMultiplier,randomHeightMultiplier*20,randomSideMultiplier*20));
        }
        missileSmoke.emit = true;
        if (isTutorialOn)
            ToggleTutorialObjects();
        yield return new WaitForSeconds(1.1f);
        missileFiring = false;
        if (!perspectiveActive && !followingGrenade && !unlimitedAmmo)
            StartCoroutine(MissileAppear());
    }
	
    /// <summary>
    /// Nudges the camera to local x -0.01, then shrinks the scope's x and y scale from 0.125 to 0.1
    /// in steps 0.029 seconds apart.
    /// </summary>
    public virtual IEnumerator  RecoilSights (){
        Vector3 cameraPosition = mainCamera.transform.localPosition;
        cameraPosition.x = -0.01f;
        mainCamera.transform.localPosition = cameraPosition;
        yield return null;
        perspective.transform.localScale = new Vector3(0.125f, 0.125f, perspective.transform.localScale.z);
        yield return new WaitForSeconds(0.029f);
        perspective.transform.localScale = new Vector3(0.12f, 0.12f, perspective.transform.localScale.z);
        yield return new WaitForSeconds(0.029f);
        perspective.transform.localScale = new Vector3(0.115f, 0.115f, perspective.transform.localScale.z);
        yield return new WaitForSeconds(0.029f);
        perspective.transform.localScale = new Vector3(0.115f, 0.115f, perspective.transform.localScale.z);
        yield return new WaitForSeconds(0.029f);
        perspective.transform.localScale = new Vector3(0.11f, 0.11f, perspective.transform.localScale.z);
        yield return new WaitForSeconds(0.029f);
        perspective.transform.localScale = new Vector3(0.1f, 0.1f, perspective.transform.localScale.z);
    }
	
    public virtual void  CheckCalibrate (){
        if (calibrateGUI.guiTexture.HitTest(fingerPos)) {
            if (!cameraHasFollowed) {
                if (perspectiveActive)
                    Calibrate();
            }
        }
    }
	
    /// <summary>
    /// Recentres the target and stores the negated current x tilt, so the present tilt then adds 0
    /// on that axis in FixedUpdate.
    /// </summary>
    public virtual void  Calibrate (){
        audio.PlayOneShot(menuSound1);
        Vector3 mi = Input.acceleration;
        cameraTargetTransform.position = cameraTargetReturnPosition;
        sightsCalibrationVector.x = -mi.x;
    }
	
    /// <summary>
    /// Sets the starting outward speeds (front 0.15, rear -0.1) and turns the emitters on only
    /// outside the scope. They go off in stages: explosive smoke at 0.3 s, front and scope smoke at
    /// 1.4 s, rear smoke at 2.0 s.
    /// </summary>
    public virtual IEnumerator  EmitSmoke (){
        Vector3 frontVelocity = frontSmoke.localVelocity;
        frontVelocity.x = 0.15f;
        frontSmoke.localVelocity = frontVelocity;
        Vector3 rearVelocity = rearSmoke.localVelocity;
        rearVelocity.x = -0.1f;
        rearSmoke.localVelocity = rearVelocity;
        if (!perspectiveActive) {
            explosiveSmoke.emit = true;
            rearSmoke.emit = true;
            frontSmoke.emit = true;
            frontExplosiveSmoke.emit = true;
        }
        StartCoroutine(SlowSmoke());
        yield return new WaitForSeconds(0.3f);
        explosiveSmoke.emit = false;
        frontExplosiveSmoke.emit = false;
        yield return new WaitForSeconds(1.1f);
        perspectiveSmoke.emit = false;
        frontSmoke.emit = false;
        yield return new WaitForSeconds(0.6f);
        rearSmoke.emit = false;
    }
	
    /// <summary>
    /// Runs 30 times, 0.05 s apart, lowering the front speed by 0.005 and raising the rear speed by
    /// 0.003 while each is still beyond 0.01. From 0.15 and -0.1, they reach about 0.01 and -0.01
    /// within the 30 steps.
    /// </summary>
    public virtual IEnumerator  SlowSmoke (){
        for (float i=0; i<30; i+=1) {
            if (frontSmoke.localVelocity.x > 0.01f) {
                Vector3 frontVelocity = frontSmoke.localVelocity;
                frontVelocity.x = frontSmoke.localVelocity.x - 0.005f;
                frontSmoke.localVelocity = frontVelocity;
            }
            if (rearSmoke.localVelocity.x < -0.01f) {
                Vector3 rearVelocity = rearSmoke.localVelocity;
                rearVelocity.x = rearSmoke.localVelocity.x + 0.003f;
                rearSmoke.localVelocity = rearVelocity;
            }
            yield return new WaitForSeconds(0.05f);
        }
    }
    
    /// <summary>
    /// Clears missileFired at once, then after 1 second shows the missile, plays MissileAppear on
    /// gun body and missile, and makes every Rigidbody under rigidBricks kinematic.
    /// </summary>
    public virtual IEnumerator  MissileAppear (){
        missileFired = false;
        yield return new WaitForSeconds(1);

        missile.renderer.enabled = true;
        gunBody.animation.Play("MissileAppear");
        missile.animation.Play("MissileAppear");
        missile.renderer.enabled = true;
        missileInBarrel = false;
        missileInFirePosition = false;
        missileOnScreen = true; //ready
        Component[] allRigidBodies = rigidBricks.GetComponentsInChildren(typeof(Rigidbody));
        foreach (Rigidbody rb in allRigidBodies) {
            rb.isKinematic = true;
        }
    }

    /// <summary>
    /// Runs after a dropped missile falls out; unlike MissileAppear, it animates only the missile
    /// and leaves missileFired and the bricks alone.
    /// </summary>
    public virtual IEnumerator  GetNewMissile (){
        yield return new WaitForSeconds(1);

        missile.renderer.enabled = true;
        missile.animation.Play("MissileAppear");
        missile.renderer.enabled = true;
        missileInBarrel = false;
        missileInFirePosition = false;
        missileOnScreen = true; //ready
    }
	
    /// <summary>
    /// Shows the clip texture for 0 or 1; with unlimited ammo, a 0 is refilled to 1 after the empty
    /// texture is set. Other values leave the texture unchanged.
    /// </summary>
    public virtual void  UpdateClip (){
        switch (ammo) {
            case 0:
                clipIndicator.guiTexture.texture = ammo0;
                if (unlimitedAmmo)
                    ammo = 1;
            break;
            case 1:
                clipIndicator.guiTexture.texture = ammo1;
            break;
        }
    }
	
    /// <summary>
    /// Holds isFiring for 1 second.
    /// </summary>
    public virtual IEnumerator  TriggerHold (){
        isFiring = true;
        yield return new WaitForSeconds(1);
        isFiring = false;
    }
	
    /// <summary>
    /// Started each frame while a press is held with settings closed. The first frame on
    /// MissileControl records the start point, switches off other colliders and enlarges the box.
    /// Each frame then places the missile at its return location plus the drag offset and tilts it
    /// by x * -10 degrees.
    /// </summary>
    public virtual IEnumerator  SlideTouch (){
        Ray ray2 = Camera.main.ScreenPointToRay (Input.mousePosition);
        RaycastHit hit2 = new RaycastHit();
        if (Physics.Raycast (ray2, out hit2, 5) && movingToOtherSide == false) {
            // The hit is matched by object name, so the collider object in the scene must keep the
            // name MissileControl.
            if (hit2.collider.name == "MissileControl") {
                if (!missileControlTouched) {
                    missileControlTouched = true;
                    missileControlOriginalPosition = hit2.point.y;
                    missileControlOriginalPositionX = hit2.point.x;
                    otherColliders.SetActiveRecursively(false);
                    if (missileOnScreen)
                        missileTouchedOnce = true;
                    missileBoxCollider.size = new Vector3(0.7f,0.5f,0.05f);
                }
                missileControlCurrentPosition = hit2.point.y;
                missileControlCurrentPositionX = hit2.point.x;
                missileControlOffset = (missileControlCurrentPosition - missileControlOriginalPosition)* 10;
                missileControlOffsetX = (missileControlCurrentPositionX - missileControlOriginalPositionX)* -10;
                if (missileOnScreen) {
                    missileTransform.localPosition = missileReturnLocation + new Vector3(missileControlOffsetX,missileControlOffset,0);
                    Vector3 missileAngles = missileTransform.localEulerAngles;
                    missileAngles.z = missileTransform.localPosition.x*-10;
                    missileTransform.localEulerAngles = missileAngles;
                    Vector3 missilePosition = missileTransform.localPosition;
                    // The lock window is local x 2.0 to 2.5 and y 1.14 to 1.6. From the return
                    // point (0.191, 1.952), that needs offsetX of about 1.81 to 2.31 and an offset
                    // of about -0.81 to -0.35. The finger's hit point must therefore move about
                    // 0.18 to 0.23 toward negative x and 0.035 to 0.081 down.
                    if (missilePosition.x > 2.0f && missilePosition.x< 2.5f && missilePosition.y < 1.6f && missilePosition.y > 1.14f) {
                        // missileOnScreen is cleared before the wait, so calls on the following
                        // frames skip this block while the lock animation plays.
                        missileOnScreen = false;
                        missile.animation.Play("Reload");
                        yield return new WaitForSeconds(0.5f);
                        missile.renderer.enabled = false;
                        gunBody.animation.Play("Reload");
                        perspectiveButton.guiTexture.enabled = true;
                        missileTouchedOnce = false;
                        missileInFirePosition = true;
                        audio.PlayOneShot(lockMissile);
                    }
                }
            }
        }
    }
	
	
    /// <summary>
    /// Stores the step; only step 1 has content, placing the trigger hint for the current side and
    /// fading it in if hidden.
    /// </summary>
    public virtual void  TutorialStep (int newStep){
        tutorialStep = newStep;
        switch (tutorialStep) {
        case 1:
            if (viewNormal)
                TutorialTrigger.transform.position = new Vector3(0.606967f,0.5366489f, -1.0f);
            else
                TutorialTrigger.transform.position = new Vector3(0.4009199f,0.5366489f, -1.0f);
            if (isTutorialOn)
                if (!TutorialTrigger.guiTexture.enabled)
                    StartCoroutine(FadeInGUITexture(TutorialTrigger));
            break;
        }
    }
	
    /// <summary>
    /// Alpha falls from 0.5 to 0 by 0.025 per frame, about 20 frames; then the texture is disabled
    /// and alpha reset to 0.5, so a later plain enable shows it at full.
    /// </summary>
    public virtual IEnumerator  FadeOutGUITexture (GUITexture fadeOut){
        for (float f = 0.5f; f > 0; f -= 0.025f) {
            Color c = fadeOut.color;
            c.a = f ;
            fadeOut.color = c;
            yield return null;
        }
        fadeOut.guiTexture.enabled = false;
        Color g = fadeOut.color;
        g.a = 0.5f ;
        fadeOut.color = g;
        
    }

    /// <summary>
    /// Starts from alpha 0, enables the texture, and raises alpha by 0.025 per frame, ending
    /// exactly on 0.5.
    /// </summary>
    public virtual IEnumerator  FadeInGUITexture (GUITexture fadeIn){

        Color color = fadeIn.color;
        color.a = 0;
        fadeIn.color=color;
        fadeIn.guiTexture.enabled=true;

        for (float f = 0; f < 0.5f; f += 0.025f) {
            Color color2 = fadeIn.color;
            color2.a = f;
            fadeIn.color=color2;
            yield return null;
        }
        Color g = fadeIn.color;
        g.a = 0.5f ;
        fadeIn.color = g;
    }
	
	
    /// <summary>
    /// The same fade-in as FadeInGUITexture.
    /// </summary>
    public virtual IEnumerator  FadeIn (GUITexture fadeIn){
        Color color = fadeIn.color;
        color.a = 0;
        fadeIn.color=color;
        fadeIn.guiTexture.enabled=true;

        for (float f = 0; f < 0.5f; f += 0.025f) {
            Color color2 = fadeIn.color;
            color2.a = f;
            fadeIn.color=color2;
            yield return null;
        }
        Color g = fadeIn.color;
        g.a = 0.5f ;
        fadeIn.color=g;
    }
	
    /// <summary>
    /// The same fade-out as FadeOutGUITexture.
    /// </summary>
    public virtual IEnumerator  FadeOut (GUITexture fadeOut){
        for (float f = 0.5f; f > 0; f -= 0.025f) {
            Color c = fadeOut.color;
            c.a = f ;
            fadeOut.color = c;
            yield return null;
        }
        fadeOut.guiTexture.enabled = false;
        Color g = fadeOut.color;
        g.a = 0.5f ;
        fadeOut.color = g;
    }
	
    /// <summary>
    /// Fills cameraControlScript from the BazookaCameraControl on mainCamera; the as cast leaves it
    /// null if that component is missing.
    /// </summary>
    public virtual void  Main (){
        cameraControlScript = mainCamera.GetComponent(typeof(BazookaCameraControl)) as BazookaCameraControl;
    }
	

}
