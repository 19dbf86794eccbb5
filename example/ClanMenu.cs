using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using static Example.GameScene;

namespace Example
{
    /// <summary>
    /// The main menu's clan tab: its button with the count of waiting friendly matches, and the
    /// clan page it opens (the edit popup with the badge picker, and the clan chat with its
    /// friendly matches, the create popup and the top balloon).
    /// </summary>
    public static class ClanMenu
    {
        public static void Build(Canvas canvas)
        {
            var page = Child(canvas.transform, "ClanPage");
            page.SetActive(false);
            var tab = Button(canvas.transform, "ClanTabButton");
            tab.onClick.AddListener(() => page.SetActive(true));

            var edit = Child(page.transform, "EditClanPopup").AddComponent<EditClanPopupUi>();
            Popup(edit);
            Button(page.transform, "EditClanOpenButton").onClick.AddListener(edit.ShowPopup);
            edit.ClanBadgeButton.onClick.AddListener(edit.Pressed_SelectBadgeButton);
            Button(edit.transform, "MoreTrophyButton").onClick.AddListener(edit.Pressed_MoreTrophyButton);
            Button(edit.transform, "LessTrophyButton").onClick.AddListener(edit.Pressed_LessTrophyButton);
            Loading(edit.EditClanButtonLoading, edit.Pressed_EditClanButton);
            var badges = edit.SelectBadgePopup;
            Popup(badges);
            badges.Badges = Sprites("badge");
            for (int i = 0; i < badges.Badges.Length; i++)
            {
                int index = i;
                Button(badges.transform, "Badge " + i).onClick.AddListener(() => badges.Pressed_Badge(index));
            }

            var matches = Child(page.transform, "ClanChat").AddComponent<FriendlyMatchListManager>();
            matches.chatRoot = matches.contentPanel;
            matches.ballonManager = tab.gameObject.AddComponent<FriendlyMatchBallonManagerUi>();
            matches.friendlyMatchTopBalloon.gameObject.AddComponent<Button>().onClick.AddListener(matches.Pressed_SelectCurrentMatch);
            matches.friendlyMatchTopBalloon.gameObject.SetActive(false);
            matches.newFriendlyGameButton.onClick.AddListener(matches.Pressed_CreateNewFriendlyMatch);
            var create = matches.createNewFriendlyClanUi;
            Popup(create);
            Loading(create.CreateButtonLoading, create.Pressed_CreateButton);
            matches.friendlyMatchRecordPrefab = RecordTemplate(matches.transform);
        }

        /// <summary>
        /// A tap shows the loading, then runs the handler.
        /// </summary>
        private static void Loading(LoadingButtonView loading, UnityEngine.Events.UnityAction handler)
        {
            loading.Loading.SetActive(false);
            loading.button.onClick.AddListener(loading.ShowLoading);
            loading.button.onClick.AddListener(handler);
        }

        /// <summary>
        /// The friendly match entry that the list copies: six seats with three crowns each, and the
        /// join and leave buttons showing their loading and then calling the record, as the
        /// prefab's own calls do in each copy.
        /// </summary>
        private static GameObject RecordTemplate(Transform parent)
        {
            var template = Child(parent, "FriendlyMatchRecord");
            template.SetActive(false);
            var record = template.AddComponent<FriendlyMatchRecord>();
            record.playerRecordUis = Enumerable.Range(0, 6).Select(seat =>
            {
                var ui = Child(template.transform, "Seat " + seat).AddComponent<FriendlyPlayerRecordUi>();
                ui.Crown = Enumerable.Range(1, 3).Select(rank => Child(ui.transform, "Crown " + rank).AddComponent<Image>()).ToArray();
                return ui;
            }).ToArray();
            foreach (Button button in new[] { record.joinButton, record.leaveButton })
            {
                var loading = button.gameObject.AddComponent<LoadingButtonView>();
                loading.button = button;
                loading.Loading.SetActive(false);
            }
            template.AddComponent<RecordCalls>();
            return template;
        }

        /// <summary>
        /// A copy of the entry does not keep listeners added by code, so this connects each copy's
        /// join and leave buttons to its record, handing it the button's loading.
        /// </summary>
        private class RecordCalls : MonoBehaviour
        {
            private void Awake()
            {
                var record = GetComponent<FriendlyMatchRecord>();
                var join = record.joinButton.GetComponent<LoadingButtonView>();
                var leave = record.leaveButton.GetComponent<LoadingButtonView>();
                Loading(join, () => record.Pressed_JoinButton(join));
                Loading(leave, () => record.Pressed_LeaveButton(leave));
            }
        }
    }
}
