// Stand-in IR camera, run alone:
//   mono Device.exe --port N [--discovery-port M] [--dir DIR] [--serial SN]   serves DIR as the camera on 127.0.0.1
//   mono Device.exe --sdcard DIR [--serial SN]                                lays DIR out as the camera's SD card
using System;
using System.Threading;

namespace NaviTiR.Stubs.Device
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            string serial = Arg(args, "--serial", "FTR-NAVITIR-0001");
            string sdcard = Arg(args, "--sdcard", null);
            if (sdcard != null)
            {
                new DeviceCard(sdcard).LayOut(serial);
                Console.WriteLine("SD card laid out in " + sdcard);
                return 0;
            }
            string port = Arg(args, "--port", null);
            if (port == null)
            {
                Console.Error.WriteLine("usage: Device.exe --port N [--discovery-port M] [--dir DIR] [--serial SN] | --sdcard DIR [--serial SN]");
                return 1;
            }
            DeviceCard card = new DeviceCard(Arg(args, "--dir", "DeviceData"));
            card.LayOut(serial);
            DeviceServer server = new DeviceServer(card, int.Parse(port), int.Parse(Arg(args, "--discovery-port", DeviceServer.DefaultDiscoveryPort.ToString())));
            server.Start();
            Console.WriteLine("Device " + serial + " at " + server.HttpAddress + ", discovery on 127.0.0.1 UDP, data in " + card.RootDirectory);
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }

        private static string Arg(string[] args, string name, string fallback)
        {
            int index = Array.IndexOf(args, name);
            return index >= 0 && index + 1 < args.Length ? args[index + 1] : fallback;
        }
    }
}
