/*
 * Loads and saves LedgerCacheModel as JSON text; a missing file yields an empty model.
 */
using PelriBex.Navitir.Cloud.Cache;
using Newtonsoft.Json;
using System;
using System.IO;

namespace PelriBex.Navitir.Cloud.Converter
{
    internal class LedgerCacheConverter
    {
        internal static LedgerCacheModel ToModel(string filePath)
        {
            if (!File.Exists(filePath))
                return new LedgerCacheModel();
            return JsonConvert.DeserializeObject<LedgerCacheModel>(File.ReadAllText(filePath));
        }

        internal static bool ToFile(LedgerCacheModel model, string filePath)
        {
            String content = JsonConvert.SerializeObject(model);
            File.WriteAllText(filePath, content);
            // Returns true whenever no exception occurs.
            return true;
        }
    }
}
