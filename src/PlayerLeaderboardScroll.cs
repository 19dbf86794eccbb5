/*
 * Each time the object is enabled, it requests the leaderboard of Type and, once answered, builds
 * the scroll with one row per entry. Rows are filled from the cached array by index.
 */
using UnityEngine;

/// <summary>
/// The player leaderboard of one type: loads it from the server each time it is shown.
/// </summary>
public class PlayerLeaderboardScroll : DynamicScroll
{
    public LeaderBoardType Type;
    public PublicProfilePopupUI PublicProfilePopup;
    private LeaderboardData[] _data;

    private void OnEnable()
    {
        // The row height must be known before InitializeScroll lays out the rows.
        _itemHeight = (int)_itemPrefab.GetComponent<RectTransform>().rect.height;
        new GetLeaderboardRequest(Type).SendRequest().Done(resp =>
        {
            // A failed reply leaves the old rows in place. A reply that arrives after the object
            // was disabled is dropped, since a coroutine cannot start on an inactive object.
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
        SetCustomData(item, index);
        return item;
    }

    protected override void SetCustomData(GameObject dynamicScrollItem, int index)
    {
        dynamicScrollItem.GetComponent<PlayerRecordUi>().SetData(_data[index], PublicProfilePopup);
    }
}
