/*
 * Drives the sync of a ledger's inspection-point templates to a device and reports progress to an
 * ISynDeviceLedgerListener. SynToDevice records the ledger, points and device, then picks a ledger
 * handler from the device's config version and connection type. With points present,
 * ZipTemplateService zips each point and calls OnZipSuccess or OnZipFailed. A success is passed to
 * SynTemplateToDeviceService, which calls back OnSynSuccess or OnSynFailed. Each outcome is
 * counted under resultLock, and when the counts reach the number of points a single completion
 * step finishes the ledger. With no points, the ledger is completed at once without a zip path.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PelriBex.Navitir.Config;
using PelriBex.XCloud.Infrastructure.Helper;
using PelriBex.Navitir.Device.Converter;
using PelriBex.Navitir.Device.Model;
using PelriBex.Navitir.Device.Service.Handler;
using PelriBex.Navitir.Types;
using NORVAVAN.PdmIR.Domain;
using NORVAVAN.PdmIR.Domain.Ledger.Entity;
using NORVAVAN.PdmIR.Domain.Ledger.ValObject;
using PelriBex.XCloud.Infrastructure.Log;
using PelriBex.XCloud.Infrastructure.ThreadExt;
using PelriBex.Navitir.Device.Api;

namespace PelriBex.Navitir.Device.Service
{
    public class SynTemplateToDeviceMultithreadService : IZipTemplateListener, ISynTemplateListener
    {
        private Ledger ledger;
        private List<InspectionPoint> inspectionPointList;
        private ISynDeviceLedgerListener synDeviceLedgerListener;
        private LedgerID ledgerID;
        private DeviceID deviceID;
        private SynTemplateToDeviceService synTemplateToDeviceService;
        private ZipFilePath zipFilePath;
        /// <summary>
        /// Neither list is cleared anywhere here, so counts carry over if SynToDevice is called
        /// again on the same instance.
        /// </summary>
        private List<PointID> successList = new List<PointID>();
        private List<PointID> failedList = new List<PointID>();
        /// <summary>
        /// Serialises the three result callbacks, which may arrive from different threads, so the
        /// counting and the completion check see consistent lists.
        /// </summary>
        private readonly object resultLock = new object();

        public void SynToDevice(Ledger ledger, List<InspectionPoint> inspectionPointList, DeviceID deviceID, ISynDeviceLedgerListener synDeviceLedgerListener)
        {
            this.ledger = ledger;
            this.ledgerID = new LedgerID(ledger.ID);
            this.inspectionPointList = inspectionPointList;
            this.deviceID = deviceID;
            this.synDeviceLedgerListener = synDeviceLedgerListener;
            // OnTemplateBegin is told about every point ID before any work starts, including when
            // the device then turns out to be missing.
            synDeviceLedgerListener.OnTemplateBegin(ledgerID, deviceID, GetPointIDList());
            SynTemplateToDevice(ledgerID, deviceID);
        }

        private void SynTemplateToDevice(LedgerID ledgerID, DeviceID deviceID)
        {
            DeviceModel deviceModel = DeviceModelManager.GetDeviceModel(deviceID .ID);
            if (deviceModel == null||deviceModel.Config ==null)
            {
                synDeviceLedgerListener.OnFailed(ledgerID, deviceID, PelriBex.LanguageUtils.LanguageUtil.GetLanguageStr("ResDeviceDisconnected"));
                return;
            }
            // The version must parse as an integer above 1. "1" or a non-numeric value like "abc"
            // fails with ResVersionNotMatching. Version 3 over WiFi alone uses the zip handler, so
            // "3" over USB or "2" over WiFi uses the default handler.
            if (int.TryParse(deviceModel.Config.Version, out int version))
            {
                if (version > 1)
                {
                    ISynLedgerHandler synLedgerHandler;
                    if (version == 3 && deviceModel.ConnectType == ConnectType.WiFi)
                    {
                        synLedgerHandler = new SynLedgerZipHandlerImpl();
                    }
                    else
                    {
                        synLedgerHandler = new SynLedgerDefaultHandlerImpl();
                    }

                    // Must be created before zipping starts, because OnZipSuccess forwards every
                    // zipped point to this service.
                    synTemplateToDeviceService = new SynTemplateToDeviceService(this, deviceID, synLedgerHandler, ledgerID);
                    if (inspectionPointList.Count > 0)
                    {
                        ZipTemplateService zipTemplateService = new ZipTemplateService();
                        zipTemplateService.Start(inspectionPointList, this);
                    }
                    else
                    {
                        Result result = synTemplateToDeviceService.SynComplate(ledger);
                        if (result.IsSuccess)
                        {
                            synDeviceLedgerListener.OnComplate(ledgerID, deviceID, successList, failedList);
                        }
                        else 
                        {
                            synDeviceLedgerListener.OnFailed(ledgerID, deviceID, result.Message);
                        }
                    }
                }
                else
                {
                    synDeviceLedgerListener.OnFailed(ledgerID, deviceID, PelriBex.LanguageUtils.LanguageUtil.GetLanguageStr("ResVersionNotMatching"));
                }
            }
            else 
            {
                synDeviceLedgerListener.OnFailed(ledgerID, deviceID, PelriBex.LanguageUtils.LanguageUtil.GetLanguageStr("ResVersionNotMatching"));
            }
           
        }
        private List<PointID> GetPointIDList()
        {

            List<PointID> pointIDList = new List<PointID>();
            this.inspectionPointList.ForEach(a =>
            {
                
                pointIDList.Add(new PointID(a.ID));
            });
            return pointIDList;
        }
        /// <summary>
        /// Runs outside resultLock and overwrites the stored zip path on every success. The final
        /// completion call passes whichever path was stored last.
        /// </summary>
        public void OnZipSuccess(InspectionPoint inspectionPoint, ZipFilePath zipFilePath)
        {
            this.zipFilePath = zipFilePath;
            synDeviceLedgerListener.OnPointTemplateBegin(ledgerID, deviceID, new PointID(inspectionPoint.ID));
            synTemplateToDeviceService.SynToDevice(inspectionPoint, zipFilePath);
        }

        public void OnZipFailed(InspectionPoint inspectionPoint, string message)
        {
            lock (resultLock)
            {
                SynFaild(inspectionPoint, message);
                SynComplate();
            }
        }

        public void OnSynSuccess(InspectionPoint inspectionPoint)
        {
            lock (resultLock)
            {
                successList.Add(new PointID(inspectionPoint.ID));
                synDeviceLedgerListener.OnPointTemplateSuccess(ledgerID, deviceID, new PointID(inspectionPoint.ID));
                synDeviceLedgerListener.OnTemplateProcess(ledgerID, deviceID,inspectionPointList.Count, successList.Count+failedList.Count);
                SynComplate();
            }
        }

        public void OnSynFailed(InspectionPoint inspectionPoint, string message)
        {
            lock (resultLock)
            {
                SynFaild(inspectionPoint, message);
                SynComplate();
            }
        }

        /// <summary>
        /// Runs only when successes plus failures equal the point count. For example, with 3
        /// points, 2 successes and 1 failure reach 3 and trigger completion. If at least one point
        /// succeeded the handler finishes the ledger; if all failed, ResExportError2 is reported.
        /// </summary>
        private void SynComplate()
        {
            if ((successList.Count + failedList.Count) == (inspectionPointList.Count))
            {
                if (successList.Count > 0)
                {
                    Result result = synTemplateToDeviceService.SynComplate(ledger, zipFilePath);
                    if (result.IsSuccess)
                    {
                        synDeviceLedgerListener.OnComplate(ledgerID, deviceID, successList, failedList);
                    }
                    else
                    {
                        synDeviceLedgerListener.OnFailed(ledgerID, deviceID, result.Message);
                    }
                }
                else
                {
                    synDeviceLedgerListener.OnFailed(ledgerID, deviceID, PelriBex.LanguageUtils.LanguageUtil.GetLanguageStr("ResExportError2"));
                }
            }
        }

        /// <summary>
        /// Records the failure and reports progress as total points against points settled so far.
        /// Callers must hold resultLock.
        /// </summary>
        private void SynFaild(InspectionPoint insepctionPoint, string message)
        {
            failedList.Add(new PointID(insepctionPoint.ID));
            synDeviceLedgerListener.OnPointTemplateFailed(ledgerID, deviceID, new PointID(insepctionPoint.ID), message);
            synDeviceLedgerListener.OnTemplateProcess(ledgerID, deviceID, inspectionPointList.Count, successList.Count + failedList.Count);
        }


    }
}
