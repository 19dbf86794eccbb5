// Stand-in for the game's server: the ads agency calls, which need no session and answer without the envelope.
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Newtonsoft.Json.Linq;

namespace GameServer
{
    public class AdsAgency
    {
        /// <summary>
        /// The ad providers by name, with their priority (highest first) and whether they are used.
        /// </summary>
        public readonly Dictionary<string, (int priority, bool enable)> Providers = new Dictionary<string, (int, bool)>
        {
            ["Lorlevan"] = (3, true),
            ["UnityAds"] = (2, true),
            ["CrossPromotion"] = (1, true)
        };

        /// <summary>
        /// With probability P a request for zone PName goes to another zone.
        /// </summary>
        public float P;
        public string PName = "";

        /// <summary>
        /// Seconds the client waits for the providers' availability.
        /// </summary>
        public float Timeout = 10;

        /// <summary>
        /// Whether the game has a promotion video to show; it is a blank placeholder.
        /// </summary>
        public bool PromotionVideo = true;
        public string PromotionLink = "https://store.example/promoted-game";
    }

    public class AdsEndpoints
    {
        private readonly AdsAgency ads;
        private readonly GameServerHost host;

        public AdsEndpoints(AdsAgency ads, GameServerHost host)
        {
            this.ads = ads;
            this.host = host;
        }

        public void Register()
        {
            host.Route("Users/adsAgency", AdsConfig, false);
            host.Route("Users/crossPromotion", CrossPromotion, false);
            host.Route("Users/crossPromotionVideo", request => ServerReply.Bytes(new byte[16]), false);
        }

        private ServerReply AdsConfig(ServerRequest request)
        {
            return Json(new JObject
            {
                ["ads"] = new JArray(ads.Providers.Select(p => new JObject
                {
                    ["name"] = p.Key,
                    ["priority"] = p.Value.priority,
                    ["enable"] = p.Value.enable
                })),
                ["p"] = ads.P,
                ["pName"] = ads.PName,
                ["timeout"] = ads.Timeout
            });
        }

        private ServerReply CrossPromotion(ServerRequest request)
        {
            if (!ads.PromotionVideo)
                return Json(new JObject());
            return Json(new JObject
            {
                ["video"] = host.BaseUrl + "Users/crossPromotionVideo",
                ["link"] = ads.PromotionLink
            });
        }

        private static ServerReply Json(JObject json)
        {
            return ServerReply.Bytes(Encoding.UTF8.GetBytes(json.ToString(Newtonsoft.Json.Formatting.None)));
        }
    }
}
