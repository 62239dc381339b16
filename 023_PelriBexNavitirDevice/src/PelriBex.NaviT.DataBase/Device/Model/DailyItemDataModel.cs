/*
 * Holds one row of the DailyItemData table as plain settable properties. DailyItemDataModelMapper
 * keys it by the string ID, and it carries IR and DC paths, a Measure string and text dates.
 */
using PelriBex.Navitir.Device.Base;
using System;

namespace PelriBex.NaviT.DataBase.Device.Model
{
    public class DailyItemDataModel : BaseModel
    {
        public String ID
        {
            get;
            set;
        }

        public String LedgerID
        {
            get;
            set;
        }

        public String LedgerItemID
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

        public String Measure
        {
            get;
            set;
        }

        public String Environment
        {
            get;
            set;
        }

        public String CreateDate
        {
            get;
            set;
        }

        public String UpdateDate
        {
            get;
            set;
        }

        /// <summary>
        /// Stored as a long, unlike the text dates above, so rows can be compared or ordered by it
        /// without parsing.
        /// </summary>
        public long UpdateTicks
        {
            get;
            set;
        }
       
    }
}
