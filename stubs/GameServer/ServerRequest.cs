// Stand-in for the game's server: one API call as a handler sees it.
using System.Collections.Generic;

namespace GameServer
{
    public class ServerRequest
    {
        public Dictionary<string, string> Form;

        /// <summary>
        /// The session's user, or null. Sign-in sets it, so the answer carries the new user.
        /// </summary>
        public ServerUser User;

        /// <summary>
        /// A session id to hand out with Set-Cookie, set by sign-in.
        /// </summary>
        public string NewSessionId;

        public long Now;

        public string Get(string key)
        {
            string value;
            return Form.TryGetValue(key, out value) ? value : null;
        }
    }
}
