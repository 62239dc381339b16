/*
 * Callback pair for uploading one DailyInspectData item: success receives the item, and failure
 * also receives a message string.
 */
using Newtonsoft.Json;
using NORVAVAN.PdmIR.Domain.Daily.Entity;
using NORVAVAN.PdmIR.Domain.Ledger.Entity;

namespace PelriBex.Navitir.Cloud.Service
{
    public interface IUploadDailyListener
    {
        void OnSynSuccess(DailyInspectData dailyInspectData);
        void OnSynFailed(DailyInspectData dailyInspectData, string message);
    }
}
