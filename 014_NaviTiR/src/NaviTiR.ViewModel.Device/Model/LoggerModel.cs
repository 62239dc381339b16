/*
 * Bindable record of one log event: a tag, the method it came from, a remark, its time and its
 * message, each raising a change notification when set.
 */
using System;

namespace NaviTiR.ViewModel.Device.Model
{
    public class LoggerModel : PelriBex.NaviTiR.Base.BaseViewModel
    {
        private string tag;
        /// <summary>
        /// 标签
        /// </summary>
        public string Tag
        {
            get
            {
                return tag;
            }
            set
            {
                tag = value;
                // The setter notifies on every assignment, even when the value is the same.
                OnPropertyChanged("Tag");
            }
        }

        private string methodName;
        /// <summary>
        /// 方法名称
        /// </summary>
        public string MethodName
        {
            get
            {
                return methodName;
            }
            set
            {
                methodName = value;
                OnPropertyChanged("MethodName");
            }
        }

        private string remark;
        /// <summary>
        /// 备注
        /// </summary>
        public string Remark
        {
            get
            {
                return remark;
            }
            set
            {
                remark = value;
                OnPropertyChanged("Remark");
            }
        }

        /// <summary>
        /// Stays DateTime.MinValue until assigned, so a fresh instance shows that value in any
        /// binding.
        /// </summary>
        private DateTime time;
        /// <summary>
        /// 事件的时间  
        /// </summary>
        public DateTime Time
        {
            get
            {
                return time;
            }
            set
            {
                time = value;
                OnPropertyChanged("Time");
            }
        }

        private string message;
        /// <summary>
        /// 事件的信息
        /// </summary>
        public string Message
        {
            get
            {
                return message;
            }
            set
            {
                message = value;
                OnPropertyChanged("Message");
            }
        }
    }
}
