/*
 * Stores a link's title and URL. SetLink clears the label and, unless the web view flag is already
 * set, sets that flag, pauses EasyAR and opens the URL in a web view. OnClick opens the URL in the
 * system browser.
 */
using UnityEngine;
using UnityEngine.UI;
using Dortario.Web;

public class LinkHandler : MonoBehaviour {

    public string url, title;
    public Text textUI;
    public string imageId;
    public void SetLink(string _title, string _url, string target_id)
    {
        url = _url; 
        title = _title;
        textUI.text = string.Empty;
	    if(!APIRequestController.instance.isWebview)
	    {
            APIRequestController.instance.isWebview = true;
            EasyAR.Engine.Pause();
            WebView.instance.OpenWebView(_url);
        }
        

    }

    public void OnClick()
    {
        Application.OpenURL(url);
    }

    
}
