/*
 * Edit mode for an existing device: it copies the device's inspection points into a separate list,
 * loads names into the form, and adds a name-uniqueness rule on top of the base checks. Save
 * writes the list and names back and rebuilds the ledger's flat point list from every device.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NORVAVAN.PdmIR.Application.Ledger;
using PelriBex.LanguageUtils;
using NORVAVAN.PdmIR.Application.Ledger.DTO;

namespace PelriBex.NaviTiR.Controller.Ledger
{
    public class DeviceEditController : DeviceAddBaseController
    {
        public DeviceEditController(LedgerDTO ledgerDTO, DeviceDTO deviceDTO)
        {
            this.ledgerDTO = ledgerDTO;
            this.deviceDTO = deviceDTO;
            // A new list, so adds, deletes and moves change the device only when Save assigns the
            // list back.
            inspectionPointList = new List<InspectionPointDTO>();
            inspectionPointList.AddRange(deviceDTO.InspectionPointList);
            locationDTO = ledgerDTO.LocationList.Find(a => string.Equals(a.ID, deviceDTO.LocationID));
        }

        public override void LoadData()
        {
            this.vm.TitleName = LanguageUtil.GetLanguageStr("ResEditDevice");
            //不允许修改部位
            this.vm.LocationEnabled = false;

            this.vm.LocationList = new List<string>();
            foreach (var location in this.ledgerDTO.LocationList)
            {
                this.vm.LocationList.Add(location.Name);
            }
            this.vm.DeviceName = this.deviceDTO.Name;
            this.vm.LocationName = this.locationDTO.Name;
            this.RefreshPort();
        }

        public override bool Check()
        {
            if (!base.Check())
            {
                return false;
            }

            // Uniqueness is checked only when the trimmed name differs from the stored one, so
            // keeping the current name never clashes with the device itself.
            if (!string.Equals(deviceDTO.Name, vm.DeviceName.Trim()) && ledgerDTO.DeviceList.Any(p => p.Name == vm.DeviceName.Trim()))
            {
                vm.ShowMessage(LanguageUtil.GetLanguageStr("ResDeviceNameExist").Replace("{0}", vm.DeviceName.Trim()));
                return false;
            }

            return true;
        }

        public override void Save()
        {
            #region 设备

            this.deviceDTO.InspectionPointList = inspectionPointList;
            this.deviceDTO.Name = this.vm.DeviceName.Trim();

            #endregion

            #region 部位

            this.locationDTO.Name = vm.LocationName;
            #endregion
            
            // The ledger keeps its own flat list of all points. Clearing it and refilling it from
            // each device's list keeps it matching the device lists after this device's points
            // have changed.
            this.ledgerDTO.InspectionPointList.Clear();

            ledgerDTO.DeviceList.ForEach(d =>
            {
                ledgerDTO.InspectionPointList.AddRange(d.InspectionPointList);
            });

            // Clearing the flag stops CancelClose from prompting again.
            this.IsChanged = false;
            vm.Success();
        }
    }
}
