/// <summary>
/// The connection, resign and penalty state of the seats of an online match.
/// </summary>
public class PlayersState
{
    public class State
    {
        public int playerIndex;
        public int inactivePenalty;
        public bool isUserConnected;
        public bool isResigned;

        public int PlayerIndex => playerIndex;
    }
}
