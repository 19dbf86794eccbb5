public class Usermatch
{
    public ulong user_id;
    public ServerConnectData.TableType table_type;
}
