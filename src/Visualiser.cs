using System.Collections;
using System.Linq;
using Mirror;
using Newtonsoft.Json;
using RTLTMPro;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the game of the Game scene from the events it sends (seats, pieces, dice, turn), takes the
/// taps of the seats played on this device and opens the end popups. UsersUiElements are by seat.
/// Online it also shows the chat: what each seat says appears over it, and emojis and gifts go to
/// the seats they are sent to.
/// </summary>
public class Visualiser : MonoBehaviour, IGameEventHandler
{
    public static Visualiser instance;

    public UserUiElements[] UsersUiElements;
    public DiceRotation Dice;
    public RTLTextMeshPro DiceNumber;
    public Button DiceButton;
    public Transform PiecesParent;
    public PlayerFinishPopupUi PlayerFinishPopup;
    public WinnersPopupUi WinnersPopup;
    public Button MenuButton;
    public InGameExtraPopupUi ExtraPopup;
    public InGameChatPopupUi ChatPopup;
    public InGameEmojiBallon EmojiBallonPrefab;
    public InGameGiftBallon GiftBallonPrefab;
    public UnrestrictedChatBallon ChatBallonPrefab;
    public UnrestrictedChatPopupUi UnrestrictedChatPopup;
    public TMP_InputField ChatInput;
    public Button ChatInputButton;

    public int NumberOfPlayers { get; private set; }

    private Game.GameInfo gameInfo;
    private Button[] pieces;
    private int userXp;
    private Color shiftColorOfPlayer;
    private ulong targetPlayerForShift;
    private bool playerFinished;
    private string[] chats;

    private void Awake()
    {
        instance = this;
        DiceButton.gameObject.SetActive(false);
        WinnersPopup.OnWinGamePopupShow += RateUsUserController.Instance.OnGameWon;
        MenuButton.onClick.AddListener(() =>
        {
            NetworkPlayer player = NetworkClient.localPlayer == null ? null : NetworkClient.localPlayer.GetComponent<NetworkPlayer>();
            ExtraPopup.ShowPopup(playerFinished, (RectTransform)MenuButton.transform, player, player == null ? null : player.Resign);
        });
        ChatInputButton.onClick.AddListener(() => UserController.Instance.LoadData().Done((success, user) => UnrestrictedChatPopup.ShowPopup(ChatInput, user)));
        ChatInput.onSubmit.AddListener(text =>
        {
            ChatInput.text = "";
            LocalChat?.SendUnrestrictedChat(new InGameUnrestrictedChatMessage { message = text });
        });
    }

    private void OnEnable()
    {
        InGameChat.OnChatReceived += ShowChat;
        InGameChat.OnUnrestrictedChatReceived += ShowChat;
    }

    private void OnDisable()
    {
        InGameChat.OnChatReceived -= ShowChat;
        InGameChat.OnUnrestrictedChatReceived -= ShowChat;
    }

    private static InGameChat LocalChat => NetworkClient.localPlayer == null ? null : NetworkClient.localPlayer.GetComponent<InGameChat>();

    public void SetUserXp(int xp)
    {
        userXp = xp;
    }

    public void SetShiftColorOfPlayer(Color color)
    {
        shiftColorOfPlayer = color;
    }

    public void SetTargetPlayerForShift(ulong userId)
    {
        targetPlayerForShift = userId;
    }

    public void InitGameState(string gameInfoJson)
    {
        gameInfo = JsonConvert.DeserializeObject<Game.GameInfo>(gameInfoJson);
        NumberOfPlayers = gameInfo.Players.Length;
        chats = new string[NumberOfPlayers];
        foreach (var seat in UsersUiElements)
        {
            seat.gameObject.SetActive(false);
        }
        for (int i = 0; i < NumberOfPlayers; i++)
        {
            var seat = UsersUiElements[SeatOf(i)];
            seat.gameObject.SetActive(true);
            seat.NameText.text = gameInfo.Players[i].name;
            seat.PlayerOnlineIcon.Center.color = ColorOf(i);
            seat.Timer.SetData(ColorOf(i));
            seat.Lights.SetData(ColorOf(i));
            seat.Arrow.gameObject.SetActive(false);
            seat.Timer.gameObject.SetActive(false);
            int playerIndex = i;
            seat.ChatButton.onClick.RemoveAllListeners();
            seat.ChatButton.onClick.AddListener(() =>
            {
                var chat = LocalChat;
                var player = gameInfo.Players[playerIndex];
                ChatPopup.ShowPopup(player.name, playerIndex, player.id, chats[playerIndex], chat, message => chat.SendChat(message));
            });
        }

        pieces = gameInfo.BoardInfo.pieces.Select(piece =>
        {
            var button = new GameObject(gameInfo.Players[piece.PlayerIndex].name + " " + (piece.PeiceId % 4 + 1)).AddComponent<Button>();
            button.transform.SetParent(PiecesParent, false);
            button.gameObject.AddComponent<RTLTextMeshPro>().color = ColorOf(piece.PlayerIndex);
            button.interactable = false;
            return button;
        }).ToArray();
        ShowPieces();
    }

    public void UpdateGameState(string gameinfoJson)
    {
        gameInfo = JsonConvert.DeserializeObject<Game.GameInfo>(gameinfoJson);
        ShowPieces();
    }

    public void OnThrowDice(int playerIndex, int diceValue)
    {
        StopAllCoroutines();
        StartCoroutine(ShowDice(diceValue));
    }

    public void OnCurrentPlayerChanged(int playerIndex)
    {
        for (int i = 0; i < NumberOfPlayers; i++)
        {
            UsersUiElements[SeatOf(i)].Arrow.gameObject.SetActive(i == playerIndex);
            UsersUiElements[SeatOf(i)].Timer.gameObject.SetActive(i == playerIndex);
        }
    }

    /// <summary>
    /// Only the seats played on this device see how they finished.
    /// </summary>
    public void OnPlayerFinishGame(int playerIndex, ulong playerId, int rank, int teamCount, bool hasPenalty)
    {
        if (gameInfo.Players[playerIndex].PlayerType == Player.PlayerType.Human)
        {
            playerFinished = true;
            PlayerFinishPopup.ShowPopup(rank, teamCount, userXp, 0, 0);
        }
    }

    public void OnGameEnd(EndGameResultData endGameResult)
    {
        DiceButton.gameObject.SetActive(false);
        UnmarkPieces();
        if (LaunchedGameMetaData.Instance.IsOnline)
        {
            WinnersPopup.ShowPopup(endGameResult, 0, targetPlayerForShift, null, LaunchedGameMetaData.Instance.RankInfo);
        }
        else
        {
            WinnersPopup.ShowPopup(endGameResult);
        }
    }

    /// <summary>
    /// The dice button of a seat played here; a tap rolls the die and throws for that player.
    /// </summary>
    public void ShowDiceButton(System.Action throwDice)
    {
        DiceButton.onClick.RemoveAllListeners();
        DiceButton.onClick.AddListener(() =>
        {
            DiceButton.gameObject.SetActive(false);
            Dice.StartRotate();
            throwDice();
        });
        DiceButton.gameObject.SetActive(true);
    }

    /// <summary>
    /// Makes the pieces that can move tappable; a tap moves that piece.
    /// </summary>
    public void MarkPieces(System.Action<int> movePiece, ValidPiecesData availablePieces)
    {
        foreach (var validPiece in availablePieces.PiecesData)
        {
            pieces[validPiece.Id].interactable = true;
            pieces[validPiece.Id].onClick.AddListener(() =>
            {
                UnmarkPieces();
                movePiece(validPiece.Index);
            });
        }
    }

    private void UnmarkPieces()
    {
        foreach (var piece in pieces)
        {
            piece.interactable = false;
            piece.onClick.RemoveAllListeners();
        }
    }

    /// <summary>
    /// A line shows over its sender's seat; an emoji or gift travels from the sender to its
    /// receiver, or to every seat. A gift of this device's user has cost coins, so the user is
    /// loaded again.
    /// </summary>
    private void ShowChat(InGameChatMessage message)
    {
        var sender = UsersUiElements[SeatOf(message.SenderIndex)].transform;
        if (message.type == InGameChatMessage.MessageType.Text)
        {
            ShowChat(new InGameUnrestrictedChatMessage { message = Localization.Get(message.message), SenderIndex = message.SenderIndex });
            return;
        }
        var receivers = message.ReceiverIndex < 0 ? Enumerable.Range(0, NumberOfPlayers) : new[] { message.ReceiverIndex };
        foreach (int receiver in receivers)
        {
            var seat = UsersUiElements[SeatOf(receiver)].transform;
            if (message.type == InGameChatMessage.MessageType.Emoji)
            {
                Instantiate(EmojiBallonPrefab, seat).Show(message, sender.position, seat.position);
            }
            else
            {
                Instantiate(GiftBallonPrefab, seat).Show(message, sender.position, seat.position);
            }
        }
        if (message.type == InGameChatMessage.MessageType.Gift && LocalChat != null && LocalChat.GetComponent<NetworkPlayer>().State.playerIndex == message.SenderIndex)
        {
            UserController.Instance.LoadData();
        }
    }

    /// <summary>
    /// The line is kept with what its sender said, which a report of that player sends.
    /// </summary>
    private void ShowChat(InGameUnrestrictedChatMessage message)
    {
        chats[message.SenderIndex] += message.message + "\n";
        var seat = UsersUiElements[SeatOf(message.SenderIndex)].transform;
        Instantiate(ChatBallonPrefab, seat).Show(message, seat.position);
    }

    /// <summary>
    /// The die rolls for at least ForceRotateTime and then turns its face up; only then is the
    /// number shown.
    /// </summary>
    private IEnumerator ShowDice(int diceValue)
    {
        DiceNumber.text = "";
        Dice.StopAt(diceValue);
        yield return new WaitForSeconds(Dice.ForceRotateTime + Dice.Duration);
        DiceNumber.text = diceValue.ToString();
    }

    /// <summary>
    /// Each piece shows its place: in start, a lap cell counted on the board, or a home cell.
    /// </summary>
    private void ShowPieces()
    {
        var type = gameInfo.BoardInfo.BoardType;
        int lapLength = Board.GetLapLength(type);
        foreach (var piece in gameInfo.BoardInfo.pieces)
        {
            string place;
            if (piece.StepCount < 0)
            {
                place = "start";
            }
            else if (piece.StepCount >= lapLength)
            {
                place = "home " + (piece.StepCount - lapLength + 1);
            }
            else
            {
                place = "cell " + (Board.GetStartingPositions(type)[SeatOf(piece.PlayerIndex)] + piece.StepCount) % Board.GetBoardLength(type);
            }
            pieces[piece.PeiceId].GetComponent<RTLTextMeshPro>().text = place;
        }
    }

    private int SeatOf(int playerIndex)
    {
        return gameInfo.BoardInfo.ActivePlayersIndex[playerIndex];
    }

    private Color ColorOf(int playerIndex)
    {
        return Board.GetMaxPlayerCount(gameInfo.BoardInfo.BoardType) == 4 ? Board.Colors4Players[SeatOf(playerIndex)] : Board.Colors6Players[SeatOf(playerIndex)];
    }
}
