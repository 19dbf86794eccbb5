/*
 * Displays one friendly match in the clan chat: its title, elapsed time, player slots with crowns
 * and status icons, and its join, leave and team-choice buttons. SetData is the entry point,
 * called by the list manager with each polled copy of the match. It places players into slots
 * according to the required player count and decides which buttons to show. While the current user
 * is in a not-started match, the record sends a fresh request every ten seconds, and once the
 * match is full it loads the Game scene for its members. Joining either sends the request directly
 * or, in team modes, first opens a team picker whose buttons send the chosen group number.
 */
using RTLTMPro;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class FriendlyMatchRecord : ClanChatListRecordBase
{
    /// <summary>
    /// Glow colours indexed by group number, the same numbers (0, 1, 2) that the red, blue and
    /// yellow team buttons send. Group numbers outside the range are clamped to the nearest end.
    /// </summary>
    static Color[] TeamColors = new Color[] 
    { 
        MathHelper.IntToColor32(0xea00ffff),
        MathHelper.IntToColor32(0x00fffcff), 
        MathHelper.IntToColor32(0xfcff00ff),
    };
    public FriendlyPlayerRecordUi[] playerRecordUis;
    public Button joinButton;
    public Button leaveButton;

    public Button RedTeamButton;
    public Button BlueTeamButton;
    public Button YellowTeamButton;

    public GameObject TeamChooseRoot;

    public RTLTextMeshPro TitleLabel;
    public RTLTextMeshPro TimeLabel;

    [HideInInspector]
    public ulong friendlyMatch_Id;
    UserProfileBasic[] playersProfile;
    GetFriendlyMatchData friendlyMatchData;


    /// <summary>
    /// Set in SetData's user-data callback and used for the membership checks.
    /// </summary>
    ulong myUserId;

    /// <summary>
    /// Non-null while the fresh loop is running; CheckForSendFresh uses it to avoid starting a
    /// second loop.
    /// </summary>
    Coroutine SendFreshCoroutine;

    /// <summary>
    /// Slot layouts for small matches: entry k is the UI slot that shows the k-th player in group
    /// order. For three players, players 0, 1 and 2 go to slots 0, 2 and 4; for two players, they
    /// go to slots 1 and 4.
    /// </summary>
    static int[] playersIndex4 = { 0, 2, 3, 5 };
    static int[] playersIndex3 = { 0, 2, 4 };
    static int[] playersIndex2 = { 1, 4 };

    private void Awake()
    {
        // The team buttons map to group numbers 0, 1 and 2 through the handlers below.
        RedTeamButton.onClick.AddListener(RedTeamJoinButton);
        BlueTeamButton.onClick.AddListener(BlueTeamJoinButton);
        YellowTeamButton.onClick.AddListener(YellowTeamJoinButton);
    }

    void OnEnable()
    {
    }


    public void SetData(GetFriendlyMatchData data)
    {
        // The team picker closes when the record switches to a different match or is cleared, but
        // stays open across refreshes of the same match.
        if (friendlyMatchData == null || data == null || friendlyMatchData.matchInfo.Match.id != data.matchInfo.Match.id)
        {
            TeamChooseRoot.SetActive(false);
        }
        friendlyMatchData = data;
        // Null data blanks every slot and hides all buttons.
        if (data == null)
        {
            for (int i = 0; i < playerRecordUis.Length; i++)
            {
                FillPlayerRecod(i, null);
            }
            TeamChooseRoot.SetActive(false);
            joinButton.gameObject.SetActive(false);
            leaveButton.gameObject.SetActive(false);
            return;
        }

        UserController.Instance.LoadData().Done((success, userData) =>
        {
            if (success)
            {
                myUserId = userData.id;
            }
        });

        var IsIn = data.matchInfo.Usermatch.Any(q => q.user_id == myUserId);
        CheckForSendFresh();
        // An open picker is re-checked: it stays open only while the match has not started and the
        // user has not joined. Its buttons are refreshed so that teams which filled up disappear.
        if (TeamChooseRoot.activeSelf)
        {
            TeamChooseRoot.SetActive(data.matchInfo.Match.state == Match.State.NotStarted && !IsIn);
            UpdateTeamButtons();
        }
        friendlyMatch_Id = data.FriendlyMatch.id;

        string title;
        // A free seat gives the join title. A full match shows the result title once finished and
        // no title otherwise. The title is a format string that takes the localized group mode.
        if (data.matchInfo.Usermatch.Length < data.matchInfo.Match.require_player)
        {
            title = Localization.Get("JoinGameTitle");
        }
        else
        {
            title = data.matchInfo.Match.state == Match.State.Finished ? Localization.Get("GameResultTitle") : string.Empty;
        }

        TitleLabel.text = string.Format(
                title,
                Localization.Get(data.matchInfo.Match.group_mode.ToString())
                );
        // Join needs a not-started match, the user outside it and a free seat. Leave needs a
        // not-started match with the user inside it. The time label is shown only after the match
        // has started.
        joinButton.gameObject.SetActive(data.matchInfo.Match.state == Match.State.NotStarted && !IsIn && data.matchInfo.Usermatch.Length < data.matchInfo.Match.require_player);
        leaveButton.gameObject.SetActive(data.matchInfo.Match.state == Match.State.NotStarted && IsIn);
        TimeLabel.gameObject.SetActive(data.matchInfo.Match.state != Match.State.NotStarted);
        TimeLabel.text = data.matchInfo.Match.state == Match.State.NotStarted ? string.Empty : ClanChatBallon.GetPrettyDate(ServerTimeAgent.Instance.ServerTime - ServerTimeAgent.UnixTimeStampToDateTime(data.matchInfo.Match.starttime));
        dateTime = ServerTimeAgent.UnixTimeStampToDateTime(data.matchInfo.Match.starttime);


        // Sorting by group number places team members in adjacent slots. This reorders the array
        // on the passed data object itself.
        data.matchInfo.Usermatch = data.matchInfo.Usermatch.OrderBy(q => q.group_number).ToArray();
        if (data.matchInfo.Match.require_player <= 4)
        {
            int[] playersIndex = data.matchInfo.Match.require_player == 3 ? playersIndex3 : 
                                 data.matchInfo.Match.require_player == 2 ? playersIndex2 :
                                 playersIndex4;
            // Example with require_player 3: slot 2 has usermatchIndex 1, so it shows the second
            // player if one has joined. Slot 1 has index -1 and is hidden.
            for (int i = 0; i < playerRecordUis.Length; i++)
            {
                // usermatchIndex == -1 means there is no player slot at this place
                int usermatchIndex = Array.IndexOf(playersIndex, i);
                if (usermatchIndex > -1 && data.matchInfo.Usermatch.Length > usermatchIndex)
                {
                    FillPlayerRecod(i, data.matchInfo.Usermatch[usermatchIndex]);

                }
                else
                {
                    FillPlayerRecod(i, null);

                }

                playerRecordUis[i].gameObject.SetActive(usermatchIndex > -1);
            }
        }
        else
        {
            // Larger matches fill slots in order and show every slot, leaving empty ones blank.
            for (int i = 0; i < playerRecordUis.Length; i++)
            {
                if (i < data.matchInfo.Usermatch.Length)
                {
                    FillPlayerRecod(i, data.matchInfo.Usermatch[i]);

                }
                else
                {
                    FillPlayerRecod(i, null);


                }

                playerRecordUis[i].gameObject.SetActive(true);
            }
        }

        // Runs last, so a full match is checked only after the display has been updated.
        CheckForGotoMatchMaker();
    }

    /// <summary>
    /// Disabling join also closes an open team picker.
    /// </summary>
    public void SetJoinButtonEnable(bool state)
    {
        joinButton.interactable = state;
        if (!state)
        {
            TeamChooseRoot.SetActive(false);
        }
    }

    private void FillPlayerRecod(int playerRecodIndex, Usermatch usermatch)
    {
        playerRecordUis[playerRecodIndex].UserName.text = usermatch != null ? usermatch.user.name : string.Empty;
        playerRecordUis[playerRecodIndex].UserProfile.gameObject.SetActive(usermatch != null);
        if (usermatch != null)
        {
            playerRecordUis[playerRecodIndex].UserProfile.SetData(usermatch.user.ring, usermatch.user.symbol, usermatch.user.colour6);
        }
        // Empty slots get rank -1, which matches no crown. Crown j shows when the rank is j+1, the
        // rank is below the required player count, and the player's status is normal. For example,
        // in a 4-player match ranks 1 to 3 get crowns and rank 4 gets none.
        var rank = usermatch != null ? usermatch.rank : -1;
        for (int j = 0; j < playerRecordUis[playerRecodIndex].Crown.Length; j++)
        {
            playerRecordUis[playerRecodIndex].Crown[j].gameObject.SetActive((j + 1) == rank && rank < friendlyMatchData.matchInfo.Match.require_player && usermatch.status == Usermatch.Status.normal);
        }

        playerRecordUis[playerRecodIndex].disconnectedIcon.gameObject.SetActive(usermatch != null && usermatch.status == Usermatch.Status.disconnected);
        playerRecordUis[playerRecodIndex].resignIcon.gameObject.SetActive(usermatch != null && usermatch.status == Usermatch.Status.resign);

        // Empty slots get a transparent glow, team modes get the team colour, and free-for-all
        // gets white.
        playerRecordUis[playerRecodIndex].Glow.color = usermatch == null ? new Color(0, 0, 0, 0) :
            friendlyMatchData.matchInfo.Match.group_mode != Match.GroupMode.None ? TeamColors[Mathf.Clamp(usermatch.group_number, 0, TeamColors.Length - 1)] :
            Color.white;
    }

    void CheckForGotoMatchMaker()
    {

        // Fires only for a not-started match whose player count has reached require_player, and
        // only members are sent into the game.
        if (friendlyMatchData != null && friendlyMatchData.matchInfo.Match.state == Match.State.NotStarted && friendlyMatchData.matchInfo.Match.require_player == friendlyMatchData.matchInfo.Usermatch.Length)
        {
            UserController.Instance.LoadData().Done((success, userData) =>
            {
                if (success)
                {
                    var IsIn = friendlyMatchData.matchInfo.Usermatch.Any(q => q.user_id == userData.id);

                    if (IsIn)
                    {
                        var data = new DataCarrier();
                        var lData = new OnlineGameLauncher.GameLaunchingData();
                        lData.boardType = Board.GetBoardType(friendlyMatchData.matchInfo.Match.player, friendlyMatchData.matchInfo.Match.type);
                        lData.groupMode = friendlyMatchData.matchInfo.Match.group_mode;
                        lData.tableType = ServerConnectData.TableType.Friendly;
                        lData.undoneGame = false;
                        // The chosen colour comes from the user's 4-player or 6-player colour
                        // index, depending on the match's player count.
                        lData.selectedColor = friendlyMatchData.matchInfo.Match.player == 4 ? Board.Colors4Players[userData.colour4] : Board.Colors6Players[userData.colour6];
                        data.putValue("online_data_key", lData);
                        data.LoadScene("Game");
                    }
                }
            });
        }

    }

    void CheckForSendFresh()
    {
        // The loop starts when the user is in a not-started match and no loop is running, and
        // stops once the user is no longer in the match. The object must be active, since Unity
        // cannot start a coroutine on an inactive object.
        if (friendlyMatchData != null && isActiveAndEnabled)
        {
            var IsIn = friendlyMatchData.matchInfo.Usermatch.Any(q => q.user_id == myUserId);

            if (IsIn && SendFreshCoroutine == null && friendlyMatchData.matchInfo.Match.state == Match.State.NotStarted)
            {
                SendFreshCoroutine = StartCoroutine(SendFresh());
            }
            else if (!IsIn && SendFreshCoroutine != null)
            {
                StopCoroutine(SendFreshCoroutine);
                SendFreshCoroutine = null;
            }
        }
    }

    IEnumerator SendFresh()
    {
        // Repeats every ten seconds while the user is logged in. On logout the handle is cleared
        // so that a later check can start the loop again.
        while (UserLoginManager.Instance.IsLogin)
        {
            new FreshFriendlyMatchRequest(friendlyMatchData.FriendlyMatch.id).SendRequest();
            yield return new WaitForSeconds(10);
        }
        SendFreshCoroutine = null;
    }


    LoadingButtonView joinButtonLoading;

    public void Pressed_JoinButton(LoadingButtonView loading)
    {
        // The loading view is stored because the join request completes later, in another method.
        joinButtonLoading = loading;
        // Pressing join while the picker is open closes it. Free-for-all joins directly with group
        // -1; team modes open the picker first.
        if (TeamChooseRoot.activeSelf)
        {
            TeamChooseRoot.SetActive(false);
            loading.HideLoading();
        
        }
        else if (friendlyMatchData.matchInfo.Match.group_mode == Match.GroupMode.None)
        {
            SendJoinReq(-1);
        }
        else
        {
            UpdateTeamButtons();
            TeamChooseRoot.SetActive(true);
            loading.HideLoading();

        }
    }
    public void Pressed_LeaveButton(LoadingButtonView loading)
    {
        if (friendlyMatchData != null)
        {
            new LeaveFriendlyMatchRequest(friendlyMatchData.FriendlyMatch.id).SendRequest().Done(resp =>
            {
                loading.HideLoading();
            });
        }
    }

    void UpdateTeamButtons()
    {
        // Players are grouped by group number, and groups that have reached the team size are
        // removed from the candidate boxes. Example: two teams of two where group 0 already has
        // two players, so only box 1 remains and only the blue button shows.
        var groupsPlayers = friendlyMatchData.matchInfo.Usermatch.GroupBy(x => x.group_number).ToDictionary(gdc => gdc.Key, gdc => gdc.ToList());
        int numberInTeam = 0;
        List<int> boxes = new List<int>();
        if (friendlyMatchData.matchInfo.Match.group_mode == Match.GroupMode.None)
        {
            numberInTeam = 1;
            for (int i = 0; i < friendlyMatchData.matchInfo.Match.player; i++)
            {
                boxes.Add(i);
            }
        }
        else
        {
            var groupinfo = friendlyMatchData.matchInfo.Match.group_mode.GetGroupInfo();
            numberInTeam = groupinfo.NumberOfPlayersInGroups;
            for (int i = 0; i < groupinfo.NumberOfGroups; i++)
            {
                boxes.Add(i);
            }
        }

        var fullGroups = groupsPlayers.Where(q => q.Value.Count >= numberInTeam).Select(q => q.Key).ToList();
        foreach (var item in fullGroups)
        {
            boxes.Remove(item);
        }

        if (friendlyMatchData.matchInfo.Match.group_mode != Match.GroupMode.None)
        {
            RedTeamButton.gameObject.SetActive(boxes.Contains(0));
            BlueTeamButton.gameObject.SetActive(boxes.Contains(1));
            YellowTeamButton.gameObject.SetActive(boxes.Contains(2));
        }

    }

    /// <summary>
    /// Closes the picker, then loads user data to get the name sent with the request, and shows
    /// loading until the response arrives. A failed load hides loading.
    /// </summary>
    void SendJoinReq(int groupNumber)
    {
        TeamChooseRoot.SetActive(false);

        UserController.Instance.LoadData().Done((success, userData) =>
        {
            if (success)
            {
                joinButtonLoading.ShowLoading();

                new JoinFriendlyMatchRequest(friendlyMatchData.FriendlyMatch.id, groupNumber, userData.name).SendRequest().Done(OnJoinResponse);
            }
            else
            {
                joinButtonLoading.HideLoading();

            }
        });
    }

    void RedTeamJoinButton()
    {
        SendJoinReq(0);
    }
    void BlueTeamJoinButton()
    {
        SendJoinReq(1);
    }
    void YellowTeamJoinButton()
    {
        SendJoinReq(2);
    }

    /// <summary>
    /// Loading is hidden whatever the response says; the record itself is refreshed by the list
    /// manager's next poll through SetData.
    /// </summary>
    private void OnJoinResponse(ServerResponse response)
    {
        joinButtonLoading.HideLoading();
    }
}
