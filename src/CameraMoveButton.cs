/*
 * Left and right arrow buttons that register themselves with the main camera's `CameraMovement`
 * and, when tapped, call `finishCameraMove` with their side. They pop in from 30% scale whenever
 * enabled and shrink to zero before being deactivated. The right arrow starts hidden.
 */
using UnityEngine;

public class CameraMoveButton : ButtonBase
{
    public bool left;
    private Vector3 startScale;

    private void Awake()
    {
        // Captured before any tween, so every show and hide can restore the true size.
        startScale = transform.localScale;
        callback = new onUpEvent(moveCamera);
        if (left)
        {
            Camera.main.GetComponent<CameraMovement>().moveButtonLeft = this;
        }
        else
        {
            Camera.main.GetComponent<CameraMovement>().moveButtonRight = this;
            // Runs the override below, so the right arrow shrinks away instead of vanishing.
            setVisibility(false);
        }
    }

    private void OnEnable()
    {
        // With `startScale` of 1, the button jumps to 0.3 and grows back to 1 over 0.18s.
        transform.localScale = transform.localScale * 0.3f;
        LeanTween.scale(gameObject, startScale, 0.18f).setEase(LeanTweenType.easeOutQuart);
    }

    public void moveCamera()
    {
        SoundFX.playSound("tweenCamera", "SFX");
        if (left)
        {
            Camera.main.GetComponent<CameraMovement>().finishCameraMove(true);
        }
        else
        {
            Camera.main.GetComponent<CameraMovement>().finishCameraMove(false);
        }
    }

    public override void setVisibility(bool visible)
    {
        if (!visible)
        {
            // The object is only deactivated when this tween completes, in `finishVisibility`.
            LeanTween.scale(gameObject, transform.localScale * 0f, 0.18f).setEase(LeanTweenType.easeOutQuart).setOnComplete(finishVisibility);
        }
        else
        {
            // A hide still running would deactivate the button on completing.
            LeanTween.cancel(gameObject);
            transform.localScale = startScale;
            base.setVisibility(visible);
        }
    }

    private void finishVisibility()
    {
        // Restoring the scale first means the next OnEnable starts from 30% of the full size.
        transform.localScale = startScale;
        base.setVisibility(false);
    }
}
