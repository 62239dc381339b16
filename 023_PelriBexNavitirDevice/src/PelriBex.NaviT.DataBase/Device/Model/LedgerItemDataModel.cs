/*
 * Holds a LedgerItemData row, keyed by the string ID through its mapper, with stored IR, DC and
 * ORB paths, and derives file names from those paths. Each name getter passes its path through
 * PathUtil.FilterInvalidFileNameChars, and GetDatFileName builds on the ORB result.
 */
using PelriBex.Navitir.Device.Base;
using PelriBex.Utils;
using System;
using System.IO;

namespace PelriBex.NaviT.DataBase.Device.Model
{
    public class LedgerItemDataModel : BaseModel
    {
        /// <summary>
        /// 'ID', 'CHAR(36)', 0, '', 1
        /// </summary>
        public String ID
        {
            get;
            set;
        }

        public String IRPath
        {
            get;
            set;
        }

        public String DCPath
        {
            get;
            set;
        }

        public String ORBPath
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

        /// <summary>
        /// 'UpdateTicks', 'INTEGER(0, 0)', 0, '', 0
        /// </summary>
        public long UpdateTicks
        {
            get;
            set;
        }

        public int TemplateState
        {
            get;
            set;
        }
        /// <summary>
        /// Each getter reads its property at call time, so set the path before asking for its name.
        /// </summary>
        public string GetIRFileName()
        {
            return PathUtil.FilterInvalidFileNameChars(this.IRPath);
        }
        public string GetDCFileName()
        {
            return PathUtil.FilterInvalidFileNameChars(this.DCPath);
        }
        public string GetORBFileName()
        {
            return PathUtil.FilterInvalidFileNameChars(this.ORBPath);
        }
        /// <summary>
        /// Returns an empty string when the filtered ORB name is null or empty. Otherwise
        /// Path.GetFileNameWithoutExtension drops any directory and the extension, so a filtered
        /// name scan01.orb becomes scan01.dat.
        /// </summary>
        public string GetDatFileName()
        {
            string orbName = this.GetORBFileName();

            if(string.IsNullOrEmpty(orbName))
            {
                return "";
            }

           return Path.GetFileNameWithoutExtension(orbName) + ".dat";

        }


    }
}
