/*
 * Stores new test points in a plain list of inspection points supplied by the caller. Both the
 * duplicate checks and the additions use that list, and the device is read only for its ID and
 * LocationID. Because the list is the caller's own instance, new points are visible to the caller
 * as soon as Save returns.
 */
using PelriBex.Navitir.Controller.VO.Ledger;
using NORVAVAN.PdmIR.Application.Ledger.DTO;
using System;
using System.Collections.Generic;

namespace PelriBex.Navitir.Controller.Ledger {
    /// <summary>
    /// 添加测试点
    /// </summary>
    public class TestPointAddController : TestPointAddBaseController {

        List<InspectionPointDTO> inspectionPointList = null;
        DeviceDTO deviceDTO = null;
 
        public TestPointAddController(List<InspectionPointDTO> inspectionPointList, DeviceDTO deviceDTO) {
            this.inspectionPointList = inspectionPointList;
            this.deviceDTO = deviceDTO;
        }

        public override bool IsInspectionPointExist {
            get {
                InspectionPointDTO findTarget = inspectionPointList.Find(a => string.Equals(a.Part, view.AddTestPoint.Part) && string.Equals(a.Phase, view.AddTestPoint.Phase));
                if (findTarget == null) {
                    return false;
                } else {
                    return true;
                }
            }
        }

        public override void AddTemplatePort(string phase, string part) {
            // Skips a phase/part pair that is already present, using ordinal comparison. The new
            // point goes only into this list, not into the device's own list.
            if (!inspectionPointList.Exists(a => string.Equals(a.Part, part) && string.Equals(a.Phase, phase))) {
                InspectionPointDTO inspectionPointDTO = new InspectionPointDTO();
                inspectionPointDTO.ID = Guid.NewGuid().ToString("N");
                inspectionPointDTO.LocationID = deviceDTO.LocationID;
                inspectionPointDTO.DeviceID = deviceDTO.ID;
                inspectionPointDTO.Part = part;
                inspectionPointDTO.Phase = phase;

                inspectionPointList.Add(inspectionPointDTO);
            }
        }
    }
}
