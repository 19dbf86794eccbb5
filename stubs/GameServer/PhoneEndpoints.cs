// Stand-in for the game's server: a player's phone number, confirmed by a code it texts to that number.
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
    public class PhoneEndpoints
    {
        private readonly Random random = new Random();
        private readonly Dictionary<ulong, (string phone, string code)> pending = new Dictionary<ulong, (string, string)>();

        /// <summary>
        /// The texts the server sent, as the phone would receive them: number and code.
        /// </summary>
        public readonly List<(string phone, string code)> Texts = new List<(string, string)>();

        public void Register(GameServerHost host)
        {
            host.Route("Users/sendVerificationCode", SendVerificationCode, true);
            host.Route("Users/verifyPhoneNumber", VerifyPhoneNumber, true);
        }

        private ServerReply SendVerificationCode(ServerRequest request)
        {
            string phone = request.Get("phone") ?? "";
            if (phone.Length < 10 || !phone.All(char.IsDigit))
                return ServerReply.Error("phone number is not valid");

            string code = random.Next(10000, 100000).ToString();
            lock (Texts)
            {
                pending[request.User.id] = (phone, code);
                Texts.Add((phone, code));
            }
            return ServerReply.Ok();
        }

        /// <summary>
        /// The code must be the last one texted to that number for this user; it is used once.
        /// </summary>
        private ServerReply VerifyPhoneNumber(ServerRequest request)
        {
            (string phone, string code) sent;
            lock (Texts)
            {
                if (!pending.TryGetValue(request.User.id, out sent) || sent.phone != request.Get("phone") || sent.code != request.Get("code"))
                    return ServerReply.Error("wrong code");
                pending.Remove(request.User.id);
            }
            request.User.phone_number = sent.phone;
            return ServerReply.Ok();
        }
    }
}
