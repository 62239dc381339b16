using System;
using System.Collections.Generic;

namespace PelriBex.XCloud.Report.Base
{
    /// <summary>
    /// Data access contract for one entity type T. Where clauses take their parameter values from
    /// the object passed with them.
    /// </summary>
    public interface IDAOBase<T>
    {
        bool Insert(T t);

        bool Update(T t);

        /// <summary>
        /// Inserts or updates a single entity, whichever applies.
        /// </summary>
        bool Save(T dto);

        /// <summary>
        /// 根据主键删除
        /// </summary>
        /// <returns><c>true</c>, if by key was deleted, <c>false</c> otherwise.</returns>
        /// <param name="t">T.</param>
        bool Delete(T t);

        /// <summary>
        /// Deletes all rows that match the condition, with parameter values read from obj.
        /// </summary>
        bool Delete(string whereSql, object obj);

        bool Delete(string whereSql, T dto);

        T Get(string whereSql, T obj);

        /// <summary>
        /// Looks up one entity by a single key value given as a string.
        /// </summary>
        T GetByKey(string key);

        T GetByKey(T obj);

        /// <summary>
        /// 查询符合条件的数据列表
        /// </summary>
        /// <param name="whereSql">Where sql.</param>
        /// <param name="obj">Object.</param>
        List<T> QueryList(string whereSql, T obj);

        /// <summary>
        /// 查询所有数据列表
        /// </summary>
        /// <returns>The list.</returns>
        List<T> QueryList();

        T FirstOrDefault(string whereSql, T obj);

        T FirstOrDefault();

        /// <summary>
        /// 连接字符串
        /// </summary>
        /// <param name="connectionString"></param>
        void SetConnectionString(string connectionString);

        void Execute(string sql);

        object ExecuteScalar(string sql);
    }
}
