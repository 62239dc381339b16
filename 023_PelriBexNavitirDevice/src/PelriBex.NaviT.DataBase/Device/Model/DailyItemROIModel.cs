/*
 * Holds one row of the DailyItemROI table, keyed by the int ID through its mapper. It carries
 * emissivity, temperature bounds, system and user defect codes and texts, and a string ItemDataId.
 */
using PelriBex.Navitir.Device.Base;
using System;

namespace PelriBex.NaviT.DataBase.Device.Model
{
    public class DailyItemROIModel : BaseModel
    {
        public int ID
        {
            get;
            set;
        }

        public String Name
        {
            get;
            set;
        }

        /// <summary>
        /// A float here, while LedgerItemROIModel keeps Emissivity as a string and TaskItemROIModel
        /// as a double, so moving values between these models needs a conversion.
        /// </summary>
        public float Emissivity
        {
            get;
            set;
        }

        public int Independent
        {
            get;
            set;
        }

        public float MaxTemperature
        {
            get;
            set;
        }

        public float MinTemperature
        {
            get;
            set;
        }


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

        public string ItemDataId
        {
            get;
            set;
        }

    }
}
