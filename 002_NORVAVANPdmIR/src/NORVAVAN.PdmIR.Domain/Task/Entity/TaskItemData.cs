using System;
using System.Collections.Generic;
using System.Linq;
using PelriBex.Navitir.Types;

namespace NORVAVAN.PdmIR.Domain.Task.Entity
{
    /// <summary>
    /// 巡检任务数据项
    /// </summary>
    public class TaskItemData
    {
        /// <summary>
        /// 唯一标识
        /// </summary>
        public string ID { get; set; }
        /// <summary>
        /// 任务ID
        /// </summary>
        public string TaskID { get; set; }
        /// <summary>
        /// 巡检点编码
        /// </summary>
        public string PointID { get; set; }
        /// <summary>
        /// 天气
        /// </summary>
        public string Weather { get; set; }
        /// <summary>
        /// 风速
        /// </summary>
        public float WindSpeed { get; set; }
        /// <summary>
        /// 环境温度
        /// </summary>
        public float Temperature { get; set; }
        /// <summary>
        /// 环境湿度
        /// </summary>
        public float Humidity { get; set; }
        /// <summary>
        /// 测量距离
        /// </summary>
        public float Distance { get; set; }
        /// <summary>
        /// 发射率
        /// </summary>
        public float Emissivity { get; set; }
        /// <summary>
        /// 红外图像文件路径
        /// </summary>
        public string IRPath { get; set; }
        /// <summary>
        /// 数码图像文件路径
        /// </summary>
        public string DCPath { get; set; }
        /// <summary>
        /// 拍摄日期
        /// </summary>
        public DateTime ShotDate { get; set; }
        /// <summary>
        /// 修改日期
        /// </summary>
        public DateTime ModifiedDate { get; set; }
        /// <summary>
        /// 用户名
        /// </summary>
        public string UserName { get; set; }
        /// <summary>
        /// 测量目标列表
        /// </summary>
        public List<TargetData> TargetList { get; set; }
        /// <summary>
        /// 附属属性列表
        /// </summary>
        public List<AttachData> AttachmentList { get; set; }

        /// <summary>
        /// 系统判断结果
        /// </summary>
        public DefectType SystemDefectType
        {
            get
            {
                // The worst target decides: the item takes the highest DefectType value among its
                // targets. A null or empty list gives default(DefectType). The value is recomputed
                // on every read.
                return TargetList != null && TargetList.Count > 0 ? TargetList.Max(p => p.SystemDefectType) : default(DefectType);
            }
        }

        /// <summary>
        /// 用户判断结果
        /// </summary>
        public DefectType UserDefectType
        {
            get
            {
                // Same rule as SystemDefectType, applied to the user's judgement of each target.
                return TargetList != null && TargetList.Count > 0 ? TargetList.Max(p => p.UserDefectType) : default(DefectType);
            }
        }

        /// <summary>
        /// 缺陷结果
        /// </summary>
        public DefectType DefectResult
        {
            get
            {
                // default(DefectType) counts as "not judged by the user". Any other user value
                // overrides the system result. Example: user default, system Critical gives
                // Critical; user OK, system Critical gives OK.
                return UserDefectType != default(DefectType) ? UserDefectType : SystemDefectType;
            }
        }
    }
}
