/*
 * Holds end-of-game results. A team counts as won or kicked only when every member index is in the
 * given list, which is always true for an empty team.
 */
using System.Collections.Generic;
using System.Linq;

public class EndGameResultData
{
    public UserProfileBasic[] WinnersProfile;
    public int[] WinnersIndex;
    public Team[] WinnersTeams;
    public ulong[] PenaltyUserIds;
    public ulong[] ResignUserIds;
    public Board.BoardType BoardType;
}

public class Team
{
    public int GroupNumber;
    public int[] TeamMembers;

    public bool IsWon(List<int> winners)
    {
        return TeamMembers.All(winners.Contains);
    }
    public bool Iskicked(List<int> kicked)
    {
        return TeamMembers.All(kicked.Contains);
    }
}
