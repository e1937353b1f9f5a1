using UnityEngine;

/// <summary>
/// Moves and zooms the puzzle's camera as the PuzzleManager's fields say: to its start view, at the
/// stages named in moveAtLevelBActivation and zoomAtLevelBActivation, and to finalMovePos at the
/// end. After the finish the move buttons pan between the start and the final view.
/// </summary>
public class CameraMovement : MonoBehaviour
{
    public CameraMoveButton moveButtonLeft;
    public CameraMoveButton moveButtonRight;

    const float moveTime = 1f;

    PuzzleManager manager;
    Camera cam;
    // The zoom of the latest view, the final view's once the puzzle is done.
    float finalZoom;

    public void startNewPuzzle()
    {
        manager = GameObject.Find("PuzzleManager").GetComponent<PuzzleManager>();
        cam = GetComponent<Camera>();
        transform.position = manager.camStartPos;
        cam.orthographicSize = manager.camStartZoom;
    }

    /// <summary>
    /// Moves to the view of a stage, or to the final view for -1, and returns the time it takes: 0
    /// when the camera already shows it.
    /// </summary>
    public float moveCamera(int level)
    {
        Vector3 pos = transform.position;
        float zoom = cam.orthographicSize;
        if (level == -1)
        {
            pos = manager.finalMovePos;
        }
        else
        {
            int i = System.Array.IndexOf(manager.moveAtLevelBActivation, level);
            if (i != -1)
            {
                pos = manager.movePos[i];
            }
            i = System.Array.IndexOf(manager.zoomAtLevelBActivation, level);
            if (i != -1)
            {
                zoom = manager.zoomPos[i];
            }
        }
        finalZoom = zoom;
        return tweenTo(pos, zoom);
    }

    /// <summary>
    /// The left button leads back to the start view, the right one to the final view; each shows
    /// the other.
    /// </summary>
    public void finishCameraMove(bool left)
    {
        if (left)
        {
            tweenTo(manager.camStartPos, manager.camStartZoom);
        }
        else
        {
            tweenTo(manager.finalMovePos, finalZoom);
        }
        moveButtonLeft.setVisibility(!left);
        moveButtonRight.setVisibility(left);
    }

    float tweenTo(Vector3 pos, float zoom)
    {
        if (transform.position == pos && cam.orthographicSize == zoom)
        {
            return 0f;
        }
        LeanTween.move(gameObject, pos, moveTime).setEase(LeanTweenType.easeInOutCubic);
        LeanTween.value(gameObject, cam.orthographicSize, zoom, moveTime).setEase(LeanTweenType.easeInOutCubic).setOnUpdate(setZoom);
        return moveTime;
    }

    void setZoom(float size)
    {
        cam.orthographicSize = size;
    }
}
