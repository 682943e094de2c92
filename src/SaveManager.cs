using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;

/// <summary>
/// Keeps the player's progress, one Save, in a file in the localFiles folder. ReturnSaveFile hands
/// out the loaded Save itself, so changes to it are written by the next SaveSaveFile.
/// </summary>
public static class SaveManager
{
    private static string fileName = "BunSave.xml";
    private static Save loadedSave;

    public static IEnumerator CreateSaveFile()
    {
        if (!File.Exists(LevelManager.GetPath(fileName)))
        {
            Save newSave = new Save();
            newSave.CreateYummyList(LevelManager.yummyLevelsList.Count);
            newSave.CreateClassicList(LevelManager.classicLevelsList.Count);
            newSave.CreateMovingList(LevelManager.movingLevelsList.Count);
            SaveSaveFile(newSave);
        }
        yield return null;
    }

    /// <summary>
    /// firstRun is also true after a new version: levels it brings get locked entries.
    /// </summary>
    public static IEnumerator LoadSaveFile(bool firstRun)
    {
        using (FileStream file = File.OpenRead(LevelManager.GetPath(fileName)))
        {
            loadedSave = (Save)new XmlSerializer(typeof(Save)).Deserialize(file);
        }
        if (firstRun)
        {
            AddLockedLevels(loadedSave.yummyLevelsSave, LevelManager.yummyLevelsList.Count);
            AddLockedLevels(loadedSave.classicLevelsSave, LevelManager.classicLevelsList.Count);
            AddLockedLevels(loadedSave.movingLevelsSave, LevelManager.movingLevelsList.Count);
            SaveSaveFile(loadedSave);
        }
        yield return null;
    }

    private static void AddLockedLevels(List<OneSaveLevel> levels, int count)
    {
        while (levels.Count < count)
        {
            levels.Add(new OneSaveLevel());
        }
    }

    public static Save ReturnSaveFile()
    {
        return loadedSave;
    }

    public static void SaveSaveFile(Save save)
    {
        loadedSave = save;
        using (FileStream file = File.Create(LevelManager.GetPath(fileName)))
        {
            new XmlSerializer(typeof(Save)).Serialize(file, save);
        }
    }
}
