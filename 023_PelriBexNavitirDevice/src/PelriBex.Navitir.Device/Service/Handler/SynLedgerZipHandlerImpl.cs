/*
 * Sends a ledger template zip to a connected device. SynTemplateToDevice looks up the device
 * model, builds a FileItem that pairs the zip path with a JSON body holding the ledger and
 * inspection point IDs, and hands it to SynFileService. The two SynComplate overloads do no work
 * and return a successful Result.
 */
using Newtonsoft.Json;
using PelriBex.LanguageUtils;
using PelriBex.Navitir.Device.Api;
using PelriBex.Navitir.Device.Api.Model;
using PelriBex.Navitir.Device.Detector;
using PelriBex.Navitir.Device.Model;
using PelriBex.Navitir.Device.Transporter;
using PelriBex.Navitir.Types;
using PelriBex.XCloud.Infrastructure.Helper;
using NORVAVAN.PdmIR.Domain;
using NORVAVAN.PdmIR.Domain.Ledger.Entity;
using NORVAVAN.PdmIR.Domain.Ledger.ValObject;
using NORVAVAN.PdmIR.Domain.Task.Entity;
using DeviceID = PelriBex.Navitir.Types.DeviceID;
using LedgerID = PelriBex.Navitir.Types.LedgerID;
using DeviceModel = PelriBex.Navitir.Device.Model.DeviceModel;

namespace PelriBex.Navitir.Device.Service.Handler
{
    /// <summary>
    /// 为台账同步，定制的handler
    /// </summary>
    public class SynLedgerZipHandlerImpl : ISynLedgerHandler
    {

        /// <summary>
        /// 台账模板下发
        /// </summary>
        /// <param name="ledgerID"></param>
        /// <param name="inspectionPoint"></param>
        /// <param name="zipFilePath"></param>
        /// <param name="deviceID"></param>
        /// <returns></returns>
        public Result SynTemplateToDevice(LedgerID ledgerID, InspectionPoint inspectionPoint, ZipFilePath zipFilePath, DeviceID deviceID)
        {

            DeviceModel deviceModel = DeviceModelManager.GetDeviceModel(deviceID.ID);

            // A missing model, or a model without Config, is reported as a disconnected device,
            // and no file item is built.
            if (deviceModel == null || deviceModel.Config == null)
            {
                return new Result(false) { Message = LanguageUtil.GetLanguageStr("ResDeviceDisconnected") };
            }

            // The file item needs only IDs and the zip path, so the device model is passed
            // separately to the sync service.
            FileItem fileItem = ToFileItem(ledgerID, inspectionPoint, zipFilePath);

            SynFileService synFileService = new SynFileService();

            return synFileService.SynToDevice(deviceModel, fileItem);
        }


        /// <summary>
        /// Completion needs no further step for zip-based ledger sync; both overloads succeed
        /// without reading the ledger, device or zip.
        /// </summary>
        public Result SynComplate(Ledger ledger, DeviceID deviceID, ZipFilePath zipFilePath)
        {
            return new Result(true);
        }

        public Result SynComplate(Ledger ledger, DeviceID deviceID)
        {
            return new Result(true);
        }

        /// <summary>
        /// 台账下发fileitem转换成json数据
        /// </summary>
        /// <param name="ledgerID"></param>
        /// <param name="inspectionPoint"></param>
        /// <param name="zipFilePath"></param>
        /// <returns></returns>
        private FileItem ToFileItem(LedgerID ledgerID, InspectionPoint inspectionPoint, ZipFilePath zipFilePath)
        {
            // The body carries only the ledger ID and the point ID, serialized under the model's
            // property names LedgerId and PointId.
            string json = Newtonsoft.Json.JsonConvert.SerializeObject(new LedgerInspectPointIDModel()
            {
                LedgerId = ledgerID.ID,
                PointId = inspectionPoint.ID
            });

            // The target URL comes from DeviceApiConfig, and the zip path and JSON are paired with
            // the fixed labels ledgerBody and ledgerZip in that order.
            return new FileItem(DeviceApiConfig.UploadLedgerUrl,
                                zipFilePath.FilePath, json, "ledgerBody", "ledgerZip");
        }
    }
}
