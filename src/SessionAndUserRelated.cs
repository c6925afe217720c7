/*
 * Tracks an app session for this device and reports its start and end to the session endpoint.
 * Awake stores the start time. AppStartApi sends that time with the device id and keeps the
 * session id from the reply, which APIRequestController appends to its requests. AppEndapi
 * computes the elapsed minutes, passes the complete URL to an Android plugin and quits the app.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using System;
using System.Linq;
using UnityEngine.SceneManagement;

public class SessionAndUserRelated : MonoBehaviour
{
    /// <summary>
    /// Set in every Awake, so the last copy to wake wins.
    /// </summary>
    public static SessionAndUserRelated instance;
    [HideInInspector]
    public string UNIQUE_USER_ID;
    [HideInInspector]
    public string USER_SESSION_ID;
    [HideInInspector]
    public string FAQ_DATA;
    [HideInInspector]
    public bool isFAQDownloading = false;
     
    [SerializeField]
    string sessionHitApiUrl;
    public string faqHitUrl;
    public string contactUsHitUrl;

    DateTime startTime;
    DateTime endTime;
    bool allowQuitting;
    float showSplashTimeout = 2f;

    void Awake()
    {
        instance = this;
        // The session start is taken when the component wakes, not when the start call is sent.
        startTime = System.DateTime.Now;
    }

    // Use this for initialization
    void Start()
    {
    }

 

    void GetUserId()
    {
        UNIQUE_USER_ID = SystemInfo.deviceUniqueIdentifier;
        print("DeviceID : " + UNIQUE_USER_ID);
    }

    public void AppStartApi()
    {
        StartCoroutine(AppStartAPI());
    }

    // Create and return a unique user ID
    string CreateUniqueUserId()
    {
        string glyphs = "ABCDEFGHIJKLMNOPQRSTUVWXYZ";
        string glyphsl = "abcdefghijklmnopqrstuvwxyz";
        string glyphss = "1234567890";
        string ticks = System.DateTime.Now.Ticks.ToString();
        string chars = string.Empty;
        // The integer form of Range excludes the upper bound, so the random part is 10 to 19
        // characters drawn from the 62 letters and digits, followed by the current tick count.
        int length = UnityEngine.Random.Range(10, 20);
        System.Random random = new System.Random();
        chars = glyphs + glyphsl + glyphss;
        string result = string.Empty;
        result = new string(
           Enumerable.Repeat(chars, length)
               .Select(s => s[random.Next(s.Length)])
               .ToArray());
        result += ticks;
        return result;
    }

    string GetDeviceType()
    {
        // Returns ANDROID whatever the running platform.
        return "ANDROID";        
    }

    //upload App Start session time
    IEnumerator AppStartAPI()
    {
        print("deviceid" + UNIQUE_USER_ID);
        WWWForm form = new WWWForm();
        // The session id, end time and duration are sent empty; only the start time, written as
        // yyyy-MM-dd HH:mm:ss, and the device fields carry values.
        string url = sessionHitApiUrl + "device_id=" + UNIQUE_USER_ID + "&session_id=" + "&sess_start_date_time=" + startTime.ToString("yyyy-MM-dd HH:mm:ss") + "&sess_end_date_time=" + "&sess_duration_in_min=" + "&device_type=" + GetDeviceType();
        string ip = NetworkReachability1.GetIP(sessionHitApiUrl);    
        // A connectivity check on the endpoint's address is started on NetworkReachability1 and is
        // not awaited.
        NetworkReachability1.instance.StartCoroutine(NetworkReachability1.instance.CheckConnection(ip));
        print("ipaddress : " + ip);
        using (UnityWebRequest www = UnityWebRequest.Get(url))
        {
            www.chunkedTransfer = false;
            print("Requested : " + www.url);
            www.useHttpContinue = false;
            yield return www.Send();

            if (www.isNetworkError || www.isHttpError)
            {
                print("apsatrtapi" + www.error);
                print(www.responseCode);
            }

            else if (www.isDone)
            {
                print(www.downloadHandler.text);                
                var N = SimpleJSON.JSON.Parse(www.downloadHandler.text);
                SimpleJSON.JSONObject result = N.AsObject;
                // Takes session_id from the first element of the data array. On an error,
                // USER_SESSION_ID keeps its previous value.
                USER_SESSION_ID = result["data"][0]["session_id"];
                print("USER_SESSION_ID : " + USER_SESSION_ID);
            }
        }
    }

    //Upload Append Session
    public void AppEndapi()
    {
        StartCoroutine(AppEndApi());        
    }

    public IEnumerator AppEndApi()
    {
        // Waits one frame before reading the end time.
        yield return null;

        endTime = System.DateTime.Now;
        // The duration is sent as TotalMinutes, so 90 seconds becomes 1.5.
        TimeSpan totalTimeSpant = endTime.Subtract(startTime);        
        WWWForm form = new WWWForm();
        Debug.Log("uniqueid : " + UNIQUE_USER_ID);

        string url = sessionHitApiUrl + "&device_id=" + UNIQUE_USER_ID + "&session_id=" + USER_SESSION_ID + "&sess_start_date_time=" + startTime.ToString("yyyy-MM-dd HH:mm:ss") + "&sess_end_date_time=" + endTime.ToString("yyyy-MM-dd HH:mm:ss") + "&sess_duration_in_min=" + totalTimeSpant.TotalMinutes.ToString() + "&device_type=" + GetDeviceType();
        print(url);

        print("App End Url : " + url);
        AndroidJavaClass unity= new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        Debug.Log("class 1");
        AndroidJavaClass jc = new AndroidJavaClass("com.locationmodule.PluginClass");
        AndroidJavaObject MainActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
        // No request is made here. The URL is handed to the plugin's static startSessionApiCall,
        // and the app quits right after.
        jc.CallStatic("startSessionApiCall", url);

        Application.Quit();
    }
}
