/*
 * Thin front over the single shared ThreadStorage instance. Connection creation and Begin, Commit
 * and Rollback all forward to it, so every DataContext works on the same connection and
 * transaction state. TestConnection is the exception: it opens a separate SQLiteConnection only to
 * find out whether Open succeeds.
 */
using System;
using System.Data;
using System.Data.SQLite;

namespace PelriBex.XCloud.Report.DataBase
{
    /// <summary>
    /// 数据库上下文
    /// </summary>
    public class DataContext
    {
        /// <summary>
        /// Built once, when the type is first used, from the common application-data folder
        /// followed by DbConfig.DB_PATH. The two are joined without a separator, so any separator
        /// has to come from DB_PATH.
        /// </summary>
        private static string DefaultSqlConnectionString = $@"Data Source={Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData)}{DbConfig.DB_PATH}";

        /// <summary>
        /// 创建数据库连接
        /// </summary>
        /// <param name="sqlConnectionString"></param>
        /// <returns></returns>
        public IDbConnection CreateDbConnection(string sqlConnectionString = null)
        {
            // A non-empty string replaces the shared default and reconnects, while null keeps the
            // current connection.
            return ThreadStorage.GetThreadStorage().GetDbConnection(sqlConnectionString);
        }

        /// <summary>
        /// 开始事务
        /// </summary>
        public void Begin()
        {
            ThreadStorage.GetThreadStorage().Begin();
        }
        /// <summary>
        /// 提交事务
        /// </summary>
        public void Commit()
        {
            ThreadStorage.GetThreadStorage().Commit();
        }
        /// <summary>
        /// 回滚事务
        /// </summary>
        public void Rollback()
        {
            ThreadStorage.GetThreadStorage().Rollback();
        }

        /// <summary>
        /// 测试连接
        /// </summary>
        /// <param name="sqlConnectionString"></param>
        /// <returns></returns>
        public bool TestConnection(string sqlConnectionString = null)
        {
            try
            {
                string connect = sqlConnectionString;
                if (string.IsNullOrEmpty(connect))
                {
                    connect = DefaultSqlConnectionString;
                }
                // Opened only as a probe. Any exception from building or opening the connection,
                // such as a malformed string or a bad path, is caught and turned into false.
                IDbConnection conn = new SQLiteConnection(connect);
                conn.Open();
                return true;
            }
            catch
            {
                return false;
            }
        }
    }
}
