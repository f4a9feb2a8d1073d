using UnityEngine;
using System.Collections; 

public class CannonConstructor : MonoBehaviour {			

	//This is a HUGE script. It handles data from all of the controls, and is the main controlling script.
	//I'll start by setting up all of the public variables, gameobjects, textures, and animations.
	public GameObject gunBody; //the main large body of the cannon
	public GameObject gunBack; //the rear of the cannon
	public GameObject gunFront; //the exit of the cannon
	public GameObject powderbag; //the powderbag, which gets placed inside of the cannon.
	public GameObject rammer; //the rammer, it's like a stick with a funny top that packs the gunpowder in tight, it's the same bit that cleans out the inside of the gun.
	public GameObject cannonball; //the cannonball object that goes into the cannon
	public GameObject pivot; //The tripod pivot that's attached to the main part of the cannon
	public GameObject pivotOtherSide; //The pivot that's used from the other side of the cannon
	public GameObject brace; //the brace that attaches the vertical supports of the tripod to the main part of the cannon
	public GameObject braceOtherSide; //the brace used for the other side of the cannon
	public GameObject chock1; //The "closer" wedge that holds the cannon in place before firing
	public GameObject chock2; //The "further" wedge that holds the cannon in place before firing
	public GameObject wick; //The wick that gets ignited before the cannon fires
	public GameObject sightsViewFlameControl; //The flame control that appears only in sights view. The regular flame just disappears in this view.
	public GameObject ADSParent; //Just the parent transform for the sightsview flame control
	public GameObject tripod; //The tripod
	public GameObject tripodOtherSide; //The tripod for the other side
	public GameObject cannonExploded; //The half of the cannon that breaks off when you fire 4 or more powderbags together with a cannonball.
	public GameObject cannonExplodedBack; //The rear half of the cannon exploded object
	public GameObject cannonExplodedOtherSide; // "" " for the other side of the cannon
	public GameObject cannonExplodedBackOtherSide; // ' " ' "
	public bool cannonIsExploded;
	public GameObject rammerCollider; //Single collider for the rammer (Single collider is used, rather than "entity group" colliders.  This is to minimize the number of objects being constantly checked)
	public GameObject cannonballCollider; //Single collider for the cannonball (Single collider is used, rather than "entity group" colliders.  This is to minimize the number of objects being constantly checked)
	public GameObject powderbagCollider; //Single collider for the powderbag (Single collider is used, rather than "entity group" colliders.  This is to minimize the number of objects being constantly checked)
	public ParticleEmitter muzzleSmoke; //smoke that comes out of the end of the gun.
	public ParticleEmitter muzzleSmokeSightsView; //Muzzle smoke that is used in sights view mode
	public ParticleEmitter explosiveSmoke; //Smoke used when objects are embedded in the wall.
	public ParticleEmitter explosiveSmokeSightsView; //the explosion smoke used in sights view
	public ParticleEmitter cannonExplosionParticle; //The cannon explosion particle
	public GameObject chock1Collider; //The chock one collider
	public GameObject chock2Collider; //The chock two collider

	public bool powderbagLoading; //Boolean to determine if the powderbag is currently being loaded
	public bool cannonballLoading; //Boolean to determine if the cannonball is currently being loaded
	public bool rammerRamming; //Boolean to determine if the rammer is currently being ramming
	public float chocksNotInUse; //A float to determine if either chock is in use
	public bool chock1InPosition = true; //Boolean to determine if the "closer" chock is in position to be fired
	public bool chock2InPosition = true; //Boolean to determine if the "farther" chock is in position to be fired
	public bool chocksMoving; //Boolean to determine if the chocks are moving
	public bool droppingObjects; //Boolean to determine if objects are being unloaded
	public bool cannonballLoadedFirst; //Boolean to determine if a cannonball was loaded in first (after all loadings are removed)
	public bool powderIsPacked; //Boolean to determine if the powerderbag is packed in
	public bool cannonballIsPacked; //Boolean to determine if the cannonball is packed in
	public int powderbagsInCannon; //The amount of powderbags that are in the cannon.
	public int cannonballsInCannon; //The amount of cannonballs in the cannon
	public string[] objectsInCannon; //A string that stores the objects in the cannon, this is used to know which objects to drop when the "drop" button is pressed
	public int amountOfObjectsInCannon; //The amount of objects in the cannon, including powderbags and cannonballs.
	public float[] cannonResetTime; //The floats used to timed when the cannon pops open after a cannon explososion.

	public bool wickIsReady; //Boolean to determine if the wick is ready to fire (the cannon animation takes up to 0.5 seconds)
	public bool wickIsAnimating; //Boolean to determine if the wick is animating right now
	public bool wickIsBurning; //Boolean to determine if the wick is burning right now
	public ParticleEmitter fingerFlame; //The finger flame that is used when scratching against the flame.
	public Transform fingerFlameTransform; //The finger flame position
	public GameObject flameControlCollider; //The flame control slider collider
	public GameObject sightsViewFlameCollider; //The flame control collider that is used in sightsview
	public bool flameTouched; //Boolean to determine if the flame has been lit, used solely for the finger flame object.
	public ParticleEmitter fuseParticles; //Fuse sizzling particles
	public ParticleEmitter fuseParticlesSightsView; //Fuse sizzling particles for the sightsview camera
	public ParticleEmitter cannonFireFlash; //The flash that is put out at the cannon cone when the player fires.
	public float cannonAimOffset; //This is used when firing to increase/decrease the height of the cannon slightly
	public float cannonAimOffsetAmount = 0.09f; //This is the actual amount that the height of the cannon can be changed after firing.
	public bool cannonIsResetting; //Boolean to determine if the cannon is resetting (between an explosion)

	public GameObject tiltControlCollider; //The tilt control slider (tilts the cannon)
	public GameObject triggerControlCollider; //The trigger that fires the cannon
	public GameObject shellEjectParent; //The parent transformer for the shell eject object
	public GameObject physicsShellPrefab; //The shell casing that ejects from the side of the cannon (cannonball version)
	public GameObject physicsShellPrefab2; //The shell casing that ejects from the side of the cannon (powderbag version)
	public GameObject physicsShellPrefab3; //This is currently unused.
	public GameObject newMuzzleFlash; //The actual animating muzzle flash that appears after the cannon is fired
	public GameObject gunRotater; //The "gunRotater" object, which handles successful tilting/rotation of the cannon
	public GameObject ammoControlCollider; //The ammo box slider/collider
	public GameObject lidControlCollider; //The lid attached to the ammo box
	public GameObject tripodColliders; //All of the "TripodControl" colliders (these are temporarily disabled after the lid is opened on the ammo box)
	public GameObject gunBodyColliders; //All of the "GunBodyControl" colliders (these are temporarily disable after the ammobox is dropped)
	public bool useRecoil; //Boolean to toggle using recoil
	public GameObject angleFloorCollider; //The floor that lines up the cannon after tilting (not used anymore)
	public GameObject gunCollider; //Only used with rigidbody cannon construction (used to detect shots hitting the cannon)
	public GameObject rigidBricks; //Only used with rigidbody cannon construction (if the player hits the cannon too hard, this un-childs/detaches the bricks to be rigidbody)
	public GameObject FireGrenadePrefab; //The grenade that is fired from the cannon
	public Transform fireGrenadeParent; //The position where the grenade is fired from.
	public Transform ejectShellParent; //The parent for where the ejected shells go
	public bool grenadeLaunched; //Boolean to determine if the grenade is launched.
	public bool followingGrenade; //Boolean to determine if the camera follows the grenade or not.
	public bool cameraHasFollowed; //Boolean to determine if the camera has followed the object already
	public GameObject followIndicator; //The follow indicator that shows the player if they will follow the grenade or not after firing.
	public Texture2D followYES; //The indicator texture shown when the camera follows the grenade.
	public Texture2D followNO; //The indicator texture shown when the camera doesn't follow the grenade.
	public float grenadeFollowOffset; //The distance that the camera should follow the grenade.
	public float lidControlColliderReturnPosition; //The return position of the lid control (just past the end of the ammobox)
	public float lidControlColliderLowPosition; //The "low" position of the lid control collider barely off the ammo box (used for determining if lid is open/closed)
	public Camera mainCamera; //The camera
	public bool firstTouch; //Boolean to determine if the first touch has been properly touched.
	private Vector3 fingerPos;

	//GUI objects - Here are all of the GUI Objects.
	public GameObject otherSideGUI; //The otherside GUI on whichever way the gun is pointed
	public GameObject topMenuGUI; //THe top menu that appears behind all GUI's
	public GameObject GUISettingsButton; //The settings button
	public Texture2D settingsButtonActiveGUI; //Settings button texture that appears when settings are active
	public Texture2D settingsButtonInactiveGUI; //Settings button texture that appears when settings are inactive
	public GameObject GUIFireButton; //The fire button
	public Texture2D fireButtonActiveGUI; //Fire button texture that appears when fire button is pressed
	public Texture2D fireButtonInactiveGUI; //Fire button texture that appears when fire button is inactve
	public GameObject GUIZoomButton; //The zoom button
	public Texture2D zoomButtonActiveGUI; //Zoom button texture that appears when the player is zoomed in
	public Texture2D zoomButtonInactiveGUI; //Zoom button texture that appears when the player isnt' zoomed in
	public GameObject GUITutorialButton; //The tutorial button
	public Texture2D tutorialButtonActiveGUI; //Tutorial button texture that appears when the tutorial is active
	public Texture2D tutorialButtonInactiveGUI; //Tutorial button texture that appears when the tutorial isn't active
	public GameObject GUIControlCloseMenu; //The button that closes the setting menu
	public GameObject GUIControlReload; //The button that reloads the bricks to their original placement
	public GameObject GUIControlSelectGun; //The button that takes you back to the gun selection
	public GameObject ADSViewGUI; //The button that activates and deactivates the sightsview
	public Texture2D ADSViewActiveTexture; //ADS view button texture that appears when the ADS view is active
	public Texture2D ADSViewInactiveTexture; //ADS view button texture that appears when the ADS view is inactive
	public GameObject settingsMenuGUI; //The settings menu texture (in the black box)
	public GameObject accessoriesMenuGUI; //The accessories menu texture
	public GameObject slowMoGUI; //The slow motion button
	public Texture2D slowMo2DTexture; //Slow motion texture that appears when slow motion is active
	public Texture2D fastMo2DTexture; //Slow motion texture that appears when fast motion is active
	public GameObject unlimitedAmmoGUI; //The unlimited/limited ammo button
	public Texture2D unlimitedAmmoTexture; //ammo GUI texture that appears when unlimited ammo is active
	public Texture2D limitedAmmoTexture; //Ammo GUI texture that appears when limited ammo is active
	public GameObject thumbstickControlGUI; //The change thumbstick control top (regular/inverted)
	public Texture2D regularControlTexture; //Thumbstick control texture that is seen when the thumbstick is regular
	public Texture2D invertedControlTexture; //Thumbstick control texture that is seen when the thumbstick is inverted
	public Texture2D unfilteredTexture; //Texture for the regular cannon, after you pack the canondball, powderbag, and the gun is still covered in dirt.
	public Texture2D filteredTexture; //Texture for the cleaned out cannon, after the cannon is reset after an explosion.
	public GameObject silencerAttachedGUI; //The silencer attached menu option/button
	public Texture2D silencerAttachedTexture; //Texture that appears when the silencer is attached.
	public Texture2D silencerDetachedTexture; //Texture that appears when the silencer is detached.
	public GameObject knifeAttachedGUI; //The knife attached menu option/button
	public GUITexture tutorialText;
	public Texture2D tutorialStep1;
	public Texture2D tutorialStep2;
	public Texture2D tutorialStep3;
	public Texture2D tutorialStep4;
	public Texture2D tutorialStep5;
	public GUITexture TutorialArrow;
	public GUITexture TutorialArrowVertical;
	public GUITexture TutorialSlide;
	public GUITexture TutorialTrigger;
	public GUITexture TutorialTap;
	public int tutorialStep = 1;
	public bool isTutorialOn;
	public bool arrowAnimating;
	public bool arrowAnimatingVertical;
	public float arrowDestination;
	public float arrowDestinationVertical;
	public bool firstBulletFired;
	public bool waterCooled = true;
	public Transform cameraTransform;
	public GUITexture clipIndicator;
	private int downX;
	private int downY;
	private int upX;
	private int upY;
	private int mouseX;
	private int mouseY;
	private float touch1;
	private float touch2;
	private float touch3;
	public float smoothing = 25;
	public GameObject calibrateGUI;
	public GameObject sightsView;
	public GameObject sightsViewFront;
	public GameObject sightsViewWick;
	public bool sightsViewActive;
	public Vector3 sightsViewCameraPosition = Vector3.zero;
	public Vector3 sightsCalibrationVector;
	public GameObject cameraTarget;
	public Transform cameraTargetTransform;
	public float objspeed = 10;
	public bool movingToSightsView;
	public Vector3 cameraTargetReturnPosition;
	public Vector3 sightsViewBoltOffset;
	/// <summary>
	/// Original local position of the cannon target 
	/// </summary>
	public Vector3 cannonTargetOriginalLocalPosition;
	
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
	public AudioClip ammoBoxDrop;
	public AudioClip ammoBoxAttach;
	public AudioClip ammoChainAttach;
	public AudioClip cannonExplosionSound;
	public AudioClip fuseBurn;
	public AudioClip loadCannonballSound;
	public AudioClip loadPowderBagSound;
	public AudioClip dropCannonballSound;
	public AudioClip dropPowderBagSound;
	public AudioClip rammingSound;
	public AudioClip newPowderbagSound;
	public AudioClip newCannonballSound;
	public bool firstGrenadeMade;
	public bool triggerHeldDown;
	public bool autoFireHold;
	public bool ammoIsLoading;
	public bool isSettingsMenu = false;
	public bool isAccessoriesMenu = false;
	public bool isSwiping;
	public bool isFiring;
	public bool isBusy;
	public bool userSliding;
	public bool triggerSliding;
	public bool movingToOtherSide;
	public bool chambered;
	public bool unlimitedAmmo;
	public bool regularThumbstick;
	public bool triggerPulledBack;
	public bool silenced;
	public bool knifeActive;
	public bool textureFiltered;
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
	public bool tiltControlTouched;
	public float tiltControlOriginalPosition;
	public float tiltControlCurrentPosition;
	public float tiltControlOffset;
	public float tiltControlAdjustedOffset;
	public bool tiltSliding;
	public bool lidControlTouched;
	public Vector2 lidControlOriginalPosition;
	public Vector2 lidControlCurrentPosition;
	public bool lidOpen;
	public bool ammoControlTouched;
	public float ammoControlOriginalPosition;
	public float ammoControlCurrentPosition;
	public bool ammoAttached = true;
	public float ammoControlOffset;
	public float ammoControlAdjustedOffset;
	public float ammoCrateReturnPosition;
	public bool ammoOnscreen = true;
	public Transform ammoTransform;
	public float ammoAcceleration;

	public float ammoChainLoadingPosition = -0.1547f;
	public float ammoChainLoadedPosition = -0.5932f;
	public float ammoControlOffsetX;
	public float ammoControlOriginalPositionX;
	public float ammoControlCurrentPositionX;
	public float ammoCrateReturnPositionX;
	public bool newAmmoOnscreen;
	public float newAmmoCrateReturnPosition;
	public float newAmmoCrateReturnPositionX;
	public bool ammoAttaching;

	public Vector3 muzzlePositionViewNormal = new Vector3(2.88f, 1.511f, -0.1599f);
	public Vector3 muzzlePositionOtherSide = new Vector3(-8.522f, 0.4283f, -0.04524f);
	public Vector3 muzzleRotationViewNormal = Vector3.zero;
	public Vector3 muzzleRotationOtherSide = new Vector3(7.46f, 13.5f, 331);

	public bool ammoNeedsGuiding;
	public bool newAmmoTouchedOnce;

	public float animationFrameTime;
	
	public Vector3 originalCameraPosition;

	//Shell ejection and settings - Here we handle all of the shell ejection values, as well as settings like rotation muliplier, ejectionspeed, and random ejection 
	public float rotationMultiplier = 5;
	public float ejectionSpeed = 5;
	public float randomEjectOffset = 3.0f;
	public float ejectionBooster = 1.0f;
	public float randomEjectRotationOffset = 0.5f;
	public float bulletMoveDistance = 0.011f;
	public float moveSmoothing = 25.0f;
	public Vector3 ejectionParentNormalRotation = new Vector3(0, 270, 0);
	public Vector3 ejectionParentAngleRotation = new Vector3(342, 320, 0);

	public int ammo = 6;

	//References - these refernces make sure that buttons with multiple states (but 1 texture) work as reguarly as possible.
	public int zoomDirection;
	public int zoomPivot;
	public int triggerTapReference;
	public int currentTapReference;
	public int ejectShellReference = 1;
	public int ejectBulletReference = 1;


	//Our level scripts are defined here.
	public CannonCameraControl cameraControlScript;
	public AnimatedTextureUV newMuzzleAnimationScript;

	public float slideOffset;
	public float slideCalc;
	public float slideReturnPosition;
	public Vector3 slideReturnLocalPosition;

	public float triggerOffset;
	public float triggerCalc;
	public float triggerReturnPosition;

	public Transform gunBodyTransform;
	public float slowMoFactor;
	public float inputAcceleration;
	//The gun Rotater will all accelerometer functions
	public float myAccelerometer1;
	public float myAccelerometer2;
	public float myAccelerometer3;

	public float lastTime;

	public float speed = 5.0f;
	public Vector3 swipeVector = Vector3.zero;
	public float deceleration = 0.8f;

	public AudioSource[] soundMaker;
	public AudioSource[] shellSoundMaker;

	private int soundEmitter;
	private int shellSoundEmitter;

	public float topLockOffset = 0;


	public void OnApplicationPause(bool paused) {
		if (paused == true) {
			FlurryAndroid.setContinueSessionMillis(120000); //if they don't unpause within 2 minutes, end the session.
			FlurryAndroid.onEndSession(); //pausing counts as quitting the app, if they don't come back within 2 minutes that is
		} else {
			FlurryAndroid.onStartSession("YOUR_FLURRY_API_KEY"); //start the app again
		}
	}

	public void Awake() {
		
		//find our settings menu objects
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
		GameObject GUIControlAccessories = GameObject.Find("GUIControl/GUIControl-AccessoriesTab");
		GameObject GUIControlSettings = GameObject.Find("GUIControl/GUIControl-SettingsTab");

		//settings the textures via Resources.Load since we can't do it in the editor without a ton of lag - "SimulatorGUI" is the folder this texture resides in, which is defined in Resources as well.
		settingsButtonActiveGUI 	= (Texture2D)Resources.Load("SimulatorGUI/Menu-SettingsActive");
		settingsButtonInactiveGUI 	= (Texture2D)Resources.Load("SimulatorGUI/Menu-SettingsInactive");
		fireButtonActiveGUI 		= (Texture2D)Resources.Load("SimulatorGUI/Menu-FireActive");
		fireButtonInactiveGUI 		= (Texture2D)Resources.Load("SimulatorGUI/Menu-FireInactive");
		zoomButtonActiveGUI 		= (Texture2D)Resources.Load("SimulatorGUI/Menu-ZoomActive");
		zoomButtonInactiveGUI 		= (Texture2D)Resources.Load("SimulatorGUI/Menu-ZoomInactive");
		tutorialButtonActiveGUI 	= (Texture2D)Resources.Load("SimulatorGUI/Menu-TutorialActive");
		tutorialButtonInactiveGUI 	= (Texture2D)Resources.Load("SimulatorGUI/Menu-TutorialInactive");
		slowMo2DTexture 			= (Texture2D)Resources.Load("SimulatorGUI/Menu-MotionSlow");
		fastMo2DTexture 			= (Texture2D)Resources.Load("SimulatorGUI/Menu-MotionNormal");
		unlimitedAmmoTexture 		= (Texture2D)Resources.Load("SimulatorGUI/Menu-AmmoUnlimited");
		limitedAmmoTexture 			= (Texture2D)Resources.Load("SimulatorGUI/Menu-AmmoLimited");
		regularControlTexture 		= (Texture2D)Resources.Load("SimulatorGUI/Menu-ThumbstickRegular");
		invertedControlTexture 		= (Texture2D)Resources.Load("SimulatorGUI/Menu-ThumbstickInverted");
	}

	// Use this for initialization
	public void Start () {
	
		//Go ahead and set the update and physics rates down a bit
		Time.fixedDeltaTime = 0.02f;
		Physics.gravity = new Vector3(0,-1, 0);
		Screen.orientation = ScreenOrientation.LandscapeLeft;
		originalCameraPosition = mainCamera.transform.position;
		cameraTargetReturnPosition = cameraTargetTransform.localPosition;

		slowMoGUI.guiTexture.texture = fastMo2DTexture;
		ammo = 6;
		unlimitedAmmo = false;
		userSliding = false;
		triggerSliding = false;
		triggerPulledBack = false;
		StartCoroutine(cacheReturnPosition());

		cameraTransform = mainCamera.transform;

		//make our settings menu not invisible, but not seen
		isSettingsMenu	= false;
		settingsMenuGUI.guiTexture.enabled		= false;
		slowMoGUI.guiTexture.enabled			= false;
		unlimitedAmmoGUI.guiTexture.enabled		= false;
		thumbstickControlGUI.guiTexture.enabled	= false;

		//grab the thumbstick direction saved in PlayerPrefs
		float thumbDirection = PlayerPrefs.GetFloat("thumbstickDirection");
		if (thumbDirection == -1) {
			cameraControlScript.thumbstickDirection = -1;
			thumbstickControlGUI.guiTexture.texture = invertedControlTexture;
			regularThumbstick = false;
		} else {
			cameraControlScript.thumbstickDirection = 1;
			thumbstickControlGUI.guiTexture.texture = regularControlTexture;
			regularThumbstick = true;
		}

		//before we can do any gameplay, we need to parent some of the objects to their intended parents.
		newMuzzleFlash.transform.parent = gunBody.transform;
		shellEjectParent.transform.parent = gunBody.transform;
		powderbagCollider.transform.parent = powderbag.transform;
		rammerCollider.transform.parent = rammer.transform;
		cannonballCollider.transform.parent = cannonball.transform;
		wick.transform.parent = gunBody.transform;
		gunBodyTransform = gunRotater.transform;
		muzzleSmoke.transform.parent = gunBody.transform;
		fuseParticles.transform.parent = wick.transform;
		fuseParticlesSightsView.transform.parent = sightsViewWick.transform;
		chock1Collider.transform.parent = chock1.transform;
		chock2Collider.transform.parent = chock2.transform;
		muzzleSmokeSightsView.transform.parent = sightsView.transform;
		cannonFireFlash.transform.parent = gunBody.transform;
		explosiveSmoke.transform.parent = gunBody.transform;
		explosiveSmokeSightsView.transform.parent = sightsView.transform;
		sightsViewFlameControl.transform.parent = ADSParent.transform;
		fireGrenadeParent.transform.parent = gunBody.transform;
		Time.timeScale = 1;
		slowMoFactor = 1;
	}

	//A coroutine that is used to set the return positions of the lid and ammo control, and to cache the ejectionParent rotation and the camera target position
	public IEnumerator cacheReturnPosition() {
		yield return new WaitForSeconds(0.2f);
		lidControlColliderReturnPosition = -11.77f;
		lidControlColliderLowPosition = -11.8f;
		newAmmoCrateReturnPositionX = -3.32f;
		newAmmoCrateReturnPosition = -1.62f;
		ejectionParentNormalRotation = shellEjectParent.transform.localEulerAngles;

		cannonTargetOriginalLocalPosition = cameraTargetTransform.localPosition;
	}

	//FixedUpdate handles the shake-to-fire mechanic outside of sights view, and the camera target movement in sights view.
	public void FixedUpdate() {
		//If we aren't in sights view
		if (!sightsViewActive) {

			//Fire mechanic.
			//We obtain the accelerometer forces from the device, reverse them, and then use them to "shake" the device to fire it.
			myAccelerometer1 = Input.acceleration.x * 0.1f + myAccelerometer1 * (1 - 0.1f);
			// Each filter keeps 10% of the new axis reading and 90% of its own smoothed value.
			myAccelerometer2 = Input.acceleration.y * 0.1f + myAccelerometer2 * (1 - 0.1f);
			myAccelerometer3 = Input.acceleration.z * 0.1f + myAccelerometer3 * (1 - 0.1f);

			// The shake strength is the distance between the raw reading and the smoothed values.
			// A sudden jolt gives a large value; a steady tilt fades toward zero as the filter
			// catches up.
			var deltaX = Input.acceleration.x - myAccelerometer1;
			var deltaY = Input.acceleration.y - myAccelerometer2;
			var deltaZ = Input.acceleration.z - myAccelerometer3;

			// Example: a raw jolt leaving deltaX, deltaY and deltaZ at 1.5, 1.5 and 0.5 gives
			// shakeMagnitude = sqrt(2.25 + 2.25 + 0.25), about 2.18. That is still under the 2.2
			// threshold below, so the shake has to be harder than that to fire.
			float shakeMagnitude = Mathf.Sqrt (deltaX * deltaX + deltaY * deltaY + deltaZ * deltaZ);
		
			//If this value is too "quiet" we won't fire.  The number here is set.
			if(shakeMagnitude >= 2.2f)
		    {
				//Every half second we can shake the accelerometer.
				if (Time.time > lastTime + 0.5f)
				{
					//After satisfying the previous condition, we determine if we are busy firing, or we need to be bumped, before firing.
					if (needsBump == false)
					{
						// Shake firing goes through the same isFiring and isBusy gates as the fire
						// button, so a shake can't start a second fuse while one is running.
						if (isFiring == false && isBusy == false)
						{
							FireFromButton();
						}
					}
					
					//If it determines that we need to be bumped (the bump function activates when toplock is enabled, and the player tries to fire)
					if (needsBump == true)
					{
						// needsBump is cleared before Bump starts, so the next qualifying shake
						// fires instead of bumping again.
						needsBump = false;
						StartCoroutine(Bump());
					}
					
					//All firing has been cleared.
					lastTime = Time.time;
				}
			}
		} else if (!movingToSightsView) //otherwise, if we can move to sights view and we are in sights view.
		{
			//we use the simple ad-hoc move function to move the camera.  Pretty useful when you have to lock a camera's rotation, when the game object is not static.
			Vector3 speedVector = Vector3.zero;
			// In sights view the device's x tilt, offset by the calibration, moves the camera
			// target up or down. The camera then looks at that target.
			Vector3 accelerationVector = Input.acceleration;
			accelerationVector = sightsCalibrationVector + accelerationVector;
			speedVector.x = 0;
			speedVector.y = (-accelerationVector.x);
				
			// Scaling is capped at unit length, so one frame moves the target at most
			// fixedDeltaTime * objspeed. At 0.02 and 10 that is 0.2.
			if (speedVector.sqrMagnitude > 1) {
				speedVector.Normalize();
			}
				
			speedVector *= (Time.fixedDeltaTime);
				
			cameraTargetTransform.Translate(speedVector * objspeed );
			var clampedZ = Mathf.Clamp(cameraTargetTransform.localPosition.z ,-0.65f,0.13f);
			var targetPosition = cameraTargetTransform.localPosition;
			targetPosition.z = clampedZ;
			cameraTargetTransform.localPosition = targetPosition;
			// The upper aim limit rises with the number of chocks pulled. With 0 chocks out it is
			// 0.55, with 1 it is 0.70 and with 2 it is 0.85.
			var clampedY = Mathf.Clamp(cameraTargetTransform.localPosition.y, 0.13f, 0.55f + 0.15f * chocksNotInUse);
			targetPosition = cameraTargetTransform.localPosition;
			targetPosition.y = clampedY;
			cameraTargetTransform.localPosition = targetPosition;

			cameraTransform.LookAt(cameraTargetTransform);
				
		}
	}

	// Update is called once per frame
	//MAIN UPDATE LOOP STARTS HERE
	public void Update () {

		if (!sightsViewActive)
		{
			if (zoomedIn == false && !zoomedOut)
			{
				if (mainCamera.transform.position != originalCameraPosition + new Vector3(grenadeFollowOffset, 0, viewDifferentOffset)) {
					if (!silenced && !knifeActive) cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition + new Vector3(grenadeFollowOffset, viewHeightJumpOffset, viewDifferentOffset), Time.deltaTime * 25.0f / slowMoFactor);
				}
					if (tiltControlTouched == false) {
					// localEulerAngles reports z in 0..360, so a slight downward tilt reads as
					// about 355, not -5.
					var tiltAngle = gunBodyTransform.localEulerAngles.z;
					if (gunBodyTransform.localEulerAngles.z != 0) {
						// Within 0.05 degrees the tilt snaps to exactly 0, so the lerp below
						// doesn't keep creeping toward zero forever.
						if (Mathf.Abs (tiltAngle) <= 0.05f) {
							var bodyAngles = gunBodyTransform.localEulerAngles;
							bodyAngles.z = 0;
							gunBodyTransform.localEulerAngles = bodyAngles;
						}
						else if (tiltAngle > 250f) {
							// Dividing by slowMoFactor cancels the scaled deltaTime, so at
							// timeScale 0.25 the cannon settles at the same real-time speed as
							// normally.
							var factor = Mathf.Lerp (tiltAngle, 360f, Time.deltaTime * 15.0f / slowMoFactor);
							var bodyAngles = gunBodyTransform.localEulerAngles;
							bodyAngles.z = factor;
							gunBodyTransform.localEulerAngles = bodyAngles;
						}
						else {
							var factor = Mathf.Lerp (tiltAngle, 0f, Time.deltaTime * 15.0f / slowMoFactor);
							var bodyAngles = gunBodyTransform.localEulerAngles;
							bodyAngles.z = factor;
							gunBodyTransform.localEulerAngles = bodyAngles;
						}
					}
				}
			} else {
				if (!zoomedIn) {
					if(mainCamera.transform.position != originalCameraPosition + new Vector3(0.23f, 0, viewDifferentOffset)) cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition + new Vector3(0.23f, viewHeightJumpOffset, viewDifferentOffset), Time.deltaTime * 25.0f / slowMoFactor);
				} else if (mainCamera.transform.position.z != originalCameraPosition.z + viewDifferentOffset) {
					var z = Mathf.Lerp(cameraTransform.position.z, originalCameraPosition.z + viewDifferentOffset, Time.deltaTime * 25.0f / slowMoFactor);
					var cameraPosition = cameraTransform.position;
					cameraPosition.z = z;
					cameraTransform.position = cameraPosition;
				}
			}
		}


		// On Android, KeyCode.Escape is the back key. The loading scene reads "LoadLevel" to know
		// which scene to open next.
		if (Input.GetKeyUp (KeyCode.Escape) && firstTouch) {
			Time.timeScale = 1.0f;
			Time.fixedDeltaTime = 0.02f;
			PlayerPrefs.SetString("LoadLevel", "GunSelection3");
			audio.PlayOneShot(menuSound1);
			Application.LoadLevel("Loading");
		}

		if (Input.GetKeyUp (KeyCode.Menu) && firstTouch) {
			audio.PlayOneShot(menuSound1);
			StartCoroutine(ToggleSettings());
		}

		// firstTouch stays false until the first mouse-up, so the touch still held when the scene
		// opens can't press any control.
		if (Input.GetMouseButtonDown(0) && firstTouch) {
			downX = (int)Input.mousePosition.x;
			downY = (int)Input.mousePosition.y;
			fingerPos = Input.mousePosition;

			//These two "Groups" tell the script which buttons to check based on if the user is in settings or not.
			if (isSettingsMenu == false)
			{
				CheckTutorial();
				CheckZoom();
				CheckSettings();
				CheckFireButton();
				CheckReloadButton();
				CheckFollowMode();
				StartCoroutine(CheckColliders());
				CheckSightsView();
				// Switching sides is not offered in sights view, which has its own camera
				// placement.
				if (sightsViewActive == false) { CheckOtherSide(); }
			} else if (isAccessoriesMenu) {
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
		
		//If the mouse button is released, we have to make sure that everything properly retracts.
		if(Input.GetMouseButtonUp(0)) {
			if (firstTouch)
			{
				
			// Every release raises triggerTapReference. A held-fire timer then compares it with
			// currentTapReference to tell whether the finger has lifted since.
			triggerTapReference ++;
			triggerHeldDown = false;
			StartCoroutine(AutoFireHold());			
			upX = (int)Input.mousePosition.x;
			upY = (int)Input.mousePosition.y;
			GUIFireButton.guiTexture.texture = fireButtonInactiveGUI;
			if (isSettingsMenu == false)
			{
				if (userSliding == true)
				{
					// slideCalc is negative while pulled. Clamping to 0..0.08 and dividing by 0.08
					// turns the pull into a 0..1 volume. Example: slideCalc -0.04 gives 0.5.
					float getSliderDivider = -slideCalc;
					getSliderDivider = Mathf.Clamp(getSliderDivider, 0, 0.08f);
					getSliderDivider /= 0.08f;
					
					userSliding = false;
					audio.PlayOneShot(letGo, getSliderDivider);
					topLock = false;
					topLockOffset = 0;
					// The chamber state only changes if the hammer sound played during the pull.
					// It becomes loaded when ammo remains and empty at 0.
					if (hammerSoundHasTriggered == true)
					{
						if (ammo == 0) chambered = false;
						if (ammo > 0) chambered = true;
					}
					hammerSoundHasTriggered = false;
				}
				triggerOffsetCalc = false;
				triggerPulledBack = false;
				tiltControlTouched = false;

				flameTouched = false;
				fingerFlame.emit = false;
			}
			} else {
				// The first release in the scene only arms input and is otherwise ignored.
				firstTouch = true;
			}
		}
		
		//if the mouse button is being held down, we have to keep checking where the user is touching for the slide bars
		//But only if we aren't in settings mode.
		if(Input.GetMouseButton(0) && firstTouch){
			mouseX = (int)Input.mousePosition.x;
			mouseY = (int)Input.mousePosition.y;
			// SlideTouch is started each frame while the finger is down. Each call handles only
			// that frame's ray hit.
			if (!isSettingsMenu) StartCoroutine(SlideTouch());
		}

	}

	//This function controls the Zoom button functionality.  The texture of the button is animated based on whether the player is zoomed in or not.
	//As well as the animation of the FOV (smoothening function through mathf.lerp is disabled, since animating the FOV outright is easier to see).
	//The button needs a different animation for the slowdown, since the time scale is different.
	public void CheckZoom() {
		// The zoom button is ignored while a zoom animation runs, so the field of view never has
		// two coroutines stepping it at once.
		if (GUIZoomButton.guiTexture.HitTest (fingerPos)) {
			if (zooming == false) {
				StartCoroutine(Zoom());
				cameraControlScript.SetNavigate (false);
			}
		}
	}

	//Another buttonesque function.  this one determines if the player wants to go back to the gun controls
	public void CheckBackToGunSelection()
	{
		if (GUIControlSelectGun.guiTexture.HitTest(fingerPos))
		{
			// This fixed timestep is set before leaving, since Time settings carry over into the
			// next scene.
			Time.fixedDeltaTime = 0.033f;
			Time.timeScale = 1.0f;
			PlayerPrefs.SetString("LoadLevel", "GunSelection3");
			audio.PlayOneShot(menuSound1);
			Application.LoadLevel("Loading");
		}
	}

	//The Zoom coroutine
	public IEnumerator Zoom() {
		// Zooming out steps the field of view 9, 10, ... 17, then sets 18.25. That is 9 steps of
		// 0.016 s each, multiplied by slowMoFactor.
		if (zoomedIn == true) { zooming = true; zoomedIn = false; cameraControlScript.zoomedIn = false; 
			if (!silenced && !knifeActive) cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.HideGUI()); //deactivate the GUI only if the player doesn't have a knife or silencer still
			else cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.FlashGUI()); //otherwise, flash the GUI
			GUIZoomButton.guiTexture.texture = zoomButtonInactiveGUI;
			// WaitForSeconds uses scaled time, so multiplying by slowMoFactor keeps each step at
			// about 0.016 real seconds. At 0.25 the wait is 0.004 scaled, which is 0.016 real.
			for (float i = 9.0f; i < 18.0f; i+= 1.0f) { mainCamera.fieldOfView = i; yield return new WaitForSeconds(0.016f * slowMoFactor); }
			mainCamera.fieldOfView = 18.25f;
			zooming = false;
		} else { zooming = true; zoomedIn = true; cameraControlScript.zoomedIn = true; cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.FlashGUI()); GUIZoomButton.guiTexture.texture = zoomButtonActiveGUI;
			// Zooming in steps 18.2, 17.2, ... 11.2, then sets 9.175.
			for (float i = 18.2f; i > 10.0f; i-= 1.0f) { mainCamera.fieldOfView = i; yield return new WaitForSeconds(0.016f * slowMoFactor); }
			mainCamera.fieldOfView = 9.175f;
			zooming = false;
		}
	}

	public void CheckSlowMo()
	{
		if (slowMoGUI.guiTexture.HitTest (fingerPos))
		{
			SlowMo();
			cameraControlScript.SetNavigate (false);
		}
	}
	/// <summary>
	/// SlowMo toggles between timeScale 1 and 0.25. slowMoFactor must always equal timeScale,
	/// because waits and lerps across this script multiply or divide by it to keep real-time speed.
	/// </summary>
	public void SlowMo() {
		if (isSlowMo == true)
		{
			audio.PlayOneShot(menuSound1);
			isSlowMo = false;
			newMuzzleAnimationScript.isSlowMo = false;
			cameraControlScript.moveTouchPad.slowMoFactor = 1;
			slowMoGUI.guiTexture.texture = fastMo2DTexture;
			audio.pitch = 1.0f;
			Time.timeScale = 1.0f;
			slowMoFactor = 1.0f;
			cameraControlScript.speed = 1.0f;
			animationFrameTime = 0.016f;
			Time.fixedDeltaTime = 0.02f;
		} else {
			audio.PlayOneShot(menuSound2);
			isSlowMo = true;
			newMuzzleAnimationScript.isSlowMo = true;
			cameraControlScript.moveTouchPad.slowMoFactor = 0.25f;
			slowMoGUI.guiTexture.texture = slowMo2DTexture;
			Time.timeScale = 0.25f;
			slowMoFactor = 0.25f;
			audio.pitch = 0.75f;
			cameraControlScript.speed = 2.0f;
			animationFrameTime = 0.01f;
			// The fixed step shrinks from 0.02 to 0.016 in slow motion. Each physics step then
			// covers 0.016 scaled seconds, which is 0.064 real.
			Time.fixedDeltaTime = 0.016f;
		}
	}

	public void CheckLimitedAmmo()
	{
		if (unlimitedAmmoGUI.guiTexture.HitTest (fingerPos))
		{
			LimitAmmo();
			cameraControlScript.SetNavigate (false);
		}
	}
	/// <summary>
	/// Turning unlimited ammo on puts one packed powderbag and one packed cannonball in slots 0 and
	/// 1 and starts the wick. The cannon is then ready to fire at once.
	/// </summary>
	public void LimitAmmo() {
		if (unlimitedAmmo == true)
		{
			audio.PlayOneShot(menuSound1);
			unlimitedAmmo = false;
			unlimitedAmmoGUI.guiTexture.texture = limitedAmmoTexture;
		} else {
			audio.PlayOneShot(menuSound2);
			unlimitedAmmo = true;
			unlimitedAmmoGUI.guiTexture.texture = unlimitedAmmoTexture;
			chambered = true;
			// Only slots 0 and 1 are written. Any later slots keep whatever they held before.
			this.objectsInCannon[0] = "powderbag";
			this.objectsInCannon[1] = "cannonball";
			amountOfObjectsInCannon = 2;
			powderbagsInCannon = 1;
			cannonballsInCannon = 1;
			cannonballIsPacked = true;
			powderIsPacked = true;
			StartCoroutine(LoadWick());

		}
	}

	public void CheckThumbstick()
	{
		if (thumbstickControlGUI.guiTexture.HitTest (fingerPos))
		{
			SetThumbstick();
			cameraControlScript.SetNavigate (false);
		}
	}
	/// <summary>
	/// The choice is stored in PlayerPrefs as -1 or 1, and Start reads it back on the next launch.
	/// </summary>
	public void SetThumbstick() {
		if (regularThumbstick == true)
		{
			audio.PlayOneShot(menuSound1);
			regularThumbstick = false;
			PlayerPrefs.SetFloat("thumbstickDirection", -1.0f);
			cameraControlScript.thumbstickDirection = -1.0f;
			thumbstickControlGUI.guiTexture.texture = invertedControlTexture;
		} else {
			audio.PlayOneShot(menuSound2);
			regularThumbstick = true;
			PlayerPrefs.SetFloat("thumbstickDirection", 1.0f);
			cameraControlScript.thumbstickDirection = 1.0f;
			thumbstickControlGUI.guiTexture.texture = regularControlTexture;
		}
	}

	public void CheckAccessories()
	{

	}
	
	public void ChooseAccessories()
	{
		isAccessoriesMenu = true;
		audio.PlayOneShot(menuSound2);
		settingsMenuGUI.guiTexture.enabled		= false;
		slowMoGUI.guiTexture.enabled			= false;
		unlimitedAmmoGUI.guiTexture.enabled		= false;
		thumbstickControlGUI.guiTexture.enabled	= false;

		accessoriesMenuGUI.guiTexture.enabled = true;
	}
	
	public void CheckFollowMode()
	{
		if (followIndicator.guiTexture.HitTest (fingerPos))
		{
			StartCoroutine(ToggleFollowMode());
		}
	}

	//The logic behind the follow mode indicator.
	public IEnumerator ToggleFollowMode() {
		//this controls what happens before you follow the grenade.
		if (followingGrenade == true)
		{
			followingGrenade = false;
			grenadeFollowOffset = 0;
			if (cameraHasFollowed == true)
			{
				// The bricks of the catching pot are stripped of their rigidbodies before
				// "Rebuild" plays, so the animation can move them back into place.
				Component[] allRigidBodies = rigidBricks.GetComponentsInChildren(typeof(Rigidbody));
				foreach (Rigidbody rigidBody in allRigidBodies) Destroy (rigidBody);
				rigidBricks.animation.Play("Rebuild"); //and we are destroying the "pot" we built to catch the grenade, which is technically a rigidbody.
			}
			
			cameraHasFollowed = false;
			followIndicator.guiTexture.texture = followNO;
			
			// The camera yaw is reset to face the cannon: 0 from the normal side, 180 from the
			// other side.
			if (viewNormal == true)
			{
				var y = 0;
				var cameraAngles = mainCamera.transform.localEulerAngles;
				cameraAngles.y = y;
				mainCamera.transform.localEulerAngles = cameraAngles;
			} else {
				var y = 180;
				var cameraAngles = mainCamera.transform.localEulerAngles;
				cameraAngles.y = y;
				mainCamera.transform.localEulerAngles = cameraAngles;
			}
			
			audio.PlayOneShot(menuSound1);
			
			// Bolts are destroyed one per frame, up to as many as the parent had children when the
			// loop started.
			for (var i = 0; i < fireGrenadeParent.transform.childCount; i++)
			{
				var grenadeObject = fireGrenadeParent.transform.Find("BoltFree(Clone)"); //this is for destroying the grenade after the metal pot is rebuilt, this is called "to prevent lag"
				if (grenadeObject) Destroy (grenadeObject.gameObject);
				yield return null;
			}
		} else { //here we are setting up the "pot" that will be used to catch the grenade, and the camera that will follow the grenade.
			followingGrenade = true;
			followIndicator.guiTexture.texture = followYES;
			
			// Following starts at once only if a grenade is still in the air, which FireGrenade
			// marks for 1 second after launch.
			if (followingGrenade == true && zoomedIn == false && grenadeLaunched == true)
			{
				cameraHasFollowed = true;
				if (viewNormal == true)
				{
					// 1.188 shifts the camera sideways along x. The yaw is 58 from the normal side
					// and 120 from the other side, turning toward the flight path.
					grenadeFollowOffset = 1.188f;
					var y =  58;
					var cameraAngles = mainCamera.transform.localEulerAngles;
					cameraAngles.y = y;
					mainCamera.transform.localEulerAngles = cameraAngles;
				} else {
					grenadeFollowOffset = 1.188f;
					var y = 120;
					var cameraAngles = mainCamera.transform.localEulerAngles;
					cameraAngles.y = y;
					mainCamera.transform.localEulerAngles = cameraAngles;
				}
			}
			audio.PlayOneShot(menuSound2);
		}
	}

	//this function is primarily used when a user fires a second grenade from the camera, after firing their first.
	public IEnumerator ReturnCamera() {
			// 31 lerp steps of 0.016 s, multiplied by slowMoFactor, ease the camera back to its
			// start position.
			for (var i = 1; i < 32; i++)
			{
				cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition, Time.deltaTime * 25);
				yield return new WaitForSeconds(0.016f * slowMoFactor);
			}
	}

	public void CheckOtherSide() {
		// A side switch can't start while another switch or a sights-view move is still running.
		if (otherSideGUI.guiTexture.HitTest (fingerPos) && movingToOtherSide == false && movingToSightsView == false) StartCoroutine(ToggleOtherSide());
	}

	public IEnumerator ToggleOtherSide() {
		// movingToOtherSide blocks new switches and slide input until the whole move, including
		// the final 0.2 s, has finished.
		movingToOtherSide = true;
		if (isTutorialOn) ToggleTutorialObjects();
		if (viewNormal == true){
			viewNormal = false;
			// The first offsets move the camera halfway with a small lift. The model pieces are
			// swapped only after 0.25 s, while the camera is moving.
			viewDifferentOffset = 1.72f;
			viewHeightJumpOffset = 0.175f;
			
			yield return new WaitForSeconds(0.25f * slowMoFactor);
			gunFront.renderer.enabled = false;
			tripod.renderer.enabled = false;
			tripodOtherSide.renderer.enabled = true;
			braceOtherSide.renderer.enabled = true;
			brace.renderer.enabled = false;
			pivotOtherSide.renderer.enabled = true;
			pivot.renderer.enabled = false;
			// An exploded cannon shows its broken halves for the side being viewed instead of the
			// whole body part.
			if (cannonIsExploded == true)
			{
				cannonExplodedOtherSide.renderer.enabled = true;
				cannonExplodedBackOtherSide.renderer.enabled = true;
			} else {
				gunBack.renderer.enabled = true;
			}
			cannonExploded.renderer.enabled = false;
			cannonExplodedBack.renderer.enabled = false;
			if (isTutorialOn) TutorialStep(tutorialStep);
			// A camera already following a grenade keeps the angled follow yaw instead of the
			// plain side-facing yaw.
			if (cameraHasFollowed == false)
			{
					var y = 180;
					var cameraAngles = mainCamera.transform.localEulerAngles;
					cameraAngles.y = y;
					mainCamera.transform.localEulerAngles = cameraAngles;
				} else {
					var y =  120;
					var cameraAngles = mainCamera.transform.localEulerAngles;
					cameraAngles.y = y;
					mainCamera.transform.localEulerAngles = cameraAngles;
					grenadeFollowOffset = 1.188f;
				}
			// The final offset: 3.35 on the other side and 0 on the normal side, with the lift
			// removed.
			viewDifferentOffset = 3.35f;
			viewHeightJumpOffset = 0;
			
			yield return new WaitForSeconds(0.2f);
			movingToOtherSide = false;
		} else {
			viewNormal = true;
			viewDifferentOffset = 1.72f;
			viewHeightJumpOffset = 0.175f;
			
			yield return new WaitForSeconds(0.25f * slowMoFactor);
			gunBack.renderer.enabled = false;
			tripod.renderer.enabled = true;
			tripodOtherSide.renderer.enabled = false;
			braceOtherSide.renderer.enabled = false;
			brace.renderer.enabled = true;
			pivotOtherSide.renderer.enabled = false;
			pivot.renderer.enabled = true;
			if (cannonIsExploded == true)
			{
				cannonExploded.renderer.enabled = true;
				cannonExplodedBack.renderer.enabled = true;
			} else {
				gunFront.renderer.enabled = true;
			}
			cannonExplodedOtherSide.renderer.enabled = false;
			cannonExplodedBackOtherSide.renderer.enabled = false;
			if (isTutorialOn) TutorialStep(tutorialStep);
			if (cameraHasFollowed == false)
				{
					var y = 0;
					var cameraAngles = mainCamera.transform.localEulerAngles;
					cameraAngles.y = y;
					mainCamera.transform.localEulerAngles = cameraAngles;
				} else {
					var y = 58;
					var cameraAngles = mainCamera.transform.localEulerAngles;
					cameraAngles.y = y;
					mainCamera.transform.localEulerAngles = cameraAngles;
					grenadeFollowOffset = 1.188f;
				}
			viewDifferentOffset = 0;
			viewHeightJumpOffset = 0;
			
			yield return new WaitForSeconds(0.2f);
			movingToOtherSide = false;
		}
	}

	//In order to show and hide the various GUI components that are visible while in settings mode, we just need to check for the final settings button to see if it was hit while we aren't in sights view
	public void CheckSettings() {
		// The settings button only opens the menu here. Closing goes through CheckCloseSettings.
		if (GUISettingsButton.guiTexture.HitTest (fingerPos) && isSettingsMenu == false && isBusy == false) StartCoroutine(ToggleSettings());
	}


	public IEnumerator ToggleSettings() {
		// isBusy is held for one frame. It keeps CheckSettings and the fire controls from reacting
		// to the same touch that toggled the menu.
		isBusy = true;	
		if (isSettingsMenu == true){
			audio.PlayOneShot(menuSound1);
			isSettingsMenu = false;
			GUISettingsButton.guiTexture.texture = settingsButtonInactiveGUI;
			settingsMenuGUI.guiTexture.enabled		= false;
			slowMoGUI.guiTexture.enabled			= false;
			unlimitedAmmoGUI.guiTexture.enabled		= false;
			thumbstickControlGUI.guiTexture.enabled = false;
			otherSideGUI.guiTexture.enabled = true;
			topMenuGUI.guiTexture.enabled = false;
		} else {
			audio.PlayOneShot(menuSound2);
			isSettingsMenu = true;
			GUISettingsButton.guiTexture.texture = settingsButtonActiveGUI;
			settingsMenuGUI.guiTexture.enabled		= true;
			slowMoGUI.guiTexture.enabled			= true;
			unlimitedAmmoGUI.guiTexture.enabled		= true;
			thumbstickControlGUI.guiTexture.enabled = true;
			otherSideGUI.guiTexture.enabled = false;
			topMenuGUI.guiTexture.enabled = true;
			if (isTutorialOn) ToggleTutorialObjects();
		}
		yield return null;
		isBusy = false;
	}

	public void CheckCloseSettings() {
		// && binds tighter than ||. So a tap on the close button always toggles, while any tap
		// outside both the panel and the gun-select button toggles only while the menu is open.
		if (settingsMenuGUI.guiTexture.HitTest (fingerPos)==false && isSettingsMenu == true && GUIControlSelectGun.guiTexture.HitTest (fingerPos)==false || GUIControlCloseMenu.guiTexture.HitTest (fingerPos)==true) StartCoroutine(ToggleSettings());
	}

	public void CheckTutorial() {
		if (GUITutorialButton.guiTexture.HitTest (fingerPos)) ToggleTutorialObjects();
	}

	/// <summary>
	/// Starting the tutorial first forces normal speed, the normal side and zoomed-out view, since
	/// its hint positions are laid out for that view.
	/// </summary>
	public void ToggleTutorialObjects() {
		if (isTutorialOn == false)
		{
			if (isSlowMo) SlowMo();
			if (!viewNormal) StartCoroutine(ToggleOtherSide());
			isTutorialOn = true;
			tutorialText.guiTexture.enabled = true;
			if (zoomedIn) StartCoroutine(Zoom());
			GUITutorialButton.guiTexture.texture = tutorialButtonActiveGUI;
			TutorialStep(tutorialStep);
		} else {
			isTutorialOn = false;
			tutorialText.guiTexture.enabled = false;
			TutorialArrow.guiTexture.enabled = false;
			TutorialArrowVertical.guiTexture.enabled = false;
			TutorialTap.guiTexture.enabled = false;
			GUITutorialButton.guiTexture.texture = tutorialButtonInactiveGUI;
			// The trigger and slide hints fade out, while the other hints are hidden at once.
			if (TutorialTrigger.guiTexture.enabled == true) StartCoroutine(FadeOut(TutorialTrigger));
			if (TutorialSlide.guiTexture.enabled == true) StartCoroutine(FadeOut(TutorialSlide));
		}
	}

	public void Calibrate() {
		audio.PlayOneShot(menuSound1);
		var baseVector = Input.acceleration;
		//I need to cache the camera target position here for the nav control
		cameraTargetTransform.localPosition = cameraTargetReturnPosition;
		// Storing the negated x reading makes the current device tilt count as zero in
		// FixedUpdate's aim input.
		sightsCalibrationVector.x = -baseVector.x;
	}
	
	public void CheckSightsView() {
		if (calibrateGUI.guiTexture.HitTest (fingerPos) && cameraHasFollowed == false && sightsViewActive == true) Calibrate();
		// Sights view can't be toggled while the camera follows a grenade, while the wick is
		// animating or burning, or while the cannon is exploded.
		if (ADSViewGUI.guiTexture.HitTest (fingerPos) && cameraHasFollowed == false && movingToSightsView == false && wickIsAnimating == false && wickIsBurning == false && cannonIsExploded == false) ToggleSightsView();
	}

	//This function is extremely complicated when it comes to swapping out objects, and changing the camera positions.
	//all of the objects are renderer.enabled values.
	//I was intending to parent and unparent the objects to the sightsCamera and the normalViewCamera depending on which was answer, but the animations and parentings resulted in the objects not responding to triggers.
	//this is a lot more simple, although the syntax is a lot more complicated.
	public void ToggleSightsView() {
		if (sightsViewActive == true) {
			ADSViewGUI.guiTexture.texture = ADSViewInactiveTexture;
			sightsViewActive = false;
			otherSideGUI.guiTexture.enabled = true;
			calibrateGUI.guiTexture.enabled = false;
			cameraControlScript.sightsViewActive = false;
			viewNormal = true;
			viewDifferentOffset = 0;
			gunFront.renderer.enabled = true;
			tripod.renderer.enabled = true;
			pivot.renderer.enabled = true;
			brace.renderer.enabled = true;
			chock1.renderer.enabled = true;
			chock2.renderer.enabled = true;
			// The normal wick and flame control only reappear if a wick is loaded or loading.
			if (wickIsReady || wickIsAnimating) wick.renderer.enabled = true;
			// Muzzle smoke that is still running moves over to the emitter of the view being
			// shown.
			if (muzzleSmokeSightsView.emit == true) {muzzleSmokeSightsView.emit = false; muzzleSmoke.emit = true;}
			pivotOtherSide.renderer.enabled = false;
			braceOtherSide.renderer.enabled = true;
			sightsView.renderer.enabled = false;
			sightsViewFront.renderer.enabled = false;
			sightsViewWick.renderer.enabled = false;
			sightsViewFlameControl.SetActiveRecursively(false);
			if (wickIsReady || wickIsAnimating) flameControlCollider.active = true;
			rammer.renderer.enabled = true;
			powderbag.renderer.enabled = true;
			cannonball.renderer.enabled = true;
			cannonAimOffset = 0;
			StartCoroutine(MoveCameraFromSightsView());
		}
		else
		{
			sightsViewActive = true;
			ADSViewGUI.guiTexture.texture = ADSViewActiveTexture;
			otherSideGUI.guiTexture.enabled = false;
			calibrateGUI.guiTexture.enabled = true;	
			cameraTargetTransform.localPosition = cameraTargetReturnPosition;
			cameraControlScript.sightsViewActive = true;
			// The calibration is taken from the tilt at the moment of entering. Only x is used for
			// aiming in FixedUpdate.
			sightsCalibrationVector = -Input.acceleration;
			sightsCalibrationVector.y = -Input.acceleration.y;
			StartCoroutine(MoveCameraToSightsView());
			if (isTutorialOn) ToggleTutorialObjects();
			gunFront.renderer.enabled = false;
			gunBack.renderer.enabled = false;
			tripod.renderer.enabled = false;
			tripodOtherSide.renderer.enabled = false;
			pivot.renderer.enabled = false;
			pivotOtherSide.renderer.enabled = false;
			brace.renderer.enabled = false;
			braceOtherSide.renderer.enabled = false;
			wick.renderer.enabled = false;
			chock1.renderer.enabled = false;
			chock2.renderer.enabled = false;
			cannonExploded.renderer.enabled = false;
			cannonExplodedOtherSide.renderer.enabled = false;
			cannonExplodedBack.renderer.enabled = false;
			cannonExplodedBackOtherSide.renderer.enabled = false;
			rammer.renderer.enabled = false;
			powderbag.renderer.enabled = false;
			cannonball.renderer.enabled = false;
			sightsView.renderer.enabled = true;
			sightsViewFront.renderer.enabled = true;
			if (wickIsReady || wickIsAnimating) sightsViewWick.renderer.enabled = true;
			if (muzzleSmoke.emit == true) {muzzleSmoke.emit = false; muzzleSmokeSightsView.emit = true;}
			if (wickIsReady || wickIsAnimating) sightsViewFlameControl.SetActiveRecursively(true);
			flameControlCollider.active = false;
		}
	}

	/// <summary>
	/// 48 lerp steps of about 0.016 s each, about 0.77 s at normal speed. FixedUpdate leaves the
	/// camera alone until movingToSightsView clears.
	/// </summary>
	public IEnumerator MoveCameraToSightsView() {
		movingToSightsView = true;
		// LoadWick can turn the normal wick on while this move is running, so it is hidden both
		// before and after the loop.
		wick.renderer.enabled = false;
		for (var i = 0; i < 48; i++)
		{
			cameraTransform.localPosition = Vector3.Lerp(cameraTransform.position, sightsViewCameraPosition, Time.deltaTime * smoothing);
			var cameraAngles = cameraTransform.localEulerAngles;
			var rangle = Mathf.Lerp(cameraTransform.localEulerAngles.y, 90, Time.deltaTime * smoothing);
			cameraAngles.y = rangle;
			cameraTransform.localEulerAngles = cameraAngles;
			yield return new WaitForSeconds(0.016f*slowMoFactor);
		}
		wick.renderer.enabled = false;
		movingToSightsView = false;
	}
	
	public IEnumerator MoveCameraFromSightsView() {
		movingToSightsView = true;
		sightsViewWick.renderer.enabled = false;
		// The rotation is zeroed first, so the lerp below only has to move the position.
		cameraTransform.localEulerAngles = new Vector3(0,0,0);
		for (var i = 0; i < 32; i++)
		{
			cameraTransform.localPosition = Vector3.Lerp(cameraTransform.position, originalCameraPosition, Time.deltaTime * smoothing);
			cameraTransform.localEulerAngles = Vector3.Lerp(cameraTransform.localEulerAngles, Vector3.zero, Time.deltaTime * smoothing);
			yield return new WaitForSeconds(0.016f*slowMoFactor);
		}
		cameraTransform.localEulerAngles = Vector3.zero;
		sightsViewWick.renderer.enabled = false;
		movingToSightsView = false;
	}

	//These are the coroutines that control the tutorial arrows and animations.
	//They modify the gui textures' positions.
	public IEnumerator AnimateArrow() {
		TutorialArrow.guiTexture.enabled = true;
		Transform arrowTransform = TutorialArrow.transform;
		
		// The loop runs while the tutorial stays on the same step. Leaving the step or turning the
		// tutorial off ends it and clears arrowAnimating.
		if (tutorialStep == 1) {
			arrowAnimating = true;
			while (tutorialStep == 1 && isTutorialOn == true) {
				var arrowPosition = arrowTransform.position;
				arrowPosition.x = Mathf.Lerp(arrowTransform.position.x, arrowDestination, Time.deltaTime * 4 / slowMoFactor);
				arrowTransform.position = arrowPosition;
				yield return new WaitForSeconds(0.016f);
			}
			arrowAnimating = false;
		}
		
		if (tutorialStep == 8) {
			arrowAnimating = true;
			while (tutorialStep == 8 && isTutorialOn == true) {
				var arrowPosition = arrowTransform.position;
				arrowPosition.x = Mathf.Lerp(arrowTransform.position.x, arrowDestination, Time.deltaTime * 4 / slowMoFactor);
				arrowTransform.position = arrowPosition;
				yield return new WaitForSeconds(0.016f);
			}
			arrowAnimating = false;
		}
	}
	
	public IEnumerator AnimateArrowVertical() {
		TutorialArrowVertical.guiTexture.enabled = true;
		Transform arrowTransformVertical = TutorialArrowVertical.transform;
		
		if (tutorialStep == 4) {
			arrowAnimatingVertical = true;
			while (tutorialStep == 4 && isTutorialOn == true) {
				var arrowPosition = arrowTransformVertical.position;
				arrowPosition.y = Mathf.Lerp(arrowTransformVertical.position.y, arrowDestinationVertical, Time.deltaTime * 4 / slowMoFactor);
				arrowTransformVertical.position = arrowPosition;
				yield return new WaitForSeconds(0.016f);
			}
			arrowAnimatingVertical = false;
		}
		
		if (tutorialStep == 5) {
			arrowAnimatingVertical = true;
			while (tutorialStep == 5 && isTutorialOn == true) {
				var arrowPosition = arrowTransformVertical.position;
				arrowPosition.y = Mathf.Lerp(arrowTransformVertical.position.y, arrowDestinationVertical, Time.deltaTime * 4 / slowMoFactor);
				arrowTransformVertical.position = arrowPosition;
				yield return new WaitForSeconds(0.016f);
			}
			arrowAnimatingVertical = false;
		}
	}


	//All clickable buttons have a Hittest, which registers whether the ray you cast (the autogenerated one from touching the screen) collides with the button or not.
	public void CheckFireButton() {
		if (GUIFireButton.guiTexture.HitTest (fingerPos)) {
			// currentTapReference is only refreshed outside the 0.11 s window after a release. A
			// quick re-tap inside that window keeps the previous reference.
			if (autoFireHold == false) currentTapReference = triggerTapReference;
			triggerHeldDown = true; //Part of the automatic firing function that's still in the test stages.
			GUIFireButton.guiTexture.texture = fireButtonActiveGUI;
			if (isBusy == false && isFiring == false) FireFromButton();
		}
	}

	/// <summary>
	/// Opens a 0.11 s window after each release.
	/// </summary>
	public IEnumerator AutoFireHold() {
		autoFireHold = true;
		yield return new WaitForSeconds(0.11f);
		autoFireHold = false;
	}

	//This is called by the FireButton
	public void FireFromButton() {
		if (isBusy == false && isFiring == false) {
			if (wickIsReady == true && wickIsBurning == false) //make sure the wick is ready and not burning
			{
				StartCoroutine(LightWick());
				// With one round left, the chamber is marked empty as the fuse is lit.
				if (ammo == 1) chambered = false; 
				StartCoroutine(triggerHold()); //This is a timer that prevents the player from spam-firing the gun.
			} else { 
				audio.PlayOneShot(emptyClick); //play an empty click
			}
		}
	}
  
  //This whole function is part of the wip automatic firing system.
	public IEnumerator ConstantFireTimer() {
		// About 0.27 s after a shot, firing repeats only if the finger hasn't been lifted since,
		// meaning the tap references still match.
		yield return new WaitForSeconds(0.26667f);
		//if tap reference and current tap reference are equal, CheckAutoFire
    if (triggerTapReference == currentTapReference) CheckAutoFire();
	}
  
	//And this function checks if the gun is chambered/ready, then fires the cannon.
	//This is all a lot more simple than the rest of the script
	public void CheckAutoFire() {
		if (triggerHeldDown == true && isFiring == false) {
			if (chambered == true) {
				FireGun();
				StartCoroutine(ConstantFireTimer());
				if (ammo == 1) {chambered = false; TutorialStep(2);}
			} else { 
				audio.PlayOneShot(emptyClick);
			}
		}
	}

	//The only part of the reload button that works is the one that disallows navigation when it is touched.
	public void CheckReloadButton() {
		// This is a fixed screen-pixel rectangle, x 378..454 and y 21..89. It doesn't scale with
		// the screen resolution.
		if (downX > 377 && downX < 455 && downY < 90 && downY > 20) cameraControlScript.SetNavigate (false);
	}

	public void Reload() {
	}

	public IEnumerator Bump() {
		// Bump refills ammo to 6. The animation played depends on whether the top lock is engaged.
		ammo = 6;
		audio.PlayOneShot(reload3);

		if (topLock == false)
		{
			gunBody.animation.Rewind("Bump");
			gunBody.animation.Play("Bump");
		} else {
			gunBody.animation.Rewind("BumpToplock");
			gunBody.animation.Play("BumpToplock");			
		}

		yield return new WaitForSeconds(0.3f);

	}

	//this checks the "colliders" which are all just regular collider boxes that have objects parented underneath to activate various aspects of the game.
	//the "tilt" option for the cannon, and the chock are the only animated slider/collider controls.
	public IEnumerator CheckColliders() {
		// The ray is 5 units long, so only controls within 5 units of the camera respond.
		if (isFiring == false)
		{	
			Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);
			RaycastHit hit;
			if (Physics.Raycast(ray, out hit, 5)) {
				// Trigger, rammer and loading controls are ignored while the cannon rebuilds after
				// an explosion. The chocks still work.
				if (cannonIsResetting == false)
				{
					if (hit.collider.name == "TriggerControl") {
						triggerHeldDown = true;
						cameraControlScript.SetNavigate (false);
						if (autoFireHold == false) currentTapReference = triggerTapReference;
						if (isBusy == false && isFiring == false) {
							if (wickIsReady == true && wickIsBurning == false)
							{
								StartCoroutine(LightWick());
								if (ammo == 1)  {chambered = false; TutorialStep(2);}
								// With unlimited ammo, a pending bump leaves the chamber empty
								// until the bump is done.
								if (unlimitedAmmo && needsBump) chambered = false;
								StartCoroutine(triggerHold());
							} else { 
								audio.PlayOneShot(emptyClick);
							}
						}
					}
					
					if (hit.collider.name == "RammerControl" && zoomedIn == false && rammerRamming == false) StartCoroutine(RamRammer());
					// The cap of 7 is checked when the control is tapped. The count only rises
					// about 1.4 to 1.7 s later, when the load animation finishes.
					if (hit.collider.name == "CannonballControl" && cannonballLoading == false &&  amountOfObjectsInCannon < 7) StartCoroutine(LoadCannonball());
					if (hit.collider.name == "PowderbagControl" && powderbagLoading == false && amountOfObjectsInCannon < 7) StartCoroutine(LoadPowderbag());
				}
					
				// chocksNotInUse counts pulled chocks: 0 for none, 1 for one, 2 for both. It
				// widens the downward tilt range in SlideTouch and the aim range in FixedUpdate.
				if (hit.collider.name == "ChockControl1" && chocksMoving == false)
				{
					// Chock 1 always comes out before chock 2 and goes back in after it. A tap on
					// chock 1 pulls it if in, reinserts it if chock 2 is still in, and otherwise
					// reinserts chock 2.
					if (chock1InPosition == true)
					{
						chocksMoving = true;
						chock1.animation.Play("ChockOut");
						// The state flags change only after the 0.5 s animation. chocksMoving
						// blocks other chock taps until then.
						yield return new WaitForSeconds(0.5f);
						chock1InPosition = false;
						chocksNotInUse = 1;
						chocksMoving = false;
					} else if (chock2InPosition == true)
					{
						chocksMoving = true;
						chock1.animation.Play("ChockIn");
						yield return new WaitForSeconds(0.5f);
						chock1InPosition = true;
						chocksNotInUse = 0;
						chocksMoving = false;
					} else
					{
						chocksMoving = true;
						chock2.animation.Play("ChockIn");
						yield return new WaitForSeconds(0.5f);
						chock2InPosition = true;
						chocksNotInUse = 1;
						chocksMoving = false;
					}
				}
				if (hit.collider.name == "ChockControl2" && chocksMoving == false)
				{
					// A tap on chock 2 takes out chock 1 first if it is still in, and only then
					// chock 2.
					if (chock2InPosition == true)
					{
						if (chock1InPosition == true)
						{
							chocksMoving = true;
							chock1.animation.Play("ChockOut");
							yield return new WaitForSeconds(0.5f);
							chock1InPosition = false;
							chocksNotInUse = 1;
							chocksMoving = false;
						} else
						{
							chocksMoving = true;
							chock2.animation.Play("ChockOut");
							yield return new WaitForSeconds(0.5f);
							chocksNotInUse = 2;
							chock2InPosition = false;
							chocksMoving = false;
						}
					} else
					{
						chocksMoving = true;
						chock2.animation.Play("ChockIn");
						yield return new WaitForSeconds(0.5f);
						chocksNotInUse = 1;
						chock2InPosition = true;
						chocksMoving = false;
					}
				}
			}
		}
	}

	public IEnumerator RamRammer()
	{
		// The load only counts as packed 1.6 s in, after the "Pack" stroke. rammerRamming keeps
		// the rammer from restarting until 1.95 s.
		rammerRamming = true;
		rammer.animation.Play("Pack");
		yield return new WaitForSeconds(0.8f);
		audio.PlayOneShot(rammingSound);
		yield return new WaitForSeconds(0.8f);
		RamObjectsInCannon();
		rammer.animation.Play("Drop");
		yield return new WaitForSeconds(0.35f);
		rammerRamming = false;
	}

	public IEnumerator LoadPowderbag()
	{
		// The bag is counted only 1.4 s after the tap. Tilting or firing before then doesn't see
		// it.
		powderbagLoading = true;
		powderbag.animation.Play("LoadAuto");
		if (tutorialStep == 1) TutorialStep(2);
		yield return new WaitForSeconds(1.1f);
		audio.PlayOneShot(loadPowderBagSound);
		yield return new WaitForSeconds(0.3f);
		powderbagsInCannon++;
		amountOfObjectsInCannon++;
		AddObjectToCannon("powderbag");
		powderbag.animation.Play("Appear");
		yield return new WaitForSeconds(0.3f);
		audio.PlayOneShot(newPowderbagSound);
		yield return new WaitForSeconds(0.2f);
		powderbagLoading = false;
	}

	public IEnumerator LoadCannonball()
	{
		cannonballLoading = true;
		cannonball.animation.Play("LoadAuto");
		// Loading a cannonball first jumps the tutorial to step 5 and records that, so unloading
		// the powder later returns to step 5.
		if (tutorialStep == 2) TutorialStep(3); else if (tutorialStep == 1) {cannonballLoadedFirst = true; TutorialStep(5);}
		yield return new WaitForSeconds(1.3f);
		audio.PlayOneShot(loadCannonballSound);
		yield return new WaitForSeconds(0.4f);
		cannonballsInCannon++;
		amountOfObjectsInCannon++;
		AddObjectToCannon("cannonball");
		cannonball.animation.Play("Appear");
		yield return new WaitForSeconds(0.15f);
		audio.PlayOneShot(newCannonballSound);
		yield return new WaitForSeconds(0.8f);
		cannonballLoading = false;
	}

	/// <summary>
	/// Writes the item into the first slot holding "none". The array must be filled with "none" for
	/// this to work. If no slot is free, nothing is written.
	/// </summary>
	public void AddObjectToCannon(string item) {
		var arrayValue = 0;
		foreach (string spot in objectsInCannon)
		{
			if (spot == "none")
			{
				objectsInCannon[arrayValue] = item;
				break;
			}
			arrayValue++;
		}
	}
	
	/// <summary>
	/// Every powderbag or cannonball in any slot becomes packed by one ramming.
	/// </summary>
	public void RamObjectsInCannon() {
		foreach (string spot in objectsInCannon)
		{
			if (spot != "none")
			{
				if (spot == "powderbag") powderIsPacked = true;
				if (spot == "cannonball") cannonballIsPacked = true;
			}
		}
		// The wick only loads when slot 0 is a powderbag, so the powder has to be the first item
		// loaded.
		if (powderIsPacked == true && objectsInCannon[0] == "powderbag") StartCoroutine(LoadWick()); 
	}

	public IEnumerator LoadWick()
	{
		// chambered is set even if the wick is already ready or loading. The animation below only
		// runs once at a time.
		chambered = true;
		if (wickIsReady == false && wickIsAnimating == false)
		{
			wickIsAnimating = true;
			// The wick is shown in whichever view is active or being moved to, so the ready wick
			// appears where the player will see it.
			if (sightsViewActive || movingToSightsView)
			{
				wick.renderer.enabled = false;
				sightsViewWick.renderer.enabled = true;
				sightsViewFlameControl.SetActiveRecursively(true);
			} else {
				wick.renderer.enabled = true;
				sightsViewWick.renderer.enabled = false;
				flameControlCollider.active = true;
			}
			wick.animation.Play("LoadAuto");
			sightsView.animation.Play("LoadAuto");
			// wickIsReady becomes true only after this 0.5 s, so firing is refused until then.
			yield return new WaitForSeconds(0.5f);
			
			wickIsAnimating = false;
			wickIsReady = true;
			if (tutorialStep == 3) TutorialStep(4);
		}
	}

	//FIRING
	public void FireGun() {
		firstGrenadeMade = false;
		if (isTutorialOn == true && firstBulletFired == false) { firstBulletFired = false; StartCoroutine(FadeOut(TutorialTrigger)); }
		if (ammo == 0) TutorialStep(2);
		
		gunBody.animation.Rewind("Fire");
		gunBody.animation.Play("Fire");
		
		tripod.animation.Rewind("Fire");
		tripod.animation.Play("Fire");
		
		if (sightsViewActive) StartCoroutine(RecoilCannonTarget());
		
		// Four or more powderbags together with at least one cannonball burst the cannon.
		// Otherwise the blast emits 2 particles per bag, so 3 bags give 6.
		if (powderbagsInCannon >= 4)
		{
			if (cannonballsInCannon >= 1) {
				cannonIsExploded = true;
				CannonExplode();
			} else {
				PowderExplosion(powderbagsInCannon * 2);
			}
		} else {
			PowderExplosion(powderbagsInCannon * 2);
		}

		StartCoroutine(triggerHold());

		//While the powderbags simply create a larger blast radius, the cannonballs actually get fired from the cannon
		if (cannonIsExploded == false)
		{
			if (cannonballsInCannon != 0)
			{
				for (var i = cannonballsInCannon; i > 0; i--) StartCoroutine(FireGrenade());
			}
		}
		UpdateClip();
		Flash();
		//and then reset all of them to none
		for (var spot = 0; spot < objectsInCannon.Length; spot++) objectsInCannon[spot] = "none";
		amountOfObjectsInCannon = 0;
		cannonballsInCannon = 0;
		powderbagsInCannon = 0;
		chambered = false;
		powderIsPacked = false;
		cannonballIsPacked = false;
		wickIsReady = false;
		wickIsBurning = false;
		fuseParticles.emit = false;
		fuseParticlesSightsView.emit = false;
		wick.renderer.enabled = false;
		sightsViewWick.renderer.enabled = false;
		TutorialStep(1);
		// Unlimited ammo refills the dummy load right after the cannon empties.
		if (unlimitedAmmo)
		{
			chambered = true;
			this.objectsInCannon[0] = "powderbag";
			this.objectsInCannon[1] = "cannonball";
			amountOfObjectsInCannon = 2;
			powderbagsInCannon = 1;
			cannonballsInCannon = 1;
			cannonballIsPacked = true;
			powderIsPacked = true;
			StartCoroutine(LoadWick());
			
		}
	}

	public IEnumerator RecoilCannonTarget() {
		// Random.Range on ints excludes the upper bound, so this gives 0..10. Values 7..10, 4 of
		// 11, raise the aim and the rest lower it.
		var randomDecider = Random.Range(0, 11);
		// Once the offset passes 4 steps either way, which is ±0.36 at 0.09 per step, the next
		// shot always moves back toward center.
		if (cannonAimOffset > 4 * cannonAimOffsetAmount) randomDecider = 2;
		if (cannonAimOffset < -4 * cannonAimOffsetAmount) randomDecider = 8;
		if (randomDecider > 6) cannonAimOffset += cannonAimOffsetAmount; else cannonAimOffset -= cannonAimOffsetAmount;
		
		// Six frames ease the target toward the new offset, without fully reaching it.
		for (var i = 0; i < 6; i++)
		{
			var targetPosition = cameraTargetTransform.localPosition;
			targetPosition.z = Mathf.Lerp(cameraTargetTransform.localPosition.z, cannonTargetOriginalLocalPosition.z + cannonAimOffset, Time.deltaTime * 5 / slowMoFactor);
			cameraTargetTransform.localPosition = targetPosition;
			yield return null;
		}
	}

	public void CannonExplode() {
		if (sightsViewActive) ToggleSightsView();
		// Moving the smoke to -3.02 keeps it clear of the broken cone. ResetCannon moves it back
		// to -3.92.
		float offsetAmount = -3.02f;
		var smokePosition = muzzleSmoke.transform.localPosition;
		smokePosition.x = offsetAmount;
		muzzleSmoke.transform.localPosition = smokePosition;
		//"the smoke is offset because the cone of the cannon results in an obstructed view of the smoke.  This way, it appears that the cannon doesn't burn through the smoke"
		cannonExplosionParticle.Emit(10);
		
		//then we enable the exploded cannon and restrict the regular cannon
		if (viewNormal == true) {
			gunBody.renderer.enabled = false;
			cannonExploded.renderer.enabled = true;
			cannonExplodedBack.renderer.enabled = true;
		} else {
			gunBack.renderer.enabled = false;
			cannonExplodedOtherSide.renderer.enabled = true;
			cannonExplodedBackOtherSide.renderer.enabled = true;
		}
		StartCoroutine(ResetCannon());
	}

	public void PowderExplosion(int amount) {
		cannonExplosionParticle.Emit(amount);
	}

	/// <summary>
	/// The three cannonResetTime entries time the rebuild: the wait before "TubeOut", then before
	/// the whole cannon reappears, then before the tripod closes. The array needs at least 3
	/// entries.
	/// </summary>
	public IEnumerator ResetCannon() {
		cannonIsResetting = true;
		yield return new WaitForSeconds(cannonResetTime[0]);
		gunBody.animation.Play("TubeOut");
		tripod.animation.Play("Open");
		yield return new WaitForSeconds(cannonResetTime[1]);
		if (viewNormal == true) {
			gunBody.renderer.enabled = true;
			cannonExploded.renderer.enabled = false;
			cannonExplodedBack.renderer.enabled = false;
		} else {
			gunBack.renderer.enabled = true;
			cannonExplodedOtherSide.renderer.enabled = false;
			cannonExplodedBackOtherSide.renderer.enabled = false;
		}
		muzzleSmoke.emit = false;
		muzzleSmoke.maxEmission = 10;
		float offsetAmount = -3.92f;
		var smokePosition = muzzleSmoke.transform.localPosition;
		smokePosition.x = offsetAmount;
		muzzleSmoke.transform.localPosition = smokePosition;
		gunBody.animation.Play("TubeIn");
		yield return new WaitForSeconds(cannonResetTime[2]);
		tripod.animation.Play("Close");
		// cannonIsResetting and cannonIsExploded clear only at the end, so controls stay locked
		// for the full rebuild.
		cannonIsResetting = false;
		cannonIsExploded = false;
		if (unlimitedAmmo)
		{
			chambered = true;
			this.objectsInCannon[0] = "powderbag";
			this.objectsInCannon[1] = "cannonball";
			amountOfObjectsInCannon = 2;
			powderbagsInCannon = 1;
			cannonballsInCannon = 1;
			cannonballIsPacked = true;
			powderIsPacked = true;
			StartCoroutine(LoadWick());
			
		}
	}

	//Here we calculate the vectors for multiple grenades to shoot upwards, and to the left or right
	public IEnumerator FireGrenade() {
		grenadeLaunched = true;
		//Here we make the variable that is used for instantiating the actual grenade object.
		GameObject grenade;

		if (sightsViewActive)
		{
			// In sights view the bolt leaves from the sights model plus sightsViewBoltOffset, not
			// from the gun's launch point.
			grenade = (GameObject)Instantiate(FireGrenadePrefab, sightsView.transform.position + sightsViewBoltOffset, Quaternion.identity);
		} else {
			grenade = (GameObject)Instantiate(FireGrenadePrefab, fireGrenadeParent.position, fireGrenadeParent.rotation);
		}

		//and my grenade collider
		SphereCollider grenadeCollider = grenade.GetComponent<SphereCollider>();
		// Blast radius grows with the bags loaded: 1.5 + 0.15 per bag, so 3 bags give 1.95. With 0
		// or 1 bag the prefab radius is kept.
		if (powderbagsInCannon > 1) grenadeCollider.radius = 1.5f + powderbagsInCannon * 0.15f;
		//We need to disable the audio if this isn't the first grenade we fire, otherwise we get an awful echo
		if (firstGrenadeMade)
		{
			grenade.SendMessage("DisableAudio", SendMessageOptions.DontRequireReceiver);
		} else {
			firstGrenadeMade = true;
		}

		//set the parent to something nondescript
		grenade.transform.parent = fireGrenadeParent;

		//slight individual randomness
		var randomVelocityMultiplier = Random.Range(1.0f, 1.15f);
		var randomHeightMultiplier = Random.Range(-1.0f, 2.6f);
		var randomSideMultiplier = Random.Range(-1.8f, 1.8f);
		// In sights view the shot follows the aim alone, with no random height.
		if (sightsViewActive) randomHeightMultiplier = 1.0f;
		//here we calculate the vector to fire
		if (sightsViewActive)
		{
			Vector3 forceDirection;
			// The force points from the bolt's start toward the camera target, lowered by 0.225.
			forceDirection = -(sightsView.transform.position + sightsViewBoltOffset - cameraTargetTransform.position + new Vector3(0, -0.225f,0));
			forceDirection.Normalize();
			grenade.transform.localEulerAngles = new Vector3(0,0,90.5f - cameraTransform.localEulerAngles.y);
			// Forces are doubled in slow motion. AddForce works over one scaled fixed step, so
			// without that the launch would be weaker.
			if (isSlowMo == false) grenade.rigidbody.AddForce(500.0f * forceDirection); else grenade.rigidbody.AddForce(1000.0f * forceDirection);
		} else {
			// In normal view the shot goes mainly along +x with a random height of -10..26 and a
			// random side of -18..18 at normal speed.
			if (isSlowMo == false) grenade.rigidbody.AddForce(new Vector3(250 * randomVelocityMultiplier, randomHeightMultiplier * 10, randomSideMultiplier * 10)); else grenade.rigidbody.AddForce(new Vector3(500 * randomVelocityMultiplier, randomHeightMultiplier * 20, randomSideMultiplier * 20));
		}
		//this code here activates the camera following, and it checks to make sure that it isn't called if it is already following
		if (followingGrenade && !zoomedIn) {
			// Following a grenade drops sights view on the spot, restoring the side's model pieces
			// without the camera move that ToggleSightsView runs.
			if (sightsViewActive)
			{
				sightsViewActive = false;
				ADSViewGUI.guiTexture.texture = ADSViewInactiveTexture;
				sightsView.renderer.enabled = false;
				sightsViewFront.renderer.enabled = false;
				if (viewNormal == true) { gunFront.renderer.enabled = true; tripod.renderer.enabled = true; tripodOtherSide.renderer.enabled = false; braceOtherSide.renderer.enabled = false; brace.renderer.enabled = true;  pivotOtherSide.renderer.enabled = false; pivot.renderer.enabled = true; } else { gunBack.renderer.enabled = true; tripod.renderer.enabled = false; tripodOtherSide.renderer.enabled = true; braceOtherSide.renderer.enabled = true; brace.renderer.enabled = false; pivotOtherSide.renderer.enabled = true; pivot.renderer.enabled = false; }
				chock1.renderer.enabled = true;
				chock2.renderer.enabled = true;
				rammer.renderer.enabled = true;
				powderbag.renderer.enabled = true;
				cannonball.renderer.enabled = true;
				calibrateGUI.guiTexture.enabled = false;
				otherSideGUI.guiTexture.enabled = true;
			}

			sightsViewFlameControl.SetActiveRecursively(false);
			cameraHasFollowed = true;
			//and we enable the camera to follow from a distance
			if (viewNormal == true)
			{
				grenadeFollowOffset = 1.188f;
				mainCamera.transform.localEulerAngles = new Vector3(0, 58, 0);
			} else {
				grenadeFollowOffset = 1.188f;
				mainCamera.transform.localEulerAngles = new Vector3(0, 120, 0);
			}
		}
		// grenadeLaunched stays true for 1 s, which is the window in which turning follow mode on
		// still follows this shot.
		yield return new WaitForSeconds(1);
		grenadeLaunched = false;
	}

	//SHELL EJECTION
	public IEnumerator EjectShell(bool isCannonball) {
		GameObject ejectedShell;

		if (isCannonball)
		{
			ejectedShell = (GameObject)Instantiate(physicsShellPrefab, shellEjectParent.transform.position, shellEjectParent.transform.rotation);
		} else {
			ejectedShell = (GameObject)Instantiate(physicsShellPrefab2, shellEjectParent.transform.position, shellEjectParent.transform.rotation);
		}

		// Slow motion doubles the forward kick for the same reason as the grenade force. The
		// random sideways push and spin are not doubled.
		if (isSlowMo == false) {
			// Kick the bullet forward and rotate them
			ejectedShell.rigidbody.AddForce(ejectedShell.transform.TransformDirection(Vector3.forward) * ejectionSpeed * ejectionBooster + new Vector3(Random.Range(-randomEjectOffset, randomEjectOffset),0,0));
			ejectedShell.rigidbody.AddTorque(0,0, Random.Range(-rotationMultiplier  * ejectionBooster,0) + randomEjectRotationOffset);
		} else {
			ejectedShell.rigidbody.AddForce(ejectedShell.transform.TransformDirection(Vector3.forward) * 2 * ejectionSpeed * ejectionBooster + new Vector3(Random.Range(-randomEjectOffset, randomEjectOffset),0,0));
			ejectedShell.rigidbody.AddTorque(0,0, Random.Range(-rotationMultiplier * ejectionBooster,0) + randomEjectRotationOffset);
		}
		ejectedShell.transform.parent = ejectShellParent;
		yield return new WaitForSeconds(Random.Range(0.8f, 1.4f));
	}

	public void UpdateClip() {
	}

	public void Flash() {
		//no gun smoke if silenced.
		if (silenced)
		{
			audio.PlayOneShot(silencedGunShot);
		} else {
			//here we utilize the "newMuzzleFlash" animating mesh
			if (sightsViewActive == false) {
				newMuzzleFlash.active = true;
				newMuzzleAnimationScript.animationIndex = 0;
			}
			StartCoroutine(MuzzleSmoke());
			ExplosiveSmoke();
			// An exploding shot plays through the pooled soundMaker sources, cycling through them
			// in order. Ordinary shots use PlayOneShot on this object's source.
			if (cannonIsExploded == true)
			{
				soundMaker[soundEmitter].Stop();
				soundMaker[soundEmitter].Play();
			} else {
				audio.PlayOneShot(cannonExplosionSound);
			}
			soundEmitter++;
			// The index advances on every unsilenced shot, wrapping to 0 at the end of soundMaker.
			if (soundEmitter == soundMaker.Length) soundEmitter = 0;
		}
	}

	public void ExplosiveSmoke() {
		if (sightsViewActive == false) explosiveSmoke.Emit(8); else explosiveSmokeSightsView.Emit(8);
	}

	//in order to fake animating the smoke, we have to lower the maxEmission over time between shots.
	public IEnumerator MuzzleSmoke() {
		if (sightsViewActive == false) {
			muzzleSmoke.emit = true;
			yield return new WaitForSeconds(3.0f);
			muzzleSmoke.maxEmission = 8;
			yield return new WaitForSeconds(1);
			muzzleSmoke.maxEmission = 5;
			yield return new WaitForSeconds(1);
			muzzleSmoke.maxEmission = 2;
			yield return new WaitForSeconds(3);
			muzzleSmoke.maxEmission = 1;
			yield return new WaitForSeconds(2);
			// Both emitters are stopped, since sights view may have moved the smoke to the other
			// one in the meantime.
			muzzleSmoke.emit = false; muzzleSmokeSightsView.emit = false;
			muzzleSmoke.maxEmission = 10;
		} else {
			muzzleSmokeSightsView.emit = true;
			yield return new WaitForSeconds(3.0f);
			muzzleSmokeSightsView.maxEmission = 8;
			yield return new WaitForSeconds(1);
			muzzleSmokeSightsView.maxEmission = 5;
			yield return new WaitForSeconds(1);
			muzzleSmokeSightsView.maxEmission = 2;
			yield return new WaitForSeconds(3);
			muzzleSmokeSightsView.maxEmission = 1;
			yield return new WaitForSeconds(2);
			muzzleSmokeSightsView.emit = false; muzzleSmoke.emit = false;
			muzzleSmokeSightsView.maxEmission = 10;
		}
	}

	public void EjectBullet() {
	}

	//To prevent firing too fast, we utilize a timer.
	public IEnumerator triggerHold() {
		// isFiring blocks every fire path for 0.2 s.
		isFiring = true;
		yield return new WaitForSeconds(0.2f);
		isFiring = false;
	}


	//This handles the sliding touches on the tilt, chock and flame controls.
	public IEnumerator SlideTouch() {
		//again, we need to cast a ray and we find out if it collides with the appropriate object
		Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);
		RaycastHit hit;
			if (Physics.Raycast(ray, out hit, 5)) {
			if (hit.collider.name == "TiltControl" || hit.collider.name == "ChockControl1" || hit.collider.name == "ChockControl2") {
				// Tilting is blocked while zoomed in, switching sides, ramming, loading or
				// exploded.
				if (zoomedIn == false && movingToOtherSide == false && rammerRamming == false && cannonballLoading == false && powderbagLoading == false && cannonIsExploded == false) {
			//first if we haven't touched before, we cache the start of our swipe
					if (tiltControlTouched == false) {
						tiltControlOriginalPosition = hit.point.y;
						tiltControlTouched = true;
					}
					tiltControlCurrentPosition = hit.point.y;
					tiltControlOffset = tiltControlCurrentPosition - tiltControlOriginalPosition;
					// A drag of 0.1 units becomes 12.5 degrees. The tilt is applied only inside
					// the allowed range, so outside it the cannon holds its last angle.
					tiltControlAdjustedOffset = tiltControlOffset * 125;
					// The lower limit is -5 degrees per pulled chock: 0, -5 or -10. The upper
					// limit is always 30.
					if (tiltControlAdjustedOffset > chocksNotInUse * -5 && tiltControlAdjustedOffset < 30) {
						var tiltAngle = tiltControlAdjustedOffset;
						var bodyAngles = gunBodyTransform.localEulerAngles;
						bodyAngles.z = tiltAngle;
						gunBodyTransform.localEulerAngles = bodyAngles;
					}
					// Past 15 degrees, the most recently loaded object falls out first. One object
					// drops per 0.6 s while the tilt is held.
					if (tiltControlAdjustedOffset > 15 && droppingObjects == false && amountOfObjectsInCannon > 0) {
						if (objectsInCannon[amountOfObjectsInCannon -1] == "cannonball") {
							droppingObjects = true;
							objectsInCannon[amountOfObjectsInCannon - 1] = "none";
							cannonballsInCannon--;
							amountOfObjectsInCannon--;
							StartCoroutine(EjectShell(true));
							// Tutorial steps fall back to match what is still loaded. With powder
							// packed and the cannonballs gone, the tutorial returns to step 2.
							if (cannonballsInCannon == 0) {if (powderIsPacked) TutorialStep(2); else TutorialStep(1); cannonballIsPacked = false; cannonballLoadedFirst = false;}
							yield return new WaitForSeconds(0.6f);
							droppingObjects = false;
						} else if (objectsInCannon[amountOfObjectsInCannon - 1] == "powderbag") {
							droppingObjects = true;
							objectsInCannon[amountOfObjectsInCannon - 1] = "none";
							powderbagsInCannon--;
							amountOfObjectsInCannon--;
							StartCoroutine(EjectShell(false));
							// Once the last bag is out, powderIsPacked is cleared, so a burning
							// fuse won't fire.
							if (powderbagsInCannon == 0) {if (cannonballLoadedFirst) TutorialStep(5); else TutorialStep(1); powderIsPacked = false;}
							yield return new WaitForSeconds(0.6f);
							droppingObjects = false;
						}
					}
				}
			}
	
			if (hit.collider.name == "FlameControl" || hit.collider.name == "FlameIgniteCollider") {
				if (wickIsReady == true && movingToOtherSide == false && movingToSightsView == false) {
					if (flameTouched == false) {
						flameTouched = true;
						// The finger flame is placed at the touch as it starts, so it doesn't
						// appear at its old position for a frame.
						fingerFlameTransform.position = hit.point;
						fingerFlame.emit = true;
					}
					fingerFlameTransform.position = hit.point;
					if (wickIsBurning == false) if (sightsViewActive == false) { 
						// In normal view only touches inside this box on the flame control, x
						// -0.3..-0.2 and y 0.5..0.6, light the wick. In sights view any hit on
						// FlameIgniteCollider lights it.
						if ( hit.point.x < -0.2f && hit.point.x > -0.3f && hit.point.y < 0.6f && hit.point.y > 0.5f ) {
							StartCoroutine(LightWick());
						}
					} else if (hit.collider.name == "FlameIgniteCollider") {
						StartCoroutine(LightWick());
					}
				}
			}
		}
	}

	/// <summary>
	/// The fuse burns 1.5 s. The cannon fires only if powder is still packed then, so unloading
	/// during the burn leaves it unfired.
	/// </summary>
	public IEnumerator LightWick() {
		wickIsBurning = true;
		audio.PlayOneShot(fuseBurn);
		wick.animation.Play("Burn");
		sightsView.animation.Play("Burn");
		if (sightsViewActive == true) fuseParticlesSightsView.emit = true; else fuseParticles.emit = true; 
		yield return new WaitForSeconds(1.5f);
		fuseParticles.emit = false;
		fuseParticlesSightsView.emit = false;
		if (powderIsPacked == true) {
			FireGun();
		} else {
			wickIsBurning = false;
			wickIsReady = false;

			//if unlimited ammo, load dummy ammo.
			if (unlimitedAmmo)
			{
				chambered = true;
				this.objectsInCannon[0] = "powderbag";
				this.objectsInCannon[1] = "cannonball";
				amountOfObjectsInCannon = 2;
				powderbagsInCannon = 1;
				cannonballsInCannon = 1;
				cannonballIsPacked = true;
				powderIsPacked = true;
				StartCoroutine(LoadWick());
				
			}
		}
	}

	/// <summary>
	/// The step number is stored even while the tutorial is off, so the right hint shows when it is
	/// turned on. Hints only move while it is on and on the normal side.
	/// </summary>
	public void TutorialStep(int newStep) {
		tutorialStep = newStep;
		switch (tutorialStep) {
		case 1:
			tutorialText.guiTexture.texture = tutorialStep1;
			// The tap marker is placed in screen units (0..1).
			if (viewNormal == true) TutorialTap.transform.position = new Vector3(0.7067603f, 0.1495366f, 1);
			if (!isTutorialOn) break;
			if (viewNormal == false) break;
			if (TutorialArrowVertical.guiTexture.enabled == true )StartCoroutine(FadeOut(TutorialArrowVertical));
			if (!TutorialTap.guiTexture.enabled)StartCoroutine(FadeIn(TutorialTap));
			break;
		case 2:
			tutorialText.guiTexture.texture = tutorialStep2;
			if (viewNormal == true) TutorialTap.transform.position = new Vector3(0.8151167f, 0.1585663f, 1);
			if (!isTutorialOn) break;
			if (viewNormal == false) break;
			if (TutorialArrowVertical.guiTexture.enabled == true )StartCoroutine(FadeOut(TutorialArrowVertical));
			if (!TutorialTap.guiTexture.enabled)StartCoroutine(FadeIn(TutorialTap));
			break;
		case 3:
			tutorialText.guiTexture.texture = tutorialStep3;
			if (viewNormal == true) TutorialTap.transform.position = new Vector3(0.07829322f, 0.2452514f, 1);
			if (!isTutorialOn) break;
			if (viewNormal == false) break;
			if (TutorialArrowVertical.guiTexture.enabled == true )StartCoroutine(FadeOut(TutorialArrowVertical));
			if (!TutorialTap.guiTexture.enabled)StartCoroutine(FadeIn(TutorialTap));
			break;
		case 4:
			tutorialText.guiTexture.texture = tutorialStep4;
			if (viewNormal == true) TutorialTap.transform.position = new Vector3(0.2072851f, 0.8484376f, 1);
			if (!isTutorialOn) break;
			if (viewNormal == false) break;
			if (TutorialArrowVertical.guiTexture.enabled == true )StartCoroutine(FadeOut(TutorialArrowVertical));
			if (!TutorialTap.guiTexture.enabled)StartCoroutine(FadeIn(TutorialTap));
			break;
		case 5:
			tutorialText.guiTexture.texture = tutorialStep5;
			// Step 5 shows an arrow sliding from 0.556 to 0.787 in screen height instead of a tap
			// marker.
			if (viewNormal == true) { TutorialArrowVertical.transform.position = new Vector3(0.1709623f, 0.5555071f, 1); arrowDestinationVertical = 0.7866673f; }
			if (!isTutorialOn) break;
			if (viewNormal == false) break;
			if (TutorialTap.guiTexture.enabled == true )StartCoroutine(FadeOut(TutorialTap));
			//To animate an arrow, we use a different coroutine than just fading it in.
			TutorialArrowVertical.guiTexture.enabled = true;
			if (!arrowAnimatingVertical) StartCoroutine(AnimateArrowVertical());
			break;
		}
	}
	
	public IEnumerator FadeIn(GUITexture fadeIn) {
		var color = fadeIn.color;
		color.a = 0.0f;
		fadeIn.color = color;
		fadeIn.guiTexture.enabled = true;
		// 20 frames of 0.025 take the alpha from 0 to 0.5, which is the hints' full visibility.
		for (var i = 0.0f; i < 0.5f; i += 0.025f)
		{
			color = fadeIn.color;
			color.a = i;
			fadeIn.color = color;
			yield return null;
		}
		color = fadeIn.color;
		color.a = 0.5f;
		fadeIn.color = color;
	}
	
	public IEnumerator FadeOut(GUITexture fadeOut) {
		Color color;
		for (var i = 0.5f; i > 0.0f; i -= 0.025f)
		{
			color = fadeOut.color;
			color.a = i;
			fadeOut.color = color;
			yield return null;
		}
		// After hiding, the alpha is set back to 0.5, so a hint that is later simply enabled shows
		// at normal strength.
		fadeOut.guiTexture.enabled = false;
		color = fadeOut.color;
		color.a = 0.50f;
		fadeOut.color = color;
	}

	public void Main() {
		cameraControlScript = mainCamera.GetComponent<CannonCameraControl>();
		newMuzzleAnimationScript = newMuzzleFlash.GetComponent<AnimatedTextureUV>();
		newMuzzleFlash.active = false;
	}
}
