namespace PelriBex.XCloud.Infrastructure.FTP
{
    /// <summary>
    /// FTP连接配置
    /// </summary>
    public class FtpConfig
    {
        /// <summary>
        /// 构造函数（匿名登录）
        /// </summary>
        /// <param name="host">主机</param>
        /// <param name="port">端口</param>
        public FtpConfig(string host, int port)
        {
            Host = host;
            Port = port;
            UserName = "anonymous";
            Password = "";
        }

        /// <summary>
        /// 主机
        /// </summary>
        public string Host { get; set; }

        /// <summary>
        /// 端口
        /// </summary>
        public int Port { get; set; }

        /// <summary>
        /// 用户名
        /// </summary>
        public string UserName { get; set; }

        /// <summary>
        /// 密码
        /// </summary>
        public string Password { get; set; }
    }
}
