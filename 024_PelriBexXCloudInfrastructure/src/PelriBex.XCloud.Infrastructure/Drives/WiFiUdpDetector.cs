/*
 * Finds network devices by sending a UDP discovery request to every address in the registered IP
 * ranges, then collecting JSON replies for up to half a second. AddIP and Delete change the range
 * list under a lock, and Detect expands that list into unique addresses. Detect sends the request
 * once to each address, then polls the socket until the wait runs out, keeping one entry per host
 * and serial number. Release sets a flag that makes each later Detect call return an empty list.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using Newtonsoft.Json;
using PelriBex.XCloud.Infrastructure.Drives.DTO;

namespace PelriBex.XCloud.Infrastructure.Drives
{
    /// <summary>
    /// WiFi设备UDP探测器。
    /// 向已配置IP段中的每个IP的探测端口（appSettings "DeviceDiscoveryPort"，默认18900）发送UDP请求 "NAVITIR_DISCOVER"；
    /// 设备以UTF-8 JSON应答（WiFiPCInfoDTO：Config、HttpAddress、Port），应答来源IP即设备Host。
    /// </summary>
    public class WiFiUdpDetector
    {
        /// <summary>
        /// 探测请求内容
        /// </summary>
        public static readonly string DISCOVER_MESSAGE = "NAVITIR_DISCOVER";

        /// <summary>
        /// 默认探测端口
        /// </summary>
        public const int DEFAULT_PORT = 18900;

        /// <summary>
        /// The total wait for replies, counted from the end of sending.
        /// </summary>
        private const int WAIT_MILLISECONDS = 500;

        private readonly List<KeyValuePair<string, string>> ipSegments = new List<KeyValuePair<string, string>>();
        private readonly int port;
        /// <summary>
        /// Nothing clears this flag once it is set, so detection stays off for the rest of this
        /// instance's life.
        /// </summary>
        private bool released;

        /// <summary>
        /// 构造函数
        /// </summary>
        public WiFiUdpDetector()
        {
            int configPort;
            // A missing or non-numeric DeviceDiscoveryPort setting falls back to DEFAULT_PORT,
            // 18900.
            port = int.TryParse(ConfigurationManager.AppSettings["DeviceDiscoveryPort"], out configPort) ? configPort : DEFAULT_PORT;
        }

        /// <summary>
        /// 添加探测IP段
        /// </summary>
        public void AddIP(string startIP, string endIP)
        {
            lock (ipSegments)
            {
                var segment = new KeyValuePair<string, string>(startIP, endIP);
                // Ranges are compared by their exact start and end strings, so adding the same
                // pair twice stores it once.
                if (!ipSegments.Contains(segment))
                {
                    ipSegments.Add(segment);
                }
            }
        }

        /// <summary>
        /// 删除探测IP段
        /// </summary>
        public void Delete(string startIP, string endIP)
        {
            lock (ipSegments)
            {
                // Removes only a pair with exactly the same strings; any other input leaves the
                // list unchanged.
                ipSegments.Remove(new KeyValuePair<string, string>(startIP, endIP));
            }
        }

        /// <summary>
        /// 探测：向各IP发送请求，收集等待时间内的应答
        /// </summary>
        /// <returns>应答的设备列表</returns>
        public List<WiFiDeviceInfoDTO> Detect()
        {
            List<WiFiDeviceInfoDTO> devices = new List<WiFiDeviceInfoDTO>();
            List<IPAddress> ipList = GetIPList();
            if (released || ipList.Count == 0)
            {
                return devices;
            }

            // Local port 0 lets the OS pick a free port, and replies come back to that socket.
            using (UdpClient client = new UdpClient(new IPEndPoint(IPAddress.Any, 0)))
            {
                byte[] request = Encoding.UTF8.GetBytes(DISCOVER_MESSAGE);
                foreach (IPAddress ip in ipList)
                {
                    try
                    {
                        // If sending to one address fails, that address is skipped and the rest
                        // still get the request.
                        client.Send(request, request.Length, new IPEndPoint(ip, port));
                    }
                    catch (SocketException)
                    {
                    }
                }

                Stopwatch watch = Stopwatch.StartNew();
                long remaining;
                // The remaining time is worked out again on each pass: for example, after 320 ms,
                // 180 ms are left.
                while ((remaining = WAIT_MILLISECONDS - watch.ElapsedMilliseconds) > 0)
                {
                    try
                    {
                        // Poll takes microseconds, hence the factor of 1000; false means nothing
                        // arrived in the time left, so the wait ends early.
                        if (!client.Client.Poll((int)remaining * 1000, SelectMode.SelectRead))
                        {
                            break;
                        }
                        IPEndPoint remote = new IPEndPoint(IPAddress.Any, 0);
                        byte[] answer = client.Receive(ref remote);
                        // The reply is added to a list of WiFiDeviceInfoDTO, so WiFiPCInfoDTO must
                        // be assignable to that type.
                        WiFiPCInfoDTO device = JsonConvert.DeserializeObject<WiFiPCInfoDTO>(Encoding.UTF8.GetString(answer));
                        if (device != null && device.Config != null)
                        {
                            // The sender's IP address overwrites any Host value in the reply's
                            // JSON.
                            device.Host = remote.Address.ToString();
                            // A device that answers more than once is kept once, matched by host
                            // together with serial number.
                            if (!devices.Exists(a => a.Host == device.Host && a.Config.SerialNumber == device.Config.SerialNumber))
                            {
                                devices.Add(device);
                            }
                        }
                    }
                    catch (SocketException)
                    {
                        //Windows下目标端口不可达时Receive会报错，忽略继续等待
                    }
                    catch (JsonException)
                    {
                    }
                }
            }
            return devices;
        }

        /// <summary>
        /// 停止探测
        /// </summary>
        public void Release()
        {
            released = true;
        }

        /// <summary>
        /// 展开所有IP段为IP列表（去重）
        /// </summary>
        private List<IPAddress> GetIPList()
        {
            // A set of 32-bit values removes addresses that overlapping ranges produce more than
            // once.
            HashSet<uint> ips = new HashSet<uint>();
            lock (ipSegments)
            {
                foreach (var segment in ipSegments)
                {
                    IPAddress start, end;
                    if (IPAddress.TryParse(segment.Key, out start) && IPAddress.TryParse(segment.Value, out end))
                    {
                        for (ulong ip = ToUInt(start); ip <= ToUInt(end); ip++)
                        {
                            ips.Add((uint)ip);
                        }
                    }
                }
            }
            // On a little-endian machine BitConverter yields the low byte first, so the bytes are
            // reversed back into network order for IPAddress.
            return ips.Select(ip => new IPAddress(Enumerable.Reverse(BitConverter.GetBytes(ip)).ToArray())).ToList();
        }

        private static uint ToUInt(IPAddress ip)
        {
            byte[] bytes = ip.GetAddressBytes();
            return (uint)(bytes[0] << 24 | bytes[1] << 16 | bytes[2] << 8 | bytes[3]);
        }
    }
}
