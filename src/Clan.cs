public class Clan
{
    public ulong id;
    public string name;
    public string badge;
    public string description;
    public int require_trophy;
}
