/*
 * Keeps one cached SQLite connection, built from the device model's storage path, and at most one
 * transaction on it. CreateDbConnection calls TryCreateDbConnection up to five times with a 500 ms
 * pause after each failure, and returns null if every attempt fails. TryCreateDbConnection reuses
 * the same connection object and reopens it when needed. Begin reads the cached field directly, so
 * one of the create methods must succeed before it is called. Commit and Rollback clear the
 * started flag so that a later Begin can start a new transaction.
 */
#region

using System.Data;
using System.Data.SQLite;
using System.Threading;
using PelriBex.Navitir.Device.Model;

#endregion

namespace PelriBex.Navitir.Device.DataBase
{
    /// <summary>
    ///     SQLite数据上下文
    /// </summary>
    internal class DataContext
    {
        private readonly DeviceModel deviceModel;
        private IDbConnection dbConnection;

        private IDbTransaction dbTransaction;
        /// <summary>
        /// Lets a repeated Begin keep the open transaction instead of starting a nested one.
        /// </summary>
        private bool isBeginTran;

        /// <summary>
        ///     构造函数初始化
        /// </summary>
        /// <param name="deviceModel"></param>
        public DataContext(DeviceModel deviceModel)
        {
            this.deviceModel = deviceModel;
        }

        /// <summary>
        ///     获取DB连接
        /// </summary>
        /// <returns></returns>
        public IDbConnection CreateDbConnection()
        {
            // Each failed attempt sleeps 500 ms, including the last, so five failures block for
            // about 2.5 s before null is returned.
            for (int i = 0; i < 5; i++)
            {
                IDbConnection dbConnection = TryCreateDbConnection();
                if (dbConnection != null)
                    return dbConnection;
                Thread.Sleep(500);
            }

            // Callers must check for null here, because the connection failures were swallowed.
            return null;
        }

        /// <summary>
        ///     尝试获取DB连接
        /// </summary>
        /// <returns></returns>
        public IDbConnection TryCreateDbConnection()
        {
            try
            {
                // The connection is built only on the first call, so every caller gets the same
                // object.
                if (this.dbConnection == null)
                {
                    string connectionString = "Data Source=" + this.deviceModel.DBStoragePath;
                    this.dbConnection = new SQLiteConnection(connectionString);
                }

                // A connection that was closed after earlier use is reopened rather than rebuilt.
                if (this.dbConnection.State != ConnectionState.Open)
                {
                    this.dbConnection.Open();
                }

                return this.dbConnection;
            }
            catch
            {
                // Any exception, from building or opening the connection, becomes null so that
                // CreateDbConnection can retry.
                return null;
            }
        }

        /// <summary>
        ///     执行事务
        /// </summary>
        public void Begin()
        {
            if (!this.isBeginTran)
            {
                this.dbTransaction = this.dbConnection.BeginTransaction();
                this.isBeginTran = true;
            }
        }

        /// <summary>
        ///     事务提交
        /// </summary>
        public void Commit()
        {
            if (this.dbTransaction != null)
            {
                this.dbTransaction.Commit();
                // Clearing the flag lets the next Begin start a fresh transaction.
                this.isBeginTran = false;
            }
        }

        /// <summary>
        ///     事务回滚
        /// </summary>
        public void Rollback()
        {
            if (this.dbTransaction != null)
            {
                this.dbTransaction.Rollback();
                this.isBeginTran = false;
            }
        }
    }
}
