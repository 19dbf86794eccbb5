// Stand-in for the game's server: the design data (shop, spinner, tables, past winners) and the remote settings.
using System.Linq;
using Newtonsoft.Json.Linq;

namespace GameServer
{
    public class DesignDataEndpoints
    {
        /// <summary>
        /// Entrance fee by table type: Beginner, Intermediate, Professional, Friendly.
        /// </summary>
        public static readonly int[] TableFees = { 50, 100, 200, 0 };

        private static readonly string[] GroupModes = { "NoGroup", "TwoVsTwo", "TwoVsTwoVsTwo", "ThreeVsThree" };
        private static readonly string[] BoardTypes = { "Players4Classic", "Players6Classic", "Players4Ludo", "Players6Ludo" };
        private static readonly int[] GroupCounts = { 0, 2, 3, 2 };

        private readonly GameServerState state;

        public DesignDataEndpoints(GameServerState state)
        {
            this.state = state;
        }

        public void Register(GameServerHost host)
        {
            host.Route("Servers/remoteConfigValues", request => ServerReply.Ok(JObject.FromObject(state.RemoteConfig)), false);
            host.Route("Servers/tableInfo", TableInfo, false);
            host.Route("Shops/itemList", ShopItems, false);
            host.Route("Shops/itemsRemoteConfigs", request => ServerReply.Ok(new JObject()), false);
            host.Route("Spinners/designData", request => ServerReply.Ok(new JObject()), false);
            host.Route("Leaderboards/pastWinners", request => ServerReply.Ok(new JObject()), false);
        }

        /// <summary>
        /// The coins of a place: of n places, the first wins twice the fee, down to nothing for the
        /// last; the trophies grow with the table.
        /// </summary>
        public static int AwardCoin(int tableType, int places, int place)
        {
            return TableFees[tableType] * 2 * (places - place) / (places - 1);
        }

        public static int AwardTrophy(int tableType, int places, int place)
        {
            return (places - place) * 5 * (tableType + 1);
        }

        private ServerReply TableInfo(ServerRequest request)
        {
            var entrance = new JArray();
            var award = new JArray();
            for (int table = 0; table < TableFees.Length; table++)
            {
                entrance.Add(new JObject { ["table_type"] = table, ["coin"] = TableFees[table] });
                for (int group = 0; group < GroupModes.Length; group++)
                    for (int board = 0; board < BoardTypes.Length; board++)
                    {
                        int seats = board % 2 == 0 ? 4 : 6;
                        int places = group == 0 ? seats : GroupCounts[group];
                        for (int place = 1; place <= places; place++)
                            award.Add(new JObject
                            {
                                ["group_mode"] = GroupModes[group],
                                ["board_type"] = BoardTypes[board],
                                ["table_type"] = table,
                                ["place"] = place,
                                ["coin"] = AwardCoin(table, places, place),
                                ["trophy"] = AwardTrophy(table, places, place)
                            });
                    }
            }
            return ServerReply.Ok(new JObject { ["entrance"] = entrance, ["award"] = award });
        }

        /// <summary>
        /// Type, store id, currency, price (coins, videos for a video item, or the level that
        /// unlocks a level item).
        /// </summary>
        public static readonly string[][] ShopList =
        {
            new[] { "Dice", "dice_1", "Coin", "0" }, new[] { "Dice", "dice_2", "Coin", "200" },
            new[] { "Ring", "ring_1", "Coin", "0" }, new[] { "Ring", "ring_2", "Video", "3" },
            new[] { "Symbol", "symbol_1", "Coin", "0" }, new[] { "Symbol", "symbol_2", "Vip", "0" },
            new[] { "Dice", "dice_3", "Coin", "0" }, new[] { "Ring", "ring_3", "Coin", "80" },
            new[] { "Sentence", "chat_category_basic", "Coin", "0" }, new[] { "Sentence", "chat_category_fun", "Coin", "60" },
            new[] { "Emoji", "emoji_smile", "Coin", "0" }, new[] { "Emoji", "emoji_wink", "Level", "3" }, new[] { "Emoji", "emoji_cool", "Coin", "40" },
            new[] { "Gift", "gift_rose", "Coin", "10" }, new[] { "Gift", "gift_cake", "Coin", "25" },
            new[] { "Chat", "in_game_chat", "Coin", "30" }
        };

        private ServerReply ShopItems(ServerRequest request)
        {
            return ServerReply.Ok(new JArray(ShopList.Select((item, i) => new JObject
            {
                ["id"] = i + 1,
                ["itemtype"] = item[0],
                ["itemname"] = item[1],
                ["storeid"] = item[1],
                ["storename"] = "inapp",
                ["currency"] = item[2],
                ["price"] = int.Parse(item[3]),
                ["priceafterdiscount"] = int.Parse(item[3]),
                ["sort"] = i
            })));
        }
    }
}
