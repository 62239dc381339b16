/*
 * Copies the template files of inspection points from a connected device into local paths and
 * registers valid templates in the device file cache. Download handles a single point. It builds
 * the device ledger folder from the root path, the configured ledger path and either the ledger ID
 * or name. It then pairs four device paths with the template's DC, IR and ORB paths and the
 * point's dat file, and syncs them with SynFileService. DownloadTemplate calls Download for each
 * point in turn and stops at the first failure.
 */
using PelriBex.Navitir.Device.Base;
using PelriBex.Navitir.Device.Cache;
using PelriBex.Navitir.Device.Detector;
using PelriBex.Navitir.Device.Model;
using PelriBex.NaviT.DataBase.Device.Model;
using NORVAVAN.PdmIR.Domain;
using NORVAVAN.PdmIR.Domain.Ledger.ValObject;
using System;
using System.Collections.Generic;
using System.IO;

namespace PelriBex.Navitir.Device.Service.Handler
{
    /// <summary>
    /// 下载模板文件
    /// </summary>
    public class DownloadTemplateHandler : IDownloadTemplateHandler
    {
        /// <summary>
        /// On success it returns the same Template instance read from the point at the start, not a
        /// newly built one.
        /// </summary>
        public Result<NORVAVAN.PdmIR.Domain.Ledger.Entity.PointTemplate> Download(NORVAVAN.PdmIR.Domain.Ledger.Entity.Ledger ledger, NORVAVAN.PdmIR.Domain.Ledger.Entity.InspectionPoint inspectionPoint, Types.DeviceID deviceID)
        {
            var tempModel = DeviceModelManager.GetDeviceModel(deviceID);
            if (!tempModel.IsSuccess)
                return new Result<NORVAVAN.PdmIR.Domain.Ledger.Entity.PointTemplate>(false) { Code = tempModel.Code, Message = tempModel.Message };
            var deviceModel = tempModel.Data;

            var preferenceDAO = DAOFactory<PreferenceModel>.CreateDAO(deviceModel);
            var tempPoint = inspectionPoint.Template;
            // A version above 1 names the device folder by ledger ID, otherwise by ledger name. A
            // non-integer value makes int.Parse throw.
            var version = int.Parse(preferenceDAO.GetByKey("version",deviceID.ID).Val);
            var ledgerPath = GetPath(deviceModel.RootPath, deviceModel.Config.LedgerPath);
            ledgerPath = GetPath(ledgerPath, version>1 ? ledger.ID : ledger.Name);
            // files and sourceFiles are index-aligned, so both must keep the order DC, IR, ORB,
            // dat. A null or empty source path gives a null or empty file name, and GetPath then
            // returns ledgerPath itself.
            List<string> files = new List<string> { GetPath(ledgerPath, Path.GetFileName(tempPoint.DCPath)), GetPath(ledgerPath, Path.GetFileName(tempPoint.IRPath)), GetPath(ledgerPath, Path.GetFileName(tempPoint.ORBPath)), GetPath(ledgerPath, Path.GetFileName(inspectionPoint.DatFilePath)) };
            List<string> sourceFiles = new List<string> { tempPoint.DCPath, tempPoint.IRPath, tempPoint.ORBPath, inspectionPoint.DatFilePath };
            var fileItems = new List<FileItem>();
            for (int i = 0; i < sourceFiles.Count; i++)
            {
                fileItems.Add(new FileItem(files[i], sourceFiles[i]));
            }

            var synFileService = new SynFileService();
            if (synFileService.SynToLocal(deviceModel, fileItems))
            {
                return new Result<NORVAVAN.PdmIR.Domain.Ledger.Entity.PointTemplate>(true) { Data = tempPoint };
            }

            return new Result<NORVAVAN.PdmIR.Domain.Ledger.Entity.PointTemplate>(false) { Message = PelriBex.LanguageUtils.LanguageUtil.GetLanguageStr("ResDownloadFileError") };
        }

        /// <summary>
        /// 下载测点模版
        /// </summary>
        /// <param name="ledger">台账对象</param>
        /// <param name="inspectionPointList">测点列表</param>
        /// <param name="deviceID">连接设备信息</param>
        /// <param name="deviceCacheManager">设备文件缓存管理对象</param>
        /// <returns></returns>
        public Result DownloadTemplate(NORVAVAN.PdmIR.Domain.Ledger.Entity.Ledger ledger, List<NORVAVAN.PdmIR.Domain.Ledger.Entity.InspectionPoint> inspectionPointList, Types.DeviceID deviceID, DeviceCacheManager deviceCacheManager)
        {
            // hasError stays true while every download succeeds and drives the success return
            // below; it turns false on the first failure.
            bool hasError = true;
            Result<NORVAVAN.PdmIR.Domain.Ledger.Entity.PointTemplate> errorResult = null;
            // An empty list skips the loop and returns success.
            foreach (var tempPoint in inspectionPointList)
            {
                var downloadResult = Download(ledger, tempPoint, deviceID);

                if (downloadResult.IsSuccess)
                {
                    var template = downloadResult.Data;
                    // Only templates that are non-null and report IsValid are cached. A successful
                    // copy with an invalid template adds nothing.
                    if(template!=null &&template.IsValid) deviceCacheManager.AddPointTemplate(ledger, tempPoint);
                }
                else
                { 
                    hasError = false;
                    errorResult = new Result<NORVAVAN.PdmIR.Domain.Ledger.Entity.PointTemplate>(false) { Code = downloadResult.Code, Message = downloadResult.Message };
                    // The loop stops at the first failure, and points cached earlier in it stay in
                    // deviceCacheManager.
                    break;
                }
            }

            //异常提示及异常结果返回
            if (hasError)
            {
                return new Result<NORVAVAN.PdmIR.Domain.Ledger.Entity.PointTemplate>(true);
            }
            else
            {
                return new Result<NORVAVAN.PdmIR.Domain.Ledger.Entity.PointTemplate>(false) { Code = errorResult.Code, Message = errorResult.Message };
            }
        }

        private string GetPath(string path1, string path2)
        {
            if (string.IsNullOrEmpty(path2)) return path1;
            if (string.IsNullOrEmpty(path1)) return path2;
            var path11 = path1;
            if (path1.EndsWith("\\") || path1.EndsWith("/")) path11 = path1.Substring(0, path1.Length - 1);
            var path22 = path2;
            if (path2.StartsWith("\\") || path2.StartsWith("/")) path22 = path2.Substring(1);
            return path11 + "//" + path22;
        }

    }
}
