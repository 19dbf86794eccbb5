/*
 * Each enable measures the row prefab's height and requests the leaderboard; a successful reply is
 * cached and its length starts the scroll's coroutine, and rows read their entry from that array
 * by index.
 */
using UnityEngine;

/// <summary>
/// The clan leaderboard: loads it from the server each time it is shown.
/// </summary>
public class ClanLeaderboardScroll : DynamicScroll
{
    public ClanInfoPopupUi ClanInfoPopup;
    private ClanLeaderboardData[] _data;

    private void OnEnable()
    {
        _itemHeight = (int)_itemPrefab.GetComponent<RectTransform>().rect.height;
        new GetClanLeaderboardRequest().SendRequest().Done(resp =>
        {
            // Replies that fail or arrive after the scroll was disabled are dropped.
            if (!resp.Successful || !isActiveAndEnabled)
            {
                return;
            }
            _data = resp.data;
            StartCoroutine(InitializeScroll(_data.Length));
        });
    }

    protected override GameObject InstantiateItem(int index)
    {
        GameObject item = base.InstantiateItem(index);
        item.GetComponent<LeaderboardClanRecordUi>()._rectTransform = item.GetComponent<RectTransform>();
        SetCustomData(item, index);
        return item;
    }

    protected override void SetCustomData(GameObject dynamicScrollItem, int index)
    {
        dynamicScrollItem.GetComponent<LeaderboardClanRecordUi>().SetData(_data[index], ClanInfoPopup);
    }
}
