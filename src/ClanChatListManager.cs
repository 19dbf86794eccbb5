using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Keeps the clan chat's entries in time order, the oldest first.
/// </summary>
public class ClanChatListManager : MonoBehaviour
{
    private List<ClanChatListRecordBase> records = new List<ClanChatListRecordBase>();

    public void AddToList(ClanChatListRecordBase record)
    {
        records.Add(record);
        records = records.Where(q => q != null).OrderBy(q => q.dateTime).ToList();
        for (int i = 0; i < records.Count; i++)
        {
            records[i].transform.SetSiblingIndex(i);
        }
    }
}
