/*
 * Runs an interactive rifle simulator scene, turning taps, drags and device shakes into firing,
 * bolt pulls, magazine swaps, grenade launches and accessory changes, and keeping models, sounds
 * and on-screen indicators in step. Update is the hub: each frame it eases the camera toward
 * offsets that other methods set, then on press, release and hold it dispatches to the Check
 * methods according to which menu is open. Those methods start coroutines for timed animations.
 * Shared flags such as ammo, chambered, isBusy, isFiring, viewNormal and slowMoFactor are read and
 * written across all of them, so a running coroutine can see state changed by another.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Holds the scene references and state in public fields, most of them set in the Inspector. Awake
/// and Main overwrite some of those fields by lookup at runtime, so Inspector values for them are
/// replaced.
/// </summary>
[System.Serializable]
public class G36CConstructor : MonoBehaviour {



	
	#region Simulator Robot
	
	#region Simulator Objects
	
	//main gun gameobjects
	public GameObject gunBody;
	public GameObject knife;
	public GameObject innerBarrel;
	public GameObject grenade;
	public GameObject grenadeReverse;
	public GameObject explosion;
	public GameObject flash;
	public GameObject laserBeam;
	/// <summary>
	/// Fields ending in OtherSide are the mirrored models shown when viewNormal is false.
	/// ToggleOtherSide swaps the renderers of each pair, and toggles such as ToggleGrip and
	/// ToggleScope pick the pair member by viewNormal.
	/// </summary>
	public GameObject laserBeamOtherSide;
	public GameObject barrel;
	public GameObject stockExtended;
	public GameObject stockFolded;
	/// <summary>
	/// Intermediate stock poses shown one at a time. CollapseStock walks them forward and
	/// ExtendStock walks from index 3 down to 0, so each array needs at least four entries.
	/// </summary>
	public GameObject[] stockFrames;
	public GameObject stockExtendedOtherSide;
	public GameObject stockFoldedOtherSide;
	public GameObject[] stockFramesOtherSide;
	public GameObject magazineParent;
	/// <summary>
	/// Shown on top of the seated magazine. Reload, GetNewAmmo and the mag release hide it during a
	/// swap, and ShowMagazineBlackOut restores it on the side in view.
	/// </summary>
	public GameObject magazineBlackOutTop;
	public GameObject magazineBlackOutTopOtherSide;
	public GameObject torch;
	public GameObject torchShadow;
	public GameObject sightsRedDot;
	public GameObject sightsRedDotOtherSide;
	public GameObject sightsMultiScope;
	public GameObject sightsMultiScopeOtherSide;
	public GameObject magRelease;
	public GameObject magReleaseOtherSide;
	public GameObject grip;
	public GameObject gripOtherSide;
	public GameObject slide;
	public GameObject slideOtherSide;
	public GameObject bolt;
	public GameObject boltShadow;
	public GameObject handleForward;
	public GameObject handleSideways;
	public GameObject handleForwardOtherSide;
	public GameObject handleSidewaysOtherSide;
	public GameObject fireSelect;
	public GameObject fireSelectOtherSide;
	public GameObject fireSelectShadow;
	public GameObject gunBodyShadow;
	/// <summary>
	/// Enabled by Flash on each unsilenced shot, with the animation script's index reset to 0 so
	/// the flash sprite restarts from its first frame.
	/// </summary>
	public GameObject newMuzzleFlash;
	/// <summary>
	/// The magazine model. cacheReturnPosition takes its transform as ammoTransform, and its
	/// animation component plays the ammoN count clips, the reload clips and InsertClip.
	/// </summary>
	public GameObject clipFull;
	public GameObject magazineOtherSide;
	public GameObject trigger;
	public GameObject triggerOtherSide;
	public GameObject suppressor;
	public GameObject suppressorOtherSide;
	public GameObject ironSights;
	public GameObject grenadeSlide;
	public GameObject gunBack;
	public GameObject grenadeSlideOtherSide;
	public GameObject fireModeSwitch;
	public GameObject fireModeSwitchOtherSide;
	public GameObject chamberFront;
	public GameObject chamberFrontOtherSide;
	public GameObject grenadeLauncher;
	public GameObject grenadeLauncherOtherSide;
	public GameObject grenadeSights;
	public GameObject grenadeSightsOtherSide;
	public GameObject laser;
	public GameObject laserOtherSide;
	public GameObject torchGlow;
	public GameObject torchGlowOtherSide;
	public GameObject magazineBullet;
	
	/// <summary>
	/// Reparented under the magazine in cacheReturnPosition, so the MagazineControl hit area
	/// travels with the magazine while it is dragged or falls.
	/// </summary>
	public GameObject magazineCollider;
	/// <summary>
	/// Enlarged to 0.3 by 0.3 while the magazine is dragged so the finger keeps hitting it. It is
	/// set back to 0.09 by 0.12 on release.
	/// </summary>
	public BoxCollider magazineBoxCollider;
	/// <summary>
	/// Parent of the other touch colliders. SlideTouch deactivates it for a whole magazine drag so
	/// raycasts cannot land on another control, and every release reactivates it.
	/// </summary>
	public GameObject otherColliders;
	public GameObject slideColliderControl;
	public GameObject grenadeSlideControlCollider;	
	public Transform GrenadeSlideTransform;
	
	public Camera mainCamera;
	/// <summary>
	/// Screen position of the current press, stored in Update before any Check method runs. All
	/// GUITexture hit tests use it, so every check sees where the press began.
	/// </summary>
	private Vector3 fingerPos = default(Vector3);
	
	//Simulator states and utlities
	public bool firstTouch = false;
	/// <summary>
	/// Set by the settings tab inside the accessories menu so that ToggleSettings switches to the
	/// settings panel instead of closing the menu. ToggleSettings clears it again.
	/// </summary>
	public bool backToSettings = false;
	/// <summary>
	/// True while the accessories menu shows the rail picker and false while the toggles of one
	/// rail are shown. Update uses it to choose which checks run.
	/// </summary>
	public bool isRailMenu = false;
	/// <summary>
	/// The AccessoriesXRail methods each set one of these three rail flags. CheckAccessoriesBack
	/// and ToggleSettings clear all three together.
	/// </summary>
	public bool topRailActive = false;
	public bool midRailActive = false;
	public bool botRailActive = false;
	
	
	//Menu states and variables
	//Menu objects
	//top right menu objects
	public GameObject otherSideGUI;
	public GameObject topMenuGUI;
	
	//accessories
	public GameObject railOptions; //the options of which accessory attachment to choose from
	public GameObject accessoriesBackButton;
	
	//settings menu and accessories menu objects
	public GameObject GUISettingsButton;
	/// <summary>
	/// Each button keeps an active and an inactive texture, and code swaps guiTexture.texture
	/// between them. Awake loads replace the Inspector values for the settings, fire, zoom and
	/// tutorial pairs.
	/// </summary>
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
	public GameObject GUIControlSettingsTab;
	public GameObject GUIControlAccessoriesTab;
	public GameObject GUIControlAccTopRail;
	public GameObject GUIControlAccMidRail;
	public GameObject GUIControlAccBotRail;
	
	public GameObject settingsMenuGUI;
	public GameObject accessoriesMenuGUI;
	
	//slowMo
	public GameObject slowMoGUI;
	public Texture2D slowMo2DTexture;
	public Texture2D fastMo2DTexture;
	
	//unlimited ammo
	public GameObject unlimitedAmmoGUI;
	public Texture2D unlimitedAmmoTexture;
	public Texture2D limitedAmmoTexture;
	
	//thumbstick
	public GameObject thumbstickControlGUI;
	public Texture2D regularControlTexture;
	public Texture2D invertedControlTexture;
	
	//selecting accessories in accessories menu
	//upper
	public GameObject silencerAttachedGUI;
	public Texture2D silencerAttachedTexture;
	public Texture2D silencerDetachedTexture;
	
	public GameObject scopeAttachedGUI;
	public Texture2D scopeAttachedTexture;
	public Texture2D scopeDetachedTexture;
	
	//lower
	public GameObject laserAttachedGUI;
	public Texture2D laserAttachedTexture;
	public Texture2D laserDetachedTexture;
	
	public GameObject torchAttachedGUI;
	public Texture2D torchAttachedTexture;
	public Texture2D torchDetachedTexture;
	
	//bottom
	public GameObject gripAttachedGUI;
	public Texture2D gripAttachedTexture;
	public Texture2D gripDetachedTexture;
	
	public GameObject upperAccessoriesGUI;
	
	public Texture2D scopeTexture;
	public Texture2D scopeAndLaserTexture;
	public Texture2D nothingTexture;
	
	public GameObject knifeAttachedGUI;

	//switch mode indicator
	public GameObject switchIndicator;
	public Texture2D switchAuto;
	public Texture2D switchSemi;
	public Texture2D switchSafe;
	
	//grenade button
	public GameObject grenadeButtonGUI;
	
	//tutorial
	public GUITexture tutorialText;
	/// <summary>
	/// Header of the tutorial panel that names the selected group. FlashHelp briefly replaces it
	/// with the safety notice.
	/// </summary>
	public GUITexture tutorialTextSelection;
	public Texture2D tutorialSelection556;
	public Texture2D tutorialSelectionGrenade;
	
	public Texture2D tutorialStep1;
	public Texture2D tutorialStep2;
	public Texture2D tutorialStep3;
	public Texture2D tutorialStep4;
	
	public Texture2D grenadeStep1;
	public Texture2D grenadeStep2;
	public Texture2D grenadeStep3;
	public Texture2D grenadeStep4;
	
	public Texture2D safetyOn;
	
	public GUITexture TutorialArrow;
	public GUITexture tutorialGrenade;
	public GUITexture TutorialTrigger;
	
	/// <summary>
	/// Current step, 1 to 4, within tutorialGroup: group 1 is the rifle and group 2 the grenade
	/// launcher. TutorialStep sets the number and its texture together, and AnimateArrow loops only
	/// while the step it started on is still current.
	/// </summary>
	public int tutorialStep = 1;
	public int tutorialGroup = 1;
	
	public bool isTutorialOn = false;
	public bool arrowAnimating = false;
	public bool arrow2Animating = false;
	/// <summary>
	/// Screen-fraction x position that AnimateArrow eases the arrow toward. TutorialStep sets it
	/// together with the arrow's start position for each step and side.
	/// </summary>
	public float arrowDestination = 0;
	
	//clip indicator
	public bool firstBulletFired = false;
	
	/// <summary>
	/// Cached camera transform that Update and ReturnCamera move. Start sets it from mainCamera.
	/// </summary>
	public Transform cameraTransform;
	/// <summary>
	/// On-screen round counter. UpdateClip sets its texture from the ammo textures, and
	/// ToggleOtherSide mirrors it by negating the x scale.
	/// </summary>
	public GUITexture clipIndicator;
	
	//ammo UI
	public Texture2D ammoBump;
	public Texture2D ammo30;
	/// <summary>
	/// One counter texture per round count, chosen by UpdateClip's switch. Only counts from 0 to 30
	/// have a texture.
	/// </summary>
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
	
	//variables used for tapping mechanics
	int downX, downY, upX, upY;
	
	/// <summary>
	/// The press position in pixels goes to downX and downY, which the fixed tutorial rectangles
	/// test. mouseX and mouseY follow the held position each frame.
	/// </summary>
	int mouseX, mouseY;
	
	//touch2 variables
	float touch1, touch2, touch3;
	
	//SoundFX
	public AudioClip gunShot;
	/// <summary>
	/// Played by Flash as a one-shot when silenced. Unsilenced shots restart a source from the
	/// soundMaker pool instead.
	/// </summary>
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
	public AudioClip grenadeSlideOpenSound;
	public AudioClip grenadeSlideCloseSound;
	public AudioClip grenadeLoadSound;
	public AudioClip grenadeFireSound;
	public AudioClip grenadeExplodeSound;
	public AudioClip laserBeamOnSound;
	public AudioClip laserBeamOffSound;
	public AudioClip stockSlideSound;
	
	/// <summary>
	/// True from a press on the fire button or on TriggerControl until the next release.
	/// CheckAutoFire keeps firing only while it is set, and a shake cannot fire while it is set.
	/// </summary>
	public bool triggerHeldDown = false;
	/// <summary>
	/// True for 0.11 seconds after each release. A press inside that window keeps the old
	/// currentTapReference, so both the earlier press's pending timer and the quick re-tap fail the
	/// tap comparison, and no automatic burst continues.
	/// </summary>
	public bool autoFireHold = false;
	
	//scripts
	public G36CCameraControl cameraControlScript;
	/// <summary>
	/// Main fills both script references by GetComponent lookup. Flash, SlowMo, Zoom and the menu
	/// toggles call into them.
	/// </summary>
	public AnimatedTextureUV newMuzzleAnimationScript;
	
	//Camera Controls
	public float speed = 5.0f; //set this to whatever speed
	public Vector3 swipeVector = Vector3.zero;
	public float deceleration = 0.8f; //a smaller value equals a faster stop
	
	/// <summary>
	/// True while the settings or accessories panel is open. Update then sends presses to the menu
	/// checks instead of the gun controls, and slide dragging is skipped.
	/// </summary>
	public bool isSettingsMenu = false;
	/// <summary>
	/// Set only while isSettingsMenu is already true, because the accessories panel is a sub-state
	/// of the open menu.
	/// </summary>
	public bool isAccessoriesMenu = false;
	
	public bool isSwiping = false;
	
	//firing and reloading
	public bool isFiring = false;
	
	/// <summary>
	/// Blocks firing, shake-firing, reload and opening settings. It is held for the whole of a
	/// reload and for the one frame of ToggleSettings.
	/// </summary>
	public bool isBusy = false;
	
	//attaching and sights mods
	public bool userSliding = false;
	public bool triggerSliding = false;
	/// <summary>
	/// Whether a round sits in the chamber; ammo counts the magazine only. A full slide pull
	/// chambers a round, and firing keeps the chamber loaded while ammo can refill it, so a
	/// magazine of N plus a chambered round gives N + 1 shots.
	/// </summary>
	public bool chambered = false;
	
	/// <summary>
	/// When set, LimitAmmo refills to 30, and UpdateClip resets ammo to 30 whenever the count
	/// reaches 1, so the magazine never runs dry.
	/// </summary>
	public bool unlimitedAmmo = false;
	public bool regularThumbstick = false;
	
	public bool triggerPulledBack = false;
	
	/// <summary>
	/// Besides changing the shot sound, this hides the launcher grenade in favour of a button,
	/// alters how Update moves the camera, and doubles the folded-stock camera offset.
	/// </summary>
	public bool silenced = false;
	public bool knifeActive = false;
	
	public bool textureFiltered = false;
	
	/// <summary>
	/// followingGrenade is true while the camera trails a fired grenade. firingGrenade and
	/// grenadeOnScreen hold until the launcher model is back, and canChangeTutorial blocks tutorial
	/// group switches for that span.
	/// </summary>
	public bool followingGrenade = false;
	public bool firingGrenade = false;
	public bool grenadeOnScreen = true;
	public bool canChangeTutorial = true;
	
	public bool zooming = false;
	public bool zoomedIn = false;
	public bool zoomedOut = false;
	
	/// <summary>
	/// Set when ReturnCameraControl is tapped during a grenade flight, so FollowGrenade skips its
	/// own timed camera return. FireGrenade clears it.
	/// </summary>
	public bool manualExplosionReturn = false;
	
	public bool isSlowMo = false;
	
	/// <summary>
	/// These flags mark that the starting hit point of a drag has been recorded. slideOffsetCalc
	/// and triggerOffsetCalc are cleared on every release.
	/// </summary>
	public bool slideOffsetCalc = false;
	public bool GrenadeSlideOffsetCalc = false;
	public bool triggerOffsetCalc = false;
	
	/// <summary>
	/// Set the first time the slide passes -0.02 in a drag, so the pull sound, the tutorial step
	/// and the bullet ejection happen once per pull. The release uses it to decide whether a round
	/// gets chambered.
	/// </summary>
	public bool hammerSoundHasTriggered = false;
	
	/// <summary>
	/// When set, a shake or the reload button runs Bump instead of firing or reloading, and firing
	/// with unlimited ammo leaves the chamber empty.
	/// </summary>
	public bool needsBump = false; 
	
	#region G36 Constructor
	
	/// <summary>
	/// Chooses between the Bump and BumpToplock body animations. The slide release clears it
	/// together with topLockOffset.
	/// </summary>
	public bool topLock = false;
	
	/// <summary>
	/// Top rail state: scope1Attached drives the red dot models and scope2Attached the multi-scope
	/// models together with the laser. At most one is true, and ToggleScope cycles red dot,
	/// multi-scope, then neither.
	/// </summary>
	public bool scope1Attached = true;
	public bool scope2Attached = false;
	
	public bool laserAttached = true;
	public bool infaredAttached = true;
	
	public bool torchAttached = true;
	public bool silencerAttached = true;
	
	public bool grenadeAttached = true;
	public bool gripAttached = false;
	
	//secondary settings
	public bool laserBeamOn;
	public bool grenadeSlideOpen = false;
	public bool grenadeLoadingAuto = false;
	/// <summary>
	/// Set by ReloadGrenade after the load animation and cleared by FireGrenade. The launcher fires
	/// only while it is true.
	/// </summary>
	public bool grenadeChambered = false;
	
	/// <summary>
	/// grenadeSlideOpenFull is true only while the slide is past 0.27. grenadeSlideClosedFull is
	/// true only after the slide returns below 0.198. The launcher fires only while the closed flag
	/// is set.
	/// </summary>
	public bool grenadeSlideOpenFull = false;
	public bool grenadeSlideClosedFull = true;
	
	/// <summary>
	/// Held for the whole side swap, so further swap taps, magazine drags and stock drags are
	/// ignored until the camera has turned.
	/// </summary>
	public bool movingToOtherSide = false;
	
	//stock settings
	public bool stockTouched = false;
	/// <summary>
	/// X of the first StockControl hit in a drag. Moving 0.05 beyond it starts the fold or the
	/// extension.
	/// </summary>
	public float stockTouchOriginal;
	public bool stockIsExtended = true;
	public bool stockMoving = false;
	
	public bool torchOn = false;

	/// <summary>
	/// True when the camera faces the gun's normal side and false after ToggleOtherSide has turned
	/// it 180 degrees. Most visual toggles branch on it.
	/// </summary>
	public bool viewNormal = true;
	
	/// <summary>
	/// Camera z offset from originalCameraPosition. It is 0 on the normal side and 3.43 on the
	/// other side. During the 0.25 second swap it is 1.72, with viewHeightJumpOffset at 0.175.
	/// </summary>
	public float viewDifferentOffset = 0;
	public float viewHeightJumpOffset = 0;
	
	/// <summary>
	/// Rounds left in the magazine, from 0 to 30. The chambered round is tracked separately in
	/// chambered.
	/// </summary>
	public int ammo = 30;
	
	public int zoomDirection;
	public int zoomPivot;
	
	/// <summary>
	/// Counts releases. A press copies it into currentTapReference, and ConstantFireTimer continues
	/// automatic fire only while the two are still equal, that is, while no release has happened
	/// since the press.
	/// </summary>
	public int triggerTapReference = 0;
	public int currentTapReference = 0;
	
	/// <summary>
	/// ToggleFireMode also sets a value of 3, which cycles back to 0. In mode 3 the gun fires
	/// single shots, as it does in mode 1.
	/// </summary>
	public int fireMode = 0; //0 = auto, 1 = semi, 2 = safe
	
	/// <summary>
	/// Next of the eight shell or bullet objects to use, always between 1 and 8. EjectShell and
	/// EjectBullet share it, so shells and ejected rounds advance one common rotation.
	/// </summary>
	public int ejectShellReference = 1;
	public int ejectBulletReference = 1;
	
	/// <summary>
	/// Slide drag values: slideOffset is the hit x where the drag began, slideCalc is the dragged
	/// x, and slideReturnPosition is the rest x cached by cacheReturnPosition.
	/// </summary>
	public float slideOffset = 0;
	public float slideCalc = 0;
	public float slideReturnPosition = 0;
	
	/// <summary>
	/// Same scheme for the grenade slide. The dragged x is GrenadeSlideCurrentPosition plus the
	/// finger's x change since GrenadeSlideOffset.
	/// </summary>
	public float GrenadeSlideOffset = 0;
	public float GrenadeSlideCalc = 0;
	public float GrenadeSlideReturnPosition = 0;
	public float GrenadeSlideCurrentPosition = 0;
	
	public float triggerOffset = 0;
	public float triggerCalc = 0;
	public float triggerReturnPosition = 0;
	
	/// <summary>
	/// 1 at normal speed and 0.25 in slow motion. Coroutine waits are multiplied by it so that,
	/// with Time.timeScale at the same value, they take the same real time. Lerp factors are
	/// divided by it to offset the scaled deltaTime.
	/// </summary>
	public float slowMoFactor;
	
	public float inputAcceleration = 0;
	
	/// <summary>
	/// Low-pass filtered accelerometer axes, kept across FixedUpdate calls for shake detection.
	/// </summary>
	public float myAccelerometer1 = 0;
	public float myAccelerometer2 = 0;
	public float myAccelerometer3 = 0;
	
	/// <summary>
	/// Time of the last accepted shake, used for the 0.5 second debounce.
	/// </summary>
	public float lastTime = 0;
	
	public float topLockOffset = 0;
	
	/// <summary>
	/// Delay between shell-spin frames. SlowMo sets it to 0.016 or 0.01 seconds; until SlowMo runs
	/// it keeps its serialized value.
	/// </summary>
	public float animationFrameTime;
	
	/// <summary>
	/// Camera x offset added in Update: 4.5 while a grenade is followed and 0 otherwise. smoothing
	/// drops from 25 to 3 at the same time, so the camera drifts after the grenade instead of
	/// snapping.
	/// </summary>
	public float grenadeFollowOffset;
	public float smoothing = 25;
	
	/// <summary>
	/// Extra camera x offset while the stock is folded: 0.09, or 0.18 when silenced. It is 0 when
	/// the stock is extended.
	/// </summary>
	public float stockCameraOffset;
	
	/// <summary>
	/// Camera position cached in Start. Every camera target is this position plus offsets.
	/// </summary>
	public Vector3 originalCameraPosition;
	
	/// <summary>
	/// Local x of the magazine release lever at rest and when pressed open.
	/// </summary>
	public float magReleaseOriginalPosition = -1.6f;
	public float magReleaseOpenPosition = -1.69f; 
	
	/// <summary>
	/// True while a magazine drag is in progress. It is set on the first MagazineControl hit and
	/// cleared on release.
	/// </summary>
	public bool ammoControlTouched = false;
	public float ammoControlOriginalPosition = 0;
	public float ammoControlCurrentPosition = 0;
	
	public bool ammoAttached = true; //should be false when down an attached clip
	/// <summary>
	/// Vertical and horizontal drag distances, scaled by 10 from world hit units to magazine local
	/// units. The horizontal one is negated.
	/// </summary>
	public float ammoControlOffset = 0;
	public float ammoControlAdjustedOffset = 0;
	/// <summary>
	/// Local y of the seated magazine, cached by cacheReturnPosition.
	/// </summary>
	public float ammoCrateReturnPosition = 0;
	/// <summary>
	/// True while the released magazine is falling or held. It turns false once the magazine drops
	/// below local y -7.
	/// </summary>
	public bool ammoOnscreen = true;
	
	/// <summary>
	/// True while a replacement magazine waits on screen to be dragged into the well. GetNewAmmo
	/// sets it.
	/// </summary>
	public bool newAmmoOnScreen = false;
	public Transform ammoTransform;
	/// <summary>
	/// Extra fall distance per frame for a loose magazine. It grows by 0.015 each frame and is
	/// reset when the magazine leaves the screen.
	/// </summary>
	public float ammoAcceleration = 0;
	public bool ammoNeedsGuiding = false;
	public Vector3 newAmmoReturnPosition;
	
	public float ammoControlOriginalPositionX = 0;
	public float ammoControlCurrentPositionX = 0;
	public float ammoControlOffsetX = 0;
	
	/// <summary>
	/// A replacement magazine starts falling only after it has been grabbed once, so it waits in
	/// place until then.
	/// </summary>
	public bool newAmmoTouchedOnce = false;
	public bool gettingAmmo = false;
	
	//shells
	public GameObject shell1;
	/// <summary>
	/// Eight shell objects reused in turn by EjectShell. When a shell's turn comes again, its Eject
	/// animation restarts.
	/// </summary>
	public GameObject shell2;
	public GameObject shell3;
	public GameObject shell4;
	public GameObject shell5;
	public GameObject shell6;
	public GameObject shell7;
	public GameObject shell8;
	
	/// <summary>
	/// Eight round objects for EjectBullet, chosen by the same counter as the shells.
	/// </summary>
	public GameObject bullet1;
	public GameObject bullet2;
	public GameObject bullet3;
	public GameObject bullet4;
	public GameObject bullet5;
	public GameObject bullet6;
	public GameObject bullet7;
	public GameObject bullet8;
	
	/// <summary>
	/// Copied each Update from the camera control's touch pad. Slide and magazine drags are skipped
	/// while the pad is in use.
	/// </summary>
	public bool touchPadInUse;
	public bool touchPadHidden = true;
	
	/// <summary>
	/// Round-robin pools of audio sources, so rapid shots and shell drops can overlap. Flash and
	/// EjectShell each step their own index and wrap to 0 at the array length.
	/// </summary>
	public AudioSource[] soundMaker;
	public AudioSource[] shellSoundMaker;
	int soundEmitter = 0;
	int shellSoundEmitter = 0;
	
	#endregion
	
	#endregion
	
	#endregion
	

	/// <summary>
	/// Called by Unity on pause and resume. Pausing ends the analytics session after allowing
	/// 120000 ms, two minutes, for it to be continued; resuming starts a session again.
	/// </summary>
	public void OnApplicationPause(bool paused)
	{
		if (paused == true) {
			FlurryAndroid.setContinueSessionMillis(120000);
			FlurryAndroid.onEndSession();
		}
		else FlurryAndroid.onStartSession("FLURRY_API_KEY_PLACEHOLDER");
	}
	
	
	/// <summary>
	/// Looks up menu and button objects by hierarchy path and loads button textures from Resources,
	/// replacing Inspector values. If a path does not match, the field is left null and its first
	/// use in Start or Update throws.
	/// </summary>
	public void Awake(){
		
		//gameobject finding
		//top menu gameobject finding
		otherSideGUI = GameObject.Find("GUITextures/GUITexture-OtherSide");
		topMenuGUI = GameObject.Find("GUITextures/GUITexture-SettingsOptions");
		
		//find buttons gameobjects
		GUISettingsButton = GameObject.Find("GUITextures/GUITexture-SettingsButton");
		GUIFireButton = GameObject.Find("GUITextures/GUITexture-FireButton");
		GUIZoomButton = GameObject.Find("GUITextures/GUITexture-ZoomButton");
		GUITutorialButton = GameObject.Find("GUITextures/GUITexture-TutorialButton");
		
		//find menu gameobjects
		settingsMenuGUI = GameObject.Find("GUITextures/GUITexture-SettingsPanel");
		accessoriesMenuGUI = GameObject.Find("GUITextures/GUITexture-Accessories");
		
		slowMoGUI = GameObject.Find("GUITextures/GUITexture-Motion");
		unlimitedAmmoGUI = GameObject.Find("GUITextures/GUITexture-Ammo");
		thumbstickControlGUI = GameObject.Find("GUITextures/GUITexture-Thumbstick");
		
		GUIControlCloseMenu = GameObject.Find("GUIControl/GUIControl-CloseMenu");
		GUIControlReload = GameObject.Find("GUIControl/GUIControl-Reload");
		GUIControlSelectGun = GameObject.Find("GUIControl/GUIControl-SelectGun");
		GUIControlAccessoriesTab = GameObject.Find("GUIControl/GUIControl-AccessoriesTab");
		GUIControlSettingsTab = GameObject.Find("GUIControl/GUIControl-SettingsTab");
		
		//texture loading
		//settins Button
		settingsButtonActiveGUI = (Texture2D)Resources.Load("SimulatorGUI/Menu-SettingsActive");
		settingsButtonInactiveGUI = (Texture2D)Resources.Load("SimulatorGUI/Menu-SettingsInactive");
		
		//fire Button
		fireButtonActiveGUI = (Texture2D)Resources.Load("SimulatorGUI/Menu-FireActive");
		fireButtonInactiveGUI = (Texture2D)Resources.Load("SimulatorGUI/Menu-FireInactive");
		
		//zoom button
		zoomButtonActiveGUI = (Texture2D)Resources.Load("SimulatorGUI/Menu-ZoomActive");
		zoomButtonInactiveGUI = (Texture2D)Resources.Load("SimulatorGUI/Menu-ZoomInactive");
		
		//tutorial button
		tutorialButtonActiveGUI = (Texture2D)Resources.Load("SimulatorGUI/Menu-TutorialActive");
		tutorialButtonInactiveGUI = (Texture2D)Resources.Load("SimulatorGUI/Menu-TutorialInactive");
		
		//slowmo Button Textures Change
		slowMo2DTexture = (Texture2D)Resources.Load("SimulatorGUI/Menu-MotionSlow");
		fastMo2DTexture = (Texture2D)Resources.Load("SimulatorGUI/Menu-MotionNormal");
		
		unlimitedAmmoTexture = (Texture2D)Resources.Load("SimulatorGUI/Menu-AmmoUnlimited");
		limitedAmmoTexture = (Texture2D)Resources.Load("SimulatorGUI/Menu-AmmoLimited");
		
		regularControlTexture = (Texture2D)Resources.Load("SimulatorGUI/Menu-ThumbstickRegular");
		invertedControlTexture = (Texture2D)Resources.Load("SimulatorGUI/Menu-ThumbstickInverted");
	}

	// Use this for initialization
	public void Start () {
		//setting orientation
		Screen.orientation = ScreenOrientation.LandscapeLeft; //initial screen orientation
		
		//defines original big camera position on construction
		originalCameraPosition = mainCamera.transform.position;
		
		// This needs Awake to have run first, because the slow-motion and settings objects used
		// here come from its lookups.
		slowMoGUI.guiTexture.texture = fastMo2DTexture;
		
		ammo = 30;
		
		unlimitedAmmo = false;
		
		userSliding = false; //check if user is sliding, if not can trigger stock opening
		triggerSliding = false; //check if user is sliding, maybe also used for trigger
		
		triggerPulledBack = false;
		
		//finds the base line position of the slider prior to starting
		StartCoroutine(cacheReturnPosition());
		// cameraTransform has to be set here, before the first Update, because Update moves the
		// camera through it.
		cameraTransform = mainCamera.transform;
		
		isSettingsMenu = false;
		
		// All settings panels start hidden; ToggleSettings shows them.
		settingsMenuGUI.guiTexture.enabled = false;
		slowMoGUI.guiTexture.enabled = false;
		unlimitedAmmoGUI.guiTexture.enabled = false;
		thumbstickControlGUI.guiTexture.enabled = false;
		
		// PlayerPrefs.GetFloat returns 0 for a missing key, so a first run takes the regular
		// branch. Only a stored -1 selects inverted control.
		float thumbstick = PlayerPrefs.GetFloat("thumbstickDirection");
		if (thumbstick == -1) {
			cameraControlScript.thumbstickDirection = -1;
			thumbstickControlGUI.guiTexture.texture = invertedControlTexture;
			regularThumbstick = false;
		}
		else {
			cameraControlScript.thumbstickDirection = 1;
			thumbstickControlGUI.guiTexture.texture = regularControlTexture;
			regularThumbstick = true;
		}
		
		// Reparenting these to gunBody makes them follow its Fire and Bump animations.
		laserBeam.transform.parent = gunBody.transform;
		magazineParent.transform.parent = gunBody.transform;
		torchGlow.transform.parent = gunBody.transform;
		
		// Time.timeScale is global and persists across scene loads, so any slow motion left over
		// is cleared here, and slowMoFactor is matched to it.
		Time.timeScale = 1;
		slowMoFactor = 1;
	}
	
	/// <summary>
	/// Waits 0.2 seconds before reading positions. It then caches the slide's rest x, makes the
	/// magazine the drag target with its collider as a child, and stores the seated magazine y.
	/// SlideTouch and Update rely on all of these values.
	/// </summary>
	public IEnumerator cacheReturnPosition () {
		yield return new WaitForSeconds(0.2f);
		
		slideReturnPosition = slide.transform.position.x;
		
		ammoTransform = clipFull.transform;
		magazineCollider.transform.parent = ammoTransform;
		
		ammoCrateReturnPosition = ammoTransform.localPosition.y;
		
		// Fixed local start for a replacement magazine. SlideTouch overwrites it with the
		// magazine's position at the start of each drag.
		newAmmoReturnPosition = new Vector3(-2.52f, -0.841f, -0.110f); 
	}
	
	//accelerometer inputs for proper time reference
	public void FixedUpdate () {
		// Exponential low-pass filter with weight 0.1: each step keeps 90% of the old value, so
		// the filtered axes follow gravity and slow tilts.
		myAccelerometer1 = Input.acceleration.x * 0.1f + myAccelerometer1 * (1 - 0.1f);
		myAccelerometer2 = Input.acceleration.y * 0.1f + myAccelerometer2 * (1 - 0.1f);
		myAccelerometer3 = Input.acceleration.z * 0.1f + myAccelerometer3 * (1 - 0.1f);
		
		// Subtracting the filtered value leaves only sudden changes. For example, a jump on x from
		// 0 to 3 with the filter at 0 gives a filtered value of 0.3 and a delta of 2.7.
		float deltaX = Input.acceleration.x - myAccelerometer1; 
		float deltaY = Input.acceleration.y - myAccelerometer2;
		float deltaZ = Input.acceleration.z - myAccelerometer3;
		
		float shakeMagnitude = Mathf.Sqrt((deltaX * deltaX) + (deltaY * deltaY) + (deltaZ * deltaZ));
		
		// A delta magnitude of 2.2 or more counts as a shake, and lastTime keeps shakes at least
		// 0.5 seconds apart. The 2.7 in the example above passes.
		if (shakeMagnitude >= 2.2f && Time.time > lastTime + 0.5f) {
			//trigger fire or other action here, as well as debounce input 
			if (!needsBump && !isFiring && !isBusy && !triggerHeldDown) FireFromButton();
			if (needsBump) {
				needsBump = false;
				StartCoroutine(Bump());
			}
			lastTime = Time.time;
		}
	}
	
	// Update is called once per frame
	public void Update () {
		// Mirrors the touch pad state so SlideTouch can be skipped while the pad steers the
		// camera.
		touchPadInUse = cameraControlScript.moveTouchPad.touchPadInUse;
		touchPadHidden = cameraControlScript.moveTouchPad.touchPadHidden;
		
		//handles camera position
		if(!zoomedIn){
			if(!silenced){
				if(mainCamera.transform.position != originalCameraPosition + new Vector3(grenadeFollowOffset + stockCameraOffset, 0, viewDifferentOffset)) 
				cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition + new Vector3(grenadeFollowOffset + stockCameraOffset, viewHeightJumpOffset, viewDifferentOffset), Time.deltaTime * smoothing);
			}
			
			else {
				// Silenced with the stock extended, only z is eased, so x and y stay where they
				// are.
				if(stockIsExtended){
					//only camera focus on the z-axis has to be worked on
					if(mainCamera.transform.position.z != originalCameraPosition.z + viewDifferentOffset ){
						// Dividing by slowMoFactor offsets Time.deltaTime shrinking under a 0.25
						// time scale, so the easing keeps the same speed in real time.
						float lerpedZ = Mathf.Lerp(cameraTransform.position.z, originalCameraPosition.z  + viewDifferentOffset, Time.deltaTime * 25 / slowMoFactor);
						Vector3 newPosition = cameraTransform.position;
						
						newPosition.z = lerpedZ;
						cameraTransform.position = newPosition;
						
					}
				}
				
				else {
					if(mainCamera.transform.position != originalCameraPosition + new Vector3(grenadeFollowOffset + stockCameraOffset, 0, viewDifferentOffset)) 
					cameraTransform.position = Vector3.Lerp(cameraTransform.position, originalCameraPosition + new Vector3(grenadeFollowOffset + stockCameraOffset, viewHeightJumpOffset, viewDifferentOffset), Time.deltaTime * smoothing);
				}
			}
		}
		
		//if zoomed
		else {
			
			//if camera has yet to finish slow zoom, then lerp
			if(mainCamera.transform.position.z != originalCameraPosition.z  + viewDifferentOffset ){
				// While zoomed, only z is eased, so the zoomed framing keeps its x and y.
				float lerpedZ = Mathf.Lerp(cameraTransform.position.z, originalCameraPosition.z  + viewDifferentOffset, Time.deltaTime * 25 / slowMoFactor);
				Vector3 newPosition = cameraTransform.position;
				
				newPosition.z = lerpedZ;
				cameraTransform.position = newPosition;
				
			}
		}
		
		// The back key, which Unity reports as Escape on Android, leaves for gun selection. The
		// target scene name is stored under LoadLevel before the Loading scene loads, and
		// timeScale is reset first because it persists.
		if(Input.GetKeyUp(KeyCode.Escape) && firstTouch == true){
			Time.timeScale = 1;
			PlayerPrefs.SetString("LoadLevel", "GunSelection3");
			
			audio.PlayOneShot(menuSound1);
			Application.LoadLevel("Loading");
		}
		
		// The menu key opens or closes settings, as the settings button does.
		if(Input.GetKeyUp(KeyCode.Menu) && firstTouch == true){
			audio.PlayOneShot(menuSound1);
			StartCoroutine(ToggleSettings()); 
		}
		
		//handles decreasing clip to simulate empty mag
		if(!ammoAttached && ammoOnscreen){
			if(!ammoControlTouched){
			ammoTransform.localPosition = new Vector3(ammoTransform.localPosition.x, ammoTransform.localPosition.y - (0.05f + ammoAcceleration), ammoTransform.localPosition.z);
			ammoAcceleration += 0.015f;
			}
			if(ammoTransform.localPosition.y < -7){
				ammoOnscreen = false;
				StartCoroutine(GetNewAmmo());
				ammoAcceleration = 0;
			}
		}
		// A replacement magazine that was grabbed once and then let go falls the same way. Past y
		// -10 it is discarded and another is fetched.
		if(newAmmoOnScreen && !ammoAttached){
			if(!ammoControlTouched && newAmmoTouchedOnce){
			ammoTransform.localPosition = new Vector3(ammoTransform.localPosition.x, ammoTransform.localPosition.y - (0.05f + ammoAcceleration), ammoTransform.localPosition.z);
			ammoAcceleration += 0.015f;
			}
			if(ammoTransform.localPosition.y < -10){
				newAmmoOnScreen = false;
				StartCoroutine(GetNewAmmo());
				ammoAcceleration = 0;
				newAmmoTouchedOnce = false;
			}
		}
		
		
		//if slide in animation finished
		//bolt pulled back, allow trigger movement
		if(userSliding == true) { 
			// Past -0.02 the slide is pinned at -0.022 and the pull sound plays. A chambered round
			// is also ejected, unless a shot is cycling. hammerSoundHasTriggered keeps all this to
			// once per pull.
			if(slideCalc < -0.02f && !hammerSoundHasTriggered){
				slide.transform.position = new Vector3(-0.022f, slide.transform.position.y, slide.transform.position.z);
				audio.PlayOneShot(pullBack);
				hammerSoundHasTriggered = true;
				
				// The rifle tutorial moves on to releasing the slide, or to reloading if the
				// magazine is empty.
				if(tutorialGroup == 1){
					if(ammo > 0) TutorialStep(1, 2);
					else TutorialStep(1, 4);
				}
				
				if(chambered && !isFiring) StartCoroutine(EjectBullet());
			}
			
			//stock animation happen after this point
			if(slideCalc < -0.16f && !stockIsExtended && !stockMoving){
				//stock returns here
				StartCoroutine (ExtendStock());
			}
		}
		
		//////////////// FIRE, ACCESSORY, AND SETTINGS MENU INPUTS START ////////////////////
		if (Input.GetMouseButtonDown (0) && firstTouch == true) {
			//reference and debug
			downX = (int)Input.mousePosition.x;
			downY = (int)Input.mousePosition.y;
			
			fingerPos = Input.mousePosition;
			
			// Gun view: every control check runs for the same press, so one tap can match more
			// than one control. CheckColliders raycasts into the scene for the 3D controls.
			if(!isSettingsMenu){
				CheckTutorial();
				CheckOtherSide();
				CheckZoom();
				CheckSettings(); //checks settings button input
				CheckFireButton();
				CheckReloadButton(); //checks reload button input
				StartCoroutine(CheckColliders()); //check for trigger inputs
				if(isTutorialOn){
					CheckTutorial556();
					CheckTutorialGrenade();
				}
			}
			
			else if(isAccessoriesMenu == true){
				
				// Accessories menu: either the rail picker or the toggles of the chosen rail, plus
				// the shared tabs. Here CheckSettings reacts to the settings tab.
				if(isRailMenu){
					CheckTopRail();
					CheckMidRail();
					CheckBotRail();
					CheckSettings();
					CheckCloseSettings();
					CheckBackToGunSelection();
				} else {
					
					if(botRailActive)	CheckGrip();
					
					if(midRailActive){
						CheckTorch();
						CheckSilencer();
					}
					
					if(topRailActive){
						UpperRailCheck();
					}	
					
					CheckAccessoriesBack();
					CheckSettings();
					CheckCloseSettings();
					CheckBackToGunSelection();
				}
			}
			
			else {
				// Settings panel: the toggles, closing the menu, switching to accessories, and
				// leaving the scene.
				CheckSlowMo(); //sets playback speed rate
				CheckLimitedAmmo(); //check if ammo is limited or unlimited
				CheckThumbstick();
				CheckCloseSettings();
				CheckSettings();
				CheckAccessories();
				CheckBackToGunSelection();
			}
		}
		
		// The very first release only sets firstTouch, so the tap that starts the scene does
		// nothing else. Later releases end trigger holds, finish slide and magazine drags, and
		// restore colliders.
		if (Input.GetMouseButtonUp (0)) {
			if(firstTouch){
			// Bumping the tap counter stops any pending auto-fire timer from continuing, and
			// AutoFireHold opens the 0.11 second quick re-tap window.
			triggerTapReference++;
			triggerHeldDown = false;
			StartCoroutine(AutoFireHold());
			
			
			upX = (int)Input.mousePosition.x;
			upY = (int)Input.mousePosition.y;
			
			GUIFireButton.guiTexture.texture = fireButtonInactiveGUI;
			
			if(!isSettingsMenu){
			
			//user Sliding must be false, so that stock can return
			if(userSliding == true){
				
				//gets the movement distance of the slider prior to release and scales to non-decimal volume
				float length = -slideCalc + 0.065f;
				
				// Volume for the release sound: 0.065 minus slideCalc, clamped to 0..0.065 and
				// divided by 0.065. slideCalc -0.02 gives 1, 0.03 gives about 0.54, and 0.05 gives
				// about 0.23, which is below 0.25 and plays nothing.
				length = Mathf.Clamp(length, 0, 0.065f);
				
				length /= 0.065f;
				
				userSliding = false;
				
				
				//plays letGo Sound 
				if(length > 0.25f) audio.PlayOneShot(letGo, length);
				
				topLock = false;
				topLockOffset = 0;
				
				// A full pull chambers a round from the magazine and uses one count. A full pull
				// with an empty magazine leaves the chamber empty. A partial pull changes neither.
				if(hammerSoundHasTriggered){
					if(ammo == 0) chambered = false;
					
					if(ammo > 0) {
						chambered = true;
						ammo -= 1 ;
						UpdateClip();
						if(tutorialGroup == 1) TutorialStep(1, 3);
					}
				
				}
				hammerSoundHasTriggered = false;
				
				//slider returns to original position here
				slide.transform.position = new Vector3(slideReturnPosition,  slide.transform.position.y,  slide.transform.position.z);
				
			
			}//end userSliding == true
			
			triggerOffsetCalc = false;
			triggerPulledBack = false;
			
			// After a slide drag, the sideways handle shown during the drag is swapped back to the
			// forward handle on the current side.
			if(slideOffsetCalc){
				//set the calculation back to false
				if(viewNormal){
					handleSideways.renderer.enabled = false;
					handleForward.renderer.enabled = true;
				}
				else {
					handleSidewaysOtherSide.renderer.enabled = false;
					handleForwardOtherSide.renderer.enabled = true;
				}	
			}
			slideOffsetCalc = false;
			
			stockTouched = false;
			
			// Colliders switched off for a magazine drag come back on at every release.
			otherColliders.SetActiveRecursively(true);
			magazineCollider.active = true;
			
			//handles release of ammo controller
			if(ammoControlTouched){
				if(ammoAttached){
					ammoTransform.localPosition = new Vector3(ammoTransform.localPosition.x, ammoCrateReturnPosition, ammoTransform.localPosition.z);
					magRelease.transform.localPosition = new Vector3(magReleaseOriginalPosition, 
																	 magRelease.transform.localPosition.y, 
																	 magRelease.transform.localPosition.z);
				}
				magazineBoxCollider.size = new Vector3(0.09f, 0.12f, 0.05f);
			}
			ammoControlTouched = false;
			
			}
			
			}else firstTouch = true;
		}
		
		//if the screen is touched, regardless of initial press to begin dragging
		if(Input.GetMouseButton (0) && firstTouch == true){
			//Reference values for through touchpad device
			mouseX = (int)Input.mousePosition.x;
			// While the press is held, SlideTouch tracks slide, magazine, grenade slide and stock
			// drags every frame, unless the menu is open or the touch pad is in use.
			mouseY = (int)Input.mousePosition.y;
			
			//if not aiming
			if(!isSettingsMenu){
				//check for slide touch
				//if within area
				if(!touchPadInUse) SlideTouch();
			}//end not aimging
		}
		//////////////// FIRE, ACCESSORY, AND SETTINGS MENU INPUTS END ////////////////////
		
	}//end Update
	
	/// <summary>
	/// Starts a zoom toggle unless one is already running, and calls SetNavigate(false) on the
	/// camera control as the other control hits do.
	/// </summary>
	public void CheckZoom(){ 
		if(GUIZoomButton.guiTexture.HitTest(fingerPos) && !zooming) {
			StartCoroutine(Zoom());
			cameraControlScript.SetNavigate (false);
		}
	}
	
	/// <summary>
	/// Leaves for gun selection in the same way as the back key.
	/// </summary>
	public void CheckBackToGunSelection () {
		if(GUIControlSelectGun.guiTexture.HitTest(fingerPos)) {
			Time.timeScale = 1;
			PlayerPrefs.SetString("LoadLevel", "GunSelection3");
			audio.PlayOneShot(menuSound1);
			Application.LoadLevel("Loading");
		}
	}

	//zoom into gun to make sights come into view
	public IEnumerator Zoom () {
		// Toggles zoom by stepping the field of view 1 degree every 0.016 seconds of real time.
		// Zooming out runs 9 to 17 in nine steps and settles at 18.25. Zooming in runs 18.2 down
		// to 10.2 in nine steps and settles at 9.175. The zooming flag blocks a second toggle
		// meanwhile.
		if(zoomedIn){
			
			zooming = true; //zooming animation
			zoomedIn = false;
			
			GUIZoomButton.guiTexture.texture = zoomButtonInactiveGUI;
			cameraControlScript.zoomedIn = false;
			
			// Leaving zoom calls the pad's HideGUI, except when silenced or with the knife active,
			// which call FlashGUI as zooming in does.
			if (!silenced && !knifeActive) cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.HideGUI());
			else cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.FlashGUI());
			
			float myFieldOfView = 9;
			while (myFieldOfView < 18){  
				mainCamera.fieldOfView = myFieldOfView;
				yield return new WaitForSeconds (0.016f * slowMoFactor);
				myFieldOfView += 1;  
			}
			mainCamera.fieldOfView = 18.25f;
			
			zooming = false;
		}
		
		else{ //zooming animation
			
			GUIZoomButton.guiTexture.texture = zoomButtonActiveGUI;
			// Zooming in switches the tutorial off.
			if (isTutorialOn) ToggleTutorialObjects();
			
			zooming = true;
			zoomedIn = true;
			cameraControlScript.zoomedIn = true;
			
			cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.FlashGUI());
			
			float myFieldOfView = 18.2f;
			while (myFieldOfView > 10){  
				mainCamera.fieldOfView = myFieldOfView;
				yield return new WaitForSeconds (0.016f * slowMoFactor);
				myFieldOfView -= 1;  
			}
			mainCamera.fieldOfView = 9.175f;
			
			zooming = false;
		}
	}  //end Zoom
	
	public void CheckSlowMo() {
		if(slowMoGUI.guiTexture.HitTest(fingerPos)) { 
			SlowMo();
			cameraControlScript.SetNavigate (false);
		}	
	}
	
	/// <summary>
	/// Switches between normal and quarter speed. timeScale and slowMoFactor become 1 or 0.25,
	/// audio pitch 1 or 0.75, camera speed 1 or 2, and shell frame time 0.016 or 0.01. Under a 0.25
	/// scale, 0.01 scaled seconds last 0.04 real seconds.
	/// </summary>
	public void SlowMo(){ //trigger slow motion, which affects the simulator's animation
		
		if(isSlowMo == true){
			
			audio.PlayOneShot(menuSound1);
			isSlowMo = false;
			
			newMuzzleAnimationScript.isSlowMo = false;
			cameraControlScript.moveTouchPad.slowMoFactor = 1;
			slowMoGUI.guiTexture.texture = fastMo2DTexture;
			
			audio.pitch = 1;
			//fastmo
			Time.timeScale = 1;
			slowMoFactor = 1;
			
			cameraControlScript.speed = 1;
			
			animationFrameTime = 0.016f;
		}
		else{
			
			audio.PlayOneShot(menuSound2);
			isSlowMo = true;
			cameraControlScript.moveTouchPad.slowMoFactor = 0.25f;
			newMuzzleAnimationScript.isSlowMo = true;
			//slowmo 
			slowMoGUI.guiTexture.texture = slowMo2DTexture;
			Time.timeScale = 0.25f;
			slowMoFactor = 0.25f;
			audio.pitch = 0.75f;
			
			cameraControlScript.speed = 2;
			
			animationFrameTime = 0.01f;
		}
		
		
	}
	
	public void CheckLimitedAmmo () { //enable unlimited ammo
		if(unlimitedAmmoGUI.guiTexture.HitTest(fingerPos)) { 
			LimitAmmo();
			cameraControlScript.SetNavigate (false);
		}	
	}
	
	/// <summary>
	/// Turning unlimited ammo on also refills to 30 and redraws the counter; turning it off keeps
	/// the current count.
	/// </summary>
	public void LimitAmmo(){ //limit amunition, dictated by bool upon execution of user command
		
		if(unlimitedAmmo == true){
			audio.PlayOneShot(menuSound1);
			unlimitedAmmo = false;
			unlimitedAmmoGUI.guiTexture.texture = limitedAmmoTexture;
		}
		else{
			audio.PlayOneShot(menuSound2);
			unlimitedAmmo = true;
			unlimitedAmmoGUI.guiTexture.texture = unlimitedAmmoTexture;
			ammo = 30;
			UpdateClip();
		}
	}
	
	public void CheckThumbstick () {
		if(thumbstickControlGUI.guiTexture.HitTest(fingerPos)) { 
			SetThumbstick();
			cameraControlScript.SetNavigate (false);
		}	
	}
	
	/// <summary>
	/// Saves the choice under thumbstickDirection, which Start reads back on the next launch.
	/// </summary>
	public void SetThumbstick () { //swap thumbstick
		
		if(regularThumbstick){
			audio.PlayOneShot(menuSound1);
			regularThumbstick = false;
			
			PlayerPrefs.SetFloat("thumbstickDirection", -1);
			
			cameraControlScript.thumbstickDirection = -1;
			
			thumbstickControlGUI.guiTexture.texture = invertedControlTexture;
		}
		
		else{
			audio.PlayOneShot(menuSound2);
			regularThumbstick = true;
			
			PlayerPrefs.SetFloat("thumbstickDirection", 1);
			
			cameraControlScript.thumbstickDirection = 1;
			
			thumbstickControlGUI.guiTexture.texture = regularControlTexture;
		}
	}
	
	public void CheckAccessories () { //go to accessories panel
		if(GUIControlAccessoriesTab.guiTexture.HitTest(fingerPos)) {
			ChooseAccessories();
			cameraControlScript.SetNavigate (false);
		}	
	}
	
	/// <summary>
	/// Swaps the settings panel for the accessories rail picker. isSettingsMenu stays true, so
	/// Update routes presses through the accessories branch.
	/// </summary>
	public void ChooseAccessories () {
		
		isAccessoriesMenu = true;
		
		audio.PlayOneShot(menuSound2);
		
		settingsMenuGUI.guiTexture.enabled = false;
		
		slowMoGUI.guiTexture.enabled = false;
		unlimitedAmmoGUI.guiTexture.enabled = false;
		thumbstickControlGUI.guiTexture.enabled = false;
		
		//accessories tabs
		accessoriesMenuGUI.guiTexture.enabled = true;
		
		railOptions.guiTexture.enabled = true;
		
		isRailMenu = true;
	}
	
	/// <summary>
	/// Returns from one rail's toggles to the rail picker, hiding every toggle and clearing all
	/// rail flags.
	/// </summary>
	public void CheckAccessoriesBack () {
		if(accessoriesBackButton.guiTexture.HitTest(fingerPos)) { 
			
			isRailMenu = true;
			railOptions.guiTexture.enabled = true;
			
			scopeAttachedGUI.guiTexture.enabled = false;
			
			gripAttachedGUI.guiTexture.enabled = false;
			
			torchAttachedGUI.guiTexture.enabled = false;
			silencerAttachedGUI.guiTexture.enabled = false;
			laserAttachedGUI.guiTexture.enabled = false;
			
			topRailActive = false;
			midRailActive = false;
			botRailActive = false;
			
			accessoriesBackButton.guiTexture.enabled = false;
		}	
	}
	
	public void CheckTopRail () {
		if(GUIControlAccTopRail.guiTexture.HitTest(fingerPos)) AccessoriesTopRail();
	}
	
	/// <summary>
	/// Shows the two top rail buttons; both drive ToggleScope through UpperRailCheck.
	/// </summary>
	public void AccessoriesTopRail () {
		isRailMenu = false;
		
		railOptions.guiTexture.enabled = false;
		accessoriesBackButton.guiTexture.enabled = true;
		
		scopeAttachedGUI.guiTexture.enabled = true;
		
		laserAttachedGUI.guiTexture.enabled = true;
		
		topRailActive = true;
	}
	
	public void CheckMidRail () {
		if(GUIControlAccMidRail.guiTexture.HitTest(fingerPos)) AccessoriesMidRail();
	}
	
	/// <summary>
	/// Shows the torch and silencer toggles of the middle rail.
	/// </summary>
	public void AccessoriesMidRail () {
		isRailMenu = false;
		
		accessoriesBackButton.guiTexture.enabled = true;
		railOptions.guiTexture.enabled = false;
		torchAttachedGUI.guiTexture.enabled = true;
		silencerAttachedGUI.guiTexture.enabled = true;
		
		midRailActive = true;
	}
	
	public void CheckBotRail () {
		if(GUIControlAccBotRail.guiTexture.HitTest(fingerPos)) AccessoriesBotRail();
	}
	
	/// <summary>
	/// Shows the grip toggle of the bottom rail.
	/// </summary>
	public void AccessoriesBotRail () {
		isRailMenu = false;
		
		accessoriesBackButton.guiTexture.enabled = true;
		railOptions.guiTexture.enabled = false;
		
		gripAttachedGUI.guiTexture.enabled = true;
		
		botRailActive = true;
	}
	
	public void CheckSilencer () { //attack a silencer
		if(silencerAttachedGUI.guiTexture.HitTest(fingerPos)) { 
			ToggleSilencer();
			cameraControlScript.SetNavigate (false);
		}
	}
	
	/// <summary>
	/// Swaps the barrel and suppressor models and tells the camera control. When not zoomed, with a
	/// launcher fitted, silencing replaces the launcher grenade with grenadeButtonGUI, and
	/// unsilencing brings the grenade model back on the current side. A folded stock's camera
	/// offset follows: 0.09 unsilenced, 0.18 silenced.
	/// </summary>
	public void ToggleSilencer () {
		if(silenced){
			silenced = false;
			
			if(!stockIsExtended) stockCameraOffset = 0.09f;
			
			//handles grenade functionality and indictator UI
			if(!zoomedIn && grenadeAttached) {
				grenadeButtonGUI.guiTexture.enabled = false;
				if(viewNormal) grenade.renderer.enabled = true;
				else grenadeReverse.renderer.enabled = true;
			}
			
			cameraControlScript.silenced = false;
			
			audio.PlayOneShot(menuSound1);
			
			silencerAttachedGUI.guiTexture.texture = silencerDetachedTexture;
			
			suppressor.renderer.enabled = false;
			barrel.renderer.enabled = true;
			
			if(!zoomedIn && !zoomedOut) cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.HideGUI());
		}
		else{
			silenced = true;
			
			if(!stockIsExtended) stockCameraOffset = 0.18f;
			
			//handles grenade functionality and indicator UI
			if(!zoomedIn) 
			{
				if(grenadeAttached) grenadeButtonGUI.guiTexture.enabled = true;
				if(grenadeAttached) grenade.renderer.enabled = false;
				if(grenadeAttached) grenadeReverse.renderer.enabled = false;
			}
			
			cameraControlScript.silenced = true;
			
			audio.PlayOneShot(menuSound2);
			
			silencerAttachedGUI.guiTexture.texture = silencerAttachedTexture;
			
			suppressor.renderer.enabled = true;
			barrel.renderer.enabled = false;
			
			// Silencing switches the tutorial off.
			if (isTutorialOn) ToggleTutorialObjects();
			
			if(!zoomedIn && !zoomedOut) cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.FlashGUI());
		}
	}
	
	public void CheckScope () { //switch scopes
		if(scopeAttachedGUI.guiTexture.HitTest(fingerPos)) { 
			ToggleScope();
			cameraControlScript.SetNavigate (false);
		}
	}
	
	/// <summary>
	/// Either top rail button advances the same three-state scope cycle.
	/// </summary>
	public void UpperRailCheck () { //if either scope button is pressed
		if(scopeAttachedGUI.guiTexture.HitTest(fingerPos) || laserAttachedGUI.guiTexture.HitTest(fingerPos)) ToggleScope();
	}
	
	/// <summary>
	/// Cycles red dot, multi-scope with laser, bare rail, then red dot again. Leaving the
	/// multi-scope state switches the laser beam off on both sides, since LaserTriggerControl works
	/// only while scope2Attached is true. Only the sights on the current side change;
	/// ToggleOtherSide moves them when the side changes.
	/// </summary>
	public void ToggleScope () {
		if(scope1Attached){
			scope2Attached = true;
			scope1Attached = false;
			
			audio.PlayOneShot(menuSound2);
			
			scopeAttachedGUI.guiTexture.texture = scopeAttachedTexture;
			
			laserAttachedGUI.guiTexture.texture = laserAttachedTexture;
			
			if(viewNormal)
			{
			sightsRedDot.renderer.enabled = false;
			sightsMultiScope.renderer.enabled = true;
			}
			else
			{
			sightsRedDotOtherSide.renderer.enabled = false;
			sightsMultiScopeOtherSide.renderer.enabled = true;
			}
		}
		else if(scope2Attached){
			scope2Attached = false;
			scope1Attached = false;
			
			audio.PlayOneShot(menuSound1);
			
			scopeAttachedGUI.guiTexture.texture = scopeDetachedTexture;
			
			laserAttachedGUI.guiTexture.texture = laserDetachedTexture;
			
			laserBeam.renderer.enabled = false;
			laserBeamOtherSide.renderer.enabled = false;
			laserBeamOn = false;
			
			if(viewNormal)
			{
			sightsRedDot.renderer.enabled = false;
			sightsMultiScope.renderer.enabled = false;
			}
			else
			{
			sightsRedDotOtherSide.renderer.enabled = false;
			sightsMultiScopeOtherSide.renderer.enabled = false;
			}
			
		}
		else {
			scope2Attached = false;
			scope1Attached = true;
			
			audio.PlayOneShot(menuSound2);
			
			scopeAttachedGUI.guiTexture.texture = scopeAttachedTexture;
			
			laserAttachedGUI.guiTexture.texture = laserDetachedTexture;
			
			laserBeam.renderer.enabled = false;
			laserBeamOtherSide.renderer.enabled = false;
			laserBeamOn = false;
			
			if(viewNormal)
			{
			sightsRedDot.renderer.enabled = true;
			sightsMultiScope.renderer.enabled = false;
			}
			else
			{
			sightsRedDotOtherSide.renderer.enabled = true;
			sightsMultiScopeOtherSide.renderer.enabled = false;
			}
		}
	}
	
	public void CheckTorch () { //toggle torch
		if(torchAttachedGUI.guiTexture.HitTest(fingerPos)) {
			ToggleTorch();
			cameraControlScript.SetNavigate (false);
		}
	}
	
	/// <summary>
	/// Shows or hides the torch model. The glow is switched separately by TorchTriggerControl,
	/// which needs torchAttached.
	/// </summary>
	public void ToggleTorch () {
		if(torchAttached){
			torchAttached = false;
			
			audio.PlayOneShot(menuSound1);
			
			torchAttachedGUI.guiTexture.texture = torchDetachedTexture;
			
			torch.renderer.enabled = false;
		}
		else{
			torchAttached = true;
			
			audio.PlayOneShot(menuSound2);
			
			torchAttachedGUI.guiTexture.texture = torchAttachedTexture;
			
			torch.renderer.enabled = true;
		}
	}
	
	public void CheckGrip () { //toggle grip
		if(gripAttachedGUI.guiTexture.HitTest(fingerPos)) {
			ToggleGrip();
			cameraControlScript.SetNavigate (false);
		}
	}
	
	/// <summary>
	/// Only the grip on the current side is shown or hidden; ToggleOtherSide carries it across when
	/// the side changes.
	/// </summary>
	public void ToggleGrip () {
		if(gripAttached){
			gripAttached = false;
			
			audio.PlayOneShot(menuSound1);
			
			gripAttachedGUI.guiTexture.texture = gripDetachedTexture;
			
			if(viewNormal) grip.renderer.enabled = false;
			else gripOtherSide.renderer.enabled = false;
		}
		else{
			gripAttached = true;
			
			audio.PlayOneShot(menuSound2);
			
			gripAttachedGUI.guiTexture.texture = gripAttachedTexture;
			
			if(viewNormal) grip.renderer.enabled = true;
			else gripOtherSide.renderer.enabled = true;
		}
	}
	
	public void CheckKnife () {
	}
	
	/// <summary>
	/// Shows or hides the knife and tells the camera control. Switching it off outside zoom hides
	/// the pad GUI and eases the camera back with ReturnCamera.
	/// </summary>
	public void ToggleKnife () {
		if(knifeActive){
			knifeActive = false;
			
			cameraControlScript.knifeActive = false;
			
			audio.PlayOneShot(menuSound1);
			
			knifeAttachedGUI.guiTexture.texture = silencerDetachedTexture;
			
			knife.active = false;
			
			if(!zoomedIn && !zoomedOut){
				cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.HideGUI());
				StartCoroutine(ReturnCamera());
			
			}
		}
		else{
			knifeActive = true;
			
			cameraControlScript.knifeActive = true;
			
			audio.PlayOneShot(menuSound2);
			
			knifeAttachedGUI.guiTexture.texture = silencerAttachedTexture;
			
			knife.active = true;
			
			if(!zoomedIn && !zoomedOut) cameraControlScript.moveTouchPad.StartCoroutine(cameraControlScript.moveTouchPad.FlashGUI());
		}
	}
	
	/// <summary>
	/// Eases the camera toward originalCameraPosition plus only the side offset, 31 times at 0.016
	/// second real-time intervals. Meanwhile Update also eases it each frame toward its own target.
	/// </summary>
	public IEnumerator ReturnCamera () {
		int i = 1;
		while(i < 32){
			cameraTransform.position = Vector3.Lerp(cameraTransform.position ,originalCameraPosition + new Vector3(0, 0, viewDifferentOffset), Time.deltaTime * 25);
			yield return new WaitForSeconds (0.016f * slowMoFactor);
			i++;
		}
	}
	
	/// <summary>
	/// A side swap is refused while one is already running, while a grenade is loading, or while
	/// the camera follows a grenade.
	/// </summary>
	public void CheckOtherSide () {
		if(otherSideGUI.guiTexture.HitTest(fingerPos) && !movingToOtherSide && !grenadeLoadingAuto && !followingGrenade) StartCoroutine(ToggleOtherSide());
	}
	
	/// <summary>
	/// Swaps to the other side of the gun in phases. It sets transition offsets (z 1.72, height
	/// 0.175) so Update starts moving the camera, then waits 0.25 seconds of real time. It then
	/// swaps every paired model, mirrors the counter and the tutorial, turns the camera 180 degrees
	/// about y and sets the final offset. Finally it holds movingToOtherSide for 0.2 seconds more.
	/// </summary>
	public IEnumerator ToggleOtherSide(){
		movingToOtherSide = true;
		
		if(viewNormal){
			
			viewNormal = false;
			viewDifferentOffset = 1.72f;
			viewHeightJumpOffset = 0.175f; 
			
			yield return new WaitForSeconds (0.25f * slowMoFactor);  //wait before turning off objects since there is no time transition
			
			//gunBodyNormal
			gunBack.renderer.enabled = true;
			gunBody.renderer.enabled = false;
			if(stockIsExtended)
			{
				stockExtendedOtherSide.renderer.enabled = true;
				stockExtended.renderer.enabled = false;
			}
			else
			{
				stockFoldedOtherSide.renderer.enabled = true;
				stockFolded.renderer.enabled = false;
			}
			
			if(scope1Attached){
				sightsRedDot.renderer.enabled = false;
				sightsRedDotOtherSide.renderer.enabled = true;
			}
			
			else if(scope2Attached){
				sightsMultiScope.renderer.enabled = false;
				sightsMultiScopeOtherSide.renderer.enabled = true;
			}
			
			slide.renderer.enabled = false;
			slideOtherSide.renderer.enabled = true;
			handleForward.renderer.enabled = false;
			handleSideways.renderer.enabled = false;
			handleForwardOtherSide.renderer.enabled = true;
			fireSelect.renderer.enabled = false;
			fireSelectOtherSide.renderer.enabled = true;
			fireSelectShadow.renderer.enabled = false;
			gunBodyShadow.renderer.enabled = false;
			
			if(gripAttached){
				grip.renderer.enabled = false;
				gripOtherSide.renderer.enabled = true;
			}
			
			trigger.renderer.enabled = false;
			triggerOtherSide.renderer.enabled = true;
			
			magRelease.renderer.enabled = false;
			magReleaseOtherSide.renderer.enabled = true;
			
			if(torchAttached) torch.renderer.enabled = false;
			
			if(laserBeamOn){
				laserBeam.renderer.enabled = false;
				laserBeamOtherSide.renderer.enabled = true;
			}
			
			// The seated magazine is swapped for its mirror, and the blackout top follows unless a
			// replacement magazine is on screen.
			clipFull.renderer.enabled = false;
			magazineOtherSide.renderer.enabled = true;
			
			magazineBlackOutTop.renderer.enabled = false;
			if(!newAmmoOnScreen) magazineBlackOutTopOtherSide.renderer.enabled = true;
			
			// A negative x scale mirrors the counter texture for the reversed view.
			clipIndicator.transform.localScale = new Vector3(-0.086250f, clipIndicator.transform.localScale.y, clipIndicator.transform.localScale.z);
			
			if(isTutorialOn) TutorialStep(tutorialGroup, tutorialStep);
			
			//camera rotation facing the other side
			mainCamera.transform.localEulerAngles = new Vector3(mainCamera.transform.localEulerAngles.x, 180, mainCamera.transform.localEulerAngles.z);
			
			viewDifferentOffset = 3.43f;
			viewHeightJumpOffset = 0;
			
			yield return new WaitForSeconds (0.2f);
			
			movingToOtherSide = false;
		}
		else {
			viewNormal = true;
			viewDifferentOffset = 1.72f;
			viewHeightJumpOffset = 0.175f; 
			yield return new WaitForSeconds (0.25f * slowMoFactor);  //wait before turning off objects since there is no time transition
			
			//gunBodyNormal
			gunBack.renderer.enabled = false;
			gunBody.renderer.enabled = true;
			if(stockIsExtended)
			{	stockExtendedOtherSide.renderer.enabled = false;
				stockExtended.renderer.enabled = true;
				fireSelect.renderer.enabled = true;
			}
			else
			{	stockFoldedOtherSide.renderer.enabled = false;
				stockFolded.renderer.enabled = true;
				gunBodyShadow.renderer.enabled = true;
				fireSelectShadow.renderer.enabled = true;
			}
			
			if(scope1Attached){
				sightsRedDot.renderer.enabled = true;
				sightsRedDotOtherSide.renderer.enabled = false;
			}
			
			else if(scope2Attached){
				sightsMultiScope.renderer.enabled = true;
				sightsMultiScopeOtherSide.renderer.enabled = false;
			}
			
			slide.renderer.enabled = true;
			slideOtherSide.renderer.enabled = false;
			handleForward.renderer.enabled = true;
			handleSideways.renderer.enabled = false;
			handleForwardOtherSide.renderer.enabled = false;
			handleSidewaysOtherSide.renderer.enabled = false;
			fireSelect.renderer.enabled = false;
			fireSelectOtherSide.renderer.enabled = false;
			
			if(gripAttached){
				grip.renderer.enabled = true;
				gripOtherSide.renderer.enabled = false;
			}
			
			trigger.renderer.enabled = true;
			triggerOtherSide.renderer.enabled = false;
			
			magRelease.renderer.enabled = true;
			magReleaseOtherSide.renderer.enabled = false;
			
			if(torchAttached) torch.renderer.enabled = true;
			
			if(laserBeamOn){
				laserBeam.renderer.enabled = true;
				laserBeamOtherSide.renderer.enabled = false;
			}
			
			clipFull.renderer.enabled = true;
			magazineOtherSide.renderer.enabled = false;
			
			if(!newAmmoOnScreen) magazineBlackOutTop.renderer.enabled = true;
			magazineBlackOutTopOtherSide.renderer.enabled = false;
			
			clipIndicator.transform.localScale = new Vector3(0.086250f, clipIndicator.transform.localScale.y, clipIndicator.transform.localScale.z);
			
			if(isTutorialOn) TutorialStep(tutorialGroup, tutorialStep);
			
			//camera rotation facing back
			mainCamera.transform.localEulerAngles = new Vector3(mainCamera.transform.localEulerAngles.x, 0, mainCamera.transform.localEulerAngles.z);
			
			viewDifferentOffset = 0;
			viewHeightJumpOffset = 0;
			
			yield return new WaitForSeconds (0.2f);
			
			movingToOtherSide = false;
		}
	}
	
	public void CheckTutorial () {
		if(GUITutorialButton.guiTexture.HitTest(fingerPos)) ToggleTutorialObjects();
	}
	
	/// <summary>
	/// Switching the tutorial on first cancels slow motion, the silencer, zoom and a folded stock.
	/// It then starts the arrow if the step uses it and shows the current group. Switching it off
	/// hides the text and arrow, returns the arrow to its side's start x, and fades out any trigger
	/// or grenade hint.
	/// </summary>
	public void ToggleTutorialObjects () {
		if(!isTutorialOn){
			
			if(isSlowMo) SlowMo();
			
			isTutorialOn = true;
			tutorialText.guiTexture.enabled = true;
			
			GUITutorialButton.guiTexture.texture = tutorialButtonActiveGUI;
			
			if(silenced) ToggleSilencer();
			if(zoomedIn) StartCoroutine(Zoom());
			if(!stockIsExtended) StartCoroutine(ExtendStock());
			
			if(tutorialGroup == 1){
				if(tutorialStep == 1 && !arrowAnimating) StartCoroutine(AnimateArrow());
			}
			else
			{
				if(tutorialStep == 1){
					if(!arrowAnimating) StartCoroutine(AnimateArrow());
				}
				else if(tutorialStep == 3){
					if(!arrow2Animating) StartCoroutine(AnimateArrow());
				}
			}
			
			if(tutorialGroup == 1) Tutorial556();
			else TutorialGrenade();
		}
		else{
			isTutorialOn = false;
			tutorialText.guiTexture.enabled = false;
			tutorialTextSelection.guiTexture.enabled = false;
			
			TutorialArrow.guiTexture.enabled = false;
			
			if(viewNormal) TutorialArrow.transform.position = new Vector3(0.3400f, TutorialArrow.transform.position.y, TutorialArrow.transform.position.z);
			
			else TutorialArrow.transform.position = new Vector3(0.500f, TutorialArrow.transform.position.y, TutorialArrow.transform.position.z);
			
			GUITutorialButton.guiTexture.texture = tutorialButtonInactiveGUI;
			if(TutorialTrigger.guiTexture.enabled) StartCoroutine(FadeOut(TutorialTrigger));
			if(tutorialGrenade.guiTexture.enabled) StartCoroutine(FadeOut(tutorialGrenade));
		}
	}
	
	/// <summary>
	/// Eases the arrow's x toward arrowDestination every 0.016 seconds, with factor
	/// deltaTime*4/slowMoFactor, for as long as the tutorial is on and the step it started on (1 or
	/// 3) is current. arrowAnimating and arrow2Animating stop a second loop starting for the same
	/// step. Started on any other step, it only enables the arrow.
	/// </summary>
	public IEnumerator AnimateArrow(){
		
		TutorialArrow.guiTexture.enabled = true;
		
		Transform arrowTransform = TutorialArrow.transform;
		
		if(tutorialStep == 1){
			arrowAnimating = true;
			while(tutorialStep == 1 && isTutorialOn){
			arrowTransform.position = new Vector3(Mathf.Lerp(arrowTransform.position.x, arrowDestination, Time.deltaTime * 4 / slowMoFactor), arrowTransform.position.y, arrowTransform.position.z);
			yield return new WaitForSeconds(0.016f);
			}
			arrowAnimating = false;
		}
		
		if(tutorialStep == 3){
			arrow2Animating = true;
			while(tutorialStep == 3 && isTutorialOn){
			arrowTransform.position = new Vector3(Mathf.Lerp(arrowTransform.position.x, arrowDestination, Time.deltaTime * 4 / slowMoFactor), arrowTransform.position.y, arrowTransform.position.z); 
			yield return new WaitForSeconds(0.016f);
			}
			arrow2Animating = false;
		}
	}

	
	
	/// <summary>
	/// A press inside pixel rectangle x 155 to 213, y 283 to 301 (bounds excluded), measured from
	/// the screen's bottom-left, selects the rifle tutorial. It is refused while a grenade is in
	/// flight.
	/// </summary>
	public void CheckTutorial556 () {
		if(downX > 155 && downY > 283 && downX < 213 && downY < 301 && canChangeTutorial) Tutorial556();
	}
	
	/// <summary>
	/// Selects the rifle group and picks the step from the gun state: a chambered round gives step
	/// 3; otherwise an empty magazine gives step 4 and a loaded one gives step 1.
	/// </summary>
	public void Tutorial556 () {
		
		tutorialGroup = 1;
		
		TutorialTrigger.guiTexture.enabled = false;
		tutorialGrenade.guiTexture.enabled = false;
		
		tutorialTextSelection.guiTexture.texture = tutorialSelection556;
		
		audio.PlayOneShot(menuSound2);
		
		if(zoomedIn) StartCoroutine(Zoom());
		if(ammo == 0) if(!chambered) TutorialStep(1, 4); else TutorialStep(1, 3);
		else if(!chambered) TutorialStep(1, 1);
		else TutorialStep(1, 3);
	}
	
	public void CheckTutorialGrenade () {
		if(downX > 244 && downY > 283 && downX < 305 && downY < 301 && canChangeTutorial) TutorialGrenade();
	}
	
	/// <summary>
	/// Selects the grenade group and places the arrow: zero x scale on the normal side, -0.2 on the
	/// other. Unloaded, it shows step 1, or step 2 once the slide is fully open. Loaded, it shows
	/// step 3 with the slide open and step 4 with it closed.
	/// </summary>
	public void TutorialGrenade () {
		
		tutorialGroup = 2;
		
		TutorialTrigger.guiTexture.enabled = false;
		tutorialTextSelection.guiTexture.texture = tutorialSelectionGrenade;
		
		audio.PlayOneShot(menuSound1);
		
		if(zoomedIn) StartCoroutine(Zoom());
		
		TutorialArrow.transform.position = new Vector3(TutorialArrow.transform.position.x, 0.396f, TutorialArrow.transform.position.z);
		
		if(viewNormal){
			TutorialArrow.transform.position = new Vector3(0.56f, TutorialArrow.transform.position.y, TutorialArrow.transform.position.z); 
			TutorialArrow.transform.localScale = new Vector3(0, TutorialArrow.transform.localScale.y, TutorialArrow.transform.localScale.z);
		}
		else {
			TutorialArrow.transform.position = new Vector3(0.45f, TutorialArrow.transform.position.y, TutorialArrow.transform.position.z); 
			TutorialArrow.transform.localScale = new Vector3(-0.2f, TutorialArrow.transform.localScale.y, TutorialArrow.transform.localScale.z);
		}
		
		if(!grenadeChambered) { 
			if(!grenadeSlideOpenFull) TutorialStep(2,1);
			else TutorialStep(2,2);
		}
		else {
			if(grenadeSlideOpen) TutorialStep(2, 3);
			else TutorialStep(2,4);
		}
	}
	
	public void CheckFireMode () { //set fire mode on long press
	}
	
	/// <summary>
	/// Each selector tap advances the mode 0, 1, 2, 3 and back to 0. After the change the selector
	/// sits at -45 degrees about z for modes 1 and 3, 0 for mode 2 and -90 for mode 0.
	/// </summary>
	public void ToggleFireMode () {
		audio.PlayOneShot(menuSound1);
		
		switch(fireMode){
		case 0:
			fireMode = 1;
			
			fireSelect.transform.localEulerAngles = new Vector3 (fireSelect.transform.localEulerAngles.x, fireSelect.transform.localEulerAngles.y, -45);
			break;
		case 1:
			fireMode = 2;
			
			fireSelect.transform.localEulerAngles = new Vector3 (fireSelect.transform.localEulerAngles.x, fireSelect.transform.localEulerAngles.y, 0);
			break;
		case 2:
			fireMode = 3;
			
			fireSelect.transform.localEulerAngles = new Vector3 (fireSelect.transform.localEulerAngles.x, fireSelect.transform.localEulerAngles.y, -45);
			break;
		case 3:
			fireMode = 0;
			
			fireSelect.transform.localEulerAngles = new Vector3 (fireSelect.transform.localEulerAngles.x, fireSelect.transform.localEulerAngles.y, -90);
			break;
		}
	}
	
	/// <summary>
	/// Outside the accessories menu, the settings button opens the menu only when it is closed and
	/// nothing is busy. Inside it, the settings tab sets backToSettings first, so the settings
	/// panel returns.
	/// </summary>
	public void CheckSettings () {
		if(!isAccessoriesMenu){
			if(GUISettingsButton.guiTexture.HitTest(fingerPos) && !isSettingsMenu && !isBusy) StartCoroutine(ToggleSettings());
		}else{
			if(GUIControlSettingsTab.guiTexture.HitTest(fingerPos)) {
				backToSettings = true;
				StartCoroutine(ToggleSettings());
			}
		}
	}
	
	
	
	/// <summary>
	/// A closed menu opens on the settings panel. Open accessories without backToSettings close
	/// everything; with it, they switch to the settings panel. Open settings close. Opening either
	/// way turns the tutorial off. isBusy holds for one frame, so the same press cannot also fire
	/// through the CheckFireButton call that follows.
	/// </summary>
	public IEnumerator ToggleSettings () {
		isBusy = true;
		
		if(isSettingsMenu == true){
			
			if(isAccessoriesMenu == true && backToSettings == false){
				audio.PlayOneShot(menuSound1);
				isSettingsMenu = false;
				isAccessoriesMenu = false;
				
				accessoriesMenuGUI.guiTexture.enabled = false;
				
				scopeAttachedGUI.guiTexture.enabled = false;
				gripAttachedGUI.guiTexture.enabled = false;
				torchAttachedGUI.guiTexture.enabled = false;
				silencerAttachedGUI.guiTexture.enabled = false;
				laserAttachedGUI.guiTexture.enabled = false;
				
				topRailActive = false;
				midRailActive = false;
				botRailActive = false;
				
				accessoriesBackButton.guiTexture.enabled = false;
				railOptions.guiTexture.enabled = false;
				
				isSettingsMenu = false;
				GUISettingsButton.guiTexture.texture = settingsButtonInactiveGUI;
				
				settingsMenuGUI.guiTexture.enabled = false;
				
				slowMoGUI.guiTexture.enabled = false;
				unlimitedAmmoGUI.guiTexture.enabled = false;
				thumbstickControlGUI.guiTexture.enabled = false;
				
				otherSideGUI.guiTexture.enabled = true;
				topMenuGUI.guiTexture.enabled = false;
				
				
				
			}
			
			else if(isAccessoriesMenu == true && backToSettings == true){
				audio.PlayOneShot(menuSound2);
				isSettingsMenu = true;
				isAccessoriesMenu = false;
				
				scopeAttachedGUI.guiTexture.enabled = false;
				gripAttachedGUI.guiTexture.enabled = false;
				torchAttachedGUI.guiTexture.enabled = false;
				silencerAttachedGUI.guiTexture.enabled = false;
				laserAttachedGUI.guiTexture.enabled = false;
				
				accessoriesBackButton.guiTexture.enabled = false;
				railOptions.guiTexture.enabled = false;
				
				topRailActive = false;
				midRailActive = false;
				botRailActive = false;
				
				GUISettingsButton.guiTexture.texture = settingsButtonActiveGUI;
				settingsMenuGUI.guiTexture.enabled = true;
				accessoriesMenuGUI.guiTexture.enabled = false;
				
				slowMoGUI.guiTexture.enabled = true;
				unlimitedAmmoGUI.guiTexture.enabled = true;
				thumbstickControlGUI.guiTexture.enabled = true;
				
				otherSideGUI.guiTexture.enabled = false;
				topMenuGUI.guiTexture.enabled = true;
				
				backToSettings = false;
				
				if(isTutorialOn) ToggleTutorialObjects();
			}
			
			else {
				audio.PlayOneShot(menuSound1);
				isSettingsMenu = false;
				
				GUISettingsButton.guiTexture.texture = settingsButtonInactiveGUI;
				
				settingsMenuGUI.guiTexture.enabled = false;
				
				slowMoGUI.guiTexture.enabled = false;
				unlimitedAmmoGUI.guiTexture.enabled = false;
				thumbstickControlGUI.guiTexture.enabled = false;
				
				otherSideGUI.guiTexture.enabled = true;
				topMenuGUI.guiTexture.enabled = false;
			}
		}
		else{
			audio.PlayOneShot(menuSound2);
			isSettingsMenu = true;
			isAccessoriesMenu = false;
			
			scopeAttachedGUI.guiTexture.enabled = false;
			gripAttachedGUI.guiTexture.enabled = false;
			torchAttachedGUI.guiTexture.enabled = false;
			silencerAttachedGUI.guiTexture.enabled = false;
			laserAttachedGUI.guiTexture.enabled = false;
			accessoriesBackButton.guiTexture.enabled = false;
			railOptions.guiTexture.enabled = false;
			
			topRailActive = false;
			midRailActive = false;
			botRailActive = false;
			
			GUISettingsButton.guiTexture.texture = settingsButtonActiveGUI;
			settingsMenuGUI.guiTexture.enabled = true;
			accessoriesMenuGUI.guiTexture.enabled = false;
			
			slowMoGUI.guiTexture.enabled = true;
			unlimitedAmmoGUI.guiTexture.enabled = true;
			thumbstickControlGUI.guiTexture.enabled = true;
			
			otherSideGUI.guiTexture.enabled = false;
			topMenuGUI.guiTexture.enabled = true;
			
			if(isTutorialOn) ToggleTutorialObjects();
		
		}
		yield return null;
		isBusy = false;
	}
	
	public void CheckCloseSettings () {
		//checks if the players touched not the panel, but only if the panel is open, if they touch backtoGunselection we dont close the settings menu
		if(	(!settingsMenuGUI.guiTexture.HitTest(fingerPos) && isSettingsMenu && !GUIControlSelectGun.guiTexture.HitTest(fingerPos)) || GUIControlCloseMenu.guiTexture.HitTest(fingerPos) ){ //closes the panel
			StartCoroutine(ToggleSettings());
		}
	}
	
	/// <summary>
	/// Records the press for auto-fire unless it falls in the quick re-tap window, marks the
	/// trigger held, and fires if no shot or reload is running. The button shows active until
	/// release.
	/// </summary>
	public void CheckFireButton () { //primary fire mechanism
		if(GUIFireButton.guiTexture.HitTest(fingerPos)) { //fire on touch
			if(!autoFireHold) currentTapReference = triggerTapReference;
			triggerHeldDown = true;
			if(!isBusy && !isFiring) FireFromButton();
			GUIFireButton.guiTexture.texture = fireButtonActiveGUI;
		}
	}
	
	/// <summary>
	/// Opens the 0.11 second window after each release in which a new press keeps the older tap
	/// reference.
	/// </summary>
	public IEnumerator AutoFireHold () {
		autoFireHold = true;
		yield return new WaitForSeconds(0.11f);
		autoFireHold = false;
	}
	
	
	/// <summary>
	/// Shows the safety notice in the tutorial header for 0.75 seconds of real time, then restores
	/// the header for the current group.
	/// </summary>
	public IEnumerator FlashHelp () {
		tutorialTextSelection.guiTexture.texture = safetyOn;
		yield return new WaitForSeconds(0.75f * slowMoFactor);
		if(tutorialGroup == 1) tutorialTextSelection.guiTexture.texture = tutorialSelection556;
		else  tutorialTextSelection.guiTexture.texture = tutorialSelectionGrenade;
	}
	
	/// <summary>
	/// Fires the chambered round and advances the magazine. With ammo 1 and a round chambered, one
	/// shot drops ammo to 0 and keeps the chamber loaded, the next shot empties the chamber, and a
	/// third press clicks. Mode 2 fires nothing and runs FlashHelp. Mode 0 also starts the
	/// auto-fire timer and a 0.2 second isFiring lock.
	/// </summary>
	public void FireFromButton () { 
		
		
		if(!isBusy){
			if(chambered) {
				
				if(fireMode != 2) FireGun();
				else{
					StartCoroutine(FlashHelp());
					return;
				}
				
				if(fireMode == 0)StartCoroutine(ConstantFireTimer());
				
				//if ammo is limited, this will limit the round count
				if(ammo == 0)chambered = false;
				
				if(ammo >0){
					ammo -= 1;
					UpdateClip();
				}
				
				if(unlimitedAmmo && needsBump) chambered = false;
				
				if(fireMode == 0)StartCoroutine(triggerHold());
			}
			else audio.PlayOneShot(emptyClick);
		}
		
		

	}
	
	//handles holding FireGun down and having automatic fire
	public IEnumerator ConstantFireTimer () {
		// After 0.085 seconds, automatic fire continues only if no release has happened since the
		// press. Each auto shot schedules the next, so holding fires roughly 11 rounds per second.
		yield return new WaitForSeconds(0.085f);
		if (triggerTapReference == currentTapReference) CheckAutoFire();
	}
	
	/// <summary>
	/// Fires again while the trigger is held. With an empty chamber it clicks and the chain stops,
	/// because no new timer is started.
	/// </summary>
	public void CheckAutoFire () {
		if (triggerHeldDown) {
			if (chambered) {
				FireGun();
				StartCoroutine(ConstantFireTimer());
			
				//if ammo is limited, this will limit the round count
				if(ammo == 0)chambered = false;
				
				if(ammo >0){
					ammo -= 1;
					UpdateClip();
				}
				
				if(unlimitedAmmo && needsBump) chambered = false;
			}
			else audio.PlayOneShot(emptyClick);
		}
	}
	
	
	/// <summary>
	/// Runs Bump instead of a reload when needsBump is set, clearing the flag first.
	/// </summary>
	public void CheckReloadButton () {
		
		if(GUIControlReload.guiTexture.HitTest(fingerPos)) {
			if(!needsBump) {
				cameraControlScript.SetNavigate (false);
				StartCoroutine(Reload()); 
			}
			else {
				needsBump = false;
				StartCoroutine(Bump());
			}
		}
		
	}
	
	/// <summary>
	/// Skipped while busy or firing, though gettingAmmo is still set and cleared. With a
	/// replacement magazine on screen, only the insert clip plays (0.6 s). Otherwise ClipOut drops
	/// the magazine (0.85 s), the blackout top hides, and ClipIn plays (0.4 s). Both paths close
	/// the release lever, mark the magazine seated and restore the blackout 0.4 seconds later.
	/// </summary>
	public IEnumerator Reload() {	
		gettingAmmo = true;
		if(!isBusy && !isFiring)
		{
			// Ammo is zeroed at once. Only a completed reload sets it back to 30.
			ammo = 0;
			isBusy = true;
			
				//reload animations and sounds here
				if(newAmmoOnScreen)
				{
					clipFull.animation.Rewind("ClipInOnscreen");
					clipFull.animation.Play("ClipInOnscreen");
					yield return new WaitForSeconds (0.6f);
					magRelease.transform.localPosition = new Vector3(magReleaseOriginalPosition, 
																	magRelease.transform.localPosition.y, 
																	magRelease.transform.localPosition.z);
					//must make the magrelease original position here
					audio.PlayOneShot(reload2);
				}
				else
				{
					magRelease.transform.localPosition = new Vector3(magReleaseOpenPosition, 
																	magRelease.transform.localPosition.y, 
																	magRelease.transform.localPosition.z);
					clipFull.animation.Rewind("ClipOut");
					clipFull.animation.Play("ClipOut");
					audio.PlayOneShot(reload1);
					yield return new WaitForSeconds (0.85f);
					
					if(viewNormal) magazineBlackOutTop.renderer.enabled = false;
					else magazineBlackOutTopOtherSide.renderer.enabled = false;
					clipFull.animation.Rewind("ClipIn");
					clipFull.animation.Play("ClipIn");
					yield return new WaitForSeconds (0.4f);
					
					//if clip release hit reset
					magRelease.transform.localPosition = new Vector3(magReleaseOriginalPosition, 
																	magRelease.transform.localPosition.y, 
																	magRelease.transform.localPosition.z);
					//must make the magrelease original position here
					audio.PlayOneShot(reload2);
				}
				
				StartCoroutine(ShowMagazineBlackOut());
				
				newAmmoOnScreen = false;
				
				ammoOnscreen = true;
				ammoNeedsGuiding = false;
				newAmmoTouchedOnce = false;
				ammoAttached = true;
				clipFull.active = true;

			isBusy = false;
			ammo = 30;
			// Reloading leaves chambered as it was, so the tutorial goes to step 3 with a round
			// chambered and to step 1 otherwise.
			if(tutorialGroup == 1) if(!chambered) TutorialStep(1, 1); else TutorialStep(1, 3);
		}
		gettingAmmo = false;
	}
	
	/// <summary>
	/// Shows the blackout on whichever side is in view when the wait ends, so a side swap during
	/// the 0.4 seconds is followed.
	/// </summary>
	public IEnumerator ShowMagazineBlackOut () {
		yield return new WaitForSeconds(0.4f); 
		if(viewNormal) magazineBlackOutTop.renderer.enabled = true;
		else magazineBlackOutTopOtherSide.renderer.enabled = true;
	} 
	
	/// <summary>
	/// Hides the grenade button and plays the load animation on the side in view, with the load
	/// sound 0.5 s in (0.9 s on the reverse side). After another 0.3 s it marks the grenade
	/// chambered. grenadeLoadingAuto blocks side swaps meanwhile.
	/// </summary>
	public IEnumerator ReloadGrenade () {
		
		grenadeButtonGUI.guiTexture.enabled = false;
		grenadeLoadingAuto = true;
		
		if(isTutorialOn && tutorialGrenade.guiTexture.enabled) StartCoroutine(FadeOut(tutorialGrenade));
		
		if(viewNormal){
			grenade.renderer.enabled = true;
			grenade.animation.Play("LoadAuto");
			yield return new WaitForSeconds (0.5f);
			audio.PlayOneShot(grenadeLoadSound);
			yield return new WaitForSeconds (0.3f);
		}
		else {
			grenadeReverse.renderer.enabled = true;
			grenadeReverse.animation.Play("LoadAuto");
			yield return new WaitForSeconds (0.9f);
			audio.PlayOneShot(grenadeLoadSound);
			yield return new WaitForSeconds (0.3f);
		}
		
		if(tutorialGroup == 2) TutorialStep(2, 3);
		
		grenadeLoadingAuto = false;
		grenadeChambered = true;
	}
	
	/// <summary>
	/// Brings a replacement magazine in after one has fallen away. The sound and counter appear at
	/// once, the blackout hides at 0.8 s and ClipAppear plays; 0.5 s later the magazine counts as
	/// on screen and waiting to be guided.
	/// </summary>
	public IEnumerator GetNewAmmo () {
		gettingAmmo = true;
		audio.PlayOneShot(reload3);
		clipIndicator.guiTexture.enabled = true;
		yield return new WaitForSeconds(0.8f);
		if(viewNormal) magazineBlackOutTop.renderer.enabled = false;
		else magazineBlackOutTopOtherSide.renderer.enabled = false;
		clipFull.animation.Play("ClipAppear");
		yield return new WaitForSeconds(0.5f);
		
		newAmmoOnScreen = true;
		ammoNeedsGuiding = true;
		gettingAmmo = false;
	}
	
	/// <summary>
	/// Refills to 30 at once, redraws the counter and plays the body bump animation, using the
	/// top-lock variant when topLock is set.
	/// </summary>
	public IEnumerator Bump (){
		ammo = 30;
		UpdateClip();
		audio.PlayOneShot(reload3);
		
		if(!topLock){
		gunBody.animation.Rewind("Bump");
		gunBody.animation.Play("Bump");
		}
		else {
		gunBody.animation.Rewind("BumpToplock");
		gunBody.animation.Play("BumpToplock");
		}
		
		yield return new WaitForSeconds(0.3f); //gets new Ammo
	}
	
	/// <summary>
	/// Raycasts up to 5 units from the press point and reacts to the named control collider it
	/// hits. It is skipped entirely while a shot is cycling. One ray hits one collider, so at most
	/// one of the name branches acts.
	/// </summary>
	public IEnumerator CheckColliders () {
		if(!isFiring){	
		
			//check touched controls
			Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			RaycastHit hit = new RaycastHit();
			
			if (Physics.Raycast(ray, out hit, 5)) {
			    Transform objecthit =  hit.transform as Transform; 
				
				// Manual return from the grenade camera, doing the same steps as the end of
				// FollowGrenade. FollowGrenade then skips its own return because
				// manualExplosionReturn is set.
				if(hit.collider.name == "ReturnCameraControl"){
					manualExplosionReturn = true;
					
					followingGrenade = false;
					cameraControlScript.followingGrenade = false;
					grenadeFollowOffset = 0;
					smoothing = 25;
					yield return new WaitForSeconds(0.5f);
					
					if(!zoomedIn && !silenced && grenadeAttached){
						if(viewNormal){
							grenade.renderer.enabled = true;
							grenade.animation.Play("Appear");
						}
						else {
							grenadeReverse.renderer.enabled = true;
							grenadeReverse.animation.Play("Appear");
						}
					}else{
						grenadeButtonGUI.guiTexture.enabled = true;
					}
					
					yield return new WaitForSeconds(0.4f);
					
					grenadeOnScreen = true;
					firingGrenade = false;
					canChangeTutorial = true;
				}
				
				// The launcher fires only with a grenade chambered and the slide fully closed. The
				// slide collider is disabled for 0.2 seconds so that this press cannot also drag
				// it.
				if(hit.collider.name == "GrenadeTriggerControl" && grenadeAttached && grenadeChambered && grenadeSlideClosedFull){
					firingGrenade = true;
					grenadeOnScreen = false;
					StartCoroutine(DisableGrenadeSlide());
					FireGrenade();
				}
				
				if(hit.collider.name == "SelectorSwitchControl") ToggleFireMode();
				
				//release clip
				if(hit.collider.name == "MagReleaseControl" && ammoAttached){
					if(viewNormal) magazineBlackOutTop.renderer.enabled = false;
					else magazineBlackOutTopOtherSide.renderer.enabled = false;
					magRelease.transform.localPosition = new Vector3(magReleaseOpenPosition, 
																		magRelease.transform.localPosition.y, 
																		magRelease.transform.localPosition.z);
					ammoAttached = false;
				}
				
				// The torch glow responds only on the normal side and only with the torch fitted,
				// but it switches both sides' glows together.
				if(hit.collider.name == "TorchTriggerControl" && viewNormal && torchAttached){
					if(torchOn){
						torchOn = false;
						audio.PlayOneShot(menuSound1);
						torchGlow.renderer.enabled = false;
						torchGlowOtherSide.renderer.enabled = false;
					}
					else{
						torchOn = true;
						audio.PlayOneShot(menuSound2);
						torchGlow.renderer.enabled = true;
						torchGlowOtherSide.renderer.enabled = true;
					}
				}
				
				// The laser responds only with the multi-scope attached, and it draws the beam on
				// the side in view.
				if(hit.collider.name == "LaserTriggerControl" && scope2Attached){
					if(laserBeamOn){
						laserBeamOn = false;
						audio.PlayOneShot(laserBeamOffSound);
						if(viewNormal) laserBeam.renderer.enabled = false;
						else laserBeamOtherSide.renderer.enabled = false;
					}
					else{
						laserBeamOn = true;
						audio.PlayOneShot(laserBeamOnSound);
						if(viewNormal) laserBeam.renderer.enabled = true;
						else laserBeamOtherSide.renderer.enabled = true;
					}
				}
				
				// Uses the same fire logic as FireFromButton, except that safe mode ends the
				// coroutine silently and single-shot modes use the shorter 0.08 second isFiring
				// lock.
				if(hit.collider.name == "TriggerControl"){
					
					triggerHeldDown = true;
					cameraControlScript.SetNavigate (false);
					if(!autoFireHold) currentTapReference = triggerTapReference;
					if(!isBusy){
						if(chambered) {
							
							if(fireMode != 2) FireGun();
							else yield break;
							
							//cycling with Auto Mode
							if(fireMode == 0)StartCoroutine(ConstantFireTimer());
							
							//if ammo is limited, this will limit the round count
							if(ammo == 0)chambered = false;
				
							if(ammo >0){
								ammo -= 1;
								UpdateClip();
							}
							
							if(unlimitedAmmo && needsBump) chambered = false;
							
							if(fireMode == 0) StartCoroutine(triggerHold());
							else StartCoroutine(SlowTriggerHold());
						}
						else audio.PlayOneShot(emptyClick);
					}
					
				}
				
			}
		}
	}
	
	/// <summary>
	/// Keeps a launcher press from also registering as a slide drag for 0.2 seconds.
	/// </summary>
	public IEnumerator DisableGrenadeSlide () {
		grenadeSlideControlCollider.active = false;
		yield return new WaitForSeconds(0.2f);
		grenadeSlideControlCollider.active = true;
	}
	
	/// <summary>
	/// Plays the body recoil animation, ejects a shell and fires the flash and sound; the callers
	/// do the ammo bookkeeping. With an empty magazine the rifle tutorial goes to its reload step,
	/// and the first shot fades out the trigger hint.
	/// </summary>
	public void FireGun () { 
	
			
			if(ammo == 0 && tutorialGroup == 1) TutorialStep(1, 4);
			
			if(!firstBulletFired){
				firstBulletFired = true;
				
				if(TutorialTrigger.guiTexture.enabled && tutorialGroup == 1) StartCoroutine(FadeOut(TutorialTrigger));
			}
			
			gunBody.animation.Rewind("Fire");
			gunBody.animation.Play("Fire");
			
			StartCoroutine(EjectShell());
			Flash();
	}
	
	/// <summary>
	/// Launches from the side in view, unloads the launcher and starts the camera follow. Tutorial
	/// switching is blocked until the grenade's return finishes.
	/// </summary>
	public void FireGrenade () {
		canChangeTutorial = false;
		manualExplosionReturn = false;
		
		TutorialTrigger.guiTexture.enabled = false;
		
		if(viewNormal){
			grenade.animation.Play("Fire");
			audio.PlayOneShot(grenadeFireSound);
			grenadeChambered = false;
			
			StartCoroutine(FollowGrenade());
		}
		else {
			grenadeReverse.animation.Play("Fire");
			audio.PlayOneShot(grenadeFireSound);
			grenadeChambered = false;
			
			StartCoroutine(FollowGrenade());
		}
	}
	
	//explosion camera
	public IEnumerator FollowGrenade () {
		// Moves the camera 4.5 units along x with slow smoothing, and after 0.6 seconds hides both
		// launcher grenades and explodes. 1.5 seconds later it restores the camera, and after 0.5
		// seconds more shows the launcher grenade, or the grenade button when zoomed, silenced or
		// without a launcher. It finishes 0.4 seconds later.
		followingGrenade = true;
		cameraControlScript.followingGrenade = true;
		grenadeFollowOffset = 4.5f;
		smoothing = 3;
		
		yield return new WaitForSeconds(0.6f);
		grenade.renderer.enabled = false;
		grenadeReverse.renderer.enabled = false;
		StartCoroutine(ExplodeGrenade());
		yield return new WaitForSeconds(1.5f); 
		
		if(!manualExplosionReturn){
			
			followingGrenade = false;
			cameraControlScript.followingGrenade = false;
			grenadeFollowOffset = 0;
			smoothing = 25;
			
			yield return new WaitForSeconds(0.5f);
			
			if(!zoomedIn && !silenced && grenadeAttached){
				if(viewNormal){
					grenade.renderer.enabled = true;
					grenade.animation.Play("Appear");
				}
				else {
					grenadeReverse.renderer.enabled = true;
					grenadeReverse.animation.Play("Appear");
				}
			}else{
				grenadeButtonGUI.guiTexture.enabled = true;
			}
			
			yield return new WaitForSeconds(0.4f);
			
			grenadeOnScreen = true;
			firingGrenade = false;
			canChangeTutorial = true;
			
		}
	}
	
	/// <summary>
	/// Shows the flash at scale 1.4 and then 2, about 0.033 seconds each, and hides it.
	/// </summary>
	public IEnumerator GrenadeFlash () {
		flash.renderer.enabled = true;
		flash.transform.localScale = new Vector3(1.4f, 1.4f, 1.4f);
		yield return new WaitForSeconds (0.033f); 
		flash.transform.localScale = new Vector3( 2, 2, 2);
		yield return new WaitForSeconds (0.033f);
		flash.renderer.enabled = false;
	}
	
	/// <summary>
	/// Plays the explosion sound and emits 9 particles. In the grenade tutorial the text hides, and
	/// 2.25 seconds of real time later the tutorial goes back to step 1.
	/// </summary>
	public IEnumerator ExplodeGrenade () {
		audio.PlayOneShot(grenadeExplodeSound);
		explosion.particleEmitter.Emit(9); 
		
		if(tutorialGroup == 2 && isTutorialOn){
			tutorialText.guiTexture.enabled = false;
			yield return new WaitForSeconds(2.25f * slowMoFactor);
			TutorialStep(2,1);
		}
	}
	
	/// <summary>
	/// Takes the next of eight pooled shells, restarts its Eject animation and starts a random
	/// spin. Random.Range(0,2) on ints returns 0 or 1, because the upper bound is excluded. It then
	/// advances the counter and later restarts the next shell sound source.
	/// </summary>
	public IEnumerator EjectShell () {
		
		GameObject ejectedShell = null;
		
		switch(ejectShellReference){
			case 1:
				ejectedShell = shell1;
				break;
			case 2:
				ejectedShell = shell2;
				break;
			case 3:
				ejectedShell = shell3;
				break;
			case 4:
				ejectedShell = shell4;
				break;
			case 5:
				ejectedShell = shell5;
				break;
			case 6:
				ejectedShell = shell6;
				break;
			case 7:
				ejectedShell = shell7;
				break;
			case 8:
				ejectedShell = shell8;
				break;
		}
		
		ejectedShell.active = true;
		ejectedShell.animation.Rewind("Eject");
		ejectedShell.animation.Play("Eject");
		
		int randomShellSpeed = Random.Range(0,2);
		
		if(randomShellSpeed == 0) StartCoroutine(ShellSpinSlow(ejectedShell));
		else StartCoroutine(ShellSpinFast(ejectedShell));
		
		//timing variables based on sequence
		float waitTime = 0.6f + ejectShellReference/10;
		// The counter wraps 1 to 8: 8 % 8 is 0, plus 1 gives 1. In waitTime above,
		// ejectShellReference/10 is integer division, which is 0 for 1 to 8, so the delay is 0.6
		// seconds.
		ejectShellReference = ejectShellReference % 8;
		ejectShellReference = ejectShellReference + 1;
		yield return new WaitForSeconds(waitTime);
		
		// Stop followed by Play restarts the source even if it is still sounding, and the index
		// wraps at the array length.
		shellSoundMaker[shellSoundEmitter].Stop();
		shellSoundMaker[shellSoundEmitter].Play();
		shellSoundEmitter = shellSoundEmitter + 1;
		if(shellSoundEmitter == shellSoundMaker.Length) shellSoundEmitter = 0;
	}
	
	/// <summary>
	/// Steps the shell texture across an 8-column atlas: columns 1 to 7 at 0.125 each, with four
	/// rows 0.0625 apart in the first pass and the next four rows in the second. That is 56 frames
	/// of animationFrameTime after a 0.02 second delay.
	/// </summary>
	public IEnumerator ShellSpinSlow (GameObject shell) {
		
		yield return new WaitForSeconds(0.02f);
		
		for(float i = 1; i < 8; ++i){
			shell.renderer.material.SetTextureOffset ("_MainTex", new Vector2(0.125f * i, 0));
			yield return new WaitForSeconds(animationFrameTime);
			shell.renderer.material.SetTextureOffset ("_MainTex", new Vector2(0.125f * i, -0.0625f));
			yield return new WaitForSeconds(animationFrameTime);
			shell.renderer.material.SetTextureOffset ("_MainTex", new Vector2(0.125f * i, -0.125f));
			yield return new WaitForSeconds(animationFrameTime);
			shell.renderer.material.SetTextureOffset ("_MainTex", new Vector2(0.125f * i, -0.1875f));
			yield return new WaitForSeconds(animationFrameTime);
		}
		
		for(float i = 1; i < 8; ++i){
			shell.renderer.material.SetTextureOffset ("_MainTex", new Vector2(0.125f * i, -0.25f));
			yield return new WaitForSeconds(animationFrameTime);
			shell.renderer.material.SetTextureOffset ("_MainTex", new Vector2(0.125f * i, -0.3125f));
			yield return new WaitForSeconds(animationFrameTime);
			shell.renderer.material.SetTextureOffset ("_MainTex", new Vector2(0.125f * i, -0.375f));
			yield return new WaitForSeconds(animationFrameTime);
			shell.renderer.material.SetTextureOffset ("_MainTex", new Vector2(0.125f * i, -0.4375f));
			yield return new WaitForSeconds(animationFrameTime);
		}
	}
	
	/// <summary>
	/// Uses the same atlas and 56 frames, but each pass takes every other row and the pair of
	/// passes runs twice, so the shell turns through the sequence twice in the same time.
	/// </summary>
	public IEnumerator ShellSpinFast (GameObject shell) {
		
		for(int p = 0; p < 2; ++p){
		
		for(float i = 1; i < 8; ++i){
			shell.renderer.material.SetTextureOffset ("_MainTex", new Vector2(0.125f * i, 0));
			yield return new WaitForSeconds(animationFrameTime);
			shell.renderer.material.SetTextureOffset ("_MainTex", new Vector2(0.125f * i, -0.125f));
			yield return new WaitForSeconds(animationFrameTime);
		}
		
		for(float i = 1; i < 8; ++i){
			shell.renderer.material.SetTextureOffset ("_MainTex", new Vector2(0.125f * i, -0.25f));
			yield return new WaitForSeconds(animationFrameTime);
			shell.renderer.material.SetTextureOffset ("_MainTex", new Vector2(0.125f * i, -0.375f));
			yield return new WaitForSeconds(animationFrameTime);
		}
		
		}
	}
	
	/// <summary>
	/// Shows the counter texture and magazine count animation for ammo 0 to 30; any other value
	/// changes nothing. At 1 with unlimited ammo, the count is reset to 30 after 1 is shown, so the
	/// next shot redraws 29.
	/// </summary>
	public void UpdateClip () {
		
		switch(ammo){
		case 0:
			clipIndicator.guiTexture.texture = ammo0;
			
			clipFull.animation.Play("ammo0");
			break;
		case 1:
			clipIndicator.guiTexture.texture = ammo1;
			
			clipFull.animation.Play("ammo1");
			
			if(unlimitedAmmo) ammo = 30;
			break;
		case 2:
			clipIndicator.guiTexture.texture = ammo2;
			
			clipFull.animation.Play("ammo2");
			break;
		case 3:
			clipIndicator.guiTexture.texture = ammo3;
			
			clipFull.animation.Play("ammo3");
			break;
		case 4:
			clipIndicator.guiTexture.texture = ammo4;
			
			clipFull.animation.Play("ammo4");
			break;
		case 5:
			clipIndicator.guiTexture.texture = ammo5;
			
			clipFull.animation.Play("ammo5");
			break;
		case 6:
			clipIndicator.guiTexture.texture = ammo6;
			
			clipFull.animation.Play("ammo6");
			break;
		case 7:
			clipIndicator.guiTexture.texture = ammo7;
			
			clipFull.animation.Play("ammo7");
			break;
		case 8:
			clipIndicator.guiTexture.texture = ammo8;
			
			clipFull.animation.Play("ammo8");
			break;
		case 9:
			clipIndicator.guiTexture.texture = ammo9;
			
			clipFull.animation.Play("ammo9");
			break;
		case 10:
			clipIndicator.guiTexture.texture = ammo10;
			
			clipFull.animation.Play("ammo10");
			break;
		case 11:
			clipIndicator.guiTexture.texture = ammo11;
			
			clipFull.animation.Play("ammo11");
			break;
		case 12:
			clipIndicator.guiTexture.texture = ammo12;
			
			clipFull.animation.Play("ammo12");
			break;
		case 13:
			clipIndicator.guiTexture.texture = ammo13;
			
			clipFull.animation.Play("ammo13");
			break;
		case 14:
			clipIndicator.guiTexture.texture = ammo14;
			
			clipFull.animation.Play("ammo14");
			break;
		case 15:
			clipIndicator.guiTexture.texture = ammo15;
			
			clipFull.animation.Play("ammo15");
			break;
		case 16:
			clipIndicator.guiTexture.texture = ammo16;
			
			clipFull.animation.Play("ammo16");
			break;
		case 17:
			clipIndicator.guiTexture.texture = ammo17;
			
			clipFull.animation.Play("ammo17");
			break;
		case 18:
			clipIndicator.guiTexture.texture = ammo18;
			
			clipFull.animation.Play("ammo18");
			break;
		case 19:
			clipIndicator.guiTexture.texture = ammo19;
			
			clipFull.animation.Play("ammo19");
			break;
		case 20:
			clipIndicator.guiTexture.texture = ammo20;
			
			clipFull.animation.Play("ammo20");
			break;
		case 21:
			clipIndicator.guiTexture.texture = ammo21;
			
			clipFull.animation.Play("ammo21");
			break;
		case 22:
			clipIndicator.guiTexture.texture = ammo22;
			
			clipFull.animation.Play("ammo22");
			break;
		case 23:
			clipIndicator.guiTexture.texture = ammo23;
			
			clipFull.animation.Play("ammo23");
			break;
		case 24:
			clipIndicator.guiTexture.texture = ammo24;
			
			clipFull.animation.Play("ammo24");
			break;
		case 25:
			clipIndicator.guiTexture.texture = ammo25;
			
			clipFull.animation.Play("ammo25");
			break;
		case 26:
			clipIndicator.guiTexture.texture = ammo26;
			
			clipFull.animation.Play("ammo26");
			break;
		case 27:
			clipIndicator.guiTexture.texture = ammo27;
			
			clipFull.animation.Play("ammo27");
			break;
		case 28:
			clipIndicator.guiTexture.texture = ammo28;
			
			clipFull.animation.Play("ammo28");
			break;
		case 29:
			clipIndicator.guiTexture.texture = ammo29;
			
			clipFull.animation.Play("ammo29");
			break;
		case 30:
			clipIndicator.guiTexture.texture = ammo30;
			
			clipFull.animation.Play("ammo30");
			break;
			
		}
		
	}
	
	/// <summary>
	/// Silenced shots play a one-shot sound with no muzzle flash. Unsilenced shots restart the
	/// muzzle animation and the next pooled gunshot source.
	/// </summary>
	public void Flash () {
		
		if(silenced) audio.PlayOneShot(silencedGunShot);
		else{
			newMuzzleFlash.active = true;
			newMuzzleAnimationScript.animationIndex = 0;
			soundMaker[soundEmitter].Stop();
			soundMaker[soundEmitter].Play();
			soundEmitter = soundEmitter + 1;
			if(soundEmitter == soundMaker.Length) soundEmitter = 0;
		}
	}
	
	/// <summary>
	/// Ejects a live round when the slide is pulled with a round chambered. It shares the shell
	/// counter and spin, and plays shellFull after the same 0.6 second wait.
	/// </summary>
	public IEnumerator EjectBullet () {
		GameObject ejectedShell = null;
		
		switch(ejectShellReference){
			case 1:
				ejectedShell = bullet1;
				break;
			case 2:
				ejectedShell = bullet2;
				break;
			case 3:
				ejectedShell = bullet3;
				break;
			case 4:
				ejectedShell = bullet4;
				break;
			case 5:
				ejectedShell = bullet5;
				break;
			case 6:
				ejectedShell = bullet6;
				break;
			case 7:
				ejectedShell = bullet7;
				break;
			case 8:
				ejectedShell = bullet8;
				break;
		}
		ejectedShell.active = true;
		ejectedShell.animation.Rewind("Eject");
		ejectedShell.animation.Play("Eject");
		
		int randomShellSpeed = Random.Range(0,2);
		
		if(randomShellSpeed == 0) StartCoroutine(ShellSpinSlow(ejectedShell));
		else StartCoroutine(ShellSpinFast(ejectedShell));
		
		//timing variables based on sequence
		float waitTime = 0.6f + ejectShellReference/10;
		ejectShellReference = ejectShellReference % 8;
		ejectShellReference = ejectShellReference + 1;
		yield return new WaitForSeconds(waitTime);
		audio.PlayOneShot(shellFull);
	}
	
	/// <summary>
	/// While isFiring is true, CheckColliders ignores presses and shakes do not fire. CheckAutoFire
	/// does not test it, so a held burst carries on.
	/// </summary>
	public IEnumerator triggerHold() {
		//the prevents over shooting out shots which may completely empty clip out
		//also assists slow fire which locks user into singleshoot
		
		isFiring = true;
		yield return new WaitForSeconds(0.2f);
		isFiring = false;
	}
	
	public IEnumerator SlowTriggerHold() {
		//locks down gun for slowFire
		
		isFiring = true;
		yield return new WaitForSeconds(0.08f);
		isFiring = false;
	}
	
	public void CheckSlide () {
	}
	
	public void ToggleFilteredTexture () {
	}
	
	/// <summary>
	/// Called every frame while a press is held. It raycasts from the finger and updates whichever
	/// drag the hit collider belongs to. The first hit of a drag records a start point, and later
	/// frames move the part by the finger's x or y change from there.
	/// </summary>
	public void SlideTouch () {
		Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
		RaycastHit hit = new RaycastHit();
		
		if (Physics.Raycast(ray, out hit, 5)) {
			    
			//slide sliding and calculation
			if(hit.collider.name == "SlideControl") {
				
				cameraControlScript.SetNavigate (false);
				
				if(!slideOffsetCalc){
				slideOffset = hit.point.x;
				
				slideOffsetCalc = true;
				//replacement of modelViewHandle when sliding
				if(viewNormal){
					handleForward.renderer.enabled = false;
					handleSideways.renderer.enabled = true;
				}
				else {
					handleForwardOtherSide.renderer.enabled = false;
					handleSidewaysOtherSide.renderer.enabled = true;
				}
				//end
				}
				
				// The slide follows the finger only between -0.021 and its rest x. Outside that
				// band it stays put while slideCalc keeps changing, and Update uses slideCalc for
				// the pull threshold and for extending the stock at -0.16.
				slideCalc = slideReturnPosition + hit.point.x - slideOffset; 
				
				if(slideCalc <= -0.021f){}
				else if(slideCalc >= slideReturnPosition){}
				else slide.transform.position = new Vector3(slideCalc, slide.transform.position.y, slide.transform.position.z);
				
				userSliding = true;
			}//end slide Sliding and Calculation
			
			//below scripting allows drag and drop style for the ammo Transform
			if(hit.collider.name == "MagazineControl" || ammoControlTouched){ //magazine ammo control, drag&drop 
				
				// Magazine drags are ignored while zooming or swapping sides.
				if(!zooming && !movingToOtherSide){
				
				// Start of a drag: record the hit, disable the other colliders, remember the
				// magazine position, open the release lever if the magazine is seated, and enlarge
				// the collider.
				if(!ammoControlTouched){ 
					ammoControlTouched = true;
					ammoControlOriginalPosition = hit.point.y;
					ammoControlOriginalPositionX = hit.point.x;
					
					otherColliders.SetActiveRecursively(false);
					newAmmoReturnPosition = ammoTransform.localPosition;
					
					if(ammoAttached){
					magRelease.transform.localPosition = new Vector3(magReleaseOpenPosition, 
																		magRelease.transform.localPosition.y, 
																		magRelease.transform.localPosition.z);
					}
					
					if(newAmmoOnScreen) newAmmoTouchedOnce = true;
					magazineBoxCollider.size = new Vector3(0.3f, 0.3f, 0.05f);
				}
				
				ammoControlCurrentPosition = hit.point.y;
				
				ammoControlCurrentPositionX = hit.point.x;
				
				// World hit deltas are scaled by 10 into magazine local units; a drag 0.03 down
				// gives an offset of -0.3.
				ammoControlOffset = (ammoControlCurrentPosition - ammoControlOriginalPosition) * 10;
				ammoControlOffsetX = -(ammoControlCurrentPositionX - ammoControlOriginalPositionX) * 10;
				
				//ammo is not yet to be deleted
				if(ammoAttached){
					// A seated magazine moves only downward. Past -0.25, a 0.025 drag, it
					// detaches, the count empties and the drop sound plays; the -0.3 from the
					// example above detaches it.
					if(ammoControlOffset <= 0){
					ammoTransform.localPosition = new Vector3(ammoTransform.localPosition.x, ammoCrateReturnPosition + ammoControlOffset, ammoTransform.localPosition.z);
					}
					
					if(ammoControlOffset < -0.25f && ammoAttached){
						ammoAttached = false;
						
						magRelease.transform.localPosition = new Vector3(magReleaseOpenPosition, 
																			magRelease.transform.localPosition.y, 
																			magRelease.transform.localPosition.z);
						
						ammo = 0;
						
						audio.PlayOneShot(reload1);
					}
				}
				
				//case ammo is out
				else { 
					
					if(ammoOnscreen){
					ammoTransform.localPosition = new Vector3(ammoTransform.localPosition.x, ammoCrateReturnPosition + ammoControlOffset, ammoTransform.localPosition.z);}
					
					// A replacement magazine follows the drag from its start position, clamped to
					// x -3..1.6 and y -15..0.3. It tilts (x - 0.3) * 10 degrees, so x 1.3 gives 10
					// degrees.
					if(newAmmoOnScreen){
					ammoTransform.localPosition = newAmmoReturnPosition + new Vector3 (ammoControlOffsetX, ammoControlOffset, 0); 
					ammoTransform.localPosition = new Vector3(Mathf.Clamp(ammoTransform.localPosition.x, -3, 1.6f), ammoTransform.localPosition.y, ammoTransform.localPosition.z); 
					ammoTransform.localPosition = new Vector3(ammoTransform.localPosition.x, Mathf.Clamp(ammoTransform.localPosition.y, -15, 0.3f), ammoTransform.localPosition.z); 
					ammoTransform.localEulerAngles = new Vector3(ammoTransform.localEulerAngles.x, ammoTransform.localEulerAngles.y, (ammoTransform.localPosition.x - 0.3f) * 10); 
					
					
					// Once it lies inside -0.5 < x < 0.5 and -0.6 < y < 0.6, it is inserted: the
					// count becomes 30, the lever closes, the flags reset, and the rifle tutorial
					// step follows the chamber state.
					Vector3 ammoPosition = ammoTransform.localPosition;
					
					//insert the clip once it is guided into place
					if(!(ammoPosition.x <= -0.5f) && !(ammoPosition.x >= .5) && !(ammoPosition.y  >= 0.6f) && !(ammoPosition.y <= -0.6f) && !ammoAttached){ 
						
						audio.PlayOneShot(reload2);
						
						clipFull.animation.Play("InsertClip"); 
						ammo = 30;
						
						magRelease.transform.localPosition = new Vector3(magReleaseOriginalPosition, 
																			magRelease.transform.localPosition.y, 
																			magRelease.transform.localPosition.z);
						
						//defaults clip back to attached, no longer on screen
						//color correction for mag blackout
						//updates clip indicator numerator
						ammoAttached = true;
						ammoOnscreen = true;
						newAmmoOnScreen = false;
						ammoNeedsGuiding = false;
						newAmmoTouchedOnce = false;
						ammoAttached = true;
						
						if(chambered) TutorialStep(1, 3);
						else TutorialStep(1, 1);
						
						StartCoroutine(ShowMagazineBlackOut());
						
					}
				
					}
				}
				}
			}
			
			//grenade launcher cocking
			if(hit.collider.name == "GrenadeSlideControl" && grenadeAttached) {
				
				// Grenade slide drag, guarded by grenadeAttached, with the start x recorded on the
				// first hit.
				cameraControlScript.SetNavigate (false);
				
				if(!GrenadeSlideOffsetCalc){
				GrenadeSlideOffset = hit.point.x;
				
				GrenadeSlideOffsetCalc = true;
				}
				
				// The slide moves only between 0.188 and 0.28, and not during a launch. Past 0.27
				// it snaps open to 0.269 with a sound; below 0.198 it snaps shut at 0.188. The
				// flags track closed below 0.198, partly open, and fully open past 0.27, and the
				// grenade tutorial steps follow.
				GrenadeSlideCalc = GrenadeSlideCurrentPosition + hit.point.x - GrenadeSlideOffset; 
				
				if(GrenadeSlideCalc <= 0.188f){}
				else if(GrenadeSlideCalc >= 0.28f){}
				else if(!firingGrenade) grenadeSlide.transform.position = new Vector3(GrenadeSlideCalc, grenadeSlide.transform.position.y, grenadeSlide.transform.position.z);
				
				if(GrenadeSlideCalc <= 0.27f){}
				else if(grenadeSlideOpen == false || (grenadeSlideOpenFull == false && !firingGrenade)){
					audio.PlayOneShot(grenadeSlideOpenSound);
					grenadeSlideOpen = true;
					grenadeSlideOpenFull = true;
					grenadeSlide.transform.position = new Vector3(0.269f, grenadeSlide.transform.position.y, grenadeSlide.transform.position.z);
					if(tutorialGroup == 2 && isTutorialOn && !grenadeChambered) TutorialStep(2,2);
				}
				
				if(GrenadeSlideCalc > 0.198f && grenadeSlideClosedFull) {
					grenadeSlideClosedFull = false;
					grenadeSlideOpen = true;
					if(tutorialGroup == 2 && isTutorialOn && grenadeChambered) TutorialStep(2,3);
				}
				
				if(GrenadeSlideCalc < 0.198f && grenadeSlideOpen){
					grenadeSlideOpen = false;
					grenadeSlideClosedFull = true;
					audio.PlayOneShot(grenadeSlideCloseSound);
					grenadeSlide.transform.position = new Vector3(0.188f, grenadeSlide.transform.position.y, grenadeSlide.transform.position.z);
					if(tutorialGroup == 2 && isTutorialOn && grenadeChambered) TutorialStep(2,4);
				}
				
				if(GrenadeSlideCalc < 0.27f && grenadeSlideOpenFull){
					grenadeSlideOpenFull = false;
					if(tutorialGroup == 2 && !grenadeChambered && isTutorialOn) TutorialStep(2,1);
				}
				
			}
			
			//stock folding and extension calculation
			if(hit.collider.name == "StockControl" && !movingToOtherSide) { 
				// Stock drag: 0.05 right of the start folds an extended stock, and 0.05 left
				// extends a folded one. stockMoving lets only one animation run at a time.
				if(!stockTouched){ 
					stockTouchOriginal = hit.point.x;
					stockTouched = true;
				}
				
				if(hit.point.x > stockTouchOriginal + 0.05f && stockIsExtended && !stockMoving) StartCoroutine(CollapseStock());
				if(hit.point.x < stockTouchOriginal - 0.05f && !stockIsExtended && !stockMoving) StartCoroutine(ExtendStock());
				
			}
		}
	}
	
	//included for Tutorial
	public IEnumerator FadeIn (GUITexture fadeIn) {
		
		// Fades a hint from alpha 0 to 0.5 in 0.025 steps, one per frame, about 20 frames, and
		// then sets exactly 0.5.
		float start = 0;
		
		fadeIn.color = new Color(fadeIn.color.r, fadeIn.color.g, fadeIn.color.b, start);
		fadeIn.guiTexture.enabled = true;
		
		
		for( float i = 0; i < 0.5f; ){
			fadeIn.color = new Color(fadeIn.color.r, fadeIn.color.g, fadeIn.color.b, i);
			yield return null;
			i = i + 0.025f;
		}
		
		fadeIn.color = new Color(fadeIn.color.r, fadeIn.color.g, fadeIn.color.b, 0.5f);
		
	}
	
	/// <summary>
	/// Fades from 0.5 to 0 over about 20 frames and hides the hint. Alpha is reset to 0.5 so that a
	/// plain enable later shows it at the usual strength.
	/// </summary>
	public IEnumerator FadeOut (GUITexture fadeOut) {
		
		for( float i = 0.5f; i > 0; ){
			fadeOut.color = new Color(fadeOut.color.r, fadeOut.color.g, fadeOut.color.b, i);
			yield return null;
			i = i - 0.025f;
		}
		
		fadeOut.guiTexture.enabled = false;
		fadeOut.color = new Color(fadeOut.color.r, fadeOut.color.g, fadeOut.color.b, 0.5f);
		
	}
	
	//stock animation
	public IEnumerator CollapseStock () {
		
		// Plays the sound, turns the tutorial off and sets the camera offsets. Each frame model is
		// then shown for 0.033 seconds of real time while the previous one hides, ending on the
		// folded model. On the normal side it also swaps in the shadowed body, selector and bolt.
		// stockIsExtended changes only at the end, so stockMoving guards the animation.
		stockMoving = true;
		
		//plays stock slide sound
		audio.PlayOneShot(stockSlideSound);
		
		int frameIndex = 0;
		
		if(isTutorialOn) ToggleTutorialObjects();
		
		if(!silenced) stockCameraOffset = 0.09f;
		else stockCameraOffset = 0.18f;
		
		cameraControlScript.stockOffset = 0;  //camera offset
		
		if(viewNormal){
		
		stockExtended.renderer.enabled = false;
		
		foreach(GameObject frame in stockFrames){
			frame.renderer.enabled = true;
			if(frameIndex != 0) stockFrames[frameIndex-1].renderer.enabled = false;
			frameIndex += 1;
			yield return new WaitForSeconds(0.033f * slowMoFactor);
		}
		
		stockFolded.renderer.enabled = true;
		// After the loop, frameIndex equals the frame count, so this hides the last frame; the
		// array needs at least one frame.
		stockFrames[frameIndex - 1].renderer.enabled = false;
		
		gunBodyShadow.renderer.enabled = true;
		fireSelectShadow.renderer.enabled = true;
		fireSelect.renderer.enabled = false;
		boltShadow.renderer.enabled = true;
		bolt.renderer.enabled = false;
		
		}
		else {
		
		stockExtendedOtherSide.renderer.enabled = false;
		
		foreach(GameObject frame in stockFramesOtherSide){
			frame.renderer.enabled = true;
			if(frameIndex != 0) stockFramesOtherSide[frameIndex-1].renderer.enabled = false;
			frameIndex += 1;
			yield return new WaitForSeconds(0.033f * slowMoFactor);
		}
		
		stockFoldedOtherSide.renderer.enabled = true;
		stockFramesOtherSide[frameIndex - 1].renderer.enabled = false;
			
		}
		
		stockMoving = false;
		stockIsExtended = false;
		
	}
	
	/// <summary>
	/// Reverses the fold, resetting the camera offsets to 0 and -0.283 first. It shows frames from
	/// index 3 down to 0, each step hiding the frame after it, and then the extended model. After
	/// the loop frameIndex is -1, so the frame hidden last is index 0.
	/// </summary>
	public IEnumerator ExtendStock () {
		
		stockMoving = true;
		
		//plays stock slide sound
		audio.PlayOneShot(stockSlideSound);
		
		stockCameraOffset = 0;  //camera offset
		cameraControlScript.stockOffset = -0.283f;
		
		int frameIndex = default(int);
		
		if(viewNormal){
			
			stockFolded.renderer.enabled = false;
			
			gunBodyShadow.renderer.enabled = false;
			fireSelectShadow.renderer.enabled = false;
			fireSelect.renderer.enabled = true;
			
			boltShadow.renderer.enabled = false;
			bolt.renderer.enabled = true;
			
			frameIndex = 3;
			
			for(; frameIndex >= 0; --frameIndex){
				stockFrames[frameIndex].renderer.enabled = true;
				// With exactly four frames, index 3 is the last and has nothing after it to hide.
				if(frameIndex != stockFrames.Length - 1) stockFrames[frameIndex + 1].renderer.enabled = false;
				yield return new WaitForSeconds(0.033f * slowMoFactor);
			}
			
			stockExtended.renderer.enabled = true;
			stockFrames[frameIndex + 1].renderer.enabled = false;
			
		}
		else {
			
			stockFoldedOtherSide.renderer.enabled = false;
			
			gunBodyShadow.renderer.enabled = false;
			boltShadow.renderer.enabled = false;
			bolt.renderer.enabled = true;
			
			
			frameIndex = 3;
			for(; frameIndex >= 0; --frameIndex){
				stockFramesOtherSide[frameIndex].renderer.enabled = true;
				if(frameIndex != stockFramesOtherSide.Length - 1) stockFramesOtherSide[frameIndex + 1].renderer.enabled = false;
				yield return new WaitForSeconds(0.033f * slowMoFactor);
			}
			
			stockExtendedOtherSide.renderer.enabled = true;
			stockFramesOtherSide[frameIndex + 1].renderer.enabled = false;
			
		}
		
		stockMoving = false;
		stockIsExtended = true;
	}
	
	/// <summary>
	/// Sets the step number and text texture for a group, and places the arrow or hint for the
	/// current side in screen-fraction positions; a negative x scale mirrors the arrow. Callers
	/// pick rifle step 2 after a full slide pull, 3 with a round chambered and 4 with an empty
	/// magazine. Grenade steps 1 and 3 animate the arrow, 2 shows the grenade hint and 4 the
	/// trigger hint.
	/// </summary>
	public void TutorialStep (int groupReference, int step) {
		
		if(groupReference == 1){
		switch(step){
			case 1:
				tutorialStep = 1;
				tutorialText.guiTexture.texture = tutorialStep1;
				
				TutorialArrow.transform.position = new Vector3(TutorialArrow.transform.position.x, 0.6687914f, TutorialArrow.transform.position.z); 
				
				if(viewNormal){
					TutorialArrow.transform.position = new Vector3(0.7338365f, TutorialArrow.transform.position.y, TutorialArrow.transform.position.z); 
					TutorialArrow.transform.localScale = new Vector3(0.05875f, TutorialArrow.transform.localScale.y, TutorialArrow.transform.localScale.z); 
					arrowDestination = 0.5301306f;
				}
				else {
					TutorialArrow.transform.position = new Vector3(TutorialArrow.transform.position.x, 0.6687914f, TutorialArrow.transform.position.z); 
					
					TutorialArrow.transform.position = new Vector3(0.2613232f, TutorialArrow.transform.position.y, TutorialArrow.transform.position.z); 
					TutorialArrow.transform.localScale = new Vector3(-0.05875f, TutorialArrow.transform.localScale.y, TutorialArrow.transform.localScale.z);
					arrowDestination = 0.4780315f;
				}
				
				if(!arrowAnimating && isTutorialOn) StartCoroutine(AnimateArrow());
				
				break;
			case 2:
				tutorialStep = 2;
				tutorialText.guiTexture.texture = tutorialStep2;
				
				TutorialArrow.guiTexture.enabled = false;
				break;
			case 3:
				tutorialStep = 3;
				tutorialText.guiTexture.texture = tutorialStep3;
				
				TutorialArrow.guiTexture.enabled = false;
				// Resetting firstBulletFired lets the next shot fade out the trigger hint again.
				firstBulletFired = false;
				//reposition tutorial
				
				if(viewNormal)
				TutorialTrigger.transform.position = new Vector3(0.4882386f, 0.4675778f, -1);
				else
				TutorialTrigger.transform.position = new Vector3(0.517015f, 0.4675778f, -1);
				
				if(isTutorialOn && !TutorialTrigger.guiTexture.enabled) StartCoroutine(FadeIn(TutorialTrigger));
				
				break;
			case 4:
				tutorialStep = 4;
				tutorialText.guiTexture.texture = tutorialStep4;
				
				TutorialArrow.guiTexture.enabled = false;
				break;
		}
		}
		
		else{
		
		switch(step){
			case 1:
				TutorialArrow.transform.position = new Vector3(TutorialArrow.transform.position.x, 0.4299f, TutorialArrow.transform.position.z); 
				
				tutorialStep = 1;
				tutorialText.guiTexture.texture = grenadeStep1;
				
				if(tutorialGrenade.guiTexture.enabled) StartCoroutine(FadeOut(tutorialGrenade));
				
				if(viewNormal){
					
					TutorialArrow.transform.position = new Vector3(0.7534f, TutorialArrow.transform.position.y, TutorialArrow.transform.position.z); 
					//exception scripting for hardcoded numbers
					TutorialArrow.transform.localScale = new Vector3(0f, TutorialArrow.transform.localScale.y, TutorialArrow.transform.localScale.z);
					
					arrowDestination = 0.49f;
				}
				else {
					
					TutorialArrow.transform.position = new Vector3(0.35f, TutorialArrow.transform.position.y, TutorialArrow.transform.position.z); 
					
					//exception scripting for hardcoded numbers
					TutorialArrow.transform.localScale = new Vector3(0f, TutorialArrow.transform.localScale.y, TutorialArrow.transform.localScale.z); 
					arrowDestination = 0.13f; 
				}
				if(isTutorialOn){
				TutorialArrow.guiTexture.enabled = true;
				
				if(TutorialTrigger.guiTexture.enabled) StartCoroutine(FadeOut(TutorialTrigger));
				
				if(!arrowAnimating)
				StartCoroutine(AnimateArrow());
				}
				break;
			case 2:
				tutorialStep = 2;
				tutorialText.guiTexture.texture = grenadeStep2;
				
				TutorialArrow.guiTexture.enabled = false;
				
				if(zoomedIn) StartCoroutine(Zoom());
				
				if(viewNormal)
				tutorialGrenade.transform.position = new Vector3(0.6352f, 0.1531f, -1);
				else
				tutorialGrenade.transform.position = new Vector3(0.0691f, 0.1531f, -1);
				
				if(isTutorialOn){
				if(TutorialTrigger.guiTexture.enabled) StartCoroutine(FadeOut(TutorialTrigger));
				if(!tutorialGrenade.guiTexture.enabled) StartCoroutine(FadeIn(tutorialGrenade));
				}
				break;
			case 3:
				tutorialStep = 3;
				
				TutorialArrow.transform.localScale = new Vector3(-0.2f, TutorialArrow.transform.localScale.y, TutorialArrow.transform.localScale.z); 
				
				tutorialText.guiTexture.texture = grenadeStep3;
				
				if(viewNormal){
					TutorialArrow.transform.position = new Vector3(0.49f, TutorialArrow.transform.position.y, TutorialArrow.transform.position.z);
					arrowDestination = 0.75f;
				}
				else {
					TutorialArrow.transform.position = new Vector3(0.13f, TutorialArrow.transform.position.y, TutorialArrow.transform.position.z); 
					arrowDestination = 0.35f;
				}
				if(isTutorialOn){
				TutorialArrow.guiTexture.enabled = true;
				
				if(TutorialTrigger.guiTexture.enabled) StartCoroutine(FadeOut(TutorialTrigger));
					
				if(!arrowAnimating) StartCoroutine(AnimateArrow());
				}
				break;
			case 4:
				TutorialArrow.guiTexture.enabled = false;
				
				tutorialStep = 4;
				tutorialText.guiTexture.texture = grenadeStep4;
				
				if(viewNormal)
				TutorialTrigger.transform.position = new Vector3(0.5483f, 0.2996f, -1);
				else
				TutorialTrigger.transform.position = new Vector3(0.3002f, 0.3021f, -1);
				
				if(isTutorialOn && !TutorialTrigger.guiTexture.enabled) StartCoroutine(FadeIn(TutorialTrigger));
				
				break;
		}
		}
	}
	
	/// <summary>
	/// Looks up the camera control and muzzle animation scripts by type and hides the muzzle flash.
	/// Flash, SlowMo, Zoom and the menu toggles call into these references.
	/// </summary>
	public void Main() {
		cameraControlScript = mainCamera.GetComponent(typeof(G36CCameraControl)) as G36CCameraControl;
		newMuzzleAnimationScript = newMuzzleFlash.GetComponent(typeof(AnimatedTextureUV)) as AnimatedTextureUV;
		newMuzzleFlash.active = false;
	}
}
