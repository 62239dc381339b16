namespace PelriBex.Navitir.IR.Native.File.FJPG
{
    /// <summary>
    /// 基准目标类型
    /// </summary>
    public enum BaseTempTargetType : int
    {
        /// <summary>
        /// 最高温
        /// </summary>
        Max = 1,
        /// <summary>
        /// 最低温
        /// </summary>
        Min = 2,
        /// <summary>
        /// 平均温
        /// </summary>
        Avg = 3

    }
}
