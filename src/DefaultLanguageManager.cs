/*
 * Reads the default language once from a JSON TextAsset named DefaultLanguage in Resources and
 * caches it in a static field.
 */
using System;
using UnityEngine;

public class DefaultLanguageManager : MonoBehaviour
{
    static Language.LanguageTypes LanguageCache;
    public static Language.LanguageTypes GetDefaultLanguage()
    {
        // NotSet is the enum's zero value and the field's default, so it means not loaded yet; a
        // file that itself says NotSet is read again on every call.
        if(LanguageCache!=Language.LanguageTypes.NotSet ) {
            return LanguageCache;
        }
        var jsonFile = Resources.Load<TextAsset>("DefaultLanguage");
        if(jsonFile==null) {
            throw new Exception("DefaultLanguage not found");
        }
        var res = JsonUtility.FromJson<Language>(jsonFile.text).defaultLanguage;
        LanguageCache = res;
        return res;

    }
}

[Serializable]
public class Language
{
    public LanguageTypes defaultLanguage;
    public enum LanguageTypes
    {
        NotSet,Farsi,English,Arabic,Turkish
    }
}
