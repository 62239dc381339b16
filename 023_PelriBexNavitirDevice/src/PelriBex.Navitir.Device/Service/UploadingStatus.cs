/*
 * Shared flags, keyed by device ID, that mark a device as uploading; SearchDevice reads them to
 * hold off downloads. A key that is absent counts as not uploading.
 */
using System.Collections.Concurrent;

namespace PelriBex.Navitir.Device.Service
{
    public static class UploadingStatus
    {
        public static ConcurrentDictionary<string , bool> DeviceUploading = new ConcurrentDictionary<string, bool>();

        public static bool IsLoading(string key)
        {
            if (DeviceUploading.TryGetValue(key,out bool state))
            {
                return state;
            }
            else
            {
                return false;
            }
        }


    }
}
