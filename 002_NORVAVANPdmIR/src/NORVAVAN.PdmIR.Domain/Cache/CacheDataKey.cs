using System;

namespace NORVAVAN.PdmIR.Domain.Cache
{
    /// <summary>
    /// 缓存数据的键
    /// </summary>
    public class CacheDataKey
    {
        /// <summary>
        /// 缓存数据的唯一标识
        /// </summary>
        public string Key { get; private set; }
        /// <summary>
        /// 缓存标签
        /// </summary>
        public CacheTag Tag { get; private set; }

        /// <summary>
        /// 重写ToString()方法
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // A null tag, or one whose text is null or empty, yields the bare key, so a key
            // without a tag and the same key with an empty tag map to one cache string.
            if (this.Tag == null || String.IsNullOrEmpty(this.Tag.ToString()))
            {
                return this.Key;
            }
            else
            {
                // Tagged keys take the form key@tag; e.g. key "user" with tag "admin" gives
                // "user@admin". Tag cannot be null in this branch.
                return this.Key + "@" + this.Tag?.ToString();
            }
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="key">缓存数据的唯一标识(必须非空)</param>
        public CacheDataKey(string key)
        {
            this.Key = key;
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="key">缓存数据的唯一标识(必须非空)</param>
        /// <param name="tag">标签(可为空)</param>
        public CacheDataKey(string key, CacheTag tag)
        {
            this.Key = key;
            this.Tag = tag;
        }
    }
}
