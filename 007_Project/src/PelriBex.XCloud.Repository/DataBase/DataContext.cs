/*
 * Gives repository code a connection and transaction entry point: CreateDbConnection, Begin,
 * Commit and Rollback all forward to the object from ThreadStorage.GetThreadStorage().
 * TestConnection instead opens its own SQLite connection to report whether the database can be
 * reached.
 */
using System;
using System.Data;
using System.Data.SQLite;
using Dommel;

namespace PelriBex.XCloud.Repository.DataBase
{
    public class DataContext
    {
        /// <summary>
        /// Built once by plain concatenation of the common application data folder and
        /// DbConfig.DB_PATH, so DB_PATH must carry its own leading separator.
        /// </summary>
        private static String DefaultSqlConnectionString = "Data Source=" + Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + DbConfig.DB_PATH;

        public IDbConnection CreateDbConnection(String sqlConnectionString = null)
        {
            return ThreadStorage.GetThreadStorage().GetDbConnection(sqlConnectionString);
        }

        public void Begin()
        {
            ThreadStorage.GetThreadStorage().Begin();
        }

        public void Commit()
        {
            ThreadStorage.GetThreadStorage().Commit();
        }

        public void Rollback()
        {
            ThreadStorage.GetThreadStorage().Rollback();
        }

        public Boolean TestConnection(String sqlConnectionString = null)
        {
            try
            {
                String connStr = sqlConnectionString;
                if (String.IsNullOrEmpty(connStr)) { connStr = DefaultSqlConnectionString; }
                IDbConnection conn = new SQLiteConnection(connStr);
                conn.Open();
                return true;
            }
            catch { }
            // Any exception from building or opening the connection lands here as false.
            return false;
        }
    }
}
