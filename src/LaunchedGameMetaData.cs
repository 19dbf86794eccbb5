using System.Collections.Generic;

/// <summary>
/// What kind of game the Game scene is running; set by the launcher that started it and read by
/// the in-game screens.
/// </summary>
public class LaunchedGameMetaData
{
    public static LaunchedGameMetaData Instance { get; } = new LaunchedGameMetaData();

    public bool IsOnline;
    public bool IsTutorial;
    public bool IsReconnect;
    public Board.BoardType BoardType;
    public GameLauncher.GroupMode GroupMode;
    public ServerConnectData.TableType TableType;
    public Dictionary<int, RankInfoResponse.RankInfo> RankInfo;

    public bool IsTeamGame => GroupMode != GameLauncher.GroupMode.NoGroup;
}
