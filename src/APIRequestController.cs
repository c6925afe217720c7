/*
 * Fetches the content attached to a recognized image target and routes it to the matching viewer.
 * At startup, a key check against keyApiUrl quits the app when the server reports an api_status of
 * 0. RequestApi stops the scan countdown, clears the content flags and posts to url with the
 * target id, device id and session id. The reply's data object is then tested field by field in a
 * fixed order, and the first match decides whether an image gallery, downloaded video, YouTube
 * video, text or link is shown. Each content type records the target id in its own list, and the
 * link types also store their link in webkeys.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;
using System;
using UnityEngine.SceneManagement;
using EasyAR;

public class APIRequestController : MonoBehaviour
{
    /// <summary>
    /// Single persistent instance; FullScreenVideoController and other scripts reach this
    /// controller through it.
    /// </summary>
    public static APIRequestController instance = null;
    public string keyApiUrl;   
    public YoutubePlayer player; 
    public string url;
    public List<int> listInt;
    static int i=0;
    
      public string currentTargetId;
    public string targetId = "1";
    public GameObject TargetObject;
    public bool isVideoPlay = false;
    public bool isWebview = false;
    public bool isImageView = false;
    public bool isYoutubevideoPlay = false;
    internal bool isPreparing;
    public static bool countdownstatus;

    public List<string> allVideosIds;
    public List<string> allYoutubeVideosIds;
    public List<string> allImageGallaryIds;
    public List<string> allWebViewIds;
    public List<string> allTextIds;
    /// <summary>
    /// Maps an image id to the last link shown for it; each link branch overwrites the entry, so a
    /// later reply for the same id replaces the old value.
    /// </summary>
    public Dictionary<string, string> webkeys = new Dictionary<string, string>();
    
    string currentImageId = string.Empty;

    internal Coroutine reolvecor;
    
    void Awake()
    {
        // The first instance survives scene loads, and any later copy destroys its own GameObject,
        // so only one controller handles requests.
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
        }

        else
        {
            Destroy(gameObject);
        }

        CheckKeyAuthentication();
    }

    void CheckKeyAuthentication()
    {
        StartCoroutine(AppAuthenticate());
    }

    IEnumerator AppAuthenticate()
    {
        WWW keyWWW = new WWW(keyApiUrl);
        yield return keyWWW;
        // A network error ends the coroutine without any check or quit, so the app keeps running
        // when the key server can't be reached.
        if (keyWWW.error == null)
        {
            ResolveAuthApi(keyWWW.text);
        }

    }

    void ResolveAuthApi(string response)
    {
        var N = SimpleJSON.JSON.Parse(response);
        SimpleJSON.JSONObject result = N.AsObject;

        // Only an api_status of exactly 0 quits; any other value is treated as success.
        if (result["api_status"] == 0)
        {
            print("Key Authenticated UnSuccessful");
            Application.Quit();
        }
        else
        {
            print("Key Authenticated Successfully");
        }
    }

    /// <summary>
    /// Order matters here: the running ScanBtnController coroutine is stopped and the flags are
    /// cleared before the new ids are stored, so the reply for this target starts from a clean
    /// state. The image, text and link branches dereference TargetObject, so those need a non-null
    /// _target.
    /// </summary>
    public void RequestApi(string targetId, GameObject _target = null)
    {
        ScanBtnController.instance.crossbutton.GetComponent<Button>().interactable = true;
        ScanBtnController.instance.countdownText.SetActive(false);
        countdownstatus = true;
        if (ScanBtnController.instance.cor != null)
        {
            print("runkrgya");
            ScanBtnController.instance.StopCoroutine(ScanBtnController.instance.cor);
        }

        ResetAllBools();
        currentTargetId = targetId;
        TargetObject = _target;
        ScanBtnController.instance.scaningMsg.SetActive(false);
        currentImageId = targetId;
        print("UNIQUE_USER_ID : \n " + SessionAndUserRelated.instance.UNIQUE_USER_ID);
        print("Request for API"+url);
        // url is used as a prefix that ends where the target id belongs, so for target "5" the
        // request goes to url + "5&device_id=<id>&session_id=<session>". The session part
        // contributes nothing until AppStartAPI has stored a session id.
        StartCoroutine(RequestCoroutine(url + targetId + "&device_id="+SessionAndUserRelated.instance.UNIQUE_USER_ID+"&session_id="+SessionAndUserRelated.instance.USER_SESSION_ID,targetId));

    }

    /// <summary>
    /// Clears the content-type flags, so only the branch chosen for the new reply sets one.
    /// </summary>
    void ResetAllBools()
    {
        isVideoPlay = false;     
        isImageView = false;
        isWebview = false;
        isYoutubevideoPlay = false;
    }

    /// <summary>
    /// Posts an empty form to the full URL and passes the reply body on. Network and HTTP errors
    /// are only printed, so no content is shown for that target.
    /// </summary>
    IEnumerator RequestCoroutine(string _url,string image_id)
    {
        print(_url);
        WWWForm form = new WWWForm();
        using(UnityWebRequest www = UnityWebRequest.Post(_url, form))
        {
        www.chunkedTransfer = true;
        www.SetRequestHeader("content-type","text/html");
        yield return www.Send();

        if (www.isNetworkError || www.isHttpError)
        {
            print("requestapi" + www.error);
            print(www.responseCode);
        }

        else if (www.isDone)
        {
        
            print(www.downloadHandler.text);
          
            ConvertToJsonObj(www.downloadHandler.text, image_id);
        }

        }
    }

    /// <summary>
    /// image_id is the id captured when the request started, not the current one.
    /// </summary>
    void ConvertToJsonObj(string _response, string image_id)
    {
        var N = SimpleJSON.JSON.Parse(_response);
        SimpleJSON.JSONObject result = N.AsObject;
        CheckContent(result, image_id);
    }

    //Check the content of the JSON and call the respective function
    void CheckContent(SimpleJSON.JSONObject _object,string image_id)
    {
        // Branches are tried in this order and only the first match runs, so a non-empty
        // display_image_details list wins even when the reply also carries a video or link. The
        // lists use currentTargetId, which holds the latest requested target, while the link
        // branches key webkeys by image_id from the original request; the two differ if another
        // target is requested before this reply arrives.
        if (_object["data"]["display_image_details"].Count > 0)
        {
            if (!allImageGallaryIds.Contains(currentTargetId))
            {
                allImageGallaryIds.Add(currentTargetId);
            }

            isImageView = true;

            LoadImageUrls(_object);
        }

        else if (_object["data"]["video_file_url"] != null)
        {
            if (!allVideosIds.Contains(currentTargetId))
            {
                allVideosIds.Add(currentTargetId);
            }

            isVideoPlay = true;
            // For a trigger_id of 7 this gives "7.mp4", and DownloadVideo appends ".mp4" again, so
            // the file on disk is "7.mp4.mp4".
            string videoName = _object["data"]["trigger_id"] + ".mp4";

            PlayVideo(_object["data"]["video_file_url"],videoName,currentImageId);
        }
        else if (_object["data"]["app_video_link"] != null)
        {
            if (!allYoutubeVideosIds.Contains(currentTargetId))
            {
                allYoutubeVideosIds.Add(currentTargetId);
            }

            isYoutubevideoPlay = true;

            // Passes the link's raw string value and the trigger id, which PlayYoutubeVideo
            // receives as the video name.
            PlayYoutubeVideo(_object["data"]["app_video_link"].Value,_object["data"]["trigger_id"]);
        }
        else if (_object["data"]["field_content"] != null)
        {
            if (!allTextIds.Contains(currentTargetId))
            {
                allTextIds.Add(currentTargetId);

            }

            ShowText(_object);
        }

        else if (_object["data"]["social_links"] != null)
        {
            if (!allWebViewIds.Contains(currentTargetId))
            {
                allWebViewIds.Add(currentTargetId);
            }

            SetSocialLink(_object,image_id);

        }
        else if (_object["data"]["website_link"] != null)
        {
            if (!allWebViewIds.Contains(currentTargetId))
            {
                allWebViewIds.Add(currentTargetId);
            }

            SetWebsitelLink(_object,image_id);
        }
        else if (_object["data"]["other_website_link"] != null)
        {
            if (!allWebViewIds.Contains(currentTargetId))
            {
                allWebViewIds.Add(currentTargetId);
            }

            SetOtherWebsitelLink(_object, image_id);
        }
    }    
    
    /// <summary>
    /// Scanning, tracking and the AR engine are all stopped before the hand-over, so no new target
    /// is recognized while the full-screen video downloads and plays.
    /// </summary>
    void PlayVideo(string _videoUrl,string _videoName,string imageID)
    {
        ScanBtnController.instance.canScan = false;
        //do not rescan
        //Find Tracker and stop image detection
        print("Stop track");
        FindObjectOfType<ImageTrackerBehaviour>().StopTrack();
        Engine.Pause();
        
        isVideoPlay = true;

        FullScreenVideoController.instance.PlayFullScreenVideo(_videoUrl, _videoName,imageID);
    }

    /// <summary>
    /// Child 1 of the target holds the image handler. EnableChild and GetChild use the same index,
    /// as the text (2) and link (3) viewers do.
    /// </summary>
    void LoadImage(string _imgUrl)
    {
        TargetObject.GetComponent<ImageTargetController>().EnableChild(1);
        TargetObject.transform.GetChild(1).gameObject.SetActive(true);
        TargetObject.transform.GetChild(1).gameObject.GetComponent<ImageHandler>().LoadImageFromServer(_imgUrl);
    }

    /// <summary>
    /// Passes the whole reply object, not just a list of URLs, to the image handler.
    /// </summary>
    void LoadImageUrls(SimpleJSON.JSONObject _imgUrls)
    {
        TargetObject.GetComponent<ImageTargetController>().EnableChild(1);
        TargetObject.transform.GetChild(1).gameObject.SetActive(true);
        print("_imgUrls : " + _imgUrls.Count);
        TargetObject.transform.GetChild(1).gameObject.GetComponent<ImageHandler>().LoadImageList(_imgUrls);
    }

    void ShowText(SimpleJSON.JSONObject _object)
    {
        TargetObject.GetComponent<ImageTargetController>().EnableChild(2);
        TargetObject.transform.GetChild(2).gameObject.GetComponent<TextDataHandler>().SetText(_object["data"]["field_content"]);
    }

    /// <summary>
    /// The social link serves as both the title and the target of the link, and it is remembered in
    /// webkeys under image_id.
    /// </summary>
    void SetSocialLink(SimpleJSON.JSONObject _object,string image_id)
    {
        TargetObject.GetComponent<ImageTargetController>().EnableChild(3);

        string key = _object["data"]["social_links"];

        webkeys[image_id] = key;

        print("inapirequest");
        //Open Website here.
        TargetObject.transform.GetChild(3).gameObject.GetComponent<LinkHandler>().SetLink(key, key, image_id);
       
    }

    /// <summary>
    /// Title and link come from separate fields, and webkeys stores the link, not the title.
    /// </summary>
    void SetWebsitelLink(SimpleJSON.JSONObject _object, string image_id)
    {
        TargetObject.GetComponent<ImageTargetController>().EnableChild(3);

        TargetObject.transform.GetChild(3).gameObject.GetComponent<LinkHandler>().SetLink(_object["data"]["website_link_title"], _object["data"]["website_link"],image_id);
        print("inapirequest");
        webkeys[image_id] = _object["data"]["website_link"];
    }

    void SetOtherWebsitelLink(SimpleJSON.JSONObject _object, string image_id)
    {
        TargetObject.GetComponent<ImageTargetController>().EnableChild(3);
        TargetObject.transform.GetChild(3).gameObject.GetComponent<LinkHandler>().SetLink(_object["data"]["other_website_link_title"], _object["data"]["other_website_link"],image_id);
        print("inapirequest");
        webkeys[image_id] = _object["data"]["other_website_link"];

    }

 /// <summary>
 /// Marks the video as preparing and shows " Preparing ..." before YoutubePlayer is asked to
 /// resolve the link with the current image id. The AR engine is paused first, so tracking stays
 /// idle meanwhile.
 /// </summary>
 void PlayYoutubeVideo(string _url,string _vidoName)
    {

        Debug.Log("InPlayyoutubevideoFunction1");
		isVideoPlay = true;
        isPreparing = true;
        ScanBtnController.instance.scaningMsg.SetActive(false);
        YoutubePlayer.player.utubeDebug.GetComponent<Text>().text = " Preparing ...";
        YoutubePlayer.player.utubeDebug.SetActive(true);
        Engine.Pause();
        player.ResolveUrl1(_url,_vidoName, currentImageId);
    }

}
