/*
 * Checkable permission item for the user window: ID and Name are plain values that do not notify,
 * while IsChecked does, so the check box and the model stay in step.
 */
using PelriBex.NaviTiR.Base;

namespace PelriBex.NaviTiR.ViewModel.Setting
{
    /// <summary>
    /// 用户窗口中可勾选的权限项
    /// </summary>
    public class PermissionModel : BaseViewModel
    {
        public int ID { get; set; }

        public string Name { get; set; }

        private bool isChecked;
        public bool IsChecked
        {
            get { return isChecked; }
            set
            {
                isChecked = value;
                OnPropertyChanged("IsChecked");
            }
        }
    }
}
