/*
 * Base for view models that notify bindings of property changes; the caller's member name is the
 * default, so a setter can call OnPropertyChanged() with no argument.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace PelriBex.NaviTiR.Base {
    /// <summary>
    /// 基类数据验证
    /// </summary>
    public class BaseViewModel : INotifyPropertyChanged {
        /// <summary>
        /// 后台绑定参数
        /// </summary>
        /// <param name="propertyName">属性名</param>
        protected virtual void OnPropertyChanged([CallerMemberName]string propertyName = null) {
            // The event is null while nothing is subscribed, so raising it is skipped then.
            if(PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// 数据改变
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
    }
}
