/*
 * Lists local IPv4 addresses, taken from the LocalIPList app setting when it has text and
 * otherwise from the network interfaces, and expands an IPv4 range into address strings. For the
 * range, ToUInt turns each end into a number so addresses can be compared and stepped one by one,
 * and the loop turns each number back into text.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;

namespace PelriBex.XCloud.Infrastructure.Utils
{
    /// <summary>
    /// 网络工具
    /// </summary>
    public static class NetworkUtil
    {
        /// <summary>
        /// 本机IPv4地址：配置项 LocalIPList（逗号分隔）存在时取配置，否则取已启用网卡的IPv4地址
        /// </summary>
        public static List<string> GetIPList()
        {
            string localIPList = ConfigurationManager.AppSettings["LocalIPList"];
            if (!string.IsNullOrWhiteSpace(localIPList))
            {
                return localIPList.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(ip => ip.Trim()).ToList();
            }
            // Only interfaces that are up and not loopback count, and an address found on several
            // interfaces appears once.
            return NetworkInterface.GetAllNetworkInterfaces()
                .Where(n => n.OperationalStatus == OperationalStatus.Up && n.NetworkInterfaceType != NetworkInterfaceType.Loopback)
                .SelectMany(n => n.GetIPProperties().UnicastAddresses)
                .Where(a => a.Address.AddressFamily == AddressFamily.InterNetwork)
                .Select(a => a.Address.ToString())
                .Distinct()
                .ToList();
        }

        /// <summary>
        /// IP段展开为IP列表（含起止），最多max个
        /// </summary>
        public static List<string> GetIPListBySegment(string startIP, string endIP, int max)
        {
            List<string> ipList = new List<string>();
            uint start = ToUInt(startIP);
            uint end = ToUInt(endIP);
            for (ulong ip = start; ip <= end && ipList.Count < max; ip++)
            {
                // Reversing again undoes the reversal in ToUInt, giving the bytes in written
                // address order for IPAddress.
                byte[] bytes = BitConverter.GetBytes((uint)ip);
                Array.Reverse(bytes);
                ipList.Add(new IPAddress(bytes).ToString());
            }
            return ipList;
        }

        /// <summary>
        /// IPAddress.Parse throws on text that is not an address; the reversal makes the number
        /// follow address order on a little-endian host.
        /// </summary>
        private static uint ToUInt(string ip)
        {
            byte[] bytes = IPAddress.Parse(ip).GetAddressBytes();
            Array.Reverse(bytes);
            return BitConverter.ToUInt32(bytes, 0);
        }
    }
}
