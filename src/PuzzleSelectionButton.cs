/*
 * A puzzle tile in the scrolling menu. A press only registers the tile with `TouchManagerMenu` as
 * the active button, and a release only clears the pressed flags. `TouchManagerMenu` decides on
 * release whether the press was a tap and, if so, calls `deactivate(true)`. That pulses the tile
 * and then runs `selectPuzzle`, which opens the puzzle or, for a locked tile, the purchase panel.
 * A drag that moves the camera instead makes `TouchManagerMenu` call `deactivate(false)` and
 * `setInactive`.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class PuzzleSelectionButton : ButtonBase
{
    public int puzzleID;
    public GameObject lockIcon;
    public TouchManagerMenu touchManagerMenu;
    public Vector3 defaultScale;

    public bool isActive;
    public bool isReady;

    Vector3 inputPos;

    void Start()
    {
        callback = new onUpEvent(selectPuzzle);
        // The global unlock flag overrides the lock set in the inspector.
        if (BundleSettings.unlocked)
        {
            isLocked = false;
        }
        defaultScale = transform.localScale;
        lockIcon.SetActive(isLocked);
    }

    public void unlock()
    {
        isLocked = false;
        lockIcon.SetActive(isLocked);
    }

    public void selectPuzzle()
    {
        if (!isLocked) {
            touchManagerMenu.lockMenu();
            UI.selectPuzzle(puzzleID);
        }
        else
            UI.openIAPPanel();
    }

    public override void OnPointerDown(PointerEventData eventData)
    {
        // Gated by `isReady`, which `TouchManagerMenu.enableMenu` sets, not by `enable` and
        // `finished` as in the base class.
        if (isReady && !mouseIsDown)
        {
            activate();
            exitButton = false;
            mouseIsDown = true;
            finished = false;
            UI.pressUIElement = true;
        }
    }

    public override void OnPointerUp(PointerEventData eventData)
    {
        // TouchManagerMenu decides on release whether the press was a tap, so a drag or flick
        // that cancelled the press does not open the tile here.
        mouseIsDown = false;
        UI.pressUIElement = false;
    }

    public override void activate()
    {
        // Only the tile whose `puzzleID` equals `UI.lastMenuObject`, the array index of the tile
        // `TouchManagerMenu` last centred, reacts.
        if (puzzleID == UI.lastMenuObject)
        {
            killTweens();
            isActive = true;
            inputPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            touchManagerMenu.setActiveButton(this);
        }
    }

    public override void deactivate(bool setCallback)
    {
        killTweens();

        // A zero-length tween snaps the tile back to `defaultScale`; its completion carries out
        // the selection.
        LeanTween.scale(gameObject, defaultScale, 0f).setEase(LeanTweenType.easeOutCubic).setOnComplete(() =>
        {
            if (setCallback)
            {
                // The home button is hidden and disabled so it cannot be used while the puzzle
                // opens.
                UI.instance.homeButton.setVisibility(false);
                UI.instance.homeButton.setEnable(false);
                LeanTween.cancel(Camera.main.gameObject);
                // The 0.16s delay matches the pulse below: grow each axis by 0.1 in 0.08s, then
                // shrink back in 0.08s, for example 1 to 1.1 to 1.
                LeanTween.delayedCall(0.16f, selectPuzzle);
                Vector3 orgScale = transform.localScale;
                LeanTween.scale(gameObject, new Vector3(orgScale.x+0.1f,orgScale.y+ 0.1f,orgScale.z+ 0.1f), 0.08f).setEase(LeanTweenType.easeOutCubic);
                LeanTween.scale(gameObject, orgScale, 0.08f).setDelay(0.08f);
                finished = true;
                isActive = false;
                SoundFX.playSound("buttonUp", "SFX");
            }
        });
    }

    public void setInactive()
    {
        // Called by `TouchManagerMenu` when a drag cancels the press, so the tile is free for the
        // next press.
        isActive = false;
        finished = true;
    }
}
