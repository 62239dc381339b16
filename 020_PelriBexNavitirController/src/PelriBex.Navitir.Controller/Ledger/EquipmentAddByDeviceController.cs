/*
 * Adds a new device under a location the caller fixes in advance. The constructor takes the
 * ledger, the target location and the device to fill, and starts with an empty inspection point
 * list. LoadData fills the view with the bay locked to that location. Check adds uniqueness tests
 * on top of the base checks. Save writes the form values into the device, appends it to the ledger
 * and rebuilds the ledger's flat inspection point list, so Check should run before it.
 */
using NORVAVAN.PdmIR.Application.Ledger.DTO;
using System;
using System.Linq;
using PelriBex.Navitir.Controller.ViewModel.Ledger;
using PelriBex.Navitir.Controller.Types;
using PelriBex.Navitir.Controller.VO.Ledger;
using PelriBex.LanguageUtils;

namespace PelriBex.Navitir.Controller.Ledger
{
    public class EquipmentAddByDeviceController : EquipmentAddBaseController
    {
        public EquipmentAddByDeviceController(LedgerDTO ledgerDTO, LocationDTO locationDTO, DeviceDTO deviceDTO)
        {
            this.ledgerDTO = ledgerDTO;
            this.locationDTO = locationDTO;
            this.deviceDTO = deviceDTO;
            this.inspectionPointList = new System.Collections.Generic.List<InspectionPointDTO>();
        }

        public override bool Check()
        {
            if (!base.Check())
            {
                return false;
            }
            // Names are compared with string.Equals, which is ordinal and case-sensitive, against
            // the trimmed input. "Pump" and "pump" therefore count as different names.
            if (ledgerDTO.DeviceList.Any(p => string.Equals(p.Name, view.AddEquipmentVO.EquipmentName.Trim())))
            {
                view.ShowMessage(LanguageUtil.GetLanguageStr("ResDeviceNameExist").Replace("{0}", view.AddEquipmentVO.EquipmentName.Trim()));
                return false;
            }

            // An empty device number skips the uniqueness test, so any number of devices may have
            // no number.
            if (!string.IsNullOrEmpty(view.AddEquipmentVO.EquipmentNo.Trim()) && ledgerDTO.DeviceList.Any(p => string.Equals(p.DeviceNo, view.AddEquipmentVO.EquipmentNo.Trim())))
            {
                view.ShowMessage(LanguageUtil.GetLanguageStr("ResDeviceNoExist").Replace("{0}", view.AddEquipmentVO.EquipmentNo.Trim()));
                return false;
            }

            return true;
        }

        public override void LoadData()
        {
            view.Title = PelriBex.LanguageUtils.LanguageUtil.GetLanguageStr("ResAddDevice");
            view.BayList = ledgerDTO.LocationList.Select(a => (object)a.Name).ToList();
            // The bay list still shows every location, but the selector is disabled and preset to
            // the given location's name.
            view.BayEnabled = false;
            view.AddEquipmentVO = new AddEquipmentVO() { Bay = this.locationDTO.Name };
            RefreshPort();
        }

        public override void Save()
        {
            deviceDTO.LocationID = locationDTO.ID;

            deviceDTO.Name = view.AddEquipmentVO.EquipmentName.Trim();
            deviceDTO.DeviceNo = view.AddEquipmentVO.EquipmentNo.Trim();
            deviceDTO.InspectionPointList = inspectionPointList;
            ledgerDTO.DeviceList.Add(deviceDTO);
            // The flat list is rebuilt from every device in device order, now including the new
            // one, so it matches the devices' own lists.
            ledgerDTO.InspectionPointList.Clear();
            ledgerDTO.DeviceList.ForEach(d =>
            {
                ledgerDTO.InspectionPointList.AddRange(d.InspectionPointList);
            });
            // Clearing the flag stops CancelClose from asking to save again.
            this.IsChanged = false;
        }
    }
}
