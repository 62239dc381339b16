/*
 * Dialog view model for adding an application with a key, a secret and a name. An AppAddController
 * bound in the constructor loads and saves the values. It then reports back through
 * ShowInformation or through ViewClose, which ends the dialog with a true result.
 */
using PelriBex.Navitir.Controller.Service;
using PelriBex.Navitir.Controller.ViewModel.Service;
using PelriBex.NaviTiR.Base;
using System.Windows.Input;

namespace PelriBex.NaviTiR.ViewModel.Setting
{
    /// <summary>
    /// 添加应用程序（AppKey/AppSecret）窗口视图模型
    /// </summary>
    public class AppAddViewModel : BaseViewModel, IAppAddViewModel
    {
        private AppAddController controller;
        private IBaseNotice viewNotice;

        public AppAddViewModel(IBaseNotice viewNotice)
        {
            this.viewNotice = viewNotice;
            controller = new AppAddController();
            controller.BindView(this);
        }

        private string appKey;
        public string AppKey
        {
            get { return appKey; }
            set
            {
                appKey = value;
                OnPropertyChanged("AppKey");
            }
        }

        private string appSecret;
        public string AppSecret
        {
            get { return appSecret; }
            set
            {
                appSecret = value;
                OnPropertyChanged("AppSecret");
            }
        }

        /// <summary>
        /// AppName starts as an empty string, while AppKey and AppSecret start as null.
        /// </summary>
        private string appName = "";
        public string AppName
        {
            get { return appName; }
            set
            {
                appName = value;
                OnPropertyChanged("AppName");
            }
        }

        public ICommand LoadCommand
        {
            get { return new DelegateCommand(obj => controller.LoadData()); }
        }

        public ICommand SaveCommand
        {
            // Save does not close the window itself; closing waits for the controller to call
            // ViewClose.
            get { return new DelegateCommand(obj => controller.Save()); }
        }

        public ICommand CancelCommand
        {
            // Cancel closes without the true result that ViewClose passes.
            get { return new DelegateCommand(obj => viewNotice.CloseWindow()); }
        }

        public void ShowInformation(string message)
        {
            viewNotice.ShowInformation(message);
        }

        public void ViewClose()
        {
            viewNotice.CloseWindow(true);
        }
    }
}
