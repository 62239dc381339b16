/*
 * Copies the raw database file directly into a new timestamped DBTemp_ folder next to the local
 * database, checks that it opens as SQLite and then overwrites the stored file. It is the
 * counterpart of the zip-based variant and needs no unpack step.
 */
using System;
using System.Collections.Generic;
using System.IO;
using PelriBex.XCloud.Infrastructure.Log;
using PelriBex.Navitir.Device.Model;
using NORVAVAN.PdmIR.Domain;

namespace PelriBex.Navitir.Device.Service
{
    using File = System.IO.File;
    /// <summary>
    /// 下载设备库
    /// </summary>
    class SynDBServcie : SynDBBaseService
    {
        public override bool DownDBFile()
        {
            string dstRootPath = Path.GetDirectoryName(deviceModel.DBStoragePath);
            string tempDbFile = Path.Combine(dstRootPath, "DBTemp_" + DateTime.Now.ToString("yyyyMMddHHmmss"), DeviceConstant.DATABASE_NAME);
            List<FileItem> files = new List<FileItem>();
            files.Add(new FileItem(deviceModel.DBSourcePath, tempDbFile));
            SynFileService fileService = new SynFileService();
            if (fileService.SynToLocal(deviceModel, files))
            {
                try
                {
                    // An unusable file returns false so the base class retries; the finally block
                    // still prunes temp folders down to the five newest.
                    if (!CheckDb(tempDbFile))
                    {
                        return false;
                    }

                    File.Copy(tempDbFile, deviceModel.DBStoragePath, true);
                    return true;
                }
                catch (Exception ex)
                {
                    // The exception is logged and not rethrown, so control reaches return false
                    // and the attempt counts as failed.
                    Logger.Error("替换本地设备库异常：" + ex.ToString());
                }
                finally
                {
                    DeleteTempFile(dstRootPath);
                }
            }
            return false;
        }
    }
}
