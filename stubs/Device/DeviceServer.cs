// Stand-in IR camera: answers the WiFi discovery of 024's WiFiUdpDetector on
// 127.0.0.1 with its config and HttpAddress, and serves the device HTTP API that 023's Api classes call
// (/template/download, /daily_task/download, /task/download, /template/upload, /ledger/sync, /data/download,
// header `token`), on its DeviceCard. Downloads answer the zip with HTTP 200; API answers are {code, message, data},
// code 0 for success (023's ResponseVerifier).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Newtonsoft.Json.Linq;

namespace NaviTiR.Stubs.Device
{
    /// <summary>
    /// The camera on the network: UDP discovery and the device HTTP API, both on 127.0.0.1.
    /// </summary>
    public class DeviceServer
    {
        /// <summary>
        /// The discovery request of 024's WiFiUdpDetector.
        /// </summary>
        public const string DiscoverMessage = "NAVITIR_DISCOVER";

        /// <summary>
        /// The discovery port that WiFiUdpDetector uses when no DeviceDiscoveryPort is set.
        /// </summary>
        public const int DefaultDiscoveryPort = 18900;

        /// <summary>
        /// The token the device accepts (the one 023's FileApi and LedgerApi send).
        /// </summary>
        public const string Token = "123";

        private static readonly Encoding Latin1 = Encoding.GetEncoding("iso-8859-1");
        private readonly int httpPort;
        private readonly int discoveryPort;
        private HttpListener listener;
        private UdpClient udp;
        private static readonly Dictionary<int, List<DeviceServer>> Answering = new Dictionary<int, List<DeviceServer>>();

        public DeviceServer(DeviceCard card, int httpPort, int discoveryPort)
        {
            Card = card;
            this.httpPort = httpPort;
            this.discoveryPort = discoveryPort;
        }

        public DeviceCard Card { get; private set; }

        public string HttpAddress
        {
            get { return "http://127.0.0.1:" + httpPort + "/api/"; }
        }

        public void Start()
        {
            listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + httpPort + "/");
            listener.Start();
            new Thread(Serve) { IsBackground = true }.Start(listener);
            lock (Answering)
            {
                // several cameras on one discovery port (e.g. two in one test) answer through the first one's socket
                if (!Answering.ContainsKey(discoveryPort))
                {
                    Answering[discoveryPort] = new List<DeviceServer>();
                    udp = new UdpClient(new IPEndPoint(IPAddress.Loopback, discoveryPort));
                    new Thread(Answer) { IsBackground = true }.Start(udp);
                }
                Answering[discoveryPort].Add(this);
            }
        }

        public void Stop()
        {
            listener?.Close();
            lock (Answering)
            {
                List<DeviceServer> servers;
                if (Answering.TryGetValue(discoveryPort, out servers) && servers.Remove(this) && servers.Count > 0 && udp != null)
                {
                    servers[0].udp = udp;
                    udp = null;
                }
                if (servers != null && servers.Count == 0)
                {
                    Answering.Remove(discoveryPort);
                }
            }
            udp?.Close();
            udp = null;
        }

        private void Answer(object state)
        {
            UdpClient client = (UdpClient)state;
            while (true)
            {
                try
                {
                    IPEndPoint remote = new IPEndPoint(IPAddress.Any, 0);
                    byte[] request = client.Receive(ref remote);
                    if (Encoding.UTF8.GetString(request) == DiscoverMessage)
                    {
                        List<DeviceServer> servers;
                        lock (Answering)
                        {
                            servers = Answering.ContainsKey(discoveryPort) ? Answering[discoveryPort].ToList() : new List<DeviceServer>();
                        }
                        foreach (DeviceServer server in servers)
                        {
                            JObject answer = new JObject { ["Config"] = server.Card.ReadConfig(), ["HttpAddress"] = server.HttpAddress, ["Port"] = 0 };
                            byte[] bytes = Encoding.UTF8.GetBytes(answer.ToString(Newtonsoft.Json.Formatting.None));
                            client.Send(bytes, bytes.Length, remote);
                        }
                    }
                }
                catch (SocketException)
                {
                    if (client.Client == null)
                    {
                        return;
                    }
                }
                catch (ObjectDisposedException)
                {
                    return;
                }
            }
        }

        private void Serve(object state)
        {
            HttpListener server = (HttpListener)state;
            while (server.IsListening)
            {
                try
                {
                    HttpListenerContext context = server.GetContext();
                    ThreadPool.QueueUserWorkItem(c => Handle((HttpListenerContext)c), context);
                }
                catch (Exception)
                {
                    return;
                }
            }
        }

        private void Handle(HttpListenerContext context)
        {
            try
            {
                string path = context.Request.Url.AbsolutePath;
                if (path.StartsWith("/api/"))
                {
                    path = path.Substring(4);
                }
                if (context.Request.Headers["token"] != Token)
                {
                    Json(context, 401, 401, "token invalid", null);
                    return;
                }
                if (path == "/template/upload")
                {
                    Dictionary<string, byte[]> parts = ReadMultipart(context.Request);
                    JObject point = JObject.Parse(Encoding.UTF8.GetString(parts["ledgerBody"]));
                    string zipFile = Path.GetTempFileName();
                    File.WriteAllBytes(zipFile, parts["ledgerZip"]);
                    Card.SaveTemplate((string)point["ledgerId"], (string)point["pointId"], zipFile);
                    File.Delete(zipFile);
                    Json(context, 200, 0, "ok", null);
                    return;
                }
                string body = new StreamReader(context.Request.InputStream, Encoding.UTF8).ReadToEnd();
                JObject json = body.Trim().StartsWith("{") ? JObject.Parse(body) : new JObject();
                switch (path)
                {
                    case "/data/download":
                        Zip(context, Card.ZipDatabase());
                        break;
                    case "/template/download":
                        Zip(context, Card.ZipTemplate((string)json["ledgerId"], (string)json["pointId"]));
                        break;
                    case "/daily_task/download":
                        Zip(context, Card.ZipDaily((string)json["dailyItemId"]));
                        break;
                    case "/task/download":
                        Zip(context, Card.ZipTaskItem((string)json["taskId"]));
                        break;
                    case "/ledger/sync":
                        List<string> points = Card.SyncLedger(json);
                        Json(context, 200, 0, "ok", new JObject { ["list"] = new JArray(points.Select(id => new JObject { ["id"] = id })) });
                        break;
                    default:
                        Json(context, 404, 404, "not found: " + path, null);
                        break;
                }
            }
            catch (Exception ex)
            {
                Json(context, 500, 500, ex.Message, null);
            }
        }

        private static void Zip(HttpListenerContext context, byte[] zip)
        {
            if (zip == null)
            {
                Json(context, 404, 404, "file not found", null);
                return;
            }
            context.Response.ContentType = "application/zip";
            Send(context, 200, zip);
        }

        private static void Json(HttpListenerContext context, int status, int code, string message, JToken data)
        {
            context.Response.ContentType = "application/json; charset=utf-8";
            JObject result = new JObject { ["code"] = code, ["message"] = message, ["data"] = data };
            Send(context, status, Encoding.UTF8.GetBytes(result.ToString(Newtonsoft.Json.Formatting.None)));
        }

        private static void Send(HttpListenerContext context, int status, byte[] content)
        {
            context.Response.StatusCode = status;
            context.Response.ContentLength64 = content.Length;
            context.Response.OutputStream.Write(content, 0, content.Length);
            context.Response.Close();
        }

        /// <summary>
        /// The parts of a multipart/form-data body, by name.
        /// </summary>
        private static Dictionary<string, byte[]> ReadMultipart(HttpListenerRequest request)
        {
            string boundary = "--" + Regex.Match(request.ContentType, "boundary=\"?([^\";]+)").Groups[1].Value;
            MemoryStream data = new MemoryStream();
            request.InputStream.CopyTo(data);
            Dictionary<string, byte[]> parts = new Dictionary<string, byte[]>();
            foreach (string section in Latin1.GetString(data.ToArray()).Split(new[] { boundary }, StringSplitOptions.None))
            {
                int headerEnd = section.IndexOf("\r\n\r\n", StringComparison.Ordinal);
                Match name = headerEnd < 0 ? Match.Empty : Regex.Match(section.Substring(0, headerEnd), "\\bname=\"?([^\";\r\n]+)");
                if (name.Success)
                {
                    string content = section.Substring(headerEnd + 4);
                    parts[name.Groups[1].Value] = Latin1.GetBytes(content.EndsWith("\r\n") ? content.Substring(0, content.Length - 2) : content);
                }
            }
            return parts;
        }
    }
}
