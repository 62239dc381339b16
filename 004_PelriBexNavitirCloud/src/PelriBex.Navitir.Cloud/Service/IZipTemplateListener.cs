/*
 * Callbacks for zipping one InspectionPoint: success hands over the resulting ZipFilePath, failure
 * a message string.
 */
using NORVAVAN.PdmIR.Domain.Ledger.Entity;
using NORVAVAN.PdmIR.Domain.Ledger.ValObject;

namespace PelriBex.Navitir.Cloud.Service
{
    public interface IZipTemplateListener
    {
        void OnZipSuccess(InspectionPoint inspectionPoint, ZipFilePath zipFilePath);
        void OnZipFailed(InspectionPoint inspectionPoint, string message);
    }
}
