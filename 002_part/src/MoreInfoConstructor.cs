/*
 * Drives a vertical drag-to-scroll panel of GUIText blocks with inertia. Start places the title
 * and body texts, parents the second and third texts to this object, waits two frames, then starts
 * the MoreInfo coroutine. Each frame, Update sends held-button input to SlideTouch, ends the drag
 * on release, and while not dragging eases the text back inside its bounds and applies damped
 * velocity. scrollTouched, scrollOriginalPosition and scrollVelocity are shared between Update and
 * SlideTouch.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public partial class MoreInfoConstructor : MonoBehaviour
{
 public int lineLength = 400;
 private string[] words;
 private ArrayList wordsList;
 private string result = string.Empty;
 private Rect TextSize;
 public int numberOfLines = 1;
 public int numberOfLines2 = 1;
 public int numberOfLines3 = 1;
 private int random;
 public GameObject scrollUp;
 public GameObject scrollDown;
 public GameObject scrollingController;
 public bool scrollTouched;
 public float scrollTouchPosition;
 public float slideCalc;
 public float scrollOriginalPosition;
 public float scrollVelocity;
 public float scrollPositionLastFrame;
 public float scrollDamping = 0.7F;
 public float scrollingUpperBounds = 3;
 public float scrollingLowerBounds = -0.55F;
 public float fontLineHeight;
 public float paragraphSpacing;
 public float scrollingBoundsOffset = 0.93F;
 public int paragraphLength1; //contols amount of text on first paragraph
 public int paragraphLength2;
 public int textLeading = 14; //leading between lines
 public int scrollSpeed = 3;
 private int topFade = 265;
 private int bottomFade = 16;
 [System.NonSerialized]
 public static System.Object resetPosDown;
 public int resetPosUp;
 public int resetPos;
 private float MoreInfo1Y = 199f;
 public GameObject MoreInfo1;
 public GameObject MoreInfo2;
 public GameObject MoreInfo3;
 private float MoreInfo1Height = 14f;
 public int moreInfoNum;
 public GUIText GUITextMoreInfoTitle;
 public GUIText GUITextMoreInfo2;
 public GUIText GUITextMoreInfo3;
 private System.Object fingerPos;
 public float textPos;
 public float textSlideMultiplier = 1;
 public Font largeFont;
 public Font smallFont;
 public Font extraLargeFont;

 //objects/scripts used
 public GameObject Constructor;
 public EncyclopaediaConstructor mainControlScript;

 
 //standard Unity function used to initiate contained coroutines in order
 //at begining of scene execution
 public IEnumerator Start()
 {
  Screen.orientation = ScreenOrientation.LandscapeLeft;

  GUITextMoreInfoTitle.transform.localPosition = new Vector3(0.5F, 0.84F, 1.62F);
  this.transform.position = new Vector3(0.135F, 1, 2);
  GUITextMoreInfo2.transform.position = new Vector3(0.135F, 0, 2);
  GUITextMoreInfo3.transform.position = new Vector3(0.135F, 0, 2);

  scrollOriginalPosition = this.transform.position.y;

  // Once parented, the second and third texts follow this object's y moves, so scrolling moves all
  // three blocks together.
  GUITextMoreInfo2.transform.parent = this.transform;
  GUITextMoreInfo3.transform.parent = this.transform;

  textPos = this.transform.position.y;

  yield return null;
  yield return null;
  //fills in the first page
  StartCoroutine(MoreInfo());
 }


 //standard Unity function called every frame
 public void Update()
 {
  if(Input.GetMouseButton(0))
  {
   fingerPos = Input.mousePosition;
   SlideTouch();
  }

  if(Input.GetMouseButtonUp(0))
  {
   scrollTouched = false;
   // Storing the resting y on release lets the next drag start from where the text now sits.
   scrollOriginalPosition = this.transform.position.y;
  }

  textPos = this.transform.position.y;
  //Bounds Check for scrolling
  if(textPos < scrollingLowerBounds && scrollTouched == false)
  {
   Vector3 pos = this.transform.position;
   // Lerp with Time.deltaTime * 5 closes a fraction of the gap each frame, about 8% at 60 fps, so
   // the text eases back just past the lower bound instead of snapping.
   pos.y = Mathf.Lerp(textPos, scrollingLowerBounds + 0.04F, Time.deltaTime * 5);
   this.transform.position = pos;
  }
  if(textPos > scrollingUpperBounds && scrollTouched == false)
  {
   Vector3 pos = this.transform.position;
   pos.y = Mathf.Lerp(textPos, scrollingUpperBounds, Time.deltaTime * 5);
   this.transform.position = pos;
  }

  //scrolling velocity for content
  if(scrollTouched == false && scrollVelocity != 0)
  {
   Vector3 pos = this.transform.position;
   // Motion may overshoot either bound by up to 0.5; the bounds checks above then pull it back
   // once velocity dies down.
   pos.y = Mathf.Clamp(this.transform.position.y - scrollVelocity, scrollingLowerBounds - 0.5F, scrollingUpperBounds + 0.5F);
   this.transform.position = pos;
   // With damping 0.7, a velocity of 0.1 becomes 0.07, then 0.049 and so on. Zeroing it below
   // 0.00005 ends this branch.
   scrollVelocity *= scrollDamping;
   if(Mathf.Abs(scrollVelocity) < 0.00005F){scrollVelocity = 0;}
  }
 }

 //Standard pulic function used to process touches and move the body of the text
 //scrolling
 public void SlideTouch()
 {
  bool moreInfoToggle = true;

  // Drags move the text only while the main script reports moreInfoOn as true.
  if(mainControlScript.moreInfoOn == moreInfoToggle)
  {
   Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);
   RaycastHit hit;
   hit = new RaycastHit();
   // Only hits within 5 units on the collider named "ScrollingController" scroll the text.
   if(Physics.Raycast (ray, out hit, 5) && hit.collider.name == "ScrollingController")
   {
    // On the first frame of a drag, the touch point and the text's starting y are recorded. Later
    // frames measure from these.
    if(scrollTouched == false)
    {
     scrollTouched = true;
     scrollTouchPosition = hit.point.y;
     scrollOriginalPosition = this.transform.position.y;
    }
    // The finger's movement on the collider is scaled by 21. For example, a hit point 0.01 higher
    // puts the text 0.21 above its start y.
    slideCalc = scrollOriginalPosition + (hit.point.y - scrollTouchPosition) * 21;
    scrollPositionLastFrame = this.transform.position.y;
    Vector3 pos = this.transform.position;
    pos.y = Mathf.Clamp(slideCalc, scrollingLowerBounds - 0.5F, scrollingUpperBounds + 0.5F);
    this.transform.position = pos;
    // Velocity is the old y minus the new y, and Update subtracts it, so motion carries on in the
    // drag's direction after release.
    scrollVelocity = scrollPositionLastFrame - slideCalc;
   }
  }
 }

 public void resetText()
 {
  Vector2 offset = MoreInfo1.guiText.pixelOffset;
  // Only the vertical pixel offset is reset to resetPos. The horizontal offset is kept.
  offset.y = resetPos;
  MoreInfo1.guiText.pixelOffset = offset;
 }

 public void MoreInfoClear()
 {
  this.guiText.text = " ";
  GUITextMoreInfo2.guiText.text = " ";
  GUITextMoreInfo3.guiText.text = " ";
  GUITextMoreInfoTitle.guiText.text = " ";
 }

 public void cleanUp()
 {
  GUITextMoreInfoTitle.guiText.alignment = TextAlignment.Center;
  // Each body text's current content is passed to its own formatter.
  FormatString(this.guiText.text);
  FormatString2(GUITextMoreInfo2.guiText.text);
  FormatString3(GUITextMoreInfo3.guiText.text);
 }
}
