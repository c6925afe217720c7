/*
 * Receives Firebase Cloud Messaging tokens and messages, and turns each message payload into
 * Notification records. Lists fetched from the backend or handed in from native code become
 * Notification records as well. All records are stored as JSON under the PlayerPrefs key
 * "Notification", and a UI list of at most 20 items is rebuilt from that JSON. Records with a
 * trigger id go through DownloadImage, which fetches trigger details, saves the image as a PNG
 * under persistentDataPath/Save and only then appends the record; the others are appended at once.
 * The token becomes base_token, the device id for trigger requests, and UNIQUE_USER_ID, which the
 * notification-list request sends. The ids in notific decide which items get normal font, and they
 * are written back through SaveLoad on pause and quit.
 */
using System.Collections;
using System.Collections.Generic;
using Firebase.Messaging;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
using System.Text;
using SimpleJSON;
using System;
using DG.Tweening;

public class FarebaseMassegeController : MonoBehaviour
{

    /// <summary>
    /// Notification ids taken from SaveLoad.list1 in Start; list items whose id is in here are
    /// drawn with normal font, and the list is saved back on pause and quit.
    /// </summary>
    public List<int> notific;
    /// <summary>
    /// Set in Awake, so other scripts reach the controller through it; a later Awake replaces the
    /// reference.
    /// </summary>
    public static FarebaseMassegeController instance = null;
    public Transform container;
    public GameObject notificationItemPrefab;
    public Dictionary<string, string> ndata = new Dictionary<string, string>();
    public Dictionary<string, string> nrawData = new Dictionary<string, string>();
    /// <summary>
    /// Raw JSON string from the message's "payload" data entry, reset to empty for each message.
    /// </summary>
    string payloadData;
    string img_id;
    string image_id;
    Texture2D texture_Img;
    /// <summary>
    /// Firebase registration token, sent as device_id when trigger details are requested; null
    /// until OnTokenReceived runs.
    /// </summary>
    string base_token;
    public Sprite Img_sprite;
    /// <summary>
    /// Last serialized notification list written to PlayerPrefs by this object; it stays null until
    /// the first save, and after a merge a null value makes PopulateItems draw the stored string
    /// instead.
    /// </summary>
    string toSave;
    public string notificationlistURL;
    public float longitude;
    public float latitude;
    /// <summary>
    /// Copy of the PlayerPrefs "countcontainer" value, which is the child count stored after the
    /// last PopulateItems.
    /// </summary>
    float value1;

    /// <summary>
    /// One-shot guard so NotificationHandling starts the backend fetch only once.
    /// </summary>
    bool isActive = true;
    public string AddressURL;
    public GameObject popup;
    string prevdata;
    public GameObject deviceidData;
    public GameObject settingButton;
    public GameObject crossButton;
    /// <summary>
    /// Running ShowPopup coroutine, kept so a new notification can stop it and restart the
    /// animation.
    /// </summary>
    Coroutine co;
    internal static int num;
    Texture2D save_s01_texture;

    void Awake()
    {
        instance = this;
    }

    // Use this for initialization
    public void Start()
    {
        // The token handler also starts the app session, so the messaging handlers must be
        // attached before Firebase delivers a token.
        FirebaseMessaging.TokenReceived += OnTokenReceived;
        FirebaseMessaging.MessageReceived += OnMessageReceived;
        // Load failures are only logged, and notific then takes whatever SaveLoad.list1 holds.
        try
        {
            SaveLoad.Load();

        }
        catch (Exception)
        {
            print("throwexception");
        }

        notific = SaveLoad.list1;

        print("notific" + notific.Count);

        for (int i = 0; i < SaveLoad.list1.Count; i++)
        {
            print("savelist" + SaveLoad.list1[i]);

        }





        // Restores the item count stored by the previous PopulateItems.
        if (PlayerPrefs.HasKey("countcontainer"))
        {
            value1 = PlayerPrefs.GetFloat("countcontainer");

        }
    }

    /// <summary>
    /// Stores the token for trigger requests and publishes it as the session's user id before
    /// starting the app-start call. It then shows the token in the device-id field; a missing field
    /// or InputField is only logged.
    /// </summary>
    public void OnTokenReceived(object sender, TokenReceivedEventArgs token)
    {
        Debug.Log("Received Registration Token: " + token.Token);
        base_token = token.Token;

        SessionAndUserRelated.instance.UNIQUE_USER_ID = token.Token;
        SessionAndUserRelated.instance.AppStartApi();

        try
        {
            deviceidData.GetComponent<InputField>().text = token.Token;
        }
        catch (Exception)
        {
            print("getdeviceidissue");
        }

    }
    /// <summary>
    /// Handles one FCM message. An opened notification reveals the notification panel and hides the
    /// scan, cross and setting buttons; any other message plays the popup. In both cases the
    /// "payload" data value is parsed as JSON and becomes a Notification stored under PlayerPrefs
    /// "Notification". Any exception along the way is logged and the message is dropped.
    /// </summary>
    public void OnMessageReceived(object sender, MessageReceivedEventArgs e)
    {
        Debug.Log("messagerecieved========== ");
       
        try
        {
            if (e.Message.NotificationOpened)
            {
                print("notificationopentrue");
                SettingPanelController.instance.notificationPanel.SetActive(true);
                SettingPanelController.instance.mainScanBtn.SetActive(false);
                SettingPanelController.instance.mainCrossBtn.SetActive(false);
                SettingPanelController.instance.settingBtn.SetActive(false);

            }
            if (!e.Message.NotificationOpened)
            {
                print("notificationopenfalse");
                OnNewNotificationRecieved();
                print("OnMessageReceived1");
            }
            print("OnMessageReceived2");


            // Only the "payload" key is used, and other keys are only logged; without that key the
            // string stays empty.
            payloadData = string.Empty;
            foreach (KeyValuePair<string, string> pair in e.Message.Data)
            {
                print("Now you can access the key and value both separately from this attachStat as:");

                Debug.Log("data : ");
                Debug.Log(pair.Key);
                Debug.Log(pair.Value);

                if (pair.Key == "payload")
                {
                    payloadData = pair.Value;

                }

            }




            print("OnMessageReceived3");

           
            print("OnMessageReceived4");
            // Expected payload shape: title, body, and a dt object holding notification_id and an
            // optional trigger_id. A missing title, body or id only logs and leaves that field at
            // its default.
            var N = JSON.Parse(payloadData);
            JSONObject O = N.AsObject;

           
            print("OnMessageReceived5");

            Notification not1 = new Notification();

            if (O["title"] != null)
            {
                not1.title = O["title"];

            }
            else
            {
                Debug.Log("title is null");
            }
            if (O["body"] != null)
            {
                not1.massege = O["body"];

            }
            else
            {
                Debug.Log("body is null");
            }
            if (O["dt"]["notification_id"] != null)
            {
                not1.id = O["dt"]["notification_id"];

            }
            else
            {
                print("notificationid is null prevdata");
            }
            // With a trigger id, storing and showing wait for DownloadImage with state 0, which
            // saves the image and then appends and repopulates. Without one, the record is
            // appended right away with an empty imgid, the marker PopulateItems uses for text-only
            // items.
            if (O["dt"]["trigger_id"] != null)
            {
                img_id = O["dt"]["trigger_id"];

                StartCoroutine(DownloadImage(img_id, not1, 0));

            }
            else
            {
                not1.imgid = string.Empty;
                string savedData = PlayerPrefs.GetString("Notification", "NODATA");
                Data data = new Data();
                // Starts from an empty Data when nothing was saved; this path appends one entry
                // per message and does not cap the stored list.
                if (savedData != "NODATA")
                    data = JsonUtility.FromJson<Data>(savedData);

                print("data " + data);

                data.allNotificatio.Add(not1);

                toSave = JsonUtility.ToJson(data);
                print("toSave " + toSave);
                PlayerPrefs.SetString("Notification", toSave);

                PopulateItems(toSave);
            }




        }
        catch (Exception ex)
        {
            Debug.Log("exception occur : " + ex.Message);
        }
    }

    /// <summary>
    /// Rebuilds the visible list from serialized Data JSON. Old children are destroyed, then up to
    /// 20 items are created so that the highest index ends up at the top. A null or "NODATA"
    /// argument returns with the list untouched.
    /// </summary>
    public void PopulateItems(string _itemsJson)
    {

        if (_itemsJson == null || _itemsJson == "NODATA")
        {
            print("NoDatatoPopulate : " + _itemsJson);
            return;
        }

        // Remembers the last JSON drawn.
        prevdata = _itemsJson;
        Data data = JsonUtility.FromJson<Data>(_itemsJson);


        for (int i = 0; i < container.childCount; i++)
        {
            Destroy(container.GetChild(i).gameObject);
        }

        if (PlayerPrefs.HasKey("countcontainer"))
        {
            value1 = PlayerPrefs.GetFloat("countcontainer");

        }

        // Example with 5 entries: indices 0 to 4 are instantiated in order and each moves to the
        // first sibling slot, giving a top-to-bottom order of 4,3,2,1,0.
        if (data.allNotificatio.Count <= 20)
        {


            for (int i = 0; i < data.allNotificatio.Count; i++)
            {

                if (i < 20)
                {
                    GameObject item = Instantiate(notificationItemPrefab);

                    Debug.Log("notificcount" + notific.Count);

                    string cid = data.allNotificatio[i].id;

                    int check;

                    // A missing or non-numeric id parses to 0, so that item is checked against 0
                    // in notific.
                    int.TryParse(cid, out check);


                    Debug.Log("memevalue" + check);

                    // Ids listed in notific get FontStyle.Normal on the first child's Text; the
                    // others keep the prefab's style.
                    if (notific.Contains(check))
                    {

                        item.gameObject.transform.GetChild(0).GetComponent<Text>().fontStyle = FontStyle.Normal;

                    }
                    else
                    {
                        print("does not contain values");

                    }



                    item.transform.SetParent(container);
                    item.transform.SetAsFirstSibling();
                    item.transform.localScale = Vector3.one;

                    // An empty imgid means text only. Any other value names a PNG in the Save
                    // folder, and LoadTextureFromFile throws if that file is absent.
                    if (data.allNotificatio[i].imgid == string.Empty)
                    {
                        item.GetComponent<NotificationItem>().Setup(data.allNotificatio[i].title, data.allNotificatio[i].massege, check);


                        print("3POPULATE");
                    }
                    else
                    {

                        var tex8 = new Texture2D(256, 256);

                        // The 256x256 texture from the line above is replaced by the one
                        // LoadTextureFromFile returns.
                        tex8 = LoadTextureFromFile(data.allNotificatio[i].imgid);

                        item.GetComponent<NotificationItem>().Setup1(data.allNotificatio[i].title, data.allNotificatio[i].massege, tex8, check);
                    }
                }

            }
        }
        else
        {
            // Example with 25 entries: i runs from 24 down to 5, giving twenty items, each
            // appended last. The top-to-bottom order is 24 to 5, and indices 0 to 4 are not drawn.
            for (int i = data.allNotificatio.Count - 1; i >= data.allNotificatio.Count - 20; i--)
            {


                GameObject item = Instantiate(notificationItemPrefab);

                string cid = data.allNotificatio[i].id;

                int check;

                int.TryParse(cid, out check);

                Debug.Log(check);


                if (notific.Contains(check))
                {

                    item.gameObject.transform.GetChild(0).GetComponent<Text>().fontStyle = FontStyle.Normal;

                }



                item.transform.SetParent(container);
                item.transform.SetAsLastSibling();
                item.transform.localScale = Vector3.one;

                if (data.allNotificatio[i].imgid == string.Empty)
                {
                    item.GetComponent<NotificationItem>().Setup(data.allNotificatio[i].title, data.allNotificatio[i].massege, check);
                }
                else
                {

                    var tex8 = new Texture2D(256, 256);

                    tex8 = LoadTextureFromFile(data.allNotificatio[i].imgid);

                    item.GetComponent<NotificationItem>().Setup1(data.allNotificatio[i].title, data.allNotificatio[i].massege, tex8, check);

                }


            }
        }

        // Persists the container's child count as a float; Start and the next PopulateItems read
        // it back into value1.
        PlayerPrefs.SetFloat("countcontainer", container.childCount);
    }

    void OnGUI()
    {

    }

    /// <summary>
    /// Persists notific with the GPS address data through SaveLoad on quit; OnApplicationPause does
    /// the same when the app pauses, not when it resumes.
    /// </summary>
    void OnApplicationQuit()
    {

        Debug.Log("Application ending after " + Time.time + " seconds");
        SaveLoad.Save(notific, GPS.instance.addressData);
    }
    void OnApplicationPause(bool pause)
    {
        if (pause)
        {
            SaveLoad.Save(notific, GPS.instance.addressData);
            print("truerun");
        }
    }
    public void SaveData()
    {

    }

    /// <summary>
    /// Fetches trigger details for the trigger id _url, downloads the trigger image, saves it, then
    /// appends not1 to the stored list. State 0 also repopulates the UI; any other state only saves
    /// and leaves display to the caller. If the request fails or the response lacks
    /// data.trigger_image_url, not1 is not stored at all.
    /// </summary>
    IEnumerator DownloadImage(string _url, Notification not1, int state)
    {
        WWWForm form = new WWWForm();


        string urlapi = "http://app-backend.example/gettriggerdetails?trigger_id=" + _url + "&device_id=" + base_token + "&session_id=2";
        // The trigger id becomes the PNG file name, so the saved image and the stored record point
        // to the same file.
        not1.imgid = _url;



        JSONObject O = null;

        using (UnityWebRequest www = UnityWebRequest.Post(urlapi, form))
        {




            // Posts an empty form; every parameter travels in the query string.
            www.chunkedTransfer = true;
            www.SetRequestHeader("content-type", "text/html");

            www.SetRequestHeader("User-Agent", "runscope/0.1");
            yield return www.Send();

            if (www.isNetworkError || www.isHttpError)
            {
                print(www.error);
                print(www.responseCode);
            }
            else
            {


                if (www.isDone)
                {



                    print(www.downloadHandler.text);
                    var N = JSON.Parse(www.downloadHandler.text);
                    O = N.AsObject;



                }
            }

        }

        // O stays null after a network or HTTP error, which leads to the log branch below.
        if (O != null && O["data"]["trigger_image_url"] != null)
        {
            string _imgurl = O["data"]["trigger_image_url"];



            WWW wwwimage = new WWW(_imgurl);

            yield return wwwimage;

            // A failed download keeps the notification without its image.
            if (wwwimage.error == null)
            {
                SaveTextureToFile(wwwimage.texture, not1.imgid);
            }
            else
            {
                not1.imgid = string.Empty;
            }
            wwwimage.Dispose();

            // The stored list is read only now, after both downloads, so entries saved while this
            // coroutine waited are kept.
            string savedData = PlayerPrefs.GetString("Notification", "NODATA");
            Data data = new Data();
            if (savedData != "NODATA")
                data = JsonUtility.FromJson<Data>(savedData);


            data.allNotificatio.Add(not1);

            toSave = JsonUtility.ToJson(data);
            PlayerPrefs.SetString("Notification", toSave);

            if (state == 0)
            {
                PopulateItems(toSave);


            }
            else
            {
                print("stateis1datasaved");
            }

        }
        else
        {
            Debug.Log("Image is null after getting id");
        }

    }

    /// <summary>
    /// Restarts the popup: it stops a running ShowPopup, hides the popup and sets its Y scale to
    /// zero instantly. ShowPopup then starts again, so each message replays the animation from zero
    /// height.
    /// </summary>
    public void OnNewNotificationRecieved()
    {
        if (co != null)
        {
            StopCoroutine(co);
        }

        popup.SetActive(false);
        popup.transform.DOScaleY(0, 0);
        co = StartCoroutine("ShowPopup");
    }

    /// <summary>
    /// Shows the popup and grows its Y scale to 1 over one second. Two seconds after the start it
    /// collapses the scale instantly, and the object stays active at zero height.
    /// </summary>
    IEnumerator ShowPopup()
    {
        popup.SetActive(true);
        popup.transform.DOScaleY(1, 1);
        yield return new WaitForSeconds(2);
        popup.transform.DOScaleY(0, 0);

    }
    /// <summary>
    /// Writes the texture as PNG bytes to filename plus ".png" in persistentDataPath/Save, creating
    /// the folder first; an existing file with that name is overwritten.
    /// </summary>
    private void SaveTextureToFile(Texture2D texture, string filename)
    {
        filename = filename + ".png";
        if (!System.IO.Directory.Exists(Application.persistentDataPath + "/Save/"))
        {
            System.IO.Directory.CreateDirectory(Application.persistentDataPath + "/Save/");

        }

        System.IO.File.WriteAllBytes(ResolveSavePath(filename), texture.EncodeToPNG());

    }

    /// <summary>
    /// Maps a file name to a full path inside persistentDataPath/Save and throws ArgumentException
    /// if normalization leaves that folder. Example: "../x.png" resolves to
    /// persistentDataPath/x.png and is rejected. The trailing separator on baseDir stops a sibling
    /// folder such as SaveOld from passing the prefix test.
    /// </summary>
    private static string ResolveSavePath(string filename)
    {
        string baseDir = System.IO.Path.GetFullPath(System.IO.Path.Combine(Application.persistentDataPath, "Save")) + System.IO.Path.DirectorySeparatorChar;
        string fullPath = System.IO.Path.GetFullPath(System.IO.Path.Combine(baseDir, filename));
        if (!fullPath.StartsWith(baseDir, StringComparison.Ordinal))
        {
            throw new ArgumentException("Invalid file name: " + filename);
        }
        return fullPath;
    }

    /// <summary>
    /// Reads filename plus ".png" from the Save folder into texture_Img; when LoadImage succeeds,
    /// the image's own size replaces the starting 256x256. Each call creates a new texture and
    /// repoints the shared field.
    /// </summary>
    private Texture2D LoadTextureFromFile(string filename)
    {
        filename = filename + ".png";
        byte[] fileData;
        fileData = System.IO.File.ReadAllBytes(ResolveSavePath(filename));


        texture_Img = new Texture2D(256, 256);
        texture_Img.LoadImage(fileData);
        return texture_Img;
    }

    /// <summary>
    /// Starts the backend notification fetch on the first call only; later calls do nothing because
    /// isActive stays false.
    /// </summary>
    public void NotificationHandling()
    {


        if (isActive)
        {
            StartCoroutine(GettingNotificationData());
            print("getnotificationDatameingya");
            isActive = false;
        }

    }



    /// <summary>
    /// Requests the device's notification list with UNIQUE_USER_ID as device_id. The response
    /// should hold a data array whose entries carry id, title, content and an optional
    /// payload.trigger_id. Each entry becomes a Notification and the batch goes to
    /// NotificationDataDownload; request errors are only logged.
    /// </summary>
    IEnumerator GettingNotificationData()
    {

        if (notificationlistURL == null)
        {
            print("notificationurlisnull");



        }




        string url = "http://app-backend.example/get_my_notification?device_id=" + SessionAndUserRelated.instance.UNIQUE_USER_ID;
        print("notificationid   " + url);
        using (UnityWebRequest www = UnityWebRequest.Get(url))
        {

            www.downloadHandler = new DownloadHandlerBuffer();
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
                    // handle the result


                    // Get the data of the download
                    string result = Encoding.UTF8.GetString(www.downloadHandler.data);
                    print("listurl  " + www.downloadHandler.text);
                    var N = JSON.Parse(www.downloadHandler.text);
                    JSONObject O = N.AsObject;

                    int c = O["data"].Count;

                    print("backhanddatacount" + c);
                    Data datae = new Data();
                    for (int i = 0; i < c; i++)
                    {
                        Notification not1 = new Notification();
                        if (O["data"][i]["id"] != null)
                        {
                            not1.id = O["data"][i]["id"];
                        }
                        else
                        {
                            print("backhandid is null");
                        }
                        if (O["data"][i]["title"] != null)
                        {
                            not1.title = O["data"][i]["title"];
                        }
                        else
                        {
                            print("backhandtitle is null");
                        }
                        if (O["data"][i]["content"] != null)
                        {
                            not1.massege = O["data"][i]["content"];
                        }
                        else
                        {
                            print("backhandcontent is null");
                        }
                        if (O["data"][i]["payload"]["trigger_id"] != null)
                        {
                            not1.imgid = O["data"][i]["payload"]["trigger_id"];
                        }
                        else
                        {
                            // null rather than empty tells NotificationDataDownload that no image
                            // download is needed; it turns null into the empty-string marker
                            // before storing.
                            not1.imgid = null;

                        }
                        datae.allNotificatio.Add(not1);






                    }
                    NotificationDataDownload(datae);


                }
            }


        }






    }

    /// <summary>
    /// Builds a batch from a JSON array passed in from native code, with entries keyed id, title
    /// and content, all without images. The batch is merged through NotificationDataDownloadNative.
    /// </summary>
    public void GetNotificationDataFromNative(JSONArray obj)
    {
        Debug.Log("datasendobj" + obj);

        int c = obj.Count;

        print("nativedatacount" + c);
        Data datae = new Data();
        for (int i = 0; i < c; i++)
        {
            Notification not1 = new Notification();
            if (obj[i]["id"] != null)
            {
                not1.id = obj[i]["id"];
            }
            else
            {
                print("unique_id is null");
            }
            if (obj[i]["title"] != null)
            {
                not1.title = obj[i]["title"];
            }
            else
            {
                print("nativetitle is null");
            }
            if (obj[i]["content"] != null)
            {
                not1.massege = obj[i]["content"];
            }
            else
            {
                print("nativecontent is null");
            }
            not1.imgid = null;
            datae.allNotificatio.Add(not1);
        }

        NotificationDataDownloadNative(datae);

    }

    /// <summary>
    /// Same as GetNotificationDataFromNative for the iOS shape: entries under obj["data"], keyed
    /// unique_id, Notif_title and Notif_content.
    /// </summary>
    public void GetNotificationDataFromNativeIOS(JSONObject obj)
    {
        Debug.Log("datasendobj" + obj["data"][0]);

        int c = obj["data"].Count;

        print("nativedatacount" + c);
        Data datae = new Data();
        for (int i = 0; i < c; i++)
        {
            Notification not1 = new Notification();
            if (obj["data"][i]["unique_id"] != null)
            {
                not1.id = obj["data"][i]["unique_id"];
            }
            else
            {
                print("unique_id is null");
            }
            if (obj["data"][i]["Notif_title"] != null)
            {
                not1.title = obj["data"][i]["Notif_title"];
            }
            else
            {
                print("nativetitle is null");
            }
            if (obj["data"][i]["Notif_content"] != null)
            {
                not1.massege = obj["data"][i]["Notif_content"];
            }
            else
            {
                print("nativecontent is null");
            }
            not1.imgid = null;
            datae.allNotificatio.Add(not1);
        }

        print("nativeiosdatacount : " + datae.allNotificatio.Count);

        NotificationDataDownloadNative(datae);

    }

    /// <summary>
    /// Merges a fetched batch into the stored list by id, searching the stored list from its end
    /// for each incoming entry; j or k reaching -1 means the id is new. New text-only entries are
    /// inserted at index 0 and saved at once. New entries with a trigger id go to DownloadImage
    /// with state 1, which appends them after its downloads. The branches for over 20 and 1 to 20
    /// stored entries act the same, and the empty case skips the search.
    /// </summary>
    public void NotificationDataDownload(Data backhanddata)
    {
        Data prevData = new Data();

        // prevData is read once; text-only entries inserted into it are also searched for later
        // ids in the same batch.
        string savedData = PlayerPrefs.GetString("Notification", "NODATA");
        if (savedData != "NODATA")
            prevData = JsonUtility.FromJson<Data>(savedData);

        else
        {
            print("dataisemptynothingtosave");
        }
        for (int i = 0; i < backhanddata.allNotificatio.Count; i++)
        {

            print("newid" + backhanddata.allNotificatio.Count);
            string a = backhanddata.allNotificatio[i].id;

            if (prevData.allNotificatio.Count > 20)
            {
                print("prevData.allNotificatio>20");
                int j = prevData.allNotificatio.Count - 1;
                print("1  " + j);
                for (; j >= 0; j--)
                {

                    if (a == prevData.allNotificatio[j].id)
                    {
                        break;

                    }

                }
                // Example: with stored ids 7,8,9, incoming 8 stops the search at j=1, while
                // incoming 10 runs j down to -1 and is added.
                if (j == -1)
                {
                    if (backhanddata.allNotificatio[i].imgid == null)
                    {
                        backhanddata.allNotificatio[i].imgid = string.Empty;
                        // Index 0 is the low-index end, which PopulateItems draws at the bottom of
                        // the list.
                        prevData.allNotificatio.Insert(0, backhanddata.allNotificatio[i]);
                        toSave = JsonUtility.ToJson(prevData);
                        PlayerPrefs.SetString("Notification", toSave);
                        print("dataissavedbutnotimage");
                    }
                    else
                    {
                        print("data is saved with image");

                        StartCoroutine(DownloadImage(backhanddata.allNotificatio[i].imgid, backhanddata.allNotificatio[i], 1));
                    }

                }


            }
            else if (prevData.allNotificatio.Count > 0 && prevData.allNotificatio.Count <= 20)
            {
                print("prevData.allNotificatio>0&&prevData.allNotificatio<=20");
                int k = prevData.allNotificatio.Count - 1;


                for (; k >= 0; k--)
                {
                    if (a == prevData.allNotificatio[k].id)
                    {
                        break;

                    }

                }
                if (k == -1)
                {
                    if (backhanddata.allNotificatio[i].imgid == null)
                    {
                        backhanddata.allNotificatio[i].imgid = string.Empty;
                        prevData.allNotificatio.Insert(0, backhanddata.allNotificatio[i]);
                        toSave = JsonUtility.ToJson(prevData);
                        PlayerPrefs.SetString("Notification", toSave);
                        print("dataissavedbutnotimage");
                    }
                    else
                    {
                        print("dataissavedwithimage");
                        StartCoroutine(DownloadImage(backhanddata.allNotificatio[i].imgid, backhanddata.allNotificatio[i], 1));
                    }

                }
            }
            else if (prevData.allNotificatio.Count == 0)
            {
                print("prevData.allNotificatio==0");
                if (backhanddata.allNotificatio[i].imgid == null)
                {
                    backhanddata.allNotificatio[i].imgid = string.Empty;
                    prevData.allNotificatio.Insert(0, backhanddata.allNotificatio[i]);
                    toSave = JsonUtility.ToJson(prevData);
                    PlayerPrefs.SetString("Notification", toSave);
                    print("dataissavedbutnotimage");
                }
                else
                {
                    StartCoroutine(DownloadImage(backhanddata.allNotificatio[i].imgid, backhanddata.allNotificatio[i], 1));
                }

            }


        }

        // Reloads SaveLoad data before drawing; load failures are only logged.
        try
        {
            SaveLoad.Load();

        }
        catch (Exception)
        {
            print("throwexception");
        }



        // Because toSave is a field, it can hold a value serialized by an earlier call; only null
        // falls back to PlayerPrefs.
        if (toSave == null)
        {
            print("tosaveisnull");
            PopulateItems(PlayerPrefs.GetString("Notification", "NODATA"));

        }
        else
        {

            PopulateItems(toSave);
        }
        Debug.Log(">>>>>>>>>>>populaterun");
    }

    /// <summary>
    /// Same merge as NotificationDataDownload for native batches, with two differences. New
    /// text-only entries are appended at the high-index end, which PopulateItems draws at the top.
    /// SaveLoad is not reloaded before drawing.
    /// </summary>
    public void NotificationDataDownloadNative(Data backhanddata)
    {
        Data prevData = new Data();

        string savedData = PlayerPrefs.GetString("Notification", "NODATA");
        if (savedData != "NODATA")
            prevData = JsonUtility.FromJson<Data>(savedData);

        else
        {
            print("dataisemptynothingtosave");
        }
        for (int i = 0; i < backhanddata.allNotificatio.Count; i++)
        {

            print("newid" + backhanddata.allNotificatio.Count);
            string a = backhanddata.allNotificatio[i].id;

            if (prevData.allNotificatio.Count > 20)
            {
                print("prevData.allNotificatio>20");
                int j = prevData.allNotificatio.Count - 1;
                print("1  " + j);
                for (; j >= 0; j--)
                {

                    if (a == prevData.allNotificatio[j].id)
                    {
                        break;

                    }

                }
                if (j == -1)
                {
                    if (backhanddata.allNotificatio[i].imgid == null)
                    {
                        backhanddata.allNotificatio[i].imgid = string.Empty;
                        prevData.allNotificatio.Add(backhanddata.allNotificatio[i]);
                        toSave = JsonUtility.ToJson(prevData);
                        PlayerPrefs.SetString("Notification", toSave);
                        print("dataissavedbutnotimage");
                    }
                    else
                    {
                        print("data is saved with image");

                        StartCoroutine(DownloadImage(backhanddata.allNotificatio[i].imgid, backhanddata.allNotificatio[i], 1));
                    }

                }


            }
            else if (prevData.allNotificatio.Count > 0 && prevData.allNotificatio.Count <= 20)
            {
                print("prevData.allNotificatio>0&&prevData.allNotificatio<=20");
                int k = prevData.allNotificatio.Count - 1;


                for (; k >= 0; k--)
                {
                    if (a == prevData.allNotificatio[k].id)
                    {
                        break;

                    }

                }
                if (k == -1)
                {
                    if (backhanddata.allNotificatio[i].imgid == null)
                    {
                        backhanddata.allNotificatio[i].imgid = string.Empty;
                        prevData.allNotificatio.Add(backhanddata.allNotificatio[i]);
                        toSave = JsonUtility.ToJson(prevData);
                        PlayerPrefs.SetString("Notification", toSave);
                        print("dataissavedbutnotimage");
                    }
                    else
                    {
                        print("dataissavedwithimage");
                        StartCoroutine(DownloadImage(backhanddata.allNotificatio[i].imgid, backhanddata.allNotificatio[i], 1));
                    }

                }
            }
            else if (prevData.allNotificatio.Count == 0)
            {
                print("prevData.allNotificatio==0");
                if (backhanddata.allNotificatio[i].imgid == null)
                {
                    backhanddata.allNotificatio[i].imgid = string.Empty;
                    prevData.allNotificatio.Add(backhanddata.allNotificatio[i]);
                    toSave = JsonUtility.ToJson(prevData);
                    PlayerPrefs.SetString("Notification", toSave);
                    print("dataissavedbutnotimage");
                }
                else
                {
                    StartCoroutine(DownloadImage(backhanddata.allNotificatio[i].imgid, backhanddata.allNotificatio[i], 1));
                }

            }


        }

        if (toSave == null)
        {
            print("tosaveisnull");
            PopulateItems(PlayerPrefs.GetString("Notification", "NODATA"));

        }
        else
        {

            PopulateItems(toSave);
        }
        Debug.Log(">>>>>>>>>>>populaterun");
    }
}
