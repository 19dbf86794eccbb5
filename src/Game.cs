/*
 * Runs a turn-based board game with dice, pieces on start, lap and end fields, teams, bonus throws
 * and kicked players. Game holds the turn rules and state; subclasses supply MovePieceInternal and
 * CheckWinner, and Game also calls MovePieceInternal in a check mode to list legal moves. Every
 * state change is serialized as a GameInfo JSON snapshot and passed to GameTiming, which queues
 * handler notifications, player prompts and timeouts and plays them back one at a time in a
 * coroutine, with waits between them. After each step Game writes its state to a save file, which
 * the resuming constructors read back. A new game starts with InitGame; a loaded one resumes with
 * ContinueGame.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using UnityEngine;
using Random = UnityEngine.Random;

public abstract class Game
{
    /// <summary>
    /// Scripted dice values used instead of random rolls in the editor or the tutorial;
    /// tempCountDice is the cursor into them, and once they run out rolls fall back to random.
    /// </summary>
    private int[] tempDiceSequence = new int[0];
    private int tempCountDice;
    /// <summary>
    /// A single save object, overwritten and rewritten on every SaveToFile call.
    /// </summary>
    private PersistentBoardData dataToSave = new PersistentBoardData();
    private SaveLoad saveObject = new SaveLoad();
    /// <summary>
    /// Set only by the tutorial constructor; it turns off saving and save deletion and forces the
    /// scripted dice.
    /// </summary>
    private bool isTutorial;

    /// <summary>
    /// Starting allowance of pity throws for each new turn holder; PlayerHasPityThrow decides how
    /// many of them are actually granted.
    /// </summary>
    private const int DEFAULT_NUMBER_OF_PITY_THROWS = 3;

    /// <summary>
    /// The whole mutable turn state; it is written to the save file as is and replaced wholesale
    /// when a saved game is loaded.
    /// </summary>
    public class GameState
    {
        /// <summary>
        /// -1 means no turn has started yet; GoNextPlayer turns it into 0 on the first NextTurn.
        /// </summary>
        public int CurrentPlayerIndex = -1;
        public int CurrentPlayerRemainingPityThrow = DEFAULT_NUMBER_OF_PITY_THROWS;
        public enum PlayerExpectedAction
        {
            ThrowDice,
            MovePiece
        }
        /// <summary>
        /// Set by a six or a pity throw; on the next NextTurn it keeps the same player instead of
        /// advancing, and is then cleared.
        /// </summary>
        public bool CurrentPlayerHasReward;
        public int CurrentDice;
        /// <summary>
        /// Guard for ThrowDice and MovePiece: calls that don't match the expected action are
        /// ignored.
        /// </summary>
        public PlayerExpectedAction playerExpectedAction;
        public List<Team> WinnersTeam = new List<Team>();
        /// <summary>
        /// Player indexes in finishing order; at game end the unfinished and then the kicked
        /// players are appended, so it becomes the final ranking.
        /// </summary>
        public List<int> Winners = new List<int>();
        /// <summary>
        /// Indexes of removed players; GoNextPlayer skips them like finished players.
        /// </summary>
        public List<int> KickedPlayers = new List<int>();
    }
    protected GameState state = new GameState();

    /// <summary>
    /// Snapshot sent to handlers as JSON on every state change; GameTiming also reads its piece
    /// step counts back to time the wait after an update.
    /// </summary>
    public class GameInfo
    {
        public Board.BoardInfo BoardInfo;
        public PlayerData[] Players;
        public Team[] WinnersTeam;
        public int[] Winners;
    }

    /// <summary>
    /// NextTurn ends a move and prompts for a throw; WaitForMove prompts for a piece choice after a
    /// throw.
    /// </summary>
    public enum ChangeStateType
    {
        NextTurn, WaitForMove
    }

    /// <summary>
    /// All events pass through this one queue, so handlers and players receive them in the order
    /// they were raised.
    /// </summary>
    private GameTiming gameTiming = new GameTiming();
    public List<IGameEventHandler> GameEventHandler { get => gameTiming.handlers; set => gameTiming.handlers = value; }
    protected IGameTimeoutController TimeoutController { get => gameTiming.TimeoutController; set => gameTiming.TimeoutController = value; }
    protected Board board;
    protected Piece[][] Pieces;
    protected IPlayer[] players;
    /// <summary>
    /// Kept in the same order as players, so the indexes in teams, Winners and KickedPlayers refer
    /// to both arrays.
    /// </summary>
    private PlayerData[] playersdata;

    /// <summary>
    /// Teams built from group numbers, each holding player indexes; game over and rankings are
    /// counted per team.
    /// </summary>
    private List<Team> _teamsList;

    /// <summary>
    /// Called with check true by GetValidPieces to test whether a piece may move by moveCount, and
    /// with check false by MovePiece to make the move.
    /// </summary>
    protected abstract bool MovePieceInternal(int playerIndex, int pieceIndex, int moveCount, bool check = false);
    public abstract bool CheckWinner(Piece piece);

    /// <summary>
    /// Starts a new game: checks the player count against the board type, builds the board, places
    /// every piece on its start field and queues the initial snapshot for the handlers. A null
    /// timeout controller means no turn timeouts are queued. No turn begins until InitGame is
    /// called.
    /// </summary>
    public Game(Board.BoardType type, IPlayer[] players, IGameEventHandler handler, IGameTimeoutController timeoutController = null)
    {
        GameEventHandler = new List<IGameEventHandler>();
        if (players.Length > Board.GetMaxPlayerCount(type))
            throw new Exception("Players Count Is More than expected");
        this.players = players;
        MakeBoard(type);
        MakePieces();
        GameEventHandler.Add(handler);
        TimeoutController = timeoutController;

        // convert to resumeable data
        playersdata = players.Select(q => q.PlayerDataObject).ToArray();

        // prepare Teams
        _teamsList = ArrangeTeams(playersdata);




        GameInfo startInfo = new GameInfo()
        {
            BoardInfo = GetboardInfo(),
            Players = playersdata,
            WinnersTeam = state.WinnersTeam.ToArray(),
            Winners = state.Winners.ToArray()
        };
        // This first InitGameState call also starts the GameTiming coroutine that plays back every
        // later queued event.
        gameTiming.InitGameState(JsonConvert.SerializeObject(startInfo));
    }

    /// <summary>
    /// Resumes a saved game: rebuilds players and board from the save, takes the saved pieces and
    /// puts them on board fields by step count, and restores the saved GameState. No timeout
    /// controller is set here, so StartDoDice and StartChoosePiece queue nothing. Call ContinueGame
    /// afterwards to re-issue the pending prompt.
    /// </summary>
    public Game(PersistentBoardData savedData, IGameEventHandler handler)
    {
        GameEventHandler = new List<IGameEventHandler>();
        players = PersistentBoardData.ConvertPlayerDataToPlayer(savedData.playersPersistentData);
        MakeBoard(savedData.boardTypePersistentData);
        Pieces = savedData.PiecesPersistentData;
        // Needs both the board built just above and the saved pieces already assigned, since it
        // places those pieces on that board.
        LoadPieces();
        state = savedData.statePersistentData;
        GameEventHandler.Add(handler);

        playersdata = players.Select(q => q.PlayerDataObject).ToArray();
        _teamsList = ArrangeTeams(playersdata);

        GameInfo startInfo = new GameInfo()
        {
            BoardInfo = GetboardInfo(),
            Players = playersdata,
            WinnersTeam = state.WinnersTeam.ToArray(),
            Winners = state.Winners.ToArray()
        };
        gameTiming.InitGameState(JsonConvert.SerializeObject(startInfo));
    }
    /// <summary>
    /// Tutorial variant of the resume constructor: the given dice values are rolled in order, and
    /// saving and save deletion are turned off.
    /// </summary>
    public Game(PersistentBoardData savedData, IGameEventHandler handler,int[] diceSequence)
    {
        isTutorial = true;
        tempDiceSequence = diceSequence;
        GameEventHandler = new List<IGameEventHandler>();
        players = PersistentBoardData.ConvertPlayerDataToPlayer(savedData.playersPersistentData);
        MakeBoard(savedData.boardTypePersistentData);
        Pieces = savedData.PiecesPersistentData;
        LoadPieces();
        state = savedData.statePersistentData;
        GameEventHandler.Add(handler);

        playersdata = players.Select(q => q.PlayerDataObject).ToArray();
        _teamsList = ArrangeTeams(playersdata);

        GameInfo startInfo = new GameInfo()
        {
            BoardInfo = GetboardInfo(),
            Players = playersdata,
            WinnersTeam = state.WinnersTeam.ToArray(),
            Winners = state.Winners.ToArray()
        };
        gameTiming.InitGameState(JsonConvert.SerializeObject(startInfo));
    }

    public Board.BoardInfo GetboardInfo()
    {
        return board.GetBoardInfo(Pieces);
    }

    /// <summary>
    /// Maps players per team to a mode: 4 players in 2 teams gives TwoVsTwo, any other 2-per-team
    /// split gives TwoVsTwoVsTwo, 3 per team gives ThreeVsThree, one per team gives NoGroup. Any
    /// other ratio throws.
    /// </summary>
    public GameLauncher.GroupMode GetGroupMode()
    {
        int playerCount = players.Length;
        int teamCount = _teamsList.Count;
        GameLauncher.GroupMode groupmod = GameLauncher.GroupMode.NoGroup;


        // The ratio uses integer division, so 7 players in 3 teams gives 2 and, not being 4
        // players, TwoVsTwoVsTwo.
        switch (playerCount / teamCount)
        {
            case 1:
                groupmod = GameLauncher.GroupMode.NoGroup;
                break;
            case 2:
                if (playerCount == 4)
                {
                    groupmod = GameLauncher.GroupMode.TwoVsTwo;
                }
                else
                {
                    groupmod = GameLauncher.GroupMode.TwoVsTwoVsTwo;
                }
                break;
            case 3:
                groupmod = GameLauncher.GroupMode.ThreeVsThree;
                break;
            default:
                throw new Exception("wrong number of players or teams");
        }
        return groupmod;
    }

    public int PlayersCount => players == null ? 0 : players.Length;

    /// <summary>
    /// Groups players by GroupNumber into teams whose TeamMembers are indexes into playerData.
    /// Example: group numbers 1, 2, 1, 2 give team 1 with members 0 and 2 and team 2 with members 1
    /// and 3.
    /// </summary>
    private List<Team> ArrangeTeams(PlayerData[] playerData)
    {
        List<Team> _teamList = new List<Team>();

        var teams = playerData.GroupBy(x => x.GroupNumber).ToDictionary(gdc => gdc.Key, gdc => gdc.ToList());
        foreach (var team in teams)
        {
            Team TempTeam = new Team();
            TempTeam.GroupNumber = team.Value[0].GroupNumber;
            TempTeam.TeamMembers = new int[team.Value.Count];
            _teamList.Add(TempTeam);
            for (int j = 0; j < team.Value.Count; j++)
                TempTeam.TeamMembers[j] = Array.IndexOf(playerData, team.Value[j]);
        }

        return _teamList;
    }

    private void MakeBoard(Board.BoardType type)
    {
        board = new Board(type, players.Length);
    }

    /// <summary>
    /// Creates the pieces for every player and places each one on its start field; used only for a
    /// new game.
    /// </summary>
    private void MakePieces()
    {
        Pieces = Piece.MakePiece(board.Type, players);
        foreach (var piecesForEachPlayer in Pieces)
        {
            foreach (var piece in piecesForEachPlayer)
            {
                board.ReturnPieceToStartLapField(piece);
            }
        }
    }

    /// <summary>
    /// Places each saved piece by step count: negative values, including the -2 of kicked players,
    /// go back to start; values below the lap length go on the lap; the rest go into the end lap at
    /// StepCount minus LapLength, so with a lap length of 40 a step count of 43 lands on end field
    /// 3.
    /// </summary>
    private void LoadPieces()
    {
        foreach (var piecesForEachPlayer in Pieces)
        {
            foreach (var piece in piecesForEachPlayer)
            {
                if (piece.StepCount < 0)
                {
                    board.ReturnPieceToStartLapField(piece);
                }
                else
                {
                    if (piece.StepCount < board.LapLength)
                    {
                        int positionIndex = board.GetIndexInLap(piece, 0);
                        board.SetLapField(piece, positionIndex);
                    }
                    else
                    {
                        board.SetEndLapField(piece, piece.StepCount - board.LapLength);
                    }

                }
            }
        }
    }

    /// <summary>
    /// Only the current player, and only while a throw is expected, can roll; other calls return
    /// silently. The roll is published first; then a six or a granted pity throw earns a bonus
    /// turn, pending timeouts stop, and the turn passes when no piece can move, otherwise it waits
    /// for a piece choice.
    /// </summary>
    public void ThrowDice(IPlayer player)
    {
        if (state.CurrentPlayerIndex != Array.IndexOf(players, player) || state.playerExpectedAction != GameState.PlayerExpectedAction.ThrowDice)
            return;

        // With int bounds the upper bound is excluded, so the roll is 1 to 6.
        state.CurrentDice = Random.Range(1, 7);
        // In the editor and the tutorial the scripted sequence overrides the random value until it
        // runs out.
        if (Application.isEditor || isTutorial)
        {
            if (tempDiceSequence != null)
            {
                if (tempDiceSequence.Length > tempCountDice)
                {
                    state.CurrentDice = tempDiceSequence[tempCountDice];
                    tempCountDice++;
                }


            }
        }
        GameInfo boardInfoJson = new GameInfo()
        {
            BoardInfo = GetboardInfo(),
            Players = playersdata,
            WinnersTeam = state.WinnersTeam.ToArray(),
            Winners = state.Winners.ToArray()
        };
        gameTiming.UpdateGameState(JsonConvert.SerializeObject(boardInfoJson));

        if (state.CurrentDice == 6)
        {
            state.CurrentPlayerHasReward = true;
        }
        // The pity check runs only on a non-six, so a six never uses up a remaining pity throw.
        if (state.CurrentDice != 6)
        {
            if (PlayerHasPityThrow())
            {
                state.CurrentPlayerHasReward = true;
            }
        }
        gameTiming.StopAllTimeouts();
        gameTiming.OnThrowDice(state.CurrentPlayerIndex, state.CurrentDice);

        // With nothing movable the turn passes, or repeats for a bonus, without prompting for a
        // piece.
        if (GetValidPieces().PiecesData.Length == 0)
        {
            UpdateGameState(ChangeStateType.NextTurn);
        }
        else
        {
            UpdateGameState(ChangeStateType.WaitForMove);
        }
    }

    /// <summary>
    /// Moves the chosen piece by the current dice value while it is this player's turn to move;
    /// otherwise returns false. It returns true for every accepted call whatever MovePieceInternal
    /// returned, and publishes the snapshot and stops timeouts only when that move succeeded. A
    /// finishing piece adds the player to Winners, which also makes the later NextTurn drop any
    /// bonus and skip this player.
    /// </summary>
    public bool MovePiece(IPlayer player, int pieceIndex)
    {
        if (state.CurrentPlayerIndex == Array.IndexOf(players, player) && state.playerExpectedAction == GameState.PlayerExpectedAction.MovePiece)
        {
            int playerIndex = state.CurrentPlayerIndex;

            var result = MovePieceInternal(playerIndex, pieceIndex, state.CurrentDice);

            GameInfo boardInfoJson = new GameInfo()
            {
                BoardInfo = GetboardInfo(),
                Players = playersdata,
                WinnersTeam = state.WinnersTeam.ToArray(),
                Winners = state.Winners.ToArray()
            };

            if (result)
            {
                gameTiming.StopAllTimeouts();
                gameTiming.UpdateGameState(JsonConvert.SerializeObject(boardInfoJson));
            }

            if (CheckWinner(Pieces[playerIndex][pieceIndex]))
            {
                Debug.Log("player " + player.PlayerDataObject.id + " finished.");
                state.Winners.Add(playerIndex);

                var team = _teamsList.First(t => t.GroupNumber == player.PlayerDataObject.GroupNumber);

                if (team.IsWon(state.Winners))
                {
                    state.WinnersTeam.Add(team);

                    // The team's finishing place: the first team to complete gets 1, the second 2.
                    var rank = state.WinnersTeam.Count;
                    // The snapshot built before the win is updated with the new winner lists and
                    // published again.
                    boardInfoJson.WinnersTeam = state.WinnersTeam.ToArray();
                    boardInfoJson.Winners = state.Winners.ToArray();
                    gameTiming.UpdateGameState(JsonConvert.SerializeObject(boardInfoJson));

                    foreach (var member in team.TeamMembers)
                        gameTiming.OnPlayerFinishGame(member, players[member].PlayerDataObject.id, rank, _teamsList.Count, (false));
                }

                // IsGameOver ends the game itself when it returns true, so no further turn is
                // started.
                if (!IsGameOver())
                {
                    UpdateGameState(ChangeStateType.NextTurn);
                }
            }
            else
            {
                UpdateGameState(ChangeStateType.NextTurn);
            }

            return true;
        }
        else
        { return false; }

    }

    /// <summary>
    /// Advances the turn and then saves. NextTurn keeps the same player for a pending bonus unless
    /// that player has finished, otherwise moves to the next active player, and queues the throw
    /// prompt and its timeout. WaitForMove queues the piece prompt, except when every movable piece
    /// shares one position, where it moves the first piece at once.
    /// </summary>
    protected void UpdateGameState(ChangeStateType type)
    {
        if (type == ChangeStateType.NextTurn)
        {
            // Example: a player rolls a six and moves; the reward is cleared here and the same
            // player throws again. Once the player is in Winners the bonus is dropped and play
            // passes on.
            if (state.CurrentPlayerHasReward && !state.Winners.Any(q => q == state.CurrentPlayerIndex))
            {
                state.CurrentPlayerHasReward = false;
            }
            else
            {
                state.CurrentPlayerHasReward = false;
                GoNextPlayer();
            }

            state.playerExpectedAction = GameState.PlayerExpectedAction.ThrowDice;
            gameTiming.DoDice(players[state.CurrentPlayerIndex], this,state.CurrentPlayerIndex);
            gameTiming.StartDoDice(players[state.CurrentPlayerIndex], this,state.CurrentPlayerIndex);
        }
        else
        {
            state.playerExpectedAction = GameState.PlayerExpectedAction.MovePiece;

            ValidPiecesData validPieces = GetValidPieces();
            // Counting distinct positions rather than pieces means pieces stacked on one field
            // give a single option, so the move is made without asking. ThrowDice requests
            // WaitForMove only when at least one piece is valid, so PiecesData[0] exists on that
            // path.
            if (CalculateOptionsToMove(validPieces) == 1)
            {
                MovePiece(players[state.CurrentPlayerIndex], validPieces.PiecesData[0].Index);
                // The move saved its own state, or ended the game and removed the save.
                return;
            }
            else
            {

                gameTiming.ChoosePiece(players[state.CurrentPlayerIndex], this, validPieces);
                gameTiming.StartChoosePiece(players[state.CurrentPlayerIndex], state.CurrentPlayerIndex, this, validPieces);

            }
        }

        // Saving comes after the prompts are queued, so the file records the action the current
        // player is expected to make.
        SaveToFile();
    }

    /// <summary>
    /// Deactivates the previous player, steps to the next index modulo the player count, skips
    /// finished and kicked players, resets the pity allowance and activates the new player.
    /// Example: 4 players, current 1, Winners {2}, KickedPlayers {3}: start at 2, tries is 2, 2 is
    /// skipped to 3, 3 is skipped to 0, so player 0 plays.
    /// </summary>
    private void GoNextPlayer()
    {
        // Skipped on the first turn, while the index is still -1.
        if (state.CurrentPlayerIndex >= 0)
            gameTiming.ActivePlayer(players[state.CurrentPlayerIndex], false);


        int nextPlayerIndex = state.CurrentPlayerIndex;
        nextPlayerIndex = (nextPlayerIndex + 1) % players.Length;

        // The loop runs at most one step per finished or kicked entry, so it always ends.
        int tries = state.Winners.Count + state.KickedPlayers.Count;
        for (int i = 0; i < tries; i++)
        {
            if (state.Winners.Contains(nextPlayerIndex) || state.KickedPlayers.Contains(nextPlayerIndex))
            {
                nextPlayerIndex = (nextPlayerIndex + 1) % players.Length;
            }
            else { break; }
        }

        state.CurrentPlayerIndex = nextPlayerIndex;
        // Each new turn holder gets a fresh allowance of pity throws.
        state.CurrentPlayerRemainingPityThrow = DEFAULT_NUMBER_OF_PITY_THROWS;

        gameTiming.ActivePlayer(players[state.CurrentPlayerIndex], true);

        gameTiming.OnCurrentPlayerChanged(state.CurrentPlayerIndex);
    }

    /// <summary>
    /// Starts the first turn of a new game: with CurrentPlayerIndex at -1 and no reward, NextTurn
    /// moves to player 0 and prompts for a throw.
    /// </summary>
    public void InitGame()
    {
        UpdateGameState(ChangeStateType.NextTurn);
    }

    /// <summary>
    /// Re-issues the pending prompt after loading a save without changing state: a throw prompt, or
    /// a piece choice rebuilt from the saved dice value.
    /// </summary>
    public void ContinueGame()
    {
        gameTiming.OnCurrentPlayerChanged(state.CurrentPlayerIndex);

        if (state.playerExpectedAction == GameState.PlayerExpectedAction.ThrowDice)
        {
            gameTiming.DoDice(players[state.CurrentPlayerIndex], this, state.CurrentPlayerIndex);
            gameTiming.StartDoDice(players[state.CurrentPlayerIndex], this, state.CurrentPlayerIndex);
        }
        else
        {
            ValidPiecesData availablePieces = GetValidPieces();
            gameTiming.ChoosePiece(players[state.CurrentPlayerIndex], this, availablePieces);
            gameTiming.StartChoosePiece(players[state.CurrentPlayerIndex], state.CurrentPlayerIndex, this, availablePieces);
        }
    }

    /// <summary>
    /// Writes board type, pieces, players, state and the launched group mode to the save file; does
    /// nothing in the tutorial.
    /// </summary>
    private void SaveToFile()
    {
        if (isTutorial) return;
        dataToSave.boardTypePersistentData = board.Type;
        dataToSave.PiecesPersistentData = Pieces;
        dataToSave.playersPersistentData = PersistentBoardData.ConvertPlayerToPlayerData(players);
        dataToSave.statePersistentData = state;
        dataToSave.groupModePersistentData = LaunchedGameMetaData.Instance.GroupMode;
        saveObject.SaveBoardDataToFile(dataToSave);
    }

    /// <summary>
    /// Kicks the first player with the given id; an id with no match is ignored.
    /// </summary>
    public void KickPlayerById(ulong id)
    {
        var kickedPlayerObj = players.FirstOrDefault(q => q.PlayerDataObject.id == id);
        if (kickedPlayerObj != null)
        {
            var index = Array.IndexOf(players, kickedPlayerObj);
            KickPlayerByIndex(index);
        }
    }

    /// <summary>
    /// Kicks a player only once; repeats are ignored. Its lap pieces are taken off their fields,
    /// every piece gets step count -2 so it can't move again, and the snapshot is published. If the
    /// kicked player held the turn, the bonus is cleared so NextTurn passes to the next player
    /// instead of giving the kicked one another throw.
    /// </summary>
    public void KickPlayerByIndex(int index)
    {
        if (!state.KickedPlayers.Contains(index))
        {
            state.KickedPlayers.Add(index);
            foreach (var piece in Pieces[index])
            {
                // Only lap pieces occupy a board field that has to be freed; start and end pieces
                // are just marked.
                if (Piece.GetPositionType(piece, board.LapLength) == Piece.PositionType.Lap)
                    board.RemoveLapField(piece, board.GetIndexInLap(piece, 0));
                piece.StepCount = -2; // its mean piece can not move anymore
            }
            GameInfo tempJson = new GameInfo()
            {
                BoardInfo = GetboardInfo(),
                Players = playersdata,
                WinnersTeam = state.WinnersTeam.ToArray(),
                Winners = state.Winners.ToArray()
            };
            gameTiming.UpdateGameState(JsonConvert.SerializeObject(tempJson));

            if (!IsGameOver() && state.CurrentPlayerIndex == index)
            {
                state.CurrentPlayerHasReward = false;
                UpdateGameState(ChangeStateType.NextTurn);
            }
        }
    }

    /// <summary>
    /// The game ends when at most one team is still playing: teams that won plus kicked teams that
    /// had not won reach the team count minus one. Example: 4 teams, 2 won and 1 kicked gives 3,
    /// which meets 4 - 1. A true result is not a plain check: it deletes the save outside the
    /// tutorial, builds the final ranking into state and queues OnGameEnd, and each true call
    /// repeats these steps.
    /// </summary>
    public bool IsGameOver()
    {
        int winnerTeamCounter = 0;



        // A kicked team that had already won is counted only as a winner, so no team is counted
        // twice.
        int kickedTeamCounter = _teamsList.Where(q => q.Iskicked(state.KickedPlayers) && !q.IsWon(state.Winners)).Count();
        foreach (var team in _teamsList)
        {
            if (team.IsWon(state.Winners)) winnerTeamCounter++;
        }

        if (winnerTeamCounter + kickedTeamCounter >= _teamsList.Count - 1)
        {
            Debug.Log("GAME OVER!");
            if (!isTutorial) saveObject.DeleteBoardDataFile();
            gameTiming.OnGameEnd(GetEndGameResultData());
            return true;
        }
        else { return false; }
    }

    /// <summary>
    /// Completes the rankings in state at game end: players still in play are appended to Winners
    /// in index order, then kicked players. Remaining non-kicked teams, looked up by group number,
    /// are added to WinnersTeam and the last ranked team is told its rank; kicked teams are added
    /// after it. Board indexes and profiles are then listed in that ranking order.
    /// </summary>
    private EndGameResultData GetEndGameResultData()
    {
        // detect losers
        for (int i = 0; i < players.Length; i++)
        {
            if (!state.Winners.Contains(i) && !state.KickedPlayers.Contains(i))
            {
                state.Winners.Add(i);
            }
        }

        // Except keeps kicked players already in Winners from being added twice.
        state.Winners.AddRange(state.KickedPlayers.Except(state.Winners));

        //Find team of last loser and call OnPlayerFinishGame
        for (int i = 0; i < _teamsList.Count; i++)
        {
            var team = _teamsList[i];
            if (!team.Iskicked(state.KickedPlayers) && !state.WinnersTeam.Any(t => t.GroupNumber == i))
            {
                state.WinnersTeam.Add(_teamsList.First(q => q.GroupNumber == i));
            }
        }

        // The team ranked last before kicked teams are appended receives the finish notice, with
        // the number of ranked teams as its rank.
        var firstLoserTeam = state.WinnersTeam[state.WinnersTeam.Count - 1];
        var rank = state.WinnersTeam.Count;
        foreach (var member in firstLoserTeam.TeamMembers)
            gameTiming.OnPlayerFinishGame(member, players[member].PlayerDataObject.id, rank, _teamsList.Count, (false));

        //Checkkicked teams have their own rank
        for (int i = 0; i < _teamsList.Count; i++)
        {
            var team = _teamsList[i];
            if (team.Iskicked(state.KickedPlayers) && !state.WinnersTeam.Any(t => t.GroupNumber == i))
            {
                state.WinnersTeam.Add(_teamsList.First(q => q.GroupNumber == i));
            }
        }

        var winnerProfiles = new List<UserProfileBasic>();
        var indexes = new List<int>();
        for (int i = 0; i < state.Winners.Count; i++)
        {
            // Player indexes are converted to board indexes for this board type and player count.
            indexes.Add(Board.GetBoardIndex(board.Type, players.Length, state.Winners[i]));
            winnerProfiles.Add(players[state.Winners[i]].PlayerDataObject);
        }


        return new EndGameResultData()
        {
            WinnersProfile = winnerProfiles.ToArray(),
            WinnersIndex = indexes.ToArray(),
            WinnersTeams = state.WinnersTeam.ToArray(),
            BoardType = board.Type
        };
    }

    /// <summary>
    /// Counts distinct moves: pieces sharing the same position and position type count once.
    /// Example: three valid pieces, two on lap field 10 and one on lap field 15, give 2.
    /// </summary>
    private int CalculateOptionsToMove(ValidPiecesData validPieces)
    {
        List<ValidPiece> posibilities = new List<ValidPiece>();
        for (int i = 0; i < validPieces.PiecesData.Length; i++)
        {
            bool availability = false;
            for (int j = 0; j < posibilities.Count; j++)
            {
                if (validPieces.PiecesData[i].Position == posibilities[j].Position && validPieces.PiecesData[i].PositionsType == posibilities[j].PositionsType)
                {
                    availability = true;
                    break;
                }
            }
            if (!availability)
            {
                posibilities.Add(validPieces.PiecesData[i]);
            }

        }

        return posibilities.Count;
    }

    /// <summary>
    /// Grants a bonus throw after a non-six only when exactly four of the player's pieces are in
    /// start. The allowance starts at 3 and a throw is granted only while it is above 1, so two
    /// throws are granted (3 to 2, then 2 to 1) and the third call returns false.
    /// </summary>
    private bool PlayerHasPityThrow()
    {
        if (NumberOfPlayerPiecesInStartingRows(state.CurrentPlayerIndex) == 4)
        {
            if (state.CurrentPlayerRemainingPityThrow > 1)
            {
                state.CurrentPlayerRemainingPityThrow--;
                return true;
            }else
                return false;

        }

        return false;
    }
    /// <summary>
    /// Counts pieces with a negative step count, which is how pieces in start are stored; a
    /// negative player index gives 0.
    /// </summary>
    private int NumberOfPlayerPiecesInStartingRows(int currentPlayerIndex)
    {
        int returnValue = 0;
        if (currentPlayerIndex < 0)
            return returnValue;

        for (int i = 0; i < Pieces[currentPlayerIndex].Length; i++)
        {
            if (Pieces[currentPlayerIndex][i].StepCount < 0)
                returnValue++;
        }
        return returnValue;
    }

    /// <summary>
    /// Lists the current player's pieces that can move with the current dice by asking
    /// MovePieceInternal with check true, and records each one's index, id, position type and
    /// position within that area. PlayerIndex is taken from the first valid piece and left at its
    /// default when none are valid.
    /// </summary>
    public ValidPiecesData GetValidPieces()
    {
        var validPiecesDatas = new List<ValidPiece> { };
        for (int i = 0; i < Pieces[state.CurrentPlayerIndex].Length; i++)
        {
            if (MovePieceInternal(state.CurrentPlayerIndex, i, state.CurrentDice, true))
            {
                var piece = Pieces[state.CurrentPlayerIndex][i];
                var validPiece = new ValidPiece()
                {
                    Index = i,
                    Id = piece.PeiceId,
                    PositionsType = Piece.GetPositionType(piece, board.LapLength)
                };
                switch (validPiece.PositionsType)
                {
                    case Piece.PositionType.Start:
                        validPiece.Position = board.GetIndexInStart(piece);
                        break;
                    case Piece.PositionType.Lap:
                        validPiece.Position = board.GetIndexInLap(piece, 0);
                        break;
                    case Piece.PositionType.End:
                        validPiece.Position = board.GetIndexInEnd(piece);
                        break;
                    default:
                        // A position type other than Start, Lap or End is treated as invalid data.
                        throw new Exception("invalid data - wrong position type");
                }
                validPiecesDatas.Add(validPiece);
            }
        }
        var validPieces = new ValidPiecesData()
        {
            PiecesData = validPiecesDatas.ToArray(),
            DiceNumber = state.CurrentDice
        };

        if (validPieces.PiecesData.Length != 0)
        {
            var firstPiece = Pieces[state.CurrentPlayerIndex][validPieces.PiecesData[0].Index];
            validPieces.PlayerIndex = firstPiece.PlayerIndex;

        }

        return validPieces;
    }

}

/// <summary>
/// Turns game events into a queue of actions that one coroutine runs in order, waiting after each
/// one for its waitAfter seconds, so players and handlers receive events one at a time with gaps
/// between them. Handler calls are wrapped so an exception from one handler is logged and the
/// others still run.
/// </summary>
public class GameTiming : IGameEventHandler
{
    public List<IGameEventHandler> handlers;
    public IGameTimeoutController TimeoutController;

    /// <summary>
    /// Previous and latest board snapshots; their piece step counts are compared to size the wait
    /// after each state update.
    /// </summary>
    private Board.BoardInfo oldBoardInfo;
    private Board.BoardInfo newBoardInfo;
    /// <summary>
    /// Queues the initial snapshot and, on the first call only, starts the coroutine that runs the
    /// queue.
    /// </summary>
    public void InitGameState(string gameInfoJson)
    {
        actionList.Enqueue(new ActionItem()
        {
            action = () =>
            {
                foreach (var handle in handlers)
                    try
                    {
                        handle.InitGameState(gameInfoJson);
                    }
                    catch (Exception ex)
                    {
                        Debug.LogException(ex);
                    }
            }
        });
        if (firstInit)
        {
            firstInit = false;
            CoroutineManager.Instance.StartCoroutine(DoActionList());
        }
    }

    /// <summary>
    /// Reads the snapshot back, compares each piece's step count with the previous snapshot and
    /// sets a wait after this update. A forward move adds 0.2 s per step, or 0.2 s when the piece
    /// lands on step 0; a piece sent back to start adds 0.05 s per step taken plus one, or 0.05 s
    /// from -2. A nonzero total gets 0.5 s more. Example: one piece moving 3 to 7 gives 0.8 + 0.5 =
    /// 1.3 s.
    /// </summary>
    public void UpdateGameState(string gameinfoJson)
    {
        float delayAfter = 0;

        Game.GameInfo temp = JsonConvert.DeserializeObject<Game.GameInfo>(gameinfoJson);

        newBoardInfo = temp.BoardInfo;
        // The first update has no earlier snapshot, compares with itself and so waits nothing.
        if (oldBoardInfo == null) oldBoardInfo = newBoardInfo;
        // Relies on both snapshots listing pieces in the same length and order.
        for (int i = 0; i < oldBoardInfo.pieces.Length; i++)
        {
            int newStap = newBoardInfo.pieces[i].StepCount;
            int oldStap = oldBoardInfo.pieces[i].StepCount;
            if (newStap != oldStap)
            {
                if (newStap != oldStap && newStap < 0)
                {
                    if (oldStap == -2)
                    {
                        delayAfter += 0.05f;
                    }
                    else
                    {
                        // Example: a piece at step 9 sent back adds 0.05 * 10 = 0.5 s.
                        delayAfter += 0.05f * (oldStap + 1);
                    }
                }
                else
                {
                    
                    delayAfter += 0.2f * ((newStap == 0)?(newStap+1):(newStap - oldStap));
                }
            }
        }
        oldBoardInfo = newBoardInfo;
        actionList.Enqueue(new ActionItem()
        {
            action = () =>
            {
                foreach (var handle in handlers)
                    try
                    {
                        handle.UpdateGameState(gameinfoJson);
                    }
                    catch (Exception ex)
                    {
                        Debug.LogException(ex);
                    }
            },
            waitAfter=delayAfter == 0 ? 0 : (delayAfter + (0.5f))
        });
    }

    public void OnCurrentPlayerChanged(int playerIndex)
    {
        actionList.Enqueue(new ActionItem()
        {
            action = () =>
            {
                foreach (var handle in handlers)
                    try
                    {
                        handle.OnCurrentPlayerChanged(playerIndex);
                    }
                    catch (Exception ex)
                    {
                        Debug.LogException(ex);
                    }
            }
        });

    }

    /// <summary>
    /// The end-game item stops the coroutine after it runs, so anything queued after it is never
    /// delivered.
    /// </summary>
    public void OnGameEnd(EndGameResultData endGameResult)
    {
        actionList.Enqueue(new ActionItem()
        {
            action = () =>
            {
                foreach (var handle in handlers)
                    try
                    {
                        handle.OnGameEnd(endGameResult);
                    }
                    catch (Exception ex)
                    {
                        Debug.LogException(ex);
                    }
            },
            EndGame = true
        });
    }

    public void OnPlayerFinishGame(int playerIndex, ulong playerId, int rank, int teamCount, bool hasPenalty)
    {

        actionList.Enqueue(new ActionItem()
        {
            action = () =>
            {
                foreach (var handle in handlers)
                    try
                    {
                        handle.OnPlayerFinishGame(playerIndex, playerId, rank, teamCount, (hasPenalty));
                    }
                    catch (Exception ex)
                    {
                        Debug.LogException(ex);
                    }
            }
        });
    }

    /// <summary>
    /// Holds the queue 0.868 s after the dice event before the next action runs.
    /// </summary>
    public void OnThrowDice(int playerIndex, int diceValue)
    {
        actionList.Enqueue(new ActionItem()
        {
            action = () =>
            {
                foreach (var handle in handlers)
                    try
                    {
                        handle.OnThrowDice(playerIndex, diceValue);
                    }
                    catch (Exception ex)
                    {
                        Debug.LogException(ex);
                    }
            },
            waitAfter = 0.868f
        });
    }
    /// <summary>
    /// Queues the throw prompt, so the player is asked only after every earlier event has played.
    /// </summary>
    public void DoDice(IPlayer player,Game game ,int playerIndex)
    {
        actionList.Enqueue(new ActionItem()
        {
            action = () =>
            {
                player.DoDice(game, playerIndex);
            }
        });
    }
    public void ChoosePiece(IPlayer player,Game game ,ValidPiecesData availablePieces)
    {
        actionList.Enqueue(new ActionItem()
        {
            action = () =>
            {
                player.ChoosePiece(game, availablePieces);
            }
        });
    }
    public void ActivePlayer(IPlayer player, bool active)
    {
        actionList.Enqueue(new ActionItem()
        {
            action = () => {
                player.ActivePlayer(active);
            }
        });
    }

    /// <summary>
    /// Queues the throw timeout only when a timeout controller is set.
    /// </summary>
    public void StartDoDice(IPlayer player,Game game,int playerIndex)
    {
        if (TimeoutController != null)
        {
            actionList.Enqueue(new ActionItem()
            {
                action = () => {
                    TimeoutController.StartDoDice(player, game, playerIndex);
                }
            });
        }
    }
    public void StartChoosePiece(IPlayer player,int playerIndex,Game game ,ValidPiecesData availablePieces)
    {
        if (TimeoutController != null)
        {
            actionList.Enqueue(new ActionItem()
            {
                action = () => {
                    TimeoutController.StartChoosePiece(player, playerIndex,game,availablePieces);
                }
            });
        }
    }

    /// <summary>
    /// Not queued, unlike the other members: timeouts stop at once, even while earlier actions are
    /// still waiting to run.
    /// </summary>
    public void StopAllTimeouts()
    {
        if (TimeoutController != null)
        {
            TimeoutController.StopAllTimeouts();
        }
    }

    private Queue<ActionItem> actionList = new Queue<ActionItem>();
    private bool firstInit = true;
    private class ActionItem
    {
        public Action action;
        public float waitAfter;
        public bool EndGame;
    }
    /// <summary>
    /// Loops until an EndGame item: with an empty queue it waits a frame; otherwise it runs the
    /// next action and waits its waitAfter seconds before taking the next.
    /// </summary>
    private System.Collections.IEnumerator DoActionList()
    {
        while (true)
        {
            if (actionList.Count > 0)
            {
                var currentAction = actionList.Dequeue();

                currentAction.action();
                yield return new WaitForSeconds(currentAction.waitAfter);
                if (currentAction.EndGame) yield break;
            }
            else
            {
                yield return null;
            }
        }
    }
}
