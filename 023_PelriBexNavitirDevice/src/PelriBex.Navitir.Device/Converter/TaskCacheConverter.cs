/*
 * Loads and saves the task cache as a JSON file. ToModel yields a new empty model if the file is
 * absent and otherwise deserializes its text, while ToFile writes the serialized model over any
 * existing file.
 */
using System.IO;
using PelriBex.Navitir.Device.Cache;
using PelriBex.XCloud.Infrastructure.Utils;
using NORVAVAN.PdmIR.Domain.Ledger.Entity;

namespace PelriBex.Navitir.Device.Converter
{
    public class TaskCacheConverter
    {
        public static DeviceTaskCacheModel ToModel(string filePath)
        {
            if (!System.IO.File.Exists(filePath))
            {
                return new DeviceTaskCacheModel();
            }
            string s = System.IO.File.ReadAllText(filePath);

            return JsonUtil.FromJson<DeviceTaskCacheModel>(s);

        }

        public static bool ToFile(DeviceTaskCacheModel model, string filePath)
        {
            string json = JsonUtil.ToJson(model, false);
            // The folder in filePath must exist beforehand; the file itself is created or
            // replaced.
            System.IO.File.WriteAllText(filePath,json);
            return true;
        }
    }
}
