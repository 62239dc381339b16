/*
 * Wraps the cloud ledger endpoints: listing, fetching, deleting and syncing ledgers, and uploading
 * or downloading inspection-point template archives. Every call builds its URI from
 * CloudConfig.FormUri and a relative path, adds the API token and language headers, sends the
 * request through HttpClient and passes the response to ResponseVerifier. Inside each try, an
 * exception becomes a failed result with code 400 and the exception message, so callers check the
 * result instead of catching. Template uploads first zip data to a temporary file, and downloads
 * unzip into the ledger's data directory.
 */
using PelriBex.LanguageUtils;
using PelriBex.Navitir.Cloud.Converter;
using PelriBex.Navitir.Cloud.Model;
using PelriBex.Navitir.Cloud.Service;
using PelriBex.Navitir.Types;
using PelriBex.XCloud.Infrastructure.Helper;
using PelriBex.XCloud.Infrastructure.Http;
using Newtonsoft.Json;
using NORVAVAN.PdmIR.Domain;
using NORVAVAN.PdmIR.Domain.Ledger.Entity;
using NORVAVAN.PdmIR.Domain.Ledger.ValObject;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace PelriBex.Navitir.Cloud.Api
{
    /// <summary>
    /// Holds no fields beyond constants, so each method stands alone and can be called in any
    /// order.
    /// </summary>
    public class LedgerCloudApi
    {
        #region 常量定义
        /// <summary>
        /// Each path is relative; CloudConfig.FormUri turns it into the full URI before parameters,
        /// headers or a body are added.
        /// </summary>
        const string URL_LEDGER_LIST = "/ledger/list";


        const string URL_LEDGER_GET = "/ledger/get";


        const string URL_LEDGER_DELETE = "/ledger/delete";


        const string URL_LEDGER_SYNC = "/ledger/sync";


        const string URL_LEDGER_MODEL_UPLOAD = "/ledger/model/upload";


        const string URL_LEDGER_MODEL_DOWNLOADFILE = "/ledger/model/download";

        #endregion


        #region Public Methods

        /// <summary>
        /// Deletes a ledger with a POST whose only argument is the siteId query parameter set to
        /// the ledger ID. The returned Result&lt;Ledger&gt; carries only the success flag, code and
        /// message of the verified response; Data is never set.
        /// </summary>
        public Result Delete(LedgerID ledgerID)
        {
            try
            {
                HttpUri uri = CloudConfig.FormUri(URL_LEDGER_DELETE);
                uri.AddParameter("siteId", ledgerID.ID);
                PostRequest request = new PostRequest(uri);
                request.AddHeader(ApiHttpHeader.GetApiTokenHeader());
                request.AddHeader(ApiHttpHeader.GetLanguageHeader());
                //执行接口调用并返回相应
                CloudApiResult<Object> result = ResponseVerifier.VerifyResponse(HttpClient.DoRequest<Response<Object>>(request));
                return new Result<Ledger>(result.IsSuccess) { Code = result.Code, Message = result.Message };
            }
            catch (Exception ex)
            {
                return new Result(false) { Code = 400, Message = ex.Message };
            }

        }


        /// <summary>
        /// Posts a JSON array holding the single ledger ID, e.g. ["L1"], and expects exactly one
        /// model back, which CloudLedgerConverter turns into a Ledger.
        /// </summary>
        public Result<Ledger> GetLedger(LedgerID ledgerID)
        {
            try
            {
                List<String> submitModel = new List<string>();
                submitModel.Add(ledgerID.ID);
                JsonPostRequest<List<String>> request = new JsonPostRequest<List<String>>(CloudConfig.FormUri(URL_LEDGER_GET),
                    submitModel);
                request.AddHeader(ApiHttpHeader.GetApiTokenHeader());
                request.AddHeader(ApiHttpHeader.GetLanguageHeader());
                //执行接口调用并返回相应
                CloudApiResult<List<LedgerModel>> result = ResponseVerifier.VerifyResponse(HttpClient.DoRequest<Response<List<LedgerModel>>>(request));
                if (result.IsSuccess)
                {
                    // Zero or several models count as failure, with code -9999 and no message,
                    // even though the call itself succeeded.
                    if (result.Data.Count == 1)
                    {
                        return new Result<Ledger>(true) { Data = CloudLedgerConverter.ToLedger(result.Data[0]) };
                    }
                    else  
                    {
                        return new Result<Ledger>(false) { Code=-9999 };
                    }
                }
                else
                {
                    return new Result<Ledger>(false) { Code = result.Code, Message = result.Message };
                }
            }
            catch (Exception ex)
            {
                return new Result<Ledger>(false) { Code = 400, Message = ex.Message };
            }

        }
        /// <summary>
        /// Fetches all ledgers with a GET and converts each model in turn, keeping the cloud's
        /// order.
        /// </summary>
        public Result<List<Ledger>> QueryList()
        {
            try
            {
                GetRequest request = new GetRequest(CloudConfig.FormUri(URL_LEDGER_LIST));                
                //执行接口调用并返回相应                
                request.AddHeader(ApiHttpHeader.GetApiTokenHeader());
                request.AddHeader(ApiHttpHeader.GetLanguageHeader());
                CloudApiResult<IEnumerable<LedgerModel>> result = ResponseVerifier.VerifyResponse(HttpClient.DoRequest<Response<IEnumerable<LedgerModel>>>(request));
                if (result.IsSuccess)
                {
                    var ret = new List<Ledger>();
                    // If the verified result carried a null Data, this foreach would throw and the
                    // catch would report code 400.
                    foreach (var ledgerModel in result.Data) {
                        var ledger = CloudLedgerConverter.ToLedger(ledgerModel);
                        // Models that the converter maps to null are dropped, so the returned list
                        // can be shorter than the response, e.g. 5 models with one null conversion
                        // give 4 ledgers.
                        if (ledger != null)
                        {
                            ret.Add(ledger);
                        }
                        
                    }return new Result<List<Ledger>>(true) { Data = ret };
                }
                else
                {
                    return new Result<List<Ledger>>(false) { Code = result.Code, Message = result.Message };
                }
            }
            catch (Exception ex)
            {
                return new Result<List<Ledger>>(false) { Code = 400, Message = ex.Message };
            }
        }

        /// <summary>
        /// Syncs one ledger by posting its converted model as JSON. Unlike the other methods, it
        /// returns the verified CloudApiResult itself, so the caller receives
        /// UploadLedgerResponseData directly.
        /// </summary>
        public CloudApiResult<UploadLedgerResponseData> Upload(Ledger ledger)
        {
            try
            {
                LedgerModel submitModel = CloudLedgerConverter.ToModel(ledger);

                //生成上传接口请求
                JsonPostRequest<LedgerModel> request = new JsonPostRequest<LedgerModel>(CloudConfig.FormUri(URL_LEDGER_SYNC),
                    submitModel);
                request.AddHeader(ApiHttpHeader.GetApiTokenHeader());
                request.AddHeader(ApiHttpHeader.GetLanguageHeader());
                //执行接口调用并返回相应
                return ResponseVerifier.VerifyResponse(HttpClient.DoRequest<Response<UploadLedgerResponseData>>(request));
            }
            catch (Exception ex)
            {
                return new CloudApiResult<UploadLedgerResponseData>(false) { Code = 400, Message = ex.Message };
            }

        }

        /// <summary>
        /// Zips the ledger's template together with the given inspection points and uploads the
        /// archive as the multipart field ledgerZip. A failed upload reports the cloud's code and
        /// message. On success, the list of failed items in the response is not inspected.
        /// </summary>
        public Result UploadTemplate(Ledger ledger, List<InspectionPoint> inspectionPointList)
        {
            //生成上传压缩文件
            ZipTemplateFileService zipTemplateFileUtil = new ZipTemplateFileService();
            // Zip runs outside the try, so an exception thrown while building the archive reaches
            // the caller instead of becoming a code 400 result.
            string zipFilePath = zipTemplateFileUtil.Zip(ledger, inspectionPointList);
            // An empty path or a missing file means zipping failed. The result then has a
            // localized message but no code.
            if (!String.IsNullOrEmpty(zipFilePath) && File.Exists(zipFilePath))
            {
                try
                {
                    //生成上传接口请求
                    UploadRequest request = new UploadRequest(CloudConfig.FormUri(URL_LEDGER_MODEL_UPLOAD));
                    request.AddHeader(ApiHttpHeader.GetApiTokenHeader());
                        request.AddHeader(ApiHttpHeader.GetLanguageHeader());
                    //添加文件
                    request.AddPart(FormPart.NewZipFilePart("ledgerZip", zipFilePath));
                    //执行接口调用并返回相应
                    CloudApiResult<List<UploadTemplateFailedItem>> result = ResponseVerifier.VerifyResponse(HttpClient.Upload<List<UploadTemplateFailedItem>>(request));
                    if (!result.IsSuccess)
                    {
                        return new Result(false) { Code = result.Code, Message = result.Message };
                    }
                }
                catch (Exception ex)
                {
                    return new Result(false) { Code = 400, Message = ex.Message };
                }
                finally
                {
                    // The finally block removes the temporary archive on success, failure and
                    // exception alike, after the return value has been chosen.
                    if (File.Exists(zipFilePath))
                    {
                        File.Delete(zipFilePath);
                    }
                }
            }
            else
            {
                return new Result(false) { Message = LanguageUtil.GetLanguageStr("ResGenerateTemplateZipError") };
            }

            return new Result(true);
        }

        /// <summary>
        /// Uploads an archive built elsewhere. The finally block deletes that file whatever the
        /// outcome, so the caller must not reuse the path afterwards.
        /// </summary>
        public Result UploadTemplate(ZipFilePath zipFilePath)
        {

            try
            {
                //生成上传接口请求
                UploadRequest request = new UploadRequest(CloudConfig.FormUri(URL_LEDGER_MODEL_UPLOAD));
                request.AddHeader(ApiHttpHeader.GetApiTokenHeader());
                request.AddHeader(ApiHttpHeader.GetLanguageHeader());
                //添加文件
                request.AddPart(FormPart.NewZipFilePart("ledgerZip", zipFilePath.FilePath));
                //执行接口调用并返回相应
                CloudApiResult<List<UploadTemplateFailedItem>> result = ResponseVerifier.VerifyResponse(HttpClient.Upload<List<UploadTemplateFailedItem>>(request));
                if (!result.IsSuccess)
                {
                    return new Result(false) { Code = result.Code, Message = result.Message };
                }
            }
            catch (Exception ex)
            {
                return new Result(false) { Code = 400, Message = ex.Message };
            }
            finally
            {
                if (File.Exists(zipFilePath.FilePath))
                {
                    File.Delete(zipFilePath.FilePath);
                }
            }

            return new Result(true);
        }

        /// <summary>
        /// Downloads template files for the given points of a ledger into its data directory. The
        /// archive is first saved there under a new GUID plus ".zip", so repeated calls never reuse
        /// a file name.
        /// </summary>
        public CloudApiResult DownloadTemplate(Ledger ledger, List<InspectionPoint> inspectionPointList)
        {
            try
            {
                //生成下载文件地址
                string zipFilePath = Path.Combine(ledger.DataDirectory, Guid.NewGuid().ToString() + ".zip");

                //生成下载请求参数
                DownloadTemplateRequest requestParam = new DownloadTemplateRequest();
                requestParam.SiteId = ledger.ID;
                // The body lists the points' cloud IDs, not their local IDs. An empty point list
                // adds nothing to PointIdList.
                inspectionPointList.ForEach(p => requestParam.PointIdList.Add(p.CloudID));

                DownloadPostRequest request = new DownloadPostRequest(CloudConfig.FormUri(URL_LEDGER_MODEL_DOWNLOADFILE), zipFilePath);
                request.Body = JsonConvert.SerializeObject(requestParam);
                request.AddHeader(ApiHttpHeader.GetApiTokenHeader());
                request.AddHeader(ApiHttpHeader.GetLanguageHeader());
                var res = HttpClient.Download(request);
                var result = ResponseVerifier.VerifyResponse(res);
                if (result.IsSuccess)
                {
                    // The archive is extracted into the same directory it was saved in and then
                    // deleted.
                    ZipHelper.UnZip(zipFilePath, ledger.DataDirectory, true);
                    File.Delete(zipFilePath);
                }
                else
                {
                    // Failure reports the code and message of the raw download response rather
                    // than those of the verified result.
                    return new CloudApiResult(false) { Code = res.Code, Message = res.Message };
                }
                return new CloudApiResult(true);
            }
            catch (Exception ex)
            {
                return new CloudApiResult(false) { Code = 400, Message = ex.Message };
            }

        }

        /// <summary>
        /// Wraps a single point in a list and delegates, so the behaviour is identical to the list
        /// overload.
        /// </summary>
        public CloudApiResult DownloadTemplate(Ledger ledger, InspectionPoint inspectionPoint)
        {
            return DownloadTemplate(ledger, new List<InspectionPoint>() { inspectionPoint });
        }



        #endregion


    }
}
