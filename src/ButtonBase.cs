/*
 * Turns pointer presses into a press-and-release animation and one callback per tap. A press
 * scales the outline and face up and shrinks the icon, and a release scales them back. When the
 * icon's release tween completes, `setCallBack` runs `callback`. Leaving the button while it is
 * held undoes the press with no callback. The static `UI.pressUIElement` is true while any button
 * is held. After a callback fires, `enable` stays false until `setEnable(true)`,
 * `setVisibility(true)` or `reset` is called.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ButtonBase : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerExitHandler {

    public delegate void onUpEvent();
    /// <summary>
    /// Subclasses assign this in Awake or Start; only `setCallBack` invokes it.
    /// </summary>
    public onUpEvent callback;
    [HideInInspector] public bool unlocked = true;
    [HideInInspector] public bool enable = true;
    public GameObject outline;
    public GameObject face;
    public GameObject icon;
    public GameObject shadow;

    /// <summary>
    /// False from a press until its callback or exit, which blocks a second OnPointerDown
    /// meanwhile.
    /// </summary>
    protected bool finished = true;
    public bool isLevelButton;

    public bool isLocked;
    public string bundleName;

    /// <summary>
    /// Set when a press is abandoned, so `setCallBack` does nothing until the next press clears it.
    /// </summary>
    protected bool exitButton;
    public bool mouseIsDown;
    public virtual void OnPointerDown(PointerEventData eventData)
    {
        // All three must hold: no press in progress, the previous one finished, and the button
        // enabled.
        if (!mouseIsDown && finished && enable)
        {
            activate();
            exitButton = false;
            mouseIsDown = true;
            finished = false;
            UI.pressUIElement = true;
        }
    }

    public virtual void OnPointerExit(PointerEventData eventData)
    {
        if (mouseIsDown)
        {
            // Exiting restores the scales without a callback and re-enables the button, so it can
            // be pressed again at once.
            deactivate(false);
            exitButton = true;
            mouseIsDown = false;
            finished = true;
            setEnable(true);
            SoundFX.playSound("buttonUp", "SFX");
            UI.pressUIElement = false;
        }
    }

    public virtual void OnPointerUp(PointerEventData eventData)
    {
        if (mouseIsDown && enable)
        {
            killTweens();
            deactivate(true);
            mouseIsDown = false;
            UI.pressUIElement = false;
        }
    }

    public virtual void activate()
    {
        killTweens();
        // The outline grows to 1.18 over 0.3s after a 0.05s delay, while the face grows to 1.15
        // and the icon shrinks to 0.7 in 0.05s.
        LeanTween.scale(outline, new Vector3(1.18f, 1.18f, 1.18f), 0.3f).setEase(LeanTweenType.easeOutQuart).setDelay(0.05f);
        LeanTween.scale(face, new Vector3(1.15f, 1.15f, 1.15f), 0.05f).setEase(LeanTweenType.easeOutCirc);
        LeanTween.scale(icon, new Vector3(0.7f, 0.7f, 0.7f), 0.05f).setEase(LeanTweenType.easeOutCirc);
        SoundFX.playSound("buttonDown", "SFX");

    }

    public virtual void deactivate(bool setCallback)
    {
        killTweens();
        // Only the outline is optional; face and icon are used without a check.
        if (outline)
        {
            LeanTween.scale(outline, new Vector3(1f, 1f, 1f), 0.2f).setEase(LeanTweenType.easeOutCirc);
        }
        LeanTween.scale(face, new Vector3(1f, 1f, 1f), 0.2f).setEase(LeanTweenType.easeOutCirc);
        // The callback is tied to this 0.2s tween, so `killTweens` from a new press cancels a
        // pending callback.
        LeanTween.scale(icon, new Vector3(1f, 1f, 1f), 0.2f).setEase(LeanTweenType.easeOutCirc).setOnComplete(() =>
        {
            if (setCallback)
            {
                LeanTween.cancel(Camera.main.gameObject);
                setCallBack();
            }
        });
        SoundFX.playSound("buttonUp", "SFX");
    }

    protected void killTweens()
    {
        if (outline) LeanTween.cancel(outline);
        LeanTween.cancel(face);
        LeanTween.cancel(icon);
    }

    public void setCallBack()
    {
        if (!exitButton && enable)
        {
            // Disabling before invoking means later presses are ignored until something re-enables
            // the button.
            setEnable(false);
            finished = true;
            callback();
        }
    }

    public void setEnable(bool isEnable)
    {
        enable = isEnable;
    }

    public virtual void setVisibility(bool visible)
    {
        this.gameObject.SetActive(visible);
        // Hiding leaves `enable` as it was.
        if (visible)
        {
            setEnable(true);
        }
    }

    public void reset()
    {
        setEnable(true);
        // `exitButton` blocks `setCallBack` until the next press.
        exitButton = true;
        mouseIsDown = false;
        finished = true;
        deactivate(false);
    }
}
