using System.Collections.Generic;
using System.Linq;

namespace ArabicSupport
{
    /// <summary>
    /// Shapes one line of Arabic or Persian for a renderer that draws characters one by one from the
    /// left: each letter becomes its isolated, initial, medial or final presentation form (lam and
    /// alef one ligature), and the line is put in visual order, right to left, with runs of Latin
    /// letters and digits kept left to right.
    /// </summary>
    public static class ArabicFixerTool
    {
        public static bool showTashkeel = true;
        public static bool useHinduNumbers;

        private const char Dual = 'D', Right = 'R', None = 'U';

        /// <summary>
        /// Each letter's isolated form and how it joins: Dual to both sides, Right only to the letter
        /// before it, None to neither. The final, initial and medial forms follow the isolated one.
        /// </summary>
        private static readonly Dictionary<char, (char form, char joins)> Letters = new Dictionary<char, (char, char)>
        {
            ['\u0621'] = ('\uFE80', None), ['\u0622'] = ('\uFE81', Right), ['\u0623'] = ('\uFE83', Right),
            ['\u0624'] = ('\uFE85', Right), ['\u0625'] = ('\uFE87', Right), ['\u0626'] = ('\uFE89', Dual),
            ['\u0627'] = ('\uFE8D', Right), ['\u0628'] = ('\uFE8F', Dual), ['\u0629'] = ('\uFE93', Right),
            ['\u062A'] = ('\uFE95', Dual), ['\u062B'] = ('\uFE99', Dual), ['\u062C'] = ('\uFE9D', Dual),
            ['\u062D'] = ('\uFEA1', Dual), ['\u062E'] = ('\uFEA5', Dual), ['\u062F'] = ('\uFEA9', Right),
            ['\u0630'] = ('\uFEAB', Right), ['\u0631'] = ('\uFEAD', Right), ['\u0632'] = ('\uFEAF', Right),
            ['\u0633'] = ('\uFEB1', Dual), ['\u0634'] = ('\uFEB5', Dual), ['\u0635'] = ('\uFEB9', Dual),
            ['\u0636'] = ('\uFEBD', Dual), ['\u0637'] = ('\uFEC1', Dual), ['\u0638'] = ('\uFEC5', Dual),
            ['\u0639'] = ('\uFEC9', Dual), ['\u063A'] = ('\uFECD', Dual), ['\u0640'] = ('\u0640', Dual),
            ['\u0641'] = ('\uFED1', Dual), ['\u0642'] = ('\uFED5', Dual), ['\u0643'] = ('\uFED9', Dual),
            ['\u0644'] = ('\uFEDD', Dual), ['\u0645'] = ('\uFEE1', Dual), ['\u0646'] = ('\uFEE5', Dual),
            ['\u0647'] = ('\uFEE9', Dual), ['\u0648'] = ('\uFEED', Right), ['\u0649'] = ('\uFEEF', Right),
            ['\u064A'] = ('\uFEF1', Dual), ['\u067E'] = ('\uFB56', Dual), ['\u0686'] = ('\uFB7A', Dual),
            ['\u0698'] = ('\uFB8A', Right), ['\u06A9'] = ('\uFB8E', Dual), ['\u06AF'] = ('\uFB92', Dual),
            ['\u06CC'] = ('\uFBFC', Dual),
        };

        /// <summary>Lam followed by these alefs is one ligature, isolated or final.</summary>
        private static readonly Dictionary<char, char> LamAlef = new Dictionary<char, char>
        {
            ['\u0622'] = '\uFEF5', ['\u0623'] = '\uFEF7', ['\u0625'] = '\uFEF9', ['\u0627'] = '\uFEFB',
        };

        /// <summary>An isolated form already in the text is shaped as its letter.</summary>
        private static readonly Dictionary<char, char> LetterOfIsolated = Letters.Where(l => l.Key != '\u0640').ToDictionary(l => l.Value.form, l => l.Key);

        private static readonly Dictionary<char, char> Mirrored = new Dictionary<char, char>
        {
            ['('] = ')', [')'] = '(', ['['] = ']', [']'] = '[', ['{'] = '}', ['}'] = '{', ['<'] = '>', ['>'] = '<',
        };

        public static string FixLine(string line)
        {
            var chars = line.Select(c => LetterOfIsolated.TryGetValue(c, out char letter) ? letter : c).Where(c => showTashkeel || !IsTashkeel(c)).ToList();
            var clusters = new List<string>();
            for (int i = 0; i < chars.Count; i++)
            {
                char c = chars[i];
                if (IsTashkeel(c) && clusters.Count > 0)
                {
                    clusters[clusters.Count - 1] += c;
                    continue;
                }
                if (!Letters.TryGetValue(c, out var letter))
                {
                    clusters.Add((useHinduNumbers && c >= '0' && c <= '9' ? (char)(c - '0' + '\u0660') : c).ToString());
                    continue;
                }
                int previous = Neighbour(chars, i, -1);
                bool joinsPrevious = letter.joins != None && previous >= 0 && Letters.TryGetValue(chars[previous], out var before) && before.joins == Dual;
                int next = Neighbour(chars, i, 1);
                if (c == '\u0644' && next >= 0 && LamAlef.TryGetValue(chars[next], out char ligature))
                {
                    clusters.Add(((char)(ligature + (joinsPrevious ? 1 : 0))).ToString());
                    i = next;
                    continue;
                }
                bool joinsNext = letter.joins == Dual && next >= 0 && Letters.TryGetValue(chars[next], out var after) && after.joins != None;
                int form = joinsPrevious && joinsNext ? 3 : joinsNext ? 2 : joinsPrevious ? 1 : 0;
                clusters.Add((letter.form == '\u0640' ? c : (char)(letter.form + form)).ToString());
            }
            return string.Concat(VisualOrder(clusters));
        }

        /// <summary>
        /// Right to left: the clusters are reversed, then each run of Latin letters and digits (with
        /// the spaces and marks between them) is turned back; brackets outside such runs are mirrored.
        /// </summary>
        private static IEnumerable<string> VisualOrder(List<string> clusters)
        {
            var ltr = clusters.Select(IsLeftToRight).ToArray();
            for (int i = 0; i < clusters.Count; i++)
            {
                if (ltr[i] || !IsNeutral(clusters[i]))
                {
                    continue;
                }
                int before = i - 1, after = i + 1;
                while (before >= 0 && IsNeutral(clusters[before]) && !ltr[before])
                {
                    before--;
                }
                while (after < clusters.Count && IsNeutral(clusters[after]))
                {
                    after++;
                }
                ltr[i] = before >= 0 && after < clusters.Count && ltr[before] && ltr[after];
            }
            var result = new List<string>();
            for (int end = clusters.Count - 1; end >= 0; end--)
            {
                if (!ltr[end])
                {
                    result.Add(Mirrored.TryGetValue(clusters[end][0], out char mirror) ? mirror.ToString() : clusters[end]);
                    continue;
                }
                int start = end;
                while (start > 0 && ltr[start - 1])
                {
                    start--;
                }
                result.AddRange(clusters.GetRange(start, end - start + 1));
                end = start;
            }
            return result;
        }

        private static int Neighbour(List<char> chars, int i, int step)
        {
            for (i += step; i >= 0 && i < chars.Count; i += step)
            {
                if (!IsTashkeel(chars[i]))
                {
                    return i;
                }
            }
            return -1;
        }

        private static bool IsTashkeel(char c)
        {
            return (c >= '\u064B' && c <= '\u065F') || c == '\u0670';
        }

        private static bool IsArabic(char c)
        {
            return (c >= '\u0600' && c <= '\u06FF' && !char.IsDigit(c)) || (c >= '\uFB50' && c <= '\uFDFF') || (c >= '\uFE70' && c <= '\uFEFF');
        }

        private static bool IsLeftToRight(string cluster)
        {
            return char.IsLetterOrDigit(cluster[0]) && !IsArabic(cluster[0]);
        }

        private static bool IsNeutral(string cluster)
        {
            return !char.IsLetterOrDigit(cluster[0]);
        }
    }
}
