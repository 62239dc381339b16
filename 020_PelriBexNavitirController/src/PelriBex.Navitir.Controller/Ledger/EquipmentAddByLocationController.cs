/*
 * Adds a new device where the user picks or types the bay. The constructor builds a placeholder
 * location for the ledger and points the device at it. Its ID is the first existing location's ID,
 * or a fresh GUID when the ledger has none. Save then resolves the bay by name. A matching
 * location supplies its ID and name; otherwise the placeholder gets a new ID and is appended to
 * the ledger's locations. The device and each of its inspection points are then tied to that
 * location ID, and the ledger's flat inspection point list is rebuilt.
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
    public class EquipmentAddByLocationController : EquipmentAddBaseController
    {
        public EquipmentAddByLocationController(LedgerDTO ledgerDTO, DeviceDTO deviceDTO)
        {
            this.ledgerDTO = ledgerDTO;
            this.locationDTO = new LocationDTO() { LedgerID = ledgerDTO.ID };
            if (ledgerDTO.LocationList.Count > 0)
            {
                this.locationDTO.ID = ledgerDTO.LocationList[0].ID;
            }
            else
            {
                // The "N" format gives 32 hex digits without hyphens.
                this.locationDTO.ID = System.Guid.NewGuid().ToString("N");
            }
            deviceDTO.LocationID = this.locationDTO.ID;
            this.deviceDTO = deviceDTO;
            inspectionPointList = new System.Collections.Generic.List<InspectionPointDTO>();
        }

        public override void LoadData()
        {
            view.Title = PelriBex.LanguageUtils.LanguageUtil.GetLanguageStr("ResAddDevice");
            view.BayList = ledgerDTO.LocationList.Select(a => (object)a.Name).ToList();
            view.BayEnabled = true;
            // The bay is editable and starts empty, so the user must choose or type one before
            // Check can pass.
            view.AddEquipmentVO = new AddEquipmentVO() { Bay = "" };
            RefreshPort();
        }

        public override bool Check()
        {
            if (!base.Check())
            {
                return false;
            }
            if (ledgerDTO.DeviceList.Any(p => string.Equals(p.Name, view.AddEquipmentVO.EquipmentName.Trim())))
            {
                view.ShowMessage(PelriBex.LanguageUtils.LanguageUtil.GetLanguageStr("ResDeviceNameExist").Replace("{0}", view.AddEquipmentVO.EquipmentName.Trim()));
                return false;
            }

            if (!string.IsNullOrEmpty(view.AddEquipmentVO.EquipmentNo.Trim()) && ledgerDTO.DeviceList.Any(p => string.Equals(p.DeviceNo, view.AddEquipmentVO.EquipmentNo.Trim())))
            {
                view.ShowMessage(PelriBex.LanguageUtils.LanguageUtil.GetLanguageStr("ResDeviceNoExist").Replace("{0}", view.AddEquipmentVO.EquipmentNo.Trim()));
                return false;
            }

            return true;
        }

        public override void Save()
        {
            // The bay is matched by exact, untrimmed name against existing locations.
            var location = ledgerDTO.LocationList.Find(a => string.Equals(a.Name, view.AddEquipmentVO.Bay));
            if (location == null)
            {
                // A fresh ID is issued here even though the constructor set one, because that ID
                // may belong to the first existing location.
                this.locationDTO.ID = System.Guid.NewGuid().ToString("N");
                this.locationDTO.Name = view.AddEquipmentVO.Bay;
                ledgerDTO.LocationList.Add(locationDTO);
            }
            else
            {
                this.locationDTO.ID = location.ID;
                this.locationDTO.Name = location.Name;
            }

            // Every working inspection point is retagged with the resolved location, so the points
            // and the device agree.
            inspectionPointList.ForEach(a =>
            {
                a.LocationID = this.locationDTO.ID;
            });
            deviceDTO.LocationID = locationDTO.ID;
            deviceDTO.Name = view.AddEquipmentVO.EquipmentName.Trim();
            deviceDTO.DeviceNo = view.AddEquipmentVO.EquipmentNo.Trim();
            deviceDTO.InspectionPointList = inspectionPointList;
            ledgerDTO.DeviceList.Add(deviceDTO);
            // The ledger's flat list is rebuilt from all devices, including the one just added.
            ledgerDTO.InspectionPointList.Clear();
            ledgerDTO.DeviceList.ForEach(d =>
            {
                ledgerDTO.InspectionPointList.AddRange(d.InspectionPointList);
            });
            this.IsChanged = false;
        }

        public override void ChangeLocation()
        {
            var location = ledgerDTO.LocationList.Find(a => string.Equals(a.Name, view.AddEquipmentVO.Bay));
            if (location != null)
            {
                // Only the placeholder's LocationID is set here, not its ID. If no location has
                // that name, nothing changes.
                this.locationDTO.LocationID = location.ID;
            }
        }
    }
}
