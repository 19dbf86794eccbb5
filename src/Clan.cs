public class Clan
{
    public ulong id;
    public string name;
    /// <summary>
    /// The badge's sprite name in the badges atlas.
    /// </summary>
    public string badge;
    public string description;
    public int require_trophy;
}
