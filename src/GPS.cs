/*
 * Reads the device position once at start, reverse-geocodes it, and posts state, city, zip,
 * coordinates and device id to a backend, but only for a city not yet in the stored list. Start
 * loads that list through SaveLoad into addressData, keeps the object across scenes and runs
 * StartlocationService. That coroutine waits for the location service, fetches the geocoding JSON,
 * trims it and passes it to ConvertToJsonObj. ConvertToJsonObj parses the JSON and starts
 * CheckContent, which builds the form and sends the post.
 */
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using Newtonsoft.Json.Linq;
using SimpleJSON;
using UnityEngine;
using UnityEngine.Networking;


[System.Serializable]
class AddressData
{
    public string citydata = string.Empty;
}

public class GPS : MonoBehaviour
{
    public static GPS instance;
    public float longitude;
    public float latitude;
    public string _url;
    string toSave;
    /// <summary>
    /// This is the same list object as SaveLoad.list2, so cities that CheckContent adds also appear
    /// there.
    /// </summary>
    public List<string> addressData;

    /// <summary>
    /// Decides whether CheckContent posts. It stays true when addressData is null, so every city is
    /// then posted.
    /// </summary>
    bool isActive = true;
    private void Awake()
    {
        if (instance != null)
        {
            Destroy(gameObject);
            return;
        }
        instance = this;
    }
    // Use this for initialization
    void Start()
    {
        // If SaveLoad.Load throws, the exception is only logged by a print and list2 keeps
        // whatever it held before.
        try
        {
            SaveLoad.Load();
            print("tryload");
            print("list2count" + SaveLoad.list2.Count);
        }
        catch (System.Exception e)
        {
            print("throwexception");
        }
        addressData = SaveLoad.list2;
        print("adrress data count : " + SaveLoad.list2.Count);
        DontDestroyOnLoad(gameObject);
        StartCoroutine(StartlocationService(string.Empty));
    }

    
    public IEnumerator StartlocationService(string token)
    {
        if (!Input.location.isEnabledByUser)
        {
            Debug.Log("user has not enabled gps");
            yield break;
        }

        Input.location.Start();
        // Polls once a second for at most 20 seconds while the service initializes. When maxWait
        // reaches 0, the coroutine ends as a timeout.
        int maxWait = 20;
        while (Input.location.status == LocationServiceStatus.Initializing && maxWait > 0)
        {
            yield return new WaitForSeconds(1);
            maxWait--;
        }
        if (maxWait <= 0)
        {
            Debug.Log("Timed out");
            yield break;
        }
        if (Input.location.status == LocationServiceStatus.Failed)
        {
            Debug.Log("device loaction not detected");
            yield break;

        }

        {
            latitude = Input.location.lastData.latitude;
            longitude = Input.location.lastData.longitude;
            Input.location.Stop();
            print(longitude);
            print(latitude);

            // %2C is a URL-encoded comma that separates the latitude, longitude and third value of
            // prox, and maxresults=1 asks for a single address. The numbers always use a dot.
            string locationURl = "https://reverse.geocoder.api.here.com/6.2/reversegeocode.json?prox=" + latitude.ToString(CultureInfo.InvariantCulture) + "%2C" + longitude.ToString(CultureInfo.InvariantCulture) + "%2C250&mode=retrieveAddresses&maxresults=1" +
                                   "&gen=9&app_id=YOUR_HERE_APP_ID&app_code=YOUR_HERE_APP_CODE";

            // The log cuts the URL before &app_id=, so the credentials are not printed.
            Debug.Log("locationURl" + locationURl.Substring(0, locationURl.IndexOf("&app_id=")));

            using (UnityWebRequest www = UnityWebRequest.Get(locationURl))
            {
                yield return www.SendWebRequest();
                if (www.isNetworkError || www.isHttpError)
                {
                    print(www.error);
                    print(www.responseCode);
                }
                else
                {
                    if (www.isDone)
                    {
                        print("locationjson" + www.downloadHandler.text);

                        var dataToParse = www.downloadHandler.text;
                        // The text is cut two characters before the first AdditionalData key,
                        // which drops the ,\" before it and everything after it, and closing
                        // brackets are appended so the rest parses. For example, text ending
                        // ...},\"AdditionalData\":[...] keeps everything up to ...} and gains
                        // }}}]}]}}. Text without the key, as when no address is found, is kept whole.
                        int indexToRemove = dataToParse.IndexOf("AdditionalData");
                        print("newdatacount" + indexToRemove);
                        string newData = indexToRemove < 0 ? dataToParse : dataToParse.Substring(0, indexToRemove - 2);
                        string newData2 = indexToRemove < 0 ? newData : newData + "}}}]}]}}";
                        print("SS" + newData2);

                        {
                            ConvertToJsonObj(newData2, token);
                        }
                      
                    }
                }
            }


        }

    }

    public void ConvertToJsonObj(string data,string token)
    {
        var rawObj = JSON.Parse(data);
        // AsObject exposes the root as a JSONObject for the nested lookups in CheckContent.
        var jsonObject = rawObj.AsObject;
        StartCoroutine(CheckContent(jsonObject, token));
    }

    public IEnumerator CheckContent(JSONObject _object,string token)
    {
        yield return new WaitForSeconds(1f);

        WWWForm form = new WWWForm();

        // Each field is read from Response.View[0].Result[0].Location.Address, and a missing State
        // sends a placeholder text instead.
        if (_object["Response"]["View"][0]["Result"][0]["Location"]["Address"]["State"] != null)
        {
            string State = _object["Response"]["View"][0]["Result"][0]["Location"]["Address"]["State"];

            print("statedata" + State);
            form.AddField("state", State);
        }
        else
        {
            form.AddField("state", "State Data is NULL");
        }

        // cityData stays empty when City is missing, and that empty string is then checked against
        // and stored in addressData like any city.
        string cityData = string.Empty;
        if (_object["Response"]["View"][0]["Result"][0]["Location"]["Address"]["City"] != null)
        {
            cityData = _object["Response"]["View"][0]["Result"][0]["Location"]["Address"]["City"];
            form.AddField("city", cityData);
        }
        else
        {
            form.AddField("city", "City Data is NULL");
        }


        if (_object["Response"]["View"][0]["Result"][0]["Location"]["Address"]["PostalCode"] != null)
        {
            string PostalCode = _object["Response"]["View"][0]["Result"][0]["Location"]["Address"]["PostalCode"];
            form.AddField("zip", PostalCode);
        }
        else
        {
            form.AddField("zip", "Zip Data is NULL");
        }


        form.AddField("lng", longitude.ToString(CultureInfo.InvariantCulture));
        form.AddField("lat", latitude.ToString(CultureInfo.InvariantCulture));


        // The device id comes from SessionAndUserRelated.UNIQUE_USER_ID.
        string tokenData = SessionAndUserRelated.instance.UNIQUE_USER_ID;
        form.AddField("deviceid", tokenData);

        if (addressData != null)
        {
            print("insideaddressdata");
            for (int i = 0; i < addressData.Count; i++)
            {
                print("addressdetails" + addressData[i]);
            }
            // A new city is added and enables the post, while a known city suppresses it. For
            // example, list [A] with city B becomes [A, B] and posts, but city A sends nothing.
            if (addressData.Contains(cityData) == false)
            {
                addressData.Add(cityData);
                isActive = true;
            }
            else
            {
                isActive = false;
            }
        }
        AddressData data = new AddressData();
        if (isActive)
        {
            print("hit done..");
            using (UnityWebRequest www = UnityWebRequest.Post("https://api.example/saveuserlocation", form))
            {
                print(www.url);
                // Chunked transfer and Expect: 100-continue are switched off, so the form is sent
                // as one plain request body.
                www.chunkedTransfer = false;
                www.useHttpContinue = false;
                yield return www.SendWebRequest();


                // Failures are only logged, and the city stays in addressData even when the post
                // fails.
                if (www.isNetworkError || www.isHttpError)
                {
                    print("gps" + www.error);
                    print(www.responseCode);
                }
                else
                {
                    if (www.isDone)
                    {
                        print("response from server" + www.downloadHandler.text);
                    }
                }
            }
        }
    }
}
