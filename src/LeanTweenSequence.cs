using UnityEngine;

public static class LeanTweenSequence
{
    /// <summary>
    /// Moves to each y in turn, taking the matching time; each move starts when the one before ends.
    /// </summary>
    public static void MoveY(GameObject go, float[] ys, float[] times)
    {
        float delay = 0f;
        for (int i = 0; i < ys.Length; i++)
        {
            LeanTween.moveY(go, ys[i], times[i]).setDelay(delay);
            delay += times[i];
        }
    }
}
