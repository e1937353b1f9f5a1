/*
 * Builds and runs a puzzle scene. For each target under piecesBHolder it creates a draggable copy
 * under "PiecesA", shows only the first copy, and reveals targets in stages by activationIndex.
 * Each placement runs activateNextPieces, which counts placements, advances the target stage at
 * stage boundaries, moves the camera and activates the next draggable piece. An empty PiecesA
 * triggers the finish sequence: overlay fade, optional camera move, confetti, then the navigation
 * buttons.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class PuzzleManager : MonoBehaviour
{
    [HideInInspector]
    public GameObject activePiece;
    [HideInInspector]
    public GameObject piecesA;
    [HideInInspector]
    public GameObject piecesBgo;
    [HideInInspector]
    public CameraMovement cMovement;
    public Vector3 camStartPos;
    public float camStartZoom;
    public int[] moveAtLevelBActivation;
    public Vector3[] movePos;
    public Vector3 finalMovePos;
    public int[] zoomAtLevelBActivation;
    public float[] zoomPos;
    public Transform piecesBHolder;
    public GameObject moveButtonBack;
    public GameObject moveButtonForward;
    /// <summary>
    /// Target pieces in piecesBHolder child order.
    /// </summary>
    List<GameObject> piecesB;
    GameObject part1;
    GameObject part2;
    int sortingLevel;
    int activationLevel;
    int activationLevelB;
    /// <summary>
    /// After Start this holds the placement counts at which a new target stage begins.
    /// </summary>
    List<int> advanceALB;

    ParticleSystem particle;
    // Use this for initialization
    void Start ()
    {
        cMovement = Camera.main.GetComponent<CameraMovement>();
        cMovement.startNewPuzzle();
        GameObject.Find ("Canvas").GetComponent<Canvas> ().worldCamera = GameObject.Find ("Main Camera").GetComponent<Camera> ();
        GameObject.Find ("Canvas2").GetComponent<Canvas> ().worldCamera = GameObject.Find ("Main Camera").GetComponent<Camera> ();

        piecesA = GameObject.Find ("PiecesA");
        piecesBgo = GameObject.Find ("PiecesB");
        piecesBgo.name = "PiecesB";
        piecesB = new List<GameObject> ();
        activationLevel = 0;
        activationLevelB = 0;
        advanceALB = new List<int> ();
        // Each copy is named after its target, shares its sprite, sorting orders, scale and sound
        // data, and hides itself on creation; PiecesA keeps the holder's order, which sets the
        // play order.
        foreach (Transform child in piecesBHolder)
        {
            PieceBBehaviour bBehaviour = child.gameObject.GetComponent<PieceBBehaviour> ();
            bBehaviour.init();
            piecesB.Add (child.gameObject);
            SpriteRenderer spriteRenderer = child.GetComponent<SpriteRenderer> ();
            GameObject go = new GameObject (child.name);
            SpriteRenderer renderer = go.AddComponent<SpriteRenderer> ();
            renderer.sprite = spriteRenderer.sprite;
            PieceBehaviour pBehaviour = go.AddComponent<PieceBehaviour> ();
            pBehaviour.init (bBehaviour.gameObject, spriteRenderer.sortingOrder, bBehaviour.newSortOrder, bBehaviour.grabSortOrder, child.localScale, bBehaviour.animal, bBehaviour.soundString);
            go.transform.SetParent (piecesA.transform);

        }
        // Activating the first copy runs its Start, which sends it to the corner.
        activePiece = piecesA.transform.GetChild (0).gameObject;
        activePiece.SetActive (true);

        // Only stage 0 targets start visible.
        for (int i = 0; i < piecesB.Count; i++)
        {
            if (piecesB[i] != null && activationLevelB == piecesB[i].GetComponent<PieceBBehaviour> ().activationIndex)
            {
                piecesB[i].SetActive (true);
            } else
            {
                piecesB[i].SetActive (false);
            }

        }

        // Sorted indices [0,0,1,2,2] give stage starts [0,2,3]: after the 2nd placement stage 1
        // appears, after the 3rd stage 2.
        for (int i = 0; i < piecesB.Count; i++)
        {
            advanceALB.Add (piecesB[i].GetComponent<PieceBBehaviour> ().activationIndex);

        }
        advanceALB.Sort ();
        List<int> stageStarts = new List<int> ();
        stageStarts.Add (0);
        for (int i = 1; i < advanceALB.Count; i++)
        {
            if (advanceALB[i] != advanceALB[i - 1])
            {
                stageStarts.Add (i);
            }
        }
        advanceALB = stageStarts;

    }

    public IEnumerator activateNextPieces ()
    {
        float animTime = 0f;
        // Runs after the placed piece has left PiecesA, so zero children means the last piece was
        // placed.
        if (piecesA.transform.childCount == 0)
        {
            puzzleFinished ();
            yield break;
        }
        activationLevel++;
        if (advanceALB.Contains (activationLevel))
        {

            activationLevelB++;
            // Stages listed in moveAtLevelBActivation first wait the length of startAnimation,
            // which plays a sound and returns 1 second.
            if (System.Array.IndexOf (moveAtLevelBActivation, activationLevelB) != -1)
            {

                yield return new WaitForSeconds (startAnimation ());

            }
            // Stops if the UI left the game state during that wait.
            if (UI.state != UI.State.game)
                yield break;
            for (int i = 0; i < piecesB.Count; i++)
            {
                if (piecesB[i] != null && activationLevelB == piecesB[i].GetComponent<PieceBBehaviour> ().activationIndex)
                {
                    piecesB[i].SetActive (true);
                    piecesB[i].GetComponent<PieceBBehaviour> ().setActive ();

                }

            }

        }

        // The camera move returns its duration, and the next piece appears only after it.
        animTime = cMovement.moveCamera(activationLevelB);

        yield return new WaitForSeconds (animTime);
        activePiece = piecesA.transform.GetChild (0).gameObject;
        activePiece.SetActive (true);
        activePiece.GetComponent<SpriteRenderer> ().sortingOrder = 100;
        // Child 0 of a piece is the shadow created in its init.
        activePiece.transform.GetChild (0).GetComponent<SpriteRenderer> ().sortingOrder = 99;

    }

    public void puzzleFinished ()
    {
        // Fades the overlay from its current alpha to 0 over 1.5s while the final animation
        // starts.
        LeanTween.value (gameObject, fadeOutOverlay, GameObject.Find ("NewPiecesOverlay").GetComponent<UnityEngine.UI.Image> ().color.a, 0, 1.5f).setEase (
            LeanTweenType.easeInOutCubic);
        startFinalAnimation ();
    }
    float startAnimation ()
    {
        float animTime = 1f;
        SoundFX.playSound("finishPart", "SFX");

        return animTime;
    }

    void startFinalAnimation ()
    {
        // A non-zero finalMovePos.x moves the camera with level -1 and starts the confetti once
        // that move's duration has passed.
        if(finalMovePos.x != 0)
        {
            LeanTween.delayedCall(cMovement.moveCamera(-1), startParticle);
        } else {
            startParticle();
        }
    }

    void startParticle()
    {
        SoundFX.playSound("Tusch", "SFX");
        // Confetti loads from Resources, sits 6.5 below and 6 in front of the camera, stops
        // emitting after 0.5s, and the buttons follow 1s later.
        GameObject konfetti = GameObject.Instantiate(Resources.Load("Konfetti/Konfetti") as GameObject);
        particle = konfetti.GetComponent<ParticleSystem>();
        Vector3 pos = Camera.main.transform.position;
        pos.y -= 6.5f;
        pos.z = pos.z + 6 ;
        konfetti.transform.position = pos;

        LeanTween.delayedCall(0.5f, stopParticle);
    }

    void stopParticle()
    {
        particle.Stop();
        LeanTween.delayedCall(1f, activatePuzzleUI);
    }

    void activatePuzzleUI()
    {
        // The back button ends up shown and the forward button ends up hidden.
        moveButtonBack.SetActive(true);
        moveButtonForward.SetActive(true);
        moveButtonForward.SetActive(false);
    }

    /// <summary>
    /// LeanTween value callback: sets the overlay to white at alpha val.
    /// </summary>
    public void fadeOutOverlay (float val, float ratio)
    {
        GameObject.Find ("NewPiecesOverlay").GetComponent<UnityEngine.UI.Image> ().color = new Color (1, 1, 1, val);
    }
}
