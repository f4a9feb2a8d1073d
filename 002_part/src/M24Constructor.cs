/*
 * Runs an interactive grenade toy. The player drags to unscrew a lid until it falls off, then
 * shakes the device to drop the cord ball. Tilting rotates the ball, and dragging the cord pulls
 * it until the fuse starts, which leads to an explosion and a reset. Update turns mouse/touch
 * input into SlideTouch calls and release handling, while FixedUpdate reads the accelerometer for
 * shakes, gravity and tilt. Most animation runs in chained coroutines that step 16x16 sprite-sheet
 * cells (0.0625 each) and coordinate only through shared flags such as lidOn, ballOut, ballHeld,
 * ballRotating and pullingBall. Start reads ballTransform, which Main assigns from ball.
 */
using System;
using UnityEngine;

[Serializable]
public class M24Constructor : MonoBehaviour
{
    /// <summary>
    /// Stays false until the first mouse-button release; until then presses, drags and Escape are
    /// ignored, and that first release only sets this flag.
    /// </summary>
    public bool firstTouch;

    /// <summary>
    /// Screen position of the latest press, hit-tested against the tutorial and back buttons.
    /// </summary>
    private Vector3 fingerPos;

    public GameObject head;

    public GameObject gunBody;

    public GameObject rope;

    public GameObject ball;

    public GameObject dirtScreen;

    public GameObject lid;

    public GameObject flashScreen;

    public GameObject handle;

    public GameObject leftBall;

    public GameObject rightBall;

    public GameObject leftString;

    public GameObject rightString;

    /// <summary>
    /// Activated when the ball drops and deactivated on reset; SlideTouch reacts to a hit collider
    /// named "StringControl".
    /// </summary>
    public GameObject stringControlCollider;

    /// <summary>
    /// Deactivated when the lid falls and reactivated late in NewGrenadeTimer, so the lid can't be
    /// dragged while it is gone or the body is sliding in.
    /// </summary>
    public GameObject lidControlCollider;

    public Camera mainCamera;

    public Transform cameraTransform;

    public GUITexture GUIControlSelectGun;

    public GUITexture GUIControlTutorial;

    public GUITexture guiPanel;

    private int downX;

    private int downY;

    private int upX;

    private int upY;

    private int mouseX;

    private int mouseY;

    private float touch1;

    private float touch2;

    private float touch3;

    public AudioClip explode;

    public AudioClip pinDrop;

    public AudioClip pinPull;

    public AudioClip handleFly;

    public AudioClip lidScrew;

    public AudioClip lidScrew2;

    public AudioClip lidScrew3;

    public AudioClip lidDrop;

    public AudioClip fuseBurn;

    public AudioClip menuSound1;

    public AudioClip menuSound2;

    public GUITexture tutorialText;

    public Texture2D tutorialStep1;

    public Texture2D tutorialStep2;

    public Texture2D tutorialStep3;

    public Texture2D tutorialStep4;

    public GUITexture TutorialArrow;

    /// <summary>
    /// Current tutorial stage, 1 to 5, set through TutorialStep; AnimateArrow keeps running only
    /// while this is 1.
    /// </summary>
    public int tutorialStep = 1;

    public bool isTutorialOn;

    public bool arrowAnimating;

    /// <summary>
    /// Viewport Y that AnimateArrow eases the tutorial arrow toward.
    /// </summary>
    public float arrowDestination;

    public bool isFiring;

    public bool isBusy;

    public bool userSliding;

    public bool pinPulledOut;

    public bool ringAtRest;

    public bool handleOn = true;

    public bool exploded;

    public bool pinDropped;

    public bool handleHeldDown;

    /// <summary>
    /// Gates SlideTouch while the button is held; HoldTouch clears it for 1 s after a cord release
    /// and StopBall clears it for 0.2 s.
    /// </summary>
    public bool canTouch = true;

    public bool slideOffsetCalc;

    public float slideOffset;

    public float slideCalc;

    public float slideReturnPosition;

    public bool lidSound1Played;

    public bool lidSound2Played;

    public bool lidSound3Played;

    public bool lidSound4Played;

    /// <summary>
    /// Low-pass filtered acceleration; each FixedUpdate keeps 90% of the old value and takes 10% of
    /// the new reading.
    /// </summary>
    public float myAccelerometer1;

    public float myAccelerometer2;

    public float myAccelerometer3;

    /// <summary>
    /// Time.time of the last counted shake, used for the 0.25 s cooldown.
    /// </summary>
    public float lastTime;

    /// <summary>
    /// Number of counted shakes since the last reset; NewGrenadeTimer sets it back to 0.
    /// </summary>
    public int shake;

    /// <summary>
    /// Only holds its initial value in the shown code.
    /// </summary>
    public int handleFingerId = 999;

    public int pinFingerId = 444;

    /// <summary>
    /// Lid rotation saved on each release, so the next drag continues from where the last one
    /// stopped rather than from zero.
    /// </summary>
    public float dirtScreenUVIndex;

    public float currentTouchPosition;

    public float lastTouchPosition;

    public bool lidTouched;

    /// <summary>
    /// Counts separate grabs of the cord since the last reset; DropBall only stops the falling ball
    /// on the first grab (value 1).
    /// </summary>
    public int stringTouchRef;

    /// <summary>
    /// Unscrewing progress. It drives the dirt screen's horizontal texture offset, the lid height
    /// (one tenth of it) and the screw-sound thresholds.
    /// </summary>
    public float dirtScreenRotation;

    /// <summary>
    /// Lid drags apply only while this is set; it is cleared when rotation goes below zero or the
    /// lid drops, and restored on release while lidOn.
    /// </summary>
    public bool canSpin = true;

    public bool lidOn = true;

    /// <summary>
    /// Set once DropBall starts; gates tilt handling, and prevents a second drop from a later
    /// shake.
    /// </summary>
    public bool ballOut;

    /// <summary>
    /// True while DropBall plays the fall; FixedUpdate skips sway and tilt during it.
    /// </summary>
    public bool ballDropping;

    public bool ballRotating;

    public bool ballHeld;

    /// <summary>
    /// Which side ball (left or right) is shown while ballHeld; release and drag logic branch on
    /// it.
    /// </summary>
    public bool heldOnLeft;

    public bool pullingBall;

    /// <summary>
    /// Set by StopBall when the cord catches the falling ball; the next release then resumes idle
    /// instead of playing a release animation.
    /// </summary>
    public bool ballStoppedManually;

    public bool ballHeldFromStart;

    /// <summary>
    /// Makes the side ball's "Drop" animation play once per grenade after detonation; cleared in
    /// NewGrenadeTimer.
    /// </summary>
    public bool bigDrop;

    public bool stringTouched;

    /// <summary>
    /// Set when a drag reverses and a release starts, cleared 0.25 s after the release finishes;
    /// while set, no new pull can begin.
    /// </summary>
    public bool switchingSides;

    /// <summary>
    /// Set by StartDetonation; afterwards SlideTouch ignores the cord and releases only play the
    /// drop animation.
    /// </summary>
    public bool detonationStarted;

    public Transform ballTransform;

    public float ballOriginalPositionX;

    public float leftBallOriginalPosition;

    public float rightBallOriginalPosition;

    public bool didRotateLeft;

    public bool didRotateRight;

    public bool didLevelOutFromLeft;

    public bool didLevelOutFromRight;

    /// <summary>
    /// Ball tilt pose: 0 level, 1 set by RotateLeft, 2 set by RotateRight.
    /// </summary>
    public int currentRotationStatus;

    public float animationFrameTime = 0.016f;

    public Vector3 originalCameraPosition;

    public Transform pinTransform;

    public Vector3 originalPinPosition;

    public Vector3 originalPinRotation;

    public Transform lidTransform;

    public Transform handleTransform;

    public Vector3 originalHandlePosition;

    public Transform ringTransform;

    public Vector3 originalRingRotation;

    public Vector2 touchLocation;

    public Vector2 previousTouchLocation;

    /// <summary>
    /// Lid's starting local Y; SlideTouch places the lid at this value minus dirtScreenRotation /
    /// 10.
    /// </summary>
    public float lidOriginalLocation;

    public Vector3 lidOriginalVectorLocation;

    public Quaternion lidOriginalVectorRotation;

    public float speed = 5f;

    /// <summary>
    /// Ends the analytics session when the app pauses, allowing 120000 ms (120 s) to continue it,
    /// and starts a session again on resume.
    /// </summary>
    public virtual void OnApplicationPause(bool paused)
    {
        if (paused == true)
        {
            FlurryAndroid.setContinueSessionMillis(120000L);
            FlurryAndroid.onEndSession();
        }
        else
            FlurryAndroid.onStartSession("YOUR_FLURRY_API_KEY");
    }

    /// <summary>
    /// Logs the launch and locks landscape orientation, then caches the camera, lid, ball and
    /// side-ball starting positions that NewGrenadeTimer and the release coroutines restore later.
    /// </summary>
    public virtual void Start()
    {
        FlurryAndroid.onPageView();
        FlurryAndroid.logEvent("Launched Gun - M24Grenade", false);
        Screen.orientation = ScreenOrientation.LandscapeLeft;
        originalCameraPosition = mainCamera.transform.position;
        lidOriginalVectorLocation = lid.transform.localPosition;
        lidOriginalVectorRotation = lid.transform.rotation;
        cameraTransform = mainCamera.transform;
        lidOriginalLocation = lid.transform.localPosition.y;
        lidTransform = lid.transform;
        // Parenting the dirt screen to the lid makes it move with the lid while unscrewing and
        // while DropLid throws the lid away.
        dirtScreen.transform.parent = lid.transform;
        ballOriginalPositionX = ballTransform.localPosition.x;
        // Resets the time scale in case an earlier scene changed it, since the WaitForSeconds
        // delays here depend on it.
        Time.timeScale = 1f;
        leftBallOriginalPosition = leftBall.transform.localPosition.x;
        rightBallOriginalPosition = rightBall.transform.localPosition.x;
    }

    /// <summary>
    /// Each axis is filtered as new*0.1 + old*0.9, and a shake is the distance between the raw and
    /// filtered vectors. Example: with x filtered at 0 and a jolt of 3, the filter becomes 0.3 and
    /// deltaX is 2.7, which passes the 2.2 test.
    /// </summary>
    public virtual void FixedUpdate()
    {
        myAccelerometer1 = Input.acceleration.x * 0.1f + myAccelerometer1 * 0.9f;
        myAccelerometer2 = Input.acceleration.y * 0.1f + myAccelerometer2 * 0.9f;
        myAccelerometer3 = Input.acceleration.z * 0.1f + myAccelerometer3 * 0.9f;
        var deltaX = Input.acceleration.x - myAccelerometer1;
        var deltaY = Input.acceleration.y - myAccelerometer2;
        var deltaZ = Input.acceleration.z - myAccelerometer3;
        var shakeMagnitude = Mathf.Sqrt(deltaX * deltaX + deltaY * deltaY + deltaZ * deltaZ);
        // A shake counts only if the acceleration deviates from the smoothed reading by at least
        // 2.2 and at least 0.25 s have passed since the last one. The cooldown stops one hard
        // shake from registering several times.
        if (!(shakeMagnitude < 2.2f) && !(Time.time <= lastTime + 0.25f))
        {
            // Shakes are always counted, but only drop the ball once the lid is off and the ball
            // is not out yet.
            if (!lidOn && !ballOut)
                StartCoroutine_Auto(DropBall());
            shake++;
            lastTime = Time.time;
        }

        var x = Input.acceleration.x;
        var y = Input.acceleration.y;
        var z = Input.acceleration.z;
        // Maps device axes to world gravity for the landscape layout: world X takes -y and world Y
        // takes x.
        Physics.gravity = new Vector3(-y, x, z);
        if (ballOut && !ballDropping)
        {
            if (currentRotationStatus == 0 && !ballRotating && !ballHeld)
            {
                // A level, idle ball sways toward its start X shifted by 0.09 * -x, eased at
                // Time.deltaTime * 5. For example, x = 0.5 targets start - 0.045.
                var ballX = Mathf.Lerp(ballTransform.localPosition.x, ballOriginalPositionX + 0.09f * -x, Time.deltaTime * 5);
                var localPosition = ballTransform.localPosition;
                localPosition.x = ballX;
                ballTransform.localPosition = localPosition;
            }

            if (!ballRotating)
            {
                // A tilt request is raised when -y falls below 0.75 while |z| < 0.4 and the ball
                // is level and free. The sign of x picks the side, and the BallIdle and
                // RunBallIdleForwards loops poll these flags to start RotateLeft or RotateRight.
                if (-y < 0.75f && currentRotationStatus == 0 && Mathf.Abs(z) < 0.4f && !didRotateLeft && !didRotateRight && !ballHeld)
                    if (x > 0)
                        didRotateLeft = true;
                    else
                        didRotateRight = true;
                // Once -y rises above 0.75 while rotated, the ball levels out. Which coroutine
                // runs follows the current sign of x, not the value of currentRotationStatus.
                if (-y > 0.75f && currentRotationStatus > 0 && Mathf.Abs(z) < 0.4f && !didLevelOutFromLeft && !didLevelOutFromRight && !ballHeld)
                    if (x > 0)
                        StartCoroutine_Auto(LevelOutFromLeft());
                    else
                        StartCoroutine_Auto(LevelOutFromRight());
            }
        }
    }

    public virtual void Update()
    {
        if (Input.GetKeyUp(KeyCode.Escape) && firstTouch)
        {
            // Returns to gun selection by storing the target scene under "LoadLevel" and loading
            // the "Loading" scene; CheckBackToGunSelection does the same from the on-screen
            // button.
            PlayerPrefs.SetString("LoadLevel", "GunSelection4");
            audio.PlayOneShot(menuSound1);
            Application.LoadLevel("Loading");
        }

        if (Input.GetMouseButtonDown(0) && firstTouch)
        {
            downX = (int)Input.mousePosition.x;
            downY = (int)Input.mousePosition.y;
            fingerPos = Input.mousePosition;
            // A press first checks the tutorial toggle and then the back button, both by
            // hit-testing the stored finger position.
            CheckTutorial();
            CheckBackToGunSelection();
        }

        // Release handling. The very first release only arms firstTouch; after that, each release
        // ends lid and cord drags and settles the ball.
        if (Input.GetMouseButtonUp(0))
        {
            if (firstTouch)
            {
                upX = (int)Input.mousePosition.x;
                upY = (int)Input.mousePosition.y;
                userSliding = false;
                lidTouched = false;
                if (stringTouched)
                {
                    stringTouched = false;
                    // Blocks SlideTouch for 1 s after letting go of the cord, so a quick re-touch
                    // can't start a new pull right away.
                    StartCoroutine_Auto(HoldTouch());
                }

                // Held ball, level, no fuse: if still pulling, WaitThenReleaseBall waits; if
                // caught by StopBall, idle resumes; otherwise the held side plays its release.
                // Held ball while rotated: the side ball snaps back instantly unless it was
                // caught. After detonation: the held side plays "Drop" once.
                if (ballHeld || ballHeldFromStart)
                    if (!detonationStarted)
                        if (currentRotationStatus == 0)
                            if (!pullingBall)
                                if (!ballStoppedManually)
                                {
                                    // The right release additionally requires ballOut; if neither
                                    // condition holds, nothing is released here.
                                    if (heldOnLeft)
                                        StartCoroutine_Auto(ReleaseLeft());
                                    else if (ballOut)
                                        StartCoroutine_Auto(ReleaseRight());
                                }
                                else
                                {
                                    // A ball caught by StopBall was never pulled to a side, so it
                                    // simply clears the hold flags and restarts the idle cycle.
                                    ballStoppedManually = false;
                                    ballHeld = false;
                                    ballHeldFromStart = false;
                                    StartCoroutine_Auto(BallIdle());
                                }
                            else
                                StartCoroutine_Auto(WaitThenReleaseBall());
                        else if (!ballStoppedManually)
                            if (heldOnLeft)
                            {
                                // While rotated there is no release animation; the side ball jumps
                                // back to its start X and the main ball is shown again in its
                                // rotated pose.
                                var leftBallPosition = leftBall.transform.localPosition;
                                leftBallPosition.x = leftBallOriginalPosition;
                                leftBall.transform.localPosition = leftBallPosition;
                                leftBall.renderer.enabled = false;
                                ball.renderer.enabled = true;
                                leftString.renderer.enabled = false;
                                ballHeld = false;
                            }
                            else
                            {
                                var rightBallPosition = rightBall.transform.localPosition;
                                rightBallPosition.x = rightBallOriginalPosition;
                                rightBall.transform.localPosition = rightBallPosition;
                                rightBall.renderer.enabled = false;
                                ball.renderer.enabled = true;
                                rightString.renderer.enabled = false;
                                ballHeld = false;
                            }
                        else
                            ballHeld = false;
                    else if (heldOnLeft)
                    {
                        // bigDrop keeps the Drop animation from restarting on every further
                        // release until NewGrenadeTimer clears it.
                        if (!bigDrop)
                        {
                            bigDrop = true;
                            leftBall.animation.Play("Drop");
                            leftString.animation.Play("Drop");
                        }
                    }
                    else if (!bigDrop)
                    {
                        bigDrop = true;
                        rightBall.animation.Play("Drop");
                        rightString.animation.Play("Drop");
                    }

                // Saves the current lid rotation as the base for the next lid drag.
                dirtScreenUVIndex = dirtScreenRotation;
                if (lidOn)
                    canSpin = true;
                // The lid detaches once its local Y passes -1.6. With lid Y = lidOriginalLocation
                // - rotation / 10, a start Y of 0 would need rotation above 16.
                if (lid.transform.localPosition.y < -1.6f && lidOn)
                {
                    lidOn = false;
                    StartCoroutine_Auto(DropLid());
                }
            }
            else
                firstTouch = true;
        }

        if (Input.GetMouseButton(0) && firstTouch)
        {
            mouseX = (int)Input.mousePosition.x;
            mouseY = (int)Input.mousePosition.y;
            // Drags are processed every frame the button is held, unless HoldTouch or StopBall has
            // paused them.
            if (canTouch)
                SlideTouch();
        }
    }

    /// <summary>
    /// Pauses cord and lid dragging for one second.
    /// </summary>
    public virtual System.Collections.IEnumerator HoldTouch()
    {
        canTouch = false;
        yield return new WaitForSeconds(1f);
        canTouch = true;
    }

    /// <summary>
    /// Throws the lid off in four frame-counted phases: a tilt-driven fall of 104 frames, a damped
    /// bounce back of 20 frames, a drift of 20 frames, and a settle of 10 frames. The frame
    /// variable only counts iterations.
    /// </summary>
    public virtual System.Collections.IEnumerator DropLid()
    {
        // Moves the tutorial on to its second text and fades out the arrow.
        TutorialStep(2);
        canSpin = false;
        lidControlCollider.active = false;
        // The tilt is sampled once, so the lid keeps falling in the direction the device pointed
        // when it detached.
        float tiltY = Input.acceleration.y;
        float tiltX = Input.acceleration.x;
        float tiltZ = Input.acceleration.z;
        Vector3 velocity = Vector3.zero;
        float acceleration = 0.0002f;
        float frame = 1;
        while (frame < 105)
        {
            // Velocity grows by 0.0002 times the tilt each frame. Example: with tiltY = -1, X
            // velocity gains 0.0002 per frame and reaches 0.0208 after the 104 frames.
            velocity += new Vector3(-acceleration * tiltY, acceleration * tiltX, -0.001f * tiltZ);
            lidTransform.position = lidTransform.position + velocity;
            var angleZ = lidTransform.eulerAngles.z - 5 * tiltZ;
            var lidAngles = lidTransform.eulerAngles;
            lidAngles.z = angleZ;
            lidTransform.eulerAngles = lidAngles;
            yield return null;
            frame += 1;
        }

        audio.PlayOneShot(lidDrop);
        acceleration /= 2;
        var kick = default(Vector3);
        dirtScreen.renderer.enabled = false;
        // A random kick of up to about 0.0125 per axis makes each bounce look different.
        float kickX = UnityEngine.Random.Range(0.0f, 0.0123f);
        float kickY = UnityEngine.Random.Range(0.0f, 0.0125f);
        kick = new Vector3(kickX, kickY, 0.0f);
        velocity += kick;
        frame = 75;
        // Subtracting the damped velocity (x0.8 per frame) moves the lid back against its fall for
        // a short rebound while it turns 3 degrees per frame.
        while (frame < 95)
        {
            velocity *= 0.8f;
            lidTransform.position = lidTransform.position - velocity;
            var angleZ = lidTransform.eulerAngles.z + 3;
            var lidAngles = lidTransform.eulerAngles;
            lidAngles.z = angleZ;
            lidTransform.eulerAngles = lidAngles;
            yield return null;
            frame += 1;
        }

        frame = 95;
        // The lid then drifts at the remaining velocity for 20 frames, turning 1 degree per frame
        // the other way.
        while (frame < 115)
        {
            lidTransform.position = lidTransform.position + velocity;
            var angleZ = lidTransform.eulerAngles.z - 1;
            var lidAngles = lidTransform.eulerAngles;
            lidAngles.z = angleZ;
            lidTransform.eulerAngles = lidAngles;
            yield return null;
            frame += 1;
        }

        frame = 115;
        // Halving the velocity every frame for 10 frames scales it by about 0.001, bringing the
        // lid to rest.
        while (frame < 125)
        {
            velocity *= 0.5f;
            lidTransform.position = lidTransform.position + velocity;
            var angleZ = lidTransform.eulerAngles.z + 1;
            var lidAngles = lidTransform.eulerAngles;
            lidAngles.z = angleZ;
            lidTransform.eulerAngles = lidAngles;
            yield return null;
            frame += 1;
        }
    }

    /// <summary>
    /// Waits for the running PullLeft or PullRight to finish before releasing, so the side swap
    /// isn't undone mid-animation.
    /// </summary>
    public virtual System.Collections.IEnumerator WaitThenReleaseBall()
    {
        while (pullingBall)
            yield return null;
        if (heldOnLeft)
            StartCoroutine_Auto(ReleaseLeft());
        else
            StartCoroutine_Auto(ReleaseRight());
    }

    /// <summary>
    /// Hit-tests the stored press position against the back button and, on a hit, plays the menu
    /// sound and loads the selection scene through "Loading".
    /// </summary>
    public virtual void CheckBackToGunSelection()
    {
        if (GUIControlSelectGun.guiTexture.HitTest(fingerPos))
        {
            PlayerPrefs.SetString("LoadLevel", "GunSelection4");
            audio.PlayOneShot(menuSound1);
            Application.LoadLevel("Loading");
        }
    }

    public virtual void CheckTutorial()
    {
        if (GUIControlTutorial.guiTexture.HitTest(fingerPos))
            ToggleTutorialObjects();
    }

    /// <summary>
    /// Switching the tutorial on re-applies the current step so the right text (and, at step 1, the
    /// arrow) appears; switching it off hides both.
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
        }
    }

    /// <summary>
    /// Eases the arrow's Y toward arrowDestination by Time.deltaTime * 4 about every 16 ms. It
    /// stops as soon as the step leaves 1 or the tutorial is switched off, leaving the arrow where
    /// it is.
    /// </summary>
    public virtual System.Collections.IEnumerator AnimateArrow()
    {
        TutorialArrow.enabled = true;
        Transform arrowTransform = TutorialArrow.transform;
        while (tutorialStep == 1 && isTutorialOn)
        {
            var arrowY = Mathf.Lerp(arrowTransform.position.y, arrowDestination, Time.deltaTime * 4);
            var arrowPosition = arrowTransform.position;
            arrowPosition.y = arrowY;
            arrowTransform.position = arrowPosition;
            yield return new WaitForSeconds(0.016f);
        }
    }

    /// <summary>
    /// Plays the idle sprite cycle backward: row 5 columns 3 to 0, then row 4 from column 15 to 0,
    /// then row 3 down to column 13, where it hands over to RunBallIdleForwards. After each frame
    /// it yields to a tilt request or a hold.
    /// </summary>
    public virtual System.Collections.IEnumerator BallIdle()
    {
        float frame = 3;
        while (frame >= 0)
        {
            yield return new WaitForSeconds(0.033f);
            // Cell offsets are column * 0.0625 and -row * 0.0625; -0.3125 is row 5, the same cell
            // where DropBall stops, so the motion continues smoothly.
            ball.renderer.material.SetTextureOffset("_MainTex", new Vector2(frame * 0.0625f, -0.3125f));
            frame -= 1;
        }

        float row = 4;
        while (row >= 3)
        {
            float column = 15;
            while (column >= 0)
            {
                yield return new WaitForSeconds(0.033f);
                ball.renderer.material.SetTextureOffset("_MainTex", new Vector2(column * 0.0625f, -row * 0.0625f));
                if (didRotateLeft)
                {
                    StartCoroutine_Auto(RotateLeft());
                    yield break;
                }

                if (didRotateRight)
                {
                    StartCoroutine_Auto(RotateRight());
                    yield break;
                }

                if (ballHeld)
                    yield break;
                if (column == 13 && row == 3)
                {
                    StartCoroutine_Auto(RunBallIdleForwards());
                    yield break;
                }

                column -= 1;
            }

            row -= 1;
        }
    }

    /// <summary>
    /// Plays the idle cycle forward: row 3 columns 13 to 15, all of row 4, then row 5 columns 0 to
    /// 4, before restarting BallIdle. Together the two coroutines form an endless back-and-forth
    /// loop at about 30 frames per second.
    /// </summary>
    public virtual System.Collections.IEnumerator RunBallIdleForwards()
    {
        float j = 13;
        while (j < 16)
        {
            yield return new WaitForSeconds(0.033f);
            ball.renderer.material.SetTextureOffset("_MainTex", new Vector2(j * 0.0625f, -0.1875f));
            j += 1;
        }

        float k = 0;
        while (k < 16)
        {
            // Tilt requests are checked before each frame, so a rotation can start from anywhere
            // in row 4.
            if (didRotateLeft)
            {
                StartCoroutine_Auto(RotateLeft());
                yield break;
            }

            if (didRotateRight)
            {
                StartCoroutine_Auto(RotateRight());
                yield break;
            }

            if (ballHeld)
                yield break;
            yield return new WaitForSeconds(0.033f);
            ball.renderer.material.SetTextureOffset("_MainTex", new Vector2(k * 0.0625f, -0.25f));
            k += 1;
        }

        float m = 0;
        while (m < 5)
        {
            yield return new WaitForSeconds(0.033f);
            ball.renderer.material.SetTextureOffset("_MainTex", new Vector2(m * 0.0625f, -0.3125f));
            if (ballHeld)
                yield break;
            m += 1;
        }

        RunBallIdleAgain();
    }

    /// <summary>
    /// Restarts the backward half of the idle loop.
    /// </summary>
    public virtual void RunBallIdleAgain()
    {
        StartCoroutine_Auto(BallIdle());
    }

    /// <summary>
    /// Sets the rotated state and consumes the request flag, then plays sprite row 6 over 16 frames
    /// at 0.033 s while easing the ball to start X - 0.2. ballRotating blocks new tilt checks and
    /// cord pulls meanwhile.
    /// </summary>
    public virtual System.Collections.IEnumerator RotateLeft()
    {
        currentRotationStatus = 1;
        didRotateLeft = false;
        ballRotating = true;
        float i = 0;
        while (i < 16)
        {
            ball.renderer.material.SetTextureOffset("_MainTex", new Vector2(i * 0.0625f, -0.375f));
            var ballX = Mathf.Lerp(ballTransform.localPosition.x, ballOriginalPositionX - 0.2f, Time.deltaTime * 25);
            var localPosition = ballTransform.localPosition;
            localPosition.x = ballX;
            ballTransform.localPosition = localPosition;
            yield return new WaitForSeconds(0.033f);
            i += 1;
        }

        ballRotating = false;
    }

    /// <summary>
    /// Mirror of RotateLeft using sprite row 8 (-0.5) and easing toward start X + 0.2.
    /// </summary>
    public virtual System.Collections.IEnumerator RotateRight()
    {
        currentRotationStatus = 2;
        didRotateRight = false;
        ballRotating = true;
        float j = 0;
        while (j < 16)
        {
            ball.renderer.material.SetTextureOffset("_MainTex", new Vector2(j * 0.0625f, -0.5f));
            var ballX = Mathf.Lerp(ballTransform.localPosition.x, ballOriginalPositionX + 0.2f, Time.deltaTime * 25);
            var localPosition = ballTransform.localPosition;
            localPosition.x = ballX;
            ballTransform.localPosition = localPosition;
            yield return new WaitForSeconds(0.033f);
            j += 1;
        }

        ballRotating = false;
    }

    /// <summary>
    /// Sets status 0 at once so FixedUpdate doesn't trigger the level-out again. It then plays row
    /// 7 once per frame from the left offset and hands off to RunBallIdleForwards.
    /// </summary>
    public virtual System.Collections.IEnumerator LevelOutFromLeft()
    {
        currentRotationStatus = 0;
        ballRotating = true;
        var tiltedX = ballOriginalPositionX - 0.2f;
        var localPosition = ballTransform.localPosition;
        localPosition.x = tiltedX;
        ballTransform.localPosition = localPosition;
        float k = 0;
        while (k < 16)
        {
            ball.renderer.material.SetTextureOffset("_MainTex", new Vector2(k * 0.0625f, -0.4375f));
            // The ease target stays at the tilted X. After ballRotating clears, the FixedUpdate
            // sway pulls the ball back toward its start.
            var ballX = Mathf.Lerp(ballTransform.localPosition.x, ballOriginalPositionX - 0.2f, Time.deltaTime * 25);
            localPosition = ballTransform.localPosition;
            localPosition.x = ballX;
            ballTransform.localPosition = localPosition;
            yield return null;
            k += 1;
        }

        StartCoroutine_Auto(RunBallIdleForwards());
        ballRotating = false;
    }

    /// <summary>
    /// Mirror of LevelOutFromLeft using row 9 (-0.5625) and the right offset; it resumes with
    /// BallIdle instead of the forward cycle.
    /// </summary>
    public virtual System.Collections.IEnumerator LevelOutFromRight()
    {
        currentRotationStatus = 0;
        ballRotating = true;
        var tiltedX = ballOriginalPositionX + 0.2f;
        var localPosition = ballTransform.localPosition;
        localPosition.x = tiltedX;
        ballTransform.localPosition = localPosition;
        float l = 0;
        while (l < 16)
        {
            ball.renderer.material.SetTextureOffset("_MainTex", new Vector2(l * 0.0625f, -0.5625f));
            var ballX = Mathf.Lerp(ballTransform.localPosition.x, ballOriginalPositionX + 0.2f, Time.deltaTime * 25);
            localPosition = ballTransform.localPosition;
            localPosition.x = ballX;
            ballTransform.localPosition = localPosition;
            yield return null;
            l += 1;
        }

        ballRotating = false;
        StartCoroutine_Auto(BallIdle());
    }

    /// <summary>
    /// Over 15 frames, eases the camera toward its original position shifted by +0.012 in X and
    /// -0.03 in Z, giving a slight pull-back when the ball drops.
    /// </summary>
    public virtual System.Collections.IEnumerator MoveCameraBack()
    {
        int n = 0;
        while (n < 15)
        {
            cameraTransform.position = Vector3.Lerp(cameraTransform.position, new Vector3(originalCameraPosition.x + 0.012f, originalCameraPosition.y, originalCameraPosition.z - 0.03f), Time.deltaTime * 15);
            yield return null;
            n++;
        }
    }

    /// <summary>
    /// Random.Range with integer arguments excludes the maximum, so this wait is always 3 s before
    /// exploding, unless an explosion already happened.
    /// </summary>
    public virtual System.Collections.IEnumerator SetBombTimer()
    {
        float waitTime = UnityEngine.Random.Range(3, 4);
        yield return new WaitForSeconds(waitTime);
        if (!exploded)
            StartCoroutine_Auto(Explode());
    }

    /// <summary>
    /// Shows the ball, enables the cord collider, and plays the fall through rows 0 to 5. A first
    /// cord grab stops the fall with StopBall; otherwise, at row 5 column 4 (85 frames, about 2.8
    /// s) it hands over to BallIdle.
    /// </summary>
    public virtual System.Collections.IEnumerator DropBall()
    {
        TutorialStep(3);
        StartCoroutine_Auto(MoveCameraBack());
        ballDropping = true;
        ballOut = true;
        stringControlCollider.active = true;
        ball.renderer.enabled = true;
        float j = 0;
        while (j < 6)
        {
            float i = 0;
            while (i < 16)
            {
                yield return new WaitForSeconds(0.033f);
                ball.renderer.material.SetTextureOffset("_MainTex", new Vector2(i * 0.0625f, -j * 0.0625f));
                if (stringTouchRef == 1 && stringTouched)
                {
                    StartCoroutine_Auto(StopBall());
                    yield break;
                }

                if (i == 4 && j == 5)
                {
                    StartCoroutine_Auto(BallIdle());
                    ballDropping = false;
                    stringControlCollider.active = true;
                    yield break;
                }

                i += 1;
            }

            j += 1;
        }
    }

    /// <summary>
    /// Freezes the ball on cell column 4, row 4 and marks it as caught. The 0.2 s touch pause keeps
    /// the grabbing drag from also starting a pull.
    /// </summary>
    public virtual System.Collections.IEnumerator StopBall()
    {
        ballDropping = false;
        ball.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.25f, -0.25f));
        ballStoppedManually = true;
        ballHeldFromStart = true;
        canTouch = false;
        yield return new WaitForSeconds(0.2f);
        canTouch = true;
    }

    /// <summary>
    /// Plays the fuse sound and advances the tutorial. detonationStarted makes SlideTouch stop
    /// calling this again, and the explosion follows 4 s later.
    /// </summary>
    public virtual System.Collections.IEnumerator StartDetonation()
    {
        audio.PlayOneShot(fuseBurn);
        TutorialStep(4);
        detonationStarted = true;
        yield return new WaitForSeconds(4f);
        StartCoroutine_Auto(Explode());
    }

    /// <summary>
    /// Raises the hold flags and plays row 6 once per frame while easing toward start X - 0.2. It
    /// then swaps the main ball for leftBall and leftString; pullingBall clears last, which is the
    /// point WaitThenReleaseBall waits for.
    /// </summary>
    public virtual System.Collections.IEnumerator PullLeft()
    {
        ballHeld = true;
        heldOnLeft = true;
        pullingBall = true;
        ballRotating = true;
        ballStoppedManually = false;
        ballHeldFromStart = false;
        float i = 0;
        while (i < 16)
        {
            ball.renderer.material.SetTextureOffset("_MainTex", new Vector2(i * 0.0625f, -0.375f));
            var ballX = Mathf.Lerp(ballTransform.localPosition.x, ballOriginalPositionX - 0.2f, Time.deltaTime * 25);
            var localPosition = ballTransform.localPosition;
            localPosition.x = ballX;
            ballTransform.localPosition = localPosition;
            yield return null;
            i += 1;
        }

        ballRotating = false;
        leftBall.renderer.enabled = true;
        ball.renderer.enabled = false;
        leftString.renderer.enabled = true;
        pullingBall = false;
    }

    /// <summary>
    /// Mirror of PullLeft using row 8 and the right offset, ending with rightBall and rightString
    /// shown.
    /// </summary>
    public virtual System.Collections.IEnumerator PullRight()
    {
        ballHeld = true;
        heldOnLeft = false;
        pullingBall = true;
        ballStoppedManually = false;
        ballHeldFromStart = false;
        ballRotating = true;
        float j = 0;
        while (j < 16)
        {
            ball.renderer.material.SetTextureOffset("_MainTex", new Vector2(j * 0.0625f, -0.5f));
            var ballX = Mathf.Lerp(ballTransform.localPosition.x, ballOriginalPositionX + 0.2f, Time.deltaTime * 25);
            var localPosition = ballTransform.localPosition;
            localPosition.x = ballX;
            ballTransform.localPosition = localPosition;
            yield return null;
            j += 1;
        }

        ballRotating = false;
        rightBall.renderer.enabled = true;
        ball.renderer.enabled = false;
        rightString.renderer.enabled = true;
        pullingBall = false;
    }

    /// <summary>
    /// Swaps back from the left side ball to the main ball and restores leftBall's X. It plays the
    /// row 7 level-out and restarts the forward idle; switchingSides clears 0.25 s after the hold
    /// ends, so a new pull can't begin at once.
    /// </summary>
    public virtual System.Collections.IEnumerator ReleaseLeft()
    {
        leftBall.renderer.enabled = false;
        ball.renderer.enabled = true;
        leftString.renderer.enabled = false;
        var sideBallX = leftBallOriginalPosition;
        var sideBallPosition = leftBall.transform.localPosition;
        sideBallPosition.x = sideBallX;
        leftBall.transform.localPosition = sideBallPosition;
        ballRotating = true;
        var tiltedX = ballOriginalPositionX - 0.2f;
        var localPosition = ballTransform.localPosition;
        localPosition.x = tiltedX;
        ballTransform.localPosition = localPosition;
        float i = 0;
        while (i < 16)
        {
            ball.renderer.material.SetTextureOffset("_MainTex", new Vector2(i * 0.0625f, -0.4375f));
            var ballX = Mathf.Lerp(ballTransform.localPosition.x, ballOriginalPositionX - 0.2f, Time.deltaTime * 25);
            localPosition = ballTransform.localPosition;
            localPosition.x = ballX;
            ballTransform.localPosition = localPosition;
            yield return null;
            i += 1;
        }

        StartCoroutine_Auto(RunBallIdleForwards());
        ballRotating = false;
        ballHeld = false;
        yield return new WaitForSeconds(0.25f);
        switchingSides = false;
    }

    /// <summary>
    /// Mirror of ReleaseLeft for the right side, using row 9 and resuming with BallIdle.
    /// </summary>
    public virtual System.Collections.IEnumerator ReleaseRight()
    {
        rightBall.renderer.enabled = false;
        ball.renderer.enabled = true;
        rightString.renderer.enabled = false;
        var sideBallX = rightBallOriginalPosition;
        var sideBallPosition = rightBall.transform.localPosition;
        sideBallPosition.x = sideBallX;
        rightBall.transform.localPosition = sideBallPosition;
        ballRotating = true;
        var tiltedX = ballOriginalPositionX + 0.2f;
        var localPosition = ballTransform.localPosition;
        localPosition.x = tiltedX;
        ballTransform.localPosition = localPosition;
        float i = 0;
        while (i < 16)
        {
            ball.renderer.material.SetTextureOffset("_MainTex", new Vector2(i * 0.0625f, -0.5625f));
            var ballX = Mathf.Lerp(ballTransform.localPosition.x, ballOriginalPositionX + 0.2f, Time.deltaTime * 25);
            localPosition = ballTransform.localPosition;
            localPosition.x = ballX;
            ballTransform.localPosition = localPosition;
            yield return null;
            i += 1;
        }

        ballRotating = false;
        StartCoroutine_Auto(BallIdle());
        ballHeld = false;
        yield return new WaitForSeconds(0.25f);
        switchingSides = false;
    }

    /// <summary>
    /// Stores the step and updates the tutorial. Step 1 resets the arrow and starts AnimateArrow,
    /// steps 2 to 4 swap the text texture (step 2 also fades the arrow), and step 5 hides the text.
    /// </summary>
    public virtual void TutorialStep(int newStep)
    {
        tutorialStep = newStep;
        int step = tutorialStep;
        if (step == 1)
        {
            if (isTutorialOn)
                tutorialText.enabled = true;
            tutorialText.texture = tutorialStep1;
            // GUITexture positions are in viewport units, so the arrow starts at 57.56% of screen
            // height and eases down to 29.11%.
            TutorialArrow.transform.position = new Vector3(0.9046f, 0.5756f, 1f);
            arrowDestination = 0.2911f;
            if (isTutorialOn)
            {
                TutorialArrow.enabled = true;
                StartCoroutine_Auto(AnimateArrow());
            }
        }
        else if (step == 2)
        {
            tutorialText.texture = tutorialStep2;
            // The arrow fades only if it is currently showing; AnimateArrow ends on its own
            // because the step is no longer 1.
            if (isTutorialOn && TutorialArrow.enabled)
                StartCoroutine_Auto(FadeOut(TutorialArrow));
        }
        else if (step == 3)
        {
            tutorialText.texture = tutorialStep3;
        }
        else if (step == 4)
        {
            tutorialText.texture = tutorialStep4;
        }
        else if (step == 5)
        {
            tutorialText.enabled = false;
        }
    }

    /// <summary>
    /// Lowers alpha from 0.5 by 0.025 per frame (about 20 frames), then disables the texture and
    /// restores alpha 0.5 so it is visible the next time it is enabled.
    /// </summary>
    public virtual System.Collections.IEnumerator FadeOutGUITexture(GUITexture fadeOut)
    {
        for (float alpha = 0.5f; alpha > 0; alpha -= 0.025f)
        {
            var color = fadeOut.color;
            color.a = alpha;
            fadeOut.color = color;
            yield return null;
        }

        fadeOut.enabled = false;
        var resetColor = fadeOut.color;
        resetColor.a = 0.5f;
        fadeOut.color = resetColor;
    }

    /// <summary>
    /// Starts from alpha 0, enables the texture, and raises alpha by 0.025 per frame, then sets
    /// exactly 0.5 to remove float drift.
    /// </summary>
    public virtual System.Collections.IEnumerator FadeInGUITexture(GUITexture fadeIn)
    {
        var startColor = fadeIn.color;
        startColor.a = 0;
        fadeIn.color = startColor;
        fadeIn.enabled = true;
        for (float alpha = 0; alpha < 0.5f; alpha += 0.025f)
        {
            var color = fadeIn.color;
            color.a = alpha;
            fadeIn.color = color;
            yield return null;
        }

        var endColor = fadeIn.color;
        endColor.a = 0.5f;
        fadeIn.color = endColor;
    }

    /// <summary>
    /// Same sequence as FadeInGUITexture.
    /// </summary>
    public virtual System.Collections.IEnumerator FadeIn(GUITexture fadeIn)
    {
        var startColor = fadeIn.color;
        startColor.a = 0;
        fadeIn.color = startColor;
        fadeIn.enabled = true;
        for (float alpha = 0; alpha < 0.5f; alpha += 0.025f)
        {
            var color = fadeIn.color;
            color.a = alpha;
            fadeIn.color = color;
            yield return null;
        }

        var endColor = fadeIn.color;
        endColor.a = 0.5f;
        fadeIn.color = endColor;
    }

    /// <summary>
    /// Same sequence as FadeOutGUITexture; TutorialStep uses this one for the arrow.
    /// </summary>
    public virtual System.Collections.IEnumerator FadeOut(GUITexture fadeOut)
    {
        for (float alpha = 0.5f; alpha > 0; alpha -= 0.025f)
        {
            var color = fadeOut.color;
            color.a = alpha;
            fadeOut.color = color;
            yield return null;
        }

        fadeOut.enabled = false;
        var resetColor = fadeOut.color;
        resetColor.a = 0.5f;
        fadeOut.color = resetColor;
    }

    /// <summary>
    /// Raycasts up to 5 units from the pointer and dispatches on the hit collider's name:
    /// "LidControl" unscrews the lid and "StringControl" pulls the cord.
    /// </summary>
    public virtual void SlideTouch()
    {
        var ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        var hitInfo = default(RaycastHit);
        if (Physics.Raycast(ray, out hitInfo, 5f))
        {
            if (hitInfo.collider.name == "LidControl" && canSpin)
            {
                if (!lidTouched)
                {
                    // The first hit of a drag sets the anchor Y; Update clears lidTouched on
                    // release so the next drag gets a fresh anchor.
                    lastTouchPosition = hitInfo.point.y;
                    lidTouched = true;
                }

                currentTouchPosition = hitInfo.point.y;
                slideOffset = currentTouchPosition - lastTouchPosition;
                // Example: base 0 and a drag 0.05 down gives slideOffset -0.05, rotation 0.5 and
                // lid Y lowered by 0.05. Dragging back above the start makes rotation negative;
                // the next call then resets the lid and locks spinning until release.
                if (!(dirtScreenRotation < 0))
                {
                    dirtScreenRotation = dirtScreenUVIndex - slideOffset * 10;
                    dirtScreen.renderer.material.SetTextureOffset("_MainTex", new Vector2(dirtScreenRotation, 0.0f));
                    var lidY = lidOriginalLocation - dirtScreenRotation / 10;
                    var localPosition = lidTransform.localPosition;
                    localPosition.y = lidY;
                    lidTransform.localPosition = localPosition;
                }
                else
                {
                    canSpin = false;
                    var lidY = lidOriginalLocation;
                    var localPosition = lidTransform.localPosition;
                    localPosition.y = lidY;
                    lidTransform.localPosition = localPosition;
                    dirtScreenRotation = 0;
                }

                // The screw sounds fire once each as rotation passes 0.38, 0.78, 1.1 and 1.5, with
                // the fourth reusing lidScrew3. Once all have played, going back below 0.2 re-arms
                // them.
                if (!lidSound1Played && !(dirtScreenRotation <= 0.38f))
                {
                    audio.PlayOneShot(lidScrew);
                    lidSound1Played = true;
                }

                if (!lidSound2Played && !(dirtScreenRotation <= 0.78f))
                {
                    audio.PlayOneShot(lidScrew2);
                    lidSound2Played = true;
                }

                if (!lidSound3Played && !(dirtScreenRotation <= 1.1f))
                {
                    audio.PlayOneShot(lidScrew3);
                    lidSound3Played = true;
                }

                if (!lidSound4Played && !(dirtScreenRotation <= 1.5f))
                {
                    audio.PlayOneShot(lidScrew3);
                    lidSound4Played = true;
                }

                if (lidSound4Played && !(dirtScreenRotation >= 0.2f))
                {
                    lidSound1Played = false;
                    lidSound2Played = false;
                    lidSound3Played = false;
                    lidSound4Played = false;
                }
            }

            if (hitInfo.collider.name == "StringControl" && !detonationStarted)
            {
                if (!stringTouched)
                {
                    lastTouchPosition = hitInfo.point.y;
                    stringTouched = true;
                    // stringTouchRef counts each new grab, which DropBall uses to catch the ball
                    // only on the first one.
                    stringTouchRef++;
                }

                currentTouchPosition = hitInfo.point.y;
                // slideOffset is positive when the finger moves down, because hit Y decreases.
                slideOffset = lastTouchPosition - currentTouchPosition;
                if (!ballHeld && !ballRotating && !pullingBall)
                {
                    // A move of more than 0.005 down picks the right side, and up picks the left.
                    // A level ball animates the pull (unless switching sides or paused); a rotated
                    // ball just swaps to the side ball instantly.
                    if (!(currentTouchPosition >= lastTouchPosition - 0.005f))
                        if (currentRotationStatus == 0)
                        {
                            if (!switchingSides && canTouch)
                                StartCoroutine_Auto(PullRight());
                        }
                        else
                        {
                            rightBall.renderer.enabled = true;
                            ball.renderer.enabled = false;
                            rightString.renderer.enabled = true;
                            ballHeld = true;
                            heldOnLeft = false;
                        }

                    if (!(currentTouchPosition <= lastTouchPosition + 0.005f))
                        if (currentRotationStatus == 0)
                        {
                            if (!switchingSides && canTouch)
                                StartCoroutine_Auto(PullLeft());
                        }
                        else
                        {
                            leftBall.renderer.enabled = true;
                            ball.renderer.enabled = false;
                            leftString.renderer.enabled = true;
                            ballHeld = true;
                            heldOnLeft = true;
                        }
                }

                // Once held, the side ball follows the drag: left = start + offset*13 + 0.065.
                // Example: offset -0.08 gives start - 0.975 and, being past -0.07, starts
                // detonation. Moving the other way instead releases the ball and sets
                // switchingSides.
                if (ballHeld && !pullingBall && !ballRotating)
                    if (heldOnLeft)
                    {
                        if (!(slideOffset > 0))
                        {
                            var leftBallX = leftBallOriginalPosition + slideOffset * 13 + 0.065f;
                            var localPosition = leftBall.transform.localPosition;
                            localPosition.x = leftBallX;
                            leftBall.transform.localPosition = localPosition;
                            if (!(slideOffset >= -0.07f))
                                StartCoroutine_Auto(StartDetonation());
                        }
                        else if (!ballRotating)
                        {
                            stringTouched = false;
                            switchingSides = true;
                            StartCoroutine_Auto(ReleaseLeft());
                        }
                    }
                    else if (!(slideOffset < 0))
                    {
                        // Right mirror: offset 0.08 gives start + 1.04 - 0.065 = start + 0.975,
                        // and anything above 0.07 starts detonation.
                        var rightBallX = rightBallOriginalPosition + slideOffset * 13 - 0.065f;
                        var localPosition = rightBall.transform.localPosition;
                        localPosition.x = rightBallX;
                        rightBall.transform.localPosition = localPosition;
                        if (!(slideOffset <= 0.07f))
                            StartCoroutine_Auto(StartDetonation());
                    }
                    else if (!ballRotating)
                    {
                        stringTouched = false;
                        switchingSides = true;
                        StartCoroutine_Auto(ReleaseRight());
                    }
            }
        }
    }

    /// <summary>
    /// Hides the tutorial text, plays the sound and flash, and steps the head through four sprite
    /// cells about 32 ms apart, changing the handle frame on the way. It then hides the head,
    /// resets its offset and starts the reset sequence.
    /// </summary>
    public virtual System.Collections.IEnumerator Explode()
    {
        if (isTutorialOn)
            tutorialText.enabled = false;
        exploded = true;
        audio.PlayOneShot(explode);
        StartCoroutine_Auto(FlashOn());
        head.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.25f, 0f));
        yield return new WaitForSeconds(0.032f);
        head.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.5f, 0f));
        yield return new WaitForSeconds(0.032f);
        handle.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.125f, 0f));
        head.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.75f, 0f));
        yield return new WaitForSeconds(0.032f);
        head.renderer.material.SetTextureOffset("_MainTex", new Vector2(0f, -0.25f));
        yield return new WaitForSeconds(0.032f);
        head.renderer.enabled = false;
        head.renderer.material.SetTextureOffset("_MainTex", new Vector2(0f, 0f));
        StartCoroutine_Auto(NewGrenadeTimer());
    }

    /// <summary>
    /// Resets the grenade after 2 s. The body jumps 0.5 left and all visuals and flags are
    /// restored, then the body slides back, overshoots, bounces and settles before lid input and
    /// the tutorial return.
    /// </summary>
    public virtual System.Collections.IEnumerator NewGrenadeTimer()
    {
        Transform mTransform = gunBody.transform;
        // The body's position before the jump is the target that both slide-in loops approach.
        Vector3 position = gunBody.transform.position;
        Vector3 velocity = Vector3.zero;
        yield return new WaitForSeconds(2f);
        gunBody.renderer.material.SetTextureOffset("_MainTex", Vector2.zero);
        mTransform.position = mTransform.position + new Vector3(-0.5f, 0.0f, 0.0f);
        var leftBallX = leftBallOriginalPosition;
        var leftBallPosition = leftBall.transform.localPosition;
        leftBallPosition.x = leftBallX;
        leftBall.transform.localPosition = leftBallPosition;
        var rightBallX = rightBallOriginalPosition;
        var rightBallPosition = rightBall.transform.localPosition;
        rightBallPosition.x = rightBallX;
        rightBall.transform.localPosition = rightBallPosition;
        ball.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.0f, 0f));
        lid.transform.localPosition = lidOriginalVectorLocation;
        lid.transform.rotation = lidOriginalVectorRotation;
        head.renderer.enabled = true;
        leftString.animation.Play("idle");
        rightString.animation.Play("idle");
        leftString.renderer.enabled = false;
        rightString.renderer.enabled = false;
        dirtScreen.renderer.enabled = true;
        rightBall.animation.Play("idle");
        leftBall.animation.Play("idle");
        leftBall.renderer.enabled = false;
        rightBall.renderer.enabled = false;
        mainCamera.transform.position = originalCameraPosition;
        var ballX = ballOriginalPositionX;
        var ballPosition = ball.transform.localPosition;
        ballPosition.x = ballX;
        ball.transform.localPosition = ballPosition;
        lidTouched = false;
        lastTouchPosition = 0;
        handle.renderer.material.SetTextureOffset("_MainTex", new Vector2(0.0f, 0f));
        ballHeldFromStart = false;
        bigDrop = false;
        stringTouchRef = 0;
        ballOut = false;
        detonationStarted = false;
        ballHeld = false;
        canSpin = true;
        ballDropping = false;
        dirtScreenRotation = 0;
        dirtScreenUVIndex = 0;
        stringControlCollider.active = false;
        yield return new WaitForSeconds(0.4f);
        // Velocity grows by 0.0004 per 16 ms step, so covering 0.5 takes about 50 steps (0.0004 *
        // 50 * 51 / 2 = 0.51) and ends near 0.02, overshooting slightly.
        while (mTransform.position.x < position.x)
        {
            velocity += new Vector3(0.0004f, 0.0f, 0.0f);
            mTransform.position = mTransform.position + velocity;
            yield return new WaitForSeconds(0.016f);
        }

        // Halving the velocity and then subtracting it, scaled by 0.75 each frame for 14 frames,
        // makes a small recoil back to the left.
        velocity *= 0.5f;
        float frame = 1;
        while (frame < 15)
        {
            velocity *= 0.75f;
            mTransform.position = mTransform.position - velocity;
            yield return new WaitForSeconds(0.016f);
            frame += 1;
        }

        slideCalc = slideReturnPosition;
        // Only now do the lid collider, lidOn and the cleared rotation and shake state return, so
        // the new grenade can't be used while it is still sliding in.
        exploded = false;
        lidControlCollider.active = true;
        shake = 0;
        currentRotationStatus = 0;
        lidOn = true;
        // A second, gentler approach (0.0002 per frame) covers the recoil, and the X is then
        // snapped exactly to the start to remove any overshoot.
        while (mTransform.position.x < position.x)
        {
            velocity += new Vector3(0.0002f, 0.0f, 0.0f);
            mTransform.position = mTransform.position + velocity;
            yield return null;
        }

        var startX = position.x;
        var bodyPosition = mTransform.position;
        bodyPosition.x = startX;
        mTransform.position = bodyPosition;
        yield return new WaitForSeconds(1f);
        TutorialStep(1);
        if (isTutorialOn)
            tutorialText.enabled = true;
    }

    /// <summary>
    /// Activates the flash quad and raises its tint alpha in 0.1 steps while below 0.6, about 33 ms
    /// apart, keeping the GUI panel transparent. After holding 0.4 s it hands over to FlashOff.
    /// </summary>
    public virtual System.Collections.IEnumerator FlashOn()
    {
        flashScreen.renderer.material.SetColor("_TintColor", new Color(0.5f, 0.5f, 0.5f, 0f));
        flashScreen.active = true;
        for (float alpha = 0; alpha < 0.6f; alpha += 0.1f)
        {
            flashScreen.renderer.material.SetColor("_TintColor", new Color(0.5f, 0.5f, 0.5f, alpha));
            var color = guiPanel.color;
            color.a = 0;
            guiPanel.color = color;
            yield return new WaitForSeconds(0.033f);
        }

        yield return new WaitForSeconds(0.4f);
        StartCoroutine_Auto(FlashOff());
    }

    /// <summary>
    /// Lowers the flash alpha from 0.5 by 0.025 per step while the panel alpha, |0.5 - alpha|,
    /// rises toward 0.5, so the GUI returns as the flash fades. The flash object is then
    /// deactivated.
    /// </summary>
    public virtual System.Collections.IEnumerator FlashOff()
    {
        flashScreen.renderer.material.SetColor("_TintColor", new Color(0.5f, 0.5f, 0.5f, 0.5f));
        for (float alpha = 0.5f; alpha > 0; alpha -= 0.025f)
        {
            flashScreen.renderer.material.SetColor("_TintColor", new Color(0.5f, 0.5f, 0.5f, alpha));
            var panelAlpha = Mathf.Abs(0.5f - alpha);
            var color = guiPanel.color;
            color.a = panelAlpha;
            guiPanel.color = color;
            yield return new WaitForSeconds(0.033f);
        }

        flashScreen.active = false;
    }

    /// <summary>
    /// Caches the ball's transform, which Start, FixedUpdate and the ball coroutines read.
    /// </summary>
    public virtual void Main()
    {
        ballTransform = ball.transform;
    }
}
