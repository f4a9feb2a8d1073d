/*
 * Runs a touch-driven scene in which the player opens a matchbox, rubs a match on a strike strip
 * until it lights, touches the lit match to the bottle's fuse, and then either throws the bottle
 * or waits for the fuse to burn down into an explosion, after which a fresh bottle slides back in.
 * The stages are gated by shared bool flags (matchBoxOnFloor, matchBoxIsOpen,
 * matchBoxIsStrikeable, matchIsAlight, isAlight, isThrown, exploded). The normal order is
 * CheckColliders → GetMatches → SlideTouch/StrikeMatches → LightMolotov → StartFuseTextureOffset →
 * Explode → NewGrenadeTimer, and each step sets the flag the next one checks. Update routes mouse
 * down, hold and release to these methods. Tutorial overlays fade in and out through coroutines,
 * and FixedUpdate counts device shakes from a filtered accelerometer signal.
 */
using UnityEngine;
using System;
using System.Collections;

[Serializable]
public class TNTConstructor : MonoBehaviour
{

	public GameObject gunBody;
	public GameObject molotovParent;
	public GameObject fuse;
	public GameObject matchCollider;
	public GameObject matchBoxParent;
	public GameObject hiddenMatch;
	public GameObject stripCollider;
	public BoxCollider bottleCollider;
	public Transform bottleTransform;
	public GUITexture GUISettingsPanel;
	public Vector3 fingerPos;
	
	public GameObject matchBox;
	public GameObject useableMatch;
	public GameObject matchBoxTray;
	
	
	
	//Bottle burning stuff
	public ParticleEmitter matchFlameEmitter;
	public ParticleAnimator matchFlameAnimator;
	public ParticleEmitter matchSparkEmitter;
	public ParticleAnimator matchSparkAnimator;
	
	public ParticleEmitter explosionParticleEmitter;
	public ParticleAnimator explosionParticleAnimator;
	public GameObject fuseParent;
	/// <summary>
	/// Start reparents particleArray[i] to fuseArray[i] for i = 0..6, so both arrays need at least
	/// seven entries or Start throws.
	/// </summary>
	public GameObject[] fuseArray;
	/// <summary>
	/// StartHidingFuses hides indices 0, 1 and 2, so this needs at least three entries;
	/// NewGrenadeTimer re-enables every entry for the next bottle.
	/// </summary>
	public GameObject[] fusesToHide;
	/// <summary>
	/// Seconds of fuse burn before the automatic explosion, minus 0.75: with 3.2 the texture scroll
	/// runs about 2.45 s and ends at an offset near 2.45 / 6.4 ≈ 0.38.
	/// </summary>
	public float fuseTime = 3.2f;
	public Material fuseMaterial;
	public ParticleEmitter[] particleArray;
	public Rigidbody bottleRigidBody;
	public GameObject flashScreen;
	public ParticleEmitter flameEmitter;
	public ParticleAnimator flameAnimator;
	public Camera mainCamera;
	public Transform cameraTransform;
	
	public GUITexture guiPanel;

	//Var declarations UI side
	public bool firstTouch;
    public bool isAlight;
    public bool matchIsAlight;
    public bool smashed;
	public bool isThrown;
	public bool clothIsBlack;

	//Var declarations game logic side
	public bool matchBoxAnimating;
	/// <summary>
	/// True while the closed box can be tapped to start GetMatches; GetMatches clears it and
	/// ResetMatches restores it.
	/// </summary>
	public bool matchBoxOnFloor = true;
	public bool matchBoxIsOpen;
	public bool matchBoxIsStrikeable;
	public bool matchBoxIsGone;
	public bool matchNeedsGuiding;
	/// <summary>
	/// Last x recorded inside the strike strip; a new spark needs the match to have moved more than
	/// matchSparkTolerance away from it.
	/// </summary>
	public float matchStripPosition;
	public float matchSparkTolerance = .001f;
	/// <summary>
	/// Incremented once per spark; the match lights when this exceeds lightMatchAtHeat, so with 7
	/// the eighth spark lights it.
	/// </summary>
	public float matchHeat;
	public float lightMatchAtHeat = 7;
	/// <summary>
	/// Per-frame x step of a lit, released match; fallingIncrement is added each frame, so the
	/// drift speeds up until ResetMatches puts it back to 0.0001.
	/// </summary>
	public float fallingAcceleration = 0.0001f;
	public float fallingIncrement = 0.0001f;
	/// <summary>
	/// Scale the cached bottle velocity into the throw force applied on release.
	/// </summary>
	public float xMultiplier = 10;
	public float yMultiplier = 1;
	public float zMultiplier = 1;
	
	public bool matchTouched;
	public Vector3 matchTouchOriginal;
	public Vector3 matchOffset;
	public Vector3 matchReturnPosition;
	public Vector3 matchReturnLocalPosition;
	public Vector3 matchResetPosition;
	public Transform matchTransform;
	
	/// <summary>
	/// Last non-zero bottle velocity seen while lit; used as the throw direction and strength.
	/// </summary>
	public Vector3 velocityCache = new Vector3(0,0,0);
	public Vector3 bottleParentReturnPosition;
	public Vector3 bottleParentReturnRotation;
	public Vector3 molotovVector;
	public bool exploded;

	private int downX, downY;
	private int upX, upY;
	private int mouseX, mouseY;
	
	private float touch1, touch2, touch3;

	public AudioClip explode;
	public AudioClip matchLightSound;
	public AudioClip molotovLightSound;
	public AudioClip matchFlickSound;
	public AudioClip molotovThrowSound;
	public AudioClip fuseLoopSound;
	public AudioClip menuSound1;
	public AudioClip menuSound2;
	
	public GUITexture tutorialText;
	public Texture2D tutorialStep1;
	public Texture2D tutorialStep2;
	public Texture2D tutorialStep3;
	public Texture2D tutorialStep4;
	public GUITexture TutorialHandle;
	public GUITexture TutorialArrow;
	
	public int tutorialStep = 1;
	
	public bool isTutorialOn;
	
	public bool arrowAnimating = false;
	public float arrowDestination = 0;
	
	public bool isFiring;
	public bool isBusy;
	
	public bool userSliding;
	public bool slideOffsetCalc;
	public float slideOffset;
	public float slideCalc;
	public float slideReturnPosition;
	
	/// <summary>
	/// Low-pass filtered accelerometer axes; FixedUpdate subtracts them from the raw reading to
	/// isolate sudden motion.
	/// </summary>
	public float myAccelerometer1;
	public float myAccelerometer2;
	public float myAccelerometer3;
	
	public float lastTime;
	/// <summary>
	/// Number of detected shakes; NewGrenadeTimer resets it to zero for each new bottle.
	/// </summary>
	public int shake;
	
	public int handleFingerId = 999;
	public int pinFingerId = 444;
	public float animationFrameTime = .016f;
	public Vector3 originalCameraPosition;
	
	public Transform pinTransform;
	public Vector3 originalPinPosition;
	public Vector3 originalPinRotation;
	
	public Transform handleTransform;
	public Vector3 originalHandlePosition;
	
	public Transform ringTransform;
	public Vector3 originalRingRotation;
	
	public Vector2 touchLocation;
	public Vector2 previousTouchLocation;
	
	public float speed = 5;

    /// <summary>
    /// Caches the starting positions that the reset paths return to, and parents the flame, fuse
    /// and spark objects to their carriers so they move with them.
    /// </summary>
    public virtual void Start()
    {
        // Gravity points along +x at magnitude 1, the same direction a released lit match drifts
        // in Update; the bottle has gravity switched on only when Update throws it.
        Physics.gravity = new Vector3(1, 0, 0);
        Screen.orientation = ScreenOrientation.LandscapeLeft;
        originalCameraPosition = mainCamera.transform.position;
        cameraTransform = mainCamera.transform;
        slideCalc = slideReturnPosition;

        matchReturnLocalPosition = matchTransform.localPosition;
        matchReturnPosition = matchTransform.position;
        matchResetPosition = matchTransform.position;
        bottleParentReturnPosition = molotovParent.transform.position;
        bottleParentReturnRotation = molotovParent.transform.localEulerAngles;
        // Coroutines here wait with WaitForSeconds, which scales with timeScale, so it is set back
        // to normal speed.
        Time.timeScale = 1;
        matchFlameEmitter.transform.parent = useableMatch.transform;
        fuseParent.transform.parent = gunBody.transform;
        // Resets the fuse scroll so a new scene starts with an unburnt fuse.
        fuseMaterial.SetTextureOffset("_MainTex", new Vector2(0, 0));
        for (int i = 0; i < 7; i++)
        {
            particleArray[i].transform.parent = fuseArray[i].transform;
        }
    }

    public virtual void FixedUpdate()
    {
        // Each axis is an exponential average with weight 0.1. For example, from a resting average
        // of 0 a sudden reading of 3 on x moves the average to 0.3, leaving a delta of 2.7.
        myAccelerometer1 = (Input.acceleration.x * 0.1f) + (myAccelerometer1 * 0.9f);
        myAccelerometer2 = (Input.acceleration.y * 0.1f) + (myAccelerometer2 * 0.9f);
        myAccelerometer3 = (Input.acceleration.z * 0.1f) + (myAccelerometer3 * 0.9f);
        float deltaX = Input.acceleration.x - myAccelerometer1;
        float deltaY = Input.acceleration.y - myAccelerometer2;
        float deltaZ = Input.acceleration.z - myAccelerometer3;
        float shakeMagnitude = Mathf.Sqrt((deltaX*deltaX) + (deltaY*deltaY) + (deltaZ*deltaZ));
        // A delta magnitude of at least 2.2 counts as a shake, and the 0.25 s check keeps one jolt
        // from being counted on several fixed steps.
        if (shakeMagnitude >= 2.2f)
        {
            if (Time.time > lastTime + 0.25f)
            {
                shake++;
                lastTime = Time.time;
            }
        }
    }

    public virtual void Main()
    {
    }

    public virtual void Update()
    {

        // Tilting the device pushes the flame particles; acceleration y drives x and negated
        // acceleration x drives y, which suits the forced LandscapeLeft orientation.
        flameAnimator.force = (new Vector3(Input.acceleration.y, -Input.acceleration.x, 0)) * 0.05f;
        if (matchIsAlight)
        {
            if (!matchTouched)
            {
                // Only a lit match that is not held falls. After n frames its step is about 0.0001
                // × (n + 1).
                fallingAcceleration += fallingIncrement;
                Vector3 matchPosition = matchTransform.position;
                matchPosition.x = matchTransform.position.x + fallingAcceleration;
                matchTransform.position = matchPosition;
            }
            // This test sits outside the matchTouched check, so a lit match carried past x = 0.3
            // is also reset.
            if (matchTransform.position.x > 0.3f)
            {
                ResetMatches();
            }
        }
        if (isAlight)
        {
            // Only non-zero velocities are kept, so a throw on release uses the last real motion.
            if (bottleRigidBody.velocity != Vector3.zero)
            {
                velocityCache = bottleRigidBody.velocity;
            }
        }

        // Leaving the scene with Escape works only after firstTouch has been set.
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            if (firstTouch)
            {
                PlayerPrefs.SetString("LoadLevel", "GunSelection3");
                audio.PlayOneShot(menuSound1);
                Application.LoadLevel("Loading");
            }
        }
        if (Input.GetMouseButtonDown(0))
        {
            if (firstTouch)
            {
                downX = (int)Input.mousePosition.x;
                downY = (int)Input.mousePosition.y;
                // fingerPos is the press position that CheckBackToGunSelection hit-tests, so it
                // must be set before that call.
                fingerPos = Input.mousePosition;

                CheckBackToGunSelection();
            }
        }

        // The very first release only sets firstTouch, so it is swallowed and starts no
        // interaction.
        if (Input.GetMouseButtonUp(0))
        {
            if (firstTouch)
            {
                upX = (int)Input.mousePosition.x;
                upY = (int)Input.mousePosition.y;

                // A throw needs a lit bottle that has not been thrown and is moving. The z force
                // is a fixed 0.01 × zMultiplier. The int Range overload gives torque of 0 to 9 on
                // each axis.
                if (isAlight && !isThrown && (bottleRigidBody.velocity != Vector3.zero))
                {
                    isThrown = true;
                    bottleRigidBody.useGravity = true;
                    bottleRigidBody.AddForce(xMultiplier * velocityCache.x, yMultiplier * velocityCache.y, 0.01f * zMultiplier);
                    bottleRigidBody.AddTorque(UnityEngine.Random.Range(0, 10), UnityEngine.Random.Range(0, 10), UnityEngine.Random.Range(0, 10));
                }
                // Taps are resolved on release, so opening the matchbox happens when the finger
                // lifts.
                CheckColliders();
                // Letting go drops the match, which starts it falling if it is lit, and ends the
                // current drag.
                matchTouched = false;
                userSliding = false;
            }
            else
            {
                firstTouch = true;
            }
        }

        if (Input.GetMouseButton(0))
        {
            mouseX = (int)Input.mousePosition.x;
            mouseY = (int)Input.mousePosition.y;
            if (firstTouch)
            {
                SlideTouch();
            }
        }
    }

    /// <summary>
    /// Puts the match and box back to their closed starting state so the open, strike and light
    /// sequence can run again from CheckColliders.
    /// </summary>
    public virtual void ResetMatches()
    {
        fallingAcceleration = 0.0001f;
        hiddenMatch.renderer.enabled = true;
        matchFlameEmitter.emit = false;
        matchBoxOnFloor = true;
        matchBoxIsStrikeable = false;
        matchBoxIsOpen = false;
        matchIsAlight = false;
        matchHeat = 0;
        useableMatch.SetActiveRecursively(false);
        matchTransform.position = matchResetPosition;
        matchBox.animation.Play("Reset");
    }

    public virtual void CheckBackToGunSelection()
    {
        // Uses the press position, not the release position, so a press on the settings panel
        // leaves the scene at once.
        if (GUISettingsPanel.guiTexture.HitTest(fingerPos))
        {
            PlayerPrefs.SetString("LoadLevel", "GunSelection3");
            audio.PlayOneShot(menuSound1);
            Application.LoadLevel("Loading");
        }
    }

    public virtual void CheckTutorial()
    {
        // Screen pixel thresholds taken from the last press, so only a press toward the top-right
        // corner toggles the tutorial.
        if (((downX > 440) && (downY > 280)))
        {
            ToggleTutorialObjects();
        }
    }

    /// <summary>
    /// Turning the tutorial on replays the current tutorialStep. Turning it off hides the text and
    /// arrow, and fades the handle out only if it is showing.
    /// </summary>
    public virtual void ToggleTutorialObjects()
    {
        if (!isTutorialOn)
        {
            isTutorialOn = true;
            tutorialText.enabled = true;
            TutorialStep(tutorialStep);
        }
        else
        {
            isTutorialOn = false;
            tutorialText.enabled = false;
            TutorialArrow.enabled = false;
            if (TutorialHandle.enabled == true)
            {
                StartCoroutine(FadeOutGUITexture(TutorialHandle));
            }
        }
    }

    /// <summary>
    /// Eases the arrow's y toward arrowDestination about every 16 ms; it stops once the step leaves
    /// 2 or the tutorial is turned off.
    /// </summary>
    public virtual IEnumerator AnimateArrow()
    {
        TutorialArrow.enabled = true;
        Transform arrowTransform = TutorialArrow.transform;
        while ((tutorialStep == 2) && (isTutorialOn == true))
        {
            Vector3 arrowPosition = arrowTransform.position;
            arrowPosition.y = Mathf.Lerp(arrowTransform.position.y, arrowDestination, Time.deltaTime * 4);
            arrowTransform.position = arrowPosition;
            yield return new WaitForSeconds(0.016f);
        }
    }

    public virtual void CheckColliders()
    {
        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        RaycastHit hit = new RaycastHit();
        // Only hits within 5 units count, and only the collider named MatchBoxCollider reacts.
        if (Physics.Raycast(ray, out hit, 5))
        {
            Transform hitObject = hit.transform;
            if ((hit.collider.name == "MatchBoxCollider"))
            {
                // Both flags together stop a second tap from restarting GetMatches while it runs
                // or after the box has left the floor.
                if ((!(matchBoxAnimating)) && matchBoxOnFloor)
                {
                    StartCoroutine(GetMatches());
                }
            }
        }
    }

    /// <summary>
    /// Opens the box in timed stages: after 0.9 s it counts as open, so SlideTouch accepts drags,
    /// and after another 1.2 s the usable match appears and is flagged for guiding.
    /// </summary>
    public virtual IEnumerator GetMatches()
    {
        matchBoxAnimating = true;
        matchBoxOnFloor = false;
        matchBox.animation.Play("GetMatch");
        yield return new WaitForSeconds(0.9f);

        matchBoxAnimating = false;
        matchBoxIsOpen = true;
		
		yield return new WaitForSeconds(1.2f);
		
		matchNeedsGuiding = true;
		useableMatch.SetActiveRecursively(true);
    }
    
    /// <summary>
    /// Respawns a bottle after an explosion. After 4 s it restores the fuse texture and hidden
    /// segments, then places the parent 1 unit toward −x and reactivates it.
    /// </summary>
    public virtual IEnumerator NewGrenadeTimer()
    {
        yield return new WaitForSeconds(4);
		fuseMaterial.SetTextureOffset("_MainTex", new Vector2(0,0));
		
		foreach(GameObject fuse in fusesToHide)
		{
			fuse.renderer.enabled = true;
		}

        molotovParent.transform.position = bottleParentReturnPosition + new Vector3(-1, 0, 0);
        molotovParent.transform.localEulerAngles = bottleParentReturnRotation;
        molotovParent.SetActiveRecursively(true);
        yield return new WaitForSeconds(0.4f);
        
        // Slides the bottle in along +x. Its step grows by 0.0004 each frame until it passes the
        // stored x.
        while (bottleTransform.position.x < bottleParentReturnPosition.x) {
            molotovVector += new Vector3(0.0004f, 0, 0);
            bottleTransform.position += molotovVector;
            yield return new WaitForSeconds(animationFrameTime);
        }

        // Recoil after the overshoot: the step is halved and then scaled by 0.75 on each of 14
        // frames. The total pullback is about 0.5 × 2.95 ≈ 1.47 times the final approach step.
        molotovVector *= 0.5f;
        for (int i = 1; i < 15; i += 1)
         {
            molotovVector *= 0.75f;
            bottleTransform.position -= molotovVector;
            yield return new WaitForSeconds(animationFrameTime);
        }
        // Flags are cleared only after the recoil, so the bottle cannot be relit or explode again
        // during the first approach.
        slideCalc = slideReturnPosition;
        exploded = false;
        isAlight = false;
        isThrown = false;
        shake = 0;

        // A second, gentler approach (0.0002 per frame) brings the bottle back past its rest x
        // before the tutorial restarts at step 1.
        while (bottleTransform.position.x < bottleParentReturnPosition.x) {
            molotovVector += new Vector3(0.0002f, 0, 0);
            bottleTransform.position += molotovVector;
            yield return new WaitForSeconds(animationFrameTime);
        }
		yield return new WaitForSeconds(1);
		TutorialStep(1);
    }

    /// <summary>
    /// Raises the flash tint alpha in steps of 0.1 every 0.032 s, holding guiPanel's alpha at 0
    /// throughout.
    /// </summary>
    public virtual IEnumerator FlashOn()
    {
        flashScreen.renderer.material.SetColor("_TintColor", new Color(0.5f, 0.5f, 0.5f, 0));
        flashScreen.active = true;
        for (float i = 0; i < 0.6f; i += 0.1f)
        {
            flashScreen.renderer.material.SetColor("_TintColor", new Color(0.5f, 0.5f, 0.5f, i));
            {
                Color color = guiPanel.color;
                color.a = 0;
                guiPanel.color = color;
            }
            yield return new WaitForSeconds(0.032f);
        }
    }

    /// <summary>
    /// Fades the flash from 0.5 down to 0 in 0.025 steps, about 20 steps or 0.64 s. guiPanel's
    /// alpha rises as |0.5 − i| while the flash fades, and the flash object is deactivated at the
    /// end.
    /// </summary>
    public virtual IEnumerator FlashOff()
    {
        flashScreen.renderer.material.SetColor("_TintColor", new Color(0.5f, 0.5f, 0.5f, 0.5f));
        for (float i = 0.5f; i > 0; i -= 0.025f)
        {
            flashScreen.renderer.material.SetColor("_TintColor", new Color(0.5f, 0.5f, 0.5f, i));
            {
                Color color = guiPanel.color;
                color.a = Mathf.Abs(0.5f - i);
                guiPanel.color = color;
            }
            yield return new WaitForSeconds(0.032f);
        }
        flashScreen.active = false;
    }

    /// <summary>
    /// Runs every frame while the pointer is held. It drags the match, rubs it on the strike strip,
    /// and lights the bottle when a lit match reaches the fuse.
    /// </summary>
    public virtual void SlideTouch()
    {
        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        RaycastHit hit = new RaycastHit();
        if (Physics.Raycast(ray, out hit, 5))
        {
            if ((matchBoxIsOpen || matchBoxIsStrikeable))
            {
                if ((hit.collider.name == "MatchControl"))
                {
                    // The first contact of a drag stores anchors. If the box is open, it also
                    // calls StrikeMatches, which clears matchBoxIsOpen so this happens once per
                    // match.
                    if (!(matchTouched))
                    {
                        if (matchBoxIsOpen)
                        {
                            StrikeMatches();
                        }
                        matchOffset = hit.point;
                        matchTouched = true;
                        matchReturnPosition = matchTransform.position;
                    }
                    {
                        // The match follows the pointer's world-space delta from the anchor. For
                        // example, anchor x 0.00, first hit x 0.10 and current hit x 0.13 put the
                        // match at x 0.03.
                        float matchX = matchReturnPosition.x + hit.point.x - matchOffset.x;
                        Vector3 position = matchTransform.position;
                        position.x = matchX;
                        matchTransform.position = position;
                    }
                    {
                        float matchY = matchReturnPosition.y + hit.point.y - matchOffset.y;
                        Vector3 position = matchTransform.position;
                        position.y = matchY;
                        matchTransform.position = position;
                    }
                    // Left of x = −0.023 a lit match is pulled in z from −1.82 toward −1.65. For
                    // example, x = −0.043 gives −1.82 + 3.8 × 0.02 = −1.744, and the clamp is
                    // reached near x ≈ −0.068.
                    if (!(matchTransform.position.x >= -0.023f))
                    {
                        if (matchIsAlight)
                        {
                            float clampedZ = Mathf.Clamp(-1.82f - (3.8f * (matchTransform.position.x + 0.023f)), -1.82f, -1.65f);
                            Vector3 position = matchTransform.position;
                            position.z = clampedZ;
                            matchTransform.position = position;
                        }
                    }
                    Vector3 matchPosition = matchTransform.position;
                    if (!(matchIsAlight))
                    {
                        // The strike strip is the open box x between −0.0221 and 0.0067, y between
                        // 0.409 and 0.415.
                        if (!((((((matchPosition.x <= -0.0221f) || (matchPosition.x >= 0.0067f)) || (matchPosition.y <= 0.409f)) || (matchPosition.y >= 0.415f)))))
                        {
                            // A spark fires only when the match moved more than the tolerance
                            // since the last frame in the strip. A match held still, or moved
                            // under 0.001 per frame, never heats.
                            if (!((Mathf.Abs(matchPosition.x - matchStripPosition) <= matchSparkTolerance)))
                            {
                                matchSparkEmitter.Emit(6);
                                matchHeat += 1;
                                audio.PlayOneShot(matchFlickSound);
                                if (matchHeat > lightMatchAtHeat)
                                {
                                    matchFlameEmitter.emit = true;
                                    matchIsAlight = true;
                                    audio.PlayOneShot(matchLightSound);
                                    StartCoroutine(LoseMatches());
                                }
                            }
                            // Recorded on every frame inside the strip, so the next comparison
                            // measures per-frame movement.
                            matchStripPosition = matchPosition.x;
                        }
                    }
                    else if (((!isAlight && (matchPosition.x > -0.087f)) && (matchPosition.x < -0.077f)))
                    {
                        if (((matchPosition.y > 0.415f) && (matchPosition.y < 0.43f)))
                        {
                            StartCoroutine(LightMolotov());
                        }
                    }
                }
            }
        }
    }

    public virtual void Explode(Vector3 explosionPosition)
    {
        // The exploded flag makes a second call do nothing until NewGrenadeTimer clears it.
        if (!(exploded))
        {
            exploded = true;
            StopSparks();
            bottleRigidBody.useGravity = false;
            bottleRigidBody.velocity = Vector3.zero;
            bottleRigidBody.angularVelocity = Vector3.zero;
            molotovParent.SetActiveRecursively(false);
            // A zero-size collider keeps the hidden bottle from taking further hits until
            // LightMolotov resizes it.
            bottleCollider.size = new Vector3(0, 0, 0);
            audio.PlayOneShot(explode);
            explosionParticleEmitter.transform.position = explosionPosition;
            explosionParticleEmitter.Emit(200);
            StartCoroutine(NewGrenadeTimer());
        }
    }

    /// <summary>
    /// Lights the fuse: enlarges the bottle collider, starts the sparks and burn, and waits for the
    /// ignition sound to finish plus 0.025 s before starting the loop sound so the two do not
    /// overlap.
    /// </summary>
    public virtual IEnumerator LightMolotov()
    {
        isAlight = true;
        audio.PlayOneShot(molotovLightSound);
        CreateSparks();
        bottleCollider.size = new Vector3(0.1f, 1.7f, 0.7f);
        yield return new WaitForSeconds((molotovLightSound.length + 0.025f));
        CueLoopSound();
    }

    public virtual void CreateSparks()
    {
        // The Burn animation, staged segment hiding and spark emitters start together.
        fuseParent.animation.Play("Burn");
        StartCoroutine(StartHidingFuses());
        foreach (ParticleEmitter emitter in particleArray)
        {
            emitter.emit = true;
        }
    }

    public virtual void StopSparks()
    {
        foreach (ParticleEmitter emitter in particleArray)
        {
            emitter.emit = false;
        }
    }

    /// <summary>
    /// Hides three fuse segments 0.2 s apart. The texture scroll, and with it the countdown, begins
    /// after the first 0.2 s, so with fuseTime 3.2 the explosion comes roughly 2.65 s after
    /// lighting.
    /// </summary>
    public virtual IEnumerator StartHidingFuses()
    {
            fusesToHide[0].renderer.enabled = false;
            yield return new WaitForSeconds(0.2f);
            StartCoroutine(StartFuseTextureOffset());
            fusesToHide[1].renderer.enabled = false;
            yield return new WaitForSeconds(0.2f);
            fusesToHide[2].renderer.enabled = false;
    }

    public virtual IEnumerator StartFuseTextureOffset()
    {
        // Advances by fixedDeltaTime per physics step, so the countdown follows the fixed
        // timestep.
        for (float i = 0; i < (fuseTime - .75f); i += Time.fixedDeltaTime)
         {
            fuseMaterial.SetTextureOffset("_MainTex", new Vector2(i / (fuseTime * 2), 0));
            // Checked on every step so that an explosion that already happened ends the burn
            // without calling Explode twice.
            if (exploded) 
            {
                yield break;
            }
            yield return new WaitForFixedUpdate();
        }
        if(!exploded)
            Explode(gunBody.transform.position);
    }

    /// <summary>
    /// Plays the fuse loop clip and schedules a check after its length; CheckLoopAgain replays it
    /// only while the bottle is lit and not exploded, which ends the chain.
    /// </summary>
    public virtual void CueLoopSound()
    {
        audio.PlayOneShot(fuseLoopSound);
        StartCoroutine(CheckLoopAgain(fuseLoopSound.length));
    }

    public virtual IEnumerator CheckLoopAgain(float timeToWait)
    {
        yield return new WaitForSeconds(timeToWait);
        if (((!exploded) && isAlight))
        {
            CueLoopSound();
        }
    }

    public virtual IEnumerator LoseMatches()
    {
        yield return new WaitForSeconds(1);
        matchBox.animation.Play("LoseMatch");
    }

    /// <summary>
    /// Switches the box from open to strikeable, hides the box's own match, plays the strike
    /// animation and enables the strip collider.
    /// </summary>
    public virtual void StrikeMatches()
    {
        matchBoxIsStrikeable = true;
        matchBoxIsOpen = false;
        hiddenMatch.renderer.enabled = false;
        matchBox.animation.Play("StrikeMatch");
        stripCollider.active = true;
    }

    /// <summary>
    /// Stores the step and sets its text texture even when the tutorial is off, so turning it on
    /// later shows the right page. The handle fades in on steps 1 and 4 and out on 2 and 5; the
    /// arrow is animated only on step 2. Other values only store the number.
    /// </summary>
    public virtual void TutorialStep(int newStep)
    {
        tutorialStep = newStep;
        switch (tutorialStep)
        {
            case 1:
                {
                    if (((TutorialHandle.enabled == false) && (isTutorialOn == true)))
                    {
                        StartCoroutine(FadeInGUITexture(TutorialHandle));
                    }
                    if (isTutorialOn == true)
                    {
                        tutorialText.enabled = true;
                    }
                    tutorialText.texture = tutorialStep1;
                    TutorialArrow.enabled = false;
                    break;
                }
            case 2:
                {
                    if (((TutorialHandle.enabled == true) && (isTutorialOn == true)))
                    {
                        StartCoroutine(FadeOutGUITexture(TutorialHandle));
                    }
                    tutorialText.texture = tutorialStep2;
                    {
                        Vector3 position = TutorialArrow.transform.position;
                        // Step 2 restarts the arrow from y 0.5948 and eases it toward 0.87 through
                        // AnimateArrow.
                        position.y = 0.5948f;
                        TutorialArrow.transform.position = position;
                    }
                    arrowDestination = 0.87f;
                    if (isTutorialOn == true)
                    {
                        TutorialArrow.enabled = true;
                        StartCoroutine(AnimateArrow());
                    }
                    break;
                }
            case 3:
                {
                    tutorialText.texture = tutorialStep3;
                    TutorialArrow.enabled = false;
                    {
                        Vector3 position = TutorialArrow.transform.position;
                        position.y = 0.5948f;
                        TutorialArrow.transform.position = position;
                    }
                    break;
                }
            case 4:
                {
                    tutorialText.texture = tutorialStep4;
                    if (((isTutorialOn == true) && (TutorialHandle.enabled == false)))
                    {
                        StartCoroutine(FadeInGUITexture(TutorialHandle));
                    }
                    break;
                }
            case 5:
                {
                    tutorialText.enabled = false;
                    if (((isTutorialOn == true) && (TutorialHandle.enabled == true)))
                    {
                        StartCoroutine(FadeOutGUITexture(TutorialHandle));
                    }
                    break;
                }
        }
    }

    /// <summary>
    /// Lowers alpha from 0.5 by 0.025 per frame, about 20 frames, then disables the texture and
    /// restores alpha 0.5 so a later enable or fade-in starts from the normal value.
    /// </summary>
    public virtual IEnumerator FadeOutGUITexture(GUITexture fadeOut)
    {
        for (float i = 0.5f; i > 0; i -= 0.025f)
        {
            {
                Color color = fadeOut.color;
                color.a = i;
                fadeOut.color = color;
            }

            yield return null;
        }
        fadeOut.enabled = false;
        {
            Color color = fadeOut.color;
            color.a = 0.5f;
            fadeOut.color = color;
        }
    }

    /// <summary>
    /// Alpha is zeroed before enabling to avoid a one-frame flash at full alpha. The final set pins
    /// it to exactly 0.5 in case the float steps stop short.
    /// </summary>
    public virtual IEnumerator FadeInGUITexture(GUITexture fadeIn)
    {
        {
            Color color = fadeIn.color;
            color.a = 0;
            fadeIn.color = color;
        }
        fadeIn.enabled = true;
        for (float i = 0; i < 0.5f; i += 0.025f)
        {
            {
                Color color = fadeIn.color;
                color.a = i;
                fadeIn.color = color;
            }
            yield return null;
        }
        {
            Color color = fadeIn.color;
            color.a = 0.5f;
            fadeIn.color = color;
        }
    }

}
