/*
 * Extension methods that turn loosely typed values into strings, numbers and booleans without
 * throwing, falling back to "", 0 or false on null or on a failed conversion.
 */
using System;

namespace PelriBex.XCloud.Report.WordUtils
{
    public static class TypeConversion
    {
        /// <summary>
        /// object转换string
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static string AsString(this object value)
        {
            try
            {
                // Null gives "" rather than an exception.
                if (value == null)
                    return "";
                else
                    return value.ToString();
            }
            catch
            {
                return "";
            }
        }

        /// <summary>
        /// 将事件转化为Ticks 
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static string AsDateToTicks(this DateTime value)
        {
            try
            {
                // The result is Unix time in milliseconds, not DateTime ticks: a value one second
                // past the epoch in UTC gives "1000". Local values are shifted to UTC first.
                TimeSpan toNow = value.ToUniversalTime().Subtract(new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc));
                // Convert.ToInt64 rounds fractional milliseconds to a whole number.
                Int64 timeStamp = Convert.ToInt64(toNow.TotalMilliseconds);

                return timeStamp.ToString();
            }
            catch
            {
                return "";
            }
        }
        /// <summary>
        /// 使用ToString转化为  AsData("yyyy-MM-dd")  形式
        /// </summary>
        /// <param name="value"></param>
        /// <param name="fmt">默认是yyyy-MM-dd格式</param>
        /// <returns></returns>
        public static string AsDataStringFmt(this object value, string fmt = "yyyy-MM-dd")
        {
            string r = "";
            try
            {
                if (value != null)
                {
                    r = value.ToString();
                    // Text that does not parse as a date leaves r as the raw ToString text, so
                    // "abc" comes back unchanged; null gives "".
                    r = Convert.ToDateTime(r).ToString(fmt);
                }
            }
            catch
            {
                return r;
            }

            return r;
        }

        /// <summary>
        /// Nullable 转化为默认的值
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static bool AsBool(this bool? value)
        {
            try
            {
                // Null maps to false.
                if (value.HasValue)
                    return value.Value;
                else
                    return false;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// object转Float
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static float AsFloat(this object value)
        {
            try
            {
                if (value == null) return 0;
                // Parsing uses the current culture; unparsable text gives 0.
                return float.Parse(value.ToString());
            }
            catch
            {
                return 0;
            }
        }

        /// <summary>
        /// object转Int
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static int AsInt(this object value)
        {
            try
            {
                if (value == null) return 0;
                // int.Parse rejects decimals, so "3.5" gives 0, as does text outside the int
                // range.
                return int.Parse(value.ToString());
            }
            catch
            {
                return 0;
            }
        }
    }
}
