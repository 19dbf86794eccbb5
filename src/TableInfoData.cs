using System.Linq;

/// <summary>
/// The entrance fee of each table type, and the award of each place per group mode, board type and
/// table type.
/// </summary>
public class TableInfoData
{
    public class EntranceInfo
    {
        public ServerConnectData.TableType table_type;
        public int coin;
    }

    public class AwardInfo
    {
        public GameLauncher.GroupMode group_mode;
        public Board.BoardType board_type;
        public ServerConnectData.TableType table_type;
        public int place;
        public int coin;
        public int trophy;
    }

    public EntranceInfo[] entrance;
    public AwardInfo[] award;

    public EntranceInfo GetEntranceInfo(ServerConnectData.TableType tableType)
    {
        return entrance.First(q => q.table_type == tableType);
    }

    public AwardInfo GetAwardInfo(GameLauncher.GroupMode groupMode, Board.BoardType boardType, ServerConnectData.TableType tableType, int place)
    {
        return award.First(q => q.group_mode == groupMode && q.board_type == boardType && q.table_type == tableType && q.place == place);
    }
}
