/*
 * Holds a TaskItem row, keyed by the string ID through its mapper, that ties a TaskID to a
 * LedgerItemID. It keeps the captured IR and DC paths, a Measure string, an Environment string and
 * text dates. Its two name getters run the stored paths through
 * PathUtil.FilterInvalidFileNameChars, the same filtering LedgerItemDataModel applies, so both
 * models derive names by one rule.
 */
using PelriBex.Navitir.Device.Base;
using PelriBex.Utils;
using System;

namespace PelriBex.NaviT.DataBase.Device.Model
{
    public class TaskItemModel : BaseModel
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
        /// 'LedgerItemID', 'CHAR(36)', 0, '', 0
        /// </summary>
        public String LedgerItemID
        {
            get;
            set;
        }

        /// <summary>
        /// 'TaskID', 'CHAR(36)', 0, '', 0
        /// </summary>
        public String TaskID
        {
            get;
            set;
        }

        /// <summary>
        /// 'IRPath', 'CHAR(128)', 0, '', 0
        /// </summary>
        public String IRPath
        {
            get;
            set;
        }

        /// <summary>
        /// 'DCPath', 'CHAR(128)', 0, '', 0
        /// </summary>
        public String DCPath
        {
            get;
            set;
        }

        /// <summary>
        /// 'Measure', 'CHAR(128)', 0, '', 0
        /// </summary>
        public String Measure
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

        public String Environment
        {
            get;
            set;
        }

        /// <summary>
        /// Reads IRPath at call time, so the name reflects whatever path is set when called;
        /// GetDCFileName does the same with DCPath.
        /// </summary>
        public string GetIRFileName()
        {
            return PathUtil.FilterInvalidFileNameChars(this.IRPath);
        }
        public string GetDCFileName()
        {
            return PathUtil.FilterInvalidFileNameChars(this.DCPath);
        }
    }
}
