/*
 * Edits an existing device in place. The constructor copies the device's inspection points into a
 * separate working list, so reordering leaves the device untouched until Save, and finds the
 * device's location by ID. LoadData fills the form from the device with the bay locked. Check
 * skips the uniqueness tests when the name or number is unchanged, so the device never clashes
 * with itself. Save writes the values back and rebuilds the ledger's flat inspection point list.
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
    public class EquipmentEditController : EquipmentAddBaseController
    {
        public EquipmentEditController(LedgerDTO ledgerDTO, DeviceDTO deviceDTO)
        {
            this.ledgerDTO = ledgerDTO;
            this.deviceDTO = deviceDTO;
            this.inspectionPointList = new System.Collections.Generic.List<InspectionPointDTO>();
            inspectionPointList.AddRange(deviceDTO.InspectionPointList);
            // This is the same object held in the ledger's location list, so changes to it show up
            // there.
            this.locationDTO = ledgerDTO.LocationList.Find(a => string.Equals(a.ID, deviceDTO.LocationID));
        }

        public override void LoadData()
        {
            view.Title = PelriBex.LanguageUtils.LanguageUtil.GetLanguageStr("ResEditDevice");
            view.BayEnabled = false;
            view.BayList = ledgerDTO.LocationList.Select(a => (object)a.Name).ToList();
            view.AddEquipmentVO = new AddEquipmentVO()
            {
                Bay = locationDTO.Name,
                EquipmentName = deviceDTO.Name,
                EquipmentNo = deviceDTO.DeviceNo
            };
            RefreshPort();
        }

        public override bool Check()
        {
            if (!base.Check())
            {
                return false;
            }
            // An unchanged name is allowed. A changed name must not equal any device's name,
            // compared ordinally.
            if (!string.Equals(deviceDTO.Name, view.AddEquipmentVO.EquipmentName.Trim()) && ledgerDTO.DeviceList.Any(p => p.Name == view.AddEquipmentVO.EquipmentName.Trim()))
            {
                view.ShowMessage(PelriBex.LanguageUtils.LanguageUtil.GetLanguageStr("ResDeviceNameExist").Replace("{0}", view.AddEquipmentVO.EquipmentName.Trim()));
                return false;
            }

            // The same rule applies to the device number, and an empty number is always allowed.
            if (!string.IsNullOrEmpty(view.AddEquipmentVO.EquipmentNo.Trim()) && !string.Equals(deviceDTO.DeviceNo, view.AddEquipmentVO.EquipmentNo.Trim()) && ledgerDTO.DeviceList.Any(p => p.DeviceNo == view.AddEquipmentVO.EquipmentNo.Trim()))
            {
                view.ShowMessage(PelriBex.LanguageUtils.LanguageUtil.GetLanguageStr("ResDeviceNoExist").Replace("{0}", view.AddEquipmentVO.EquipmentNo.Trim()));
                return false;
            }

            return true;
        }

        public override void Save()
        {
            // The device is already in the ledger's device list, so it is updated but not added
            // again.
            deviceDTO.InspectionPointList = inspectionPointList;
            deviceDTO.Name = view.AddEquipmentVO.EquipmentName.Trim();
            deviceDTO.DeviceNo = view.AddEquipmentVO.EquipmentNo.Trim();
            // Renaming the shared location object renames it for every device at that location.
            this.locationDTO.Name = view.AddEquipmentVO.Bay;

            // The flat list is rebuilt so it reflects the edited device's new points.
            ledgerDTO.InspectionPointList.Clear();
            ledgerDTO.DeviceList.ForEach(d =>
            {
                ledgerDTO.InspectionPointList.AddRange(d.InspectionPointList);
            });

            this.IsChanged = false;
        }
    }
}
