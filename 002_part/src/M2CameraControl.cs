/*
 * Moves this object each frame by the touch joystick's position and clamps it to a small box of
 * positions. The step is scaled by speed, frame time and a direction sign saved in player
 * preferences. The zoom flag, set through SetZoom, chooses the bounds and whether the joystick GUI
 * is shown. Silenced or knifeActive narrows the x range and pins y.
 */
using System;

[Serializable]
public class M2CameraControl : UnityEngine.MonoBehaviour {
 public UnityEngine.GameObject @object;
 public float speed; 
 public bool silenced; 
 public bool knifeActive;
 public bool canNavigate;
 public int slowMoFactor; 

 public UnityEngine.Transform cameraTransform;
 public bool zoomedIn;
 public bool zoomedOut;
 public float thumbstickDirection;
 public float cameraX;
 public Joystick moveTouchPad;

 public M2CameraControl () {
  this.speed = 4;
  this.slowMoFactor = 1;
 }

 public virtual System.Collections.IEnumerator Start () {
  this.cameraTransform = (UnityEngine.Transform)this.GetComponent(typeof(UnityEngine.Transform));
  // Defaults to 1 when nothing is stored; Update multiplies every movement by it, so a stored -1
  // would invert the controls.
  this.thumbstickDirection = UnityEngine.PlayerPrefs.GetFloat("thumbstickDirection", 1);

  // Yields one frame, so the joystick GUI is hidden only on the frame after Start begins.
  yield return null;
  this.moveTouchPad.StartCoroutine_Auto(this.moveTouchPad.HideGUI()) ;
 }

 public virtual void Update () {
  if (this.zoomedIn) {
   UnityEngine.Vector3 direction = this.cameraTransform.TransformDirection(new UnityEngine.Vector3(this.moveTouchPad.position.x, this.moveTouchPad.position.y, 0));
   UnityEngine.Vector2 magnitude = new UnityEngine.Vector2(UnityEngine.Mathf.Abs(this.moveTouchPad.position.x), UnityEngine.Mathf.Abs(this.moveTouchPad.position.y));
   // The raw direction is scaled again by the larger absolute axis. For example, joystick (0.3,
   // -0.8) with speed 4 gives direction times 3.2 times deltaTime.
   UnityEngine.Vector3 movement = direction * this.speed * (magnitude.x <= magnitude.y ? magnitude.y : magnitude.x) * UnityEngine.Time.deltaTime;
   this.transform.position += movement * this.thumbstickDirection;
   if (this.silenced || this.knifeActive) {
    UnityEngine.Vector3 position = this.transform.position;
    position.x = UnityEngine.Mathf.Clamp(this.transform.position.x, -0.25f, 0.35f);
    this.transform.position = position;

    position = this.transform.position;
    // Vertical movement is discarded here: y is overwritten after the clamp on x.
    position.y = 0.3999996f;
    this.transform.position = position;
   } else {
    UnityEngine.Vector3 position = this.transform.position;
    position.x = UnityEngine.Mathf.Clamp(this.transform.position.x, -0.268468f, 0.231532f);
    this.transform.position = position;

    float clampedY = UnityEngine.Mathf.Clamp(this.transform.position.y, 0.3f, 0.432f);
    position = this.transform.position;
    position.y = clampedY;
    this.transform.position = position;
   }
  } else {
   // When not zoomed in, the object moves only while silenced or knifeActive; otherwise Update
   // leaves its position unchanged.
   if (this.silenced || this.knifeActive) {
    UnityEngine.Vector3 direction = this.cameraTransform.TransformDirection(new UnityEngine.Vector3(this.moveTouchPad.position.x, this.moveTouchPad.position.y, 0));
    UnityEngine.Vector2 magnitude = new UnityEngine.Vector2(UnityEngine.Mathf.Abs(this.moveTouchPad.position.x), UnityEngine.Mathf.Abs(this.moveTouchPad.position.y));
    UnityEngine.Vector3 movement = direction * this.speed * ((magnitude.x) <= (magnitude.y) ? (magnitude.y) : (magnitude.x)) * UnityEngine.Time.deltaTime;
    this.transform.position += movement * this.thumbstickDirection;

    UnityEngine.Vector3 position = this.transform.position;
    position.x = UnityEngine.Mathf.Clamp(this.transform.position.x, -0.08f, 0.14f);
    this.transform.position = position;

    position = this.transform.position;
    position.y = 0.3999996f;
    this.transform.position = position;
   }
  }
 }

 /// <summary>
 /// Zooming in flashes the joystick GUI and zooming out hides it, so it is visible only while
 /// zoomed.
 /// </summary>
 public virtual void SetZoom (bool i) {
  this.zoomedIn = i;

  if (this.zoomedIn) {
   this.moveTouchPad.StartCoroutine_Auto(this.moveTouchPad.FlashGUI()); 
  }
  else {
   this.moveTouchPad.StartCoroutine_Auto(this.moveTouchPad.HideGUI()) ;
  }
 }

 public virtual void SetNavigate (bool canMove) {
  this.canNavigate = canMove;
 }

 public virtual void Main () {
 }

}
