/*
 * Converts times for display: GetDiff measures a DateTime difference in a chosen unit, and
 * ToFormateTime splits seconds into zero-padded hour, minute and second strings.
 */
using System;

namespace CustomET
{
    /// <summary>
    /// 时间工具
    /// </summary>
    public static class TimeTool
    {
        /// <summary>
        /// end - start 的差（含小数部分），unit 为 "H" 小时、"M" 分钟、"S" 秒
        /// </summary>
        public static double GetDiff(DateTime end, DateTime start, string unit)
        {
            TimeSpan span = end - start;
            switch (unit)
            {
                case "H":
                    return span.TotalHours;
                case "M":
                    return span.TotalMinutes;
                case "S":
                    return span.TotalSeconds;
                default:
                    // Units are matched case-sensitively, so "h", an empty string or null ends up
                    // here and throws.
                    throw new ArgumentException("unit: " + unit);
            }
        }

        /// <summary>
        /// 秒数转两位数的 { 时, 分, 秒 }，例如 125 -> { "00", "02", "05" }
        /// </summary>
        public static string[] ToFormateTime(int seconds)
        {
            // Hours are not capped at 24, so 90000 seconds gives { "25", "00", "00" }, and
            // negative input gives strings with minus signs.
            return new string[]
            {
                (seconds / 3600).ToString("D2"),
                (seconds % 3600 / 60).ToString("D2"),
                (seconds % 60).ToString("D2")
            };
        }
    }
}
