/*
 * Hands out one shared FtpHelper per host and port from a process-wide singleton, and creates the
 * helper on its first request.
 */
using System.Collections.Concurrent;

namespace PelriBex.XCloud.Infrastructure.FTP
{
    /// <summary>
    /// FTP客户端管理：每个主机:端口一个FtpHelper
    /// </summary>
    public class FTPClientManager
    {
        private static readonly FTPClientManager instance = new FTPClientManager();
        private readonly ConcurrentDictionary<string, FtpHelper> clients = new ConcurrentDictionary<string, FtpHelper>();

        private FTPClientManager()
        {
        }

        /// <summary>
        /// 获取单例
        /// </summary>
        public static FTPClientManager GetInstance()
        {
            return instance;
        }

        /// <summary>
        /// 获取FTP客户端
        /// </summary>
        /// <param name="config">FTP配置</param>
        /// <returns>FTP客户端</returns>
        public FtpHelper GetClient(FtpConfig config)
        {
            if (config == null)
            {
                // A null config yields null instead of a client.
                return null;
            }
            return clients.GetOrAdd(config.Host + ":" + config.Port, key => new FtpHelper(config));
        }
    }
}
