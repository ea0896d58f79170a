using System.Globalization;
using System.Linq;

namespace NumberExtension
{
    public static class StringDataExtension
    {
        public static string ToThousandFormatString(this long number)
        {
            return number.ToString("#,0", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// The digits of the text, e.g. "1,234" gives 1234; a text without digits gives 0.
        /// </summary>
        public static long ToLong(string text)
        {
            string digits = new string(text.Where(char.IsDigit).ToArray());
            return digits.Length == 0 ? 0 : long.Parse(digits);
        }
    }
}
