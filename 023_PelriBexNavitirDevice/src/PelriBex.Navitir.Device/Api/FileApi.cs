/*
 * Moves files between this program and a device's HTTP service. Download posts to the device's
 * root path plus the item's source path and saves the reply into the item's destination file.
 * Upload sends that destination file as a zip part, with an optional text part, to the same source
 * path. Both add the static token header and pass the reply through ResponseVerifier, where
 * download success means HTTP 200 and upload success means a reply code of 0.
 */
using PelriBex.Navitir.Device.Model;
using PelriBex.XCloud.Infrastructure.Http;
using System;

namespace PelriBex.Navitir.Device.Api
{
    internal static class FileApi
    {
        public static DeviceApiResult Download(FileItem fileItem, DeviceModel deviceModel) {
            return Download(fileItem, deviceModel, fileItem.Body);
        }

        public static DeviceApiResult Download(FileItem fileItem, DeviceModel deviceModel, string body)
        {
            String RootPath = deviceModel.RootPath;
            var resUrl = fileItem.SrcFilePath;
            var dstFile = fileItem.DstFilePath;
            DownloadPostRequest request = new DownloadPostRequest(DeviceApiConfig.FormUri(RootPath, resUrl), dstFile);
            // A null or empty body leaves the request's default body in place.
            if (!String.IsNullOrEmpty(body)) {
                request.Body = body;
            }
            request.AddHeader(ApiHttpHeader.GetApiTokenHeader(FileApi.token));
            var response = HttpClient.Download(request);
            var result = ResponseVerifier.VerifyDownloadResponse(response);
            if (!result.IsSuccess)
            {
                return new DeviceApiResult(false);
            }
            return new DeviceApiResult(true);
        }

        public static DeviceApiResult Upload(FileItem fileItem, DeviceModel deviceModel) {
            try
            {
                String RootPath = deviceModel.RootPath;
                UploadRequest request = new UploadRequest(DeviceApiConfig.FormUri(RootPath, fileItem.SrcFilePath));
                // In Upload, DstFilePath names the local file that is sent and SrcFilePath the
                // remote resource, which is the same pairing Download uses for saving.
                request.AddPart(FormPart.NewZipFilePart(fileItem.FileKey, fileItem.DstFilePath));
                if (!String.IsNullOrEmpty(fileItem.Body))
                {
                    request.AddPart(new FormPart(fileItem.BodyKey, fileItem.Body, FormPartType.Text));
                }
                request.AddHeader(ApiHttpHeader.GetApiTokenHeader(token));
                var response = HttpClient.Upload<string>(request);
                var result = ResponseVerifier.VerifyResponse(response);
                if (!result.IsSuccess)
                {
                    Console.WriteLine("vResponse.Code=" + result.Code + "vResponse.Message=" + result.Message);
                    return new DeviceApiResult(false) { Code = result.Code, Message = result.Message };
                }
            }
            catch (Exception ex) {
                return new DeviceApiResult(false) { Code=-1, Message=ex.Message};
            }
            return new DeviceApiResult(true);
        }

        static String token = "123";
    }
}
