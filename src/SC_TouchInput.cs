/*
 * Turns one-finger touches into dragging objects and swiping the camera, and a second finger into
 * a Use message. At touch start, a raycast picks either an Object, which gets Click and starts a
 * drag, or an Interact object, which gets Interact. While the finger moves, a layer-8 raycast
 * moves touchPosition to Surface hits, and on release the dragged object gets Drop. Without a
 * drag, a horizontal swipe changes the camera place within 1 to 3. During a drag, a finger near a
 * screen edge steps the place, at most once per second.
 */
using UnityEngine;
using System.Collections;

public class SC_TouchInput : MonoBehaviour {

    private GameObject mainCamera;
    private GameObject SideViewHelp;
    /// <summary>
    /// Cleared on a touch's first checked Moved frame and set again one second later by
    /// RestoreSwipe.
    /// </summary>
    private bool canSwipe = true;
    /// <summary>
    /// Camera place index, kept within 1 to 3 and sent to the camera animator's Place parameter.
    /// </summary>
    private int currentPlace = 2;
    /// <summary>
    /// Screen position where the current touch began; swipes are measured from here.
    /// </summary>
    private Vector2 tap_1 = Vector2.zero;
    /// <summary>
    /// Hit from the last touch start. It is kept across frames so that Moved, Ended and the second
    /// finger act on the same object.
    /// </summary>
    private RaycastHit objectInTouch;
    /// <summary>
    /// Public target point for the current drag, held at dragHeight.
    /// </summary>
    public Vector3 touchPosition = Vector3.zero;
    private bool onMoving;
    private float dragHeight;
    /// <summary>
    /// Horizontal swipe in viewport units, where the full screen width is 1; reset at each touch
    /// start.
    /// </summary>
    private float swipeMagnitude;
    public GameObject moveHud;

    void Start () {
        mainCamera = GameObject.Find("Main Camera");
        SideViewHelp = GameObject.Find("UI_SideViews");
        moveHud.SetActive(false); //Lo habilitan los objetos que quieran el hud.
    }

	void Update () {
        #region MageLoadSideView
        if (onMoving) {
            SideViewHelp.SetActive(true);
            // The HUD follows the target at a fixed height of 3.2 and covers half the remaining
            // distance each frame: 4 units away becomes 2, then 1.
            Vector3 hudPosition = new Vector3(touchPosition.x, 3.2f, touchPosition.z);
            moveHud.transform.position = Vector3.Lerp(moveHud.transform.position, hudPosition, 0.5f);
        } else {
            SideViewHelp.SetActive(false);
            moveHud.GetComponent<LineRenderer>().SetPosition(1, new Vector3(0, 0, 0));
        }
        #endregion

        if (Input.touchCount > 0) {
            switch(Input.GetTouch(0).phase) {
                case TouchPhase.Began:
                    swipeMagnitude = 0;
                    tap_1 = Input.GetTouch(0).position;
                    Ray ray = mainCamera.GetComponent<Camera>().ScreenPointToRay(new Vector3(tap_1.x, tap_1.y, 0));
                    if(Physics.Raycast(ray, out objectInTouch)) {
                        // The tag picks the behaviour: Object starts a drag, while Interact only
                        // gets the message.
                        if (objectInTouch.transform.tag.Equals("Object")) {
                            onMoving = true;
                            touchPosition = objectInTouch.transform.position;
                            if (objectInTouch.transform.GetComponent<DragHeight>() != null) {
                                if (objectInTouch.transform.GetComponent<DragHeight>().withMoveHud) {
                                    moveHud.SetActive(true);
                                    moveHud.GetComponent<Animator>().SetTrigger("FadeIn");
                                    moveHud.transform.position = new Vector3(touchPosition.x, 3.2f, touchPosition.z);
                                    moveHud.GetComponent<LineRenderer>().SetPosition(1, new Vector3(0, 0.5f, 0));
                                }
                            }
                            // By default the object is lifted 0.1 above its position; a DragHeight
                            // component replaces that offset. For example, y 1.0 with dragHeight
                            // 0.5 holds the object at 1.5.
                            dragHeight = touchPosition.y + 0.1f;
                            if (objectInTouch.transform.GetComponent<DragHeight>() != null) {
                                dragHeight = touchPosition.y + objectInTouch.transform.GetComponent<DragHeight>().dragHeight;
                            }
                            touchPosition = new Vector3(touchPosition.x, dragHeight, touchPosition.z);
                            // Sent by name, so the receiver's method can be private, as in
                            // SC_CurePackControl.
                            objectInTouch.transform.SendMessage("Click");
                        } else if (objectInTouch.transform.tag.Equals("Interact")) {
                            objectInTouch.transform.SendMessage("Interact");
                        }
                    }
                    break;
                case TouchPhase.Moved:
                    Vector2 start = mainCamera.GetComponent<Camera>().ScreenToViewportPoint(tap_1);
                    Vector2 end = mainCamera.GetComponent<Camera>().ScreenToViewportPoint(Input.GetTouch(0).position);
                    // Positive when the finger moved right; a swipe across the full width gives
                    // about 1.
                    swipeMagnitude = end.x - start.x;
                    if (canSwipe) {
                        // While dragging, a finger past 85% of the width raises the place by one
                        // and a finger before 15% lowers it. Place is written even when no step
                        // happens.
                        if (onMoving && end.x > 0.85f && currentPlace < 3) {
                            currentPlace++;
                        } else if (onMoving && end.x < 0.15f && currentPlace > 1) {
                            currentPlace--;
                        }
                        mainCamera.GetComponent<Animator>().SetInteger("Place", currentPlace);
                        // This also runs when no drag is active, so a plain swipe blocks edge
                        // stepping for the next second.
                        canSwipe = false;
                        StartCoroutine(RestoreSwipe());
                    }
                    ray = mainCamera.GetComponent<Camera>().ScreenPointToRay(new Vector3(Input.GetTouch(0).position.x, Input.GetTouch(0).position.y, 0));
                    RaycastHit hit;
                    // Only layer 8 is tested, up to 100 units away. Only Surface hits move the
                    // target, and the height stays at dragHeight.
                    int mask = (1 << 8);
                    if(Physics.Raycast(ray, out hit, 100, mask)) {
                        if (onMoving && hit.transform.tag.Equals("Surface")) {
                            touchPosition = new Vector3(hit.point.x, dragHeight, hit.point.z);
                        }
                    }
                    break;
                case TouchPhase.Ended:
                    if (!onMoving) {
                        // A swipe must cover more than 20% of the width. Moving right lowers the
                        // place and moving left raises it, the opposite of edge stepping during a
                        // drag.
                        if (Mathf.Abs(swipeMagnitude) > 0.2f) {
                            if (swipeMagnitude > 0 && currentPlace > 1) {
                                currentPlace--;
                            } else if (swipeMagnitude < 0 && currentPlace < 3) {
                                currentPlace++;
                            }
                            mainCamera.GetComponent<Animator>().SetInteger("Place", currentPlace);
                        }
                    }

                    if (onMoving) {
                        if (objectInTouch.transform.GetComponent<DragHeight>() != null) {
                            if (objectInTouch.transform.GetComponent<DragHeight>().withMoveHud) {
                                moveHud.GetComponent<LineRenderer>().SetPosition(1, new Vector3(0, 0, 0));
                                moveHud.GetComponent<Animator>().SetTrigger("FadeOut");
                                // After a one-second fade, HideMoveHud deactivates the HUD only if
                                // no new drag has started in the meantime.
                                StartCoroutine(HideMoveHud());
                            }
                        }
                        moveHud.GetComponent<LineRenderer>().SetPosition(1, new Vector3(0, 0, 0));
                        // Drop goes to the object hit at touch start, the same one that received
                        // Click.
                        objectInTouch.transform.SendMessage("Drop");
                        onMoving = false;
                    }
                    break;
            }
        }

        if (Input.touchCount > 1) {
            // Only the second finger's start is handled; its movement and release are ignored.
            switch (Input.GetTouch(1).phase) {
                case TouchPhase.Began:
                    // A second finger sends Use to the last touched object, if the first finger hit one.
                    if (objectInTouch.transform != null && objectInTouch.transform.GetComponent<AmmoHolder>() != null) {
                        objectInTouch.transform.SendMessage("Use");
                    }
                break;
            }
        }
    }

    public IEnumerator RestoreSwipe() {
        // Edge stepping is allowed again once this one-second wait ends.
        yield return new WaitForSeconds(1f);
        canSwipe = true;
    }

    public IEnumerator HideMoveHud() {
        yield return new WaitForSeconds(1f);
        if (!onMoving) {
            moveHud.SetActive(false);
        }
    }
}
