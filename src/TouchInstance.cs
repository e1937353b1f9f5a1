/*
 * Pairs a dragged piece with the finger id that grabbed it; the mouse uses id 0.
 */
using UnityEngine;

public class TouchInstance
{
    public PieceBehaviour pieceBehaviour;
    public int fingerID;
    public Vector3 offset = new Vector3(-1000,0,0);
    public void init(PieceBehaviour pBehaviour, int id){
        pieceBehaviour = pBehaviour;
        fingerID = id;
    }
}
