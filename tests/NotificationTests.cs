/*
 * Exercises the notification and session flows through the AppTest host. Each test starts the main
 * scene and drives it with host commands such as push, native, send and quit. It steps frames and
 * then checks three things: the server request log, the JSON record stored in PlayerPrefs under
 * "Notification", and the NotificationItem children built in FarebaseMassegeController's
 * container. The helpers turn the stored record into "id:imgid" strings, fetch list items by child
 * index and return the details view, so assertions can compare order and content directly. Tests
 * that need existing stored data or read ids seed them before StartMain.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class NotificationTests : AppTest
{
    /// <summary>
    /// Parses the stored JSON into Data and maps each record to "id:imgid", so id 7 with trigger 3
    /// reads "7:3" and a record without an image reads "8:".
    /// </summary>
    static List<string> Stored() => JsonUtility.FromJson<Data>(PlayerPrefs.GetString("Notification")).allNotificatio.ConvertAll(n => n.id + ":" + n.imgid);

    /// <summary>
    /// Child index 0 is the top row of the list, which these tests expect to hold the newest
    /// notification.
    /// </summary>
    static NotificationItem Item(int i) => FarebaseMassegeController.instance.container.GetChild(i).GetComponent<NotificationItem>();

    static FAQDetailsController Details() => SettingPanelController.instance.notificationDetails.GetComponent<FAQDetailsController>();

    [Fact]
    public void SessionStartsWithTheTokenGoesWithMarkerRequestsAndEndsThroughThePlugin()
    {
        StartMain();
        SessionAndUserRelated session = SessionAndUserRelated.instance;
        // Polls frames until the session id arrives, because the marker requests below must carry
        // it.
        Until(() => !string.IsNullOrEmpty(session.USER_SESSION_ID));
        string id = session.UNIQUE_USER_ID;
        Assert.Equal(id, FarebaseMassegeController.instance.deviceidData.GetComponent<InputField>().text);
        // The first session request goes out with an empty session_id, before the server has
        // issued one.
        Assert.Contains("GET /session?device_id=" + id + "&session_id=&", Log);
        foreach (string marker in new[] { "4", "6" })
        {
            APIRequestController.instance.RequestApi(marker, GameObject.Find("ImageTarget"));
            // The trailing space ends the expected log text, so a longer trigger or session value
            // would not match.
            Until(() => Log.Contains("trigger_id=" + marker + "&device_id=" + id + "&session_id=" + session.USER_SESSION_ID + " "));
        }
        // Delivers AppEndapi the way the plugin message would; one frame lets the close request
        // reach the log.
        Host.Command("send SessionAndUserRelated AppEndapi");
        Host.Frame();
        Assert.Contains("session " + session.USER_SESSION_ID + " closed", Log);
    }

    [Fact]
    public void PushShowsPopupStoresWithTriggerImageAndOpenedOpensTheList()
    {
        StartMain();
        Transform popup = FarebaseMassegeController.instance.popup.transform;
        Host.Command("push {\"title\":\"New video\",\"body\":\"Scan marker 3\",\"dt\":{\"notification_id\":\"7\",\"trigger_id\":\"3\"}}");
        // Popup scale is mid-animation at 0.5 s (0.4 to 0.6), fully open by 1.9 s and closed again
        // by 2.1 s.
        Host.Frames(0.5f);
        Assert.InRange(popup.localScale.y, 0.4f, 0.6f);
        Host.Frames(1.4f);
        Assert.Equal(1f, popup.localScale.y);
        Host.Frames(0.2f);
        Assert.Equal(0f, popup.localScale.y);
        Until(() => FarebaseMassegeController.instance.container.childCount == 1);
        // The trigger image is saved under persistentDataPath/Save and named after the trigger id,
        // here 3.png.
        Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "Save", "3.png")));
        // The trailing "opened" marks a push the user tapped, so the notification panel opens at
        // once and the scan and setting buttons are hidden.
        Host.Command("push {\"title\":\"Welcome\",\"body\":\"Hello\",\"dt\":{\"notification_id\":\"8\"}} opened");
        Assert.True(SettingPanelController.instance.notificationPanel.activeSelf);
        Assert.False(SettingPanelController.instance.mainScanBtn.activeSelf || SettingPanelController.instance.settingBtn.activeSelf);
        Host.Frame();
        // Storage keeps arrival order, 7 then 8, and 8 has an empty imgid because it had no
        // trigger_id, while the list shows newest first, 8 then 7.
        Assert.Equal(new List<string> { "7:3", "8:" }, Stored());
        Assert.Equal(new[] { 8, 7 }, new[] { Item(0).id, Item(1).id });
        Item(1).OnClickNotificationItems();
        Assert.Equal("Scan marker 3", Details().ansText.text);
        Assert.Equal(5, Details().img_discp.texture.width);
    }

    /// <summary>
    /// Overwrites the stored list with 25 records, ids first to first+24, each with an empty imgid.
    /// </summary>
    static void StoreTwentyFive(int first)
    {
        Data data = new Data();
        for (int i = first; i < first + 25; i++)
        {
            data.allNotificatio.Add(new Notification { id = i.ToString(), title = "Title " + i, massege = "Message " + i, imgid = "" });
        }
        PlayerPrefs.SetString("Notification", JsonUtility.ToJson(data));
    }

    [Fact]
    public void OverTwentyShowNewestFirstCappedAndReadIdsAreKept()
    {
        // Points the server at loopback port 1, where requests are expected to fail, so only the
        // seeded records appear.
        Environment.SetEnvironmentVariable("APP_SERVER", "http://127.0.0.1:1");
        StoreTwentyFive(1);
        // Marks id 25 as read before the app starts.
        SaveLoad.Save(new List<int> { 25 }, new List<string>());
        StartMain();
        Host.Command("send SettingPanelController OnClickNotificationPanel");
        Host.Frame();
        // Of 25 stored records only 20 are shown, newest first: ids 25 down to 6, so rows 0, 1 and
        // 19 hold 25, 24 and 6.
        Assert.Equal(20, FarebaseMassegeController.instance.container.childCount);
        Assert.Equal(new[] { 25, 24, 6 }, new[] { Item(0).id, Item(1).id, Item(19).id });
        // Read ids show in normal style and unread ids in bold; opening row 1 (id 24) clears its
        // bold.
        Assert.Equal(new[] { FontStyle.Normal, FontStyle.Bold }, new[] { Item(0).title.fontStyle, Item(1).title.fontStyle });
        Item(1).OnClickNotificationItems();
        Assert.Equal(FontStyle.Normal, Item(1).title.fontStyle);
        Assert.Equal("Title 24", Details().queText.text);
        // Seeded records have no imgid, so the details view hides its image.
        Assert.False(Details().img_discp.gameObject.activeSelf);
        // Pausing saves the read ids, giving [25, 24]; quitting saves again after id 23 is opened.
        Player.Pause(true);
        SaveLoad.Load();
        Assert.Equal(new List<int> { 25, 24 }, SaveLoad.list1);
        Item(2).OnClickNotificationItems();
        Host.Command("quit");
        Host.Frame();
        SaveLoad.Load();
        Assert.Equal(new List<int> { 25, 24, 23 }, SaveLoad.list1);
    }

    [Fact]
    public void ServerAndNativeNotificationsMergeWithoutDuplicates()
    {
        StartMain();
        FarebaseMassegeController fcm = FarebaseMassegeController.instance;
        fcm.NotificationHandling();
        // A second call while the first fetch is running must not send another request, as the
        // count of 1 below checks.
        fcm.NotificationHandling();
        Until(() => PlayerPrefs.GetString("Notification").Contains("\"3\""));
        Assert.Equal(1, Count("GET /get_my_notification"));
        Assert.Equal(new List<string> { "2:", "1:3" }, Stored());
        // Native input comes in two shapes: a bare array using id/title/content, and a data array
        // using unique_id/Notif_title/Notif_content. Ids 2 and 9 are already stored when they
        // arrive, so only 9 and then 10 are appended.
        Host.Command("native [{\"id\":\"2\",\"title\":\"Welcome\",\"content\":\"Hi\"},{\"id\":\"9\",\"title\":\"Sale\",\"content\":\"Today\"}]");
        Host.Command("native {\"data\":[{\"unique_id\":\"9\",\"Notif_title\":\"Sale\",\"Notif_content\":\"Today\"},{\"unique_id\":\"10\",\"Notif_title\":\"News\",\"Notif_content\":\"Read\"}]}");
        Host.Frame();
        Assert.Equal(new List<string> { "2:", "1:3", "9:", "10:" }, Stored());
        Assert.Equal(4, fcm.container.childCount);
        Assert.Equal(10, Item(0).id);
    }

    [Fact]
    public void OverTwentyStoredAFetchInANewRunAddsNoDuplicatesAndANativeRecordWithoutIdIsKept()
    {
        // Seeds ids 11 to 35; the first fetch brings the stored total to 27.
        StoreTwentyFive(11);
        StartMain();
        FarebaseMassegeController.instance.NotificationHandling();
        Until(() => Stored().Count == 27);
        // A second start acts as a new run. Its fetch finishes, yet with more than 20 records
        // stored the count stays at 27.
        StartMain();
        FarebaseMassegeController.instance.NotificationHandling();
        Until(() => Count("GET /get_my_notification") == 2);
        Host.Frames(1f);
        Assert.Equal(27, Stored().Count);
        // A native record with no id is still stored and appears as the top row.
        Host.Command("native [{\"title\":\"No id\",\"content\":\"Hi\"}]");
        Host.Frame();
        Assert.Equal(28, Stored().Count);
        Assert.Equal("No id", Item(0).title.text);
    }
}
