using System;
using System.Configuration;
using System.IO;
using System.Net;
using System.Net.Sockets;
using NaviTiR.Stubs.Device;
using PelriBex.XCloud.Infrastructure.Drives;
using PelriBex.XCloud.Infrastructure.Drives.DTO;
using Xunit;

namespace NaviTiR.Tests
{
    public class DeviceDetectTests
    {
        [Fact]
        public void WiFiUdpDetector_FindsDeviceOnlyInItsSegments_AndLosesItOnceStopped()
        {
            string dir = Path.Combine(Path.GetTempPath(), "navitir-device-" + Guid.NewGuid().ToString("N"));
            string serial = "SN-" + Guid.NewGuid().ToString("N");
            DeviceCard card = new DeviceCard(dir);
            card.LayOut(serial);
            // Binding port 0 lets the OS pick a free loopback port, which is read and released so
            // DeviceServer can listen on it.
            TcpListener free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            int httpPort = ((IPEndPoint)free.LocalEndpoint).Port;
            free.Stop();
            // The discovery port comes from the app config key DeviceDiscoveryPort, and int.Parse
            // throws if that key is missing.
            DeviceServer server = new DeviceServer(card, httpPort, int.Parse(ConfigurationManager.AppSettings["DeviceDiscoveryPort"]));
            WiFiUdpDetector detector = new WiFiUdpDetector();
            server.Start();
            try
            {
                Assert.Empty(detector.Detect());

                detector.AddIP("127.0.0.1", "127.0.0.1");
                WiFiPCInfoDTO device = Assert.IsType<WiFiPCInfoDTO>(Assert.Single(detector.Detect(), d => d.Config.SerialNumber == serial));
                Assert.Equal("3", device.Config.Version);
                Assert.Equal(server.HttpAddress, device.HttpAddress);
                Assert.Equal("127.0.0.1", device.Host);

                detector.Delete("127.0.0.1", "127.0.0.1");
                Assert.Empty(detector.Detect());
                // The segment is re-added so the final check shows the device is lost because the
                // server stopped, not because its segment is gone.
                detector.AddIP("127.0.0.1", "127.0.0.1");
            }
            finally
            {
                server.Stop();
            }
            Assert.DoesNotContain(detector.Detect(), d => d.Config.SerialNumber == serial);
            Directory.Delete(dir, true);
        }
    }
}
