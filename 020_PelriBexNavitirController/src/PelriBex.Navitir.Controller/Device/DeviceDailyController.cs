/*
 * Loads a device's ledger daily summaries into a bound view, filters them by site name, opens a
 * detail controller for the selected row and syncs checked ledgers locally. The constructor
 * subscribes to connect-status-change events, and Relase removes that subscription. LoadData does
 * nothing until BindView has supplied a view. It fills listLedgerExport and
 * ledgerDailyViewDTOList, which FilterData and CreateDeviceDailyMainController read afterwards.
 * SynToLocal stores the checked rows in validLedgerList and hands SynDailyToLocal to the view's
 * wait form, which iterates that stored list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PelriBex.Navitir.Controller.Daily;
using NORVAVAN.PdmIR.Application.Device.DTO;
using NORVAVAN.PdmIR.Application.Device.Service;
using PelriBex.Navitir.Controller.ViewModel.Device;
using NORVAVAN.PdmIR.Application;
using PelriBex.Navitir.Controller.Main;
using NORVAVAN.PdmIR.Application.Daily.DTO;
using NORVAVAN.PdmIR.Application.Task.DTO;
using NORVAVAN.PdmIR.Application.Localization;
using PelriBex.LanguageUtils;
using PelriBex.Navitir.Controller.Event;
using PelriBex.EventBus;
using NORVAVAN.PdmIR.Application.Device;

namespace PelriBex.Navitir.Controller.Device
{
    public class DeviceDailyController
    {
        /// <summary>
        /// Null until BindView is called; LoadData returns early while it is null.
        /// </summary>
        private IDailyImportViewModel view;
        private DeviceDTO deviceDTO;
        /// <summary>
        /// Rebuilt from scratch on every LoadData and kept in query order; FilterData searches this
        /// list, not the sorted list given to the view.
        /// </summary>
        private List<VO.Device.DeviceLedgerDailyVO> listLedgerExport;

        public DeviceDailyController(DeviceDTO deviceDTO)
        {
            this.deviceDTO = deviceDTO;

            // Each instance registers its own handler here, so Relase has to be called to detach
            // it.
            PelriBex.EventBus.EventBus.Current.Subscribe<ConnectStatusChangeDeviceEvent>(ConnectStatusChangeDeviceEventHandler);

        }
        public void BindView(IDailyImportViewModel view)
        {
            this.view = view;
        }

        public void Relase()
        {
            // Passes the same method group as the constructor, so the delegate compares equal to
            // the one subscribed.
            PelriBex.EventBus.EventBus.Current.Unsubscribe<ConnectStatusChangeDeviceEvent>(ConnectStatusChangeDeviceEventHandler);
        }
        void ConnectStatusChangeDeviceEventHandler(ConnectStatusChangeDeviceEvent e)
        {
            // Reloads only when this device's serial number, compared ordinally and
            // case-sensitively, appears in the event's device list.
            if (e.DeviceList.Exists(a => string.Equals(a.SerialNumber, deviceDTO.SerialNumber)))
            {
                LoadData();
            }
        }
        public void LoadData()
        {
            if (view == null)
            {
                return;
            }
            // Reset before the query so that a failed result leaves the view with an empty list
            // rather than stale rows.
            listLedgerExport = new List<VO.Device.DeviceLedgerDailyVO>();
            AppServiceResult<List<LedgerDailyViewDTO>> result = new QueryDeviceLedgerDailyService().QueryList(new PelriBex.Navitir.Types.DeviceID(deviceDTO.SerialNumber));
            if (result.IsSuccess)
            {
                // The full DTOs are kept for CreateDeviceDailyMainController, which needs the
                // ledger and per-point data that the VO rows drop; on failure the previous value
                // stays.
                ledgerDailyViewDTOList = result.Data;
                foreach (LedgerDailyViewDTO ledger in ledgerDailyViewDTOList)
                {
                    VO.Device.DeviceLedgerDailyVO vo = new VO.Device.DeviceLedgerDailyVO();
                    vo.SiteName = ledger.Ledger.Name;
                    vo.SiteUUID = ledger.Ledger.ID;
                    vo.ModifiedDate = ledger.Ledger.ModifiedDate;
                    vo.EmergencyDefectCount = ledger.EmergencyDefectCount;
                    vo.CriticalDefectCount = ledger.CriticalDefectCount;
                    vo.GeneralDefectCount = ledger.GeneralDefectCount;
                    vo.AttentionCount = ledger.AttentitionCount;
                    vo.NormalCount = ledger.NormalCount;
                    vo.InspectPointCount = ledger.InspectPointCount;
                    vo.TemplateInspectPointCount = ledger.TemplateInspectPointCount;

                    listLedgerExport.Add(vo);
                }
            }
            // Newest first: a row modified later in the day is listed above one modified earlier.
            view.LedgerDailys = listLedgerExport.OrderByDescending(a => a.ModifiedDate).ToList();
        }
        public void FilterData()
        {
            List<VO.Device.DeviceLedgerDailyVO> viewList = listLedgerExport.FindAll(a =>
            {
                // Ordinal, case-sensitive substring match; an empty SearchText matches every row,
                // and results come back in query order, not date order.
                return a.SiteName.Contains(view.SearchText);
            });
            view.LedgerDailys = viewList;
        }
        List<LedgerDailyViewDTO> ledgerDailyViewDTOList;
        public DeviceDailyMainController CreateDeviceDailyMainController()
        {
            // Finds the DTO whose ledger ID equals the selected row's SiteUUID; FirstOrDefault
            // yields null when no DTO matches.
            return new DeviceDailyMainController(ledgerDailyViewDTOList.FirstOrDefault(p => p.Ledger.ID == view.SelectDeviceLedgerDaily.SiteUUID), deviceDTO.SerialNumber);
        }
        public void SynToLocal()
        {
            // Stored in a field because SynDailyToLocal runs later from the wait form and takes no
            // arguments.
            validLedgerList = GetNeedSynLedgerList();
            // With nothing checked, no wait form is shown and no sync service is called.
            if (validLedgerList.Count == 0)
            {
                return;
            }
            view.ShowWaitForm(SynDailyToLocal, LanguageUtil.GetLanguageStr("ResSynchronizing"));
        }
        List<VO.Device.DeviceLedgerDailyVO> validLedgerList;
        List<VO.Device.DeviceLedgerDailyVO> GetNeedSynLedgerList()
        {
            List<VO.Device.DeviceLedgerDailyVO> validDeviceLedgerList = new List<VO.Device.DeviceLedgerDailyVO>();
            // A null checked list is treated the same as an empty one.
            if (view.ListLedgerExportChecked != null)
            {
                view.ListLedgerExportChecked.ForEach(ledger =>
                {
                    validDeviceLedgerList.Add(ledger);
                });
            }
            return validDeviceLedgerList;
        }
        /// <summary>
        /// 带选择列表的同步
        /// </summary>
        public void SynToLocal2()
        {
            // This local shadows the validLedgerList field; this path builds SynDeviceDailyVO
            // items and leaves the syncing to SynDailyToLocalController.
            List<VO.Device.SynDeviceDailyVO> validLedgerList = GetNeedSynLedgerDTOList();
            if (validLedgerList.Count == 0)
            {
                return;
            }
            view.OpenSynDailyForm(new SynDailyToLocalController(validLedgerList));
        }
        List<VO.Device.SynDeviceDailyVO> GetNeedSynLedgerDTOList()
        {
            List<VO.Device.SynDeviceDailyVO> validDeviceLedgerList = new List<VO.Device.SynDeviceDailyVO>();
            if (view.ListLedgerExportChecked != null)
            {
                view.ListLedgerExportChecked.ForEach(ledger =>
                {
                    // Each item carries the device serial number and model along with the ledger
                    // ID and name.
                    validDeviceLedgerList.Add(new VO.Device.SynDeviceDailyVO { ID = ledger.SiteUUID, Name = ledger.SiteName, DeviceSerialNumber = deviceDTO.SerialNumber, DeviceModel = deviceDTO.Model });
                });
            }
            return validDeviceLedgerList;
        }
        void SynDailyToLocal()
        {
            // Ledgers are synced one after another, with a new service instance for each.
            foreach (VO.Device.DeviceLedgerDailyVO ledger in validLedgerList)
            {
                SynDeviceLedgerDailyService synService = new SynDeviceLedgerDailyService();
                synService.Syn(new PelriBex.Navitir.Types.LedgerID(ledger.SiteUUID), new PelriBex.Navitir.Types.DeviceID(deviceDTO.SerialNumber));
            }
            // The message and the Import event are sent once, after every checked ledger has gone
            // through Syn.
            view.ShowDownSuccessMessage(LanguageUtil.GetLanguageStr("ResSynComplate"));
            PelriBex.EventBus.EventBus.Current.Publish(new LedgerEvent(LedgerEventType.Import));
        }
    }
}
