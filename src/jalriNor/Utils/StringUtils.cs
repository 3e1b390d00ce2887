/*
 * Static helpers that filter, test and reformat strings and numbers for display. They strip
 * characters with regular expressions, scan characters to classify text, and format clocks,
 * countdowns, sizes, percentages and colors. The methods stand alone, except that the float and
 * countdown overloads round and then forward to the int formatters.
 */
using UnityEngine;
using System;
using System.Text.RegularExpressions;

namespace jalriNor.Utils
{
    public class StringUtils
    {
        public static string OnlyLetter(string str)
        {
            return Regex.Replace(str, "[^a-zA-Z]", "");
        }

        public static int OnlyInteger(string str)
        {
            // Keeps digits only, so '-12a3' becomes '123' and the sign is lost. A string with no
            // digits leaves empty text, which int.Parse rejects.
            string result = Regex.Replace(str, "[^0-9]", "");
            return int.Parse(result);
        }

        public static bool IsInteger(string str)
        {
            // Digits and '-' pass in any position. An empty string has no failing character, so it
            // returns true.
            foreach (char c in str)
            {
                if ((c < '0' || c > '9') && c != '-')
                {
                    return false;
                }
            }
            return true;
        }

        public static bool IsBool(string str)
        {
            return string.IsNullOrEmpty(str) ? false : (str.ToLower().Equals("true") || str.ToLower().Equals("false"));
        }

        public static bool ContainsLetter(string str)
        {
            // Any character other than a digit, '.' or '-' counts. For example, '1.5' gives false,
            // '1e5' gives true, and an empty string gives false.
            foreach (char c in str)
            {
                if ((c < '0' || c > '9') && c != '.' && c != '-')
                {
                    return true;
                }
            }
            return false;
        }

        public static string FloatStrToIntStr(string str)
        {
            if (string.IsNullOrEmpty(str))
            {
                return str;
            }
            int dotIndex = str.IndexOf(".");
            if (dotIndex < 0)
            {
                return str;
            }
            // Cuts at the first '.' without rounding, so '3.9' gives '3' and '-0.5' gives '-0'.
            return str.Substring(0, dotIndex);
        }

        public static string Name(string str)
        {
            // Drops one non-alphanumeric character that sits just before a final whitespace
            // character, then trims. For example, 'Bob! ' gives 'Bob'.
            return Regex.Replace(str, @"[^a-zA-Z0-9]\s$", "").Trim();
        }

        public static bool IsChinese(string str)
        {
            string regexStr = "[\\u4e00-\\u9fa5]";
            return Regex.IsMatch(str, regexStr);
        }

        public static string ToMinutes(float time)
        {
            // Convert.ToInt32 rounds to nearest with ties to even, so 59.5 becomes 60 and shows
            // '01:00'.
            return ToMinutes(Convert.ToInt32(time));
        }

        public static string ToMinutesCountDown(float totalTime, float time)
        {
            // For example, totalTime 90 and time 15.4 leave 74.6, which rounds to 75 and shows
            // '01:15'.
            return ToMinutes(Convert.ToInt32(totalTime - time));
        }

        public static string ToSecondsCountDown(float totalTime, float time)
        {
            return ToSeconds(Convert.ToInt32(totalTime - time));
        }

        public static string ToMinutes(int time)
        {
            // Only the Minutes and Seconds parts are shown, so hours wrap: 3725 seconds (1h 2m 5s)
            // gives '02:05'.
            TimeSpan ts = new TimeSpan(0, 0, time);
            return (ts.Minutes >= 10
                ? ts.Minutes.ToString()
                : "0" + ts.Minutes.ToString())
                + ":" +
                (ts.Seconds >= 10
                ? ts.Seconds.ToString()
                : "0" + ts.Seconds.ToString());
        }

        public static string ToSeconds(int time)
        {
            return time < 10 ? ("0" + time.ToString()) : time.ToString();
        }

        public static string ToCountDown(long endTime, long now)
        {
            if (now >= endTime)
            {
                return "00:00:00";
            }

            // Both times are in milliseconds. For example, 90,000,000 ms is 25 hours, so it gives
            // '1d 1h'.
            TimeSpan ts = TimeSpan.FromMilliseconds(endTime - now);

            if (ts.Days > 0)
            {
                return string.Format("{0}d {1}h", ts.Days, ts.Hours);
            }
            else
            {
                // Rebuilding from hours, minutes and seconds drops the milliseconds. So 3,723,500
                // ms prints as '01:02:03'.
                ts = new TimeSpan(ts.Hours, ts.Minutes, ts.Seconds);
                return ts.ToString();
            }
        }

        public static string ToPercent(float percent)
        {
            return string.Format("{0:P1}", percent);
        }

        public static Color ToColor(string colorStr)
        {
            try
            {
                // Expects 'r,g,b' with parts from 0 to 255; for example, '255,128,0' gives roughly
                // (1, 0.502, 0, 1). A wrong part count, null or a parse error returns white.
                string[] colors = colorStr.Split(new char[] { ',' });

                if (colors.Length == 3)
                {
                    return new Color()
                    {
                        r = (Convert.ToSingle(colors[0]) / 255),
                        g = (Convert.ToSingle(colors[1]) / 255),
                        b = (Convert.ToSingle(colors[2]) / 255),
                        a = 1
                    };
                }
            }
            catch (Exception)
            {
            }

            return Color.white;
        }

        public static string ToHours(double minutes)
        {
            // Prints whole hours, then leftover whole minutes without padding, so 125.7 gives
            // '2:5'.
            return (int)(minutes / 60) + ":" + ((int)minutes) % 60;
        }

        /// <summary>
        /// Bytes to kb
        /// </summary>
        public static string ToKB(long byteCount)
        {
            return (byteCount * 1.0f / 1024).ToString("0.0") + "KB";
        }

        public static string ToMB(long byteCount)
        {
            return (byteCount * 1.0f / (1024 * 1024)).ToString("0.0") + "MB";
        }

        public static string ToSize(long byteCount)
        {
            // Switches to MB at exactly 1,048,576 bytes. Below that, 1,000,000 bytes shows
            // '976.6KB'.
            if (byteCount >= 1024 * 1024)
            {
                return ToMB(byteCount);
            }
            else
            {
                return ToKB(byteCount);
            }
        }

        /// <summary>
        /// Covert decimal value to string which have ","
        /// </summary>
        /// <param name="value">Value.</param>
        public static string AddComma(int value)
        {
            // Groups thousands by the current culture, so 1234567 gives '1,234,567' under an
            // English culture.
            return decimal.Parse(value.ToString()).ToString("#,##0");
        }
    }
}
