/*
 * Copies an inspection point's template files from a device to the local machine and returns the
 * point's own PointTemplate object when the copy succeeds. SynTemplateDefaultHandlerImpl pairs
 * device paths under the ledger folder with local template paths and copies them through
 * SynFileService.SynToLocal. SynTemplateZipHandlerImpl and DownloadTemplateV3Handler instead
 * request one zip per point from DeviceApiConfig.DownloadTemplateUrl, unpack it beside the DC file
 * and delete it. Every path first looks up the device through DeviceModelManager, and a failed
 * lookup or transfer gives a failed Result with a localized message. DownloadTemplateV3Handler
 * uses the zip route only over WiFi and passes other connection types to DownloadTemplateHandler.
 */
using System.Collections.Generic;
using System.IO;
using PelriBex.Navitir.Config;
using PelriBex.Navitir.Config.NaviTiR;
using PelriBex.LanguageUtils;
using PelriBex.NaviT.DataBase.Device;
using PelriBex.XCloud.Infrastructure.Helper;
using Newtonsoft.Json;
using PelriBex.Navitir.Device.Api;
using PelriBex.Navitir.Device.Api.Model;
using PelriBex.Navitir.Device.Cache;
using PelriBex.Navitir.Device.Detector;
using PelriBex.Navitir.Device.Model;
using PelriBex.Navitir.Device.Transporter;
using NORVAVAN.PdmIR.Domain;
using NORVAVAN.PdmIR.Domain.Ledger.Entity;
using NORVAVAN.PdmIR.Domain.Storage;
using PelriBex.Navitir.Types;
using DeviceID = PelriBex.Navitir.Types.DeviceID;
using LedgerID = PelriBex.Navitir.Types.LedgerID;
using DeviceModel = PelriBex.Navitir.Device.Model.DeviceModel;

namespace PelriBex.Navitir.Device.Service.Handler
{
    using File = System.IO.File;

    /// <summary>
    /// 模板下载默认实现
    /// </summary>
    public class SynTemplateDefaultHandlerImpl : ISynTemplateHandler
    {
        private IEphemeralStorageProvider ephemeralStorageProvider;
        /// <summary>
        /// Static but assigned in every constructor, so each new instance replaces the value all
        /// instances read; Download only tests whether it is a NaviTiRConfiguration.
        /// </summary>
        private static IConfiguration configuration;

        public SynTemplateDefaultHandlerImpl()
        {
            ephemeralStorageProvider = IoCHelper.GetInstance<IEphemeralStorageProvider>();
            configuration = IoCHelper.GetInstance<IConfiguration>();
        }

        /// <summary>
        /// 已训练的模板直接加载dat
        /// </summary>
        /// <param name="ledgerID"></param>
        /// <param name="inspectionPoint"></param>
        /// <param name="deviceID"></param>
        /// <returns></returns>
        public Result<PointTemplate> Download(LedgerID ledgerID, InspectionPoint inspectionPoint, DeviceID deviceID)
        {
            // A failed device lookup stops the method here with the disconnected message, before
            // any path is built.
            var deviceModelResult = DeviceModelManager.GetDeviceModel(deviceID);

            if (!deviceModelResult.IsSuccess){
                return new Result<PointTemplate>(false) { Message = LanguageUtil.GetLanguageStr("ResDeviceDisconnected") };
            }

            var deviceModel = deviceModelResult.Data;

            PointTemplate template = inspectionPoint.Template;

            // The device-side folder is RootPath, then LedgerPath, then the ledger ID, joined by
            // GetPath; for example RootPath "/sd/", LedgerPath "ledger" and ID "L1" give
            // "/sd//ledger//L1".
            string path = GetPath(deviceModel.RootPath, deviceModel.Config.LedgerPath);
            path = GetPath(path, ledgerID.ID);

            // dstList holds device-side paths and srcList holds local paths; the loop below pairs
            // them by index, so both must be filled in the same order and to the same length.
            List<string> dstList = new List<string>();

            List<string> srcList = new List<string>();

            // A batch template under a NaviTiR configuration needs only its dat file; every other
            // case transfers four files: DC, IR, ORB and dat, each kept under its own file name
            // inside the ledger folder.
            if (template.State == TemplateState.BatchTemplate && configuration is NaviTiRConfiguration)
            {
                dstList.Add(GetPath(path, Path.GetFileName(inspectionPoint.DatFilePath)));
                srcList.Add(inspectionPoint.DatFilePath);
            }
            else
            {
                dstList.Add(GetPath(path, Path.GetFileName(template.DCPath)));
                dstList.Add(GetPath(path, Path.GetFileName(template.IRPath)));
                dstList.Add(GetPath(path, Path.GetFileName(template.ORBPath)));

                dstList.Add(GetPath(path, Path.GetFileName(inspectionPoint.DatFilePath)));

                srcList.Add(template.DCPath);
                srcList.Add(template.IRPath);
                srcList.Add(template.ORBPath);
                srcList.Add(inspectionPoint.DatFilePath);

            }
            List<FileItem> fileList = new List<FileItem>();
            for (int i = 0; i < srcList.Count; i++)
            {
                // Each FileItem takes the device path first and the local path second, which is
                // the order SynToLocal is given here.
                fileList.Add(new FileItem(dstList[i], srcList[i]));
            }
            SynFileService synFileService = new SynFileService();
            if (synFileService.SynToLocal(deviceModel, fileList))
            {
                //模板训练
                if (template.State == TemplateState.BatchTemplate && File.Exists(ephemeralStorageProvider.GetTemplateIRStorage()))
                {
                    File.Copy(ephemeralStorageProvider.GetTemplateIRStorage(), template.IRPath, true);
                    File.Copy(ephemeralStorageProvider.GetTemplateDCStorage(), template.DCPath, true);
                }
                // Data is the same template object held by inspectionPoint, not a copy.
                return new Result<PointTemplate>(true) { Data = template };
            }
            else
            {
                return new Result<PointTemplate>(false) { Message = LanguageUtil.GetLanguageStr("ResDownloadFileError") };
            }
        }

        /// <summary>
        /// Returns the other argument when either one is null or empty. Otherwise it trims one
        /// trailing slash or backslash from path1 and one leading one from path2, then joins them
        /// with "//". For example ("C:\root\", "\led") gives "C:\root//led", and ("a//", "b") gives
        /// "a///b", because only one character is trimmed.
        /// </summary>
        private string GetPath(string path1, string path2)
        {
            if (string.IsNullOrEmpty(path2))
                return path1;

            if (string.IsNullOrEmpty(path1))
                return path2;

            string firstPath = path1;
            if (path1.EndsWith(@"\") || path1.EndsWith("/"))
                firstPath = path1.Substring(0, path1.Length - 1);

            string secondPath = path2;
            if (path2.StartsWith(@"\") || path2.StartsWith("/"))
                secondPath = path2.Substring(1);

            return firstPath + "//" + secondPath;
        }
    }

    /// <summary>
    /// v3设备 使用模板zip文件下载处理
    /// </summary>
    public class SynTemplateZipHandlerImpl : ISynTemplateHandler
    {
        private IEphemeralStorageProvider ephemeralStorageProvider;

        public SynTemplateZipHandlerImpl()
        {
            ephemeralStorageProvider = IoCHelper.GetInstance<IEphemeralStorageProvider>();
        }

        /// <summary>
        /// Works only when the template exists and has a DCPath, because the zip is placed in the
        /// DC file's folder; otherwise it fails with the download-error message and never calls the
        /// device.
        /// </summary>
        public Result<PointTemplate> Download(LedgerID ledgerID, InspectionPoint inspectionPoint, DeviceID deviceID)
        {


            Result<DeviceModel> deviceModelResult = DeviceModelManager.GetDeviceModel(deviceID);

            if (!deviceModelResult.IsSuccess)
            {
                return new Result<PointTemplate>(false) { Message = LanguageUtil.GetLanguageStr("ResDeviceDisconnected") };
            }
            DeviceModel deviceModel = deviceModelResult.Data;

            PointTemplate template = inspectionPoint.Template;

            if (template != null && !string.IsNullOrEmpty(template.DCPath))
            {
                // For example, DCPath "D:\t\p1\dc.dat" with point ID 7 gives "D:\t\p1\7.zip", so
                // each point gets its own zip name even when points share a folder.
                string zipFilePath = Path.Combine(Path.GetDirectoryName(template.DCPath), inspectionPoint.ID + ".zip");

                // The request body names the ledger and the point, so the device can choose the
                // template to zip; the FileItem carries the URL, the local zip path and this body.
                string json = JsonConvert.SerializeObject(new LedgerInspectPointIDModel()
                {
                    LedgerId = ledgerID.ID,
                    PointId = inspectionPoint.ID
                });
                FileItem fileItem = new FileItem(DeviceApiConfig.DownloadTemplateUrl, zipFilePath, json);
                SynFileService synFileService = new SynFileService();

                if (synFileService.SynToLocal(deviceModel, fileItem))
                {
                    // The zip is unpacked into the folder that holds it and is then deleted, so
                    // only the extracted files stay next to the DC file.
                    string fileFullPath = fileItem.DstFilePath;
                    ZipHelper.UnZip(fileFullPath, Path.GetDirectoryName(fileFullPath), true);
                    File.Delete(fileFullPath);

                    //模板训练
                    if (template.State == TemplateState.BatchTemplate && File.Exists(ephemeralStorageProvider.GetTemplateIRStorage()))
                    {
                        File.Copy(ephemeralStorageProvider.GetTemplateIRStorage(), template.IRPath, true);
                        File.Copy(ephemeralStorageProvider.GetTemplateDCStorage(), template.DCPath, true);
                    }
                    return new Result<PointTemplate>(true) { Data = template };
                }
                else
                {
                    return new Result<PointTemplate>(false) { Message = LanguageUtil.GetLanguageStr("ResDownloadFileError") };
                }
            }
            else
            {
                return new Result<PointTemplate>(false) { Message = LanguageUtil.GetLanguageStr("ResDownloadFileError") };
            }
        }   
    }

    /// <summary>
    /// 设备实现批量下载的handler
    /// </summary>
    public class DownloadTemplateV3Handler : IDownloadTemplateHandler
    {
        /// <summary>
        /// A transporter is looked up only when the device lookup succeeded with data, so a null
        /// transporter covers both a missing device and one with no registered transporter. This
        /// also makes deviceModelResult.Data non-null below.
        /// </summary>
        public Result<PointTemplate> Download(Ledger ledger, InspectionPoint inspectionPoint, DeviceID deviceID)
        {
            IFileTransporter iFileTransporter = null;

            Result<DeviceModel> deviceModelResult = DeviceModelManager.GetDeviceModel(deviceID);

            if (deviceModelResult.IsSuccess && deviceModelResult.Data != null)
            {
                iFileTransporter = FileTransportManager.Get(deviceModelResult.Data.ID);
            }

            if (iFileTransporter == null)
            {
                return new Result<PointTemplate>(false) { Message = LanguageUtil.GetLanguageStr("ResDeviceDisconnected") };
            }

            // Only WiFi devices use the zip request; any other connection type is handed to
            // DownloadTemplateHandler with the same arguments.
            if (deviceModelResult.Data.ConnectType == ConnectType.WiFi)
            {
                List<FileItem> fileItemList = new List<FileItem>();

                PointTemplate template = inspectionPoint.Template;

                if (template != null && !string.IsNullOrEmpty(template.DCPath))
                {
                    string zipFilePath = Path.Combine(Path.GetDirectoryName(template.DCPath), inspectionPoint.ID + ".zip");

                    string json = JsonConvert.SerializeObject(new LedgerInspectPointIDModel()
                    {
                        LedgerId = ledger.ID,
                        PointId = inspectionPoint.ID
                    });

                    fileItemList.Add(new FileItem(DeviceApiConfig.DownloadTemplateUrl, zipFilePath, json));


                    // A one-item list goes through the transporter, and the zip is unpacked and
                    // deleted on success. Unlike SynTemplateZipHandlerImpl, no ephemeral-storage
                    // overwrite follows.
                    if (iFileTransporter.Download(fileItemList))
                    {
                        fileItemList.ForEach(fileItem =>
                        {
                            string fileFullPath = fileItem.DstFilePath;
                            ZipHelper.UnZip(fileFullPath, Path.GetDirectoryName(fileFullPath), true);
                            File.Delete(fileFullPath);
                        });

                        return new Result<PointTemplate>(true) { Data = template };
                    }
                    else
                    {
                        return new Result<PointTemplate>(false) { Message = LanguageUtil.GetLanguageStr("ResDownloadFileError") };
                    }
                }
                else
                {
                    return new Result<PointTemplate>(false) { Message = LanguageUtil.GetLanguageStr("ResDownloadFileError") };
                }
            }
            else
            {
                return new DownloadTemplateHandler().Download(ledger, inspectionPoint, deviceID);
            }
        }

        /// <summary>
        /// 批量下载模板数据
        /// </summary>
        /// <param name="ledger"></param>
        /// <param name="inspectionPointList"></param>
        /// <param name="deviceID"></param>
        /// <param name="deviceCacheManager"></param>
        /// <returns></returns>
        public Result DownloadTemplate(Ledger ledger, List<InspectionPoint> inspectionPointList, DeviceID deviceID, DeviceCacheManager deviceCacheManager)
        {
            IFileTransporter iFileTransporter = null;

            Result<DeviceModel> deviceModelResult = DeviceModelManager.GetDeviceModel(deviceID);

            if (deviceModelResult.IsSuccess && deviceModelResult.Data != null)
            {
                iFileTransporter = FileTransportManager.Get(deviceModelResult.Data.ID);
            }
            if (iFileTransporter == null)
            {
                // The failure is built as a Result of a list but returned as a plain Result.
                return new Result<List<LedgerPointInfoModel>>(false) { Message = LanguageUtil.GetLanguageStr("ResDeviceDisconnected") };
            }
            if (deviceModelResult.Data.ConnectType == ConnectType.WiFi)
            {
                Result<List<LedgerPointInfoModel>> downResult = DownloadFileList(ledger, inspectionPointList, iFileTransporter);

                if (downResult.IsSuccess)
                {
                    List<LedgerPointInfoModel> ledgerPointInfoModelList = downResult.Data;

                    bool isValid = true;

                    // Points are cached in order until the first template that is null or not
                    // IsValid. The loop then stops and the call fails with the download-error
                    // message, but points cached before that stay in the cache.
                    foreach (LedgerPointInfoModel model in ledgerPointInfoModelList)
                    {
                        if (model.PointTemplate != null && model.PointTemplate.IsValid)
                        {
                            deviceCacheManager.AddPointTemplate(ledger, model.InspectionPoint);
                        }
                        else
                        {
                            isValid = false;
                            break;
                        }
                    }

                    if (isValid)
                    {
                        return new Result(true);
                    }
                    else
                    {
                        return new Result(false) { Message = LanguageUtil.GetLanguageStr("ResDownloadError") };
                    }
                }
                else
                {
                    // Passes the list download's Code and Message through unchanged.
                    return new Result(false) { Code = downResult.Code, Message = downResult.Message };
                }
            }
            else
            {
                return new DownloadTemplateHandler().DownloadTemplate(ledger, inspectionPointList, deviceID, deviceCacheManager);
            }
        }

        /// <summary>
        /// 处理资源文件列表
        /// </summary>
        /// <param name="ledger"></param>
        /// <param name="inspectionPointList"></param>
        /// <param name="iFileTransporter"></param>
        /// <returns></returns>
        private Result<List<LedgerPointInfoModel>> DownloadFileList(Ledger ledger, List<InspectionPoint> inspectionPointList, IFileTransporter iFileTransporter)
        {
            List<FileItem> fileItemList = new List<FileItem>();
            List<LedgerPointInfoModel> retList = new List<LedgerPointInfoModel>();

            foreach (InspectionPoint inspectionPoint in inspectionPointList)
            {
                PointTemplate template = inspectionPoint.Template;
                if (template != null && !string.IsNullOrEmpty(template.DCPath))
                {
                    string zipFilePath = Path.Combine(Path.GetDirectoryName(template.DCPath), inspectionPoint.ID + ".zip");

                    string json = JsonConvert.SerializeObject(new LedgerInspectPointIDModel()
                    {
                        LedgerId = ledger.ID,
                        PointId = inspectionPoint.ID
                    });

                    fileItemList.Add(new FileItem(DeviceApiConfig.DownloadTemplateUrl, zipFilePath, json));

                    LedgerPointInfoModel model = new LedgerPointInfoModel()
                    {
                        InspectionPoint = inspectionPoint,
                        PointTemplate = template
                    };

                    retList.Add(model);
                }
            }

            // The batch is all-or-nothing: if the single Download call fails, no zip is unpacked
            // and no model is returned.
            if (iFileTransporter.Download(fileItemList))
            {
                fileItemList.ForEach(fileItem =>
                {
                    string fileFullPath = fileItem.DstFilePath;
                    ZipHelper.UnZip(fileFullPath, Path.GetDirectoryName(fileFullPath), true);
                    File.Delete(fileFullPath);
                });

                return new Result<List<LedgerPointInfoModel>>(true) { Data = retList };
            }
            else
            {
                return new Result<List<LedgerPointInfoModel>>(false) { Message = LanguageUtil.GetLanguageStr("ResDownloadFileError") };
            }
        }
    }
}
