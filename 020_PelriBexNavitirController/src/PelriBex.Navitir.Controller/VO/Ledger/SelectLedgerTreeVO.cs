/*
 * Records what is selected in the ledger tree: the bay, device name and number, site ID and the
 * node's TreeNodeType. It has no logic; nothing here ties the type to which of the other fields
 * are filled.
 */
using PelriBex.Navitir.Controller.VO.Main;
using System;

namespace PelriBex.Navitir.Controller.VO.Ledger
{
    public class SelectLedgerTreeVO
    {
        /// <summary>
        /// 间隔
        /// </summary>
        public string Bay { get; set; }

        /// <summary>
        /// 设备名称
        /// </summary>
        public string DeviceName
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
        /// 站点ID
        /// </summary>
        public string SiteID
        {
            get;
            set;
        }

        /// <summary>
        /// 类型
        /// </summary>
        public TreeNodeType Type
        {
            get;
            set;
        }
    }
}
