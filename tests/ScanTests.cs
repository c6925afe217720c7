/*
 * Drives the scanning screen end to end. A test clicks scan, sends "see" with a marker id and
 * steps frames, then checks which named objects are active, the video player state, the screen
 * orientation and the request log. These tests treat each marker id as one kind of content: 1 a
 * gallery, 2 a downloaded video, 3 a YouTube link resolved to a video, 4 text, 5 to 7 web links,
 * and 99 unknown. AssertScanner describes the idle scanner state that every close, back key or
 * timeout must return to.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;
using Xunit;

public class ScanTests : AppTest
{
    /// <summary>
    /// GameObject.Find only returns active objects, so this reports whether the named object is
    /// currently visible.
    /// </summary>
    static bool Shown(string name)
    {
        return GameObject.Find(name) != null;
    }

    static VideoPlayer Video
    {
        // Looks the player up again on every access, so each assertion reads its current state.
        get { return Find<VideoPlayer>("FullScreenVideoController"); }
    }

    /// <summary>
    /// Starts scanning, puts the given marker in view and steps one frame so it can be detected.
    /// </summary>
    static void Scan(string id)
    {
        Host.Command("send ScanBtnController OnClicked");
        Host.Command("see " + id);
        Host.Frame();
    }

    // Steps frames for the given seconds of real time, so that server answers can come.
    static void Run(float seconds)
    {
        Stopwatch clock = Stopwatch.StartNew();
        while (clock.Elapsed.TotalSeconds < seconds)
        {
            // The 1 ms sleep lets wall-clock time pass between frames; the loop stops on elapsed
            // real time, not on a frame count.
            Host.Frame();
            Thread.Sleep(1);
        }
    }

    /// <summary>
    /// Idle scanner: scan and setting buttons are visible, there is no scanning message, pause
    /// button or YouTube status text, and the screen is in portrait.
    /// </summary>
    static void AssertScanner()
    {
        Assert.True(Shown("scanBtn") && Shown("settingBtn"));
        Assert.False(Shown("scaningMsg") || Shown("pauseButton") || Shown("utubeDebug"));
        Assert.Equal(ScreenOrientation.Portrait, Screen.orientation);
    }

    [Fact]
    public void ScanWithNoMarkerShowsTheNetworkStatusThenTheCountdownNoticeAndStopsTracking()
    {
        // Makes network reachability report no connection, so the status reads "No internet
        // Connection...".
        Environment.SetEnvironmentVariable("REACHABILITY", "none");
        StartMain();
        Host.Command("send ScanBtnController OnClicked");
        Host.Frame();
        Assert.True(Shown("scaningMsg"));
        Assert.Equal("No internet Connection...", Find<Text>("networkStatus").text);
        // The network status stays up through 1.4 s and is gone by 1.6 s.
        Host.Frames(1.4f);
        Assert.True(Shown("networkStatus"));
        Host.Frames(0.2f);
        Assert.False(Shown("networkStatus"));
        // With no marker found, the countdown notice is still absent at about 9.8 s and present at
        // 10.4 s. By then the scanning message is gone, and after one more second the scanner is
        // idle.
        Host.Frames(8.2f);
        Assert.False(Shown("countdownText"));
        Host.Frames(0.6f);
        Assert.True(Shown("countdownText"));
        Assert.False(Shown("scaningMsg"));
        Host.Frames(1f);
        Assert.False(Shown("countdownText"));
        AssertScanner();
        // Tracking has stopped after the timeout, so showing marker 4 brings no text even after
        // half a second of real time.
        Host.Command("see 4");
        Run(0.5f);
        Assert.False(Shown("TextDataHandler"));
    }

    [Fact]
    public void GalleryMarkerShowsItsFirstImageAndTheButtonsPageThrough()
    {
        StartMain();
        Scan("1");
        // Host.Show describes the screen. The first gallery image is 4x4. Swiping forward shows
        // the 8x6 image and disables the right button, and swiping back disables the left one.
        Until(() => Host.Show().Contains("image image 4x4"));
        Assert.False(Shown("loading"));
        Host.Command("send ImageHandler ClickedOnSwipe true");
        Assert.Contains("image image 8x6", Host.Show());
        Assert.False(Find<Button>("rightBtn").interactable);
        Host.Command("send ImageHandler ClickedOnSwipe false");
        Assert.Contains("image image 4x4", Host.Show());
        Assert.False(Find<Button>("leftBtn").interactable);
        // A found marker does not start the timeout, so no countdown appears after 11 s.
        Host.Frames(11f);
        Assert.False(Shown("countdownText"));
        ImageHandler gallery = Find<ImageHandler>("ImageHandler");
        // The first URL points at none.png, which is expected to fail; only the loaded image
        // stays, so textureList holds one entry and the 8x6 image shows.
        gallery.LoadImageList(SimpleJSON.JSON.Parse("{\"data\":{\"display_image_details\":[{\"display_image_url\":\"" + Host.Server + "/media/none.png\"},{\"display_image_url\":\"" + Host.Server + "/media/gallery2.png\"}]}}").AsObject);
        Until(() => Host.Show().Contains("image image 8x6"));
        Assert.Single(gallery.textureList);
    }

    [Fact]
    public void VideoMarkerDownloadsPlaysFullScreenPausesAndPlaysTheSavedFileWhenScannedAgain()
    {
        StartMain();
        Scan("2");
        Until(() => Shown("loadingBar"));
        Assert.StartsWith("Downloading...", Find<Text>("loadingText").text);
        // Once the pause button shows, the video plays from a file directly in persistentDataPath,
        // in landscape right, with the loading bar and scan button hidden.
        Until(() => Shown("pauseButton"));
        string file = Video.url;
        Assert.True(Video.isPlaying && File.Exists(file));
        Assert.Equal(Path.GetFullPath(Application.persistentDataPath), Path.GetDirectoryName(file));
        Assert.Equal(ScreenOrientation.LandscapeRight, Screen.orientation);
        Assert.False(Shown("loadingBar") || Shown("scanBtn"));
        Host.Command("send FullScreenVideoController PlayPauseButton false");
        Assert.False(Video.isPlaying);
        Host.Command("send FullScreenVideoController PlayPauseButton true");
        Assert.True(Video.isPlaying);

        // Closing stops playback and restores the scanner. Scanning marker 2 again replays the
        // saved file from the same path after one frame, with no new download.
        Host.Command("send ScanBtnController OnCloseClicked");
        Assert.False(Video.isPlaying);
        AssertScanner();
        Scan("2");
        Host.Frame();
        Assert.True(Video.isPlaying && Shown("pauseButton"));
        Assert.Equal(file, Video.url);
        Assert.Equal(ScreenOrientation.LandscapeRight, Screen.orientation);
        // No countdown appears while a video plays, and the scan button stays hidden.
        Host.Frames(11f);
        Assert.False(Shown("countdownText") || Shown("scanBtn"));
        Host.Command("send ScanBtnController OnCloseClicked");
        // A direct call with a none.mp4 URL and id 9 ends back at the scanner, with no loading bar
        // and no 9.mp4 left behind.
        FullScreenVideoController.instance.PlayFullScreenVideo(Host.Server + "/media/none.mp4", "9", "9");
        Until(() => Shown("scanBtn"));
        AssertScanner();
        Assert.False(Shown("loadingBar") || File.Exists(Path.Combine(Application.persistentDataPath, "9.mp4")));
    }

    [Fact]
    public void YoutubeMarkerShowsPreparingThenPlaysTheResolvedLinkAsAVideo()
    {
        StartMain();
        Scan("3");
        Until(() => Shown("utubeDebug"));
        // The text has a leading space. The resolved link is fetched from /media/clip.mp4 and
        // saved as 3.mp4, named after the marker.
        Assert.Equal(" Preparing ...", Find<Text>("utubeDebug").text);
        Until(() => Shown("pauseButton"));
        Assert.False(Shown("utubeDebug"));
        Assert.True(Video.isPlaying);
        Assert.Equal("3.mp4", Path.GetFileName(Video.url));
        Assert.Contains("GET /media/clip.mp4", Log);
        Assert.Equal(ScreenOrientation.LandscapeRight, Screen.orientation);
    }

    [Fact]
    public void UnknownMarkerShowsNothingAndTheTextMarkerThenShowsItsText()
    {
        StartMain();
        Scan("99");
        Run(1f);
        // Marker 99 shows no handler and clears the scanning message, yet scanning goes on: marker
        // 4 then shows its text.
        Assert.False(Shown("TextDataHandler") || Shown("ImageHandler") || Shown("LinkHandler") || Shown("scaningMsg"));
        Host.Command("see 4");
        Until(() => Shown("TextDataHandler"));
        Assert.Equal("Welcome to the exhibition. This marker shows a short text.", Find<Text>("mainText").text);
    }

    [Fact]
    public void LinkMarkersOpenTheWebViewAndClosingItRestoresTheScannerEachTime()
    {
        StartMain();
        // Marker 5 is scanned twice, so the same link must open the web view again.
        string[] markers = { "5", "6", "7", "5" };
        string[] urls = { "http://social.example/pages/examplepage", "http://portal.example/about", "http://partner.example/offers", "http://social.example/pages/examplepage" };
        for (int i = 0; i < markers.Length; i++)
        {
            Scan(markers[i]);
            // The lambda captures i, but Until finishes before the loop moves on, so urls[i] is
            // the current pass's URL.
            Until(() => Log.Contains("WebView " + urls[i]));
            Assert.True(Shown("LinkHandler"));
            if (i == 0)
            {
                Host.Command("send LinkHandler OnClick");
                // Only the first pass presses the handler's own button, which logs an OpenURL for
                // the same address.
                Assert.Contains("OpenURL " + urls[i], Log);
            }
            // The user closes the web view with its own button, or with the back key.
            Host.Command(i % 2 == 0 ? "closeweb" : "key escape");
            Host.Frame();
            AssertScanner();
            // Even passes also check that one back press on the restored scanner opens the exit
            // panel, then answer No.
            if (i % 2 == 0)
            {
                // One back press on the main screen shows the exit panel.
                Host.Command("key escape");
                Host.Frame();
                Assert.True(Shown("exitPanel"));
                ScanBtnController.instance.ExitPanelButton(false);
            }
            // Clearing the log keeps the next pass from matching the previous pass's WebView line;
            // 2.1 s then pass before the next scan.
            ClearLog();
            Host.Frames(2.1f);
        }
    }

    [Fact]
    public void CloseDuringPreparingOrDownloadStopsItAndReturnsToTheScanner()
    {
        StartMain();
        // Closing during YouTube preparation returns straight to the scanner. Closing during a
        // download also leaves no loading bar and no video URL, even after a second of real time.
        Scan("3");
        Until(() => Shown("utubeDebug"));
        Host.Command("send ScanBtnController OnCloseClicked");
        AssertScanner();
        Scan("2");
        Until(() => Shown("loadingBar"));
        Host.Command("send ScanBtnController OnCloseClicked");
        Run(1f);
        AssertScanner();
        Assert.False(Shown("loadingBar"));
        Assert.True(string.IsNullOrEmpty(Video.url));
    }

    [Fact]
    public void CloseStopsScanningElseTheExitPanelNoResumesAndYesEndsTheSession()
    {
        StartMain();
        // Waits for the session id so the closing log line below can name it.
        Until(() => !string.IsNullOrEmpty(SessionAndUserRelated.instance.USER_SESSION_ID));
        Host.Command("send ScanBtnController OnClicked");
        // Closing right after starting a scan stops scanning, so marker 4 then brings neither text
        // nor a countdown within 11 s.
        Host.Command("send ScanBtnController OnCloseClicked");
        AssertScanner();
        Host.Command("see 4");
        Host.Frames(11f);
        Assert.False(Shown("TextDataHandler") || Shown("countdownText"));
        // Close on the idle scanner opens the exit panel and sets timeScale to 0.00001. No
        // restores 1, and Yes ends the session and quits within 0.1 s.
        Host.Command("send ScanBtnController OnCloseClicked");
        Assert.True(Shown("exitPanel"));
        Assert.Equal(0.00001f, Time.timeScale);
        Host.Command("send ScanBtnController ExitPanelButton false");
        Assert.False(Shown("exitPanel"));
        Assert.Equal(1f, Time.timeScale);
        Host.Command("send ScanBtnController OnCloseClicked");
        Host.Command("send ScanBtnController ExitPanelButton true");
        Host.Frames(0.1f);
        Assert.Contains("session " + SessionAndUserRelated.instance.USER_SESSION_ID + " closed", Log);
        Assert.True(Player.hasQuit);
    }

    [Fact]
    public void BackKeyStopsAVideoElseClosesScanningElseShowsTheExitPanel()
    {
        StartMain();
        Scan("2");
        Until(() => Shown("pauseButton"));
        // Back key order: a playing video is stopped first, then active scanning is stopped, and
        // only on the idle scanner does it open the exit panel.
        Host.Command("key escape");
        Host.Frame();
        Assert.False(Video.isPlaying);
        AssertScanner();
        EasyAR.Engine.Show(null);
        Host.Command("send ScanBtnController OnClicked");
        Host.Command("key escape");
        Host.Frame();
        AssertScanner();
        Host.Command("key escape");
        Host.Frame();
        Assert.True(Shown("exitPanel"));
        Assert.Equal(0.00001f, Time.timeScale);
    }
}
