/*
 * Turns Unix epoch milliseconds into local time; 86400000 gives one day after the epoch, shifted
 * into the machine's time zone.
 */
using System;

namespace PelriBex.XCloud.Infrastructure.Utils
{
    /// <summary>
    /// 时间戳工具
    /// </summary>
    public static class TimeTicksUtil
    {
        /// <summary>
        /// 毫秒时间戳（自1970-01-01 UTC）转为本地时间
        /// </summary>
        public static DateTime TicksToTime(long ticks)
        {
            return new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddMilliseconds(ticks).ToLocalTime();
        }
    }
}
