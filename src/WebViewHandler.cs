/*
 * Stateless wrapper that forwards a URL to the shared WebView instance.
 */
using UnityEngine;

public class WebViewHandler
{
	public WebViewHandler ()
	{
	}


    public void openURL(string url)
    {
        Dortario.Web.WebView.instance.OpenWebView(url);
    }
}
