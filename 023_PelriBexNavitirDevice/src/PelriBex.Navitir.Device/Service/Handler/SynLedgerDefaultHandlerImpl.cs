/*
 * Sends ledger data from the local machine to a device's import folders through
 * SynFileService.SynToDevice. SynComplate writes the ledger as ledger.dat in the zip path's local
 * folder and sends it into a device subfolder named after that folder. It then writes a ".ledger"
 * JSON protocol file describing the folder and sends it to the protocol folder, but only if the
 * first send succeeded. SynTemplateToDevice sends a template zip into the same subfolder layout.
 */
using System;
using System.IO;
using PelriBex.Navitir.Device.Model;
using NORVAVAN.PdmIR.Domain;
using NORVAVAN.PdmIR.Domain.Ledger.Entity;
using NORVAVAN.PdmIR.Domain.Ledger.ValObject;
using NORVAVAN.PdmIR.Domain.Task.Entity;
using PelriBex.NaviT.DataBase.Device;
using PelriBex.LanguageUtils;
using Newtonsoft.Json;
using PelriBex.Navitir.Device.Api;
using PelriBex.Navitir.Device.Api.Model;
using PelriBex.Navitir.Device.Converter;
using PelriBex.Navitir.Device.Detector;
using PelriBex.Navitir.Device.Transporter;
using PelriBex.Navitir.Types;
using PelriBex.NaviT.DataBase.Device.Model;
using PelriBex.XCloud.Infrastructure.Helper;
using PelriBex.Navitir.Config;
using PelriBex.Navitir.Config.NaviTiR;
using DeviceID = PelriBex.Navitir.Types.DeviceID;
using LedgerID = PelriBex.Navitir.Types.LedgerID;
using DeviceModel = PelriBex.Navitir.Device.Model.DeviceModel;

namespace PelriBex.Navitir.Device.Service.Handler
{
    using File = System.IO.File;
    /// <summary>
    /// 为台账同步，定制的handler
    /// </summary>
    public class SynLedgerDefaultHandlerImpl : ISynLedgerHandler
    {
        /// <summary>
        /// Set by SynComplate and then read by SynLedger and SynProtocol, so those two must run
        /// only after SynComplate has assigned it; it is shared by all calls on the same instance.
        /// </summary>
        private SynFileService synFileService;

        public Result SynTemplateToDevice(LedgerID ledgerID, InspectionPoint inspectionPoint, ZipFilePath zipFilePath, DeviceID deviceID)
        {
            // This overload returns the model directly; a null model or a null Config counts as
            // disconnected.
            DeviceModel deviceModel = DeviceModelManager.GetDeviceModel(deviceID.ID);

            if (deviceModel == null || deviceModel.Config == null)
            {
                return new Result(false) { Message = LanguageUtil.GetLanguageStr("ResDeviceDisconnected") };
            }

            // The device path is RootPath plus ImportPath, then the zip's parent folder name, then
            // the zip file name; for example, "C:\tmp\abc\x.zip" lands at ".../abc/x.zip".
            string path = GetPath(deviceModel.RootPath, deviceModel.Config.ImportPath);
            string deviceFloderName = GetDeviceFolder(zipFilePath);
            string dstPath = Path.Combine(path, deviceFloderName, Path.GetFileName(zipFilePath.FilePath));

            FileItem fileItem = new FileItem(zipFilePath.FilePath, dstPath);

            // This local variable hides the field, which is left unchanged.
            SynFileService synFileService = new SynFileService();

            return synFileService.SynToDevice(deviceModel, fileItem);
        }

        #region 同步台账

        public Result SynComplate(Ledger ledger, DeviceID deviceID, ZipFilePath zipFilePath)
        {
            DeviceModel deviceModel = DeviceModelManager.GetDeviceModel(deviceID.ID);

            if (deviceModel == null || deviceModel.Config == null)
            {
                return new Result(false) { Message = LanguageUtil.GetLanguageStr("ResDeviceDisconnected") };
            }

            synFileService = new SynFileService();


            // Only the zip path's folder is used, as both the local working folder and the device
            // folder name; the zip file itself is never read here.
            string ledgerLocalDirPath = Path.GetDirectoryName(zipFilePath.FilePath);
            string deviceFloderName = GetDeviceFolder(zipFilePath);

            Result result = SynLedger(ledger, deviceModel, ledgerLocalDirPath, deviceFloderName);

            if (!result.IsSuccess)
            {
                return result;
            }

            return SynProtocol(ledger, deviceModel, ledgerLocalDirPath, deviceFloderName);
        }

        public Result SynComplate(Ledger ledger, DeviceID deviceID)
        {
            // The first GUID becomes both the local folder and the device subfolder name, so each
            // call gets a fresh folder.
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString(), Guid.NewGuid() + ".zip");
            ZipFilePath ledgerZipFilePath = new ZipFilePath(path);
            return SynComplate(ledger, deviceID, ledgerZipFilePath);
        }

        private Result SynLedger(Ledger ledger, DeviceModel deviceModel, string ledgerLocalDirPath, string deviceFloderName)
        {
            // ledger.dat is written locally before the send, and it stays in the folder, where
            // CalFileSize later counts it.
            string ledgerDatFilePath = Path.Combine(ledgerLocalDirPath, "ledger.dat");
            LedgerDatFileConverter.ToDatFile(ledger, new DatFilePath(ledgerDatFilePath));

            string path = GetPath(deviceModel.RootPath, deviceModel.Config.ImportPath);
            string dstPath = Path.Combine(path, deviceFloderName, Path.GetFileName(ledgerDatFilePath));

            FileItem fileItem = new FileItem(ledgerDatFilePath, dstPath);

            return synFileService.SynToDevice(deviceModel, fileItem);

        }

        private Result SynProtocol(Ledger ledger, DeviceModel deviceModel, string ledgerLocalDirPath, string deviceFloderName)
        {

            ProtocolFileModel protocolFileModel = new ProtocolFileModel()
            {
                SiteName = ledger.Name,
                FileName = deviceFloderName,
                FileType = ImportFileType.PZIP
            };

            // The size is measured after ledger.dat is written but before the ".ledger" file
            // exists, so it leaves out the protocol file itself.
            protocolFileModel.FileSize = CalFileSize(ledgerLocalDirPath);

            string ledgerProtocolFilePath = Path.Combine(ledgerLocalDirPath, deviceFloderName + ".ledger");
            File.WriteAllText(ledgerProtocolFilePath, PelriBex.XCloud.Infrastructure.Utils.JsonUtil.ToJson(protocolFileModel, false));

            // The protocol file goes straight into ImportProtocolPath, not into the per-ledger
            // subfolder.
            string dstPath = Path.Combine(GetPath(deviceModel.RootPath, deviceModel.Config.ImportProtocolPath), Path.GetFileName(ledgerProtocolFilePath));

            FileItem fileItem = new FileItem(ledgerProtocolFilePath, dstPath);

            return synFileService.SynToDevice(deviceModel, fileItem);
        }


        #endregion

        /// <summary>
        /// 获取设备文件夹名称
        /// </summary>
        /// <param name="zipFilePath"></param>
        /// <returns></returns>
        private string GetDeviceFolder(ZipFilePath zipFilePath)
        {
            return Path.GetFileName(Path.GetDirectoryName(zipFilePath.FilePath));
        }

        /// <summary>
        /// Has the same empty-argument and one-character trimming rules as the template handler's
        /// GetPath, but joins with a single "/"; for example, ("/sd/", "/import") gives
        /// "/sd/import".
        /// </summary>
        private string GetPath(string path1, string path2)
        {
            if (string.IsNullOrEmpty(path2))
            {
                return path1;
            }
            if (string.IsNullOrEmpty(path1))
            {
                return path2;
            }
            string firstPath = path1;
            if (path1.EndsWith("\\") || path1.EndsWith("/"))
            {
                firstPath = path1.Substring(0, path1.Length - 1);
            }
            string secondPath = path2;
            if (path2.StartsWith("\\") || path2.StartsWith("/"))
            {
                secondPath = path2.Substring(1);
            }
            return firstPath + "/" + secondPath;
        }

        /// <summary>
        /// Adds up the lengths of the files directly in the folder, not in subfolders, and returns
        /// 0 when the folder does not exist.
        /// </summary>
        private long CalFileSize(string folder)

        {
            long sum = 0;
            if (Directory.Exists(folder))
            {
                string[] files = Directory.GetFiles(folder);
                foreach (string file in files)
                {
                    FileInfo fileInfo = new FileInfo(file);
                    sum += fileInfo.Length;
                }
            }
            return sum;

        }


    }
}
