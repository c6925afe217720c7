/*
 * On Start it gets the current activity from UnityPlayer, passes it to the native plugin through
 * setContext, and then calls startLocationService, always in that order.
 */
using UnityEngine;


public class Manager : MonoBehaviour
{
    void Awake()
    {
    }
    // Use this for initialization
    void Start()
    {

        AndroidJavaClass jclass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");

        Debug.Log("class 1");
        AndroidJavaClass jc = new AndroidJavaClass("com.locationmodule.PluginClass");
        AndroidJavaObject activity = jclass.GetStatic<AndroidJavaObject>("currentActivity");
        jc.CallStatic("setContext", activity);
        Debug.Log("class 2");
        jc.CallStatic("startLocationService");
        Debug.Log("class 3");
    }
}
