using PelriBex.XCloud.Repository.Base;
using System;
using DataSubStatusType = PelriBex.XCloud.Repository.DataBase.Model.DataSubStatusType;
using DataStatusType = PelriBex.XCloud.Repository.DataBase.Model.DataStatusType;

namespace PelriBex.XCloud.Repository.DataBase.Model
{
    /// <summary>
    /// 巡检任务
    /// </summary>
    public class TaskModel : BaseModel
    {
        /// <summary>
        /// 域
        /// </summary>
        public String Domain { get; set; }

        public Int32 Version { get; set; }

        public DataStatusType Status { get; set; }
        /// <summary>
        ///  UUID
        /// </summary>
        public String UUID { get; set; }
        /// <summary>
        /// 巡检任务名称
        /// </summary>
        public String Name { get; set; }


        #region 电气厂站

        /// <summary>
        /// 省份
        /// </summary>
        public String Province { get; set; }
        /// <summary>
        /// 地区
        /// </summary>
        public String City { get; set; }
        /// <summary>
        /// 单位
        /// </summary>
        public String Unit { get; set; }
        /// <summary>
        /// 电气厂站-电压等级
        /// </summary>
        public String SiteVoltageLevel { get; set; }
        /// <summary>
        /// 电气厂站
        /// </summary>
        public String Site { get; set; }

        public DataSubStatusType SubStatus { get; set; }
        /// <summary>
        /// 创建时间（不能修改）
        /// </summary>
        public String CreatedDate { get; set; }
        /// <summary>
        /// 任务所在文件路径
        /// </summary>
        public String FilePath { get; set; }

        /// <summary>
        /// 电气厂站UUID
        /// </summary>
        public String SiteID { get; set; }

        #endregion
    }


}
