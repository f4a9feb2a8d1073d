/*
 * Runs an interactive rifle model on a touch screen. Each frame it reads presses, drags and
 * releases, plus device shakes in FixedUpdate, and turns them into slide pulls, trigger shots,
 * magazine swaps, grenade-launcher loading and firing, sight flips and menu actions. Drags are
 * raycast onto named colliders and GUI taps are hit-tested against GUITextures. Shared flags
 * (isBusy, isFiring, chambered, ammo, viewNormal, zoomedIn, movingToOtherSide, tutorialGroup and
 * tutorialStep) decide which actions may start, and most timed actions are coroutines that set a
 * flag, wait, then clear it. A shot runs from a tap, trigger collider or shake through FireGun,
 * which ejects a pooled shell and flashes; the caller then decrements ammo and UpdateClip redraws
 * the round counter. Awake must resolve the GUI objects and Start must initialise them before
 * Update relies on them.
 */
using System.Collections;
using System.Collections.Generic;
using Boo.Lang.Runtime;
using UnityScript.Lang;
using System;
using Object = UnityEngine.Object;
using UnityEngine;

[Serializable]
public class L85A2Constructor : MonoBehaviour
{
	/// <summary>
	/// Main rifle model. Its animation component holds the Fire, ClipOut, ClipInAuto,
	/// ClipInOnscreen, ClipInShort, ClipAppear, Bump, BumpToplock and stock clips that this script
	/// plays by name.
	/// </summary>
	public GameObject gunBody;
	
	/// <summary>
	/// Moved along world x by SlideTouch between -0.26 (fully back) and slideReturnPosition (at
	/// rest). Update snaps it to -0.26 once a drag passes -0.25.
	/// </summary>
	public GameObject slide;
	
	public GameObject knife;
	
	public GameObject innerBarrel;
	
	public GameObject grenade;
	
	public GameObject grenadeReverse;
	
	public GameObject grenadeProjectile;
	
	public GameObject grenadeProjectileReverse;
	
	/// <summary>
	/// Particle emitter; ExplodeGrenade emits 9 particles from it per grenade.
	/// </summary>
	public GameObject explosion;
	
	public GameObject flash;
	
	/// <summary>
	/// Muzzle flash object. Start reparents it under gunBody so it follows the gun, and Flash
	/// activates it and restarts its AnimatedTextureUV at frame 0.
	/// </summary>
	public GameObject newMuzzleFlash;
	
	/// <summary>
	/// Seated magazine. cacheReturnPosition stores its transform as ammoTransform, which the drag,
	/// fall and seating code all move.
	/// </summary>
	public GameObject clipFull;
	
	public GameObject magazineOtherSide;
	
	public GameObject magazineBack;
	
	public GameObject magazineBullet;
	
	public GameObject trigger;
	
	public GameObject slideHandle;
	
	public GameObject gunBack;
	
	public GameObject fireSelect;
	
	public GameObject grenadeLauncher;
	
	public GameObject grenadeLauncherOtherSide;
	
	public GameObject grenadeLauncherBackOtherSide;
	
	public GameObject grenadeTubeClosed;
	
	public GameObject grenadeTubeOpen;
	
	public GameObject grenadeTubeClosedOtherSide;
	
	public GameObject grenadeTubeOpenFrontOtherSide;
	
	public GameObject grenadeTubeOpenBackOtherSide;
	
	public GameObject grenadeSights;
	
	public GameObject frontSights;
	
	public GameObject handleSights;
	
	public GameObject handleSightsDown;
	
	public GameObject scope;
	
	public GameObject scopeOtherSide;
	
	public GameObject carryHandle;
	
	public GameObject carryHandleOtherSide;
	
	public GameObject handGuard;
	
	public GameObject handGuardOtherSide;
	
	public GameObject barrel;
	
	public GameObject fireModeCollider;
	
	/// <summary>
	/// Reparented under the magazine transform in cacheReturnPosition, so the collider travels with
	/// the magazine while it is dragged.
	/// </summary>
	public GameObject magazineCollider;
	
	/// <summary>
	/// Enlarged to 0.3 x 0.3 when a magazine drag starts, so fast finger moves stay on it, and
	/// restored to 0.09 x 0.12 on release.
	/// </summary>
	public BoxCollider magazineBoxCollider;
	
	/// <summary>
	/// Parent of the remaining touch colliders. It is deactivated while the magazine is held, so
	/// the per-frame raycast cannot land on another control, and reactivated on release.
	/// </summary>
	public GameObject otherColliders;
	
	public GameObject slideColliderControl;
	
	/// <summary>
	/// Deactivated for 0.2 s after a grenade is fired (DisableGrenadeSlide), so a trigger tap
	/// cannot also drag the launcher tube.
	/// </summary>
	public GameObject grenadeSlideControlCollider;
	
	public Camera mainCamera;
	
	/// <summary>
	/// Set when the settings tab is tapped inside the accessories menu. ToggleSettings then
	/// switches back to the settings panel instead of closing everything, and clears this flag.
	/// </summary>
	public bool backToSettings = false;
	
	/// <summary>
	/// Screen position of the latest press. Every Check* method hit-tests its GUITexture against
	/// this point.
	/// </summary>
	private Vector3 fingerPos;
	
	/// <summary>
	/// Stays false until the first release. That release only sets it, so the press that started
	/// the scene is not taken as a tap, and Escape and Menu are ignored until then.
	/// </summary>
	public bool firstTouch;
	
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
	
	public GameObject GUIControlSettingsTab;
	
	public GameObject GUIControlAccessoriesTab;
	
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
	
	public GameObject silencerAttachedGUI;
	
	public Texture2D silencerAttachedTexture;
	
	public Texture2D silencerDetachedTexture;
	
	public GameObject scopeAttachedGUI;
	
	public Texture2D scopeAttachedTexture;
	
	public Texture2D scopeDetachedTexture;
	
	public GameObject grenadeAttachedGUI;
	
	public Texture2D grenadeAttachedTexture;
	
	public Texture2D grenadeDetachedTexture;
	
	public GameObject handleAttachedGUI;
	
	public Texture2D handleAttachedTexture;
	
	public Texture2D handleDetachedTexture;
	
	public GameObject midAccessoriesGUI;
	
	public Texture2D infaredTexture;
	
	public Texture2D torchTexture;
	
	public Texture2D infaredAndTorchTexture;
	
	public GameObject lowerAccessoriesGUI;
	
	public Texture2D grenadeTexture;
	
	public GameObject upperAccessoriesGUI;
	
	public Texture2D scopeTexture;
	
	public Texture2D nothingTexture;
	
	public Texture2D handleTexture;
	
	public GameObject knifeAttachedGUI;
	
	public GameObject switchIndicator;
	
	public Texture2D switchAuto;
	
	public Texture2D switchSemi;
	
	public Texture2D switchSafe;
	
	public GameObject grenadeButtonGUI;
	
	public GUITexture tutorialText;
	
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
	/// Step 1 to 4 within the current tutorial group. AnimateArrow keeps moving the arrow only
	/// while this is 1 or 3.
	/// </summary>
	public int tutorialStep = 1;
	
	/// <summary>
	/// 1 selects the rifle tutorial and 2 the grenade-launcher tutorial. Many actions call
	/// TutorialStep only when the matching group is active.
	/// </summary>
	public int tutorialGroup = 1;
	
	public bool isTutorialOn;
	
	public bool arrowAnimating;
	
	public bool arrow2Animating;
	
	/// <summary>
	/// Screen-space x that AnimateArrow eases the arrow toward. TutorialStep sets it per step and
	/// per side.
	/// </summary>
	public float arrowDestination;
	
	/// <summary>
	/// Cleared when tutorial step 3 begins. The next FireGun sets it and fades out the trigger
	/// marker, so only the first shot after that step hides the marker.
	/// </summary>
	public bool firstBulletFired;
	
	public Transform cameraTransform;
	
	/// <summary>
	/// Round counter overlay. UpdateClip picks its texture, and ToggleOtherSide flips the sign of
	/// its x scale for the reversed view.
	/// </summary>
	public GUITexture clipIndicator;
	
	public Texture2D ammoBump;
	
	/// <summary>
	/// One texture per round count; UpdateClip maps ammo 30 down to 0 onto ammo30 down to ammo0.
	/// </summary>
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
	
	public AudioClip grenadeSlideOpenSound;
	
	public AudioClip grenadeSlideCloseSound;
	
	public AudioClip grenadeLoadSound;
	
	public AudioClip grenadeFireSound;
	
	public AudioClip grenadeExplodeSound;
	
	public AudioClip laserBeamOnSound;
	
	public AudioClip laserBeamOffSound;
	
	public AudioClip stockSlideSound;
	
	/// <summary>
	/// True while a finger is on the fire button or the trigger collider, and cleared on every
	/// release. CheckAutoFire fires only while it is set.
	/// </summary>
	public bool triggerHeldDown = false;
	
	/// <summary>
	/// True for 0.11 s after each release. A press inside that window keeps the old
	/// currentTapReference, which no longer equals the incremented triggerTapReference, so
	/// ConstantFireTimer started from that press does not continue automatic fire.
	/// </summary>
	public bool autoFireHold = false;
	
	public bool isSettingsMenu = false;
	
	public bool isAccessoriesMenu = false;
	
	public bool isSwiping = false;
	
	/// <summary>
	/// Set for 0.2 s (triggerHold) or 0.08 s (SlowTriggerHold) after a shot. While set, the fire
	/// button, shake, CheckColliders and Reload start nothing new.
	/// </summary>
	public bool isFiring = false;
	
	/// <summary>
	/// Held during Reload and for one frame of ToggleSettings. While set, FireFromButton does
	/// nothing and the settings button is ignored.
	/// </summary>
	public bool isBusy = false;
	
	/// <summary>
	/// Becomes true once the slide collider is dragged. The next release returns the slide and, if
	/// it was pulled fully back, chambers a round.
	/// </summary>
	public bool userSliding;
	
	public bool triggerSliding;
	
	/// <summary>
	/// A round is in the chamber. Every firing path needs it, and an empty press plays emptyClick
	/// instead.
	/// </summary>
	public bool chambered;
	
	public bool unlimitedAmmo = false;
	
	public bool regularThumbstick = false;
	
	public bool triggerPulledBack = false;
	
	/// <summary>
	/// When true, Flash plays silencedGunShot with no muzzle flash, and Update moves only the
	/// camera's z toward its target while not following a grenade.
	/// </summary>
	public bool silenced;
	
	public bool knifeActive = false;
	
	public bool textureFiltered;
	
	/// <summary>
	/// While true, Update eases the camera toward grenadeFollowOffset with the slower smoothing,
	/// and CheckOtherSide refuses to switch sides.
	/// </summary>
	public bool followingGrenade;
	
	public bool firingGrenade;
	
	public bool grenadeOnScreen = true;
	
	/// <summary>
	/// Cleared from the moment a grenade is fired until the camera has returned, so tapping the
	/// tutorial selection strip cannot switch groups mid-flight.
	/// </summary>
	public bool canChangeTutorial = true;
	
	public bool zooming;
	
	public bool zoomedIn;
	
	public bool zoomedOut;
	
	/// <summary>
	/// Set when the user taps ReturnCameraControl. FollowGrenade then skips its own timed return so
	/// the two returns do not both run.
	/// </summary>
	public bool manualExplosionReturn;
	
	public bool isSlowMo;
	
	/// <summary>
	/// Whether slideOffset has been captured for the current drag; cleared on release so the next
	/// drag measures from its own start point. GrenadeSlideOffsetCalc below works the same way for
	/// the launcher tube.
	/// </summary>
	public bool slideOffsetCalc;
	
	public bool GrenadeSlideOffsetCalc;
	
	public bool triggerOffsetCalc;
	
	/// <summary>
	/// Latches the first time a slide drag passes -0.25, so the pull-back sound, tutorial update
	/// and live-round ejection happen once per pull. On release a round is chambered only if this
	/// latch was set.
	/// </summary>
	public bool hammerSoundHasTriggered;
	
	/// <summary>
	/// When set, the next shake runs Bump (refill to 30) instead of firing. With unlimitedAmmo it
	/// also unchambers the gun after a shot.
	/// </summary>
	public bool needsBump;
	
	/// <summary>
	/// Chooses the BumpToplock animation over Bump; cleared on slide release together with
	/// topLockOffset.
	/// </summary>
	public bool topLock;
	
	/// <summary>
	/// Launcher tube open. ReloadGrenade can start only while it is open, and a grenade can be
	/// fired only while it is closed.
	/// </summary>
	public bool grenadeSlideOpen;
	
	/// <summary>
	/// True while ReloadGrenade runs. It blocks a second load and a side switch.
	/// </summary>
	public bool grenadeLoadingAuto;
	
	/// <summary>
	/// A grenade is loaded. It is set at the end of ReloadGrenade and cleared by FireGrenade.
	/// </summary>
	public bool grenadeChambered;
	
	public bool grenadeSlideOpenFull;
	
	public bool grenadeSlideClosedFull = true;
	
	/// <summary>
	/// True for the whole of ToggleOtherSide. It blocks slide and sights drags and a second toggle.
	/// </summary>
	public bool movingToOtherSide;
	
	public bool stockTouched;
	
	public float stockTouchOriginal;
	
	public bool stockExtended = true;
	
	public bool stockMoving;
	
	public bool sightsTouched;
	
	/// <summary>
	/// World hit point where the current sights drag began; the rotation and flip thresholds are
	/// measured from it.
	/// </summary>
	public Vector3 sightsTouchPosition;
	
	public bool grenadeSightsMoving;
	
	public bool handleSightsAreDown;
	
	/// <summary>
	/// Grenade sight leaf. Its local z angle is dragged within 270 to 360 degrees.
	/// </summary>
	public Transform grenadeSightsTransform;
	
	public float grenadeSightsOffset;
	
	public bool sightsMoving;
	
	/// <summary>
	/// Sight angle at the start of a drag. It is saved from the transform on release, so the next
	/// drag continues from where this one left off.
	/// </summary>
	public float grenadeSightsCurrentRotation = 270;
	
	/// <summary>
	/// The upper rail holds the scope, the carry handle (handleAttached) or nothing.
	/// ToggleUpperRail keeps at most one of the two true.
	/// </summary>
	public bool scopeAttached;
	
	public bool laserAttached = true;
	
	public bool handleAttached;
	
	public bool infaredAttached = true;
	
	public bool torchAttached = true;
	
	public bool silencerAttached = true;
	
	public bool grenadeAttached;
	
	public bool nothingAttached;
	
	public bool laserBeamOn = false;
	
	public bool torchOn = false;
	
	public bool rearSightUp = true;
	
	public bool frontSightUp = true;
	
	/// <summary>
	/// False after ToggleOtherSide turns the camera 180 degrees. Most render toggles then pick the
	/// OtherSide or Reverse variant of a part.
	/// </summary>
	public bool viewNormal = true;
	
	/// <summary>
	/// Added to the original camera z. It is 0 on the normal side and 3.4 on the other side, with
	/// 1.72 during the switch; viewHeightJumpOffset lifts the camera 0.175 in y during that phase.
	/// </summary>
	public float viewDifferentOffset;
	
	public float viewHeightJumpOffset;
	
	/// <summary>
	/// Rounds left in the magazine, 0 to 30, not counting a chambered round. Slide release and each
	/// shot take one while it is above 0.
	/// </summary>
	public int ammo = 30;
	
	public int zoomDirection;
	
	public int zoomPivot;
	
	public int triggerTapReference;
	
	public int currentTapReference;
	
	/// <summary>
	/// 0 fires automatically while held via ConstantFireTimer; 2 refuses to fire, and from the fire
	/// button it flashes the safetyOn help; any other value fires single shots.
	/// </summary>
	public int fireMode;
	
	/// <summary>
	/// Index 1 to 8 into the shell and bullet pools. EjectShell and EjectBullet share it and
	/// advance it with each use, wrapping from 8 back to 1.
	/// </summary>
	public int ejectShellReference = 1;
	
	public int ejectBulletReference = 1;
	
	/// <summary>
	/// World x of the hit point when the slide drag began; SlideTouch subtracts it so the slide
	/// moves by the finger's travel, not to the finger's position.
	/// </summary>
	public float slideOffset;
	
	public float slideCalc;
	
	/// <summary>
	/// Rest x of the slide, read 0.2 s after Start. Drags and release return the slide to this
	/// value.
	/// </summary>
	public float slideReturnPosition;
	
	/// <summary>
	/// World x where a launcher-tube drag began. Moving 0.025 past it either way opens or closes
	/// the tube.
	/// </summary>
	public float GrenadeSlideOffset;
	
	public float GrenadeSlideCalc;
	
	public float GrenadeSlideReturnPosition;
	
	public float GrenadeSlideCurrentPosition;
	
	public float triggerOffset;
	
	public float triggerCalc;
	
	public float triggerReturnPosition;
	
	/// <summary>
	/// 1 normally and 0.25 in slow motion. Scaled-time waits are multiplied by it and per-frame
	/// lerp rates divided by it, so those motions keep their real-time pace while Time.timeScale is
	/// 0.25.
	/// </summary>
	public float slowMoFactor;
	
	public float inputAcceleration;
	
	/// <summary>
	/// Low-pass filtered acceleration per axis, used by FixedUpdate to separate a sudden jolt from
	/// steady gravity and tilt.
	/// </summary>
	public float myAccelerometer1;
	
	public float myAccelerometer2;
	
	public float myAccelerometer3;
	
	/// <summary>
	/// Time of the last shake that passed the threshold; shakes within 0.5 s of it are ignored.
	/// </summary>
	public float lastTime;
	
	public float topLockOffset;
	
	/// <summary>
	/// Seconds per frame for the shell-spin sprite animations. SlowMo sets 0.016 or 0.01; it starts
	/// at 0 until SlowMo first runs.
	/// </summary>
	public float animationFrameTime;
	
	public float grenadeFollowOffset;
	
	/// <summary>
	/// Lerp rate for camera moves in Update: 25 normally, 2.5 while following a grenade for a
	/// slower drift.
	/// </summary>
	public float smoothing = 25;
	
	/// <summary>
	/// Camera position captured in Start before any offset; every camera target in this class is
	/// this plus an offset.
	/// </summary>
	public Vector3 originalCameraPosition;
	
	/// <summary>
	/// A magazine drag is in progress. Once set, SlideTouch keeps handling the magazine even when
	/// the ray hits a different collider.
	/// </summary>
	public bool ammoControlTouched;
	
	public float ammoControlOriginalPosition;
	
	public float ammoControlCurrentPosition;
	
	public bool ammoAttached = true;
	
	/// <summary>
	/// Vertical finger travel since the drag started, scaled by 10, so it is negative when dragging
	/// down. ammoControlOffsetX holds the horizontal travel scaled by -10.
	/// </summary>
	public float ammoControlOffset;
	
	public float ammoControlAdjustedOffset;
	
	/// <summary>
	/// Seated local y of the magazine. The attached magazine is drawn relative to it and snapped
	/// back to it on release.
	/// </summary>
	public float ammoCrateReturnPosition;
	
	/// <summary>
	/// The old, detached magazine is still falling in view; once it drops below local y -7, Update
	/// clears this and fetches a new one.
	/// </summary>
	public bool ammoOnscreen = true;
	
	/// <summary>
	/// A fresh magazine is in view, waiting to be dragged into the seat window in SlideTouch or
	/// auto-inserted by Reload.
	/// </summary>
	public bool newAmmoOnScreen;
	
	public Transform ammoTransform;
	
	/// <summary>
	/// Extra fall distance per frame for a released magazine; it grows by 0.015 each frame and
	/// resets to 0 when a new magazine is fetched.
	/// </summary>
	public float ammoAcceleration;
	
	public bool ammoNeedsGuiding;
	
	/// <summary>
	/// Local position of the new magazine when a grab starts; the drag offsets are added to it.
	/// </summary>
	public Vector3 newAmmoReturnPosition;
	
	public float ammoControlOriginalPositionX;
	
	public float ammoControlCurrentPositionX;
	
	public float ammoControlOffsetX;
	
	/// <summary>
	/// Set on the first grab of a new magazine. Only after that does releasing it let it fall, so
	/// an untouched new magazine stays put.
	/// </summary>
	public bool newAmmoTouchedOnce;
	
	/// <summary>
	/// True while Reload or GetNewAmmo runs; SlideTouch ignores launcher-tube drags meanwhile.
	/// </summary>
	public bool gettingAmmo;
	
	public L85A2CameraControl cameraControlScript;
	
	public AnimatedTextureUV newMuzzleAnimationScript;
	
	public float speed = 5;
	
	public Vector3 swipeVector = Vector3.zero;
	
	public float deceleration = 0.8f;
	
	/// <summary>
	/// Pool of eight shell objects that EjectShell reuses in turn instead of creating new ones;
	/// bullet1 to bullet8 form the same kind of pool for live rounds.
	/// </summary>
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
	/// Copied each frame from the camera control's touch pad. While true, held presses do not reach
	/// SlideTouch.
	/// </summary>
	public bool touchPadInUse = false;
	
	public bool touchPadHidden = true;
	
	/// <summary>
	/// Gunshot sources used round-robin by Flash, so consecutive shots restart different sources
	/// and can overlap until the index wraps. shellSoundMaker is used the same way by EjectShell.
	/// </summary>
	public AudioSource[] soundMaker;
	
	public AudioSource[] shellSoundMaker;
	
	private int soundEmitter;
	
	private int shellSoundEmitter;
	
	/// <summary>
	/// Ends the analytics session when the app is paused and starts one on resume.
	/// </summary>
	public virtual void OnApplicationPause(bool paused)
	{
		bool pausedState = true;
		if (paused == pausedState)
		{
			// 120000 ms gives a two-minute window in which resuming counts as the same session.
			FlurryAndroid.setContinueSessionMillis(120000);
			FlurryAndroid.onEndSession();
		}
		else
		{
			FlurryAndroid.onStartSession("YOUR_FLURRY_API_KEY");
		}
	}
	
	/// <summary>
	/// Resolves GUI objects by hierarchy path and loads menu textures from Resources. Start and the
	/// Check* methods use these without null checks, so a renamed object or asset leaves a null
	/// there that fails on first use.
	/// </summary>
	public virtual void Awake()
	{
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
		GUIControlAccessoriesTab = GameObject.Find("GUIControl/GUIControl-AccessoriesTab");
		GUIControlSettingsTab = GameObject.Find("GUIControl/GUIControl-SettingsTab");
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
		regularControlTexture = (Texture2D)Resources.Load("SimulatorGUI/Menu-ThumbstickRegular");
		invertedControlTexture = (Texture2D)Resources.Load("SimulatorGUI/Menu-ThumbstickInverted");
	}
	
	public virtual void Start()
	{
		// Forces landscape-left orientation before anything is laid out.
		Screen.orientation = ScreenOrientation.LandscapeLeft;
		// Captured before Update applies any offset, so all later camera targets are relative to
		// the true starting point.
		originalCameraPosition = mainCamera.transform.position;
		slowMoGUI.guiTexture.texture = fastMo2DTexture;
		ammo = 30;
		unlimitedAmmo = false;
		userSliding = false;
		triggerSliding = false;
		triggerPulledBack = false;
		// ClampForever holds gun animations on their last frame; drags switch to Once and release
		// restores this.
		gunBody.animation.wrapMode = WrapMode.ClampForever;
		// Rest positions are read 0.2 s later. Until then slideReturnPosition and
		// ammoCrateReturnPosition are 0 and ammoTransform is unset, so a drag inside that window
		// would work from those values.
		StartCoroutine_Auto(cacheReturnPosition());
		cameraTransform = mainCamera.transform;
		isSettingsMenu = false;
		settingsMenuGUI.guiTexture.enabled = false;
		slowMoGUI.guiTexture.enabled = false;
		unlimitedAmmoGUI.guiTexture.enabled = false;
		thumbstickControlGUI.guiTexture.enabled = false;
		// GetFloat returns 0 for a missing key, so on first run the regular (+1) thumbstick branch
		// is taken; only a stored -1 selects inverted control.
		float thumbstickDirection = PlayerPrefs.GetFloat("thumbstickDirection");
		
		if (thumbstickDirection == -1f)
		{
			cameraControlScript.thumbstickDirection = -1f;
			thumbstickControlGUI.guiTexture.texture = invertedControlTexture;
			regularThumbstick = false;
		}
		else
		{
			cameraControlScript.thumbstickDirection = 1f;
			thumbstickControlGUI.guiTexture.texture = regularControlTexture;
			regularThumbstick = true;
		}
		// Time.timeScale is global and survives scene loads, so normal speed is restored here
		// together with slowMoFactor.
		Time.timeScale = 1f;
		slowMoFactor = 1f;
		newMuzzleFlash.transform.parent = gunBody.transform;
	}
	
	/// <summary>
	/// Records the slide's rest x, binds the magazine transform and collider, and stores the
	/// magazine's seated y, after a 0.2 s wait.
	/// </summary>
	public virtual IEnumerator cacheReturnPosition()
	{
		yield return new WaitForSeconds(0.2f);
		slideReturnPosition = slide.transform.position.x;
		ammoTransform = clipFull.transform;
		magazineCollider.transform.parent = ammoTransform;
		ammoCrateReturnPosition = ammoTransform.localPosition.y;
		// Starting spot for a new magazine; SlideTouch overwrites it with the live position on
		// each grab.
		newAmmoReturnPosition = new Vector3(1.87f, -2.29f, -0.16f);
	}
	
	/// <summary>
	/// Detects a shake by comparing each raw acceleration reading with a running average that takes
	/// 10 percent of every new sample. For example, with the filter at (0,-1,0) and a reading of
	/// (2,-1,1), the filter moves to (0.2,-1,0.1), the deltas are (1.8,0,0.9) and the magnitude is
	/// about 2.01, which is below 2.2, so no shake is registered.
	/// </summary>
	public virtual void FixedUpdate()
	{
		myAccelerometer1 = Input.acceleration.x * 0.1f + myAccelerometer1 * 0.9f;
		myAccelerometer2 = Input.acceleration.y * 0.1f + myAccelerometer2 * 0.9f;
		myAccelerometer3 = Input.acceleration.z * 0.1f + myAccelerometer3 * 0.9f;
		float deltaX = Input.acceleration.x - myAccelerometer1;
		float deltaY = Input.acceleration.y - myAccelerometer2;
		float deltaZ = Input.acceleration.z - myAccelerometer3;
		float shakeMagnitude = Mathf.Sqrt(deltaX * deltaX + deltaY * deltaY + deltaZ * deltaZ);
		
		if (!(shakeMagnitude < 2.2f))
		{
			// Debounce: a new shake counts only when more than 0.5 s have passed since the last
			// one.
			if (!(Time.time <= lastTime + 0.5f))
			{
				// A shake fires like the fire button, unless a refill is pending or a shot, reload
				// or held trigger is already in progress.
				if (!needsBump && !isFiring && !isBusy && !triggerHeldDown)
				{
					FireFromButton();
				}
				
				if (needsBump)
				{
					needsBump = false;
					StartCoroutine_Auto(Bump());
				}
				
				// Updated on every accepted shake, even one that fired nothing, so the next 0.5 s
				// are ignored either way.
				lastTime = Time.time;
			}
		}
	}
	
	/// <summary>
	/// Per-frame driver, in a fixed order: camera easing, back and menu keys, falling magazines,
	/// the slide pull latch, then press dispatch, release handling and held-press drags. Release
	/// runs before held handling, so a frame with both sees state already reset.
	/// </summary>
	public virtual void Update()
	{
		touchPadInUse = cameraControlScript.moveTouchPad.touchPadInUse;
		touchPadHidden = cameraControlScript.moveTouchPad.touchPadHidden;
		
		// Not zoomed: the camera eases on all axes toward the original position plus the follow,
		// lift and side offsets, or on z only when silenced and not following a grenade. Zoomed: z
		// only. The z-only rate divides by slowMoFactor; at timeScale 0.25, deltaTime is a quarter
		// as large, and dividing by 0.25 restores the real-time speed.
		if (!zoomedIn)
		{
			if (!silenced)
			{
				if (cameraTransform.position != originalCameraPosition + new Vector3(grenadeFollowOffset, 0f, viewDifferentOffset))
				{
					cameraTransform.position = Vector3.Lerp(cameraTransform.position, (Vector3)(originalCameraPosition + new Vector3(grenadeFollowOffset, viewHeightJumpOffset, viewDifferentOffset)), Time.deltaTime * smoothing);
				}
			}
			else if (followingGrenade)
			{
				if (cameraTransform.position != originalCameraPosition + new Vector3(grenadeFollowOffset, 0f, viewDifferentOffset))
				{
					cameraTransform.position = Vector3.Lerp(cameraTransform.position, (Vector3)(originalCameraPosition + new Vector3(grenadeFollowOffset, viewHeightJumpOffset, viewDifferentOffset)), Time.deltaTime * smoothing);
				}
			}
			else if (!RuntimeServices.EqualityOperator((object)mainCamera.transform.position.z, (object)(originalCameraPosition + new Vector3(0f, 0f, viewDifferentOffset))))
			{
				float z = Mathf.Lerp(cameraTransform.position.z, originalCameraPosition.z + viewDifferentOffset, Time.deltaTime * 25f / slowMoFactor);
				Vector3 cameraPosition = cameraTransform.position;
				cameraPosition.z = z;
				cameraTransform.position = cameraPosition;
			}
		}
		else if (mainCamera.transform.position.z != originalCameraPosition.z + viewDifferentOffset)
		{
			float z = Mathf.Lerp(cameraTransform.position.z, originalCameraPosition.z + viewDifferentOffset, Time.deltaTime * 25f / slowMoFactor);
			Vector3 cameraPosition = cameraTransform.position;
			cameraPosition.z = z;
			cameraTransform.position = cameraPosition;
		}
		
		// Back key returns to gun selection through the Loading scene, which reads its target from
		// the LoadLevel preference; time scale is reset first so slow motion does not carry over.
		if (Input.GetKeyUp(KeyCode.Escape))
		{
			if (firstTouch)
			{
				Time.timeScale = 1f;
				PlayerPrefs.SetString("LoadLevel", "GunSelection3");
				audio.PlayOneShot(menuSound1);
				Application.LoadLevel("Loading");
			}
		}
		
		if (Input.GetKeyUp(KeyCode.Menu))
		{
			if (firstTouch)
			{
				audio.PlayOneShot(menuSound1);
				StartCoroutine_Auto(ToggleSettings());
			}
		}
		
		// A detached old magazine that is not held falls faster each frame: 0.05, then 0.065, then
		// 0.08 and so on. Below local y -7 it is treated as gone and GetNewAmmo brings a
		// replacement.
		if (!ammoAttached)
		{
			if (ammoOnscreen)
			{
				if (!ammoControlTouched)
				{
					float droppedY = ammoTransform.localPosition.y - (0.05f + ammoAcceleration);
					Vector3 ammoPosition = ammoTransform.localPosition;
					ammoPosition.y = droppedY;
					ammoTransform.localPosition = ammoPosition;
					ammoAcceleration += 0.015f;
				}
				
				if (!(ammoTransform.localPosition.y >= -7f))
				{
					ammoOnscreen = false;
					StartCoroutine_Auto(GetNewAmmo());
					ammoAcceleration = 0f;
				}
			}
		}
		
		// A new magazine that was grabbed and released falls the same way; once below -7 it is
		// replaced too, and its touched flag is reset for the next one.
		if (newAmmoOnScreen)
		{
			if (!ammoAttached)
			{
				if (!ammoControlTouched)
				{
					if (newAmmoTouchedOnce)
					{
						float droppedY = ammoTransform.localPosition.y - (0.05f + ammoAcceleration);
						Vector3 ammoPosition = ammoTransform.localPosition;
						ammoPosition.y = droppedY;
						ammoTransform.localPosition = ammoPosition;
						ammoAcceleration += 0.015f;
					}
				}
				
				if (!(ammoTransform.localPosition.y >= -7f))
				{
					newAmmoOnScreen = false;
					StartCoroutine_Auto(GetNewAmmo());
					ammoAcceleration = 0f;
					newAmmoTouchedOnce = false;
				}
			}
		}
		
		// The slide counts as fully back once slideCalc drops below -0.25. The latch makes the
		// snap, sound, tutorial change and ejection happen only once per pull.
		if (!(userSliding != true))
		{
			if (!(slideCalc >= -0.25f))
			{
				if (!hammerSoundHasTriggered)
				{
					Vector3 slidePosition = slide.transform.position;
					slidePosition.x = -0.26f;
					slide.transform.position = slidePosition;
					audio.PlayOneShot(pullBack);
					hammerSoundHasTriggered = true;
					// In the rifle tutorial, a full pull with rounds left advances to step 2; with
					// an empty magazine it shows step 4.
					if (tutorialGroup == 1)
					{
						if (ammo > 0)
						{
							TutorialStep(1, 2);
						}
						else
						{
							TutorialStep(1, 4);
						}
					}
					
					// Pulling back with a round already chambered throws out a live bullet, unless
					// a shot is still in its isFiring window.
					if (chambered && !isFiring)
					{
						StartCoroutine_Auto(EjectBullet());
					}
				}
			}
		}
		
		// A new press is routed by menu state: gun controls when no menu is open, rail toggles in
		// the accessories menu, and the settings toggles otherwise.
		if (Input.GetMouseButtonDown(0))
		{
			if (firstTouch)
			{
				downX = (int)Input.mousePosition.x;
				downY = (int)Input.mousePosition.y;
				fingerPos = Input.mousePosition;
				
				if (!isSettingsMenu)
				{
					CheckTutorial();
					CheckOtherSide();
					CheckZoom();
					CheckSettings();
					CheckFireButton();
					CheckReloadButton();
					// Runs as a coroutine because the ReturnCameraControl branch waits before
					// restoring the grenade.
					StartCoroutine_Auto(CheckColliders());
					
					if (isTutorialOn)
					{
						CheckTutorial556();
						CheckTutorialGrenade();
					}
				}
				else if (isAccessoriesMenu)
				{
					CheckLowerRail();
					CheckUpperRail();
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
		}
		
		if (Input.GetMouseButtonUp(0))
		{
			if (firstTouch)
			{
				// Incrementing the tap counter makes any pending ConstantFireTimer from this press
				// see a mismatch, which stops automatic fire on release.
				triggerTapReference++;
				triggerHeldDown = false;
				StartCoroutine_Auto(AutoFireHold());
				upX = (int)Input.mousePosition.x;
				upY = (int)Input.mousePosition.y;
				GUIFireButton.guiTexture.texture = fireButtonInactiveGUI;
				
				if (!isSettingsMenu)
				{
					if (userSliding == true)
					{
						// Release volume follows how far back the slide went. For slideCalc -0.21:
						// 0.21 - 0.13 = 0.08, clamped to 0.08, divided by 0.08 gives full volume
						// 1.0. For -0.15 it gives 0.02 / 0.08 = 0.25, which is not above 0.25, so
						// no sound plays.
						float volume = 0f - slideCalc - 0.13f;
						volume = Mathf.Clamp(volume, 0f, 0.08f);
						volume /= 0.08f;
						userSliding = false;
						
						if (!(volume <= 0.25f))
						{
							audio.PlayOneShot(letGo, volume);
						}
						
						topLock = false;
						topLockOffset = 0f;
						
						// A round is chambered only when the pull reached the latch; a partial
						// pull just returns the slide. With rounds left, one moves from the
						// magazine to the chamber.
						if (hammerSoundHasTriggered)
						{
							if (ammo == 0)
							{
								chambered = false;
							}
							
							if (ammo > 0)
							{
								chambered = true;
								ammo--;
								UpdateClip();
								
								if (tutorialGroup == 1)
								{
									TutorialStep(1, 3);
								}
							}
						}
						
						hammerSoundHasTriggered = false;
						Vector3 slidePosition = slide.transform.position;
						slidePosition.x = slideReturnPosition;
						slide.transform.position = slidePosition;
					}
					
					triggerOffsetCalc = false;
					triggerPulledBack = false;
					GrenadeSlideOffsetCalc = false;
					slideOffsetCalc = false;
					stockTouched = false;
					
					if (sightsTouched)
					{
						sightsTouched = false;
						
						if (grenadeAttached)
						{
							grenadeSightsCurrentRotation = grenadeSightsTransform.localEulerAngles.z;
						}
					}
					
					// Restores the colliders that were switched off while the magazine was held.
					otherColliders.SetActiveRecursively(true);
					magazineCollider.active = true;
					
					if (ammoControlTouched)
					{
						// A still-attached magazine that was only partly pulled snaps back to its
						// seat; a detached one stays where it was released and starts falling.
						if (ammoAttached)
						{
							Vector3 ammoPosition = ammoTransform.localPosition;
							ammoPosition.y = ammoCrateReturnPosition;
							ammoTransform.localPosition = ammoPosition;
						}
						
						magazineBoxCollider.size = new Vector3(0.09f, 0.12f, 0.05f);
					}
					
					ammoControlTouched = false;
					gunBody.animation.wrapMode = WrapMode.ClampForever;
				}
			}
			else
			{
				// The first release only arms input; see firstTouch.
				firstTouch = true;
			}
		}
		
		if (Input.GetMouseButton(0))
		{
			if (firstTouch)
			{
				mouseX = (int)Input.mousePosition.x;
				mouseY = (int)Input.mousePosition.y;
				
				if (!isSettingsMenu)
				{
					if (!touchPadInUse)
					{
						// Held presses drive every drag (slide, magazine, launcher tube, sights),
						// except while the movement touch pad has the finger.
						SlideTouch();
					}
				}
			}
		}
	}
	
	/// <summary>
	/// A tap on the zoom button toggles zoom, unless a zoom animation is still running, and stops
	/// camera navigation for this touch.
	/// </summary>
	public virtual void CheckZoom()
	{
		if (GUIZoomButton.guiTexture.HitTest(fingerPos))
		{
			if (!zooming)
			{
				StartCoroutine_Auto(Zoom());
				cameraControlScript.SetNavigate(false);
			}
		}
	}
	
	public virtual void CheckBackToGunSelection()
	{
		if (GUIControlSelectGun.guiTexture.HitTest(fingerPos))
		{
			Time.timeScale = 1f;
			PlayerPrefs.SetString("LoadLevel", "GunSelection3");
			audio.PlayOneShot(menuSound1);
			Application.LoadLevel("Loading");
		}
	}
	
	/// <summary>
	/// Toggles zoom by stepping the field of view once per wait. Zooming out goes 9, 10 … 17, then
	/// 18.25; zooming in goes 18.2, 17.2 … 10.2, then 9.175. The zooming flag blocks overlapping
	/// runs.
	/// </summary>
	public virtual IEnumerator Zoom()
	{
		if (zoomedIn)
		{
			zooming = true;
			zoomedIn = false;
			
			// When zooming out, the grenade model returns on whichever side is active and its
			// on-screen button hides.
			if (grenadeAttached)
			{
				grenadeButtonGUI.guiTexture.enabled = false;
				
				if (viewNormal)
				{
					grenade.renderer.enabled = true;
				}
				else
				{
					grenadeReverse.renderer.enabled = true;
				}
			}
			
			cameraControlScript.zoomedIn = false;
			
			if (!silenced)
			{
				if (!knifeActive)
				{
					cameraControlScript.moveTouchPad.StartCoroutine_Auto(cameraControlScript.moveTouchPad.HideGUI());
				}
				else
				{
					cameraControlScript.moveTouchPad.StartCoroutine_Auto(cameraControlScript.moveTouchPad.FlashGUI());
				}
			}
			else
			{
				cameraControlScript.moveTouchPad.StartCoroutine_Auto(cameraControlScript.moveTouchPad.FlashGUI());
			}
			
			GUIZoomButton.guiTexture.texture = zoomButtonInactiveGUI;
			
			for (float i = 9f; i < 18f; i += 1f)
			{
				mainCamera.fieldOfView = i;
				// WaitForSeconds runs on scaled time, so 0.016 × slowMoFactor keeps each step
				// about 16 ms of real time in slow motion as well.
				yield return new WaitForSeconds(0.016f * slowMoFactor);
			}
			
			mainCamera.fieldOfView = 18.25f;
			zooming = false;
			yield break;
		}
		
		// When zooming in, the grenade model is hidden and replaced by its on-screen button.
		if (grenadeAttached)
		{
			grenade.renderer.enabled = false;
			grenadeButtonGUI.guiTexture.enabled = true;
			
			if (viewNormal)
			{
				grenade.renderer.enabled = false;
			}
			else
			{
				grenadeReverse.renderer.enabled = false;
			}
		}
		
		GUIZoomButton.guiTexture.texture = zoomButtonActiveGUI;
		
		// Zooming in closes the tutorial overlay.
		if (isTutorialOn)
		{
			ToggleTutorialObjects();
		}
		
		zooming = true;
		zoomedIn = true;
		cameraControlScript.zoomedIn = true;
		cameraControlScript.moveTouchPad.StartCoroutine_Auto(cameraControlScript.moveTouchPad.FlashGUI());
		
		for (float j = 18.2f; j > 10f; j -= 1f)
		{
			mainCamera.fieldOfView = j;
			yield return new WaitForSeconds(0.016f * slowMoFactor);
		}
		
		mainCamera.fieldOfView = 9.175f;
		zooming = false;
	}
	
	public virtual void CheckSlowMo()
	{
		if (slowMoGUI.guiTexture.HitTest(fingerPos))
		{
			SlowMo();
			cameraControlScript.SetNavigate(false);
		}
	}
	
	/// <summary>
	/// Toggles slow motion. Time scale, audio pitch, the factor shared with the touch pad and
	/// muzzle animation, camera speed and the shell frame time all switch together; changing only
	/// some of them would put those parts out of step.
	/// </summary>
	public virtual void SlowMo()
	{
		if (isSlowMo)
		{
			audio.PlayOneShot(menuSound1);
			isSlowMo = false;
			newMuzzleAnimationScript.isSlowMo = false;
			cameraControlScript.moveTouchPad.slowMoFactor = 1f;
			slowMoGUI.guiTexture.texture = fastMo2DTexture;
			audio.pitch = 1f;
			Time.timeScale = 1f;
			slowMoFactor = 1f;
			cameraControlScript.speed = 1;
			animationFrameTime = 0.016f;
		}
		else
		{
			audio.PlayOneShot(menuSound2);
			isSlowMo = true;
			newMuzzleAnimationScript.isSlowMo = true;
			cameraControlScript.moveTouchPad.slowMoFactor = 0.25f;
			slowMoGUI.guiTexture.texture = slowMo2DTexture;
			Time.timeScale = 0.25f;
			slowMoFactor = 0.25f;
			audio.pitch = 0.75f;
			cameraControlScript.speed = 2;
			animationFrameTime = 0.01f;
		}
	}
	
	public virtual void CheckLimitedAmmo()
	{
		if (unlimitedAmmoGUI.guiTexture.HitTest(fingerPos))
		{
			LimitAmmo();
			cameraControlScript.SetNavigate(false);
		}
	}
	
	/// <summary>
	/// Toggles unlimited ammo; turning it on also refills the magazine to 30 and redraws the
	/// counter.
	/// </summary>
	public virtual void LimitAmmo()
	{
		if (unlimitedAmmo)
		{
			audio.PlayOneShot(menuSound1);
			unlimitedAmmo = false;
			unlimitedAmmoGUI.guiTexture.texture = limitedAmmoTexture;
		}
		else
		{
			audio.PlayOneShot(menuSound2);
			unlimitedAmmo = true;
			unlimitedAmmoGUI.guiTexture.texture = unlimitedAmmoTexture;
			ammo = 30;
			UpdateClip();
		}
	}
	
	public virtual void CheckThumbstick()
	{
		if (thumbstickControlGUI.guiTexture.HitTest(fingerPos))
		{
			SetThumbstick();
			cameraControlScript.SetNavigate(false);
		}
	}
	
	/// <summary>
	/// Toggles thumbstick inversion and stores it as +1 or -1 under the key that Start reads.
	/// </summary>
	public virtual void SetThumbstick()
	{
		if (regularThumbstick)
		{
			audio.PlayOneShot(menuSound1);
			regularThumbstick = false;
			PlayerPrefs.SetFloat("thumbstickDirection", -1f);
			cameraControlScript.thumbstickDirection = -1f;
			thumbstickControlGUI.guiTexture.texture = invertedControlTexture;
		}
		else
		{
			audio.PlayOneShot(menuSound2);
			regularThumbstick = true;
			PlayerPrefs.SetFloat("thumbstickDirection", 1f);
			cameraControlScript.thumbstickDirection = 1f;
			thumbstickControlGUI.guiTexture.texture = regularControlTexture;
		}
	}
	
	public virtual void CheckAccessories()
	{
		if (GUIControlAccessoriesTab.guiTexture.HitTest(fingerPos))
		{
			ChooseAccessories();
			cameraControlScript.SetNavigate(false);
		}
	}
	
	/// <summary>
	/// Swaps the settings panel for the accessories panel and its three rail icons; the
	/// isAccessoriesMenu flag makes Update route later taps to the rail handlers.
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
		grenadeAttachedGUI.guiTexture.enabled = true;
		handleAttachedGUI.guiTexture.enabled = true;
		scopeAttachedGUI.guiTexture.enabled = true;
	}
	
	/// <summary>
	/// A tap on either the handle icon or the scope icon cycles the upper rail; both icons lead to
	/// the same toggle.
	/// </summary>
	public virtual void CheckUpperRail()
	{
		if (!handleAttachedGUI.guiTexture.HitTest(fingerPos))
		{
			if (!scopeAttachedGUI.guiTexture.HitTest(fingerPos))
			{
				return;
			}
		}
		
		ToggleUpperRail();
		cameraControlScript.SetNavigate(false);
	}
	
	/// <summary>
	/// Cycles the upper rail from scope to carry handle, then to nothing, then back to scope. Each
	/// step updates the models for the side in view and both icons.
	/// </summary>
	public virtual void ToggleUpperRail()
	{
		if (scopeAttached)
		{
			scopeAttached = false;
			handleAttached = true;
			handleSightsAreDown = false;
			
			// Carry-handle sights are shown only when the grenade launcher is absent, since
			// attaching the launcher hides them.
			if (!grenadeAttached)
			{
				handleSights.renderer.enabled = true;
			}
			
			audio.PlayOneShot(menuSound2);
			scopeAttachedGUI.guiTexture.texture = scopeDetachedTexture;
			handleAttachedGUI.guiTexture.texture = handleAttachedTexture;
			
			if (viewNormal)
			{
				scope.renderer.enabled = false;
				carryHandle.renderer.enabled = true;
			}
			else
			{
				carryHandleOtherSide.renderer.enabled = true;
				scopeOtherSide.renderer.enabled = false;
			}
		}
		else if (handleAttached)
		{
			scopeAttached = false;
			handleAttached = false;
			handleSights.renderer.enabled = false;
			handleSightsDown.renderer.enabled = false;
			
			// With the rail cleared, the front sight returns unless the launcher is attached.
			if (!grenadeAttached)
			{
				frontSights.renderer.enabled = true;
			}
			
			if (viewNormal)
			{
				carryHandle.renderer.enabled = false;
				scope.renderer.enabled = false;
			}
			else
			{
				carryHandleOtherSide.renderer.enabled = false;
				scopeOtherSide.renderer.enabled = false;
			}
			
			audio.PlayOneShot(menuSound2);
			scopeAttachedGUI.guiTexture.texture = scopeDetachedTexture;
			handleAttachedGUI.guiTexture.texture = handleDetachedTexture;
		}
		else
		{
			scopeAttached = true;
			handleAttached = false;
			handleSights.renderer.enabled = false;
			handleSightsDown.renderer.enabled = false;
			
			if (viewNormal)
			{
				carryHandle.renderer.enabled = false;
				scope.renderer.enabled = true;
			}
			else
			{
				carryHandleOtherSide.renderer.enabled = false;
				scopeOtherSide.renderer.enabled = true;
			}
			
			audio.PlayOneShot(menuSound2);
			scopeAttachedGUI.guiTexture.texture = scopeAttachedTexture;
			handleAttachedGUI.guiTexture.texture = handleDetachedTexture;
		}
	}
	
	public virtual void CheckLowerRail()
	{
		if (grenadeAttachedGUI.guiTexture.HitTest(fingerPos))
		{
			StartCoroutine_Auto(ToggleLowerRail());
			cameraControlScript.SetNavigate(false);
		}
	}
	
	/// <summary>
	/// Toggles the under-barrel grenade launcher. Detaching hides every launcher, grenade and tube
	/// part and restores the hand guard and the matching sight. Attaching shows the closed tube,
	/// hides other sights and marks the tube closed.
	/// </summary>
	public virtual IEnumerator ToggleLowerRail()
	{
		if (grenadeAttached)
		{
			grenadeAttached = false;
			grenade.renderer.enabled = false;
			grenadeReverse.renderer.enabled = false;
			grenadeSights.renderer.enabled = false;
			
			if (!handleAttached)
			{
				frontSights.renderer.enabled = true;
			}
			else
			{
				handleSights.renderer.enabled = true;
			}
			
			if (viewNormal)
			{
				grenadeLauncher.renderer.enabled = false;
				grenadeTubeOpen.renderer.enabled = false;
				grenadeTubeClosed.renderer.enabled = false;
				handGuard.renderer.enabled = true;
			}
			else
			{
				grenadeLauncherOtherSide.renderer.enabled = false;
				grenadeLauncherBackOtherSide.renderer.enabled = false;
				grenadeTubeOpenFrontOtherSide.renderer.enabled = false;
				grenadeTubeOpenBackOtherSide.renderer.enabled = false;
				grenadeTubeClosedOtherSide.renderer.enabled = false;
				handGuardOtherSide.renderer.enabled = true;
			}
			
			audio.PlayOneShot(menuSound1);
			grenadeAttachedGUI.guiTexture.texture = grenadeDetachedTexture;
			yield break;
		}
		
		grenadeAttached = true;
		grenadeSlideOpen = false;
		grenadeSights.renderer.enabled = true;
		frontSights.renderer.enabled = false;
		handleSights.renderer.enabled = false;
		handleSightsDown.renderer.enabled = false;
		
		if (viewNormal)
		{
			grenade.renderer.enabled = true;
			grenade.animation.Play("Appear");
		}
		else
		{
			grenadeReverse.renderer.enabled = false;
			grenadeReverse.animation.Play("Appear");
		}
		
		audio.PlayOneShot(menuSound2);
		grenadeAttachedGUI.guiTexture.texture = grenadeAttachedTexture;
		
		if (viewNormal)
		{
			grenadeLauncher.renderer.enabled = true;
			grenadeTubeClosed.renderer.enabled = true;
			handGuard.renderer.enabled = false;
		}
		else
		{
			grenadeLauncherOtherSide.renderer.enabled = true;
			grenadeLauncherBackOtherSide.renderer.enabled = true;
			grenadeTubeClosedOtherSide.renderer.enabled = true;
			handGuardOtherSide.renderer.enabled = false;
		}
		
		// grenadeOnScreen is set back to true 0.5 s after attaching; loading through the reload
		// colliders requires it.
		yield return new WaitForSeconds(0.5f);
		grenadeOnScreen = true;
	}
	
	/// <summary>
	/// Eases the camera back toward its side position over 31 steps, each a 25 × deltaTime lerp
	/// followed by a slow-motion-scaled wait.
	/// </summary>
	public virtual IEnumerator ReturnCamera()
	{
		for (int i = 1; i < 32; i++)
		{
			cameraTransform.position = Vector3.Lerp(cameraTransform.position, (Vector3)(originalCameraPosition + new Vector3(0f, 0f, viewDifferentOffset)), Time.deltaTime * 25f);
			yield return new WaitForSeconds(0.016f * slowMoFactor);
		}
	}
	
	/// <summary>
	/// Switching sides is refused while a switch is running, a grenade is loading, or the camera is
	/// following a grenade.
	/// </summary>
	public virtual void CheckOtherSide()
	{
		if (otherSideGUI.guiTexture.HitTest(fingerPos))
		{
			if (!movingToOtherSide)
			{
				if (!grenadeLoadingAuto)
				{
					if (!followingGrenade)
					{
						StartCoroutine_Auto(ToggleOtherSide());
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Turns the view to the other side of the gun in two phases. First the camera eases to an
	/// intermediate offset (z 1.72, lifted 0.175) while the models swap after 0.25 s. Then the
	/// camera turns 180 degrees, the offset moves on to 3.4 (or 0 when returning), and the lock is
	/// released 0.2 s later. Update does the actual camera easing.
	/// </summary>
	public virtual IEnumerator ToggleOtherSide()
	{
		movingToOtherSide = true;
		
		if (viewNormal)
		{
			viewNormal = false;
			viewDifferentOffset = 1.72f;
			viewHeightJumpOffset = 0.175f;
			yield return new WaitForSeconds(0.25f * slowMoFactor);
			gunBack.renderer.enabled = true;
			gunBody.renderer.enabled = false;
			slideHandle.renderer.enabled = false;
			slide.renderer.enabled = false;
			magazineOtherSide.renderer.enabled = true;
			clipFull.renderer.enabled = false;
			handGuard.renderer.enabled = false;
			fireSelect.renderer.enabled = true;
			
			if (grenadeAttached)
			{
				grenadeLauncher.renderer.enabled = false;
				grenadeLauncherOtherSide.renderer.enabled = true;
				grenadeLauncherBackOtherSide.renderer.enabled = true;
				
				if (grenadeSlideOpen)
				{
					grenadeTubeOpenFrontOtherSide.renderer.enabled = true;
					grenadeTubeOpenBackOtherSide.renderer.enabled = true;
				}
				else
				{
					grenadeTubeClosedOtherSide.renderer.enabled = true;
				}
				
				// The grenade model is shown only when not zoomed and not silenced; otherwise its
				// on-screen button stands in for it.
				if (!zoomedIn && !silenced)
				{
					grenadeReverse.renderer.enabled = true;
					grenadeReverse.animation.Play("Appear");
					grenade.renderer.enabled = false;
				}
				else
				{
					grenadeButtonGUI.guiTexture.enabled = true;
				}
				
				grenadeTubeOpen.renderer.enabled = false;
				grenadeTubeClosed.renderer.enabled = false;
			}
			else
			{
				handGuardOtherSide.renderer.enabled = true;
			}
			
			if (scopeAttached)
			{
				scope.renderer.enabled = false;
				scopeOtherSide.renderer.enabled = true;
			}
			
			if (handleAttached)
			{
				carryHandle.renderer.enabled = false;
				carryHandleOtherSide.renderer.enabled = true;
			}
			
			// Flips the sign of the counter's x scale, mirroring it when the camera faces the
			// other way.
			Vector3 localScale = clipIndicator.transform.localScale;
			localScale.x = -0.07875f;
			clipIndicator.transform.localScale = localScale;
			// Re-applies the current tutorial step so the arrow and trigger marker move to
			// positions for the new side.
			TutorialStep(tutorialGroup, tutorialStep);
			Vector3 localEulerAngles = mainCamera.transform.localEulerAngles;
			localEulerAngles.y = 180;
			mainCamera.transform.localEulerAngles = localEulerAngles;
			viewDifferentOffset = 3.4f;
			viewHeightJumpOffset = 0f;
			yield return new WaitForSeconds(0.2f);
			movingToOtherSide = false;
			yield break;
		}
		
		viewNormal = true;
		viewDifferentOffset = 1.72f;
		viewHeightJumpOffset = 0.175f;
		yield return new WaitForSeconds(0.25f * slowMoFactor);
		gunBack.renderer.enabled = false;
		gunBody.renderer.enabled = true;
		slideHandle.renderer.enabled = true;
		slide.renderer.enabled = true;
		fireSelect.renderer.enabled = false;
		clipFull.renderer.enabled = true;
		magazineOtherSide.renderer.enabled = false;
		handGuardOtherSide.renderer.enabled = false;
		
		if (grenadeAttached)
		{
			grenadeLauncher.renderer.enabled = true;
			grenadeLauncherOtherSide.renderer.enabled = false;
			grenadeLauncherBackOtherSide.renderer.enabled = false;
			
			if (grenadeSlideOpen)
			{
				grenadeTubeOpen.renderer.enabled = true;
			}
			else
			{
				grenadeTubeClosed.renderer.enabled = true;
			}
			
			if (!zoomedIn && !silenced)
			{
				grenadeReverse.renderer.enabled = false;
				grenade.renderer.enabled = true;
				grenade.animation.Play("Appear");
			}
			else
			{
				grenadeButtonGUI.guiTexture.enabled = true;
			}
			
			grenadeTubeOpenFrontOtherSide.renderer.enabled = false;
			grenadeTubeOpenBackOtherSide.renderer.enabled = false;
			grenadeTubeClosedOtherSide.renderer.enabled = false;
		}
		else
		{
			handGuard.renderer.enabled = true;
		}
		
		if (scopeAttached)
		{
			scope.renderer.enabled = true;
			scopeOtherSide.renderer.enabled = false;
		}
		
		if (handleAttached)
		{
			carryHandle.renderer.enabled = true;
			carryHandleOtherSide.renderer.enabled = false;
		}
		
		Vector3 indicatorScale = clipIndicator.transform.localScale;
		indicatorScale.x = 0.07875f;
		clipIndicator.transform.localScale = indicatorScale;
		TutorialStep(tutorialGroup, tutorialStep);
		Vector3 cameraAngles = mainCamera.transform.localEulerAngles;
		cameraAngles.y = 0;
		mainCamera.transform.localEulerAngles = cameraAngles;
		viewDifferentOffset = 0f;
		viewHeightJumpOffset = 0f;
		yield return new WaitForSeconds(0.2f);
		movingToOtherSide = false;
	}
	
	public virtual void CheckTutorial()
	{
		if (!GUITutorialButton.guiTexture.HitTest(fingerPos))
		{
			return;
		}
		
		ToggleTutorialObjects();
	}
	
	/// <summary>
	/// Turning the tutorial on leaves slow motion and zoom first. The group selector is shown only
	/// with the launcher attached; otherwise the rifle group is forced. Turning it off hides the
	/// text and arrow, parks the arrow, and fades out any trigger or grenade marker that is
	/// showing.
	/// </summary>
	public virtual void ToggleTutorialObjects()
	{
		if (!isTutorialOn)
		{
			canChangeTutorial = true;
			
			if (isSlowMo)
			{
				SlowMo();
			}
			
			isTutorialOn = true;
			tutorialText.guiTexture.enabled = true;
			
			if (grenadeAttached)
			{
				tutorialTextSelection.guiTexture.enabled = true;
			}
			else
			{
				tutorialGroup = 1;
			}
			
			GUITutorialButton.guiTexture.texture = tutorialButtonActiveGUI;
			
			if (zoomedIn)
			{
				StartCoroutine_Auto(Zoom());
			}
			
			if (tutorialGroup == 1)
			{
				Tutorial556();
			}
			else
			{
				TutorialGrenade();
			}
		}
		else
		{
			isTutorialOn = false;
			tutorialText.guiTexture.enabled = false;
			tutorialTextSelection.guiTexture.enabled = false;
			TutorialArrow.guiTexture.enabled = false;
			
			if (viewNormal)
			{
				Vector3 arrowPosition = TutorialArrow.transform.position;
				arrowPosition.x = 0.34f;
				TutorialArrow.transform.position = arrowPosition;
			}
			else
			{
				Vector3 arrowPosition = TutorialArrow.transform.position;
				arrowPosition.x = 0.5f;
				TutorialArrow.transform.position = arrowPosition;
			}
			
			GUITutorialButton.guiTexture.texture = tutorialButtonInactiveGUI;
			
			if (TutorialTrigger.guiTexture.enabled)
			{
				StartCoroutine_Auto(FadeOut(TutorialTrigger));
			}
			
			if (tutorialGrenade.guiTexture.enabled)
			{
				StartCoroutine_Auto(FadeOut(tutorialGrenade));
			}
		}
	}
	
	/// <summary>
	/// Eases the arrow toward arrowDestination at a rate of 4/slowMoFactor per second, about every
	/// 16 ms. The step 1 loop runs while the step stays 1 and the tutorial is on; if the step has
	/// become 3 by then, the second loop takes over. The two flags tell TutorialStep whether a loop
	/// is already running.
	/// </summary>
	public virtual IEnumerator AnimateArrow()
	{
		TutorialArrow.guiTexture.enabled = true;
		Transform arrowTransform = TutorialArrow.transform;
		
		if (tutorialStep == 1)
		{
			arrowAnimating = true;
			
			while (true)
			{
				if (tutorialStep == 1)
				{
					if (!isTutorialOn)
					{
						break;
					}
				}
				else
				{
					break;
				}
				
				float x = Mathf.Lerp(arrowTransform.position.x, arrowDestination, Time.deltaTime * 4f / slowMoFactor);
				Vector3 arrowPosition = arrowTransform.position;
				arrowPosition.x = x;
				arrowTransform.position = arrowPosition;
				yield return new WaitForSeconds(0.016f);
			}
			
			arrowAnimating = false;
		}
		
		if (tutorialStep == 3)
		{
			arrow2Animating = true;
			
			while (true)
			{
				if (tutorialStep == 3)
				{
					if (!isTutorialOn)
					{
						break;
					}
				}
				else
				{
					break;
				}
				
				float x = Mathf.Lerp(arrowTransform.position.x, arrowDestination, Time.deltaTime * 4f / slowMoFactor);
				Vector3 arrowPosition = arrowTransform.position;
				arrowPosition.x = x;
				arrowTransform.position = arrowPosition;
				yield return new WaitForSeconds(0.016f);
			}
			
			arrow2Animating = false;
		}
	}
	
	/// <summary>
	/// Tapping the rifle entry of the selector strip, hard-coded as screen pixels x 156 to 212 and
	/// y 284 to 300, switches to the rifle tutorial when the launcher is attached and switching is
	/// allowed.
	/// </summary>
	public virtual void CheckTutorial556()
	{
		if (downX > 155)
		{
			if (downY > 283)
			{
				if (downX < 213)
				{
					if (downY < 301)
					{
						if (canChangeTutorial)
						{
							if (grenadeAttached)
							{
								Tutorial556();
							}
						}
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Selects the rifle tutorial and picks the step from the gun's state: not chambered gives step
	/// 4 when empty and step 1 otherwise, and chambered gives step 3. It also leaves zoom.
	/// </summary>
	public virtual void Tutorial556()
	{
		tutorialGroup = 1;
		TutorialTrigger.guiTexture.enabled = false;
		tutorialGrenade.guiTexture.enabled = false;
		tutorialTextSelection.guiTexture.texture = tutorialSelection556;
		audio.PlayOneShot(menuSound2);
		
		if (zoomedIn)
		{
			StartCoroutine_Auto(Zoom());
		}
		
		if (ammo == 0)
		{
			if (!chambered)
			{
				TutorialStep(1, 4);
				return;
			}
			
			TutorialStep(1, 3);
		}
		else
		{
			if (!chambered)
			{
				TutorialStep(1, 1);
				return;
			}
			
			TutorialStep(1, 3);
		}
	}
	
	/// <summary>
	/// Same as CheckTutorial556, for the grenade entry at x 245 to 304.
	/// </summary>
	public virtual void CheckTutorialGrenade()
	{
		if (downX > 244)
		{
			if (downY > 283)
			{
				if (downX < 305)
				{
					if (downY < 301)
					{
						if (canChangeTutorial)
						{
							if (grenadeAttached)
							{
								TutorialGrenade();
							}
						}
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Selects the grenade tutorial, parks the arrow for the current side, and picks the step: tube
	/// closed and empty gives 1, open and empty gives 2, loaded and open gives 3, loaded and closed
	/// gives 4.
	/// </summary>
	public virtual void TutorialGrenade()
	{
		tutorialGroup = 2;
		TutorialTrigger.guiTexture.enabled = false;
		tutorialTextSelection.guiTexture.texture = tutorialSelectionGrenade;
		audio.PlayOneShot(menuSound1);
		
		if (zoomedIn)
		{
			StartCoroutine_Auto(Zoom());
		}
		
		Vector3 position = TutorialArrow.transform.position;
		position.y = 0.46f;
		TutorialArrow.transform.position = position;
		
		if (viewNormal)
		{
			Vector3 arrowPosition = TutorialArrow.transform.position;
			arrowPosition.x = 0.56f;
			TutorialArrow.transform.position = arrowPosition;
			Vector3 arrowScale = TutorialArrow.transform.localScale;
			arrowScale.x = 0;
			TutorialArrow.transform.localScale = arrowScale;
		}
		else
		{
			Vector3 arrowPosition = TutorialArrow.transform.position;
			arrowPosition.x = 0.45f;
			TutorialArrow.transform.position = arrowPosition;
			Vector3 arrowScale = TutorialArrow.transform.localScale;
			arrowScale.x = -0.2f;
			TutorialArrow.transform.localScale = arrowScale;
		}
		
		if (!grenadeChambered)
		{
			if (!grenadeSlideOpenFull)
			{
				TutorialStep(2, 1);
			}
			else
			{
				TutorialStep(2, 2);
			}
		}
		else if (grenadeSlideOpen)
		{
			TutorialStep(2, 3);
		}
		else
		{
			TutorialStep(2, 4);
		}
	}
	
	public virtual void CheckFireMode()
	{
	}
	
	public virtual void ToggleFireMode()
	{
	}
	
	/// <summary>
	/// Outside the accessories menu, the settings button opens settings unless a menu or reload is
	/// busy. Inside it, the settings tab sets backToSettings and toggles back to the settings
	/// panel.
	/// </summary>
	public virtual void CheckSettings()
	{
		if (!isAccessoriesMenu)
		{
			if (GUISettingsButton.guiTexture.HitTest(fingerPos))
			{
				if (!isSettingsMenu)
				{
					if (!isBusy)
					{
						StartCoroutine_Auto(ToggleSettings());
					}
				}
			}
		}
		else if (GUIControlSettingsTab.guiTexture.HitTest(fingerPos))
		{
			backToSettings = true;
			StartCoroutine_Auto(ToggleSettings());
		}
	}
	
	/// <summary>
	/// Switches between three menu states. From accessories it either closes all menus or, with
	/// backToSettings, returns to the settings panel; from settings it closes; from no menu it
	/// opens settings. Opening also closes the tutorial. isBusy stays set for one frame.
	/// </summary>
	public virtual IEnumerator ToggleSettings()
	{
		isBusy = true;
		
		if (isSettingsMenu)
		{
			if (isAccessoriesMenu)
			{
				if (!backToSettings)
				{
					audio.PlayOneShot(menuSound1);
					isSettingsMenu = false;
					isAccessoriesMenu = false;
					accessoriesMenuGUI.guiTexture.enabled = false;
					grenadeAttachedGUI.guiTexture.enabled = false;
					handleAttachedGUI.guiTexture.enabled = false;
					scopeAttachedGUI.guiTexture.enabled = false;
					isSettingsMenu = false;
					GUISettingsButton.guiTexture.texture = settingsButtonInactiveGUI;
					settingsMenuGUI.guiTexture.enabled = false;
					slowMoGUI.guiTexture.enabled = false;
					unlimitedAmmoGUI.guiTexture.enabled = false;
					thumbstickControlGUI.guiTexture.enabled = false;
					otherSideGUI.guiTexture.enabled = true;
					topMenuGUI.guiTexture.enabled = false;
				}
				else
				{
					audio.PlayOneShot(menuSound2);
					isSettingsMenu = true;
					isAccessoriesMenu = false;
					grenadeAttachedGUI.guiTexture.enabled = false;
					handleAttachedGUI.guiTexture.enabled = false;
					scopeAttachedGUI.guiTexture.enabled = false;
					GUISettingsButton.guiTexture.texture = settingsButtonActiveGUI;
					settingsMenuGUI.guiTexture.enabled = true;
					accessoriesMenuGUI.guiTexture.enabled = false;
					slowMoGUI.guiTexture.enabled = true;
					unlimitedAmmoGUI.guiTexture.enabled = true;
					thumbstickControlGUI.guiTexture.enabled = true;
					otherSideGUI.guiTexture.enabled = false;
					topMenuGUI.guiTexture.enabled = true;
					backToSettings = false;
					
					if (isTutorialOn)
					{
						ToggleTutorialObjects();
					}
				}
			}
			else
			{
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
		else
		{
			audio.PlayOneShot(menuSound2);
			isSettingsMenu = true;
			isAccessoriesMenu = false;
			grenadeAttachedGUI.guiTexture.enabled = false;
			handleAttachedGUI.guiTexture.enabled = false;
			scopeAttachedGUI.guiTexture.enabled = false;
			GUISettingsButton.guiTexture.texture = settingsButtonActiveGUI;
			settingsMenuGUI.guiTexture.enabled = true;
			accessoriesMenuGUI.guiTexture.enabled = false;
			slowMoGUI.guiTexture.enabled = true;
			unlimitedAmmoGUI.guiTexture.enabled = true;
			thumbstickControlGUI.guiTexture.enabled = true;
			otherSideGUI.guiTexture.enabled = false;
			topMenuGUI.guiTexture.enabled = true;
			
			if (isTutorialOn)
			{
				ToggleTutorialObjects();
			}
		}
		
		yield return null;
		isBusy = false;
	}
	
	/// <summary>
	/// A tap outside the settings panel closes it, unless the tap is on the select-gun control,
	/// which leaves the scene instead. A tap on the close control toggles as well; the early return
	/// keeps one tap from toggling twice.
	/// </summary>
	public virtual void CheckCloseSettings()
	{
		if (!settingsMenuGUI.guiTexture.HitTest(fingerPos))
		{
			if (isSettingsMenu)
			{
				if (!GUIControlSelectGun.guiTexture.HitTest(fingerPos))
				{
					StartCoroutine_Auto(ToggleSettings());
					return;
				}
			}
		}
		
		if (!GUIControlCloseMenu.guiTexture.HitTest(fingerPos))
		{
			return;
		}
		
		StartCoroutine_Auto(ToggleSettings());
	}
	
	/// <summary>
	/// A fire-button press records the tap generation for automatic fire, marks the trigger as
	/// held, fires unless a shot or reload is in progress, and lights the button until release.
	/// </summary>
	public virtual void CheckFireButton()
	{
		if (GUIFireButton.guiTexture.HitTest(fingerPos))
		{
			if (!autoFireHold)
			{
				currentTapReference = triggerTapReference;
			}
			
			triggerHeldDown = true;
			
			if (!isBusy)
			{
				if (!isFiring)
				{
					FireFromButton();
				}
			}
			
			GUIFireButton.guiTexture.texture = fireButtonActiveGUI;
		}
	}
	
	/// <summary>
	/// Opens the 0.11 s window after each release; see autoFireHold.
	/// </summary>
	public virtual IEnumerator AutoFireHold()
	{
		autoFireHold = true;
		yield return new WaitForSeconds(0.11f);
		autoFireHold = false;
	}
	
	/// <summary>
	/// Shows the safety help texture for 0.75 s of real time, then restores the selector texture
	/// for the current group.
	/// </summary>
	public virtual IEnumerator FlashHelp()
	{
		tutorialTextSelection.guiTexture.texture = safetyOn;
		yield return new WaitForSeconds(0.75f * slowMoFactor);
		
		if (tutorialGroup == 1)
		{
			tutorialTextSelection.guiTexture.texture = tutorialSelection556;
			yield break;
		}
		
		tutorialTextSelection.guiTexture.texture = tutorialSelectionGrenade;
	}
	
	/// <summary>
	/// Single shot from the button or a shake. FireGun plays the shot before ammo changes. With 1
	/// round in the magazine plus one chambered, the first shot leaves ammo at 0 and still
	/// chambered; the next finds ammo 0 and unchambers, so a full magazine plus a chambered round
	/// gives 31 shots.
	/// </summary>
	public virtual void FireFromButton()
	{
		if (!isBusy)
		{
			if (chambered)
			{
				if (fireMode != 2)
				{
					FireGun();
				}
				else
				{
					StartCoroutine_Auto(FlashHelp());
					return;
				}
				
				if (fireMode == 0)
				{
					StartCoroutine_Auto(ConstantFireTimer());
				}
				
				if (ammo == 0)
				{
					chambered = false;
				}
				
				if (ammo > 0)
				{
					ammo--;
					UpdateClip();
				}
				
				if (unlimitedAmmo && needsBump)
				{
					chambered = false;
				}
				
				// In automatic mode the 0.2 s isFiring window keeps the button and shake from
				// adding shots between timer ticks.
				if (fireMode == 0)
				{
					StartCoroutine_Auto(triggerHold());
				}
			}
			else
			{
				audio.PlayOneShot(emptyClick);
			}
		}
	}
	
	/// <summary>
	/// Ticks every 0.078125 s, about 12.8 shots per second. It continues only if no release has
	/// occurred since the press that started the chain.
	/// </summary>
	public virtual IEnumerator ConstantFireTimer()
	{
		yield return new WaitForSeconds(0.078125f);
		
		if (triggerTapReference == currentTapReference)
		{
			CheckAutoFire();
		}
	}
	
	/// <summary>
	/// One automatic-fire tick: fires and schedules the next tick while the trigger is held and a
	/// round is chambered, with the same ammo bookkeeping as a single shot; with nothing chambered
	/// it clicks.
	/// </summary>
	public virtual void CheckAutoFire()
	{
		if (triggerHeldDown)
		{
			if (chambered)
			{
				FireGun();
				StartCoroutine_Auto(ConstantFireTimer());
				
				if (ammo == 0)
				{
					chambered = false;
				}
				
				if (ammo > 0)
				{
					ammo--;
					UpdateClip();
				}
				
				if (unlimitedAmmo)
				{
					if (needsBump)
					{
						chambered = false;
					}
				}
			}
			else
			{
				audio.PlayOneShot(emptyClick);
			}
		}
	}
	
	public virtual void CheckReloadButton()
	{
		if (GUIControlReload.guiTexture.HitTest(fingerPos))
		{
			cameraControlScript.SetNavigate(false);
			StartCoroutine_Auto(Reload());
		}
	}
	
	/// <summary>
	/// Refills the magazine. If a new magazine is already in view it is pushed in (about 0.5 s);
	/// otherwise the old one drops out and a new one snaps in (about 1.34 s). The chambered state
	/// is kept. gettingAmmo covers the whole run, even when a shot or reload refuses the request.
	/// </summary>
	public virtual IEnumerator Reload()
	{
		gettingAmmo = true;
		
		if (!isBusy)
		{
			if (!isFiring)
			{
				isBusy = true;
				// The magazine reads empty while the animation runs and becomes 30 only when it is
				// seated.
				ammo = 0;
				
				if (newAmmoOnScreen)
				{
					gunBody.animation.Play("ClipInOnscreen");
					yield return new WaitForSeconds(0.5f);
					audio.PlayOneShot(reload2);
					newAmmoOnScreen = false;
					ammoOnscreen = true;
					ammoNeedsGuiding = false;
					newAmmoTouchedOnce = false;
					ammoAttached = true;
					isBusy = false;
					ammo = 30;
					UpdateClip();
				}
				else
				{
					gunBody.animation.Rewind("ClipOut");
					gunBody.animation.Play("ClipOut");
					audio.PlayOneShot(reload1);
					yield return new WaitForSeconds(0.8f);
					magazineBullet.renderer.enabled = true;
					magazineBack.renderer.enabled = false;
					gunBody.animation.Rewind("ClipInAuto");
					gunBody.animation.Play("ClipInAuto");
					yield return new WaitForSeconds(0.54f);
					audio.PlayOneShot(reload2);
					newAmmoOnScreen = false;
					ammoOnscreen = true;
					ammoNeedsGuiding = false;
					newAmmoTouchedOnce = false;
					ammoAttached = true;
					clipFull.active = true;
					isBusy = false;
					ammo = 30;
					UpdateClip();
				}
				
				if (tutorialGroup == 1)
				{
					if (!chambered)
					{
						TutorialStep(1, 1);
					}
					else
					{
						TutorialStep(1, 3);
					}
				}
			}
		}
		
		gettingAmmo = false;
	}
	
	/// <summary>
	/// Loads a grenade over 1.1 s: the load animation, the sound at 0.8 s, then chambering at 1.1
	/// s. The loading flag blocks a second load and side switches meanwhile.
	/// </summary>
	public virtual IEnumerator ReloadGrenade()
	{
		grenadeButtonGUI.guiTexture.enabled = false;
		grenadeLoadingAuto = true;
		
		if (isTutorialOn)
		{
			if (tutorialGrenade.guiTexture.enabled)
			{
				StartCoroutine_Auto(FadeOut(tutorialGrenade));
			}
		}
		
		if (viewNormal)
		{
			grenade.renderer.enabled = true;
			grenade.animation.Play("LoadAuto");
			yield return new WaitForSeconds(0.8f);
			audio.PlayOneShot(grenadeLoadSound);
			yield return new WaitForSeconds(0.3f);
		}
		else
		{
			grenadeReverse.renderer.enabled = true;
			grenadeReverse.animation.Play("LoadAuto");
			yield return new WaitForSeconds(0.8f);
			audio.PlayOneShot(grenadeLoadSound);
			yield return new WaitForSeconds(0.3f);
		}
		
		if (tutorialGroup == 2)
		{
			TutorialStep(2, 3);
		}
		
		grenadeLoadingAuto = false;
		grenadeChambered = true;
	}
	
	/// <summary>
	/// Brings a replacement magazine into view: sound and counter now, the appear animation after 1
	/// s, and it becomes draggable 0.5 s after that.
	/// </summary>
	public virtual IEnumerator GetNewAmmo()
	{
		gettingAmmo = true;
		audio.PlayOneShot(reload3);
		clipIndicator.guiTexture.enabled = true;
		yield return new WaitForSeconds(1f);
		magazineBullet.renderer.enabled = true;
		magazineBack.renderer.enabled = false;
		gunBody.animation.Play("ClipAppear");
		yield return new WaitForSeconds(0.5f);
		newAmmoOnScreen = true;
		ammoNeedsGuiding = true;
		gettingAmmo = false;
	}
	
	/// <summary>
	/// Refills the magazine to 30 with a bump animation; topLock picks the variant.
	/// </summary>
	public virtual IEnumerator Bump()
	{
		ammo = 30;
		UpdateClip();
		audio.PlayOneShot(reload3);
		
		if (!topLock)
		{
			gunBody.animation.Rewind("Bump");
			gunBody.animation.Play("Bump");
		}
		else
		{
			gunBody.animation.Rewind("BumpToplock");
			gunBody.animation.Play("BumpToplock");
		}
		
		yield return new WaitForSeconds(0.3f);
	}
	
	/// <summary>
	/// Casts a ray from the tap up to 5 units and acts on the collider it hits. A raycast returns a
	/// single hit, so at most one of the name checks below matches. Nothing happens while a shot is
	/// in its isFiring window.
	/// </summary>
	public virtual IEnumerator CheckColliders()
	{
		if (!isFiring)
		{
			Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			RaycastHit hitInfo = default(RaycastHit);
			
			if (Physics.Raycast(ray, out hitInfo, 5f))
			{
				Transform objecthit = hitInfo.transform;
				
				// Manual return from grenade follow-cam. It repeats FollowGrenade's timed return
				// and sets manualExplosionReturn so that routine skips its own.
				if (hitInfo.collider.name == "ReturnCameraControl")
				{
					manualExplosionReturn = true;
					followingGrenade = false;
					cameraControlScript.followingGrenade = false;
					grenadeFollowOffset = 0f;
					smoothing = 25f;
					yield return new WaitForSeconds(0.5f);
					
					if (!zoomedIn && !silenced)
					{
						if (viewNormal)
						{
							grenade.renderer.enabled = true;
							grenade.animation.Play("Appear");
						}
						else
						{
							grenadeReverse.renderer.enabled = true;
							grenadeReverse.animation.Play("Appear");
						}
					}
					else
					{
						grenadeButtonGUI.guiTexture.enabled = true;
					}
					
					yield return new WaitForSeconds(0.4f);
					grenadeOnScreen = true;
					firingGrenade = false;
					canChangeTutorial = true;
				}
				
				// A grenade fires only when loaded and the tube is closed.
				if (hitInfo.collider.name == "GrenadeTriggerControl")
				{
					if (grenadeChambered)
					{
						if (!grenadeSlideOpen)
						{
							firingGrenade = true;
							grenadeOnScreen = false;
							StartCoroutine_Auto(DisableGrenadeSlide());
							FireGrenade();
						}
					}
				}
				// Each reload collider works only from its own side and only when the tube is
				// open, nothing is loading or loaded, and the grenade is in view.
				if (hitInfo.collider.name == "GrenadeReloadControl")
				{
					if (viewNormal)
					{
						if (grenadeSlideOpen)
						{
							if (!grenadeLoadingAuto)
							{
								if (!grenadeChambered)
								{
									if (grenadeOnScreen)
									{
										StartCoroutine_Auto(ReloadGrenade());
									}
								}
							}
						}
					}
				}
				if (hitInfo.collider.name == "GrenadeReloadOSControl")
				{
					if (!viewNormal)
					{
						if (grenadeSlideOpen)
						{
							if (!grenadeLoadingAuto)
							{
								if (!grenadeChambered)
								{
									if (grenadeOnScreen)
									{
										StartCoroutine_Auto(ReloadGrenade());
									}
								}
							}
						}
					}
				}
				if (hitInfo.collider.name == "SelectorSwitchControl")
				{
					ToggleFireMode();
				}
				// Trigger collider. Like FireFromButton, but in fireMode 2 it stops silently, and
				// single shots take the shorter 0.08 s isFiring window.
				if (hitInfo.collider.name == "TriggerControl")
				{
					triggerHeldDown = true;
					cameraControlScript.SetNavigate(false);
					
					if (!autoFireHold)
					{
						currentTapReference = triggerTapReference;
					}
					
					if (!isBusy)
					{
						if (chambered)
						{
							if (fireMode != 2)
							{
								FireGun();
							}
							else
							{
								yield break;
							}
							
							if (fireMode == 0)
							{
								StartCoroutine_Auto(ConstantFireTimer());
							}
							
							if (ammo == 0)
							{
								chambered = false;
							}
							
							if (ammo > 0)
							{
								ammo--;
								UpdateClip();
							}
							
							if (unlimitedAmmo)
							{
								if (needsBump)
								{
									chambered = false;
								}
							}
							
							if (fireMode == 0)
							{
								StartCoroutine_Auto(triggerHold());
							}
							else
							{
								StartCoroutine_Auto(SlowTriggerHold());
							}
						}
						else
						{
							audio.PlayOneShot(emptyClick);
						}
					}
				}
			}
		}
	}
	
	public virtual IEnumerator DisableGrenadeSlide()
	{
		grenadeSlideControlCollider.active = false;
		yield return new WaitForSeconds(0.2f);
		grenadeSlideControlCollider.active = true;
	}
	
	/// <summary>
	/// Visual and audio part of a shot only; callers handle ammo and chambering. ammo == 0 here
	/// means the chambered round is the last one, so the rifle tutorial moves to step 4.
	/// </summary>
	public virtual void FireGun()
	{
		if (ammo == 0)
		{
			if (tutorialGroup == 1)
			{
				TutorialStep(1, 4);
			}
		}
		
		if (!firstBulletFired)
		{
			firstBulletFired = true;
			
			if (TutorialTrigger.guiTexture.enabled)
			{
				if (tutorialGroup == 1)
				{
					StartCoroutine_Auto(FadeOut(TutorialTrigger));
				}
			}
		}
		
		gunBody.animation.Rewind("Fire");
		gunBody.animation.Play("Fire");
		StartCoroutine_Auto(EjectShell());
		Flash();
	}
	
	/// <summary>
	/// Launches the grenade on the active side and starts the follow camera. Tutorial switching is
	/// locked and the trigger marker hidden until the camera returns.
	/// </summary>
	public virtual void FireGrenade()
	{
		canChangeTutorial = false;
		manualExplosionReturn = false;
		TutorialTrigger.guiTexture.enabled = false;
		
		if (viewNormal)
		{
			grenade.renderer.enabled = false;
			grenadeProjectile.renderer.enabled = true;
			grenade.animation.Play("Fire");
			audio.PlayOneShot(grenadeFireSound);
			grenadeChambered = false;
			StartCoroutine_Auto(FollowGrenade());
		}
		else
		{
			grenadeReverse.renderer.enabled = false;
			grenadeProjectileReverse.renderer.enabled = true;
			grenadeReverse.animation.Play("Fire");
			audio.PlayOneShot(grenadeFireSound);
			grenadeChambered = false;
			StartCoroutine_Auto(FollowGrenade());
		}
	}
	
	/// <summary>
	/// Grenade timeline: the camera drifts 4.5 units with slow smoothing; 0.6 s later the
	/// explosion; 1.5 s after that the camera returns unless the user already did; a new grenade
	/// model appears after 0.5 s, and firing and tutorial switching reopen 0.4 s after that.
	/// </summary>
	public virtual IEnumerator FollowGrenade()
	{
		followingGrenade = true;
		cameraControlScript.followingGrenade = followingGrenade;
		grenadeFollowOffset = 4.5f;
		smoothing = 2.5f;
		yield return new WaitForSeconds(0.6f);
		grenade.renderer.enabled = false;
		grenadeReverse.renderer.enabled = false;
		StartCoroutine_Auto(ExplodeGrenade());
		yield return new WaitForSeconds(1.5f);
		
		if (!manualExplosionReturn)
		{
			followingGrenade = false;
			cameraControlScript.followingGrenade = false;
			grenadeFollowOffset = 0f;
			smoothing = 25f;
			yield return new WaitForSeconds(0.5f);
			
			if (!zoomedIn && !silenced)
			{
				if (viewNormal)
				{
					grenade.renderer.enabled = true;
					grenade.animation.Play("Appear");
				}
				else
				{
					grenadeReverse.renderer.enabled = true;
					grenadeReverse.animation.Play("Appear");
				}
			}
			else
			{
				grenadeButtonGUI.guiTexture.enabled = true;
			}
			
			yield return new WaitForSeconds(0.4f);
			grenadeOnScreen = true;
			firingGrenade = false;
			canChangeTutorial = true;
		}
	}
	
	/// <summary>
	/// Shows the flash at scale 1.4 and then 2, each for 0.033 s, and hides it.
	/// </summary>
	public virtual IEnumerator GrenadeFlash()
	{
		flash.renderer.enabled = true;
		flash.transform.localScale = new Vector3(1.4f, 1.4f, 1.4f);
		yield return new WaitForSeconds(0.033f);
		flash.transform.localScale = new Vector3(2f, 2f, 2f);
		yield return new WaitForSeconds(0.033f);
		flash.renderer.enabled = false;
	}
	
	/// <summary>
	/// Plays the explosion and hides both projectiles. After 2.25 s of real time, the grenade
	/// tutorial goes back to step 1 for the next load.
	/// </summary>
	public virtual IEnumerator ExplodeGrenade()
	{
		audio.PlayOneShot(grenadeExplodeSound);
		explosion.particleEmitter.Emit(9);
		grenadeProjectile.renderer.enabled = false;
		grenadeProjectileReverse.renderer.enabled = false;
		yield return new WaitForSeconds(2.25f * slowMoFactor);
		
		if (tutorialGroup == 2)
		{
			TutorialStep(2, 1);
		}
	}
	
	/// <summary>
	/// Animates the next pooled shell, spinning it slowly or fast at random, then plays a landing
	/// sound on the next shell source in round-robin order.
	/// </summary>
	public virtual IEnumerator EjectShell()
	{
		GameObject ejectedShell = null;
		int shellReference = ejectShellReference;
		
		if (shellReference == 1)
		{
			ejectedShell = shell1;
		}
		else if (shellReference == 2)
		{
			ejectedShell = shell2;
		}
		else if (shellReference == 3)
		{
			ejectedShell = shell3;
		}
		else if (shellReference == 4)
		{
			ejectedShell = shell4;
		}
		else if (shellReference == 5)
		{
			ejectedShell = shell5;
		}
		else if (shellReference == 6)
		{
			ejectedShell = shell6;
		}
		else if (shellReference == 7)
		{
			ejectedShell = shell7;
		}
		else if (shellReference == 8)
		{
			ejectedShell = shell8;
		}
		
		ejectedShell.active = true;
		ejectedShell.animation.Rewind("Eject");
		ejectedShell.animation.Play("Eject");
		int randomShellSpeed = UnityEngine.Random.Range(0, 2);
		
		if (randomShellSpeed == 0)
		{
			StartCoroutine_Auto(ShellSpinSlow(ejectedShell));
		}
		else
		{
			StartCoroutine_Auto(ShellSpinFast(ejectedShell));
		}
		
		// ejectShellReference is 1 to 8 here, so the integer division adds 0 and the wait is 0.6
		// s. The index then advances: 3 % 8 + 1 = 4, and 8 % 8 + 1 = 1.
		float waitTime = 0.6f + ejectShellReference / 10;
		ejectShellReference %= 8;
		ejectShellReference++;
		yield return new WaitForSeconds(waitTime);
		shellSoundMaker[shellSoundEmitter].Stop();
		shellSoundMaker[shellSoundEmitter].Play();
		shellSoundEmitter++;
		
		if (shellSoundEmitter == shellSoundMaker.Length)
		{
			shellSoundEmitter = 0;
		}
	}
	
	/// <summary>
	/// Steps a sprite sheet with 8 columns of width 0.125 and rows 0.0625 apart. Columns 1 to 7 run
	/// through rows 0 to 3, then rows 4 to 7, for 56 frames of animationFrameTime each.
	/// </summary>
	public virtual IEnumerator ShellSpinSlow(GameObject shell)
	{
		yield return new WaitForSeconds(0.02f);
		
		for (float i = 1f; i < 8f; i += 1f)
		{
			shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * i, 0f));
			yield return new WaitForSeconds(animationFrameTime);
			shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * i, -0.0625f));
			yield return new WaitForSeconds(animationFrameTime);
			shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * i, -0.125f));
			yield return new WaitForSeconds(animationFrameTime);
			shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * i, -0.1875f));
			yield return new WaitForSeconds(animationFrameTime);
		}
		
		for (float i2 = 1f; i2 < 8f; i2 += 1f)
		{
			shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * i2, -0.25f));
			yield return new WaitForSeconds(animationFrameTime);
			shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * i2, -0.3125f));
			yield return new WaitForSeconds(animationFrameTime);
			shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * i2, -0.375f));
			yield return new WaitForSeconds(animationFrameTime);
			shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * i2, -0.4375f));
			yield return new WaitForSeconds(animationFrameTime);
		}
	}
	
	/// <summary>
	/// Faster spin on the same sheet: only every second row is used, 28 frames per pass, and two
	/// passes give 56 frames.
	/// </summary>
	public virtual IEnumerator ShellSpinFast(GameObject shell)
	{
		int p = 0;
		
		while (p < 2)
		{
			for (float i = 1f; i < 8f; i += 1f)
			{
				shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * i, 0f));
				yield return new WaitForSeconds(animationFrameTime);
				shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * i, -0.125f));
				yield return new WaitForSeconds(animationFrameTime);
			}
			
			for (float i2 = 1f; i2 < 8f; i2 += 1f)
			{
				shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * i2, -0.25f));
				yield return new WaitForSeconds(animationFrameTime);
				shell.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f * i2, -0.375f));
				yield return new WaitForSeconds(animationFrameTime);
			}
			
			p++;
		}
	}
	
	/// <summary>
	/// Shows the texture for the current round count. At 0 it also swaps the magazine for its empty
	/// model. With unlimited ammo, reaching 1 refills to 30 while still drawing the 1-round
	/// texture, and the next shot draws 29. Counts outside 0 to 30 leave the texture unchanged.
	/// </summary>
	public virtual void UpdateClip()
	{
		int remaining = ammo;
		
		if (remaining == 0)
		{
			clipIndicator.guiTexture.texture = ammo0;
			magazineBullet.renderer.enabled = false;
			magazineBack.renderer.enabled = true;
			return;
		}
		
		if (remaining == 1)
		{
			clipIndicator.guiTexture.texture = ammo1;
			
			if (unlimitedAmmo)
			{
				ammo = 30;
			}
			return;
		}
		
		if (remaining == 2)
		{
			clipIndicator.guiTexture.texture = ammo2;
			
			return;
		}
		
		if (remaining == 3)
		{
			clipIndicator.guiTexture.texture = ammo3;
			
			return;
		}
		
		if (remaining == 4)
		{
			clipIndicator.guiTexture.texture = ammo4;
			
			return;
		}
		
		if (remaining == 5)
		{
			clipIndicator.guiTexture.texture = ammo5;
			
			return;
		}
		
		if (remaining == 6)
		{
			clipIndicator.guiTexture.texture = ammo6;
			
			return;
		}
		
		if (remaining == 7)
		{
			clipIndicator.guiTexture.texture = ammo7;
			
			return;
		}
		
		if (remaining == 8)
		{
			clipIndicator.guiTexture.texture = ammo8;
			
			return;
		}
		
		if (remaining == 9)
		{
			clipIndicator.guiTexture.texture = ammo9;
			
			return;
		}
		
		if (remaining == 10)
		{
			clipIndicator.guiTexture.texture = ammo10;
			
			return;
		}
		
		if (remaining == 11)
		{
			clipIndicator.guiTexture.texture = ammo11;
			
			return;
		}
		
		if (remaining == 12)
		{
			clipIndicator.guiTexture.texture = ammo12;
			
			return;
		}
		
		if (remaining == 13)
		{
			clipIndicator.guiTexture.texture = ammo13;
			
			return;
		}
		
		if (remaining == 14)
		{
			clipIndicator.guiTexture.texture = ammo14;
			
			return;
		}
		
		if (remaining == 15)
		{
			clipIndicator.guiTexture.texture = ammo15;
			
			return;
		}
		
		if (remaining == 16)
		{
			clipIndicator.guiTexture.texture = ammo16;
			
			return;
		}
		
		if (remaining == 17)
		{
			clipIndicator.guiTexture.texture = ammo17;
			
			return;
		}
		
		if (remaining == 18)
		{
			clipIndicator.guiTexture.texture = ammo18;
			
			return;
		}
		
		if (remaining == 19)
		{
			clipIndicator.guiTexture.texture = ammo19;
			
			return;
		}
		
		if (remaining == 20)
		{
			clipIndicator.guiTexture.texture = ammo20;
			
			return;
		}
		
		if (remaining == 21)
		{
			clipIndicator.guiTexture.texture = ammo21;
			
			return;
		}
		
		if (remaining == 22)
		{
			clipIndicator.guiTexture.texture = ammo22;
			
			return;
		}
		
		if (remaining == 23)
		{
			clipIndicator.guiTexture.texture = ammo23;
			
			return;
		}
		
		if (remaining == 24)
		{
			clipIndicator.guiTexture.texture = ammo24;
			
			return;
		}
		
		if (remaining == 25)
		{
			clipIndicator.guiTexture.texture = ammo25;
			
			return;
		}
		
		if (remaining == 26)
		{
			clipIndicator.guiTexture.texture = ammo26;
			
			return;
		}
		
		if (remaining == 27)
		{
			clipIndicator.guiTexture.texture = ammo27;
			
			return;
		}
		
		if (remaining == 28)
		{
			clipIndicator.guiTexture.texture = ammo28;
			
			return;
		}
		
		if (remaining == 29)
		{
			clipIndicator.guiTexture.texture = ammo29;
			
			return;
		}
		
		if (remaining == 30)
		{
			clipIndicator.guiTexture.texture = ammo30;
			
			return;
		}
	}
	
	/// <summary>
	/// A silenced shot only plays its sound. Otherwise the muzzle flash restarts at frame 0 and the
	/// gunshot plays on the next source in the round-robin.
	/// </summary>
	public virtual void Flash()
	{
		if (silenced)
		{
			audio.PlayOneShot(silencedGunShot);
			return;
		}
		
		newMuzzleFlash.active = true;
		
		newMuzzleAnimationScript.animationIndex = 0;
		soundMaker[soundEmitter].Stop();
		soundMaker[soundEmitter].Play();
		soundEmitter++;
		
		if (soundEmitter == soundMaker.Length)
		{
			soundEmitter = 0;
		}
	}
	
	/// <summary>
	/// Same as EjectShell, but for a live round thrown out by the slide; it shares the pool index
	/// and plays the full-round sound after 0.6 s.
	/// </summary>
	public virtual IEnumerator EjectBullet()
	{
		GameObject ejectedShell = null;
		int shellReference = ejectShellReference;
		
		if (shellReference == 1)
		{
			ejectedShell = bullet1;
		}
		else if (shellReference == 2)
		{
			ejectedShell = bullet2;
		}
		else if (shellReference == 3)
		{
			ejectedShell = bullet3;
		}
		else if (shellReference == 4)
		{
			ejectedShell = bullet4;
		}
		else if (shellReference == 5)
		{
			ejectedShell = bullet5;
		}
		else if (shellReference == 6)
		{
			ejectedShell = bullet6;
		}
		else if (shellReference == 7)
		{
			ejectedShell = bullet7;
		}
		else if (shellReference == 8)
		{
			ejectedShell = bullet8;
		}
		
		ejectedShell.active = true;
		ejectedShell.animation.Rewind("Eject");
		ejectedShell.animation.Play("Eject");
		int randomShellSpeed = UnityEngine.Random.Range(0, 2);
		
		if (randomShellSpeed == 0)
		{
			StartCoroutine_Auto(ShellSpinSlow(ejectedShell));
		}
		else
		{
			StartCoroutine_Auto(ShellSpinFast(ejectedShell));
		}
		
		float waitTime = 0.6f + ejectShellReference / 10;
		ejectShellReference %= 8;
		ejectShellReference++;
		yield return new WaitForSeconds(waitTime);
		audio.PlayOneShot(shellFull);
	}
	
	/// <summary>
	/// Holds isFiring for 0.2 s after a shot.
	/// </summary>
	public virtual IEnumerator triggerHold()
	{
		isFiring = true;
		yield return new WaitForSeconds(0.2f);
		isFiring = false;
	}
	
	/// <summary>
	/// Holds isFiring for 0.08 s after a single shot from the trigger collider.
	/// </summary>
	public virtual IEnumerator SlowTriggerHold()
	{
		isFiring = true;
		yield return new WaitForSeconds(0.08f);
		isFiring = false;
	}
	
	public virtual void CheckSlide()
	{
	}
	
	public virtual void ToggleFilteredTexture()
	{
	}
	
	/// <summary>
	/// Handles held-press drags each frame by raycasting the finger up to 5 units. Slide, magazine,
	/// launcher tube and sights each read the hit point against where their drag began; the Calc
	/// flags record that start point and release clears them.
	/// </summary>
	public virtual void SlideTouch()
	{
		Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
		RaycastHit hitInfo = default(RaycastHit);
		
		if (Physics.Raycast(ray, out hitInfo, 5f))
		{
			if (hitInfo.collider.name == "SlideControl")
			{
				if (!movingToOtherSide)
				{
					cameraControlScript.SetNavigate(false);
					
					if (!slideOffsetCalc)
					{
						slideOffset = hitInfo.point.x;
						slideOffsetCalc = true;
					}
					
					// The slide follows the finger's travel from the grab point. With a rest x of
					// 0.1, a grab at 0.05 and the finger now at -0.2, slideCalc is 0.1 - 0.2 -
					// 0.05 = -0.15. It moves only while strictly between -0.26 and the rest
					// position; Update does the snap at the end.
					slideCalc = slideReturnPosition + hitInfo.point.x - slideOffset;
					
					if (!(slideCalc <= -0.26f))
					{
						if (!(slideCalc >= slideReturnPosition))
						{
							Vector3 slidePosition = slide.transform.position;
							slidePosition.x = slideCalc;
							slide.transform.position = slidePosition;
						}
					}
					
					userSliding = true;
					// Once switches gun animations out of ClampForever for the drag; release
					// restores it.
					gunBody.animation.wrapMode = WrapMode.Once;
				}
			}
			
			if (hitInfo.collider.name == "MagazineControl" || ammoControlTouched)
			{
				if (!ammoControlTouched)
				{
					ammoControlTouched = true;
					ammoControlOriginalPosition = hitInfo.point.y;
					ammoControlOriginalPositionX = hitInfo.point.x;
					otherColliders.SetActiveRecursively(false);
					// A magazine grab stores its start point, switches off other colliders and
					// records where the magazine is; grabbing a new magazine lets it fall after
					// release.
					newAmmoReturnPosition = ammoTransform.localPosition;
					
					if (newAmmoOnScreen)
					{
						newAmmoTouchedOnce = true;
					}
					
					magazineBoxCollider.size = new Vector3(0.3f, 0.3f, 0.05f);
				}
				
				ammoControlCurrentPosition = hitInfo.point.y;
				ammoControlCurrentPositionX = hitInfo.point.x;
				// Finger travel is scaled by 10; the x travel is negated, so moving the finger
				// toward smaller world x gives a positive ammoControlOffsetX.
				ammoControlOffset = (ammoControlCurrentPosition - ammoControlOriginalPosition) * 10f;
				ammoControlOffsetX = (ammoControlCurrentPositionX - ammoControlOriginalPositionX) * -10f;
				
				if (ammoAttached)
				{
					// An attached magazine only moves down from its seat. Once the finger has
					// dropped more than 0.025 world units (offset below -0.25), it detaches and
					// the magazine count becomes 0; a chambered round stays.
					if (!(ammoControlOffset > 0f))
					{
						float y = ammoCrateReturnPosition + ammoControlOffset;
						Vector3 ammoPosition = ammoTransform.localPosition;
						ammoPosition.y = y;
						ammoTransform.localPosition = ammoPosition;
					}
					
					if (!(ammoControlOffset >= -0.25f))
					{
						if (ammoAttached)
						{
							ammoAttached = false;
							ammo = 0;
							audio.PlayOneShot(reload1);
						}
					}
				}
				else
				{
					if (ammoOnscreen)
					{
						float y = ammoCrateReturnPosition + ammoControlOffset;
						Vector3 ammoPosition = ammoTransform.localPosition;
						ammoPosition.y = y;
						ammoTransform.localPosition = ammoPosition;
					}
					
					if (newAmmoOnScreen)
					{
						// The new magazine follows the finger and tilts by (x - 1.33) × 15
						// degrees; at local x 0 that is -19.95. It seats when x is within -0.45 to
						// 0.3 and y within -1.5 to -0.2, exclusive.
						ammoTransform.localPosition = newAmmoReturnPosition + new Vector3(ammoControlOffsetX, ammoControlOffset, 0f);
						float tilt = (ammoTransform.localPosition.x - 1.33f) * 15f;
						Vector3 ammoAngles = ammoTransform.localEulerAngles;
						ammoAngles.z = tilt;
						ammoTransform.localEulerAngles = ammoAngles;
						Vector3 ammoPosition = ammoTransform.localPosition;
						
						if (!(ammoPosition.x <= -0.45f) && !(ammoPosition.x >= 0.3f) && !(ammoPosition.y >= -0.2f) && !(ammoPosition.y <= -1.5f) && !ammoAttached)
						{
							audio.PlayOneShot(reload2);
							gunBody.animation.Play("ClipInShort");
							ammo = 30;
							UpdateClip();
							ammoAttached = true;
							ammoOnscreen = true;
							newAmmoOnScreen = false;
							ammoNeedsGuiding = false;
							newAmmoTouchedOnce = false;
							ammoAttached = true;
							
							if (chambered)
							{
								TutorialStep(1, 3);
							}
							else
							{
								TutorialStep(1, 1);
							}
						}
					}
				}
				
				gunBody.animation.wrapMode = WrapMode.Once;
			}
			
			// Launcher tube drag: moving more than 0.025 right of the grab point opens it and more
			// than 0.025 left closes it. The grab point is kept for the whole drag, so going back
			// past it reverses the action within one drag.
			if (hitInfo.collider.name == "GrenadeSlideControl")
			{
				if (grenadeAttached)
				{
					if (!gettingAmmo)
					{
						if (!newAmmoOnScreen)
						{
							cameraControlScript.SetNavigate(false);
							
							if (!GrenadeSlideOffsetCalc)
							{
								GrenadeSlideOffset = hitInfo.point.x;
								GrenadeSlideOffsetCalc = true;
							}
							
							if (grenadeSlideOpen)
							{
								if (!(hitInfo.point.x >= GrenadeSlideOffset - 0.025f))
								{
									CloseGrenadeTube();
								}
							}
							
							if (!grenadeSlideOpen)
							{
								if (!(hitInfo.point.x <= GrenadeSlideOffset + 0.025f))
								{
									OpenGrenadeTube();
								}
							}
						}
					}
				}
			}
			
			if (hitInfo.collider.name == "SightsControl")
			{
				if (!movingToOtherSide)
				{
					if (!sightsTouched)
					{
						sightsTouchPosition = hitInfo.point;
						sightsTouched = true;
						
						if (grenadeAttached)
						{
							// A sight angle below 270 degrees is outside the drag range, so it
							// snaps to 359 before the drag applies.
							if (!(grenadeSightsTransform.localEulerAngles.z >= 270f))
							{
								Vector3 sightsAngles = grenadeSightsTransform.localEulerAngles;
								sightsAngles.z = 359;
								grenadeSightsTransform.localEulerAngles = sightsAngles;
								grenadeSightsCurrentRotation = 359f;
							}
						}
					}
					
					if (grenadeAttached)
					{
						// Leftward and upward finger motion both raise the angle, at 900 degrees
						// per world unit, clamped to 270 to 360. Moving 0.01 left from the start
						// adds 9 degrees to the angle saved at the start.
						grenadeSightsOffset = sightsTouchPosition.x - hitInfo.point.x - (sightsTouchPosition.y - hitInfo.point.y);
						float sightsRotation = Mathf.Clamp(grenadeSightsOffset * 900f + grenadeSightsCurrentRotation, 270f, 360f);
						Vector3 sightsAngles = grenadeSightsTransform.localEulerAngles;
						sightsAngles.z = sightsRotation;
						grenadeSightsTransform.localEulerAngles = sightsAngles;
					}
					else if (handleAttached)
					{
						if (!sightsMoving)
						{
							// Handle sights flip down when the finger goes more than 0.025 right
							// or down from the start, and back up when it goes more than 0.025
							// left or up. FlipSights blocks further flips for 0.3 s.
							if ((!(hitInfo.point.x <= sightsTouchPosition.x + 0.025f) && !handleSightsAreDown) || (!(hitInfo.point.y >= sightsTouchPosition.y - 0.025f) && !handleSightsAreDown))
							{
								StartCoroutine_Auto(FlipSights());
							}
							
							if (handleSightsAreDown && (!(hitInfo.point.x >= sightsTouchPosition.x - 0.025f) || !(hitInfo.point.y <= sightsTouchPosition.y + 0.025f)))
							{
								StartCoroutine_Auto(FlipSights());
							}
						}
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Opens the tube on the side in view; in the grenade tutorial this shows step 2 when empty and
	/// step 3 when loaded.
	/// </summary>
	public virtual void OpenGrenadeTube()
	{
		grenadeSlideOpen = true;
		audio.PlayOneShot(grenadeSlideOpenSound);
		
		if (viewNormal)
		{
			grenadeTubeOpen.renderer.enabled = true;
			grenadeTubeClosed.renderer.enabled = false;
		}
		else
		{
			grenadeTubeClosedOtherSide.renderer.enabled = false;
			grenadeTubeOpenFrontOtherSide.renderer.enabled = true;
			grenadeTubeOpenBackOtherSide.renderer.enabled = true;
		}
		
		if (tutorialGroup == 2)
		{
			if (!grenadeChambered)
			{
				TutorialStep(2, 2);
			}
			else
			{
				TutorialStep(2, 3);
			}
		}
	}
	
	/// <summary>
	/// Closes the tube on the side in view; in the grenade tutorial this shows step 4 when loaded
	/// and step 1 when empty.
	/// </summary>
	public virtual void CloseGrenadeTube()
	{
		grenadeSlideOpen = false;
		audio.PlayOneShot(grenadeSlideCloseSound);
		
		if (viewNormal)
		{
			grenadeTubeOpen.renderer.enabled = false;
			grenadeTubeClosed.renderer.enabled = true;
		}
		else
		{
			grenadeTubeClosedOtherSide.renderer.enabled = true;
			grenadeTubeOpenFrontOtherSide.renderer.enabled = false;
			grenadeTubeOpenBackOtherSide.renderer.enabled = false;
		}
		
		if (tutorialGroup != 2)
		{
			return;
		}
		
		if (grenadeChambered)
		{
			TutorialStep(2, 4);
		}
		else
		{
			TutorialStep(2, 1);
		}
	}
	
	/// <summary>
	/// Toggles the carry-handle sights between their up and down models, with a different sound
	/// each way, and holds sightsMoving for 0.3 s.
	/// </summary>
	public virtual IEnumerator FlipSights()
	{
		sightsMoving = true;
		
		if (handleSightsAreDown)
		{
			handleSightsAreDown = false;
			audio.PlayOneShot(menuSound1);
			handleSights.renderer.enabled = true;
			handleSightsDown.renderer.enabled = false;
		}
		else
		{
			handleSightsAreDown = true;
			audio.PlayOneShot(menuSound2);
			handleSights.renderer.enabled = false;
			handleSightsDown.renderer.enabled = true;
		}
		
		yield return new WaitForSeconds(0.3f);
		sightsMoving = false;
	}
	
	/// <summary>
	/// Enables the texture at alpha 0 and raises alpha by 0.025 per frame for 20 frames, ending at
	/// 0.5.
	/// </summary>
	public virtual IEnumerator FadeIn(GUITexture fadeIn)
	{
		Color startColor = fadeIn.color;
		startColor.a = 0;
		fadeIn.color = startColor;
		fadeIn.guiTexture.enabled = true;
		
		for (float i = 0f; i < 0.5f; i += 0.025f)
		{
			Color stepColor = fadeIn.color;
			stepColor.a = i;
			fadeIn.color = stepColor;
			yield return null;
		}
		
		Color endColor = fadeIn.color;
		endColor.a = 0.5f;
		fadeIn.color = endColor;
	}
	
	/// <summary>
	/// Lowers alpha from 0.5 by 0.025 per frame, disables the texture, and then restores alpha to
	/// 0.5 so the next direct enable shows it at that alpha.
	/// </summary>
	public virtual IEnumerator FadeOut(GUITexture fadeOut)
	{
		for (float i = 0.5f; i > 0f; i -= 0.025f)
		{
			Color stepColor = fadeOut.color;
			stepColor.a = i;
			fadeOut.color = stepColor;
			yield return null;
		}
		
		fadeOut.guiTexture.enabled = false;
		Color endColor = fadeOut.color;
		endColor.a = 0.5f;
		fadeOut.color = endColor;
	}
	
	/// <summary>
	/// Collapses the stock, using the slow-motion clip when slow motion is on; stockMoving is held
	/// for 0.25 s before the stock is marked collapsed. ExtendStock below is its mirror.
	/// </summary>
	public virtual IEnumerator CollapseStock()
	{
		stockMoving = true;
		audio.PlayOneShot(stockSlideSound);
		
		if (isSlowMo)
		{
			gunBody.animation.Play("StockCollapseSM");
		}
		else
		{
			gunBody.animation.Play("StockCollapse");
		}
		
		yield return new WaitForSeconds(0.25f);
		stockMoving = false;
		stockExtended = false;
	}
	
	public virtual IEnumerator ExtendStock()
	{
		stockMoving = true;
		audio.PlayOneShot(stockSlideSound);
		
		if (isSlowMo)
		{
			gunBody.animation.Play("StockExtendSM");
		}
		else
		{
			gunBody.animation.Play("StockExtend");
		}
		
		yield return new WaitForSeconds(0.25f);
		stockMoving = false;
		stockExtended = true;
	}
	
	/// <summary>
	/// Shows a tutorial step. The tutorialGroup parameter hides the field of the same name and the
	/// method never sets that field, so callers must set the group themselves. Positions are
	/// viewport fractions per side, and the sign of the arrow's x scale turns it to face the other
	/// way.
	/// </summary>
	public virtual void TutorialStep(int tutorialGroup, int newStep)
	{
		int group = tutorialGroup;
		
		if (group == 1)
		{
			int step = newStep;
			
			if (step == 1)
			{
				tutorialStep = 1;
				tutorialText.guiTexture.texture = tutorialStep1;
				Vector3 position = TutorialArrow.transform.position;
				position.y = 0.651064f;
				TutorialArrow.transform.position = position;
				
				if (viewNormal)
				{
					Vector3 arrowPosition = TutorialArrow.transform.position;
					arrowPosition.x = 0.3523978f;
					TutorialArrow.transform.position = arrowPosition;
					Vector3 arrowScale = TutorialArrow.transform.localScale;
					arrowScale.x = 0.05875f;
					TutorialArrow.transform.localScale = arrowScale;
					arrowDestination = 0.2115615f;
				}
				else
				{
					Vector3 arrowPosition = TutorialArrow.transform.position;
					arrowPosition.x = 0.6397893f;
					TutorialArrow.transform.position = arrowPosition;
					Vector3 arrowScale = TutorialArrow.transform.localScale;
					arrowScale.x = -0.05875f;
					TutorialArrow.transform.localScale = arrowScale;
					arrowDestination = 0.7637452f;
				}
				
				// A new arrow loop starts only if none is running; a running loop simply picks up
				// the new arrowDestination.
				if (!arrowAnimating)
				{
					if (isTutorialOn)
					{
						StartCoroutine_Auto(AnimateArrow());
					}
				}
			}
			else if (step == 2)
			{
				tutorialStep = 2;
				tutorialText.guiTexture.texture = tutorialStep2;
				TutorialArrow.guiTexture.enabled = false;
				Vector3 arrowPosition = TutorialArrow.transform.position;
				arrowPosition.x = 0.5f;
				TutorialArrow.transform.position = arrowPosition;
			}
			else if (step == 3)
			{
				tutorialStep = 3;
				// Clearing this lets the next shot fade out the trigger marker shown below.
				firstBulletFired = false;
				tutorialText.guiTexture.texture = tutorialStep3;
				TutorialArrow.guiTexture.enabled = false;
				Vector3 arrowPosition = TutorialArrow.transform.position;
				arrowPosition.x = 0.5f;
				TutorialArrow.transform.position = arrowPosition;
				
				if (viewNormal)
				{
					TutorialTrigger.transform.position = new Vector3(0.5160292f, 0.4930364f, -1f);
				}
				else
				{
					TutorialTrigger.transform.position = new Vector3(0.4888621f, 0.4930364f, -1f);
				}
				
				if (isTutorialOn)
				{
					if (!TutorialTrigger.guiTexture.enabled)
					{
						StartCoroutine_Auto(FadeIn(TutorialTrigger));
					}
				}
			}
			else if (step == 4)
			{
				tutorialStep = 4;
				tutorialText.guiTexture.texture = tutorialStep4;
				TutorialArrow.guiTexture.enabled = false;
			}
		}
		else if (group == 2)
		{
			int step = newStep;
			
			if (step == 1)
			{
				tutorialStep = 1;
				tutorialText.guiTexture.texture = grenadeStep1;
				
				if (tutorialGrenade.guiTexture.enabled)
				{
					StartCoroutine_Auto(FadeOut(tutorialGrenade));
				}
				
				if (viewNormal)
				{
					Vector3 arrowPosition = TutorialArrow.transform.position;
					arrowPosition.x = 0.701f;
					TutorialArrow.transform.position = arrowPosition;
					Vector3 arrowScale = TutorialArrow.transform.localScale;
					arrowScale.x = -0.2f;
					TutorialArrow.transform.localScale = arrowScale;
					arrowDestination = 0.89f;
				}
				else
				{
					Vector3 arrowPosition = TutorialArrow.transform.position;
					arrowPosition.x = 0.19f;
					TutorialArrow.transform.position = arrowPosition;
					Vector3 arrowScale = TutorialArrow.transform.localScale;
					arrowScale.x = 0;
					TutorialArrow.transform.localScale = arrowScale;
					arrowDestination = 0.01f;
				}
				
				if (isTutorialOn)
				{
					TutorialArrow.guiTexture.enabled = true;
					
					if (!arrowAnimating)
					{
						StartCoroutine_Auto(AnimateArrow());
					}
				}
			}
			else if (step == 2)
			{
				tutorialStep = 2;
				tutorialText.guiTexture.texture = grenadeStep2;
				TutorialArrow.guiTexture.enabled = false;
				
				if (isTutorialOn)
				{
					if (zoomedIn)
					{
						StartCoroutine_Auto(Zoom());
					}
					
					if (!tutorialGrenade.guiTexture.enabled)
					{
						StartCoroutine_Auto(FadeIn(tutorialGrenade));
					}
				}
			}
			else if (step == 3)
			{
				tutorialStep = 3;
				tutorialText.guiTexture.texture = grenadeStep3;
				
				if (viewNormal)
				{
					Vector3 arrowPosition = TutorialArrow.transform.position;
					arrowPosition.x = 0.85f;
					TutorialArrow.transform.position = arrowPosition;
					Vector3 arrowScale = TutorialArrow.transform.localScale;
					arrowScale.x = 0;
					TutorialArrow.transform.localScale = arrowScale;
					arrowDestination = 0.601f;
				}
				else
				{
					Vector3 arrowPosition = TutorialArrow.transform.position;
					arrowPosition.x = 0.05f;
					TutorialArrow.transform.position = arrowPosition;
					Vector3 arrowScale = TutorialArrow.transform.localScale;
					arrowScale.x = -0.2f;
					TutorialArrow.transform.localScale = arrowScale;
					arrowDestination = 0.3f;
				}
				
				if (isTutorialOn)
				{
					TutorialArrow.guiTexture.enabled = true;
					
					if (!arrowAnimating)
					{
						StartCoroutine_Auto(AnimateArrow());
					}
				}
			}
			else if (step == 4)
			{
				TutorialArrow.guiTexture.enabled = false;
				tutorialStep = 4;
				tutorialText.guiTexture.texture = grenadeStep4;
				
				if (viewNormal)
				{
					TutorialTrigger.transform.position = new Vector3(0.61f, 0.281f, -1f);
				}
				else
				{
					TutorialTrigger.transform.position = new Vector3(0.24f, 0.294f, -1f);
				}
				
				if (isTutorialOn)
				{
					if (!TutorialTrigger.guiTexture.enabled)
					{
						StartCoroutine_Auto(FadeIn(TutorialTrigger));
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Fetches the camera-control and muzzle-animation components that many methods use without
	/// null checks, and hides the muzzle flash until Flash activates it.
	/// </summary>
	public virtual void Main()
	{
		cameraControlScript = (L85A2CameraControl)(object)mainCamera.GetComponent(typeof(L85A2CameraControl)) as L85A2CameraControl;
		newMuzzleAnimationScript = (AnimatedTextureUV)(object)newMuzzleFlash.GetComponent(typeof(AnimatedTextureUV)) as AnimatedTextureUV;
		newMuzzleFlash.active = false;
	}
}
