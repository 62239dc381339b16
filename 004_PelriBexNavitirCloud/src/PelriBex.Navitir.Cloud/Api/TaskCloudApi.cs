/*
 * Calls the cloud task endpoints to list, fetch, delete, upload and download inspection tasks.
 * Each method forms its URI from CloudConfig and a relative path, attaches the API token and
 * language headers and sends the request through HttpClient. Inside the try, any exception becomes
 * a failed result with code 400 and the exception message. Downloads save a zip into the task's
 * data directory, extract it there and delete it. Uploads send a zipped task archive as the
 * multipart field taskZip. The class is static and keeps no state, so its calls need no set-up
 * order.
 */
using PelriBex.LanguageUtils;
using PelriBex.Navitir.Cloud.Converter;
using PelriBex.Navitir.Cloud.Model;
using PelriBex.Navitir.Cloud.Model.Task;
using PelriBex.Navitir.Cloud.Service;
using PelriBex.Navitir.Types;
using PelriBex.XCloud.Infrastructure.Helper;
using PelriBex.XCloud.Infrastructure.Http;
using Newtonsoft.Json;
using NORVAVAN.PdmIR.Domain;
using NORVAVAN.PdmIR.Domain.Ledger.Entity;
using NORVAVAN.PdmIR.Domain.Ledger.ValObject;
using NORVAVAN.PdmIR.Domain.Task.Entity;
using System;
using System.Collections.Generic;
using System.IO;

namespace PelriBex.Navitir.Cloud.Api
{
    internal static class TaskCloudApi
    {
        #region url定义
        const string URL_TASKITEM_DOWNLOAD = "/task/taskItem/download";
        const string URL_TASK_LIST = "/task/list";
        const string URL_TASK_GET = "/task/get";
        const string URL_TASK_UPLOAD = "/task/upload";
        const string URL_TASK_DELETE = "/task/delete";
        #endregion

        #region 方法实现
        /// <summary>
        /// Downloads the data of every item in the task with one request whose JSON body carries
        /// the task ID and all item IDs. The archive is saved as the task ID plus ".zip" in the
        /// task's data directory, e.g. task T7 gives T7.zip.
        /// </summary>
        internal static CloudApiResult Download(TaskData taskData)
        {
            try
            {
                DownloadTaskRequest requestBody = new DownloadTaskRequest();
                requestBody.TaskId = taskData.ID;
                taskData.TaskItemDataList.ForEach(d => requestBody.TaskItemIdList.Add(d.ID));
                //执行接口调动
                string zipFilePath = Path.Combine(taskData.DataDirectory, taskData.ID + ".zip");
                DownloadPostRequest request = new DownloadPostRequest(CloudConfig.FormUri(URL_TASKITEM_DOWNLOAD), zipFilePath);
                request.Body = JsonConvert.SerializeObject(requestBody);
                request.AddHeader(ApiHttpHeader.GetApiTokenHeader());
                request.AddHeader(ApiHttpHeader.GetLanguageHeader());
                var res = HttpClient.Download(request);
                // Success is judged by a raw status code of 200 rather than by ResponseVerifier.
                // Any other code returns the response's own code and message and skips extraction.
                if (res.Code == 200)
                {
                    // Extraction goes into the directory that holds the archive; the archive is
                    // deleted afterwards.
                    ZipHelper.UnZip(zipFilePath, taskData.DataDirectory, true);
                    File.Delete(zipFilePath);
                }
                else
                {
                    return new CloudApiResult(false) { Code = res.Code, Message = res.Message };
                }
            }
            catch (Exception ex)
            {
                return new CloudApiResult(false) { Code = 400, Message = ex.Message };
            }
            return new CloudApiResult(true);
        }

        /// <summary>
        /// Uses the same endpoint as Download but names only one item in the body. The archive is
        /// named after the item ID, e.g. item I3 gives I3.zip in the task's data directory. Success
        /// is again a raw code of 200.
        /// </summary>
        internal static CloudApiResult DownloadItemData(TaskData taskData, TaskItemData taskItemData)
        {
            try
            {

                DownloadTaskRequest requestBody = new DownloadTaskRequest();
                requestBody.TaskId = taskData.ID;
                requestBody.TaskItemIdList.Add(taskItemData.ID);
                //执行接口调动
                string zipFilePath = Path.Combine(taskData.DataDirectory, taskItemData.ID + ".zip");
                DownloadPostRequest request = new DownloadPostRequest(CloudConfig.FormUri(URL_TASKITEM_DOWNLOAD), zipFilePath);
                request.Body = JsonConvert.SerializeObject(requestBody);
                request.AddHeader(ApiHttpHeader.GetApiTokenHeader());
                request.AddHeader(ApiHttpHeader.GetLanguageHeader());
                var res = HttpClient.Download(request);
                if (res.Code == 200)
                {
                    ZipHelper.UnZip(zipFilePath, taskData.DataDirectory, true);
                    File.Delete(zipFilePath);
                    return new CloudApiResult(true);
                }
                else
                {
                    return new CloudApiResult(false) { Code = res.Code, Message = res.Message };
                }
            }
            catch (Exception ex)
            {
                return new CloudApiResult(false) { Code = 400, Message = ex.Message };
            }
        }

        /// <summary>
        /// Returns the verified task list as raw cloud models, with no conversion to domain
        /// objects.
        /// </summary>
        internal static CloudApiResult<IEnumerable<CloudTaskInfoModel>> QueryList()
        {
            try
            {

                GetRequest request = new GetRequest(CloudConfig.FormUri(URL_TASK_LIST));
                //执行接口调用并返回相应
                request.HeaderCollection = new List<KeyValuePair<string, string>>();
                request.HeaderCollection.Add(ApiHttpHeader.GetApiTokenHeader());
                request.HeaderCollection.Add(ApiHttpHeader.GetLanguageHeader());
                return ResponseVerifier.VerifyResponse(HttpClient.DoRequest<Response<IEnumerable<CloudTaskInfoModel>>>(request));
            }
            catch (Exception ex)
            {

                return new CloudApiResult<IEnumerable<CloudTaskInfoModel>>(false) { Code = 400, Message = ex.Message };
            }
        }

        /// <summary>
        /// Posts a JSON array holding the one task ID and returns the verified list untouched. The
        /// caller must check how many models came back, since no count check is done here.
        /// </summary>
        internal static CloudApiResult<List<CloudTaskModel>> GetTask(string taskId)
        {
            try
            {
                List<String> submitModel = new List<string>();
                submitModel.Add(taskId);
                JsonPostRequest<List<String>> request = new JsonPostRequest<List<String>>(CloudConfig.FormUri(URL_TASK_GET),
                    submitModel);
                //执行接口调动
                request.AddHeader(ApiHttpHeader.GetApiTokenHeader());
                request.AddHeader(ApiHttpHeader.GetLanguageHeader());
                var res = HttpClient.DoRequest<Response<List<CloudTaskModel>>>(request);
                return ResponseVerifier.VerifyResponse(res);
            }
            catch (Exception ex)
            {
                return new CloudApiResult<List<CloudTaskModel>>(false) { Code = 400, Message = ex.Message };
            }
        }

        /// <summary>
        /// Converts the local task to a cloud model, zips the task data together with it and
        /// uploads the archive. The conversion runs before the try, so an exception from
        /// CloudTaskConverter reaches the caller rather than becoming a code 400 result.
        /// </summary>
        internal static Result Upload(Ledger ledger, TaskData taskData)
        {
            //本地任务数据转云任务数据
            CloudTaskModel cloudTaskModel = CloudTaskConverter.ToTaskModel(ledger,taskData);
            try
            {
                //获任务数据压缩文件地址
                ZipTaskFileService zipFileProc = new ZipTaskFileService();
                string zipFilePath = zipFileProc.Zip(taskData, cloudTaskModel);

                // An empty path or a missing file is reported as a zip failure with a localized
                // message and no code.
                if (!string.IsNullOrEmpty(zipFilePath) && File.Exists(zipFilePath))
                {
                    //生成上传接口请求
                    UploadRequest request = new UploadRequest(CloudConfig.FormUri(URL_TASK_UPLOAD));
                    //添加文件
                    request.AddPart(FormPart.NewZipFilePart("taskZip", zipFilePath));
                    request.AddHeader(ApiHttpHeader.GetApiTokenHeader());
                    request.AddHeader(ApiHttpHeader.GetLanguageHeader());
                    //执行接口调用并返回相应
                    CloudApiResult<String> result = ResponseVerifier.VerifyResponse(HttpClient.Upload<String>(request));
                    if (result.IsSuccess)
                    {
                        // The archive is deleted only after a successful upload. After a failed
                        // response or an exception, it stays on disk.
                        if (File.Exists(zipFilePath))
                        {
                            File.Delete(zipFilePath);
                        }

                    }
                    else
                    {
                        return new Result(false) { Code = result.Code, Message = result.Message };
                    }

                }
                else
                {
                    return new Result(false) { Message = LanguageUtil.GetLanguageStr("ResGenerateZipError") };
                }
            }
            catch (Exception ex)
            {
                return new Result(false) { Code = 400, Message = ex.Message };
            }
            return new Result(true);
        }

        /// <summary>
        /// Uploads a task archive prepared elsewhere. The same empty-or-missing path check and
        /// success-only deletion apply as in the other overload, so after a failure the caller's
        /// file is left in place.
        /// </summary>
        internal static Result Upload(ZipFilePath zipFilePath)
        {
            try
            {
                //获任务数据压缩文件地址
                string filePath = zipFilePath.FilePath;

                if (!string.IsNullOrEmpty(filePath) && File.Exists(filePath))
                {
                    //生成上传接口请求
                    UploadRequest request = new UploadRequest(CloudConfig.FormUri(URL_TASK_UPLOAD));
                    //添加文件
                    request.AddPart(FormPart.NewZipFilePart("taskZip", filePath));
                    request.AddHeader(ApiHttpHeader.GetApiTokenHeader());
                    request.AddHeader(ApiHttpHeader.GetLanguageHeader());
                    //执行接口调用并返回相应
                    CloudApiResult<String> result = ResponseVerifier.VerifyResponse(HttpClient.Upload<String>(request));
                    if (result.IsSuccess)
                    {
                        if (File.Exists(filePath))
                        {
                            File.Delete(filePath);
                        }
                    }
                    else
                    {
                        return new Result(false) { Code = result.Code, Message = result.Message };
                    }

                }
                else
                {
                    return new Result(false) { Message = LanguageUtil.GetLanguageStr("ResGenerateZipError") };
                }
            }
            catch (Exception ex)
            {
                return new Result(false) { Code = 400, Message = ex.Message };
            }
            return new Result(true);
        }

        /// <summary>
        /// Deletes a task with a POST whose only argument is the taskId query parameter, and
        /// returns the verified result to the caller.
        /// </summary>
        internal static CloudApiResult Delete(string taskId)
        {
            try
            {
                //云系统接口request
                HttpUri uri = CloudConfig.FormUri(URL_TASK_DELETE);
                uri.AddParameter("taskId", taskId);
                PostRequest request = new PostRequest(uri);
                request.AddHeader(ApiHttpHeader.GetApiTokenHeader());
                request.AddHeader(ApiHttpHeader.GetLanguageHeader());
                //执行接口调用并返回相应
                return ResponseVerifier.VerifyResponse(HttpClient.DoRequest<Response<Object>>(request));
            }
            catch (Exception ex)
            {
                return new CloudApiResult(false) { Code = 400, Message = ex.Message };
            }

        }
        #endregion

    }
}
