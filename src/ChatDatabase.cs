using System;
using UnityEngine;

/// <summary>
/// The preset chat sentences by category, the emojis and the gifts; each sentence's text is a
/// localization key and its tags tell when a robot may say it.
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

    /// <summary>
    /// Category is the store id of the shop item that unlocks its sentences.
    /// </summary>
    public class SentencesCategory
    {
        public string Category;
        public Sentence[] Sentences;
    }

    /// <summary>
    /// Name is a store id of the shop.
    /// </summary>
    public class Item
    {
        public string Name;
    }

    public class GiftsDatabase
    {
        public Item[] Gift;
    }

    public class EmojisDatabase
    {
        public Item[] Emojis;
    }

    public SentencesCategory[] sentencesDatabase;
    public GiftsDatabase giftsDatabase;
    public EmojisDatabase emojisDatabase;
}
