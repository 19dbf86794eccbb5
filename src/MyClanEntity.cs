/// <summary>
/// The signed-in user's clan as the server sends it.
/// </summary>
public class MyClanEntity
{
    public Clan Clan;
}
