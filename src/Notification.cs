/*
 * One notification: imgid is the trigger id whose image is saved under persistentDataPath/Save,
 * or empty when it has none.
 */
[System.Serializable]
public class Notification
{
    public string id;
    public string title;
    public string massege;
    public string imgid;
}
