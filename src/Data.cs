using System.Collections.Generic;

/*
 * The stored notification list, kept as JSON in PlayerPrefs "Notification".
 */
[System.Serializable]
public class Data
{
    public List<Notification> allNotificatio = new List<Notification>();
}
