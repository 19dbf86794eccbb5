/*
 * Reshapes text line by line through ArabicFixerTool.FixLine, and can leave words in cased scripts
 * such as Latin untouched. The three-argument Fix stores its two options in static ArabicFixerTool
 * fields, makes every line break Environment.NewLine, fixes each line and rejoins the lines. The
 * other overloads all end there with tashkeel off and Hindu numbers on. When rtl is false, the rtl
 * overload splits on spaces and sends only runs of uncased words through Fix.
 */
using System;

namespace ArabicSupport
{
    public class ArabicFixer
    {
        public static string Fix(string str)
        {
            return Fix(str, false, true);
        }

        public static string Fix(string str, bool rtl)
        {
            if (rtl)
                return Fix(str);

            var lines = str.Split(' ');
            var result = "";
            var arLine = "";
            foreach (var line in lines)
            {
                // A word counts as cased when its middle character, after ToLower, is a lowercase
                // letter. For "hello", index 2 is 'l', so the word is passed through as is. An
                // Arabic word has no case, so it joins arLine, and so does an empty piece left by
                // a double space.
                if (line.Length > 0 && char.IsLower(line.ToLower()[line.Length / 2]))
                {
                    // Pending uncased words are fixed and appended before this cased word, so the
                    // words keep their order.
                    result += Fix(arLine) + line + " ";
                    arLine = "";
                }
                else
                {
                    arLine += line + " ";
                }
            }

            if (arLine != "")
                result += Fix(arLine);
            return result;
        }

        public static string Fix(string str, bool showTashkeel, bool useHinduNumbers)
        {
            // These are static fields, so the options stay set for later calls as well.
            ArabicFixerTool.showTashkeel = showTashkeel;
            ArabicFixerTool.useHinduNumbers = useHinduNumbers;
            // On Windows, "a\r\nb\nc" first becomes "a\nb\nc" and then "a\r\nb\r\nc", so existing
            // pairs are not doubled.
            if (str.Contains("\n"))
                str = str.Replace(Environment.NewLine, "\n").Replace("\n", Environment.NewLine);
            if (!str.Contains(Environment.NewLine))
                return ArabicFixerTool.FixLine(str);
            string[] separators = {Environment.NewLine};
            var lines = str.Split(separators, StringSplitOptions.None);
            if (lines.Length == 0)
                return ArabicFixerTool.FixLine(str);
            if (lines.Length == 1)
                return ArabicFixerTool.FixLine(str);
            str = ArabicFixerTool.FixLine(lines[0]);
            var index = 1;
            if (lines.Length > 1)
                for (; index < lines.Length; ++index)
                    str = str + Environment.NewLine + ArabicFixerTool.FixLine(lines[index]);
            return str;
        }
    }
}
