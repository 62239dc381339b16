/*
 * Lists ledgers held on connected detection devices and imports chosen ones into local storage.
 * The abstract base subscribes to NewDeviceEvent, DisConnectDeviceEvent and
 * ConnectStatusChangeDeviceEvent so that each of them calls LoadData, and Release removes those
 * handlers. The daily subclass queries each connected device for its ledger summaries and keeps a
 * per-device cache that is used when a ledger is opened. It shows only ledgers that have some
 * counted results. Import synchronizes each checked ledger, records a message per ledger and
 * publishes a ledger import event, and GetSysDataResult turns those messages into rows for the
 * result form.
 */
using PelriBex.Navitir.Controller.ViewModel.Device;
using PelriBex.EventBus;
using NORVAVAN.PdmIR.Application.Daily.DTO;
using NORVAVAN.PdmIR.Application.Device;
using NORVAVAN.PdmIR.Application.Device.Service;
using System;
using System.Collections.Generic;
using System.Linq;
using PelriBex.LanguageUtils;
using PelriBex.Navitir.Controller.VO.Device;
using PelriBex.Navitir.Controller.Task;
using PelriBex.Navitir.Types;
using NORVAVAN.PdmIR.Application.Ledger.DTO;
using NORVAVAN.PdmIR.Application.Task.DTO;
using PelriBex.Navitir.Controller.VO.Main;
using PelriBex.Navitir.Controller.ViewModel.Task;
using PelriBex.Navitir.Controller.Event;

namespace PelriBex.Navitir.Controller.Device
{
    /// <summary>
    /// The subscriptions are made in this constructor, which runs before any subclass constructor
    /// body.
    /// </summary>
    public abstract class DeviceImportController
    {
        public DeviceImportController()
        {
            PelriBex.EventBus.EventBus.Current.Subscribe <NewDeviceEvent>(NewDeviceEventHandler);
            PelriBex.EventBus.EventBus.Current.Subscribe<DisConnectDeviceEvent>(DisConnectDeviceEventHandler);
            PelriBex.EventBus.EventBus.Current.Subscribe<ConnectStatusChangeDeviceEvent>(ConnectStatusChangeDeviceEventHandler);
        }

        /// <summary>
        /// Undoes the three constructor subscriptions using the same handler methods; until it is
        /// called, these events keep reloading this controller.
        /// </summary>
        public void Release()
        {
            PelriBex.EventBus.EventBus.Current.Unsubscribe<NewDeviceEvent>(NewDeviceEventHandler);
            PelriBex.EventBus.EventBus.Current.Unsubscribe<DisConnectDeviceEvent>(DisConnectDeviceEventHandler);
            PelriBex.EventBus.EventBus.Current.Unsubscribe<ConnectStatusChangeDeviceEvent>(ConnectStatusChangeDeviceEventHandler);
        }

        public abstract void LoadData();
        public abstract void FilterData();
        public abstract void OpenDetial();
        public abstract void SynDataToLocal();
        public abstract void SynDataToLocal2();

        private void NewDeviceEventHandler(NewDeviceEvent e)
        {
            this.LoadData();
        }

        private void DisConnectDeviceEventHandler(DisConnectDeviceEvent e)
        {
            this.LoadData();
        }

        private void ConnectStatusChangeDeviceEventHandler(ConnectStatusChangeDeviceEvent e)
        {
            this.LoadData();
        }

    }

    public class DeviceImportDailyController : DeviceImportController
    {
        private IDeviceImportDailyViewModel view;
        private List<DeviceImportLedgerVO> ledgerList;
        private List<DeviceImportLedgerVO> deviceImportLedgers;
        /// <summary>
        /// Lock object shared by LoadData and OpenDetial, so a detail lookup does not read the
        /// cache while a reload is replacing it.
        /// </summary>
        object obj = new object();

        QueryDeviceLedgerDailyService queryDeviceDailyService = new QueryDeviceLedgerDailyService();
        /// <summary>
        /// Maps a device serial number to the ledger summaries last read from that device;
        /// OpenDetial looks ledgers up here.
        /// </summary>
        private Dictionary<string, List<LedgerDailyViewDTO>> dictDeviceLedgerDailyViewDTO = new Dictionary<string, List<LedgerDailyViewDTO>>();
        public DeviceImportDailyController(IDeviceImportDailyViewModel view)
        {
            this.view = view;
        }

        public override void LoadData()
        {
            // view stays null until the subclass constructor body has run, which happens after the
            // base constructor has already subscribed to the events.
            if (view == null)
                return;
            lock(obj)
            {
                // The cache and ledgerList are rebuilt from scratch on each load, so devices that
                // are no longer connected drop out.
                dictDeviceLedgerDailyViewDTO = new Dictionary<string, List<LedgerDailyViewDTO>>();
                var deviceList = DetectDeviceService.GetInstance().QueryDeviceList();
                ledgerList = new List<DeviceImportLedgerVO>();
                for (int i = 0; i < deviceList.Count; i++)
                {
                    var device = deviceList[i];
                    // Only connected devices are queried, and a failed query skips that device
                    // without adding a cache entry for it.
                    if (device.DeviceStatus == NORVAVAN.PdmIR.Application.Device.ValObject.DeviceStatus.Connected)
                    {
                        var queryResult = queryDeviceDailyService.QueryList(new DeviceID(device.SerialNumber));
                        if (queryResult.IsSuccess)
                        {
                            List<LedgerDailyViewDTO> ledgerDailyViewDTOList = queryResult.Data;
                            dictDeviceLedgerDailyViewDTO[device.SerialNumber] = ledgerDailyViewDTOList;
                            foreach (LedgerDailyViewDTO v in ledgerDailyViewDTOList)
                            {
                                DeviceImportLedgerVO deviceImportLedgerVO = new DeviceImportLedgerVO();
                                deviceImportLedgerVO.ID = v.Ledger.ID;
                                deviceImportLedgerVO.Name = v.Ledger.Name;
                                deviceImportLedgerVO.ModifiedDate = v.Ledger.ModifiedDate;
                                deviceImportLedgerVO.DeviceModel = device.Model;
                                deviceImportLedgerVO.DeviceSerinumber = device.SerialNumber;
                                deviceImportLedgerVO.EmergencyDefectCount = v.EmergencyDefectCount;
                                deviceImportLedgerVO.CriticalDefectCount = v.CriticalDefectCount;
                                deviceImportLedgerVO.GeneralDefectCount = v.GeneralDefectCount;
                                deviceImportLedgerVO.AttentionCount = v.AttentitionCount;
                                deviceImportLedgerVO.NormalCount = v.NormalCount;

                                ledgerList.Add(deviceImportLedgerVO);
                            }
                        }
                    }
                }

                // A ledger is kept only when at least one of its five counts is above zero; a
                // ledger whose counts are all zero is hidden.
                ledgerList = ledgerList.FindAll(a => a.AttentionCount > 0 || a.CriticalDefectCount > 0 || a.EmergencyDefectCount > 0 || a.GeneralDefectCount > 0 || a.NormalCount >0);
                // The view lists the most recently modified ledgers first, while ledgerList itself
                // stays in query order, and FilterData works from that order.
                view.LedgerImports = ledgerList.OrderByDescending(a=> a.ModifiedDate).ToList();
            }
        }

        public override void FilterData()
        {
            // Filters the full loaded list by name substring, then reapplies the rule that at
            // least one count must be above zero.
            var result = ledgerList.FindAll(a => a.Name.Contains(view.SearchText));
            result = result.FindAll(a => a.AttentionCount > 0 || a.CriticalDefectCount > 0 || a.EmergencyDefectCount > 0 || a.GeneralDefectCount > 0 || a.NormalCount > 0);
            view.LedgerImports = result;
        }

        public override void OpenDetial()
        {
            lock(obj)
            {
                // The selected row's serial number picks the device's cached summaries and its ID
                // picks the ledger; the detail form opens read-only.
                var dailyMainController = new DeviceDailyMainController(dictDeviceLedgerDailyViewDTO[view.SelectLedgerVO.DeviceSerinumber].FirstOrDefault(p => p.Ledger.ID == view.SelectLedgerVO.ID), view.SelectLedgerVO.DeviceSerinumber);
                dailyMainController.IsReadOnly = true;
                view.ShowDailyMainForm(dailyMainController);
            }
        }

        public override void SynDataToLocal()
        {
            // Import runs under a wait form; GetSysDataResult then reads the ResultMessage values
            // it set to build the result form, and afterwards the list is filtered again.
            view.ShowWaitForm(Import, LanguageUtil.GetLanguageStr("ResImporting"));
            view.ShowDeviceImportResultForm(new DeviceImportResultController(GetSysDataResult(), LanguageUtil.GetLanguageStr("ResSynDailyFromDevice"), LanguageUtil.GetLanguageStr("ResSite")));
            FilterData();
        }

        public override void SynDataToLocal2()
        {
            List<SynDeviceDailyVO> synDeviceDailyVOList = new List<SynDeviceDailyVO>();
            // Builds the list for the synchronization form from the currently checked ledgers
            // only.
            deviceImportLedgers = GetNeedSynLedgerList();
            deviceImportLedgers.ForEach(ledger => {
                synDeviceDailyVOList.Add(new SynDeviceDailyVO
                {
                    ID = ledger.ID,
                    Name = ledger.Name,
                    DeviceSerialNumber = ledger.DeviceSerinumber,
                    DeviceModel = ledger.DeviceModel,
                });
            });
            view.ShowSynDeviceDailyForm(new SynDeviceDailyToLocalController(synDeviceDailyVOList));
            FilterData();
        }
        private void Import()
        {
            try
            {
                // Each checked ledger is synchronized in turn; a failure is recorded in that
                // ledger's ResultMessage and the loop continues.
                deviceImportLedgers = GetNeedSynLedgerList();

                for (int i = 0; i < deviceImportLedgers.Count; i++)
                {
                    var deviceLedger = deviceImportLedgers[i];
                    var serviceResult = new SynDeviceLedgerDailyService().Syn(new LedgerID(deviceLedger.ID), new DeviceID(deviceLedger.DeviceSerinumber));
                    if (serviceResult.IsSuccess)
                    {
                        deviceLedger.ResultMessage = LanguageUtil.GetLanguageStr("ResSucess");
                    }
                    else
                    {
                        deviceLedger.ResultMessage = serviceResult.Message;
                    }
                }
                // The import event is published once after all ledgers have been processed,
                // whatever their individual outcomes.
                PelriBex.EventBus.EventBus.Current.Publish(new LedgerEvent(LedgerEventType.Import));
            }
            catch
            {
            }
        }

        private List<DeviceImportResultVO> GetSysDataResult()
        {
            List<DeviceImportResultVO> deviceImportResults = new List<DeviceImportResultVO>();
            // deviceImportLedgers is null until Import or SynDataToLocal2 has run, and in that
            // case the result list is empty.
            deviceImportLedgers?.ForEach(a =>
            {
                var importResult = new DeviceImportResultVO
                {
                    DeviceModel = a.DeviceModel,
                    DeviceSerinumber = a.DeviceSerinumber,
                    Name = a.Name,
                };
                // Success is derived by comparing the message with the same localized success text
                // that Import writes on success.
                if (a.ResultMessage == LanguageUtil.GetLanguageStr("ResSucess"))
                {
                    importResult.IsSuccess = true;
                }
                else
                {
                    importResult.IsSuccess = false;
                }
                importResult.ResultMessage = a.ResultMessage;

                deviceImportResults.Add(importResult);
            });

            return deviceImportResults;
        }

        public List<DeviceImportLedgerVO> GetNeedSynLedgerList()
        {
            List<DeviceImportLedgerVO> validDeviceLedgerList = new List<DeviceImportLedgerVO>();
            // With no checked list the method returns an empty list; otherwise it returns a new
            // list holding the checked items in view order.
            if (view.LedgerImportsChecked != null)
            {
                view.LedgerImportsChecked.ForEach(ledger =>
                {
                    validDeviceLedgerList.Add(ledger);
                });
            }
            return validDeviceLedgerList;
        }
    }
}
