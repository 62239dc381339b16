using PelriBex.Navitir.Device.Base;
using System;

namespace PelriBex.NaviT.DataBase.Device.Model
{
    /// <summary>
    /// Row of the LedgerItem table keyed by ID. In each summary the last value is 1 only on the key
    /// column. CHAR(36) is the length of a Guid in its hyphenated text form.
    /// </summary>
    public class LedgerItemModel : BaseModel
    {
        /// <summary>
        /// 'ID', 'CHAR(36)', 0, '', 1
        /// </summary>
        public String ID
        {
            get;
            set;
        }

        /// <summary>
        /// 'ledgerID', 'CHAR(36)', 0, '', 0
        /// </summary>
        public String ledgerID
        {
            get;
            set;
        }

        /// <summary>
        /// 'ParentID', 'CHAR(36)', 0, '', 0
        /// </summary>
        public String ParentID
        {
            get;
            set;
        }

        /// <summary>
        /// 'RelationID', 'CHAR(36)', 0, '', 0
        /// </summary>
        public String RelationID
        {
            get;
            set;
        }

        /// <summary>
        /// 'Phase', 'CHAR(12)', 0, '', 0
        /// </summary>
        public String Phase
        {
            get;
            set;
        }

        /// <summary>
        /// 'Part', 'CHAR(30)', 0, '', 0
        /// </summary>
        public String Part
        {
            get;
            set;
        }

        /// <summary>
        /// 'VoltageGrade', 'CHAR(36)', 0, '', 0
        /// </summary>
        public String VoltageGrade
        {
            get;
            set;
        }

        /// <summary>
        /// 'Equipment', 'CHAR(36)', 0, '', 0
        /// </summary>
        public String Equipment
        {
            get;
            set;
        }

        /// <summary>
        /// 'EquipmentVoltageGrade', 'CHAR(36)', 0, '', 0
        /// </summary>
        public String EquipmentVoltageGrade
        {
            get;
            set;
        }

        /// <summary>
        /// 'EquipmentNo', 'CHAR(36)', 0, '', 0
        /// </summary>
        public String EquipmentNo
        {
            get;
            set;
        }

        /// <summary>
        /// 'EquipmentType', 'CHAR(36)', 0, '', 0
        /// </summary>
        public String EquipmentType
        {
            get;
            set;
        }

        /// <summary>
        /// 'EquipmentModel', 'CHAR(36)', 0, '', 0
        /// </summary>
        public String EquipmentModel
        {
            get;
            set;
        }

        /// <summary>
        /// 'EquipmentProducer', 'CHAR(36)', 0, '', 0
        /// </summary>
        public String EquipmentProducer
        {
            get;
            set;
        }

        /// <summary>
        /// 'Bay', 'CHAR(36)', 0, '', 0
        /// </summary>
        public String Bay
        {
            get;
            set;
        }

        /// <summary>
        /// 'BayVoltageGrade', 'CHAR(36)', 0, '', 0
        /// </summary>
        public String BayVoltageGrade
        {
            get;
            set;
        }

        /// <summary>
        /// 'SortNumber', 'CHAR(36)', 0, '', 0
        /// </summary>
        public String SortNumber
        {
            get;
            set;
        }

        /// <summary>
        /// 'CreateDate', 'CHAR(29)', 0, '', 0
        /// </summary>
        public String CreateDate
        {
            get;
            set;
        }

        /// <summary>
        /// 'UpdateDate', 'CHAR(29)', 0, '', 0
        /// </summary>
        public String UpdateDate
        {
            get;
            set;
        }
    }
}
