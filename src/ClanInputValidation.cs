using System.Text;
using System.Text.RegularExpressions;

/// <summary>
/// The rules a clan's name and description keep before they are sent.
/// </summary>
public static class ClanInputValidation
{
    public const int MinNameLength = 3;
    public const int MaxNameLength = 20;
    public const int MaxDescriptionLength = 150;

    public static bool IsClanNameValid(string name)
    {
        return name.Length >= MinNameLength && name.Length <= MaxNameLength;
    }

    public static bool IsClanDescriptionValid(string description)
    {
        return description.Length <= MaxDescriptionLength;
    }

    /// <summary>
    /// Seven or more digits in a row, spaces and dashes between them allowed, are taken for a phone
    /// number. Give it Latin digits (ConvertNumericChars).
    /// </summary>
    public static bool IsNotContainingPhoneNumber(string text)
    {
        return !Regex.IsMatch(text, @"[0-9]([ -]?[0-9]){6,}");
    }

    /// <summary>
    /// Persian and Arabic digits become Latin ones, e.g. "۰۹۱۲" gives "0912".
    /// </summary>
    public static string ConvertNumericChars(string text)
    {
        var result = new StringBuilder(text.Length);
        foreach (char c in text)
        {
            result.Append(char.IsDigit(c) ? (char)('0' + (int)char.GetNumericValue(c)) : c);
        }
        return result.ToString();
    }
}
