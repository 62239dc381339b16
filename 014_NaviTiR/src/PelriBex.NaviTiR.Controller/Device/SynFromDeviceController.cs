/*
 * Import action of the device manager. BindView labels the button as import and makes device
 * choice single, and Import, once the base Check passes, runs the point-count check for the given
 * ledger against the selected device. Within the limit the whole ledger is synced. Over the limit,
 * a warning shows the remaining room, and if the user confirms and picks points, only those points
 * plus points already local are synced. If no count info comes back, a ledger-missing message is
 * shown, and each sync hands its controller to the view's sync form.
 */
using PelriBex.Navitir.Controller.Device;
using PelriBex.Navitir.Controller.ViewModel.Device;
using PelriBex.LanguageUtils;
using PelriBex.NaviTiR.ViewModel.Device;
using NORVAVAN.PdmIR.Application;
using NORVAVAN.PdmIR.Application.Device;
using NORVAVAN.PdmIR.Application.Device.DTO;
using NORVAVAN.PdmIR.Application.Device.Service;
using NORVAVAN.PdmIR.Application.Ledger;
using NORVAVAN.PdmIR.Application.Ledger.DTO;
using NORVAVAN.PdmIR.Application.Utils;
using System;
using System.Collections.Generic;
using PelriBex.Navitir.Types;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Media3D;

namespace PelriBex.NaviTiR.Controller.Device
{
    /// <summary>
    /// 巡检库同步管理器Controller
    /// </summary>
    public class SynFromDeviceController : DeviceManagerController
    {
        /// <summary>
        /// 视图
        /// </summary>
        private IDeviceManagerImportViewModel view;

        /// <summary>
        /// The ledger that imports go into; its ID keys both the count check and the sync
        /// controllers.
        /// </summary>
        private LedgerInfoDTO ledgerDTO;

        /// <summary>
        /// Count-check info kept from Import so GetInspectionPointDTOList can read the new and
        /// already-local point lists.
        /// </summary>
        private InspectionPointInfoDTO inspectionPointInfoDTO;

        private CheckInspectPointCountService checkInspectPointCountService = new CheckInspectPointCountService();

        /// <summary>
        /// 构造方法
        /// </summary>
        /// <param name="ledgerInfoDTO">巡检库DTO</param>
        public SynFromDeviceController(LedgerInfoDTO ledgerInfoDTO)
        {
            this.ledgerDTO = ledgerInfoDTO;
        }

        /// <summary>
        /// 绑定视图对象
        /// </summary>
        /// <param name="view"></param>
        public override void BindView(IDeviceManagerViewModel view)
        {
            // The base binding runs first; the view is then also kept as the import-specific
            // interface, which the following lines depend on.
            base.BindView(view);
            this.view = view as IDeviceManagerImportViewModel;
            this.view.BtnContent = LanguageUtil.GetLanguageStr("ResImport");
            // With single choice, one device is picked and later read through SelectDevice.
            this.view.IsSingleChoice = true;
        }

        /// <summary>
        /// 执行巡检库导入设备操作
        /// </summary>
        public override void Import()
        {
            if (Check())
            {
                // Counts are checked for the target ledger against the selected device's serial
                // number.
                AppServiceResult<InspectionPointInfoDTO> result = this.checkInspectPointCountService.Check(new LedgerID(this.ledgerDTO.ID), new DeviceID(this.view.SelectDevice.SerialNumber));
                if (result.IsSuccess)
                {
                    SynLedger();
                }
                else
                {
                    this.inspectionPointInfoDTO = result.Data;
                    //判斷本地巡檢庫的巡檢條目和要導入的設備巡檢庫的巡檢條目加起來是否超過上限
                    if (this.inspectionPointInfoDTO != null)
                    {
                        // Room left under the limit, and device points not yet local; these fill
                        // the warning's {0} and {1}.
                        int localCount = CheckInspectPointCountService.MAXINSPECTPOINTCOUNT - this.inspectionPointInfoDTO.LocalLedger.InspectionPointList.Count;
                        int deviceCount = this.inspectionPointInfoDTO.DeviceLedger.InspectionPointList.Count - this.inspectionPointInfoDTO.LocalExistInspectionPointList.Count;
                        string warning = LanguageUtil.GetLanguageStr("ResImportWaring").Replace("{0}", localCount.ToString()).Replace("{1}", deviceCount.ToString());
                        // The && means the picker opens only after the warning is confirmed, and
                        // either refusal ends the import with no sync.
                        if (this.view.AskMessage(warning)&&this.view.ShowSelectLedgerDeviceForm(this.inspectionPointInfoDTO))
                        {
                            SynSelectLedger();
                        }
                    }
                    else
                    {
                        this.view.ShowMessage(LanguageUtil.GetLanguageStr("ResDeviceLedgerIsNull"));
                    }

                }
            }
        }


        private void SynLedger()
        {
            List<LedgerInfoDTO> list = new List<LedgerInfoDTO>();
            list.Add(new LedgerInfoDTO()
            {
                ID = this.ledgerDTO.ID,
                Name = LanguageUtil.GetLanguageStr("ResDeviceStore")
            });

            NORVAVAN.PdmIR.Application.Device.DTO.DeviceDTO device = DetectDeviceService.GetInstance().GetDevice(new DeviceID(view.SelectDevice.SerialNumber));
            // Passes a localized import-from-device title to the whole-ledger sync controller.
            SynLedgerToLocalController controller = new SynLedgerToLocalController(list, device, LanguageUtil.GetLanguageStr("ResImportFromDevice"));
            view.ShowSynDeviceLedgerForm(controller);
        }
        /// <summary>
        /// Builds a point-level sync for the same ledger and the selected device, using the IDs
        /// gathered by GetInspectionPointDTOList.
        /// </summary>
        private void SynSelectLedger()
        {

            LedgerInfoDTO LedgerInfoDTO = new LedgerInfoDTO();
            LedgerInfoDTO.ID = this.ledgerDTO.ID;
            LedgerInfoDTO.Name = LanguageUtil.GetLanguageStr("ResDeviceStore");
            NORVAVAN.PdmIR.Application.Device.DTO.DeviceDTO device = DetectDeviceService.GetInstance().GetDevice(new DeviceID(this.view.SelectDevice.SerialNumber));

            List<InspectionPointDTO> list = GetInspectionPointDTOList();

            List<PointID> pointIDs = new List<PointID>();
            list.ForEach(a =>
            {
                pointIDs.Add(new PointID(a.ID));
            });
            SynLedgerPointToLocalController controller = new SynLedgerPointToLocalController(LedgerInfoDTO, pointIDs, device);
            view.ShowSynDeviceLedgerForm(controller);
        }
        /// <summary>
        /// The selection is read from the view cast to DeviceSelectViewModel; picked new points
        /// come first, then all already-local points whether picked or not.
        /// </summary>
        private List<InspectionPointDTO> GetInspectionPointDTOList()
        {
            SelectLedgerDeviceViewModel model = (this.view as DeviceSelectViewModel).GetSelectLedgerDeviceViewModel();
            List<string> inspectionPointIDList = model.GetSelectInspectPointIDList();
            List<InspectionPointDTO> inspectionPointDTOList = new List<InspectionPointDTO>();
            this.inspectionPointInfoDTO.NewInspectionPointList.ForEach(a =>
            {
                if (inspectionPointIDList.Exists(b => string.Equals(b, a.ID)))
                {
                    inspectionPointDTOList.Add(a);
                }
            });
            this.inspectionPointInfoDTO.LocalExistInspectionPointList.ForEach(a =>
            {
                inspectionPointDTOList.Add(a);
            });
            return inspectionPointDTOList;
        }
    }

}
