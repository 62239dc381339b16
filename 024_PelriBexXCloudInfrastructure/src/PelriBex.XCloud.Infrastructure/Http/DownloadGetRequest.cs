/*
 * A GET request that also carries the local path for saving the download; the URI goes to the base
 * constructor.
 */
namespace PelriBex.XCloud.Infrastructure.Http
{
    /// <summary>
    /// HTTP GET下载请求
    /// </summary>
    public class DownloadGetRequest : GetRequest
    {
        /// <summary>
        /// 下载保存的本地文件
        /// </summary>
        public string LocalFilePath { get; set; }

        public DownloadGetRequest(HttpUri uri, string localFilePath) : base(uri)
        {
            LocalFilePath = localFilePath;
        }
    }
}
