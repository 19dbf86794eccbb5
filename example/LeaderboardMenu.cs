using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// The main menu's leaderboards: a list for each player leaderboard and one for clans, each
    /// hidden until its tab shows it, and the public profile and clan info popups they open.
    /// </summary>
    public static class LeaderboardMenu
    {
        public static void Build(Transform canvas)
        {
            GameScene.Child(canvas, "VipManager").AddComponent<VipManager>();

            var profile = Hidden(canvas, "PublicProfilePopup").AddComponent<PublicProfilePopupUI>();
            GameScene.Popup(profile);
            profile.ReportNameButton.AddComponent<Button>().onClick.AddListener(profile.Pressed_ReportName);
            profile.RequestFriendButton.AddComponent<Button>().onClick.AddListener(profile.Pressed_FriendRequest);
            profile.ClanRecordUi.gameObject.AddComponent<Button>().onClick.AddListener(profile.ClanRecordUi.Pressed_OnClanRecord);
            var clanInfo = profile.clanInfoPopupRefrence;
            GameScene.Popup(clanInfo);
            clanInfo.transform.SetParent(canvas, false);

            foreach (LeaderBoardType type in new[] { LeaderBoardType.Overall, LeaderBoardType.Weekly, LeaderBoardType.Daily })
            {
                var players = Hidden(canvas, type + "Leaderboard").AddComponent<PlayerLeaderboardScroll>();
                players.Type = type;
                Object.Destroy(players.PublicProfilePopup.gameObject);
                players.PublicProfilePopup = profile;
                var row = RowTemplate(players).AddComponent<PlayerRecordUi>();
                row._rectTransform = (RectTransform)row.transform;
                row.UserBgs = Medals();
            }

            var clans = Hidden(canvas, "ClanLeaderboard").AddComponent<ClanLeaderboardScroll>();
            Object.Destroy(clans.ClanInfoPopup.gameObject);
            clans.ClanInfoPopup = clanInfo;
            RowTemplate(clans).AddComponent<LeaderboardClanRecordUi>().UserMedals = Medals();
        }

        private static GameObject Hidden(Transform canvas, string name)
        {
            GameObject go = GameScene.Child(canvas, name);
            go.SetActive(false);
            return go;
        }

        /// <summary>
        /// The row the list copies: the object the scene gave the list's item prefab field.
        /// </summary>
        private static GameObject RowTemplate(DynamicScroll scroll)
        {
            return scroll.transform.Find("_itemPrefab").gameObject;
        }

        private static Sprite[] Medals()
        {
            return Enumerable.Range(1, 3).Select(i => new Sprite { name = "Medal " + i }).ToArray();
        }
    }
}
