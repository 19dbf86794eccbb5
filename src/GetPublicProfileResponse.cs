/// <summary>
/// A user's public profile: the user record, match info, clan and game counts.
/// </summary>
public class GetPublicProfileResponse : ServerResponse
{
    public ProfileData data;

    public class ProfileData
    {
        public User userInfo;
        public MatchInfo matchInfo;
        public ClanInfo clanInfo;
        public MatchStatus matchStatus;
    }

    public class ClanInfo
    {
        public Clan Clan;
    }

    /// <summary>
    /// The game counts are kept apart for the TwoVsTwo and NoGroup modes.
    /// </summary>
    public class MatchStatus
    {
        public GameCount TwoVsTwo;
        public GameCount NoGroup;
    }

    public class GameCount
    {
        public int all;
        public int win;
    }
}
