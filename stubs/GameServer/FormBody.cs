// Stand-in for the game's server: reads the client's unescaped k=v&k=v bodies.
using System;
using System.Collections.Generic;

namespace GameServer
{
    public static class FormBody
    {
        /// <summary>
        /// Splits on '&' and then on the first '='; the last of repeated keys wins. Values are
        /// percent-decoded where they hold valid escapes and kept as sent otherwise; '+' stays '+'
        /// because the client sends raw text.
        /// </summary>
        public static Dictionary<string, string> Parse(string body)
        {
            var fields = new Dictionary<string, string>(StringComparer.Ordinal);
            if (string.IsNullOrEmpty(body))
                return fields;

            foreach (string pair in body.Split('&'))
            {
                if (pair.Length == 0)
                    continue;
                int eq = pair.IndexOf('=');
                string key = eq < 0 ? pair : pair.Substring(0, eq);
                string value = eq < 0 ? "" : pair.Substring(eq + 1);
                fields[Unescape(key)] = Unescape(value);
            }
            return fields;
        }

        private static string Unescape(string text)
        {
            try
            {
                return Uri.UnescapeDataString(text);
            }
            catch (Exception)
            {
                return text;
            }
        }
    }
}
