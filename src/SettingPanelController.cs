/*
 * Drives the settings menu and its sub-panels. Opening settings pauses EasyAR, starts a FAQ
 * download in the background and hides the scan, cross and settings buttons; closing settings
 * reverses this and resumes EasyAR. The FAQ download stores the response text on
 * SessionAndUserRelated, whose isFAQDownloading flag marks a download in progress. Each back
 * handler swaps one panel for its parent, and the notification panel is filled from the
 * notification text saved in PlayerPrefs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

public class SettingPanelController : MonoBehaviour {
    public static SettingPanelController instance;
    public GameObject settingPanel, contactPanel, faqPanel;
    public GameObject mainScanBtn, mainCrossBtn;
    public GameObject notificationPanel;
    public GameObject notificationDetails;
    public GameObject deviceidPanel;
    public GameObject samplemarkerPanel;
    public GameObject settingBtn;
    public string url = "http://portal.example/";
    // Use this for initialization
    void Awake() {
        // Every Awake overwrites instance, so the last object to wake is the one used.
        instance = this;
    }

    // Use this for initialization
    void Start () {
		
	}
	
	public void OnSettingClicked () {
        // The download runs alongside this method, so the panel opens before the FAQ data arrives.
        StartCoroutine(LoadFAQ());
        StopEasyAR();

        settingPanel.SetActive(true);
        mainScanBtn.SetActive(false);
        mainCrossBtn.SetActive(false);
		settingBtn.SetActive(false);
		
		
        contactPanel.SetActive(false);
        faqPanel.SetActive(false);

    }

    public void OnContactUsClicked() {
        settingPanel.SetActive(false);
        contactPanel.SetActive(true);
    }

    public void OnFAQClicked() {
        faqPanel.SetActive(true);
        ShowFAQ(true);
    }

    IEnumerator LoadFAQ() {
        print("Load FAQ");
        // This flag is cleared only on success; after a network or HTTP error it stays true.
        SessionAndUserRelated.instance.isFAQDownloading = true;
        WWWForm form = new WWWForm();
        // The request URL is the FAQ base URL with the unique user id appended.
        string url = SessionAndUserRelated.instance.faqHitUrl+ SessionAndUserRelated.instance.UNIQUE_USER_ID;
        print(url);

        // The using block disposes the request once the coroutine leaves it.
        using (UnityWebRequest www = UnityWebRequest.Post(url, form))
        {
            www.SetRequestHeader("content-type", "text/html");
            www.SetRequestHeader("User-Agent", "runscope/0.1");

            yield return www.Send();
            if (www.isNetworkError || www.isHttpError)
            {
               print(www.responseCode);
                print(www.error);
            }

            else if (www.isDone)
            {

                // Show results as text
               
                SessionAndUserRelated.instance.FAQ_DATA = www.downloadHandler.text;
                print(www.downloadHandler.text);
                SessionAndUserRelated.instance.isFAQDownloading = false;
            }
        }

        yield return null;

    }

    private void ShowFAQ(bool isAlreadyLoaded = false) {
      
        // The panel is set up through its FAQRelated component on every call, whatever the
        // argument.
        faqPanel.GetComponent<FAQRelated>().SetUpFAQPanel();
    }

    public void OnSettingClose() {
        StartEasyAR();
    }

    private void StopEasyAR() {
        EasyAR.Engine.Pause();
    }

    /// <summary>
    /// Shows again the buttons that OnSettingClicked hid and closes the settings and contact
    /// panels; faqPanel is left as it is.
    /// </summary>
    private void StartEasyAR() {
        mainScanBtn.SetActive(true);
        mainCrossBtn.SetActive(true);
		settingBtn.SetActive(true);
		settingPanel.SetActive(false);
        contactPanel.SetActive(false);
        EasyAR.Engine.Resume();
    }
   
    public void OnClickNotificationPanel()
    {
        print("0");
        settingPanel.SetActive(false);
        notificationPanel.SetActive(true);
        print("1");
        // Finds the object named FCM on each call and passes it the saved notifications, or NODATA
        // when none are stored.
        GameObject.Find("FCM").GetComponent<FarebaseMassegeController>().PopulateItems(PlayerPrefs.GetString("Notification","NODATA"));
        print("2");
    }
    public void OnClickBackButtonNotification()
    {
        settingPanel.SetActive(true);
        notificationPanel.SetActive(false);
    }
   
    public void OnClickNotificationDetailsBack()
    {
           notificationDetails.SetActive(false);
         notificationPanel.SetActive(true);
    }

    public void OnCLickDeviceId()
    {
        print("run");
        deviceidPanel.SetActive(false);
        settingPanel.SetActive(true);
    }
    public void OnClickSampleMarkerBackBtn()
    {
        print("run1");
        samplemarkerPanel.SetActive(false);
        settingPanel.SetActive(true);
    }
    public void OpenUrl()
    {
        Application.OpenURL(url);
    }
}
