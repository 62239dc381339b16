/*
 * Resolves where persistent task, ledger and daily data live on disk. Init must succeed before the
 * Get methods are used, because they combine the drive root it sets with the configured data root
 * name and the ID. Init takes the root from the saved FilePath preference, or on first run picks a
 * drive and saves it. It reports failures as an unsuccessful Result with a localized message.
 */
using System.Linq;
using NORVAVAN.PdmIR.Domain.Storage;
using PelriBex.Navitir.Types;
using NORVAVAN.PdmIR.Domain;
using NORVAVAN.PdmIR.Domain.Preference.Repository;
using NORVAVAN.PdmIR.Domain.Preference.ValObject;
using PelriBex.Navitir.Config;
using System.IO;
using PelriBex.LanguageUtils;

namespace PelriBex.Navitir.Storage
{
    public class DiskStorageProviderImpl : IStorageProvider
    {
        private static class Nested
        {
            internal static readonly DiskStorageProviderImpl instance = new DiskStorageProviderImpl();
        }

        private static readonly string PRE_FILEPATH = "FilePath";

        public static DiskStorageProviderImpl Instance
        {
            get { return Nested.instance; }
        }

        private string diskStoragePath;
        public Result Init()
        {
            IPreferenceRepository repo = IoCHelper.GetInstance<IPreferenceRepository>();
            PreferenceItem item = repo.GetPreferenceItem(new PreferenceKey(PRE_FILEPATH));
            if (item == null)
            {

                // Picks the fixed, writable drive with the most free space: with C:\ at 20 GB free
                // and D:\ at 200 GB, D:\ is chosen.
                var r = System.IO.DriveInfo.GetDrives().ToList().Where(p => p.DriveType == DriveType.Fixed && PelriBex.XCloud.Infrastructure.Utils.DirectoryUtil.IsWritable(p.Name)).OrderByDescending(p => p.AvailableFreeSpace).FirstOrDefault();
                if (r == null)
                {
                    return new Result(false) { Message = LanguageUtil.GetLanguageStr("ResRunByAdmin") };
                }
                // The drive is used only after the preference is saved, so later runs reuse the
                // same root.
                if (repo.Save(new PreferenceItem(PRE_FILEPATH, r.Name)))
                {
                    diskStoragePath = r.Name;
                }
                else
                {
                    return new Result(false) { Message = LanguageUtil.GetLanguageStr("ResSaveConfigError") };
                }
            }
            else
            {
                // The stored value is used as-is, without checking that the drive still exists or
                // is writable.
                diskStoragePath = item.Value;
            }
            return new Result(true);
        }

        private string GetDirName()
        {
            return IoCHelper.GetInstance<IConfiguration>().DataRootDirName;
        }

        public string GetTaskStorage(TaskID taskID)
        {
            // The trailing separator does not double up: with root D:\ this gives D:\<data
            // root>\Task\<id>.
            return Path.Combine(diskStoragePath, GetDirName() + "\\Task\\", taskID.ID);
        }

        public string GetLedgerStorage(LedgerID ledgerID)
        {
            return Path.Combine(diskStoragePath, GetDirName() + @"\Ledger\", ledgerID.ID);
        }

        public string GetDailyStorage(LedgerID ledgerID)
        {
            return Path.Combine(diskStoragePath, GetDirName() + @"\Daily\", ledgerID.ID);
        }
    }
}
