/*
 * Port settings dialog view model that holds the API and web site ports as strings. It forwards
 * load and save to an APIServicePortController built around this instance, and that controller
 * reports back through ShowMessage.
 */
using PelriBex.Navitir.Controller.Service;
using PelriBex.Navitir.Controller.ViewModel.Service;
using PelriBex.NaviTiR.Base;
using System.Windows.Input;

namespace PelriBex.NaviTiR.ViewModel.Setting
{
    /// <summary>
    /// 本地Web服务端口设置窗口视图模型
    /// </summary>
    public class APIServicePortViewModel : BaseViewModel, IAPIServicePortViewModel
    {
        private APIServicePortController controller;
        private IBaseNotice viewNotice;

        public APIServicePortViewModel(IBaseNotice viewNotice)
        {
            // viewNotice is stored before the controller is created, so messages reported from
            // then on have a window to go to.
            this.viewNotice = viewNotice;
            controller = new APIServicePortController(this);
        }

        private string apiPort;
        public string APIPort
        {
            get { return apiPort; }
            set
            {
                apiPort = value;
                OnPropertyChanged("APIPort");
            }
        }

        private string webSitePort;
        public string WebSitePort
        {
            get { return webSitePort; }
            set
            {
                webSitePort = value;
                OnPropertyChanged("WebSitePort");
            }
        }

        public ICommand LoadCommand
        {
            // Each read of a command property builds a new DelegateCommand.
            get { return new DelegateCommand(obj => controller.Load()); }
        }

        public ICommand SaveCommand
        {
            get
            {
                return new DelegateCommand(obj =>
                {
                    // The window closes with a true result only when Save returns true; on false
                    // it stays open with the values already entered.
                    if (controller.Save())
                    {
                        viewNotice.CloseWindow(true);
                    }
                });
            }
        }

        public ICommand CancelCommand
        {
            // Closes without the true argument that SaveCommand passes.
            get { return new DelegateCommand(obj => viewNotice.CloseWindow()); }
        }

        public void ShowMessage(string message)
        {
            viewNotice.ShowInformation(message);
        }
    }
}
