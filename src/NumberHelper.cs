public static class NumberHelper
{
    /// <summary>
    /// The number that the digits of a text make, in any script (a store's price reads "۱۰,۰۰۰ ریال").
    /// </summary>
    public static long GetNumbers(string text)
    {
        long number = 0;
        foreach (char c in text ?? "")
        {
            if (char.IsDigit(c))
            {
                number = number * 10 + (long)char.GetNumericValue(c);
            }
        }
        return number;
    }
}
