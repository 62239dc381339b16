namespace PelriBex.Navitir.Device.Base
{
    using System.Collections.Generic;

    /// <summary>
    /// DAO层顶层类，继续此类的类规范了DAO层数据操作.
    /// </summary>
    /// <typeparam name="T">DTO.</typeparam>
    public interface IDAOBase<T>
    {
        /// <summary>
        /// 插入一行数据.
        /// </summary>
        /// <param name="t">DTO<see cref="T"/>.</param>
        bool Insert(T t, string serialNumber);

        /// <summary>
        /// 修改依据传入的DTO对象的主键修改指定数据.
        /// </summary>
        /// <param name="t">DTO<see cref="T"/>.</param>
        bool Update(T t, string serialNumber);

        /// <summary>
        /// 根据DTO对象的单主键存在于数据库中判断是否进行修改被插入一条新数据.
        /// </summary>
        /// <param name="dto">DTO<see cref="T"/>.</param>
        bool Save(T dto, string serialNumber);

        /// <summary>
        /// 根据DTO对象的主键值删除数据.
        /// </summary>
        /// <param name="t">DTO<see cref="T"/>.</param>
        bool Delete(T t, string serialNumber);

        /// <summary>
        /// 根据条件删除数据.
        /// </summary>
        /// <param name="whereSql">条件SQL.</param>
        /// <param name="obj">查询参数.</param>
        bool Delete(string whereSql, object obj, string serialNumber);

        /// <summary>
        /// 根据条件删除数据.
        /// </summary>
        /// <param name="whereSql">条件SQL.</param>
        /// <param name="obj">查询参数DTO<see cref="T"/>.</param>
        bool Delete(string whereSql, T dto, string serialNumber);

        /// <summary>
        /// 查询单条记录.
        /// </summary>
        /// <param name="whereSql">查询SQL.</param>
        /// <param name="obj">查询参数.</param>
        /// <returns>查询的DTO对象，查询不到返回null.</returns>
        T Get(string whereSql, T obj, string serialNumber);

        /// <summary>
        /// 根据主键查询单条记录.
        /// </summary>
        /// <param name="key">主键值.</param>
        /// <returns>查询的DTO对象.</returns>
        T GetByKey(string key, string serialNumber);

        /// <summary>
        /// 根据DTO对象的主键查询单条记录.
        /// </summary>
        /// <param name="obj">DTO<see cref="T"/>.</param>
        /// <returns>查询的DTO对象.</returns>
        T GetByKey(T obj, string serialNumber);

        /// <summary>
        /// 列查询数据.
        /// </summary>
        /// <param name="whereSql">SQL.</param>
        /// <param name="obj">参数.</param>
        /// <returns>按查询条件查询的数据结果集.</returns>
        List<T> QueryList(string whereSql, T obj, string serialNumber);

        /// <summary>
        /// 查询全部数据.
        /// </summary>
        /// <returns>数据结果集.</returns>
        List<T> QueryList(string serialNumber);

        /// <summary>
        /// 按条件查询第一条记录.
        /// </summary>
        /// <param name="whereSql">SQL.</param>
        /// <param name="obj">参数.</param>
        /// <returns>查询的DTO对象.</returns>
        T FirstOrDefault(string whereSql, T obj, string serialNumber);

        /// <summary>
        /// 查询第一条记录.
        /// </summary>
        /// <returns>查询的DTO对象.</returns>
        T FirstOrDefault(string serialNumber);
    }
}
