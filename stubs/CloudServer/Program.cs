// Stand-in for the maker's cloud and OTA servers (see Server.cs): runs the server alone until killed.
using System;
using System.IO;
using System.Threading;

namespace CloudServer
{
    public static class Program
    {
        /// <summary>
        /// CloudServer.exe --port N [--data 目录]；目录默认为程序目录下的 CloudServerData
        /// </summary>
        public static int Main(string[] args)
        {
            int port = 0;
            string data = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "CloudServerData");
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                if (args[i] == "--port")
                {
                    port = int.Parse(args[i + 1]);
                }
                else if (args[i] == "--data")
                {
                    data = args[i + 1];
                }
            }
            if (port <= 0)
            {
                Console.Error.WriteLine("usage: CloudServer.exe --port N [--data DIR]");
                return 1;
            }
            new Server(data).Start(port);
            Console.WriteLine("CloudServer: http://127.0.0.1:" + port + "/, data " + Path.GetFullPath(data));
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }
    }
}
