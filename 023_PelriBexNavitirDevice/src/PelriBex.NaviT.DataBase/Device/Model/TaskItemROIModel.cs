/*
 * Holds a TaskItemROI row, keyed by the int ID through its mapper, with emissivity, temperature
 * bounds, separate system and user defect codes and texts, and an ItemDataId link. It has the same
 * fields as DailyItemROIModel but uses double where that class uses float.
 */
using System;
using PelriBex.Navitir.Device.Base;

namespace PelriBex.NaviT.DataBase.Device.Model
{
    public class TaskItemROIModel : BaseModel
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
        /// 'Name', 'CHAR(36)', 0, '', 0
        /// </summary>
        public string Name
        {
            get;
            set;
        }

        /// <summary>
        /// 'Emissivity', 'FLOAT', 0, '0', 0
        /// </summary>
        public double Emissivity
        {
            // Assigning this double to DailyItemROIModel's float field needs an explicit cast and
            // can lose precision; the same holds for both temperatures.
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
        /// 'MaxTemperature', 'FLOAT', 0, '0', 0
        /// </summary>
        public double MaxTemperature
        {
            get;
            set;
        }

        /// <summary>
        /// 'MinTemperature', 'FLOAT', 0, '0', 0
        /// </summary>
        public double MinTemperature
        {
            get;
            set;
        }

        /// <summary>
        /// System and user defect values sit in separate fields, so setting one pair leaves the
        /// other unchanged.
        /// </summary>
        public int SystemDefectType
        {
            get;
            set;
        }

        public String SystemDefectText
        {
            get;
            set;
        }

        public int UserDefectType
        {
            get;
            set;
        }

        public String UserDefectText
        {
            get;
            set;
        }


        public String ItemDataId
        {
            get;
            set;
        }
    }
}
