/*
 * Starts an online game from the GameLaunchingData stored under the online key. Start shows the
 * lobby. GetDataAndLaunch then spawns the board, loads the user and fetches server addresses, and
 * calls Launch when both succeed; any failure returns to the main menu. Launch hands the session
 * cookie and game settings to the network manager, fills LaunchedGameMetaData, starts polling for
 * rank info and passes the user's details to the lobby and the visualiser.
 */
using System.Collections;
using System.Linq;
using UnityEngine;

public class OnlineGameLauncher : GameLauncher
{
    public class GameLaunchingData
    {
        public Board.BoardType boardType;
        public GameLauncher.GroupMode groupMode;
        public ServerConnectData.TableType tableType;
        public bool undoneGame;
        public Color selectedColor;
    }

    public ClientNetworkManager NetworkManager;
    
    private User userData;
    private MultiplayerIpData.ServerInfo serverData;

    private void Start()
    {
        object data = DataCarrier.CurrentDataCarrier.getValue("online_data_key");
        if (data == null) return;
        // This is a direct cast, so stored data of another type throws InvalidCastException
        // instead of giving null.
        GameLaunchingData gameData = (GameLaunchingData) data;

        // An undone game is shown as reconnecting; otherwise the lobby shows the
        // searching-for-opponent text.
        LobbyManager.Instance.Show(gameData.undoneGame,gameData.undoneGame?"Reconnecting_To_Server":"Searching_Opponent");
        GetDataAndLaunch(gameData);
    }

    private void GetDataAndLaunch(GameLaunchingData gameData)
    {
        var board = GameObject.Find("/Canvas/BoardSpawnHere").transform;
        // The board is spawned only when the spawn point is empty, so running this again does not
        // add a second board.
        if (board.childCount == 0)
        {
            var boardsDatabase = Resources.Load<BoardsDatabase>("ClientOnly/BoardsDatabase");
            if(gameData.boardType == Board.BoardType.Players4Ludo) Instantiate(boardsDatabase.BoardsData.First(q => q.BoardPrefab.name == "Modern4Level1-new")
                .BoardPrefab, board);
            else if (gameData.boardType == Board.BoardType.Players4Classic) Instantiate(boardsDatabase.BoardsData.First(q => q.BoardPrefab.name == "Classic4Level1-new")
                .BoardPrefab, board);
            else if (gameData.boardType == Board.BoardType.Players6Classic) Instantiate(boardsDatabase.BoardsData.First(q => q.BoardPrefab.name == "Classic6Level1-new")
                .BoardPrefab, board);
            else if (gameData.boardType == Board.BoardType.Players6Ludo) Instantiate(boardsDatabase.BoardsData.First(q => q.BoardPrefab.name == "Modern6Level1-new")
                .BoardPrefab, board);
            else Debug.LogError("Add other boards");
        }

        UserController.Instance.LoadData().Done((userDataSucess, userData) =>
        {
            if (userDataSucess)
            {
                new GetMultiplayerIpRequest(VersionManager.GetNetworkVersion()).SendRequest().Done(resp =>
                {
                    if (resp.Successful)
                    {
                        // Only the first server in the iran list is used. Launch relies on
                        // serverData and userData being set here before it runs.
                        serverData = resp.data.iran[0];
                        this.userData = userData;
                        Launch(gameData);
                    }
                    else
                    {
                        // With a message box, the menu loads once the player answers it; without
                        // one, it loads at once.
                        if (resp.messageBox != null)
                            resp.messageBox.OnResult = button => LoadMainMenu();
                        else LoadMainMenu();
                    }
                });
            }
            else LoadMainMenu();
        });
    }

    public void Launch(GameLaunchingData gameData)
    {
        // this == null uses Unity's comparison, which is true once the launcher has been
        // destroyed, for example when the scene changed while the requests were pending.
        if (this == null || NetworkManager == null)
        {
            Debug.LogError("No GameLauncher or network manager available");
            if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name != "MainMenu")
                new DataCarrier().LoadScene("MainMenu");
        }
        else
        {
            // The cookie string that HttpWebRequestSender holds for the ServerConfig base URL
            // becomes the network manager's session cookie before StartGame runs.
            NetworkManager.SessionCookie = HttpWebRequestSender.Instance.GetCookieString(new System.Uri(Resources.Load<GameServerInfo>("ServerConfig/ServerConfig").GetBaseURL()));
            NetworkManager.StartGame(gameData.boardType, gameData.tableType, gameData.groupMode, gameData.undoneGame, serverData);

            LaunchedGameMetaData.Instance.IsOnline = true;
            LaunchedGameMetaData.Instance.TableType = gameData.tableType;
            LaunchedGameMetaData.Instance.BoardType = gameData.boardType;
            LaunchedGameMetaData.Instance.GroupMode = gameData.groupMode;
            LaunchedGameMetaData.Instance.IsReconnect = gameData.undoneGame;
            // RankInfo is cleared before the coroutine starts, because GetRankInfo keeps polling
            // only while it is null.
            LaunchedGameMetaData.Instance.RankInfo = null;

            StartCoroutine(GetRankInfo());

            LobbyManager.Instance.SetInitialUser(userData, gameData.selectedColor);
            
            Visualiser.instance.SetUserXp(userData.xp);
            Visualiser.instance.SetShiftColorOfPlayer(gameData.selectedColor);
            Visualiser.instance.SetTargetPlayerForShift(userData.id);
        }
    }

    /// <summary>
    /// Sends a rank request every 30 seconds until a successful response fills RankInfo. Replies
    /// arrive asynchronously, so a reply slower than 30 seconds lets another request go out. The
    /// loop ends at the first check after RankInfo is set, and Unity also stops it when this object
    /// is destroyed or deactivated.
    /// </summary>
    private IEnumerator GetRankInfo()
    {
        while (LaunchedGameMetaData.Instance.RankInfo == null)
        {
            new RankInfoRequest(LaunchedGameMetaData.Instance.TableType, Board.GetMaxPlayerCount(LaunchedGameMetaData.Instance.BoardType), LaunchedGameMetaData.Instance.GroupMode)
                .SendRequest()
                .Done(delegate(RankInfoResponse response)
                {
                    if (response.Successful)
                    {
                        LaunchedGameMetaData.Instance.RankInfo = response.data;
                    }
                }); 
            yield return new WaitForSeconds(30 /*second*/);
        }
    }

    private void LoadMainMenu()
    {
        UnityEngine.SceneManagement.SceneManager.LoadScene("MainMenu");
    }
}
