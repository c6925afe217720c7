/*
 * Plays a video on this object's renderer, from either a VideoClip or a URL. A URL video is
 * downloaded once into persistent storage under the given name, with its progress shown on the
 * loading canvas, and is then played from that local file. playMyVideo waits for the player to be
 * prepared before it shows the video material and the play, pause and full-screen buttons.
 * isDeviceOnTarget, set by the pause and play buttons, decides whether a finished download starts
 * playing at once. RresumeDownload resumes either playback or the download, and FullScreen
 * switches between a landscape camera view and the material view.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;

public class VideoPlayerController : MonoBehaviour {
    VideoPlayer _videoPlayer;
    AudioSource _audioSource;
    VideoClip _videoClip;
    public GameObject pauseBtn, playBtn, videoBtnCanvas,loadingWithText;
    /// <summary>
    /// Set once playMyVideo has revealed the video; nothing here sets it back to false.
    /// </summary>
    bool _playing;
    public Material videoMaterial;
    /// <summary>
    /// True when the file already exists locally or a download has finished without an error.
    /// </summary>
    bool isVideoDownloaded;
    public GameObject FullScnBtn;
    LoadingController loadingController;
    /// <summary>
    /// Counts full-screen presses; while the count is even, the next press goes to full screen.
    /// </summary>
    private int fullCounter = 0;
    private string currentUrl = string.Empty;
    private string currentVideoName = string.Empty;
    /// <summary>
    /// Starts true, so the first download plays as soon as its file is written.
    /// </summary>
    bool isDeviceOnTarget = true;
    void Awake()
    {
        _videoPlayer = GetComponent<VideoPlayer>();
        _audioSource = GetComponent<AudioSource>();
        videoBtnCanvas.SetActive(false);
        pauseBtn.SetActive(false);
        playBtn.SetActive(false);
        loadingWithText.SetActive(false);
        FullScnBtn.SetActive(false);
    }

    public void PlayClip(VideoClip _clip)
    {
        _videoPlayer.clip = _clip;
        _videoPlayer.Play();
        videoBtnCanvas.SetActive(true);
        playBtn.SetActive(false);
        pauseBtn.SetActive(true);
    }

    public void PlayClip(string _url,string _videoName)
    {
        // The renderer stays hidden until playMyVideo swaps in the video material.
        GetComponent<Renderer>().enabled = false;
        loadingWithText.SetActive(true);
        loadingWithText.GetComponent<Canvas>().enabled = true;
        loadingController = loadingWithText.GetComponent<LoadingController>();

        // Kept so that RresumeDownload can restart the same download.
        currentUrl = _url;
        currentVideoName = _videoName;
        StartCoroutine(DownloadVideo(_url, _videoName));
    }

    IEnumerator ShowProgress(WWW www)
    {
        while (!www.isDone)
        {
            // Progress is shown as a percentage with one decimal place, so a progress of 0.4567
            // shows as about 45.7 percent.
            loadingController.SetText(string.Format("{0:P1}", www.progress));
            loadingController.UpdateBar(www.progress);
            yield return new WaitForSeconds(0.1f);

        }
        // Also records the outcome, so a failed download leaves isVideoDownloaded false.
        isVideoDownloaded = www.error == null;
    }

    IEnumerator DownloadVideo(string _videoUrl,string _videoName)
    {
        yield return null;
        // A file with the same name in persistent storage is reused with no download, so the name
        // must change whenever the video content changes.
        if (!System.IO.File.Exists(System.IO.Path.Combine(Application.persistentDataPath, _videoName)))
        {
            WWW www = new WWW(_videoUrl);
            StartCoroutine(ShowProgress(www));
            while (!www.isDone)
            {
                yield return www;
            }
            // A failed download writes no file, and the loading text shows the error.
            if (www.error != null)
            {
                loadingController.SetText(www.error);
                yield break;
            }

            System.IO.File.WriteAllBytes(System.IO.Path.Combine(Application.persistentDataPath, _videoName), www.bytes);

           
        }
        // Reached both for a newly written file and for one that was already stored.
        isVideoDownloaded = true;
        PlayFromLocal(System.IO.Path.Combine(Application.persistentDataPath, _videoName));
    }

    void PlayFromLocal(string _path)
    {
        _videoPlayer.url = _path;
        print("isDeviceOnTarget : " + isDeviceOnTarget);
        // If the user paused before the download finished, the URL is set but playback waits for
        // the play button.
        if (isDeviceOnTarget)
        {
            _videoPlayer.Play();
            StartCoroutine(playMyVideo());
        }
    }

    public void RresumeDownload()
    {
        // Downloaded but not yet playing: plays and reveals the video again. Not downloaded:
        // restarts the download. Downloaded and already playing: nothing more happens.
        if(!_playing && isVideoDownloaded)
        {
            print("Vedeo Download Resume");
            _videoPlayer.Play();
            StartCoroutine(playMyVideo());
        }
        else if(!isVideoDownloaded)
        {
            PlayClip(currentUrl, currentVideoName);
        }
    }

    IEnumerator playMyVideo()
    {
        // Polls once per frame until the player is prepared, then waits 0.1 seconds before showing
        // the video.
        while (!_videoPlayer.isPrepared)
        {
            yield return null;
            loadingController.SetText("Preparing Video ...");
        }


        yield return new WaitForSeconds(0.1f);
        loadingController.SetText(string.Empty);
        GetComponent<Renderer>().enabled = true;
        GetComponent<Renderer>().material = videoMaterial;
       
        
        _playing = true;
        loadingWithText.SetActive(false); 
        videoBtnCanvas.SetActive(true);
        playBtn.SetActive(false);
        pauseBtn.SetActive(true);
        FullScnBtn.SetActive(true);

    }

    public void PauseClip()
    {
        _videoPlayer.Pause();
        playBtn.SetActive(true);
        pauseBtn.SetActive(false);
        isDeviceOnTarget = false;
    }

    public void PlayClipBtn()
    {
        // Play is called here before RresumeDownload, which may call Play again or restart the
        // download.
        _videoPlayer.playOnAwake = true;
        _videoPlayer.Play();
        playBtn.SetActive(false);
        pauseBtn.SetActive(true);
        isDeviceOnTarget = true;

        RresumeDownload();
    }

    public void MuteClip()
    {
        _audioSource.mute = true;
    }

    public void UnMuteClip()
    {
        _audioSource.mute = false;
    }

    public void OnImageTrackFound()
    {

    }

    public void OnImageTrackLost()
    {

    }

    // Update is called once per frame
    void Update ()
    {
        if (_videoPlayer.isPrepared && !_playing)
        {
            
            
        }
    }

    public void FullScreen()
    {
        // With fullCounter at 0 the first press goes to full screen, the second press (1) returns,
        // and so on.
        if (fullCounter % 2 == 0)
        {
            ConvertFullScreen(true);
        }
        else
        {
            ConvertFullScreen(false);

        }

        fullCounter++;

    }

    void ConvertFullScreen(bool toFullScreen)
    {
        if (toFullScreen)
        {
            Screen.orientation = ScreenOrientation.LandscapeLeft;
            // Full screen draws the video on the main camera's near plane, stretched, in
            // landscape. Returning switches back to drawing on the material in portrait and leaves
            // the aspect ratio and camera as they were set.
            _videoPlayer.renderMode = VideoRenderMode.CameraNearPlane;
            _videoPlayer.aspectRatio = VideoAspectRatio.Stretch;
            _videoPlayer.targetCamera = Camera.main;
        }
        else
        {
            Screen.orientation = ScreenOrientation.Portrait;
            _videoPlayer.renderMode = VideoRenderMode.MaterialOverride;
        }

    }

}
