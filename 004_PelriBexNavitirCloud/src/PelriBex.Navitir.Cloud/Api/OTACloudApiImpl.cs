/*
 * Handles application updates. CheckUpdate asks the central cloud server for the latest release of
 * the configured bundle and pairs it with the running version in an UpdateChecker.
 * DownloadUpgradePackage fetches that package's Url into its LocalFilePath. Both turn any
 * exception into a failed result with code EXCEPTION.
 */
using NORVAVAN.PdmIR.Domain;
using NORVAVAN.PdmIR.Domain.OTA.Cloud;
using NORVAVAN.PdmIR.Domain.OTA.Entity;
using System;
using PelriBex.XCloud.Infrastructure.Http;
using PelriBex.XCloud.Infrastructure.Extensions;
using PelriBex.Navitir.Cloud.Model;
using System.Configuration;

namespace PelriBex.Navitir.Cloud.Api
{
    public class OTACloudApiImpl : IOTACloudApi
    {
        /// <summary>
        /// Read once from appSettings when the type initialises; ConfigurationManager returns null
        /// if the BundleID key is absent.
        /// </summary>
        private static readonly String bundleID = ConfigurationManager.AppSettings["BundleID"];

        //检查更新URL
        private const string URL_CHECKVERSION = "/svc/app/checkUpd";

        public Result<UpdateChecker> CheckUpdate(Version currentVersion)
        {
            try
            {
                // Goes to the central cloud server, not the domain server, and only a language
                // header is attached, with no token header.
                var uri = new HttpUri(new Uri(CloudConfig.GetCloudServer()).Append(URL_CHECKVERSION).AbsoluteUri);
                uri.AddParameter("bundleID", bundleID);
                PostRequest request = new PostRequest(uri);
                request.AddHeader(ApiHttpHeader.GetLanguageHeader());
                var response = HttpClient.Post<Response<CheckUpdateResult>>(request);

                var verifyResult = ResponseVerifier.VerifyResponse(response);
                if (verifyResult.IsSuccess)
                {
                    // new Version throws on a malformed version string, and the catch below turns
                    // that into an EXCEPTION result.
                    return new Result<UpdateChecker>(true)
                    {
                        Data = new UpdateChecker(currentVersion, new Version(verifyResult.Data.Version), verifyResult.Data.Log, verifyResult.Data.Url, verifyResult.Data.Size, verifyResult.Data.UploadDate)
                    };
                }

                return new Result<UpdateChecker>(false)
                {
                    Code = verifyResult.Code,
                    Message = verifyResult.Message
                };
            }
            catch (Exception ex)
            {
                return new Result<UpdateChecker>(false)
                {
                    Code = ApiCode.EXCEPTION,
                    Message = ex.Message
                };
            }
        }

        /// <summary>
        /// 下载最新升级包
        /// </summary>
        public Result DownloadUpgradePackage(UpdateChecker upgradePackage)
        {
            try
            {
                // The download response is checked against SUCCESS (200) directly rather than
                // through ResponseVerifier, so the 10000-range rule and token events do not apply.
                var response = HttpClient.Download(new DownloadGetRequest(new HttpUri(upgradePackage.Url), upgradePackage.LocalFilePath));
                if (response.Code == ApiCode.SUCCESS)
                {
                    // Returned to callers as a plain Result with no data attached.
                    return new Result<UpdateChecker>(true);
                }

                return new Result(false)
                {
                    Code = response.Code,
                    Message = response.Message
                };
            }
            catch (Exception ex)
            {
                return new Result(false)
                {
                    Code = ApiCode.EXCEPTION,
                    Message = ex.Message
                };
            }
        }
    }
}
