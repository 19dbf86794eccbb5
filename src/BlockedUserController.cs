/*
 * A lazily created singleton caches the blocked list and pushes it to registered views. Block,
 * unblock and the initial fetch all resolve into one handler, which replaces the cache only on
 * success and then notifies the views.
 */
using System.Collections.Generic;

/// <summary>
/// The players the signed-in user has blocked, as the server last sent them, and the views that
/// show them.
/// </summary>
public class BlockedUserController
{
    private static BlockedUserController instance;
    public static BlockedUserController Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new BlockedUserController();
            }
            return instance;
        }
    }

    private BlockedUser[] blockedUsers;
    private readonly List<IView<BlockedUser[]>> views = new List<IView<BlockedUser[]>>();

    public void AddViewListener(IView<BlockedUser[]> view)
    {
        views.Add(view);
        if (blockedUsers != null)
        {
            view.OnDataChanged(blockedUsers);
        }
        else
        {
            // Every view added before a list arrives sends its own fetch.
            new GetBlockedUsersRequest().SendRequest().Done(OnResponse);
        }
    }

    public void RemoveViewListener(IView<BlockedUser[]> view)
    {
        views.Remove(view);
    }

    public void BlockUser(ulong userId)
    {
        new BlockUserRequest(userId, true).SendRequest().Done(OnResponse);
    }

    public void DeleteBlockUser(ulong userId)
    {
        new BlockUserRequest(userId, false).SendRequest().Done(OnResponse);
    }

    private void OnResponse(BlockedUsersResponse resp)
    {
        if (resp.Successful)
        {
            blockedUsers = resp.data;
        }
        // A copy is iterated so a view may unregister during its own callback.
        foreach (var view in views.ToArray())
        {
            if (resp.Successful)
            {
                view.OnDataChanged(blockedUsers);
            }
            else if (blockedUsers == null)
            {
                view.OnFailedGetInitData();
            }
        }
    }
}
