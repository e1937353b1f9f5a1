/*
 * A single-use start button: disabled on Awake, and once enabled, its first press disables it
 * again and opens the game.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class StartPageButton : MonoBehaviour, IPointerDownHandler {

    public Startpage startpage;

    bool enable;

    private void Awake()
    {
        setEnable(false);
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        if (enable)
        {
            enable = false;
            startpage.openGame();
            SoundFX.playSound("buttonDown", "SFX");

        }
    }

    public void setEnable(bool isEnable)
    {
        enable = isEnable;
    }
}
