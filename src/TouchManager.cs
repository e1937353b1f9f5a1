/*
 * Turns mouse input off mobile, or multi-touch input on mobile, into piece drags. A press raycasts
 * through all 2D colliders under the point and either starts a placed piece's animation or starts
 * a drag, recorded as a TouchInstance keyed by finger id. Later move and release events for that
 * id go to the same piece until release drops the record.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class TouchManager : MonoBehaviour
{
    TouchInstance cameraTouchInstance;
    bool touchBegan;
    List<TouchInstance> touchList = new List<TouchInstance>();

    private void Update()
    {
        // The mouse acts as finger 0; while the button is held TouchMoved runs every frame,
        // including the press frame.
        if (Application.isMobilePlatform == false)
        {
            if (Input.GetMouseButtonDown(0))
            {
                touchBegan = true;
                TouchBegan(Input.mousePosition, 0);

            }
            else if (Input.GetMouseButtonUp(0) && touchBegan)
            {
                touchBegan = false;
                TouchRelease(Input.mousePosition, 0);
            }
            if (touchBegan == true)
            {
                TouchMoved(Input.mousePosition, 0);
            }
        }
        else if (Input.touchCount > 0)
        {
            onScreenTouch();
        }
    }

    private void onScreenTouch()
    {

        for (int i = 0; i < Input.touchCount; i++)
        {
            Touch touch = Input.touches[i];
            int fingerID = touch.fingerId;
            if (touch.phase == TouchPhase.Began)
            {
                TouchBegan(touch.position, fingerID);
            }
            else if (touch.phase == TouchPhase.Moved || touch.phase == TouchPhase.Stationary)
            {
                TouchMoved(touch.position, fingerID);
            }
            else if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
            {
                TouchRelease(touch.position, fingerID);
            }

        }
    }

    void TouchBegan(Vector3 inputPos, int fingerID)
    {
        Ray ray = Camera.main.ScreenPointToRay(inputPos);

        RaycastHit2D[] hits = Physics2D.GetRayIntersectionAll(ray, Mathf.Infinity);
        PieceBehaviour pieceTouch = null;
        bool draggableHit = false;
        bool animatedHit = false;
        bool allowAnimalAnimation = true;

        for (int i = 0; i < hits.Length; i++)
        {

            Collider2D hit = hits[i].collider;
            if (hit.transform.GetComponent<PieceBehaviour>() && hit.transform.GetComponent<PieceBehaviour>().enabled == true)
            {
                draggableHit = true;
            }
            if (hit.transform.GetComponent<PieceAnimation>())
            {
                animatedHit = true;
            }

        }
        // When a draggable piece overlaps an animated one, the drag wins and the animation is
        // suppressed.
        if (draggableHit && animatedHit)
        {
            allowAnimalAnimation = false;
        }

        for (int i = 0; i < hits.Length; i++)
        {


            Collider2D hit = hits[i].collider;

            // Once pieceTouch is set the rest of the hits are skipped, so one press grabs at most
            // one piece.
            if (hit != null && pieceTouch == null)
            {
                
                PieceBehaviour pieceBehaviour = hit.transform.GetComponent<PieceBehaviour>();

                // A piece still held or tweening back has pickedUp set and cannot be grabbed
                // again.
                if (pieceBehaviour == null || pieceBehaviour.pickedUp == false)
                {
                    PieceAnimation pieceAnimation = hit.transform.GetComponent<PieceAnimation>();
                    if (pieceAnimation && allowAnimalAnimation)
                    {
                        pieceAnimation.inputStart();
                        // Triggering an animation ends the press with no drag recorded.
                        return;
                    }
                    else if (pieceBehaviour && pieceBehaviour.enabled == true)
                    {
                        pieceTouch = pieceBehaviour;
                        TouchInstance touchInstance = new TouchInstance();
                        touchInstance.init(pieceTouch, fingerID);
                        touchList.Add(touchInstance);
                        pieceTouch.inputStart(inputPos);
                    }
                }
            }
        }

    }
    void TouchMoved(Vector3 inputPos, int fingerID)
    {
        TouchInstance touchIns = getTouchInstance(fingerID);
        if (touchIns != null)
        {
            touchIns.pieceBehaviour.inputMove(inputPos);
        }

    }
    void TouchRelease(Vector3 inputPos, int fingerID)
    {
        TouchInstance touchIns = getTouchInstance(fingerID);
        if (touchIns != null)
        {
            touchIns.pieceBehaviour.inputEnd();
            // The record is removed only after inputEnd, so the piece finishes its release before
            // the id is freed.
            if (touchList.Contains(touchIns))
            {
                touchList.Remove(touchIns);
                touchIns.offset = new Vector3(-1000,0,0);
                touchIns = null;
            }
        }
    }

    /// <summary>
    /// If several records share an id, the last one in the list wins.
    /// </summary>
    TouchInstance getTouchInstance(int fingerID)
    {
        TouchInstance returnValue = null;
        for (int i = 0; i < touchList.Count; i++)
        {
            TouchInstance ins = touchList[i];
            if (ins.fingerID == fingerID)
            {
                returnValue = ins;
            }
        }
        return returnValue;
    }


}
