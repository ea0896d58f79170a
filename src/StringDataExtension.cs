/*
 * Converts between long values and their display text.
 */
using System.Globalization;
using System.Linq;

namespace NumberExtension
{
    public static class StringDataExtension
    {
        public static string ToThousandFormatString(this long number)
        {
            // Groups digits by three with commas whatever the device culture, so 1234567 gives
            // "1,234,567".
            return number.ToString("#,0", CultureInfo.InvariantCulture);
        }

        public static long ToLong(string text)
        {
            // Keeps only digit characters, so "1,234 coins" parses as 1234, text with no digits
            // gives 0, and more digits than a long holds makes long.Parse throw.
            string digits = new string(text.Where(char.IsDigit).ToArray());
            return digits.Length == 0 ? 0 : long.Parse(digits);
        }
    }
}
