namespace NORVAVAN.PdmIR.Domain.Cache
{
    /// <summary>
    /// 缓存处理接口
    /// </summary>
    public interface ICacheProvider
    {
        /// <summary>
        /// 缓存数据
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="entity"></param>
        /// <param name="key"></param>
        void Add<T>(T entity, CacheDataKey key);
        /// <summary>
        /// 移除指定key的缓存数据
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="key"></param>
        void Remove<T>(CacheDataKey key);
        /// <summary>
        /// 移除指定tag的缓存数据
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="tag"></param>
        void Remove<T>(CacheTag tag);
        /// <summary>
        /// 更新缓存数据
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="entity"></param>
        /// <param name="key"></param>
        void Update<T>(T entity, CacheDataKey key);
        /// <summary>
        /// 缓存中获取指定key的缓存数据
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="key"></param>
        /// <returns></returns>
        T Get<T>(CacheDataKey key);
        /// <summary>
        /// 判断缓存中是否存在指定key的缓存数据
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="key"></param>
        /// <returns></returns>
        bool Exists<T>(CacheDataKey key);
        /// <summary>
        /// 判断缓存中是否存在类型为T的缓存数据
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        bool Exists<T>();
        /// <summary>
        /// 移除指定类型的缓存数据
        /// </summary>
        /// <typeparam name="T"></typeparam>
        void Remove<T>();
    }
}
