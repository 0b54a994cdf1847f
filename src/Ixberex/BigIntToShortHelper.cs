namespace Ixberex
{
    /// <summary>
    /// Short text of a big number: 999, 12.3K, 4.5M, 1.2B, 3T, then aa, ab ... zz for each further
    /// thousand. The tenth is cut, not rounded, and left out when it is 0.
    /// </summary>
    public static class BigIntToShortHelper
    {
        public enum ShortType
        {
            ShortLine,
        }

        private static readonly string[] s_Units = { "", "K", "M", "B", "T" };
        private const int LETTER_UNIT_COUNT = 26 * 26;

        public static string BigToShortString(BigInteger value, string suffix = "", ShortType type = ShortType.ShortLine)
        {
            string digits = value.ToString();
            string sign = "";
            if (digits.StartsWith("-"))
            {
                sign = "-";
                digits = digits.Substring(1);
            }
            int group = System.Math.Min((digits.Length - 1) / 3, s_Units.Length - 1 + LETTER_UNIT_COUNT);
            if (group == 0)
            {
                return sign + digits + suffix;
            }
            int intLength = digits.Length - group * 3;
            string text = digits.Substring(0, intLength);
            if (digits[intLength] != '0')
            {
                text += "." + digits[intLength];
            }
            return sign + text + GetUnit(group) + suffix;
        }

        private static string GetUnit(int group)
        {
            if (group < s_Units.Length)
            {
                return s_Units[group];
            }
            int index = group - s_Units.Length;
            return string.Concat((char)('a' + index / 26), (char)('a' + index % 26));
        }
    }
}
