using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// How often each preset sentence was sent from this device, kept on the device.
/// </summary>
public class MostUsedSentencesController : IEzSaver
{
    private const string FileName = "MostUsedSentences";

    private static MostUsedSentencesController instance;
    public static MostUsedSentencesController Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new MostUsedSentencesController();
            }
            return instance;
        }
    }

    private readonly Dictionary<string, int> counts;

    private MostUsedSentencesController()
    {
        counts = this.ReadFromFile<Dictionary<string, int>>(FileName);
    }

    public void SetSentence(string sentence)
    {
        int count;
        counts.TryGetValue(sentence, out count);
        counts[sentence] = count + 1;
        this.WriteToFile(counts, FileName);
    }

    /// <summary>
    /// The count most sent sentences, most first.
    /// </summary>
    public void GetMostUsedSentences(int count, Action<List<KeyValuePair<string, int>>> onResult)
    {
        onResult(counts.OrderByDescending(pair => pair.Value).Take(count).ToList());
    }
}
