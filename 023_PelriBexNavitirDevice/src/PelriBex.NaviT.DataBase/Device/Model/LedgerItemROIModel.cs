/*
 * Holds a LedgerItemROI row, keyed by the string ID through its mapper. Alongside it sit a
 * separate int RoiID, a rectangle in X, Y, Width and Height, an ItemDataId link and an int
 * IsDeleted column.
 */
using System;
using PelriBex.Navitir.Device.Base;

namespace PelriBex.NaviT.DataBase.Device.Model
{
    public class LedgerItemROIModel : BaseModel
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
        /// 'RoiID', 'INT', 0, '0', 0
        /// </summary>
        public int RoiID
        {
            get;
            set;
        }

        /// <summary>
        /// 'Name', 'CHAR(36)', 0, '', 0
        /// </summary>
        public String Name
        {
            get;
            set;
        }

        /// <summary>
        /// 'Emissivity', 'CHAR(36)', 0, '', 0
        /// </summary>
        public String Emissivity
        {
            // Emissivity is text in this model, unlike the numeric Emissivity of the daily and
            // task ROI models, so copying it across needs parsing.
            get;
            set;
        }

        /// <summary>
        /// 'Independent', 'INT', 0, '0', 0
        /// </summary>
        public int Independent
        {
            get;
            set;
        }

        /// <summary>
        /// Position and size are longs; neither DailyItemROIModel nor TaskItemROIModel carries
        /// them.
        /// </summary>
        public long X
        {
            get;
            set;
        }

        public long Y
        {
            get;
            set;
        }

        public long Width
        {
            get;
            set;
        }

        public long Height
        {
            get;
            set;
        }

        public string ItemDataId
        {
            get;
            set;
        }
        public int IsDeleted
        {
            get;
            set;
        }
    }
}
