/*
 * Uploads a ledger as a single zip archive, for devices whose config enables zip upload and
 * reports version "0" or "1". Upload checks those conditions, builds the zip with ToZipFile under
 * a fresh GUID name, and records the zip's name, type and size in the protocol model. It then
 * reuses the base class's UploadFiles and UploadProtocol, so the device receives the zip first and
 * a matching GUID.ledger protocol second. The local zip is deleted once the upload attempt ends.
 */
using PelriBex.Navitir.Device.Converter;
using PelriBex.Navitir.Device.Model;
using PelriBex.Navitir.Types;
using PelriBex.LanguageUtils;
using PelriBex.XCloud.Infrastructure.Helper;
using NORVAVAN.PdmIR.Domain;
using NORVAVAN.PdmIR.Domain.Ledger.Entity;
using NORVAVAN.PdmIR.Domain.Ledger.ValObject;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace PelriBex.Navitir.Device.Service.Handler
{
    using File = System.IO.File;
    /// <summary>
    ///  Upload  台账  version 1
    /// </summary>
    class UploadLedgerV1Handler : UploadLedgerHandler
    {

        /// <summary>
        /// 生成压缩文件
        /// </summary>
        /// <param name="ledger">台账</param>
        /// <param name="zipFilePath">压缩文件</param> 
        private Result ToZipFile(Ledger ledger, ZipFilePath zipFilePath)
        {

            // A leftover archive at the same path is removed first, so the zip is always built
            // from scratch.
            if (File.Exists(zipFilePath.FilePath))
            {
                //删除.zip文件
                File.Delete(zipFilePath.FilePath);
            }

            //ledger.dat
            var datPath = Path.Combine(ledger.DataDirectory, "ledger.dat");
            //生成新的dat到指定目录
            LedgerDatFileConverter.ToDatFile(ledger, new DatFilePath(datPath));

            //要压缩文件列表
            List<string> fileList = new List<string>();
            // ledger.dat is regenerated by the converter with no result check and added first;
            // each point with a template then adds its dat and three template files, the same list
            // the base handler builds.
            fileList.Add(datPath);
            ledger.InspectionPointList.ForEach(point =>
            {
                if (point.Template != null)
                {
                    fileList.Add(point.DatFilePath);
                    fileList.Add(point.Template.IRPath);
                    fileList.Add(point.Template.DCPath);
                    fileList.Add(point.Template.ORBPath);
                }
            });
            // A false return from Zip gives a failed result with a localized message, which the
            // caller places in its own error text.
            var result = ZipHelper.Zip(fileList, zipFilePath.FilePath);
            if (result == true)
            {
                return new Result(true);
            }
            else
            {
                return new Result<List<string>>(false) { Message = LanguageUtil.GetLanguageStr("ResGenerateCompressionError") };
            }
        }


        /// <summary>
        /// 上传台账数据
        /// </summary>
        /// <param name="ledger">台账</param>
        /// <param name="deviceID">设备编号</param>
        public override Result Upload(Ledger ledger, DeviceID deviceID)
        {
            //登陆时的设备信息 
            var deviceModel = DeviceModelManager.GetDeviceModel(deviceID.ID);
            // All checks run before any file work: the device must be connected with a config, zip
            // upload must be enabled, and the version must be exactly the string "0" or "1", so
            // "2" or " 1" are rejected.
            if (deviceModel == null || deviceModel.Config == null)
            {
                return new Result(false) { Message = LanguageUtil.GetLanguageStr("ResDeviceDisconnected") };
            }

            if (deviceModel.Config.EnableUpLoadZip == false)
            {
                return new Result(false) { Message = "EnabledUpLoadZip must true." };
            }
            if (!(deviceModel.Config.Version == "0" || deviceModel.Config.Version == "1"))
            {
                return new Result(false) { Message = "Version must 0 or 1." };
            }
            var uploadLedger = ledger;

            List<String> uploadFileList = new List<string>();

            var protocolFileName = Guid.NewGuid().ToString("N");
            //创建新的唯一目录
            var createDirectory = Path.Combine(uploadLedger.DataDirectory, protocolFileName);
            if (Directory.Exists(createDirectory))
            {
                Directory.Delete(createDirectory);
            }

            //压缩文件路径
            var zipFilePath = createDirectory + ".zip";
            // Assigned only in the success branch; the failure branch returns, so the model is
            // always set before UploadProtocol runs.
            ProtocolFileModel protocolFileModel;
            //创建压缩文件
            var createZipResult = ToZipFile(uploadLedger, new ZipFilePath(zipFilePath));
            if (createZipResult.IsSuccess == true)
            {
                //协议文件
                protocolFileModel = new ProtocolFileModel();
                protocolFileModel.SiteName = uploadLedger.Name;
                protocolFileModel.FileName = Path.GetFileName(zipFilePath);
                protocolFileModel.FileType = ImportFileType.ZIP;

                // The size is read from the finished archive on disk, so it matches the bytes that
                // will be synced.
                FileInfo zipFileInfo = new FileInfo(zipFilePath);
                protocolFileModel.FileSize = zipFileInfo.Length;
                uploadFileList.Add(zipFilePath);
            }
            else
            {
                if (File.Exists(zipFilePath))
                {
                    //删除.zip文件
                    File.Delete(zipFilePath);
                }
                return new Result(false)
                {
                    Message = LanguageUtil.GetLanguageStr("ResExportFileToDeviceError").Replace("{0}", createZipResult.Message)
                };
            }

            // Only the zip is synced into the device import folder; passing the same GUID to
            // UploadProtocol gives the protocol file the same base name as the archive.
            var uploadFileResult = UploadFiles(uploadFileList, deviceID);
            if (uploadFileResult.IsSuccess == true)
            {
                //上传协议  v1            
                var uploadProtocolResult = UploadProtocol(deviceID, uploadLedger, protocolFileModel, protocolFileName);
                if (uploadProtocolResult.IsSuccess == false)
                {
                    // The zip is deleted here on protocol failure and again after the block
                    // otherwise, so no local archive remains however the upload ends.
                    DeleteFile(zipFilePath);
                    return new Result(false) { Message = uploadProtocolResult.Message };
                }
            }
            DeleteFile(zipFilePath);

            return new Result(uploadFileResult.IsSuccess) { Message = uploadFileResult.Message };
        }

    }
}
