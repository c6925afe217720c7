/*
 * Exercises the app's device-facing parts by setting environment variables, stepping game time
 * through Host, and reading the captured log, components found by name and a few statics. Several
 * tests call StartMain more than once, and each call starts the app again over the same persistent
 * folder, so what one run saved is seen by the next. Timed checks sample just before and just
 * after an expected switch, so each asserts a window rather than an exact moment.
 */
using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Threading;
using DG.Tweening;
using EasyAR;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;
using Xunit;
using static DG.Tweening.DOTweenCYInstruction;

public class DeviceTests : AppTest
{
    [Fact]
    public void LocationIsPostedOncePerNewCityKeptAcrossRuns()
    {
        Environment.SetEnvironmentVariable("LOCATION", "35.68,139.76");
        // A comma decimal separator is made current, yet the expected form has lng=139.76 and
        // lat=35.68 with dots. The coordinates must therefore be written without regard to the
        // current culture.
        CultureInfo comma = (CultureInfo)CultureInfo.InvariantCulture.Clone();
        comma.NumberFormat.NumberDecimalSeparator = ",";
        CultureInfo.CurrentCulture = comma;
        StartMain();
        Until(() => Log.Contains("POST /saveuserlocation"));
        Assert.Contains("form: state=Tokyo&city=Tokyo&zip=100-0001&lng=139.76&lat=35.68&deviceid=" + SessionAndUserRelated.instance.UNIQUE_USER_ID + "\n", Log);
        // The pause comes while the in-memory list still holds Tokyo. Clearing it before the
        // restart means the second run can only know Tokyo from what was saved.
        Player.Pause(true);
        SaveLoad.list2.Clear();
        StartMain();
        Until(() => Log.Contains("addressdetailsTokyo"));
        Environment.SetEnvironmentVariable("LOCATION", "51.5,-0.12");
        StartMain();
        // Two posts in all after London means the second run did not post Tokyo again. The address
        // list holds both cities in the order they were seen.
        Until(() => Count("POST /saveuserlocation") == 2);
        Assert.Contains("&city=London&", Log);
        Assert.Equal(new[] { "Tokyo", "London" }, GPS.instance.addressData);
    }

    [Fact]
    public void LocationOffOrFailingEndsQuietlyAndNoAddressOrMissingCityOrZipSendPlaceholders()
    {
        // This run has no LOCATION set and the next an unparseable one. Together they are expected
        // to log both messages and make no reverse geocoding request.
        StartMain();
        Environment.SetEnvironmentVariable("LOCATION", "nowhere");
        StartMain();
        Host.Frames(2f);
        Assert.Contains("user has not enabled gps", Log);
        Assert.Contains("device loaction not detected", Log);
        Assert.DoesNotContain("reversegeocode", Log);
        Environment.SetEnvironmentVariable("LOCATION", "0,-30");
        StartMain();
        Until(() => Log.Contains("POST /saveuserlocation"));
        // With no address found at 0,-30, each missing part is sent as its placeholder text.
        Assert.Contains("form: state=State%20Data%20is%20NULL&city=City%20Data%20is%20NULL&zip=Zip%20Data%20is%20NULL&lng=-30&lat=0&", Log);
        SaveLoad.list2.Clear();
        // An answer holding only a state is fed straight in after the list is cleared. A second
        // post is expected with that state and placeholders for city and zip.
        GPS.instance.ConvertToJsonObj("{\"Response\":{\"View\":[{\"Result\":[{\"Location\":{\"Address\":{\"State\":\"Tokyo\"}}}]}]}}", "");
        Until(() => Count("POST /saveuserlocation") == 2);
        Assert.Contains("form: state=Tokyo&city=City%20Data%20is%20NULL&zip=Zip%20Data%20is%20NULL&", Log);
    }

    /// <summary>
    /// Reads the controller's private status code by reflection. The test pairs 13 with the
    /// reachable label, 11 with no connection and 12 with connected but unreachable.
    /// </summary>
    static int NetworkValue() => (int)typeof(NetworkReachability1).GetField("networkvalue", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(NetworkReachability1.instance);

    [Fact]
    public void NetworkStatusFollowsReachabilityAndPing()
    {
        StartMain();
        Text label = NetworkReachability1.instance.networkStatus;
        Until(() => NetworkValue() == 13);
        Assert.Equal("Network Connected and Reachable..", label.text);
        Environment.SetEnvironmentVariable("REACHABILITY", "none");
        Host.Frame();
        Assert.Equal("No internet Connection...", label.text);
        Assert.Equal(11, NetworkValue());
        Environment.SetEnvironmentVariable("REACHABILITY", "carrier");
        Environment.SetEnvironmentVariable("APP_SERVER", "http://127.0.0.1:1");
        StartMain();
        Thread.Sleep(300);
        Host.Frames(10.5f);
        // After the restart the label is taken again from the new instance, not from the one held
        // in label.
        Assert.Equal("Network Connected but not reachable..", NetworkReachability1.instance.networkStatus.text);
        Assert.Equal(12, NetworkValue());
    }

    [Fact]
    public void PluginStartsLocationServiceAndLaunchesDemoPush()
    {
        StartMain();
        Assert.Contains("PluginClass setContext\nclass 2\nPluginClass startLocationService\n", Log);
        Host.Command("send BackBtnController OnfireNotification");
        Assert.Contains("Notification: demo push", Log);
    }

    [Fact]
    public void MarkerVideoDownloadsPlaysAndTakesItsButtons()
    {
        StartMain();
        ImageTargetController target = Find<ImageTargetController>("ImageTarget");
        target.EnableChild(0);
        VideoPlayerController video = Find<VideoPlayerController>("VideoPlayerController");
        VideoPlayer player = video.GetComponent<VideoPlayer>();
        AudioSource audio = video.GetComponent<AudioSource>();
        // A missing file shows the 404 in the loading text and leaves nothing under the saved
        // name.
        video.PlayClip(Host.Server + "/media/none.mp4", "2.mp4");
        Until(() => video.loadingWithText.GetComponent<LoadingController>().loadingText.text.Contains("404"));
        Assert.False(File.Exists(Path.Combine(Application.persistentDataPath, "2.mp4")));
        video.PlayClip(Host.Server + "/media/clip.mp4", "2.mp4");
        Host.Frame();
        Assert.EndsWith("%", video.loadingWithText.GetComponent<LoadingController>().loadingText.text);
        Until(() => video.FullScnBtn.activeSelf);
        Assert.True(player.isPlaying && video.GetComponent<Renderer>().enabled && !video.loadingWithText.activeSelf);
        // Playback comes from the downloaded copy in the persistent folder, not from the server
        // URL.
        Assert.Equal(Path.Combine(Application.persistentDataPath, "2.mp4"), player.url);
        string send = "send VideoPlayerController ";
        Host.Command(send + "PauseClip");
        Assert.False(player.isPlaying || video.pauseBtn.activeSelf);
        Host.Command(send + "PlayClipBtn");
        Host.Command(send + "MuteClip");
        Assert.True(player.isPlaying && video.pauseBtn.activeSelf && audio.mute);
        Host.Command(send + "UnMuteClip");
        // Full screen toggles: the first call turns to landscape on the camera's near plane, and
        // the second returns to portrait on the material.
        Host.Command(send + "FullScreen");
        Assert.False(audio.mute);
        Assert.Equal(ScreenOrientation.LandscapeLeft, Screen.orientation);
        Assert.Equal(VideoRenderMode.CameraNearPlane, player.renderMode);
        Host.Command(send + "FullScreen");
        Assert.Equal(ScreenOrientation.Portrait, Screen.orientation);
        Assert.Equal(VideoRenderMode.MaterialOverride, player.renderMode);
        VideoClip clip = new VideoClip();
        video.PlayClip(clip);
        Assert.True(player.clip == clip && player.isPlaying);
        target.DesableChild(0);
        Assert.False(video.gameObject.activeSelf);
        // The restart keeps the same persistent folder, so 2.mp4 from the first run is already
        // there. Pausing and playing again must still show the video and hide the loading text.
        StartMain();
        Find<ImageTargetController>("ImageTarget").EnableChild(0);
        video = Find<VideoPlayerController>("VideoPlayerController");
        video.PlayClip(Host.Server + "/media/clip.mp4", "2.mp4");
        Until(() => video.FullScnBtn.activeSelf);
        Host.Command(send + "PauseClip");
        Host.Command(send + "PlayClipBtn");
        Assert.True(video.GetComponent<Renderer>().enabled && !video.loadingWithText.activeSelf);
    }

    [Fact]
    public void CountdownLogsEachSecondAndPausesAtSixty()
    {
        StartMain();
        Find<CountdownTimerTest>("CountdownTimerTest").StartCountdown();
        // Starting twice must not run two countdowns: after 1.05 s only 1:59 is logged, not 1:58.
        Find<CountdownTimerTest>("CountdownTimerTest").StartCountdown();
        Host.Frames(1.05f);
        Assert.Contains("Countdown: 1:59\n", Log);
        Assert.DoesNotContain("Countdown: 1:58", Log);
        // Running freely, the count would be below one minute by now. Time scale 0 holds it at
        // 1:0, with unpadded seconds, and 0:59 never appears.
        Host.Frames(62f);
        Assert.Equal(0f, Time.timeScale);
        Assert.Contains("Countdown: 1:0\n", Log);
        Assert.DoesNotContain("Countdown: 0:59", Log);
        // Here PauseCountdown resumes: time scale returns to 1 and the next second, 0:59, is
        // logged.
        Host.Command("send CountdownTimerTest PauseCountdown");
        Host.Frames(1.05f);
        Assert.Equal(1f, Time.timeScale);
        Assert.Contains("Countdown: 0:59\n", Log);
    }

    [Fact]
    public void ScanningMessageBlinksWhileShown()
    {
        StartMain();
        Host.Command("send ScanBtnController OnClicked");
        Text message = Find<Text>("scaningMsg");
        // The samples put the switches near 1.0, 1.5 and 2.0 s after opening: shown, hidden,
        // shown, hidden.
        Host.Frames(0.9f);
        Assert.True(message.enabled);
        Host.Frames(0.2f);
        Assert.False(message.enabled);
        Host.Frames(0.5f);
        Assert.True(message.enabled);
        Host.Frames(0.5f);
        Assert.False(message.enabled);
        Host.Command("send ScanBtnController OnCloseClicked");
        // Closing and reopening shows the message at once and restarts its first shown second.
        Host.Command("send ScanBtnController OnClicked");
        Assert.True(message.enabled);
        Host.Frames(1.1f);
        Assert.False(message.enabled);
    }

    [Fact]
    public void TestSceneAndHandlerOpenUrlsInWebView()
    {
        StartMain();
        Host.Command("send WebViewTestScene OnButtonClick page");
        Assert.Contains("WebView " + Find<WebViewTestScene>("WebViewTestScene").m_url + "\n", Log);
        Host.Command("closeweb");
        Host.Frames(2.1f);
        // The handler is made with new rather than found in the scene, and it still logs the
        // opened URL.
        new WebViewHandler().openURL("http://portal.example/about");
        Assert.Contains("WebView http://portal.example/about\n", Log);
    }

    [Fact]
    public void SmallerComponentsDoWhatTheySay()
    {
        Environment.SetEnvironmentVariable("APP_SERVER", "http://127.0.0.1:1");
        StartMain();
        EasyARBehaviour.instance.Initialize();
        // The app's start and this extra call together log the initialisation only once.
        Assert.Equal(1, Count("EasyAR initialised"));
        Host.Command("send accessManager OnAccessToken token-1");
        Assert.Contains("Message Received!!!!", Log);
        Assert.DoesNotContain("token-1", Log);
        GameObject error = SimpleCloudHandler.instance.errorHandlerObject;
        error.SetActive(true);
        Host.Command("send errorHandlerObject OnOKClicked");
        Host.Frame();
        Assert.False(error.activeSelf);
        // Pressing OK hides the error object, quits the app and logs that the AR engine stopped.
        Assert.True(Player.hasQuit);
        Assert.Contains("EasyAR engine stopped", Log);
    }

    [Fact]
    public void TweenYieldInstructionsWaitOnTheirTween()
    {
        StartMain();
        Tween t = FarebaseMassegeController.instance.popup.transform.DOScaleY(1, 1);
        CustomYieldInstruction[] waits =
        {
            new WaitForStart(t), new WaitForPosition(t, 0.5f), new WaitForCompletion(t),
            new WaitForElapsedLoops(t, 1), new WaitForKill(t), new WaitForRewind(t)
        };
        // Each letter reads T while the matching instruction in the array still waits. The three
        // strings are sampled at 0, 0.6 and 1.2 s of the one-second tween, and by the last sample
        // all six have stopped waiting.
        foreach (string expected in new[] { "FTTTTF", "FFTTTT", "FFFFFF" })
        {
            Assert.Equal(expected, string.Concat(Array.ConvertAll(waits, w => w.keepWaiting ? "T" : "F")));
            Host.Frames(0.6f);
        }
    }
}
