/*
 * Works out which inspection points of a local ledger have templates that must be sent to a
 * device. A WiFi device whose config version is exactly "3" is asked over HTTP: the ledger is
 * uploaded and the device returns point IDs. Every other device is compared with the device
 * ledgers held in the repository. Both paths return points taken from the local ledger, and the
 * result is wrapped in a successful Result unless the device is missing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PelriBex.Navitir.Device.Api;
using PelriBex.Navitir.Device.Api.Model;
using PelriBex.Navitir.Device.Converter;
using PelriBex.Navitir.Device.Model;
using PelriBex.Navitir.Types;
using PelriBex.LanguageUtils;
using NORVAVAN.PdmIR.Domain;
using NORVAVAN.PdmIR.Domain.Device.Repository;
using NORVAVAN.PdmIR.Domain.Ledger.Entity;
using DeviceModel = PelriBex.Navitir.Device.Model.DeviceModel;

namespace PelriBex.Navitir.Device.Service
{
    public class QueryNeedSynInspectPointService
    {
        /// <summary>
        /// Resolved once from the IoC container in the constructor and used only by the repository
        /// comparison path.
        /// </summary>
        private IDeviceLedgerRepository deviceLedgerRepository;
        public QueryNeedSynInspectPointService()
        {
            deviceLedgerRepository = IoCHelper.GetInstance<IDeviceLedgerRepository>();
        }

        public Result<List<InspectionPoint>> GetNeedSynInspectTemplatePoints(Ledger localLedger, DeviceID deviceID)
        {
            var deviceModel = DeviceModelManager.GetDeviceModel(deviceID.ID);
            if (deviceModel == null || deviceModel.Config == null)
            {
                return new Result<List<InspectionPoint>>(false) { Message = LanguageUtil.GetLanguageStr("ResDeviceDisconnected") };
            }

            List<InspectionPoint> result = new List<InspectionPoint>();
            // Unlike the download services, this compares the version text exactly, so " 3" or
            // "03" take the repository path.
            if(deviceModel.Config.Version == "3" && deviceModel.ConnectType == ConnectType.WiFi)
            {
                result = GetNeedUploadHttp(localLedger, deviceModel);
            }
            else
            {
                result = GetNeedUploadV2(localLedger, deviceID);
            }
            return new Result<List<InspectionPoint>>(true) { Data = result };
        }

        /// <summary>
        /// Finds the device copy of the ledger by ID or by any of the local ledger's relation IDs.
        /// Without a device copy, every local point is a candidate. With one, a local point is kept
        /// when no device point matches it by ID or relation ID, or when its UpdateTicks is
        /// strictly newer: local 200 against device 150 keeps it, and equal ticks drop it. Only
        /// points that carry a template are returned.
        /// </summary>
        private List<InspectionPoint> GetNeedUploadV2(Ledger localLedger, DeviceID deviceID)
        {

            List<Ledger> ledgerList = new List<Ledger>();
            List<Ledger> devLedgerList = deviceLedgerRepository.QueryList(deviceID).Data;
            Ledger deviceLedger = devLedgerList.Find(a =>
            {
                return string.Equals(localLedger.ID, a.ID) || (localLedger.RelationIDList != null && localLedger.RelationIDList.Contains(a.ID));
            });
            List<InspectionPoint> inspectionPointList = new List<InspectionPoint>();
            if (deviceLedger == null)
            {
                inspectionPointList = localLedger.InspectionPointList;
            }
            else
            {
                localLedger.InspectionPointList.ForEach(localPoint =>
                {
                    var matchedPoint = deviceLedger.InspectionPointList.Find(devicePoint =>
                    {
                        return string.Equals(devicePoint.ID, localPoint.ID) || (localPoint.RelationIDList != null &&
                        localPoint.RelationIDList.Contains(devicePoint.ID));
                    });
                    if (matchedPoint == null)
                    {
                        inspectionPointList.Add(localPoint);
                    }
                    else if(localPoint.UpdateTicks > matchedPoint.UpdateTicks)
                    {
                        inspectionPointList.Add(localPoint);
                    }
                });
            }

            return inspectionPointList.FindAll(a => { return a.Template != null; });
        }

        /// <summary>
        /// Sends the converted ledger to the device and maps each returned ID back to the local
        /// point with exactly that ID. IDs without a local match are skipped, and a reply without
        /// data gives an empty list.
        /// </summary>
        private List<InspectionPoint> GetNeedUploadHttp(Ledger ledger, DeviceModel deviceModel)
        {
            var result = LedgerApi.UploadLedgerDataToDevice(LedgerConverter.ToLedgerModel(ledger), deviceModel);
            List<InspectionPoint> inspectionPoints = new List<InspectionPoint>();

            if(result.Data != null && result.Data.LedgerIDModels != null)
            {
                result.Data.LedgerIDModels.ForEach(a =>
                {
                    var point = ledger.InspectionPointList.Find(b =>
                    {
                        return string.Equals(a.ID, b.ID);
                    });
                    if(point != null)
                    {
                        inspectionPoints.Add(point);
                    }
                });
            }

            return inspectionPoints;
        }
    }
}
