/*
 * Callback pair reporting whether uploading one InspectionPoint succeeded or failed, with a
 * message string on failure.
 */
using Newtonsoft.Json;
using NORVAVAN.PdmIR.Domain.Daily.Entity;
using NORVAVAN.PdmIR.Domain.Ledger.Entity;

namespace PelriBex.Navitir.Cloud.Service
{
    public interface IUploadTemplateListener
    {
        void OnSynSuccess(InspectionPoint inspectionPoint);
        void OnSynFailed(InspectionPoint inspectionPoint, string message);
    }
}
