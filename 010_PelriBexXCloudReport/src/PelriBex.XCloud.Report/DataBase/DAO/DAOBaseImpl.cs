/*
 * Gives generic data access for one model type. Dommel resolves the table name and key properties
 * and handles Insert, Update and key-based Delete. The other methods build SQL text around a where
 * fragment from the caller and run it through Dapper, passing the model or object as parameters.
 * Every call asks DataContext for a connection through CreateDbConnection, and Save and two Delete
 * overloads read first to decide whether to write.
 */
using Dapper;
using PelriBex.XCloud.Report.Base;
using System.Collections.Generic;
using System;
using System.Linq;
using Dommel;
using System.Reflection;

namespace PelriBex.XCloud.Report.DataBase.DAO
{
    public class DAOBaseImpl<Model> : IDAOBase<Model> where Model : class
    {
        public DataContext context = new DataContext();

        private string GetTableName()
        {
            return DommelMapper.Resolvers.Table(typeof(Model));
        }

        /// <summary>
        /// Returns the names of all key properties Dommel finds for Model, and an empty list when
        /// there are none.
        /// </summary>
        private List<string> GetKeys()
        {
            List<string> keys = new List<string>();
            PropertyInfo[] infoList = DommelMapper.Resolvers.KeyProperty(typeof(Model));
            if (infoList != null && infoList.Length > 0)
            {
                foreach (PropertyInfo info in infoList)
                {
                    keys.Add(info.Name);
                }
            }
            return keys;
        }

        /// <summary>
        /// Dommel returns the new row's key, and the result is true only when that key's text
        /// parses as a number above zero. So 7 gives true, 0 gives false, and non-numeric text
        /// gives false.
        /// </summary>
        public bool Insert(Model model)
        {
            float result;
            return float.TryParse(DommelMapper.Insert(context.CreateDbConnection(), model).ToString(), out result) && result > 0;
        }

        public bool Update(Model model)
        {
            return DommelMapper.Update(context.CreateDbConnection(), model);
        }

        /// <summary>
        /// Upserts by key: GetByKey decides between Insert and Update.
        /// </summary>
        public bool Save(Model model)
        {
            if (GetByKey(model) == null)
                return Insert(model);
            return Update(model);
        }
        /// <summary>
        /// 删除单个
        /// </summary>
        public bool Delete(Model model)
        {
            // A missing row counts as success, and only an existing row reaches Dommel's delete.
            return GetByKey(model) == null || DommelMapper.Delete(context.CreateDbConnection(),model);
        }

        /// <summary>
        /// Returns true only when at least one row is deleted, so no match gives false. The Model
        /// overload instead returns true when Get finds nothing.
        /// </summary>
        public bool Delete(string whereSql, object obj)
        {
            string deleteSql = "delete from " + GetTableName() + GetSqlWhere(whereSql);
            return context.CreateDbConnection().Execute(deleteSql, obj) > 0;
        }

        public bool Delete(string whereSql, Model model)
        {
            if (Get(whereSql, model) == null)
            {
                return true;
            }
            string deleteStr = "delete from " + GetTableName() + GetSqlWhere(whereSql);
            return context.CreateDbConnection().Execute(deleteStr, model) > 0;
        }

        public Model Get(string whereSql, Model model)
        {
            string sql = "select * from " + GetTableName() + GetSqlWhere(whereSql);
            return context.CreateDbConnection().QueryFirstOrDefault<Model>(sql, model);
        }

        public Model GetByKey(string key)
        {
            string sql = "select * from " + GetTableName();
            string keyValue = "";
            List<String> keys = GetKeys();
            if (keys.Count > 0)
            {
                keyValue = keys[0];
                sql += " where " + keyValue + "=@" + keys[0];
            }

            DynamicParameters parameter = new DynamicParameters();
            parameter.Add(keyValue, key);
            return context.CreateDbConnection().QueryFirstOrDefault<Model>(sql, parameter);
        }

        public Model GetByKey(Model model)
        {
            string sql = "select * from " + GetTableName();
            List<String> keys = GetKeys();
            if (keys.Count > 0)
            {
                sql += " where ";
                foreach (string key in keys)
                {
                    sql += " " + key + "=@" + key + " and";
                }
                // For keys A and B, the loop yields " where  A=@A and B=@B and". Cutting three
                // characters drops the last "and" and leaves a trailing space.
                sql = sql.Substring(0, sql.Length - 3);
            }
            return context.CreateDbConnection().QueryFirstOrDefault<Model>(sql, model);
        }

        public List<Model> QueryList(string whereSql, Model model)
        {
            string sql = "select * from " + GetTableName() + GetSqlWhere(whereSql);
            return context.CreateDbConnection().Query<Model>(sql, model, null, true, null, null).ToList();
        }

        public List<Model> QueryList()
        {
            string sql = "select * from " + GetTableName();
            return context.CreateDbConnection().Query<Model>(sql).ToList();
        }

        public Model FirstOrDefault(string whereSql, Model model)
        {
            string sql = "select * from " + GetTableName() + GetSqlWhere(whereSql);
            return context.CreateDbConnection().QueryFirstOrDefault<Model>(sql, model);
        }

        public Model FirstOrDefault()
        {
            string sql = "select * from " + GetTableName();
            return context.CreateDbConnection().QueryFirstOrDefault<Model>(sql);
        }

        private string GetSqlWhere(string sqlWhere)
        {
            if (string.IsNullOrEmpty(sqlWhere))
            {
                return sqlWhere;
            }
            if (sqlWhere.ToLower().Contains("where"))
            {
                if (sqlWhere.Substring(0,1) == " ")
                {
                    return sqlWhere;
                }
                return " " + sqlWhere;
            }
            return " where " + sqlWhere;
        }

        /// <summary>
        /// 连接字符串
        /// </summary>
        /// <param name="connectionString"></param>
        public void SetConnectionString(string connectionString)
        {
        }

        public void Execute(string sql)
        {
            context.CreateDbConnection().Execute(sql);
        }

        public object ExecuteScalar(string sql)
        {
            return context.CreateDbConnection().ExecuteScalar(sql);
        }
    }
}
