/*
 * Holds the relative resource paths of the device API and joins one onto a server address to form
 * the request URI.
 */
using System;
using PelriBex.XCloud.Infrastructure.Http;
using PelriBex.XCloud.Infrastructure.Extensions;

namespace PelriBex.Navitir.Device.Api
{
    public class DeviceApiConfig
    {
        public static readonly string DownloadTemplateUrl = "/template/download";
        public static readonly string DownloadDailyUrl = "/daily_task/download";
        public static readonly string DownloadTaskUrl = "/task/download";
        public static readonly string UploadLedgerUrl="/template/upload";

        /// <summary>
        /// The server string is parsed as an absolute Uri, so a relative, empty or malformed value
        /// throws UriFormatException before Append is applied.
        /// </summary>
        public static HttpUri FormUri(string server,string resUrl) {
            return new HttpUri(new Uri(server).Append(resUrl).AbsoluteUri);
        }
    }
}
