/*
 * Describes inspection targets for display: TargetVO holds one target's identity, a deleted flag
 * and how many results fell into each defect level, with per-inspection details in
 * targetDetailVOs. Each TargetDetailVO records one measurement's temperatures, its system and user
 * defect grades with text, and its conditions as a TargetEnvironment.
 */
using System.Collections.Generic;

namespace PelriBex.Navitir.Controller.VO.Main
{
    public class TargetVO
    {
        public string ID { get; set; }

        public string Name
        {
            get;
            set;
        }

        public bool IsDeleted
        {
            get;
            set;
        }

        /// <summary>
        /// 紧急缺陷数(有问题的次数)
        /// </summary>
        public int EmergencyDefectCount
        {
            get;
            set;
        }

        /// <summary>
        /// 严重缺陷数(有问题的次数)
        /// </summary>
        public int CriticalDefectCount
        {
            get;
            set;
        }

        /// <summary>
        /// 一般缺陷数(有问题的次数)
        /// </summary>
        public int GeneralDefectCount
        {
            get;
            set;
        }

        /// <summary>
        /// 关注缺陷数(有问题的次数)
        /// </summary>
        public int AttentionCount
        {
            get;
            set;
        }

        /// <summary>
        /// 正常缺陷数
        /// </summary>
        public int NormalCount
        {
            get;
            set;
        }

        /// <summary>
        /// A separate stored total, not computed from the five counters, so whoever fills them must
        /// also set it.
        /// </summary>
        public int SumCount
        {
            get;
            set;
        }

        /// <summary>
        /// Not initialized here, so it stays null until a caller assigns a list.
        /// </summary>
        public List<TargetDetailVO> targetDetailVOs { get; set; }
    }

    public class TargetDetailVO
    {
        //巡检数据ID
        public string InspectDataID { get; set; }
        /// <summary>
        /// 目标ID
        /// </summary>
        public int ID
        {
            get;
            set;
        }

        /// <summary>
        /// 缺陷名称
        /// </summary>
        public string Name
        {
            get;
            set;
        }

        /// <summary>
        /// 最高温度
        /// </summary>
        public float Max
        {
            // Max and Min are plain floats with no check that Min does not exceed Max.
            get;
            set;
        }

        /// <summary>
        /// 最低温度
        /// </summary>
        public float Min
        {
            get;
            set;
        }

        /// <summary>
        /// 是否有问题
        /// </summary>
        public PelriBex.Navitir.Types.DefectType SystemDefectType { get; set; }
        
        /// <summary>
        /// 是否有问题（文本描述）
        /// </summary>
        public string SystemDefectText { get; set; }

        /// <summary>
        /// 是否有问题(人为)
        /// </summary>
        public PelriBex.Navitir.Types.DefectType UserDefectType { get; set; }
        /// <summary>
        /// 是否有问题(人为，文本描述)
        /// </summary>
        public string UserDefectText { get; set; }

        public int day
        {
            get;
            set;
        }

        public TargetEnvironment targetEnvironment { get; set; }

        /// <summary>
        /// The shot date appears both here and in targetEnvironment.ShotDate; they are separate
        /// fields and nothing keeps them in step.
        /// </summary>
        public string ShotDate { get; set; }
    }

    /// <summary>
    /// Weather is text while wind speed, temperature, humidity and distance are floats; this class
    /// fixes no units for them.
    /// </summary>
    public class TargetEnvironment
    {
        public string ShotDate { get; set; }
        public string Weather { get; set; }
        public float WindSpeed { get; set; }
        public float Temperature { get; set; }
        public float Humidity { get; set; }
        public float Distance { get; set; }

    }
}
