// Replaces Microsoft.Owin.FileSystems and Microsoft.Owin.StaticFiles (not served here): the static-file options that
// the WebApp's Startup sets.
using System;
using System.Collections.Generic;
using System.IO;

namespace Microsoft.Owin.FileSystems
{
    /// <summary>
    /// 磁盘目录；相对路径以程序目录为基准，'\' 与 '/' 都可作分隔符
    /// </summary>
    public class PhysicalFileSystem
    {
        public string Root { get; private set; }

        public PhysicalFileSystem(string root)
        {
            root = root.Replace('\\', Path.DirectorySeparatorChar).Replace('/', Path.DirectorySeparatorChar);
            Root = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, root));
        }

        /// <summary>
        /// 把请求路径映射为目录下的完整路径；出了目录的路径返回 null
        /// </summary>
        internal string GetFullPath(string subpath)
        {
            subpath = subpath.Replace('\\', '/').TrimStart('/').Replace('/', Path.DirectorySeparatorChar);
            string fullPath = Path.GetFullPath(Path.Combine(Root, subpath));
            string rootWithSeparator = Root.TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
            if (fullPath != Root && !fullPath.StartsWith(rootWithSeparator, StringComparison.OrdinalIgnoreCase))
            {
                return null;
            }
            return fullPath;
        }
    }
}

namespace Microsoft.Owin.StaticFiles
{
    using Microsoft.Owin.FileSystems;

    /// <summary>
    /// 静态文件服务选项
    /// </summary>
    public class FileServerOptions
    {
        public bool EnableDefaultFiles { get; set; }

        public PhysicalFileSystem FileSystem { get; set; }

        public StaticFileOptions StaticFileOptions { get; private set; } = new StaticFileOptions();

        public DefaultFilesOptions DefaultFilesOptions { get; private set; } = new DefaultFilesOptions();
    }

    public class StaticFileOptions
    {
        /// <summary>
        /// Unused here: the server reads FileServerOptions.FileSystem, which in
        /// Microsoft.Owin.StaticFiles would also set this one.
        /// </summary>
        public PhysicalFileSystem FileSystem { get; set; }

        /// <summary>
        /// 未知扩展名的文件也以 application/octet-stream 发送
        /// </summary>
        public bool ServeUnknownFileTypes { get; set; }
    }

    /// <summary>
    /// DefaultFileNames starts empty, unlike Microsoft.Owin.StaticFiles, which starts it with
    /// default.htm, default.html, index.htm and index.html.
    /// </summary>
    public class DefaultFilesOptions
    {
        /// <summary>
        /// 请求目录时依次查找的默认文件
        /// </summary>
        public IList<string> DefaultFileNames { get; set; } = new List<string>();
    }
}

namespace Microsoft.Owin.Cors
{
    /// <summary>
    /// 跨域选项；AllowAll 允许任意来源、方法与请求头
    /// </summary>
    public class CorsOptions
    {
        public static CorsOptions AllowAll { get; } = new CorsOptions();
    }
}
