#region

using NORVAVAN.PdmIR.Domain.Cache;

#endregion

namespace PelriBex.Navitir.Device.Model
{
    /// <summary>
    ///     文件对象（包含上传对象和存储对象）
    /// </summary>
    public class FileItem
    {
        /// <summary>
        ///     初始化构造函数
        /// </summary>
        /// <param name="srcFilePath">源文件路径</param>
        /// <param name="dstFilePath">目标文件路径</param>
        public FileItem(string srcFilePath, string dstFilePath)
        {
            this.SrcFilePath = srcFilePath;
            this.DstFilePath = dstFilePath;
        }

        /// <summary>
        ///     初始化构造函数
        /// </summary>
        /// <param name="srcFilePath">源文件路径</param>
        /// <param name="dstFilePath">目标文件路径</param>
        /// <param name="body">文件内容</param>
        public FileItem(string srcFilePath, string dstFilePath, string body)
        {
            this.SrcFilePath = srcFilePath;
            this.DstFilePath = dstFilePath;
            this.Body = body;
        }

        /// <summary>
        ///     初始化构造函数
        /// </summary>
        /// <param name="srcFilePath">源文件路径</param>
        /// <param name="dstFilePath">目标文件路径</param>
        /// <param name="body">文件内容</param>
        /// <param name="bodyKey">文件内容键值对Key</param>
        /// <param name="fileKey">文件键值对Key</param>
        public FileItem(string srcFilePath, string dstFilePath, string body, string bodyKey, string fileKey)
        {
            this.SrcFilePath = srcFilePath;
            this.DstFilePath = dstFilePath;
            this.Body = body;
            this.BodyKey = bodyKey;
            this.FileKey = fileKey;
        }

        /// <summary>
        ///     源文件路径
        /// </summary>
        public string SrcFilePath { get; private set; }

        /// <summary>
        ///     目标文件路径
        /// </summary>
        public string DstFilePath { get; private set; }

        /// <summary>
        ///     文件内容
        /// </summary>
        public string Body { get; private set; }

        /// <summary>
        ///     文件内容键值对Key
        /// </summary>
        public string BodyKey { get; private set; }

        /// <summary>
        ///     文件键值对Key
        /// </summary>
        public string FileKey { get; private set; }
    }
}
