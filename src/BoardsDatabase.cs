using System;
using UnityEngine;

/// <summary>
/// The board prefabs the launchers spawn, looked up by prefab name (Resources/ClientOnly/BoardsDatabase).
/// </summary>
[CreateAssetMenu]
public class BoardsDatabase : ScriptableObject
{
    [Serializable]
    public class BoardData
    {
        public GameObject BoardPrefab;
    }

    public BoardData[] BoardsData;
}
