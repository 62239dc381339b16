/*
 * Sends a ledger to a connected device in two stages: first the data files, then a protocol file
 * that describes them. Upload regenerates ledger.dat in the ledger's data directory, collects it
 * with the dat and template image files of each inspection point that has a template, and passes
 * the list to UploadFiles. UploadFiles maps every local path into the device's import folder and
 * syncs the files. Only when that sync succeeds does UploadProtocol write the protocol model as
 * JSON to a local .ledger file, sync it to the device's protocol folder and delete the local copy.
 * Each stage looks up the device model again, so a device that disconnects in between fails the
 * later stage.
 */
using PelriBex.Navitir.Device.Model;
using PelriBex.Navitir.Types;
using PelriBex.XCloud.Infrastructure.Utils;
using System;
using System.Collections.Generic;
using NORVAVAN.PdmIR.Domain.Ledger.Entity;
using NORVAVAN.PdmIR.Domain;
using System.IO;
using NORVAVAN.PdmIR.Domain.Ledger.ValObject;
using PelriBex.Utils;
using System.Diagnostics;
using PelriBex.LanguageUtils;

namespace PelriBex.Navitir.Device.Service.Handler
{
    using File = System.IO.File;
    /// <summary>
    ///  Upload  台账
    /// </summary>
    class UploadLedgerHandler : IUploadLedgerHandler
    {
        /// <summary>
        /// 上传台账数据
        /// 台账、协议、模版、dat文件
        /// </summary> 
        /// <param name="ledger">台账</param>
        /// <param name="deviceID">设备编号</param>
        public virtual Result Upload(Ledger ledger, DeviceID deviceID)
        {
            List<String> uploadFileList = new List<string>();
            var uploadLedger = ledger;

            // The GUID in compact "N" form (32 hex digits, no hyphens) becomes the protocol file's
            // base name, so each upload writes its own GUID.ledger file.
            var protocolFileName = Guid.NewGuid().ToString("N");

            //dat
            var datPath = Path.Combine(uploadLedger.DataDirectory, "ledger.dat");
            // In this path the protocol model is serialized with whatever values its constructor
            // sets; the V1 subclass fills in its own model instead.
            ProtocolFileModel protocolFileModel = new ProtocolFileModel();
            //生成dat文件到默认目录
            var toDatService = new ToDatFileService();
            // The dat file is generated before the list is built because it is the first entry
            // synced; on failure any partial file is removed and the converter's message replaces
            // the {0} placeholder in the localized error text.
            var toDatResult = toDatService.ToDatFile(uploadLedger, new DatFilePath(datPath));
            if (toDatResult.IsSuccess)
            {
                uploadFileList.Add(datPath);
            }
            else
            {
                if (File.Exists(datPath))
                {
                    File.Delete(datPath);
                }
                return new Result(false)
                {
                    Message = LanguageUtil.GetLanguageStr("ResExportFileToDeviceError").Replace("{0}", toDatResult.Message)
                };
            }


            // Points without a template add nothing; each point with a template queues four paths
            // in a fixed order, which UploadFiles keeps when it maps them to the device.
            uploadLedger.InspectionPointList.ForEach(point =>
            {
                if (point.Template != null)
                {
                    uploadFileList.Add(point.DatFilePath);
                    uploadFileList.Add(point.Template.IRPath);
                    uploadFileList.Add(point.Template.DCPath);
                    uploadFileList.Add(point.Template.ORBPath);
                }
            });

            // The protocol is sent only after the data files sync, so the device never gets a
            // protocol for files that failed; if the file sync fails the protocol step is skipped
            // and the file result is returned.
            var uploadFileResult = UploadFiles(uploadFileList, deviceID);
            if (uploadFileResult.IsSuccess == true)
            {
                //上传协议 
                var uploadProtocolResult = UploadProtocol(deviceID, uploadLedger, protocolFileModel, protocolFileName);
                if (uploadProtocolResult.IsSuccess == false)
                {
                    return new Result(false)
                    {
                        Message = uploadProtocolResult.Message
                    };
                }
            }

            return new Result(uploadFileResult.IsSuccess) { Message = uploadFileResult.Message };
        }

        protected Result UploadProtocol(DeviceID deviceID, Ledger uploadLedger, ProtocolFileModel protocolFileModel, string protocolFileName)
        {
            // The local protocol file is the GUID plus ".ledger" in the ledger's data directory;
            // the device copy keeps the same file name.
            var importProtocolPath = Path.Combine(uploadLedger.DataDirectory, protocolFileName + ".ledger");

            //登陆时的设备信息
            var deviceModel = DeviceModelManager.GetDeviceModel(deviceID.ID);
            // The device is looked up again here rather than passed in, so it must still be
            // registered with a config at this point.
            if (deviceModel == null || deviceModel.Config == null)
            {
                return new Result(false) { Message = LanguageUtil.GetLanguageStr("ResDeviceDisconnected") };
            }

            //创建 协议文件 本地
            File.WriteAllText(importProtocolPath, protocolFileModel.ToJson());

            List<FileItem> protocolFiles = new List<FileItem>();
            //协议文件 设备
            var deviceProtocolPath = Path.Combine(GetPath(deviceModel.RootPath, deviceModel.Config.ImportProtocolPath), Path.GetFileName(importProtocolPath));

            protocolFiles.Add(new FileItem(importProtocolPath, deviceProtocolPath));
            var synFileService = new SynFileService();
            var synProtocolResult = synFileService.SynToDevice(deviceModel, protocolFiles);
            // The local protocol file is deleted whether the sync fails or succeeds, so only the
            // device keeps a copy.
            if (synProtocolResult.IsSuccess == false)
            {
                //删除协议 传送到设备出错
                if (File.Exists(importProtocolPath))
                {
                    File.Delete(importProtocolPath);
                }
                return new Result(false) { Message = LanguageUtil.GetLanguageStr("ResExportAgreementError") };
            }

            //删除协议
            if (File.Exists(importProtocolPath))
            {
                File.Delete(importProtocolPath);
            }

            return new Result(true);
        }

        /// <summary>
        /// 同步文件 到 设备
        /// </summary>
        /// <param name="uploadFileList">待上传的文件</param>
        /// <param name="deviceID">设备id</param>
        protected Result UploadFiles(List<String> uploadFileList, DeviceID deviceID, string deviceFolder = null)
        {
            //计时器
            Stopwatch watch = new Stopwatch();
            // Timing covers the device lookup, the path mapping and the sync; the elapsed TimeSpan
            // is printed to the console in its default format.
            watch.Start();

            //登陆时的设备信息
            var deviceModel = DeviceModelManager.GetDeviceModel(deviceID.ID);
            if (deviceModel == null || deviceModel.Config == null)
            {
                return new Result(false) { Message = LanguageUtil.GetLanguageStr("ResDeviceDisconnected") };
            }

            //模版
            List<string> templateLocalFiles = new List<string>();
            List<string> templateDeviceFiles = new List<string>();


            // Each local file is mapped by its bare file name, so two sources with the same name
            // land on the same device path and the later one overwrites the earlier; with
            // deviceFolder set, the name is placed under that subfolder of the import folder
            // instead.
            uploadFileList.ForEach(f =>
            {
                //从f上传, 如果模板文件相同, 会重复上传 如果设备上已经存在执行覆盖
                templateLocalFiles.Add(f);

                //地址也不相同
                if (string.IsNullOrEmpty(deviceFolder))
                {
                    var deviceLedgerString = this.GetPath(deviceModel.RootPath, deviceModel.Config.ImportPath);
                    templateDeviceFiles.Add(Path.Combine(deviceLedgerString, Path.GetFileName(f)));
                }
                else
                {
                    //device
                    var deviceLedgerString = this.GetPath(deviceModel.RootPath, deviceModel.Config.ImportPath);
                    templateDeviceFiles.Add(Path.Combine(deviceLedgerString, deviceFolder, Path.GetFileName(f)));
                }
            });


            //文件信息
            List<FileItem> syncFileItems = new List<FileItem>();
            // Both lists are filled in the same loop, so index i pairs each local path with its
            // device path.
            for (int i = 0; i < templateLocalFiles.Count; i++)
            {
                syncFileItems.Add(new FileItem(templateLocalFiles[i], templateDeviceFiles[i]));
            }
            var synFileService = new SynFileService();
            var synFileResult = synFileService.SynToDevice(deviceModel, syncFileItems);

            watch.Stop();
            var span = watch.Elapsed;
            Console.WriteLine("上传台账总耗时:'{0}'秒", span);

            // Only success or failure is reported; the sync's own message is not passed on.
            if (synFileResult.IsSuccess)
            {
                return new Result(true);
            }
            return new Result(false);
        }

        /// <summary>
        /// 路径拼接
        /// </summary>
        /// <param name="path1"></param>
        /// <param name="path2"></param>
        /// <returns></returns>
        private string GetPath(string path1, string path2)
        {
            // Joins two path parts with a single "/", trimming at most one trailing separator from
            // path1 and one leading separator from path2; for example "root/" and "\import" give
            // "root/import". An empty part returns the other part unchanged.
            if (string.IsNullOrEmpty(path2))
            {
                return path1;
            }
            if (string.IsNullOrEmpty(path1))
            {
                return path2;
            }

            var p1 = path1;
            if (path1.EndsWith(@"\") || path1.EndsWith(@"/"))
            {
                p1 = path1.Substring(0, path1.Length - 1);
            }
            var p2 = path2;
            if (path2.StartsWith(@"\") || path2.StartsWith(@"/"))
            {
                p2 = path2.Substring(1);
            }
            return p1 + "/" + p2;
        }


        /// <summary>
        /// 删除文件
        /// </summary>
        /// <param name="zipFilePath"></param>
        protected void DeleteFile(string zipFilePath)
        {
            // Handles either kind of entry at the path: a file is deleted, and a directory is
            // removed with its contents.
            if (File.Exists(zipFilePath))
            {
                File.Delete(zipFilePath);
            }
            if (Directory.Exists(zipFilePath))
            {
                Directory.Delete(zipFilePath, true);
            }
        }

        /// <summary>
        /// 删除文件夹
        /// </summary>
        /// <param name="directory"></param>
        protected void DeleteDirectory(string directory)
        {
            // The delete is recursive; a missing directory is ignored.
            if (Directory.Exists(directory))
            {
                Directory.Delete(directory, true);
            }
        }
    }
}
