/*
 * Finds the PuzzleManager by name and supplies a LeanTween value callback that sets every MenuUI
 * child's Image to white at alpha val; each child needs an Image.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class UIBehaviour : MonoBehaviour
{
    PuzzleManager manager;
    void Start ()
    {
        manager = GameObject.Find ("PuzzleManager").GetComponent<PuzzleManager> ();
    }

    public void fadeOut (float val, float ratio)
    {
        for (int i = 0; i < GameObject.Find ("MenuUI").transform.childCount; i++)
        {
            GameObject.Find ("MenuUI").transform.GetChild (i).GetComponent<UnityEngine.UI.Image> ().color = new Color (1, 1, 1, val);

        }

    }
}
