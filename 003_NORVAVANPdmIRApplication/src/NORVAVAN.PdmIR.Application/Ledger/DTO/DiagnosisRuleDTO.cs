namespace NORVAVAN.PdmIR.Application.Ledger.DTO
{
    /// <summary>
    /// 诊断规则DTO
    /// </summary>
    public class DiagnosisRuleDTO
    {
        /// <summary>
        /// 诊断规则描述，比如“ΔT>2”
        /// 也是就是规则表达式
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// 诊断规则有效性
        /// </summary>
        public bool Enable { get; set; }

        /// <summary>
        /// 诊断基准
        /// -1：表示与全图
        /// 0: 表示无
        /// 1: 表示与设定判断值（更改为安全温度）
        /// 2：其它,表示与最热点
        /// </summary>
        public int Level { get; set; }

        /// <summary>
        /// 诊断规则
        /// </summary>
        public string Rule { get; set; }
    }
}
