/*
 * Runs an interactive hand-grenade toy scene: a finger slides the pin out of the grenade, and
 * another finger can hold the safety handle down. Letting the handle go with the pin out, or
 * pulling the pin out while the handle is not held, starts a chain of coroutines: HandleFly and
 * MoveHandle, then SetBombTimer, Explode, NewGrenadeTimer, FlashOn and FlashOff. Once the handle
 * is off, hard shaking can also start Explode early. The bool flags are shared by Update,
 * FixedUpdate and the coroutines, and NewGrenadeTimer puts them back to their start values.
 */
using System.Collections;

[System.Serializable]
public class GrenadeConstructor : UnityEngine.MonoBehaviour
{
    /// <summary>
    /// Stays false until the first mouse-button release, so that first tap only sets it; Escape and
    /// the gun-selection button work only after that.
    /// </summary>
    public bool firstTouch;

    /// <summary>
    /// Mouse position at the last button press, hit-tested against the gun-selection button.
    /// </summary>
    private UnityEngine.Vector3 fingerPos;

    private UnityEngine.Vector3 pinPos;

    private UnityEngine.Vector3 handlePos;

    public UnityEngine.GameObject gunBody;

    public UnityEngine.GameObject handle;

    public UnityEngine.GameObject pin;

    public UnityEngine.GameObject ring;

    public UnityEngine.GameObject flashScreen;

    public UnityEngine.Camera mainCamera;

    public UnityEngine.Transform cameraTransform;

    public UnityEngine.GUITexture GUIControlHandle;

    public UnityEngine.GUITexture GUIControlPin;

    public UnityEngine.GUITexture GUIControlTutorial;

    public UnityEngine.GUITexture GUIControlSelectGun;

    public UnityEngine.GUITexture guiPanel;

    private int downX;

    private int downY;

    private int upX;

    private int upY;

    private int mouseX;

    private int mouseY;

    private float touch1;

    private float touch2;

    private float touch3;

    /// <summary>
    /// Screen-pixel rectangle in which a touch counts as holding the handle; Start overrides it
    /// only for 480-pixel-wide screens and screens at least 800 pixels wide.
    /// </summary>
    public int minXHandle;

    public int maxXHandle;

    public int minYHandle;

    public int maxYHandle;

    /// <summary>
    /// Pin touch zone; a touch counts when its x lies strictly between minXPin and maxXPin and its
    /// y is above minYPin.
    /// </summary>
    public int minXPin;

    public int maxXPin;

    public int minYPin;

    public int maxYPin;

    public UnityEngine.AudioClip explode;

    public UnityEngine.AudioClip pinDrop;

    public UnityEngine.AudioClip pinPull;

    public UnityEngine.AudioClip handleFly;

    public UnityEngine.AudioClip menuSound1;

    public UnityEngine.AudioClip menuSound2;

    public bool isFiring;

    public bool isBusy;

    public bool userSliding;

    /// <summary>
    /// Set while the pin's local x is below -0.75, and cleared when it rises back above that value.
    /// </summary>
    public bool pinPulledOut;

    public bool ringAtRest;

    /// <summary>
    /// True while the handle is on the grenade; MoveHandle clears it, and FixedUpdate counts shakes
    /// only while it is false.
    /// </summary>
    public bool handleOn = true;

    public bool exploded;

    public bool pinDropped;

    public bool handleHeldDown;

    public bool slideOffsetCalc;

    public float slideOffset;

    /// <summary>
    /// Gates the ring angle clamp in LateUpdate; it is set only to slideReturnPosition, the pin's
    /// starting world y.
    /// </summary>
    public float slideCalc;

    public float slideReturnPosition;

    /// <summary>
    /// Low-pass filtered acceleration on each axis, used by FixedUpdate as a moving baseline for
    /// shake detection.
    /// </summary>
    public float myAccelerometer1;

    public float myAccelerometer2;

    public float myAccelerometer3;

    /// <summary>
    /// Time of the last counted shake, so shakes closer together than 0.25 s count once.
    /// </summary>
    public float lastTime;

    public int shake;

    /// <summary>
    /// Finger that owns the handle; 999 means no finger does, and a touch ending resets it to that
    /// value.
    /// </summary>
    public int handleFingerId = 999;

    /// <summary>
    /// Finger that owns the pin; 444 means no finger does.
    /// </summary>
    public int pinFingerId = 444;

    public float animationFrameTime = 0.016f;

    /// <summary>
    /// Captured in Start so that NewGrenadeTimer can put the pin, handle and ring back after an
    /// explosion.
    /// </summary>
    public UnityEngine.Vector3 originalCameraPosition;

    public UnityEngine.Transform pinTransform;

    public UnityEngine.Vector3 originalPinPosition;

    public UnityEngine.Vector3 originalPinRotation;

    public UnityEngine.Transform handleTransform;

    public UnityEngine.Vector3 originalHandlePosition;

    public UnityEngine.Transform ringTransform;

    public UnityEngine.Vector3 originalRingRotation;

    public UnityEngine.Vector2 touchLocation;

    public UnityEngine.Vector2 previousTouchLocation;

    /// <summary>
    /// Rate factor for the ring's LerpAngle easing; at 60 fps, deltaTime times 5 closes about 8% of
    /// the remaining angle each frame.
    /// </summary>
    public float speed = 5;

    /// <summary>
    /// On pause, sets a 120000 ms continuation window and ends the analytics session; on resume, a
    /// session is started again.
    /// </summary>
    public virtual void OnApplicationPause(bool paused)
    {
        if (paused == true)
        {
            FlurryAndroid.setContinueSessionMillis(120000);
            FlurryAndroid.onEndSession();
        }
        else
            FlurryAndroid.onStartSession("YOUR_FLURRY_API_KEY");
    }

    public virtual void Start()
    {
        FlurryAndroid.onPageView();
        FlurryAndroid.logEvent("Launched Gun - FragGrenade", false);
        // The ring is set to z 270 and y 180 before originalRingRotation is read, so later resets
        // return it to this pose.
        originalCameraPosition = mainCamera.transform.position;
        cameraTransform = mainCamera.transform;
        slideReturnPosition = pin.transform.position.y;
        slideCalc = slideReturnPosition;
        ringTransform = ring.transform;
        UnityEngine.Vector3 ringAngles = ringTransform.eulerAngles;
        ringAngles.z = 270;
        ringTransform.eulerAngles = ringAngles;
        ringAngles = ringTransform.eulerAngles;
        ringAngles.y = 180;
        ringTransform.eulerAngles = ringAngles;
        pinTransform = pin.transform;
        originalPinPosition = pinTransform.localPosition;
        originalPinRotation = pinTransform.eulerAngles;
        handleTransform = handle.transform;
        originalHandlePosition = handleTransform.localPosition;
        ringTransform = ring.transform;
        originalRingRotation = ringTransform.eulerAngles;
        // WaitForSeconds uses scaled time, so every coroutine delay in this class depends on the
        // time scale being 1.
        UnityEngine.Time.timeScale = 1;
        // Other screen widths keep the touch zones set in the inspector.
        if (UnityEngine.Screen.width == 480)
        {
            minXHandle = 130;
            maxXHandle = 300;
            minYHandle = 95;
            maxYHandle = 215;
            minXPin = 45;
            maxXPin = 145;
            minYPin = 90;
        }

        if (UnityEngine.Screen.width >= 800)
        {
            minXHandle = 290;
            maxXHandle = 460;
            minYHandle = 175;
            maxYHandle = 295;
            minXPin = 125;
            maxXPin = 225;
            minYPin = 200;
        }
    }

    /// <summary>
    /// Shake detection runs only after the handle has flown off.
    /// </summary>
    public virtual void FixedUpdate()
    {
        if (!handleOn)
        {
            // Exponential filter with factor 0.1; for example, a baseline of 0 and a raw x of 2.5
            // give a new baseline of 0.25 and a delta of 2.25, which reaches the 2.2 threshold.
            myAccelerometer1 = UnityEngine.Input.acceleration.x * 0.1f + myAccelerometer1 * (1.0f - 0.1f);
            myAccelerometer2 = UnityEngine.Input.acceleration.y * 0.1f + myAccelerometer2 * (1.0f - 0.1f);
            myAccelerometer3 = UnityEngine.Input.acceleration.z * 0.1f + myAccelerometer3 * (1.0f - 0.1f);
            float deltaAccelerationX = UnityEngine.Input.acceleration.x - myAccelerometer1;
            float deltaAccelerationY = UnityEngine.Input.acceleration.y - myAccelerometer2;
            float deltaAccelerationZ = UnityEngine.Input.acceleration.z - myAccelerometer3;
            float totalDeltaAcceleration = UnityEngine.Mathf.Sqrt(deltaAccelerationX * deltaAccelerationX + deltaAccelerationY * deltaAccelerationY + deltaAccelerationZ * deltaAccelerationZ);
            if (totalDeltaAcceleration >= 2.2f)
            {
                if (UnityEngine.Time.time > lastTime + 0.25f)
                {
                    shake++;
                    lastTime = UnityEngine.Time.time;
                }
            }

            // A sixth counted shake starts Explode; Explode sets exploded at once, so later frames
            // do not start it again.
            if (shake > 5)
            {
                if (!exploded)
                    StartCoroutine(Explode());
            }
        }
    }

    public virtual void Update()
    {
        // Escape stores the next scene name in PlayerPrefs and loads the Loading scene, which
        // presumably reads it.
        if (UnityEngine.Input.GetKeyUp(UnityEngine.KeyCode.Escape))
        {
            if (firstTouch)
            {
                UnityEngine.PlayerPrefs.SetString("LoadLevel","GunSelection3");
                audio.PlayOneShot(menuSound1);
                UnityEngine.Application.LoadLevel("Loading");
            }
        }

        int i = 0;
        var touches = UnityEngine.Input.touches;
        while (i < touches.Length)
        {
            // When a touch ends, its finger gives up the handle or pin it owned; with the pin out,
            // this releases the handle or drops the pin.
            if (touches[i].phase == UnityEngine.TouchPhase.Ended)
            {
                if (touches[i].fingerId == handleFingerId)
                {
                    handleFingerId = 999;
                    handleHeldDown = false;
                    if (pinPulledOut)
                    {
                        if (handleOn)
                        {
                            // StartCoroutine runs HandleFly, and through it MoveHandle, up to
                            // their first yield, so handleOn is false before this call returns and
                            // the handle cannot be launched twice.
                            StartCoroutine(HandleFly());
                        }
                    }
                }

                if (touches[i].fingerId == pinFingerId)
                {
                    pinFingerId = 444;
                    userSliding = false;
                    if (pinPulledOut)
                    {
                        if (!pinDropped)
                        {
                            StartCoroutine(DropPin());
                        }
                    }
                }
            }

            if (touches[i].phase != UnityEngine.TouchPhase.Ended)
            {
                if (touches[i].phase != UnityEngine.TouchPhase.Canceled)
                {
                    UnityEngine.Vector2 tPosition = touches[i].position;
                    // Within the pin zone, each frame the finger moves upward pulls the pin 0.02
                    // toward negative local x; moving downward pushes it back, but never past its
                    // original x. From a local x of 0, it takes 38 upward frames (0.76) to cross
                    // -0.75.
                    if (tPosition.x > minXPin && tPosition.x < maxXPin && tPosition.y > minYPin)
                    {
                        pinFingerId = touches[i].fingerId;
                        userSliding = true;
                        touchLocation = tPosition;
                        if (touchLocation.y > previousTouchLocation.y)
                        {
                            pinTransform.localPosition = new UnityEngine.Vector3(pinTransform.localPosition.x - 0.02f, pinTransform.localPosition.y, pinTransform.localPosition.z);
                        }

                        if (touchLocation.y < previousTouchLocation.y)
                        {
                            if (pinTransform.localPosition.x < originalPinPosition.x)
                            {
                                pinTransform.localPosition = new UnityEngine.Vector3(pinTransform.localPosition.x + 0.02f, pinTransform.localPosition.y, pinTransform.localPosition.z);
                            }
                        }

                        if (pinTransform.localPosition.x < -0.750f)
                        {
                            pinPulledOut = true;
                            // If no finger is holding the handle when the pin comes out, the
                            // handle flies at once; handleHeldDown still holds the value from
                            // earlier touches or frames.
                            if (!handleHeldDown)
                            {
                                if (handleOn)
                                {
                                    StartCoroutine(HandleFly());
                                }
                            }
                        }

                        if (pinTransform.localPosition.x > -0.750f)
                        {
                            pinPulledOut = false;
                        }
                    }
                    else if (touches[i].fingerId == pinFingerId)
                    {
                        userSliding = false;
                    }

                    // This runs for every touch, but touchLocation changes only inside the pin
                    // zone, so up and down are judged against the last touch seen there.
                    previousTouchLocation = touchLocation;
                    if (tPosition.x > minXHandle && tPosition.x < maxXHandle && tPosition.y > minYHandle && tPosition.y < maxYHandle)
                    {
                        handleHeldDown = true;
                        handleFingerId = touches[i].fingerId;
                    }
                    else if (touches[i].fingerId == handleFingerId)
                    {
                        handleHeldDown = false;
                    }
                }
            }

            i++;
        }

        // While the pin is in, the ring eases toward 265 degrees during a slide; otherwise it
        // hangs with gravity toward 270 minus 90 times the tilt. An acceleration y of 0 gives 270,
        // and -1 gives 360.
        if (!(pinPulledOut))
        {
            if (userSliding)
            {
                float actualChangeF = (UnityEngine.Mathf.LerpAngle(ringTransform.eulerAngles.z, 265, UnityEngine.Time.deltaTime * speed));
                UnityEngine.Vector3 ringAngle = ringTransform.eulerAngles;
                ringAngle.z = actualChangeF;
                ringTransform.eulerAngles = ringAngle;
            }
            else
            {
                float initialChangeF = ringTransform.eulerAngles.z;
                float finalChangeF = (UnityEngine.Mathf.LerpAngle(initialChangeF, 270 - (UnityEngine.Input.acceleration.y * 90), UnityEngine.Time.deltaTime * speed));
                UnityEngine.Vector3 ringAngle = ringTransform.eulerAngles;
                ringAngle.z = finalChangeF;
                ringTransform.eulerAngles = ringAngle;
            }
        }

        if (UnityEngine.Input.GetMouseButtonDown(0))
        {
            if (firstTouch)
            {
                downX = (int)UnityEngine.Input.mousePosition.x;
                downY = (int)UnityEngine.Input.mousePosition.y;
                fingerPos = UnityEngine.Input.mousePosition;
                CheckBackToGunSelection();
            }
        }

        // The first release only sets firstTouch; releases after that also end a slide.
        if (UnityEngine.Input.GetMouseButtonUp(0))
        {
            if (firstTouch)
            {
                upX = (int)UnityEngine.Input.mousePosition.x;
                upY = (int)UnityEngine.Input.mousePosition.y;
                userSliding = false;
            }
            else
                firstTouch = true;
        }
    }

    public virtual void LateUpdate()
    {
        // Clamp does not wrap angles, so a z of 350 becomes 330 and a z of 10 becomes 183.
        if (slideCalc < 0.410f)
        {
            float ringZ = ringTransform.eulerAngles.z;
            if (ringZ > 330 || ringZ < 183)
            {
                ringZ = UnityEngine.Mathf.Clamp(ringZ, 183, 330);
                UnityEngine.Vector3 ringAngle = ringTransform.eulerAngles;
                ringAngle.z = ringZ;
                ringTransform.eulerAngles = ringAngle;
            }
        }
    }

    public virtual void PlayPinSound()
    {
        audio.PlayOneShot(pinDrop);
    }

    /// <summary>
    /// Animates the pulled pin falling, using the device acceleration captured at release. There
    /// are 74 steps of growing fall, a sound, 10 steps of rebound with the speed shrinking by 0.8
    /// and the ring spinning 15 degrees per step, 10 steps falling at half gain, and 10 steps
    /// damped by half. Each step waits 0.016 s, about 1.7 s in all.
    /// </summary>
    public virtual System.Collections.IEnumerator DropPin()
    {
        pinDropped = true;
        float gravityDirectionY = UnityEngine.Input.acceleration.y;
        float gravityDirectionX = UnityEngine.Input.acceleration.x;
        float gravityDirectionZ = UnityEngine.Input.acceleration.z;
        UnityEngine.Vector3 pinVector = UnityEngine.Vector3.zero;
        float speedMultiplier = 0.001f;
        for (int i = 1; i < 75; i++)
        {
            // The device axes map onto the world axes: world x follows -y, world y follows x, and
            // world z follows -z, so the pin falls toward real gravity.
            pinVector = pinVector + new UnityEngine.Vector3(-speedMultiplier * gravityDirectionY, speedMultiplier * gravityDirectionX, -0.001f * gravityDirectionZ);
            pinTransform.position = pinTransform.position + pinVector;
            float pinZ = pinTransform.eulerAngles.z - (5 * gravityDirectionY);
            UnityEngine.Vector3 pinAngle = pinTransform.eulerAngles;
            pinAngle.z = pinZ;
            pinTransform.eulerAngles = pinAngle;
            float ringZ = ringTransform.eulerAngles.z - (1 * gravityDirectionZ);
            UnityEngine.Vector3 ringAngle = ringTransform.eulerAngles;
            ringAngle.z = ringZ;
            ringTransform.eulerAngles = ringAngle;
            yield return new UnityEngine.WaitForSeconds(0.016f);
        }

        speedMultiplier = speedMultiplier / 2;
        PlayPinSound();
        for (int i = 75; i < 85; i++)
        {
            pinVector = pinVector * 0.8f;
            pinTransform.position = pinTransform.position - pinVector;
            float pinZ = pinTransform.eulerAngles.z + 3;
            UnityEngine.Vector3 pinAngle = pinTransform.eulerAngles;
            pinAngle.z = pinZ;
            pinTransform.eulerAngles = pinAngle;
            float ringZ = ringTransform.eulerAngles.z - 15;
            UnityEngine.Vector3 ringAngle = ringTransform.eulerAngles;
            ringAngle.z = ringZ;
            ringTransform.eulerAngles = ringAngle;
            yield return new UnityEngine.WaitForSeconds(0.016f);
        }

        for (int i = 85; i < 95; i++)
        {
            pinVector = pinVector + new UnityEngine.Vector3(-speedMultiplier * gravityDirectionY, speedMultiplier * gravityDirectionX, -0.001f * gravityDirectionZ);
            pinTransform.position = pinTransform.position + pinVector;
            float pinZ = pinTransform.eulerAngles.z - 1;
            UnityEngine.Vector3 pinAngle = pinTransform.eulerAngles;
            pinAngle.z = pinZ;
            pinTransform.eulerAngles = pinAngle;
            float ringZ = ringTransform.eulerAngles.z + 2;
            UnityEngine.Vector3 ringAngle = ringTransform.eulerAngles;
            ringAngle.z = ringZ;
            ringTransform.eulerAngles = ringAngle;
            yield return new UnityEngine.WaitForSeconds(0.016f);
        }

        for (int i = 95; i < 105; i++)
        {
            pinVector = pinVector * 0.5f;
            pinTransform.position = pinTransform.position + pinVector;
            float pinZ = pinTransform.eulerAngles.z + 1;
            UnityEngine.Vector3 pinAngle = pinTransform.eulerAngles;
            pinAngle.z = pinZ;
            pinTransform.eulerAngles = pinAngle;
            float ringZ = ringTransform.eulerAngles.z - 2;
            UnityEngine.Vector3 ringAngle = ringTransform.eulerAngles;
            ringAngle.z = ringZ;
            ringTransform.eulerAngles = ringAngle;
            yield return new UnityEngine.WaitForSeconds(0.016f);
        }
    }

    public virtual void CheckBackToGunSelection()
    {
        if (GUIControlSelectGun.guiTexture.HitTest(fingerPos))
        {
            UnityEngine.PlayerPrefs.SetString("LoadLevel","GunSelection3");
            audio.PlayOneShot(menuSound1);
            UnityEngine.Application.LoadLevel("Loading");
        }
    }

    /// <summary>
    /// Eases the ring over nine steps toward three degrees past the given angle, writing 0 to the
    /// ring's x and y angles on each step.
    /// </summary>
    public virtual System.Collections.IEnumerator BumpRing(float ringReturnAngle)
    {
        for (int i = 1; i < 10; i++)
        {
            float angle = (UnityEngine.Mathf.LerpAngle(ringTransform.eulerAngles.z, ringReturnAngle + 3, UnityEngine.Time.deltaTime * 12));
            ringTransform.eulerAngles = new UnityEngine.Vector3(0, 0, angle);
            yield return new UnityEngine.WaitForSeconds(0.016f);
        }
    }

    /// <summary>
    /// Swaps the body texture to the handle-off cell, starts moving the handle, and steps the
    /// handle texture through offsets 0 to 0.5 in steps of 0.125, one every 0.032 s.
    /// </summary>
    public virtual System.Collections.IEnumerator HandleFly()
    {
        audio.PlayOneShot(handleFly);
        gunBody.renderer.material.SetTextureOffset("_MainTex", new UnityEngine.Vector2(0.3f, 0));
        StartCoroutine(MoveHandle());
        for (int i = 0; i < 5; i++)
        {
            handle.renderer.material.SetTextureOffset("_MainTex", new UnityEngine.Vector2(i * 0.125f, 0));
            yield return new UnityEngine.WaitForSeconds(0.032f);
        }
    }

    /// <summary>
    /// Moves the handle 0.0625 left on each of 15 steps, 0.9375 world units in all, then starts the
    /// fuse.
    /// </summary>
    public virtual System.Collections.IEnumerator MoveHandle()
    {
        handleOn = false;
        for (int i = 0; i < 15; i++)
        {
            handleTransform.position = new UnityEngine.Vector3(handleTransform.position.x - 0.0625f, handleTransform.position.y, handleTransform.position.z);
            yield return new UnityEngine.WaitForSeconds(0.016f);
        }

        StartCoroutine(SetBombTimer());
    }

    public virtual System.Collections.IEnumerator SetBombTimer()
    {
        // Integer Random.Range excludes its upper bound, so the fuse is always 3 seconds.
        int waitTime = UnityEngine.Random.Range(3, 4);
        yield return new UnityEngine.WaitForSeconds(waitTime);
        // A shake may already have started Explode, so the fuse does not start it a second time.
        if (!exploded)
            StartCoroutine(Explode());
    }

    public virtual System.Collections.IEnumerator Explode()
    {
        // The flag is set before the first yield so that FixedUpdate and SetBombTimer cannot start
        // a second explosion.
        exploded = true;
        audio.PlayOneShot(explode);
        StartCoroutine(FlashOn());
        // Steps the body texture through four atlas cells, 0.032 s apart, for the blast.
        gunBody.renderer.material.SetTextureOffset("_MainTex", new UnityEngine.Vector2(0.6f, 0));
        yield return new UnityEngine.WaitForSeconds(0.032f);
        gunBody.renderer.material.SetTextureOffset("_MainTex", new UnityEngine.Vector2(0, -0.375f));
        yield return new UnityEngine.WaitForSeconds(0.032f);
        gunBody.renderer.material.SetTextureOffset("_MainTex", new UnityEngine.Vector2(0.3f, -0.375f));
        yield return new UnityEngine.WaitForSeconds(0.032f);
        gunBody.renderer.material.SetTextureOffset("_MainTex", new UnityEngine.Vector2(0.6f, -0.375f));
        yield return new UnityEngine.WaitForSeconds(0.032f);
        StartCoroutine(NewGrenadeTimer());
    }

    /// <summary>
    /// Two seconds after the blast, it resets the textures and parts, moves the grenade 0.5 left
    /// and fades the flash. It then slides the grenade back with growing speed (0.0004 per frame),
    /// eases it back with a decaying reverse step, resets the flags, and creeps it forward again.
    /// From exactly 0.5 behind, the first slide takes 50 frames and overshoots by about 0.01.
    /// </summary>
    public virtual System.Collections.IEnumerator NewGrenadeTimer()
    {
        UnityEngine.Transform grenadeTransform = gunBody.transform;
        // Read before the 2 s wait, when the grenade is still at its resting position.
        UnityEngine.Vector3 originalPosition = gunBody.transform.position;
        UnityEngine.Vector3 grenadeVector = UnityEngine.Vector3.zero;
        yield return new UnityEngine.WaitForSeconds(2);
        gunBody.renderer.material.SetTextureOffset("_MainTex", UnityEngine.Vector2.zero);
        grenadeTransform.position = grenadeTransform.position + new UnityEngine.Vector3(-0.5f, 0, 0);
        pinTransform.localPosition = originalPinPosition;
        pinTransform.eulerAngles = originalPinRotation;
        handleTransform.localPosition = originalHandlePosition;
        ringTransform.eulerAngles = originalRingRotation;
        handle.renderer.material.SetTextureOffset("_MainTex", UnityEngine.Vector2.zero);
        StartCoroutine(FlashOff());
        yield return new UnityEngine.WaitForSeconds(0.4f);
        while (grenadeTransform.position.x < originalPosition.x)
        {
            grenadeVector = grenadeVector + new UnityEngine.Vector3(0.0004f, 0, 0);
            grenadeTransform.position = grenadeTransform.position + grenadeVector;
            yield return new UnityEngine.WaitForSeconds(0.016f);
        }

        // The overshoot speed is halved, then scaled by 0.75 on each of 14 steps and subtracted,
        // pulling the grenade back about 0.03.
        grenadeVector = grenadeVector * 0.5f;
        for (int i = 1; i < 15; i++)
        {
            grenadeVector = grenadeVector * 0.75f;
            grenadeTransform.position = grenadeTransform.position - grenadeVector;
            yield return new UnityEngine.WaitForSeconds(0.016f);
        }

        // The flags are reset only after the recoil, so input during the slide-in cannot start a
        // new throw.
        slideCalc = slideReturnPosition;
        pinPulledOut = false;
        handleOn = true;
        exploded = false;
        pinDropped = false;
        shake = 0;
        while (grenadeTransform.position.x < originalPosition.x)
        {
            grenadeVector = grenadeVector + new UnityEngine.Vector3(0.0002f, 0, 0);
            grenadeTransform.position = grenadeTransform.position + grenadeVector;
            yield return new UnityEngine.WaitForSeconds(0.016f);
        }
    }

    /// <summary>
    /// Shows the flash quad and raises its tint alpha from 0 in steps of 0.1 while it stays below
    /// 0.6, about six steps, holding the GUI panel's alpha at 0.
    /// </summary>
    public virtual System.Collections.IEnumerator FlashOn()
    {
        flashScreen.renderer.material.SetColor("_TintColor", new UnityEngine.Color(0.5f, 0.5f, 0.5f, 0));
        flashScreen.active = true;
        for (float i = 0; i < 0.6f; i = i + 0.1f)
        {
            flashScreen.renderer.material.SetColor("_TintColor", new UnityEngine.Color(0.5f, 0.5f, 0.5f, i));
            int a = 0;
            UnityEngine.Color tempColor = guiPanel.color;
            tempColor.a = (a);
            guiPanel.color = tempColor;
            yield return new UnityEngine.WaitForSeconds(0.032f);
        }
    }

    /// <summary>
    /// Fades the flash alpha from 0.5 down by 0.025, about 20 steps, while the GUI panel's alpha
    /// rises as 0.5 minus the flash alpha. It then hides the flash quad.
    /// </summary>
    public virtual System.Collections.IEnumerator FlashOff()
    {
        flashScreen.renderer.material.SetColor("_TintColor", new UnityEngine.Color(0.5f, 0.5f, 0.5f, 0.5f));
        for (float i = 0.5f; i > 0; i = i - 0.025f)
        {
            flashScreen.renderer.material.SetColor("_TintColor", new UnityEngine.Color(0.5f, 0.5f, 0.5f, i));
            float a = UnityEngine.Mathf.Abs(0.5f - i);
            UnityEngine.Color tempColor = guiPanel.color;
            tempColor.a = (a);
            guiPanel.color = tempColor;
            yield return new UnityEngine.WaitForSeconds(0.032f);
        }

        flashScreen.active = false;
    }

    public virtual void SlideTouch()
    {
    }

    public virtual void Main()
    {
    }
}
