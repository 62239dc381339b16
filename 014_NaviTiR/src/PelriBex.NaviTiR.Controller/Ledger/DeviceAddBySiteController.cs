/*
 * Adds a device to a ledger when the user picks or types the location. The constructor gives the
 * draft location an ID so the device is linked before saving: the first existing location's ID, or
 * a new one when the ledger has none. Save resolves the typed location name, creating a location
 * if no name matches. It then relinks the device and its points to that location, appends the
 * device and rebuilds the ledger's point list. Check rejects device names already in use.
 */
using PelriBex.NaviTiR.Event;
using PelriBex.EventBus;
using PelriBex.LanguageUtils;
using NORVAVAN.PdmIR.Application.Ledger.DTO;
using System;
using System.Linq;
using System.Collections.Generic;

namespace PelriBex.NaviTiR.Controller.Ledger
{
    public class DeviceAddBySiteController : DeviceAddBaseController
    {
        public DeviceAddBySiteController(LedgerDTO ledgerDTO, DeviceDTO deviceDTO) : base()
        {
            this.ledgerDTO = ledgerDTO;
            locationDTO = new LocationDTO
            {
                LedgerID = ledgerDTO.ID
            };

            // With an empty LocationList, a new GUID in format "N" (32 hex digits, no hyphens)
            // becomes the ID. Save sets the final ID either way.
            if (ledgerDTO.LocationList.Count > 0)
            {
                locationDTO.ID = ledgerDTO.LocationList[0].ID;
            }
            else
            {
                locationDTO.ID = Guid.NewGuid().ToString("N");
            }

            deviceDTO.LocationID = locationDTO.ID;
            this.deviceDTO = deviceDTO;

            inspectionPointList = new List<InspectionPointDTO>();
        }

        public override void LoadData()
        {
            vm.TitleName = LanguageUtil.GetLanguageStr("ResNewDevice");

            vm.LocationList = ledgerDTO.LocationList.Select(a => a.Name).ToList();
            vm.LocationEnabled = true;
            vm.LocationName = "";

            RefreshPort();
        }

        public override bool Check()
        {
            if (!base.Check())
            {
                return false;
            }

            if (ledgerDTO.DeviceList.Any(p => p.Name == vm.DeviceName?.Trim()))
            {
                vm.ShowMessage(LanguageUtil.GetLanguageStr("ResDeviceNameExist").Replace("{0}", vm.DeviceName?.Trim()));
                return false;
            }

            return true;
        }

        public override void Save()
        {
            // An exact, case-sensitive name match reuses that location's ID and name. Any
            // unmatched text, including the empty default from LoadData, creates a new location
            // with a fresh ID and adds it to the ledger.
            var location = ledgerDTO.LocationList.Find(a => string.Equals(a.Name, vm.LocationName));
            if (location == null)
            {
                locationDTO.ID = Guid.NewGuid().ToString("N");
                locationDTO.Name = vm.LocationName;
                ledgerDTO.LocationList.Add(locationDTO);
            }
            else
            {
                locationDTO.ID = location.ID;
                locationDTO.Name = location.Name;
            }

            //检测点关联部位id
            inspectionPointList.ForEach(a => { a.LocationID = locationDTO.ID; });

            deviceDTO.LocationID = locationDTO.ID;
            deviceDTO.Name = vm.DeviceName.Trim();
            deviceDTO.InspectionPointList = inspectionPointList;

            // The device is appended before the rebuild below so that its points are included in
            // the ledger's point list.
            ledgerDTO.DeviceList.Add(deviceDTO);

            ledgerDTO.InspectionPointList.Clear();
            ledgerDTO.DeviceList.ForEach(d =>
            {
                ledgerDTO.InspectionPointList.AddRange(d.InspectionPointList);
            });

            IsChanged = false;
            vm.Success();
        }

        /// <summary>
        /// Records only the matched location's ID, in locationDTO.LocationID. An unmatched name
        /// leaves it unchanged, and Save still resolves the location from the name.
        /// </summary>
        public override void ChangeLocation()
        {
            var location = ledgerDTO.LocationList.Find(a => string.Equals(a.Name, vm.LocationName));
            if (location != null)
            {
                locationDTO.LocationID = location.ID;
            }
        }
    }
}
