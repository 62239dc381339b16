/*
 * Hands daily inspection records to the device ledger repository in batches of at most 20. For
 * each batch the repository accepts, it saves every record into the local ledger and moves the
 * record's files into its storage directory. The first rejected batch or failed local save ends
 * the run with a failure, and batches already handled stay saved. A null or empty input list
 * returns a failed Result with a localized message.
 */
using System;
using System.Collections.Generic;
using System.IO;
using PelriBex.Navitir.Types;
using NORVAVAN.PdmIR.Domain.Daily.Entity;
using NORVAVAN.PdmIR.Domain.Daily.Repository;
using NORVAVAN.PdmIR.Domain.Device.Repository;
using NORVAVAN.PdmIR.Domain.Ledger.Entity;
using NORVAVAN.PdmIR.Domain;

namespace NORVAVAN.PdmIR.Domain.Device.Service
{
    using Ledger = NORVAVAN.PdmIR.Domain.Ledger.Entity.Ledger;

    public class DownloadDeviceDailyService
    {
        #region 资源库引用
        private readonly IDeviceLedgerDailyRepository deviceLedgerDailyRepository = IoCHelper.GetInstance<IDeviceLedgerDailyRepository>();
        private readonly ILedgerDailyRepository ledgerDailyRepository = IoCHelper.GetInstance<ILedgerDailyRepository>();
        #endregion
        /// <summary>
        /// 下载日常数据
        /// </summary>
        /// <param name="localLedger"></param>
        /// <param name="deviceLedger"></param>
        /// <param name="dailyInspectDataList"></param>
        /// <param name="deviceID"></param>
        /// <returns></returns>
        public Result Download(Ledger localLedger, Ledger deviceLedger, List<DailyInspectData> dailyInspectDataList,
            DeviceID deviceID)
        {
            if (dailyInspectDataList == null || dailyInspectDataList.Count == 0)
            {
                return new Result(false) { Message = PelriBex.LanguageUtils.LanguageUtil.GetLanguageStr("ResNoFoundNeedData") };
            }
            int total = dailyInspectDataList.Count;
            int count = 0;
            int successCount = 0;
            // Batch size is 20 while more than 20 remain beyond count, and otherwise the
            // remainder; for example, 45 records give batches of 20, 20 and 5, and 12 records give
            // a single batch of 12.
            while (count < total)
            {
                var tempList = new List<DailyInspectData>();
                int tempCount = dailyInspectDataList.Count;
                if (dailyInspectDataList.Count > count + 20)
                {
                    tempCount = 20;
                }
                else if (dailyInspectDataList.Count > 20)
                {
                    tempCount = dailyInspectDataList.Count - count;
                }
                tempList.AddRange(dailyInspectDataList.GetRange(count, tempCount));
                // count advances by the size of the batch actually taken, which is what ends the
                // loop.
                count = count + tempList.Count;
                Result result = deviceLedgerDailyRepository.DownloadInspectData(deviceLedger, tempList, deviceID);
                if (result.IsSuccess)
                {
                    foreach (DailyInspectData dailyInspectData in tempList)
                    {
                        // Files are moved only after the record is saved locally, and success is
                        // counted one record at a time.
                        if (ledgerDailyRepository.Save(localLedger, dailyInspectData))
                        {
                            //上传成功后日常文件到日常存储目录
                            CopyFile(dailyInspectData);
                            successCount++;
                        }
                        else
                        {
                            // A failed local save stops at once with a failed Result that has no
                            // message; records saved earlier keep their moved files.
                            return new Result(false);
                        }
                    }
                }
                else
                {
                    // A rejected batch returns the repository's own Result, message included.
                    return result;
                }
            }
            if (successCount == 0)
            {
                return new Result(false) { Message = PelriBex.LanguageUtils.LanguageUtil.GetLanguageStr("ResSynFailed") };
            }
            return new Result(true);
        }

        /// <summary>
        /// 复制文件到日常存储目录
        /// </summary>
        /// <param name="dailyInspectData"></param>
        private void CopyFile(DailyInspectData dailyInspectData)
        {
            // The IR and DC files are moved (copied with overwrite, then deleted), while
            // attachment files are only copied. Any exception, such as a missing source file, is
            // printed and swallowed, so files after it stay where they are and the caller still
            // counts the record as saved.
            try
            {
                var path = dailyInspectData.StorageDirectory;
                if (!Directory.Exists(path))
                {
                    // Creates the storage directory when it does not exist yet.
                    Directory.CreateDirectory(path);
                }
                var tempFile = Path.Combine(path, Path.GetFileName(dailyInspectData.IRPath));
                File.Copy(dailyInspectData.IRPath, tempFile, true);
                File.Delete(dailyInspectData.IRPath);
                tempFile = Path.Combine(path, Path.GetFileName(dailyInspectData.DCPath));
                File.Copy(dailyInspectData.DCPath, tempFile, true);
                File.Delete(dailyInspectData.DCPath);
                dailyInspectData.AttachmentList?.ForEach(ex =>
                {
                    File.Copy(ex.IRPath, Path.Combine(path, Path.GetFileName(ex.IRPath)), true);
                    File.Copy(ex.DCPath, Path.Combine(path, Path.GetFileName(ex.DCPath)), true);
                });
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.ToString());
            }
        }
    }
}
