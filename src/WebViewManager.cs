/*
 * Builds a UniWebView page on a "WebView" GameObject and keeps it in a static field: openMoreApps
 * hands loadMoreApps and showWebView to Progressbar.add, loadPage creates or replaces the view and
 * starts loading, and the load callback either fades the progress bar out or tears the view down
 * and returns to the start page. Messages from the page either close the view or open their path
 * as an external URL.
 */
using UnityEngine;

public class WebViewManager : MonoBehaviour {
	private static UniWebView webView;
	
	public static void openMoreApps()
	{
		Progressbar.add(loadMoreApps,null, showWebView,true);
	}
	public static void loadMoreApps()
	{
		loadPage ();
	}
	public static void onMoreAppsComplete(){
		Progressbar.fadeOut ();
	}


	public static void loadPage(){
		GameObject webViewHolder = GameObject.Find("WebView");
		if(webViewHolder == null) 
		{
			webViewHolder = new GameObject("WebView");
		} 
		else
		{
			// When the holder already exists, the previous component is destroyed before a new one
			// is added, so earlier views are removed instead of accumulating on the holder.
			Destroy(webView);
			webView = null;
		}
		webView = webViewHolder.AddComponent<UniWebView>();
		
		webView.SetUseWideViewPort (true);
		webView.immersiveMode = true;
		webView.zoomEnable = true;
		webView.CleanCache();
		webView.OnLoadComplete  += OnLoadComplete;
		webView.OnReceivedMessage   += OnReceivedMessage;	
		webView.InsetsForScreenOreitation += InsetsForScreenOreitation;
		
		webView.url = "http://www.moreapps.example/MoreApps/index_new.html";
		webView.Load();

	}


	static void OnReceivedMessage(UniWebView webView, UniWebViewMessage message)
	{
		// Any path other than "close" is passed to Application.OpenURL unchanged.
		if (message.path == "close") {
			Destroy (webView.gameObject);
			webView = null;
			UI.closeWebview();
		} else {
			string url = message.path;
			print (message);
			Application.OpenURL (url);
		}
			
	}
	
	static void OnLoadComplete(UniWebView webView, bool success,string errorMessage)
	{
		if(success) {
			Progressbar.stopFakeLoading();
			onMoreAppsComplete();
		}
		else
		{
			Progressbar.stopFakeLoading();
			Destroy(webView.gameObject);
			webView = null;
			Progressbar.openPinhole();	
			UI.resetStartPage();
		}
	}
	public static void showWebView()
	{
		if(webView) {
			webView.Show();
		}
		else
		{
			UI.resetStartPage();
		}
	}
	
	static UniWebView CreateWebView()
	{
		GameObject webViewHolder = GameObject.Find("WebView");
		if(webViewHolder == null) 
		{
			webViewHolder = new GameObject("WebView");
		}
		
		UniWebView webView = webViewHolder.AddComponent<UniWebView>();
		webView.toolBarShow = false;
		return webView;
	}

	static UniWebViewEdgeInsets InsetsForScreenOreitation(UniWebView webView, UniWebViewOrientation orientation)
	{
		if(orientation == UniWebViewOrientation.Portrait) {
			return new UniWebViewEdgeInsets(0, 0, 0, 0);
		}
		return new UniWebViewEdgeInsets(0, 0, 0, 0);
	}
}
