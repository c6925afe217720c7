/*
 * Runs a scan session. A click resumes EasyAR, starts tracking, shows the scanning message and
 * starts a 10 second countdown alongside a short network status check. If the countdown ends while
 * APIRequestController.countdownstatus is false, the session times out: the cross button is
 * blocked for one second while a notice shows, then the scan UI returns in portrait and tracking
 * stops. OnCloseClicked takes one of three exits: it cancels a playing or loading video, cancels
 * an idle scan, or asks whether to quit the app. Other scripts check canScan before reacting to a
 * found target.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using EasyAR;

public class ScanBtnController : MonoBehaviour {
    /// <summary>
    /// Only the first instance is kept; later ones still run Awake but do not replace it.
    /// </summary>
    public static ScanBtnController instance;
    int counter = 0;
	public bool canScan;
    public GameObject scanBtn, exitPanel, scaningMsg, settingBtn, loadingBar;

    /// <summary>
    /// cor holds the countdown coroutine so that the close handlers and target detection can stop
    /// it; ns holds the network check.
    /// </summary>
    internal Coroutine cor,ns;
    float currCountdownValue;
    public GameObject countdownText;
    public GameObject crossbutton;
    
    
    void Awake() {
        if (instance == null)
        {
            instance = this;
        }
        // The exit prompt, scanning message and settings button all start hidden.
        exitPanel.SetActive(false);
        scaningMsg.SetActive(false);
        settingBtn.SetActive(false);
    }

    public void OnClicked() {
        EasyAR.Engine.Resume();
     Object.FindObjectOfType<ImageTrackerBehaviour>().StartTrack();
        YoutubePlayer.utubeState = true;
        canScan = true;
        scaningMsg.SetActive(true);
        ns =StartCoroutine(NetworkStatusCheck());
       // canScan is set before the countdown starts, so targets are accepted during its 10
       // seconds.
       cor= StartCoroutine(StartCountdown(10));
    }

    public IEnumerator NetworkStatusCheck()
    {
        
        // The status indicator is shown for 1.5 seconds only when networkvalue is 11 or 12; any
        // other value ends the check at once.
        if (NetworkReachability1.instance.networkvalue == 11 || NetworkReachability1.instance.networkvalue == 12)
        {
            NetworkReachability1.instance.networkStatus.gameObject.SetActive(true);
           
            yield return new WaitForSeconds(1.5f);
            NetworkReachability1.instance.networkStatus.gameObject.SetActive(false);

        }

    }


    

    public IEnumerator StartCountdown(float countdownValue) {
        currCountdownValue = countdownValue;
        // Counts down one second per step: starting from 10, the loop waits ten times before the
        // value reaches 0.
        while (currCountdownValue > 0) {
            Debug.Log("Countdown: " + currCountdownValue);
            yield return new WaitForSeconds(1.0f);
            currCountdownValue--;
        }
        print("value0");
        // If countdownstatus is true when time runs out, nothing changes and the session stays as
        // it is.
        if (APIRequestController.countdownstatus == false)
        {
            print("inCountdown status");


            // Process view change
            canScan = false;
            // The collider, the button and the raycast target are all switched off, so the cross
            // cannot be pressed during the one-second notice.
            crossbutton.GetComponent<BoxCollider>().enabled = false;
            crossbutton.GetComponent<Button>().interactable = false;
            crossbutton.GetComponent<Image>().raycastTarget = false;
            scaningMsg.SetActive(false);
            countdownText.SetActive(true);

            yield return new WaitForSeconds(1f);
            countdownText.SetActive(false);
            crossbutton.GetComponent<Button>().interactable = true;
            crossbutton.GetComponent<BoxCollider>().enabled = true;
            crossbutton.GetComponent<Image>().raycastTarget = true;
            scanBtn.SetActive(true);
			settingBtn.SetActive(true);
			APIRequestController.countdownstatus = false;
			Screen.orientation = ScreenOrientation.Portrait;
			if (instance.cor!=null)
			{
				instance.StopCoroutine(instance.cor);
			}
			Object.FindObjectOfType<ImageTrackerBehaviour>().StopTrack();
		}
    }


    public void OnCloseClicked() {
        print("isvideoplaying"+FullScreenVideoController.instance.isVideoPlaying);
        // First case: a video is playing, downloading or being prepared.
        if (FullScreenVideoController.instance.isVideoPlaying || FullScreenVideoController.isDownloading || APIRequestController.instance.isPreparing)
        {
            YoutubePlayer.player.utubeDebug.SetActive(false);
            countdownText.SetActive(false);
            APIRequestController.countdownstatus = false;

			if (instance.cor!=null)
			{
				instance.StopCoroutine(instance.cor);
			}
			print("firstcase");
            FullScreenVideoController.instance.HideLoadingBar();
            // Only a download or preparation in progress has coroutines to stop. co1 is stopped
            // directly, and the resolve coroutine, co2, co3 and co4 are stopped only when they are
            // set.
            if (FullScreenVideoController.isDownloading || APIRequestController.instance.isPreparing)
            {
                FullScreenVideoController.instance.StopCoroutine(FullScreenVideoController.instance.co1);
                print("firstcase1");

                if (APIRequestController.instance.reolvecor != null)
                {
                    FullScreenVideoController.instance.StopCoroutine(APIRequestController.instance.reolvecor);
                    print("resolvecor");

                }
                if (FullScreenVideoController.instance.co2 != null)
                {
                    FullScreenVideoController.instance.StopCoroutine(FullScreenVideoController.instance.co2);
                    print("firstcase2");

                }
                if (FullScreenVideoController.instance.co3 != null)
                {
                    FullScreenVideoController.instance.StopCoroutine(FullScreenVideoController.instance.co3);
                    print("firstcase3");

                }
                if (FullScreenVideoController.instance.co4 != null)
                {
                    FullScreenVideoController.instance.StopCoroutine(FullScreenVideoController.instance.co4);
                    print("firstcase4");
                }
                FullScreenVideoController.isDownloading = false;
            }
            APIRequestController.instance.isVideoPlay = false;
            FullScreenVideoController.instance.isVideoPlaying = false;
            FullScreenVideoController.instance.videoPlayer.Stop();
            FullScreenVideoController.instance.playButton.SetActive(false);
            FullScreenVideoController.instance.pauseButton.SetActive(false);
            // Unlike the plain scan case, tracking is not stopped here, but EasyAR is resumed.
            canScan = false;

            scaningMsg.SetActive(false);
            scanBtn.SetActive(true);
            settingBtn.SetActive(true);
            Screen.orientation = ScreenOrientation.Portrait;
            EasyAR.Engine.Resume();
            YoutubePlayer.utubeState = false;
            print("firstcase5");
        }
        else if (canScan)
        {
            YoutubePlayer.player.utubeDebug.SetActive(false);
            print("secondcase");
            countdownText.SetActive(false);
            APIRequestController.countdownstatus = false;
			
			if (instance.cor!=null)
			{
				instance.StopCoroutine(instance.cor);
			}
			
			Object.FindObjectOfType<ImageTrackerBehaviour>().StopTrack();
			EasyAR.Engine.Resume();
            canScan = false;
            scaningMsg.SetActive(false);
            scanBtn.SetActive(true);
			settingBtn.SetActive(true);
			Screen.orientation = ScreenOrientation.Portrait;
            YoutubePlayer.utubeState = false;
        }
        else
        {
            // Third case: nothing is active, so the exit prompt opens and time nearly freezes;
            // ExitPanelButton sets the timescale back to 1 if the user declines.
            print("thirdcase");
            YoutubePlayer.utubeState = false;
            exitPanel.SetActive(true);
            Time.timeScale = 0.00001f;
        }
    }

    /// <summary>
    /// Stops co2, co4 and co3 on FullScreenVideoController when they are set, and leaves co1 and
    /// the resolve coroutine running.
    /// </summary>
    public void DelayReolve()
    {
        if (FullScreenVideoController.instance.co2 != null)
        {
            FullScreenVideoController.instance.StopCoroutine(FullScreenVideoController.instance.co2);
            print("firstcase2");

        }
        if (FullScreenVideoController.instance.co4 != null)
        {
            FullScreenVideoController.instance.StopCoroutine(FullScreenVideoController.instance.co4);
            print("firstcase4");
        }
        if (FullScreenVideoController.instance.co3 != null)
        {
            FullScreenVideoController.instance.StopCoroutine(FullScreenVideoController.instance.co3);
            print("firstcase3");

        }
    }

    void Update() {
    }
    /// <summary>
    /// A detected target hides the scanning message. A lost target shows it again only while
    /// canScan is true, so it does not come back after the session has ended.
    /// </summary>
    public void UpdateScanMsg(bool isTargetDetected) {
        if (isTargetDetected)
        {
            if (scaningMsg != null)
            {
                scaningMsg.SetActive(false);
                print("Scaning text False");
            }
        }
        else
        {
            if (scaningMsg != null && canScan)
            {
                scaningMsg.SetActive(true);
                print("Scaning text True");
            }
        }
    }

    /// <summary>
    /// Yes calls the app end API; No closes the prompt and restores normal time.
    /// </summary>
    public void ExitPanelButton(bool isYes) {
        if (isYes == true)
        {
            SessionAndUserRelated.instance.AppEndapi();
        }
        else
        {
            exitPanel.SetActive(false);
            Time.timeScale = 1;
        }
    }
}
