/*
 * List entry for one notification. Setup or Setup1 stores the full heading and message, and shows
 * shortened copies in the title and massege Text fields. When tapped, the entry adds its id to
 * FarebaseMassegeController's notific list and sets its first child's font to Normal. It then
 * hides the notification panel and shows the details panel, passing the full text, plus the
 * texture when one was given, to FAQDetailsController.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

[System.Serializable]
public class NotificationItem : MonoBehaviour{

    public Text title,massege;
    internal string data;
    internal string headingdata;
    Texture2D spritedata;
    /// <summary>
    /// Each item's Start overwrites this, so it refers to the last started item.
    /// </summary>
    public static NotificationItem instance;
    public int id = -1;

	// Use this for initialization
	void Start()
    {
        instance = this;


    }

    public void Setup(string _title, string _msg,int notid)
    {
        id =notid;
        string m= string.Empty;
        headingdata = _title;
        // Titles under 30 characters show whole; longer ones show 25 characters plus "...", so a
        // 40-character title shows as 28 characters.
        if (_title.Length < 30)
            title.text = _title.Substring(0, _title.Length);
        else
            title.text = _title.Substring(0, 25) + "...";

        data = _msg;
        // Messages under 35 characters show whole; longer ones show the first 35 plus "...".
        if (_msg.Length < 35)
           m = _msg.Substring(0, _msg.Length);
        else
            m = _msg.Substring(0, 35) + "...";
        massege.text = m;
    }


    public void Setup1(string _title, string _msg,Texture2D sdata, int notid)
    {
        id = notid;
        headingdata = _title;
        if (_title.Length < 30)
            title.text = _title.Substring(0, _title.Length);
        else
            title.text = _title.Substring(0, 25) + "...";

        string m = string.Empty;

        data = _msg;
        if (_msg.Length < 35)
            m = _msg.Substring(0, _msg.Length);
        else
            m = _msg.Substring(0, 35) + "...";
        massege.text = m;
        spritedata = sdata;
    }


    public void OnClickNotificationItems()
    {
        BackBtnController.instance.buttonState=BtnState.NotDetails;

        int  num;
        // num is only logged; a non-numeric name leaves it 0.
        int.TryParse(this.gameObject.name, out num);
        print("gameobjectname" + gameObject.name);
        print("num"+ num);
        // Adding only when absent keeps each id once in notific, even after repeated taps.
        if (!FarebaseMassegeController.instance.notific.Contains(id))
            FarebaseMassegeController.instance.notific.Add(id);
        else
            print("notific contain id");

        gameObject.transform.GetChild(0).GetComponent<Text>().fontStyle = FontStyle.Normal;
        SettingPanelController.instance.notificationPanel.SetActive(false);
        SettingPanelController.instance.notificationDetails.SetActive(true);
        // spritedata is set only by Setup1, so items built with Setup take the text-only detail
        // path.
        if (spritedata != null)
            SettingPanelController.instance.notificationDetails.GetComponent<FAQDetailsController>().SetTextNotification(headingdata, data, spritedata);

        else
            SettingPanelController.instance.notificationDetails.GetComponent<FAQDetailsController>().SetTextNotification1(headingdata, data);

    }
}
