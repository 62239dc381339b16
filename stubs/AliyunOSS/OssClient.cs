// Stand-in for the Aliyun.OSS SDK (not served here; nothing may leave 127.0.0.1): the endpoint names a local folder
// (a path or a file:// URI) in which each bucket is a sub-folder and each object a file under its key.
// GetObject opens that file; reading its Content raises the request's StreamTransferProgress.
using Aliyun.OSS.Common;
using System;
using System.IO;

namespace Aliyun.OSS
{
    /// <summary>
    /// OSS 客户端（本地目录）
    /// </summary>
    public class OssClient
    {
        private readonly string root;

        /// <summary>
        /// endpoint 为本地目录或 file:// 地址；访问密钥与 STS 令牌在本地无用
        /// </summary>
        public OssClient(string endpoint, string accessKeyId, string accessKeySecret, string securityToken)
        {
            root = endpoint.StartsWith("file:", StringComparison.OrdinalIgnoreCase) ? new Uri(endpoint).LocalPath : endpoint;
        }

        /// <summary>
        /// 打开对象；对象不存在时抛出 FileNotFoundException
        /// </summary>
        public OssObject GetObject(GetObjectRequest getObjectRequest)
        {
            string path = Path.Combine(root, getObjectRequest.BucketName, getObjectRequest.Key.TrimStart('/'));
            if (!File.Exists(path))
            {
                throw new FileNotFoundException("NoSuchKey: " + getObjectRequest.BucketName + "/" + getObjectRequest.Key, path);
            }
            return new OssObject(new ProgressStream(File.OpenRead(path), getObjectRequest));
        }
    }

    /// <summary>
    /// 下载对象请求
    /// </summary>
    public class GetObjectRequest
    {
        public string BucketName { get; private set; }

        public string Key { get; private set; }

        /// <summary>
        /// 读取对象内容时的进度
        /// </summary>
        public event EventHandler<StreamTransferProgressArgs> StreamTransferProgress;

        public GetObjectRequest(string bucketName, string key)
        {
            BucketName = bucketName;
            Key = key;
        }

        internal void OnProgress(long transferredBytes, long totalBytes)
        {
            StreamTransferProgress?.Invoke(this, new StreamTransferProgressArgs(transferredBytes, totalBytes));
        }
    }

    /// <summary>
    /// 对象
    /// </summary>
    public class OssObject
    {
        public Stream Content { get; private set; }

        internal OssObject(Stream content)
        {
            Content = content;
        }
    }

    /// <summary>
    /// 读取时报告进度的只读流
    /// </summary>
    internal class ProgressStream : Stream
    {
        private readonly Stream inner;
        private readonly GetObjectRequest request;
        private long transferred;

        internal ProgressStream(Stream inner, GetObjectRequest request)
        {
            this.inner = inner;
            this.request = request;
        }

        public override int Read(byte[] buffer, int offset, int count)
        {
            int read = inner.Read(buffer, offset, count);
            if (read > 0)
            {
                transferred += read;
                request.OnProgress(transferred, inner.Length);
            }
            return read;
        }

        public override bool CanRead => true;
        public override bool CanSeek => false;
        public override bool CanWrite => false;
        public override long Length => inner.Length;
        public override long Position { get => transferred; set => throw new NotSupportedException(); }
        public override void Flush() { }
        public override long Seek(long offset, SeekOrigin origin) => throw new NotSupportedException();
        public override void SetLength(long value) => throw new NotSupportedException();
        public override void Write(byte[] buffer, int offset, int count) => throw new NotSupportedException();

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                inner.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}

namespace Aliyun.OSS.Common
{
    /// <summary>
    /// 传输进度
    /// </summary>
    public class StreamTransferProgressArgs : EventArgs
    {
        public long TransferredBytes { get; private set; }

        public long TotalBytes { get; private set; }

        public StreamTransferProgressArgs(long transferredBytes, long totalBytes)
        {
            TransferredBytes = transferredBytes;
            TotalBytes = totalBytes;
        }
    }
}
