using PelriBex.Navitir.Types;
using NORVAVAN.PdmIR.Domain.Task.Entity;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NORVAVAN.PdmIR.Domain.Daily.Entity {
    /// <summary>
    /// 日常巡检数据实体
    /// </summary>
    public class DailyInspectData {
        /// <summary>
        /// 存储文件夹
        /// </summary>
        public string StorageDirectory { get; set; }
        /// <summary>
        /// 数据文件夹
        /// </summary>
        public string DataDirectory { get; set; }
        /// <summary>
        /// 唯一标识
        /// </summary>
        public string ID { get; set; }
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
        public DateTime ShotDateTime { get; set; }

        /// <summary>
        /// 系统判断结果
        /// </summary>
        public DefectType SystemDefectResult {
            get {
                // The target with the highest DefectType value decides the record's result, so
                // severity must rise with the enum's numeric values. An empty list gives
                // default(DefectType); a null TargetList throws.
                return TargetList.Count > 0 ? TargetList.Max(p => p.SystemDefectType) : default(DefectType);
            }
        }

        /// <summary>
        /// 用户判断结果
        /// </summary>
        public DefectType UserDefectResult {
            get {
                // Same rule for user verdicts: default(DefectType) comes back only when the list
                // is empty or every target's UserDefectType is the default value.
                return TargetList.Count > 0 ? TargetList.Max(p => p.UserDefectType) : default(DefectType);
            }
        }

        /// <summary>
        /// 修改日期
        /// </summary>
        public DateTime ModifiedDateTime { get; set; }

        /// <summary>
        /// 日常巡检测量目标列表
        /// </summary>
        public List<TargetData> TargetList { get; set; }

        /// <summary>
        /// 日常巡检附属属性列表
        /// </summary>
        public List<AttachData> AttachmentList { get; set; }

        /// <summary>
        /// 更新时间
        /// </summary>
        public long UpdateTicks { get; set; }

        /// <summary>
        /// 缺陷结果
        /// </summary>
        public DefectType DefectResult {
            get {
                // The user verdict overrides the system one only when it differs from
                // default(DefectType). A user choice equal to the default value falls back to
                // SystemDefectResult.
                if (this.UserDefectResult != default(DefectType))
                    return this.UserDefectResult;
                else
                    return SystemDefectResult;
            }
        }

    }
}
