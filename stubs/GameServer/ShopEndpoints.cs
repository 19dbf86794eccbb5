// Stand-in for the game's server: the user's bank of shop items and buying them with coins or watched videos.
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace GameServer
{
    public class ShopEndpoints
    {
        /// <summary>
        /// One item in a user's bank: state 1 is owned; a video item is state 0 while its watched
        /// videos are fewer than its price.
        /// </summary>
        public class BankItem
        {
            public string item_store_id;
            public int state;
            public int watch_video;
        }

        public void Register(GameServerHost host)
        {
            host.Route("Shops/bankItems", request => ServerReply.Ok(Bank(request.User)), true);
            host.Route("Shops/buyItems", BuyItems, true);
        }

        private static JObject Bank(ServerUser user)
        {
            return new JObject { ["bankItems"] = JArray.FromObject(user.Bank.Values) };
        }

        /// <summary>
        /// storeIds= is a comma list. Coin items are paid together or not at all; a video item
        /// counts one watched video per call and is owned when the count reaches its price; VIP and
        /// unknown items are refused. The free-text chat is free while the user's in_game_chat is 0.
        /// </summary>
        private ServerReply BuyItems(ServerRequest request)
        {
            ServerUser user = request.User;
            var items = new List<string[]>();
            foreach (string id in (request.Get("storeIds") ?? "").Split(',').Where(id => id.Length > 0))
            {
                string[] item = DesignDataEndpoints.ShopList.FirstOrDefault(i => i[1] == id);
                if (item == null || item[2] == "Vip")
                    return ServerReply.Error("item cannot be bought: " + id);
                items.Add(item);
            }
            if (items.Count == 0)
                return ServerReply.Error("no item to buy");

            int cost = items.Where(i => i[2] == "Coin" && !Owned(user, i[1]) && !(i[1] == "in_game_chat" && user.in_game_chat == 0)).Sum(i => int.Parse(i[3]));
            if (cost > user.coin)
                return ServerReply.Error("not enough coins");
            user.coin -= cost;
            if (items.Any(i => i[1] == "in_game_chat"))
                user.in_game_chat = 1;

            foreach (string[] item in items)
            {
                BankItem bank;
                if (!user.Bank.TryGetValue(item[1], out bank))
                    user.Bank[item[1]] = bank = new BankItem { item_store_id = item[1] };
                if (item[2] == "Video" && bank.state == 0)
                    bank.watch_video++;
                if (item[2] == "Coin" || bank.watch_video >= int.Parse(item[3]))
                    bank.state = 1;
            }
            return ServerReply.Ok(Bank(user));
        }

        public static bool Owned(ServerUser user, string storeId)
        {
            BankItem bank;
            return user.Bank.TryGetValue(storeId, out bank) && bank.state == 1;
        }
    }
}
