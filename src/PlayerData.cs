/// <summary>
/// A seat's profile as the rules engine keeps and saves it. PlayerType tells a human seat from a
/// robot, since their ids can be the same.
/// </summary>
public class PlayerData : UserProfileBasic
{
    public int GroupNumber;
    public Player.PlayerType PlayerType;
}
