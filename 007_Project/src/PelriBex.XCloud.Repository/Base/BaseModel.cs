namespace PelriBex.XCloud.Repository.Base
{
    /// <summary>
    /// 基类
    /// </summary>
    public abstract class BaseModel
    {
    }
}
