/*
 * Stores new test points for a device opened from its details. New points go into both the
 * device's list and the ledger's list, but the duplicate checks look only at the device's list.
 */
using PelriBex.Navitir.Controller.VO.Ledger;
using NORVAVAN.PdmIR.Application.Ledger.DTO;
using System;

namespace PelriBex.Navitir.Controller.Ledger {
    /// <summary>
    /// 从设备详情添加测试点
    /// </summary>
    public class TestPointAddByDetailController : TestPointAddBaseController {

        LedgerDTO ledgerDTO = null;
        DeviceDTO deviceDTO = null;
        
        public TestPointAddByDetailController(LedgerDTO ledgerDTO, DeviceDTO deviceDTO) {
            this.ledgerDTO = ledgerDTO;
            this.deviceDTO = deviceDTO;
        }

        public override bool IsInspectionPointExist {
            get {
                // Compares the view's untrimmed Part and Phase with ordinal string equality, so a
                // null phase matches a stored null phase.
                InspectionPointDTO findTarget = deviceDTO.InspectionPointList.Find(a=>string.Equals(a.Part, view.AddTestPoint.Part)&&string.Equals(a.Phase, view.AddTestPoint.Phase));
                if (findTarget==null) {
                    return false;
                } else {
                    return true;
                }               
            }
        }

        public override void AddTemplatePort(string phase, string part) {
            if(!deviceDTO.InspectionPointList.Exists(a=>string.Equals(a.Phase, phase)&&string.Equals(a.Part, part))) {
                InspectionPointDTO inspectionPointDTO = new InspectionPointDTO();
                // Each new point gets a fresh GUID in "N" form (32 hex digits, no hyphens) and
                // takes the device's LocationID and ID.
                inspectionPointDTO.ID = Guid.NewGuid().ToString("N");
                inspectionPointDTO.LocationID = deviceDTO.LocationID;
                inspectionPointDTO.DeviceID = deviceDTO.ID;
                inspectionPointDTO.Part = part;
                inspectionPointDTO.Phase = phase;

                deviceDTO.InspectionPointList.Add(inspectionPointDTO);
                // The same instance goes into both lists, so later edits to the point show in
                // each.
                ledgerDTO.InspectionPointList.Add(inspectionPointDTO);
            }
        }

    }
}
