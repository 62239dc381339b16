// Stand-in IR camera: the camera's storage, laid out as its SD card the way
// 023's removable-drive path reads it: `.config_lite` (DeviceConfig JSON), `Navitir/Navitir.db` (the device schema,
// Navitir.sql) and the ledger, task and daily image folders. The HTTP API of DeviceServer works on this same folder.
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.IO;
using System.IO.Compression;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace NaviTiR.Stubs.Device
{
    /// <summary>
    /// The camera's storage (its SD card): config, device database and image folders.
    /// </summary>
    public class DeviceCard
    {
        public const string ConfigFileName = ".config_lite";
        public const string LedgerPath = "Navitir/Ledger";
        public const string TaskPath = "Navitir/Task";
        public const string DailyPath = "Navitir/Daily";
        public const string ImportPath = "Navitir/Import";
        public const string ImportProtocolPath = "Navitir/Protocol";

        private readonly object dbLock = new object();
        private readonly Dictionary<string, string> pendingTemplates = new Dictionary<string, string>();

        public DeviceCard(string rootDirectory)
        {
            RootDirectory = Path.GetFullPath(rootDirectory);
        }

        public string RootDirectory { get; private set; }

        /// <summary>
        /// The device database: in the parent folder of LedgerPath, as 023's SynServiceManager looks for it.
        /// </summary>
        public string DatabasePath
        {
            get { return Full("Navitir", "Navitir.db"); }
        }

        private string ConfigPath
        {
            get { return Full(ConfigFileName); }
        }

        /// <summary>
        /// Lays the folder out as the camera's SD card; what is already there is kept.
        /// </summary>
        public void LayOut(string serialNumber)
        {
            foreach (string dir in new[] { LedgerPath, TaskPath, DailyPath, ImportPath, ImportProtocolPath })
            {
                Directory.CreateDirectory(Full(dir));
            }
            if (!File.Exists(ConfigPath))
            {
                JObject config = new JObject
                {
                    ["SerialNumber"] = serialNumber, ["Version"] = "3", ["AppType"] = "NaviTiR", ["AppVersion"] = "V2.9.1",
                    ["Brand"] = "Fotric", ["DeviceModel"] = "Falcon-S", ["DeviceType"] = "Falcon", ["PCMinVersion"] = "V1.4.0",
                    ["DataUpdateTicks"] = DateTime.Now.Ticks, ["EnableUpLoadZip"] = true,
                    ["LedgerPath"] = LedgerPath, ["TaskPath"] = TaskPath, ["DailyPath"] = DailyPath,
                    ["ImportPath"] = ImportPath, ["ImportProtocolPath"] = ImportProtocolPath
                };
                File.WriteAllText(ConfigPath, config.ToString());
            }
            using (Stream stream = typeof(DeviceCard).Assembly.GetManifestResourceStream("Navitir.sql"))
            using (StreamReader reader = new StreamReader(stream))
            {
                Run(reader.ReadToEnd());
            }
        }

        public JObject ReadConfig()
        {
            lock (dbLock)
            {
                return JObject.Parse(File.ReadAllText(ConfigPath));
            }
        }

        /// <summary>
        /// Marks the device data as changed (DataUpdateTicks), so that the PC downloads the database again.
        /// </summary>
        private void Touch()
        {
            lock (dbLock)
            {
                JObject config = JObject.Parse(File.ReadAllText(ConfigPath));
                config["DataUpdateTicks"] = Math.Max(DateTime.Now.Ticks, (long)config["DataUpdateTicks"] + 1);
                File.WriteAllText(ConfigPath, config.ToString());
            }
        }

        /// <summary>
        /// /ledger/sync: stores the ledger and its test points; answers the points whose template the device lacks
        /// or holds in another version.
        /// </summary>
        public List<string> SyncLedger(JObject ledger)
        {
            string ledgerId = (string)ledger["id"];
            string now = Now();
            List<string> needTemplate = new List<string>();
            lock (dbLock)
            {
                using (SQLiteConnection connection = Open())
                using (SQLiteTransaction transaction = connection.BeginTransaction())
                {
                    Run(connection, "INSERT OR REPLACE INTO Ledger (ID, RelationID, Site, CreateDate, UpdateDate) VALUES (@p0, @p1, @p2, @p3, @p4)",
                        ledgerId, RelationJson(ledger), (string)ledger["name"], (string)ledger["createDate"] ?? now, (string)ledger["updateDate"] ?? now);
                    Run(connection, "UPDATE LedgerItem SET enable=0 WHERE ledgerID=@p0", ledgerId);
                    int locationIndex = 0;
                    foreach (JToken location in Items(ledger, "locationList"))
                    {
                        int deviceIndex = 0;
                        locationIndex++;
                        foreach (JToken device in Items(location, "deviceList"))
                        {
                            int pointIndex = 0;
                            deviceIndex++;
                            foreach (JToken point in Items(device, "inspectionPointList"))
                            {
                                string pointId = (string)point["id"];
                                pointIndex++;
                                Run(connection, "INSERT OR REPLACE INTO LedgerItem (ID, ledgerID, RelationID, Part, Phase, Bay, Equipment, EquipmentNo, SortNumber, CreateDate, UpdateDate, enable) "
                                    + "VALUES (@p0, @p1, @p2, @p3, '', @p4, @p5, '', @p6, @p7, @p8, 1)",
                                    pointId, ledgerId, RelationJson(point), (string)point["name"], (string)location["name"], (string)device["name"],
                                    string.Format("{0:D3}{1:D3}{2:D3}", locationIndex, deviceIndex, pointIndex),
                                    (string)point["createDate"] ?? now, (string)point["updateDate"] ?? now);
                                JToken template = point["template"];
                                if (template != null && template.Type == JTokenType.Object)
                                {
                                    string updateDate = (string)template["updateDate"];
                                    if (!string.Equals(Scalar(connection, "SELECT UpdateDate FROM LedgerItemData WHERE ID=@p0", pointId) as string, updateDate))
                                    {
                                        needTemplate.Add(pointId);
                                        pendingTemplates[pointId] = updateDate;
                                    }
                                }
                            }
                        }
                    }
                    transaction.Commit();
                }
            }
            Touch();
            return needTemplate;
        }

        /// <summary>
        /// /template/upload: unpacks a test point's template (IR, DC, ORB and .dat files) into the ledger's folder and records it.
        /// </summary>
        public void SaveTemplate(string ledgerId, string pointId, string zipFile)
        {
            string dir = Full(LedgerPath, ledgerId);
            string ir = null, dc = null, orb = null;
            Directory.CreateDirectory(dir);
            using (ZipArchive zip = ZipFile.OpenRead(zipFile))
            {
                foreach (ZipArchiveEntry entry in zip.Entries.Where(e => e.Name.Length > 0))
                {
                    entry.ExtractToFile(Path.Combine(dir, entry.Name), true);
                    string extension = Path.GetExtension(entry.Name).ToLowerInvariant();
                    if (extension == ".orb")
                    {
                        orb = entry.Name;
                    }
                    else if (entry.Name.EndsWith("-IR.jpg", StringComparison.OrdinalIgnoreCase))
                    {
                        ir = entry.Name;
                    }
                    else if (extension == ".jpg")
                    {
                        dc = entry.Name;
                    }
                }
            }
            lock (dbLock)
            {
                string updateDate;
                if (!pendingTemplates.TryGetValue(pointId, out updateDate))
                {
                    updateDate = Now();
                }
                pendingTemplates.Remove(pointId);
                Run("INSERT OR REPLACE INTO LedgerItemData (ID, IRPath, DCPath, ORBPath, CreateDate, UpdateDate, UpdateTicks, TemplateState) "
                    + "VALUES (@p0, @p1, @p2, @p3, COALESCE((SELECT CreateDate FROM LedgerItemData WHERE ID=@p0), @p4), @p5, @p6, 1)",
                    pointId, ir, dc, orb, Now(), updateDate, DateTimeOffset.Now.ToUnixTimeMilliseconds());
            }
            Touch();
        }

        /// <summary>
        /// /template/download: a test point's template files, zipped; null when the device holds none.
        /// </summary>
        public byte[] ZipTemplate(string ledgerId, string pointId)
        {
            Dictionary<string, object> row = Row("SELECT IRPath, DCPath, ORBPath FROM LedgerItemData WHERE ID=@p0", pointId);
            if (row == null)
            {
                return null;
            }
            string orb = row["ORBPath"] as string;
            string dat = string.IsNullOrEmpty(orb) ? null : Path.GetFileNameWithoutExtension(orb) + ".dat";
            return Zip(Full(LedgerPath, ledgerId), row["IRPath"] as string, row["DCPath"] as string, orb, dat);
        }

        /// <summary>
        /// /daily_task/download: a daily inspection record's images, zipped.
        /// </summary>
        public byte[] ZipDaily(string dailyItemId)
        {
            Dictionary<string, object> row = Row("SELECT LedgerID, LedgerItemID, IRPath, DCPath, CreateDate FROM DailyItemData WHERE ID=@p0", dailyItemId);
            if (row == null)
            {
                return null;
            }
            string day = Convert.ToDateTime(row["CreateDate"]).ToString("yyyy-MM-dd");
            return Zip(Full(DailyPath, (string)row["LedgerID"], (string)row["LedgerItemID"], day), row["IRPath"] as string, row["DCPath"] as string);
        }

        /// <summary>
        /// /task/download: a task item's images and attachments, zipped.
        /// </summary>
        public byte[] ZipTaskItem(string taskItemId)
        {
            Dictionary<string, object> row = Row("SELECT TaskID, IRPath, DCPath FROM TaskItem WHERE ID=@p0", taskItemId);
            if (row == null)
            {
                return null;
            }
            List<string> names = new List<string> { row["IRPath"] as string, row["DCPath"] as string };
            foreach (Dictionary<string, object> attachment in Rows("SELECT IRPath, DCPath FROM TaskItemExs WHERE ItemID=@p0", taskItemId))
            {
                names.Add(attachment["IRPath"] as string);
                names.Add(attachment["DCPath"] as string);
            }
            return Zip(Full(TaskPath, (string)row["TaskID"]), names.ToArray());
        }

        /// <summary>
        /// /data/download: the device database, zipped.
        /// </summary>
        public byte[] ZipDatabase()
        {
            lock (dbLock)
            {
                return Zip(Path.GetDirectoryName(DatabasePath), Path.GetFileName(DatabasePath));
            }
        }

        /// <summary>
        /// The camera shoots a daily inspection of a test point: images into the daily folder, the record into DailyItemData,
        /// its measured target (temperatures, defect type as DefectType's number) into DailyItemROI.
        /// </summary>
        public string AddDailyShot(string ledgerId, string pointId, string irFile, string dcFile, DateTime shotTime, float maxTemperature, float minTemperature, int defectType)
        {
            string id = Guid.NewGuid().ToString("N");
            CopyInto(Full(DailyPath, ledgerId, pointId, shotTime.ToString("yyyy-MM-dd")), irFile, dcFile);
            Run("INSERT INTO DailyItemData (ID, LedgerID, LedgerItemID, IRPath, DCPath, Measure, Environment, CreateDate, UpdateDate, UpdateTicks) "
                + "VALUES (@p0, @p1, @p2, @p3, @p4, '', '', @p5, @p5, @p6)",
                id, ledgerId, pointId, Path.GetFileName(irFile), Path.GetFileName(dcFile), shotTime.ToString("yyyy-MM-dd HH:mm:ss"), new DateTimeOffset(shotTime).ToUnixTimeMilliseconds());
            Run("INSERT INTO DailyItemROI (Name, Emissivity, Independent, MaxTemperature, MinTemperature, SystemDefectType, SystemDefectText, UserDefectType, UserDefectText, ItemDataId) "
                + "VALUES ('R1', 0.95, 0, @p0, @p1, @p2, '', @p2, '', @p3)", maxTemperature, minTemperature, defectType, id);
            Touch();
            return id;
        }

        /// <summary>
        /// The camera starts an inspection task on a ledger.
        /// </summary>
        public string AddTask(string ledgerId, string name, DateTime createTime)
        {
            string id = Guid.NewGuid().ToString("N");
            Directory.CreateDirectory(Full(TaskPath, id));
            Run("INSERT INTO Task (ID, LedgerID, Name, UserName, Environment, CreateDate, UpdateDate) VALUES (@p0, @p1, @p2, '', '', @p3, @p3)",
                id, ledgerId, name, createTime.ToString("yyyy-MM-dd HH:mm:ss"));
            Touch();
            return id;
        }

        /// <summary>
        /// The camera shoots a test point within a task: images into the task's folder, the record into TaskItem.
        /// </summary>
        public string AddTaskShot(string taskId, string pointId, string irFile, string dcFile, DateTime shotTime)
        {
            string id = Guid.NewGuid().ToString("N");
            CopyInto(Full(TaskPath, taskId), irFile, dcFile);
            Run("INSERT INTO TaskItem (ID, LedgerItemID, TaskID, IRPath, DCPath, Measure, Environment, CreateDate, UpdateDate) VALUES (@p0, @p1, @p2, @p3, @p4, '', '', @p5, @p5)",
                id, pointId, taskId, Path.GetFileName(irFile), Path.GetFileName(dcFile), shotTime.ToString("yyyy-MM-dd HH:mm:ss"));
            Touch();
            return id;
        }

        private static void CopyInto(string dir, params string[] files)
        {
            Directory.CreateDirectory(dir);
            foreach (string file in files)
            {
                File.Copy(file, Path.Combine(dir, Path.GetFileName(file)), true);
            }
        }

        /// <summary>
        /// Zips the named files of a folder; null when one is missing.
        /// </summary>
        private static byte[] Zip(string dir, params string[] names)
        {
            using (MemoryStream stream = new MemoryStream())
            {
                using (ZipArchive zip = new ZipArchive(stream, ZipArchiveMode.Create, true))
                {
                    foreach (string name in names.Where(n => !string.IsNullOrEmpty(n)).Distinct())
                    {
                        string path = Path.Combine(dir, name);
                        if (!File.Exists(path))
                        {
                            return null;
                        }
                        zip.CreateEntryFromFile(path, name);
                    }
                }
                return stream.ToArray();
            }
        }

        private string Full(params string[] parts)
        {
            return Path.Combine(new[] { RootDirectory }.Concat(parts.SelectMany(p => p.Split('/'))).ToArray());
        }

        private static string Now()
        {
            return DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
        }

        private static string RelationJson(JToken token)
        {
            JToken list = token["relationIdList"];
            return list != null && list.Type == JTokenType.Array ? list.ToString(Newtonsoft.Json.Formatting.None) : "[]";
        }

        private static IEnumerable<JToken> Items(JToken token, string name)
        {
            return token[name] as JArray ?? new JArray();
        }

        private SQLiteConnection Open()
        {
            SQLiteConnection connection = new SQLiteConnection("Data Source=" + DatabasePath + ";Pooling=False");
            connection.Open();
            return connection;
        }

        private static SQLiteCommand Command(SQLiteConnection connection, string sql, object[] values)
        {
            SQLiteCommand command = new SQLiteCommand(sql, connection);
            for (int i = 0; i < values.Length; i++)
            {
                command.Parameters.AddWithValue("@p" + i, values[i] ?? DBNull.Value);
            }
            return command;
        }

        private static void Run(SQLiteConnection connection, string sql, params object[] values)
        {
            using (SQLiteCommand command = Command(connection, sql, values))
            {
                command.ExecuteNonQuery();
            }
        }

        private static object Scalar(SQLiteConnection connection, string sql, params object[] values)
        {
            using (SQLiteCommand command = Command(connection, sql, values))
            {
                return command.ExecuteScalar();
            }
        }

        private void Run(string sql, params object[] values)
        {
            lock (dbLock)
            {
                using (SQLiteConnection connection = Open())
                {
                    Run(connection, sql, values);
                }
            }
        }

        private List<Dictionary<string, object>> Rows(string sql, params object[] values)
        {
            List<Dictionary<string, object>> rows = new List<Dictionary<string, object>>();
            lock (dbLock)
            {
                using (SQLiteConnection connection = Open())
                using (SQLiteCommand command = Command(connection, sql, values))
                using (SQLiteDataReader reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        Dictionary<string, object> row = new Dictionary<string, object>();
                        for (int i = 0; i < reader.FieldCount; i++)
                        {
                            row[reader.GetName(i)] = reader.IsDBNull(i) ? null : reader.GetValue(i);
                        }
                        rows.Add(row);
                    }
                }
            }
            return rows;
        }

        private Dictionary<string, object> Row(string sql, params object[] values)
        {
            return Rows(sql, values).FirstOrDefault();
        }
    }
}
