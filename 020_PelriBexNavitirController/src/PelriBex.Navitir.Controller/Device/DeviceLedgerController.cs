/*
 * Shows one device's ledgers in a bound view and copies the ledgers the user checks to local
 * storage. The constructor keeps the device and subscribes to connection-status events, and Relase
 * removes that subscription. LoadData queries the device's ledgers by serial number, turns them
 * into view objects and caches them. FilterData and SetLedgerListData push filtered or sorted
 * copies of that cache to the view. SynData asks whether daily data is included, then runs
 * SynLedgerToLocal under the view's wait form, and BindView must come before any method that
 * touches the view.
 */
using NORVAVAN.PdmIR.Application;
using NORVAVAN.PdmIR.Application.Device;
using NORVAVAN.PdmIR.Application.Device.DTO;
using NORVAVAN.PdmIR.Application.Device.Service;
using NORVAVAN.PdmIR.Application.Ledger;
using NORVAVAN.PdmIR.Application.Ledger.DTO;
using NORVAVAN.PdmIR.Application.Ledger.Request;
using PelriBex.EventBus;
using PelriBex.LanguageUtils;
using PelriBex.Navitir.Controller.Event;
using PelriBex.Navitir.Controller.Ledger;
using PelriBex.Navitir.Controller.Utils;
using PelriBex.Navitir.Controller.ViewModel.Device;
using PelriBex.Navitir.Controller.VO.Device;
using PelriBex.Navitir.Controller.VO.Ledger;
using PelriBex.Navitir.Controller.VO.Main;
using PelriBex.Navitir.Types;
using System.Collections.Generic;
using System.Linq;
using DeviceDTO = NORVAVAN.PdmIR.Application.Device.DTO.DeviceDTO;

namespace PelriBex.Navitir.Controller.Device
{
    public class DeviceLedgerController
    {
        /// <summary>
        /// 同步时，是否同步日常数据，默认false
        /// </summary>
        private bool synDailyData;
        private ILedgerImportViewModel view;
        /// <summary>
        /// Unfiltered list built by LoadData; FilterData always filters from this cache, so a new
        /// search does not query the device again.
        /// </summary>
        private List<DeviceLedgerVO> listLedgerExport;
        private DeviceDTO deviceDTO;
        /// <summary>
        /// Raw DTOs from the last successful query, kept so SynData2 can map checked view objects
        /// back to their DTOs by ID.
        /// </summary>
        private List<LedgerInfoDTO> ledgerInfoDTOList;

        private QueryDeviceLedgerService deviceQueryLedgerService = new QueryDeviceLedgerService();
        private SynDeviceLedgerDailyService synDeviceDailyService = new SynDeviceLedgerDailyService();
        private SynDeviceLedgerService synDeviceLedgerService = new SynDeviceLedgerService();

        public DeviceLedgerController(DeviceDTO deviceDTO)
        {
            this.deviceDTO = deviceDTO;
            // The event bus holds this handler until Relase unsubscribes it.
            PelriBex.EventBus.EventBus.Current.Subscribe<ConnectStatusChangeDeviceEvent>(LoadChangedDeviceEventHandler);
        }

        public void BindView(ILedgerImportViewModel view)
        {
            this.view = view;
        }

        public void Relase()
        {
            PelriBex.EventBus.EventBus.Current.Unsubscribe<ConnectStatusChangeDeviceEvent>(LoadChangedDeviceEventHandler);
        }

        private void LoadChangedDeviceEventHandler(ConnectStatusChangeDeviceEvent e)
        {
            // Reloads only when the changed devices include this one, matched by serial number
            // with ordinal string equality.
            if (e.DeviceList.Exists((a) => { return string.Equals(a.SerialNumber, deviceDTO.SerialNumber); }))
            {
                LoadData();
            }
        }

        /// <summary>
        /// 初始化台账列表
        /// </summary>
        public void LoadData()
        {
            // Without a bound view nothing is queried, so an event arriving before BindView is
            // ignored.
            if (view == null) return;
            var serviceResult = deviceQueryLedgerService.QueryLedgerInfo(new DeviceID(deviceDTO.SerialNumber));
            // On failure the cached lists and the view keep their previous contents.
            if (serviceResult.IsSuccess)
            {
                ledgerInfoDTOList = serviceResult.Data;
                listLedgerExport = new List<DeviceLedgerVO>();
                ledgerInfoDTOList.ForEach(dl =>
                {
                    DeviceLedgerVO ledgerVO = new DeviceLedgerVO();
                    ledgerVO.ID = dl.ID;
                    ledgerVO.Name = dl.Name;
                    ledgerVO.CreateDateTime = dl.CreateDate;
                    ledgerVO.InspectPointCount = dl.InspectPointCount;
                    ledgerVO.TemplateInspectPointCount = dl.TemplateInspectPointCount;
                    listLedgerExport.Add(ledgerVO);
                });
                SetLedgerListData(listLedgerExport);
            }
        }

        /// <summary>
        /// 过滤台账
        /// </summary>
        public void FilterData()
        {
            // Relies on listLedgerExport having been filled by a successful LoadData.
            if (string.IsNullOrEmpty(view.SearchText))
            {
                SetLedgerListData(listLedgerExport);
            }
            else
            {
                // Contains is case-sensitive, so a search for "pump" does not match a ledger named
                // "Pump A".
                var resultList = listLedgerExport.FindAll(a => { return a.Name.Contains(view.SearchText); }).ToList();
                SetLedgerListData(resultList);
            }
        }

        private void SetLedgerListData(List<DeviceLedgerVO> deviceLedgerList)
        {
            // Newest ledger first; the view gets a new sorted list, so the cached list keeps its
            // own order.
            view.DeviceLedgerList = deviceLedgerList.OrderByDescending(a => { return a.CreateDateTime; }).ToList();
        }

        /// <summary>
        /// 创建本地创建台账窗口
        /// </summary>
        public void OpenSysLedger()
        {
            LedgerUploadController uploadController = new LedgerUploadController(deviceDTO);
            view.ShowSynLedgerForm(uploadController);
        }

        /// <summary>
        /// 导入台账到设备
        /// </summary>
        public void OpenImportLedger()
        {
            ImportLedgerToDeviceController controller = new ImportLedgerToDeviceController(deviceDTO);
            view.OpenImportLedgerToDeviceForm(controller);
        }

        /// <summary>
        /// 同步数据到本地
        /// </summary>
        public void SynData()
        {
            var ask = view.ShowSynNotifyDialog();

            // Cancel stops here, before any service is called or the wait form opens.
            if (ask == EnumAsk.Cancel) return;
            synDailyData = (ask == EnumAsk.Yes);

            // SynLedgerToLocal is passed as a delegate and runs inside the wait form.
            view.ShowWaitForm(SynLedgerToLocal, LanguageUtil.GetLanguageStr("ResSynchronizing"));
        }

        /// <summary>
        /// 同步台账到本地
        /// </summary>
        public void SynData2()
        {
            List<LedgerInfoDTO> ledgerDTOList = new List<LedgerInfoDTO>();
            List<DeviceLedgerVO> validDeviceLedgerList = GetNeedSynLedgerList();
            if (validDeviceLedgerList.Count > 0)
            {
                validDeviceLedgerList.ForEach(ledger =>
                {
                    var selectDevice = ledgerInfoDTOList.Find((a) => { return a.ID == ledger.ID; });
                    ledgerDTOList.Add(selectDevice);
                });
                SynLedgerToLocalController controller = new SynLedgerToLocalController(ledgerDTOList, deviceDTO);
                view.OpenSynDeviceLedgerForm(controller);

                // Reapplies the current search text to the view after the sync form has been
                // opened.
                FilterData();
            }
        }

        private void SynLedgerToLocal()
        {
            List<DeviceLedgerVO> validDeviceLedgerList = GetNeedSynLedgerList();
            if (validDeviceLedgerList.Count <= 0)
            {
                return;
            }
            
            // Counts successful ledgers, while error keeps only the message of the last failure.
            int count = 0;
            string error = "";
            foreach (var ledger in validDeviceLedgerList)
            {
                AppServiceResult result;
                if (synDailyData)
                {
                    result = synDeviceDailyService.Syn(new LedgerID(ledger.ID), new DeviceID(deviceDTO.SerialNumber));
                }
                else
                {
                    result = synDeviceLedgerService.Syn(new LedgerID(ledger.ID), new DeviceID(deviceDTO.SerialNumber));
                }

                if (result.IsSuccess)
                {
                    count += 1;
                }
                else
                {
                    error = result.Message;
                }
            }
            // For example, if 3 ledgers are checked and 2 succeed, count is 2, so the information
            // message is shown with the last error in place of {0}.
            if (count == validDeviceLedgerList.Count)
            {
                view.ShowDownSuccessMessage(LanguageUtil.GetLanguageStr("ResSynComplate"));
            }
            else
            {
                view.ShowInformation(LanguageUtil.GetLanguageStr("ResSynLedgerSuccess").Replace("{0}", error));
            }

            // Published after a partial success as well, so that listeners reload whenever at
            // least one ledger was imported.
            if (count > 0)
            {
                PelriBex.EventBus.EventBus.Current.Publish(new LedgerEvent(LedgerEventType.Import));
            }
        }

        /// <summary>
        /// 获取需要导入台账列表
        /// </summary>
        private List<DeviceLedgerVO> GetNeedSynLedgerList()
        {
            List<DeviceLedgerVO> validDeviceLedgerList = new List<DeviceLedgerVO>();
            // A null checked list from the view is treated as an empty selection.
            if (view.ListLedgerExportChecked != null)
            {
                view.ListLedgerExportChecked.ForEach(ledger =>
                {
                    validDeviceLedgerList.Add(ledger);
                });
            }

            return validDeviceLedgerList;
        }
        
        public LedgerDetailBaseController CreateDeviceLedgerDetailController()
        {
            // Builds a detail controller for the ledger that is currently selected in the view,
            // identified by its ID.
            return new DeviceLedgerDetailController(deviceDTO, view.SelectDeviceLedgerVO.ID);
        }
    }
}
