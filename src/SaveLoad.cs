/*
 * Keeps the ids of the notifications already read (list1) and the cities already posted (list2)
 * in a file under persistentDataPath, so they last from one run to the next.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public static class SaveLoad
{
    public static List<int> list1 = new List<int>();
    public static List<string> list2 = new List<string>();

    [System.Serializable]
    class SavedLists
    {
        public List<int> list1 = new List<int>();
        public List<string> list2 = new List<string>();
    }

    static string SavePath()
    {
        return Path.Combine(Application.persistentDataPath, "savedLists.json");
    }

    public static void Save(List<int> _list1, List<string> _list2)
    {
        SavedLists data = new SavedLists();
        data.list1 = _list1;
        data.list2 = _list2;
        File.WriteAllText(SavePath(), JsonUtility.ToJson(data));
    }

    /// <summary>
    /// Throws when nothing was saved yet; the callers catch it and keep the lists they have.
    /// </summary>
    public static void Load()
    {
        SavedLists data = JsonUtility.FromJson<SavedLists>(File.ReadAllText(SavePath()));
        list1 = data.list1;
        list2 = data.list2;
    }
}
