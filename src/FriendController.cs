using System.Collections.Generic;

/// <summary>
/// The signed-in user's friends as the server last sent them, and the views that show them.
/// </summary>
public class FriendController
{
    private static FriendController instance;
    public static FriendController Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new FriendController();
            }
            return instance;
        }
    }

    private FriendEntity[] friends;
    private readonly List<IView<FriendEntity[]>> views = new List<IView<FriendEntity[]>>();

    public void LoadData()
    {
        new GetFriendsRequest().SendRequest().Done(resp =>
        {
            if (resp.Successful)
            {
                friends = resp.data;
            }
            foreach (var view in views.ToArray())
            {
                if (resp.Successful)
                {
                    view.OnDataChanged(friends);
                }
                else if (friends == null)
                {
                    view.OnFailedGetInitData();
                }
            }
        });
    }

    /// <summary>
    /// A view gets the friends at once when they are known; otherwise they are loaded.
    /// </summary>
    public void AddViewListener(IView<FriendEntity[]> view)
    {
        views.Add(view);
        if (friends != null)
        {
            view.OnDataChanged(friends);
        }
        else
        {
            LoadData();
        }
    }

    public void RemoveViewListener(IView<FriendEntity[]> view)
    {
        views.Remove(view);
    }

    public void SendFriendRequest(ulong userId)
    {
        new SendFriendRequestRequest(userId).SendRequest();
    }
}
