using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Sits on the persistent canvas and switches between the start page, the menu, a puzzle, the
/// purchase dialog and the More Apps page. The menu takes input only while it shows.
/// </summary>
public class UI : MonoBehaviour
{
    public enum State { startPage, levelOverview, game, iap, moreApps }

    public static UI instance;
    public static State state;
    public static bool pressUIElement;
    public static int lastMenuObject;
    public static float lastMenuPosition;

    public HomeButton homeButton;
    public Startpage startpage;
    public MoreAppsButton moreAppsButton;
    public OpenIPAButton openIPAButton;
    public BundlePreviewPanel bundlePreviewPanel;

    void Awake()
    {
        instance = this;
        DontDestroyOnLoad(gameObject);
    }

    void Start()
    {
        moreAppsButton.loadData();
        resetStartPage();
    }

    public static void setState(State newState)
    {
        state = newState;
        bool menu = state == State.levelOverview;
        // TouchManagerMenu.instance is gone while a puzzle is loaded.
        if (TouchManagerMenu.instance)
        {
            TouchManagerMenu.enableMenu(menu);
        }
        // The purchase button belongs to the menu and stays under the dialog it opens.
        instance.openIPAButton.gameObject.SetActive(menu || state == State.iap);
        if (menu)
        {
            instance.homeButton.setVisibility(true);
            instance.moreAppsButton.fadeIn();
        }
        else if (state == State.moreApps)
        {
            WebViewManager.openMoreApps();
        }
    }

    public static void selectPuzzle(int id)
    {
        setState(State.game);
        instance.moreAppsButton.hideButton();
        instance.homeButton.setVisibility(true);
        SceneManager.LoadScene("Puzzle" + id);
    }

    /// <summary>
    /// From a puzzle back to the menu at the tile it was opened from; from the menu back to the
    /// start page.
    /// </summary>
    public static void stepBack()
    {
        if (state == State.game)
        {
            instance.StartCoroutine(instance.backToMenu());
        }
        else
        {
            resetStartPage();
        }
    }

    IEnumerator backToMenu()
    {
        float fadeTime = 0.3f;
        UIBehaviour menuUI = GameObject.Find("MenuUI").GetComponent<UIBehaviour>();
        // The fade runs on MenuUI, so it ends with the puzzle's scene.
        LeanTween.value(menuUI.gameObject, menuUI.fadeOut, 1f, 0f, fadeTime);
        yield return new WaitForSeconds(fadeTime);
        SceneManager.LoadScene("Menu");
        // The menu's Start has run when this resumes, so its input can go on.
        yield return null;
        Vector3 pos = Camera.main.transform.position;
        pos.x = lastMenuPosition;
        Camera.main.transform.position = pos;
        TouchManagerMenu.instance.activeObject = lastMenuObject;
        setState(State.levelOverview);
    }

    public static void openIAPPanel()
    {
        instance.bundlePreviewPanel.openPanel();
    }

    public static void closeWebview()
    {
        setState(State.levelOverview);
    }

    public static void resetStartPage()
    {
        setState(State.startPage);
        instance.homeButton.setVisibility(false);
        instance.moreAppsButton.hideButton();
        instance.startpage.show();
    }
}
