using System.Collections.Generic;

/// <summary>
/// The signed-in user's clan as the server last sent it (null for no clan), and the views that
/// show it.
/// </summary>
public class UserClanController
{
    private static UserClanController instance;
    public static UserClanController Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new UserClanController();
            }
            return instance;
        }
    }

    private MyClanEntity clan;
    private bool isLoaded;
    private readonly List<IView<MyClanEntity>> views = new List<IView<MyClanEntity>>();

    /// <summary>
    /// Asks the server for the clan; on success every view gets the new data.
    /// </summary>
    public DataPromise<MyClanEntity> LoadData()
    {
        var promise = new DataPromise<MyClanEntity>();
        new GetMyClanRequest().SendRequest().Done(resp =>
        {
            if (resp.Successful)
            {
                clan = resp.data;
                isLoaded = true;
                foreach (var view in views.ToArray())
                {
                    view.OnDataChanged(clan);
                }
            }
            promise.Resolve(resp.Successful, resp.data);
        });
        return promise;
    }

    public void AddViewListener(IView<MyClanEntity> view)
    {
        views.Add(view);
        if (isLoaded)
        {
            view.OnDataChanged(clan);
        }
        else
        {
            LoadData().Done((success, data) =>
            {
                if (!success && views.Contains(view))
                {
                    view.OnFailedGetInitData();
                }
            });
        }
    }

    public void RemoveViewListener(IView<MyClanEntity> view)
    {
        views.Remove(view);
    }

    /// <summary>
    /// A successful edit loads the clan again, so the views show what the server keeps.
    /// </summary>
    public ResponsePromise<ServerResponse> EditClan(ulong clanId, string name, string badge, string description, int requireTrophy)
    {
        var promise = new EditClanRequest(clanId, name, badge, description, requireTrophy).SendRequest();
        promise.OnAfterDataRecived(resp =>
        {
            if (resp.Successful)
            {
                LoadData();
            }
        });
        return promise;
    }

    public ResponsePromise<GetClanFriendlyMatchesListResponse> GetClanFriendlyMatchesList(ulong clanId)
    {
        return new GetClanFriendlyMatchesListRequest(clanId).SendRequest();
    }
}
