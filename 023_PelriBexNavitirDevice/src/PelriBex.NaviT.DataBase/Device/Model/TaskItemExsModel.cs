using System;
using PelriBex.Navitir.Device.Base;

namespace PelriBex.NaviT.DataBase.Device.Model
{
    /// <summary>
    /// Row of the TaskItemExs table keyed by integer ID. ItemID is not the key, so nothing here
    /// stops several rows sharing one ItemID.
    /// </summary>
    public class TaskItemExsModel : BaseModel
    {
        /// <summary>
        /// 'ID', 'INT', 0, '', 1
        /// </summary>
        public int ID
        {
            get;
            set;
        }

        /// <summary>
        /// 'ItemID', 'CHAR(36)', 0, '', 0
        /// </summary>
        public String ItemID
        {
            get;
            set;
        }

        /// <summary>
        /// 'DCPath', 'CHAR(128)', 1, '', 0
        /// </summary>
        public String DCPath
        {
            get;
            set;
        }

        /// <summary>
        /// 'IRPath', 'CHAR(128)', 1, '', 0
        /// </summary>
        public String IRPath
        {
            get;
            set;
        }

        /// <summary>
        /// 'ShootDate', 'CHAR(29)', 1, '', 0
        /// </summary>
        public String ShootDate
        {
            get;
            set;
        }
    }
}
