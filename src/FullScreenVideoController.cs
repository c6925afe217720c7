/*
 * Downloads a video to local storage and plays it full screen in landscape, keeping both the
 * download details and the saved file path per image id. PlayFullScreenVideo stores the URL and
 * name as JSON in videoDataRecord and starts DownloadVideo. Once the file exists, its path is
 * recorded in videoRecord and PlayDownloadedVideo takes over. ReScanForVideo reuses that state for
 * a target seen before: a saved path plays straight away, while stored details alone restart the
 * download. The coroutine handles are kept in public fields.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Video;
using UnityEngine.Networking;
using System.IO;
using System;
using EasyAR;
/// <summary>
/// Serializable so that JsonUtility can turn the URL and name into the string kept in
/// videoDataRecord, and back.
/// </summary>
[Serializable]public class VideoData
{
    public string url;
    public string videoName;
  

}

public class FullScreenVideoController : MonoBehaviour
{
    public static FullScreenVideoController instance = null;

    public bool isVideoPlaying;
    internal VideoPlayer videoPlayer;

    public Coroutine co1;
    public Coroutine co2;
    public Coroutine co3;
    public Coroutine co4;

    public Canvas videoControllCanvas;
    public GameObject loadingBar;
    public GameObject playButton;
    public GameObject pauseButton;
    LoadingController loadingController;

    string currentVideoUrl = string.Empty;
    string currentVideoName = string.Empty;
    /// <summary>
    /// Maps an image id to the full path of its downloaded file.
    /// </summary>
    public Dictionary<string, string> videoRecord = new Dictionary<string, string>();
    /// <summary>
    /// Maps an image id to the VideoData JSON, recorded before any download starts.
    /// </summary>
    public Dictionary<string, string> videoDataRecord = new Dictionary<string, string>();

    /// <summary>
    /// Set while a file is being fetched; cleared on the path that reaches playback.
    /// </summary>
    internal static bool isDownloading;

    void Awake()
    {
        // Only the first instance is stored. The control canvas stays hidden until
        // PlayFullScreenVideo shows it.
        if (instance == null)
        {
            instance = this;
        }

        videoPlayer = gameObject.GetComponent<VideoPlayer>();
        loadingController = loadingBar.GetComponent<LoadingController>();
        videoControllCanvas.gameObject.SetActive(false);
    }

    public void ReScanForVideo(string imageId)
    {
        // A recorded path means the file is already on disk, so playback starts without any
        // download.
        if (videoRecord.ContainsKey(imageId))
        {
            ScanBtnController.instance.scaningMsg.SetActive(false);
            print("videorecord");
            Screen.orientation = ScreenOrientation.LandscapeRight;

            foreach (KeyValuePair<string, string> entry in videoRecord)
            {
                Debug.Log("videorecord : ");
                Debug.Log(entry.Key);
                Debug.Log(entry.Value);
            }
            //Find Tracker and stop image detection 
            FindObjectOfType<ImageTrackerBehaviour>().StopTrack();
            ScanBtnController.instance.canScan = false;
            isVideoPlaying = true;
            StartCoroutine(PlayDownloadedVideo(videoRecord[imageId]));
        }

        else
        {
            print("videodatarecord");
            // The stored details are decoded and the download runs again. An id found in neither
            // record only prints.
            if (videoDataRecord.ContainsKey(imageId))
            {
                ScanBtnController.instance.scaningMsg.SetActive(false);
                // Portrait during the download; DownloadVideo switches to landscape before
                // playing.
                Screen.orientation = ScreenOrientation.Portrait;
                //Find Tracker and stop image detection 
                FindObjectOfType<ImageTrackerBehaviour>().StopTrack();
                ScanBtnController.instance.canScan = false;
                isVideoPlaying = true;
                VideoData data = new VideoData();
                string ser = videoDataRecord[imageId];
                data = JsonUtility.FromJson<VideoData>(ser);
                co4 = StartCoroutine(DownloadVideo(data.url, data.videoName, imageId));
                print("insidevideodatarecord");
            }
        }
    }

    public void PlayFullScreenVideo(string _url, string _videoName,string imageId)
    {
        APIRequestController.instance.isPreparing = false;
        ScanBtnController.instance.scaningMsg.SetActive(false);
        VideoData videodata = new VideoData();
        videodata.url = _url;
        videodata.videoName = _videoName;
       
        string videoDataInJson = JsonUtility.ToJson(videodata);
        // Dictionary.Add throws when imageId already has an entry, which stops the rest of this
        // method.
        videoDataRecord.Add(imageId, videoDataInJson);

        videoControllCanvas.gameObject.SetActive(true);
        isVideoPlaying = true;
        currentVideoUrl = _url;
        currentVideoName = _videoName;
        co1 = StartCoroutine(DownloadVideo(currentVideoUrl, currentVideoName,imageId));
    }

    public IEnumerator DownloadVideo(string _videoUrl, string _videoName,string imageId)
    {
        // The extension is added here even if the name already ends in one.
        _videoName = _videoName + ".mp4";

        string basePath = Path.GetFullPath(Application.persistentDataPath);
        string videoPath = Path.GetFullPath(Path.Combine(basePath, _videoName));
        string basePrefix = basePath.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
        // The resolved path must stay inside persistentDataPath, so a name such as "../x" ends the
        // coroutine before the loading bar appears. The trailing separator stops a sibling folder
        // whose name merely starts with the same text from passing.
        if (!videoPath.StartsWith(basePrefix, StringComparison.Ordinal))
        {
            print("invalid video name : " + _videoName);
            yield break;
        }
        loadingBar.SetActive(true);
        ScanBtnController.instance.scanBtn.SetActive(false);
        // An existing file with the same name is reused without downloading, so file names act as
        // the cache key across image ids.
        if (!File.Exists(videoPath))
        {
            isDownloading = true;
            WWW www = new WWW(_videoUrl);
            // The progress display runs alongside the wait loop and ends by itself once the
            // request is done.
            co2 = StartCoroutine(ShowProgress(www));

            while (!www.isDone)
            {
                yield return www;
            }
            if (www.isDone)
            {
                print("wwwwdone");
            }
            // A failed download writes no file and ends as the close button does.
            if (www.error != null)
            {
                StopVideo();
                yield break;
            }
            File.WriteAllBytes(videoPath, www.bytes);
            print("writedone");
            yield return null;

        }

        // Recorded only once per image id, so a later call for the same id keeps the first path.
        if (!videoRecord.ContainsKey(imageId))
        {
            print("videorecord run");
            videoRecord.Add(imageId, videoPath);

        }

        loadingBar.SetActive(false);
        isDownloading = false;
        yield return null;
        Screen.orientation=ScreenOrientation.LandscapeRight;
        print("m1");
        // Playback always reads the local file, never the remote URL.
        co3 = StartCoroutine(PlayDownloadedVideo(videoPath));

    }

    public IEnumerator PlayDownloadedVideo(string _videoPath)
    {
        print("videopathurl" + _videoPath);
        // VideoPlayer reads the local file through its url property. Play starts preparation, and
        // the loop below waits for it to finish.
        videoPlayer.url = _videoPath;
        print("videoplayerurl" + videoPlayer.url);
        videoPlayer.Play();
        ScanBtnController.instance.scanBtn.SetActive(false);
        if (Screen.orientation==ScreenOrientation.Portrait)
        {
            print("potraitorientation");
            Screen.orientation = ScreenOrientation.LandscapeRight;
        }
        print("m5");
        loadingController.SetText("Preparing video...");
        while (!videoPlayer.isPrepared)
        {
            yield return null;
        }
        print("m6");
        loadingController.SetText(string.Empty);
        pauseButton.SetActive(true);

        // The AR engine is paused only after the video is prepared and the pause button is
        // showing.
        Engine.Pause();
    }

    public IEnumerator ShowProgress(WWW www)
    {
        while (!www.isDone)
        {
            // P0 shows progress as a whole percentage, so a progress of 0.456 displays as about 46
            // percent.
            loadingController.SetText("Downloading...  " + string.Format("{0:P0}", www.progress));
            loadingController.UpdateBar(www.progress);
            yield return new WaitForSeconds(0.1f);
        }
    }

    /// <summary>
    /// Ends playback through ScanBtnController's close handler, which is also used when a download
    /// fails.
    /// </summary>
    public void StopVideo()
    {
        ScanBtnController.instance.OnCloseClicked();
    }

    public void PlayPauseButton(bool isPlay)
    {
        if (isPlay)
        {
            videoPlayer.Play();
        }
        else
        {
            videoPlayer.Pause();
        }
    }

    public void HideLoadingBar()
    {
        loadingController.SetText(string.Empty);
        loadingBar.SetActive(false);
    }

}
