/*
 * Parses numbers, booleans, lists and vectors from config text. Numbers are read with the
 * invariant culture, so the result does not depend on the device's locale.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

namespace Ixberex
{
    /// <summary>
    /// Conversions of config text. Number lists skip empty entries; string lists keep them.
    /// </summary>
    public static class Helper
    {
        public static bool String2Bool(string value)
        {
            int number;
            // Any integer text is read as a number, so "0" is false and "2" is true. Other text
            // goes to bool.Parse, which accepts "true" and "false" in any case and throws on
            // anything else.
            if (int.TryParse(value, out number))
            {
                return number != 0;
            }
            return bool.Parse(value);
        }

        public static float String2Float(string value)
        {
            // With the invariant culture, "1.5" always parses with a dot as the decimal mark.
            return float.Parse(value, CultureInfo.InvariantCulture);
        }

        public static int[] String2IntArray(string value, string split)
        {
            return String2ListInt(value, split).ToArray();
        }

        public static List<int> String2ListInt(string value, string split)
        {
            List<int> list = new List<int>();
            // Empty entries are dropped, so "1,,2," gives [1, 2]; an entry of only spaces is not
            // empty, trims to "", and makes int.Parse throw.
            foreach (string item in value.Split(new string[] { split }, StringSplitOptions.RemoveEmptyEntries))
            {
                list.Add(int.Parse(item.Trim()));
            }
            return list;
        }

        /// <summary>
        /// Splits on "," unless told otherwise: "1,icon,name,1" gives four entries.
        /// </summary>
        public static List<string> String2ListString(this string value, string split = ",")
        {
            // Empty entries are kept: "a,,b" gives three entries and "" gives one empty string.
            return new List<string>(value.Split(new string[] { split }, StringSplitOptions.None));
        }

        /// <summary>
        /// "x|y|z", for example "0|-120|0".
        /// </summary>
        public static Vector3 String2Vector3(string value)
        {
            // With fewer than three parts an index exception is thrown; parts after the third are
            // ignored.
            string[] v = value.Split('|');
            return new Vector3(String2Float(v[0]), String2Float(v[1]), String2Float(v[2]));
        }
    }
}
