/// <summary>
/// What the promotion views are shown: the signed-in user and the promotion this device saw last.
/// </summary>
public class UserPromotionViewBag
{
    public Slot<User> user = new Slot<User>();
    public Slot<UserPromotion> userPromotion = new Slot<UserPromotion>();

    public class Slot<T>
    {
        public T Value;
    }
}
