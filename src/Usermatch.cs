/// <summary>
/// One player's seat in a match.
/// </summary>
public class Usermatch
{
    public enum Status
    {
        normal,
        disconnected,
        resign
    }

    public ulong user_id;
    public int group_number;
    public int rank;
    public Status status;
    public UserProfileBasic user;
    public ServerConnectData.TableType table_type;
}
