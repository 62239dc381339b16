/*
 * Rolls up the per-point counts for one ledger: each Get method sums the matching
 * PointInspectionData method across pointInspectionDatas. The list must be set before any call, as
 * QueryLedgerInspectionService does. An empty list gives 0 for every count.
 */
using System.Collections.Generic;
using System.Linq;

namespace NORVAVAN.PdmIR.Domain.Statistics.Entity
{
    public class LedgerInspectionData
    {
        public string LedgerId { get; set; }
        public List<PointInspectionData> pointInspectionDatas { get; set; }

        public int GetEmergencyCount()
        {
            return pointInspectionDatas.Sum(item => item.GetEmergencyCount());
        }

        public int GetCriticalCount()
        {
            return pointInspectionDatas.Sum(item => item.GetCriticalCount());
        }

        public int GetGeneralCount()
        {
            return pointInspectionDatas.Sum(item => item.GetGeneralCount());
        }

        public int GetAttentionCount()
        {
            return pointInspectionDatas.Sum(item => item.GetAttentionCount());
        }

        public int GetNormalCount()
        {
            return pointInspectionDatas.Sum(item => item.GetNormalCount());
        }

        /// <summary>
        /// Sums each point's count of items whose result is not Unknown.
        /// </summary>
        public int GetTotalCount()
        {
            return pointInspectionDatas.Sum(item => item.GetTotalCount());
        }
    }
}
