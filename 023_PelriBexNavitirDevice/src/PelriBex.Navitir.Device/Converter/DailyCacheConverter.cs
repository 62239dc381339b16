/*
 * Loads and saves the daily ledger cache as a JSON file. ToModel reads the file back into a model,
 * or returns a new empty model when no file exists yet, and ToFile serializes the model and
 * overwrites the file.
 */
using System.IO;
using PelriBex.Navitir.Device.Cache;
using PelriBex.XCloud.Infrastructure.Utils;
using NORVAVAN.PdmIR.Domain.Daily.Entity;

namespace PelriBex.Navitir.Device.Converter
{
    public class DailyCacheConverter
    {
        public static DeviceLedgerDailyCacheModel ToModel(string filePath)
        {
            if (!System.IO.File.Exists(filePath))
            {
                return new DeviceLedgerDailyCacheModel();
            }
            string s = System.IO.File.ReadAllText(filePath);

            return JsonUtil.FromJson<DeviceLedgerDailyCacheModel>(s);

        }

        public static bool ToFile(DeviceLedgerDailyCacheModel model, string filePath)
        {
            string json = JsonUtil.ToJson(model, false);
            // WriteAllText replaces any earlier file but needs its folder to exist already.
            System.IO.File.WriteAllText(filePath,json);
            return true;
        }
    }
}
