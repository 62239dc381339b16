/*
 * Builds the upload zip for one daily inspection item. It creates a folder named by the item ID
 * inside the ledger's daily upload ephemeral directory and writes two JSON dat files there. It
 * then copies in the item's DC and IR files and those of each attachment, wherever the file
 * exists. Finally it zips the top-level files of that folder into the item's StorageDirectory as
 * ID.zip. It returns that path, or null when zipping fails or any exception occurs, and the
 * finally block always deletes the folder.
 */
using PelriBex.XCloud.Infrastructure.Helper;
using PelriBex.XCloud.Infrastructure.Utils;
using PelriBex.Navitir.Cloud.Converter;
using PelriBex.Navitir.Cloud.Model.Daily;
using PelriBex.Navitir.Types;
using NORVAVAN.PdmIR.Domain;
using NORVAVAN.PdmIR.Domain.Daily.Entity;
using NORVAVAN.PdmIR.Domain.Ledger.ValObject;
using NORVAVAN.PdmIR.Domain.Storage;
using System;
using System.IO;
using System.Linq;

namespace PelriBex.Navitir.Cloud.Service
{
    public class ZipDailyFileService
    {
        public string ZipDailyItem(LedgerID ledgerID, DailyInspectData dailyInspectData, XCloudDailyMainDatModel dailyModel)
        {
            // Resolved before the try block, so an exception here reaches the caller instead of
            // returning null.
            string ephemeralStorageDairtory = IoCHelper.GetInstance<IEphemeralStorageProvider>().GetUploadDailyEphemeralStorage(ledgerID);
            try
            {
                // A separate folder per item keeps the files of different items apart.
                ephemeralStorageDairtory = System.IO.Path.Combine(ephemeralStorageDairtory, dailyInspectData.ID);
                if (!System.IO.Directory.Exists(ephemeralStorageDairtory))
                {
                    System.IO.Directory.CreateDirectory(ephemeralStorageDairtory);
                }

                // Writes the daily main model passed in by the caller under a fixed name.
                var dailyJsonFullName = System.IO.Path.Combine(ephemeralStorageDairtory, "dailyTask.dat");
                JsonUtil.ToJsonFile(dailyModel, dailyJsonFullName);
                var inspectionDataModel = CloudLedgerDailyConverter.ToDailyInspectDataModel(dailyInspectData, ledgerID);
                // The data file is named after the converted model's ID, not the item's ID.
                var dataJsonFullName = Path.Combine(ephemeralStorageDairtory, inspectionDataModel.ID + ".dat");
                JsonUtil.ToJsonFile(inspectionDataModel, dataJsonFullName);
               
                // Missing source files are skipped silently. Only the file name is kept at the
                // destination, so two sources with the same name leave one file and the last copy
                // wins.
                if (File.Exists(dailyInspectData.DCPath))
                {
                    string desFilePath = Path.Combine(ephemeralStorageDairtory, System.IO.Path.GetFileName(dailyInspectData.DCPath));
                    File.Copy(dailyInspectData.DCPath, desFilePath, true);
                }
                if (File.Exists(dailyInspectData.IRPath))
                {
                    string desFilePath = Path.Combine(ephemeralStorageDairtory, System.IO.Path.GetFileName(dailyInspectData.IRPath));
                    File.Copy(dailyInspectData.IRPath, desFilePath, true);
                }
                foreach (var item in dailyInspectData.AttachmentList)
                {
                    if (File.Exists(item.DCPath))
                    {
                        string desFilePath = Path.Combine(ephemeralStorageDairtory, System.IO.Path.GetFileName(item.DCPath));
                        File.Copy(item.DCPath, desFilePath, true);
                    }
                    if (File.Exists(item.IRPath))
                    {
                        string desFilePath = System.IO.Path.Combine(ephemeralStorageDairtory, System.IO.Path.GetFileName(item.IRPath));
                        File.Copy(item.IRPath, desFilePath, true);
                    }
                }

                // The zip goes into the item's storage directory, outside the temporary folder, so
                // it survives the cleanup in finally.
                string zipFulllPath =  System.IO.Path.Combine(dailyInspectData.StorageDirectory, dailyInspectData.ID + ".zip");
                // Directory.GetFiles lists only the top-level files of the folder, which is where
                // every file above was written.
                if (ZipHelper.Zip(System.IO.Directory.GetFiles(ephemeralStorageDairtory).ToList(), zipFulllPath, false, ""))
                {
                    return zipFulllPath;
                }
                else
                {

                    return null;
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.ToString());
                return null;
            }
            finally
            {
                // Runs after the return value has been decided, so the temporary folder is removed
                // recursively on success, on failure and on exception.
                if (Directory.Exists(ephemeralStorageDairtory))
                {
                    DirectoryInfo dirInfo = new DirectoryInfo(ephemeralStorageDairtory);
                    dirInfo.Delete(true);
                }
            }
        }
    }
}
