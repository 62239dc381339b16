/*
 * Lists the ledgers stored on connected devices, filters them by name and imports the checked ones
 * to local storage. LoadData builds the cached ledgerList from every connected device and gives
 * the view a copy sorted by date, while FilterData searches that cached list. SynDataToLocal runs
 * Import under a wait form: Import syncs each checked ledger and writes a result message onto it.
 * GetSysDataResult then turns those messages into rows for DeviceImportResultController.
 * SynDataToLocal2 instead hands the checked ledgers to a separate sync controller. LoadData must
 * run before FilterData, because FilterData reads ledgerList.
 */
using PelriBex.Navitir.Controller.Device;
using PelriBex.Navitir.Controller.Event;
using PelriBex.Navitir.Controller.VO.Device;
using PelriBex.Navitir.Controller.ViewModel.Device;
using PelriBex.EventBus;
using PelriBex.LanguageUtils;
using PelriBex.Navitir.Types;
using NORVAVAN.PdmIR.Application;
using NORVAVAN.PdmIR.Application.Device;
using NORVAVAN.PdmIR.Application.Device.DTO;
using NORVAVAN.PdmIR.Application.Device.Service;
using NORVAVAN.PdmIR.Application.Device.ValObject;
using NORVAVAN.PdmIR.Application.Ledger;
using NORVAVAN.PdmIR.Application.Ledger.DTO;
using System;
using System.Collections.Generic;
using System.Linq;
using DeviceDTO = NORVAVAN.PdmIR.Application.Device.DTO.DeviceDTO;

namespace PelriBex.Navitir.Controller.Device
{
    /// <summary>
    /// 设备导入台账管理器
    /// </summary>
    public class DeviceImportLedgerController: DeviceImportController
    {
        //页面控制类
        private IDeviceImportLedgerViewModel view;
        //获取设备台账列表数据
        private List<DeviceImportLedgerVO> ledgerList;

        /// <summary>
        /// Checked ledgers captured at the start of an import. Import writes ResultMessage onto
        /// these entries and GetSysDataResult reads them back, so both must see the same list.
        /// </summary>
        private List<DeviceImportLedgerVO> deviceImportLedgers;

        /// <summary>
        /// Created once in the constructor and called once per connected device on each LoadData.
        /// </summary>
        private QueryDeviceLedgerService deviceQueryLedgerService;

        //加载完成
        private bool loadComplated = true;

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="view"></param>
        public DeviceImportLedgerController(IDeviceImportLedgerViewModel view)
        {
            this.view = view;

            deviceQueryLedgerService = new QueryDeviceLedgerService();
        }

        /// <summary>
        /// 加载设备台账数据
        /// </summary>
        public override void LoadData()
        {
            if (view != null)
            {
                try
                {
                    // Re-entry guard: the flag is false only while a load is running, and the
                    // finally block resets it so an exception cannot leave loading blocked.
                    if (loadComplated)
                    {
                        loadComplated = false;
                        // Returns every detected device; only those whose status is Connected are
                        // queried for ledgers below.
                        List<DeviceDTO> deviceDtountByStatus = DetectDeviceService.GetInstance().QueryDeviceList();
                        ledgerList = new List<DeviceImportLedgerVO>();
                        for (int i = 0; i < deviceDtountByStatus.Count; i++)
                        {
                            var item = deviceDtountByStatus[i];
                            if (item.DeviceStatus == DeviceStatus.Connected)
                            {
                                // If a device's ledger query fails, that device adds no rows and
                                // no message is shown.
                                AppServiceResult<List<LedgerInfoDTO>> task = deviceQueryLedgerService.QueryLedgerInfo(new DeviceID(item.SerialNumber));
                                if (task.IsSuccess)
                                {
                                    foreach (var result in task.Data)
                                    {
                                        // Each ledger becomes one row that carries its device's
                                        // model and serial number, so a later import or detail
                                        // view knows which device to address.
                                        DeviceImportLedgerVO deviceImportLedgerVO = new DeviceImportLedgerVO();
                                        deviceImportLedgerVO.DeviceModel = item.Model;
                                        deviceImportLedgerVO.DeviceSerinumber = item.SerialNumber;
                                        deviceImportLedgerVO.Name = result.Name;
                                        deviceImportLedgerVO.ModifiedDate = result.ModifiedDate;
                                        deviceImportLedgerVO.ID = result.ID;
                                        this.ledgerList.Add(deviceImportLedgerVO);
                                    }
                                }
                            }
                        }
                        // Newest first: a ledger modified later than another is listed above it.
                        // ledgerList itself keeps device-then-ledger order.
                        this.view.LedgerImports = ledgerList.OrderByDescending(a => a.ModifiedDate).ToList();
                    }
                }
                finally
                {
                    loadComplated = true;
                }
            }
        }


        /// <summary>
        /// 过滤数据
        /// </summary>
        public override void FilterData()
        {
            // string.Contains is ordinal and case-sensitive. The filter runs over the cached
            // ledgerList, so matches come back in load order, not sorted by date.
            view.LedgerImports = ledgerList.FindAll(a => a.Name.Contains(view.SearchText));
        }

        public override void SynDataToLocal()
        {
            // Import is passed to the wait form as a delegate, with the localized "importing"
            // text.
            view.ShowWaitForm(Import, LanguageUtil.GetLanguageStr("ResImporting"));
            // The result rows come from the ResultMessage values that Import wrote onto
            // deviceImportLedgers, so they reflect only the ledgers Import has processed by this
            // point.
            view.ShowDeviceImportResultForm(new DeviceImportResultController(GetSysDataResult(),
                LanguageUtil.GetLanguageStr("ResSynDailyFromDevice"),
                LanguageUtil.GetLanguageStr("ResSite")));
            // Re-applies the current search text, so the list shows the cached ledgers again.
            FilterData();
        }

        public override void SynDataToLocal2()
        {
            // Builds the hand-off list directly from the checked ledgers; nothing is synced in
            // this controller on this path.
            List<SynDeviceLedgerVO> synDeviceLedgerVOList = new List<SynDeviceLedgerVO>();
            deviceImportLedgers = GetNeedSynLedgerList();
            
            for (int i = 0; i < deviceImportLedgers.Count; i++)
            {
                var item = deviceImportLedgers[i];
                synDeviceLedgerVOList.Add(new SynDeviceLedgerVO {
                    ID = item.ID,
                    Name = item.Name,
                    DeviceSerialNumber = item.DeviceSerinumber,
                    DeviceModel = item.DeviceModel
                });
            }
            var controller = new SynDeviceLedgerToLocalController(synDeviceLedgerVOList);
            view.ShowSynDeviceLedgerForm(controller);
            FilterData();
        }

        private void Import()
        {
            try
            {
                deviceImportLedgers = GetNeedSynLedgerList();
                for (int i = 0; i < deviceImportLedgers.Count; i++)
                {
                    var item = deviceImportLedgers[i];
                    // Each ledger is addressed by its ledger ID together with its device serial
                    // number.
                    var res = new SynDeviceLedgerService().Syn(new LedgerID(item.ID), new DeviceID(item.DeviceSerinumber));
                    // Success stores the localized "ResSucess" text. GetSysDataResult later
                    // compares against that same text to set IsSuccess, so both places must use
                    // the same resource key.
                    if (res.IsSuccess)
                        item.ResultMessage = LanguageUtil.GetLanguageStr("ResSucess");
                    else
                        item.ResultMessage = res.Message;
                }
                //发布导入台账后事件
                PelriBex.EventBus.EventBus.Current.Publish(new LedgerEvent(LedgerEventType.Import));
            }
            catch
            {
            }
        }

        private List<DeviceImportResultVO> GetSysDataResult()
        {
            List<DeviceImportResultVO> deviceImportResults = new List<DeviceImportResultVO>();
            // If no import has run yet, deviceImportLedgers is null and an empty result list is
            // returned.
            deviceImportLedgers?.ForEach(a =>
            {
                DeviceImportResultVO deviceImportResult = new DeviceImportResultVO() { DeviceModel = a.DeviceModel, DeviceSerinumber = a.DeviceSerinumber, Name = a.Name };
                // Any message other than the localized success text, including a null message,
                // counts as a failure.
                if (a.ResultMessage == LanguageUtil.GetLanguageStr("ResSucess"))
                {
                    deviceImportResult.IsSuccess = true;
                }
                else
                {
                    deviceImportResult.IsSuccess = false;
                }
                deviceImportResult.ResultMessage = a.ResultMessage;
                deviceImportResults.Add(deviceImportResult);
            });

            return deviceImportResults;
        }

        /// <summary>
        /// 打开台账详情
        /// </summary>
        public override void OpenDetial()
        {
            // Expects a selected row; the detail controller is given that row's device serial and
            // ledger ID.
            DeviceLedgerDetailViewController deviceLedgerDetailViewController = new DeviceLedgerDetailViewController(view.SelectLedgerVO.DeviceSerinumber, view.SelectLedgerVO.ID);
            view.ShowAddLedgerForm(deviceLedgerDetailViewController);
        }

        public List<DeviceImportLedgerVO> GetNeedSynLedgerList()
        {
            List<DeviceImportLedgerVO> validDeviceLedgerList = new List<DeviceImportLedgerVO>();
            // A null checked list gives an empty result. Otherwise the checked entries are copied
            // into a new list in the view's order.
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
