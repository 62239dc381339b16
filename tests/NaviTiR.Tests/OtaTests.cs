/*
 * Runs the OTA client against a local update server that serves a packages folder. The constructor
 * writes a random package and a manifest naming it with version 2.1.0, code 5, starts the server
 * on a free loopback port, and builds the client with that server's address. Dispose stops the
 * server and removes the folder. One test checks that an older version is offered the package and
 * downloads it byte for byte; the other checks that the current version is offered nothing.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using PelriBex.OTA.Api;
using Xunit;

namespace NaviTiR.Tests
{
    /// <summary>
    /// OTA update (021) against the OTA server stand-in, with the package read through the Aliyun OSS stand-in.
    /// </summary>
    public class OtaTests : IDisposable
    {
        private const string BundleID = "com.pelribex.navitir";

        /// <summary>
        /// A new folder for each test instance, since xUnit creates the class afresh for every
        /// test.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), "OtaTests_" + Guid.NewGuid().ToString("N"));

        /// <summary>
        /// 300000 bytes, large enough that a download copied in several chunks is still compared
        /// whole.
        /// </summary>
        private readonly byte[] package = new byte[300000];

        private readonly CloudServer.Server server;

        private readonly OSSCloudApiImpl otaService;

        public OtaTests()
        {
            Directory.CreateDirectory(Path.Combine(folder, "packages"));
            // A fixed seed gives the same package bytes every run.
            new Random(7).NextBytes(package);
            File.WriteAllBytes(Path.Combine(folder, "packages", "NaviTiR_2.1.0.exe"), package);
            File.WriteAllText(Path.Combine(folder, "packages.json"),
                "[{\"bundleID\":\"" + BundleID + "\",\"versionName\":\"2.1.0\",\"versionCode\":5,\"file\":\"NaviTiR_2.1.0.exe\",\"title\":\"2.1.0\",\"description\":\"fixes\"}]");
            // Binding to port 0 lets the OS choose a free port; the probe is stopped so the server
            // can bind that port.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            server = new CloudServer.Server(folder);
            server.Start(port);
            // As OTAController builds it from the OTACloud setting.
            otaService = new OSSCloudApiImpl("http://127.0.0.1:" + port);
        }

        public void Dispose()
        {
            server.Stop();
            Directory.Delete(folder, true);
        }

        [Fact]
        public void CheckUpdate_OlderVersion_ReportsNewPackage_AndDownloadsItThroughOss()
        {
            var check = otaService.CheckUpdate(new Version(2, 0, 9, 4), BundleID);

            Assert.True(check.IsSuccess);
            Assert.True(check.Data.HasNew);
            Assert.Equal("2.1.0", check.Data.VersionName);
            Assert.Equal(5, check.Data.VersionCode);

            // The download goes to a different name than the served file, so the comparison reads
            // the downloaded copy.
            string localFile = Path.Combine(folder, "NaviTiR_2.1.0.5.exe");
            var download = otaService.DownloadUpgradePackage(check.Data.DownloadConfig, localFile);

            Assert.True(download.IsSuccess, download.Message);
            Assert.Equal(package, File.ReadAllBytes(localFile));
        }

        [Fact]
        public void CheckUpdate_CurrentVersion_ReportsNoNewPackage()
        {
            var check = otaService.CheckUpdate(new Version(2, 1, 0, 5), BundleID);

            Assert.True(check.IsSuccess);
            Assert.False(check.Data.HasNew);
        }
    }
}
