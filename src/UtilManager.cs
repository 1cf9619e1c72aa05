using System.IO;
using JsonFx.Json;
using UnityEngine;

/// <summary>
/// Saves and loads the game's data as JSON text files, one per name, in
/// Application.persistentDataPath.
/// </summary>
public class UtilManager
{
    public static UtilManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new UtilManager();
            }
            return instance;
        }
    }
    private static UtilManager instance = null;

    string FilePath(string strName)
    {
        return Path.Combine(Application.persistentDataPath, strName + ".json");
    }

    public void CreateJsonFile(string strName, object data)
    {
        File.WriteAllText(FilePath(strName), JsonWriter.Serialize(data));
    }

    /// <summary>
    /// Returns null when no file has been saved under this name.
    /// </summary>
    public string LoadJsonFile(string strName)
    {
        if (!File.Exists(FilePath(strName)))
        {
            return null;
        }
        return File.ReadAllText(FilePath(strName));
    }

    public void DeleteJsonFile(string strName)
    {
        File.Delete(FilePath(strName));
    }
}
