/// <summary>
/// A clan, its trophy count and its members' basic profiles.
/// </summary>
public class GetClanInfoResponse : ServerResponse
{
    public ClanInfoData data;

    public class ClanInfoData
    {
        public Clan Clan;
        public int trophy;
        public UserProfileBasic[] members;
    }
}
