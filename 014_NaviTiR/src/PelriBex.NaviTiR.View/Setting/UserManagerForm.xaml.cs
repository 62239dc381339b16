/*
 * User list window that acts as its own notice. The view model calls ShowUserForm with a
 * controller and title to open a modal add or edit dialog. ClosedCommand runs with a null
 * parameter when the window closes.
 */
using PelriBex.Navitir.Controller.User;
using PelriBex.NaviTiR.ViewModel.Setting;
using PelriBex.NaviTiR.ViewModel.Setting.Notice;

namespace PelriBex.NaviTiR.View.Setting
{
    /// <summary>
    /// UserManagerForm.xaml 的交互逻辑：用户列表，新增、编辑、删除用户
    /// </summary>
    public partial class UserManagerForm : BaseCustomWindow, IUserManagerNotice
    {
        public UserManagerForm()
        {
            InitializeComponent();
            var model = new UserManagerViewModel(this);
            this.DataContext = model;
            this.Closed += (s, e) => model.ClosedCommand.Execute(null);
        }

        public void ShowUserForm(BaseUserController controller, string formTitle)
        {
            var form = new UserForm(controller, formTitle);
            form.Owner = this;
            form.ShowDialog();
        }
    }
}
