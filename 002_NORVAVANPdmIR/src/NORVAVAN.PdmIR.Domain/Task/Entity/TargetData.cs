using PelriBex.Navitir.Types;

namespace NORVAVAN.PdmIR.Domain.Task.Entity
{
    /// <summary>
    /// 测量目标数据
    /// </summary>
    public class TargetData
    {
        /// <summary>
        /// ID
        /// </summary>
        public string ID { get; set; }
        /// <summary>
        /// 所属数据项ID
        /// </summary>
        public string TaskItemID { get; set; }
        /// <summary>
        /// 名称
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// 发射率
        /// </summary>
        public float Emissivity { get; set; }
        /// <summary>
        /// 最高温
        /// </summary>
        public float MaxTemperature { get; set; }
        /// <summary>
        /// 最低温
        /// </summary>
        public float MinTemperature { get; set; }
        /// <summary>
        /// 系统判断缺陷类型
        /// </summary>
        public DefectType SystemDefectType { get; set; }
        /// <summary>
        /// 系统判断描述
        /// </summary>
        public string SystemDefectText { get; set; }
        /// <summary>
        /// 用户判断缺陷类型
        /// </summary>
        public DefectType UserDefectType { get; set; }
        /// <summary>
        /// 用户判断描述
        /// </summary>
        public string UserDefectText { get; set; }
    }
}
