/*
 * Adds a device under a location the caller has already chosen. LoadData fills the location list
 * but locks it to that location. Check rejects duplicate device names. Save attaches the device
 * and its points to the ledger and rebuilds the ledger's flat point list.
 */
using PelriBex.NaviTiR.Event;
using PelriBex.EventBus;
using PelriBex.LanguageUtils;
using NORVAVAN.PdmIR.Application.Ledger.DTO;
using System.Linq;
using System.Collections.Generic;

namespace PelriBex.NaviTiR.Controller.Ledger
{
    public class DeviceAddByRegionController : DeviceAddBaseController
    {
        public DeviceAddByRegionController(LedgerDTO ledgerDTO, LocationDTO locationDTO, DeviceDTO deviceDTO) : base()
        {
            this.ledgerDTO = ledgerDTO;
            this.locationDTO = locationDTO;
            this.deviceDTO = deviceDTO;
            inspectionPointList = new List<InspectionPointDTO>();
        }

        public override bool Check()
        {
            if (!base.Check())
            {
                return false;
            }

            // Compares the trimmed entered name with existing names using exact, case-sensitive
            // equality. For example, " Pump1 " matches an existing "Pump1".
            if (ledgerDTO.DeviceList.Any(p => string.Equals(p.Name, vm.DeviceName?.Trim())))
            {
                vm.ShowMessage(LanguageUtil.GetLanguageStr("ResDeviceNameExist").Replace("{0}", vm.DeviceName?.Trim()));
                return false;
            }

            return true;
        }

        public override void LoadData()
        {
            vm.TitleName = LanguageUtil.GetLanguageStr("ResNewDevice");

            vm.LocationList = ledgerDTO.LocationList.Select(a => a.Name).ToList();
            vm.LocationEnabled = false;
            vm.LocationName = locationDTO.Name;

            RefreshPort();
        }

        public override void Save()
        {

            deviceDTO.LocationID = locationDTO.ID;
            deviceDTO.Name = vm.DeviceName?.Trim();
            deviceDTO.InspectionPointList = inspectionPointList;

            ledgerDTO.DeviceList.Add(deviceDTO);

            // The ledger-wide point list is rebuilt from every device, including the one just
            // added. This keeps it equal to the union of all device point lists without repeating
            // points from earlier saves.
            ledgerDTO.InspectionPointList.Clear();
            ledgerDTO.DeviceList.ForEach(d =>
            {
                ledgerDTO.InspectionPointList.AddRange(d.InspectionPointList);
            });

            IsChanged = false;
            vm.Success();
        }
    }
}
