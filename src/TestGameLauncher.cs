/*
 * Starts a fixed test match: a four-player Ludo board with four test robots and no groups, drawn
 * through the TestGameVisualiser on the same object. StartAGame records the settings in
 * LaunchedGameMetaData, builds the players and calls InitGame. Pressed_ResetGame stops the running
 * coroutines and starts a fresh match.
 */
using System;
using UnityEngine;

public class TestGameLauncher : GameLauncher
{
    public class GameLaunchingData
    {
        public Board.BoardType boardType;
        public GameLauncher.GroupMode groupMode;
        public Player.PlayerType[] playerTypes;
    }


    public void StartAGame()
    {
        var GameLauncherData = new GameLaunchingData
        {
            boardType = Board.BoardType.Players4Ludo,
            groupMode = GroupMode.NoGroup,
            playerTypes = new []{Player.PlayerType.Ai,Player.PlayerType.Ai ,Player.PlayerType.Ai ,Player.PlayerType.Ai },
        };
        // Unlike the offline and tutorial launchers, this launcher spawns no board prefab and
        // reads nothing from the DataCarrier.
        LaunchedGameMetaData.Instance.IsOnline = false;
        LaunchedGameMetaData.Instance.BoardType = GameLauncherData.boardType;
        LaunchedGameMetaData.Instance.GroupMode = GameLauncherData.groupMode;


        Game game;
        switch (GameLauncherData.boardType)
        {
            case Board.BoardType.Players4Classic:
            case Board.BoardType.Players6Classic:
                game = new MenschGame(GameLauncherData.boardType, MakePlayersFromPlayerTypes(GameLauncherData.playerTypes, GameLauncherData.groupMode), GetComponent<TestGameVisualiser>(), null);
                break;
            case Board.BoardType.Players4Ludo:
            case Board.BoardType.Players6Ludo:
                game = new LudoGame(GameLauncherData.boardType, MakePlayersFromPlayerTypes(GameLauncherData.playerTypes, GameLauncherData.groupMode), GetComponent<TestGameVisualiser>(), null);
                break;
            default: throw new Exception("invalid date - wrong boardtype"); 
        }
        game.InitGame();
    }

    /// <summary>
    /// Works like the offline launcher's version, but robots are TestAIPlayer. Ids are i for humans
    /// and i*20 for robots, which gives 0, 20, 40 and 60 here. Only NoGroup, TwoVsTwo and
    /// TwoVsTwoVsTwo are accepted; any other mode throws. With NoGroup the four players get groups
    /// 0 to 3.
    /// </summary>
    protected IPlayer[] MakePlayersFromPlayerTypes(Player.PlayerType[] playerTypes, GroupMode groupMode)
    {
        var players = new IPlayer[playerTypes.Length];
        for (int i = 0; i < players.Length; i++)
        {
            switch (playerTypes[i])
            {
                case Player.PlayerType.Human:players[i] = new HumanPlayer((ulong) i, Localization.Get("Player")+" "+(i+1));break;
                case Player.PlayerType.Ai:players[i] = new TestAIPlayer((ulong)(i * 20), Localization.Get("Robot")+" "+(i+1));break;
                default: throw new Exception("invalid Data - Player Type - must be either human or ai");
            }
            switch (groupMode)
            {
                case GroupMode.NoGroup: players[i].PlayerDataObject.GroupNumber = i; break;
                case GroupMode.TwoVsTwo:  players[i].PlayerDataObject.GroupNumber = i % 2; break;
                case GroupMode.TwoVsTwoVsTwo:  players[i].PlayerDataObject.GroupNumber = i%3; break;
                default: throw new Exception("invalid data - group mode");
            }
        }
        return players;
    }

    public void Pressed_ResetGame()
    {
        // Ends the old game's event loop and its robots' pending moves.
        CoroutineManager.Instance.StopAllCoroutines();
        // StartAGame builds a new Game with new players on every call.
        StartAGame();
    }
}
