/*
 * Window for adding or editing a user. It applies the caller's title and binds a UserViewModel
 * over the controller and this window.
 */
using PelriBex.Navitir.Controller.User;
using PelriBex.NaviTiR.ViewModel.Setting;

namespace PelriBex.NaviTiR.View.Setting
{
    /// <summary>
    /// UserForm.xaml 的交互逻辑：新增或编辑用户
    /// </summary>
    public partial class UserForm : BaseCustomWindow
    {
        public UserForm(BaseUserController controller, string formTitle)
        {
            InitializeComponent();
            this.Title = formTitle;
            this.DataContext = new UserViewModel(controller, this);
        }
    }
}
