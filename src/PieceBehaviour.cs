/*
 * A draggable puzzle piece that hides itself on creation, is set up by init with the target object
 * it must land on, then appears enlarged in the top-right screen corner and hops every two seconds
 * until grabbed. Input arrives as inputStart, inputMove, inputEnd for the finger that holds it.
 * Dragging out of the corner area shrinks it back to its target scale. Releasing near the target
 * snaps it there, hands it to a PieceAnimation and asks PuzzleManager for the next piece.
 * Otherwise it tweens back to the corner.
 */
using UnityEngine;

public class PieceBehaviour : MonoBehaviour
{
    public GameObject fit;
    public bool pickedUp;
    private bool reSize;
    private bool animal;
    private int startSortLayer;
    private int newSortLayer;
    private int grabSortLayer;
    private float targetsize;
    private string soundName;
    private Vector3 newPos;
    private Vector3 edgeScale;
    private Vector3 startScale;
    private GameObject shadow;
    private PuzzleManager manager;
    private AudioClip pickUpSound;
    private AudioClip putDownSound;
    /// <summary>
    /// Deactivating at once means Start runs only when PuzzleManager later activates the piece,
    /// which is after init has filled every field Start relies on.
    /// </summary>
    void Awake () {
        gameObject.SetActive (false);
    }

    public void init (GameObject fitPiece, int sortingOrder, int newSortOrder, int grabSortOrder, Vector3 scale, bool _animal, string _soundName) {
        fit = fitPiece;
        transform.rotation = fit.transform.rotation;
        transform.localScale = scale;
        reSize = true;
        animal = _animal;
        soundName = _soundName;

        // The freshly added collider takes the sprite's size; the next two checks square it on the
        // longer side, so a 2x1 box becomes 2x2 and is easier to grab.
        gameObject.AddComponent<BoxCollider2D> ();
        if (GetComponent<BoxCollider2D> ().size.x < GetComponent<BoxCollider2D> ().size.y) {
            GetComponent<BoxCollider2D> ().size = new Vector2 (GetComponent<BoxCollider2D> ().size.y, GetComponent<BoxCollider2D> ().size.y);

        }
        if (GetComponent<BoxCollider2D> ().size.y < GetComponent<BoxCollider2D> ().size.x) {
            GetComponent<BoxCollider2D> ().size = new Vector2 (GetComponent<BoxCollider2D> ().size.x, GetComponent<BoxCollider2D> ().size.x);

        }
        // Requires a scene object named exactly "PuzzleManager"; its coroutine is started on
        // placement.
        manager = GameObject.Find ("PuzzleManager").GetComponent<PuzzleManager> ();

        pickedUp = false;
        GetComponent<SpriteRenderer> ().sortingOrder = sortingOrder;

        // Remembered so inputEnd can restore this order when the target supplies no newSortOrder.
        startSortLayer = GetComponent<SpriteRenderer> ().sortingOrder;
        newSortLayer = newSortOrder;
        grabSortLayer = grabSortOrder;
        startScale = transform.localScale;

        // Shadow drop is 2.5% of the summed half-extents, e.g. extents 2 and 1 give 0.075 world
        // units.
        float shadowOffset = (GetComponent<Renderer> ().bounds.extents.x + GetComponent<Renderer> ().bounds.extents.y) * 0.025f;

        shadow = new GameObject ();
        shadow.name = "Shadow";
        shadow.transform.parent = gameObject.transform;
        shadow.transform.position = new Vector3 (0, transform.position.y - shadowOffset, 0);
        shadow.transform.localScale = new Vector3 (1, 1, 1);
        shadow.transform.localRotation = Quaternion.Euler (new Vector3 (0, 0, 0));

        SpriteRenderer renderer = shadow.AddComponent<SpriteRenderer>();
        renderer.sprite = gameObject.GetComponent<SpriteRenderer>().sprite;
        // One order below the piece so the silhouette always renders behind it.
        renderer.sortingOrder = startSortLayer - 1;
        // With this shader the sprite's alpha is filled with the material colour, giving a
        // flat-coloured silhouette of the piece.
        Material material = new Material (Shader.Find ("GUI/Text Shader"));
        material.color = new Color32(109,61,122,255);
        renderer.material = material;

    }

    void Start () {
        // Scales the piece so its larger half-extent becomes targetsize (1.8) world units, e.g.
        // extent.x 3 at scale 1 gives edgeScale 0.6 on both axes; in the x branch y takes the
        // absolute value so a mirrored negative x scale keeps y positive.
        targetsize = 1.8f;

        float rangeMax;
        if (GetComponent<Renderer> ().bounds.extents.x > GetComponent<Renderer> ().bounds.extents.y) {
            rangeMax = GetComponent<Renderer> ().bounds.extents.x;
            edgeScale = transform.localScale;
            edgeScale.x = targetsize * edgeScale.x / rangeMax;
            if (edgeScale.x > 0) {
                edgeScale.y = edgeScale.x;
            } else {
                edgeScale.y = -edgeScale.x;
            }

        } else {
            rangeMax = GetComponent<Renderer> ().bounds.extents.y;
            edgeScale = transform.localScale;
            edgeScale.y = targetsize * edgeScale.y / rangeMax;
            edgeScale.x = edgeScale.y;
        }

        transform.localScale = edgeScale;
        // The full corner scale is captured first, then the piece is halved and tweened back up in
        // 0.15s as a pop-in.
        Vector3 targetScale = transform.localScale;
        putTopRight ();
        transform.localScale = transform.localScale * 0.5f;
        LeanTween.scale (gameObject, targetScale, 0.15f).setEase (LeanTweenType.easeOutQuart);
        // 100 and 99 keep the piece and its shadow above everything while it waits in the corner.
        GetComponent<SpriteRenderer> ().sortingOrder = 100;
        shadow.GetComponent<SpriteRenderer> ().sortingOrder = 99;

        LeanTween.delayedCall (gameObject, 2f, attention);

    }

    /// <summary>
    /// Projects the screen's top-right corner onto the plane 10 units in front of the camera and
    /// insets by targetsize plus 0.4, so a piece with half-extent 1.8 sits fully on screen with a
    /// 0.4 margin.
    /// </summary>
    public void putTopRight () {
        Vector3 newPos = Utils.GetWorldPositionOnPlane (new Vector3 (Screen.width, Screen.height, -10), Camera.main.transform.position.z + 10);
        newPos.x = newPos.x - targetsize - 0.4f;
        newPos.y = newPos.y - targetsize - 0.4f;
        newPos.z = Camera.main.transform.position.z + 10;
        transform.position = newPos;
        transform.localScale = edgeScale;

    }
    void tweenTopRight () {

        Vector3 newPos = Utils.GetWorldPositionOnPlane (new Vector3 (Screen.width, Screen.height, -10), Camera.main.transform.position.z + 10);
        newPos.x = newPos.x - targetsize - 0.4f;
        newPos.y = newPos.y - targetsize - 0.4f;
        newPos.z = Camera.main.transform.position.z + 10;

        // pickedUp stays true until the piece is back, so TouchManager refuses to grab it
        // mid-flight.
        LeanTween.move (gameObject, newPos, 0.5f).setEase (LeanTweenType.easeOutQuart).setOnComplete (() => pickedUp = false);
        LeanTween.scale (gameObject, edgeScale, 0.5f).setEase (LeanTweenType.easeOutQuart);
        shadow.SetActive (true);
        // Re-arms the shrink in inputMove for the next drag out of the corner.
        reSize = true;
        SoundFX.playSound ("tweenPuzzleItem", "SFX");

    }
    /// <summary>
    /// Cancelling first removes any pending call on this object, then the piece hops 0.4 up and
    /// back and reschedules itself, forming a two-second loop that inputStart's cancel breaks.
    /// </summary>
    void attention () {
        LeanTween.cancel (gameObject);
        LeanTweenSequence.MoveY (gameObject, new float[] { transform.position.y + 0.4f, transform.position.y },
            new float[] { 0.2f, 0.15f });

        LeanTween.delayedCall (gameObject, 2f, attention);

    }
    private Vector3 offset;
    public void inputStart (Vector3 pos) {
        pickedUp = true;
        LeanTween.cancel (gameObject);
        SoundFX.playSound ("pickUpPuzzleItem", "SFX");
        // Keeps the grab point under the finger instead of centring the piece on it.
        offset = transform.position - Utils.GetWorldPositionOnPlane (pos, transform.position.z);
        newPos.z = 0;

    }

    public void inputMove (Vector3 pos) {
        transform.position=Utils.GetWorldPositionOnPlane(pos, transform.position.z) + offset;
        if (pickedUp && reSize) {
            // Leaving the corner zone means screen x below 65% of width or y below 77% of height;
            // only the first such move shrinks the piece, because reSize is then cleared.
            if (Camera.main.WorldToScreenPoint (transform.position).x < Screen.width  - 0.35f*Screen.width || Camera.main.WorldToScreenPoint (transform.position).y < Screen.height - 0.23f*Screen.height) {
                LeanTween.scale (gameObject, startScale, 0.2f).setEase (LeanTweenType.easeOutCubic);
                LeanTween.moveZ (gameObject, fit.transform.position.z, 0.2f).setEase (LeanTweenType.easeOutCubic);
                shadow.SetActive (false);
                // A grabSortOrder of 0 means keep the corner order while dragging.
                if (grabSortLayer != 0) {
                    GetComponent<SpriteRenderer> ().sortingOrder = grabSortLayer;
                }
                reSize = false;
                SoundFX.playSound ("dragOut", "SFX");
            }
        }

    }

    public void inputEnd () {
        // Both pieces' x half-extents are clamped to 0–8 and mapped to 0–1; the snap test allows a
        // centre distance of up to 1.7 plus these two values, so larger pieces snap from farther
        // away.
        float fitScale = Mathf.Clamp(fit.GetComponent<SpriteRenderer>().bounds.extents.x, 0, 8);
        fitScale = Utils.convertRange(0, 8, 0, 1, fitScale);

        float currentScale = Mathf.Clamp(GetComponent<SpriteRenderer>().bounds.extents.x, 0, 8);
        currentScale = Utils.convertRange(0, 8, 0, 1, currentScale);
        if (Vector3.Distance (transform.position, fit.transform.position) - (fitScale + currentScale) <= 1.7f) {
            pickedUp = false;
            // A piece's own AudioSource clip replaces the generic put-down sound.
            if (GetComponent<AudioSource>()) {
                GetComponent<AudioSource>().PlayOneShot(GetComponent<AudioSource>().clip);
            } else {
                SoundFX.playSound("putDownPuzzleItem", "SFX");
            }
            // Moving the piece out of PiecesA is what lets PuzzleManager take GetChild(0) as the
            // next piece and treat an empty PiecesA as the finished puzzle, so this must precede
            // the coroutine.
            transform.parent = GameObject.Find("FittetPieces").transform;
            transform.position = fit.transform.position;


            StartCoroutine (manager.activateNextPieces());
            // A newSortOrder of 0 means fall back to the original sorting order.
            if (newSortLayer == 0) {
                GetComponent<SpriteRenderer> ().sortingOrder = startSortLayer;

            } else {
                GetComponent<SpriteRenderer> ().sortingOrder = newSortLayer;

            }
            shadow.GetComponent<SpriteRenderer> ().sortingOrder = startSortLayer - 1;
            fit.GetComponent<PieceBBehaviour> ().setInactive ();
            // A decaying bounce: 0.4, 0.25, then 0.13 up, each followed by a return.
            LeanTweenSequence.MoveY (gameObject, new float[] { transform.position.y + 0.4f, transform.position.y, transform.position.y + 0.25f, transform.position.y, transform.position.y + 0.13f, transform.position.y },
                new float[] { 0.18f, 0.15f, 0.13f, 0.11f, 0.08f, 0.04f });

            // The squared drag collider is swapped for a fresh sprite-sized one that
            // PieceAnimation taps are detected on.
            Destroy (GetComponent<BoxCollider2D> ());
            gameObject.AddComponent<BoxCollider2D> ();
            gameObject.AddComponent<PieceAnimation> ();
            GetComponent<PieceAnimation> ().init (animal, soundName, transform.position);

            // TouchManager checks enabled, so a placed piece can no longer be dragged, only
            // tapped.
            enabled = false;
        } else {
            // A miss sends the piece back to the corner and restarts the hop loop.
            tweenTopRight ();
            LeanTween.delayedCall (gameObject, 2f, attention);
        }
    }
}
