using UnityEngine;
using System.Linq;

/// <summary>
/// Drags the menu camera across the puzzle tiles and snaps it to a tile on release; a short tap on
/// the centred tile opens it. Input is ignored while enable is false or the purchase panel is
/// showing.
/// </summary>
public class TouchManagerMenu : MonoBehaviour
{
    public Camera targetCamera; // The camera to animate
    public bool clamped; // Should we clamp the camera?
    public Vector2 border; // The minimum and maximum distance from center the camera can drag to
    public static bool touchBegan = false;
    private Touch touch; // The active touch
    private Vector3 previousTouchPosition; // Used for calculating the next step of the camera based on the amount the touch has moved
    private Vector3 startClickPos; // Start position of a user input click
    private float maxSpeed; // The max speed the camera has
    private float xDistance; // Used for calculating the position to lerp to
    private float yDistance; // Used for calculating the position to lerp to
    private float xMirrorPosition; // Used for calculating the position to lerp to
    private float yMirrorPosition; // Used for calculating the position to lerp to
    private Vector3 firstTouchPosition; // The first touch position received. This is used for calculations of distance of camera to the first touch
    private float initialOrthographicSize; // The initial orthographic size of the camera

    private Vector2 yClamp;
    private Vector2 xClamp;

    private float difference;
    private bool moveBack;

    public PuzzleSelectionButton[] puzzles;

    private bool mouseIsDown;
    private bool isClick; // input was a click

    private float touchDist;
    private Vector3 startTouchPos; // input start position

    [Range(0f, 30f)] public float speed = 5f; // The speed that the camera transitions to the target position.
    public float releaseFactor = 6f;
    [HideInInspector]
    public int activeObject;
    public bool scrollVertical = true;
    public bool scrollHorizontal = true;
    private float startTouchTime;

    private Vector3 currentTouchPosition = Vector3.zero; // The current user input position
    private Vector3 offset = Vector3.zero; // Used for camera constraint calculations
    private Vector3 targetCameraPosition = Vector3.zero; // The target position of the camera.
    private string hDir = string.Empty;
    private string vDir = string.Empty;

    public PuzzleSelectionButton activeButton;

    public static bool enable;

    public static TouchManagerMenu instance;

    private float startCamPos;

    private Vector3 lastCamPos;

    void Start()
    {
        touchBegan = false;
        targetCamera = Camera.main;
        maxSpeed = this.speed;
        initialOrthographicSize = targetCamera.orthographicSize;
        instance = this;
    }

    /// <summary>
    /// Sets the static flag and every tile's isReady, which PuzzleSelectionButton checks before
    /// reacting to a press. instance is only set in Start, so this needs Start to have run.
    /// </summary>
    public static void enableMenu(bool enabled)
    {
        enable = enabled;
        for (int i = 0; i < instance.puzzles.Length; i++)
        {
            PuzzleSelectionButton button = instance.puzzles[i];
            button.isReady = enabled;
        }
    }

    /// <summary>
    /// Stops any snap tween so the camera stays put while a puzzle opens.
    /// </summary>
    public void lockMenu()
    {
        enable = false;
        LeanTween.cancel(targetCamera.gameObject);
        Vector3 pos = targetCamera.transform.position;
        pos.z = targetCamera.transform.position.z;
        targetCamera.transform.position = pos;
    }

    void Update()
    {
        if (enable == false || UI.state == UI.State.iap)
            return;

        if (!Application.isMobilePlatform)
        {
            // The right and left mouse buttons both start a drag, and releasing either one ends
            // it.
            if (Input.GetMouseButtonDown(1))
            {
                TouchBegan(Input.mousePosition);
            }
            if (Input.GetMouseButtonDown(0))
            {
                TouchBegan(Input.mousePosition);
            }

            else if (Input.GetMouseButtonUp(0) || Input.GetMouseButtonUp(1))
            {
                // Only ends a drag that began here, so a button-up without a matching press does
                // not snap the camera.
                if (touchBegan)
                    TouchRelease();
            }
            if (touchBegan)
            {
                TouchMoved(Input.mousePosition);
            }
        }
        else
        {
            // Only the first finger is read; the Stationary and Canceled phases do nothing.
            OnScreenTouch();
        }
    }

    void OnScreenTouch()
    {
        if (Input.touchCount <= 0)
            return;

        Touch touch1 = Input.GetTouch(0);

        if (touch1.phase == TouchPhase.Began)
        {
            TouchBegan(touch1.position);
        }
        else if (touch1.phase == TouchPhase.Moved)
        {
            TouchMoved(touch1.position);
        }
        else if (touch1.phase == TouchPhase.Ended)
        {
            TouchRelease();
        }
    }

    void LateUpdate()
    {
        if (enable == false)
            return;

        // Bounds are fixed at ±500 vertically and ±500 × aspect horizontally. For example, aspect
        // 1.6 gives x in [-800, 800].
        difference = 500f;
        // Apply movement constraints
        if (difference > 0f)
        {
            xClamp.x = -difference * targetCamera.aspect;
            xClamp.y = difference * targetCamera.aspect;
            yClamp.x = -difference;
            yClamp.y = difference;
        }
        else
        {
            xClamp.x = difference * targetCamera.aspect;
            xClamp.y = -difference * targetCamera.aspect;
            yClamp.x = difference;
            yClamp.y = -difference;
        }

        // The camera follows input only while pressed; after release, the tween started in
        // inputEnd moves it.
        if (mouseIsDown == true)
            LerpToTouchPosition();
    }

    // Set the initial touch point's start position
    private Vector3 setTouchPoint(Vector3 screenTouchPosition)
    {
        // For an orthographic camera the depth passed in does not change x or y; it only sets the
        // depth of the returned point.
        Vector3 v = new Vector3(screenTouchPosition.x, screenTouchPosition.y, -targetCamera.transform.position.z * 2);

        Vector3 world = targetCamera.ScreenToWorldPoint(v);
        return world;
    }

    public void setActiveButton(PuzzleSelectionButton btn)
    {
        activeButton = btn;
    }

    // Set the touch point's start position
    private void TouchBegan(Vector3 screenTouchPosition)
    {
        // Tiles sit every 15.5 units (see inputEnd). A press counts as a possible tap only when
        // the camera is within 1 unit of a tile position. For example, x = 31.3 gives a remainder
        // of 0.3.
        if (targetCamera.transform.position.x % 15.5f < 1f || targetCamera.transform.position.x % 15.5f > 14.5f)
        {
            isClick = true;
        }
        // Cancels the snap tween so the drag takes over from where the camera is now.
        LeanTween.cancel(this.targetCamera.gameObject);
        mouseIsDown = true;
        startTouchTime = Time.time;

        startTouchPos = Utils.GetWorldPositionOnPlane(Input.mousePosition, transform.position.z);

        startClickPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        touchDist = 0f;


        touchBegan = true;
        moveBack = false;
        speed = maxSpeed;
        targetCameraPosition = this.targetCamera.transform.position;
        lastCamPos = this.targetCamera.transform.position;
        startCamPos = targetCamera.transform.position.x;
        previousTouchPosition = setTouchPoint(screenTouchPosition);
        firstTouchPosition = setTouchPoint(screenTouchPosition);
        currentTouchPosition = setTouchPoint(screenTouchPosition);
        // LerpToTouchPosition subtracts this offset, so the camera moves opposite to the finger.
        offset = currentTouchPosition - targetCameraPosition;
    }

    // Fire updates to where the touch is moved to if necessary (this assumes the user touched within the designated zone where swiping the camera about is allowed).
    private void TouchMoved(Vector3 screenTouchPosition)
    {
        touchDist = Utils.GetWorldPositionOnPlane(Input.mousePosition, transform.position.z).x - startTouchPos.x;
        previousTouchPosition = currentTouchPosition;
        currentTouchPosition = setTouchPoint(screenTouchPosition);
        Vector3 currentInput = Utils.GetWorldPositionOnPlane(Input.mousePosition, transform.position.z);

        if (activeButton)
        {
            // Once the camera has moved more than 2 units since the press, the pressed tile is
            // released without opening.
            if (Mathf.Abs(targetCamera.transform.position.x - startCamPos) > 2f)
            {
                activeButton.deactivate(false);
                activeButton.setInactive();
                activeButton = null;
                isClick = false;
            }
        }
    }

    // Used to execute last bits of tween based upon where the initial touch was and where the release is.
    private void TouchRelease()
    {
        if (isClick)
        {
            // A tap needs less than 0.4 world units of horizontal pointer travel. The hit tile
            // must also be the centred one, and no camera tween may be running.
            if (Mathf.Abs(Camera.main.ScreenToWorldPoint(Input.mousePosition).x - startClickPos.x) < 0.4f)
            {
                Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                RaycastHit2D hit = Physics2D.GetRayIntersection(ray, Mathf.Infinity);

                if (hit && !LeanTween.isTweening(Camera.main.gameObject) && hit.collider.GetComponent<PuzzleSelectionButton>() && hit.collider.GetComponent<PuzzleSelectionButton>().puzzleID == activeObject)
                {
                    hit.collider.GetComponent<PuzzleSelectionButton>().deactivate(true);
                }
            }
        }
        isClick = false;
        mouseIsDown = false;
        speed = maxSpeed / 2f;

        // Calculate the additional amount to add onto the last touch position based on the touch phase and the speed of the touch.
        float xDist = Mathf.Abs(currentTouchPosition.x - previousTouchPosition.x);
        if (hDir == "right")
        {
            xDist = -xDist;
        }
        float yDist = Mathf.Abs(currentTouchPosition.y - previousTouchPosition.y);
        if (vDir == "bottom")
        {
            yDist = -yDist;
        }
        currentTouchPosition.x += xDist * releaseFactor;
        currentTouchPosition.y += yDist * releaseFactor;

        if (Vector2.Distance(currentTouchPosition, previousTouchPosition) == 0f)
        {
            speed = 0;
            offset.x = offset.y = 0f;
        }
        touchBegan = false;
        // Snaps only while the menu is enabled.
        if (enable == true)
            inputEnd();
    }

    /// <summary>
    /// Picks the tile to snap to, stores it in UI, and tweens the camera there along x.
    /// </summary>
    private void inputEnd()
    {
        bool scrollLeft = false;
        bool scrollRight = false;
        LeanTween.cancel(targetCamera.gameObject);
        float last = -1f;
        float minDif = -1f;
        for (int i = 0; i < puzzles.Length; i++)
        {
            last = Mathf.Abs(targetCamera.transform.position.x - puzzles[i].transform.position.x);
            if (last < minDif || minDif == -1f)
            {
                activeObject = i;
            }
            minDif = last;
        }
        // The snap target is puzzleID × 15.5, so ID 2 gives x = 31. UI keeps it so the menu can
        // return to the same tile.
        UI.lastMenuPosition = puzzles[activeObject].GetComponent<PuzzleSelectionButton>().puzzleID * 15.5f;
        UI.lastMenuObject = activeObject;
        // A flick shorter than 0.25 s and longer than 0.6 units moves one tile further, never past
        // the first or last tile. A negative touchDist (swipe left) goes to the next index.
        if (Time.time - startTouchTime < 0.25f)
        {
            if (touchDist < -0.6f && activeObject != puzzles.Length - 1)
            {
                scrollLeft = true;
                if (activeObject == puzzles.Length - 1) activeObject--;
                activeObject++;
                UI.lastMenuPosition = puzzles[activeObject].GetComponent<PuzzleSelectionButton>().puzzleID * 15.5f;
                UI.lastMenuObject = activeObject;
                if (activeButton)
                {
                    activeButton.deactivate(false);
                    activeButton.setInactive();
                    activeButton = null;
                }
            }
            if (touchDist > 0.6f && activeObject != 0)
            {
                scrollRight = true;
                if (activeObject == 0) activeObject++;
                activeObject--;
                UI.lastMenuPosition = puzzles[activeObject].GetComponent<PuzzleSelectionButton>().puzzleID * 15.5f;
                UI.lastMenuObject = activeObject;
                if (activeButton)
                {
                    activeButton.deactivate(false);
                    activeButton.setInactive();
                    activeButton = null;
                }
            }
        }
        // Flick snaps take 0.3 s; plain releases take 0.45 s.
        if (scrollLeft)
        {
            LeanTween.moveX(targetCamera.gameObject, UI.lastMenuPosition, 0.3f).setEase(LeanTweenType.easeOutCubic);
        }
        else if (scrollRight)
        {
            LeanTween.moveX(targetCamera.gameObject, UI.lastMenuPosition, 0.3f).setEase(LeanTweenType.easeOutCubic);
        }
        else
        {
            LeanTween.moveX(targetCamera.gameObject, UI.lastMenuPosition, 0.450f).setEase(LeanTweenType.easeOutCubic);
        }
    }

    // Apply camera movements
    private void LerpToTouchPosition()
    {
        // Moves toward firstTouch − (offset + drag), mirroring the drag. Each frame covers speed ×
        // smoothDeltaTime of the gap; while pressed that is 15, so at 60 fps about a quarter of
        // the gap per frame.
        targetCameraPosition = this.targetCamera.transform.position;
        xDistance = currentTouchPosition.x - firstTouchPosition.x;
        yDistance = currentTouchPosition.y - firstTouchPosition.y;
        xMirrorPosition = firstTouchPosition.x - (offset.x + xDistance);
        yMirrorPosition = firstTouchPosition.y - (offset.y + yDistance);

        float speedToUse = speed;
        if (touchBegan)
            speedToUse = 15f;
        targetCameraPosition.x = Mathf.Lerp(targetCameraPosition.x, xMirrorPosition, speedToUse * Time.smoothDeltaTime);
        targetCameraPosition.y = Mathf.Lerp(targetCameraPosition.y, yMirrorPosition, speedToUse * Time.smoothDeltaTime);
        targetCameraPosition.x = Mathf.Clamp(targetCameraPosition.x, xClamp.x, xClamp.y);
        targetCameraPosition.y = Mathf.Clamp(targetCameraPosition.y, yClamp.x, yClamp.y);

        // Constrain user input to borders
        if (this.clamped)
        {
            // On reaching a bound, the drag is re-anchored, so moving back away from the edge
            // responds at once instead of first undoing the overshoot.
            if (targetCameraPosition.x == xClamp.x || targetCameraPosition.x == xClamp.y)
            {
                firstTouchPosition.x = currentTouchPosition.x;
                offset.x = currentTouchPosition.x - targetCameraPosition.x;
            }
            if (targetCameraPosition.y == yClamp.x || targetCameraPosition.y == yClamp.y)
            {
                firstTouchPosition.y = currentTouchPosition.y;
                offset.y = currentTouchPosition.y - targetCameraPosition.y;
            }
        }

        // A locked axis keeps the camera's current coordinate.
        float clampx = targetCameraPosition.x;
        float clampy = targetCameraPosition.y;

        // Are we allowed to move on a certain axis?
        if (!scrollHorizontal)
            clampx = targetCamera.transform.position.x;
        if (!scrollVertical)
            clampy = targetCamera.transform.position.y;

        // Update our camera position now
        Vector3 pos = new Vector3(clampx, clampy, this.targetCamera.transform.position.z);
        this.targetCamera.transform.position = pos;
        this.lastCamPos = this.targetCamera.transform.position;

    }

    // reset the menu buttons to normal state
    public static void activateButtons()
    {
        // Returns every tile to its idle, enabled state.
        for (int i = 0; i < instance.puzzles.Length; i++)
        {
            PuzzleSelectionButton button = instance.puzzles[i];
            button.reset();
        }
    }

    public static void unlockButtons()
    {
        for (int i = 0; i < instance.puzzles.Length; i++)
        {
            PuzzleSelectionButton button = instance.puzzles[i];
            button.unlock();
        }
    }
}
