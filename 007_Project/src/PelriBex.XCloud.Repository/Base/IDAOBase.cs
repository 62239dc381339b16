using System.Collections.Generic;

namespace PelriBex.XCloud.Repository.Base
{
    /// <summary>
    /// DAO基类接口
    /// </summary>
    public interface IDAOBase<T>
    {
        /// <summary>
        /// 新增
        /// </summary>
        /// <param name="t">DTO对象</param>
        bool Insert(T t);
        
        /// <summary>
        /// 修改
        /// </summary>
        /// <param name="t">DTO对象</param>
        bool Update(T t);
        
        /// <summary>
        /// 保存
        /// </summary>
        bool Save(T dto);

        /// <summary>
        /// 删除
        /// </summary>
        /// <param name="t">DTO对象</param>
        bool Delete(T t);

        /// <summary>
        /// 删除
        /// </summary>
        /// <param name="whereSql">where条件</param>
        /// <param name="obj">参数对象</param>
        bool Delete(string whereSql, object obj);

        /// <summary>
        /// 删除
        /// </summary>
        /// <param name="whereSql">where条件</param>
        /// <param name="dto">DTO对象</param>
        bool Delete(string whereSql, T dto);

        /// <summary>
        /// 查询
        /// </summary>
        /// <param name="whereSql">where条件</param>
        /// <param name="obj">DTO对象</param>
        T Get(string whereSql, T obj);


        /// <summary>
        /// 通过标识返回查询对象
        /// </summary>
        /// <param name="key">标识</param>
        /// <returns></returns>
        T GetByKey(string key);


        /// <summary>
        /// Overload of GetByKey that takes a DTO instead of a string key. The interface does not
        /// say which members of T form the key, so that choice rests with each implementing class.
        /// Callers should fill in those members before calling.
        /// </summary>
        T GetByKey(T obj);

        /// <summary>
        /// 通过查询条件返回查询列表
        /// </summary>
        /// <param name="whereSql"></param>
        /// <param name="obj"></param>
        /// <returns></returns>
        List<T> QueryList(string whereSql, T obj);

        /// <summary>
        /// 查询列表
        /// </summary>
        List<T> QueryList();

        /// <summary>
        /// 查询对象
        /// </summary>
        T FirstOrDefault(string whereSql, T obj);

        /// <summary>
        /// 查询对象
        /// </summary>
        T FirstOrDefault();

        /// <summary>
        /// 设置连接字符串
        /// </summary>
        void SetConnectionString(string connectionString);

        /// <summary>
        /// 执行SQL
        /// </summary>
        /// <param name="sql"></param>
        void Execute(string sql);

        /// <summary>
        /// 执行SQL,返回第一行第一列
        /// </summary>
        /// <param name="sql"></param>
        /// <returns></returns>
        object ExecuteScalar(string sql);
    }
}
