/*
 * Counts a string's display width: each char above 127 counts two and any other one, so "ab中"
 * gives 4.
 */
namespace PelriBex.XCloud.Infrastructure.Utils
{
    /// <summary>
    /// 文本工具
    /// </summary>
    public static class TextUtil
    {
        /// <summary>
        /// 文本显示长度：中文等非ASCII字符计2，其余计1；null计0
        /// </summary>
        public static int GetTextLength(this string text)
        {
            int length = 0;
            foreach (char c in text ?? string.Empty)
            {
                length += c > 127 ? 2 : 1;
            }
            return length;
        }
    }
}
