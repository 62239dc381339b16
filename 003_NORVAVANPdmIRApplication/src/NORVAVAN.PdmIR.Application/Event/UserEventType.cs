namespace NORVAVAN.PdmIR.Application.Event
{
    /// <summary>
    /// 交互事件类型
    /// </summary>
    public enum UserEventType
    {

        /// <summary>
        /// 添加字段
        /// </summary>
        Add = 0,
        /// <summary>
        /// 更新字段
        /// </summary>
        Update,
    }
}
