using System;

namespace CustomET
{
    /// <summary>
    /// 时间工具
    /// </summary>
    public static class TimeTool
    {
        /// <summary>
        /// end - start 的整数差，unit 为 "H" 小时、"M" 分钟、"S" 秒（不足一个单位的部分舍去）
        /// </summary>
        public static double GetDiff(DateTime end, DateTime start, string unit)
        {
            TimeSpan span = end - start;
            switch (unit)
            {
                case "H":
                    return Math.Truncate(span.TotalHours);
                case "M":
                    return Math.Truncate(span.TotalMinutes);
                case "S":
                    return Math.Truncate(span.TotalSeconds);
                default:
                    throw new ArgumentException("unit: " + unit);
            }
        }

        /// <summary>
        /// 秒数转两位数的 { 时, 分, 秒 }，例如 125 -> { "00", "02", "05" }
        /// </summary>
        public static string[] ToFormateTime(int seconds)
        {
            return new string[]
            {
                (seconds / 3600).ToString("D2"),
                (seconds % 3600 / 60).ToString("D2"),
                (seconds % 60).ToString("D2")
            };
        }
    }
}
