/*
 * Bridges Unity to a native Android web view through the current UnityPlayer activity. Start
 * publishes the singleton and registers this GameObject's name and CallBack method with the
 * activity. OpenWebView then asks the activity to show URL, and the isWebOpen flag blocks
 * reopening until CallBack's two-second delay clears it. CallBack restores the main screen: the
 * back-button state, the scan and setting buttons, portrait orientation, and the EasyAR engine,
 * which it resumes one frame later.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

namespace Dortario.Web
{
    public class WebView : MonoBehaviour
    {
        /// <summary>
        /// Assigned only in Start, so WebViewHandler cannot reach this before Start runs.
        /// </summary>
        public static WebView instance;
        private bool isWebOpen = false;
        public string URL = "https://dortario.jp";
        public void CallBack(string message)
        {
            StartCoroutine(EnableWebVIew());
            BackBtnController.instance.buttonState = BtnState.MainScreen;
            APIRequestController.countdownstatus = false;
            Debug.Log("canscanstatus" + ScanBtnController.instance.canScan);
            ScanBtnController.instance.settingBtn.SetActive(true);
            ScanBtnController.instance.scanBtn.SetActive(true);
            ScanBtnController.instance.canScan = false;
            ScanBtnController.instance.scaningMsg.SetActive(false);
            Screen.orientation = ScreenOrientation.Portrait;
            StartCoroutine(ResumeafterOneframe());
        }
        
        /// <summary>
        /// Defers EasyAR.Engine.Resume until the frame after CallBack.
        /// </summary>
        public IEnumerator ResumeafterOneframe()
        {
            yield return null;
            EasyAR.Engine.Resume();
            Debug.Log("runafteroneframe");
        }
        public void OpenWebView(string _url = "")
        {
            
            // An empty argument keeps the previously set URL.
            if (_url != string.Empty)
                URL = _url;
            if (!isWebOpen)
            {
                isWebOpen = true;
                CallWebView();
            }
        }
        private IEnumerator EnableWebVIew()
        {
            // Clearing the flag two seconds after CallBack stops an OpenWebView call in that
            // window from reopening the page.
            yield return new WaitForSeconds(2.0f);
            isWebOpen = false;
        }
        public void CallWebView()
        {
            // Calling this directly skips the isWebOpen guard in OpenWebView.
            isWebOpen = true;
            BackBtnController.instance.buttonState = BtnState.webviewState;
            AndroidJavaClass uc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject jo = uc.GetStatic<AndroidJavaObject>("currentActivity");

            jo.Call("OpenWebView", URL);
        }
        void Start()
        {
            instance = this;
            print("webview...");
            AndroidJavaClass uc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject jo = uc.GetStatic<AndroidJavaObject>("currentActivity");

            // SetupCallBack(gameobjectname,functionname,message)
            jo.Call("SetupCallBack", gameObject.name, "CallBack", "Calling back from Android");
        }
    }
}
