/*
 * The first read of Instance builds the controller, which loads the saved promotion from the
 * device, and then registers it as a User view of UserController. That registration either hands
 * over the known user at once or starts a load. After that, every new user and every saved pack is
 * pushed to this controller's own views. They always receive the same view bag object, never a
 * copy.
 */
using System.Collections.Generic;

/// <summary>
/// The user and the last promotion pack seen, kept on the device, and the views that show them;
/// a view gets them once the user is known and again on every change.
/// </summary>
public class UserPromotionsController : IView<User>, IEzSaver
{
    private const string FileName = "UserPromotion";

    private static UserPromotionsController instance;
    public static UserPromotionsController Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new UserPromotionsController();
                // Registration comes after the constructor, so a user handed over at once already
                // finds the saved promotion in the bag.
                UserController.Instance.AddViewListener(instance);
            }
            return instance;
        }
    }

    private readonly UserPromotionViewBag data = new UserPromotionViewBag();
    private readonly List<IView<UserPromotionViewBag>> views = new List<IView<UserPromotionViewBag>>();

    private UserPromotionsController()
    {
        data.userPromotion.Value = this.ReadFromFile<UserPromotion>(FileName);
    }

    public void AddViewListener(IView<UserPromotionViewBag> view)
    {
        views.Add(view);
        // Before any user has arrived, a new view gets nothing here; Notify reaches it once the
        // user comes.
        if (data.user.Value != null)
        {
            view.OnDataChanged(data);
        }
    }

    public void RemoveViewListener(IView<UserPromotionViewBag> view)
    {
        views.Remove(view);
    }

    public void SetLastSeenPromotionPack(string pack)
    {
        data.userPromotion.Value.LastSeenPromotionPack = pack;
        this.WriteToFile(data.userPromotion.Value, FileName);
        // The pack is written to the device even without a user, and views first see it along with
        // the user.
        if (data.user.Value != null)
        {
            Notify();
        }
    }

    public void OnDataChanged(User user)
    {
        data.user.Value = user;
        Notify();
    }

    /// <summary>
    /// A failed first user load from UserController is passed on to every view of the bag.
    /// </summary>
    public void OnFailedGetInitData()
    {
        foreach (var view in views.ToArray())
        {
            view.OnFailedGetInitData();
        }
    }

    private void Notify()
    {
        // Looping over a copy lets a view remove itself while it is being told.
        foreach (var view in views.ToArray())
        {
            view.OnDataChanged(data);
        }
    }
}
