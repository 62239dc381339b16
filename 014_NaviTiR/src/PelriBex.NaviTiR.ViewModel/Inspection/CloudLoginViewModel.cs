using PelriBex.Navitir.Controller.Login;
using PelriBex.Navitir.Controller.ViewModel.Login;
using PelriBex.Navitir.Controller.VO.Login;
using PelriBex.NaviTiR.Base;
using System.Windows.Input;

namespace PelriBex.NaviTiR.ViewModel.Inspection
{
    /// <summary>
    /// 云端登录视图模型（上传、下载前未登录云端时打开）
    /// </summary>
    public class CloudLoginViewModel : BaseViewModel, ICloudLoginViewModel
    {
        private CloudLoginController controller;
        private IBaseNotice viewNotice;
        private string domain;
        private string userName;

        public CloudLoginViewModel(IBaseNotice viewNotice)
        {
            this.viewNotice = viewNotice;
            this.controller = new CloudLoginController(this);
        }

        public string Domain
        {
            get { return domain; }
            set { domain = value; OnPropertyChanged("Domain"); }
        }

        public string UserName
        {
            get { return userName; }
            set { userName = value; OnPropertyChanged("UserName"); }
        }

        public string Password { get; set; }

        public bool RememberPassword { get; set; }

        public CloudUserVO UserVO
        {
            set
            {
                Domain = value.Domain;
                UserName = value.UserName;
            }
        }

        public void OnSuccessed()
        {
            viewNotice.CloseWindow(true);
        }

        public void OnFailed(string message)
        {
            viewNotice.ShowError(message);
        }

        public void OpenRegisterForm(string url)
        {
        }

        public ICommand LoadCommand { get { return new DelegateCommand(obj => controller.LoadData()); } }

        public ICommand LoginCommand { get { return new DelegateCommand(obj => controller.Login()); } }

        public ICommand CancelCommand { get { return new DelegateCommand(obj => viewNotice.CloseWindow(false)); } }
    }
}
