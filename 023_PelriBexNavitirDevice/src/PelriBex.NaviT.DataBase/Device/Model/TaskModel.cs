using System;
using PelriBex.Navitir.Device.Base;

namespace PelriBex.NaviT.DataBase.Device.Model
{
    /// <summary>
    /// Row of the Task table keyed by ID. Province, City and Unit repeat the LedgerModel columns
    /// with the same 128-character limit. They are held as separate properties, not as a reference
    /// to a ledger. Environment is CHAR(36) here.
    /// </summary>
    public class TaskModel : BaseModel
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
        /// 'LedgerID', 'CHAR(36)', 0, '', 0
        /// </summary>
        public String LedgerID
        {
            get;
            set;
        }

        /// <summary>
        /// 'Name', 'CHAR(128)', 0, '', 0
        /// </summary>
        public String Name
        {
            get;
            set;
        }

        /// <summary>
        /// 'UserName', 'CHAR(128)', 0, '', 0
        /// </summary>
        public String UserName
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
        /// 'Environment', 'CHAR(36)', 0, '', 0
        /// </summary>
        public String Environment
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
