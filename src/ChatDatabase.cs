using System;
using UnityEngine;

/// <summary>
/// The preset chat sentences; each sentence's text is a localization key and its tags tell when a
/// robot may say it.
/// </summary>
public class ChatDatabase : ScriptableObject
{
    [Flags]
    public enum Tags
    {
        None = 0,
        Salam = 1,
        Khoshshans = 2,
        Kori = 4,
        Delsardi = 8,
        Khodahafezi = 16
    }

    public class Sentence
    {
        public string SentenceText;
        public Tags Tags;
    }

    public class SentencesCategory
    {
        public Sentence[] Sentences;
    }

    public SentencesCategory[] sentencesDatabase;
}
