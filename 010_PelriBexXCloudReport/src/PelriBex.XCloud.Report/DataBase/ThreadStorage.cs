/*
 * Keeps one lazily created instance that owns a single SQLite connection and at most one active
 * transaction. GetDbConnection creates or reopens that connection and replaces it when given a
 * different connection string. Begin starts a transaction only when none is marked active, and
 * Commit or Rollback clear that mark so the next Begin starts a new one. Because the instance
 * field is static, every caller on every thread gets the same connection and transaction.
 */
using System;
using System.Data;
using System.Data.SQLite;

namespace PelriBex.XCloud.Report.DataBase
{
    /// <summary>
    /// 数据库连接池
    /// </summary>
    public class ThreadStorage
    {
        private static ThreadStorage threadStorage;

        /// <summary>
        /// 数据库连接池
        /// </summary>
        public IDbConnection DbConnection { get; set; }

        /// <summary>
        /// 数据库连接事务
        /// </summary>
        public IDbTransaction DbTransaction { get; set; }
        /// <summary>
        /// True between Begin and Commit or Rollback, so a repeated Begin returns the existing
        /// DbTransaction instead of starting another.
        /// </summary>
        private bool isBeginTran = false;

        /// <summary>
        /// Starts as the same default as DataContext's, but GetDbConnection overwrites it with any
        /// non-empty string it receives, so later calls without a parameter reuse that string.
        /// </summary>
        private static string DefaultSqlConnectionString = $"Data Source={Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData)}{DbConfig.DB_PATH}";

        private static object obj = new object();

        private ThreadStorage()
        {
        }

        /// <summary>
        /// 获取实例
        /// </summary>
        /// <returns></returns>
        public static ThreadStorage GetThreadStorage()
        {
            // The outer check skips the lock once the instance exists, and the inner check stops
            // two threads that both saw null from each creating one.
            if (threadStorage == null)
            {
                lock (obj)
                {
                    if (threadStorage == null)
                    {
                        threadStorage = new ThreadStorage();
                    }
                }
            }
            return threadStorage;
        }
        /// <summary>
        /// 获取数据库连接
        /// </summary>
        /// <param name="conStr"></param>
        /// <returns></returns>
        public IDbConnection GetDbConnection(string conStr = "")
        {
            if (!string.IsNullOrEmpty(conStr))
            {
                // Example: with a connection open on the default string, passing a different
                // string disposes it and a new one is created below, while passing the same string
                // keeps it.
                if (DbConnection != null && conStr != DefaultSqlConnectionString)
                {
                    DbConnection.Dispose();
                    DbConnection = null;
                }
                DefaultSqlConnectionString = conStr;
            }
            if (DbConnection == null)
            {
                DbConnection = new SQLiteConnection(DefaultSqlConnectionString);
            }

            if (DbConnection.State != ConnectionState.Open)
            {
                DbConnection.Open();
            }
            return DbConnection;
        }
        /// <summary>
        /// 开始事务
        /// </summary>
        /// <returns></returns>
        public IDbTransaction Begin()
        {
            GetDbConnection();
            if (!isBeginTran)
            {
                DbTransaction = DbConnection.BeginTransaction();
                isBeginTran = true;
            }
            return DbTransaction;
        }
        /// <summary>
        /// 提交事务
        /// </summary>
        public void Commit()
        {
            if (DbTransaction != null)
            {
                DbTransaction.Commit();
                isBeginTran = false;
            }
        }
        /// <summary>
        /// 回滚事务
        /// </summary>
        public void Rollback()
        {
            if (DbTransaction != null)
            {
                DbTransaction.Rollback();
                isBeginTran = false;
            }
        }

    }

}
