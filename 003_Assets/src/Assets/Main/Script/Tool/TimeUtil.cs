/*
 * Turns millisecond durations and timestamps into display text and offers small string and regex
 * helpers. The duration formatters build on the same unit constants, and count_time_day falls back
 * to count_time when less than a day is left. All the methods are static and keep no state.
 */
using System;
using System.Globalization;
using System.Text.RegularExpressions;

namespace SHOOTER
{
    /// <summary>
    /// 时间和文本工具. 时间都是毫秒.
    /// </summary>
    public static class TimeUtil
    {
        /// <summary>
        /// Every unit is in milliseconds: 1000 per second and 86,400,000 per day.
        /// </summary>
        private const ulong SECOND = 1000;
        private const ulong MINUTE = 60 * SECOND;
        private const ulong HOUR = 60 * MINUTE;
        private const ulong DAY = 24 * HOUR;

        /// <summary>
        /// 剩余时间 "时:分:秒"(小时可超过 24).
        /// </summary>
        public static string count_time(ulong time)
        {
            ulong s = time / SECOND;
            // Hours do not wrap at 24. Example: 3,725,000 ms gives 3725 s and "01:02:05", and
            // 90,000,000 ms gives "25:00:00".
            return string.Format("{0:D2}:{1:D2}:{2:D2}", s / 3600, s / 60 % 60, s % 60);
        }

        /// <summary>
        /// 剩余天数. mode 0: "N天"(不足一天按一天); 1: "N天H小时", 不足一天时 "H小时M分";
        /// 2: "N天H小时M分", 不足一天时 "时:分:秒".
        /// </summary>
        public static string count_time_day(ulong time, int mode = 0)
        {
            ulong days = time / DAY;
            ulong hours = time % DAY / HOUR;
            ulong minutes = time % HOUR / MINUTE;
            if (mode == 0)
            {
                // Any remainder rounds up. Example: one day plus 1 ms gives "2天", and 0 gives
                // "0天".
                return (days + (time % DAY > 0 ? 1UL : 0UL)) + "天";
            }
            if (mode == 1)
            {
                // Example: 90,000,000 ms is one day with 25,200,000 left over, so the result is
                // "1天1小时". 5,400,000 ms gives "1小时30分".
                return days > 0 ? days + "天" + hours + "小时" : hours + "小时" + minutes + "分";
            }
            // Every mode other than 0 and 1 takes this branch.
            return days > 0 ? days + "天" + hours + "小时" + minutes + "分" : count_time(time);
        }

        public static string count_time_day(int time, int mode = 0)
        {
            // Negative values clamp to 0, so -5 formats like 0. An int holds at most about 24.8
            // days of milliseconds.
            return count_time_day(time > 0 ? (ulong)time : 0UL, mode);
        }

        /// <summary>
        /// 过去了多久: "刚刚", "N分钟前", "N小时前", "N天前".
        /// </summary>
        public static string count_time_delta(ulong time)
        {
            if (time < MINUTE)
            {
                // Anything under 60,000 ms, including 0, reads as just now. Longer spans are whole
                // units, rounded down, e.g. 7,199,999 ms gives "1小时前".
                return "刚刚";
            }
            if (time < HOUR)
            {
                return (time / MINUTE) + "分钟前";
            }
            if (time < DAY)
            {
                return (time / HOUR) + "小时前";
            }
            return (time / DAY) + "天前";
        }

        /// <summary>
        /// 时间点(自 1970 年起的毫秒, 十进制文本)的本地日期 "年-月-日 时:分".
        /// </summary>
        public static string get_time_show(string time)
        {
            long ms;
            if (!long.TryParse(time, out ms))
            {
                // Text that is not a whole decimal number comes back unchanged, so a caller may
                // get back whatever it passed in.
                return time;
            }
            // Values outside DateTimeOffset's range make FromUnixTimeMilliseconds throw
            // ArgumentOutOfRangeException. The result uses the device's local time zone.
            return DateTimeOffset.FromUnixTimeMilliseconds(ms).LocalDateTime.ToString("yyyy-MM-dd HH:mm");
        }

        /// <summary>
        /// 把文本里的 key 换成 value.
        /// </summary>
        public static string gsub(string text, string key, object value)
        {
            if (string.IsNullOrEmpty(text) || string.IsNullOrEmpty(key))
            {
                return text;
            }
            // The invariant culture keeps 1.5 as "1.5" whatever the device locale is. A null value
            // becomes "".
            return text.Replace(key, Convert.ToString(value, CultureInfo.InvariantCulture) ?? "");
        }

        public static string string_replace(string text, string old_value, string new_value)
        {
            if (string.IsNullOrEmpty(text) || string.IsNullOrEmpty(old_value))
            {
                return text;
            }
            // A null new_value deletes each match, because it is replaced with "".
            return text.Replace(old_value, new_value ?? "");
        }

        /// <summary>
        /// 文本是否匹配正则表达式.
        /// </summary>
        public static bool IsMatch(string text, string pattern)
        {
            // Null text gives false without calling into Regex.
            return text != null && Regex.IsMatch(text, pattern);
        }

        /// <summary>
        /// 文本是否是数字(可带正负号和小数点).
        /// </summary>
        public static bool IsNumeric(string text)
        {
            // Example: "-3.5" and "42" match, while ".5", "1." and "1e3" do not.
            return !string.IsNullOrEmpty(text) && Regex.IsMatch(text, @"^[+-]?\d+(\.\d+)?$");
        }
    }
}
