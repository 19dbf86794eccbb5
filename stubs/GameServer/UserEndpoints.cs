// Stand-in for the game's server: sign-in and the Users/* calls of start-up and the profile.
using System;
using Newtonsoft.Json.Linq;

namespace GameServer
{
    public class UserEndpoints
    {
        public const int AdReward = 50;
        public const long AdIntervalSeconds = 600;

        private readonly GameServerState state;

        public UserEndpoints(GameServerState state)
        {
            this.state = state;
        }

        public void Register(GameServerHost host)
        {
            host.Route("Authgoogles/mobileGoogleLogin", GoogleLogin, false);
            host.Route("mensch/Authgoogles/mobileGoogleLogin", GoogleLogin, false);
            host.Route("Users/getUserInfo", GetUserInfo, true);
            host.Route("Users/savePushToken", SavePushToken, true);
            host.Route("users/updateCustomInfo", UpdateCustomInfo, true);
            host.Route("Users/changeLanguage", ChangeLanguage, true);
            host.Route("Users/updateProfile", UpdateProfile, true);
            host.Route("users/userIdToNickName", UserIdToNickName, true);
            host.Route("Users/hasPromotion", HasPromotion, true);
            host.Route("Users/watchAds", WatchAds, true);
        }

        /// <summary>
        /// The id token is an opaque account key: the same text signs in the same account.
        /// </summary>
        private ServerReply GoogleLogin(ServerRequest request)
        {
            string token = request.Get("id_token");
            if (string.IsNullOrEmpty(token))
                return ServerReply.Error("id_token is missing");

            ServerUser user = state.FindOrCreateAccount(token);
            user.lastlogindate = request.Now;
            request.User = user;
            request.NewSessionId = state.OpenSession(user);
            return ServerReply.Ok(new JObject
            {
                ["cookie"] = GameServerState.SessionCookie + "=" + request.NewSessionId
            });
        }

        private ServerReply GetUserInfo(ServerRequest request)
        {
            JObject user = request.User.ToJson();
            if (request.Get("avgWinRank") != "True")
                user["avg_win_rank"] = 0f;
            return ServerReply.Ok(user);
        }

        private ServerReply SavePushToken(ServerRequest request)
        {
            string token = request.Get("token");
            if (string.IsNullOrEmpty(token))
                return ServerReply.Error("token is missing");
            if (!request.User.PushTokens.Contains(token))
                request.User.PushTokens.Add(token);
            return ServerReply.Ok();
        }

        private ServerReply UpdateCustomInfo(ServerRequest request)
        {
            int colour4;
            int colour6;
            if (!int.TryParse(request.Get("colour4"), out colour4) || !int.TryParse(request.Get("colour6"), out colour6))
                return ServerReply.Error("colour4 and colour6 must be numbers");

            ServerUser user = request.User;
            user.colour4 = colour4;
            user.colour6 = colour6;
            user.dice = NonEmptyOr(request.Get("dice"), user.dice);
            user.ring = NonEmptyOr(request.Get("ring"), user.ring);
            user.symbol = NonEmptyOr(request.Get("symbol"), user.symbol);
            return ServerReply.Ok();
        }

        private ServerReply ChangeLanguage(ServerRequest request)
        {
            string language = request.Get("language");
            if (string.IsNullOrEmpty(language))
                return ServerReply.Error("language is missing");
            request.User.language = language;
            return ServerReply.Ok();
        }

        private ServerReply UpdateProfile(ServerRequest request)
        {
            string name = (request.Get("name") ?? "").Trim();
            if (name.Length == 0)
                return ServerReply.Error("name is empty");
            request.User.name = name;
            request.User.edit_name_count++;
            return ServerReply.Ok();
        }

        /// <summary>
        /// Unknown or malformed ids are left out of the answer.
        /// </summary>
        private ServerReply UserIdToNickName(ServerRequest request)
        {
            var profiles = new JArray();
            foreach (string part in (request.Get("userIds") ?? "").Split(','))
            {
                ulong id;
                ServerUser user;
                if (ulong.TryParse(part.Trim(), out id) && (user = state.FindUser(id)) != null)
                    profiles.Add(user.ToBasicJson());
            }
            return ServerReply.Ok(profiles);
        }

        /// <summary>
        /// The user's promotion pack as a shop item; with none, success with no item.
        /// </summary>
        private ServerReply HasPromotion(ServerRequest request)
        {
            if (string.IsNullOrEmpty(request.User.promotion_pack))
                return ServerReply.Ok();
            return ServerReply.Ok(new JObject { ["storeid"] = request.User.promotion_pack });
        }

        /// <summary>
        /// canWatch=True claims the reward for a watched ad, once per interval; anything else
        /// only asks when the next reward is due.
        /// </summary>
        private ServerReply WatchAds(ServerRequest request)
        {
            ServerUser user = request.User;
            int reward = 0;
            if (request.Get("canWatch") == "True")
            {
                if (request.Now < user.NextAdTime)
                    return ServerReply.Error("no ad reward before nextTime", AdData(user.NextAdTime, 0));
                reward = AdReward;
                user.coin += reward;
                user.NextAdTime = request.Now + AdIntervalSeconds;
            }
            return ServerReply.Ok(AdData(Math.Max(user.NextAdTime, request.Now), reward));
        }

        private static JObject AdData(long nextTime, int coin)
        {
            return new JObject { ["nextTime"] = nextTime, ["coin"] = coin };
        }

        private static string NonEmptyOr(string value, string fallback)
        {
            return string.IsNullOrEmpty(value) ? fallback : value;
        }
    }
}
