/*
 * Merges two sources into one bag. UserController feeds the user through the controller itself,
 * and PaymentListController feeds the owned items through the nested OwnedItems adapter. Each
 * update fills its slot and calls Notify, which reaches views only once a user is present.
 */
using System.Collections.Generic;

/// <summary>
/// The user and their owned items for the chat popup; a view gets them once the user is known and
/// again on every change of either.
/// </summary>
public class InGameChatController : IView<User>
{
    private static InGameChatController instance;
    public static InGameChatController Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new InGameChatController();
                // instance is set before registering, so a callback that reads Instance during
                // registration gets this object rather than a new one.
                UserController.Instance.AddViewListener(instance);
                PaymentListController.Instance.AddViewListener(instance.owned);
            }
            return instance;
        }
    }

    private readonly InGameChatViewBag data = new InGameChatViewBag();
    private readonly List<IView<InGameChatViewBag>> views = new List<IView<InGameChatViewBag>>();
    private readonly OwnedItems owned;

    private InGameChatController()
    {
        owned = new OwnedItems(this);
    }

    public void AddViewListener(IView<InGameChatViewBag> view)
    {
        views.Add(view);
        // A view added before the user is known gets nothing now and waits for the next Notify.
        if (data.user.Value != null)
        {
            view.OnDataChanged(data);
        }
    }

    public void RemoveViewListener(IView<InGameChatViewBag> view)
    {
        views.Remove(view);
    }

    public void OnDataChanged(User user)
    {
        data.user.Value = user;
        Notify();
    }

    public void OnFailedGetInitData()
    {
        // Only failures to load the user reach the views, because OwnedItems ignores payment list
        // failures.
        foreach (var view in views.ToArray())
        {
            view.OnFailedGetInitData();
        }
    }

    private void Notify()
    {
        // Owned items that arrive before the user are stored and sent along with the first user.
        if (data.user.Value == null)
        {
            return;
        }
        foreach (var view in views.ToArray())
        {
            view.OnDataChanged(data);
        }
    }

    private class OwnedItems : IView<PaymentListData>
    {
        private readonly InGameChatController controller;

        public OwnedItems(InGameChatController controller)
        {
            this.controller = controller;
        }

        public void OnDataChanged(PaymentListData owned)
        {
            controller.data.ownedItemList.Value = owned;
            controller.Notify();
        }

        public void OnFailedGetInitData()
        {
        }
    }
}
