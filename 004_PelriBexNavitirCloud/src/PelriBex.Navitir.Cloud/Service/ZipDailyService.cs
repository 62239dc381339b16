/*
 * Zips daily inspection items one after another, in list order, on a single background task, and
 * reports each result to the listener from that task. Start returns immediately. Stop sets a flag
 * that is checked before each item: the item being zipped finishes and gets its callback, and the
 * remaining items are skipped without callbacks.
 */
using PelriBex.Navitir.Cloud.Converter;
using PelriBex.Navitir.Cloud.Model;
using PelriBex.Navitir.Cloud.Model.Daily;
using PelriBex.Navitir.Types;
using NORVAVAN.PdmIR.Domain;
using NORVAVAN.PdmIR.Domain.Daily.Entity;
using NORVAVAN.PdmIR.Domain.Ledger.ValObject;
using NORVAVAN.PdmIR.Domain.Storage;
using NORVAVAN.PdmIR.Domain.Task.Entity;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace PelriBex.Navitir.Cloud.Service
{
    public class ZipDailyService
    {
        private bool isStop;
        private ZipDailyFileService zipDailyFileService = new ZipDailyFileService();
        public void Start(LedgerID ledgerID, List<DailyInspectData> dailyInspectDatas, IZipDailyListener zipDailyListener)
        {
            Task.Factory.StartNew(() =>
            {
                // Items are processed in sequence, so the listener gets zip callbacks in list
                // order, one at a time.
                foreach (var item in dailyInspectDatas)
                {
                    if (isStop)
                    {
                        return;
                    }
                    var tz = ToZip(ledgerID, item);
                    if (tz.IsSuccess)
                    {
                        zipDailyListener.OnZipSuccess(ledgerID, item, new ZipFilePath(tz.Data));
                    }
                    else
                    {
                        // A failure reports only the localized compression-error message; no
                        // details of the cause are passed on.
                        zipDailyListener.OnZipFailed(item, PelriBex.LanguageUtils.LanguageUtil.GetLanguageStr("ResGenerateCompressionError"));
                    }
                }
            });
        }
        public void Stop ()
        {
            isStop = true;
        }
        /// <summary>
        /// Converts the item into a main dat model and asks ZipDailyFileService for a zip. A null
        /// or empty path becomes a failed Result, and otherwise the path is returned in Data.
        /// </summary>
        private Result<string> ToZip(LedgerID ledgerID,DailyInspectData dailyInspectData)
        {
            // The model is built from a one-element list, so each zip describes only its own item.
            var dailyModel = CloudLedgerDailyConverter.ToXCloudDailyMainDatModel(new List<DailyInspectData>() { dailyInspectData }, ledgerID);
            string zipFilePath = zipDailyFileService.ZipDailyItem(ledgerID, dailyInspectData, dailyModel);
            if (string.IsNullOrEmpty(zipFilePath))
            {
                return new Result<string>(false);
            }
            else
            {
                return new Result<string>(true) { Data = zipFilePath };
            }
        }
    }
}
