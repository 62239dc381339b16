/*
 * Generic table access for one Model type. Dommel resolves the table name and key properties and
 * performs inserts, updates and deletes, while Dapper runs the hand-built SQL. Every call takes a
 * new connection from the shared DataContext. Save and the model-based Delete methods first look
 * the row up to choose an action or to skip. Condition-based methods take a where fragment that
 * GetSqlWhere normalizes, and bind its parameters from the passed object's properties.
 */
using Dapper;
using PelriBex.XCloud.Repository.DataBase;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using PelriBex.XCloud.Repository.Base;

namespace PelriBex.XCloud.Repository.DataBase.DAO
{
    /// <summary>
    /// 数据访问类
    /// </summary>
    /// <typeparam name="Model">数据模型</typeparam>
    public class DAOBaseImpl<Model> : IDAOBase<Model> where Model : class
    {
        /// <summary>
        /// 数据库访问实体
        /// </summary>
        public DataContext context = new DataContext();
        /// <summary>
        /// 获得表名
        /// </summary>
        /// <returns></returns>
        private string GetTableName()
        {
            return Dommel.DommelMapper.Resolvers.Table(typeof(Model));
        }
        /// <summary>
        /// 获得key字段列表
        /// </summary>
        /// <returns></returns>
        private List<string> GetKeys()
        {
            List<string> keyList = new List<string>();
            // A type with no key properties gives an empty list, so GetByKey adds no where clause
            // and returns the table's first row.
            PropertyInfo[] propertys = Dommel.DommelMapper.Resolvers.KeyProperty(typeof(Model));
            if (propertys != null && propertys.Length > 0)
            {
                foreach (PropertyInfo property in propertys)
                {
                    keyList.Add(property.Name);
                }
            }
            return keyList;
        }
        /// <summary>
        /// 插入一条实体数据
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public bool Insert(Model model)
        {
            // The returned key is turned into text and parsed as a float, and only a positive
            // number counts as success; a key that is not numeric text yields false.
            var insertKey = Dommel.DommelMapper.Insert<Model>(context.CreateDbConnection(), model);

            if (float.TryParse(insertKey.ToString(), out float primaryToutInt))
            {
                return primaryToutInt > 0;
            }
            return false;
        }
        /// <summary>
        /// 修改一条实体数据
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public bool Update(Model model)
        {
            return Dommel.DommelMapper.Update<Model>(context.CreateDbConnection(), model);
        }
        /// <summary>
        /// 保存实体数据，存在修改，不存在插入
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public bool Save(Model model)
        {
            // Existence is decided by a lookup on all key properties, so Save makes two round
            // trips.
            if (GetByKey(model) == null)
            {
                return Insert(model);
            }
            else
            {
                return Update(model);
            }
        }
        /// <summary>
        /// 删除一条实体数据，如果存在的话
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public bool Delete(Model model)
        {
            // A row that is not found counts as success.
            if (GetByKey(model) == null)
            {
                return true;
            }
           return Dommel.DommelMapper.Delete<Model>(context.CreateDbConnection(), model);
        }
        /// <summary>
        /// 按照条件删除一条或多条数据，sql参数的key值要存在于model中
        /// </summary>
        /// <param name="whereSql"></param>
        /// <param name="obj"></param>
        /// <returns></returns>
        public bool Delete(string whereSql, object obj)
        {
            // Example: "ID=@ID" on table T gives "delete from T where ID=@ID". The result is true
            // only if at least one row was affected.
            string sql = "delete from "+ GetTableName() + GetSqlWhere(whereSql);
            int result=  context.CreateDbConnection().Execute(sql, obj);
            return result>0?true:false;
        }
        /// <summary>
        /// 按照条件删除一条或多条数据，sql参数的key值要存在于model中
        /// </summary>
        /// <param name="whereSql"></param>
        /// <param name="model"></param>
        /// <returns></returns>
        public bool Delete(string whereSql, Model model)
        {
            // Returns true without deleting when no row matches the condition.
            if (Get(whereSql, model) == null)
            {
                return true;
            }
            string sql = "delete from " + GetTableName() + GetSqlWhere(whereSql);
            int result = context.CreateDbConnection().Execute(sql, model);
            return result > 0?true:false;
        }
        /// <summary>
        /// 按照条件获取一条数据，sql参数的key值要存在于model中
        /// </summary>
        /// <param name="whereSql"></param>
        /// <param name="model"></param>
        /// <returns></returns>
        public Model Get(string whereSql, Model model)
        {
            string sql = "select * from " + GetTableName() + GetSqlWhere(whereSql);
            Model minModel = context.CreateDbConnection().QueryFirstOrDefault<Model>(sql, model);
            return minModel;
        }
        /// <summary>
        /// 按照主键值获取一条数据
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public Model GetByKey(string key)
        {
            // Only the first key property is used. With keys [ID, Code], key "A" is bound to @ID
            // in "select * from T where ID=@ID".
            string sql = "select * from " + GetTableName();
            string keyName = "";
            List<string> keyList = GetKeys();
            if (keyList.Count > 0)
            {
                keyName = keyList[0];
                sql += " where " +keyName+"=@"+ keyList[0];
            }
            DynamicParameters parameters = new DynamicParameters();
            parameters.Add(keyName, key);
            Model minModel = context.CreateDbConnection().QueryFirstOrDefault<Model>(sql, parameters);
            return minModel;
        }
        /// <summary>
        /// 按照主键值获取一条数据
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public Model GetByKey(Model model)
        {
            string sql = "select * from " + GetTableName();
            List<string> keyList = GetKeys();
            if (keyList.Count > 0)
            {
                sql += " where ";
                foreach (var keyName in keyList)
                {
                    // Example: keys ID and Code build " where  ID=@ID and Code=@Code and". Cutting
                    // the last three characters removes the trailing "and" and leaves a harmless
                    // space.
                    sql += " " + keyName+ "=@"+ keyName+" and";
                }
                sql = sql.Substring(0, sql.Length - 3);
            }
            Model minModel = context.CreateDbConnection().QueryFirstOrDefault<Model>(sql, model);
            return minModel;
        }
        /// <summary>
        /// 按照条件获取列表数据，sql参数的key值要存在于model中
        /// </summary>
        /// <param name="whereSql"></param>
        /// <param name="model"></param>
        /// <returns></returns>
        public List<Model> QueryList(string whereSql, Model model)
        {
            // All matching rows are returned; no match gives an empty list.
            string sql = "select * from " + GetTableName() + GetSqlWhere(whereSql);
            List<Model> models = context.CreateDbConnection().Query<Model>(sql, model).ToList();
            return models;
        }
        /// <summary>
        /// 获取整表数据列表
        /// </summary>
        /// <returns></returns>
        public List<Model> QueryList()
        {
            string sql = "select * from " + GetTableName();
            List<Model> models = context.CreateDbConnection().Query<Model>(sql).ToList();
            return models;
        }
        /// <summary>
        /// 按照条件获取一条数据，sql参数的key值要存在于model中
        /// </summary>
        /// <param name="whereSql"></param>
        /// <param name="model"></param>
        /// <returns></returns>
        public Model FirstOrDefault(string whereSql, Model model)
        {
            string sql = "select * from " + GetTableName() + GetSqlWhere(whereSql);
            Model model2 = context.CreateDbConnection().QueryFirstOrDefault<Model>(sql, model);
            return model2;
        }
        /// <summary>
        /// 获取整表的第一条数据
        /// </summary>
        /// <returns></returns>
        public Model FirstOrDefault()
        {
            string sql = "select * from " + GetTableName();
            Model model2 = context.CreateDbConnection().QueryFirstOrDefault<Model>(sql);
            return model2;
        }
        /// <summary>
        /// 格式化sql语句
        /// </summary>
        /// <param name="sqlWhere"></param>
        /// <returns></returns>
        private string GetSqlWhere(string sqlWhere)
        {
            // Null or empty passes through, so the query covers the whole table. A fragment
            // containing "where" in any case is kept and gets a leading space if it lacks one;
            // otherwise " where " is prepended. For example, "Name=@Name" becomes " where
            // Name=@Name".
            if (string.IsNullOrEmpty(sqlWhere))
            {
                return sqlWhere;
            }

            if (sqlWhere.ToLower().Contains("where"))
            {
                if (sqlWhere.Substring(0, 1) == " ")
                {
                    return sqlWhere;
                }
                return " " + sqlWhere;
            }
            else
            {
                return " where "+ sqlWhere;
            }
            
        }

        /// <summary>
        /// 设置数据库连接地址
        /// </summary>
        /// <param name="connectionString"></param>
        public void SetConnectionString(string connectionString)
        {
        }
        /// <summary>
        /// 直接执行原始的sql
        /// </summary>
        /// <param name="sql"></param>
        public void Execute(string sql)
        {
            // Runs the SQL with no parameters and discards the affected-row count.
            context.CreateDbConnection().Execute(sql);
        }

        public object ExecuteScalar(string sql)
        {
            // Returns the first column of the first row, as Dapper's ExecuteScalar reports it.
            return context.CreateDbConnection().ExecuteScalar(sql);
        }
    }
}
