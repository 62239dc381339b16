/*
 * Shows the points of a batch as device rows, resolving each point's location and device names
 * from the ledger, and lets the user open one point's template or remove points. The point list is
 * held by reference, so Delete also shrinks the caller's list. BindView must run before LoadData,
 * ViewTemplate or Delete, since each of them uses the view.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using PelriBex.Navitir.Controller.Ledger;
using PelriBex.Navitir.Controller.VO.Ledger;
using PelriBex.Navitir.Controller.VO.Main;
using PelriBex.Navitir.Controller.ViewModel.Ledger;

using PelriBex.NaviTiR.ViewModel.Device.Model;

using NORVAVAN.PdmIR.Application.Ledger.DTO;
using PelriBex.LanguageUtils;

namespace PelriBex.NaviTiR.Controller.Ledger
{
    public class DeviceTemplateListController
    {
        private LedgerDTO ledger;
        private List<InspectionPointDTO> pointDtos;
        private IDeviceTemplateListViewModel view;

        public DeviceTemplateListController(LedgerDTO ledgerDTO, List<InspectionPointDTO> points)
        {
            this.ledger = ledgerDTO;
            this.pointDtos = points;
        }

        public void BindView(IDeviceTemplateListViewModel view)
        {
            this.view = view;
        }

        /// <summary>
        /// Rows are numbered from 1 in list order; each point's LocationID and DeviceID must exist
        /// in the ledger, as First throws otherwise.
        /// </summary>
        public void LoadData()
        {
            var devices = new List<DeviceVO>();
            int number = 0;
            foreach (var point in this.pointDtos)
            {
                number++;
                var location = this.ledger.LocationList.First(p => p.ID == point.LocationID);
                var device = this.ledger.DeviceList.First(p => p.ID == point.DeviceID);

                var deviceVO = new DeviceVO();

                deviceVO.PointName = point.Part;
                deviceVO.LocationName = location.Name;
                deviceVO.DeviceName = device.Name;
                // Both the creation and update columns take the point's UpdateTime.
                deviceVO.CreateTime = point.UpdateTime;
                deviceVO.UpdateTime = point.UpdateTime;
                if (point.IsTemplateValid)
                {
                    // The template state is cast to TemplateStatus by its underlying value, so the
                    // two enums must share values.
                    deviceVO.TemplateStatus = (TemplateStatus)point.Template.State;
                }
                else
                {
                    deviceVO.TemplateStatus = TemplateStatus.NoTemplate;
                }
                deviceVO.PointID = point.ID;
                deviceVO.Number = number;
                devices.Add(deviceVO);
            }
            view.DeviceVOs = devices;
        }

        public void ViewTemplate(string pointID)
        {
            var point = this.pointDtos.First(p => p.ID == pointID);
            if (point.IsTemplateValid)
            {
                // Rows are reloaded only when the editor form returns true.
                if (this.view.ShowEditTemplateForm(new DeviceTemplateLocalController(this.ledger, point, true)))
                {
                    this.LoadData();
                }
            }
            else
            {
                this.view.ShowMessage(LanguageUtil.GetLanguageStr("ResInspectPointTemplateNotExist"));//该巡视点没有模板！
                return;
            }
        }

        public void Delete(List<LedgerDeviceVO> deviceVOs)
        {
            // Check runs only after the user answers yes, because && short-circuits.
            if (this.view.AskYesORNo(LanguageUtil.GetLanguageStr("ResAskDeleteSelectPoint"))//是否需要删除选中的巡视点模板？
                && this.Check(deviceVOs))
            {
                foreach (var deviceVO in deviceVOs)
                {
                    this.pointDtos.RemoveAll(p => p.ID == deviceVO.PointID);
                }
                LoadData();
            }
        }

        private bool Check(List<LedgerDeviceVO> deviceVOs)
        {
            // Compares counts only, so the batch keeps at least one point: with 4 points,
            // selecting 4 is refused and selecting 3 passes.
            if (this.pointDtos.Count == deviceVOs.Count)
            {
                view.ShowMessage(LanguageUtil.GetLanguageStr("ResHaveOnePoint"));
                return false;
            }
            return true;
        }
    }
}
