// Stand-in for the UniWebView plug-in (not its code): the members WebViewManager calls. Load reads
// the page from the web-server stand-in and reports success or the error; Show prints what the
// screen would show; the host hands it a message from the page with receiveMessage.
using System;
using UnityEngine;

public enum UniWebViewOrientation { Portrait, LandScape }

public class UniWebViewEdgeInsets
{
    public int top, left, bottom, right;

    public UniWebViewEdgeInsets(int aTop, int aLeft, int aBottom, int aRight)
    {
        top = aTop;
        left = aLeft;
        bottom = aBottom;
        right = aRight;
    }
}

public struct UniWebViewMessage
{
    public string path;

    public override string ToString() => "message from the page: " + path;
}

public class UniWebView : MonoBehaviour
{
    public delegate void LoadCompleteDelegate(UniWebView webView, bool success, string errorMessage);
    public delegate void ReceivedMessageDelegate(UniWebView webView, UniWebViewMessage message);
    public delegate UniWebViewEdgeInsets InsetsForScreenOreitationDelegate(UniWebView webView, UniWebViewOrientation orientation);

    public event LoadCompleteDelegate OnLoadComplete;
    public event ReceivedMessageDelegate OnReceivedMessage;
    public event InsetsForScreenOreitationDelegate InsetsForScreenOreitation;

    public string url;
    public bool immersiveMode;
    public bool zoomEnable;
    public bool toolBarShow;
    bool wideViewPort;
    byte[] page;

    public void SetUseWideViewPort(bool use) => wideViewPort = use;

    public void CleanCache() => page = null;

    /// <summary>The page takes half a second to load.</summary>
    public void Load()
    {
        string error;
        page = Host.readWeb(url, out error);
        LeanTween.delayedCall(gameObject, 0.5f, () =>
        {
            if (this) OnLoadComplete?.Invoke(this, error == null, error);
        });
    }

    public void Show()
    {
        UniWebViewEdgeInsets insets = InsetsForScreenOreitation?.Invoke(this, UniWebViewOrientation.Portrait) ?? new UniWebViewEdgeInsets(0, 0, 0, 0);
        Console.WriteLine("web view shows " + url + " (" + page.Length + " bytes, insets " + insets.top + "/" + insets.left + "/" + insets.bottom + "/" + insets.right + (wideViewPort ? ", wide view port)" : ")"));
    }

    /// <summary>The host hands on a message from the page.</summary>
    public void receiveMessage(string path) => OnReceivedMessage?.Invoke(this, new UniWebViewMessage { path = path });
}
