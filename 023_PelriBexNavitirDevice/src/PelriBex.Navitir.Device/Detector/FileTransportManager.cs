/*
 * Keeps a process-wide map from device ID to the IFileTransporter that DeviceFactory created for
 * it. Other code looks transporters up with Get and unregisters them with Remove. Because the map
 * is a ConcurrentDictionary, detection and lookups can run on different threads.
 */
using PelriBex.Navitir.Device.Transporter;
using System.Collections.Concurrent;
using System.Collections.Generic;

namespace PelriBex.Navitir.Device.Detector
{
    internal static class FileTransportManager
    {
        private static ConcurrentDictionary<string, IFileTransporter> fileTransporter = new ConcurrentDictionary<string, IFileTransporter>();

        public static void Add(string key, IFileTransporter value)
        {
            // The first registration for a key wins. A later Add with the same ID leaves the
            // existing transporter in place and drops the new one.
            if (!fileTransporter.ContainsKey(key))
            {
                fileTransporter.TryAdd(key, value);
            }
        }

        public static void Remove(string key)
        {
            if (fileTransporter.ContainsKey(key))
            {
                IFileTransporter value;
                fileTransporter.TryRemove(key, out value);
            }
        }

        public static IFileTransporter Get(string key)
        {
            IFileTransporter fileTransportManager;
            if (fileTransporter.TryGetValue(key, out fileTransportManager))
            {
                return fileTransportManager;
            }
            // Returns null for an unknown ID, so callers must check before using the result.
            return null;
        }
    }

}
