using System;
using PelriBex.Navitir.Device.Base;

namespace PelriBex.NaviT.DataBase.Device.Model
{
    /// <summary>
    /// Row of the Ledger table keyed by ID. Province, City and Unit allow 128 characters, Site and
    /// VoltageGrade 36. Nothing here shortens a longer string, so lengths are left to the code that
    /// writes the row. Province, City and Unit also appear in TaskModel as separate properties.
    /// </summary>
    public class LedgerModel : BaseModel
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
        /// 'RelationID', 'CHAR(36)', 0, '', 0
        /// </summary>
        public String RelationID
        {
            get;
            set;
        }

        /// <summary>
        /// 'Site', 'CHAR(36)', 0, '', 0
        /// </summary>
        public String Site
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
        /// 'Province', 'CHAR(128)', 0, '', 0
        /// </summary>
        public String Province
        {
            get;
            set;
        }

        /// <summary>
        /// 'City', 'CHAR(128)', 0, '', 0
        /// </summary>
        public String City
        {
            get;
            set;
        }

        /// <summary>
        /// 'Unit', 'CHAR(128)', 0, '', 0
        /// </summary>
        public String Unit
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
