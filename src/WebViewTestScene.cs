/*
 * Test behaviour whose button handler opens m_url in the native web view, ignoring buttonName.
 */
using UnityEngine;


public class WebViewTestScene : MonoBehaviour {

    public string m_url = "https://www.facebook.com/pages/examplepage/100000000000000";

    public void OnButtonClick(string buttonName)
    {
        new WebViewHandler().openURL(m_url);
    }
}
