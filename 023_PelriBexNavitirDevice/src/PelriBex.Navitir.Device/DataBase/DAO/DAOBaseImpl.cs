/*
 * Generic data access for one model type, built on Dapper for raw SQL and Dommel for table, key
 * and CRUD mapping. Public methods either build a select or delete statement from the resolved
 * table name, optional key columns and a caller-supplied condition, or call Dommel's Insert,
 * Update and Delete on the model. Every database call goes through one of four private helpers.
 * Each helper gets a fresh connection from the DataContext and retries up to five times when the
 * error message reports a malformed database image. Save and the model-based Delete first look the
 * row up by key to choose their action.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Threading;
using Dapper;
using Dommel;
using PelriBex.Navitir.Device.Base;

namespace PelriBex.Navitir.Device.DataBase.DAO
{
    /// <summary>
    /// 数据访问类
    /// </summary>
    /// <typeparam name="Model"></typeparam>
    internal class DAOBaseImpl<Model> : IDAOBase<Model> where Model : class
    {
        /// <summary>
        /// Source of connections; every helper asks it for a new connection per call and again
        /// before each retry.
        /// </summary>
        private DataContext dataContext;

        public DAOBaseImpl(DataContext dataContext)
        {
            this.dataContext = dataContext;
        }

        /// <summary>
        /// 获取Table名称
        /// </summary>
        /// <returns>表名</returns>
        private string GetTableName()
        {
            // Dommel's table resolver maps the model type to its table name, which all hand-built
            // SQL here starts from.
            return DommelMapper.Resolvers.Table(typeof(Model));
        }

        /// <summary>
        /// 获取Model的主键
        /// </summary>
        /// <returns>表主键信息列表</returns>
        private List<string> GetKeys()
        {
            // Returns the key property names in the order the resolver gives them, or an empty
            // list when the model has no key properties.
            List<string> keyNames = new List<string>();
            PropertyInfo[] keyProperties = DommelMapper.Resolvers.KeyProperty(typeof(Model));
            if (keyProperties != null && keyProperties.Length > 0)
            {
                foreach (PropertyInfo p in keyProperties)
                {
                    keyNames.Add(p.Name);
                }
            }
            return keyNames;
        }

        /// <summary>
        /// 保存
        /// </summary>
        /// <param name="serialNumber">设备序列号</param>
        /// <returns></returns>
        public bool Save(Model model, string serialNumber)
        {
            // The existence check matches on every key column, so a row found by key is updated
            // and a missing one is inserted.
            if (GetByKey(model, serialNumber) == null)
            {
                return Insert(model, serialNumber);
            }
            else
            {
                return Update(model, serialNumber);
            }
        }

        /// <summary>
        /// 增加
        /// </summary>
        /// <param name="serialNumber">设备序列号</param>
        /// <returns></returns>
        public bool Insert(Model model, string serialNumber)
        {
            return ExecuteDb(model, OptionType.Insert);
        }

        /// <summary>
        /// 更新
        /// </summary>
        /// <param name="serialNumber">设备序列号</param>
        /// <returns></returns>
        public bool Update(Model model, string serialNumber)
        {
            return ExecuteDb(model, OptionType.Update);
        }

        /// <summary>
        /// 删除
        /// </summary>
        /// <param name="serialNumber">设备序列号</param>
        /// <returns></returns>
        public bool Delete(Model model, string serialNumber)
        {
            // A row that is already absent counts as a successful delete, so callers get true
            // without a database write.
            if (GetByKey(model, serialNumber) != null)
            {
                return ExecuteDb(model, OptionType.Delete);
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// 执行插入/更新/删除操作
        /// </summary>
        /// <param name="model"></param>
        /// <param name="optionType"></param>
        /// <returns></returns>
        private bool ExecuteDb(Model model, OptionType optionType)
        {
            // If no connection can be created, the method gives up at once with false instead of
            // retrying.
            IDbConnection con = dataContext.CreateDbConnection();
            if (con == null)
            {
                return false;
            }
            // Each pass either returns a result or retries after the known corruption message; any
            // other OptionType returns nothing in the try, so all five passes run and the method
            // ends with false.
            for (int i = 0; i < 5; i++)
            {
                try
                {
                    if (optionType == OptionType.Insert)
                    {
                        float result = -1;
                        // Dommel's Insert returns the generated key as an object, so it is parsed
                        // through its string form; for example a returned 7 parses to 7.0 and
                        // gives true, while 0 or text that is not a number gives false.
                        if (float.TryParse(con.Insert(model).ToString(), out result))
                        {
                            return result > 0;  
                        }
                        else
                        {
                            return false;
                        }
                    }
                    else if (optionType == OptionType.Update)
                    {
                        return con.Update(model);
                    }
                    else if (optionType == OptionType.Delete)
                    {
                        return con.Delete(model);
                    }
                }
                catch (Exception ex)
                {
                    // Only this specific message triggers a retry, after a 500 ms pause and with a
                    // new connection; every other exception is rethrown to the caller.
                    if (ex.Message.Contains("database disk image is malformed"))
                    {
                        Thread.Sleep(500);
                        con = dataContext.CreateDbConnection();
                        continue;
                    }
                    else
                    {
                        throw ex;
                    }
                }
            }
            // Reached only when all five attempts hit the malformed-image error, or when no branch
            // above matched.
            return false;
        }

        /// <summary>
        /// 根据指定条件删除
        /// </summary>
        /// <param name="serialNumber">设备序列号</param>
        /// <returns></returns>
        public bool Delete(string whereSql, Model model, string serialNumber)
        {
            // The condition is normalised by GetSqlWhere, so both "Id=@Id" and "where Id=@Id" give
            // a valid statement.
            string sql = "delete from " + GetTableName() + GetSqlWhere(whereSql);
            // The same condition and model are used for a lookup first, so a condition that
            // matches nothing returns true without running the delete.
            if (Get(whereSql, model, serialNumber) == null)
            {
                return true;
            }
            else
            {
                return Execute<Model>(sql, model);
            }
        }

        /// <summary>
        /// 根据指定条件删除
        /// </summary>
        /// <param name="serialNumber">设备序列号</param>
        /// <returns></returns>
        public bool Delete(string whereSql, object obj, string serialNumber)
        {
            string sql = "delete from " + GetTableName() + GetSqlWhere(whereSql);
            // Unlike the overload above, there is no existence check, so a condition that matches
            // no rows returns false.
            return Execute<object>(sql, obj);
        }

        private bool Execute<T>(string sql, T param)
        {
            IDbConnection con = dataContext.CreateDbConnection();
            if (con == null)
            {
                return false;
            }
            for (int i = 0; i < 5; i++)
            {
                try
                {

                    // Success means at least one affected row; a statement that changes nothing
                    // reports false.
                    return con.Execute(sql, param) > 0;
                }
                catch (Exception ex)
                {
                    if (ex.Message.Contains("database disk image is malformed"))
                    {
                        Thread.Sleep(500);
                        con = dataContext.CreateDbConnection();
                        continue;
                    }
                    else
                    {
                        throw ex;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// 查询
        /// </summary>
        /// <param name="sql"></param>
        /// <param name="param"></param>
        /// <returns></returns>
        public List<Model> QueryList(string whereSql, Model model, string serialNumber)
        {
            // The model supplies the values for the @ parameters named in the condition.
            string sql = "select * from " + GetTableName() + GetSqlWhere(whereSql);
            return Query<Model>(sql, model);
        }

        /// <summary>
        /// 查询
        /// </summary>
        /// <param name="sql"></param>
        /// <param name="param"></param>
        /// <returns></returns>
        public List<Model> QueryList(string serialNumber)
        {
            string sql = "select * from " + GetTableName();
            // default(Model) is null here, so the statement runs with no parameters and returns
            // every row.
            return Query<Model>(sql, default(Model));
        }

        /// <summary>
        /// T only types the parameter object; rows are always mapped to Model.
        /// </summary>
        private List<Model> Query<T>(string sql, T param)
        {
            IDbConnection con = dataContext.CreateDbConnection();
            if (con == null)
            {
                return null;
            }
            for (int i = 0; i < 5; i++)
            {
                try
                {
                    // The buffered query reads all rows before the list is returned, and an empty
                    // result gives an empty list rather than null.
                    return con.Query<Model>(sql, param, null, true).ToList();
                }
                catch (Exception ex)
                {
                    if (ex.Message.Contains("database disk image is malformed"))
                    {
                        Thread.Sleep(500);
                        con = dataContext.CreateDbConnection();
                        continue;
                    }
                    else
                    {
                        throw ex;
                    }
                }
            }
            // Null here, as when no connection is available, means the retries ran out, which lets
            // callers tell it apart from an empty result.
            return null;
        }

        /// <summary>
        /// 根据条件获取单条数据
        /// </summary>
        /// <param name="sql"></param>
        /// <param name="param"></param>
        /// <returns></returns>
        public Model Get(string whereSql, Model model, string serialNumber)
        {
            string sql = "select * from " + GetTableName() + GetSqlWhere(whereSql);
            return QueryFirstOrDefault(sql, model);
        }

        /// <summary>
        /// 根据主键 获取单条数据
        /// </summary>
        /// <param name="sql"></param>
        /// <param name="param"></param>
        /// <returns></returns>
        public Model GetByKey(string key, string serialNumber)
        {
            // Only the first key column is used; for a key named Id this becomes "select * from T
            // where Id=@Id" with the string bound to @Id.
            string sql = "select * from " + GetTableName();
            string keyString = ""; ;
            List<string> keys = GetKeys();
            // With no key columns the statement has no condition, so the first row of the table is
            // returned.
            if (keys.Count > 0)
            {
                keyString = keys[0];
                sql = sql + " where " + keyString + "=@" + keys[0];
            }
            DynamicParameters dyparams = new DynamicParameters();
            dyparams.Add(keyString, key);
            return QueryFirstOrDefault(sql, dyparams);
        }

        /// <summary>
        /// 根据主键 获取单条数据
        /// </summary>
        /// <param name="sql"></param>
        /// <param name="param"></param>
        /// <returns></returns>
        public Model GetByKey(Model model, string serialNumber)
        {
            // Matches on all key columns, reading each value from the model property of the same
            // name.
            string sql = "select * from " + GetTableName();
            List<string> keys = GetKeys();
            if (keys.Count > 0)
            {
                sql += " where ";
                foreach (var key in keys)
                {
                    // Each key adds " Key=@Key and"; for keys Id and Code the text ends "where
                    // Id=@Id and Code=@Code and".
                    sql = sql + " " + key + "=@" + key + " and";
                }
                // Cuts the final three characters, the trailing "and", leaving only a harmless
                // space behind.
                sql = sql.Substring(0, sql.Length - 3);
            }
            return QueryFirstOrDefault(sql, model);
        }

        /// <summary>
        /// 获取符合条件的第一条数据
        /// </summary>
        /// <param name="whereSql"></param>
        /// <param name="model"></param>
        /// <param name="serialNumber"></param>
        /// <returns></returns>
        public Model FirstOrDefault(string serialNumber)
        {
            string sql = "select * from " + GetTableName();
            // No condition and a null parameter object, so this returns the first row the database
            // yields, or null for an empty table.
            return QueryFirstOrDefault(sql, default(Model));
        }

        /// <summary>
        /// 获取符合条件的第一条数据
        /// </summary>
        /// <param name="whereSql"></param>
        /// <param name="model"></param>
        /// <param name="serialNumber"></param>
        /// <returns></returns>
        public Model FirstOrDefault(string whereSql, Model model, string serialNumber)
        {
            string sql = "select * from " + GetTableName() + GetSqlWhere(whereSql);
            return QueryFirstOrDefault(sql, model);
        }

        /// <summary>
        /// Returns default(Model), which is null, when there is no connection, no matching row, or
        /// all five retries fail.
        /// </summary>
        private Model QueryFirstOrDefault<T>(string sql, T param)
        {
            IDbConnection con = dataContext.CreateDbConnection();
            if (con == null)
            {
                return default(Model);
            }
            for (int i = 0; i < 5; i++)
            {
                try
                {
                    return con.QueryFirstOrDefault<Model>(sql, param);
                }
                catch (Exception ex)
                {
                    if (ex.Message.Contains("database disk image is malformed"))
                    {
                        Thread.Sleep(500);
                        con = dataContext.CreateDbConnection();
                        continue;
                    }                   
                    throw ex;
                }
            }
            return default(Model);
        }

        /// <summary>
        /// 获取Where DB条件Sql语句
        /// </summary>
        /// <param name="sqlWhere"></param>
        /// <returns></returns>
        private string GetSqlWhere(string sqlWhere)
        {
            // Null or empty input is returned unchanged, and appending it leaves the statement
            // unfiltered.
            if (string.IsNullOrEmpty(sqlWhere))
            {
                return sqlWhere;
            }
            else
            {
                // A case-insensitive check for "where" anywhere in the text decides whether the
                // keyword is already present.
                if (sqlWhere.ToLower().Contains("where"))
                {
                    // Guarantees a leading space so the clause does not run into the table name,
                    // for example "WHERE Id=1" becomes " WHERE Id=1".
                    if (sqlWhere.Substring(0, 1) == " ")
                    {
                        return sqlWhere;
                    }
                    else
                    {
                        return " " + sqlWhere;
                    }
                }
                else
                {
                    // A bare condition gets the keyword added, for example "Id=@Id" becomes "
                    // where Id=@Id".
                    return " where " + sqlWhere;
                }
            }
        }
    }
}
