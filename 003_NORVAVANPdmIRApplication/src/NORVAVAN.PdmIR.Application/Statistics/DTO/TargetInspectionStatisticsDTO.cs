/*
 * Groups one target's inspection records and derives its severity counts from them on every read,
 * so the counts always follow the current TargetInspectionDataList. That list must be set before
 * any count is read.
 */
using PelriBex.Navitir.Types;
using NORVAVAN.PdmIR.Application.Task.DTO;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NORVAVAN.PdmIR.Application.Statistics.DTO
{
    public class TargetInspectionStatisticsDTO
    {
        public string TargetID { get; set; }
        public string TargetName { get; set; }
        public bool IsDeleted { get; set; }
        public int EmergencyDefectCount { get { return TargetInspectionDataList.Count(p => p.DefectResult == DefectType.Emergency); } }
        public int CriticalDefectCounts { get { return TargetInspectionDataList.Count(p => p.DefectResult == DefectType.Critical); } }
        public int GeneralDefectCount { get { return TargetInspectionDataList.Count(p => p.DefectResult == DefectType.General); } }
        public int AttentionCount { get { return TargetInspectionDataList.Count(p => p.DefectResult == DefectType.Attention); } }
        public int NormalCount { get { return TargetInspectionDataList.Count(p => p.DefectResult == DefectType.OK); } }
        /// <summary>
        /// Counts every record whose result is not Unknown, so records with results OK, Critical
        /// and Unknown give a TotalCount of 2.
        /// </summary>
        public int TotalCount { get { return TargetInspectionDataList.Count(p => p.DefectResult != DefectType.Unknown); } }
        public List<TargetInspectDataDTO> TargetInspectionDataList { get; set; }
    }
}
