using System;
using System.Collections.Generic;

/// <summary>
/// The signed-in user as the server last sent it, and the views that show it.
/// </summary>
public class UserController
{
    private static UserController instance;
    public static UserController Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new UserController();
            }
            return instance;
        }
    }

    private User user;
    private readonly List<IView<User>> views = new List<IView<User>>();

    /// <summary>
    /// Asks the server for the user; on success every view gets the new data.
    /// </summary>
    public DataPromise<User> LoadData()
    {
        var promise = new DataPromise<User>();
        new GetUserInfoRequest().SendRequest().Done(resp =>
        {
            if (resp.Successful)
            {
                user = resp.data;
                if (!string.IsNullOrEmpty(user.language))
                {
                    Localization.language = user.language;
                }
                foreach (var view in views.ToArray())
                {
                    view.OnDataChanged(user);
                }
            }
            promise.Resolve(resp.Successful, resp.data);
        });
        return promise;
    }

    /// <summary>
    /// A view gets the current user at once; when there is none yet it is loaded, and a failed load
    /// is told to the view.
    /// </summary>
    public void AddViewListener(IView<User> view)
    {
        views.Add(view);
        if (user != null)
        {
            view.OnDataChanged(user);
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

    /// <summary>
    /// Saves the picks on the server; on success every view gets the user the server answered with.
    /// </summary>
    public void UpdateCustomDataInServer(CustomizationManagerData data, Action onDone)
    {
        new UpdateUserCustomInfoRequest(data.Color4, data.Color6, data.Dice, data.Ring, data.Symbol).SendRequest().Done(resp =>
        {
            if (resp.Successful)
            {
                user = resp.userInfo.User;
                foreach (var view in views.ToArray())
                {
                    view.OnDataChanged(user);
                }
            }
            onDone();
        });
    }

    public void RemoveViewListener(IView<User> view)
    {
        views.Remove(view);
    }
}
