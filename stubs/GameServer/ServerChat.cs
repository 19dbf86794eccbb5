// Stand-in for the game's server: the chat of a seat as the server runs it; a gift costs its sender coins and free text needs the bought chat or VIP.
using System;
using System.Linq;
using Mirror;

namespace GameServer
{
    public class ServerChat : InGameChat
    {
        /// <summary>
        /// The seats of the match, which a gift to every seat is paid for.
        /// </summary>
        public int Seats;

        private static GameServerState State => (NetworkManager.singleton as MatchService).State;

        private ServerUser Sender => State.FindUser(GetComponent<NetworkPlayer>().PlayerDataObject.id);

        protected override void RelayChat(InGameChatMessage chatMessage)
        {
            if (chatMessage.type == InGameChatMessage.MessageType.Gift)
            {
                string[] gift = DesignDataEndpoints.ShopList.FirstOrDefault(i => i[0] == "Gift" && i[1] == chatMessage.message);
                lock (State)
                {
                    ServerUser user = Sender;
                    int cost = gift == null ? 0 : int.Parse(gift[3]) * (chatMessage.ReceiverIndex < 0 ? Seats : 1);
                    if (gift == null || user == null || user.coin < cost)
                        return;
                    user.coin -= cost;
                }
            }
            base.RelayChat(chatMessage);
        }

        protected override void RelayUnrestrictedChat(InGameUnrestrictedChatMessage chatMessage)
        {
            bool allowed;
            lock (State)
            {
                ServerUser user = Sender;
                allowed = user != null && (ShopEndpoints.Owned(user, "in_game_chat") || user.vip > DateTimeOffset.UtcNow.ToUnixTimeSeconds());
            }
            if (allowed)
                base.RelayUnrestrictedChat(chatMessage);
        }
    }
}
