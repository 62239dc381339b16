/*
 * Checks a remote OTA service for a newer app version and downloads the upgrade package from
 * Aliyun OSS. CheckUpdate posts the current version and bundle ID as JSON and wraps the reply in a
 * Result. DownloadUpgradePackage takes a CheckUpdateResultConfig, the same type as the
 * DownloadConfig in a check reply, builds an OSS client from its temporary credentials, and
 * streams the bucket object to a local file. Errors raised inside either method's try block come
 * back as a failed Result with code 400 rather than being thrown.
 */
using System.Collections.Generic;
using Aliyun.OSS;
using Aliyun.OSS.Common;
using System.IO;
using System;
using System.Linq;
using PelriBex.OTA.Base;
using PelriBex.XCloud.Infrastructure.Http;
using PelriBex.XCloud.Infrastructure.Extensions;
using PelriBex.OTA.Model;
using System.Net.Http;

namespace PelriBex.OTA.Api
{
    public class OSSCloudApiImpl
    {
        private const string URL_CHECKVERSION = "/ota/prod/app/check/update";
        /// <summary>
        /// Static, so a non-empty url passed to any instance's constructor changes the server used
        /// by every instance.
        /// </summary>
        private static String cloudServer = "http://ota.example";

        public OSSCloudApiImpl(String url = "")
        {
            if (!String.IsNullOrEmpty(url))
            {
                cloudServer = url;
            }
        }

        public Result<CheckUpdateResultData> CheckUpdate(Version currentVersion,string bundleID)
        {
            try
            {
                var url = new Uri(cloudServer).Append(URL_CHECKVERSION).AbsoluteUri;
                var versionCode = currentVersion.Revision;
                var versionName = currentVersion.Major + "." + currentVersion.Minor + "." + currentVersion.Build;

                var payload = new Dictionary<string, string>();
                payload.Add("versionCode", versionCode.ToString());
                payload.Add("versionName", versionName);
                payload.Add("bundleID", bundleID);

                CheckUpdateResult result = PelriBex.XCloud.Infrastructure.Http.HttpClient.DoRequest<CheckUpdateResult>(new JsonPostRequest<Dictionary<string, string>>(new HttpUri(url), payload));

                // Only code 1107 (ApiCode.SUCCESS) counts as success and carries Data through to
                // the caller.
                if(result.Code == 1107)
                {
                    return new Result<CheckUpdateResultData>(true) { Code = 1107, Message = result.Message, Data = result.Data};
                }
                // Any other server code is reported as 500, keeping the server's message but
                // dropping Data.
                return new Result<CheckUpdateResultData>(false) { Code = 500, Message = result.Message };

            }catch(Exception e)
            {
                // Request, URL or deserialization failures end here as code 400 with the exception
                // text.
                return new Result<CheckUpdateResultData>(false) { Code = 400, Message = e.Message };
            }

        }
        public Result DownloadUpgradePackage(CheckUpdateResultConfig upgradePackage, String localFilePath)
        {
            string endpoint = upgradePackage.Endpoint;
            string accessKeyId = upgradePackage.AccessKeyId;
            string accessKeySecret = upgradePackage.AccessKeySecret;
            string securityToken = upgradePackage.SecurityToken;
            string bucketName = upgradePackage.Bucket;
            string key = upgradePackage.Obj;
            string filePath = localFilePath;
            // Created before the try, so an exception thrown by the client constructor reaches the
            // caller instead of becoming a Result.
            OssClient client = new OssClient(endpoint, accessKeyId, accessKeySecret, securityToken);
            try
            {
                var req = new GetObjectRequest(bucketName, key);
                req.StreamTransferProgress += streamProgressCallback;
                var ossObject = client.GetObject(req);
                //获取文件流    
                var fs = new FileStream(filePath, FileMode.Create, FileAccess.Write, FileShare.ReadWrite);
                using (var requestStream = ossObject.Content)
                {
                    // Copies in 1024-byte chunks until Read returns 0 at the end of the object
                    // stream.
                    byte[] buf = new byte[1024];
                    var len = requestStream.Read(buf, 0, 1024);
                    while (len > 0)
                    {
                        fs.Write(buf, 0, len);
                        len = requestStream.Read(buf, 0, 1024);
                    }
                    fs.Close();
                    requestStream.Close();
                }

                return new Result(true);
            }
            catch (Exception ex)
            {
                return new Result(false)
                {
                    Code = 400,
                    Message = ex.Message
                }; 
            }
        }



        /// <summary>
        /// Prints an integer percentage: 512 of 2048 bytes transferred prints 25%.
        /// </summary>
        private static void streamProgressCallback(object sender, StreamTransferProgressArgs args)
        {
            Console.WriteLine("ProgressCallback - Progress: {0}%, TotalBytes:{1}, TransferredBytes:{2} ",
                 args.TransferredBytes * 100 / args.TotalBytes, args.TotalBytes, args.TransferredBytes);
        }
    }
}
