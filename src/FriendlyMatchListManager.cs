/*
 * Keeps the clan chat's list of friendly matches in step with the server by polling every five
 * seconds while a clan is known. OnDataChanged starts polling whenever the clan id changes. Each
 * reply is compared with the previous array and split into additions, removals and updates, which
 * create, destroy or refresh FriendlyMatchRecord objects that are also handed to the chat list.
 * After each successful reply, the top balloon, the new-match button and the records' join buttons
 * are set according to whether the current user is in a not-started match, and the pending-match
 * count balloon is refreshed. OnDisable stops polling and destroys the records.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using static UnityEngine.UI.ScrollRect;

public class FriendlyMatchListManager : MonoBehaviour, IView<MyClanEntity>
{
    public ClanChatListManager clanChatListManager;
    public CreateNewFriendlyClanUi createNewFriendlyClanUi;
    public Transform chatRoot;
    public ScrollRect scrollRect;
    public RectTransform contentPanel;
    public GameObject friendlyMatchRecordPrefab;
    public FriendlyMatchTopBalloon friendlyMatchTopBalloon;
    public Button newFriendlyGameButton;
    public FriendlyMatchBallonManagerUi ballonManager;

    /// <summary>
    /// Records created by this manager. Lookups match each record's friendlyMatch_Id against the
    /// server's FriendlyMatch.id.
    /// </summary>
    List<FriendlyMatchRecord> currnentRecords = new List<FriendlyMatchRecord>();

    /// <summary>
    /// Handle of the polling coroutine, kept so that a clan change or disable can stop it.
    /// </summary>
    Coroutine mainTimer;
    /// <summary>
    /// Zero means no clan; Timer skips requests while it is zero.
    /// </summary>
    ulong myClanId;
    /// <summary>
    /// The previous server reply, used as the baseline for the next comparison. It is null when the
    /// last reply was empty.
    /// </summary>
    GetFriendlyMatchData[] lastData;
    /// <summary>
    /// The not-started match the current user has joined, or null. It blocks creating another match
    /// and is the target of Pressed_SelectCurrentMatch.
    /// </summary>
    GetFriendlyMatchData currentMatch;
    /// <summary>
    /// Count of not-started matches from the previous reply; an increase fires
    /// OnFriendlyMatchAdded.
    /// </summary>
    int currentNumberOfPendingFriendlyMatch;
    public System.Action OnFriendlyMatchAdded;
    void OnEnable() 
    {
        UserClanController.Instance.AddViewListener(this);
    }

    void OnDisable()
    {
        UserClanController.Instance.RemoveViewListener(this);
        if (mainTimer != null)
        {
            StopCoroutine(mainTimer);
        }
        // The null check also catches records whose objects Unity has already destroyed.
        foreach (var item in currnentRecords)
        {
            if (item != null)
            {
                Destroy(item.gameObject);
            }
        }
        currnentRecords.Clear();
        // Forgetting the clan and the last list lets OnDataChanged restart the poll on re-enable.
        myClanId = 0;
        lastData = null;
    }
    /// <summary>
    /// Each new record is parented under chatRoot and also registered with the chat list manager.
    /// If anything was added, the scroll view is moved to the bottom one frame later.
    /// </summary>
    void AddNewItems(GetFriendlyMatchData[] items)
    {
        foreach (var item in items)
        {
            GameObject recordObj = Instantiate(friendlyMatchRecordPrefab, chatRoot);
            FriendlyMatchRecord record = recordObj.GetComponent<FriendlyMatchRecord>();
            record.SetData(item);
            currnentRecords.Add(record);
            clanChatListManager.AddToList(record);
            recordObj.SetActive(true);
        }
        if (items.Length > 0)
        {
            StartCoroutine(WaitOneFram(() =>
            {
                scrollRect.verticalNormalizedPosition = 0;
            }));
        }
    }

    /// <summary>
    /// Runs the action after yielding once, which means on the next frame.
    /// </summary>
    IEnumerator WaitOneFram(System.Action action)
    {
        yield return null;
        action.Invoke();
    }

    /// <summary>
    /// Records are matched by friendly-match id; items with no matching record are skipped.
    /// </summary>
    void RemoveItems(GetFriendlyMatchData[] items)
    {
        foreach (var item in items)
        {
            var reocrd = currnentRecords.FirstOrDefault(q => q.friendlyMatch_Id == item.FriendlyMatch.id);
            if (reocrd != null)
            {
                Destroy(reocrd.gameObject);
                currnentRecords.Remove(reocrd);
            }
        }
    }
    void UpdateItems(GetFriendlyMatchData[] items)
    {
        foreach (var item in items)
        {
            var reocrd = currnentRecords.FirstOrDefault(q => q.friendlyMatch_Id == item.FriendlyMatch.id);
            if (reocrd != null)
            {
                reocrd.SetData(item);
            }
        }
    }

    void CheckForBalloon()
    {
        // User data is loaded first to get the current user's id. The callback returns early if
        // this component was destroyed while waiting.
        UserController.Instance.LoadData().Done((success, userData) =>
        {
            if (this == null)
            {
                return;
            }
            if (success)
            {
                // The first not-started match that contains the user wins. It becomes
                // currentMatch, shows the top balloon, and disables creating or joining other
                // matches before returning. If no such match exists, or lastData is null,
                // everything is reset and re-enabled. A failed load changes nothing.
                if (lastData != null)
                {
                    foreach (var item in lastData)
                    {
                        if (item.matchInfo.Match.state == Match.State.NotStarted)
                        {
                            if (item.matchInfo.Usermatch.Any(q => q.user_id == userData.id))
                            {
                                currentMatch = item;
                                friendlyMatchTopBalloon.Show(item);
                                newFriendlyGameButton.interactable = false;
                                foreach (var record in currnentRecords)
                                {
                                    if (record != null)
                                    {
                                        record.SetJoinButtonEnable(false);
                                    }
                                }
                                return;
                            }
                        }
                    }
                }
                currentMatch = null;
                friendlyMatchTopBalloon.Hide();
                newFriendlyGameButton.interactable = true;
                foreach (var record in currnentRecords)
                {
                    if (record != null)
                    {
                        record.SetJoinButtonEnable(true);
                    }
                }
            }
        });
    }

    /// <summary>
    /// Counts the not-started matches in lastData. Example: the stored count is 1 and the new count
    /// is 2, so OnFriendlyMatchAdded fires and the stored count becomes 2. When lastData is null,
    /// the balloon shows 0 and the stored count is left unchanged.
    /// </summary>
    public void UpdateNumberOfPendingFriendlyMatchesNotificationBallon()
    {
        var value = 0;
        if (lastData != null)
        {

            foreach (var item in lastData)
            {
                if (item.matchInfo.Match.state == Match.State.NotStarted)
                {
                    value++;
                }
            }

            if (value > currentNumberOfPendingFriendlyMatch)
            {
                OnFriendlyMatchAdded?.Invoke();
            }

            currentNumberOfPendingFriendlyMatch = value;
        }

        ballonManager.UpdateBallon(value);
    }

    public void Pressed_SelectCurrentMatch()
    {
        if (currentMatch == null)
        {
            return;
        }
        // Requires that a record exists for currentMatch; First throws if none matches.
        var recordTransform = currnentRecords.First(q => q.friendlyMatch_Id == currentMatch.FriendlyMatch.id).transform;
        // Forcing a canvas update makes the record's world position current before it is
        // converted.
        Canvas.ForceUpdateCanvases();
        // The new offset is the content position minus the record position, both in the scroll
        // rect's local space. This shifts the content by the record's distance from the content
        // origin, bringing the record into view.
        contentPanel.anchoredPosition = (Vector2)scrollRect.transform.InverseTransformPoint(contentPanel.position) - (Vector2)scrollRect.transform.InverseTransformPoint(recordTransform.position);
    }


    public void Pressed_CreateNewFriendlyMatch()
    {
        // Creating a match needs at least 50 coins and no not-started match that the user is
        // already in. With too few coins, the need-coin box is shown; a failed load does nothing.
        UserController.Instance.LoadData().Done((success, userData) =>
        {
            if (success)
            {
                // enough coin
                if (userData.coin >= 50)
                {
                    if (currentMatch == null)
                    {
                        createNewFriendlyClanUi.ShowPopup();
                    }
                }
                else
                {
                    NeedCoinMessageBox.Show();
                }

            }
        });
    }

    IEnumerator Timer()
    {
        while (true)
        {

            // A request is sent only when a clan is set and the user is logged in; otherwise the
            // loop just waits. The request is not awaited, so the next iteration follows five
            // seconds later regardless of whether it has answered.
            if (myClanId > 0 && UserLoginManager.Instance.IsLogin)
            {
                UserClanController.Instance.GetClanFriendlyMatchesList(myClanId).Done(resp =>
                {
                    if (this == null)
                    {
                        return;
                    }
                    if (resp.Successful)
                    {
                        if (resp.data != null && resp.data.Length > 0)
                        {
                            if (lastData == null)
                            {
                                AddNewItems(resp.data);
                            }
                            else
                            {
                                // Except and Intersect compare elements using
                                // GetFriendlyMatchData's equality, so which entries count as the
                                // same match depends on that type.
                                var toAdd = resp.data.Except(lastData).ToArray();
                                var toRemove = lastData.Except(resp.data).ToArray();
                                var toModify = resp.data.Intersect(lastData).ToArray();

                                AddNewItems(toAdd);
                                RemoveItems(toRemove);
                                UpdateItems(toModify);
                            }
                            lastData = resp.data;
                        }
                        else
                        {
                            // An empty or null list removes every record that lastData still
                            // lists.
                            if (lastData != null && lastData.Length > 0)
                            {
                                RemoveItems(lastData);
                            }
                            lastData = null;
                        }
                        CheckForBalloon();
                        UpdateNumberOfPendingFriendlyMatchesNotificationBallon();
                    }
                });
            }
            yield return new WaitForSeconds(5);
        }
    }

    public void OnDataChanged(MyClanEntity data)
    {
        if (this == null)
        {
            return;
        }
        if (data != null)
        {
            // Restarting only when the id changes keeps repeated updates for the same clan from
            // resetting the poll.
            if (myClanId != data.Clan.id)
            {
                if (mainTimer != null)
                {
                    StopCoroutine(mainTimer);
                }
                myClanId = data.Clan.id;
                mainTimer = StartCoroutine(Timer());
            }
        }
        else 
        {
            // A null clan stops polling. Records already shown stay until the component is
            // disabled.
            myClanId = 0;
            if (mainTimer != null)
            {
                StopCoroutine(mainTimer);
            }
        }
    }

    public void OnFailedGetInitData()
    {
        
    }
}
