using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Texts by key in the player's language, read from the Localization table in Resources (tab separated: a
/// header line "KEY", then each language; then one line a key). A key with no text gives the key itself.
/// The language is the device's default until the player or the signed-in user's profile chooses one;
/// a choice made while signed in is saved with the server.
/// </summary>
public static class Localization
{
    public delegate void OnLocalizeNotification();
    public static OnLocalizeNotification onLocalize;

    private static Dictionary<string, string[]> table;
    private static string[] languages;
    private static string currentLanguage;

    public static string language
    {
        get
        {
            if (currentLanguage == null)
            {
                currentLanguage = DefaultLanguageManager.GetDefaultLanguage().ToString();
            }
            return currentLanguage;
        }
        set
        {
            if (currentLanguage == value)
            {
                return;
            }
            currentLanguage = value;
            if (UserLoginManager.Instance.IsLogin)
            {
                new UpdateUserLanguageRequest(value).SendRequest();
            }
            onLocalize?.Invoke();
        }
    }

    public static string Get(string key)
    {
        return Get(key, true);
    }

    public static string Get(string key, bool warnIfMissing)
    {
        if (table == null)
        {
            Load();
        }
        int column = System.Array.IndexOf(languages, language);
        if (key != null && table.TryGetValue(key, out var values))
        {
            string value = column >= 0 && column < values.Length ? values[column] : values[0];
            if (!string.IsNullOrEmpty(value))
            {
                return value;
            }
        }
        if (warnIfMissing)
        {
            Debug.LogWarning("Localization key not found: '" + key + "'");
        }
        return key;
    }

    private static void Load()
    {
        table = new Dictionary<string, string[]>();
        var lines = Resources.Load<TextAsset>("Localization").text.Replace("\r", "").Split('\n');
        languages = lines[0].Split('\t')[1..];
        for (int i = 1; i < lines.Length; i++)
        {
            var cells = lines[i].Replace("\\n", "\n").Split('\t');
            if (cells.Length > 1)
            {
                table[cells[0]] = cells[1..];
            }
        }
    }
}
