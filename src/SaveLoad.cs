using System.IO;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// Keeps the offline game's board as JSON in the player's data folder.
/// </summary>
public class SaveLoad
{
    private static readonly JsonSerializerSettings settings = new JsonSerializerSettings { ConstructorHandling = ConstructorHandling.AllowNonPublicDefaultConstructor };

    private static string FilePath => Path.Combine(Application.persistentDataPath, "board.json");

    public void SaveBoardDataToFile(PersistentBoardData data)
    {
        File.WriteAllText(FilePath, JsonConvert.SerializeObject(data, settings));
    }

    public void DeleteBoardDataFile()
    {
        File.Delete(FilePath);
    }

    /// <summary>
    /// Null when nothing was saved.
    /// </summary>
    public PersistentBoardData LoadBoardDataFromFile()
    {
        if (!File.Exists(FilePath))
        {
            return null;
        }
        return JsonConvert.DeserializeObject<PersistentBoardData>(File.ReadAllText(FilePath), settings);
    }
}
