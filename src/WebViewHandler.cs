using UnityEngine;

public class WebViewHandler
{
	public WebViewHandler ()
	{
	}


    public void openURL(string url)
    {
    }
}
