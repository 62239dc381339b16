using System.ComponentModel;

namespace PelriBex.Navitir.BaseUIV2
{
    /// <summary>
    /// 绑定数据基类
    /// </summary>
    public abstract class BaseModel : INotifyPropertyChanged
    {
        /// <summary>
        /// 数据改变
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// 后台绑定参数
        /// </summary>
        /// <param name="propertyName">属性名</param>
        protected void OnPropertyChanged(string propertyName)
        {
            // With no subscribers the event is null, and the null-conditional call skips raising
            // it.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
