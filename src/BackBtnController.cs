/*
 * Maps the Android back key (Escape) onto a screen state machine. UI buttons call the OnClick
 * methods, which record the open screen in buttonState. On each Escape press, Update closes that
 * screen through SettingPanelController or the FAQ panels and moves the state one level up. On the
 * main screen, the key stops a playing full-screen video; otherwise it shows the exit panel or
 * closes the scanner, depending on ScanBtnController.canScan.
 */
using UnityEngine;
using Dortario.Web;
using UnityEngine.UI;




public class BackBtnController : MonoBehaviour {
	/// <summary>
	/// The current screen. It is set by the OnClick methods and advanced by Update on every back
	/// press.
	/// </summary>
	public BtnState buttonState;
	public static BackBtnController instance;
	public GameObject faqpanel;
	public GameObject faqdetailpanel;

	// Use this for initialization
	void Start () {
		instance = this;
		buttonState = BtnState.MainScreen;
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			// Each case closes the current screen and sets its parent state. For example,
			// FAQDetails goes to FAQ, then to settingstate, then to MainScreen after three
			// presses.
			switch (buttonState)
			{
			case  BtnState.NotBtn :
					SettingPanelController.instance.OnClickBackButtonNotification();
					buttonState = BtnState.settingstate;
				break;
			case  BtnState.ContactBtn :
					SettingPanelController.instance.OnSettingClicked();
					buttonState = BtnState.settingstate;
				break;
			case  BtnState.DeviceID :
					SettingPanelController.instance.OnCLickDeviceId();
					buttonState = BtnState.settingstate;
				break;
			case  BtnState.FAQ :
					faqpanel.SetActive(false);
					buttonState = BtnState.settingstate;
                    break;
			case  BtnState.MainScreen :
                    // MainScreen never changes buttonState, so further presses keep landing here.
                    if (FullScreenVideoController.instance.isVideoPlaying)
                    {
                        FullScreenVideoController.instance.StopVideo();
                    }
                    else if (ScanBtnController.instance.canScan == false)
					{
						ScanBtnController.instance.exitPanel.SetActive(true);
						// A timeScale near zero almost stops scaled time while the exit panel is
						// shown, and it stays that way until something resets timeScale.
						Time.timeScale = 0.00001f;
					}
					else if (ScanBtnController.instance.canScan == true)
					{
						ScanBtnController.instance.OnCloseClicked();
					}
				break;
			case  BtnState.FAQDetails :
					faqdetailpanel.SetActive(false);
					buttonState = BtnState.FAQ;
				break;
			case  BtnState.NotDetails :
					SettingPanelController.instance.OnClickNotificationDetailsBack();
					buttonState = BtnState.NotBtn;
				break;
            case  BtnState.samplemarker :
                    print("samplemarkerback");
                    SettingPanelController.instance.OnClickSampleMarkerBackBtn();
                    buttonState = BtnState.settingstate;
                break;
            case  BtnState.settingstate :
					SettingPanelController.instance.OnSettingClose();
					buttonState = BtnState.MainScreen;
				break;
				case BtnState.webviewState:
					buttonState = BtnState.MainScreen;
					// The state returns to MainScreen before WebView receives an empty string
					// through CallBack.
					WebView.instance.CallBack("");
					break;
			}
		}
	}
	public void OnClickNotificationBtn()
	{
		buttonState = BtnState.NotBtn;
	}
	public void OnClickContactBtn()
	{
		buttonState = BtnState.ContactBtn;
	}
	public void OnClickFAQBtn()
	{
		buttonState = BtnState.FAQ;
	}
	public void OnClickDeviceIdBtn()
	{
		buttonState = BtnState.DeviceID;
	}

	public void OnClickbackSettingBtn()
    {
        buttonState = BtnState.MainScreen;
	}
	public void OnClickSettingbtn()
	{
		buttonState = BtnState.settingstate;
	}
	public void OnClickbacknotbtn()
	{
		buttonState = BtnState.NotBtn;
	}
	public void OnClickbackFAQbtn()
	{
		buttonState = BtnState.FAQ;
	}
	public void OnClickSampleMarkerBtn()
    {
        buttonState = BtnState.samplemarker;
    }


    /// <summary>
    /// Uses the Android Java bridge to call the static launchDemoPush on the native plugin class.
    /// </summary>
    public void OnfireNotification()
    {
       
        AndroidJavaClass jclass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
 
        Debug.Log("class 1");
        AndroidJavaClass jc = new AndroidJavaClass("com.locationmodule.PluginClass");
        AndroidJavaObject activity = jclass.GetStatic<AndroidJavaObject>("currentActivity");
        jc.CallStatic("launchDemoPush");
    }
}
