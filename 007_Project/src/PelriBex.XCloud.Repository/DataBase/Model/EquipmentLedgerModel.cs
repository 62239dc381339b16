/*
 * Row of PM_EquipmentLedger keyed by the string UUID; the integer ID and ParentID are ordinary
 * columns outside the key. EquipmentSiteUUID ties each entry to a site, Type takes its values from
 * EquipmentLedgerItemType, and IsEnabled is an Int32 column rather than a Boolean.
 */
using PelriBex.Navitir.Types;
using PelriBex.XCloud.Repository.Base;
using System;

namespace PelriBex.XCloud.Repository.DataBase.Model
{
    public class EquipmentLedgerModel : BaseModel
    {
        public String EquipmentSiteUUID { get; set; }

        public Int32 ID { get; set; }

        public Int32 ParentID { get; set; }

        public String UUID { get; set; }

        public EquipmentLedgerItemType Type { get; set; }

        public String BayVoltageLevel { get; set; }

        public String Bay { get; set; }

        public String EquipmentVoltageLevel { get; set; }

        public String Equipment { get; set; }

        public String Phase { get; set; }

        public String Part { get; set; }

        public String EquipmentNo { get; set; }

        public String EquipmentType { get; set; }

        public String EquipmentModel { get; set; }

        public String Producer { get; set; }

        public String OrderID { get; set; }

        public String UserName { get; set; }

        public String ModifiedDate { get; set; }

        public String DatPath { get; set; }

        public String CID { get; set; }

        public Int32 IsEnabled { get; set; }

        public Int64 UpdateTicks { get; set; }

        /// <summary>
        /// Both voltage level fields start at LedgerConstant.DEFAULT_VOLTAGE_LEVEL, so a newly
        /// built entry has them even if the caller never sets them; column values assigned after
        /// construction replace these defaults.
        /// </summary>
        public EquipmentLedgerModel()
        {
            this.BayVoltageLevel = LedgerConstant.DEFAULT_VOLTAGE_LEVEL;
            this.EquipmentVoltageLevel = LedgerConstant.DEFAULT_VOLTAGE_LEVEL;
        }
    }
}
