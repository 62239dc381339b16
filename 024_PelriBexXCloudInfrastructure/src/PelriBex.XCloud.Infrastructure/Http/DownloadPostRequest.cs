/*
 * POST request whose JSON body is sent by HttpClient.Download, which saves the response stream to
 * LocalFilePath instead of parsing it.
 */
namespace PelriBex.XCloud.Infrastructure.Http
{
    /// <summary>
    /// HTTP POST下载请求，Body为JSON
    /// </summary>
    public class DownloadPostRequest : PostRequest
    {
        /// <summary>
        /// 下载保存的本地文件
        /// </summary>
        public string LocalFilePath { get; set; }

        public DownloadPostRequest(HttpUri uri, string localFilePath) : base(uri)
        {
            LocalFilePath = localFilePath;
            ContentType = "application/json";
        }
    }
}
