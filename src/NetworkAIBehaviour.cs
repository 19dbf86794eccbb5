/*
 * Drives a computer-controlled player in a networked board game and makes it post chat lines now
 * and then. Dice throws and piece choices are passed to AiBehaviour after short random delays, and
 * then handed back to the Game. Game events (dice results, state updates, players finishing)
 * update per-player counters and start delayed coroutines. Each coroutine sends a randomly picked
 * sentence with the matching tag from the shared ChatDatabase asset, with a fixed probability.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;
using System.Linq;

public class NetworkAIBehaviour : MonoBehaviour, IPlayer, IGameEventHandler
{
    /// <summary>
    /// Forwards to the NetworkPlayer on the same GameObject, so it only works after Awake has
    /// assigned myPlayer.
    /// </summary>
    PlayerData IPlayer.PlayerDataObject
    {
        get => myPlayer.PlayerDataObject;
        set => myPlayer.PlayerDataObject = value;
    }

    public AiBehaviour.DifficultyLevel difficultyLevel;

    private NetworkPlayer myPlayer;
    private AiBehaviour myAi;
    /// <summary>
    /// Static, so all instances share it; the first Awake loads it from Resources.
    /// </summary>
    private static ChatDatabase ChatDatabase;

    /// <summary>
    /// Keys 0 to 5 are filled in up front so the counters can be indexed and incremented directly;
    /// a player index outside that range throws KeyNotFoundException.
    /// </summary>
    private Dictionary<int, int> _playerIndexNumberOfConsecutiveSix = new Dictionary<int, int>() { { 0, 0 }, { 1, 0 }, { 2, 0 }, { 3, 0 }, { 4, 0 }, { 5, 0 } };
    /// <summary>
    /// Each flag is set once and never reset, so each opponent gets at most one Delsardi chat from
    /// this AI.
    /// </summary>
    private Dictionary<int, bool> _playerIndexSentDelsardiText = new Dictionary<int, bool>() { { 0, false }, { 1, false }, { 2, false }, { 3, false }, { 4, false }, { 5, false } };

    void IPlayer.ActivePlayer(bool active)
    {
    }

    private void Awake()
    {
        if (ChatDatabase == null)
        {
            ChatDatabase = Resources.Load<ChatDatabase>("Common/ChatDatabase");
        }

        myPlayer = GetComponent<NetworkPlayer>();
        myAi = new AiBehaviour();
        // The table type is cast straight to the enum, so the two must share the same numeric
        // values.
        difficultyLevel = (AiBehaviour.DifficultyLevel)myPlayer.tableType;
        StartCoroutine(AiInGameChat_Salam());
    }

    void IPlayer.ChoosePiece(Game game, ValidPiecesData availablePieces)
    {
        // Runs on the shared CoroutineManager rather than on this component.
        CoroutineManager.Instance.StartCoroutine(_ChoosePiece(game, availablePieces));

        IEnumerator _ChoosePiece(Game game, ValidPiecesData availablePieces)
        {
            yield return new WaitForSeconds(Random.Range(1.2f, 2.3f));
            var piece = myAi.DecideBestMove(game.GetboardInfo(), availablePieces.PiecesData, availablePieces.DiceNumber, difficultyLevel);

            // The chat check runs before MovePiece, so it sees the board before the move. First
            // throws if the chosen index is not among the valid pieces.
            CheckForChatMessage(game, availablePieces.PiecesData.First(q => q.Index == piece), availablePieces.DiceNumber);
            game.MovePiece(myPlayer, piece);
        }
    }

    private void CheckForChatMessage(Game game, ValidPiece piece, int diceNumber)
    {
        if (myAi.CanHitEnemyPiece(game.GetboardInfo(), piece, diceNumber, out var enemyPlayerIndex))
        {
            var movingPlayerIndex = game.GetboardInfo().pieces.First(q => q.PeiceId == piece.Id).PlayerIndex;
            // If no enemy index is reported, the message is addressed to the moving player's own
            // index.
            StartCoroutine(AiInGameChat_Kori(enemyPlayerIndex ?? movingPlayerIndex));
        }
    }

    void IPlayer.DoDice(Game game, int playerIndex)
    {
        CoroutineManager.Instance.StartCoroutine(_DoDice(game));
        IEnumerator _DoDice(Game game)
        {
            yield return new WaitForSeconds(Random.Range(0.5f, 0.7f));
            game.ThrowDice(myPlayer);
        }
    }

    IEnumerator AiInGameChat_Salam()
    {
        // With int arguments the maximum is exclusive, so the wait is a whole 5 to 9 seconds.
        yield return new WaitForSeconds(Random.Range(5, 10));

        if (Random.Range(0f, 100f) < 70)
        {
            SendChatMessage(ChatDatabase.Tags.Salam, myPlayer.State.PlayerIndex);
        }
    }

    IEnumerator AiInGameChat_Khoshshans(int playerIndex)
    {
        yield return new WaitForSeconds(Random.Range(1, 7));

        if (Random.Range(0f, 100f) < 20)
        {
            SendChatMessage(ChatDatabase.Tags.Khoshshans, playerIndex);
        }
    }

    IEnumerator AiInGameChat_Kori(int playerIndex)
    {
        yield return new WaitForSeconds(Random.Range(3, 5));

        if (Random.Range(0f, 100f) < 30)
        {
            SendChatMessage(ChatDatabase.Tags.Kori, playerIndex);
        }
    }

    IEnumerator AiInGameChat_Delsardi(int playerIndex)
    {
        yield return new WaitForSeconds(Random.Range(1, 7));

        if (Random.Range(0f, 100f) < 30)
        {
            SendChatMessage(ChatDatabase.Tags.Delsardi, playerIndex);
        }
    }

    IEnumerator AiInGameChat_Khodahafezi()
    {
        yield return new WaitForSeconds(Random.Range(1, 3));

        if (Random.Range(0f, 100f) < 70)
        {
            SendChatMessage(ChatDatabase.Tags.Khodahafezi, myPlayer.State.PlayerIndex);
        }
    }

    private void SendChatMessage(ChatDatabase.Tags tags, int reciverIndex)
    {
        var chatMessageList = new List<string>();

        for (int i = 0; i < ChatDatabase.sentencesDatabase.Length; i++)
        {
            for (int j = 0; j < ChatDatabase.sentencesDatabase[i].Sentences.Length; j++)
            {
                // Tags are combined as bit flags, so a sentence matches if it shares any flag with
                // the request.
                if ((ChatDatabase.sentencesDatabase[i].Sentences[j].Tags & tags) != 0)
                {
                    chatMessageList.Add(ChatDatabase.sentencesDatabase[i].Sentences[j].SentenceText);
                }
            }
        }

        // If no sentence matches, or the player has no InGameChat, nothing is sent.
        if (chatMessageList.Count > 0)
        {
            var inGameChat = myPlayer.GetComponent<InGameChat>();
            inGameChat?.SendChat(new InGameChatMessage()
            {
                message = chatMessageList[Random.Range(0, chatMessageList.Count)],
                ReceiverIndex = reciverIndex,
                type = InGameChatMessage.MessageType.Text
            });
        }
    }


    public void InitGameState(string gameInfoJson)
    {

    }

    public void UpdateGameState(string gameinfoJson)
    {
        var gameIfno = JsonConvert.DeserializeObject<Game.GameInfo>(gameinfoJson);

        // Only reacts once this player has at least three pieces at the end.
        if (GetNumberOfPiecesAtEnd(myPlayer.State.PlayerIndex, gameIfno) >= 3)
        {
            for (int i = 0; i < gameIfno.Players.Length; i++)
            {
                // The loop runs to Players.Length but reads ActivePlayersIndex, so that array must
                // have at least as many entries.
                var playersIndex = gameIfno.BoardInfo.ActivePlayersIndex[i];
                if (gameIfno.Players[playersIndex].GroupNumber != gameIfno.Players[myPlayer.State.PlayerIndex].GroupNumber && GetNumberOfPiecesAtEnd(playersIndex, gameIfno) < 3 && !_playerIndexSentDelsardiText[playersIndex])
                {
                    _playerIndexSentDelsardiText[playersIndex] = true;
                    StartCoroutine(AiInGameChat_Delsardi(playersIndex));
                }
            }
        }
    }

    private int GetNumberOfPiecesAtEnd(int playerIndex, Game.GameInfo gameInfo)
    {
        // A piece counts as at the end once its StepCount reaches the lap length of the board
        // type.
        return gameInfo.BoardInfo.pieces.Where(q => q.PlayerIndex == playerIndex && q.StepCount >= Board.GetLapLength(gameInfo.BoardInfo.BoardType)).Count();
    }

    public void OnThrowDice(int playerIndex, int diceValue)
    {
        if (diceValue == 6)
        {
            _playerIndexNumberOfConsecutiveSix[playerIndex]++;
        }
        else
        {
            _playerIndexNumberOfConsecutiveSix[playerIndex] = 0;
        }

        // The streak keeps growing after three, so sixes 3, 4, 5… each start another Khoshshans
        // chat; any other value resets it to 0.
        if (_playerIndexNumberOfConsecutiveSix[playerIndex] >= 3)
        {
            StartCoroutine(AiInGameChat_Khoshshans(playerIndex));
        }
    }

    public void OnGameEnd(EndGameResultData endGameResult)
    {

    }

    public void OnPlayerFinishGame(int playerIndex, ulong playerId, int rank, int teamCount, bool hasPenalty)
    {
        // Fires only when this AI itself finishes in first place.
        if (rank == 1 && myPlayer.State.PlayerIndex == playerIndex)
        {
            StartCoroutine(AiInGameChat_Khodahafezi());
        }
    }

    public void OnCurrentPlayerChanged(int playerIndex)
    {

    }
}
