/*
 * Holds a ledger read from a device beside the local ledger, with the inspection points split into
 * those already present locally and those that are not. The constructor gives every property an
 * empty ledger or list, so a new instance has no null properties.
 */
using System.Collections.Generic;

namespace NORVAVAN.PdmIR.Application.Ledger.DTO
{
    /// <summary>
    /// 点位info
    /// </summary>
    public class InspectionPointInfoDTO
    {
        /// <summary>
        /// 构造InspectionPointInfo
        /// </summary>
        public InspectionPointInfoDTO()
        {
            // Starting with empty objects lets callers add to either list right after construction
            // without a null check.
            DeviceLedger = new LedgerDTO();
            this.LocalLedger = new LedgerDTO();
            this.LocalExistInspectionPointList = new List<InspectionPointDTO>();
            this.NewInspectionPointList = new List<InspectionPointDTO>();
        }
        /// <summary>
        /// 设备台账
        /// </summary>
        public LedgerDTO DeviceLedger { get; set; }

        /// <summary>
        /// 本地台账
        /// </summary>
        public LedgerDTO LocalLedger { get; set; }

        /// <summary>
        /// 本地存在的点位
        /// </summary>
        public List<InspectionPointDTO> LocalExistInspectionPointList { get; set; }

        /// <summary>
        /// 本地不存在的点位
        /// </summary>
        public List<InspectionPointDTO> NewInspectionPointList { get; set; }
    }
}
