using UnityEngine;

/// <summary>
/// The start page over the menu. Its button opens the game once each time the page shows.
/// </summary>
public class Startpage : MonoBehaviour
{
    public StartPageButton startPageButton;

    public void show()
    {
        gameObject.SetActive(true);
        startPageButton.setEnable(true);
    }

    public void openGame()
    {
        gameObject.SetActive(false);
        UI.setState(UI.State.levelOverview);
    }
}
