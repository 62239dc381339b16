/*
 * View model for the window that lists the API service's applications and their secrets. An
 * AppManageController bound in the constructor fills AppSecretVOs and handles add and delete. It
 * calls back to open the add dialog, ask for confirmation or show messages, all through
 * IAppManageNotice. The AutoOpenAddDialog flag lets loading go straight into the add flow.
 */
using PelriBex.Navitir.Controller.Service;
using PelriBex.Navitir.Controller.ViewModel.Service;
using PelriBex.Navitir.Controller.VO.Service;
using PelriBex.NaviTiR.Base;
using PelriBex.NaviTiR.ViewModel.Setting.Notice;
using System.Collections.Generic;
using System.Windows.Input;

namespace PelriBex.NaviTiR.ViewModel.Setting
{
    /// <summary>
    /// API服务的应用程序（AppKey/AppSecret）管理窗口视图模型
    /// </summary>
    public class AppManageViewModel : BaseViewModel, IAppManageViewModel
    {
        private AppManageController controller;
        private IAppManageNotice viewNotice;
        /// <summary>
        /// Write-only flag; when it is true, LoadCommand opens the add flow right after the list
        /// loads.
        /// </summary>
        private bool autoOpenAddDialog;

        public AppManageViewModel(IAppManageNotice viewNotice)
        {
            this.viewNotice = viewNotice;
            controller = new AppManageController();
            controller.BindView(this);
        }

        public bool AutoOpenAddDialog
        {
            set { autoOpenAddDialog = value; }
        }

        private List<AppSecretVO> appSecretVOs;
        public List<AppSecretVO> AppSecretVOs
        {
            get { return appSecretVOs; }
            set
            {
                appSecretVOs = value;
                OnPropertyChanged("AppSecretVOs");
            }
        }

        private AppSecretVO selectItem;
        public AppSecretVO SelectItem
        {
            get { return selectItem; }
            set
            {
                selectItem = value;
                OnPropertyChanged("SelectItem");
            }
        }

        public ICommand LoadCommand
        {
            get
            {
                return new DelegateCommand(obj =>
                {
                    // The data loads first, so Add starts with the current list in place. The flag
                    // is never cleared here, so every run of LoadCommand with the flag set
                    // triggers Add again.
                    controller.LoadData();
                    if (autoOpenAddDialog)
                    {
                        controller.Add();
                    }
                });
            }
        }

        public ICommand AddCommand
        {
            get { return new DelegateCommand(obj => controller.Add()); }
        }

        public ICommand DeleteCommand
        {
            get { return new DelegateCommand(obj => controller.Delete()); }
        }

        public bool ShowAppAddForm()
        {
            // Passes the add dialog's result straight back to the controller.
            return viewNotice.ShowAppAddForm();
        }

        public bool ShowConfirmDialog(string confirmText)
        {
            // Returns true only when the user picks OK.
            return viewNotice.ShowQuestion(confirmText, MessageBoxButtonType.OKCancel) == MessageBoxResult.OK;
        }

        public void ShowErrorMessage(string message)
        {
            viewNotice.ShowError(message);
        }

        public void ShowNotifyMessage(string message)
        {
            viewNotice.ShowInformation(message);
        }
    }
}
