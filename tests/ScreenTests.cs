/*
 * Covers the intro, settings, FAQ, notification details and back-key navigation. Each test starts
 * the main scene and drives the UI through host commands, raw touches and direct method calls. It
 * then checks active objects by name, layout values of panels and BackBtnController.buttonState.
 * Drag, Paused and Back wrap the steps repeated across tests: a swipe returning the intro page
 * offset, a reflective read of the engine's pause flag, and a back press returning the resulting
 * state. The tests send the matching BackBtnController messages next to the panel-opening ones,
 * since buttonState decides where the back key leads.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ScreenTests : AppTest
{
    /// <summary>
    /// GameObject.Find only returns active objects, so this reports whether the named object is
    /// visible.
    /// </summary>
    static bool Active(string name)
    {
        return GameObject.Find(name) != null;
    }

    /// <summary>
    /// Sends a drag and returns the intro pages' x offset two frames later; pages sit at multiples
    /// of -800.
    /// </summary>
    static float Drag(float x1, float y1, float x2, float y2)
    {
        Host.Command("drag " + x1 + " " + y1 + " " + x2 + " " + y2);
        Host.Frame();
        Host.Frame();
        return Find<RectTransform>("introPages").anchoredPosition.x;
    }

    static bool Paused()
    {
        // Reads the non-public static field "paused" by reflection; if the field is absent,
        // GetField returns null and this line throws.
        return (bool)typeof(EasyAR.Engine).GetField("paused", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).GetValue(null);
    }

    [Fact]
    public void FirstRunShowsTheIntroWhoseSwipesPageAndSkipReloadsIntoTheScanner()
    {
        // The false argument starts the first run, which shows the intro and records helpShown as
        // 1.
        StartMain(false);
        Assert.True(Active("helpCanvas") && Active("introPages"));
        Assert.False(Active("ScanBtnCanvas"));
        Assert.Equal(1, PlayerPrefs.GetInt("helpShown"));
        // A right drag on the first page stays at 0, and a 100 px left drag with 20 px of vertical
        // drift moves to -800. With 40 px of drift, or a 3 px drag, the page stays at -800.
        Assert.Equal(0, Drag(300, 300, 500, 300));
        Assert.Equal(-800, Drag(500, 300, 400, 320));
        Assert.Equal(-800, Drag(500, 300, 400, 340));
        Assert.Equal(-800, Drag(500, 300, 497, 300));
        for (int i = 0; i < 2; i++)
        {
            Drag(500, 300, 300, 300);
        }
        // Two more left swipes reach -2400, the last page, where another left swipe stays put and
        // a right swipe returns to -1600.
        Assert.Equal(-2400, Drag(500, 300, 300, 300));
        Assert.Equal(-1600, Drag(300, 300, 500, 300));
        // A raw touch that begins at 300 and ends at 500 turns the page like a drag, from -1600 to
        // -800.
        Input.SetTouches(new Touch { phase = TouchPhase.Began, position = new Vector2(300, 300) });
        Host.Frame();
        Input.SetTouches(new Touch { phase = TouchPhase.Ended, position = new Vector2(500, 300) });
        Host.Frame();
        Assert.Equal(-800, Find<RectTransform>("introPages").anchoredPosition.x);
        // These references are kept to compare with the instances found after Skip reloads the
        // scene.
        ScanBtnController oldScan = ScanBtnController.instance;
        APIRequestController api = APIRequestController.instance;
        Host.Command("send introPages OnSkipClicked");
        Host.Frame();
        Host.Frame();
        Assert.False(Active("helpCanvas") || Active("LoadingObject"));
        Assert.True(Active("scanBtn") && Active("settingBtn") && Active("crossbutton"));
        // The old scan controller is destroyed, and Unity's == reports a destroyed object as null.
        // Scan and settings get new instances, while APIRequestController and GPS persist with one
        // root copy each.
        Assert.True(oldScan == null);
        Assert.Same(Find<ScanBtnController>("ScanBtnController"), ScanBtnController.instance);
        Assert.Same(Find<SettingPanelController>("SettingPanelController"), SettingPanelController.instance);
        Assert.Same(api, APIRequestController.instance);
        Assert.Single(Player.RootObjects(), go => go.name == "APIRequestController");
        Assert.Single(Player.RootObjects(), go => go.name == "GPS");
        GameObject access = Find<VuforiaInitialiser>("VuforiaInitialiser").cameraAccessPanel;
        access.SetActive(true);
        Host.Command("send VuforiaInitialiser OnCameraAccessOK");
        Assert.False(access.activeSelf);
    }

    [Fact]
    public void OpenedFromANotificationTheScannerShowsNoSettingsOrCloseButton()
    {
        // The flag is static, so the finally block resets it and later tests start unaffected.
        LocationManager.openFromNotification = true;
        try
        {
            StartMain();
            Assert.True(Active("scanBtn"));
            Assert.False(Active("settingBtn") || Active("crossbutton"));
        }
        finally
        {
            LocationManager.openFromNotification = false;
        }
    }

    [Fact]
    public void SettingsPausesTheScannerOpensEachPanelAndGoesBack()
    {
        StartMain();
        SettingPanelController settings = SettingPanelController.instance;
        Host.Command("send SettingPanelController OnSettingClicked");
        // Opening settings pauses the engine, starts the FAQ download and hides the main buttons.
        Assert.True(Paused() && SessionAndUserRelated.instance.isFAQDownloading && Active("settingPanel"));
        Assert.False(Active("scanBtn") || Active("crossbutton") || Active("settingBtn"));
        Host.Command("send SettingPanelController OnContactUsClicked");
        Assert.True(Active("contactPanel") && !Active("settingPanel"));
        Host.Command("send SettingPanelController OnSettingClicked");
        Assert.True(Active("settingPanel") && !Active("contactPanel"));
        Host.Command("send SettingPanelController OnClickNotificationPanel");
        Assert.True(Active("notificationPanel") && !Active("settingPanel"));
        Host.Command("send SettingPanelController OnClickBackButtonNotification");
        Assert.True(Active("settingPanel") && !Active("notificationPanel"));
        // These two panels are opened by activating them directly; their back messages must hide
        // them and show settings again.
        foreach ((GameObject panel, string back) in new[] { (settings.deviceidPanel, "OnCLickDeviceId"), (settings.samplemarkerPanel, "OnClickSampleMarkerBackBtn") })
        {
            settings.settingPanel.SetActive(false);
            panel.SetActive(true);
            Host.Command("send SettingPanelController " + back);
            Assert.True(Active("settingPanel") && !panel.activeSelf);
        }
        Host.Command("send SettingPanelController OpenUrl");
        Assert.Contains("OpenURL http://portal.example/", Log);
        // Closing settings unpauses the engine and restores the main buttons, and the FAQ download
        // finishes afterwards with the downloaded text in FAQ_DATA.
        Host.Command("send SettingPanelController OnSettingClose");
        Assert.False(Paused() || Active("settingPanel"));
        Assert.True(Active("scanBtn") && Active("crossbutton") && Active("settingBtn"));
        Until(() => !SessionAndUserRelated.instance.isFAQDownloading);
        Assert.Contains("How can I contact you?", SessionAndUserRelated.instance.FAQ_DATA);
    }

    [Fact]
    public void FaqListsEachDownloadedEntryWhoseItemOpensItsDetailsAndBothGoBack()
    {
        StartMain();
        Host.Command("send SettingPanelController OnSettingClicked");
        Host.Command("send SettingPanelController OnFAQClicked");
        Transform items = GameObject.Find("faqItemsContainer").transform;
        // The list starts empty and fills to 3 items once the download arrives.
        Assert.Equal(0, items.childCount);
        Until(() => items.childCount == 3);
        FAQButtonItem item = items.GetChild(1).GetComponent<FAQButtonItem>();
        Assert.Equal("Why does a video not play?", item.header.text);
        item.OnClickedForDetails();
        Assert.Equal(BtnState.FAQDetails, BackBtnController.instance.buttonState);
        Assert.Equal("Why does a video not play?", Find<Text>("queText").text);
        Assert.Equal("Check your network connection and try scanning again.", Find<Text>("ansText").text);
        // With the answer text set to 100 px high, the test expects the image at y -120 and the
        // details panel 550 high after one frame.
        Find<RectTransform>("ansText").sizeDelta = new Vector2(300, 100);
        Host.Frame();
        Assert.Equal(-120, Find<RectTransform>("img_discp").localPosition.y, 3);
        Assert.Equal(550, Find<RectTransform>("faqDetailsPanel").sizeDelta.y, 3);
        Host.Command("send faqPanel BackFromFaqDetails");
        Assert.False(Active("faqDetailsPanel"));
        Host.Command("send faqPanel BackFromFAQ");
        // The frame lets Unity carry out the deferred destruction of the FAQ items, so the
        // container is empty.
        Host.Frame();
        Assert.False(Active("faqPanel"));
        Assert.Equal(0, items.childCount);
    }

    /// <summary>
    /// Pushes notification 9, opens the list with its back state, and opens the top item's details.
    /// </summary>
    static void OpenNotificationDetails()
    {
        Host.Command("push {\"title\":\"Hi\",\"body\":\"Hello\",\"dt\":{\"notification_id\":\"9\"}}");
        Host.Command("send SettingPanelController OnClickNotificationPanel");
        Host.Command("send BackBtnController OnClickNotificationBtn");
        GameObject.Find("container").transform.GetChild(0).GetComponent<NotificationItem>().OnClickNotificationItems();
    }

    [Fact]
    public void NotificationDetailsPlaceTheImageUnderTheTextAndSizeThePanel()
    {
        StartMain();
        Host.Command("send SettingPanelController OnSettingClicked");
        OpenNotificationDetails();
        GameObject details = SettingPanelController.instance.notificationDetails;
        GetHeight height = details.GetComponentInChildren<GetHeight>();
        // With a 50 px header and a 200 px body, the test expects the scroll view at y -150, the
        // image at -300 and the details panel 600 high.
        height.headHeight.GetComponent<RectTransform>().sizeDelta = new Vector2(300, 50);
        height.GetComponent<RectTransform>().sizeDelta = new Vector2(300, 200);
        Host.Frame();
        Assert.Equal(-150, height.scrollview.GetComponent<RectTransform>().localPosition.y, 3);
        Assert.Equal(-300, height.image.GetComponent<RectTransform>().localPosition.y, 3);
        Assert.Equal(600, details.GetComponent<RectTransform>().sizeDelta.y, 3);
    }

    static BtnState Back()
    {
        // One frame lets the back key be handled before the state is read.
        Host.Command("key escape");
        Host.Frame();
        return BackBtnController.instance.buttonState;
    }

    [Fact]
    public void BackKeyClosesEachScreenAndMovesOneLevelUp()
    {
        StartMain();
        SettingPanelController settings = SettingPanelController.instance;
        Host.Command("send SettingPanelController OnSettingClicked");
        Host.Command("send BackBtnController OnClickSettingbtn");
        Host.Command("send SettingPanelController OnContactUsClicked");
        Host.Command("send BackBtnController OnClickContactBtn");
        // Back moves from contact to settings, from notification details to the list (NotBtn), and
        // from the list to settings.
        Assert.Equal(BtnState.settingstate, Back());
        Assert.True(Active("settingPanel") && !Active("contactPanel"));
        OpenNotificationDetails();
        Assert.Equal(BtnState.NotBtn, Back());
        Assert.True(Active("notificationPanel") && !Active("notificationDetails"));
        Assert.Equal(BtnState.settingstate, Back());
        Assert.True(Active("settingPanel") && !Active("notificationPanel"));
        foreach ((GameObject panel, string open) in new[] { (settings.deviceidPanel, "OnClickDeviceIdBtn"), (settings.samplemarkerPanel, "OnClickSampleMarkerBtn") })
        {
            settings.settingPanel.SetActive(false);
            panel.SetActive(true);
            Host.Command("send BackBtnController " + open);
            Assert.Equal(BtnState.settingstate, Back());
            Assert.True(Active("settingPanel") && !panel.activeSelf);
        }
        Host.Command("send SettingPanelController OnFAQClicked");
        Host.Command("send BackBtnController OnClickFAQBtn");
        Until(() => GameObject.Find("faqItemsContainer").transform.childCount == 3);
        GameObject.Find("faqItemsContainer").transform.GetChild(0).GetComponent<FAQButtonItem>().OnClickedForDetails();
        // From FAQ details back leads to the FAQ list, then to settings, then to the main screen.
        Assert.Equal(BtnState.FAQ, Back());
        Assert.True(Active("faqPanel") && !Active("faqDetailsPanel"));
        Assert.Equal(BtnState.settingstate, Back());
        Assert.False(Active("faqPanel"));
        Assert.Equal(BtnState.MainScreen, Back());
        Assert.True(Active("scanBtn") && !Active("settingPanel"));
        // The back-button messages set their states directly, without a key press.
        Host.Command("send BackBtnController OnClickbacknotbtn");
        Assert.Equal(BtnState.NotBtn, BackBtnController.instance.buttonState);
        Host.Command("send BackBtnController OnClickbackFAQbtn");
        Assert.Equal(BtnState.FAQ, BackBtnController.instance.buttonState);
        Host.Command("send BackBtnController OnClickbackSettingBtn");
        Assert.Equal(BtnState.MainScreen, BackBtnController.instance.buttonState);
        Host.Command("send ScanBtnController OnClicked");
        EasyAR.Engine.Pause();
        // Scanning is active, the engine is paused and the state is forced to webviewState. One
        // back press then returns to MainScreen, stops scanning, unpauses the engine and shows the
        // main buttons.
        BackBtnController.instance.buttonState = BtnState.webviewState;
        Assert.Equal(BtnState.MainScreen, Back());
        Host.Frame();
        Assert.False(ScanBtnController.instance.canScan || Active("scaningMsg") || Paused());
        Assert.True(Active("scanBtn") && Active("settingBtn"));
    }
}
