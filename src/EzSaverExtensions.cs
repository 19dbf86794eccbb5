using System.IO;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// Reads and writes an object as JSON in a file of that name in the player's data folder; a file
/// that is not there reads as a new object.
/// </summary>
public static class EzSaverExtensions
{
    public static T ReadFromFile<T>(this IEzSaver saver, string fileName) where T : new()
    {
        string path = Path.Combine(Application.persistentDataPath, fileName);
        if (!File.Exists(path))
        {
            return new T();
        }
        return JsonConvert.DeserializeObject<T>(File.ReadAllText(path)) ?? new T();
    }

    public static void WriteToFile<T>(this IEzSaver saver, T data, string fileName, bool indented = true)
    {
        File.WriteAllText(Path.Combine(Application.persistentDataPath, fileName), JsonConvert.SerializeObject(data, indented ? Formatting.Indented : Formatting.None));
    }
}
