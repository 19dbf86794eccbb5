/*
 * Starts a scripted tutorial game from the GameLaunchingData stored under the tutorial key. Start
 * spawns the board, marks the launch as an offline tutorial in LaunchedGameMetaData and builds a
 * PersistentBoardData by hand. That data holds players from the type array, a starting game state,
 * and pieces set to preset step counts. The data and a fixed int list go to a Mensch or Ludo game,
 * and after InitGame every player's arrow is hidden.
 */
using System;
using System.Linq;
using UnityEngine;

public class TutorialGameLauncher : GameLauncher
{
    public class GameLaunchingData
    {
        public Board.BoardType boardType;
        public GameLauncher.GroupMode groupMode;
        public Player.PlayerType[] playerTypes;
    }

    /// <summary>
    /// Set in Start: true for the Ludo boards, false for the classic ones.
    /// </summary>
    private bool _isModern = false;
    
    private void Start()
    {
        object data = DataCarrier.CurrentDataCarrier.getValue("tutorial_data_key");
        // With no stored data nothing is spawned or started.
        if(data==null) return;

        // The stored value must be a GameLaunchingData, because 'as' gives null for any other
        // type.
        GameLaunchingData gameData = data as GameLaunchingData;
        Game game;
        IPlayer[] players;

        //Instantiates the Board
        switch (gameData.boardType)
        {
            case Board.BoardType.Players4Classic:
                _isModern = false;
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
        LaunchedGameMetaData.Instance.IsTutorial = true;
        LaunchedGameMetaData.Instance.BoardType = gameData.boardType;
        LaunchedGameMetaData.Instance.GroupMode = gameData.groupMode;

        //make everything
        players = MakePlayersFromPlayerTypes(gameData.playerTypes, gameData.groupMode);
        // The game receives this hand-built state through the same constructor form the offline
        // launcher uses for data loaded from a file. It starts with a dice throw expected and
        // empty winner lists.
        var boardData = new PersistentBoardData()
        {
            boardTypePersistentData = LaunchedGameMetaData.Instance.BoardType,
            groupModePersistentData = LaunchedGameMetaData.Instance.GroupMode,
            playersPersistentData = PersistentBoardData.ConvertPlayerToPlayerData(players),
            statePersistentData = new Game.GameState()
            {
                CurrentDice = 1,
                CurrentPlayerHasReward = false,
                CurrentPlayerIndex = -1,
                CurrentPlayerRemainingPityThrow = 3,
                playerExpectedAction = Game.GameState.PlayerExpectedAction.ThrowDice,
                Winners = new System.Collections.Generic.List<int>(),
                WinnersTeam = new System.Collections.Generic.List<Team>()
            }
        };
        //will start tutorial
        switch (gameData.boardType)
        {
            case Board.BoardType.Players4Classic:
            case Board.BoardType.Players6Classic:
                // Pieces go into boardData before the game is built, because the constructor
                // receives boardData.
                boardData.PiecesPersistentData = MakeMenschPieces(LaunchedGameMetaData.Instance.BoardType, players);
                // The third argument is a fixed int list passed to the game along with the board
                // data: two values for classic boards, twelve for Ludo.
                game = new MenschGame(boardData, Visualiser.instance, new[] {6, 3});
                break;
            case Board.BoardType.Players4Ludo:
            case Board.BoardType.Players6Ludo:
                boardData.PiecesPersistentData = MakeLudoPieces(LaunchedGameMetaData.Instance.BoardType, players);
                game = new LudoGame(boardData, Visualiser.instance,
                    new[] {6, 3, 5, 2, 4, 1, 2, 4, 5, 4, 2, 4});
                break;
            default: throw new Exception("invalid date - wrong boardtype"); 
        }
        game.InitGame();

        //iterate though board and remove arrows
        for (int i = 0; i < Visualiser.instance.UsersUiElements.Length; i++)
        {
            // Runs after InitGame and disables the arrow image of every entry in UsersUiElements.
            Visualiser.instance.UsersUiElements[i].Arrow.Arrow.enabled = false;
        }
    }

    /// <summary>
    /// Creates the default pieces and moves five of them to preset step counts: two in pieces[3]
    /// and three in pieces[0]. The outer array needs at least four entries and pieces[0] at least
    /// four pieces, or the indexing throws.
    /// </summary>
    private Piece[][] MakeLudoPieces(Board.BoardType boardType, IPlayer[] players)
    {
        var pieces = Piece.MakePiece(boardType, players);
        pieces[3][0].StepCount = 16;
        pieces[3][1].StepCount = 21;
        pieces[0][3].StepCount = 54;
        pieces[0][0].StepCount = 28;
        pieces[0][1].StepCount = 32;

        return pieces;
    }

    /// <summary>
    /// Creates the default pieces and sets only pieces[3][0] to 13 steps, so the outer array must
    /// have at least four entries.
    /// </summary>
    private Piece[][] MakeMenschPieces(Board.BoardType boardType, IPlayer[] players)
    {
        var pieces = Piece.MakePiece(boardType, players);
        pieces[3][0].StepCount = 13;

        return pieces;
    }

    /// <summary>
    /// Builds players the same way as the offline launcher: humans get id i, robots get id i*20,
    /// and names carry i+1. Only NoGroup, TwoVsTwo and TwoVsTwoVsTwo set a group; any other mode
    /// throws. For six players in TwoVsTwoVsTwo the groups are 0, 1, 2, 0, 1, 2.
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
}
