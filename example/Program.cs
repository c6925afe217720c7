/*
 * The host's part of the app, as the engine's player would do it: registers scene 0 "Home" and
 * scene 1 "Main", builds their objects in code with the field values the scenes hold (URLs on
 * APP_SERVER), and runs the player from scene 0 in real time, taking commands from standard input.
 * Each controller sits on an object named after its class (FarebaseMassegeController on "FCM");
 * a panel or button is named after the field that holds it.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Reflection;
using System.Text;
using System.Threading;
using Dortario.Web;
using EasyAR;
using Firebase.Messaging;
using SimpleJSON;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;

/// <summary>
/// Drives the app without the engine's own player: it registers the two scene builders, feeds
/// commands to the running scenes and prints what is on screen.
/// </summary>
public static class Host
{
    /// <summary>
    /// One frame is 1/30 s, about 33.3 ms. Frame steps the player by exactly this much, and Main
    /// uses it as the target length of one loop pass.
    /// </summary>
    public const float FrameTime = 1f / 30f;
    /// <summary>
    /// Holds one pending action, run right after the next Player.Step. There is a single slot, so a
    /// second assignment before that step replaces the first. The drag command uses it to release
    /// the mouse one frame after pressing it.
    /// </summary>
    static Action nextFrame;

    public static string Server
    {
        // The environment is read on every access. BuildMain reads it once, so all URLs of a Main
        // build share the value in effect when that scene was built.
        get { return Environment.GetEnvironmentVariable("APP_SERVER") ?? "http://127.0.0.1:5080"; }
    }

    /// <summary>
    /// Scenes are cleared before they are added, so calling Start again registers the same two
    /// builders rather than adding more.
    /// </summary>
    public static void Start(int scene)
    {
        Player.ClearScenes();
        Player.AddScene("Home", BuildHome);
        Player.AddScene("Main", BuildMain);
        Player.Start(scene);
    }

    // Runs frames for the given seconds of real time, at about 30 frames a second.
    public static void Frames(float seconds)
    {
        // Each pass advances the player by FrameTime without sleeping. One second gives about 30
        // Frame calls; the exact count depends on how the float sum of t rounds near the end.
        for (float t = 0; t < seconds; t += FrameTime)
        {
            Frame();
        }
    }

    /// <summary>
    /// Steps by the fixed FrameTime, then runs any pending action.
    /// </summary>
    public static void Frame()
    {
        Player.Step(FrameTime);
        if (nextFrame != null)
        {
            // The slot is emptied before the action runs, so an action that sets nextFrame again
            // schedules itself for the following frame instead of being wiped.
            Action action = nextFrame;
            nextFrame = null;
            action();
        }
    }

    /// <summary>
    /// Runs frames at the measured real elapsed time until Player.hasQuit is set. Each pass handles
    /// at most one command, steps the player, runs any pending action, then sleeps for what is left
    /// of the frame.
    /// </summary>
    static void Main(string[] args)
    {
        Console.OutputEncoding = Encoding.UTF8;
        // A concurrent queue, because the reader thread fills it while the main loop drains it.
        ConcurrentQueue<string> lines = new ConcurrentQueue<string>();
        // Console.In.ReadLine blocks, so standard input is read on its own thread and the frames
        // keep running while no input arrives.
        Thread reader = new Thread(() =>
        {
            string line;
            // ReadLine gives null at the end of input. The thread then ends, but the main loop
            // keeps running until the app quits.
            while ((line = Console.In.ReadLine()) != null)
            {
                lines.Enqueue(line);
            }
        });
        // As a background thread it does not keep the process alive once Main returns.
        reader.IsBackground = true;
        reader.Start();

        Start(0);
        Stopwatch clock = Stopwatch.StartNew();
        // With waitUntil at 0, commands are taken from the first pass on. With last at 0, the
        // first step covers the time since the clock started.
        double waitUntil = 0;
        double last = 0;
        while (!Player.hasQuit)
        {
            string line;
            // Only one line is dequeued per pass, so consecutive commands land at least one frame
            // apart. While a wait is running, lines stay queued and frames continue.
            if (clock.Elapsed.TotalSeconds >= waitUntil && lines.TryDequeue(out line))
            {
                if (line.StartsWith("wait "))
                {
                    // For "wait 1.5" the deadline becomes the current time plus 1.5 s, parsed with
                    // "." as the decimal mark whatever the culture. Text that is not a number
                    // makes double.Parse throw, and nothing here catches it.
                    waitUntil = clock.Elapsed.TotalSeconds + double.Parse(line.Substring(5), CultureInfo.InvariantCulture);
                }
                else
                {
                    Command(line);
                }
            }
            double now = clock.Elapsed.TotalSeconds;
            // The step is the real time since the last pass, for example 0.034 s. The lower bound
            // of 0.001 keeps the step positive when two passes read the same clock value.
            Player.Step((float)Math.Max(now - last, 0.001));
            last = now;
            // Pending-action handling identical to Frame, including clearing the slot before the
            // call.
            if (nextFrame != null)
            {
                Action action = nextFrame;
                nextFrame = null;
                action();
            }
            // Sleeps until one FrameTime after this pass began. A pass that took 10 ms sleeps
            // about 23 ms; one longer than a frame does not sleep at all.
            Thread.Sleep(Math.Max(0, (int)((now + FrameTime - clock.Elapsed.TotalSeconds) * 1000)));
        }
    }

    // One command of the host, given at a frame start.
    public static void Command(string line)
    {
        // Splits into at most three words, so the third keeps its inner spaces. "type email a b"
        // gives ["type", "email", "a b"].
        string[] words = line.Trim().Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
        {
            return;
        }
        switch (words[0])
        {
            case "send":
                // For send the line is split into four, so the message name stands alone and the
                // argument keeps its spaces. "send FCM Method some text" gives parts[3] = "some
                // text".
                string[] parts = line.Trim().Split(new[] { ' ' }, 4, StringSplitOptions.RemoveEmptyEntries);
                // GameObject.Find only finds active objects, which is why the failure message says
                // "no active object".
                GameObject target = GameObject.Find(parts[1]);
                if (target == null)
                {
                    Console.WriteLine("no active object " + parts[1]);
                }
                else
                {
                    // Without a fourth part the message is sent with a null argument.
                    target.SendMessage(parts[2], parts.Length > 3 ? parts[3] : null);
                }
                break;
            case "type":
                GameObject field = GameObject.Find(words[1]);
                // Sets the text directly on the field's InputField. No third word empties it, and
                // a name that finds no active object leads to a NullReferenceException.
                field.GetComponent<InputField>().text = words.Length > 2 ? words[2] : string.Empty;
                break;
            case "key":
                // Any argument after "key" is ignored; the key pressed is always Escape.
                Input.PressKey(KeyCode.Escape);
                break;
            case "drag":
                // "drag x1 y1 x2 y2" reads words 1 to 4, since the range end 5 is exclusive, as
                // invariant-culture floats. Fewer than four numbers make the range throw.
                float[] p = Array.ConvertAll(line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries)[1..5], s => float.Parse(s, CultureInfo.InvariantCulture));
                Input.PressMouse(new Vector2(p[0], p[1]));
                // The press happens now and the release on the next frame, so the scripts see the
                // button held for one frame between the two points.
                nextFrame = () => Input.ReleaseMouse(new Vector2(p[2], p[3]));
                break;
            case "see":
                Engine.Show(words[1]);
                break;
            case "push":
                // Substring(5) drops "push ". A trailing " opened", 7 characters, marks a
                // notification that was tapped. "push {\"a\":1} opened" delivers payload {"a":1}
                // with NotificationOpened true.
                string json = line.Trim().Substring(5).Trim();
                bool opened = json.EndsWith(" opened");
                FirebaseMessage message = new FirebaseMessage();
                message.NotificationOpened = opened;
                message.Data = new Dictionary<string, string>();
                message.Data["payload"] = opened ? json.Substring(0, json.Length - 7) : json;
                FirebaseMessaging.Deliver(message);
                break;
            case "native":
                // Notifications kept by the phone: Android hands an array, iOS an object.
                JSONNode native = JSON.Parse(line.Trim().Substring(6));
                if (native.AsArray != null)
                {
                    // FarebaseMassegeController.instance is used without a check, so this command
                    // assumes the Main scene has been built.
                    FarebaseMassegeController.instance.GetNotificationDataFromNative(native.AsArray);
                }
                else
                {
                    FarebaseMassegeController.instance.GetNotificationDataFromNativeIOS(native.AsObject);
                }
                break;
            case "closeweb":
                AndroidJavaObject.CloseWebView();
                break;
            case "show":
                // Show ends every line with "\n", so Write is used rather than WriteLine.
                Console.Write(Show());
                break;
            case "quit":
                // Application.Quit is expected to set Player.hasQuit, which ends the loop in Main.
                Application.Quit();
                break;
            default:
                Console.WriteLine("unknown command " + words[0]);
                break;
        }
    }

    // Every active object in hierarchy order with what it shows; then orientation and time scale.
    public static string Show()
    {
        StringBuilder text = new StringBuilder();
        // Roots are walked in the order Player returns them, and each subtree depth-first.
        foreach (GameObject root in Player.RootObjects())
        {
            Show(root, 0, text);
        }
        // For example "orientation Portrait, time scale 1". The values are whatever
        // Screen.orientation and Time.timeScale give as text.
        text.Append("orientation " + Screen.orientation + ", time scale " + Time.timeScale + "\n");
        return text.ToString();
    }

    static void Show(GameObject go, int depth, StringBuilder text)
    {
        // An inactive object returns before its children are visited, so its whole subtree is left
        // out.
        if (!go.activeInHierarchy)
        {
            return;
        }
        // Each depth level adds two spaces. Under HomeCanvas, the title label prints as `  title
        // "Point the camera at a marker"`.
        text.Append(new string(' ', depth * 2) + go.name);
        Text label = go.GetComponent<Text>();
        // A disabled label or one with empty text shows only the object's name.
        if (label != null && label.enabled && label.text != string.Empty)
        {
            text.Append(" \"" + label.text + "\"");
        }
        InputField input = go.GetComponent<InputField>();
        if (input != null)
        {
            // An input field is always shown, with "[]" when it is empty.
            text.Append(" [" + input.text + "]");
        }
        Image image = go.GetComponent<Image>();
        // An Image without a sprite, such as a freshly made button, adds nothing. With a sprite,
        // the texture size is printed as for example "image 512x256".
        if (image != null && image.sprite != null)
        {
            text.Append(" image " + image.sprite.texture.width + "x" + image.sprite.texture.height);
        }
        RawImage raw = go.GetComponent<RawImage>();
        if (raw != null && raw.texture != null)
        {
            text.Append(" image " + raw.texture.width + "x" + raw.texture.height);
        }
        VideoPlayer video = go.GetComponent<VideoPlayer>();
        if (video != null && !string.IsNullOrEmpty(video.url))
        {
            // Shows the URL and whether the player reports it is playing; a player with no URL
            // adds nothing.
            text.Append(" video " + video.url + (video.isPlaying ? " playing" : " stopped"));
        }
        text.Append("\n");
        // Children are visited in transform order, one level deeper each time.
        for (int i = 0; i < go.transform.childCount; i++)
        {
            Show(go.transform.GetChild(i).gameObject, depth + 1, text);
        }
    }

    /// <summary>
    /// Without a parent the object stays at the root. The active flag is applied after parenting,
    /// so an object made with active false starts inactive under its parent.
    /// </summary>
    static GameObject Make(string name, Transform parent = null, bool active = true)
    {
        GameObject go = new GameObject(name);
        if (parent != null)
        {
            go.transform.SetParent(parent);
        }
        go.SetActive(active);
        return go;
    }

    /// <summary>
    /// Returns the added component rather than the object, so callers reach the object through its
    /// gameObject or transform.
    /// </summary>
    static T Make<T>(string name, Transform parent = null, bool active = true) where T : Component
    {
        return Make(name, parent, active).AddComponent<T>();
    }

    static Text Label(string name, Transform parent, string value = "")
    {
        Text label = Make<Text>(name, parent);
        label.text = value;
        return label;
    }

    /// <summary>
    /// A button is an object carrying both a Button and an Image; no sprite is set.
    /// </summary>
    static GameObject Button(string name, Transform parent, bool active = true)
    {
        GameObject go = Make(name, parent, active);
        go.AddComponent<Button>();
        go.AddComponent<Image>();
        return go;
    }

    // Sets a field that the scene holds but the script keeps private ([SerializeField]).
    static void Set(object target, string field, object value)
    {
        // Looks the field up on the runtime type, public or not. A name that matches no field
        // there makes GetField return null, and the call then throws a NullReferenceException.
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(target, value);
    }

    /// <summary>
    /// A loading view is a Canvas carrying a LoadingController, with a "loadingText" label and a
    /// "_loadingBar" image as children that it references.
    /// </summary>
    static LoadingController Loading(string name, Transform parent, bool active = true)
    {
        LoadingController loading = Make<LoadingController>(name, parent, active);
        loading.gameObject.AddComponent<Canvas>();
        loading.loadingText = Label("loadingText", loading.transform);
        loading._loadingBar = Make<Image>("_loadingBar", loading.transform);
        return loading;
    }

    /// <summary>
    /// Home holds only its controller, a canvas with a title and an OK button, all active.
    /// </summary>
    public static void BuildHome()
    {
        Make<HomeSceneController>("HomeSceneController");
        Transform canvas = Make<Canvas>("HomeCanvas").transform;
        Label("title", canvas, "Point the camera at a marker");
        Button("OKButton", canvas);
    }

    /// <summary>
    /// Creates every object of Main in code and assigns each script's fields directly after
    /// creating the objects they point to. A few objects are shared between scripts, such as
    /// loadingBar, scanBtn, settingBtn and crossbutton.
    /// </summary>
    public static void BuildMain()
    {
        // All URLs below are built from this one read of Server.
        string server = Server;

        Make<Camera>("Main Camera").gameObject.AddComponent<ARCameraBehaviour>();
        Make<EasyARBehaviour>("EasyARBehaviour");
        Make<CameraDeviceBehaviour>("CameraDeviceBehaviour");
        Make<ImageTrackerBehaviour>("ImageTrackerBehaviour");
        Make<CloudRecognizerBehaviour>("CloudRecognizerBehaviour");

        // Main buttons and messages.
        Transform ui = Make<Canvas>("UICanvas").transform;
        GameObject scanBtnCanvas = Make("ScanBtnCanvas", ui);
        GameObject scanBtn = Button("scanBtn", scanBtnCanvas.transform);
        GameObject settingBtn = Button("settingBtn", scanBtnCanvas.transform);
        GameObject closeBtnCanvas = Make("closeBtnCanvas", ui);
        GameObject crossbutton = Button("crossbutton", closeBtnCanvas.transform);
        crossbutton.AddComponent<BoxCollider>();
        Text scaningMsg = Label("scaningMsg", ui, "Scanning...");
        ScanningAnimation blink = scaningMsg.gameObject.AddComponent<ScanningAnimation>();
        blink.start = 0.5f;
        blink.delay = 0.5f;
        GameObject countdownText = Label("countdownText", ui, "No marker found. Please try again.").gameObject;
        countdownText.SetActive(false);
        GameObject exitPanel = Make("exitPanel", ui);
        Label("exitText", exitPanel.transform, "Do you want to exit?");
        Button("yesBtn", exitPanel.transform);
        Button("noBtn", exitPanel.transform);
        // The same inactive loadingBar object goes to ScanBtnController and to
        // FullScreenVideoController.
        LoadingController loadingBar = Loading("loadingBar", ui, false);
        GameObject loadingObject = Label("LoadingObject", ui, "Loading...").gameObject;
        GameObject cameraAccessPanel = Make("cameraAccessPanel", ui);
        // The popup starts inactive and is handed to the FCM controller.
        GameObject popup = Make("popup", ui, false);
        Label("popupText", popup.transform, "New notification");
        Text networkStatus = Label("networkStatus", ui);
        networkStatus.gameObject.SetActive(false);
        Text utubeDebug = Label("utubeDebug", ui);
        utubeDebug.gameObject.SetActive(false);

        ScanBtnController scan = Make<ScanBtnController>("ScanBtnController");
        scan.scanBtn = scanBtn;
        scan.settingBtn = settingBtn;
        scan.exitPanel = exitPanel;
        scan.scaningMsg = scaningMsg.gameObject;
        scan.loadingBar = loadingBar.gameObject;
        scan.countdownText = countdownText;
        scan.crossbutton = crossbutton;

        // Help canvas with the intro pages.
        GameObject helpCanvas = Make("helpCanvas");
        helpCanvas.AddComponent<Canvas>();
        SwipeController pages = Make<SwipeController>("introPages", helpCanvas.transform);
        // Builds four pages, introPage1 to introPage4, under introPages.
        for (int i = 0; i < 4; i++)
        {
            Label("introPage" + (i + 1), pages.transform, "Intro page " + (i + 1));
        }
        GameObject introScreenSkip = Button("introScreenSkip", helpCanvas.transform);

        VuforiaInitialiser initialiser = Make<VuforiaInitialiser>("VuforiaInitialiser");
        initialiser.UICanvas = helpCanvas;
        initialiser.LoadingObject = loadingObject;
        initialiser.ScanBtnCanvas = scanBtnCanvas;
        initialiser.closeBtnCanvas = closeBtnCanvas;
        initialiser.cameraAccessPanel = cameraAccessPanel;
        initialiser.introScreenSkip = introScreenSkip;

        // Full screen video.
        FullScreenVideoController fullScreen = Make<FullScreenVideoController>("FullScreenVideoController");
        fullScreen.gameObject.AddComponent<VideoPlayer>();
        // The video control canvas sits under UICanvas, and its play and pause buttons start
        // inactive.
        fullScreen.videoControllCanvas = Make<Canvas>("videoControllCanvas", ui);
        fullScreen.playButton = Button("playButton", fullScreen.videoControllCanvas.transform, false);
        fullScreen.pauseButton = Button("pauseButton", fullScreen.videoControllCanvas.transform, false);
        fullScreen.loadingBar = loadingBar.gameObject;

        YoutubePlayer youtube = Make<YoutubePlayer>("YoutubePlayer");
        youtube.utubeDebug = utubeDebug.gameObject;

        APIRequestController api = Make<APIRequestController>("APIRequestController");
        api.keyApiUrl = server + "/app_key_auth?key=app";
        api.url = server + "/gettriggerdetails?trigger_id=";
        api.player = youtube;

        SessionAndUserRelated session = Make<SessionAndUserRelated>("SessionAndUserRelated");
        // sessionHitApiUrl is not public, so it is set through reflection.
        Set(session, "sessionHitApiUrl", server + "/session?");
        session.faqHitUrl = server + "/faq?device_id=";
        session.contactUsHitUrl = server + "/contactus";

        NetworkReachability1 network = Make<NetworkReachability1>("NetworkReachability1");
        network.networkStatus = networkStatus;

        // The image target and its four content children.
        ImageTargetController target = Make<ImageTargetController>("ImageTarget");
        target.gameObject.AddComponent<ImageTargetBehaviour>();
        VideoPlayerController onMarker = Make<VideoPlayerController>("VideoPlayerController", target.transform, false);
        onMarker.gameObject.AddComponent<VideoPlayer>();
        onMarker.gameObject.AddComponent<AudioSource>();
        onMarker.gameObject.AddComponent<Renderer>();
        onMarker.videoMaterial = new Material();
        onMarker.videoBtnCanvas = Make<Canvas>("videoBtnCanvas", onMarker.transform).gameObject;
        onMarker.pauseBtn = Button("pauseBtn", onMarker.videoBtnCanvas.transform);
        onMarker.playBtn = Button("playBtn", onMarker.videoBtnCanvas.transform);
        onMarker.FullScnBtn = Button("FullScnBtn", onMarker.videoBtnCanvas.transform);
        onMarker.loadingWithText = Loading("loadingWithText", onMarker.transform).gameObject;
        ImageHandler images = Make<ImageHandler>("ImageHandler", target.transform, false);
        images.gameObject.AddComponent<Canvas>();
        Make<Image>("image", images.transform);
        images.loading = Label("loading", images.transform, "Loading...").gameObject;
        images.swipeButtonCanvas = Make<Canvas>("swipeButtonCanvas", images.transform, false).gameObject;
        images.leftBtn = Button("leftBtn", images.swipeButtonCanvas.transform);
        images.rightBtn = Button("rightBtn", images.swipeButtonCanvas.transform);
        TextDataHandler textData = Make<TextDataHandler>("TextDataHandler", target.transform, false);
        textData.gameObject.AddComponent<Canvas>();
        textData.mainText = Label("mainText", textData.transform);
        LinkHandler link = Make<LinkHandler>("LinkHandler", target.transform, false);
        link.gameObject.AddComponent<Canvas>();
        link.textUI = Label("textUI", link.transform);
        // allChildern holds the four children in this order: video, images, text, link.
        target.allChildern = new List<GameObject> { onMarker.gameObject, images.gameObject, textData.gameObject, link.gameObject };

        Make<WebView>("WebView");

        // Settings and its panels.
        Transform settingCanvas = Make<Canvas>("settingCanvas").transform;
        GameObject settingPanel = Make("settingPanel", settingCanvas, false);
        foreach (string name in new[] { "contactBtn", "faqBtn", "notificationBtn", "deviceIdBtn", "sampleMarkerBtn", "portalBtn", "closeSettingBtn" })
        {
            Button(name, settingPanel.transform);
        }
        ContactUsRelated contact = Make<ContactUsRelated>("contactPanel", settingCanvas, false);
        contact.email = Make<InputField>("email", contact.transform);
        contact.mobileNo = Make<InputField>("mobileNo", contact.transform);
        contact.subject = Make<InputField>("subject", contact.transform);
        contact.massge = Make<InputField>("massge", contact.transform);
        contact.screenMsg = Label("screenMsg", contact.transform);
        Button("submitBtn", contact.transform);

        FAQDetailsController faqDetails = Make<FAQDetailsController>("faqDetailsPanel", settingCanvas, false);
        faqDetails.queText = Label("queText", faqDetails.transform);
        faqDetails.ansText = Label("ansText", faqDetails.transform);
        faqDetails.img_discp = Make<RawImage>("img_discp", faqDetails.transform);
        GetHeightFAQ faqHeight = faqDetails.ansText.gameObject.AddComponent<GetHeightFAQ>();
        faqHeight.image = faqDetails.img_discp.gameObject;
        faqHeight.panel = faqDetails.gameObject;

        FAQRelated faq = Make<FAQRelated>("faqPanel", settingCanvas, false);
        faq.faqDetailsPanel = faqDetails.gameObject;
        faq.faqItemsContainer = Make("faqItemsContainer", faq.transform).transform;
        // The FAQ entry is built as a root object, passed to Player.KeepOut and then given to
        // FAQRelated as FaqItem.
        FAQButtonItem faqItem = Make<FAQButtonItem>("FaqItem");
        faqItem.header = Label("header", faqItem.transform);
        Player.KeepOut(faqItem.gameObject);
        faq.FaqItem = faqItem.gameObject;

        GameObject notificationPanel = Make("notificationPanel", settingCanvas, false);
        // This container, inside notificationPanel, is where the FCM controller receives its items
        // (fcm.container below).
        Transform container = Make("container", notificationPanel.transform).transform;
        // The notification details reuse FAQDetailsController, but the question label sits under a
        // "head" object and the height script is GetHeight rather than GetHeightFAQ.
        FAQDetailsController notificationDetails = Make<FAQDetailsController>("notificationDetails", settingCanvas, false);
        GameObject head = Make("head", notificationDetails.transform);
        notificationDetails.queText = Label("queText", head.transform);
        notificationDetails.ansText = Label("ansText", notificationDetails.transform);
        notificationDetails.img_discp = Make<RawImage>("img_discp", notificationDetails.transform);
        GetHeight notificationHeight = notificationDetails.ansText.gameObject.AddComponent<GetHeight>();
        notificationHeight.image = notificationDetails.img_discp.gameObject;
        notificationHeight.panel = notificationDetails.gameObject;
        notificationHeight.headHeight = notificationDetails.queText.gameObject;
        notificationHeight.scrollview = Make("scrollview", notificationDetails.transform);

        GameObject deviceidPanel = Make("deviceidPanel", settingCanvas, false);
        // deviceidData is an InputField; the FCM controller gets its object.
        InputField deviceidData = Make<InputField>("deviceidData", deviceidPanel.transform);
        GameObject samplemarkerPanel = Make("samplemarkerPanel", settingCanvas, false);
        Label("sampleMarker", samplemarkerPanel.transform, "Sample marker");

        SettingPanelController settings = Make<SettingPanelController>("SettingPanelController");
        settings.settingPanel = settingPanel;
        settings.contactPanel = contact.gameObject;
        settings.faqPanel = faq.gameObject;
        settings.mainScanBtn = scanBtn;
        settings.mainCrossBtn = crossbutton;
        settings.notificationPanel = notificationPanel;
        settings.notificationDetails = notificationDetails.gameObject;
        settings.deviceidPanel = deviceidPanel;
        settings.samplemarkerPanel = samplemarkerPanel;
        settings.settingBtn = settingBtn;

        BackBtnController back = Make<BackBtnController>("BackBtnController");
        back.faqpanel = faq.gameObject;
        back.faqdetailpanel = faqDetails.gameObject;

        // Push notifications.
        NotificationItem item = Make<NotificationItem>("NotificationItem");
        item.title = Label("title", item.transform);
        item.massege = Label("massege", item.transform);
        Button("itemBtn", item.transform);
        Player.KeepOut(item.gameObject);
        FarebaseMassegeController fcm = Make<FarebaseMassegeController>("FCM");
        fcm.container = container;
        fcm.notificationItemPrefab = item.gameObject;
        // Ends in "device_id=", so a device id is appended to it.
        fcm.notificationlistURL = server + "/get_my_notification?device_id=";
        fcm.popup = popup;
        fcm.deviceidData = deviceidData.gameObject;
        fcm.settingButton = settingBtn;
        fcm.crossButton = crossbutton;

        Make<GPS>("GPS")._url = server + "/saveuserlocation";
        Make<Manager>("Manager");

        ErrorHandlerController error = Make<ErrorHandlerController>("errorHandlerObject", ui);
        error.massegeText = Label("massegeText", error.transform, "Something went wrong.");
        // The cloud handler gets the image target and the error object built above.
        SimpleCloudHandler cloud = Make<SimpleCloudHandler>("SimpleCloudHandler");
        cloud.newImageTarget = target.gameObject;
        cloud.errorHandlerObject = error.gameObject;

        // These six scripts are added with no fields set.
        Make<CountdownTimerTest>("CountdownTimerTest");
        Make<CounterIncrement>("CounterIncrement");
        Make<accessManager>("accessManager");
        Make<WebViewTestScene>("WebViewTestScene");
        Make<GetdeviceID>("GetdeviceID");
        Make<GoogleAnalyticController>("GoogleAnalyticController");
    }
}
