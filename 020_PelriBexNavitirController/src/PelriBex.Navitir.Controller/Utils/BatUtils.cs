/*
 * Writes a batch script that opens a port for an HTTP listener on Windows. It first deletes and
 * then re-adds the netsh URL reservation for that port for Everyone, then adds an inbound TCP
 * firewall rule.
 */
using System.Text;
using System.IO;

namespace PelriBex.Navitir.Controller.Utils
{
    public  static class BatUtils
    {
        /// <summary>
        /// 增加命令webapi空闲端口批处理文件
        /// </summary>
        /// <param name="port"></param>
        /// <param name="path"></param>
        public static void WritePortBatFile(string port,string path)
        {
            // An existing file is left untouched, so a later call with a different port does not
            // rewrite it.
            if (!File.Exists(path))
            {
                StringBuilder stringBuilder = new StringBuilder();
                stringBuilder.AppendLine("netsh http delete urlacl url=http://+:"+ port + "/");
                stringBuilder.AppendLine("netsh http add urlacl url=http://+:" + port + "/  user=Everyone");
                stringBuilder.AppendLine("netsh advfirewall firewall Add rule name=\"命令行Web访问"+ port + "\" dir=in protocol=tcp localport="+ port + " action=allow");
                File.WriteAllText(path, stringBuilder.ToString());
            }
        }
    }
}
