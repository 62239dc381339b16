/*
 * Describes one ledger test point: its IDs, the bay and device it belongs to, its part and phase,
 * system and user defect grades, template validity and state, and the IDs of related test points.
 * GetPointName and GetFullName build display names from these strings.
 */
using PelriBex.Navitir.Types;
using System;
using System.Collections.Generic;

namespace PelriBex.Navitir.Controller.VO.Ledger
{
    public class LedgerTestPointVO
    {
        /// <summary>
        /// 测试点ID
        /// </summary>
        public string TestPointID { get; set; }

        /// <summary>
        /// 测试点数据ID
        /// </summary>
        public string DataId { get; set; }

        /// <summary>
        /// 间隔
        /// </summary>
        public string BayName
        {
            get;
            set;
        }

        /// <summary>
        /// 设备编号
        /// </summary>
        public string DeviceNo
        {
            get;
            set;
        }

        /// <summary>
        /// 设备名称
        /// </summary>
        public string DeviceName
        {
            get;
            set;
        }

        /// <summary>
        /// 测试点名
        /// </summary>
        public string Name
        {
            get;
            set;
        }

        /// <summary>
        /// 测试点部位名
        /// </summary>
        public string Part
        {
            get;
            set;
        }

        /// <summary>
        /// 测试点相位名
        /// </summary>
        public string Phase
        {
            get;
            set;
        }

        public DefectType SystemDefect { get; set; }

        public DefectType UserDefect { get; set; }

        /// <summary>
        /// 是否有效
        /// </summary>
        public bool IsTemplateValid { get; set; }

        /// <summary>
        /// 关联的测试点ID
        /// </summary>
        public List<string> RelationIDList { get; set; }

        /// <summary>
        /// Joins phase and part with a hyphen, or gives the part alone when phase is null or empty:
        /// Phase "A" with Part "Joint" gives "A-Joint", Phase "" gives "Joint"; a null Part adds
        /// nothing.
        /// </summary>
        public string GetPointName()
        {
            return (String.IsNullOrEmpty(Phase) ? "" : (Phase + "-")) + Part;
        }

        /// <summary>
        /// Builds bay/device/point, for example "Bay1/Breaker/A-Joint"; a null bay or device name
        /// becomes an empty segment, as in "/Breaker/A-Joint".
        /// </summary>
        public string GetFullName()
        {
            return string.Format("{0}/{1}/{2}", BayName, DeviceName, GetPointName());
        }

        public TemplateState TemplateState
        {
            get;
            set;
        }
    }
}
