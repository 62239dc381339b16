using PelriBex.Navitir.Types;
using PelriBex.XCloud.Repository.Base;
using System;
using DataStatusType = PelriBex.XCloud.Repository.DataBase.Model.DataStatusType;

namespace PelriBex.XCloud.Repository.DataBase.Model
{
    /// <summary>
    /// 巡检基础数据
    /// </summary>
    public class TaskItemModel : BaseModel
    {
        public String Domain { get; set; }

        public Int32 Version { get; set; }

        public DataStatusType Status { get; set; }

        public String TaskUUID { get; set; }

        public String UUID { get; set; }
        /// <summary>
        /// 检测天气状况（接线盒，晴，阴，雨，雪，雾，霜，雹）
        /// </summary>
        public String Weather { get; set; }
        /// <summary>
        /// 风速（M/S）
        /// </summary>
        public Single WindSpeed { get; set; }
        /// <summary>
        /// 环境温度（℃）
        /// </summary>
        public Single Temperature { get; set; }
        /// <summary>
        /// 相对湿度（%）
        /// </summary>
        public Single Humidity { get; set; }
        /// <summary>
        /// 距离（M）
        /// </summary>
        public Single Distance { get; set; }
        /// <summary>
        /// IR图像文件路径
        /// </summary>
        public String IRPath { get; set; }
        /// <summary>
        /// DC图像文件路径
        /// </summary>
        public String DCPath { get; set; }
        /// <summary>
        /// 拍摄日期
        /// </summary>
        public String ShotDate { get; set; }
        /// <summary>
        /// 系统判断类型（0正常，1一般，2严重，3危急）
        /// </summary>
        public Int32 SystemDefectType { get; set; }
        /// <summary>
        ///  系统缺陷描述
        /// </summary>
        public String SystemDefectText { get; set; }
        /// <summary>
        /// 用户判断类型（0正常，1一般，2严重，3危急）
        /// </summary>
        public Int32 UserDefectType { get; set; }
        /// <summary>
        /// 用户缺陷描述
        /// </summary>
        public String UserDefectText { get; set; }
        /// <summary>
        /// 间隔层-电压等级
        /// </summary>
        public String BayVoltageLevel { get; set; }
        /// <summary>
        /// 间隔
        /// </summary>
        public String Bay { get; set; }
        /// <summary>
        /// 设备层-电压等级
        /// </summary>
        public String EquipmentVoltageLevel { get; set; }
        /// <summary>
        /// 设备
        /// </summary>
        public String Equipment { get; set; }
        /// <summary>
        /// 相位
        /// </summary>
        public String Phase { get; set; }
        /// <summary>
        /// 部位
        /// </summary>
        public String Part { get; set; }
        /// <summary>
        /// 设备类型
        /// </summary>
        public String EquipmentType { get; set; }
        /// <summary>
        /// 巡检人员
        /// </summary>
        public String UserName { get; set; }
        /// <summary>
        /// 巡检任务的编辑或保存动作完成的时间
        /// </summary>
        public String ModifiedDate { get; set; }
        /// <summary>
        /// 电气原厂馆ID
        /// </summary>
        public String EquipmentLedgerId { get; set; }

        /// <summary>
        /// Both voltage levels start at the ledger default, so a new record carries that value
        /// until a caller sets another.
        /// </summary>
        public TaskItemModel()
        {
            this.BayVoltageLevel = LedgerConstant.DEFAULT_VOLTAGE_LEVEL;
            this.EquipmentVoltageLevel = LedgerConstant.DEFAULT_VOLTAGE_LEVEL;
        }
    }
}
