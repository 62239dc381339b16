/*
 * Key/value row of the Preference table. Its mapper makes the string Key the key, so Dommel finds
 * rows by Key rather than by an ID.
 */
using System;
using PelriBex.Navitir.Device.Base;

namespace PelriBex.NaviT.DataBase.Device.Model
{
    public class PreferenceModel : BaseModel
    {
        /// <summary>
        /// 'Key', 'CHAR(128)', 0, '', 1
        /// </summary>
        public String Key
        {
            get;
            set;
        }

        /// <summary>
        /// 'Val', 'CHAR(1024)', 0, '', 0
        /// </summary>
        public String Val
        {
            get;
            set;
        }
    }
}
