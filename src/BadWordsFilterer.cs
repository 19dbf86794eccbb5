using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// Tells whether a text holds a word of the bad words list (Resources "BadWords", one word a line),
/// whatever its case.
/// </summary>
public static class BadWordsFilterer
{
    private static string[] badWords;

    public static bool isContainBadWords(string text)
    {
        if (badWords == null)
        {
            badWords = Resources.Load<TextAsset>("BadWords").text.Replace("\r", "")
                .Split('\n', StringSplitOptions.RemoveEmptyEntries);
        }
        var words = text.ToLowerInvariant().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
        return words.Any(w => badWords.Contains(w.Trim('.', ',', '!', '?')));
    }
}
