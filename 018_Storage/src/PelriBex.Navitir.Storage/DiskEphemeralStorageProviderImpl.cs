/*
 * Builds filesystem paths for temporary and cached data, mostly under the machine-wide common
 * application data folder inside the configured data root directory, with subtrees for device,
 * cloud, import and report template data. The base paths are computed once from configuration when
 * the type is first initialized, so the configuration must be resolvable through the container by
 * then. The methods only return path strings and create no directories; the one exception writes a
 * blank image when a template file is missing.
 */
using System;
using NORVAVAN.PdmIR.Domain.Storage;
using NORVAVAN.PdmIR.Domain;
using PelriBex.Navitir.Config;
using NORVAVAN.PdmIR.Domain.Preference.Repository;
using NORVAVAN.PdmIR.Domain.Preference.ValObject;
using PelriBex.LanguageUtils;
using System.IO;
using PelriBex.Navitir.Types;
using System.Drawing;
using PelriBex.XCloud.Infrastructure.Utils;

namespace PelriBex.Navitir.Storage
{
    public class DiskEphemeralStorageProvider : IEphemeralStorageProvider
    {
        private static readonly string DATA_PATH_CACHE = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
        /// <summary>
        /// Path.Combine keeps the embedded backslash, so this yields &lt;common data&gt;\&lt;data
        /// root&gt;\Device; the Cloud, Import and ReportTemplate fields follow the same pattern.
        /// </summary>
        private static readonly string DATA_PATH_CACHE_DEVICE = Path.Combine(DATA_PATH_CACHE, GetDirName() + @"\Device");
        private static readonly string DATA_PATH_CACHE_CLOUD = Path.Combine(DATA_PATH_CACHE, GetDirName() + @"\Cloud");
        private static readonly string DATA_PATH_CACHE_IMPORT = Path.Combine(DATA_PATH_CACHE, GetDirName() + @"\Import");
        private static readonly string DATA_PATH_CACHE_TEMPLATE = Path.Combine(DATA_PATH_CACHE, GetDirName() + @"\ReportTemplate");
        public static DiskEphemeralStorageProvider Instance
        {
            get { return Nested.instance; }
        }

        /// <summary>
        /// Holding the instance in a nested class delays its construction until Instance is first
        /// read.
        /// </summary>
        private static class Nested
        {
            internal static readonly DiskEphemeralStorageProvider instance = new DiskEphemeralStorageProvider();
        }

        private static string GetDirName()
        {
            return IoCHelper.GetInstance<IConfiguration>().DataRootDirName;
        }

        /// <summary>
        /// With device D1 and ledger L1 this returns &lt;common data&gt;\&lt;data
        /// root&gt;\Device\D1\Ledger\L1; the task and daily variants only change the middle folder.
        /// </summary>
        public string GetLedgerEphemeralStorage(DeviceID deviceID, LedgerID ledgerID)
        {
            return Path.Combine(DATA_PATH_CACHE_DEVICE, deviceID.ID, "Ledger", ledgerID.ID);
        }

        public string GetTaskEphemeralStorage(DeviceID deviceID, TaskID taskID)
        {
            return Path.Combine(DATA_PATH_CACHE_DEVICE, deviceID.ID, "Task", taskID.ID);
        }

        public string GetDailyEphemeralStorage(DeviceID deviceID, LedgerID ledgerID)
        {
            return Path.Combine(DATA_PATH_CACHE_DEVICE, deviceID.ID, "Daily", ledgerID.ID);
        }

        /// <summary>
        /// These ID-only overloads sit directly under the data root, outside the Device folder, and
        /// read the configured root name on every call instead of using the cached fields.
        /// </summary>
        public string GetLedgerEphemeralStorage(LedgerID ledgerID)
        {
            return Path.Combine(DATA_PATH_CACHE, GetDirName() + @"\Ledger", ledgerID.ID);
        }

        public string GetTaskEphemeralStorage(TaskID taskID)
        {
            return Path.Combine(DATA_PATH_CACHE, GetDirName() + @"\Task", taskID.ID);
        }

        public string GetDailyEphemeralStorage(LedgerID ledgerID)
        {
            return Path.Combine(DATA_PATH_CACHE, GetDirName() + @"\Daily", ledgerID.ID);
        }

        public string GetDeviceDBEphemeralStorage(DeviceID deviceID)
        {
            return Path.Combine(DATA_PATH_CACHE_DEVICE, deviceID.ID);
        }

        public string GetImportEphemeralStorage()
        {
            return DATA_PATH_CACHE_IMPORT;
        }

        public string GetCloudLedgerEphemeralStorage(LedgerID ledgerID)
        {
            return Path.Combine(DATA_PATH_CACHE_CLOUD, "Ledger", ledgerID.ID);
        }

        public string GetCloudTaskEphemeralStorage(TaskID taskID)
        {
            return Path.Combine(DATA_PATH_CACHE_CLOUD, "Task", taskID.ID);
        }

        /// <summary>
        /// Upload folders nest inside the cloud Ledger, Task and Daily folders, for example
        /// &lt;cloud&gt;\Ledger\Upload\L1.
        /// </summary>
        public string GetUploadEphemeralStorage(LedgerID ledgerID)
        {
            return Path.Combine(DATA_PATH_CACHE_CLOUD, "Ledger\\Upload", ledgerID.ID);
        }

        public string GetUploadEphemeralStorage(TaskID taskID)
        {
            return Path.Combine(DATA_PATH_CACHE_CLOUD, @"Task\Upload", taskID.ID);
        }

        public string GetUploadDailyEphemeralStorage(LedgerID ledgerID)
        {
            return Path.Combine(DATA_PATH_CACHE_CLOUD, @"Daily\Upload", ledgerID.ID);
        }

        public string GetCloudDailyEphemeralStorage()
        {
            return Path.Combine(DATA_PATH_CACHE_CLOUD, "Daily");
        }

        public string GetReportTemplateEphemeralStorage()
        {
            return DATA_PATH_CACHE_TEMPLATE;
        }

        /// <summary>
        /// Template images are resolved against the application's base directory, not the data
        /// folder.
        /// </summary>
        public string GetTemplateIRStorage()
        {
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Template", "Batch_Modules.jpg");
        }

        public string GetTemplateDCStorage()
        {
            var path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Template", "Batch_Modules_DC.jpg");
            // A missing DC template is replaced by a blank 384 by 288 bitmap so the returned path
            // points to an existing file; this needs write access to the application folder.
            if (!File.Exists(path))
            {
                Bitmap b = new Bitmap(384, 288);
                b.Save(path);
            }
            return path;
        }
    }
}
