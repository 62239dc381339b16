/*
 * Downloads the device database as a zip into a new timestamped DBTemp_ folder next to the local
 * database, unpacks it there, checks that the extracted file opens as SQLite and only then
 * overwrites the stored database. It supplies the single attempt that SynDBBaseService's retry
 * loop calls through DownDBFile.
 */
using PelriBex.XCloud.Infrastructure.Log;
using PelriBex.XCloud.Infrastructure.Helper;
using PelriBex.Navitir.Device.Model;
using NORVAVAN.PdmIR.Domain;
using System;
using System.Collections.Generic;
using System.IO;

namespace PelriBex.Navitir.Device.Service
{
    using File = System.IO.File;
    /// <summary>
    /// 下载设备库
    /// </summary>
    class SynDBApiServcie : SynDBBaseService
    {
        public override bool DownDBFile()
        {
            string dstRootPath = Path.GetDirectoryName(deviceModel.DBStoragePath);
            // The yyyyMMddHHmmss suffix makes folder names sort in time order, which
            // DeleteTempFile relies on to keep the newest folders.
            string dirName = "DBTemp_" + DateTime.Now.ToString("yyyyMMddHHmmss");
            string zipSavePath = Path.Combine(dstRootPath, dirName, DeviceConstant.DATABASE_NAME + ".zip");
            string unZipPath = Path.Combine(dstRootPath, dirName);
            string dbPath = Path.Combine(dstRootPath, dirName, DeviceConstant.DATABASE_NAME);

            List<FileItem> files = new List<FileItem>();
            files.Add(new FileItem(deviceModel.DBSourcePath, zipSavePath));
            SynFileService fileService = new SynFileService();
            if (fileService.SynToLocal(deviceModel, files))
            {
                try
                {
                    // Each early false goes back to the base class's retry loop; the finally block
                    // still runs and trims old temp folders.
                    if (!ZipHelper.UnZip(zipSavePath, unZipPath,true))
                    {
                        return false;
                    }

                    if (!CheckDb(dbPath))
                    {
                        return false;
                    }

                    File.Copy(dbPath, deviceModel.DBStoragePath, true);
                    return true;
                }
                catch (Exception ex)
                {
                    // An exception is logged and not rethrown, so control falls through to return
                    // false and the attempt counts as failed.
                    Logger.Error("替换本地设备库异常：" + ex.ToString());
                }
                finally
                {
                    // The current folder is kept unless five newer DBTemp_ folders already exist.
                    DeleteTempFile(dstRootPath);
                }
            }
            return false;
        }
    }
}
