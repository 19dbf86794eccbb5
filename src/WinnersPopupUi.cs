/*
 * Builds the end-of-game results popup by creating one WinnerRowUi per player under
 * WinnersContent, grouped under team ribbons in team games. The five-argument ShowPopup covers a
 * game the client played. It works out the client's rank and applies coin and trophy changes from
 * rankInfo, with fixed losses for resigning or penalised players. It then shows a winning or
 * losing dice image and a rank title. The one-argument ShowPopup lists players by name and colour
 * only, and it always shows the winning image and a plain Results title. Subscribers to
 * OnWinGamePopupShow and OnLoseGamePopupShow learn which outcome was shown.
 */
using System.Linq;
using RTLTMPro;
using UnityEngine;

public class WinnersPopupUi : PopupUI
{
    public Transform WinnersContent;
    public GameObject WinnerRowPrefab;
    public GameObject TeamRibbonPrefab;
    public GameObject[] DicesImages;

    public RTLTextMeshPro TitleText;

    public System.Action OnWinGamePopupShow;
    public System.Action OnLoseGamePopupShow;

    public FriendRequestPopupUi friendRequestPopup;

    /// <summary>
    /// WinnersProfile, WinnersIndex and rankInfo line up by finishing place: entry i is the player
    /// placed i+1. rankInfo is keyed by place starting at 1, so it needs a key for every rank
    /// shown.
    /// </summary>
    public void ShowPopup(EndGameResultData endGameResult, int shiftColorOfPlayers, ulong clientId, FriendEntity[] friendList, System.Collections.Generic.Dictionary<int, RankInfoResponse.RankInfo> rankInfo) {
        // Stays 1 if the client's id is not found among the results.
        int clientRank = 1;
        ShowPopup();

        // A game counts as a team game when the first team has more than one member.
        bool isTeamGame = endGameResult.WinnersTeams[0].TeamMembers.Length > 1;
        int maxPlayerCount = Board.GetMaxPlayerCount(endGameResult.BoardType);

        if (isTeamGame) {
            for (int i = 0; i < endGameResult.WinnersTeams.Length; i++) {
                TeamRibbonInGameEndUi team = Instantiate(TeamRibbonPrefab, WinnersContent).GetComponent<TeamRibbonInGameEndUi>();
                // The first team's ribbon is green and every other team's is red. Each ribbon is
                // titled by its rank's localized text, e.g. Game_End_Team_Text_Rank_2 for i = 1.
                team.SetData(i == 0 ? new Color(0.3333333f, 0.854902f, 0.01960784f) : new Color(0.9490196f, 0.05098039f, 0.01176471f),Localization.Get("Game_End_Team_Text_Rank_"+(i+1).ToString()));
                for (int j = 0; j < endGameResult.WinnersTeams[i].TeamMembers.Length; j++) {
                    GameObject winner = Instantiate(WinnerRowPrefab, WinnersContent);

                    // Finds the finishing position k whose WinnersIndex entry equals this team
                    // member's value. If none matches, 0 is used, which points at the first
                    // profile.
                    int playerPlacementAtEndGame = 0; // Who won
                    for (int k = 0; k < endGameResult.WinnersIndex.Length; k++) {
                        if (endGameResult.WinnersIndex[k] == endGameResult.WinnersTeams[i].TeamMembers[j]) {
                            playerPlacementAtEndGame = k;
                            break;
                        }
                    }

                    if (endGameResult.WinnersProfile[playerPlacementAtEndGame].id == clientId) {
                        // In team games the client's rank is the team's rank, not the client's own
                        // place.
                        clientRank = i + 1;
                    }

                    // Penalty and resign marks match the player's user id against the id lists in
                    // the result.
                    bool hasPenalty = endGameResult.PenaltyUserIds.Any(q => q == endGameResult.WinnersProfile[playerPlacementAtEndGame].id);
                    bool hasResigned = endGameResult.ResignUserIds.Any(q => q == endGameResult.WinnersProfile[playerPlacementAtEndGame].id);

                    // Coins and trophies come from the team's rank, so every member of the second
                    // team gets rankInfo[2].
                    int coin = rankInfo[i + 1].coin; 
                    int trophy = rankInfo[i + 1].trophy;
                    // Resigning beats a penalty: a player with both gets no coins and trophy -20,
                    // not -15.
                    if (hasResigned) {
                        coin = 0;
                        trophy = -20;
                    }
                    else if (hasPenalty) {
                        coin = 0;
                        trophy = -15;
                    }
                    // Friendly tables use the overload that hides coins and trophies.
                    if (LaunchedGameMetaData.Instance.TableType == ServerConnectData.TableType.Friendly) {
                        // The colour comes from the player's board index plus shiftColorOfPlayers,
                        // wrapped by the player count. On a 4-player board, index 3 with shift 2
                        // gives (3+2)%4 = 1.
                        winner.GetComponent<WinnerRowUi>().SetData(
                            new FriendEntity() {
                                name = endGameResult.WinnersProfile[playerPlacementAtEndGame].name,
                                id = endGameResult.WinnersProfile[playerPlacementAtEndGame].id
                            },
                            maxPlayerCount == 4
                                ? Board.Colors4Players[(endGameResult.WinnersIndex[playerPlacementAtEndGame] + shiftColorOfPlayers) % maxPlayerCount]
                                : Board.Colors6Players[(endGameResult.WinnersIndex[playerPlacementAtEndGame] + shiftColorOfPlayers) % maxPlayerCount],
                            endGameResult.WinnersProfile[playerPlacementAtEndGame].ring,
                            endGameResult.WinnersProfile[playerPlacementAtEndGame].symbol,
                            clientId,
                            friendList,
                            i + 1,
                            hasPenalty,
                            hasResigned, friendRequestPopup);    
                    }
                    else {
                        winner.GetComponent<WinnerRowUi>().SetData(
                            new FriendEntity() {
                                name = endGameResult.WinnersProfile[playerPlacementAtEndGame].name,
                                id = endGameResult.WinnersProfile[playerPlacementAtEndGame].id
                            },
                            maxPlayerCount == 4
                                ? Board.Colors4Players[(endGameResult.WinnersIndex[playerPlacementAtEndGame] + shiftColorOfPlayers) % maxPlayerCount]
                                : Board.Colors6Players[(endGameResult.WinnersIndex[playerPlacementAtEndGame] + shiftColorOfPlayers) % maxPlayerCount],
                            endGameResult.WinnersProfile[playerPlacementAtEndGame].ring,
                            endGameResult.WinnersProfile[playerPlacementAtEndGame].symbol,
                            clientId,
                            friendList,
                            i + 1,
                            coin, trophy, hasPenalty,
                            hasResigned, friendRequestPopup);    
                    }
                }
            }
        }
        else {
            // Without teams, row order and rank follow the order of WinnersProfile.
            for (int i = 0; i < endGameResult.WinnersProfile.Length; i++) {
                if (endGameResult.WinnersProfile[i].id == clientId) {
                    clientRank = i + 1;
                }


                bool hasPenalty = endGameResult.PenaltyUserIds.Any(q => q == endGameResult.WinnersProfile[i].id);
                bool hasResigned = endGameResult.ResignUserIds.Any(q => q == endGameResult.WinnersProfile[i].id);

                // Same reward rule as in team games, but keyed by the player's own place.
                int coin = rankInfo[i + 1].coin;
                int trophy = rankInfo[i + 1].trophy;
                if (hasResigned) {
                    coin = 0;
                    trophy = -20;
                }
                else if (hasPenalty) {
                    coin = 0;
                    trophy = -15;
                }

                GameObject winner = Instantiate(WinnerRowPrefab, WinnersContent);

                if (LaunchedGameMetaData.Instance.TableType == ServerConnectData.TableType.Friendly) {
                    winner.GetComponent<WinnerRowUi>().SetData(
                        new FriendEntity() {
                            name = endGameResult.WinnersProfile[i].name,
                            id = endGameResult.WinnersProfile[i].id
                        },
                        maxPlayerCount == 4
                            ? Board.Colors4Players[(endGameResult.WinnersIndex[i] + shiftColorOfPlayers) % maxPlayerCount]
                            : Board.Colors6Players[(endGameResult.WinnersIndex[i] + shiftColorOfPlayers) % maxPlayerCount],
                        endGameResult.WinnersProfile[i].ring,
                        endGameResult.WinnersProfile[i].symbol,
                        clientId,
                        friendList,
                        i + 1,
                        hasPenalty,
                        hasResigned, friendRequestPopup);
                }
                else {
                    winner.GetComponent<WinnerRowUi>().SetData(
                        new FriendEntity() {
                            name = endGameResult.WinnersProfile[i].name,
                            id = endGameResult.WinnersProfile[i].id
                        },
                        maxPlayerCount == 4
                            ? Board.Colors4Players[(endGameResult.WinnersIndex[i] + shiftColorOfPlayers) % maxPlayerCount]
                            : Board.Colors6Players[(endGameResult.WinnersIndex[i] + shiftColorOfPlayers) % maxPlayerCount],
                        endGameResult.WinnersProfile[i].ring,
                        endGameResult.WinnersProfile[i].symbol,
                        clientId,
                        friendList,
                        i + 1,
                        coin, trophy, hasPenalty,
                        hasResigned, friendRequestPopup);    
                }
            }
        }

        // Places 1 and 2 both count as a win, each with its own dice image. Any lower place counts
        // as a loss and uses the third image.
        if (clientRank == 1) {
            DicesImages[0].SetActive(true);
            OnWinGamePopupShow?.Invoke();
        }

        else if (clientRank == 2) {
            DicesImages[1].SetActive(true);
            OnWinGamePopupShow?.Invoke();
        }

        else {
            DicesImages[2].SetActive(true);
            OnLoseGamePopupShow?.Invoke();
        }

        // The title key follows the client's rank, e.g. Game_End_Text_Rank_3.
        TitleText.text = Localization.Get("Game_End_Text_Rank_"+clientRank.ToString());
    }

    /// <summary>
    /// Needs no client id or rewards, and colours use the board index without any shift.
    /// </summary>
    public void ShowPopup(EndGameResultData endGameResult) {
        ShowPopup();
        int maxPlayerCount = Board.GetMaxPlayerCount(endGameResult.BoardType);

        // Team mode here comes from LaunchedGameMetaData, not from the size of the first team.
        if (LaunchedGameMetaData.Instance.IsTeamGame) {
            for (int i = 0; i < endGameResult.WinnersTeams.Length; i++) {
                TeamRibbonInGameEndUi teamEnd = Instantiate(TeamRibbonPrefab, WinnersContent).GetComponent<TeamRibbonInGameEndUi>();
                teamEnd.SetData(i == 0 ? new Color(0.3333333f, 0.854902f, 0.01960784f) : new Color(0.9490196f, 0.05098039f, 0.01176471f), Localization.Get("Game_End_Team_Text_Rank_"+(i+1).ToString()));
                for (int j = 0; j < endGameResult.WinnersTeams[i].TeamMembers.Length; j++) {
                    GameObject winner = Instantiate(WinnerRowPrefab, WinnersContent);

                    int playerPlacementAtEndGame = 0; // Who won
                    for (int k = 0; k < endGameResult.WinnersIndex.Length; k++) {
                        // Team members are first turned into board indices with
                        // Board.GetBoardIndex before matching against WinnersIndex, whereas the
                        // other overload compares them directly.
                        if (endGameResult.WinnersIndex[k] == Board.GetBoardIndex(endGameResult.BoardType, endGameResult.WinnersIndex.Length, endGameResult.WinnersTeams[i].TeamMembers[j])) {
                            playerPlacementAtEndGame = k;
                            break;
                        }
                    }

                    winner.GetComponent<WinnerRowUi>().SetData(
                        endGameResult.WinnersProfile[playerPlacementAtEndGame].name,
                        maxPlayerCount == 4
                            ? Board.Colors4Players[endGameResult.WinnersIndex[playerPlacementAtEndGame] % maxPlayerCount]
                            : Board.Colors6Players[endGameResult.WinnersIndex[playerPlacementAtEndGame] % maxPlayerCount],
                        i + 1);
                }
            }
        }
        else {
            for (int i = 0; i < endGameResult.WinnersProfile.Length; i++) {
                GameObject winner = Instantiate(WinnerRowPrefab, WinnersContent);
                winner.GetComponent<WinnerRowUi>().SetData(
                    endGameResult.WinnersProfile[i].name,
                    maxPlayerCount == 4
                        ? Board.Colors4Players[endGameResult.WinnersIndex[i] % maxPlayerCount]
                        : Board.Colors6Players[endGameResult.WinnersIndex[i] % maxPlayerCount],
                    i + 1);
            }
        }

        // The first dice image and the win event are used whatever the results.
        DicesImages[0].SetActive(true);
        OnWinGamePopupShow?.Invoke();

        TitleText.text = Localization.Get("Results");
    }

    public void Pressed_BackToMenuButton() {
        // Leaves the results by loading the MainMenu scene through a new DataCarrier.
        DataCarrier _dataCarrier = new DataCarrier();
        _dataCarrier.LoadScene("MainMenu");
    }
}
