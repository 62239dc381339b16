/*
 * Builds a 200 response that streams a disk file as an attachment, sending the URL-encoded file
 * name in Content-Disposition and in a custom FileName header.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Web;

namespace PelriBex.Navitir.WebApi.File
{
    public class DownloadImageHandler
    {
        public HttpResponseMessage Download(String sourceFilePath)
        {
            var fileName = Path.GetFileName(sourceFilePath);
            // Opened read-only while still letting others read it; FileStream throws if the path
            // is missing.
            var fileStream = new FileStream(sourceFilePath, FileMode.Open, FileAccess.Read, FileShare.Read);

            var responseString = new HttpResponseMessage(HttpStatusCode.OK);
            responseString.Content = new StreamContent(fileStream);
            responseString.Content.Headers.ContentType = new MediaTypeHeaderValue("application/octet-stream");
            responseString.Content.Headers.ContentDisposition = new ContentDispositionHeaderValue("attachment")
            {
                FileName = HttpUtility.UrlEncode(fileName)
            };
            // Lets cross-origin browser scripts read the FileName header added next.
            responseString.Headers.Add("Access-Control-Expose-Headers", "FileName");
            responseString.Headers.Add("FileName", HttpUtility.UrlEncode(fileName));

            return responseString;
        }
    }
}
