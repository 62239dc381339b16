using System;

namespace NORVAVAN.PdmIR.Domain.Cache
{
    /// <summary>
    /// 缓存数据的标签
    /// </summary>
    public class CacheTag
    {
        /// <summary>
        /// 缓存标签
        /// </summary>
        public String Tag { get; set; }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="tag"></param>
        public CacheTag(string tag)
        {
            this.Tag = tag;
        }

        /// <summary>
        /// 重写父类方法
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // May return null; CacheDataKey treats a null or empty result as no tag and drops the
            // "@" suffix.
            return this.Tag;
        }
    }
}
