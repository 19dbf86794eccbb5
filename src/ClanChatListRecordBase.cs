using System;
using UnityEngine;

/// <summary>
/// An entry of the clan chat; the chat is ordered by its time.
/// </summary>
public abstract class ClanChatListRecordBase : MonoBehaviour
{
    [HideInInspector]
    public DateTime dateTime;
}
