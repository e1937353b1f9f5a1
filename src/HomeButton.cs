/*
 * A button whose release callback is `UI.stepBack`.
 */
using UnityEngine;


public class HomeButton : ButtonBase
{
    static ButtonBase.onUpEvent bn;
    private void Start()
    {
        callback = UI.stepBack;
    }
}
