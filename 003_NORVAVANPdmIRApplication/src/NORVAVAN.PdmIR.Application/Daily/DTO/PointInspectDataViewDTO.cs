using PelriBex.Navitir.Types;
using NORVAVAN.PdmIR.Application.Task.DTO;
using System.Collections.Generic;

namespace NORVAVAN.PdmIR.Application.Daily.DTO
{
    /// <summary>
    /// Point Inspect Data View which contains of a target inspect data at a point.
    /// </summary>
    public class PointInspectDataViewDTO
    {
        /// <summary>
        ///Point ID
        /// </summary>
        public string PointID { get; set; }

        /// <summary>
        /// Emergency Defect Quantity.
        /// </summary>
        public int EmergencyDefectCount
        {
            // Recomputed on each read. Each inspect record is counted once, under its own
            // DefectResult.
            get
            {
                return InspectDataList.FindAll(a => a.DefectResult == DefectType.Emergency).Count;
            }
        }

        /// <summary>
        /// Critical Defect Quantity.
        /// </summary>
        public int CriticalDefectCount
        {
            get
            {
                return InspectDataList.FindAll(a => a.DefectResult == DefectType.Critical).Count;
            }
        }

        /// <summary>
        /// General Defect Quantity.
        /// </summary>
        public int GeneralDefectCount
        {
            get
            {
                return InspectDataList.FindAll(a => a.DefectResult == DefectType.General).Count;
            }
        }

        /// <summary>
        /// AttentitionCount
        /// </summary>
        public int AttentitionCount
        {
            get
            {
                return InspectDataList.FindAll(a => a.DefectResult == DefectType.Attention).Count;
            }
        }

        /// <summary>
        /// OK Quantity.
        /// </summary>
        public int NormalCount
        {
            get
            {
                return InspectDataList.FindAll(a => a.DefectResult == DefectType.OK).Count;
            }
        }

        /// <summary>
        /// Total Quantity
        /// </summary>
        public int TotalCount
        {
            get
            {
                // Counts every record, including Unknown ones. It can therefore exceed the sum of
                // the five counts above, unlike PointDailyViewDTO.
                return InspectDataList.Count;
            }
        }

        /// <summary>
        /// Target inspect data view list. One view means one target item, it contains inspect data list.
        /// </summary>
        public List<TargetInspectDataViewDTO> TargetInspectDataViewList { get; set; }

        /// <summary>
        /// Inspect Data List.
        /// </summary>
        public List<InspectDataDTO> InspectDataList { get; set; }

        /// <summary>
        /// Lists start empty so the counts return 0. Setting a list to null makes these getters
        /// throw.
        /// </summary>
        public PointInspectDataViewDTO()
        {
            TargetInspectDataViewList = new List<TargetInspectDataViewDTO>();
            InspectDataList = new List<InspectDataDTO>();
        }
    }


    /// <summary>
    /// Point Daily View
    /// </summary>
    public class PointDailyViewDTO
    {
        /// <summary>
        /// Point ID.
        /// </summary>
        public string PointID { get; set; }

        /// <summary>
        /// Emergency Defect Quantity.
        /// </summary>
        public int EmergencyDefectCount { set; get; }

        /// <summary>
        /// Critical Defect Quantity.
        /// </summary>
        public int CriticalDefectCount { get; set; }

        /// <summary>
        /// General Defect Quantity.
        /// </summary>
        public int GeneralDefectCount { get; set; }

        /// <summary>
        /// Attention Defect Quantity.
        /// </summary>
        public int AttentionDefectCount { get; set; }

        /// <summary>
        /// OK Quantity.
        /// </summary>
        public int NormalCount { get; set; }

        /// <summary>
        /// Total Quantity
        /// </summary>
        public int TotalCount
        {
            get
            {
                // This is the sum of the five stored counts, not a record count. Example: 1 + 0 +
                // 2 + 0 + 5 = 8.
                return EmergencyDefectCount + CriticalDefectCount + GeneralDefectCount
                    + AttentionDefectCount + NormalCount;
            }
        }
    }

    /// <summary>
    /// Per-target view. Counts group the target records by each record's DefectResult.
    /// </summary>
    public class TargetInspectDataViewDTO
    {
        /// <summary>
        /// Emergency Defect Quantity.
        /// </summary>
        public int EmergencyDefectCount
        {
            get
            {
                return TargetInspectDataList.FindAll(a => a.DefectResult == DefectType.Emergency).Count;
            }
        }

        /// <summary>
        /// Critical Defect Quantity.
        /// </summary>
        public int CriticalDefectCount
        {
            get
            {
                return TargetInspectDataList.FindAll(a => a.DefectResult == DefectType.Critical).Count;
            }
        }

        /// <summary>
        /// General Defect Quantity.
        /// </summary>
        public int GeneralDefectCount
        {
            get
            {
                return TargetInspectDataList.FindAll(a => a.DefectResult == DefectType.General).Count;
            }
        }

        /// <summary>
        /// Attention Count
        /// </summary>
        public int AttentitionCount
        {
            get
            {
                return TargetInspectDataList.FindAll(a => a.DefectResult == DefectType.Attention).Count;
            }
        }

        /// <summary>
        /// OK Quantity.
        /// </summary>
        public int NormalCount
        {
            get
            {
                return TargetInspectDataList.FindAll(a => a.DefectResult == DefectType.OK).Count;
            }
        }

        /// <summary>
        /// Total Quantity
        /// </summary>
        public int TotalCount
        {
            get
            {
                // Includes every record, so it can exceed the sum of the five counts above.
                return TargetInspectDataList.Count;
            }
        }

        /// <summary>
        /// Target ID
        /// </summary>
        public string TargetID { get; set; }


        /// <summary>
        ///  Target Name
        /// </summary>
        public string TargetName { get; set; }


        /// <summary>
        /// Is Template Deleted.
        /// </summary>
        public bool IsDeleted { get; set; }

        /// <summary>
        /// Target Data List. It means all of target datas belong to this target item.
        /// </summary>
        public List<TargetInspectDataDTO> TargetInspectDataList { get; set; }

        /// <summary>
        /// Starts empty so the counts return 0 before records are added.
        /// </summary>
        public TargetInspectDataViewDTO()
        {
            TargetInspectDataList = new List<TargetInspectDataDTO>();
        }
    }
}
