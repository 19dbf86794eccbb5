/*
 * Starts a local game from the GameLaunchingData that an earlier scene stored in the DataCarrier
 * under the offline key. Start spawns the matching board prefab under the canvas and records
 * online status, board type and group mode in LaunchedGameMetaData. It then either restores a
 * saved game from file or builds fresh players and starts a new game. MakePlayersFromPlayerTypes
 * turns the type array into players and gives each a group number. Mensch games serve the classic
 * boards and Ludo games the modern boards.
 */
using System;
using System.Linq;
using UnityEngine;

public class OfflineGameLauncher : GameLauncher
{
    public class GameLaunchingData
    {
        public Board.BoardType boardType;
        public GameLauncher.GroupMode groupMode;
        public Player.PlayerType[] playerTypes;
        public bool isContinue;
    }

    /// <summary>
    /// Set in Start: true for the two Ludo boards, false for the two classic ones.
    /// </summary>
    private bool _isModern = false;

    private void Start()
    {
        object data = DataCarrier.CurrentDataCarrier.getValue("offline_data_key");
        // With no stored data nothing is spawned or started.
        if(data==null) return;

        // The stored value must be a GameLaunchingData, because 'as' gives null for any other
        // type.
        GameLaunchingData gameData = data as GameLaunchingData;
        Game game;

        //Instantiates the Board
        switch (gameData.boardType)
        {
            case Board.BoardType.Players4Classic:
                _isModern = false;
                // The board prefab is found by name in the BoardsDatabase resource. First throws
                // if no entry has that name, and the parent must exist at /Canvas/BoardSpawnHere.
                Instantiate(Resources.Load<BoardsDatabase>("ClientOnly/BoardsDatabase").BoardsData.First(q => q.BoardPrefab.name == "Classic4Level1-new")
                    .BoardPrefab, GameObject.Find("/Canvas/BoardSpawnHere").transform);
                break;
            case Board.BoardType.Players6Classic:
                _isModern = false;
                Instantiate(Resources.Load<BoardsDatabase>("ClientOnly/BoardsDatabase").BoardsData.First(q => q.BoardPrefab.name == "Classic6Level1-new")
                    .BoardPrefab, GameObject.Find("/Canvas/BoardSpawnHere").transform);
                break;
            case Board.BoardType.Players4Ludo:
                _isModern = true;
                Instantiate(Resources.Load<BoardsDatabase>("ClientOnly/BoardsDatabase").BoardsData.First(q => q.BoardPrefab.name == "Modern4Level1-new")
                    .BoardPrefab, GameObject.Find("/Canvas/BoardSpawnHere").transform);
                break;
            case Board.BoardType.Players6Ludo:
                _isModern = true;
                Instantiate(Resources.Load<BoardsDatabase>("ClientOnly/BoardsDatabase").BoardsData.First(q => q.BoardPrefab.name == "Modern6Level1-new")
                    .BoardPrefab, GameObject.Find("/Canvas/BoardSpawnHere").transform);
                break;
            default:
                throw new Exception("board type is invalid");
        }

        LaunchedGameMetaData.Instance.IsOnline = false;
        LaunchedGameMetaData.Instance.BoardType = gameData.boardType;
        LaunchedGameMetaData.Instance.GroupMode = gameData.groupMode;

        if (gameData.isContinue)
        {
            // On continue, the game class follows the board type saved in the file, not
            // gameData.boardType, even though the metadata above already took gameData.boardType.
            var loadData = new SaveLoad().LoadBoardDataFromFile();
            switch (loadData.boardTypePersistentData)
            {
                case Board.BoardType.Players4Classic: 
                case Board.BoardType.Players6Classic:
                    game = new MenschGame(loadData, Visualiser.instance);
                    break;
                case Board.BoardType.Players4Ludo:
                case Board.BoardType.Players6Ludo:
                    game = new LudoGame(loadData, Visualiser.instance);
                    break;
                default: throw new Exception("invalid date - wrong boardtype"); 
            }
            game.ContinueGame();
        }
        else
        {
            switch (gameData.boardType)
            {
                case Board.BoardType.Players4Classic:
                case Board.BoardType.Players6Classic:
                    // Players are built from gameData, so the game has as many players as
                    // playerTypes has entries.
                    game = new MenschGame(gameData.boardType, MakePlayersFromPlayerTypes(gameData.playerTypes, gameData.groupMode), Visualiser.instance, null);
                    break;
                case Board.BoardType.Players4Ludo:
                case Board.BoardType.Players6Ludo:
                    game = new LudoGame(gameData.boardType, MakePlayersFromPlayerTypes(gameData.playerTypes, gameData.groupMode), Visualiser.instance, null);
                    break;
                default: throw new Exception("invalid date - wrong boardtype"); 
            }
            game.InitGame();
        }

    }

    /// <summary>
    /// Builds one player per entry of playerTypes, in order. Humans get id i and robots get id
    /// i*20, so four robots get 0, 20, 40 and 60. Names are the localised "Player" or "Robot" text
    /// followed by i+1; for example, index 2 gets 3. An unknown player type or group mode throws,
    /// and no array is returned.
    /// </summary>
    protected IPlayer[] MakePlayersFromPlayerTypes(Player.PlayerType[] playerTypes, GroupMode groupMode)
    {
        var players = new IPlayer[playerTypes.Length];
        for (int i = 0; i < players.Length; i++)
        {
            switch (playerTypes[i])
            {
                case Player.PlayerType.Human:players[i] = new HumanPlayer((ulong) i, Localization.Get("Player")+" "+(i+1));break;
                case Player.PlayerType.Ai:players[i] = new AIPlayer((ulong)(i * 20), Localization.Get("Robot")+" "+(i+1));break;
                default: throw new Exception("invalid Data - Player Type - must be either human or ai");
            }
            // NoGroup gives every player a separate group. TwoVsTwo and ThreeVsThree alternate
            // 0,1,0,1; TwoVsTwoVsTwo cycles 0,1,2,0,1,2.
            switch (groupMode)
            {
                case GroupMode.NoGroup: players[i].PlayerDataObject.GroupNumber = i; break;
                case GroupMode.TwoVsTwo:  players[i].PlayerDataObject.GroupNumber = i % 2; break;
                case GroupMode.TwoVsTwoVsTwo:  players[i].PlayerDataObject.GroupNumber = i%3; break;
                case GroupMode.ThreeVsThree:  players[i].PlayerDataObject.GroupNumber = i % 2; break;
                default: throw new Exception("invalid data - group mode");
            }
        }
        return players;
    }
}
