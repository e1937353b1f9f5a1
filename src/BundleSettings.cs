using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The bundle that unlocks every puzzle, bought or restored through the app store. A loading
/// indicator shows while the store is asked.
/// </summary>
public static class BundleSettings
{
    public delegate void Callback();

    public static bool unlocked;

    static GameObject loadingIndicator;

    public static string getPrice()
    {
        return Store.getPrice();
    }

    public static void getBundle()
    {
        showLoadingIndicator();
        Store.purchase(onStoreAnswer);
    }

    /// <summary>
    /// Calls back once the store has answered, restored or not.
    /// </summary>
    public static void restoreBundle(Callback callback)
    {
        showLoadingIndicator();
        Store.restore((bool paid) =>
        {
            onStoreAnswer(paid);
            callback();
        });
    }

    public static void destroyLoadingIndicator()
    {
        GameObject.Destroy(loadingIndicator);
    }

    static void showLoadingIndicator()
    {
        loadingIndicator = new GameObject("LoadingIndicator");
        loadingIndicator.transform.SetParent(GameObject.Find("Canvas").transform);
        loadingIndicator.AddComponent<Image>();
    }

    static void onStoreAnswer(bool paid)
    {
        destroyLoadingIndicator();
        if (paid)
        {
            unlocked = true;
            TouchManagerMenu.unlockButtons();
        }
    }
}
