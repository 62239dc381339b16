/*
 * Wraps the cloud endpoints for daily inspection tasks: deleting a ledger's tasks, reading an
 * overview, paging a point's inspection records, checking which local records need uploading, and
 * moving record files to and from the server as zip archives. Each call builds a request on a path
 * joined by CloudConfig.FormUri, adds the API token and language headers, sends it through
 * HttpClient, and turns the reply into a CloudApiResult variant. Most failures inside the try
 * blocks become a failed result with code 400 and the exception text instead of being thrown.
 * Downloads and uploads use a directory from IEphemeralStorageProvider to stage files: a zip is
 * written there, then unpacked or assembled, and removed once done. GetNeedUploadData returns a
 * filtered List<DailyInspectData>, the same type UploadInspectDataFile accepts.
 */
using PelriBex.Navitir.Cloud.Converter;
using PelriBex.Navitir.Cloud.Model;
using PelriBex.Navitir.Cloud.Model.Daily;
using PelriBex.Navitir.Types;
using PelriBex.Navitir.Types.Enums;
using PelriBex.XCloud.Infrastructure.Helper;
using PelriBex.XCloud.Infrastructure.Http;
using PelriBex.XCloud.Infrastructure.Utils;
using Newtonsoft.Json;
using NORVAVAN.PdmIR.Domain;
using NORVAVAN.PdmIR.Domain.Daily.Entity;
using NORVAVAN.PdmIR.Domain.Ledger.ValObject;
using NORVAVAN.PdmIR.Domain.Storage;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace PelriBex.Navitir.Cloud.Api
{
    /// <summary>
    /// 日常点检任务在线Api
    /// </summary>
    public static class LedgerDailyCloudApi
    {
        //上传日常点检任务
        private const string URL_DAILY_UPLOAD = "/daily/task/upload";
        //删除日常点检任务
        private const string URL_DAILY_DELETE = "/daily/task/delete";
        //日常点检任务数据上传检查
        private const string URL_DAILY_UPLOAD_CHECK = "/daily/task/upload/check";
        //下载日常点检任务
        private const string URL_DAILY_DOWNLOAD = "/daily/task/download";
        //获取日常点检设备下的点列表
        private const string URL_DAILY_LIST = "/daily/task/list";
        //日常点检概览
        private const string URL_DAILY_OVERVIEW = "/daily/task/overview";

        #region 删除点检任务

        /// <summary>
        /// 删除点检项
        /// </summary>
        /// <param name="ledgerID"></param>
        /// <returns></returns>
        public static CloudApiResult DeleteLedgerDaily(LedgerID ledgerID)
        {
            try
            {
                var requestModel = new DeleteLedgerDailyRequest();
                // Only the ledger's ID string goes into the request body.
                requestModel.LedgerID = ledgerID.ID;
                var request = new JsonPostRequest<DeleteLedgerDailyRequest>(CloudConfig.FormUri(URL_DAILY_DELETE), requestModel);

                request.AddHeader(ApiHttpHeader.GetApiTokenHeader());
                request.AddHeader(ApiHttpHeader.GetLanguageHeader());
                // The reply is read as Response<object> because only its status matters here;
                // VerifyResponse turns it into the untyped result.
                var response = HttpClient.DoRequest<Response<object>>(request);
                return response.VerifyResponse<object>();
            }
            catch (Exception ex)
            {
                // Any exception, including network or parse errors, is reported as code 400 with
                // its message.
                return new CloudApiResult(false) { Code = 400, Message = ex.Message };
            }
        }
        #endregion

        #region 日常点检概览
        /// <summary>
        /// 日常点检概览
        /// </summary>
        /// <returns></returns>
        public static CloudApiResult<List<LedgerDailyViewModel>> QueryDailyView()
        {
            try
            {
                // Plain GET with no body or query values; the server chooses which ledgers to
                // include.
                var request = new GetRequest(CloudConfig.FormUri(URL_DAILY_OVERVIEW));

                request.AddHeader(ApiHttpHeader.GetApiTokenHeader());
                request.AddHeader(ApiHttpHeader.GetLanguageHeader());
                var response = HttpClient.DoRequest<Response<List<LedgerDailyViewModel>>>(request);
                return response.VerifyResponse<List<LedgerDailyViewModel>>();
            }
            catch (Exception ex)
            {
                return new CloudApiResult<List<LedgerDailyViewModel>>(false) { Code = 400, Message = ex.Message };
            }
        }
        #endregion

        #region 查询点的日常点检数据
        /// <summary>
        /// 查询点的日常点检数据
        /// </summary>
        /// <param name="ledgerID"></param>
        /// <param name="pointID"></param>
        /// <param name="pageIndex"></param>
        /// <returns></returns>
        public static CloudApiPageResult<List<DailyInspectDataModel>> QueryPointInspectData(LedgerID ledgerID, PointID pointID, int pageIndex)
        {
            // The request model is built outside the try, so a null ledgerID or pointID throws to
            // the caller instead of returning a failed result.
            var requestModel = new PointDailyInspectDataRequest(ledgerID.ID, pointID.ID);
            requestModel.CurrentPage = pageIndex;
            try
            {
                var request = new JsonPostRequest<PointDailyInspectDataRequest>(CloudConfig.FormUri(URL_DAILY_LIST), requestModel);

                request.AddHeader(ApiHttpHeader.GetApiTokenHeader());
                request.AddHeader(ApiHttpHeader.GetLanguageHeader());
                // PageResponse carries paging data with the list, so VerifyResponse yields a
                // CloudApiPageResult instead of a plain result.
                var response = HttpClient.DoRequest<PageResponse<List<DailyInspectDataModel>>>(request);
                return response.VerifyResponse<List<DailyInspectDataModel>>();
            }
            catch (Exception ex)
            {
                return new CloudApiPageResult<List<DailyInspectDataModel>>(false) { Code = 400, Message = ex.Message };
            }
        }
        #endregion

        #region 下载点检项文件
        /// <summary>
        /// 下载点检项文件
        /// </summary>
        /// <param name="dailyInspectData"></param>
        /// <returns></returns>
        public static CloudApiResult<DailyInspectDataModel> DownloadInspectDataFile(DailyInspectData dailyInspectData)
        {
            // Wraps the single record in a one-element list so both overloads share one download
            // and extract path.
            return DownloadInspectDataFile(new List<DailyInspectData>() { dailyInspectData });
        }

        /// <summary>
        /// 下载点检项文件
        /// </summary>
        /// <param name="dailyInspectDatas"></param>
        /// <returns></returns>
        public static CloudApiResult<DailyInspectDataModel> DownloadInspectDataFile(List<DailyInspectData> dailyInspectDatas)
        {
            try
            {
                var ephemeralStorageProvider = IoCHelper.GetInstance<IEphemeralStorageProvider>();
                // A fresh GUID names both the zip and its extraction folder, so concurrent
                // downloads don't share files; a GUID "g" gives <storage>/g.zip and the folder
                // <storage>/g.
                var guId = Guid.NewGuid().ToString();
                var zipFileName = Path.Combine(ephemeralStorageProvider.GetCloudDailyEphemeralStorage(), guId + ".zip");
                var tempFileDir = Path.Combine(ephemeralStorageProvider.GetCloudDailyEphemeralStorage(), guId);
                var dw = new DownloadPostRequest(CloudConfig.FormUri(URL_DAILY_DOWNLOAD), zipFileName);
                List<string> dataIdList = new List<string>();
                // The body is a bare JSON array of record IDs, for example ["a1","b2"], not a
                // wrapper object.
                dailyInspectDatas.ForEach(x => { dataIdList.Add(x.ID); });
                dw.Body = JsonConvert.SerializeObject(dataIdList);
                dw.AddHeader(ApiHttpHeader.GetApiTokenHeader());
                dw.AddHeader(ApiHttpHeader.GetLanguageHeader());
                // The archive is written to zipFileName, the path passed to the
                // DownloadPostRequest constructor.
                var response = HttpClient.Download(dw);
                if (response.VerifyResponse().IsSuccess)
                {
                    // The zip is deleted right after extraction; only the extracted files are
                    // needed from here on.
                    ZipHelper.UnZip(zipFileName, tempFileDir, true);
                    File.Delete(zipFileName);

                    #region 覆盖项文件
                    dailyInspectDatas.ForEach(d =>
                    {
                        // Each record's IR and DC files are looked up in the extraction folder by
                        // bare file name, so the archive must hold them flat, named like the local
                        // paths. A missing file makes File.Copy throw, which ends in the 400
                        // result and leaves the GUID folder on disk.
                        string fielDir = Path.GetDirectoryName(d.IRPath);
                        if (!Directory.Exists(fielDir))
                        {
                            // Only the IR file's folder is created, so the DC path's folder must
                            // already exist.
                            Directory.CreateDirectory(fielDir);
                        }
                        // Overwrite is on, so server copies replace the local files at the
                        // record's own paths.
                        File.Copy(Path.Combine(tempFileDir, Path.GetFileName(d.IRPath)), d.IRPath, true);
                        File.Copy(Path.Combine(tempFileDir, Path.GetFileName(d.DCPath)), d.DCPath, true);
                    });
                    #endregion
                    // Runs only after every copy succeeded; it clears the per-call extraction
                    // folder.
                    Directory.Delete(tempFileDir, true);
                    // On success no Data is set; callers should check only IsSuccess.
                    return new CloudApiResult<DailyInspectDataModel>(true);
                }
                // Server code and message pass through unchanged when the download itself fails.
                return new CloudApiResult<DailyInspectDataModel>(false) { Code = response.Code, Message = response.Message };
            }
            catch (Exception ex)
            {
                return new CloudApiResult<DailyInspectDataModel>(false) { Code = 400, Message = ex.Message };
            }
        }

        #endregion

        #region 获取点检项上传检查
        /// <summary>
        /// Sends each record's ID and UpdateTicks to the server, which answers with an operation
        /// per ID. Records whose operation is not Skip are returned, so the result is a subset of
        /// the input in the server's reply order.
        /// </summary>
        public static CloudApiResult<List<DailyInspectData>> GetNeedUploadData(List<DailyInspectData> dailyInspectDatas)
        {
            try
            {
                var requestModel = new List<UploadCheckRequestModel>();
                foreach (var item in dailyInspectDatas)
                {
                    var uploadModel = new UploadCheckRequestModel();
                    uploadModel.ID = item.ID;
                    // UpdateTicks is converted to a long; a value that can't convert throws and
                    // ends in the 400 result.
                    uploadModel.UpdateTicks = Convert.ToInt64(item.UpdateTicks);
                    requestModel.Add(uploadModel);
                }
                var request = new JsonPostRequest<List<UploadCheckRequestModel>>(CloudConfig.FormUri(URL_DAILY_UPLOAD_CHECK), requestModel);

                request.AddHeader(ApiHttpHeader.GetApiTokenHeader());
                request.AddHeader(ApiHttpHeader.GetLanguageHeader());
                var response = HttpClient.DoRequest<Response<List<UploadCheckResponseModel>>>(request);
                var serverCheckResult = response.VerifyResponse<List<UploadCheckResponseModel>>();
                if (serverCheckResult.IsSuccess)
                {
                    var needUploadlist = new List<DailyInspectData>();
                    foreach (var item in serverCheckResult.Data)
                    {
                        if (item.Operation != (int)UploadActionEnum.Skip)
                        {
                            // Matches by exact, case-sensitive ID; an ID the server returns that
                            // isn't in the input makes Find return the default value, and that
                            // value is added to the list.
                            needUploadlist.Add(dailyInspectDatas.Find(a => string.Equals(a.ID, item.ID)));
                        }
                    }
                    // Success sets Code to 200 here, rather than taking the server's code.
                    return new CloudApiResult<List<DailyInspectData>>(true) { Code = 200, Data = needUploadlist };
                }
                // Any server-side refusal of the check is reported as 500 with the server's
                // message.
                return new CloudApiResult<List<DailyInspectData>>(false) { Code = 500, Message = serverCheckResult.Message };
            }
            catch (Exception ex)
            {
                return new CloudApiResult<List<DailyInspectData>>(false) { Code = 400, Message = ex.Message };
            }
        }
        #endregion

        #region 上传点检项文件(多选)

        /// <summary>
        /// 上传点检项文件(多选)
        /// </summary>
        /// <param name="dailyInspectDatas"></param>
        /// <param name="ledgerDailyData"></param>
        /// <returns></returns>
        public static CloudApiResult UploadInspectDataFile(List<DailyInspectData> dailyInspectDatas, LedgerDailyData ledgerDailyData)
        {
            try
            {
                //获取缓存目录
                var ephemeralStorageProvider = IoCHelper.GetInstance<IEphemeralStorageProvider>();
                // The staging folder is keyed by ledger ID and wiped before use, so files left by
                // an earlier run for the same ledger are not zipped again.
                var uploadDailyEphemeralStorage = ephemeralStorageProvider.GetUploadDailyEphemeralStorage(new LedgerID(ledgerDailyData.LedgerID));
                if (Directory.Exists(uploadDailyEphemeralStorage))
                {
                    Directory.Delete(uploadDailyEphemeralStorage, true);
                }
                Directory.CreateDirectory(uploadDailyEphemeralStorage);

                #region 生成日常点检数据主数据
                //生成日常点检主数据
                var dailyMainDataFileName = Path.Combine(uploadDailyEphemeralStorage, "dailyTask.dat");
                //对象转Json文件
                JsonUtil.ToJsonFile(dailyInspectDatas.ToXCloudDailyMainDatModel(new LedgerID(ledgerDailyData.LedgerID)),dailyMainDataFileName ); ;
                #endregion

                #region 把日常点检项打包成详细项(dat)

                // Next to dailyTask.dat, which holds the main data for all records, each record
                // gets its own <ID>.dat plus copies of its DC and IR files and those of its
                // attachments.
                foreach (var dailyInspectData in dailyInspectDatas)
                {
                    DailyInspectDataModel fileModel = dailyInspectData.ToDailyInspectDataModel(new LedgerID(ledgerDailyData.LedgerID));
                    // The file name uses the converted model's ID, so two records with the same ID
                    // overwrite one .dat file.
                    var itemFileName = Path.Combine(uploadDailyEphemeralStorage, fileModel.ID + ".dat");
                    //对象转Json文件
                    JsonUtil.ToJsonFile(fileModel, itemFileName); 

                    //复制DC
                    if (File.Exists(dailyInspectData.DCPath))
                    {
                        // Files are copied only if they exist, and a missing one is skipped
                        // without an error. All copies land flat by file name, so same-named files
                        // from different folders overwrite each other and the last one wins.
                        string DCName = Path.Combine(uploadDailyEphemeralStorage, Path.GetFileName(dailyInspectData.DCPath));
                        File.Copy(dailyInspectData.DCPath, DCName, true);
                    }
                    //复制IR文件
                    if (File.Exists(dailyInspectData.IRPath))
                    {
                        string IRName = Path.Combine(uploadDailyEphemeralStorage, Path.GetFileName(dailyInspectData.IRPath));
                        File.Copy(dailyInspectData.IRPath, IRName, true);

                    }
                    //复制附件
                    foreach (var attachData in dailyInspectData.AttachmentList)
                    {
                        //复制DC
                        if (File.Exists(attachData.DCPath))
                        {
                            string DCName = Path.Combine(uploadDailyEphemeralStorage, Path.GetFileName(attachData.DCPath));
                            File.Copy(attachData.DCPath, DCName, true);
                        }
                        //复制IR文件
                        if (File.Exists(attachData.IRPath))
                        {
                            string IRName = Path.Combine(uploadDailyEphemeralStorage, Path.GetFileName(attachData.IRPath));
                            File.Copy(attachData.IRPath, IRName, true);

                        }
                    }
                }
                #endregion

                //打包成设备Id.zip
                var zipFileName = Path.Combine(uploadDailyEphemeralStorage, ledgerDailyData.LedgerID + ".zip");
                // The file list is taken before the zip is created, so the archive holds the .dat
                // files and the copies but not itself.
                if (ZipHelper.Zip(Directory.GetFiles(uploadDailyEphemeralStorage).ToList(), zipFileName, false, ""))
                {
                    // The form field name dailyTaskZip is the same one Upload uses for a prepared
                    // zip.
                    var request = new UploadRequest(CloudConfig.FormUri(URL_DAILY_UPLOAD));
                    request.AddPart(FormPart.NewZipFilePart("dailyTaskZip", zipFileName));
                    request.AddHeader(ApiHttpHeader.GetApiTokenHeader());
                    request.AddHeader(ApiHttpHeader.GetLanguageHeader());
                    var response = HttpClient.Upload<object>(request);
                    var networkResult = response.VerifyResponse<object>();
                    // The staging folder is removed after the upload whether or not it succeeded;
                    // if zipping fails or an exception occurs, it stays until the next call for
                    // this ledger clears it.
                    if (Directory.Exists(uploadDailyEphemeralStorage))
                    {
                        Directory.Delete(uploadDailyEphemeralStorage, true);
                    }
                    // Any server code other than 200 is reported as 400, keeping the server's
                    // message.
                    if (networkResult.Code != 200)
                    {
                        return new CloudApiResult(false) { Code = 400, Message = networkResult.Message };
                    }
                    return new CloudApiResult(true) { Code = 200, Message = networkResult.Message };
                }
                else
                {
                    // A zip failure returns 500 with a localized message looked up by the
                    // ResUploadErrorZip key.
                    return new CloudApiResult(false) { Code = 500, Message = PelriBex.LanguageUtils.LanguageUtil.GetLanguageStr("ResUploadErrorZip") };
                }
            }
            catch (Exception ex)
            {
                return new CloudApiResult(false) { Code = 400, Message = ex.Message };
            }
        }

        #endregion

        #region 上传日常点检任务
        /// <summary>
        /// 上传日常点检任务
        /// </summary>
        /// <param name="zipFilePath"></param>
        /// <returns></returns>
        public static CloudApiResult Upload(ZipFilePath zipFilePath)
        {
            // Sends a zip built elsewhere under the same dailyTaskZip field as
            // UploadInspectDataFile.
            try
            {
                var request = new UploadRequest(CloudConfig.FormUri(URL_DAILY_UPLOAD));
                request.AddPart(FormPart.NewZipFilePart("dailyTaskZip", zipFilePath.FilePath));
                request.AddHeader(ApiHttpHeader.GetApiTokenHeader());
                request.AddHeader(ApiHttpHeader.GetLanguageHeader());

                var response = HttpClient.Upload<object>(request);

                var networkResult = response.VerifyResponse<object>();

                // A non-200 reply returns before the delete below, so a failed upload leaves the
                // zip file in place.
                if (networkResult.Code != 200)
                {
                    return new CloudApiResult(false) { Code = 400, Message = networkResult.Message };
                }
                //删除缓存zip
                if (File.Exists(zipFilePath.FilePath))
                {
                    // The local zip is removed only after a 200 reply; a missing file is skipped.
                    File.Delete(zipFilePath.FilePath);
                }
                return new CloudApiResult(true) { Code = 200, Message = networkResult.Message };

            }
            catch (Exception ex)
            {
                return new CloudApiResult(false) { Code = 400, Message = ex.Message };
            }
        }
        #endregion
    }
}
