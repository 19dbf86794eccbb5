/*
 * Editor-creatable asset listing help entries, each pairing URL and page-name arrays with a Modern
 * or Classic section.
 */
using System;
using UnityEngine;

[CreateAssetMenu]
public class HelpSystemDatabase : ScriptableObject
{
    public HelpSystemData[] HelpSystemData;

    public enum HelpSystemSections {
        Modern,
        Classic
    }
}

[Serializable]
public class HelpSystemData
{
    public HelpSystemDatabase.HelpSystemSections HelpSystemSection;
    public string[] Urls;
    public string[] PageNames;
}
