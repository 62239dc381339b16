/*
 * One row of a device list: checkbox state, name, info text, the VO it stands for, and a status.
 * Only Status raises a change notice when set, so progress updates show in the grid while
 * IsChecked, Name and Info do not notify.
 */
using PelriBex.NaviTiR.Base;

namespace PelriBex.NaviTiR.ViewModel.Device.Model
{
    /// <summary>
    /// 设备台账、任务、日常巡检列表行：勾选、名称、说明与处理状态
    /// </summary>
    public class DeviceRowModel : BaseViewModel
    {
        private string status;

        public bool IsChecked { get; set; }

        public string Name { get; set; }

        public string Info { get; set; }

        /// <summary>
        /// 行对应的VO
        /// </summary>
        public object Data { get; set; }

        public string Status
        {
            get { return status; }
            set
            {
                status = value;
                OnPropertyChanged("Status");
            }
        }
    }
}
