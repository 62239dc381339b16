/*
 * Uploads local ledgers chosen in the view to one device and relays sync progress back to that
 * view. LoadData lists the local ledgers, and FilterData narrows that list by the search text.
 * UploadToDevice first checks that the device directory is writable, then starts one
 * SynLedgerToDeviceService sync per checked ledger, with this controller as listener. The listener
 * callbacks run under a static lock and maintain executingTaskCount and complateList. Wait reads
 * the count to pace the uploads, and SynComplate reads the list to detect when every checked
 * ledger has finished.
 */
using System;
using System.Collections.Generic;
using NORVAVAN.PdmIR.Application.Device.DTO;
using NORVAVAN.PdmIR.Application.Device.Service;
using PelriBex.LanguageUtils;
using PelriBex.Navitir.Controller.ViewModel.Device;
using PelriBex.Navitir.Controller.VO.Device;
using PelriBex.Navitir.Types;
using NORVAVAN.PdmIR.Application.Ledger.DTO;
using System.Threading.Tasks;
using NORVAVAN.PdmIR.Application.Ledger;
using DeviceDTO = NORVAVAN.PdmIR.Application.Device.DTO.DeviceDTO;

namespace PelriBex.Navitir.Controller.Device
{
    public class ImportLedgerToDeviceController : ISynDeviceLedgerListener
    {
        private ILedgerUploadViewModel view;
        private DeviceDTO deviceDTO;
        /// <summary>
        /// Static, so callbacks from every instance of this controller share one lock.
        /// </summary>
        private static object obj = new object();
        /// <summary>
        /// IDs of ledgers that reported completion or failure in the current batch; the list is
        /// replaced once the batch reaches the checked count.
        /// </summary>
        private List<LedgerID> complateList = new List<LedgerID>();
        private List<LedgerSiteUploadVO> listLedgerSite;
        private QueryLocalLedgerService queryLocalLedgerService;

        /// <summary>
        /// OnBegin increments this and OnComplate/OnFailed decrement it, and Wait polls it.
        /// </summary>
        private int executingTaskCount = 0;

        public ImportLedgerToDeviceController(DeviceDTO deviceDTO)
        {
            this.deviceDTO = deviceDTO;
            queryLocalLedgerService = new QueryLocalLedgerService();
        }

        public void BindView(ILedgerUploadViewModel view)
        {
            this.view = view;
        }

        public void LoadData()
        {
            view.MenuTitle = deviceDTO.SerialNumber;
            // Rebuilt on every call, so if the query fails or returns no data the view receives an
            // empty list.
            listLedgerSite = new List<LedgerSiteUploadVO>();
            var ledgerInfoResult = queryLocalLedgerService.QueryLedgerInfo();
            if (ledgerInfoResult.IsSuccess)
            {
                ledgerInfoResult.Data?.ForEach(a =>
                {
                    listLedgerSite.Add(new LedgerSiteUploadVO()
                    {
                        ID = a.ID, Name = a.Name
                    });
                });
            }

            view.LedgerSiteUploads = listLedgerSite;
        }

        public void FilterData()
        {
            // LoadData must have run so that listLedgerSite is set. The match is a case-sensitive
            // substring test on Name, and the unfiltered list is kept for later searches.
            var ledgerSiteList = listLedgerSite.FindAll(a => a.Name.Contains(view.SearchText));
            view.LedgerSiteUploads = ledgerSiteList;
        }

        public async void UploadToDevice()
        {
            if (!new CheckDeviceService().CheckDirectoryWritable(new DeviceID(deviceDTO.SerialNumber)))
            {
                view.ShowWarningMessage(LanguageUtil.GetLanguageStr("ResNotPermissionToWriteDevice"));
                return;
            }
            foreach (var ledgerSite in view.LedgerSiteUploadChecked)
            {
                SynLedgerToDeviceService.GetInstance().Syn(new LedgerID(ledgerSite.ID), new DeviceID(deviceDTO.SerialNumber), this);
                // Wait(1) resolves once executingTaskCount is 0 or less, which paces this loop by
                // the begin and complete callbacks of syncs already started.
                await Wait(1);
            }
        }

        public void OnBegin(LedgerID ledgerID, DeviceID deviceID)
        {
            lock (obj)
            {
                executingTaskCount++;
                view.Begin(ledgerID, deviceID);
            }
        }

        public void OnTemplateBegin(LedgerID ledgerID, DeviceID deviceID, List<PointID> pointIDList)
        {
            lock (obj)
            {
                view.TemplateBegin(ledgerID, pointIDList, deviceID);
            }
        }

        public void OnTemplateProcess(LedgerID ledgerID, DeviceID deviceID, int totalCount, int value)
        {
            lock (obj)
            {
                view.Process(ledgerID, value, totalCount, deviceID);
            }
        }

        public void OnComplate(LedgerID ledgerID, DeviceID deviceID, List<PointID> successList, List<PointID> failedList)
        {
            lock (obj)
            {
                executingTaskCount--;
                complateList.Add(ledgerID);
                view.Complate(ledgerID, deviceID, successList, failedList);
                SynComplate();
            }
        }

        public void OnFailed(LedgerID ledgerID, DeviceID deviceID, string message)
        {
            lock (obj)
            {
                executingTaskCount--;
                complateList.Add(ledgerID);
                view.Failed(ledgerID, message, deviceID);
                SynComplate();
            }
        }

        /// <summary>
        /// Per-point and template-complete notifications are ignored, and only the ledger-level
        /// callbacks change the counters.
        /// </summary>
        public void OnPointTemplateBegin(LedgerID ledgerID, DeviceID deviceID, PointID pointID)
        {
        }

        public void OnPointTemplateFailed(LedgerID ledgerID, DeviceID deviceID, PointID pointID, string message)
        {
        }

        public void OnPointTemplateSuccess(LedgerID ledgerID, DeviceID deviceID, PointID pointID)
        {
        }

        public void OnTemplateComplate(LedgerID ledgerID, DeviceID deviceID)
        {
        }

        private void SynComplate()
        {
            // Counts callbacks, not distinct ledgers. For example, with three ledgers checked, the
            // third OnComplate or OnFailed call fires SynComplateAll once and starts a fresh list.
            if (complateList.Count == view.LedgerSiteUploadChecked.Count)
            {
                complateList = new List<LedgerID>();
                view.SynComplateAll();
            }
        }

        private System.Threading.Tasks.Task Wait(int threadCount)
        {
            // Polls on a pool thread every 100 ms until executingTaskCount falls to threadCount -
            // 1 or below; for threadCount 1 that means no sync is counted as running.
            return new TaskFactory().StartNew(() =>
            {
                while (true)
                {
                    if (executingTaskCount <= threadCount - 1)
                    {
                        break;
                    }

                    System.Threading.Thread.Sleep(100);
                }
            });
        }
    }
}
