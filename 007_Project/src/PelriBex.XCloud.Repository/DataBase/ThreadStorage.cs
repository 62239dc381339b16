/*
 * Keeps one shared SQLite connection and at most one open transaction, reached through the static
 * accessor. GetDbConnection creates and opens the connection on demand from a static connection
 * string that a caller can replace. Begin, Commit and Rollback all work on that same connection,
 * so a transaction begun by one caller is shared by every other user of the instance until it is
 * committed or rolled back.
 */
using System;
using System.Data;
using System.Data.SQLite;

namespace PelriBex.XCloud.Repository.DataBase
{
    public class ThreadStorage
    {
        /// <summary>
        /// Points at DbConfig.DB_PATH under the common application data folder; it is static and
        /// GetDbConnection overwrites it, so the last string passed there applies to every later
        /// connection, including the one Begin opens.
        /// </summary>
        private static string DefaultSqlConnectionString =
                   @"Data Source=" + Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + DbConfig.DB_PATH;
        private static ThreadStorage threadStorage;
        /// <summary>
        /// Set by Begin and cleared by Commit or Rollback, so a second Begin returns the existing
        /// transaction instead of starting a nested one.
        /// </summary>
        private bool isBeginTran = false;
        public IDbConnection DbConnection { get; set; }
        public IDbTransaction DbTransaction { get; set; }


        private static object obj = new object();

        private ThreadStorage() { }

        public static ThreadStorage GetThreadStorage()
        {
            if (threadStorage == null)
            {
                lock (obj)
                {
                    threadStorage = new ThreadStorage();
                }
                
            }
            return threadStorage;
        }


        /// <summary>
        /// 获取DBConnect
        /// </summary>
        /// <returns></returns>
        public IDbConnection GetDbConnection(string conStr="")
        {
            if (!string.IsNullOrEmpty(conStr))//为了解决修复表时连接数据库一直连不是最新的库的问题，所以修复时传入指定数据库的连接字符串替换旧的
            {
                // A different string drops the cached connection so the next step opens one to the
                // new database; passing the current string keeps the open connection.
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


        public IDbTransaction Begin()
        {
            this.GetDbConnection();
            if (!isBeginTran)
            {
                DbTransaction = DbConnection.BeginTransaction();
                isBeginTran = true;
            }
            return DbTransaction;
        }

        public void Commit()
        {
            if (DbTransaction != null)
            {
                DbTransaction.Commit();
                isBeginTran = false;
            }
        }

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
