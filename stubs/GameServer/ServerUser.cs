// Stand-in for the game's server: one account, serialized with the field names of the client's User.
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace GameServer
{
    public class ServerUser
    {
        public ulong id;
        public string name = "";
        public string dice = "dice_1";
        public string ring = "ring_1";
        public string symbol = "symbol_1";
        public int colour4;
        public int colour6;
        public float avg_win_rank;
        public long vip;

        public int group_id;
        public int xp;
        public int dailytrophy;
        public int weeklytrophy;
        public int totaltrophy;
        public long spintime;
        public bool telegram_claimed;
        public bool instagram_claimed;
        public string language = "";
        public long promotiondate;
        public long lastlogindate;
        public string promotion_pack = "";
        public int tutorial_item;
        public int tutorial_step;
        public bool tutorial_finish;
        public int spinvideo;
        public int promote_clan;
        public int edit_name_count;
        public long in_game_chat;
        public long mute;
        public string phone_number = "";
        public string gmail_account = "";
        public int coin = 100;

        /// <summary>
        /// The sign-in token this account was made for.
        /// </summary>
        [JsonIgnore]
        public string AccountKey;

        /// <summary>
        /// Finished games played and won, in teams (of any group mode) and alone.
        /// </summary>
        [JsonIgnore]
        public int TwoVsTwoGames, TwoVsTwoWins, NoGroupGames, NoGroupWins;

        [JsonIgnore]
        public List<string> PushTokens = new List<string>();

        /// <summary>
        /// The shop items bought or being unlocked, by store id.
        /// </summary>
        [JsonIgnore]
        public Dictionary<string, ShopEndpoints.BankItem> Bank = new Dictionary<string, ShopEndpoints.BankItem>();

        /// <summary>
        /// Unix seconds from which the next ad reward may be claimed.
        /// </summary>
        [JsonIgnore]
        public long NextAdTime;

        private static readonly string[] BasicFields =
        {
            "id", "name", "dice", "ring", "symbol", "colour4", "colour6", "avg_win_rank", "vip"
        };

        public JObject ToJson()
        {
            return JObject.FromObject(this);
        }

        /// <summary>
        /// The first nine fields, as the client's UserProfileBasic has them.
        /// </summary>
        public JObject ToBasicJson()
        {
            JObject full = ToJson();
            var basic = new JObject();
            foreach (string field in BasicFields)
                basic[field] = full[field];
            return basic;
        }
    }
}
