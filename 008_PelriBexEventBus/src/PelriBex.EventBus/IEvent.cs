namespace PelriBex.EventBus
{
    /// <summary>
    /// 事件标记接口
    /// </summary>
    public interface IEvent
    {
    }
}
