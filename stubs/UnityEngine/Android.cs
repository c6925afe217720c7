// Stand-in for the engine's Java bridge and the phone side behind it: the UnityPlayer activity's
// web view, and the app's native plugin com.locationmodule.PluginClass (location service, session
// call, demo push). It prints what the phone would show.
using System.Net.Http;
using UnityEngine.Networking;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        protected string className;
        static string callbackObject;
        static string callbackMethod;
        static string callbackMessage;

        public AndroidJavaObject(string className)
        {
            this.className = className;
        }

        public void Call(string methodName, params object[] args)
        {
            if (methodName == "SetupCallBack")
            {
                callbackObject = (string)args[0];
                callbackMethod = (string)args[1];
                callbackMessage = (string)args[2];
            }
            else if (methodName == "OpenWebView")
            {
                Debug.Log("WebView " + args[0]);
            }
        }

        // The user closes the web view: the activity calls back by SendMessage (stand-in API).
        public static void CloseWebView()
        {
            GameObject receiver = callbackObject == null ? null : GameObject.Find(callbackObject);
            if (receiver != null)
            {
                receiver.SendMessage(callbackMethod, callbackMessage);
            }
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }

        public T GetStatic<T>(string fieldName) where T : AndroidJavaObject
        {
            return (T)new AndroidJavaObject(className + "." + fieldName);
        }

        public void CallStatic(string methodName, params object[] args)
        {
            if (methodName == "startSessionApiCall")
            {
                Debug.Log("PluginClass GET " + args[0]);
                try
                {
                    using (HttpClient client = new HttpClient())
                    {
                        Debug.Log(client.GetStringAsync(UnityWebRequest.Route((string)args[0])).Result);
                    }
                }
                catch (System.Exception e)
                {
                    Debug.Log("PluginClass session call failed: " + e.GetBaseException().Message);
                }
            }
            else if (methodName == "launchDemoPush")
            {
                Debug.Log("Notification: demo push");
            }
            else
            {
                Debug.Log("PluginClass " + methodName);
            }
        }
    }
}
