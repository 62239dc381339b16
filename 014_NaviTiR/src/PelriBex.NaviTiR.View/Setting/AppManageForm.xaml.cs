/*
 * App list window that acts as its own notice. The view model opens the add dialog through
 * ShowAppAddForm, and the autoOpenAddDialog flag is copied to the model before it is bound.
 */
using PelriBex.NaviTiR.ViewModel.Setting;
using PelriBex.NaviTiR.ViewModel.Setting.Notice;

namespace PelriBex.NaviTiR.View.Setting
{
    /// <summary>
    /// AppManageForm.xaml 的交互逻辑：API服务的应用程序（AppKey/AppSecret）列表，添加、删除
    /// </summary>
    public partial class AppManageForm : BaseCustomWindow, IAppManageNotice
    {
        public AppManageForm(bool autoOpenAddDialog = false)
        {
            InitializeComponent();
            var model = new AppManageViewModel(this);
            model.AutoOpenAddDialog = autoOpenAddDialog;
            this.DataContext = model;
        }

        /// <summary>
        /// Returns true only when the add dialog closes with DialogResult true.
        /// </summary>
        public bool ShowAppAddForm()
        {
            var form = new AppAddForm();
            form.Owner = this;
            return form.ShowDialog() == true;
        }
    }
}
