using System;
using PelriBex.Navitir.Device.Base;

namespace PelriBex.NaviT.DataBase.Device.Model
{
    /// <summary>
    /// Row of the Rule table keyed by integer ID. Members are lower-case and only ID is mapped
    /// explicitly, so columns take those exact names. Per the summaries, level and enable default
    /// to 0.
    /// </summary>
    public class RuleModel : BaseModel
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
        /// 'rule', 'CHAR(128)', 1, '', 0
        /// </summary>
        public String rule
        {
            get;
            set;
        }

        /// <summary>
        /// 'level', 'INT', 1, '0', 0
        /// </summary>
        public int level
        {
            get;
            set;
        }

        /// <summary>
        /// 'enable', 'INT', 1, '0', 0
        /// </summary>
        public int enable
        {
            get;
            set;
        }

        /// <summary>
        /// 'description', 'CHAR(128)', 0, '', 0
        /// </summary>
        public String description
        {
            get;
            set;
        }

        /// <summary>
        /// 'itemROIId', 'CHAR(36)', 0, '', 0
        /// </summary>
        public String itemROIId
        {
            get;
            set;
        }
    }
}
