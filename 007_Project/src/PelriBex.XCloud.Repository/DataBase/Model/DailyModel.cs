/*
 * Row of PM_Daily keyed by UUID, holding shooting conditions, IR and DC image paths, shoot date
 * and time, system and user defect codes, and the linked EquipmentLedgerId.
 */
using PelriBex.XCloud.Repository.Base;
using System;

namespace PelriBex.XCloud.Repository.DataBase.Model
{
    /// <summary>
    /// 巡检日报
    /// </summary>
    public class DailyModel : BaseModel
    {
        public String UUID { get; set; }

        public String Weather { get; set; }

        public Single WindSpeed { get; set; }

        public Single Temperature { get; set; }

        public Single Humidity { get; set; }

        public Single Distance { get; set; }

        public Single Emissivity { get; set; }

        public String IRPath { get; set; }

        public String DCPath { get; set; }

        public DateTime ShootDate { get; set; }

        /// <summary>
        /// The shooting moment is split across ShootDate and ShootTime, both full DateTime columns,
        /// so writers set both.
        /// </summary>
        public DateTime ShootTime { get; set; }

        public Int32 SystemDefectType { get; set; }

        public Int32 UserDefectType { get; set; }

        public DateTime CreateTime { get; set; }

        public String EquipmentLedgerId { get; set; }

        public String DataId { get; set; }

        public Int64 UpdateTicks { get; set; }

        public String UserName { get; set; }
    }
}
