/*
 * Uploads a ledger's inspection point files to a connected device. UploadLedgerV3Handler serves
 * WiFi devices that have zip upload enabled and config version "3". It sends the ledger model
 * through LedgerApi, then zips each templated point on a background task into a temporary folder
 * under the ledger's DataDirectory. Meanwhile the calling thread takes finished zips from a
 * shared, locked buffer and posts them one at a time through SynFileService. Other connection
 * types go to UploadLedgerV2Handler, which writes ledger.dat, zips every point first, sends all
 * files with UploadFiles and then a protocol record with UploadProtocol.
 */
using PelriBex.Navitir.Device.Api;
using PelriBex.Navitir.Device.Api.Model;
using PelriBex.Navitir.Device.Converter;
using PelriBex.Navitir.Device.Model;
using PelriBex.NaviT.DataBase.Device.Model;
using PelriBex.XCloud.Infrastructure.Helper;
using PelriBex.Navitir.Device.Base;
using PelriBex.Navitir.Device.Detector;
using Newtonsoft.Json;
using NORVAVAN.PdmIR.Domain;
using NORVAVAN.PdmIR.Domain.Ledger.Entity;
using NORVAVAN.PdmIR.Domain.Report.Entity;
using NORVAVAN.PdmIR.Domain.Task.Entity;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using DeviceModel = PelriBex.Navitir.Device.Model.DeviceModel;

namespace PelriBex.Navitir.Device.Service.Handler
{
    class UploadLedgerV3Handler : UploadLedgerHandler
    {
        /// <summary>
        /// This is a producer/consumer buffer. The zip task appends to it under a lock on the list,
        /// and Upload takes items from the front under the same lock.
        /// </summary>
        List<InspectFileInfo> uploadBufferList = new List<InspectFileInfo>();

        /// <summary>
        /// Set by StartZipPointZipFile and polled by Upload for completion and faults, so the zip
        /// run must start before the upload loop.
        /// </summary>
        System.Threading.Tasks.Task zipTask;

        private void StartZipPointZipFile(Ledger ledger, NORVAVAN.PdmIR.Domain.Ledger.ValObject.ZipFilePath zipFilePath)
        {
            // Clears any earlier folder contents before the task starts writing zips into it.
            if (Directory.Exists(zipFilePath.FilePath)) Directory.Delete(zipFilePath.FilePath, true);
            Directory.CreateDirectory(zipFilePath.FilePath);

            zipTask = System.Threading.Tasks.Task.Factory.StartNew(() =>
            {
                Stopwatch sw = new Stopwatch();
                sw.Start();
                foreach (InspectionPoint inspectionPoint in ledger.InspectionPointList)
                {
                    List<string> filePathList = new List<string>();
                    // Points without a template produce no zip and are never uploaded.
                    if (inspectionPoint.Template != null)
                    {
                        filePathList.Add(inspectionPoint.DatFilePath);
                        filePathList.Add(inspectionPoint.Template.IRPath);
                        filePathList.Add(inspectionPoint.Template.DCPath);
                        filePathList.Add(inspectionPoint.Template.ORBPath);
                        // The zip is named by point ID inside the temporary folder, so folder Z
                        // and point P1 give Z\P1.zip.
                        var destFilePath = Path.Combine(zipFilePath.FilePath, inspectionPoint.ID) + ".zip";
                        // A failed zip throws inside the task, which faults it. Upload reports
                        // that message only after it has sent every zip already in the buffer.
                        if (PelriBex.XCloud.Infrastructure.Helper.ZipHelper.Zip(filePathList, destFilePath))
                        {
                            lock (uploadBufferList)
                            {
                                uploadBufferList.Add(new InspectFileInfo(inspectionPoint, destFilePath));
                            }
                        }
                        else throw new IOException(PelriBex.LanguageUtils.LanguageUtil.GetLanguageStr("ResGenerateCompressionError"));
                    }
                }
                sw.Stop();

                long intCircleTime = sw.ElapsedMilliseconds;
                Console.WriteLine("压缩所有测点耗时:'{0}'毫秒", intCircleTime);
            });
        }

        /// <summary>
        /// Sends the ledger model to the device and builds a clone holding only the points whose
        /// IDs the reply lists and whose device and location both exist in the ledger. Returns null
        /// when the reply has no data or no ID list.
        /// </summary>
        private Ledger CheckNeedUpload(Ledger ledger,DeviceModel deviceModel)
        {
     
            var result = LedgerApi.UploadLedgerDataToDevice(LedgerConverter.ToLedgerModel(ledger), deviceModel);
            if (result.Data != null && result.Data.LedgerIDModels != null)
            {
                //构造已经存在的台帐对象    
                var ledgerTemp =  ledger.CloneLedger();
                ledgerTemp.LocationList.Clear();
                ledgerTemp.DeviceList.Clear();
                ledgerTemp.InspectionPointList.Clear();
           
                result.Data.LedgerIDModels.ForEach(a =>
                {
                    // IDs are compared with ordinal string equality, and reply IDs with no
                    // matching point are ignored.
                    var inspect = ledger.InspectionPointList.Find(b => {return string.Equals(a.ID,b.ID) ; });
                    if (inspect != null)
                    {
                        var device = ledger.DeviceList.Find(b => { return string.Equals(inspect.DeviceID, b.ID); });
                        var location = ledger.LocationList.Find(b => { return string.Equals(inspect.LocationID, b.ID); });
                        if (device != null && location != null)
                        {
                            ledgerTemp.InspectionPointList.Add(inspect);
                            // The Exists checks keep each device and location once, even when
                            // several points share them.
                            if(!ledgerTemp.DeviceList.Exists(b=> { return string.Equals(b.ID, device.ID); })) ledgerTemp.DeviceList.Add(device);
                            if (!ledgerTemp.LocationList.Exists(b => { return string.Equals(b.ID, location.ID); })) ledgerTemp.LocationList.Add(location);
                        }
                    }
                });
                return ledgerTemp;
            }

            return null;
        }

        public override Result Upload(Ledger ledger, Types.DeviceID deviceID)
        {
            var deviceModel = DeviceModelManager.GetDeviceModel(deviceID.ID);
            // Checks run in order: known device with config, then zip upload enabled, then Version
            // exactly the string "3". Each failure returns a Result<DeviceModel> with its own
            // message.
            if (deviceModel == null || deviceModel.Config == null)
            { 
                return new Result<DeviceModel>(false) { Message = PelriBex.LanguageUtils.LanguageUtil.GetLanguageStr("ResDeviceDisconnected") };
            }
            if (!deviceModel.Config.EnableUpLoadZip)
            { 
                return new Result<DeviceModel>(false) { Message = "EnabledUpLoadZip must true." };
            }
            if (deviceModel.Config.Version != "3")
            { 
                return new Result<DeviceModel>(false) { Message = "Version must 3." };
            }
            if (deviceModel.ConnectType == ConnectType.WiFi)
            {
                var ledgerTemp = CheckNeedUpload(ledger, deviceModel);
                // A GUID in N format, 32 hex digits without hyphens, names a fresh temporary
                // folder for each call.
                var tempName = Guid.NewGuid().ToString("N");
                var zipDir = Path.Combine(ledger.DataDirectory, tempName);
                DeleteDirectory(zipDir);
                StartZipPointZipFile(ledger, new NORVAVAN.PdmIR.Domain.Ledger.ValObject.ZipFilePath(zipDir));

                try
                {
                    // The uploading flag for this device is set before the loop and reset in
                    // finally on every exit, including early returns.
                    UploadingStatus.DeviceUploading[deviceID.ID] = true;
                    Stopwatch sw2 = new Stopwatch();
                    sw2.Start();
                    Console.WriteLine("上传开始时间：" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                    while (true)
                    {
                        // Count is read without the lock. Since only this loop removes items, a
                        // positive count cannot drop before the lock is taken.
                        if (uploadBufferList.Count > 0)
                        {
                            InspectFileInfo inspectTemp;
                            lock (uploadBufferList)
                            {
                                inspectTemp = uploadBufferList[0];
                                uploadBufferList.RemoveAt(0);
                            }
                            // ToFileItem returns null when building the request fails, and that
                            // point is then skipped without failing the upload.
                            var fileItem = ToFileItem(ledger, inspectTemp);

                            if (fileItem != null)
                            {
                                List<FileItem> fileItemList = new List<FileItem>();
                                fileItemList.Add(fileItem);

                                var synFileService = new SynFileService();
                                var resultTemp = synFileService.SynToDevice(deviceModel, fileItemList);
                                // The first failed point ends the upload with the sync message,
                                // and later zips are not sent.
                                if (!resultTemp.IsSuccess)
                                {
                                    return new Result(false) { Message = resultTemp.Message };
                                }
                            }
                        }
                        else
                        {
                            // The loop ends only when the buffer is empty and the zip task has
                            // completed. A faulted task becomes a failure carrying its base
                            // exception message.
                            if (zipTask.IsCompleted)
                            {
                                if (zipTask.IsFaulted)
                                {
                                    return new Result(false) { Message = zipTask.Exception.GetBaseException().Message };
                                }
                                break;
                            }
                            // While zips are still being produced, waits one second before
                            // checking the buffer again.
                            Thread.Sleep(1000);
                        }
                    }

                    sw2.Stop();
                    TimeSpan ts3 = sw2.Elapsed;
                    Console.WriteLine("台账上传总耗时:'{0}'", ts3);
                    Console.WriteLine("上传结束时间：" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                    return new Result(true);
                }
                catch (Exception ex)
                {
                    // Any exception thrown inside the loop becomes a failed Result carrying the
                    // exception message.
                    return new Result(false) { Message = ex.Message };
                }
                finally
                {
                    UploadingStatus.DeviceUploading[deviceID.ID] = false;
                    // The temporary zip folder is removed on every exit path.
                    DeleteDirectory(zipDir);
                }
            }
            else
            {
                // Non-WiFi devices use the V2 flow, which resolves the device again and has no
                // version check.
                return new UploadLedgerV2Handler().Upload(ledger,deviceID);
            }
        }

        /// <summary>
        /// Builds a request for the ledger upload URL with the zip as its file and a JSON body of
        /// ledger and point IDs, also passing ledgerBody and ledgerZip. Any exception is printed
        /// and yields null.
        /// </summary>
        private FileItem ToFileItem(Ledger ledger, InspectFileInfo inspectFileInfo)
        {
            try
            {
                var postItem = JsonConvert.SerializeObject(new LedgerInspectPointIDModel {LedgerId = ledger.ID, PointId = inspectFileInfo.InspectionPoint.ID });
                return new FileItem(DeviceApiConfig.UploadLedgerUrl, inspectFileInfo.FilePath, postItem, "ledgerBody", "ledgerZip");
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
            return null;
        }
    }

    class UploadLedgerV2Handler : UploadLedgerHandler
    {
        /// <summary>
        /// Sums the sizes of files directly in the folder, not in subfolders; a missing folder
        /// gives 0.
        /// </summary>
        private long CalFileSize(string folder)
        {
            long tLen = 0;
            if (Directory.Exists(folder))
            {
                string[] fileList = Directory.GetFiles(folder);//目录下的所有文件
                foreach (string s in fileList)
                {
                    FileInfo info = new FileInfo(s);
                    tLen = tLen + info.Length;
                }
            }

            return tLen;
        }

        /// <summary>
        /// Recreates the folder, writes the whole ledger to ledger.dat, then zips each templated
        /// point. The returned list starts with ledger.dat, followed by the point zips in ledger
        /// order, so two templated points A and B give ledger.dat, A.zip, B.zip. The first failed
        /// zip returns a failure and leaves earlier files in place.
        /// </summary>
        public Result<List<string>> ToPointZipFileList(Ledger ledger, NORVAVAN.PdmIR.Domain.Ledger.ValObject.ZipFilePath zipFilePath)
        {
            if (Directory.Exists(zipFilePath.FilePath)) Directory.Delete(zipFilePath.FilePath, true);
            Directory.CreateDirectory(zipFilePath.FilePath);

            var analysisFilePath = Path.Combine(zipFilePath.FilePath, "ledger.dat");
            Converter.LedgerDatFileConverter.ToDatFile(ledger, new NORVAVAN.PdmIR.Domain.Ledger.ValObject.DatFilePath(analysisFilePath));

            var resultFilePathList = new List<string>();
            resultFilePathList.Add(analysisFilePath);

            foreach (InspectionPoint inspectionPoint in ledger.InspectionPointList)
            {
                List<string> filePathList = new List<string>();
                if (inspectionPoint.Template != null)
                {
                    filePathList.Add(inspectionPoint.DatFilePath);
                    filePathList.Add(inspectionPoint.Template.IRPath);
                    filePathList.Add(inspectionPoint.Template.DCPath);
                    filePathList.Add(inspectionPoint.Template.ORBPath);
                    var destFilePath = Path.Combine(zipFilePath.FilePath, inspectionPoint.ID) + ".zip";
                    if (!PelriBex.XCloud.Infrastructure.Helper.ZipHelper.Zip(filePathList, destFilePath))
                    {
                        return new Result<List<string>>(false) { Message = PelriBex.LanguageUtils.LanguageUtil.GetLanguageStr("ResGenerateCompressionError") };
                    }
                    resultFilePathList.Add(destFilePath);
                }
            }

            return new Result<List<string>>(true) { Data = resultFilePathList };
        }

        /// <summary>
        /// Works for any connection type and has no version check. Files go first, and the protocol
        /// record is sent only after all files succeed.
        /// </summary>
        public override Result Upload(Ledger ledger, Types.DeviceID deviceID)
        {
            var deviceModel = DeviceModelManager.GetDeviceModel(deviceID.ID);
            if (deviceModel == null || deviceModel.Config == null)
            {
                return new Result(false) { Message = PelriBex.LanguageUtils.LanguageUtil.GetLanguageStr("ResDeviceDisconnected") };
            }
            if (!deviceModel.Config.EnableUpLoadZip)
            {
                return new Result(false) { Message = "EnabledUpLoadZip must true." };
            }
            var ledgerTemp = ledger;
            var fileList = new List<string>();

            // The GUID names the temporary folder and is also passed to UploadFiles and
            // UploadProtocol, so the FileName set below equals it.
            var id = Guid.NewGuid().ToString("N");
            var zipDir = Path.Combine(ledgerTemp.DataDirectory, id);
            DeleteDirectory(zipDir);
            var protocolFileModel = new ProtocolFileModel();
            var resultPointFile = ToPointZipFileList(ledgerTemp, new NORVAVAN.PdmIR.Domain.Ledger.ValObject.ZipFilePath(zipDir));
            if (resultPointFile.IsSuccess)
            {
                protocolFileModel.SiteName = ledgerTemp.Name;
                protocolFileModel.FileName = Path.GetFileName(zipDir);
                protocolFileModel.FileType = ImportFileType.PZIP;
                // The size is summed after ledger.dat and all zips are written, so it covers
                // exactly the files in the upload list.
                protocolFileModel.FileSize = CalFileSize(zipDir);
                fileList.AddRange(resultPointFile.Data);
            }
            else
            {
                DeleteDirectory(zipDir);
                // The localized message has its {0} placeholder replaced by the zip failure
                // message.
                return new Result(false) { Message = PelriBex.LanguageUtils.LanguageUtil.GetLanguageStr("ResExportFileToDeviceError").Replace("{0}",resultPointFile.Message) };
            }


            //传输文件
            var resultFiles = UploadFiles(fileList, deviceID, id);
            if (resultFiles.IsSuccess)
            {
                //上传协议
                var resultProtocol = UploadProtocol(deviceID, ledgerTemp, protocolFileModel, id);
                if (!resultProtocol.IsSuccess)
                {
                    DeleteDirectory(zipDir);
                    return new Result(false) { Message = resultProtocol.Message };
                }
            }
            DeleteDirectory(zipDir);
            // Reaching here means either the files failed, giving their message, or both files and
            // protocol succeeded, giving success with the files message.
            return new Result(resultFiles.IsSuccess) { Message = resultFiles.Message };
        }
    }
}
