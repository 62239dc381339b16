/*
 * Creates the SQLite database on first start and migrates its schema one version at a time, up to
 * version 6. The Version column of the admin table holds the current schema version.
 * TestConnection builds the database from a bundled script when it has no tables, then probes the
 * admin table. UpdateDataBase reads the stored version and runs each later UpdateToVersionN in
 * ascending order inside one unit of work, which commits only after the last step. Each step
 * writes its own number back into the admin table.
 */
using PelriBex.XCloud.Infrastructure.Log;
using PelriBex.XCloud.Repository.Base;
using PelriBex.XCloud.Repository.DataBase.DAO;
using PelriBex.XCloud.Repository.DataBase.Model;
using NORVAVAN.PdmIR.Domain;
using NORVAVAN.PdmIR.Domain.DataBase.Service;
using NORVAVAN.PdmIR.Domain.Helper;
using System;
using System.IO;
using System.Linq;
using PelriBex.XCloud.Repository.DataBase;

namespace PelriBex.XCloud.Repository.Service
{
    public class DataBaseServiceImpl : IDataBaseService
    {
        /// <summary>
        /// Resolved from the IoC container when the instance is built; UpdateDataBase begins it
        /// before the first migration step and commits or rolls it back after the last.
        /// </summary>
        readonly IUnitOfWork unitOfWork = IoCHelper.GetInstance<IUnitOfWork>();
        /// <summary>
        /// Admin table name. Only UpdateToVersion5 uses this constant for its version write; the
        /// other steps spell the table name inline.
        /// </summary>
        private const string ADMIN = "PM_Admin";

        #region 版本2 2019年08月13日 17:08:57
        /// <summary>
        /// Layout of PM_TaskItemROI from version 2 on; UpdateToVersion2 recreates the table from
        /// this text and then copies the old rows into it.
        /// </summary>
        private const string TABLE_PM_TaskItemROI_VERSION2 =
                  @"create table if not exists PM_TaskItemROI (
                    ""TaskItemUUID""  TEXT(64) NOT NULL DEFAULT '',
                    ""ID""  INTEGER NOT NULL,
                    ""Name""  TEXT(256) NOT NULL DEFAULT '',
                    ""Max""  FLOAT NOT NULL DEFAULT 0,
                    ""Min""  FLOAT NOT NULL DEFAULT 0,
                    ""SystemDefectType""  INTEGER NOT NULL DEFAULT 0,
                    ""SystemDefectText""  TEXT(256) DEFAULT '',
                    ""UserDefectType""  INTEGER NOT NULL DEFAULT 0,
                    ""UserDefectText""  TEXT(256) DEFAULT ''
                    )";
        #endregion

        #region 版本5 2019年12月13日 08:15:28
        /// <summary>
        /// Layout of PM_TaskItemEx from version 5 on, used by UpdateToVersion5 in the same rename,
        /// recreate, copy and drop sequence.
        /// </summary>
        private const string TABLE_PM_TaskItemEx_VERSION5 =
            @"create table if not exists PM_TaskItemEx(
                    ""TaskItemUUID""  TEXT(64) NOT NULL DEFAULT '',
                    ""ID""  INTEGER NOT NULL,
                    ""IRPath""  TEXT(256) DEFAULT '',
                    ""DCPath""  TEXT(256) DEFAULT '',
                    ""ShotDate""  TEXT(32) DEFAULT '')";
        #endregion

        /// <summary>
        /// 管理员数据库访问实现类实例
        /// </summary>
        readonly IDAOBase<AdminModel> adminDAO;

        /// <summary>
        /// 构造
        /// </summary>
        public DataBaseServiceImpl()
        {
            adminDAO = DAOFactory<AdminModel>.CreateDAO();
        }

        /// <inheritdoc />
        public bool TestConnection()
        {
            // Any exception, whether from creating the folder, running the script or reading the
            // admin table, is swallowed and reported as false.
            try
            {
                CreateDataBase();
                // Looks up key "0" only to prove the admin table can be queried; the returned row
                // is discarded.
                adminDAO.GetByKey(0.ToString());
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// 数据库没有表时（首次启动），按 DataBase/Navitir.sql 建立版本6的数据库
        /// </summary>
        private void CreateDataBase()
        {
            // DbConfig.DB_PATH is appended to the common application data folder by plain string
            // concatenation, not Path.Combine. CreateDirectory does nothing if the folder already
            // exists.
            string dbFile = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + DbConfig.DB_PATH;
            Directory.CreateDirectory(Path.GetDirectoryName(dbFile));
            // Only a database with no tables at all gets the script; a database with even one
            // table is left to UpdateDataBase.
            if (Convert.ToInt32(adminDAO.ExecuteScalar("select count(1) from sqlite_master where type='table'")) == 0)
            {
                // The script is read from the DataBase folder under the application's base
                // directory and run as one batch. If it leaves the admin version at 6, the
                // migration loop later has nothing to do.
                adminDAO.Execute(System.IO.File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "DataBase", "Navitir.sql")));
            }
        }

        /// <inheritdoc />
        public void UpdateDataBase()
        {
            try
            {
                unitOfWork.Begin();
                //获取版本号
                int version = adminDAO.QueryList()[0].Version;

                // Steps through every version above the stored one, up to 6. For example, a stored
                // 3 runs UpdateToVersion4, 5 and 6 in that order. A stored 6 or higher runs
                // nothing. If the admin table has no row, the [0] read above throws, and the catch
                // below rolls back.
                while (version < 6)
                {
                    version++;
                    if (version == 2)
                    {
                        UpdateToVersion2();
                    }
                    if (version == 3)
                    {
                        UpdateToVersion3();
                    }
                    if (version == 4)
                    {
                        UpdateToVersion4();
                    }
                    if (version == 5)
                    {
                        UpdateToVersion5();
                    }
                    if (version == 6)
                    {
                        UpdateToVersion6();
                    }
                }
                // Commit comes only after the final step, so the steps are committed together or
                // not at all.
                unitOfWork.Commit();
            }
            catch (Exception ex)
            {
                // Failures are logged and swallowed, so callers never see an exception from a
                // failed migration.
                unitOfWork.Rollback();
                Logger.Error(ex.ToString());
            }
        }

        /// <summary>
        /// 数据库更新到版本2的代码，视图必须删掉，否则无法修改表结构，更新期间需要把依赖相关表的视图都剔除并在代码中更新
        /// </summary>
        private void UpdateToVersion2()
        {
            // Views over the two tables are dropped first because, as the summary notes, the
            // tables cannot be changed while the views exist. Nothing in this step recreates them.
            string sql_PM_TaskItemROI = "DROP  VIEW  IF  EXISTS  PM_View_TaskItemROI;";
            string sql_PM_TaskItemEx = "DROP  VIEW  IF  EXISTS  PM_View_TaskItemEx;";

            adminDAO.Execute(sql_PM_TaskItemROI);
            adminDAO.Execute(sql_PM_TaskItemEx);
            //向巡检日报中添加 字段
            string sql_UpdateTicks = "ALTER TABLE PM_Daily ADD \"UpdateTicks\" INTEGER;";
            string sql_Emissivity = "ALTER TABLE PM_Daily ADD \"Emissivity\" real;";

            // A column is added only if the table's CREATE text in sqlite_master does not already
            // contain its name. A rerun therefore does not try to add a duplicate column.
            if (adminDAO.ExecuteScalar("select name from sqlite_master where name='PM_Daily' and sql like '%UpdateTicks%'") == null)
            {
                adminDAO.Execute(sql_UpdateTicks);
            }
            if (adminDAO.ExecuteScalar("select name from sqlite_master where name='PM_Daily' and sql like '%Emissivity%'") == null)
            {
                adminDAO.Execute(sql_Emissivity);
            }

            //Copy-Transfer-Delete-Rename Table
            string backupTable = "PM_TaskItemROI_temp";
            // SQLite's ALTER TABLE cannot redefine columns, so the table is renamed aside,
            // recreated from the version 2 layout, refilled from the copy, and the copy is
            // dropped.
            string renameTable = "ALTER TABLE PM_TaskItemROI RENAME TO " + backupTable;
            adminDAO.Execute(renameTable);
            adminDAO.Execute(TABLE_PM_TaskItemROI_VERSION2);
            // Only the nine named columns are copied; any other column the old table had is lost
            // when the backup table is dropped.
            renameTable = "INSERT INTO \"PM_TaskItemROI\" ( \"TaskItemUUID\",\"ID\", \"Name\", \"Max\", \"Min\", \"SystemDefectText\", \"UserDefectText\", \"UserDefectType\", \"SystemDefectType\") SELECT \"TaskItemUUID\",\"ID\", \"Name\", \"Max\", \"Min\", \"SystemDefectText\", \"UserDefectText\", \"UserDefectType\", \"SystemDefectType\" FROM \"" + backupTable + "\"";
            adminDAO.Execute(renameTable);
            adminDAO.Execute("DROP TABLE IF EXISTS " + backupTable);

            AdminModel adminModel = new AdminModel
            {
                Version = 2,
            };
            // The UPDATE has no WHERE clause, so every PM_Admin row receives the new version. The
            // AdminModel only carries the number.
            adminDAO.Execute(string.Format("update PM_Admin set Version={0}", adminModel.Version.ToString()));
        }

        /// <summary>
        /// 数据库更新到版本3的代码
        /// </summary>
        private void UpdateToVersion3()
        {
            //向巡检日报中添加 字段
            string sql_UserName = "ALTER TABLE PM_Daily ADD \"UserName\" TEXT(256);";

            // Same sqlite_master substring check as in version 2, so an existing UserName column
            // is not added twice.
            if (adminDAO.ExecuteScalar("select name from sqlite_master where name='PM_Daily' and sql like '%UserName%'") == null)
            {
                adminDAO.Execute(sql_UserName);
            }
            AdminModel adminModel = new AdminModel
            {
                Version = 3,
            };
            adminDAO.Execute(string.Format("update PM_Admin set Version={0}", adminModel.Version.ToString()));
        }
        /// <summary>
        ///  数据库更新到版本4的代码
        /// </summary>
        private void UpdateToVersion4()
        {
            // IF NOT EXISTS leaves an existing PM_IPSegment table untouched, whatever columns it
            // has.
            string sql_CreateTable = "";

            sql_CreateTable += "CREATE TABLE if not exists  \"PM_IPSegment\" (";
            sql_CreateTable += "  \"ID\" text NOT NULL,";
            sql_CreateTable += "  \"IPBegin\" TEXT,";
            sql_CreateTable += "  \"IPEnd\" TEXT,";
            sql_CreateTable += "  \"CreateDate\" TEXT,";
            sql_CreateTable += "  \"Remark\" TEXT,";
            sql_CreateTable += "  PRIMARY KEY (\"ID\")";
            sql_CreateTable += ")";

            adminDAO.Execute(sql_CreateTable);

            AdminModel adminModel = new AdminModel { Version = 4 };
            adminDAO.Execute(string.Format("update PM_Admin set Version={0}", adminModel.Version.ToString()));
        }
        /// <summary>
        ///  数据库更新到版本5的代码
        /// </summary>
        private void UpdateToVersion5()
        {
            // Same rename, recreate, copy and drop sequence as version 2, applied to PM_TaskItemEx
            // and its five columns.
            string backupTable = "PM_TaskItemEx_temp";
            string renameTable = "ALTER TABLE PM_TaskItemEx RENAME TO " + backupTable;
            adminDAO.Execute(renameTable);
            adminDAO.Execute(TABLE_PM_TaskItemEx_VERSION5);
            renameTable = "INSERT INTO \"PM_TaskItemEx\" ( \"TaskItemUUID\",\"ID\", \"IRPath\", \"DCPath\", \"ShotDate\") SELECT \"TaskItemUUID\",\"ID\", \"IRPath\", \"DCPath\", \"ShotDate\" FROM \"" + backupTable + "\"";
            adminDAO.Execute(renameTable);
            adminDAO.Execute("DROP TABLE IF EXISTS " + backupTable);

            AdminModel adminModel = new AdminModel { Version = 5 };
            adminDAO.Execute(string.Format("update " + ADMIN + " set Version={0}", adminModel.Version.ToString()));
        }
        /// <summary>
        ///  数据库更新到版本6的代码
        /// </summary>
        private void UpdateToVersion6()
        {
            //添加两条数据
            string sql = "select count(1) from PM_ReportTemplate where name='设备带电检测报告.zip'";
            object number = adminDAO.ExecuteScalar(sql);
            // Each report template row is inserted only when the count query finds no row with
            // that name; a null scalar counts as zero.
            if (number == null || number.ToString().Equals("0"))
            {
                sql = "INSERT INTO PM_ReportTemplate(Name,ReportType,ModifiedDate) VALUES('设备带电检测报告.zip', 1, '2022-01-06 10:01:01')";
                adminDAO.Execute(sql);
            }
            sql = "select count(1) from PM_ReportTemplate where name='设备带电检测报告(按检测点).zip'";
            number = adminDAO.ExecuteScalar(sql);
            if (number == null || number.ToString().Equals("0"))
            {
                sql = "INSERT INTO PM_ReportTemplate(Name,ReportType,ModifiedDate) VALUES('设备带电检测报告(按检测点).zip', 2, '2022-01-06 10:01:01')";
                adminDAO.Execute(sql);
            }

            // The version is written only after both template rows have been checked or inserted.
            AdminModel adminModel = new AdminModel { Version = 6 };
            adminDAO.Execute(string.Format("update PM_Admin set Version={0}", adminModel.Version.ToString()));
        }

    }
}
